/*
 * Turns canvas geometry into DXF export elements: two-vertex polylines and text labels. The public
 * creators take an ICanvasDriver and multiply each Y coordinate by HorizontalDrawingScale /
 * VerticalDrawingScale. They then pass the points to the private builders. Those builders set the
 * color from the shared ColorIndexLookupMapManager.Current map, the line weight or text scale, and
 * the numeric justification codes from the two public converters.
 */
using System;
using System.Drawing;

using Syrofen.Support.Support;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
using Syrofen.Framework.Support.Export.DXFWriter;

namespace Syrofen.CanvasLibrary.Framework
{
   public static class CanvasDXFElementHelperLibrary
   {
      /// <summary>
      /// Only Y is rescaled and X is kept. With HorizontalDrawingScale 2 and VerticalDrawingScale 1
      /// the ratio is 2, so the point (3, 4) becomes (3, 8).
      /// </summary>
      public static IDXFElement CreateDXFPolyLine(ICanvasDriver canvasDriver, GeometryPoint point1, GeometryPoint point2, DrawingColor color, double lineWidth, bool closed)
      {
         double yRatio = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;

         GeometryPoint scaledPoint1 = new GeometryPoint(point1.X, point1.Y * yRatio);
         GeometryPoint scaledPoint2 = new GeometryPoint(point2.X, point2.Y * yRatio);

         IDXFElement dxfElement = CreateDXFPolyLine(scaledPoint1, scaledPoint2, color, lineWidth, closed);
         return dxfElement;
      }

      public static IDXFElement CreateDXFText(ICanvasDriver canvasDriver, string text, GeometryPoint point, double rotation, DrawingColor color,
                                              HorizontalJustification horizontalJustification, VerticalJustification verticalJustification, GeometryPoint scale)
      {
         double yRatio = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;

         // The text scale is the larger of the two scale components times the same ratio, so scale
         // (1.5, 1) with ratio 2 gives 3. Rotation is passed through unchanged.
         double scaleFactor = Math.Max(scale.X, scale.Y) * canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;

         double rotationTemp = rotation;

         GeometryPoint scaledPoint1 = new GeometryPoint(point.x, point.y * yRatio);

         IDXFElement dxfElement = CreateDXFText(text, scaledPoint1, rotationTemp, color, horizontalJustification, verticalJustification, scaleFactor);

         return dxfElement;
      }

      /// <summary>
      /// Maps Left, Center and Right to 0, 1 and 2. Any other value falls back to 0, the same code
      /// as Left.
      /// </summary>
      public static int ConvertHorizontalJustificationToDXFJustification(HorizontalJustification horizontalJustification)
      {
         switch (horizontalJustification)
         {
            case HorizontalJustification.Left:
               return 0;
            case HorizontalJustification.Center:
               return 1;
            case HorizontalJustification.Right:
               return 2;
            default:
               return 0;
         }
      }

      /// <summary>
      /// Maps Bottom, Middle and Top to 1, 2 and 3. Any other value falls back to 1, the same code
      /// as Bottom, so 0 is never returned.
      /// </summary>
      public static int ConvertVerticalJustificationToDXFVerticalJustification(VerticalJustification verticalJustification)
      {
         switch (verticalJustification)
         {
            case VerticalJustification.Bottom:
               return 1;
            case VerticalJustification.Middle:
               return 2;
            case VerticalJustification.Top:
               return 3;
            default:
               return 1;
         }
      }

      /// <summary>
      /// Every element in this class gets its color index from the one shared lookup map behind
      /// ColorIndexLookupMapManager.Current.
      /// </summary>
      private static int ConvertDrawingColorToDXFColor(DrawingColor drawingColor)
      {
         return ColorIndexLookupMapManager.Current.ConvertDrawingColorToDXFColor(drawingColor);
      }

      private static IDXFElement CreateDXFPolyLine(GeometryPoint point1, GeometryPoint point2, DrawingColor color, double lineWidth, bool closed)
      {
         // The polyline is created at point1 and then receives both points as vertices in order,
         // so the segment runs from point1 to point2.
         DXFPolyLine polyLine = new DXFPolyLine(point1.X, point1.Y);
         polyLine.AddVertex(point1.X, point1.Y);
         polyLine.AddVertex(point2.X, point2.Y);
         polyLine.Closed = closed;
         polyLine.Color = ConvertDrawingColorToDXFColor(color);
         polyLine.LineWeight = lineWidth;
         return polyLine;
      }

      private static IDXFElement CreateDXFText(string text, GeometryPoint point, double rotation, DrawingColor color,
                                               HorizontalJustification horizontalJustification, VerticalJustification verticalJustification, double scale)
      {
         // The point is used as given, because the calling public overload has already applied the
         // Y ratio.
         DXFText dxfText = new DXFText(text, point.x, point.y, rotation);
         dxfText.Color = ConvertDrawingColorToDXFColor(color);
         dxfText.Justification = ConvertHorizontalJustificationToDXFJustification(horizontalJustification);
         dxfText.VerticalJustification = ConvertVerticalJustificationToDXFVerticalJustification(verticalJustification);
         dxfText.Scale = scale;
         return dxfText;
      }
   }
}
