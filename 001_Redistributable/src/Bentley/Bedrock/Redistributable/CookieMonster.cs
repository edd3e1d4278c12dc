using System;
using System.Web;
using System.Configuration;
using System.Collections.Specialized;


namespace Bentley.Bedrock.Redistributable
{
    /// <summary>
    /// This class manages your user's cookies
    /// You should never need to interact with cookies directly
    /// </summary>
	public class  CookieMonster
    {
        /// <summary>
        /// An array of cookies that you want to store at a global level, regardless of BuddiEnvironment
        /// </summary>
        private static String[] NoEnvironmentCookies = new string[] { "MYSAPSSO2" };

        public enum Cookie
        {
            RememberMe,
            SessionId,
            Tracker,
            SessionPendingUrl,
            CurrentLanguage,
            DefaultLanguage,
            LiteLogin,
            SourceCampaignId,
            MYSAPBUPA,
            MYSAPSSO2,
            FTUSER,
            UserUpdated,
            MailingItemGuid
        }
   
        #region SetBuddiEnvironment

        /// <summary>
        /// Stores the region in session so that EnvironmentPrefix can use it when the config
        /// section cannot be read. Any failure, such as having no session, is swallowed and nothing
        /// is stored.
        /// </summary>
        public static void SetBuddiEnvironment(int region)
        {
            try
            {
                HttpContext.Current.Session["buddiregion"] = region;
            }
            catch (Exception) { }
        }
        #endregion
        /// <summary>
        /// Recomputed on every access, so the prefix can change within a request if the config or
        /// session region changes. It never throws; every failure falls back to an empty prefix.
        /// </summary>
        private static string EnvironmentPrefix
        {
            get
            {
                string prefix = "";

                try
                {
                    NameValueCollection nvc = (NameValueCollection)ConfigurationSettings.GetConfig("bentley/enterprise/general");
                    // Any value other than "prod" becomes a prefix, lower-cased and trimmed; for
                    // example "QA " gives "qa_". A "prod" or missing value leaves names
                    // unprefixed.
                    if (nvc["Environment"] != null && nvc["Environment"].ToLower().Trim() != "prod")
                    {
                        prefix = nvc["Environment"].ToLower().Trim() + "_";
                    }
                }
                catch
                {


                    // The session region is consulted only when reading the config section throws,
                    // not when it merely lacks an Environment value. Regions 1001/101 map to
                    // "dev_" and 1002/102 to "qa_"; any other region, or no session value, gives
                    // no prefix.
                    try
                    {
                        int buddiRegion = int.Parse(HttpContext.Current.Session["buddiregion"].ToString());

                        if (buddiRegion == 1001 || buddiRegion == 101)
                        { prefix = "dev_"; }
                        else if (buddiRegion == 1002 || buddiRegion == 102)
                        { prefix = "qa_"; }
                    }
                    catch
                    {
                        prefix = "";
                    }
                }
                return prefix;
            }
        }

        #region EatCookie
        /// <summary>
        /// Removes the cookie from the response.
        /// </summary>
        /// <param name="cookie">Cookie</param>
        public static void EatCookie(Cookie cookie)
        {
            RemoveCookie(GetCookieName(cookie));
        }

        /// <summary>
        /// Removes a cookie from the response.
        /// </summary>
        /// <param name="cookieName">Name of the cookie.</param>
        public static void EatCookie(string cookieName)
        {
            RemoveCookie(GetCookieName(cookieName));
        }

        /// <summary>
        /// Removes a cookie from the response.
        /// </summary>
        /// <param name="cookieName">Name of the cookie.</param>
        private static void RemoveCookie(string cookieName)
        {
            // Removing it from the request means later reads in this request no longer see it. The
            // browser copy is only expired when a response cookie of that name exists.
            HttpContext.Current.Request.Cookies.Remove(cookieName);
            if (HttpContext.Current.Response.Cookies[cookieName] != null)
            {
                // to really delete a cookie, set the cookie value to nothing and the expiry date to be in the past.
                HttpContext.Current.Response.Cookies[cookieName].Value = null;
                HttpContext.Current.Response.Cookies[cookieName].Expires = DateTime.Now.AddDays(-1);
                // The domain must match the one used when the cookie was written, or the browser
                // keeps the original cookie.
                SetCookieDomain(HttpContext.Current.Response.Cookies[cookieName]);
            }
        }


        #endregion

        #region AddCookie
        /// <summary>
        /// Adds or updates a cookie.
        /// </summary>
        /// <param name="cookieName">Name of the cookie.</param>
        /// <param name="cookieValue">Value of the cookie.</param>
        /// <param name="duration">The number of days that the cookie will last. 0 is session.</param>
        public static void AddCookie(string cookieName, string cookieValue, int duration)
        {
            // The value is URL-encoded here and decoded in GetCookieValue. Cookies written any
            // other way may not read back the same.
            HttpCookie c = new HttpCookie(GetCookieName(cookieName), HttpContext.Current.Server.UrlEncode(cookieValue));
            addCookie(c, duration);
        }

        /// <summary>
        /// Adds or updates a cookie.
        /// </summary>
        /// <param name="cookieName">Name of the cookie.</param>
        /// <param name="cookieValue">Value of the cookie.</param>
        /// <param name="persistent">True = 90 days; False = session.</param>
        public static void AddCookie(string cookieName, string cookieValue, bool persistent)
        {
            // true means 90 days from now; false means a session cookie.
            AddCookie(cookieName, cookieValue, (persistent ? 90 : 0));
        }

        /// <summary>
        /// Adds or updates a cookie.
        /// </summary>
        /// <param name="cookie">Cookie to add.</param>
        /// <param name="cookieValue">Value of the cookie.</param>
        /// <param name="duration">The number of days that the cookie will last. 0 is session.</param>
        public static void AddCookie(Cookie cookie, string cookieValue, int duration)
        {
            HttpCookie c = new HttpCookie(GetCookieName(cookie), HttpContext.Current.Server.UrlEncode(cookieValue));
            addCookie(c, duration);
        }

        /// <summary>
        /// Adds or updates a cookie.
        /// </summary>
        /// <param name="cookie">Cookie id to add.</param>
        /// <param name="cookieValue">Value of the cookie.</param>
        /// <param name="persistent">True = 90 days; False = session.</param>
        public static void AddCookie(Cookie cookie, string cookieValue, bool persistent)
        {
            AddCookie(cookie, cookieValue, (persistent ? 90 : 0));
        }

        /// <summary>
        /// Adds or updates a cookie.
        /// </summary>
        /// <param name="cookie">Cookie to add.</param>
        /// <param name="duration">The number of days that the cookie will last. 0 is session.</param>
        public static void AddCookie(HttpCookie cookie, int duration)
        {
            // This renames the caller's cookie object in place. Passing an already prefixed name
            // prefixes it again.
            cookie.Name = GetCookieName(cookie.Name);

            addCookie(cookie, duration);
        }

        /// <summary>
        /// Adds or updates a cookie.
        /// </summary>
        /// <param name="cookie">Cookie to add.</param>
        /// <param name="persistent">True = 90 days; False = session.</param>
        public static void AddCookie(HttpCookie cookie, bool persistent)
        {
            AddCookie(cookie, persistent ? 90 : 0);
        }

        /// <summary>
        /// Adds or updates a cookie.
        /// </summary>
        /// <param name="cookie">Cookie to add.</param>
        /// <param name="duration">The number of days that the cookie will last. 0 is session.</param>
        private static void addCookie(HttpCookie cookie, int duration)
        {
            // A duration of 0 leaves Expires unset, which makes this a session cookie. A negative
            // duration sets an expiry in the past.
            if (duration != 0)
            {
                cookie.Expires = DateTime.Now.AddDays(duration);
            }

            SetCookieDomain(cookie);

            // Any existing cookie of that name is dropped from both collections first, so that Add
            // does not leave two entries under one name.
            if (HttpContext.Current.Request.Cookies.Get(cookie.Name) != null)
            {
                HttpContext.Current.Response.Cookies.Remove(cookie.Name);
                HttpContext.Current.Request.Cookies.Remove(cookie.Name);
            }

            HttpContext.Current.Response.Cookies.Add(cookie);
            // The cookie is also added to the request, so later reads in the same request see the
            // new value before the browser sends it back.
            HttpContext.Current.Request.Cookies.Add(cookie);
        }

        #endregion

        #region GetCookieVale
        /// <summary>
        /// Gets the value of a cookie.
        /// </summary>
        /// <param name="cookie">Cookie to read.</param>
        /// <returns>Value of the cookie.</returns>
        public static string GetCookieValue(Cookie cookie)
        {
            string ret = null;
            HttpCookie c = GetCookie(cookie);
            if (c != null)
            {
                ret = HttpContext.Current.Server.UrlDecode(c.Value);

                // Empty or whitespace-only values are reported as null, so callers cannot tell a
                // blank cookie from a missing one.
                if (ret != null && ret.Trim().Equals(""))
                {
                    ret = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets the value of a cookie.
        /// </summary>
        /// <param name="cookieName">Name of the cookie.</param>
        /// <returns>Value of the cookie.</returns>
        public static string GetCookieValue(string cookieName)
        {
            string ret = null;
            HttpCookie c = GetCookie(cookieName);
            if (c != null)
            {
                ret = HttpContext.Current.Server.UrlDecode(c.Value);

                if (ret != null && ret.Trim().Equals(""))
                {
                    ret = null;
                }
            }

            return ret;
        }
        #endregion

        #region GetCookie
        /// <summary>
        /// Gets a cookie.
        /// </summary>
        /// <param name="cookie">Cookie to read.</param>
        /// <returns>Cookie object.</returns>
        public static HttpCookie GetCookie(Cookie cookie)
        {
            return HttpContext.Current.Request.Cookies.Get(GetCookieName(cookie));
        }

        /// <summary>
        /// Gets a cookie.
        /// </summary>
        /// <param name="cookieName">Name of the cookie.</param>
        /// <returns>Cookie object.</returns>
        public static HttpCookie GetCookie(string cookieName)
        {
            return HttpContext.Current.Request.Cookies.Get(GetCookieName(cookieName));
        }
        #endregion

        #region GetCookieName
        /// <summary>
        /// Gets the name of the cookie.
        /// </summary>
        /// <param name="cookie">Cookie to name.</param>
        /// <returns>Name of the cookie.</returns>
        public static string GetCookieName(Cookie cookie)
        {

            string cookieName = null;

            switch (cookie)
            {
                case Cookie.RememberMe: cookieName = "BENTLEYREMEMBERME"; break;
                case Cookie.SessionId: cookieName = "BENTLEYSESSIONID"; break;
                case Cookie.Tracker: cookieName = "BENTLEY_TRK"; break;
                case Cookie.SessionPendingUrl: cookieName = "SESSIONPENDINGURL"; break;
                case Cookie.CurrentLanguage: cookieName = "currentlang"; break;
                case Cookie.DefaultLanguage: cookieName = "defaultlang"; break;
                case Cookie.LiteLogin: cookieName = "LITELOGIN"; break;
                case Cookie.SourceCampaignId: cookieName = "skid"; break;
                case Cookie.MYSAPBUPA: cookieName = "MYSAPBUPA"; break;
                case Cookie.MYSAPSSO2: cookieName = "MYSAPSSO2"; break;
                case Cookie.FTUSER: cookieName = "FTUSER"; break;
                // This one is named after the enum member itself, so renaming the member changes
                // the cookie name.
                case Cookie.UserUpdated: cookieName = cookie.ToString(); break;
                case Cookie.MailingItemGuid: cookieName = "mig"; break;
            }

            // An enum value with no case stays null and is returned without a prefix.
            if (cookieName != null)
            {
                // The mapped name is then passed through the string overload, so enum cookies get
                // the same stage prefix and exemption as names given as strings.
                cookieName = GetCookieName(cookieName);
            }

            return cookieName;

        }

        /// <summary>
        /// Gets the name of the cookie.
        /// </summary>
        /// <param name="cookieName">Name of the cookie.</param>
        /// <returns>Name of the cookie.</returns>
        public static string GetCookieName(string cookieName)
        {
            if (CookieCannotBeEnvironmentalized(cookieName))
            {
                return cookieName;
            }

            return EnvironmentPrefix + cookieName;
        }
        #endregion

        /// <summary>
        /// Comparison ignores case and trims the given name, so " mysapsso2" matches. Such cookies
        /// keep the same name on every stage. A null name throws here.
        /// </summary>
        private static bool CookieCannotBeEnvironmentalized(string cookieName)
        {
            foreach (string s in NoEnvironmentCookies)
                if (s.ToLower() == cookieName.ToLower().Trim())
                    return true;

            return false;
        }

        /// <summary>
        /// Sets the domain of the cookie accordingly.
        /// This method should be called on all cookies which are sent to the client.
        /// </summary>
        /// <param name="cookie">The cookie we are dealing with.</param>
        public static void SetCookieDomain(HttpCookie cookie)
        {
            // Only hosts under .bentley.com get the shared parent domain, so the cookie is visible
            // to all its subdomains. Other hosts keep the default host-only domain.
            if (HttpContext.Current.Request.Url.Host.ToLower().EndsWith(".bentley.com"))
            {
                cookie.Domain = "bentley.com";
            }
        }
    }
}
