/*
 * Reads and writes rows of the Category table through the Base helpers, mapping CategoryId and
 * Description into Category objects. Construction fails unless the caller passes the authorization
 * code that Base holds. Each public method catches its own exceptions, logs them and returns null,
 * -1 or false. DeleteCategory is the exception: it rethrows the error raised when goals or items
 * still use the category. Saving checks for a duplicate description before an insert, deleting
 * refuses while goals or items refer to the category, and merging moves items and removes goals
 * first so that the final delete can pass that check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using DaldaNix.Budget.Common;

namespace DaldaNix.Budget.Data.DAL
{
    public class CategoryRepository:Base
    {
        /// <summary>
        /// Created in MergeCategories with the shared code and then used to list and delete goals.
        /// </summary>
        private GoalRepository _goalRepository = null;
        public CategoryRepository(string authorizationCode)
        {
            // A mismatch throws from the constructor, so no instance is created for a caller
            // without the code.
            if(authorizationCode!=_authCode)
            {
                throw new Exception("Request is not authorized.  Please contact customer support.");
            }            
        }

        /// <summary>
        /// The id is an int, so formatting it into the text yields only digits. Only the first row
        /// is mapped. Null comes back both when no row matches and when the read fails, because a
        /// null reader makes Read throw into the catch.
        /// </summary>
        public Category GetCategory(int id)
        {
            Category category = null;
            var query = string.Format("SELECT * FROM Category WHERE CategoryId={0};", id);
            DataTableReader dr = null;
            try
            {
                dr = ExecuteReader(query);
                while (dr.Read())
                {
                    category = new Category();
                    category.CategoryId = (int)dr["CategoryId"];
                    category.Description = dr["Description"].ToString();
                    break;
                }
                return category;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            return null;
        }

        /// <summary>
        /// A null name is bound as an empty string, so it only matches categories whose description
        /// is empty.
        /// </summary>
        public Category GetCategory(string name)
        {
            Category category = null;
            var query = "SELECT * FROM Category WHERE Description=?;";
            DataTableReader dr = null;
            try
            {
                dr = ExecuteReader(query, new OleDbParameter("@Description", name ?? string.Empty));
                while (dr.Read())
                {
                    category = new Category();
                    category.CategoryId = (int)dr["CategoryId"];
                    category.Description = dr["Description"].ToString();
                    break;
                }
                return category;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            return null;
        }

        /// <summary>
        /// Returns an empty list when the table has no rows and null when reading fails, so callers
        /// can tell the two cases apart.
        /// </summary>
        public IEnumerable<Category> GetCategories()
        {
            var list = new List<Category>();
            Category category = null;
            var query = string.Format("SELECT * FROM Category ORDER BY CategoryId;");
            DataTableReader dr = null;
            try
            {
                dr = ExecuteReader(query);
                while (dr.Read())
                {
                    category = new Category();
                    category.CategoryId = (int)dr["CategoryId"];
                    category.Description = dr["Description"].ToString();
                    list.Add(category);
                }
                return list;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            return null;
        }

        /// <summary>
        /// Descriptions come back in CategoryId order, the same order that GetCategories uses.
        /// </summary>
        public string[] GetCategoryArray()
        {
            var list = new List<string>();
            var query = string.Format("SELECT Description FROM Category ORDER BY CategoryId;");
            DataTableReader dr = null;
            try
            {
                dr = ExecuteReader(query);
                while (dr.Read())
                {
                    list.Add(dr["Description"].ToString());
                }
                return list.ToArray();
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            return null;
        }

        public int SaveCategory(Category item)
        {
            bool insert = (item.CategoryId <= 0);
            string query = string.Empty;
            int scope = -1;
            try
            {
                if(insert)
                {
                    if(GetRecordCount("Category","Description",item.Description)>0)
                    {
                        throw new Exception("Item already exists with that name.");
                    }
                    query = BuildInsertQuery(item);
                }
                else
                {
                    query = BuildUpdateQuery(item);
                }
                scope = ExecuteScaler(query, new OleDbParameter("@Description", item.Description ?? string.Empty));
                return scope;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            return -1;
        }

        /// <summary>
        /// Only the description is a parameter; the int id is written into the text.
        /// </summary>
        private string BuildUpdateQuery(Category item)
        {
            var query = string.Format("UPDATE Category SET Description=? WHERE CategoryId={0};",item.CategoryId);
            return query;
        }

        private string BuildInsertQuery(Category item)
        {
            var query = "INSERT INTO Category (Description) VALUES (?);";
            return query;
        }

        /// <summary>
        /// Sums two counts: the goals and the items that reference the category. UNION drops
        /// duplicate rows, so counts of 2 and 2 give one row and a total of 2; any nonzero count
        /// still blocks the delete, and only 0 and 0 allow it. The blocking exception is logged and
        /// rethrown, while other failures return false. A delete that removes no rows returns 0 and
        /// still reports true.
        /// </summary>
        public bool DeleteCategory(int id)
        {
            string sql = string.Empty;
            try
            {
                sql = string.Format("SELECT SUM(C) AS Total FROM(" +
                            "SELECT Count(*) AS C FROM Goal WHERE CategoryId={0} UNION SELECT Count(*) AS C FROM Item WHERE CategoryId={0})", id);
                if(GetRecordCount(sql)>0)
                {
                    throw new Exception("Unable to delete category.  Goal/Item(s) using this category must be reassigned.");
                }
                return ExecuteNonQuery(string.Format("DELETE FROM Category WHERE CategoryId={0};", id)) >= 0;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
                // The rethrow matches on message text, so changing the wording of the exception
                // above stops it from reaching callers.
                if (ex.Message.Contains("Unable to delete category"))
                {
                    throw ex;
                }
            }
            return false;
        }

        /// <summary>
        /// Order matters here. Items are moved to categoryToId first, and the goals of
        /// categoryFromId are deleted next, so the reference check in DeleteCategory finds nothing
        /// left. If DeleteCategory rethrows because references remain, the catch below logs it and
        /// returns false.
        /// </summary>
        public bool MergeCategories(int categoryToId, int categoryFromId)
        {
            List<Goal> goals = null;
            _goalRepository = new GoalRepository(_authCode);
            try
            {
                //first move all entries to the new category
                ExecuteNonQuery(string.Format("UPDATE Item SET CategoryId={0} WHERE CategoryId={1}", categoryToId, categoryFromId));
              
                //next delete goal entries
                goals = _goalRepository.GetGoalList().ToList();
                // The full goal list is loaded and then filtered in memory down to the goals of
                // the old category.
                foreach (var goal in goals.Where(o => o.CategoryId == categoryFromId))
                {
                    _goalRepository.DeleteGoal(goal.GoalId);
                }

                //finally delete the old category
                return DeleteCategory(categoryFromId);
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            return false;
        }

        public decimal GetCategoryAverage(int categoryId, int accountId)
        {

            return 0.00M;
        }
    }
}
