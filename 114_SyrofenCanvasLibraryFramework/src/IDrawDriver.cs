/*
 * Declares the primitive drawing operations: clearing, lines, polylines, dashed lines, polygons,
 * text, rectangles and ellipses. Color keying is configured in two steps: SetColorKeyData sets the
 * key and value colors, and SetIsColorKeyingEnabled switches keying on or off. The getters read
 * those settings back.
 */
using System.Drawing;
using Syrofen.Support.Support;
using System.Drawing.Drawing2D;

namespace Syrofen.CanvasLibrary.Framework
{
    #region IDrawDriver
    public interface IDrawDriver
    {
        bool IsColorKeyingEnabled { get; }
        DrawingColor KeyColor { get; }
        DrawingColor ValueColor { get; }
        SmoothingMode SmoothingMode { get; }
        void Clear( DrawingColor color );
        void DrawLine( GeometryPoint point1, GeometryPoint point2, DrawingColor color, double width );
        void DrawPolyline( GeometryPoint[] points, DrawingColor color, double width, bool close );
        void DrawDashedLine( GeometryPoint[] points, DrawingColor color, double width, bool close, double[] dashStyle );
        /// <summary>
        /// Takes no width, unlike the line and outline calls.
        /// </summary>
        void DrawPolygon( GeometryPoint[] points, DrawingColor color );
        void DrawString( string text, Font font, GeometryPoint location, DrawingColor color, GeometryPoint scale, double rotation, TextFormat textFormat );
        /// <summary>
        /// Rectangles and ellipses each have a Draw form with a width and a Fill form without one.
        /// </summary>
        void DrawRectangle( GeometryRectangle rectangle, DrawingColor color, double width );
        void FillRectangle( GeometryRectangle rectangle, DrawingColor color );
        void DrawEllipse( GeometryRectangle rectangle, DrawingColor color, double width );
        void FillEllipse( GeometryRectangle rectangle, DrawingColor color );
        void SetColorKeyData( DrawingColor keyColor, DrawingColor valueColor );
        void SetIsColorKeyingEnabled( bool isColorKeyingEnabled );
        void SetSmoothingMode( SmoothingMode smoothingMode );
    }
    #endregion
}
