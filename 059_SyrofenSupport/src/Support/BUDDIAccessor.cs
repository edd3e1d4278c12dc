/*
 * Looks up a named service URL through a Buddi discovery client built on a fixed endpoint. The
 * one-argument overload passes region code 1 to the two-argument overload.
 */
using System.Linq;
using Bentley.Bedrock.Redistributable.BUDDI;
using Bentley.Bedrock.Redistributable;

namespace Syrofen.Support.Support
{
    public class BUDDIAccessor
    {
        private static readonly string BUDDI_URL = "http://discovery.example/discovery.asmx";

        public string GetURLFromBUDDI(string urlName)
        {
            //This is the 1 value of the global Region code from BUDDI
            return GetURLFromBUDDI(urlName, 1);
        }

        public string GetURLFromBUDDI(string urlName, int regionCode)
        {
            // A new client is built on every call, so nothing is cached between lookups.
            Buddi buddi = new Buddi(BUDDI_URL);

            // The lookup result is returned unchanged, with no check for null or empty.
            string documentationURI = buddi.GetUrl(urlName, regionCode);
            return documentationURI;
        }
    }
}
