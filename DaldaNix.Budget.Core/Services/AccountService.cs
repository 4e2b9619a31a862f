using System.Collections.Generic;

using DaldaNix.Budget.Common;
using DaldaNix.Budget.Data.DAL;
using DaldaNix.Budget.Common.Details;

namespace DaldaNix.Budget.Core.Services
{
    /// <summary>
    /// Thin wrapper over AccountRepository; every call is passed straight through with no checks of
    /// its own.
    /// </summary>
    public class AccountService : ServiceBase
    {
        AccountRepository _dal;

        /// <summary>
        /// Default contructor
        /// </summary>
        public AccountService()
        {
            // The repository is built with the shared DataAuthCode from ServiceBase, so this must
            // run after the base constructor has set that field.
            _dal = new AccountRepository(this.DataAuthCode);
        }

        /// <summary>
        /// Returns an Account by the primary key
        /// </summary>
        /// <param name="id">The ID of the account to return</param>
        /// <returns>An Account object</returns>
        public Account GetAccount(int id)
        {
            return _dal.GetAccount(id);
        }

        /// <summary>
        /// Returns an Account by name
        /// </summary>
        /// <param name="name">The display name for the Account</param>
        /// <returns>An Account object</returns>
        public Account GetAccount(string name)
        {
            return _dal.GetAccount(name);
        }

        public IEnumerable<Account> GetAllAccounts()
        {
            return _dal.GetAllAccounts();
        }

        /// <summary>
        /// Saves an account item
        /// </summary>
        /// <param name="item">A valid Account object</param>
        /// <returns>The ID of the item being saved</returns>
        public int SaveAccount(Account item)
        {
            return _dal.SaveAccount(item);
        }

        /// <summary>
        /// The force flag is handed on unchanged; what it permits is decided by the repository.
        /// </summary>
        public bool DeleteAccount(int id, bool force)
        {
            return _dal.DeleteAccount(id, force);
        }
    }
}
