/*
 * Collects application settings in one mutable object: the password with its security question and
 * answer, the default account id, a registration code, a double-entry flag, a sort order and a
 * goals-percent flag.
 */
namespace DaldaNix.Budget.Common
{
    public class Settings
    {
        private string _password;
        /// <summary>
        /// The question is held both as an id and as text, and nothing keeps the two in step, so a
        /// caller who changes PasswordQuestionId must also set PasswordQuestion.
        /// </summary>
        private int _passwordQId;
        private string _passwordQuestion;
        private string _passwordQuestionAnswer;
        private int _defaultAccount;
        private string _registrationCode;
        private bool _doubleEntry;
        /// <summary>
        /// Kept as a string rather than as Enums.SortOrder, so no value is checked here, and it
        /// stays null until set.
        /// </summary>
        private string _sortOrder;
        private bool _isGoalsPercent;

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        public int PasswordQuestionId
        {
            get { return _passwordQId; }
            set { _passwordQId = value; }
        }
        public string PasswordQuestion
        {
            get { return _passwordQuestion; }
            set { _passwordQuestion = value; }
        }
        public string PasswordQuestionAnswer
        {
            get { return _passwordQuestionAnswer; }
            set { _passwordQuestionAnswer = value; }
        }
        public int DefaultAccountId
        {
            get { return _defaultAccount; }
            set { _defaultAccount = value; }
        }
        public string RegistrationCode
        {
            get { return _registrationCode; }
            set { _registrationCode = value; }
        }
        public bool DoubleEntry
        {
            get { return _doubleEntry; }
            set { _doubleEntry = value; }
        }
        public string SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }
        public bool IsGoalsPercent
        {
            get { return _isGoalsPercent; }
            set { _isGoalsPercent = value; }
        }
    }
}
