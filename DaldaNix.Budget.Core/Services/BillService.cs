using System.Collections.Generic;

using DaldaNix.Budget.Common;
using DaldaNix.Budget.Data.DAL;
using DaldaNix.Budget.Common.Details;

namespace DaldaNix.Budget.Core.Services
{
    /// <summary>
    /// Pass-through service for bills; lookups by id and by description both go to BillRepository.
    /// </summary>
    public class BillService : ServiceBase
    {
        #region "Declarations"
        BillRepository _br;
        #endregion

        #region "Constructors"
        /// <summary>
        /// Default class constructor
        /// </summary>
        public BillService()
            : base()
        {
            // BillRepository needs the DataAuthCode from ServiceBase, which the base constructor
            // makes available first.
            _br = new BillRepository(this.DataAuthCode);
        }
        #endregion
        /// <summary>
        /// Returns a Bill object
        /// </summary>
        /// <param name="id">The ID of the bill item to return</param>
        /// <returns>A Bill object</returns>
        public Bill GetBill(int id)
        {
            return _br.GetBill(id);
        }


        /// <summary>
        /// Looks up a bill by its description text rather than by key.
        /// </summary>
        public Bill GetBill(string description)
        {
            return _br.GetBill(description);
        }


        /// <summary>
        /// Gets a list of all bills
        /// </summary>
        /// <returns><see cref="Bill"/>List</returns>
        public List<Bill> GetBillList()
        {
            return _br.GetBillList();
        }

        public int SaveBill(Bill item)
        {
            return _br.SaveBill(item);
        }

        public bool DeleteBill(int id)
        {
            return _br.DeleteBill(id);
        }
    }
}
