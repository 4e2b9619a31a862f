/*
 * Groups one month's BudgetMaster entries for an account into two lists, bills and purchases,
 * along with the year, month and account id they belong to.
 */
using System.Collections.Generic;

namespace DaldaNix.Budget.Common.Details
{
    public class BudgetMonthResults
    {
        private int _year;
        private int _month;
        private int _accountId;
        /// <summary>
        /// Both lists are null until assigned, and each setter keeps the given reference, so later
        /// changes to a backing collection show through; nothing checks that the entries match the
        /// month or account.
        /// </summary>
        private IEnumerable<BudgetMaster> _budBillList;
        private IEnumerable<BudgetMaster> _budPurchaseList;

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
        public IEnumerable<BudgetMaster> BudgetBillList
        {
            get { return _budBillList; }
            set { _budBillList = value; }
        }
        public IEnumerable<BudgetMaster> BudgetPurchaseList
        {
            get { return _budPurchaseList; }
            set { _budPurchaseList = value; }
        }
    }
}
