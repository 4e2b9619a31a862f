/*
 * Reads Frequency rows, each an id and a description, through the query helpers inherited from
 * Base and maps them into Frequency objects. The constructor must be given the code held in
 * _authCode or it throws, so no query can run without it. The two single-row lookups keep only the
 * first matching row, and the list lookup gathers every row. All three log any exception and
 * return null instead of throwing, so callers get null both for a failure and, in the single-row
 * lookups, for no match.
 */
using System;
using System.Data;
using System.Collections.Generic;
using DaldaNix.Budget.Common;

namespace DaldaNix.Budget.Data.DAL
{
    /// <summary>
    /// Interacts with the Frequency table in the database.
    /// </summary>
    public class FrequencyRepository : Base
    {
        /// <summary>
        /// Constructor which requires a authorization code for accessing the repository
        /// </summary>
        /// <param name="authorizationCode">The authorization code of the calling assembly</param>
        /// <exception cref="System.Exception">Thrown if the given authorization code is not correct</exception>
        public FrequencyRepository(string authorizationCode)
        {
            if (authorizationCode != _authCode)
                throw new Exception("Request is not authorized.  Please contact customer support.");
        }
        /// <summary>
        /// Gets a frequency based on its ID.
        /// </summary>
        /// <param name="id">The ID of the desired frequency.</param>
        /// <returns>The specified Frequency object.</returns>
        public Frequency GetFrequency(int id)
        {
            Frequency item = null;
            string query = string.Format("SELECT * FROM Frequency WHERE FrequencyId={0};", id);
            DataTableReader reader = null;

            try
            {
                reader = ExecuteReader(query);

                // The loop reads at most one row: the break after the first match ignores any
                // further rows with the same id, and an empty result leaves item null.
                while (reader.Read())
                {
                    item = new Frequency();

                    // Unboxing needs the column to hold exactly an int; any other stored type
                    // throws InvalidCastException, which the catch below logs.
                    item.FrequencyId = (int)reader["FrequencyId"];
                    item.Description = reader["Description"].ToString();

                    break;
                }

                return item;
            }
            catch (Exception ex)
            {
                // Errors are logged with the message and stack trace each passed through Truncate
                // with a limit of 254, then the method falls through to return null.
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }

            return null;
        }
        /// <summary>
        /// Gets a frequency based on its description.
        /// </summary>
        /// <param name="description">The description string.</param>
        /// <returns>The specified Frequency object.</returns>
        public Frequency GetFrequency(string description)
        {
            Frequency item = null;
            string query = string.Format("SELECT * FROM Frequency WHERE Description='{0}';", EscapeSql(description));
            DataTableReader reader = null;

            try
            {
                reader = ExecuteReader(query);

                while (reader.Read())
                {
                    item = new Frequency();

                    item.FrequencyId = (int)reader["FrequencyId"];
                    item.Description = reader["Description"].ToString();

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
        /// Gets a list of all Frequency objects in the database.
        /// </summary>
        /// <returns>Enumeration of Frequency objects.</returns>
        public IEnumerable<Frequency> GetFrequencyList()
        {
            List<Frequency> items = new List<Frequency>();
            Frequency item = null;

            string query = string.Format("SELECT * FROM Frequency;");
            DataTableReader reader = null;

            try
            {
                reader = ExecuteReader(query);

                while (reader.Read())
                {
                    item = new Frequency();

                    item.FrequencyId = (int)reader["FrequencyId"];
                    item.Description = reader["Description"].ToString();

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
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, for
            // example O'Neil becomes O''Neil; null is passed through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }//class
}//namespace
