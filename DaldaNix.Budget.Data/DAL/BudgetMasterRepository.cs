using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using System.Data.OleDb;
using DaldaNix.Budget.Common;
using static DaldaNix.Budget.Common.Enums;
using DaldaNix.Budget.Data.Utilities;
using System.Diagnostics;

namespace DaldaNix.Budget.Data.DAL
{
	/// <summary>
	/// This class contains methods used for manipulating Budget Master (transaction) data
	/// </summary>
	public class BudgetMasterRepository : Base
	{
		#region Private Variables

		/// <summary>
		/// Created fresh before each use rather than once, because every AccountRepository
		/// constructor reloads the user settings.
		/// </summary>
		private AccountRepository _accountRepository = null;

		#endregion

		#region Public Methods

		/// <summary>
		/// Constructor for instantiating class and securing code from unauthorized parties
		/// </summary>
		/// <param name="authorizationCode">Authorization Code</param>
		public BudgetMasterRepository(string authorizationCode)
		{
			// Throws before any database work, so an object that was built always holds the
			// matching code.
			if (authorizationCode != _authCode)
			{
				throw new Exception("Request is not authorized.  Please contact customer support.");
			}
		}

		/// <summary>
		/// Gets specific transaction
		/// </summary>
		/// <param name="id">Transaction ID</param>
		/// <returns>BudgetMaster object and exception</returns>
		public BudgetMaster GetTransaction(int id)
		{
			BudgetMaster item = null;
			string query = string.Format("SELECT * FROM BudgetMaster WHERE BudgetMasterID={0};", id);
			DataTableReader reader = null;
			DateTime cleared;

			try
			{
				reader = ExecuteReader(query);

				while (reader.Read())
				{
					item = new BudgetMaster();

					item.BudgetMasterId	= (int)reader["BudgetMasterId"];
					item.Year			= (int)reader["Year"];
					item.Month			= (int)reader["Month"];
					item.AccountId		= (int)reader["AccountId"];
					item.BudgetTypeId	= (int)reader["BudgetTypeId"];
					item.ItemId			= (int)reader["ItemId"];
					item.Amount			= (decimal)reader["Amount"];
					item.Credit			= (bool)reader["Credit"];
					// A NULL Cleared value turns into an empty string, TryParse fails, and Cleared
					// stays unset instead of throwing on a cast.
					if(DateTime.TryParse(reader["Cleared"].ToString(), out cleared))
					{
						item.Cleared		= cleared;
					}
					item.Date			= (DateTime)reader["Date"];
					item.CheckNumber	= (int)reader["CheckNumber"];
					item.BillID			= (int)reader["BillID"];
					item.Note			= reader["Notes"].ToString();

					// Only the first matching row is used; if no row matches, the method returns
					// null rather than throwing.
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
		/// Retrieves entire list of transaction for specified filters
		/// </summary>
		/// <returns>Generic list of BudgetMaster objects and exception</returns>
		public List<BudgetMaster> GetTransactionList(int year, int month, int accountID, BudgetTypes budgetType)
		{
			List<BudgetMaster> list = new List<BudgetMaster>();
			BudgetMaster item = null;
			string query = string.Format("SELECT * FROM BudgetMaster WHERE Year={0} AND Month={1} AND AccountID={2} AND BudgetTypeID={3} ORDER BY Date;", year, month, accountID, Convert.ToInt32(budgetType));
			DataTableReader reader = null;
			DateTime cleared;

			try
			{
				reader = ExecuteReader(query);

				while (reader.Read())
				{
					item = new BudgetMaster();

					item.BudgetMasterId = (int)reader["BudgetMasterId"];
					item.Year = (int)reader["Year"];
					item.Month = (int)reader["Month"];
					item.AccountId = (int)reader["AccountId"];
					item.BudgetTypeId = (int)reader["BudgetTypeId"];
					item.ItemId = (int)reader["ItemId"];
					item.Amount = (decimal)reader["Amount"];
					item.Credit = (bool)reader["Credit"];
					if (DateTime.TryParse(reader["Cleared"].ToString(), out cleared))
					{
						// This runs only after TryParse succeeds, so the cast never sees DBNull.
						item.Cleared = (DateTime?)reader["Cleared"];
					}
					item.Date = (DateTime)reader["Date"];
					item.CheckNumber = (int)reader["CheckNumber"];
					item.BillID = (int)reader["BillID"];
					item.Note = reader["Notes"].ToString();

					list.Add(item);
				}
			}
			catch (Exception ex)
			{
				// A failure returns null, not an empty list, so callers have to check for null.
				Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
				return null;
			}

			return list;
		}

		/// <summary>
		/// Retrieves entire list of transaction for specified filters
		/// </summary>
		/// <returns>Data Table of model for data report and exception</returns>
		public DataTable GetTransactionDataTable(int year, int month, int accountID, BudgetTypes? budgetType)
		{
			DateTime cleared;
			string clearedDate = string.Empty;
			string description = string.Empty;
			DataTable results = null;
			string query = string.Empty;
			DataTableReader reader = null;

			// A null budget type takes this branch, so Purchases and Deposit rows are returned
			// together, named from the Item table.
			if (budgetType == BudgetTypes.Purchases || budgetType == BudgetTypes.Deposit || budgetType == null)
			{
				query = string.Format("SELECT " +
										"bm.BudgetMasterId, " +
										"bm.Date, " +
										"i.Name, " +
										"bm.CheckNumber, " +
										"bm.Amount, " +
										"bm.Cleared, " +
										"bm.Notes, " +
										"bm.Credit " +

									"FROM " +
										"BudgetMaster bm INNER JOIN Item i ON bm.ItemID = i.ItemID " +

									"WHERE " +
										"bm.Year = {0} AND " +
										"bm.Month = {1} AND " +
										"bm.AccountID = {2} AND " +
										"(bm.BudgetTypeID = 2 OR bm.BudgetTypeID = 3);",
										year, month, accountID
									);
			}
			else
			{
				// Bill rows join on BillID and take their name from Bill.Description, aliased to
				// Name so the read loop below is the same for both queries.
				query = string.Format("SELECT " +
										"bm.BudgetMasterId, " +
										"bm.Date, " +
										"b.Description AS Name, " +
										"bm.CheckNumber, " +
										"bm.Amount, " +
										"bm.Cleared, " +
										"bm.Notes, " +
										"bm.Credit " +

									"FROM " +
										"BudgetMaster bm INNER JOIN Bill b ON bm.BillID = b.BillID " +

									"WHERE " +
										"bm.Year = {0} AND " +
										"bm.Month = {1} AND " +
										"bm.AccountID = {2} AND " +
										"bm.BudgetTypeID = 1;",
										year, month, accountID
									);
			}

			// Every column is untyped, so values land as display strings; for example Amount
			// 1234.5 becomes "$1,234.50" and Date becomes "03/07".
			results = new DataTable();
			results.Columns.Add("ID");
			results.Columns.Add("Date");
			results.Columns.Add("Description");
			results.Columns.Add("Amount");
			results.Columns.Add("Cleared");
			results.Columns.Add("Notes");
			results.Columns.Add("Credit");

			// Unlike the other reads this one has no try block, so a database error reaches the
			// caller.
			reader = ExecuteReader(query);

			while (reader.Read())
			{
				if (DateTime.TryParse(reader["Cleared"].ToString(), out cleared))
				{
					clearedDate = cleared.ToString("MM/dd");
				}
				else
				{
					clearedDate = string.Empty;
				}

				description = reader["Name"].ToString();
				// A check number of 0 or less means no check; for example "Rent" with check 1042
				// shows as "Rent (1042)".
				if ((int)reader["CheckNumber"] > 0)
				{
					description = string.Format("{0} ({1})", description, (int)reader["CheckNumber"]);
				}

				results.Rows.Add(
					(int)reader["BudgetMasterId"],
					Convert.ToDateTime(reader["Date"]).ToString("MM/dd"),
					description,
					Convert.ToDecimal(reader["Amount"]).ToString("$#,##0.00"),
					clearedDate,
					reader["Notes"].ToString(),
					(bool)reader["Credit"]);
			}

			return results;
		}

		/// <summary>
		/// Retrieves entire list of transaction for specified filters
		/// </summary>
		/// <returns>Generic list of BudgetMaster objects and exception</returns>
		public List<BudgetMaster> GetTransactionList(int accountID, BudgetTypes budgetType)
		{
			List<BudgetMaster> list = new List<BudgetMaster>();
			BudgetMaster item = null;
			string query = string.Format("SELECT * FROM BudgetMaster WHERE AccountID={0} AND BudgetTypeID={1}  ORDER BY Date;", accountID, Convert.ToInt32(budgetType));
			DataTableReader reader = null;
			DateTime cleared;

			try
			{
				reader = ExecuteReader(query);

				while (reader.Read())
				{
					item = new BudgetMaster();

					item.BudgetMasterId = (int)reader["BudgetMasterId"];
					item.Year = (int)reader["Year"];
					item.Month = (int)reader["Month"];
					item.AccountId = (int)reader["AccountId"];
					item.BudgetTypeId = (int)reader["BudgetTypeId"];
					item.ItemId = (int)reader["ItemId"];
					item.Amount = (decimal)reader["Amount"];
					item.Credit = (bool)reader["Credit"];
					if (DateTime.TryParse(reader["Cleared"].ToString(), out cleared))
					{
						item.Cleared = (DateTime?)reader["Cleared"];
					}
					item.Date = (DateTime)reader["Date"];
					item.CheckNumber = (int)reader["CheckNumber"];
					item.BillID = (int)reader["BillID"];
					item.Note = reader["Notes"].ToString();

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
		/// Retrieves entire list of transaction for specified filters
		/// </summary>
		/// <returns>Generic list of BudgetMaster objects and exception</returns>
		public List<BudgetMaster> GetTransactionList(int accountID)
		{
			List<BudgetMaster> list = new List<BudgetMaster>();
			BudgetMaster item = null;
			string query = string.Format("SELECT * FROM BudgetMaster WHERE AccountID={0}  ORDER BY Date;", accountID);
			DataTableReader reader = null;
			DateTime cleared;

			try
			{
				reader = ExecuteReader(query);

				while (reader.Read())
				{
					item = new BudgetMaster();

					item.BudgetMasterId = (int)reader["BudgetMasterId"];
					item.Year = (int)reader["Year"];
					item.Month = (int)reader["Month"];
					item.AccountId = (int)reader["AccountId"];
					item.BudgetTypeId = (int)reader["BudgetTypeId"];
					item.ItemId = (int)reader["ItemId"];
					item.Amount = (decimal)reader["Amount"];
					item.Credit = (bool)reader["Credit"];
					if (DateTime.TryParse(reader["Cleared"].ToString(), out cleared))
					{
						item.Cleared = (DateTime?)reader["Cleared"];
					}
					item.Date = (DateTime)reader["Date"];
					item.CheckNumber = (int)reader["CheckNumber"];
					item.BillID = (int)reader["BillID"];
					item.Note = reader["Notes"].ToString();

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
		/// Retrieves entire list of transaction for specified filters
		/// </summary>
		/// <returns>Generic list of BudgetMaster objects and exception</returns>
		public List<BudgetMaster> GetTransactionList(int accountID, DateTime startDate, DateTime endDate)
		{
			List<BudgetMaster> list = new List<BudgetMaster>();
			BudgetMaster item = null;
			// The dates are formatted invariantly into Jet #...# literals, and BETWEEN includes both
			// ends.
			string query = string.Format("SELECT * FROM BudgetMaster WHERE AccountID={0} AND Date BETWEEN #{1}# AND #{2}# ORDER BY Date DESC;", accountID, startDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
			DataTableReader reader = null;
			DateTime cleared;

			try
			{
				reader = ExecuteReader(query);

				while (reader.Read())
				{
					item = new BudgetMaster();

					item.BudgetMasterId = (int)reader["BudgetMasterId"];
					item.Year = (int)reader["Year"];
					item.Month = (int)reader["Month"];
					item.AccountId = (int)reader["AccountId"];
					item.BudgetTypeId = (int)reader["BudgetTypeId"];
					item.ItemId = (int)reader["ItemId"];
					item.Amount = (decimal)reader["Amount"];
					item.Credit = (bool)reader["Credit"];
					if (DateTime.TryParse(reader["Cleared"].ToString(), out cleared))
					{
						item.Cleared = (DateTime?)reader["Cleared"];
					}
					item.Date = (DateTime)reader["Date"];
					item.CheckNumber = (int)reader["CheckNumber"];
					item.BillID = (int)reader["BillID"];
					item.Note = reader["Notes"].ToString();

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
		/// Gets transaction total for specific account
		/// </summary>
		/// <param name="year">Year</param>
		/// <param name="month">Month</param>
		/// <param name="accountID">Account ID</param>
		/// <param name="type">Budget Type (Other, Bill, Debt)</param>
		/// <returns>Amount</returns>
		public decimal GetAmountTotal(int year, int month, int accountID, BudgetTypes type)
		{
			decimal amount = 0.00M;
			string query = string.Format("SELECT SUM(Amount) AS Total FROM BudgetMaster WHERE Year={0} AND Month={1} AND AccountID={2} AND BudgetTypeID={3};", year, month, accountID, Convert.ToInt32(type));
			DataTableReader reader = null;

			try
			{
				reader = ExecuteReader(query);

				while (reader.Read())
				{
					// SUM over zero rows gives NULL, which becomes an empty string here, so the
					// total stays 0.
					if (!string.IsNullOrWhiteSpace(reader["Total"].ToString()))
					{
						amount = (decimal)reader["Total"];
					}

					break;
				}
			}
			catch(Exception ex)
			{
				Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
			}

			return amount;
		}

		/// <summary>
		/// Deletes selected transaction
		/// </summary>
		/// <param name="id">ID</param>
		/// <returns>Boolean and exception</returns>
		public bool DeleteTransaction(int id)
		{
			string query = string.Empty;
			// If the id does not exist this is null, and the dereference below ends in the catch,
			// returning false.
			BudgetMaster oldItem = GetTransaction(id);
			decimal amount = 0.00M;

			try
			{
				//Calculate the amount for use in updating the Account current balance
				if (oldItem.Credit)
				{
					// The sign is the reverse of the stored effect: deleting a 50.00 debit adds
					// 50.00 back, and deleting a 50.00 credit takes 50.00 off.
					amount = oldItem.Amount * -1;
				}
				else
				{
					amount = oldItem.Amount;
				}

				//Delete the transaction
				if (ExecuteNonQuery(string.Format("DELETE FROM BudgetMaster WHERE BudgetMasterID={0};", id)) < 0)
				{
					return false;
				}

				//Update the Account current balance
				_accountRepository = new AccountRepository(_authCode);
				// The row is deleted first and the balance adjusted afterward, with no
				// transaction, so a failure here leaves the row gone and the balance unchanged.
				_accountRepository.UpdateCurrentBalance(oldItem.AccountId, amount);
			}
			catch (Exception ex)
			{
				Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Saves Budget Master data to database
		/// </summary>
		/// <param name="item">Budget Master object</param>
		/// <returns>ID and exception</returns>
		public int SaveTransaction(BudgetMaster item)
		{
			// An id of zero or less means insert; any positive id means update of that row.
			bool isNew			= item.BudgetMasterId <= 0;
			string query		= string.Empty;
			int id				= -1;
			decimal amount		= 0.00M;
			decimal oldAccountAmount = 0.00M;
			BudgetMaster oldItem = null;

			try
			{
				//Save item
				if (isNew)
				{
					query = BuildInsertQuery(item);

					//Determine the amount for use in updating the Account current balance
					if (!item.Credit)
					{
						// A new debit lowers the balance and a new credit raises it, for example a
						// debit of 20.00 gives -20.00.
						amount = (item.Amount * -1);
					}
					else
					{
						amount = item.Amount;
					}
				}
				else
				{
					// The old row has to be read before the update runs, because the balance
					// change is the difference from it.
					oldItem = GetTransaction(item.BudgetMasterId);
					query = BuildUpdateQuery(item);

					//Determine the amount for use in updating the Account current balance
					if (item.Credit == oldItem.Credit)
					{
						if (item.Amount != oldItem.Amount)
						{
							if (item.Credit)
							{
								// Same side with a new amount: credit 30.00 changed to 45.00 gives
								// +15.00, and the same change on a debit gives -15.00.
								amount = item.Amount - oldItem.Amount;
							}
							else
							{
								amount = (item.Amount - oldItem.Amount) * -1;
							}
						}
					}
					else
					{
						if (item.Credit)
						{
							// The side has flipped, so the old effect is undone and the new one
							// applied: debit 10.00 changed to credit 10.00 gives +20.00.
							amount = item.Amount + oldItem.Amount;
						}
						else
						{
							amount = (item.Amount + oldItem.Amount) * -1;
						}
					}

					// A transaction moved to another account gives its old effect back to the old
					// account, and the new account takes the new effect in full.
					if (item.AccountId != oldItem.AccountId)
					{
						oldAccountAmount = oldItem.Credit ? oldItem.Amount * -1 : oldItem.Amount;
						amount -= oldAccountAmount;
					}
				}
				// The balance changes only after the save succeeds, so a failed save leaves the
				// balance untouched.
				id = ExecuteScaler(query);

				//If the amount has been changed, then update the Account current balance
				if (amount != 0 && id != -1)
				{
					//Update the Account current balance
					_accountRepository = new AccountRepository(_authCode);
					_accountRepository.UpdateCurrentBalance(item.AccountId, amount);
				}
				if (oldAccountAmount != 0 && id != -1)
				{
					_accountRepository = new AccountRepository(_authCode);
					_accountRepository.UpdateCurrentBalance(oldItem.AccountId, oldAccountAmount);
				}
			}
			catch (Exception ex)
			{
				Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
				return -1;
			}

			return id;
		}

		/// <summary>
		/// Builds query for update query
		/// </summary>
		/// <param name="item">Budget Master object</param>
		/// <returns>Update query</returns>
		private string BuildUpdateQuery(BudgetMaster item)
		{
			DateTime cleared;
			string clearedValue = "NULL";

			// A null Cleared gives an empty string, TryParse fails, and NULL is written to the
			// column.
			if (DateTime.TryParse(item.Cleared.ToString(), out cleared))
			{
				// Only the date part is kept and written as a #M/d/yyyy# literal, which Jet always
				// reads month first.
				clearedValue = "#" + cleared.ToString("M/d/yyyy", CultureInfo.InvariantCulture) + "#";
			}

			string query = string.Format(CultureInfo.InvariantCulture, "UPDATE BudgetMaster SET " +
											"[Year]={0}, " +
											"[Month]={1}, " +
											"[AccountId]={2}, " +
											"[BudgetTypeId]={3}, " +
											"[ItemId]={4}, " +
											"[Amount]={5}, " +
											"[Credit]={6}, " +
											"[Cleared]={7}, " +
											"[Date]=#{8}#, " +
											"[CheckNumber]={9}, " +
											"[BillID]={10}, " +
											"[Notes]='{11}' " +

										"WHERE [BudgetMasterID]={12};",

									item.Year,
									item.Month,
									item.AccountId,
									item.BudgetTypeId,
									item.ItemId,
									item.Amount,
									item.Credit,
									clearedValue,
									item.Date,
									item.CheckNumber,
									item.BillID,
									(item.Note ?? string.Empty).Replace("'", "''"),
									item.BudgetMasterId);

			return query;
		}

		/// <summary>
		/// Builds query for insert query
		/// </summary>
		/// <param name="item">Budget Master object</param>
		/// <returns>Insert query</returns>
		private string BuildInsertQuery(BudgetMaster item)
		{
			DateTime cleared;
			string clearedValue = "NULL";

			if(DateTime.TryParse(item.Cleared.ToString(), out cleared))
			{
				clearedValue = "#" + cleared.ToString("M/d/yyyy", CultureInfo.InvariantCulture) + "#";
			}

			// Text values have single quotes doubled; the numbers, the bool and the date are put
			// in through the invariant culture, the date as a #...# literal.
			string query = string.Format(CultureInfo.InvariantCulture, "INSERT INTO BudgetMaster ([Year], [Month], [AccountId], [BudgetTypeId], [ItemId], [Amount], [Credit], [Cleared], [Date], [CheckNumber], [BillID], [Notes]) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, #{8}#, {9}, {10}, '{11}');", 
										item.Year, item.Month, item.AccountId, item.BudgetTypeId, item.ItemId, item.Amount, item.Credit, clearedValue, item.Date, item.CheckNumber, item.BillID, (item.Note ?? string.Empty).Replace("'", "''"));

			return query;
		}

		/// <summary>
		/// Reconciles the account
		/// </summary>
		/// <param name="accountID">Account ID</param>
		/// <param name="updateBalance">Boolean to update Account CurrentBalance with calculated balance</param>
		/// <returns>Dictionary containing the current and calculated balances</returns>
		public Dictionary<string, decimal> ReconcileAccount(int accountID, bool updateBalance)
		{
			Dictionary<string, decimal> results = new Dictionary<string, decimal>();
			Account item = null;
			decimal currentBalance = 0.00M;
			decimal balance = 0.00M;
			List<BudgetMaster> list = null;

			//Get the account
			_accountRepository = new AccountRepository(_authCode);
			item = _accountRepository.GetAccount(accountID);
			currentBalance = item.CurrentBalance;
			// The expected balance is the starting balance plus every credit minus every debit,
			// across all months and types.
			balance = item.StartingBalance;

			//Get the transaction list
			list = GetTransactionList(accountID);

			//Calculate the balance
			foreach (BudgetMaster budgetItem in list) 
			{
				if (budgetItem.Credit)
				{
					balance += budgetItem.Amount;
				}
				else
				{
					balance -= budgetItem.Amount;
				}
			}

			// "Current" is the stored balance and "Transactions" is the recomputed one; when they
			// differ, the account is out of balance.
			results.Add("Current", currentBalance);
			results.Add("Transactions", balance);

			//Update the account balance
			string query;
			if (updateBalance)
			{
				// This overwrites the stored balance with the recomputed value, which also clears
				// any drift left by earlier increments.
				query = string.Format(CultureInfo.InvariantCulture, "UPDATE Account SET CurrentBalance={0} WHERE AccountID={1};", balance, accountID);
				ExecuteNonQuery(query);
			}

			return results;
		}

		/// <summary>
		/// Gets a count of all the transactions
		/// </summary>
		/// <returns></returns>
		public int GetTransactionCount()
		{
			int count			= 0;
			string query		= string.Format("SELECT Count(*) AS TransCount FROM BudgetMaster;");
			DataTableReader reader = null;

			try
			{
				reader = ExecuteReader(query);

				while (reader.Read())
				{
					if (!string.IsNullOrWhiteSpace(reader["TransCount"].ToString()))
					{
						count = (int)reader["TransCount"];
					}

					break;
				}
			}
			catch(Exception ex)
			{
				Logging.LogError(101, Truncate(ex.Message, 254), Truncate(ex.StackTrace, 254));
			}

			return count;
		}
		#endregion
	}
}
