/*
 * Reads, saves and deletes Goal rows, each linking an account and a category to a target amount,
 * and works out how far each goal has been reached in a given month. GetGoalResults drives that
 * calculation: it loads the account's goals with GetGoalList, creates a CategoryRepository with
 * the shared _authCode to look up each category's description, and asks GetGoalAmountTotal for the
 * month's net amount per category. The repository fields are cleared in finally blocks, so the
 * category repository lives only for one GetGoalResults call. Most methods log exceptions and
 * return null, -1 or zero, but GetGoalResults lets exceptions propagate.
 */
using System;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using DaldaNix.Budget.Common;
using DaldaNix.Budget.Common.Details;

namespace DaldaNix.Budget.Data.DAL
{
    /// <summary>
    /// Interacts with the Goal table in the database.
    /// </summary>
    public class GoalRepository : Base
    {
        /// <summary>
        /// Assigned only inside GetGoalResults and reset to null when it and the read methods
        /// finish, so callers should not rely on its value outside that call.
        /// </summary>
        private CategoryRepository _categoryRepository = null;
        private AccountRepository _accountRepository = null;

        /// <summary>
        /// Constructor which requires a authorization code for accessing the repository
        /// </summary>
        /// <param name="authorizationCode">The authorization code of the calling assembly</param>
        /// <exception cref="System.Exception">Thrown if the given authorization code is not correct</exception>
        public GoalRepository(string authorizationCode)
        {
            if (authorizationCode != _authCode)
                throw new Exception("Request is not authorized.  Please contact customer support.");
        }

        /// <summary>
        /// Gets a goal based on its ID.
        /// </summary>
        /// <param name="id">The ID of the desired goal.</param>
        /// <returns>The specified Goal object.</returns>
        public Goal GetGoal(int id)
        {
            Goal item = null;
            string query = string.Format("SELECT * FROM Goal WHERE GoalId={0};", id);
            DataTableReader reader = null;

            try
            {
                reader = ExecuteReader(query);

                // Only the first row is used because of the break; with no matching GoalId the
                // method returns null, the same as on an error.
                while (reader.Read())
                {
                    item = new Goal();

                    item.GoalId = (int)reader["GoalId"];
                    // Amount is unboxed as decimal and the ids as int, so the columns must hold
                    // exactly those types or the cast throws and the catch logs it.
                    item.Amount = (decimal)reader["Amount"];
                    item.AccountId = (int)reader["AccountId"];
                    item.CategoryId = (int)reader["CategoryId"];

                    break;
                }

                return item;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            finally
            {
                _categoryRepository = null;
                _accountRepository = null;
            }

            return null;
        }
        /// <summary>
        /// Gets a list of goals from the database.
        /// </summary>
        /// <param name="accountId">The ID of the account for the goal.</param>
        /// <returns>Enumeration of Goal objects.</returns>
        public IEnumerable<Goal> GetGoalList(int accountId)
        {
            List<Goal> items = new List<Goal>();
            Goal item = null;

            // The list is filtered to one account; GetGoalResults relies on this to build results
            // only for that account's goals.
            string query = string.Format("SELECT * FROM Goal WHERE AccountId={0};", accountId);
            DataTableReader reader = null;

            try
            {
                reader = ExecuteReader(query);

                while (reader.Read())
                {
                    item = new Goal();

                    item.GoalId = (int)reader["GoalId"];
                    item.Amount = (decimal)reader["Amount"];
                    item.AccountId = (int)reader["AccountId"];
                    item.CategoryId = (int)reader["CategoryId"];

                    items.Add(item);
                }

                // An account with no goals yields an empty list, while a failure yields null after
                // logging, so callers must tell the two apart.
                return items;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            finally
            {
                _accountRepository = null;
                _categoryRepository = null;
            }

            return null;
        }
        /// <summary>
        /// Gets a list of goals from the database.
        /// </summary>
        /// <returns>Enumeration of Goal objects.</returns>
        public IEnumerable<Goal> GetGoalList()
        {
            List<Goal> items = new List<Goal>();
            Goal item = null;

            string query = string.Format("SELECT * FROM Goal;");
            DataTableReader reader = null;

            try
            {
                reader = ExecuteReader(query);

                while (reader.Read())
                {
                    item = new Goal();

                    item.GoalId = (int)reader["GoalId"];
                    item.Amount = (decimal)reader["Amount"];
                    item.AccountId = (int)reader["AccountId"];
                    item.CategoryId = (int)reader["CategoryId"];

                    items.Add(item);
                }

                return items;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            finally
            {
                _accountRepository = null;
                _categoryRepository = null;
            }

            return null;
        }
        /// <summary>
        /// Saves the supplied goal to the data source. If the supplied item id is not greater than zero then the given item
        /// will be inserted rather than updated.
        /// </summary>
        /// <param name="item">The item to save.</param>
        /// <returns>The new item id</returns>
        public int SaveGoal(Goal item)
        {
            // An id of zero or less means the goal has never been stored: GoalId 0 goes to the
            // insert branch and GoalId 7 to the update branch.
            bool isInsert = (item.GoalId > 0) ? false : true;
            string query = string.Empty;
            int returnId = -1;

            try
            {
                if (isInsert)
                {
                    // Only one goal may exist per account and category pair on insert; updates
                    // skip this check, so a changed AccountId or CategoryId is not tested against
                    // existing rows.
                    query = string.Format("SELECT COUNT(*) AS C FROM Goal WHERE AccountId={0} AND CategoryId={1}",
                        item.AccountId, item.CategoryId);

                    if (GetRecordCount(query) > 0)
                    {
                        // This exception is caught by the method's own catch, so the caller sees
                        // only the -1 return value and the message goes to the log.
                        throw new Exception("Item already exists for this account and category.");
                    }

                    query = BuildInsertQuery(item);
                }
                else
                {
                    query = BuildUpdateQuery(item);
                }

                // Both the insert and the update go through ExecuteScaler and its return value
                // becomes the result; any exception reaches the catch and the method returns -1.
                returnId = ExecuteScaler(query);

                return returnId;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }

            return -1;
        }
        private string BuildUpdateQuery(Goal item)
        {
            // Invariant culture keeps the decimal Amount formatted with a period, for example 12.5
            // rather than 12,5, which would split into an extra SQL value under cultures that use
            // a comma separator.
            string query = string.Format(CultureInfo.InvariantCulture, "UPDATE Goal SET AccountId={0}, CategoryId={1}, Amount={2} WHERE GoalId={3};",
                item.AccountId, item.CategoryId, item.Amount, item.GoalId);

            return query;
        }
        private string BuildInsertQuery(Goal item)
        {
            // Uses the same invariant formatting as the update, so Amount stays a single numeric
            // literal whatever the current culture.
            string query = string.Format(CultureInfo.InvariantCulture, "INSERT INTO Goal (AccountId, CategoryId, Amount) VALUES ('{0}', {1}, {2});",
                item.AccountId, item.CategoryId, item.Amount);

            return query;
        }
        /// <summary>
        /// Deletes the specified goal from the data source.
        /// </summary>
        /// <param name="id">The id of the item to delete.</param>
        /// <returns>True on success and false otherwise.</returns>
        public bool DeleteGoal(int id)
        {
            string query = string.Empty;

            try
            {
                query = string.Format("DELETE FROM Goal WHERE GoalId={0}", id);

                // Returns true only when at least one row was removed; deleting an id that does
                // not exist returns false, as does any exception.
                if (ExecuteNonQuery(query) > 0)
                    return true;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }

            return false;
        }
        /// <summary>
        /// Gets a collection of goal results.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="month">The month.</param>
        /// <param name="accountId">The account Id.</param>
        /// <returns>Enumerable collection of GoalResults objects.</returns>
        public IEnumerable<GoalResults> GetGoalResults(int year, int month, int accountId)
        {
            List<GoalResults> items = new List<GoalResults>();
            GoalResults item = null;

            try
            {
                // If GetGoalList failed and returned null, ToList throws; with no catch here that
                // exception leaves the method after the finally clears the category repository.
                List<Goal> goals = GetGoalList(accountId).ToList();

                // One CategoryRepository is created per call and reused for every goal in the
                // loop, passing along the same authorization code so its constructor check passes.
                _categoryRepository = new CategoryRepository(_authCode);

                foreach (var goal in goals)
                {
                    item = new GoalResults();

                    item.Year = year;
                    item.Month = month;
                    item.AccountId = goal.AccountId;
                    item.CategoryId = goal.CategoryId;
                    item.CategoryName = _categoryRepository.GetCategory(goal.CategoryId).Description;
                    item.AmountGoal = goal.Amount;
                    item.AmountTotal = GetGoalAmountTotal(year, month, accountId, goal.CategoryId);
                    // The percentage is the total over the goal times 100, with a zero goal
                    // reported as 0 to avoid dividing by zero; for example a goal of 200 and a
                    // total of 150 give 75 percent and 50 remaining.
                    item.Percent = item.AmountGoal == 0 ? 0 : item.AmountTotal / item.AmountGoal * 100;
                    // A negative remaining amount means the total has passed the goal, for example
                    // a goal of 100 and a total of 130 give -30.
                    item.AmountRemaining = item.AmountGoal - item.AmountTotal;

                    items.Add(item);
                }

                return items;
            }
            finally
            {
                _categoryRepository = null;
            }
        }
        /// <summary>
        /// Gets a total amount for a given goal.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="month">The month.</param>
        /// <param name="accountId">The account Id.</param>
        /// <param name="categoryId">The category Id.</param>
        /// <returns>Decimal.</returns>
        public decimal GetGoalAmountTotal(int year, int month, int accountId, int categoryId)
        {
            decimal amountTotal = 0.00m;
            bool isCredit = false;
            // Both halves of the UNION ALL sum BudgetMaster amounts for the same category,
            // account, year and month, one reaching the category through Item rows and one through
            // Bill rows; grouping by Credit splits each half into at most one credit row and one
            // non-credit row, so up to four rows come back.
            string query = string.Format("SELECT " +
                                       "    i.CategoryId, " +
                                       "    bm.AccountId, " +
                                       "    bm.Year, " +
                                       "    bm.Month, " +
                                       "    bm.Credit, " +
                                       "    SUM(bm.Amount) AS AmountSum " +
                                       "FROM " +
                                       "    Item AS i " +
                                       "INNER JOIN BudgetMaster AS bm " +
                                       "    ON i.ItemId=bm.ItemId " +
                                       "WHERE " +
                                       "    i.CategoryId={0} AND " +
                                       "    bm.AccountId={1} AND " +
                                       "    bm.Year={2} AND " +
                                       "    bm.Month={3} " +
                                       "GROUP BY " +
                                       "    i.CategoryId, " +
                                       "    bm.AccountId, " +
                                       "    bm.Year, " +
                                       "    bm.Month, " +
                                       "    bm.Credit " +
                                       "UNION ALL " +
                                       "SELECT " +
                                       "    b.CategoryId, " +
                                       "    bm.AccountId, " +
                                       "    bm.Year, " +
                                       "    bm.Month, " +
                                       "    bm.Credit, " +
                                       "    SUM(bm.Amount) AS AmountSum " +
                                       "FROM " +
                                       "    Bill AS b " +
                                       "INNER JOIN BudgetMaster AS bm " +
                                       "    ON b.BillId=bm.BillId " +
                                       "WHERE    " +
                                       "    b.CategoryId={0} AND " +
                                       "    bm.AccountId={1} AND " +
                                       "    bm.Year={2} AND " +
                                       "    bm.Month={3} " +
                                       "GROUP BY " +
                                       "    b.CategoryId, " +
                                       "    bm.AccountId, " +
                                       "    bm.Year, " +
                                       "    bm.Month, " +
                                       "    bm.Credit ", 
                                        categoryId, accountId, year, month);

            DataTableReader reader = null;

            try
            {
                reader = ExecuteReader(query);

                while (reader.Read())
                {
                    // Credit sums reduce the total and the rest increase it; for example
                    // non-credit rows of 120 and 30 with a credit row of 50 give 100.
                    isCredit = (bool)reader["Credit"];

                    if (isCredit)
                        amountTotal -= (decimal)reader["AmountSum"];
                    else
                        amountTotal += (decimal)reader["AmountSum"];
                }

                // No matching rows leave the total at zero, the same value returned after a logged
                // error.
                return amountTotal;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }

            return 0.00m;
        }
    }//class
}//namespace
