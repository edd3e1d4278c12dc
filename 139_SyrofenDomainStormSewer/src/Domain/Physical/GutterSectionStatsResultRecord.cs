/*
 * Holds summary results for a gutter section: flags for whether depth or spread was ever exceeded,
 * the time of maximum spread, and the maximum depth and spread.
 */
using System;

namespace Syrofen.Domain.StormSewer.Domain.Physical
{
    public class GutterSectionStatsResultRecord : IGutterSectionStatsResultRecord
    {
        public GutterSectionStatsResultRecord()
        {
            // Maxima start at negative infinity, so any value taken through a maximum replaces
            // them, and an untouched record keeps reading negative infinity.
            MaxDepth = Double.NegativeInfinity;
            MaxSpread = Double.NegativeInfinity;
        }

        #region IGutterSectionStatsResultRecord Members

        public bool IsDepthEverExceeded
        {
            get; set;
        }

        public bool IsSpreadEverExceeded
        {
            get; set;
        }

        public int TimeOfMaxSpread
        {
            get; set;
        }

        public double MaxDepth
        {
            get; set;
        }

        public double MaxSpread
        {
            get; set;
        }

        #endregion
    }
}
