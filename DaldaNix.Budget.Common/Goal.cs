/*
 * Records a spending target: an amount for one category within one account, under its own goal id.
 */
namespace DaldaNix.Budget.Common
{
    public class Goal
    {
        private int _goalId;
        private int _categoryId;
        /// <summary>
        /// There is no range check, so zero or negative amounts are stored as given, and every
        /// field defaults to 0.
        /// </summary>
        private decimal _amount;
        private int _accountId;

        public int GoalId
        {
            get { return _goalId; }
            set { _goalId = value; }
        }
        public int CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        public int AccountId
        {
            get { return _accountId; }
            set { _accountId = value; }
        }
    }
}
