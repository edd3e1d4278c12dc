// Stand-in for DevExpress.Utils.RegionalSettings: tells whether the current region measures in
// metric units (read from the system's region information).
using System.Globalization;

namespace DevExpress.Utils
{
    public static class RegionalSettings
    {
        public static bool IsMetric
        {
            get { return RegionInfo.CurrentRegion.IsMetric; }
        }
    }
}
