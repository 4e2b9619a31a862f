namespace DaldaNix.Budget.Data.DAL
{
    using DaldaNix.Budget.Common;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public class BillRepository : Base
    {
        public BillRepository(string authorizationCode)
        {
            if (authorizationCode != _authCode)
            {
                throw new Exception("Request is not authorized.  Please contact customer support.");
            }
        }

        public Bill GetBill(int id)
        {
            Bill bill = null;

            string query = string.Format("SELECT * FROM Bill WHERE BillId={0};", id);

            try
            {
                var reader = ExecuteReader(query);

                // Only the first row is mapped because the break ends the loop, so a missing id
                // returns null.
                while (reader.Read())
                {
                    bill = new Bill();
                    bill.BillID = (int)reader["BillID"];
                    bill.Description = reader["Description"].ToString();
                    bill.Amount = (decimal)reader["Amount"];
                    bill.CategoryID = (int)reader["CategoryID"];
                    bill.BudgetTypeID = (int)reader["BudgetTypeID"];
                    bill.FrequencyID = (int)reader["FrequencyID"];
                    bill.StartDate = (DateTime)reader["StartDate"];
                    break;
                }

                return bill;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return null;
        }

        public Bill GetBill(string description)
        {
            Bill bill = null;

            // The description must match exactly; when several bills share it, only the first one
            // read is returned.
            string query = string.Format("SELECT * FROM Bill WHERE Description='{0}';", EscapeSql(description));

            try
            {
                var reader = ExecuteReader(query);

                while (reader.Read())
                {
                    bill = new Bill();
                    bill.BillID = (int)reader["BillID"];
                    bill.Description = reader["Description"].ToString();
                    bill.Amount = (decimal)reader["Amount"];
                    bill.CategoryID = (int)reader["CategoryID"];
                    bill.BudgetTypeID = (int)reader["BudgetTypeID"];
                    bill.FrequencyID = (int)reader["FrequencyID"];
                    bill.StartDate = (DateTime)reader["StartDate"];
                    break;
                }

                return bill;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return null;
        }

        public List<Bill> GetBillList()
        {
            var billList = new List<Bill>();
            Bill bill = null;

            // There is no WHERE or ORDER BY, so every bill is returned in the order the reader
            // yields them. An empty table gives an empty list and a failure gives null.
            string query = string.Format("SELECT * FROM Bill");

            try
            {
                var reader = ExecuteReader(query);

                while (reader.Read())
                {
                    bill = new Bill();
                    bill.BillID = (int)reader["BillID"];
                    bill.Description = reader["Description"].ToString();
                    bill.Amount = (decimal)reader["Amount"];
                    bill.CategoryID = (int)reader["CategoryID"];
                    bill.BudgetTypeID = (int)reader["BudgetTypeID"];
                    bill.FrequencyID = (int)reader["FrequencyID"];
                    bill.StartDate = (DateTime)reader["StartDate"];

                    billList.Add(bill);
                }

                return billList;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return null;
        }

        public int SaveBill(Bill item)
        {
            // An id of zero or below means a new bill.
            var insert = (item.BillID <= 0);
            var sqlStatement = string.Empty;

            int rc = -1;

            try
            {
                if (insert)
                {
                    // This GetRecordCount overload takes a table, a column and a value. Only
                    // inserts are checked, so an update may keep or change the description freely.
                    if (GetRecordCount("Bill", "Description", item.Description) > 0)
                    {
                        throw new Exception("Item already exists with that name.");
                    }

                    sqlStatement = BuildInsertQuery(item);
                }
                else
                {
                    sqlStatement = BuildUpdateQuery(item);
                }

                // Returns what ExecuteScaler yields, or -1 from the catch when the duplicate throw
                // or the statement fails.
                rc = ExecuteScaler(sqlStatement);
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
                return -1;
            }

            return rc;
        }

        private string BuildUpdateQuery(Bill item)
        {
            // Invariant culture fixes '.' as the decimal separator and uses a culture-independent
            // date layout inside the # delimiters, so the generated text does not depend on the
            // machine's regional settings.
            string query = string.Format(CultureInfo.InvariantCulture, "UPDATE Bill SET Description='{0}', Amount={1}, CategoryID={2}, BudgetTypeID={3}, FrequencyID={4}, StartDate=#{5}#  WHERE BillID={6};",
                                            EscapeSql(item.Description), item.Amount, item.CategoryID, item.BudgetTypeID, item.FrequencyID, item.StartDate, item.BillID);

            return query;
        }

        private string BuildInsertQuery(Bill item)
        {
            string query = string.Format(CultureInfo.InvariantCulture, "INSERT INTO Bill (Description, Amount, CategoryID, BudgetTypeID, FrequencyID, StartDate) VALUES ('{0}', {1}, {2}, {3}, {4}, #{5}#);",
                                            EscapeSql(item.Description), item.Amount, item.CategoryID, item.BudgetTypeID, item.FrequencyID, item.StartDate);

            return query;
        }

        public bool DeleteBill(int id)
        {
            // This check runs outside the try, so when BudgetMaster still refers to the bill the
            // exception reaches the caller without being logged.
            var count = GetRecordCount("BudgetMaster", "BillID", id);

            if (count > 0)
            {
                throw new Exception("Unable to deleted bill.");
            }

            try
            {
                string query = string.Format("DELETE FROM Bill WHERE BillId={0};", id);

                // Returns true whenever the statement runs, even if no row had that id.
                return ExecuteNonQuery(query) >= 0;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));

                // After logging, a failure whose message contains this text is rethrown; any other
                // failure yields false.
                if (ex.Message.Contains("This bill is currently being used.  Unable to delete bill"))
                {
                    throw ex;
                }
            }

            return false;
        }

        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
