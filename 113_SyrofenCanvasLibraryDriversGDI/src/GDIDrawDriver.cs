/*
 * Draws lines, polylines, dashed lines, polygons, rectangles, ellipses and strings on the shared
 * GraphicsWrapper. Each primitive first swaps the key colour for the value colour when keying is
 * on and turns the requested width into a pen width. It then takes a pen or brush from the
 * resource manager and gives it back in finally. Points and rectangles are converted through
 * GDIConversionLibrary, and inputs with too few points or empty rectangles draw nothing.
 * DrawString builds a local transform on a pushed matrix and pops it afterwards. Dispose only
 * drops references to collaborators the canvas driver supplied.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using static Syrofen.Support.Win32Api.Gdi32Dll;

namespace Syrofen.CanvasLibrary.Drivers.GDI
{
    internal sealed class GDIDrawDriver : IDrawDriver
    {
        #region Class Data

        private GraphicsWrapper m_graphicsWrapper;
        private GDIDrawingResourceManager m_drawingResourceManager;
        private IStringDriver m_stringDriver;
        private ITransformDriver m_transformDriver;
        private IScaleInfo m_scaleInfo;
        private bool m_isColorKeyingEnabled;
        /// <summary>
        /// Key and value colours have an effect only once SetIsColorKeyingEnabled(true) has been
        /// called.
        /// </summary>
        private DrawingColor m_keyColor = new DrawingColor(0, 0, 0, 255);
        private DrawingColor m_valueColor = new DrawingColor(255, 255, 255, 255);

        #endregion


        #region Properties

        private GraphicsWrapper GraphicsWrapper
        {
            get { return m_graphicsWrapper; }
        }

        private GDIDrawingResourceManager DrawingResourceManager
        {
            get { return m_drawingResourceManager; }
        }

        private IStringDriver StringDriver
        {
            get { return m_stringDriver; }
        }

        private ITransformDriver TransformDriver
        {
            get { return m_transformDriver; }
        }

        private IScaleInfo ScaleInfo
        {
            get { return m_scaleInfo; }
        }

        private float CalculateAdjustedPenWidth(double width)
        {
            // Divides the width by the vertical drawing scale times the feet-to-inches conversion
            // factor. Example: if that factor is 12 and the vertical scale is 0.25, a width of 6
            // becomes 6 / 3 = 2. The horizontal scale is not used.
            return (float)width / (this.GraphicsWrapper.VerticalDrawingScale * (float)Unit.Feet.ConversionFactor(Unit.Inches));
        }

        #region IDrawDriver Implementation

        public bool IsColorKeyingEnabled
        {
            get { return m_isColorKeyingEnabled; }
        }

        public DrawingColor KeyColor
        {
            get { return m_keyColor; }
        }

        public DrawingColor ValueColor
        {
            get { return m_valueColor; }
        }

        public SmoothingMode SmoothingMode
        {
            get { return this.GraphicsWrapper.SmoothingMode; }
        }

        #endregion

        #endregion


        #region Construction

        public GDIDrawDriver(GraphicsWrapper graphicsWrapper, GDIDrawingResourceManager drawingResourceManager,
            IStringDriver stringDriver, ITransformDriver transformDriver, IScaleInfo scaleInfo)
        {
            m_graphicsWrapper = graphicsWrapper;
            m_drawingResourceManager = drawingResourceManager;
            m_stringDriver = stringDriver;
            m_transformDriver = transformDriver;
            m_scaleInfo = scaleInfo;
        }

        #endregion


        #region Deterministic Finalization

        #region IDrawDriver Implementation

        public void Dispose()
        {
            m_graphicsWrapper = null;
            m_drawingResourceManager = null;
            m_stringDriver = null;
            m_transformDriver = null;
            m_scaleInfo = null;
        }

        #endregion

        #endregion


        #region Driver Methods

        #region IDrawDriver Implementation

        public void SetColorKeyData(DrawingColor keyColor, DrawingColor valueColor)
        {
            // These are only stored; GetKeyedColorIfApplicable applies them.
            m_keyColor = keyColor;
            m_valueColor = valueColor;
        }

        public void SetIsColorKeyingEnabled(bool isColorKeyingEnabled)
        {
            m_isColorKeyingEnabled = isColorKeyingEnabled;
        }

        public void SetSmoothingMode(SmoothingMode smoothingMode)
        {
            this.GraphicsWrapper.SmoothingMode = smoothingMode;
        }

        public void Clear(DrawingColor color)
        {
            // Clear does not go through keying, so the clear colour is never swapped.
            this.GraphicsWrapper.Clear(GDIConversionLibrary.ConvertDrawingColorToColor(color));
        }

        public void DrawLine(GeometryPoint point1, GeometryPoint point2, DrawingColor color, double width)
        {
            DrawingColor keyedColor = GetKeyedColorIfApplicable(color);
            float adjustedWidth = CalculateAdjustedPenWidth(width);

            Pen pen = this.DrawingResourceManager.CreatePen(this.GraphicsWrapper, keyedColor, adjustedWidth);
            try
            {
                this.GraphicsWrapper.DrawLine(pen, (float)point1.X, (float)point1.Y, (float)point2.X, (float)point2.Y);
            }
            finally
            {
                this.DrawingResourceManager.ReleasePen(pen);
            }
        }

        public void DrawPolyline(GeometryPoint[] points, DrawingColor color, double width, bool close)
        {
            // With close set, the first point is repeated at the end. Fewer than two resulting
            // points draws nothing, but a single point with close becomes two points and is drawn.
            PointF[] pointsF = GDIConversionLibrary.ConvertGeometryPointsToPointFs(points, close);
            if (pointsF != null && pointsF.Length >= 2)
            {
                DrawingColor keyedColor = GetKeyedColorIfApplicable(color);
                float adjustedWidth = CalculateAdjustedPenWidth(width);

                Pen pen = this.DrawingResourceManager.CreatePen(this.GraphicsWrapper, keyedColor, adjustedWidth);
                try
                {
                    this.GraphicsWrapper.DrawLines(pen, pointsF);
                }
                finally
                {
                    this.DrawingResourceManager.ReleasePen(pen);
                }
            }
        }

        public void DrawDashedLine(GeometryPoint[] points, DrawingColor color, double width, bool close, double[] dashStyle)
        {
            PointF[] pointsF = GDIConversionLibrary.ConvertGeometryPointsToPointFs(points, close);
            if (pointsF != null && pointsF.Length >= 2)
            {
                DrawingColor keyedColor = GetKeyedColorIfApplicable(color);
                float adjustedWidth = CalculateAdjustedPenWidth(width);
                float[] dashStyleConverted = new float[dashStyle.Length];
                for (int i = 0; i < dashStyle.Length; i++)
                {
                    // GDI+ measures dash pattern entries in multiples of the pen width, so each
                    // dash is converted like a width and then divided by the pen width. Example: a
                    // pen width of 2 and a converted dash of 6 give 3. A zero-width pen takes the
                    // converted length as it is.
                    dashStyleConverted[i] = adjustedWidth > 0 ? CalculateAdjustedPenWidth(dashStyle[i]) / adjustedWidth : CalculateAdjustedPenWidth(dashStyle[i]);
                }

                Pen pen = this.DrawingResourceManager.CreatePen(this.GraphicsWrapper, keyedColor, adjustedWidth);
                pen.DashPattern = dashStyleConverted;
                try
                {
                    this.GraphicsWrapper.DrawLines(pen, pointsF);
                }
                finally
                {
                    this.DrawingResourceManager.ReleasePen(pen);
                }
            }
        }

        public void DrawPolygon(GeometryPoint[] points, DrawingColor color)
        {
            // A fill needs at least three points. The sequence is not looped because FillPolygon
            // closes the shape itself.
            PointF[] pointsF = GDIConversionLibrary.ConvertGeometryPointsToPointFs(points);
            if (pointsF != null && pointsF.Length >= 3)
            {
                DrawingColor keyedColor = GetKeyedColorIfApplicable(color);

                Brush brush = this.DrawingResourceManager.CreateBrush(keyedColor);
                try
                {
                    // In Alternate mode, areas where the outline overlaps itself switch between
                    // filled and unfilled.
                    this.GraphicsWrapper.FillPolygon(brush, pointsF, FillMode.Alternate);
                }
                finally
                {
                    this.DrawingResourceManager.ReleaseBrush(brush);
                }
            }
        }

        public void DrawString(string text, Font font, GeometryPoint location, DrawingColor color,
            GeometryPoint scale, double rotation, TextFormat textFormat)
        {
            StringFormat stringFormat = GDIConversionLibrary.ConvertTextFormatToStringFormat(textFormat);
            // The canvas supplies this font's text scale already multiplied by its base scale.
            GeometryPoint baseScaleForFontPoint = this.ScaleInfo.GetBaseScaleForFont(font);

            this.GraphicsWrapper.PushMatrix();
            try
            {
                // Each step is prepended, so text coordinates go through them in reverse order:
                // FlipYAxis, then rotation in degrees, then the caller's scale, then the font's
                // base scale, and finally the move to location.
                this.GraphicsWrapper.TranslateTransform((float)location.X, (float)location.Y, MatrixOrder.Prepend);
                this.GraphicsWrapper.ScaleTransform((float)baseScaleForFontPoint.X, (float)baseScaleForFontPoint.Y, MatrixOrder.Prepend);
                this.GraphicsWrapper.ScaleTransform((float)scale.X, (float)scale.Y, MatrixOrder.Prepend);
                this.GraphicsWrapper.RotateTransform((float)rotation, MatrixOrder.Prepend);
                this.GraphicsWrapper.FlipYAxis();

                // The string is measured under the local transform and converted to a window size.
                // If either side comes to zero, such as for empty text or a tiny scale, nothing is
                // drawn.
                GeometryPoint measuredString = this.StringDriver.MeasureString(text, font);
                Size measuredStringSize = this.TransformDriver.TransformWorldToWindowDistance(measuredString);
                if (measuredStringSize.Width > 0 && measuredStringSize.Height > 0)
                {
                    DrawingColor keyedColor = GetKeyedColorIfApplicable(color);

                    Brush brush = this.DrawingResourceManager.CreateBrush(keyedColor);
                    try
                    {
                        // Text is drawn at the local origin, so the string format's alignment
                        // places it relative to location.
                        this.GraphicsWrapper.DrawString(text, font, brush, PointF.Empty, stringFormat);
                    }
                    finally
                    {
                        this.DrawingResourceManager.ReleaseBrush(brush);
                    }
                }
            }
            finally
            {
                this.GraphicsWrapper.PopMatrix();
            }
        }

        public void DrawRectangle(GeometryRectangle rectangle, DrawingColor color, double width)
        {
            // The empty check comes before conversion, so an empty rectangle never reaches GDI+.
            if (rectangle.IsEmpty)
            {
                // Nothing to draw.
                return;
            }

            RectangleF rectangleF = GDIConversionLibrary.ConvertGeometryRectangleToRectangleF(rectangle);
            DrawingColor keyedColor = GetKeyedColorIfApplicable(color);
            float adjustedWidth = CalculateAdjustedPenWidth(width);

            Pen pen = this.DrawingResourceManager.CreatePen(this.GraphicsWrapper, keyedColor, adjustedWidth);
            try
            {
                this.GraphicsWrapper.DrawRectangle(pen, rectangleF);
            }
            finally
            {
                this.DrawingResourceManager.ReleasePen(pen);
            }
        }

        public void FillRectangle(GeometryRectangle rectangle, DrawingColor color)
        {
            if (rectangle.IsEmpty)
            {
                // Nothing to draw.
                return;
            }

            RectangleF rectangleF = GDIConversionLibrary.ConvertGeometryRectangleToRectangleF(rectangle);
            DrawingColor keyedColor = GetKeyedColorIfApplicable(color);

            Brush brush = this.DrawingResourceManager.CreateBrush(keyedColor);
            try
            {
                this.GraphicsWrapper.FillRectangle(brush, rectangleF);
            }
            finally
            {
                this.DrawingResourceManager.ReleaseBrush(brush);
            }
        }

        public void DrawEllipse(GeometryRectangle rectangle, DrawingColor color, double width)
        {
            if (rectangle.IsEmpty)
            {
                // Nothing to draw.
                return;
            }

            RectangleF rectangleF = GDIConversionLibrary.ConvertGeometryRectangleToRectangleF(rectangle);
            DrawingColor keyedColor = GetKeyedColorIfApplicable(color);
            float adjustedWidth = CalculateAdjustedPenWidth(width);

            Pen pen = this.DrawingResourceManager.CreatePen(this.GraphicsWrapper, keyedColor, adjustedWidth);
            try
            {
                this.GraphicsWrapper.DrawEllipse(pen, rectangleF);
            }
            finally
            {
                this.DrawingResourceManager.ReleasePen(pen);
            }
        }

        public void FillEllipse(GeometryRectangle rectangle, DrawingColor color)
        {
            if (rectangle.IsEmpty)
            {
                // Nothing to draw.
                return;
            }

            RectangleF rectangleF = GDIConversionLibrary.ConvertGeometryRectangleToRectangleF(rectangle);
            DrawingColor keyedColor = GetKeyedColorIfApplicable(color);

            Brush brush = this.DrawingResourceManager.CreateBrush(keyedColor);
            try
            {
                this.GraphicsWrapper.FillEllipse(brush, rectangleF);
            }
            finally
            {
                this.DrawingResourceManager.ReleaseBrush(brush);
            }
        }

        #endregion

        /// <summary>
        /// Only an exact match with KeyColor, by DrawingColor's ==, is replaced. Every drawing and
        /// fill method calls this; Clear does not.
        /// </summary>
        private DrawingColor GetKeyedColorIfApplicable(DrawingColor color)
        {
            if (this.IsColorKeyingEnabled && color == KeyColor)
            {
                return ValueColor;
            }
            else
            {
                return color;
            }
        }

        #endregion
    }
}
