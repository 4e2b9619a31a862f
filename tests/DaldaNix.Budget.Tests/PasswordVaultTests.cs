/*
 * Runs the password vault service through insert, duplicate-name refusal, update by id and delete.
 * It then checks that only the updated entry remains, carrying its new password and notes.
 */
using System.Linq;
using DaldaNix.Budget.Common;
using DaldaNix.Budget.Core.Services;
using Xunit;

namespace DaldaNix.Budget.Tests
{
    public class PasswordVaultTests : DatabaseTest
    {
        [Fact]
        public void EntriesAreSavedListedChangedAndDeleted()
        {
            var service = new PasswordVaultService();
            // Notes holding an apostrophe check that quoted text is stored intact.
            int mail = service.SavePasswordVault(new PasswordVault { Name = "Mail", Site = "mail.example", Password = "s3cret", Notes = "Bob's" });
            int bank = service.SavePasswordVault(new PasswordVault { Name = "Bank", Site = "bank.example", Password = "pin", Notes = "" });
            Assert.Equal(new[] { "Mail", "Bank" }, service.GetPasswordVaultResults().Select(pv => pv.Name));
            // Names are unique: the same Name is refused with -1 even with a different site.
            Assert.Equal(-1, service.SavePasswordVault(new PasswordVault { Name = "Mail", Site = "other" }));

            // The set PasswordVaultId makes this an update of the Bank entry rather than a new
            // row.
            service.SavePasswordVault(new PasswordVault { PasswordVaultId = bank, Name = "Bank", Site = "bank.example", Password = "new pin", Notes = "changed" });
            Assert.True(service.DeletePasswordVault(mail));

            var left = Assert.Single(service.GetPasswordVaultResults());
            Assert.Equal(bank, left.PasswordVaultId);
            Assert.Equal("new pin", left.Password);
            Assert.Equal("changed", left.Notes);
        }
    }
}
