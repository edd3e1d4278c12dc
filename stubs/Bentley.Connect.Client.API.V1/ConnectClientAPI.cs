// Stand-in for the maker's CONNECT sign-in client API (outside code, no registry serves it). It is a
// plain sign-in stand-in: nobody is ever signed in, so a security token is never handed out.
using System;

namespace Bentley.Connect.Client.API.V1
{
    /// <summary>A session with the CONNECT client; only the members that callers use.</summary>
    public class ConnectClientAPI : IDisposable
    {
        /// <summary>Whether a user is signed in to the CONNECT client: never here.</summary>
        public bool IsLoggedIn()
        {
            return false;
        }

        /// <summary>A delegate token for the relying party needs a signed-in user; nobody is
        /// signed in, so this throws as the client does when signed out.</summary>
        public string GetSerializedDelegateSecurityToken(string relyingParty)
        {
            throw new InvalidOperationException("No user is signed in to the CONNECT client.");
        }

        public void Dispose()
        {
        }
    }
}
