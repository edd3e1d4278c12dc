/*
 * A dimension decoration made of text in a font, two end points, end caps, a color, a line width,
 * a text location and a text scale factor. Every property is read-only and has its own Update
 * method.
 */
using Syrofen.Support.Support;
using System.Drawing;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface IDimensionDecorationObject : IDecorationObject
    {
        string Text { get; }
        Font Font { get; }
        DimensionOrientation DimensionOrientation { get; }
        GeometryPoint EndPoint1 { get; }
        GeometryPoint EndPoint2 { get; }
        double EndCapLength { get; }
        DrawingColor Color { get; }
        double LineWidth { get; }
        double TextScaleFactor { get; }
        DimensionTextLocation DimensionTextLocation { get; }

        /// <summary>
        /// Returns a double, the same type UpdateTextScaleFactor takes. The maximum width and
        /// height are nullable, so either limit may be left out.
        /// </summary>
        double CalculateTextScaleFactor(ICanvasDriver canvasDriver, double percentOfLength, double? textMaxWidth, double? textMaxHeight);
        void UpdateText(string text);
        void UpdateFont(Font font );
        void UpdateDimensionOrientation(DimensionOrientation dimensionOrientation);
        void UpdateEndPoints(GeometryPoint endPoint1, GeometryPoint endPoint2);
        void UpdateEndCapLength(double endCapLength);
        void UpdateColor(DrawingColor color);
        void UpdateLineWidth(double lineWidth);
        void UpdateTextScaleFactor(double textScaleFactor);
        void UpdateDimensionTextLocation(DimensionTextLocation dimensionTextLocation);
    }
}
