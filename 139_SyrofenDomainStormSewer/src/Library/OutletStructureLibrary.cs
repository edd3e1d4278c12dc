/*
 * Finds the lowest elevation among the outlet structures listed on one composite outlet structure
 * element. It reads the element's "OutletStructureList" collection field and walks its rows. A
 * culvert row contributes its lower invert, any other row its single elevation, and the smallest
 * value is kept.
 */
using System;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer.Library
{
	////\addtogroup Domain.StormSewer
    ////@{
    /// <summary>
    /// Represents a OutletStructureLibrary.
    /// </summary>
    public class OutletStructureLibrary
    {
        public static double GetControlStructureMinimumElevation(IDomainDataSet domainDataSet, int outletStructureId)
        {
            double minElev = 0;
            ISupportElementManager element = domainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);
            // An ID that the composite manager does not hold returns 0 rather than an error.
            if (!element.Exists(outletStructureId))
            {
                return minElev;
            }
            IField field = element.SupportElementField("OutletStructureList");
            ICollectionFieldListManager collection = (ICollectionFieldListManager) field.GetValue(outletStructureId);
            IField structureType = collection.Field("OutletStructureType");
            IField elev = collection.Field("OutletStructureList_Elevation");
            IField culvInvert = collection.Field("CulvertType_UpstreamInvert");
            IField downInvert = collection.Field("CulvertType_DownstreamInvert");

            // Starting from double.MaxValue lets the first row always replace it; with no rows at
            // all, double.MaxValue is returned.
            minElev = double.MaxValue;
            for (int i = default(int); i < collection.Count; i++)
            {
                OutletStructureType curStructType = (OutletStructureType)structureType.GetValue(i);
                double curComputedElev = default(double);
                // A structure type not listed below leaves curComputedElev at 0, and that 0 then
                // takes part in the minimum.
                switch (curStructType)
                {
                    // A culvert counts its lower invert: upstream 101.2 and downstream 100.5 give
                    // 100.5.
                    case OutletStructureType.Culvert:
                        curComputedElev = System.Math.Min((double)culvInvert.GetValue(i), (double)downInvert.GetValue(i));
                        break;
                    case OutletStructureType.Orifice:
                    case OutletStructureType.Riser:
                    case OutletStructureType.Weir:
                    case OutletStructureType.RatingTable:
                    case OutletStructureType.VortexValve:
                        curComputedElev = (double)elev.GetValue(i);
                        break;
                }
                if (curComputedElev < minElev)
                {
                    minElev = curComputedElev;
                }
            }
            return minElev;
        }
    }
    ////@}
}
