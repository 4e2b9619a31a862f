/*
 * Forwards reading and saving user settings, and product registration, to a SettingsRepository
 * built with the inherited DataAuthCode.
 */
using DaldaNix.Budget.Common;
using DaldaNix.Budget.Data.DAL;

namespace DaldaNix.Budget.Core.Services
{
    public class SettingService : ServiceBase
    {
        SettingsRepository _dal;

        /// <summary>
        /// Default class constructor
        /// </summary>
        public SettingService()
            : base()
        {
            _dal = new SettingsRepository(this.DataAuthCode);
        }

        /// <summary>
        /// Gets the users settings
        /// </summary>
        /// <returns><see cref="Settings"/>A fully populated settings item</returns>
        public Settings GetUserSettings()
        {
            return _dal.GetUserSettings();
        }


        /// <summary>
        /// The result of registering regCode comes straight from the repository.
        /// </summary>
        public bool RegisterProduct(string regCode)
        {
            return _dal.RegisterProduct(regCode);
        }

        /// <summary>
        /// Returns whatever the repository's SaveSettings gives back, which the caller should use
        /// in place of the argument.
        /// </summary>
        public Settings SaveUserSettings(Settings userSettings)
        {
            return _dal.SaveSettings(userSettings);
        }
    }
}
