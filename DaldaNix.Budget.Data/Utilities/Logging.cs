using System;
using System.Collections.Generic;
using System.Data;

namespace DaldaNix.Budget.Data.Utilities
{
	/// <summary>
	/// This class contains methods for writing log data
	/// </summary>
	public class Logging : Base
	{
		#region Private Variables

		private string MODULE = "DATA.DAL.UTILITIES.LOGGING";
		private string _dbSource = string.Empty;
		/// <summary>
		/// The file name has no directory, so it is resolved against the process's working
		/// directory.
		/// </summary>
		private const string DBNAME = "Budget.mdb";
		private const string DBPWD = "DATABASE_PASSWORD_PLACEHOLDER";
		private const int TIMEOUT = 5000;
		private static string _conn = string.Empty;
		private static System.Data.OleDb.OleDbCommand _cmd = null;
		protected static System.Data.OleDb.OleDbConnection _db1 = null;
		private static bool _loggingFailure = false;

		#endregion

		#region Properties

		private static ConnectionState ConnectionStateLogging
		{
			get
			{
				if (_db1 == null)
				{
					return ConnectionState.Closed;
				}
				else
				{
					return _db1.State;
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Writes error to the log table
		/// </summary>
		/// <param name="number">Error Number</param>
		/// <param name="message">Error Message</param>
		/// <param name="trace">Stack Trace</param>
		public static void LogError(int number, string message, string trace)
		{
			//Set query
			string query = string.Format("INSERT INTO Logging (Date, Number, Description, Stack) VALUES ('{0}', {1}, '{2}', '{3}');", DateTime.Now, number, (message ?? string.Empty).Replace("'", "''"), (trace ?? string.Empty).Replace("'", "''"));

			//Save it
			try
			{
				// Any failure to write the log is dropped so that logging never throws to the
				// caller.
				ExecuteNonQueryLogging(query);
			}
			catch (Exception) {}
		}

		/// <summary>
		/// Opens connection to database
		/// </summary>
		private static void DBOpenLogging()
		{
			//Connect to database
			_conn = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Persist Security Info=True;Jet OLEDB:Database Password={1}", DBNAME, DBPWD);

			if (_db1 == null)
			{
				_db1 = new System.Data.OleDb.OleDbConnection(_conn);
			}

			//Open connection
			_db1.Open();
		}

		/// <summary>
		/// Closes connection to database
		/// </summary>
		private static void DBCloseLogging()
		{
			//Close command
			if (_cmd.Connection.State != ConnectionState.Closed)
			{
				_cmd.Connection.Close();
				// Disposing the command's connection also disposes _db1, because the command was
				// created from it.
				_cmd.Connection.Dispose();
				_cmd = null;
			}

			//Close db connection
			if (_db1 != null)
			{
				_db1.Close();
				_db1.Dispose();
				_db1 = null;
			}
		}

		/// <summary>
		/// Runs query that returns no data
		/// </summary>
		/// <param name="query">Query to Run</param>
		/// <returns>Number of records affected</returns>
		private static int ExecuteNonQueryLogging(string query)
		{
			if (ConnectionStateLogging == ConnectionState.Closed)
			{
				DBOpenLogging();
			}

			try
			{
				//Execute query
				_cmd				= _db1.CreateCommand();
				_cmd.CommandText	= query;
				return _cmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				// The failed insert's own error is logged once; if that insert fails too, it is
				// not logged again, so LogError never calls itself without end.
				if (!_loggingFailure)
				{
					_loggingFailure = true;
					LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
					_loggingFailure = false;
				}
			}
			finally
			{
				//Close db connection
				DBCloseLogging();
			}

			// The connection is opened and closed for every log entry, so no lock on the database
			// file outlives the call.
			return -1;
		}
		#endregion
	}
}
