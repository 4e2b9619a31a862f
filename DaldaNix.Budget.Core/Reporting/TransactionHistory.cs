/*
 * Builds an HTML transaction register for one account and date range from the list BudgetService
 * returns. Each row shows the date and a description, taken from the item when ItemId is positive
 * and otherwise from the bill. The amount goes in the Deposits column for credits or the
 * Withdrawls column for debits. The three service fields are created once per instance and reused
 * for every row, so each row costs one item or bill lookup.
 */
using System;
using System.Collections.Generic;
using System.Text;

using DaldaNix.Budget.Common;
using DaldaNix.Budget.Core.Services;

namespace DaldaNix.Budget.Core.Reporting
{
    public class TransactionHistory
    {
        BudgetService _budgetSVC = new BudgetService();
        ItemService _itemSVC = new ItemService();
        BillService _billSVC = new BillService();

        /// <summary>
        /// Returns an HTML formatted transaction history
        /// </summary>
        /// <param name="accountID">The id of the account</param>
        /// <param name="startDate">The beginning of the date range</param>
        /// <param name="endDate">The ending of the date range</param>
        /// <returns>An HTML formatted transaction history</returns>
        internal string GetTransactionHistoryHTML(int accountID, DateTime startDate, DateTime endDate)
        {

            // The empty list is replaced at once. The fetch sits outside the try, so an exception
            // from it reaches the caller rather than being logged.
            List<BudgetMaster> list = new List<BudgetMaster>();

            list = _budgetSVC.GetTransactionList(accountID, startDate, endDate);

            decimal deposits = 0;
            decimal withdrawals = 0;
            decimal totalDeposit = 0;
            decimal totalWithdrawal = 0;


            System.Text.StringBuilder sb = new StringBuilder();

            // Any exception below is logged and the method returns null, so callers must handle a
            // null result.
            try
            {
                
                sb.Append("<html>");
                sb.Append("   <body>");
                sb.Append("       <center><h2>Transaction History</h2>");
                sb.Append(string.Format("       <h4>From {0} to {1}</h4>", startDate.ToString("MM/dd/yyyy"), endDate.ToString("MM/dd/yyyy")));
                sb.Append("       <table cellpadding='0' cellspacing='0'>");
                sb.Append("                         <tr><td colspan='4'><hr /></td></tr>");
                sb.Append("       <tr>");
                sb.Append("           <th>Date</th>");
                sb.Append("           <th>Description</th>");
                sb.Append("           <th>Deposits</th>");
                sb.Append("           <th>Withdrawls</th>");
                sb.Append("       </tr>");
                sb.Append("       <tr><td colspan='4'><hr /></td></tr>");
                // Rows appear in the order GetTransactionList returns them; nothing here sorts or
                // filters.
                foreach (BudgetMaster bm in list)
                {
                    deposits = 0;
                    withdrawals = 0;

                    sb.Append("   <tr>");


                    sb.Append(string.Format("       <td align='left' style='width:100px'>{0}</td>", bm.Date.ToString("MM/dd/yy")));
                    // An ItemId of 0 or less sends the description lookup to the bill named by
                    // BillID instead.
                    if (bm.ItemId > 0)
                    {
                        sb.Append(string.Format("       <td align='left' style='width:200px'>{0}</td>", _itemSVC.GetItem(bm.ItemId).Name));
                    }
                    else
                    {
                        sb.Append(string.Format("       <td align='left' style='width:200px'>{0}</td>", _billSVC.GetBill(bm.BillID).Description));
                    }
                    // Only the Credit flag picks the column. Amount is printed as stored, so its
                    // sign does not move a row between Deposits and Withdrawls.
                    if (bm.Credit)
                    {
                        deposits = bm.Amount;
                        sb.Append(string.Format("       <td align='right' style='width:100px'>{0}</td>", bm.Amount.ToString("$#,##0.00")));
                        sb.Append(string.Format("       <td align='right' style='width:100px'>{0}</td>", string.Empty));

                    }
                    else
                    {
                        withdrawals = bm.Amount; 
                        sb.Append(string.Format("       <td align='right' style='width:100px'>{0}</td>", string.Empty));
                        sb.Append(string.Format("       <td align='right' style='width:100px'>{0}</td>", bm.Amount.ToString("$#,##0.00")));

                    }

                    // Both per-row values were reset above, so at most one of them is non-zero
                    // here. Example: a 1000 credit and debits of 250 and 40 give totals of
                    // $1,000.00 and $290.00.
                    totalDeposit += deposits;
                    totalWithdrawal += withdrawals;

                    sb.Append("   </tr>");

                }
                sb.Append("       <tr>");
                sb.Append("           <td colspan='4'><hr /> </td>");
                sb.Append("       </tr>");

                sb.Append("       <tr>");
                sb.Append("           <td align='right'></td>");
                sb.Append("           <td align='left'>Totals:</td>");

                sb.Append(string.Format("           <td align='right' style='width:100px'>{0}</td>", totalDeposit.ToString("$#,##0.00")));
                sb.Append(string.Format("           <td align='right' style='width:100px'>{0}</td>", totalWithdrawal.ToString("$#,##0.00")));
                sb.Append("       </tr>");
                sb.Append("   </table></center>");
                sb.Append(" </body>");
                sb.Append("</html>");

                // The string is returned from inside the try, so the null return below is reached
                // only through the catch.
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Message and stack trace are each cut to at most 254 characters. Math.Min keeps
                // Substring within the string's length.
                DaldaNix.Budget.Data.Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }
            return null;
            
        }
    }
}
