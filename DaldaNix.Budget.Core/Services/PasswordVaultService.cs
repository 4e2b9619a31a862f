/*
 * Forwards listing, saving and deleting of PasswordVault entries to a PasswordVaultRepository
 * built with the inherited DataAuthCode.
 */
using System.Collections.Generic;

using DaldaNix.Budget.Common;
using DaldaNix.Budget.Data.DAL;
using DaldaNix.Budget.Common.Details;

namespace DaldaNix.Budget.Core.Services
{
    public class PasswordVaultService : ServiceBase
    {

        PasswordVaultRepository _dal;

        /// <summary>
        /// Default class constructor
        /// </summary>
        public PasswordVaultService()
            : base()
        {
            _dal = new PasswordVaultRepository(this.DataAuthCode);
        }

        /// <summary>
        /// Takes no filter and returns the repository's full list as is.
        /// </summary>
        public IEnumerable<PasswordVault> GetPasswordVaultResults()
        {
            return _dal.GetPasswordVaultList();
        }

        public int SavePasswordVault(PasswordVault pv)
        {
            return _dal.SavePasswordVault(pv);
        }

        public bool DeletePasswordVault(int id)
        {
            return _dal.DeletePasswordVault(id);
        }
    }
}
