/*
 * Builds one fixed set of accounts, items, a bill and transactions in the constructor. Each test
 * then checks a ReportingService report by reducing its HTML rows to text. Checking starts at 1000
 * and gains 500 in range and 450 outside it. It loses 385.50 in range and 99 outside, ending at
 * 1465.50. The current balances include out-of-range entries; the range-based figures do not.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DaldaNix.Budget.Common;
using DaldaNix.Budget.Core.Services;
using Xunit;

namespace DaldaNix.Budget.Tests
{
    /// <summary>
    /// Two accounts; items in two categories, one with none and a deposit; a bill; credits and
    /// debits inside March 2026 and outside it.
    /// </summary>
    public class ReportTests : DatabaseTest
    {
        /// <summary>
        /// The range covers month 3 only, so the entries saved in months 2 and 4 fall outside it.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 3, 1), End = new DateTime(2026, 3, 31);
        private readonly ReportingService _reports;
        private readonly int _checking, _savings;

        public ReportTests()
        {
            var accounts = new AccountService();
            _checking = accounts.SaveAccount(new Account { Name = "Checking", StartingBalance = 1000, CurrentBalance = 1000 });
            _savings = accounts.SaveAccount(new Account { Name = "Savings", StartingBalance = 200, CurrentBalance = 200 });
            var categories = new CategoryService();
            int food = categories.SaveCategory(new Category { Description = "Food" });
            int fun = categories.SaveCategory(new Category { Description = "Fun" });
            var items = new ItemService();
            int groceries = items.SaveItem(new Item { Name = "Groceries", CategoryId = food, FrequencyId = 1, BudgetTypeId = 2 });
            int movies = items.SaveItem(new Item { Name = "Movies", CategoryId = fun, FrequencyId = 1, BudgetTypeId = 2 });
            int misc = items.SaveItem(new Item { Name = "Misc", CategoryId = 0, FrequencyId = 1, BudgetTypeId = 2 });
            int pay = items.SaveItem(new Item { Name = "Paycheck", CategoryId = 0, FrequencyId = 2, BudgetTypeId = 3 });
            int rent = new BillService().SaveBill(new Bill { Description = "Rent", Amount = 300, CategoryID = 0, BudgetTypeID = 1, FrequencyID = 3, StartDate = Start });

            // Arguments are account, item, bill, amount, credit, month and day.
            Save(_checking, groceries, 0, 40, false, 3, 2);
            Save(_checking, groceries, 0, 25.5m, false, 3, 15);
            Save(_checking, movies, 0, 12, false, 3, 10);
            Save(_checking, misc, 0, 8, false, 3, 12);
            // This 500 credit is Checking's only in-range income; the 450 in month 2 is excluded.
            Save(_checking, pay, 0, 500, true, 3, 5);
            Save(_checking, 0, rent, 300, false, 3, 20);
            Save(_checking, groceries, 0, 99, false, 4, 2);
            Save(_checking, pay, 0, 450, true, 2, 20);
            Save(_savings, pay, 0, 100, true, 3, 8);
            _reports = new ReportingService();
        }

        /// <summary>
        /// Type 1 is used for a bill entry, 3 for a credit and 2 otherwise.
        /// </summary>
        private static void Save(int account, int item, int bill, decimal amount, bool credit, int month, int day)
        {
            new BudgetService().SaveTransaction(new BudgetMaster { Year = 2026, Month = month, AccountId = account, BudgetTypeId = bill > 0 ? 1 : credit ? 3 : 2, ItemId = item, BillID = bill, Amount = amount, Credit = credit, Date = new DateTime(2026, month, day) });
        }

        /// <summary>
        /// The report's table rows that hold text, each as its cells joined by '|'.
        /// </summary>
        private static string[] Rows(string html)
        {
            // The row pattern is Singleline so a row may span lines, but the cell pattern is not,
            // so each cell must sit on one line. Rows whose cells are all empty, or that hold an
            // <hr, are dropped.
            return Regex.Matches(html, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>()
                .Select(row => string.Join("|", Regex.Matches(row.Value, "<t[dh][^>]*>(.*?)</t[dh]>").Cast<Match>().Select(cell => cell.Groups[1].Value.Trim())))
                .Where(row => row.Trim('|').Length > 0 && !row.Contains("<hr"))
                .ToArray();
        }

        [Fact]
        public void NetWorthAddsTheBalancesOfTheGivenAccounts()
        {
            var accounts = new AccountService().GetAllAccounts().ToList();
            // Net worth is 1465.50 + 300 = 1765.50, formatted with a dollar sign and thousands
            // separator.
            Assert.Equal(new[] { "Checking|$1,465.50", "Savings|$300.00", "Net Worth:|$1,765.50" }, Rows(_reports.GetNetWorth(accounts)));
        }

        [Fact]
        public void SpendingSumsTheDebitsOfEachCategoryInTheRange()
        {
            // Food is 40 + 25.50 = 65.50 with the month-4 99 left out, and Misc, which has no
            // category, appears as Uncategorized. The 300 rent debit is in neither a row nor the
            // 85.50 total, so bill entries are not counted here.
            Assert.Equal(new[] { "Food|$65.50", "Fun|$12.00", "Uncategorized|$8.00", "Total:|$85.50" }, Rows(_reports.GetSpendingReport(_checking, Start, End)));
        }

        [Fact]
        public void AccountSummaryListsTheAccountsUsedInTheRange()
        {
            // Expense for Checking does include rent: 40 + 25.50 + 12 + 8 + 300 = 385.50. The
            // Balance column is the current balance regardless of range.
            Assert.Equal(new[]
            {
                "Account Name|Income|Expense|Balance",
                "Checking|$500.00|$385.50|$1,465.50",
                "Savings|$100.00|$0.00|$300.00",
                "Total:|$600.00|$385.50|$1,765.50"
            }, Rows(_reports.GetAccountSummary(Start, End)));
            // A range with no transactions yields only the header and a zero total, so accounts
            // are listed only when used in the range.
            Assert.Equal(new[] { "Account Name|Income|Expense|Balance", "Total:|$0.00|$0.00|$0.00" }, Rows(_reports.GetAccountSummary(End.AddDays(40), End.AddDays(50))));
        }

        [Fact]
        public void TransactionHistoryNamesEachRowFromItsItemOrBill()
        {
            // Rows run newest first with MM/dd/yy dates. Each description comes from the item name
            // or the bill description, and the unused amount column is left empty. The totals
            // match the in-range credits and debits.
            Assert.Equal(new[]
            {
                "Date|Description|Deposits|Withdrawls",
                "03/20/26|Rent||$300.00",
                "03/15/26|Groceries||$25.50",
                "03/12/26|Misc||$8.00",
                "03/10/26|Movies||$12.00",
                "03/05/26|Paycheck|$500.00|",
                "03/02/26|Groceries||$40.00",
                "|Totals:|$500.00|$385.50"
            }, Rows(_reports.GetTransactionHistory(_checking, Start, End)));
        }
    }
}
