/*
 * Stores one budget entry: when it falls, the account, budget type, item and bill it refers to,
 * its amount with a credit flag, an optional cleared date, a check number and a note. Every
 * property is a bare get/set with no validation or derived values.
 */
using System;

namespace DaldaNix.Budget.Common
{
    public class BudgetMaster
    {
        private int _budgetMasterId;
        /// <summary>
        /// Year and Month are kept apart from Date and nothing links them. Setting Date to a day in
        /// March leaves Month at whatever it held, which is 0 by default.
        /// </summary>
        private int _year;
        private int _month;
        private int _accountId;
        private int _budgetTypeId;
        private int _itemId;
        private decimal _amount;
        /// <summary>
        /// False by default, and Amount itself has no sign rule here.
        /// </summary>
        private bool _isCredit;
        /// <summary>
        /// Nullable, so an entry reads as not cleared (null) until a date is assigned. Date below
        /// is not nullable and reads DateTime.MinValue until set.
        /// </summary>
        private DateTime? _cleared;
        private DateTime _date;
        private int _checkNumber;
        private int _billId;
        private string _note;

        public int BudgetMasterId
        {
            get { return _budgetMasterId; }
            set { _budgetMasterId = value; }
        }
        public int Year
        {
            get { return _year; }
            set { _year = value; }
        }
        public int Month
        {
            get { return _month; }
            set { _month = value; }
        }
        public int AccountId
        {
            get { return _accountId; }
            set { _accountId = value; }
        }
        public int BudgetTypeId
        {
            get { return _budgetTypeId; }
            set { _budgetTypeId = value; }
        }
        public int ItemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        public bool Credit
        {
            get { return _isCredit; }
            set { _isCredit = value; }
        }
        public DateTime? Cleared
        {
            get { return _cleared; }
            set { _cleared = value; }
        }
        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }
        public int CheckNumber
        {
            get { return _checkNumber; }
            set { _checkNumber = value; }
        }
        public int BillID
        {
            get { return _billId; }
            set { _billId = value; }
        }
        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }
    }
}
