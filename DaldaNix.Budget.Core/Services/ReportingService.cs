/*
 * Exposes the four HTML reports as public methods, each delegating to a report builder created
 * once when the service is constructed. The builders' own methods are internal, so code outside
 * this assembly reaches them through this class. Unlike the other services, it does not derive
 * from ServiceBase.
 */
using System;
using System.Collections.Generic;

using DaldaNix.Budget.Core.Reporting;
using DaldaNix.Budget.Common;

namespace DaldaNix.Budget.Core.Services
{
    public class ReportingService
    {
        private NetWorth _reportingNetWorth = new NetWorth();
        private SpendingSummary _spendingSummary = new SpendingSummary();
        private AccountSummary _accountSummary = new AccountSummary();
        /// <summary>
        /// Constructing a ReportingService also constructs these builders and every service they
        /// hold as fields.
        /// </summary>
        private TransactionHistory _transactionHistory = new TransactionHistory();

        public ReportingService() {}


        public string GetNetWorth(List<Account> accounts)
        {
            return _reportingNetWorth.GetNetWorthHTML(accounts);
        }

        public string GetSpendingReport(int accountID, DateTime startDate, DateTime endDate)
        {
            return _spendingSummary.GetSpendingSummaryHTML(accountID, startDate, endDate);
        }

        public string GetAccountSummary(DateTime startDate, DateTime endDate)
        {
            return _accountSummary.GetAccountSummaryHTML(startDate, endDate);
        }

        public string GetTransactionHistory(int accountID, DateTime startDate, DateTime endDate)
        {
            // This can return null, because the transaction history builder logs any error raised
            // while writing the HTML and then returns null.
            return _transactionHistory.GetTransactionHistoryHTML(accountID, startDate, endDate);
        }
    }
}
