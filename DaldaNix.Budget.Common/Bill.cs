/*
 * Plain record for a bill: description, amount, start date and the ids of its category, budget
 * type and frequency, all exposed through unchecked get/set properties.
 */
using System;

namespace DaldaNix.Budget.Common
{
    public class Bill
    {
        private int _billId;
        private string _desc;
        private decimal _amount;
        private int _categoryId;
        /// <summary>
        /// Can be cast to Enums.BudgetTypes, whose members start at 1, so the default 0 matches no
        /// named type.
        /// </summary>
        private int _budgetTypeId;
        private int _frequencyId;
        /// <summary>
        /// Reads DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _start;

        public int BillID
        {
            get { return _billId; }
            set { _billId = value; }
        }
        public string Description
        {
            get { return _desc; }
            set { _desc = value; }
        }
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        public int CategoryID
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }
        public int BudgetTypeID
        {
            get { return _budgetTypeId; }
            set { _budgetTypeId = value; }
        }
        public int FrequencyID
        {
            get { return _frequencyId; }
            set { _frequencyId = value; }
        }
        public DateTime StartDate
        {
            get { return _start; }
            set { _start = value; }
        }
    }
}
