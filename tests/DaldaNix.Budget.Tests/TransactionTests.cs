/*
 * Checks that BudgetService keeps an account's CurrentBalance in step with its transactions
 * through insert, update, credit flip, move to another account and delete. Its list, total,
 * monthly view, data table and reconcile calls must select by account, month, type and date range.
 * Further tests check that values survive a comma-decimal, day-first culture, and that goals total
 * the month's entries per category. The constructor gives each test one account starting at 100, a
 * Food category, a purchase item, a deposit item and a rent bill.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using DaldaNix.Budget.Common;
using DaldaNix.Budget.Core.Services;
using Xunit;
using static DaldaNix.Budget.Common.Enums;

namespace DaldaNix.Budget.Tests
{
    public class TransactionTests : DatabaseTest
    {
        private readonly BudgetService _service = new BudgetService();
        private readonly AccountService _accounts = new AccountService();
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own freshly saved
        /// account and catalog rows.
        /// </summary>
        private readonly int _account;
        private readonly int _food;
        private readonly int _groceries;
        private readonly int _paycheck;
        private readonly int _rent;

        public TransactionTests()
        {
            _account = _accounts.SaveAccount(new Account { Name = "Checking", StartingBalance = 100, CurrentBalance = 100 });
            _food = new CategoryService().SaveCategory(new Category { Description = "Food" });
            _groceries = new ItemService().SaveItem(new Item { Name = "Groceries", CategoryId = _food, FrequencyId = 1, BudgetTypeId = 2 });
            _paycheck = new ItemService().SaveItem(new Item { Name = "Paycheck", CategoryId = 0, FrequencyId = 2, BudgetTypeId = 3 });
            // Rent is in the Food category, which matters to the goal totals in the last test.
            _rent = new BillService().SaveBill(new Bill { Description = "Rent", Amount = 40, CategoryID = _food, BudgetTypeID = 1, FrequencyID = 3, StartDate = new DateTime(2026, 1, 1) });
        }

        /// <summary>
        /// Takes Year and Month from the date and sets BillID only for Bills entries. The
        /// apostrophe in Note is checked later to come back unchanged.
        /// </summary>
        private BudgetMaster Entry(BudgetTypes type, int itemId, decimal amount, bool credit, DateTime date)
        {
            return new BudgetMaster { Year = date.Year, Month = date.Month, AccountId = _account, BudgetTypeId = (int)type, ItemId = itemId, BillID = type == BudgetTypes.Bills ? _rent : 0, Amount = amount, Credit = credit, Date = date, Note = "it's" };
        }

        /// <summary>
        /// Reads the stored balance again on every call, so each check sees what the service last
        /// wrote.
        /// </summary>
        private decimal Balance()
        {
            return _accounts.GetAccount(_account).CurrentBalance;
        }

        [Fact]
        public void SavingChangingAndDeletingTransactionsMovesTheBalance()
        {
            // 100 + 500.25 for the deposit, minus the 30 purchase below, gives the 570.25 checked
            // next.
            int pay = _service.SaveTransaction(Entry(BudgetTypes.Deposit, _paycheck, 500.25m, true, new DateTime(2026, 3, 1)));
            var shopping = Entry(BudgetTypes.Purchases, _groceries, 30, false, new DateTime(2026, 3, 5));
            // The returned id is stored back on the object so that later saves of it update the
            // row instead of inserting.
            shopping.BudgetMasterId = _service.SaveTransaction(shopping);
            Assert.Equal(570.25m, Balance());

            shopping.Amount = 45.5m;
            shopping.Cleared = new DateTime(2026, 3, 7);
            // Raising the amount from 30 to 45.5 takes only the 15.5 difference off: 570.25 - 15.5
            // = 554.75.
            _service.SaveTransaction(shopping);
            Assert.Equal(554.75m, Balance());
            var stored = _service.GetTransaction(shopping.BudgetMasterId);
            Assert.Equal(45.5m, stored.Amount);
            Assert.Equal(new DateTime(2026, 3, 7), stored.Cleared);
            Assert.Equal("it's", stored.Note);

            shopping.Credit = true;
            // Flipping to credit swings the balance by twice the amount: 554.75 + 2 × 45.5 =
            // 645.75. Flipping back restores 554.75.
            _service.SaveTransaction(shopping);
            Assert.Equal(645.75m, Balance());
            shopping.Credit = false;
            _service.SaveTransaction(shopping);
            Assert.Equal(554.75m, Balance());

            // Removing the 500.25 deposit leaves 54.5. A second delete of the same id returns
            // false.
            Assert.True(_service.DeleteTransaction(pay));
            Assert.Equal(54.5m, Balance());
            Assert.False(_service.DeleteTransaction(pay));
            Assert.Equal(1, _service.GetTransactionCount());

            // With false, reconcile only reports: the stored balance and the figure rebuilt from
            // transactions (100 - 45.5) both give 54.5.
            var reconciled = _service.ReconcileAccount(_account, false);
            Assert.Equal(54.5m, reconciled["Current"]);
            Assert.Equal(54.5m, reconciled["Transactions"]);

            int savings = _accounts.SaveAccount(new Account { Name = "Savings" });
            shopping.AccountId = savings;
            shopping.Amount = 50;
            // Moving the entry while changing its amount returns the old 45.5 to checking (back to
            // 100) and takes the new 50 from savings, which starts at 0.
            _service.SaveTransaction(shopping);
            Assert.Equal(100m, Balance());
            Assert.Equal(-50m, _accounts.GetAccount(savings).CurrentBalance);
        }

        [Fact]
        public void AmountsAndDatesKeepTheirValuesUnderACommaDecimalDayFirstCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma and dates day first. Every amount and date below
            // must still round-trip to the same value.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var shopping = Entry(BudgetTypes.Purchases, _groceries, 12.25m, false, new DateTime(2026, 3, 5));
                shopping.Cleared = new DateTime(2026, 3, 7);
                shopping.BudgetMasterId = _service.SaveTransaction(shopping);
                Assert.Equal(87.75m, Balance());
                Assert.Equal(new DateTime(2026, 3, 7), _service.GetTransaction(shopping.BudgetMasterId).Cleared);
                shopping.Amount = 10.5m;
                _service.SaveTransaction(shopping);
                // Lowering the purchase from 12.25 to 10.5 gives back 1.75: 87.75 + 1.75 = 89.5.
                Assert.Equal(89.5m, Balance());
                Assert.Equal(new[] { 10.5m }, _service.GetTransactionList(_account, new DateTime(2026, 3, 1), new DateTime(2026, 3, 31)).Select(t => t.Amount));

                var goals = new GoalService();
                Assert.Equal(150.5m, goals.GetGoal(goals.SaveGoal(new Goal { AccountId = _account, CategoryId = _food, Amount = 150.5m })).Amount);
                var incomes = new AccountIncomeService();
                var income = incomes.GetAccountIncome(incomes.SaveAccountIncome(new AccountIncome { AccountId = _account, FrequencyId = 3, Name = "Salary", Amount = 1250.75m, NextPayDate = new DateTime(2026, 3, 5) }));
                Assert.Equal(1250.75m, income.Amount);
                Assert.Equal(new DateTime(2026, 3, 5), income.NextPayDate);
                var bills = new BillService();
                Assert.Equal(40.25m, bills.GetBill(bills.SaveBill(new Bill { Description = "Water", Amount = 40.25m, CategoryID = _food, BudgetTypeID = 1, FrequencyID = 3, StartDate = new DateTime(2026, 3, 5) })).Amount);
                Assert.Equal(10.5m, _accounts.GetAccount(_accounts.SaveAccount(new Account { Name = "Cash", StartingBalance = 10.5m, CurrentBalance = 10.5m })).CurrentBalance);
            }
            finally
            {
                // Restoring the culture keeps later code on this thread from running under de-DE.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TransactionsAreListedAndTotalledByMonthTypeAndDate()
        {
            _service.SaveTransaction(Entry(BudgetTypes.Purchases, _groceries, 20, false, new DateTime(2026, 3, 20)));
            _service.SaveTransaction(Entry(BudgetTypes.Purchases, _groceries, 12.5m, false, new DateTime(2026, 3, 2)));
            _service.SaveTransaction(Entry(BudgetTypes.Purchases, _groceries, 7, false, new DateTime(2026, 4, 1)));
            _service.SaveTransaction(Entry(BudgetTypes.Deposit, _paycheck, 300, true, new DateTime(2026, 3, 10)));
            var bill = Entry(BudgetTypes.Bills, 0, 40, false, new DateTime(2026, 3, 11));
            bill.CheckNumber = 1042;
            _service.SaveTransaction(bill);

            // The unfiltered list returns all five entries, whatever their month or type.
            Assert.Equal(5, _service.GetTransactionList(_account).Count);
            // The purchases come back oldest first across months, and the month filter below drops
            // the month-4 one.
            Assert.Equal(new[] { 12.5m, 20m, 7m }, _service.GetTransactionList(_account, BudgetTypes.Purchases).Select(t => t.Amount));
            Assert.Equal(new[] { 12.5m, 20m }, _service.GetTransactionList(2026, 3, _account, BudgetTypes.Purchases).Select(t => t.Amount));
            // The total is 12.5 + 20 = 32.5. A month with no entries gives 0.
            Assert.Equal(32.5m, _service.GetAmountTotal(2026, 3, _account, BudgetTypes.Purchases));
            Assert.Equal(0m, _service.GetAmountTotal(2026, 5, _account, BudgetTypes.Purchases));
            // Both range ends are inclusive, since the entries on day 2 and day 11 appear. This
            // list runs newest first, and the day-20 purchase is excluded.
            Assert.Equal(new[] { 40m, 300m, 12.5m }, _service.GetTransactionList(_account, new DateTime(2026, 3, 2), new DateTime(2026, 3, 11)).Select(t => t.Amount));

            var view = _service.GetBudgetMonthlyView(2026, 3, _account);
            Assert.Equal(new[] { 40m }, view.BudgetBillList.Select(t => t.Amount));
            Assert.Equal(new[] { 12.5m, 20m }, view.BudgetPurchaseList.Select(t => t.Amount));

            DataTable bills = _service.GetTransactionDataTable(2026, 3, _account, BudgetTypes.Bills);
            // A bill row's description is the bill name followed by its check number in
            // parentheses.
            Assert.Equal("Rent (1042)", Assert.Single(bills.Rows.Cast<DataRow>())["Description"]);
            // With no type given, the month's purchases and the deposit come back as currency
            // text, but not the bill.
            DataTable others = _service.GetTransactionDataTable(2026, 3, _account, null);
            Assert.Equal(new[] { "$20.00", "$12.50", "$300.00" }, others.Rows.Cast<DataRow>().Select(r => r["Amount"]));
            Assert.Equal("Paycheck", others.Rows[2]["Description"]);
        }

        [Fact]
        public void ReconcileWritesTheBalanceFoundInTheTransactions()
        {
            _service.SaveTransaction(Entry(BudgetTypes.Deposit, _paycheck, 50, true, new DateTime(2026, 3, 1)));
            var account = _accounts.GetAccount(_account);
            account.CurrentBalance = 999;
            // Saving the account directly sets a stored balance of 999, which disagrees with its
            // transactions.
            _accounts.SaveAccount(account);

            // Current reports the stored 999, while Transactions is 100 + 50 = 150. Passing true
            // writes that 150 back to the account.
            var report = _service.ReconcileAccount(_account, true);
            Assert.Equal(999m, report["Current"]);
            Assert.Equal(150m, report["Transactions"]);
            Assert.Equal(150m, Balance());
        }

        [Fact]
        public void GoalsAreKeptOnePerCategoryAndShowWhatWasSpent()
        {
            var service = new GoalService();
            int goal = service.SaveGoal(new Goal { AccountId = _account, CategoryId = _food, Amount = 200 });
            // Only one goal is allowed per account and category, so a second Food goal gets -1. A
            // goal on category 0 is kept apart.
            Assert.Equal(-1, service.SaveGoal(new Goal { AccountId = _account, CategoryId = _food, Amount = 50 }));
            int other = service.SaveGoal(new Goal { AccountId = _account, CategoryId = 0, Amount = 10 });
            service.SaveGoal(new Goal { GoalId = goal, AccountId = _account, CategoryId = _food, Amount = 250 });
            Assert.Equal(250m, service.GetGoal(goal).Amount);
            Assert.True(service.DeleteGoal(other));
            Assert.Single(service.GetGoalList(_account));

            _service.SaveTransaction(Entry(BudgetTypes.Purchases, _groceries, 60, false, new DateTime(2026, 3, 2)));
            _service.SaveTransaction(Entry(BudgetTypes.Purchases, _groceries, 40, false, new DateTime(2026, 3, 9)));
            // This credit counts against the debits rather than adding to them.
            _service.SaveTransaction(Entry(BudgetTypes.Purchases, _groceries, 15, true, new DateTime(2026, 3, 12)));
            _service.SaveTransaction(Entry(BudgetTypes.Bills, 0, 40, false, new DateTime(2026, 3, 11)));
            _service.SaveTransaction(Entry(BudgetTypes.Purchases, _groceries, 99, false, new DateTime(2026, 4, 2)));

            // Only month 3 counts: 60 + 40 + 40 rent - 15 credit = 125, and the month-4 99 is left
            // out. Remaining is 250 - 125 = 125, and Percent is 125 / 250 × 100 = 50.
            var result = Assert.Single(service.GetGoalResults(2026, 3, _account));
            Assert.Equal("Food", result.CategoryName);
            Assert.Equal(125m, result.AmountTotal);
            Assert.Equal(125m, result.AmountRemaining);
            Assert.Equal(50m, result.Percent);

            int fun = new CategoryService().SaveCategory(new Category { Description = "Fun" });
            // A goal of zero reports a Percent of 0 instead of failing on the division.
            service.SaveGoal(new Goal { AccountId = _account, CategoryId = fun, Amount = 0 });
            Assert.Equal(0m, service.GetGoalResults(2026, 3, _account).Single(r => r.CategoryId == fun).Percent);
        }
    }
}
