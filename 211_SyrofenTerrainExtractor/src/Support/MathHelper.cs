using System;
using Bentley.Geometry;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.TerrainExtractor.Support
{
    /// <summary>
    /// Math helper function.
    /// </summary>
    public static class MathHelper
    {
        #region Geometry Methods

       /// <summary>
        /// Convert a GeometryPoint3D array to a Bentley Geometry DPoint3d array.
        /// </summary>
        /// <param name="points">The GeometryPoint3D array.</param>
        /// <param name="sourceUnit">Units of the points being passed.</param>
        /// <returns>The DPoint3d array.</returns>
        public static DPoint3d[] ConvertGeometryPoint3DArrayToDPoint3DArray(GeometryPoint3D[] points, Unit sourceUnit)
        {
            // A null input gives an empty array rather than null, so callers can loop without a
            // null check.
            if (points == null)
            {
                return new DPoint3d[0];
            }

            int count = points.Length;
            DPoint3d[] arr = new DPoint3d[count];
            for (int i = 0; i < count; i++)
            {
                // Each coordinate goes through ConvertFrom(value, Unit.Feet) on sourceUnit, the
                // same call TerrainModelUtility uses, so points from both match in units.
                arr[i] = new DPoint3d(sourceUnit.ConvertFrom(points[i].X, Unit.Feet), sourceUnit.ConvertFrom(points[i].Y, Unit.Feet),
                    sourceUnit.ConvertFrom(points[i].Z, Unit.Feet));

            }

            return arr;
        }
        #endregion
    }

}
