// Stand-in for the maker's EC property pane (host UI, not rebuilt): with no pane to show them, the
// standard values offered for an integer property are not kept.
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.UI
{
    public static class ECPropertyPane
    {
        public static void SetStandardIntValues(IECProperty property, bool exclusive, string[] displayStrings, int[] values)
        {
        }
    }
}
