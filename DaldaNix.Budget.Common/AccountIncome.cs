/*
 * Describes a recurring income for an account: its amount, next pay date and frequency. The
 * account and frequency are each kept both as an id and as an optional linked object, and every
 * property is a plain get/set with no checks.
 */
using System;

namespace DaldaNix.Budget.Common
{
    public class AccountIncome
    {
        private int _accIncomeId;
        private int _frequencyId;
        private int _accountId;
        private string _name;
        private decimal _amount;
        /// <summary>
        /// Reads DateTime.MinValue until assigned, and no code here advances it by the frequency.
        /// </summary>
        private DateTime _nextpaydate;

        /// <summary>
        /// These linked objects are not synced with FrequencyId and AccountId: setting one leaves
        /// the other unchanged, and both objects stay null until set.
        /// </summary>
        private Frequency _freq;
        private Account _acc;

        public int AccountIncomeId
        {
            get { return _accIncomeId; }
            set { _accIncomeId = value; }
        }
        public int FrequencyId
        {
            get { return _frequencyId; }
            set { _frequencyId = value; }
        }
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
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        public DateTime NextPayDate
        {
            get { return _nextpaydate; }
            set { _nextpaydate = value; }
        }
        public Frequency _Frequency
        {
            get { return _freq; }
            set { _freq = value; }
        }
        public Account _Account
        {
            get { return _acc; }
            set { _acc = value; }
        }
    }
}
