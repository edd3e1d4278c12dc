/*
 * Wraps a connection client token string in a read-only object that only code in the same assembly
 * can create, through its internal constructor.
 */
using System.Xml.XPath;


using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.ConnectClientIntegration
{
    /// <summary>
    /// Represents data about a connection client token.
    /// </summary>
    public  class ConnectionClientToken
    {
        private string _token;

        internal ConnectionClientToken(string token)
        {
            _token = token;
        }

        public string Token
        {
            get { return _token; }
        }
       
    }
}
