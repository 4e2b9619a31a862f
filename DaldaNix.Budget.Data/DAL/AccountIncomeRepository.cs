/*
 * Loads and stores AccountIncome rows by building SQL text and running it through the inherited
 * Base helpers (ExecuteReader, GetRecordCount, ExecuteScaler, ExecuteNonQuery). Each row read
 * becomes an AccountIncome, and its account and frequency are filled in by one lookup each through
 * the two helper repositories. Saving chooses insert or update from the id, and only inserts get a
 * per-account duplicate-name check first. Every public method catches its own exceptions, logs
 * them under code 101 and returns null, -1 or false; only the constructor lets its authorization
 * failure escape.
 */
namespace DaldaNix.Budget.Data.DAL
{
    using DaldaNix.Budget.Common;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public class AccountIncomeRepository : Base
    {
        /// <summary>
        /// Field initializers run before the constructor body, so both helper repositories are
        /// built even when the authorization check below then throws.
        /// </summary>
        AccountRepository _accountRepository = new AccountRepository("RZXB-4532-PS3");
        FrequencyRepository _frequencyRepository = new FrequencyRepository("RZXB-4532-PS3");

        public AccountIncomeRepository(string authorizationCode)
        {
            // Construction fails with an exception unless the caller passes the same code held in
            // the inherited _authCode.
            if (authorizationCode != _authCode)
            {
                throw new Exception("Request is not authorized.  Please contact customer support.");
            }
        }

        public AccountIncome GetAccountIncome(int id)
        {
            AccountIncome item = null;

            string query = string.Format("SELECT * FROM AccountIncome WHERE AccountIncomeId={0};", id);

            try
            {
                var reader = ExecuteReader(query);

                // The break stops the loop after the first row, so at most one row is read. With
                // no matching row, item stays null, so a null result means "not found" here and
                // "failed" when it comes from the catch.
                while (reader.Read())
                {
                    item = new AccountIncome();
                    item.AccountIncomeId = (int)reader["AccountIncomeId"];
                    item.FrequencyId = (int)reader["FrequencyId"];
                    item.AccountId = (int)reader["AccountId"];
                    item.Name = reader["Name"].ToString();
                    item.Amount = (decimal)reader["Amount"];
                    item.NextPayDate = (DateTime)reader["NextPayDate"];
                    // Each income read costs two further queries, one per related repository.
                    item._Account = _accountRepository.GetAccount(item.AccountId);
                    item._Frequency = _frequencyRepository.GetFrequency(item.FrequencyId);
                    break;
                }

                return item;
            }
            catch (Exception ex)
            {
                // The message and stack trace are each cut to at most 254 characters before
                // logging, so a 300-character message keeps its first 254.
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return null;
        }

        public AccountIncome GetAccountIncome(string name, int accountId)
        {
            AccountIncome item = null;

            // EscapeSql doubles quotes in the name so it stays inside the quoted literal. The
            // match uses both account and name, so the same name may exist under different
            // accounts.
            string query = string.Format("SELECT * FROM AccountIncome WHERE AccountId={0} AND Name='{1}';", accountId, EscapeSql(name));

            try
            {
                var reader = ExecuteReader(query);

                while (reader.Read())
                {
                    item = new AccountIncome();
                    item.AccountIncomeId = (int)reader["AccountIncomeId"];
                    item.FrequencyId = (int)reader["FrequencyId"];
                    item.AccountId = (int)reader["AccountId"];
                    item.Name = reader["Name"].ToString();
                    item.Amount = (decimal)reader["Amount"];
                    item.NextPayDate = (DateTime)reader["NextPayDate"];
                    item._Account = _accountRepository.GetAccount(item.AccountId);
                    item._Frequency = _frequencyRepository.GetFrequency(item.FrequencyId);
                    break;
                }

                return item;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return null;
        }

        public IEnumerable<AccountIncome> GetAccountIncomeList(int accountId)
        {
            var itemList = new List<AccountIncome>();

            AccountIncome item = null;

            string query = string.Format("SELECT * FROM AccountIncome WHERE AccountId={0};", accountId);

            try
            {
                var reader = ExecuteReader(query);

                while (reader.Read())
                {
                    item = new AccountIncome();
                    item.AccountIncomeId = (int)reader["AccountIncomeId"];
                    item.FrequencyId = (int)reader["FrequencyId"];
                    item.AccountId = (int)reader["AccountId"];
                    item.Name = reader["Name"].ToString();
                    item.Amount = (decimal)reader["Amount"];
                    item.NextPayDate = (DateTime)reader["NextPayDate"];
                    item._Account = _accountRepository.GetAccount(item.AccountId);
                    item._Frequency = _frequencyRepository.GetFrequency(item.FrequencyId);

                    itemList.Add(item);
                }

                // An account with no incomes returns an empty list, but a failure returns null, so
                // callers must check for both.
                return itemList;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return null;
        }

        public int SaveAccountIncome(AccountIncome item)
        {
            // Any id of zero or below is treated as a new record; positive ids are updated in
            // place.
            var insert = (item.AccountIncomeId <= 0);
            var sqlStatement = string.Empty;

            int rc = -1;

            try
            {
                if (insert)
                {
                    // The duplicate check uses the same account-and-name match as
                    // GetAccountIncome(string, int), and it runs only for inserts; updates are not
                    // checked.
                    sqlStatement = string.Format("SELECT COUNT(*) AS C FROM AccountIncome WHERE AccountId={0} AND Name='{1}';", item.AccountId, EscapeSql(item.Name));

                    if (GetRecordCount(sqlStatement) > 0)
                    {
                        // This throw is caught just below, so the caller sees -1 rather than the
                        // exception.
                        throw new Exception("Item already exists with that name.");
                    }

                    sqlStatement = BuildInsertQuery(item);
                }
                else
                {
                    sqlStatement = BuildUpdateQuery(item);
                }

                rc = ExecuteScaler(sqlStatement);
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
                return -1;
            }

            return rc;
        }

        private string BuildUpdateQuery(AccountIncome item)
        {
            // Invariant culture keeps '.' as the decimal separator and gives a fixed date layout
            // inside the # delimiters, so an amount of 12.5 is written 12.5 and not 12,5 on a
            // comma-decimal machine. AccountId is not in the SET list, so an update never moves an
            // income to another account.
            string query = string.Format(CultureInfo.InvariantCulture, "UPDATE AccountIncome SET Name='{0}', FrequencyId={1}, Amount={2}, NextPayDate=#{3}# WHERE AccountIncomeId={4};",
                                            EscapeSql(item.Name), item.FrequencyId, item.Amount, item.NextPayDate, item.AccountIncomeId);

            return query;
        }

        private string BuildInsertQuery(AccountIncome item)
        {
            // Uses the same invariant formatting as the update; AccountIncomeId is not part of the
            // column list.
            string query = string.Format(CultureInfo.InvariantCulture, "INSERT INTO AccountIncome (FrequencyId, AccountId, Name, Amount, NextPayDate) VALUES ({0}, {1}, '{2}', {3}, #{4}#);",
                                            item.FrequencyId, item.AccountId, EscapeSql(item.Name), item.Amount, item.NextPayDate);

            return query;
        }

        public bool DeleteAccountIncome(int id)
        {
            try
            {
                string query = string.Format("DELETE FROM AccountIncome WHERE AccountIncomeId={0};", id);

                // The row count is only compared with zero, so deleting an id that matches no row
                // still returns true; false comes only from a logged exception.
                return ExecuteNonQuery(query) >= 0;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return false;
        }

        private static string EscapeSql(string value)
        {
            // Each single quote is doubled, so it's becomes it''s. Null stays null, and
            // string.Format then writes it as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
