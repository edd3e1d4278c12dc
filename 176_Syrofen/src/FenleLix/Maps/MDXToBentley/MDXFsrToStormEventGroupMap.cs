/*
 * Maps MDX rainfall data onto a Bentley Rainfall named MDX-Imported-Rain. M5-60 and ratio R are
 * copied unchanged, the region text becomes a location index, and the return period sets the
 * active return event.
 */
using System;
using Syrofen.FenleLix.Domain.Bentley;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    public class MDXFsrToStormEventGroupMap : MDXToBentleyMapperBase
    {
        #region MDXToBentleyMapperBase Members

        protected override ISchemaElement GetNewTarget()
        {
            return new Rainfall("MDX-Imported-Rain");
        }

        protected override void InitializeFieldMaps()
        {
            AddFieldMap("M5-60", "UKStandardType_M560", null);
            AddFieldMap("RatioR", "UKStandardType_R", null);
            AddFieldMap("Region", "UKStandardLocation", RegionStringToBentleyRegion);
            AddFieldMap(MapActiveRainData);
        }

        /// <summary>
        /// England and Wales gives 0 and Scotland and Ireland gives 1; any other text also falls
        /// back to 0.
        /// </summary>
        private Object RegionStringToBentleyRegion(Object sourceString)
        {
            switch (sourceString.ToString())
            {
                case "England and Wales": return 0;
                case "Scotland and Ireland": return 1;
                default: return 0;
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds a fractional return period to the nearest even integer on a tie,
        /// e.g. 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        private void MapActiveRainData(ISchemaElement source, ISchemaElement target)
        {
            (target as Rainfall).ActiveReturnEvent = Convert.ToInt32(source["ReturnPeriod"]);
        }
        #endregion
    }
}
