namespace DaldaNix.Budget.Data.DAL
{
    using DaldaNix.Budget.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ItemRepository : Base
    {
        /// <summary>
        /// Initialized before the constructor body runs, so it exists even when authorization then
        /// fails.
        /// </summary>
        CategoryRepository _categoryRepository = new CategoryRepository("RZXB-4532-PS3");

        public ItemRepository(string authorizationCode)
        {
            if (authorizationCode != _authCode)
            {
                throw new Exception("Request is not authorized.  Please contact customer support.");
            }
        }

        public Item GetItem(int id)
        {
            Item item = null;

            string query = string.Format("SELECT * FROM Item WHERE ItemId={0};", id);

            try
            {
                var reader = ExecuteReader(query);

                // At most the first matching row is mapped; an unknown id returns null, and so
                // does any failure.
                while (reader.Read())
                {
                    item = new Item();
                    item.ItemId = (int)reader["ItemId"];
                    item.Name = reader["Name"].ToString();
                    item.FrequencyId = (int)reader["FrequencyId"];
                    item.CategoryId = (int)reader["CategoryId"];
                    item.BudgetTypeId = (int)reader["BudgetTypeId"];
                    // Each item read costs one extra category query.
                    item._Category = _categoryRepository.GetCategory(item.CategoryId);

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

        public int GetItemID(string name)
        {
            int itemId = 0;

            // The name is trimmed before matching, so "Rent " finds an item stored as "Rent". Trim
            // runs before the try, so a null name throws to the caller instead of being logged.
            string query = string.Format("SELECT ItemID FROM Item WHERE Name='{0}';", EscapeSql(name.Trim()));

            try
            {
                var reader = ExecuteReader(query);

                while (reader.Read())
                {
                    itemId = (int)reader["ItemId"];

                    break;
                }
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            // Zero means both that no item matched and that the query failed.
            return itemId;
        }

        public Item GetItem(string name)
        {
            Item item = null;

            // Unlike GetItemID, this overload does not trim, so surrounding spaces must match
            // exactly.
            string query = string.Format("SELECT * FROM Item WHERE Name='{0}';", EscapeSql(name));

            try
            {
                var reader = ExecuteReader(query);

                while (reader.Read())
                {
                    item = new Item();
                    item.ItemId = (int)reader["ItemId"];
                    item.Name = reader["Name"].ToString();
                    item.FrequencyId = (int)reader["FrequencyId"];
                    item.CategoryId = (int)reader["CategoryId"];
                    item.BudgetTypeId = (int)reader["BudgetTypeId"];
                    item._Category = _categoryRepository.GetCategory(item.CategoryId);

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

        public string[] GetItemArray()
        {
            var itemList = new List<string>();

            // Names come back in ItemId order; an empty table gives an empty array and a failure
            // gives null.
            string query = string.Format("SELECT Name FROM Item ORDER BY ItemId;");

            try
            {
                var reader = ExecuteReader(query);

                while (reader.Read())
                {
                    itemList.Add(reader["Name"].ToString());
                }

                return itemList.ToArray();
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return null;
        }

        public string[] GetItemArray(Enums.BudgetTypes budgetType)
        {
            var itemList = new List<string>();

            // The enum is converted to its integer value to match BudgetTypeID, and the results
            // are sorted by name rather than by id.
            string query = string.Format("SELECT Name FROM Item WHERE BudgetTypeID={0} ORDER BY Name;", Convert.ToInt32(budgetType));

            try
            {
                var reader = ExecuteReader(query);

                while (reader.Read())
                {
                    itemList.Add(reader["Name"].ToString());
                }

                return itemList.ToArray();
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return null;
        }

        public IEnumerable<Item> GetItemList()
        {
            var itemList = new List<Item>();

            Item item = null;

            // Every item is returned in reader order, each with its category loaded.
            string query = string.Format("SELECT * FROM Item;");

            try
            {
                var reader = ExecuteReader(query);

                while (reader.Read())
                {
                    item = new Item();
                    item.ItemId = (int)reader["ItemId"];
                    item.Name = reader["Name"].ToString();
                    item.FrequencyId = (int)reader["FrequencyId"];
                    item.CategoryId = (int)reader["CategoryId"];
                    item.BudgetTypeId = (int)reader["BudgetTypeId"];
                    item._Category = _categoryRepository.GetCategory(item.CategoryId);

                    itemList.Add(item);
                }

                return itemList;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return null;
        }

        public int SaveItem(Item item)
        {
            // Zero or negative ids insert; positive ids update.
            var insert = (item.ItemId <= 0);
            var sqlStatement = string.Empty;

            int rc = -1;

            try
            {
                if (insert)
                {
                    // Duplicate names are rejected only on insert; the throw is caught below and
                    // reaches the caller as -1.
                    if (GetRecordCount("Item", "Name", item.Name) > 0)
                    {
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

        private string BuildUpdateQuery(Item item)
        {
            // Unlike the bill and income builders, no culture is given here; every value is an
            // integer or an escaped string.
            string query = string.Format("UPDATE Item SET Name='{0}', FrequencyId={1}, CategoryId={2}, BudgetTypeId={3} WHERE ItemId={4};",
                                            EscapeSql(item.Name), item.FrequencyId, item.CategoryId, item.BudgetTypeId, item.ItemId);

            return query;
        }

        private string BuildInsertQuery(Item item)
        {
            string query = string.Format("INSERT INTO Item (Name, FrequencyId, CategoryId, BudgetTypeId) VALUES ('{0}', {1}, {2}, {3});", 
                                            EscapeSql(item.Name), item.FrequencyId, item.CategoryId, item.BudgetTypeId);

            return query;
        }

        public bool DeleteItem(int itemId)
        {
            string query = string.Empty;

            try
            {
                // An item still referenced from BudgetMaster cannot be deleted.
                query = string.Format("SELECT Count(*) AS C FROM BudgetMaster WHERE ItemId={0};", itemId);

                if (GetRecordCount(query) > 0)
                {
                    throw new Exception("Unable to delete item.  This item is currently being used.");
                }

                query = string.Format("DELETE FROM Item WHERE ItemId={0};", itemId);

                // Returns true once the delete runs, even if no row had that id.
                return ExecuteNonQuery(query) >= 0;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));

                // The usage exception thrown above contains this text, so it is rethrown to the
                // caller after logging; other failures return false.
                if (ex.Message.Contains("Unable to delete item"))
                {
                    throw ex;
                }
            }

            return false;
        }

        public bool MergeItems(int itemToId, int itemFromId)
        {
            try
            {
                // References are moved first so that no BudgetMaster row still names itemFromId
                // when that item is deleted. The two statements run separately, so if the delete
                // fails, the moved references stay moved and the method returns false.
                ExecuteNonQuery(string.Format("UPDATE BudgetMaster SET ItemId={0} WHERE ItemId={1}", itemToId, itemFromId));
                ExecuteNonQuery(string.Format("DELETE FROM Item WHERE ItemId={0}", itemFromId));

                return true;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return false;
        }

        /// <summary>
        /// Retrieves the total count of item records that do not have a category associated with them.
        /// </summary>
        /// <returns>Total count of item records without categories</returns>
        public int GetUnassignedItemCount()
        {
            // Both NULL and non-positive category ids count as unassigned, so items with category
            // ids 3, NULL, 0 and -1 give a count of 3. GetRecordCount is called without a try, so
            // any exception reaches the caller.
            string query = "SELECT Count(*) AS C FROM Item WHERE CategoryId IS NULL OR CategoryID <= 0;";

            return GetRecordCount(query);
        }

        private static string EscapeSql(string value)
        {
            // Each single quote is doubled, so it's becomes it''s; null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
