/*
 * Builds an HTML account summary for a date range. One query through AdHocService returns, per
 * account, the summed credits and debits in the range plus the stored current balance. A single
 * read loop then writes one table row per account and adds each value to the totals printed in the
 * final row. The reader is read once, forward only, so rows and totals come from the same pass.
 * All HTML fragments are appended with no line breaks between them.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Data;

using DaldaNix.Budget.Common;
using DaldaNix.Budget.Core.Services;

namespace DaldaNix.Budget.Core.Reporting
{
    public class AccountSummary
    {
        /// <summary>
        /// Created with each AccountSummary; every call to GetAccountSummaryHTML runs its query
        /// through this one instance.
        /// </summary>
        AdHocService _adHocSVC = new AdHocService();

        /// <summary>
        /// Returns an HTML formatted account summary
        /// </summary>
        /// <param name="startDate">The beginning of the date range</param>
        /// <param name="endDate">The ending of the date range</param>
        /// <returns>An HTML formatted account summary</returns>
        internal string GetAccountSummaryHTML(DateTime startDate, DateTime endDate)
        {
            DataTableReader dtr = null;

            string query = string.Empty;
            // income, expenses and balance hold the current row's values and are reset at the top
            // of each loop pass; the three total fields only grow across the loop.
            decimal income = 0;
            decimal expenses = 0;
            decimal totalIncome = 0;
            decimal totalExpenses = 0;
            decimal totalBalance = 0;
            decimal balance = 0;

            System.Text.StringBuilder sb = new StringBuilder();

            // The dates are formatted invariantly into Access-style #...# literals. The inner join
            // keeps only accounts with a transaction in the range, and the Income and Expense
            // subqueries sum over that range too.
            query = string.Format(@"SELECT      
                                    Account.AccountID,
                                    Account.Name,
                                    (SELECT SUM(BudgetMaster.Amount) AS Income
                                    FROM BudgetMaster WHERE AccountID = Account.AccountID AND BudgetMaster.Credit = true AND ([BudgetMaster.Date] BETWEEN (#{0}#) AND (#{1}#)) ) AS Income,
                                    (SELECT SUM(BudgetMaster.Amount) AS Income
                                    FROM BudgetMaster WHERE AccountID = Account.AccountID AND BudgetMaster.Credit = false AND ([BudgetMaster.Date] BETWEEN (#{0}#) AND (#{1}#)) ) AS Expense,
                                    Account.CurrentBalance
                                FROM      Account INNER JOIN
                                    BudgetMaster ON Account.AccountId = BudgetMaster.AccountId
                                WHERE      ([BudgetMaster.Date] BETWEEN (#{0}#) AND (#{1}#))
                                GROUP BY Account.AccountID, Account.Name, Account.CurrentBalance;",
                                startDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                                endDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));

            // The query runs before any HTML is written, so an exception here leaves the method
            // with no partial report.
            dtr = _adHocSVC.ExecuteQueryReader(query);
            sb.Append("<html>");
            sb.Append("   <body>");
            sb.Append("       <center><h2>Account Summary</h2>");
            // The header dates use MM/dd/yyyy, where the slash becomes the current culture's date
            // separator; the query above uses the invariant format instead.
            sb.Append(string.Format("       <h4>From {0} to {1}</h4>", startDate.ToString("MM/dd/yyyy"), endDate.ToString("MM/dd/yyyy")));
            sb.Append("       <table cellpadding='0' cellspacing='0'>");
            sb.Append("                         <tr><td colspan='4'><hr /></td></tr>");
            // Four header cells, matching the colspan of 4 used by the separator rows.
            sb.Append("<tr><th>Account Name</th><th>Income</th><th>Expense</th><th>Balance</th></tr>");


            // Example: rows (Income 500, Expense 200, Balance 1000) and (Income NULL, Expense 50,
            // Balance 300) produce totals of 500, 250 and 1300.
            while (dtr.Read())
            {
                income = 0;
                expenses = 0;
                balance = 0;
                // A SUM over no matching rows comes back as DBNull, whose ToString is empty. The
                // value then stays 0 rather than reaching Convert.ToDecimal.
                if (!(String.IsNullOrWhiteSpace(dtr["Income"].ToString())))
                {
                    income = Convert.ToDecimal(dtr["Income"]);
                }

                if (!(String.IsNullOrWhiteSpace(dtr["Expense"].ToString())))
                {
                    expenses = Convert.ToDecimal(dtr["Expense"]);
                }
                // CurrentBalance is the account's stored balance, not limited to the date range,
                // so the Balance column does not change with the chosen dates.
                if (!(String.IsNullOrWhiteSpace(dtr["CurrentBalance"].ToString())))
                {
                    balance = Convert.ToDecimal(dtr["CurrentBalance"]);
                }

                // The balance total is the sum of current balances across the accounts listed, not
                // a net of income minus expenses.
                totalBalance += balance;
                
                totalIncome += income;
                totalExpenses += expenses;

                sb.Append("   <tr>");
                sb.Append(string.Format("       <td align='left' style='width:200px'>{0}</td>", dtr["Name"]));
                // The format puts a literal $ before the number. For example, 1234.5 prints as
                // "$1,234.50" and -20 as "-$20.00". The group and decimal separators follow the
                // current culture.
                sb.Append(string.Format("       <td align='right' style='width:200px'>{0}</td>", income.ToString("$#,##0.00")));
                sb.Append(string.Format("       <td align='right' style='width:200px'>{0}</td>", expenses.ToString("$#,##0.00")));
                sb.Append(string.Format("       <td align='right' style='width:200px'>{0}</td>", balance.ToString("$#,##0.00")));

                sb.Append("   </tr>");

            }
            sb.Append("       <tr>");
            sb.Append("           <td colspan='4'><hr /> </td>");
            sb.Append("       </tr>");

            sb.Append("       <tr>");
            sb.Append("           <td align='left' style='width:200px'>Total:</td>");
            // The totals row reuses the same currency format, so an empty result set prints $0.00
            // in all three columns.
            sb.Append(string.Format("           <td align='right' style='width:200px'>{0}</td>", totalIncome.ToString("$#,##0.00")));
            sb.Append(string.Format("           <td align='right' style='width:200px'>{0}</td>", totalExpenses.ToString("$#,##0.00")));
            sb.Append(string.Format("           <td align='right' style='width:200px'>{0}</td>", totalBalance.ToString("$#,##0.00")));
            sb.Append("       </tr>");
            sb.Append("   </table></center>");
            sb.Append(" </body>");
            sb.Append("</html>");

            return sb.ToString();
        }
    }
}
