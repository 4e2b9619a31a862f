/*
 * Pairs a question id with the question text as a plain record whose properties read 0 and null
 * until set.
 */
namespace DaldaNix.Budget.Common
{
    public class PasswordQuestion
    {
        private int _questionId;
        private string _question;

        public int QuestionId
        {
            get { return _questionId; }
            set { _questionId = value; }
        }
        public string Question
        {
            get { return _question; }
            set { _question = value; }
        }
    }
}
