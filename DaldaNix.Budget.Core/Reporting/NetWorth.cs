/*
 * Builds an HTML net-worth table from an account list supplied by the caller. Each account's
 * current balance is fetched again through AccountService, rather than read from the passed
 * object. Those balances are summed into a final Net Worth row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DaldaNix.Budget.Common;
using DaldaNix.Budget.Core.Services;

namespace DaldaNix.Budget.Core.Reporting
{
    public class NetWorth
    {
        /// <summary>
        /// Created with each NetWorth instance; every listed account costs one GetAccount call
        /// through it.
        /// </summary>
        AccountService _accountSVC = new AccountService();
        public NetWorth()
        {
        }


        internal string GetNetWorthHTML(List<Account> accounts)
        {
            decimal currentBalance = 0;
            decimal totalAmount = 0;

            System.Text.StringBuilder sb = new StringBuilder();

            sb.Append("<html>");
            sb.Append("   <body>");
            sb.Append("       <center><h2>Net Worth</h2>");
            // The As of date is the local date at the moment of the call.
            sb.Append(string.Format("       <h4>As of {0}</h4>", DateTime.Now.ToString("MM/dd/yyyy")));
            sb.Append("       <table cellpadding='0' cellspacing='0'>");
            sb.Append("                         <tr><td colspan='2'><hr /></td></tr>");
            foreach (Account acct in accounts)
            {
                // Only AccountId and Name are read from the passed objects. An empty list yields
                // just the headings and a $0.00 total.
                currentBalance = _accountSVC.GetAccount(acct.AccountId).CurrentBalance;
                // Example: balances of 1200 and -300 give a total of 900, shown as "$900.00".
                totalAmount += currentBalance;
                sb.Append("   <tr>");

                sb.Append(string.Format("       <td align='left' style='width:200px'>{0}</td>", acct.Name));
                sb.Append(string.Format("       <td align='right' style='width:200px'>{0}</td>", currentBalance.ToString("$#,##0.00")));
                sb.Append("   </tr>");
            }
            sb.Append("       <tr>");
            sb.Append("           <td colspan='2'><hr /> </td>");
            sb.Append("       </tr>");

            sb.Append("       <tr>");
            sb.Append("           <td align='left' style='width:200px'>Net Worth:</td>");
            sb.Append(string.Format("           <td align='right' style='width:200px'>{0}</td>", totalAmount.ToString("$#,##0.00")));
            sb.Append("       </tr>");
            sb.Append("   </table></center>");
            sb.Append(" </body>");
            sb.Append("</html>");

            return sb.ToString();
        }
    }
}
