/*
 * Gives every derived service one fixed code, exposed read-only as DataAuthCode.
 */
namespace DaldaNix.Budget.Core
{
    public abstract class ServiceBase
    {
        private string _authCode = "RZXB-4532-PS3";
        protected string DataAuthCode
        {
            get { return _authCode; }
        }

    }
}
