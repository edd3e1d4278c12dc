/*
 * Converts points between System.Drawing and GeometryPoint in both directions; a private
 * constructor keeps this purely static.
 */
using System.Drawing;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Library
{
    public sealed class PointLibrary
    {
        private PointLibrary()
        {
        }

        public static GeometryPoint ToGeometryPoint(Point point)
        {
            return new GeometryPoint(point.X, point.Y);
        }

        public static GeometryPoint ToGeometryPoint(PointF point)
        {
            return new GeometryPoint(point.X, point.Y);
        }

        public static Point ToPoint(GeometryPoint point)
        {
            // The int cast truncates toward zero instead of rounding, so (2.7, -2.7) becomes (2,
            // -2).
            return new Point((int)point.X, (int)point.Y);
        }

        public static PointF ToPointF(GeometryPoint point)
        {
            return new PointF((float)point.X, (float)point.Y);
        }
    }
}
