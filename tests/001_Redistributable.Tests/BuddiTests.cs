/*
 * Tests Buddi's URL and region lookups with discovery unreachable, so each answer has to come from
 * the registry cache under HKEY_CURRENT_USER or from the installed map. The constructor and
 * Dispose both flush the cache, so every test starts and ends empty and no entry leaks between
 * tests. Entries are seeded straight into the registry: the URL goes under urls and the cache date
 * under cachedates, both under the same value name.
 */
using System;
using Bentley.Bedrock.Redistributable.BUDDI;
using Microsoft.Win32;
using Xunit;

namespace Bentley.Bedrock.Redistributable.Tests
{
    /// <summary>
    /// The discovery service is pointed at a port of this machine where nothing answers, as when
    /// the user is signed out or offline; the registry cache then decides the answer.
    /// </summary>
    public class BuddiTests : IDisposable
    {
        private const string OfflineDiscoveryUrl = "http://localhost:1/discovery.asmx";
        private const string CacheKey = @"Software\Bentley\BUDDI";

        private readonly Buddi m_buddi = new Buddi(OfflineDiscoveryUrl);

        public BuddiTests()
        {
            m_buddi.FlushCache();
        }

        public void Dispose()
        {
            m_buddi.FlushCache();
        }

        /// <summary>
        /// A value name such as "HandH_ServiceTicketLink|1" is the entry read by
        /// GetUrl("HandH_ServiceTicketLink", 1); the date is written in the sortable "s" form,
        /// yyyy-MM-ddTHH:mm:ss.
        /// </summary>
        private static void Cache(string key, string url, DateTime date)
        {
            using (RegistryKey urls = Registry.CurrentUser.CreateSubKey(CacheKey + @"\urls"))
                urls.SetValue(key, url);
            using (RegistryKey dates = Registry.CurrentUser.CreateSubKey(CacheKey + @"\cachedates"))
                dates.SetValue(key, date.ToString("s"));
        }

        [Fact]
        public void GetUrlAnswersNothingWhenSignedOutAndNothingIsCached()
        {
            // With no service and no cached entry, the answer is the empty string, not null.
            Assert.Equal(string.Empty, m_buddi.GetUrl("UserDataWebService", 1));
        }

        [Fact]
        public void GetUrlAnswersFromTheRegistryCache()
        {
            // Dated now, the entry is fresh, so the cache answers without the service.
            Cache("HandH_ServiceTicketLink|1", "http://help.local/fresh", DateTime.Now);
            Assert.Equal("http://help.local/fresh", m_buddi.GetUrl("HandH_ServiceTicketLink", 1));

            // An expired entry is still returned when the service cannot be reached.
            Cache("HandH_ServiceTicketLink|1", "http://help.local/stale", DateTime.Now.AddDays(-2));
            Assert.Equal("http://help.local/stale", m_buddi.GetUrl("HandH_ServiceTicketLink", 1));
        }

        [Fact]
        public void GetUrlAnswersFromTheRegistryCacheForANameTheInstalledMapLacks()
        {
            // The name is missing from the installed map, yet the cache still answers for it.
            Cache("BingMapsTermsOfUse|1", "http://terms.local/bing", DateTime.Now);
            Assert.Equal("http://terms.local/bing", m_buddi.GetUrl("BingMapsTermsOfUse", 1));
        }

        [Fact]
        public void GetRegionsFallsBackToTheInstalledMapAndCachesIt()
        {
            Buddi.Region[] regions = m_buddi.GetRegions();

            // The unreachable service and the installed map give no regions, but a "regions" date
            // is still written under cachedates, which shows the fallback answer was cached.
            Assert.Empty(regions);
            using (RegistryKey dates = Registry.CurrentUser.OpenSubKey(CacheKey + @"\cachedates"))
                Assert.NotNull(dates.GetValue("regions"));
        }
    }
}
