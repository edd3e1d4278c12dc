namespace Bentley.Bedrock.Redistributable.BUDDI
{
    using System;
    using System.Xml;
    using System.Collections;
    using System.Web;
    using System.Reflection;
    using System.Xml.XPath;
    using System.IO;
    using System.Diagnostics;
    using System.Net;

    /// <summary>
    /// Contains methods to allow a client application the ability to determine outside URLs using a variety of different conditions
    ///   and will use the Buddi web service to determine location
    /// </summary>
    public class Buddi
    {
       /// <summary>
       /// Severity picks which logger call Log makes; a value with no case in the switch is
       /// silently dropped.
       /// </summary>
       internal enum Severity
        {
            Trace,
            Debug,
            Error,
            Fatal
        }

        /// <summary>
        /// Structure which holds pertinent region data
        /// </summary>
        public struct Region
        {
            /// <summary>
            /// Display name of a region
            /// </summary>
            public String DisplayName;

            /// <summary>
            /// Region ID
            /// </summary>
            public int Id;
        }

        /// <summary>
        /// Proxy used for the web service requests, if set.
        /// </summary>
        public WebProxy webProxy;

        /// <summary>
        /// URL of the discovery web service.
        /// </summary>
        private string DISCOVERY_URL = "http://discovery.example/discovery.asmx";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Buddi()
        {
        }

        /// <summary>
        /// Constructor taking the URL of the discovery web service.
        /// </summary>
        /// <param name="BuddiWebServiceUrl"></param>
        public Buddi(string BuddiWebServiceUrl)
        {
            // Every request made by this instance goes to this URL, so the default address is used
            // only by the parameterless constructor.
            DISCOVERY_URL = BuddiWebServiceUrl;
        }

        /// <summary>
        /// Method: Calling this method removes all cached data from the local machine. On next GetUrl request fresh data will be
        /// retrieved from the web service.
        /// </summary>
        public void FlushCache()
        {
            // Remove all the cached data that we have.
            RegistryHelper.RemoveBranch(RegistryHelper.REG_URL);
            // Removing the cache dates branch is what forces a refresh, because cacheNeedsUpdating
            // treats a missing date as expired.
            RegistryHelper.RemoveBranch(RegistryHelper.REG_REGION);
            RegistryHelper.RemoveBranch(RegistryHelper.REG_CACHE_DATES);
        }

        /// <summary>
        /// Method: Returns a string containing the resource URL from the server
        /// </summary>
        /// <param name="UrlName">Name of URL</param>
        /// <returns></returns>
        public String GetUrl(String UrlName)
        {
            // Make sure we set the region id to the default (global) value (0)
            return GetUrl(UrlName, 0);
        }

        /// <summary>
        /// Method: Returns a string containing the resource URL from the server
        /// </summary>
        /// <param name="UrlName">Name of URL</param>
        /// <param name="RegionId">Region ID</param>
        /// <returns></returns>
        public String GetUrl(String UrlName, int RegionId)
        {
            // Logging never throws, because Log swallows logger failures.
            Log(String.Format("Entered GetUrl function with parameters UrlName = {0}, RegionId = {1}", UrlName, RegionId.ToString()));

            string url = null;

            // URL is indexed within the cache by UrlName and RegionId
            String key = UrlName + "|" + RegionId;

            // Check to make sure the cached data is not older than one day
            // Also check that cached data truly exists for key

            // Before overwriting internal cache, load from disk
            url = LoadUrlFromCache(UrlName, RegionId, key, true);

            // The cached value is replaced when its date is more than a day old, when no date
            // exists, or when the URL is null or blank. If the web service then fails,
            // LoadUrlFromWebService falls back to the cache again, so a stale value can still be
            // returned.
            if (cacheNeedsUpdating(key) || url == null || url.Trim().Length == 0)
            {
                // Retrieve fresh URL data from the web service
                url = LoadUrlFromWebService(UrlName, RegionId, key, true);
                // This message is logged even when the web service call failed and the URL came
                // from the cache fallback.
                Log("Retrieved URL from web service " + DISCOVERY_URL);
            }
            else
            {
                Log("Retrieved URL from registry cache");
            }

            Log(String.Format("Returning URL '{0}'", url));

            return url;
        }

        /// <summary>
        /// Method: Returns a string array of all known regions
        /// </summary>
        /// <returns></returns>
        public Region[] GetRegions()
        {
            Log("Entered GetRegions function");

            bool bFreshData = false;
            // bFreshData is also true when the request failed and the embedded map was used, so
            // that data is written back to the registry with a new date.
            XmlNode region = GetRegionData(out bFreshData);
            if (bFreshData)
            {
                Log("Caching region listing in registry");
                // Clear any old region data and cache the new region data
                RegistryHelper.RemoveBranch(RegistryHelper.REG_REGION);
                // The date is written under the name of the regions branch, the same key
                // cacheNeedsUpdating checks for the region listing.
                RegistryHelper.SetValue(RegistryHelper.REG_CACHE_DATES, RegistryHelper.REG_REGION, System.DateTime.Now.ToString("s"));
            }

            int i = 0;
            // An empty list gives a zero-length array. Every region node must carry name and id
            // attributes, and id must be an integer, or this loop throws.
            XmlNodeList regionNodes = region.SelectNodes("*[local-name()='region']");
            Region[] names = new Region[regionNodes.Count];

            foreach (XmlNode node in regionNodes)
            {
                names[i] = new Region();
                names[i].DisplayName = node.Attributes["name"].Value;
                names[i].Id = Int32.Parse(node.Attributes["id"].Value);

                if (bFreshData)
                {
                    // Each region is stored as id to display name, which LoadUpdatesFromRegistry
                    // merges into the embedded map on later loads.
                    RegistryHelper.SetValue(RegistryHelper.REG_REGION, names[i].Id.ToString(), names[i].DisplayName);
                }

                i++;
            }

            return names;
        }

        /// <summary>
        /// Method: Attempts to return the region data listing from the web service.  If unable to connect to the web service, the
        /// local machine registry will be queried. If any data exists, this will be returned and can be used to populate a region
        /// selection list within a client application.
        /// </summary>
        /// <param name="bFreshData">boolean value indicating whether or not the data returned was retrieved from the web service</param>
        /// <returns>XmlNode</returns>
        private XmlNode GetRegionData(out bool bFreshData)
        {
            XmlNode region;

            try
            {
                // Check to make sure the cached data is not older than one day
                // Also check that cached data truly exists.
                if (cacheNeedsUpdating(RegistryHelper.REG_REGION))
                {
                    Log("Retrieving list of " + RegistryHelper.REG_REGION + " from " + DISCOVERY_URL);

                    bFreshData = true;
                    discovery srv = new discovery(DISCOVERY_URL);
                    if (webProxy != null)
                        srv.Proxy = webProxy;

                    region = srv.GetRegions();
                    // The namespace declaration is stripped; GetRegions matches the child nodes
                    // by local name, so their namespace does not matter.
                    region.Attributes.RemoveNamedItem("xmlns");
                }
                else
                {
                    Log("Retrieving list of languages from registry cache");
                    bFreshData = false;
                    // The embedded map already has registry region entries merged in, so this
                    // returns the cached listing.
                    region = LoadInternalXml().SelectSingleNode("/discovery/" + RegistryHelper.REG_REGION);
                }
            }
            catch (System.Exception)
            {
                Log("Request to " + DISCOVERY_URL + " for " + RegistryHelper.REG_REGION + " failed.", Severity.Error);
                Log("Retrieving list of regions from registry cache");

                // This is set to true so the fallback listing gets cached and dated, which stops a
                // retry of the web service for a day.
                bFreshData = true;
                region = LoadInternalXml().SelectSingleNode("/discovery/" + RegistryHelper.REG_REGION);
            }

            return region;
        }

        /// <summary>
        /// Method: Determines if the child data for a given key within the registry has expired (one day). Returns true if cached
        /// data needs to be updated. Also returns true if cached data does not exist.
        /// </summary>
        /// <param name="keyName">Name of the key within the registry</param>
        /// <returns></returns>
        private static bool cacheNeedsUpdating(string keyName)
        {
            Log("Checking registry cache date for key " + keyName);

            DateTime dtNow = DateTime.Now;

            // Check to make sure the cached data is not older than one day
            // Also check that cached data truly exists for key.
            Hashtable cacheDates = RegistryHelper.ReadKeys(RegistryHelper.REG_CACHE_DATES);
            if (cacheDates != null)
            {
                try
                {
                    // A missing key makes ToString throw on null, and that lands in the catch
                    // below, where it is treated as "needs updating".
                    dtNow = DateTime.Parse(cacheDates[keyName].ToString());
                    Log("Found cache date: " + cacheDates[keyName].ToString());

                    // The entry expires exactly one day after it was written. For example, a value
                    // written at 10:00 is refreshed from 10:00 the next day.
                    if (dtNow.AddDays(1.0).CompareTo(DateTime.Now) <= 0)
                    {
                        Log(" [Cache needs updating]");
                        return true;
                    }
                    else
                    {
                        Log(" [Cache does not need updating]");
                        return false;
                    }
                }
                catch (Exception)
                {
                    // Something wrong with cache date formatting, recache
                }
            }

            Log("Unable to find cached data timestamp. [Cache needs updating]");

            return true;
        }

        /// <summary>
        /// Method: Attempts to load URL from web service, if unable to load and tryAlternate is true, will look in registry cache or
        ///  from the internal file on disk
        /// </summary>
        /// <param name="UrlName"></param>
        /// <param name="RegionId"></param>
        /// <param name="key"></param>
        /// <param name="tryAlternate"></param>
        /// <returns></returns>
        private String LoadUrlFromWebService(String UrlName, int RegionId, String key, bool tryAlternate)
        {
            String url = null;

            try
            {
                // Only a non-blank reply updates the registry. A blank reply is returned as it is
                // and leaves the old cache and date in place.
                Log(String.Format("Quering Web Service [{0}] for URL: {1} ", DISCOVERY_URL, UrlName), Severity.Debug );

                discovery srv = new discovery(DISCOVERY_URL);
                if (webProxy != null)
                    srv.Proxy = webProxy;

                url = srv.GetUrl(UrlName, RegionId);

                if (url != null && url.Trim().Length > 0)
                {
                    // Update the cache if we can get a a return value from the web service
                    RegistryHelper.SetValue(RegistryHelper.REG_URL, key, url);
                    // The "s" sortable format is written so DateTime.Parse in cacheNeedsUpdating
                    // reads it back without depending on culture.
                    RegistryHelper.SetValue(RegistryHelper.REG_CACHE_DATES, key, DateTime.Now.ToString("s"));
                }
            }
            catch (System.Exception)
            {
                Log("Request to Web Service [" + DISCOVERY_URL + "] for regions failed.", Severity.Error);

                if (tryAlternate)
                {
                    Log("Retrieving URL from registry cache instead.");
                    // tryAlternate is false here, so the two loaders can call each other at most
                    // once and cannot recurse.
                    url = LoadUrlFromCache(UrlName, RegionId, key, false);
                }
                else
                {
                    Log("Unable to retrieve URL, giving up", Severity.Fatal);
                    url = null;
                }
            }

            return url;
        }

        /// <summary>
        /// Method: Attempts to load URL from cache, if unable to load and tryAlternate is true, will look in registry cache or from the internal file on disk
        /// </summary>
        /// <param name="UrlName"></param>
        /// <param name="RegionId"></param>
        /// <param name="key"></param>
        /// <param name="tryAlternate"></param>
        /// <returns></returns>
        private String LoadUrlFromCache(String UrlName, int RegionId, String key, bool tryAlternate)
        {
            String url = null;

            try
            {
                // First look in the internal cache, the one installed with the program
                try
                {
                    url = chooseUrl(LoadInternalXml(), UrlName, RegionId);
                }
                catch (System.Exception)
                {
                    Log("URL not found in the internal cache.");
                }

                // Then override with any entries in the registry, the more recent values could be here
                if (RegistryHelper.ReadKeys(RegistryHelper.REG_URL) != null && RegistryHelper.ReadKeys(RegistryHelper.REG_URL)[key] != null)
                {
                    // A registry entry overrides the embedded map. The cache-date lookup on the
                    // next line throws if a URL exists without a date, and that is handled like
                    // any other cache failure.
                    url = RegistryHelper.ReadKeys(RegistryHelper.REG_URL)[key].ToString();
                    Log("Found updated URL cache entry in registry, cache date: " + RegistryHelper.ReadKeys(RegistryHelper.REG_CACHE_DATES)[key].ToString());
                }
            }
            catch (System.Exception)
            {
                Log("Unable to load URL from cache.");

                // The web service is tried only when nothing was found. A URL already taken from
                // the embedded map is kept even if the registry read failed.
                if (url == null && tryAlternate != false)
                {
                    Log("Retrieving URL from Web Service instead.");
                    url = LoadUrlFromWebService(UrlName, RegionId, key, false);
                }
                else if (url == null)
                {
                    Log("Unable to retrieve URL, giving up", Severity.Fatal);
                }
            }

            return url;
        }

        /// <summary>
        /// Method: Picks the URL for the given name and region from the discovery document, using the url's default when no
        /// redirect exists for the region.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="urlName"></param>
        /// <param name="region"></param>
        /// <returns></returns>
        protected String chooseUrl(XmlDocument doc, String urlName, int region)
        {
            XmlAttribute value = null;
            // The name is placed inside single quotes in the XPath, so a name containing a quote
            // makes the expression invalid and throws.
            XmlNode redirect = doc.SelectSingleNode("/discovery/map/url[@name='" + urlName + "']/redirect[@region='" + region.ToString() + "']");

            if (redirect != null)
            {
                value = redirect.Attributes["value"];
            }
            else
            {
                XmlNode urlNode = doc.SelectSingleNode("/discovery/map/url[@name='" + urlName + "']");
                // If no url entry with this name exists, urlNode is null and this throws. Callers
                // handle that through their catch blocks.
                value = urlNode.Attributes["default"];
            }

            return value.Value;
        }

        /// <summary>
        /// Method: Retrieves resource that specifies region and URL look up information from disk. The file is located at "DiscoveryMap.xml"
        /// </summary>
        /// <returns></returns>
        private static XmlDocument LoadInternalXml()
        {
            XmlDocument discovery = new XmlDocument();

            Stream resource = null;
            string resourceFile = "Bentley.Bedrock.Redistributable.BUDDI.DiscoveryMap.xml";

            Log("Retrieving internally cached copy of URLs from " + resourceFile);

            try
            {
                // The resource name is the default namespace plus the file name, so renaming
                // either breaks the lookup.
                resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceFile);
                if (resource == null)
                {
                    Log("Unable to access the internal cache file " + resourceFile);

                    // Since the embedded resource didn't return anything ...
                    // REMEMBER, we need to set the Build Action of the resource to Embedded Resource ...
                    throw new Exception("REMEMBER, we need to set the Build Action of the resource to Embedded Resource");
                }

                discovery.Load(resource);

                // Registry regions are merged only after a successful load. On failure an empty
                // document is returned, and any later SelectSingleNode on it yields null.
                LoadUpdatesFromRegistry(discovery);
            }
            catch (System.Exception e)
            {
                string msg = string.Format("Exception loading the resource:\n\n'{0}'", e.Message);
            }
            finally
            {
                try
                {
                    if (resource != null)
                        resource.Close();
                }
                catch (System.Exception) { }
            }

            return discovery;
        }

        /// <summary>
        /// Method: Loads any updates (regions) from the registry.
        /// </summary>
        /// <param name="discovery"></param>
        private static void LoadUpdatesFromRegistry(XmlDocument discovery)
        {
            Hashtable regionUpdates = RegistryHelper.ReadKeys(RegistryHelper.REG_REGION);
            AddToDocument(discovery.SelectSingleNode("/discovery/regions"), "region", regionUpdates);
        }

        /// <summary>
        /// Method: Adds to document.
        /// </summary>
        /// <param name="discovery"></param>
        /// <param name="nodename"></param>
        /// <param name="values"></param>
        private static void AddToDocument(XmlNode discovery, String nodename, Hashtable values)
        {
            XmlNode current;
            XmlNode node;
            XmlAttribute id;
            XmlAttribute name; 

            foreach (String s in values.Keys)
            {
                // An existing region with the same id gets its name overwritten instead of a
                // duplicate node being added.
                current = discovery.SelectSingleNode("" + nodename + "[@id='" + s + "']");
                if (current != null)
                {
                    current.Attributes["name"].Value = values[s].ToString();
                    continue;
                }

                node = discovery.OwnerDocument.CreateElement(nodename);
                id = discovery.OwnerDocument.CreateAttribute("id");
                name = discovery.OwnerDocument.CreateAttribute("name");

                id.Value = s;
                name.Value = values[s].ToString();

                node.Attributes.Append(id);
                node.Attributes.Append(name);
                discovery.AppendChild(node);
            }
        }

        /// <summary>
        /// Log message with severity of (default) trace
        /// </summary>
        /// <param name="message">Message</param>
        internal static void Log(String message)
        {
            Log(message, Buddi.Severity.Trace);
        }

        /// <summary>
        /// Log message with specifed severity.
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="severity">Severity (trace, debug, error, fatal)</param>
        internal static void Log(String message, Severity severity)
        {
            try
            {
                switch (severity)
                {
                    case Buddi.Severity.Debug:
                        Logger.Log.debug(message);
                        break;

                    case Buddi.Severity.Error:
                        Logger.Log.error(message);
                        break;

                    case Buddi.Severity.Trace:
                        Logger.Log.trace(message);
                        break;

                    case Buddi.Severity.Fatal:
                        Logger.Log.fatal(message);
                        break;
                }
            }
            catch (Exception) { }
        }
    }
}
