using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syrofen.GraphicsLibrary.GDI.Support
{
    /// <summary>
    /// The GDI+ surface the GDI device draws on: a Graphics with a stack of saved world
    /// transforms, so that OpenGL-style push and pop can be played on it.
    /// </summary>
    public partial class GraphicsWrapper
    {
        private Graphics m_graphics;
        private Stack<Matrix> m_matrixStack;

        public GraphicsWrapper(Graphics graphics)
        {
            m_graphics = graphics;
            m_matrixStack = new Stack<Matrix>();
        }

        public Graphics TargetGraphics
        {
            get { return m_graphics; }
        }

        /// <summary>
        /// Drops the saved transforms, and disposes the Graphics when disposeGraphics is set.
        /// </summary>
        public void DisposeWrapper(bool disposeGraphics)
        {
            foreach (Matrix matrix in m_matrixStack)
                matrix.Dispose();
            m_matrixStack.Clear();
            if (disposeGraphics && m_graphics != null)
                m_graphics.Dispose();
            m_graphics = null;
        }

        /// <summary>
        /// Moves the wrapper to another surface; the saved transforms are dropped.
        /// </summary>
        public void ReInitializeOnGraphics(Graphics graphics)
        {
            DisposeWrapper(false);
            m_graphics = graphics;
        }

        #region Transforms

        public void PushMatrix()
        {
            m_matrixStack.Push(m_graphics.Transform);
        }

        /// <summary>
        /// Restores the transform saved by the matching PushMatrix; without one nothing changes.
        /// </summary>
        public void PopMatrix()
        {
            if (m_matrixStack.Count == 0)
                return;
            using (Matrix matrix = m_matrixStack.Pop())
                m_graphics.Transform = matrix;
        }

        public void ResetTransform()
        {
            m_graphics.ResetTransform();
        }

        public void TranslateTransform(float dx, float dy, MatrixOrder order)
        {
            m_graphics.TranslateTransform(dx, dy, order);
        }

        public void ScaleTransform(float sx, float sy, MatrixOrder order)
        {
            m_graphics.ScaleTransform(sx, sy, order);
        }

        public void RotateTransform(float angle, MatrixOrder order)
        {
            m_graphics.RotateTransform(angle, order);
        }

        /// <summary>
        /// Mirrors the Y axis at the current origin, so that text and images drawn in a Y-up world
        /// stand upright.
        /// </summary>
        public void FlipYAxis()
        {
            m_graphics.ScaleTransform(1.0f, -1.0f, MatrixOrder.Prepend);
        }

        /// <summary>
        /// How long one world unit is along X and along Y under the current world transform.
        /// </summary>
        public PointF CurrentScale
        {
            get
            {
                using (Matrix matrix = m_graphics.Transform)
                {
                    float[] elements = matrix.Elements;
                    return new PointF((float)Math.Sqrt(elements[0] * elements[0] + elements[1] * elements[1]),
                        (float)Math.Sqrt(elements[2] * elements[2] + elements[3] * elements[3]));
                }
            }
        }

        /// <summary>
        /// Converts points between world, page and device space. The conversion is worked out
        /// here from the world transform, the page unit and scale and the resolution, because
        /// libgdiplus (GDI+ under Mono) leaves the points as they are.
        /// </summary>
        public void TransformPoints(CoordinateSpace destinationSpace, CoordinateSpace sourceSpace, PointF[] points)
        {
            if (destinationSpace == sourceSpace || points == null || points.Length == 0)
                return;

            using (Matrix sourceToDevice = GetToDeviceMatrix(sourceSpace))
            using (Matrix destinationToDevice = GetToDeviceMatrix(destinationSpace))
            {
                destinationToDevice.Invert();
                sourceToDevice.Multiply(destinationToDevice, MatrixOrder.Append);
                sourceToDevice.TransformPoints(points);
            }
        }

        private Matrix GetToDeviceMatrix(CoordinateSpace space)
        {
            Matrix matrix = space == CoordinateSpace.World ? m_graphics.Transform : new Matrix();
            if (space != CoordinateSpace.Device)
            {
                float scale = DrawingPageScale;
                float scaleX = scale * GetDevicePixelsPerPageUnit(m_graphics.DpiX);
                float scaleY = scale * GetDevicePixelsPerPageUnit(m_graphics.DpiY);
                matrix.Scale(scaleX, scaleY, MatrixOrder.Append);
            }
            return matrix;
        }

        private float GetDevicePixelsPerPageUnit(float dpi)
        {
            switch (m_graphics.PageUnit)
            {
                case GraphicsUnit.Inch:
                    return dpi;
                case GraphicsUnit.Point:
                    return dpi / 72.0f;
                case GraphicsUnit.Document:
                    return dpi / 300.0f;
                case GraphicsUnit.Millimeter:
                    return dpi / 25.4f;
                default:
                    return 1.0f;
            }
        }

        public float PageScale
        {
            get { return m_graphics.PageScale; }
            set { m_graphics.PageScale = value; }
        }

        public GraphicsUnit PageUnit
        {
            get { return m_graphics.PageUnit; }
            set { m_graphics.PageUnit = value; }
        }

        #endregion

        #region State

        public SmoothingMode SmoothingMode
        {
            get { return m_graphics.SmoothingMode; }
            set { m_graphics.SmoothingMode = value; }
        }

        public bool IsVisibleClipEmpty
        {
            get { return m_graphics.IsVisibleClipEmpty; }
        }

        /// <summary>
        /// The world bounds of the visible clip. libgdiplus works them out from device pixels as
        /// if pages were in pixels; there they are taken back to device pixels that way and
        /// converted properly.
        /// </summary>
        public RectangleF VisibleClipBounds
        {
            get
            {
                RectangleF bounds = m_graphics.VisibleClipBounds;
                if (!s_isLibGdiPlus)
                    return bounds;

                PointF[] corners = new PointF[] { new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Top),
                    new PointF(bounds.Left, bounds.Bottom), new PointF(bounds.Right, bounds.Bottom) };
                using (Matrix transform = m_graphics.Transform)
                    transform.TransformPoints(corners);
                TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, corners);
                float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
                foreach (PointF corner in corners)
                {
                    left = Math.Min(left, corner.X);
                    top = Math.Min(top, corner.Y);
                    right = Math.Max(right, corner.X);
                    bottom = Math.Max(bottom, corner.Y);
                }
                return RectangleF.FromLTRB(left, top, right, bottom);
            }
        }

        public bool IsVisible(float x, float y, float width, float height)
        {
            return IsVisible(new RectangleF(x, y, width, height));
        }

        /// <summary>
        /// Whether any of the world rectangle lies in the visible clip; with libgdiplus it is
        /// tested against the corrected VisibleClipBounds.
        /// </summary>
        public bool IsVisible(RectangleF rectangle)
        {
            if (!s_isLibGdiPlus)
                return m_graphics.IsVisible(rectangle);
            if (m_graphics.IsVisibleClipEmpty)
                return false;
            RectangleF bounds = VisibleClipBounds;
            return rectangle.Left <= bounds.Right && bounds.Left <= rectangle.Right &&
                rectangle.Top <= bounds.Bottom && bounds.Top <= rectangle.Bottom;
        }

        public IntPtr GetHdc()
        {
            return m_graphics.GetHdc();
        }

        #endregion

        #region Drawing

        public void Clear(Color color)
        {
            m_graphics.Clear(color);
        }

        public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
        {
            using (Pen devicePen = GetDevicePen(pen))
                m_graphics.DrawLine(devicePen ?? pen, x1, y1, x2, y2);
        }

        public void DrawLines(Pen pen, PointF[] points)
        {
            using (Pen devicePen = GetDevicePen(pen))
                m_graphics.DrawLines(devicePen ?? pen, points);
        }

        public void DrawPolygon(Pen pen, PointF[] points)
        {
            using (Pen devicePen = GetDevicePen(pen))
                m_graphics.DrawPolygon(devicePen ?? pen, points);
        }

        public void FillPolygon(Brush brush, PointF[] points, FillMode fillMode)
        {
            m_graphics.FillPolygon(brush, points, fillMode);
        }

        public void FillRectangle(Brush brush, float x, float y, float width, float height)
        {
            m_graphics.FillRectangle(brush, x, y, width, height);
        }

        public void DrawEllipse(Pen pen, RectangleF rectangle)
        {
            using (Pen devicePen = GetDevicePen(pen))
                m_graphics.DrawEllipse(devicePen ?? pen, rectangle);
        }

        public void FillEllipse(Brush brush, RectangleF rectangle)
        {
            m_graphics.FillEllipse(brush, rectangle);
        }

        public void DrawArc(Pen pen, RectangleF rectangle, float startAngle, float sweepAngle)
        {
            using (Pen devicePen = GetDevicePen(pen))
                m_graphics.DrawArc(devicePen ?? pen, rectangle, startAngle, sweepAngle);
        }

        public void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
            m_graphics.FillPie(brush, x, y, width, height, startAngle, sweepAngle);
        }

        public void FillPath(Brush brush, GraphicsPath path)
        {
            m_graphics.FillPath(brush, path);
        }

        /// <summary>
        /// Draws the text as filled glyph outlines, so that it keeps its size in page units and
        /// follows the world transform on every GDI+ (libgdiplus places DrawString text by device
        /// pixels when the page unit is not the pixel). The format's Alignment and LineAlignment
        /// place the text's layout box against the point, as DrawString does.
        /// </summary>
        public void DrawString(string text, Font font, Brush brush, PointF point, StringFormat format)
        {
            if (string.IsNullOrEmpty(text))
                return;

            SizeF size = MeasureString(text, font);
            float x = point.X - AlignmentOffset(format == null ? StringAlignment.Near : format.Alignment, size.Width);
            float y = point.Y - AlignmentOffset(format == null ? StringAlignment.Near : format.LineAlignment, size.Height);
            float emSize = font.SizeInPoints / 72.0f * GetPageUnitsPerInch();
            using (GraphicsPath path = new GraphicsPath())
            using (Matrix placement = new Matrix())
            {
                // Glyphs are laid out at the origin in a fixed size and then scaled and moved:
                // libgdiplus misplaces text laid out away from the origin or below a size of 1.
                path.AddString(text, font.FontFamily, (int)font.Style, LayoutEmSize, PointF.Empty, StringFormat.GenericDefault);
                placement.Translate(x, y);
                placement.Scale(emSize / LayoutEmSize, emSize / LayoutEmSize);
                path.Transform(placement);
                m_graphics.FillPath(brush, path);
            }
        }

        /// <summary>
        /// The size of the text's layout box in page units, as DrawString lays it out.
        /// </summary>
        public SizeF MeasureString(string text, Font font)
        {
            SizeF pixels;
            using (Bitmap bitmap = new Bitmap(1, 1))
            {
                bitmap.SetResolution(MeasuringDpi, MeasuringDpi);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.PageUnit = GraphicsUnit.Pixel;
                    pixels = graphics.MeasureString(text, font);
                }
            }
            float pageUnitsPerPixel = GetPageUnitsPerInch() / MeasuringDpi;
            return new SizeF(pixels.Width * pageUnitsPerPixel, pixels.Height * pageUnitsPerPixel);
        }

        private const float MeasuringDpi = 96.0f;
        private const float LayoutEmSize = 100.0f;

        /// <summary>
        /// libgdiplus (GDI+ under Mono) takes a pen's width through the world transform straight
        /// to device pixels, leaving out the page unit and page scale that GDI+ applies; there a
        /// copy of the pen widened by that page-to-device factor is drawn with instead. Null when
        /// the pen is drawn as it is.
        /// </summary>
        private Pen GetDevicePen(Pen pen)
        {
            if (!s_isLibGdiPlus)
                return null;
            float factor = DrawingPageScale * GetDevicePixelsPerPageUnit(m_graphics.DpiX);
            if (factor == 1.0f)
                return null;
            Pen devicePen = (Pen)pen.Clone();
            devicePen.Width = pen.Width * factor;
            return devicePen;
        }

        private static readonly bool s_isLibGdiPlus = Type.GetType("Mono.Runtime") != null;

        private static float AlignmentOffset(StringAlignment alignment, float length)
        {
            switch (alignment)
            {
                case StringAlignment.Center:
                    return length * 0.5f;
                case StringAlignment.Far:
                    return length;
                default:
                    return 0.0f;
            }
        }

        /// <summary>
        /// How many page coordinates make an inch, with the page scale.
        /// </summary>
        private float GetPageUnitsPerInch()
        {
            return m_graphics.DpiX / GetDevicePixelsPerPageUnit(m_graphics.DpiX) / DrawingPageScale;
        }

        /// <summary>
        /// Draws the image into the parallelogram whose upper-left, upper-right and lower-left
        /// corners are destPoints, by mapping the image rectangle onto it with the world
        /// transform (libgdiplus draws the point form of DrawImage in the wrong place).
        /// </summary>
        public void DrawImage(Image image, PointF[] destPoints)
        {
            float width = image.Width;
            float height = image.Height;
            PointF upperLeft = destPoints[0];
            PointF upperRight = destPoints[1];
            PointF lowerLeft = destPoints[2];
            PushMatrix();
            try
            {
                using (Matrix placement = new Matrix((upperRight.X - upperLeft.X) / width, (upperRight.Y - upperLeft.Y) / width,
                    (lowerLeft.X - upperLeft.X) / height, (lowerLeft.Y - upperLeft.Y) / height, upperLeft.X, upperLeft.Y))
                {
                    m_graphics.MultiplyTransform(placement, MatrixOrder.Prepend);
                }
                m_graphics.DrawImage(image, 0.0f, 0.0f, width, height);
            }
            finally
            {
                PopMatrix();
            }
        }

        #endregion
    }
}
