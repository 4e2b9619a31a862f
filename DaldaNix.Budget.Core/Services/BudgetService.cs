using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using DaldaNix.Budget.Common;
using DaldaNix.Budget.Data.DAL;
using DaldaNix.Budget.Common.Details;
using static DaldaNix.Budget.Common.Enums;

namespace DaldaNix.Budget.Core.Services
{
    /// <summary>
    /// Service for BudgetMaster transactions; all data work is done by BudgetMasterRepository.
    /// </summary>
    public class BudgetService : ServiceBase
    {
        BudgetMasterRepository _bmr;

        /// <summary>
        /// Creates the monthly view result for the given month and account
        /// </summary>
        /// <param name="year">The year of the view</param>
        /// <param name="month">The month of the view</param>
        /// <param name="accountId">The PK of the account</param>
        public BudgetMonthResults GetBudgetMonthlyView(int year, int month, int accountId)
        {
            BudgetMonthResults tmpResults = new BudgetMonthResults();

            tmpResults.Year = year;
            tmpResults.Month = month;
            tmpResults.AccountId = accountId;
            tmpResults.BudgetBillList = GetTransactionList(year, month, accountId, BudgetTypes.Bills);
            tmpResults.BudgetPurchaseList = GetTransactionList(year, month, accountId, BudgetTypes.Purchases);
            return tmpResults;
        }


        #region "Constructors"
        
        /// <summary>
        /// Default class constructor
        /// </summary>
        public BudgetService()
            : base() { _bmr = new BudgetMasterRepository(this.DataAuthCode); }
        #endregion

        #region "BudgetMaster Items"


        /// <summary>
        /// Get transaction by primary key
        /// </summary>
        /// <param name="id">The BudgetMaster item to load</param>
        /// <returns>An valid BudgetMaster object</returns>
        public BudgetMaster GetTransaction(int id)
        {
            return _bmr.GetTransaction(id);
        }

        /// <summary>
        /// Returns all transactions for the given account
        /// </summary>
        /// <param name="accountID">PK of the account</param>
        /// <returns>A <see cref="BudgetMaster"/>List</returns>
        public List<BudgetMaster> GetTransactionList(int accountID)
        {
            return _bmr.GetTransactionList(accountID);
        }

        /// <summary>
        /// Gets a list of transactions for the given account filtered by type
        /// </summary>
        /// <param name="accountID">PK of the account</param>
        /// <param name="budgetType">The type of transaction <see cref="BudgetTypes"/>Enum</param>
        /// <returns><see cref="BudgetMaster"/>List</returns>
        public List<BudgetMaster> GetTransactionList(int accountID, BudgetTypes budgetType)
        {
            return _bmr.GetTransactionList(accountID, budgetType);
        }


        /// <summary>
        /// Returns a list of transactions for the given month, filtered by Account and Type
        /// </summary>
        /// <param name="year">year in which to get data</param>
        /// <param name="month">the month to get data</param>
        /// <param name="accountID">The PK of the account</param>
        /// <param name="budgetType">the type of transaction <seealso cref="BudgetTypes"/>Enum</param>
        public List<BudgetMaster> GetTransactionList(int year, int month, int accountID, BudgetTypes budgetType)
        {
            return _bmr.GetTransactionList(year, month, accountID, budgetType);
        }

        /// <summary>
        /// Returns all bills and transactions for the given date range
        /// </summary>
        public List<BudgetMaster> GetTransactionList(int accountID, DateTime startDate, DateTime endDate)
        {
            return _bmr.GetTransactionList(accountID, startDate, endDate);
        }

        /// <summary>
        /// A null budgetType is passed through, which lets the repository apply no type filter.
        /// </summary>
        public DataTable GetTransactionDataTable(int year, int month, int accountID, BudgetTypes? budgetType)
        {
            return _bmr.GetTransactionDataTable(year, month, accountID, budgetType);
        }


        /// <summary>
        /// Delete budget item by primary key
        /// </summary>
        /// <param name="id">the item to delete</param>
        /// <returns>True/False</returns>
        public bool DeleteTransaction(int id)
        {
            return _bmr.DeleteTransaction(id);
        }

        /// <summary>
        /// Saves an item to BudgetMaster
        /// </summary>
        /// <param name="item">A valid Budgetmaster object</param>
        /// <returns>The ID of the item being saved</returns>
        public int SaveTransaction(BudgetMaster item)
        {
            return _bmr.SaveTransaction(item);
        }


        /// <summary>
        /// Returns the total amount from the BudgetMaster table based on filters
        /// </summary>
        /// <param name="year">The year to get the amount</param>
        /// <param name="month">The month to get the amount</param>
        /// <param name="accountID">The PK of the account to get the amount</param>
        /// <param name="type">The <see cref="BudgetTypes"/> of the transaction</param>
        /// <returns>The total amount for the specified month, filtered by account and <seealso cref="BudgetTypes"/></returns>
        public decimal GetAmountTotal(int year, int month, int accountID, BudgetTypes type)
        {
            return _bmr.GetAmountTotal(year, month, accountID, type);
        }


        /// <summary>
        /// Reconciles the balance of the account
        /// </summary>
        /// <param name="accountID">The PK of the account to reconcile</param>
        /// <param name="updateBalance">If set to true will update the CurrentBalance of the account</param>
        /// <returns>A dictionary of the reconciliation values</returns>
        public Dictionary<string, decimal> ReconcileAccount(int accountID, bool updateBalance)
        {
            // With updateBalance false the result is only reported; with true the repository also
            // writes CurrentBalance.
            return _bmr.ReconcileAccount(accountID, updateBalance);
        }

        /// <summary>
        /// Gets the total number of transactions in the system
        /// </summary>
        /// <returns>The number of records in the BudgetMaster table</returns>
        public int GetTransactionCount()
        {
            return _bmr.GetTransactionCount();
        }
        #endregion


    }
}
