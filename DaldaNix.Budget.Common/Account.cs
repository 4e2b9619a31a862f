/*
 * Holds one account's id, name, starting and current balances and a default flag as a plain
 * mutable record. Each property only reads or writes its backing field.
 */
namespace DaldaNix.Budget.Common
{
    public class Account
    {
        private int _accountId;
        private string _name;
        private decimal _startBalance;
        /// <summary>
        /// Nothing here derives the current balance from the starting one. Both read 0 until set,
        /// so a caller must update this value itself.
        /// </summary>
        private decimal _currentBalance;
        private bool _isDefault;

        public int AccountId
        {
            get { return _accountId; }
            set { _accountId = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public decimal StartingBalance
        {
            get { return _startBalance; }
            set { _startBalance = value; }
        }
        public decimal CurrentBalance
        {
            get { return _currentBalance; }
            set { _currentBalance = value; }
        }
        public bool Default
        {
            get { return _isDefault; }
            set { _isDefault = value; }
        }
    }
}
