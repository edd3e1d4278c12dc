/*
 * Obtains and caches SAML tokens per relying party and uses them to call a search endpoint.
 * SearchAPIManager.GetResponse asks SecurityTokenManager for a token. SecurityTokenManager lets
 * one caller through at a time with a one-slot semaphore, checks connectivity, and reuses or
 * creates a SecurityToken entry in a static list. SecurityToken fetches the serialized token
 * through ConnectionClientManager inside Retry.Run, decodes it from Base64, reads its
 * NotBefore/NotOnOrAfter window, and refetches once that window has passed. Retry.HandleFailure
 * counts failures in a process-wide counter and sleeps longer after each one, and failures along
 * the path surface as an empty string rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Bentley.Collaboration.UI.Utilities
{
    /// <summary>
    /// This utility class is used to Retry.
    /// </summary>
    public static class Retry
    {
        /// <summary>
        /// Shared by every thread and never reset, so each pause after a failure is longer than the
        /// one before for the life of the process.
        /// </summary>
        private static int s_failureCount = 0;

        /// <summary>
        /// Run the action multiple times.
        /// </summary>
        /// <param name="action">The Action.</param>
        /// <param name="maxTries">The count of retry.</param>
        /// <param name="afterException">func call after getting the exception.</param>
        public static void Run(System.Action action, int maxTries, Action<Exception> afterException = null)
        {
            // Runs the action at most maxTries times and stops at the first success; with maxTries
            // of zero or less the action never runs.
            for (int i = 0; i < maxTries; i++)
            {
                try
                {
                    action.Invoke();
                }
                catch (Exception e)
                {
                    // The callback sees every failure, including the last, before the retry
                    // decision; with Retry.HandleFailure this is where the delay between attempts
                    // happens.
                    if (null != afterException)
                        afterException(e);
                    // After the final failed attempt the loop ends without rethrowing, so callers
                    // cannot tell from Run whether the action ever succeeded.
                    if (i == maxTries - 1)
                        break;
                    else
                        continue;
                }
                // Reached only when the action returned without throwing.
                break;
            }
        }

        /// <summary>
        /// Run the Func multiple times.
        /// </summary>
        /// <typeparam name="T">Generic type.</typeparam>
        /// <param name="func">The func.</param>
        /// <param name="maxTries">The count of retry.</param>
        /// <param name="afterException">func call after getting the exception.</param>
        /// <returns>Generic type.</returns>
        public static T Run<T>(System.Func<T> func, int maxTries, System.Action<Exception> afterException = null)
        {
            // Stays default(T) when every try throws, so a reference-type result is null after all
            // attempts fail.
            T result = default(T);
            Run(() => { result = func(); }, maxTries, afterException);
            return result;
        }

        /// <summary>
        /// This is used to handle exceptions.
        /// </summary>
        /// <param name="e">The exception.</param>
        public static void HandleFailure(Exception e)
        {
            // Interlocked keeps the count exact when several threads fail at once; the incremented
            // value is only used for the log message.
            var failureCount = System.Threading.Interlocked.Increment(ref s_failureCount);
            string message = $"{failureCount} failures in startup caching";
            Logging.Info(message);

            Pause();
        }

        private static void Pause()
        {
            if (s_failureCount == 0)
            {
                return;
            }
            // The delay grows linearly with the shared count, e.g. the third failure overall gives
            // 3 * 200 = 600 ms; the field is read directly, so failures on other threads lengthen
            // this pause too.
            var milliseconds = s_failureCount * 200;
            string message = $"Pausing startup caching (in this thread) {milliseconds} milliseconds due to failures.";
            Logging.Info(message);
            // Blocks the calling thread; when reached from GetTokenString this is the thread-pool
            // thread started by Task.Run.
            System.Threading.Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Max Retries.
        /// </summary>
        public static int MAX_RETRIES = 3;
    }

    /// <summary>
    /// This class is used to call the search api to get the optimized space name.
    /// </summary>
    internal sealed class SearchAPIManager
    {
        private static readonly object padlock = new object();
        private static SearchAPIManager instance = null;
        private string m_UserAgent = "Bentley-CONNECT-WinClient/9.99.99.99 (Windows NT 6.2; Win64)";

        private SearchAPIManager()
        {
        }

        /// <summary>
        /// Returns the unique search api manager instance.
        /// </summary>
        public static SearchAPIManager Instance
        {
            get
            {
                // Every read takes the lock, so only one instance is created even when the
                // property is first read from several threads at once.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new SearchAPIManager();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Gets the search response.
        /// </summary>
        /// <param name="url">Url of search api.</param>
        /// <param name="relyingParty">Relyingparty of url.</param>
        /// <returns>The Base 64 response string.</returns>
        public async Task<string> GetResponse(string url, string relyingParty)
        {
            try
            {
                // Empty when SecurityTokenManager found no network or failed; the request is still
                // sent, with a header holding only the scheme prefix.
                string securityToken = await SecurityTokenManager.GetSecurityToken(relyingParty).ConfigureAwait(false);
                string bearerToken = securityToken;
                HttpClient client = new HttpClient();
                // The token is sent under the SAML scheme, e.g. "SAML " followed by the serialized
                // token string.
                client.DefaultRequestHeaders.Add("Authorization", "SAML " + bearerToken);
                client.DefaultRequestHeaders.Add("User-Agent", this.m_UserAgent.ToString());
                client.DefaultRequestHeaders.Add("Accept-Language", "en");
                // The status code is not checked, so an error response body is returned the same
                // way as a successful one.
                HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false);
                string searchResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return searchResponse;
            }
            catch (Exception ex)
            {
                Logging.OperationError("excute GetResponse() of SearchAPIManager.", ex);
            }

            // Reached only after an exception; callers get an empty string instead of the error.
            return string.Empty;
        }
    }

    /// <summary>
    /// Keeps one SecurityToken per relying party for the life of the process; the semaphore lets
    /// only one caller at a time look up, create or refresh a token.
    /// </summary>
    class SecurityTokenManager
    {
        private static List<SecurityToken> m_securityTokens = new List<SecurityToken>();
        private static System.Threading.SemaphoreSlim s_securityTokenSemaphoreSlim = new System.Threading.SemaphoreSlim(1);

        public static async Task<string> GetSecurityToken(string relyingPartyURL)
        {
            try
            {
                Logging.Info("s_securityTokenSemaphoreSlim wait: GetSecurityToken ()");
                // The finally below releases the slot on every return path, including the early
                // empty returns.
                await s_securityTokenSemaphoreSlim.WaitAsync().ConfigureAwait(false);

                Logging.Info("s_securityTokenSemaphoreSlim start: GetSecurityToken ()");
                PerformanceLogger logger = new PerformanceLogger("Get Security Token : " + relyingPartyURL);

                // Without network the method returns empty before the cache lookup, so even a
                // still-valid cached token is not returned while offline.
                if (false == NetworkManager.IsConnectedToInternet(true))
                {
                    Logging.Error("Network is not available, unable to ping www.bentley.com");
                    return string.Empty;
                }

                // Relying-party URLs are compared case-insensitively, so URLs differing only in
                // letter case share one cache entry.
                SecurityToken securityToken = SecurityTokenManager.m_securityTokens.Find(tok => { if (tok.RelyingParty.ToLower() == relyingPartyURL.ToLower()) return true; return false; });
                // A cached entry holding a token string goes through GetTokenString, which
                // refetches only if the validity window has passed.
                if (null != securityToken && securityToken.HasSecurityToken)
                {
                    return await securityToken.GetTokenString().ConfigureAwait(false);
                }

                // Reached when no entry matches or the matched entry holds no token yet; the new
                // entry is added to the cache before its token is fetched.
                securityToken = new SecurityToken(relyingPartyURL);
                SecurityTokenManager.m_securityTokens.Add(securityToken);
                return await securityToken.GetTokenString().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logging.Error("Error occured during getting the security token for relying party : " + relyingPartyURL);
                Logging.OperationError("GetSecurityToken", e);
                // Anything thrown by the network check or the token fetch is reported to the
                // caller as an empty token.
                return string.Empty;
            }
            finally
            {
                s_securityTokenSemaphoreSlim.Release();
                Logging.Info("s_securityTokenSemaphoreSlim release: GetSecurityToken ()");
            }
        }
    }

    /// <summary>
    /// Holds one relying party's serialized token and the validity window read from it.
    /// </summary>
    class SecurityToken
    {
        string m_relyingParty;
        string m_securityToken;
        string m_activeSTSURL;

        /// <summary>
        /// MinValue for both bounds makes IsSecurityTokenValid false until a token's Conditions
        /// have been parsed, so the first GetTokenString always fetches.
        /// </summary>
        private DateTime m_notBefore = DateTime.MinValue;
        private DateTime m_notOnOrAfter = DateTime.MinValue;

        public string RelyingParty { get { return m_relyingParty; } }
        public bool HasSecurityToken { get { return (false == string.IsNullOrEmpty(m_securityToken)); } }

        public SecurityToken(string relyingPartyURL)
        {
            m_relyingParty = relyingPartyURL;
        }

        internal async Task<string> GetTokenString()
        {
            // A stored string is reused only while the current UTC time lies inside the parsed
            // window.
            if (false == string.IsNullOrEmpty(this.m_securityToken) && this.IsSecurityTokenValid())
            {
                return this.m_securityToken;
            }

            // Runs the fetch on a thread-pool thread and blocks on it inside Retry, so up to
            // MAX_RETRIES attempts run with HandleFailure's growing pause between them; Retry does
            // not rethrow, so after all attempts fail this returns whatever the last attempt left
            // in the field, possibly null.
            await Task.Run(() => Retry.Run(() => this.DeserializeSecurityTokenFromUrl(this.m_relyingParty).GetAwaiter().GetResult(), Retry.MAX_RETRIES, Retry.HandleFailure)).ConfigureAwait(false);
            return this.m_securityToken;
        }

        private async Task DeserializeSecurityTokenFromUrl(string relyingParty)
        {
            try
            {
                this.m_activeSTSURL = await Utility.GetActiveSTSCUrlByRegionCode(Globals.ExpertAdvisorInformation.Regioncode).ConfigureAwait(false);
                // The token is stored before it is decoded, so an invalid Base64 string stays in
                // the field even though this attempt throws and is retried.
                this.m_securityToken = ConnectionClientManager.Instance.GetSerializedDelegateSecurityToken(relyingParty);
                // The token is Base64-encoded UTF-8 XML; decoding errors reach the retry loop,
                // while XML errors are caught inside setValidityOfToken.
                this.setValidityOfToken(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(this.m_securityToken)));
                Logging.Info("m_activeSTSURL : " + m_activeSTSURL);
            }
            catch (Exception ex)
            {
                Logging.Error("Error in getting SecurityToken : " + relyingParty + " : " + ex);
                // Rethrows so Retry.Run counts the attempt as failed and tries again.
                throw;
            }
        }

        private bool IsSecurityTokenValid()
        {
            // Both bounds are stored in UTC, so the check is done in UTC, with NotOnOrAfter
            // treated as inclusive.
            DateTime utctime = DateTime.Now.ToUniversalTime();
            bool result = (utctime >= this.m_notBefore && utctime <= this.m_notOnOrAfter);
            return result;
        }

        private void setValidityOfToken(string xml)
        {
            try
            {
                var root = System.Xml.Linq.XDocument.Parse(xml);
                // Matches elements by local name, so Conditions elements are found whatever XML
                // namespace they use.
                System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<System.Xml.Linq.XAttribute>> conditionInformation
                    = root.Descendants().Where(e1 => e1.Name.LocalName.Equals("Conditions")).Select(e1 => e1.Attributes());

                if ((null != conditionInformation) && (conditionInformation.Count() > 0))
                {
                    foreach (var conditions in conditionInformation)
                    {
                        if (null != conditions)
                        {
                            foreach (var condition in conditions)
                            {
                                if (null != condition)
                                {
                                    // When several Conditions elements exist, later ones overwrite
                                    // earlier values; a missing attribute leaves that bound
                                    // unchanged.
                                    if (condition.Name.LocalName.Equals("NotBefore"))
                                    {
                                        m_notBefore = DateTime.Parse(condition.Value).ToUniversalTime();
                                    }
                                    else if (condition.Name.LocalName.Equals("NotOnOrAfter"))
                                    {
                                        m_notOnOrAfter = DateTime.Parse(condition.Value).ToUniversalTime();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Parse failures are only logged and leave the previous window; with the initial
                // MinValue bounds the token then counts as invalid and is refetched on every
                // request.
                Logging.Error("Error in setValidityofToken : " + e);
            }
        }
    }
}
