using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Syrofen.Support.Win32Api;

namespace Syrofen.GraphicsLibrary.GDI.Support
{
    /// <summary>
    /// What the canvas driver (113) asks of the surface: its coordinate system for a profile drawn
    /// at a horizontal and a vertical drawing scale (world feet per paper inch), rectangles, and
    /// font measures taken from the font's GDI+ design metrics.
    /// </summary>
    public partial class GraphicsWrapper
    {
        private float m_horizontalDrawingScale = 1.0f;
        private float m_verticalDrawingScale = 1.0f;

        public float HorizontalDrawingScale
        {
            get { return m_horizontalDrawingScale; }
        }

        public float VerticalDrawingScale
        {
            get { return m_verticalDrawingScale; }
        }

        /// <summary>
        /// Maps the world extents (in feet, Y up) onto the viewport (in pixels). The page is in
        /// inches at 1/(12 x vertical scale), so that the pen widths the canvas driver works out
        /// (a width over 12 x vertical scale) come out in world units. The base scales make text
        /// measured in page units as tall on the drawing as it is in paper inches.
        /// </summary>
        public void SetupCoordinateSystem(float left, float right, float bottom, float top, float viewportWidth, float viewportHeight,
            float horizontalDrawingScale, float verticalDrawingScale, out float baseScaleX, out float baseScaleY)
        {
            m_horizontalDrawingScale = horizontalDrawingScale;
            m_verticalDrawingScale = verticalDrawingScale;
            m_graphics.PageUnit = GraphicsUnit.Inch;
            m_graphics.PageScale = 1.0f / (12.0f * verticalDrawingScale);

            float devicePixelsPerPageUnit = DrawingPageScale * GetDevicePixelsPerPageUnit(m_graphics.DpiX);
            float width = right - left;
            float height = top - bottom;
            m_graphics.ResetTransform();
            if (width != 0 && height != 0)
            {
                m_graphics.ScaleTransform(viewportWidth / width / devicePixelsPerPageUnit, -viewportHeight / height / devicePixelsPerPageUnit);
                m_graphics.TranslateTransform(-left, -top);
            }
            GetBaseScales(out baseScaleX, out baseScaleY);
        }

        /// <summary>
        /// For a metafile the caller has set the page (inches at 1/horizontal scale) and the Y flip:
        /// one world foot across is one page unit, and a foot up is stretched by the ratio of the
        /// scales. The extents and the viewport are the caller's to place.
        /// </summary>
        public void SetupCoordinateSystemForMetafile(float left, float right, float bottom, float top, float viewportWidth, float viewportHeight,
            float horizontalDrawingScale, float verticalDrawingScale, out float baseScaleX, out float baseScaleY)
        {
            m_horizontalDrawingScale = horizontalDrawingScale;
            m_verticalDrawingScale = verticalDrawingScale;
            m_graphics.ScaleTransform(1.0f, horizontalDrawingScale / verticalDrawingScale, MatrixOrder.Prepend);
            GetBaseScales(out baseScaleX, out baseScaleY);
        }

        /// <summary>
        /// The page scale that drawing honours: libgdiplus (GDI+ under Mono) applies the page unit
        /// but leaves the page scale out, so there it is 1 whatever PageScale says.
        /// </summary>
        private float DrawingPageScale
        {
            get { return s_isLibGdiPlus ? 1.0f : m_graphics.PageScale; }
        }

        private void GetBaseScales(out float baseScaleX, out float baseScaleY)
        {
            float pageUnitsPerInch = GetPageUnitsPerInch();
            baseScaleX = m_horizontalDrawingScale / pageUnitsPerInch;
            baseScaleY = m_verticalDrawingScale / pageUnitsPerInch;
        }

        public void DrawRectangle(Pen pen, RectangleF rectangle)
        {
            using (Pen devicePen = GetDevicePen(pen))
                m_graphics.DrawRectangle(devicePen ?? pen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public void FillRectangle(Brush brush, RectangleF rectangle)
        {
            m_graphics.FillRectangle(brush, rectangle);
        }

        /// <summary>
        /// The font's line spacing in page units.
        /// </summary>
        public float GetFontHeight(Font font)
        {
            FontFamily family = font.FontFamily;
            return font.SizeInPoints / 72.0f * family.GetLineSpacing(font.Style) / family.GetEmHeight(font.Style) * GetPageUnitsPerInch();
        }

        /// <summary>
        /// The font's ascent, height and internal leading in device pixels.
        /// </summary>
        public Gdi32Dll.TextMetric GetFontMetrics(Font font)
        {
            FontFamily family = font.FontFamily;
            float emHeight = family.GetEmHeight(font.Style);
            float pixelsPerDesignUnit = font.SizeInPoints / 72.0f * m_graphics.DpiY / emHeight;
            float ascent = family.GetCellAscent(font.Style);
            float height = ascent + family.GetCellDescent(font.Style);

            Gdi32Dll.TextMetric textMetric = new Gdi32Dll.TextMetric();
            textMetric.Ascent = (int)Math.Round(ascent * pixelsPerDesignUnit);
            textMetric.Height = (int)Math.Round(height * pixelsPerDesignUnit);
            textMetric.InternalLeading = (int)Math.Round((height - emHeight) * pixelsPerDesignUnit);
            return textMetric;
        }
    }
}
