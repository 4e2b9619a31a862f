namespace DaldaNix.Budget.Data.DAL
{
    using DaldaNix.Budget.Common;
    using System;
    using System.Data;
    using System.Linq;

    public class AdHocRepository : Base
    {
        SettingsRepository _settingsRepository = null;
        Settings _userSettings = null;

        public AdHocRepository(string authorizationCode)
        {
            if (authorizationCode != _authCode)
            {
                throw new Exception("Request is not authorized.  Please contact customer support.");
            }

            _settingsRepository = new SettingsRepository(_authCode);
            _userSettings = _settingsRepository.GetUserSettings();
        }

        public DataTableReader ExecuteQueryReader(string query)
        {
            DataTableReader reader = null;

            try
            {
                // The query is passed on unchanged; a failure is logged and reported as a null
                // reader.
                reader = ExecuteReader(query);
                return reader;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return null;
        }
    }
}
