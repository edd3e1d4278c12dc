// Stand-in for the SharePoint claims sign-in helpers (outside code: a sign-in through the service's
// web page). No sign-in service is reachable here, so no sign-in gives cookies: both answer null,
// which the plug-in takes as "not signed in".
using System.Net;

namespace SharePointPlugin
{
    public static class ClaimClientContext
    {
        /// <summary>Signs the user in to the site and returns the site's cookies: null, nobody is signed in.</summary>
        public static CookieCollection GetAuthenticatedContext(string targetSiteUrl)
        {
            return null;
        }
    }

    public static class ClaimsWebAuth
    {
        /// <summary>The sign-in cookies already kept for the site: null, there are none.</summary>
        public static CookieCollection ExtractAuthCookiesFromUrl(string url)
        {
            return null;
        }
    }
}
