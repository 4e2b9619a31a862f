/*
 * Holds one saved credential entry, a name, a site, a password and notes, under its own id.
 */
namespace DaldaNix.Budget.Common
{
    public class PasswordVault
    {
        private int _passwordVaultId;
        private string _name;
        private string _site;
        /// <summary>
        /// Every setter stores the string exactly as given with no checks, so empty or null values
        /// pass through.
        /// </summary>
        private string _password;
        private string _notes;

        public int PasswordVaultId
        {
            get { return _passwordVaultId; }
            set { _passwordVaultId = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Site
        {
            get { return _site; }
            set { _site = value; }
        }
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        public string Notes
        {
            get { return _notes; }
            set { _notes = value; }
        }
    }
}
