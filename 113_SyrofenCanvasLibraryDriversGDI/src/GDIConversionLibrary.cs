/*
 * Static helpers that turn the framework's points, rectangles, text format and colours into their
 * System.Drawing counterparts, narrowing doubles to float. GDIDrawDriver uses them before each
 * GDI+ call.
 */
using System;
using System.Drawing;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Drivers.GDI
{
    internal static class GDIConversionLibrary
    {
        public static PointF ConvertGeometryPointToPointF(GeometryPoint point)
        {
            return new PointF((float)point.X, (float)point.Y);
        }

        public static PointF[] ConvertGeometryPointsToPointFs(GeometryPoint[] points)
        {
            return ConvertGeometryPointsToPointFs(points, false);
        }

        /// <summary>
        /// A null input gives null, and an empty input gives an empty array even when looping is
        /// asked for. Otherwise looping adds a copy of the first point at the end, so A, B, C
        /// becomes A, B, C, A.
        /// </summary>
        public static PointF[] ConvertGeometryPointsToPointFs(GeometryPoint[] points, bool makeLoopedSequence)
        {
            if (points == null)
            {
                return null;
            }

            if (points.Length == 0)
            {
                return new PointF[0];
            }

            PointF[] result = new PointF[points.Length + (makeLoopedSequence ? 1 : 0)];
            for (int i = 0; i < points.Length; i++)
            {
                result[i].X = (float)points[i].X;
                result[i].Y = (float)points[i].Y;
            }

            if (makeLoopedSequence)
            {
                result[result.Length - 1] = result[0];
            }

            return result;
        }

        public static RectangleF ConvertGeometryRectangleToRectangleF(GeometryRectangle rectangle)
        {
            // Each axis is sorted so the RectangleF never has a negative size, however the bounds
            // are ordered; the smaller y becomes the top. Example: Left 2, Right 0, Bottom 5, Top
            // 1 gives left 0, top 1, right 2, bottom 5.
            float left = Math.Min((float)rectangle.Left, (float)rectangle.Right);
            float right = Math.Max((float)rectangle.Left, (float)rectangle.Right);
            float top = Math.Min((float)rectangle.Bottom, (float)rectangle.Top);
            float bottom = Math.Max((float)rectangle.Bottom, (float)rectangle.Top);
            return RectangleF.FromLTRB(left, top, right, bottom);
        }

        public static StringFormat ConvertTextFormatToStringFormat(TextFormat textFormat)
        {
            // A new StringFormat is returned on each call.
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = ConvertHorizontalJustificationToStringAlignment(textFormat.HorizontalJustification);
            stringFormat.LineAlignment = ConvertVerticalJustificationToStringAlignment(textFormat.VerticalJustification);
            return stringFormat;
        }

        public static Color ConvertDrawingColorToColor(DrawingColor drawingColor)
        {
            // Channels are passed to Color.FromArgb in alpha, red, green, blue order.
            return Color.FromArgb(drawingColor.Alpha, drawingColor.Red, drawingColor.Green, drawingColor.Blue);
        }

        private static StringAlignment ConvertHorizontalJustificationToStringAlignment(HorizontalJustification horizontalJustification)
        {
            switch (horizontalJustification)
            {
                case HorizontalJustification.Left:
                    return StringAlignment.Near;
                case HorizontalJustification.Center:
                    return StringAlignment.Center;
                case HorizontalJustification.Right:
                    return StringAlignment.Far;
                default:
                    // Any other horizontal value falls back to Near, the same as Left.
                    return StringAlignment.Near;
            }
        }

        private static StringAlignment ConvertVerticalJustificationToStringAlignment(VerticalJustification verticalJustification)
        {
            switch (verticalJustification)
            {
                case VerticalJustification.Bottom:
                    return StringAlignment.Far;
                case VerticalJustification.Middle:
                    return StringAlignment.Center;
                case VerticalJustification.Top:
                    return StringAlignment.Near;
                default:
                    // Any other vertical value falls back to Far, the same as Bottom.
                    return StringAlignment.Far;
            }
        }
    }
}
