/*
 * Holds one category's goal figures for an account and month: the goal amount, the total reached,
 * what remains and a percentage. It only stores these values, so whatever fills it must compute
 * them.
 */
namespace DaldaNix.Budget.Common.Details
{
    public class GoalResults
    {
        private int _accountId;
        private int _categoryId;
        private string _catName;
        private decimal _amountGoal;
        private decimal _amountTotal;
        /// <summary>
        /// AmountRemaining and Percent are not derived from AmountGoal and AmountTotal here. With a
        /// goal of 200 and a total of 50, Remaining stays 0 unless a caller assigns 150, and the
        /// scale of Percent is not fixed by this class.
        /// </summary>
        private decimal _amountRemain;
        private decimal _percent;
        private int _month;
        private int _year;

        public int AccountId
        {
            get { return _accountId; }
            set { _accountId = value; }
        }
        public int CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }
        public string CategoryName
        {
            get { return _catName; }
            set { _catName = value; }
        }
        public decimal AmountGoal
        {
            get { return _amountGoal; }
            set { _amountGoal = value; }
        }
        public decimal AmountTotal
        {
            get { return _amountTotal; }
            set { _amountTotal = value; }
        }
        public decimal AmountRemaining
        {
            get { return _amountRemain; }
            set { _amountRemain = value; }
        }
        public decimal Percent
        {
            get { return _percent; }
            set { _percent = value; }
        }
        public int Month
        {
            get { return _month; }
            set { _month = value; }
        }
        public int Year
        {
            get { return _year; }
            set { _year = value; }
        }
    }
}
