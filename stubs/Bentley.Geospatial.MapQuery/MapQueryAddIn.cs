// Stand-in for the CAD host's map query add-in (Bentley.Geospatial.MapQuery): browsing features
// needs the host's feature browser, which is not here; the request goes to the trace.
using System.Collections.Generic;
using System.Diagnostics;

namespace Bentley.Geospatial.MapQuery
{
    public sealed class MapQueryAddIn
    {
        public static readonly MapQueryAddIn Instance = new MapQueryAddIn();

        public void BrowseFeature(IEnumerable<string> featureNames)
        {
            Trace.WriteLine("Map query (no CAD host): features not browsed: " + string.Join(", ", featureNames));
        }
    }
}
