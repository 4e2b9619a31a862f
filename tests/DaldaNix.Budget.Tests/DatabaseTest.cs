using System.IO;
using Microsoft.Data.Sqlite;
using Xunit;

// The data layer opens Budget.mdb in the working directory, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DaldaNix.Budget.Tests
{
    /// <summary>
    /// Every test starts on a fresh Budget.mdb made from the schema that ships with the data layer.
    /// </summary>
    public abstract class DatabaseTest
    {
        protected DatabaseTest()
        {
            File.Delete("Budget.mdb");
            using (var db = new SqliteConnection("Data Source=Budget.mdb;Pooling=False"))
            {
                db.Open();
                var command = db.CreateCommand();
                command.CommandText = File.ReadAllText("Budget.sql");
                command.ExecuteNonQuery();
            }
        }
    }
}
