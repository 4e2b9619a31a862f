/*
 * Exercises the account, account-income and settings services through their public calls. Saves
 * return the new id, or -1 when the name is already taken. A save whose object carries an existing
 * id updates that row instead of inserting. Deletes refuse an account still referenced unless
 * forced. Each test expects to begin with no accounts and default settings, as the empty and zero
 * checks show.
 */
using System;
using System.Linq;
using DaldaNix.Budget.Common;
using DaldaNix.Budget.Core.Services;
using Xunit;

namespace DaldaNix.Budget.Tests
{
    public class AccountTests : DatabaseTest
    {
        [Fact]
        public void AccountsAreSavedListedWithTheDefaultAndATakenNameIsRefused()
        {
            var service = new AccountService();
            // With no AccountId set, SaveAccount inserts and returns the new id, which later calls
            // use to update or look up the row.
            int checking = service.SaveAccount(new Account { Name = "Checking", StartingBalance = 100.50m, CurrentBalance = 100.50m });
            int savings = service.SaveAccount(new Account { Name = "Savings", StartingBalance = 0, CurrentBalance = 0 });
            // Only the name matters for the clash: a bare object named "Checking" is refused with
            // -1 rather than an id.
            Assert.Equal(-1, service.SaveAccount(new Account { Name = "Checking" }));

            var settings = new SettingService();
            var userSettings = settings.GetUserSettings();
            // Neither account ever sets Default, so the true/false pattern checked below can only
            // come from this saved DefaultAccountId.
            userSettings.DefaultAccountId = savings;
            settings.SaveUserSettings(userSettings);
            // Because AccountId is set, this updates checking in place, renaming it and moving its
            // balance from 100.50 to 90.
            service.SaveAccount(new Account { AccountId = checking, Name = "Main Checking", StartingBalance = 100.50m, CurrentBalance = 90m });

            var all = service.GetAllAccounts().ToList();
            Assert.Equal(new[] { "Main Checking", "Savings" }, all.Select(a => a.Name));
            Assert.Equal(new[] { false, true }, all.Select(a => a.Default));
            // The stored balance is the 90 from the update, not the 100.50 it was created with.
            Assert.Equal(90m, service.GetAccount(checking).CurrentBalance);
            // Lookup by name finds the row under its new name, with the same id as before the
            // rename.
            Assert.Equal(checking, service.GetAccount("Main Checking").AccountId);
        }

        [Fact]
        public void AnAccountInUseIsDeletedOnlyWhenForced()
        {
            var service = new AccountService();
            int id = service.SaveAccount(new Account { Name = "Checking" });
            int unused = service.SaveAccount(new Account { Name = "Unused" });
            // The goal and the default setting below both refer to this account, so an unforced
            // delete must refuse it.
            new GoalService().SaveGoal(new Goal { AccountId = id, CategoryId = 1, Amount = 10 });
            var settings = new SettingService();
            var userSettings = settings.GetUserSettings();
            userSettings.DefaultAccountId = id;
            settings.SaveUserSettings(userSettings);

            // The refusal is a plain Exception, and only part of its message is checked.
            var refusal = Assert.Throws<Exception>(() => service.DeleteAccount(id, false));
            Assert.Contains("Unable to delete account", refusal.Message);
            // An account with no goal that is not the default is deleted without forcing.
            Assert.True(service.DeleteAccount(unused, false));
            // Forcing a delete of an unreferenced account succeeds and, as the next check shows,
            // leaves the default setting alone.
            Assert.True(service.DeleteAccount(service.SaveAccount(new Account { Name = "Old" }), true));
            Assert.Equal(id, settings.GetUserSettings().DefaultAccountId);

            // The forced delete removes the account together with its goals and resets
            // DefaultAccountId to 0.
            Assert.True(service.DeleteAccount(id, true));
            Assert.Empty(service.GetAllAccounts());
            Assert.Empty(new GoalService().GetGoalList(id));
            Assert.Equal(0, settings.GetUserSettings().DefaultAccountId);
        }

        [Fact]
        public void AccountIncomesAreKeptPerAccountWithTheirAccountAndFrequency()
        {
            var accounts = new AccountService();
            int checking = accounts.SaveAccount(new Account { Name = "Checking" });
            int savings = accounts.SaveAccount(new Account { Name = "Savings" });
            var service = new AccountIncomeService();
            var payDate = new DateTime(2026, 3, 15);
            int salary = service.SaveAccountIncome(new AccountIncome { AccountId = checking, FrequencyId = 2, Name = "Salary", Amount = 1250.75m, NextPayDate = payDate });
            service.SaveAccountIncome(new AccountIncome { AccountId = checking, FrequencyId = 3, Name = "Rent in", Amount = 400, NextPayDate = payDate });
            // Income names are unique per account: "Salary" is refused on checking even with a
            // different frequency, yet accepted on savings.
            Assert.Equal(-1, service.SaveAccountIncome(new AccountIncome { AccountId = checking, FrequencyId = 3, Name = "Salary", NextPayDate = payDate }));
            Assert.True(service.SaveAccountIncome(new AccountIncome { AccountId = savings, FrequencyId = 3, Name = "Salary", NextPayDate = payDate }) > 0);

            // The set AccountIncomeId makes this an update: the amount rises to 1300 and the next
            // pay date moves fourteen days later.
            service.SaveAccountIncome(new AccountIncome { AccountIncomeId = salary, AccountId = checking, FrequencyId = 2, Name = "Salary", Amount = 1300m, NextPayDate = payDate.AddDays(14) });

            // Lookup by name and account id returns the row with its _Account and _Frequency
            // filled in, checked below.
            var income = service.GetAccountIncome("Salary", checking);
            Assert.Equal(salary, income.AccountIncomeId);
            Assert.Equal(1300m, income.Amount);
            Assert.Equal(new DateTime(2026, 3, 29), income.NextPayDate);
            Assert.Equal("Checking", income._Account.Name);
            Assert.Equal("BiWeekly", income._Frequency.Description);
            Assert.Equal("Salary", service.GetAccountIncome(salary).Name);
            // Only Salary and Rent in belong to checking; the savings Salary is not counted.
            Assert.Equal(2, service.GetAccountIncomeList(checking).Count());

            Assert.True(service.DeleteAccountIncome(salary));
            // After the delete, lookup by id gives null rather than throwing.
            Assert.Null(service.GetAccountIncome(salary));
        }

        [Fact]
        public void SettingsAreSavedAndAnUnknownRegistrationCodeIsRefused()
        {
            var service = new SettingService();
            var settings = service.GetUserSettings();
            Assert.Equal(0, settings.DefaultAccountId);
            Assert.False(settings.DoubleEntry);

            // The apostrophe shows that quotes in text come back unchanged after the save.
            settings.Password = "o'pen";
            settings.DoubleEntry = true;
            settings.SortOrder = "Date";
            // SaveUserSettings returns the settings as stored, so the result can be checked
            // without a second read.
            var saved = service.SaveUserSettings(settings);
            Assert.Equal("o'pen", saved.Password);
            Assert.True(saved.DoubleEntry);
            Assert.Equal("Date", service.GetUserSettings().SortOrder);

            // An unrecognised code is refused and leaves RegistrationCode empty.
            Assert.False(service.RegisterProduct("ABCD-1234"));
            Assert.Equal(string.Empty, service.GetUserSettings().RegistrationCode);
        }
    }
}
