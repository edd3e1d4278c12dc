// Stand-in for the bricks of DevExpress.XtraPrinting: the drawn pieces of a document page (text,
// images and lines with their background and borders), placed in hundredths of an inch from the
// top-left corner of the page's printable area.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.XtraPrinting.Native;

namespace DevExpress.XtraPrinting
{
    public class BookmarkInfo
    {
        string m_bookmark;

        public BookmarkInfo()
        {
        }

        public BookmarkInfo(string bookmark)
        {
            m_bookmark = bookmark;
        }

        public string Bookmark
        {
            get { return m_bookmark ?? string.Empty; }
            set { m_bookmark = value; }
        }

        public bool HasBookmark
        {
            get { return !string.IsNullOrEmpty(m_bookmark); }
        }
    }

    public class Brick : ICloneable
    {
        RectangleF m_rect;
        DocumentBand m_parent;

        /// <summary>
        /// Position and size in hundredths of an inch, from the page's printable area.
        /// </summary>
        public RectangleF Rect
        {
            get { return m_rect; }
            set { m_rect = value; }
        }

        /// <summary>
        /// The band of the document that produced this brick.
        /// </summary>
        public DocumentBand Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        /// <summary>
        /// Draws the brick at rect (hundredths of an inch in the graphics' coordinates).
        /// </summary>
        public virtual void Draw(Graphics graphics, RectangleF rect)
        {
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class VisualBrick : Brick
    {
        Color m_backColor = Color.Transparent;
        Color m_borderColor = Color.Black;
        BorderSide m_sides = BorderSide.None;
        float m_borderWidth = 1f;
        PaddingInfo m_padding = new PaddingInfo(0, 0, 0, 0);
        BookmarkInfo m_bookmarkInfo = new BookmarkInfo();

        public Color BackColor { get { return m_backColor; } set { m_backColor = value; } }
        public Color BorderColor { get { return m_borderColor; } set { m_borderColor = value; } }
        public BorderSide Sides { get { return m_sides; } set { m_sides = value; } }

        /// <summary>
        /// Border width in pixels (1/96 inch).
        /// </summary>
        public float BorderWidth { get { return m_borderWidth; } set { m_borderWidth = value; } }
        public PaddingInfo Padding { get { return m_padding; } set { m_padding = value; } }
        public BookmarkInfo BookmarkInfo { get { return m_bookmarkInfo; } set { m_bookmarkInfo = value ?? new BookmarkInfo(); } }

        /// <summary>
        /// The border width in hundredths of an inch.
        /// </summary>
        public float BorderWidthInHundredths
        {
            get { return m_sides == BorderSide.None ? 0f : m_borderWidth * GraphicsDpi.HundredthsOfAnInch / GraphicsDpi.Pixel; }
        }

        /// <summary>
        /// The rectangle inside the padding.
        /// </summary>
        public RectangleF GetContentRect(RectangleF rect)
        {
            RectangleF padding = m_padding.ToHundredths();
            return RectangleF.FromLTRB(rect.Left + padding.Left, rect.Top + padding.Top,
                Math.Max(rect.Left + padding.Left, rect.Right - padding.Width),
                Math.Max(rect.Top + padding.Top, rect.Bottom - padding.Height));
        }

        public override void Draw(Graphics graphics, RectangleF rect)
        {
            if (m_backColor.A > 0)
            {
                using (SolidBrush brush = new SolidBrush(m_backColor))
                {
                    graphics.FillRectangle(brush, rect);
                }
            }
            GraphicsState state = graphics.Save();
            try
            {
                graphics.IntersectClip(rect);
                DrawContent(graphics, rect, GetContentRect(rect));
            }
            finally
            {
                graphics.Restore(state);
            }
            DrawBorders(graphics, rect);
        }

        protected virtual void DrawContent(Graphics graphics, RectangleF rect, RectangleF contentRect)
        {
        }

        void DrawBorders(Graphics graphics, RectangleF rect)
        {
            using (SolidBrush brush = new SolidBrush(m_borderColor))
            {
                foreach (RectangleF side in GetBorderRects(rect))
                {
                    graphics.FillRectangle(brush, side);
                }
            }
        }

        /// <summary>
        /// The border lines, each centred on its edge, so that the shared edge of two neighbouring
        /// bricks shows one line.
        /// </summary>
        public List<RectangleF> GetBorderRects(RectangleF rect)
        {
            List<RectangleF> sides = new List<RectangleF>();
            float width = BorderWidthInHundredths;
            if (width <= 0)
            {
                return sides;
            }
            float half = width / 2f;
            if ((m_sides & BorderSide.Left) != 0)
                sides.Add(new RectangleF(rect.Left - half, rect.Top - half, width, rect.Height + width));
            if ((m_sides & BorderSide.Right) != 0)
                sides.Add(new RectangleF(rect.Right - half, rect.Top - half, width, rect.Height + width));
            if ((m_sides & BorderSide.Top) != 0)
                sides.Add(new RectangleF(rect.Left - half, rect.Top - half, rect.Width + width, width));
            if ((m_sides & BorderSide.Bottom) != 0)
                sides.Add(new RectangleF(rect.Left - half, rect.Bottom - half, rect.Width + width, width));
            return sides;
        }
    }

    public class TextBrick : VisualBrick
    {
        string m_text = string.Empty;
        Font m_font;
        Color m_foreColor = Color.Black;
        TextAlignment m_alignment = TextAlignment.TopLeft;
        bool m_wordWrap = true;
        bool m_multiline = true;

        public string Text { get { return m_text; } set { m_text = value ?? string.Empty; } }
        public Font Font { get { return m_font; } set { m_font = value; } }
        public Color ForeColor { get { return m_foreColor; } set { m_foreColor = value; } }
        public TextAlignment TextAlignment { get { return m_alignment; } set { m_alignment = value; } }
        public bool WordWrap { get { return m_wordWrap; } set { m_wordWrap = value; } }
        public bool Multiline { get { return m_multiline; } set { m_multiline = value; } }

        /// <summary>
        /// The text broken into the lines that fit the brick.
        /// </summary>
        public List<string> GetLines()
        {
            RectangleF content = GetContentRect(Rect);
            return TextMeasurer.WrapLines(m_text, m_font, content.Width, m_wordWrap, m_multiline);
        }

        /// <summary>
        /// Where each line starts (left, baseline-free top) inside rect, by the alignment.
        /// </summary>
        public List<PointF> GetLinePositions(RectangleF rect, List<string> lines)
        {
            RectangleF content = GetContentRect(rect);
            float lineHeight = TextMeasurer.LineHeight(m_font);
            float total = lineHeight * lines.Count;
            float top = content.Top;
            int alignment = (int)m_alignment;
            if ((alignment & 0x70) != 0)
            {
                top = content.Top + (content.Height - total) / 2f;
            }
            else if ((alignment & 0x700) != 0)
            {
                top = content.Bottom - total;
            }
            List<PointF> positions = new List<PointF>(lines.Count);
            for (int i = 0; i < lines.Count; i++)
            {
                float width = TextMeasurer.MeasureWidth(lines[i], m_font);
                float left = content.Left;
                if ((alignment & (2 | 32 | 512)) != 0)
                {
                    left = content.Left + (content.Width - width) / 2f;
                }
                else if ((alignment & (4 | 64 | 1024)) != 0)
                {
                    left = content.Right - width;
                }
                positions.Add(new PointF(left, top + i * lineHeight));
            }
            return positions;
        }

        protected override void DrawContent(Graphics graphics, RectangleF rect, RectangleF contentRect)
        {
            if (m_text.Length == 0 || m_font == null)
            {
                return;
            }
            List<string> lines = TextMeasurer.WrapLines(m_text, m_font, contentRect.Width, m_wordWrap, m_multiline);
            List<PointF> positions = GetLinePositions(rect, lines);
            using (SolidBrush brush = new SolidBrush(m_foreColor))
            {
                for (int i = 0; i < lines.Count; i++)
                {
                    graphics.DrawString(lines[i], m_font, brush, positions[i], TextMeasurer.Format);
                }
            }
        }
    }

    /// <summary>
    /// Shows page numbers: its format gets the page number as {0} and the page count as {1} once
    /// the document is complete.
    /// </summary>
    public class PageInfoTextBrick : TextBrick
    {
        string m_format = "{0}";

        public string Format { get { return m_format; } set { m_format = value ?? "{0}"; } }

        public void SetPageNumbers(int pageNumber, int pageCount)
        {
            Text = string.Format(m_format, pageNumber, pageCount);
        }
    }

    public class ImageBrick : VisualBrick
    {
        Image m_image;
        ImageSizeMode m_sizeMode = ImageSizeMode.Normal;

        public Image Image { get { return m_image; } set { m_image = value; } }
        public ImageSizeMode SizeMode { get { return m_sizeMode; } set { m_sizeMode = value; } }

        /// <summary>
        /// The image's natural size in hundredths of an inch.
        /// </summary>
        public static SizeF GetImageSize(Image image)
        {
            float dpiX = image.HorizontalResolution > 0 ? image.HorizontalResolution : GraphicsDpi.Pixel;
            float dpiY = image.VerticalResolution > 0 ? image.VerticalResolution : GraphicsDpi.Pixel;
            return new SizeF(image.Width * GraphicsDpi.HundredthsOfAnInch / dpiX, image.Height * GraphicsDpi.HundredthsOfAnInch / dpiY);
        }

        /// <summary>
        /// Where the image is drawn inside the content rectangle, by the size mode.
        /// </summary>
        public RectangleF GetImageRect(RectangleF content)
        {
            SizeF size = GetImageSize(m_image);
            switch (m_sizeMode)
            {
                case ImageSizeMode.StretchImage:
                    return content;
                case ImageSizeMode.ZoomImage:
                {
                    float scale = Math.Min(content.Width / Math.Max(size.Width, 0.01f), content.Height / Math.Max(size.Height, 0.01f));
                    SizeF zoomed = new SizeF(size.Width * scale, size.Height * scale);
                    return new RectangleF(content.Left + (content.Width - zoomed.Width) / 2f, content.Top + (content.Height - zoomed.Height) / 2f, zoomed.Width, zoomed.Height);
                }
                case ImageSizeMode.CenterImage:
                    return new RectangleF(content.Left + (content.Width - size.Width) / 2f, content.Top + (content.Height - size.Height) / 2f, size.Width, size.Height);
                default:
                    return new RectangleF(content.Location, size);
            }
        }

        protected override void DrawContent(Graphics graphics, RectangleF rect, RectangleF contentRect)
        {
            if (m_image == null)
            {
                return;
            }
            graphics.DrawImage(m_image, GetImageRect(contentRect));
        }
    }

    public class LineBrick : VisualBrick
    {
        float m_lineWidth = 1f;
        Color m_foreColor = Color.Black;

        /// <summary>
        /// Line width in pixels (1/96 inch).
        /// </summary>
        public float LineWidth { get { return m_lineWidth; } set { m_lineWidth = value; } }
        public Color ForeColor { get { return m_foreColor; } set { m_foreColor = value; } }

        protected override void DrawContent(Graphics graphics, RectangleF rect, RectangleF contentRect)
        {
            float width = m_lineWidth * GraphicsDpi.HundredthsOfAnInch / GraphicsDpi.Pixel;
            using (Pen pen = new Pen(m_foreColor, width))
            {
                if (contentRect.Width >= contentRect.Height)
                {
                    float y = contentRect.Top + contentRect.Height / 2f;
                    graphics.DrawLine(pen, contentRect.Left, y, contentRect.Right, y);
                }
                else
                {
                    float x = contentRect.Left + contentRect.Width / 2f;
                    graphics.DrawLine(pen, x, contentRect.Top, x, contentRect.Bottom);
                }
            }
        }
    }

    public abstract class BrickEnumerator
    {
        public abstract bool MoveNext();

        public abstract void Reset();

        public abstract Brick Current { get; }
    }
}
