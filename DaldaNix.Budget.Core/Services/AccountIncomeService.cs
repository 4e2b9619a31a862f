/*
 * Passes account-income lookups, listing, saving and deleting straight through to an
 * AccountIncomeRepository, adding no logic of its own.
 */
using System.Collections.Generic;

using DaldaNix.Budget.Common;
using DaldaNix.Budget.Data.DAL;
using DaldaNix.Budget.Common.Details;

namespace DaldaNix.Budget.Core.Services
{
    public class AccountIncomeService : ServiceBase
    {
        /// <summary>
        /// Built in the constructor with the DataAuthCode inherited from ServiceBase; every method
        /// here forwards to it.
        /// </summary>
        AccountIncomeRepository _dal;

        /// <summary>
        /// Default contructor
        /// </summary>
        public AccountIncomeService()
        {
            _dal = new AccountIncomeRepository(this.DataAuthCode);
        }

        public AccountIncome GetAccountIncome(int id)
        {
            return _dal.GetAccountIncome(id);
        }

        /// <summary>
        /// Looks an entry up by name within one account rather than by its key.
        /// </summary>
        public AccountIncome GetAccountIncome(string name, int accountId)
        {
            return _dal.GetAccountIncome(name, accountId);
        }
        public IEnumerable<AccountIncome> GetAccountIncomeList(int accountId)
        {
            return _dal.GetAccountIncomeList(accountId);
        }

        public int SaveAccountIncome(AccountIncome item)
        {
            return _dal.SaveAccountIncome(item);
        }

        public bool DeleteAccountIncome(int id)
        {
            return _dal.DeleteAccountIncome(id);
        }

    }
}
