using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using Syrofen.LicensingFacade;

namespace Syrofen.RSS
{
    /// <summary>
    /// What the reader needs from its host: the licence (for the proxy), the settings folders
    /// that hold the subscribed feeds and the subscription used when none is saved.
    /// </summary>
    public static class Utilities
    {
        public const string SUBSCRIBED_FEEDS_FILE_NAME = "SubscribedRSSFeeds.xml";

        private static string s_localUserSettingsDirectory;
        private static string s_commonApplicationSettingsDirectory;

        /// <summary>
        /// The licence whose client tells the proxy to read the feeds through; none reads them
        /// directly.
        /// </summary>
        public static ILicense License { get; set; }

        /// <summary>
        /// The feeds read when no settings folder holds a subscription.
        /// </summary>
        public static Func<List<Outline>> DefaultSubscribedFeeds { get; set; }

        /// <summary>
        /// Both folders end with their separator. The user's subscription comes before the common
        /// one.
        /// </summary>
        public static void SetPaths(string localUserSettingsDirectory, string commonApplicationSettingsDirectory)
        {
            s_localUserSettingsDirectory = localUserSettingsDirectory;
            s_commonApplicationSettingsDirectory = commonApplicationSettingsDirectory;
        }

        /// <summary>
        /// The saved subscription, else the default one; null when neither is there or the file
        /// can't be read.
        /// </summary>
        public static SubscribedRSSFeeds DeserializeSubscribedFeeds()
        {
            foreach (string directory in new[] { s_localUserSettingsDirectory, s_commonApplicationSettingsDirectory })
            {
                string fileName = directory + SUBSCRIBED_FEEDS_FILE_NAME;
                if (!string.IsNullOrEmpty(directory) && File.Exists(fileName))
                {
                    try
                    {
                        using (FileStream stream = File.OpenRead(fileName))
                        {
                            return (SubscribedRSSFeeds)new XmlSerializer(typeof(SubscribedRSSFeeds)).Deserialize(stream);
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("Utilities.DeserializeSubscribedFeeds: " + fileName + ": " + e.Message);
                        return null;
                    }
                }
            }

            if (DefaultSubscribedFeeds != null)
            {
                SubscribedRSSFeeds feeds = new SubscribedRSSFeeds();
                feeds.Outlines = DefaultSubscribedFeeds();
                return feeds;
            }
            return null;
        }

        public static string GetOutlineUrl(Outline outline)
        {
            return outline.XmlUrl;
        }

        /// <summary>
        /// Reads the feed at the url, through the licence client's proxy when it names one; null
        /// when the feed can't be had or read.
        /// </summary>
        public static RSSXML DeserializeFromUrl(string url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                WebProxy proxy;
                if (License != null && BentleyLicensingHelper.ProxyCheckFromLicenseClient(License, out proxy))
                {
                    request.Proxy = proxy;
                }

                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    return (RSSXML)new XmlSerializer(typeof(RSSXML)).Deserialize(stream);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Utilities.DeserializeFromUrl: " + url + ": " + e.Message);
                return null;
            }
        }

        public static bool IsNetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// Opens the url in the browser program at browserPath.
        /// </summary>
        public static void StartUrl(string browserPath, string url)
        {
            Process.Start(browserPath, url);
        }
    }
}
