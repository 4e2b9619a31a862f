/*
 * Stores and retrieves PasswordVault entries, each holding a name, site, password and notes, using
 * the query helpers inherited from Base. The constructor rejects any code other than _authCode, so
 * every later call assumes that check passed. Lookups by id or name return the first matching row,
 * the list returns all rows, and saving inserts or updates depending on the id, with names kept
 * unique on insert. Text values go through EscapeSql before being placed in quoted SQL literals.
 * Errors are logged rather than thrown, except for one kind of delete failure that is passed on.
 */
using System;
using System.Data;
using System.Collections.Generic;
using DaldaNix.Budget.Common;

namespace DaldaNix.Budget.Data.DAL
{
    /// <summary>
    /// Interacts with the PasswordVault table in the database.
    /// </summary>
    public class PasswordVaultRepository : Base
    {
        /// <summary>
        /// Constructor which requires a authorization code for accessing the repository
        /// </summary>
        /// <param name="authorizationCode">The authorization code of the calling assembly</param>
        /// <exception cref="System.Exception">Thrown if the given authorization code is not correct</exception>
        public PasswordVaultRepository(string authorizationCode)
        {
            if (authorizationCode != _authCode)
                throw new Exception("Request is not authorized.  Please contact customer support.");
        }
        /// <summary>
        /// Gets a PasswordVault based on its ID.
        /// </summary>
        /// <param name="id">The ID of the desired PasswordVault.</param>
        /// <returns>The specified PasswordVault object.</returns>
        public PasswordVault GetPasswordVault(int id)
        {
            PasswordVault item = null;
            string query = string.Format("SELECT * FROM PasswordVault WHERE PasswordVaultId={0};", id);
            DataTableReader reader = null;

            try
            {
                reader = ExecuteReader(query);

                // Because of the break only the first row is mapped; no row leaves item null, so
                // null means both not found and failed.
                while (reader.Read())
                {
                    item = new PasswordVault();

                    item.PasswordVaultId = (int)reader["PasswordVaultId"];
                    // Calling ToString on a database NULL gives an empty string, so missing Site,
                    // Password or Notes values arrive as empty strings rather than null.
                    item.Name = reader["Name"].ToString();
                    item.Site = reader["Site"].ToString();
                    item.Password = reader["Password"].ToString();
                    item.Notes = reader["Notes"].ToString();

                    break;
                }

                return item;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }

            return null;
        }
        /// <summary>
        /// Gets a PasswordVault based on its Name.
        /// </summary>
        /// <param name="name">The Name of the desired PasswordVault.</param>
        /// <returns>The specified PasswordVault object.</returns>
        public PasswordVault GetPasswordVault(string name)
        {
            PasswordVault item = null;
            // The name is escaped so that a quote in it, such as Bob's, becomes Bob''s and stays
            // inside the literal.
            string query = string.Format("SELECT * FROM PasswordVault WHERE Name='{0}';", EscapeSql(name));
            DataTableReader reader = null;

            try
            {
                reader = ExecuteReader(query);

                while (reader.Read())
                {
                    item = new PasswordVault();

                    item.PasswordVaultId = (int)reader["PasswordVaultId"];
                    item.Name = reader["Name"].ToString();
                    item.Site = reader["Site"].ToString();
                    item.Password = reader["Password"].ToString();
                    item.Notes = reader["Notes"].ToString();

                    break;
                }

                return item;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }

            return null;
        }
        /// <summary>
        /// Gets a list of all PasswordVault objects in the database.
        /// </summary>
        /// <returns>Enumeration of PasswordVault objects.</returns>
        public IEnumerable<PasswordVault> GetPasswordVaultList()
        {
            List<PasswordVault> items = new List<PasswordVault>();
            PasswordVault item = null;

            string query = string.Format("SELECT * FROM PasswordVault;");
            DataTableReader reader = null;

            try
            {
                reader = ExecuteReader(query);

                while (reader.Read())
                {
                    item = new PasswordVault();

                    item.PasswordVaultId = (int)reader["PasswordVaultId"];
                    item.Name = reader["Name"].ToString();
                    item.Site= reader["Site"].ToString();
                    item.Password = reader["Password"].ToString();
                    item.Notes = reader["Notes"].ToString();

                    items.Add(item);
                }

                return items;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }

            return null;
        }
        /// <summary>
        /// Saves the supplied password vault entry to the data source. If the supplied item id is not greater than zero then the given item
        /// will be inserted rather than updated.
        /// </summary>
        /// <param name="pv">The item to save.</param>
        /// <returns>The new item id</returns>
        public int SavePasswordVault(PasswordVault pv)
        {
            // An id of zero or less selects insert; a positive id selects an update of that row.
            bool isInsert = (pv.PasswordVaultId > 0) ? false : true;
            string query = string.Empty;
            int returnId = -1;

            try
            {
                if (isInsert)
                {
                    // On insert, a name already in the table stops the save; the thrown exception
                    // is caught below, so the caller gets -1 and the reason appears only in the
                    // log. Updates do not repeat this check.
                    if (GetRecordCount("PasswordVault", "Name", pv.Name) > 0)
                    {
                        throw new Exception("Item already exists with that name.");
                    }

                    query = BuildInsertQuery(pv);
                }
                else
                {
                    query = BuildUpdateQuery(pv);
                }

                // The scalar result of the insert or update query is returned unchanged; any
                // exception on the way returns -1 instead.
                returnId = ExecuteScaler(query);

                return returnId;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }

            return -1;
        }
        private string BuildUpdateQuery(PasswordVault pv)
        {
            // Name and Password are bracketed as identifiers, and every text field is escaped,
            // while the id is formatted as a number.
            string query = string.Format("UPDATE PasswordVault SET [Name]='{0}', Site='{1}', [Password]='{2}', Notes='{3}' " +
                                         "WHERE PasswordVaultId={4};",
                EscapeSql(pv.Name), EscapeSql(pv.Site), EscapeSql(pv.Password), EscapeSql(pv.Notes), pv.PasswordVaultId);

            return query;
        }
        private string BuildInsertQuery(PasswordVault pv)
        {
            // The column list and value order must match: Name, Site, Password, Notes.
            string query = string.Format("INSERT INTO PasswordVault ([Name], Site, [Password], Notes) " +
                                         "VALUES ('{0}', '{1}', '{2}', '{3}');",
                EscapeSql(pv.Name), EscapeSql(pv.Site), EscapeSql(pv.Password), EscapeSql(pv.Notes));

            return query;
        }
        /// <summary>
        /// Deletes the specified PasswordVault from the data source.
        /// </summary>
        /// <param name="id">The id of the item to delete.</param>
        /// <returns>True on success and false otherwise.</returns>
        public bool DeletePasswordVault(int id)
        {
            string query = string.Empty;

            try
            {
                query = string.Format("DELETE FROM PasswordVault WHERE PasswordVaultId={0};", id);
                // Any non-negative affected-row count is reported as true, so deleting an id that
                // matches no row also returns true.
                return ExecuteNonQuery(query) >= 0;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));

                // After logging, an exception whose message contains this text is thrown on to the
                // caller; any other exception ends with a false return.
                if (ex.Message.Contains("Unable to delete password"))
                    throw ex;
            }

            return false;
        }
        private static string EscapeSql(string value)
        {
            // Doubles single quotes and returns null for null, for example it's becomes it''s.
            return value == null ? null : value.Replace("'", "''");
        }
    }//class
}//namespace
