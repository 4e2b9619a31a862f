using System;
using System.Data;

using DaldaNix.Budget.Data.DAL;


namespace DaldaNix.Budget.Core.Services
{
    /// <summary>
    /// Runs raw query text through AdHocRepository; the text is executed exactly as given.
    /// </summary>
    public class AdHocService : ServiceBase
    {
        AdHocRepository _dal;
        public AdHocService()
            : base()
        {
            _dal = new AdHocRepository(this.DataAuthCode);
        }

        /// <summary>
        /// Executes an AdHoc query against the data source and 
        /// returns results in a datatablereader
        /// </summary>
        /// <param name="query">String value of query to return</param>
        public DataTableReader ExecuteQueryReader(string query)
        {
            // The caller owns the returned reader and must close it.
            return _dal.ExecuteQueryReader(query);
        }
    }
}
