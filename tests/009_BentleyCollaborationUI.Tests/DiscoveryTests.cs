using System.Threading.Tasks;
using Bentley.Collaboration.UI.Utilities;
using Xunit;

namespace Bentley.Collaboration.UI.Tests
{
    // The panel finds its service URLs in the discovery (BUDDI) service of its region, through the
    // licence client's proxy. No discovery service is set up on this machine (the setting
    // "Bentley.Discovery.Url" is absent), so the lookup answers nothing and the caller's default
    // URL is used.
    public class DiscoveryTests
    {
        [Fact]
        public async Task AnUnansweredLookupFallsBackToTheDefaultUrl()
        {
            string url = await Utility.GetUrlFromBUDDI("CollaborationServiceUrl", 102, "https://collaboration.example/");

            Assert.Equal("https://collaboration.example/", url);
        }
    }
}
