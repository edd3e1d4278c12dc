using System;
using System.Configuration;
using System.Net;
using System.ServiceModel;

namespace Bentley.Discovery
{
    /// <summary>
    /// Looks up a named service URL of a region in the discovery (BUDDI) service through
    /// DiscoverySoapClient (Utility calls it).
    /// The service's address is the setting "Bentley.Discovery.Url"; without it no lookup is made
    /// and the caller's default URL is used.
    /// </summary>
    public class BUDDIClient
    {
        public IWebProxy Proxy { get; set; }

        public string GetUrl(string urlName, int region)
        {
            string address = ConfigurationManager.AppSettings["Bentley.Discovery.Url"];
            if (string.IsNullOrEmpty(address))
                return string.Empty;

            var binding = new BasicHttpBinding();
            if (address.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
            var webProxy = Proxy as WebProxy;
            if (webProxy != null && webProxy.Address != null)
            {
                binding.UseDefaultWebProxy = false;
                binding.ProxyAddress = webProxy.Address;
            }
            var client = new DiscoverySoapClient(binding, new EndpointAddress(address));
            try
            {
                return client.GetUrl(urlName, region);
            }
            finally
            {
                client.Abort();
            }
        }
    }
}
