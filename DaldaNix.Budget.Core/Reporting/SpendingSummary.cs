/*
 * Builds an HTML spending-by-category table for one account and date range. One UNION query
 * returns the total of debit amounts (Credit = false) for each category description, plus an
 * 'Uncategorized' row for items whose CategoryID is 0. A single read loop writes a row per result
 * and sums the grand total shown last.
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
    public class SpendingSummary
    {
        /// <summary>
        /// Created with each SpendingSummary and reused by every call for its single query.
        /// </summary>
        AdHocService _adHocSVC = new AdHocService();

        /// <summary>
        /// Returns an HTML formatted spending summary
        /// </summary>
        /// <param name="accountID">The id of the account</param>
        /// <param name="startDate">The beginning of the date range</param>
        /// <param name="endDate">The ending of the date range</param>
        /// <returns>An HTML formatted spending summary</returns>
        internal string GetSpendingSummaryHTML(int accountID, DateTime startDate, DateTime endDate)
        {
            DataTableReader dtr = null;

            string query = string.Empty;
            decimal totalSpent = 0;
            decimal amountSpent = 0;

            System.Text.StringBuilder sb = new StringBuilder();

            // The first SELECT reaches Category through Item, so only items with a matching
            // Category row appear in it; the second SELECT takes CategoryID 0 without joining
            // Category. The second SELECT has no GROUP BY, so it yields one row even when nothing
            // matches, with a NULL total. UNION drops rows that are identical in both columns.
            query = string.Format(@"SELECT      Category.Description, Sum([BudgetMaster.Amount]) AS Total
                FROM      (Category INNER JOIN Item ON Category.CategoryId = Item.CategoryId) INNER JOIN BudgetMaster ON Item.ItemId = BudgetMaster.ItemId
                WHERE      ([BudgetMaster.Date] BETWEEN (#{0}#) AND (#{1}#)) AND
                      BudgetMaster.AccountID = {2} AND
                      BudgetMaster.Credit = false
                GROUP BY
                      Category.Description
                UNION
                SELECT      'Uncategorized' AS Description, Sum([BudgetMaster.Amount]) AS Total
                FROM
                      Item INNER JOIN BudgetMaster ON Item.ItemId = BudgetMaster.ItemId WHERE      Item.CategoryID = 0 AND BudgetMAster.Credit = false AND
                      ([BudgetMaster.Date] BETWEEN (#{0}#) AND (#{1}#)) AND BudgetMaster.AccountID = {2};",
                      startDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                      endDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), accountID);

            dtr = _adHocSVC.ExecuteQueryReader(query);
            sb.Append("<html>");
            sb.Append("   <body>");
            sb.Append("       <center><h2>Spending Summary</h2>");
            sb.Append(string.Format("       <h4>From {0} to {1}</h4>", startDate.ToString("MM/dd/yyyy"), endDate.ToString("MM/dd/yyyy")));
            sb.Append("       <table cellpadding='0' cellspacing='0'>");
            sb.Append("                         <tr><td colspan='2'><hr /></td></tr>");
            // Row order is whatever the UNION query returns; the loop does not sort.
            while (dtr.Read())
            {
                amountSpent = 0;
                // The Uncategorized row can carry a NULL Total, which arrives as DBNull with an
                // empty ToString. amountSpent then stays 0, so the row prints $0.00 instead of
                // reaching Convert.ToDecimal.
                if (!(String.IsNullOrWhiteSpace(dtr["Total"].ToString())))
                {
                    amountSpent = Convert.ToDecimal(dtr["Total"]);
                }
                // Example: Food 120.50, Fuel 80 and Uncategorized NULL give a total of 200.50,
                // shown as "$200.50".
                totalSpent += amountSpent;
                sb.Append("   <tr>");

                sb.Append(string.Format("       <td align='left' style='width:200px'>{0}</td>", dtr["Description"]));
                sb.Append(string.Format("       <td align='right' style='width:200px'>{0}</td>", amountSpent.ToString("$#,##0.00")));
                sb.Append("   </tr>");

            }
            sb.Append("       <tr>");
            sb.Append("           <td colspan='2'><hr /> </td>");
            sb.Append("       </tr>");

            sb.Append("       <tr>");
            sb.Append("           <td align='left' style='width:200px'>Total:</td>");
            sb.Append(string.Format("           <td align='right' style='width:200px'>{0}</td>", totalSpent.ToString("$#,##0.00")));
            sb.Append("       </tr>");
            sb.Append("   </table></center>");
            sb.Append(" </body>");
            sb.Append("</html>");

            return sb.ToString();
        }
    }
}
