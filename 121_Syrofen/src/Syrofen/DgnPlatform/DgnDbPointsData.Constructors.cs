// The constructors of DgnDbPointsData, which its callers use. A part given by its two end points
// holds those two points; a native part copies its points.
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.DgnPlatform
{
    internal partial class DgnDbPointsData
    {
        /// <summary>
        /// The points keep the order given, while the extent is normalized. For example, start
        /// (5,1) and end (2,4) give FromLTRB(2,1,5,4).
        /// </summary>
        internal DgnDbPointsData(double startX, double startY, double endX, double endY)
        {
            m_points = new List<GeometryPoint>(2);
            m_points.Add(new GeometryPoint(startX, startY));
            m_points.Add(new GeometryPoint(endX, endY));
            m_extent = GeometryRectangle.FromLTRB(System.Math.Min(startX, endX), System.Math.Min(startY, endY),
                System.Math.Max(startX, endX), System.Math.Max(startY, endY));
        }

        internal unsafe DgnDbPointsData(PointsData* pointsData)
        {
            int count = Module1.getNumPoints(pointsData);
            m_points = new List<GeometryPoint>(count);
            // Starting min at MaxValue and max at MinValue, the most negative finite double, lets
            // the first point set all four bounds.
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            for (int i = 0; i < count; i++)
            {
                double x = Module1.getPointX(pointsData, i);
                double y = Module1.getPointY(pointsData, i);
                m_points.Add(new GeometryPoint(x, y));
                minX = System.Math.Min(minX, x); minY = System.Math.Min(minY, y);
                maxX = System.Math.Max(maxX, x); maxY = System.Math.Max(maxY, y);
            }
            // A native part with no points gets GeometryRectangle.Empty rather than the inverted
            // MaxValue/MinValue box the loop would leave.
            m_extent = count == 0 ? GeometryRectangle.Empty : GeometryRectangle.FromLTRB(minX, minY, maxX, maxY);
        }
    }
}
