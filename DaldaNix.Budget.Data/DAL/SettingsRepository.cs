namespace DaldaNix.Budget.Data.DAL
{
    using DaldaNix.Budget.Common;
    using System;
    using System.Linq;

    public class SettingsRepository : Base
    {
        public SettingsRepository(string authorizationCode)
        {
            if (authorizationCode != _authCode)
            {
                throw new Exception("Request is not authorized.  Please contact customer support.");
            }
        }

        public Settings GetUserSettings()
        {
            Settings userSettings = null;

            // TOP 1 with a left outer join returns the settings row even when its question id has
            // no match in PwdQuestion. Question then reads as DBNull, whose ToString is an empty
            // string.
            string sql = "SELECT TOP 1 S.Pwd, S.PwdQuestionId, Q.Question, S.PwdQuestionAnswer, S.DefaultAccountId, S.RegistrationCode, S.DoubleEntryWarning, S.Sort, S.GoalsPercent " +
                         " FROM Settings S LEFT OUTER JOIN PwdQuestion Q ON S.PwdQuestionId = Q.PwdQuestionId;";

            try
            {
                var reader = ExecuteReader(sql);

                // With no settings row the loop never runs and null is returned.
                while (reader.Read())
                {
                    userSettings = new Settings();
                    userSettings.Password = reader["Pwd"].ToString();
                    userSettings.PasswordQuestionId = (int)reader["PwdQuestionId"];
                    userSettings.PasswordQuestion = reader["Question"].ToString();
                    userSettings.PasswordQuestionAnswer = reader["PwdQuestionAnswer"].ToString();
                    userSettings.DefaultAccountId = (int)reader["DefaultAccountId"];
                    userSettings.RegistrationCode = reader["RegistrationCode"].ToString();
                    userSettings.DoubleEntry = (bool)reader["DoubleEntryWarning"];
                    userSettings.SortOrder = reader["Sort"].ToString();
                    userSettings.IsGoalsPercent = (bool)reader["GoalsPercent"];

                    break;
                }

                return userSettings;
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return null;
        }

        public Settings SaveSettings(Settings userSettings)
        {
            // There is no WHERE clause, so every row in Settings is updated. string.Format writes
            // the booleans as True or False, and RegistrationCode is not changed here.
            var sql = string.Format("UPDATE Settings " +
                                        "SET Pwd='{0}', PwdQuestionId={1}, PwdQuestionAnswer='{2}', DefaultAccountId={3}, DoubleEntryWarning={4}, Sort='{5}', GoalsPercent={6} ;",
                                    EscapeSql(userSettings.Password), userSettings.PasswordQuestionId, EscapeSql(userSettings.PasswordQuestionAnswer), userSettings.DefaultAccountId, userSettings.DoubleEntry, 
                                    EscapeSql(userSettings.SortOrder), userSettings.IsGoalsPercent);

            try
            {
                // Settings are read back only when at least one row changed; zero rows or a
                // failure return null.
                if (ExecuteNonQuery(sql) > 0)
                {
                    return GetUserSettings();
                }
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return null;
        }

        public bool RegisterProduct(string regCode)
        {
            var sql = string.Format("SELECT * FROM RegistrationNumbers WHERE RegistrationNumbers='{0}'", EscapeSql(regCode));

            try
            {
                var reader = ExecuteReader(sql);

                // An unknown code returns false before Settings is touched.
                if (!reader.HasRows)
                {
                    return false;
                }

                sql = string.Format("UPDATE Settings SET RegistrationCode = '{0}';", EscapeSql(regCode));

                // Returns true only when the update changed at least one row; otherwise false.
                if( ExecuteNonQuery(sql) > 0) 
                {   
                    return true;
                }
            }
            catch (Exception ex)
            {
                Utilities.Logging.LogError(101, ex.Message.Substring(0, Math.Min(254, ex.Message.Length)), ex.StackTrace.Substring(0, Math.Min(254, ex.StackTrace.Length)));
            }

            return false;
        }

        private static string EscapeSql(string value)
        {
            // Doubling quotes keeps values such as an answer containing an apostrophe inside their
            // quoted literal; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
