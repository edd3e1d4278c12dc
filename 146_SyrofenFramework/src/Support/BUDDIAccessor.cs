/*
 * Resolves a named service URL by querying a discovery web service at a fixed address; the
 * one-argument overload asks for region code 1.
 */
using System;
using Bentley.Bedrock.Redistributable.BUDDI;

namespace Syrofen.Framework.Support {
    public class BUDDIAccessor {
        private static readonly String BUDDI_URL = "http://discovery.example/discovery.asmx";

        public String GetURLFromBUDDI(String urlName) {
            return GetURLFromBUDDI(urlName, 1);
        }

        public String GetURLFromBUDDI(String urlName, Int32 regionCode) {
            // A new client is created on every call, so nothing is cached between lookups.
            Bentley.Bedrock.Redistributable.BUDDI.Buddi buddi = new Bentley.Bedrock.Redistributable.BUDDI.Buddi(BUDDI_URL);
            String url = buddi.GetUrl(urlName, regionCode);
            return url;
        }
    }
}
