// Stand-in for the maker's EC sessions: a session only names the work that its connections do.
using System;

namespace Bentley.ECSystem.Session
{
    public class ECSession
    {
        internal ECSession()
        {
            SessionId = Guid.NewGuid();
        }

        public Guid SessionId { get; private set; }
    }

    public static class SessionManager
    {
        public static ECSession CreateSession()
        {
            return new ECSession();
        }
    }
}
