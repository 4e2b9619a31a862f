/*
 * Tests the bill, item and category services. Each one refuses a duplicate name with -1, updates
 * by the id set on the object, and lists rows in creation order. None will delete a row still used
 * by a transaction, item or goal. Items and categories can instead be merged into another row,
 * which moves the references and then removes the source.
 */
using System;
using System.Linq;
using DaldaNix.Budget.Common;
using DaldaNix.Budget.Core.Services;
using Xunit;
using static DaldaNix.Budget.Common.Enums;

namespace DaldaNix.Budget.Tests
{
    public class CatalogTests : DatabaseTest
    {
        /// <summary>
        /// Saves one transaction on the given account in a fixed month and returns its id. A
        /// positive billId makes it type 1 with that bill; otherwise it is a type 2 entry for the
        /// item.
        /// </summary>
        private static int Spend(int accountId, int itemId, int billId, decimal amount)
        {
            return new BudgetService().SaveTransaction(new BudgetMaster { Year = 2026, Month = 3, AccountId = accountId, BudgetTypeId = billId > 0 ? 1 : 2, ItemId = itemId, BillID = billId, Amount = amount, Date = new DateTime(2026, 3, 5) });
        }

        [Fact]
        public void BillsAreSavedListedAndDeletedOnlyWhenUnused()
        {
            var service = new BillService();
            int rent = service.SaveBill(new Bill { Description = "Rent", Amount = 950.5m, CategoryID = 1, BudgetTypeID = 1, FrequencyID = 3, StartDate = new DateTime(2026, 1, 1) });
            int power = service.SaveBill(new Bill { Description = "Power", Amount = 60, CategoryID = 1, BudgetTypeID = 1, FrequencyID = 3, StartDate = new DateTime(2026, 1, 20) });
            // The description alone triggers the clash, so the otherwise empty bill is refused
            // with -1.
            Assert.Equal(-1, service.SaveBill(new Bill { Description = "Rent" }));
            // The set BillID updates Power, changing its amount from 60 to 75.25 and moving its
            // start date.
            service.SaveBill(new Bill { BillID = power, Description = "Power", Amount = 75.25m, CategoryID = 1, BudgetTypeID = 1, FrequencyID = 3, StartDate = new DateTime(2026, 1, 22) });

            // Rent is listed before Power, so the list follows creation order rather than sorting
            // by description.
            Assert.Equal(new[] { "Rent", "Power" }, service.GetBillList().Select(b => b.Description));
            Assert.Equal(75.25m, service.GetBill("Power").Amount);
            Assert.Equal(new DateTime(2026, 1, 22), service.GetBill(power).StartDate);

            // A transaction that references rent puts it in use, so only power can be deleted
            // below.
            Spend(new AccountService().SaveAccount(new Account { Name = "Checking" }), 0, rent, 950.5m);
            // The whole message is compared, so any change to its wording breaks this check.
            Assert.Equal("Unable to deleted bill.", Assert.Throws<Exception>(() => service.DeleteBill(rent)).Message);
            Assert.True(service.DeleteBill(power));
            Assert.Single(service.GetBillList());
        }

        [Fact]
        public void ItemsAreSavedListedMergedAndDeletedOnlyWhenUnused()
        {
            int food = new CategoryService().SaveCategory(new Category { Description = "Food" });
            var service = new ItemService();
            int groceries = service.SaveItem(new Item { Name = "Groceries", CategoryId = food, FrequencyId = 1, BudgetTypeId = 2 });
            // CategoryId 0 leaves an item unassigned; Market and Pay are the two counted by
            // GetUnassignedItemCount.
            int market = service.SaveItem(new Item { Name = "Market", CategoryId = 0, FrequencyId = 1, BudgetTypeId = 2 });
            int pay = service.SaveItem(new Item { Name = "Pay", CategoryId = 0, FrequencyId = 2, BudgetTypeId = 3 });
            Assert.Equal(-1, service.SaveItem(new Item { Name = "Groceries" }));
            service.SaveItem(new Item { ItemId = pay, Name = "Paycheck", CategoryId = 0, FrequencyId = 2, BudgetTypeId = 3 });

            // Unfiltered, the names come back in creation order with the rename applied. Filtered
            // by Purchases, Paycheck drops out, since it was saved with BudgetTypeId 3 and the
            // others with 2.
            Assert.Equal(new[] { "Groceries", "Market", "Paycheck" }, service.GetItemArray());
            Assert.Equal(new[] { "Groceries", "Market" }, service.GetItemArray(BudgetTypes.Purchases));
            // Spaces around the name are ignored by the lookup.
            Assert.Equal(pay, service.GetItemID(" Paycheck "));
            Assert.Equal("Food", service.GetItem(groceries)._Category.Description);
            Assert.Equal(market, service.GetItem("Market").ItemId);
            Assert.Equal(3, service.GetItemList().Count());
            Assert.Equal(2, service.GetUnassignedItemCount());

            int account = new AccountService().SaveAccount(new Account { Name = "Checking" });
            int bought = Spend(account, market, 0, 12);
            // Market is used by the transaction saved above, so a plain delete throws.
            Assert.Throws<Exception>(() => service.DeleteItem(market));
            // Merging moves the transaction's ItemId from market to groceries and then removes
            // market, which is why GetItem returns null afterwards.
            Assert.True(service.MergeItems(groceries, market));
            Assert.Equal(groceries, new BudgetService().GetTransaction(bought).ItemId);
            Assert.Null(service.GetItem(market));
            Assert.True(service.DeleteItem(pay));
            Assert.Equal(new[] { "Groceries" }, service.GetItemArray());
        }

        [Fact]
        public void CategoriesAreRenamedAndAUsedOneIsMergedNotDeleted()
        {
            var service = new CategoryService();
            int food = service.SaveCategory(new Category { Description = "Food" });
            int dining = service.SaveCategory(new Category { Description = "Dining" });
            int fun = service.SaveCategory(new Category { Description = "Fun" });
            // The duplicate is refused even though Food has no other fields to clash on.
            Assert.Equal(-1, service.SaveCategory(new Category { Description = "Food" }));
            service.SaveCategory(new Category { CategoryId = fun, Description = "Leisure" });
            // The rename of Fun to Leisure keeps its place in creation order.
            Assert.Equal(new[] { "Food", "Dining", "Leisure" }, service.GetCategoryArray());
            Assert.Equal(fun, service.GetCategory("Leisure").CategoryId);
            Assert.Equal("Dining", service.GetCategory(dining).Description);

            var items = new ItemService();
            int cafe = items.SaveItem(new Item { Name = "Cafe", CategoryId = dining, FrequencyId = 1, BudgetTypeId = 2 });
            int account = new AccountService().SaveAccount(new Account { Name = "Checking" });
            new GoalService().SaveGoal(new Goal { AccountId = account, CategoryId = food, Amount = 200 });
            // Dining is used by the Cafe item and Food by the goal; both are refused, while the
            // unused Leisure is deleted.
            Assert.Contains("Unable to delete category", Assert.Throws<Exception>(() => service.DeleteCategory(dining)).Message);
            Assert.Throws<Exception>(() => service.DeleteCategory(food));
            Assert.True(service.DeleteCategory(fun));

            // The first argument is the category kept: Cafe moves to Food, and Dining disappears
            // from the list.
            Assert.True(service.MergeCategory(food, dining));
            Assert.Equal(food, items.GetItem(cafe).CategoryId);
            Assert.Equal(new[] { "Food" }, service.GetCategoryList().Select(c => c.Description));
        }
    }
}
