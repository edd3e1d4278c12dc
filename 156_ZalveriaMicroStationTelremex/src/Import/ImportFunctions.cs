/*
 * Holds an import helper that resets the geometry, area and pipe-roughness coefficient fields of a
 * SizeData to zero.
 */
using System.Windows.Forms;
using Bentley.Geometry;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Zalveria.MicroStation.Telremex.Import
{
    internal static class ImportFunctions
    {
        /// <summary>
        /// Writes 0.0 into eleven fields in turn, so callers get a zeroed SizeData before filling
        /// in the values for one size.
        /// </summary>
        internal static void initializeSizeData(SizeData sizeData)
        {
            sizeData.rise = 0.0;
            sizeData.span = 0.0;
            sizeData.topRadius = 0.0;
            sizeData.bottomRadius = 0.0;
            sizeData.bottomDistance = 0.0;
            sizeData.cornerRadius = 0.0;
            sizeData.fullArea = 0.0;
            sizeData.mannings = 0.0;
            sizeData.kutters = 0.0;
            sizeData.darcy = 0.0;
            sizeData.hazen = 0.0;
        }
    }
}
