/*
 * Converts rectangles between System.Drawing and GeometryRectangle, and tests overlap by
 * converting both sides to RectangleF first.
 */
using System.Drawing;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Library
{
    public sealed class RectangleLibrary
    {
        private RectangleLibrary()
        {
        }

        public static bool Intersects(GeometryRectangle rectangle1, GeometryRectangle rectangle2)
        {
            RectangleF geometryRect1 = ToRectangleF(rectangle1);
            RectangleF geometryRect2 = ToRectangleF(rectangle2);

            // Edges that only touch do not count, so (0,0,10,10) and (10,0,5,5) give false, since
            // 10 < 10 fails.
            return geometryRect1.IntersectsWith(geometryRect2);
        }

        public static GeometryRectangle ToGeometryRectangle(System.Drawing.RectangleF rectangle)
        {
            return new GeometryRectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public static GeometryRectangle ToGeometryRectangle(System.Drawing.Rectangle rectangle)
        {
            return new GeometryRectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public static RectangleF ToRectangleF(GeometryRectangle rectangle)
        {
            return new RectangleF((float)rectangle.X, (float)rectangle.Y, (float)rectangle.Width, (float)rectangle.Height);
        }

        public static Rectangle ToRectangle(GeometryRectangle rectangle)
        {
            // Each field is truncated separately, so X 1.6 with Width 1.6 (right edge 3.2) becomes
            // X 1, Width 1 (right edge 2).
            return new Rectangle((int)rectangle.X, (int)rectangle.Y, (int)rectangle.Width, (int)rectangle.Height);
        }
    }
}
