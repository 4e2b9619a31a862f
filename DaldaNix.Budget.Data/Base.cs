/*
 * Provides the shared data access over a Jet (Access) database file. Derived repositories pass SQL
 * text and positional OleDb parameters to the protected Execute and count methods. Each of these
 * opens the shared connection when it is closed, runs the command and closes it again in a finally
 * block, so no connection stays open between calls and results come back as disconnected DataSets
 * or DataTableReaders. Failures are not thrown to the caller: they are logged with code 101, with
 * message and stack trace cut to 254 characters, and the method returns -1 or null. The connection
 * and current command live in instance fields, so two overlapping calls on one instance would use
 * and close the same connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using DaldaNix.Budget.Data.Utilities;

namespace DaldaNix.Budget.Data
{
    public abstract class Base
    {
        private const string DBNAME = "Budget.mdb";
        private const string DBPWD = "YOUR_DB_PASSWORD";
        /// <summary>
        /// CommandTimeout is measured in seconds, so commands that set it may run for up to 5000
        /// seconds.
        /// </summary>
        private const int TIMEOUT = 5000;

        /// <summary>
        /// Derived repositories compare the code passed to their constructors against this value.
        /// </summary>
        protected const string _authCode = "RZXB-4532-PS3";// for all DAL classes

        private string MODULE = "DATA.DAL.BASE";
        private string _dbSource = string.Empty;
        private string _conn = string.Empty;
        private OleDbCommand _cmd = null;
        protected OleDbConnection _db = null;

        public Base()
        {
            // The connection string is built once here and reused by every DBOpen, which creates a
            // connection from it only when none exists.
            _conn = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Persist Security Info=True;Jet OLEDB:Database Password={1}", DBNAME, DBPWD);
        }

        /// <summary>
        /// Reports Closed while no connection object exists, so one check works both before the
        /// first open and after DBClose has discarded the connection.
        /// </summary>
        protected ConnectionState ConnectionState
        {
            get
            {
                if (_db == null)
                {
                    return ConnectionState.Closed;
                }
                else
                {
                    return this._db.State;
                }
            }
        }

        /// <summary>
        /// Null and strings no longer than length come back unchanged; otherwise the first length
        /// characters are kept, e.g. a 300-character message with length 254 keeps characters 0 to
        /// 253.
        /// </summary>
        protected static string Truncate(string value, int length)
        {
            if (value == null || value.Length <= length)
            {
                return value;
            }
            return value.Substring(0, length);
        }

        /// <summary>
        /// OleDb binds parameters by position to the ? markers in the query text, so the array
        /// order must match the marker order; a null array adds nothing.
        /// </summary>
        private void AddParameters(OleDbParameter[] parameters)
        {
            if (parameters != null)
            {
                _cmd.Parameters.AddRange(parameters);
            }
        }

        /// <summary>
        /// The connection is created lazily from the stored string; callers check ConnectionState
        /// first because opening a connection that is already open throws.
        /// </summary>
        protected void DBOpen()
        {
            if (_db == null)
            {
                this._db = new OleDbConnection(_conn);
            }
            _db.Open();
        }

        /// <summary>
        /// Closes and disposes both the command's connection and the shared connection, then nulls
        /// the fields, so the next DBOpen builds a fresh connection.
        /// </summary>
        protected void DBClose()
        {
            if (_cmd != null && _cmd.Connection.State != ConnectionState.Closed)
            {
                _cmd.Connection.Close();
                _cmd.Connection.Dispose();
                _cmd = null;
            }
            if (_db != null)
            {
                _db.Close();
                _db.Dispose();
                _db = null;
            }
        }

        /// <summary>
        /// Runs a statement without parameters and returns the affected row count, or -1 after
        /// logging when it fails; the connection is closed in either case.
        /// </summary>
        protected int ExecuteNonQuery(string query)
        {
            if (ConnectionState == ConnectionState.Closed)
            {
                DBOpen();
            }
            try
            {
                _cmd = _db.CreateCommand();
                _cmd.CommandText = query;
                return _cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            finally
            {
                DBClose();
            }
            return -1;
        }

        protected int ExecuteScaler(string query, params OleDbParameter[] parameters)
        {
            if (ConnectionState == ConnectionState.Closed)
            {
                DBOpen();
            }
            try
            {
                _cmd = _db.CreateCommand();
                _cmd.CommandText = query;
                AddParameters(parameters);
                _cmd.ExecuteNonQuery();
                // The identity query takes no parameters, so the ones bound to the first statement
                // are removed before it runs.
                _cmd.Parameters.Clear();
                _cmd.CommandText = "SELECT @@Identity";
                return (int)_cmd.ExecuteScalar();
            }
            catch (Exception ex)
            {
                Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            finally
            {
                DBClose();
            }
            return -1;
        }

        protected DataSet ExecuteReturnDataSet(string query, params OleDbParameter[] parameters)
        {
            if (ConnectionState == ConnectionState.Closed)
            {
                DBOpen();
            }
            try
            {
                _cmd = _db.CreateCommand();
                _cmd.CommandText = query;
                _cmd.CommandTimeout = TIMEOUT;
                AddParameters(parameters);
                // The adapter fills from the connection opened above, so the DataSet holds all
                // rows in memory and stays usable after DBClose runs in finally.
                var oda = new OleDbDataAdapter(_cmd);
                var ds = new DataSet();
                oda.Fill(ds);
                return ds;
            }
            catch (Exception ex)
            {
                Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            finally
            {
                DBClose();
            }
            return null;
        }

        /// <summary>
        /// Fetches rows through ExecuteReturnDataSet and wraps the first table in a DataTableReader
        /// that reads from memory. The nested call finds the connection already open, skips
        /// reopening and closes it in its own finally, so this finally only closes a connection
        /// that is still open. If the nested call returns null, reading Tables throws, which is
        /// logged here before null is returned.
        /// </summary>
        protected DataTableReader ExecuteReader(string query, params OleDbParameter[] parameters)
        {
            DataTableReader dr = null;
            DataSet ds = null;

            if (ConnectionState == ConnectionState.Closed)
            {
                DBOpen();
            }
            try
            {
                _cmd = _db.CreateCommand();
                _cmd.CommandText = query;
                _cmd.CommandTimeout = TIMEOUT;
                //better performance close connection;
                ds = this.ExecuteReturnDataSet(query, parameters);
                dr = new DataTableReader(ds.Tables[0]);

                return dr;
            }
            catch (Exception ex)
            {
                Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            finally
            {
                if (ConnectionState != ConnectionState.Closed)
                {
                    DBClose();
                }
            }
            return null;
        }

        /// <summary>
        /// Counts rows where field equals value. Table and field go into the SQL text, while value
        /// is bound as a parameter, as an int when it is one and as its string otherwise. For
        /// example, ("Category", "Description", "Food") runs SELECT COUNT(*) AS C FROM Category
        /// WHERE Description=?; with "Food" bound. A null value throws from GetType before the try
        /// block, so that exception reaches the caller.
        /// </summary>
        protected int GetRecordCount(string table, string field, object value)
        {
            int count = 0;
            DataSet ds = null;
            string query = string.Format("SELECT COUNT(*) AS C FROM {0} WHERE {1}=?;", table, field);
            var parameter = new OleDbParameter("@value", value.GetType() == typeof(int) ? value : value.ToString());

            if (ConnectionState == ConnectionState.Closed)
            {
                DBOpen();
            }
            try
            {
                _cmd = _db.CreateCommand();
                _cmd.CommandText = query;
                _cmd.CommandTimeout = TIMEOUT;
                //better performance close connection;
                ds = this.ExecuteReturnDataSet(query, parameter);
                // COUNT(*) yields one row with one column, which is read here as an int.
                count = (int)ds.Tables[0].Rows[0].ItemArray[0];
                return count;
            }
            catch (Exception ex)
            {
                Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            finally
            {
                DBClose();
            }

            return -1;
        }

        /// <summary>
        /// Runs any query whose first column of its first row holds an int and returns that value,
        /// or -1 after logging when the query fails or the value is of another type.
        /// </summary>
        protected int GetRecordCount(string query)
        {
            int count = 0;
            DataSet ds = null;

            if (ConnectionState == ConnectionState.Closed)
            {
                DBOpen();
            }
            try
            {
                _cmd = _db.CreateCommand();
                _cmd.CommandText = query;
                _cmd.CommandTimeout = TIMEOUT;
                //better performance close connection;
                ds = this.ExecuteReturnDataSet(query);
                count = (int)ds.Tables[0].Rows[0].ItemArray[0];
                return count;
            }
            catch (Exception ex)
            {
                Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
            }
            finally
            {
                DBClose();
            }

            return -1;
        }
    }
}
