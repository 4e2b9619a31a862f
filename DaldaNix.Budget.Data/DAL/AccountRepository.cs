using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using System.Data.OleDb;
using DaldaNix.Budget.Common;
using DaldaNix.Budget.Data.Utilities;

namespace DaldaNix.Budget.Data.DAL
{
	/// <summary>
	/// This class contains methods used for manipulating Account data
	/// </summary>
	public class AccountRepository : Base
	{
		#region Private Variables

		private SettingsRepository _settingsRepository = null;
		private Settings _userSettings = null;

		#endregion

		#region Public Methods

		/// <summary>
		/// Constructor for instantiating class and securing code from unauthorized parties
		/// </summary>
		/// <param name="authorizationCode">Authorization Code</param>
		public AccountRepository(string authorizationCode)
		{
			if (authorizationCode != _authCode)
			{
				throw new Exception("Request is not authorized.  Please contact customer support.");
			}

			// Settings are loaded now and again on every read, so Default follows the latest
			// DefaultAccountId.
			_settingsRepository = new SettingsRepository(_authCode);
			_userSettings = _settingsRepository.GetUserSettings();
		}

		/// <summary>
		/// Retrieves selected record
		/// </summary>
		/// <param name="id">ID</param>
		/// <returns>Account object and exception</returns>
		public Account GetAccount(int id)
		{
			Account item = null;
			string query = string.Format("SELECT * FROM Account WHERE AccountId={0};", id);
			DataTableReader reader = null;
			_userSettings = _settingsRepository.GetUserSettings();

			try
			{
				reader = ExecuteReader(query);

				while (reader.Read())
				{
					item = new Account();

					item.AccountId			= (int)reader["AccountId"];
					item.Name				= reader["Name"].ToString();
					item.StartingBalance	= (decimal)reader["StartingBalance"];
					item.CurrentBalance		= (decimal)reader["CurrentBalance"];
					// Exactly one account is flagged Default, the one whose id matches the
					// settings.
					item.Default			= (item.AccountId == _userSettings.DefaultAccountId);

					break;
				}
			}
			catch (Exception ex)
			{
				Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
				return null;
			}

			return item;
		}

		/// <summary>
		/// Retrieves selected record
		/// </summary>
		/// <param name="name">Name</param>
		/// <returns>Account object and exception</returns>
		public Account GetAccount(string name)
		{
			Account item = null;
			// Single quotes are doubled so a name such as O'Neil matches; a null name is searched
			// as an empty name.
			string query = string.Format("SELECT * FROM Account WHERE Name='{0}';", (name ?? string.Empty).Replace("'", "''"));
			DataTableReader reader = null;
			_userSettings = _settingsRepository.GetUserSettings();

			try
			{
				reader = ExecuteReader(query);

				while (reader.Read())
				{
					item = new Account();

					item.AccountId			= (int)reader["AccountId"];
					item.Name				= reader["Name"].ToString();
					item.StartingBalance	= (decimal)reader["StartingBalance"];
					item.CurrentBalance		= (decimal)reader["CurrentBalance"];
					item.Default			= (item.AccountId == _userSettings.DefaultAccountId);

					break;
				}
			}
			catch (Exception ex)
			{
				Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
				return null;
			}

			return item;
		}

		/// <summary>
		/// Retrieves entire list of records
		/// </summary>
		/// <returns>Generic list of Account objects and exception</returns>
		public IEnumerable<Account> GetAllAccounts()
		{
			List<Account> list	= new List<Account>();
			Account item			= null;
			string query		= string.Format("SELECT * FROM Account;");
			DataTableReader reader	= null;
			_userSettings = _settingsRepository.GetUserSettings();

			try
			{
				reader = ExecuteReader(query);

				while (reader.Read())
				{
					item = new Account();

					item.AccountId			= (int)reader["AccountId"];
					item.Name				= reader["Name"].ToString();
					item.StartingBalance	= (decimal)reader["StartingBalance"];
					item.CurrentBalance		= (decimal)reader["CurrentBalance"];
					item.Default			= (item.AccountId == _userSettings.DefaultAccountId);

					list.Add(item);
				}
			}
			catch (Exception ex)
			{
				Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
				return null;
			}

			return list;
		}

		/// <summary>
		/// Saves account
		/// </summary>
		/// <param name="item">Account object</param>
		/// <returns>ID and exception</returns>
		public int SaveAccount(Account item)
		{
			bool isNew		= item.AccountId <= 0;
			string query	= string.Empty;
			int id			= -1;

			try
			{
				//Save item
				if (isNew)
				{
					//Check if name already exists
					if (GetRecordCount("Account", "Name", item.Name) > 0)
					{
						throw new Exception("Item already exists with that name.");
					}

					query = BuildInsertQuery(item);

				}
				else
				{
					query = BuildUpdateQuery(item);
				}

				// On an update, CurrentBalance is written as given and is not recomputed from
				// transactions.
				id = ExecuteScaler(query);
			}
			catch (Exception ex)
			{
				Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
				return -1;
			}

			return id;
		}

		/// <summary>
		/// Updates current balance - pass in positive to increase, pass in negative to decrease
		/// </summary>
		/// <param name="accountID">Account ID</param>
		/// <param name="amount">Amount - positive for increase, negative for decrease</param>
		/// <returns>New amount and exception</returns>
		public decimal UpdateCurrentBalance(int accountID, decimal amount)
		{
			string query	= string.Empty;
			decimal balance = 0.00M;

			try
			{
				//Get the Account
				balance = GetAccount(accountID).CurrentBalance + amount;

				//Save
				query = string.Format(CultureInfo.InvariantCulture, "UPDATE Account SET CurrentBalance={0} WHERE AccountID={1};", balance, accountID);
				ExecuteNonQuery(query);
			}
			catch (Exception ex)
			{
				Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
				return 0.00M;
			}

			return balance;
		}

		/// <summary>
		/// Builds query for update query
		/// </summary>
		/// <param name="item">Account object</param>
		/// <returns>Update query</returns>
		private string BuildUpdateQuery(Account item)
		{
			string query = string.Format(CultureInfo.InvariantCulture, "UPDATE Account SET Name='{0}', StartingBalance={1}, CurrentBalance={2} WHERE AccountId={3};", (item.Name ?? string.Empty).Replace("'", "''"), item.StartingBalance, item.CurrentBalance, item.AccountId);

			return query;
		}

		/// <summary>
		/// Builds query for insert query
		/// </summary>
		/// <param name="item">Account object</param>
		/// <returns>Insert query</returns>
		private string BuildInsertQuery(Account item)
		{
			string query = string.Format(CultureInfo.InvariantCulture, "INSERT INTO Account (Name, StartingBalance, CurrentBalance) VALUES ('{0}', {1}, {2});", (item.Name ?? string.Empty).Replace("'", "''"), item.StartingBalance, item.CurrentBalance);

			return query;
		}

		/// <summary>
		/// Deletes selected account
		/// </summary>
		/// <param name="id">Account ID</param>
		/// <param name="force">Force to Delete All</param>
		/// <returns>Boolean and exception</returns>
		public bool DeleteAccount(int id, bool force)
		{
			string query = string.Empty;

			try
			{
				//Do a check first if there are transaction associated with Account
				if (force == false)
				{
					// Any referencing row in these five tables, including a Settings default,
					// blocks a delete that is not forced.
					query = string.Format("SELECT " + 
											"SUM(C) AS Total " +
										"FROM " +
											"(" +
												"SELECT Count(*) AS C FROM Goal WHERE AccountId={0} UNION " +
												"SELECT Count(*) AS C FROM AccountIncome WHERE AccountId={0} UNION " +
												"SELECT Count(*) AS C FROM BudgetIncome WHERE AccountId={0} UNION " +
												"SELECT Count(*) AS C FROM BudgetMaster WHERE AccountId={0} UNION " +
												"SELECT Count(*) AS C FROM Settings WHERE DefaultAccountId={0}" +
											")", id);

					if (GetRecordCount(query) > 0)
					{
						throw new Exception("Unable to delete account.  Set force to true to delete all records.");
					}

					//Remove the Account
					ExecuteNonQuery(string.Format("DELETE FROM Account WHERE AccountId={0};", id));
				}
				else
				{
					// Child rows are removed before the account so that no orphans are left.
					ExecuteNonQuery(string.Format("DELETE FROM Goal WHERE AccountId={0};", id));
					ExecuteNonQuery(string.Format("DELETE FROM AccountIncome WHERE AccountId={0};", id));
					ExecuteNonQuery(string.Format("DELETE FROM BudgetIncome WHERE AccountId={0};", id));
					ExecuteNonQuery(string.Format("DELETE FROM BudgetMaster WHERE AccountId={0};", id));
					ExecuteNonQuery(string.Format("DELETE FROM Account WHERE AccountId={0};", id));

					//Remove the Account from settings
					ExecuteNonQuery(string.Format("UPDATE Settings SET DefaultAccountId=0 WHERE DefaultAccountId={0};", id));
				}
			}
			catch (Exception ex)
			{
				Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
				// Only the refusal is thrown again so the caller can report it; every other
				// failure returns false.
				if (ex.Message.Contains("Unable to delete account"))
				{
					throw ex;
				}
				return false;
			}

			return true;
		}
		#endregion
	}
}
