/*
 * Checks that AdHocService runs raw SQL and returns a reader over its rows. A failing query
 * instead returns null and writes a row to the Logging table, which the same service can then read
 * back.
 */
using System;
using DaldaNix.Budget.Common;
using DaldaNix.Budget.Core.Services;
using Xunit;

namespace DaldaNix.Budget.Tests
{
    public class QueryAndLogTests : DatabaseTest
    {
        [Fact]
        public void AnAdHocQueryReturnsItsRows()
        {
            var accounts = new AccountService();
            accounts.SaveAccount(new Account { Name = "Savings", StartingBalance = 10, CurrentBalance = 12.5m });
            accounts.SaveAccount(new Account { Name = "Checking", StartingBalance = 5, CurrentBalance = 7 });

            // Both accounts pass the StartingBalance filter; ORDER BY Name puts Checking before
            // Savings.
            var reader = new AdHocService().ExecuteQueryReader("SELECT Name, CurrentBalance FROM Account WHERE StartingBalance > 1 ORDER BY Name;");
            Assert.True(reader.Read());
            Assert.Equal("Checking", reader["Name"]);
            Assert.Equal(7m, reader["CurrentBalance"]);
            Assert.True(reader.Read());
            // Ordinal 1 is CurrentBalance, following the column order in the SELECT.
            Assert.Equal(12.5m, reader.GetDecimal(1));
            Assert.False(reader.Read());
        }

        [Fact]
        public void AFailureCaughtByARepositoryIsWrittenToTheLog()
        {
            var service = new AdHocService();
            // The failure is caught inside the service and shows up as null, not as an exception.
            Assert.Null(service.ExecuteQueryReader("SELECT Amount FROM NoSuchTable;"));

            var log = service.ExecuteQueryReader("SELECT Date, Number, Description, Stack FROM Logging;");
            Assert.True(log.Read());
            // The log time must fall within the last five minutes.
            Assert.InRange((DateTime)log["Date"], DateTime.Now.AddMinutes(-5), DateTime.Now);
            Assert.Equal(101, log["Number"]);
            Assert.Contains("NoSuchTable", (string)log["Description"]);
            // The stored stack text must be between 1 and 254 characters long.
            Assert.InRange(((string)log["Stack"]).Length, 1, 254);
        }
    }
}
