// Part of the DevExpress.XtraPrinting stand-in: writes a document as a PDF file by hand: each
// page's text in the standard PDF fonts, its backgrounds, borders and lines as drawn shapes, and
// its images as embedded JPEG pictures.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using DevExpress.XtraPrinting.Native;

namespace DevExpress.XtraPrinting.Export
{
    public class PdfExporter
    {
        const float PointsPerUnit = 0.72f;

        readonly Document m_document;
        readonly List<long> m_offsets = new List<long>();
        readonly Dictionary<string, int> m_fonts = new Dictionary<string, int>();
        readonly List<KeyValuePair<int, byte[]>> m_pendingImages = new List<KeyValuePair<int, byte[]>>();
        Stream m_stream;

        public PdfExporter(Document document)
        {
            m_document = document;
        }

        public void Export(string filePath)
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                Export(stream);
            }
        }

        public void Export(Stream stream)
        {
            m_stream = stream;
            m_offsets.Clear();
            m_fonts.Clear();
            WriteRaw("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");

            int pageCount = m_document.Pages.Count;
            // Objects 1 and 2 are the catalog and the page tree; pages are written after them.
            int nextObject = 3;
            List<int> pageObjects = new List<int>();
            List<string> contents = new List<string>();
            List<Dictionary<string, int>> pageImages = new List<Dictionary<string, int>>();
            List<Size> pageSizes = new List<Size>();
            for (int i = 0; i < pageCount; i++)
            {
                Page page = m_document.Pages[i];
                Dictionary<string, int> images = new Dictionary<string, int>();
                contents.Add(BuildContent(page, images, ref nextObject));
                pageImages.Add(images);
                pageSizes.Add(page.PageSize);
            }
            if (pageCount == 0)
            {
                contents.Add(string.Empty);
                pageImages.Add(new Dictionary<string, int>());
                pageSizes.Add(new Size(850, 1100));
                pageCount = 1;
            }
            int fontStart = nextObject;
            nextObject += m_fonts.Count;
            for (int i = 0; i < pageCount; i++)
            {
                pageObjects.Add(nextObject);
                nextObject += 2;
            }

            BeginObject(1);
            WriteRaw("<< /Type /Catalog /Pages 2 0 R >>\n");
            EndObject();

            StringBuilder kids = new StringBuilder();
            foreach (int pageObject in pageObjects)
            {
                kids.Append(pageObject).Append(" 0 R ");
            }
            BeginObject(2);
            WriteRaw("<< /Type /Pages /Kids [" + kids + "] /Count " + pageCount + " >>\n");
            EndObject();

            foreach (KeyValuePair<int, byte[]> image in m_pendingImages)
            {
                WriteImage(image.Key, image.Value);
            }

            StringBuilder fontResources = new StringBuilder();
            int fontObject = fontStart;
            foreach (KeyValuePair<string, int> font in m_fonts)
            {
                BeginObject(fontObject);
                WriteRaw("<< /Type /Font /Subtype /Type1 /BaseFont /" + font.Key + " /Encoding /WinAnsiEncoding >>\n");
                EndObject();
                fontResources.Append("/F").Append(font.Value).Append(' ').Append(fontObject).Append(" 0 R ");
                fontObject++;
            }

            for (int i = 0; i < pageCount; i++)
            {
                StringBuilder imageResources = new StringBuilder();
                foreach (KeyValuePair<string, int> image in pageImages[i])
                {
                    imageResources.Append('/').Append(image.Key).Append(' ').Append(image.Value).Append(" 0 R ");
                }
                int pageObject = pageObjects[i];
                BeginObject(pageObject);
                WriteRaw(string.Format(CultureInfo.InvariantCulture,
                    "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Contents {2} 0 R /Resources << /Font << {3}>> /XObject << {4}>> >> >>\n",
                    Number(pageSizes[i].Width * PointsPerUnit), Number(pageSizes[i].Height * PointsPerUnit), pageObject + 1, fontResources, imageResources));
                EndObject();

                byte[] content = Latin1(contents[i]);
                BeginObject(pageObject + 1);
                WriteRaw("<< /Length " + content.Length + " >>\nstream\n");
                m_stream.Write(content, 0, content.Length);
                WriteRaw("\nendstream\n");
                EndObject();
            }

            long xref = m_stream.Position;
            int objectCount = nextObject;
            StringBuilder table = new StringBuilder();
            table.Append("xref\n0 ").Append(objectCount).Append("\n0000000000 65535 f \n");
            for (int i = 1; i < objectCount; i++)
            {
                long offset = i < m_offsets.Count ? m_offsets[i] : 0;
                table.Append(offset.ToString("0000000000", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            }
            table.Append("trailer\n<< /Size ").Append(objectCount).Append(" /Root 1 0 R /Info << /Title (")
                .Append(Escape(m_document.Name)).Append(") /Producer (XtraPrinting) >> >>\nstartxref\n")
                .Append(xref).Append("\n%%EOF\n");
            WriteRaw(table.ToString());
        }

        string BuildContent(Page page, Dictionary<string, int> images, ref int nextObject)
        {
            StringBuilder content = new StringBuilder();
            PSPage psPage = page as PSPage;
            if (psPage == null)
            {
                return string.Empty;
            }
            float pageHeight = page.PageSize.Height;
            float originX = page.Margins.Left;
            float originY = page.Margins.Top;
            foreach (Brick brick in psPage.Bricks)
            {
                VisualBrick visual = brick as VisualBrick;
                if (visual == null)
                {
                    continue;
                }
                RectangleF rect = brick.Rect;
                rect.Offset(originX, originY);
                if (visual.BackColor.A > 0)
                {
                    content.Append(Color(visual.BackColor, false)).Append(Rect(rect, pageHeight)).Append(" re f\n");
                }
                content.Append("q ").Append(Rect(rect, pageHeight)).Append(" re W n\n");
                TextBrick text = brick as TextBrick;
                ImageBrick image = brick as ImageBrick;
                LineBrick line = brick as LineBrick;
                if (text != null && text.Font != null && text.Text.Length > 0)
                {
                    AppendText(content, text, rect, pageHeight);
                }
                else if (image != null && image.Image != null)
                {
                    string name = "Im" + nextObject;
                    images[name] = nextObject;
                    m_pendingImages.Add(new KeyValuePair<int, byte[]>(nextObject, ToJpeg(image.Image)));
                    nextObject++;
                    RectangleF imageRect = image.GetImageRect(image.GetContentRect(rect));
                    content.Append(string.Format(CultureInfo.InvariantCulture, "q {0} 0 0 {1} {2} {3} cm /{4} Do Q\n",
                        Number(imageRect.Width * PointsPerUnit), Number(imageRect.Height * PointsPerUnit),
                        Number(imageRect.Left * PointsPerUnit), Number((pageHeight - imageRect.Bottom) * PointsPerUnit), name));
                }
                else if (line != null)
                {
                    RectangleF contentRect = line.GetContentRect(rect);
                    content.Append(Color(line.ForeColor, true)).Append(Number(line.LineWidth * 0.75f)).Append(" w ");
                    if (contentRect.Width >= contentRect.Height)
                    {
                        float y = contentRect.Top + contentRect.Height / 2f;
                        content.Append(Point(contentRect.Left, y, pageHeight)).Append(" m ").Append(Point(contentRect.Right, y, pageHeight)).Append(" l S\n");
                    }
                    else
                    {
                        float x = contentRect.Left + contentRect.Width / 2f;
                        content.Append(Point(x, contentRect.Top, pageHeight)).Append(" m ").Append(Point(x, contentRect.Bottom, pageHeight)).Append(" l S\n");
                    }
                }
                content.Append("Q\n");
                AppendBorders(content, visual, rect, pageHeight);
            }
            return content.ToString();
        }

        void AppendText(StringBuilder content, TextBrick text, RectangleF rect, float pageHeight)
        {
            List<string> lines = TextMeasurer.WrapLines(text.Text, text.Font, text.GetContentRect(rect).Width, text.WordWrap, text.Multiline);
            List<PointF> positions = text.GetLinePositions(rect, lines);
            Font font = text.Font;
            FontFamily family = font.FontFamily;
            float ascent = font.SizeInPoints / PointsPerUnit * family.GetCellAscent(font.Style) / family.GetEmHeight(font.Style);
            int fontNumber = FontNumber(font);
            content.Append("BT ").Append(Color(text.ForeColor, false)).Append("/F").Append(fontNumber).Append(' ')
                .Append(Number(font.SizeInPoints)).Append(" Tf\n");
            for (int i = 0; i < lines.Count; i++)
            {
                content.Append("1 0 0 1 ").Append(Point(positions[i].X, positions[i].Y + ascent, pageHeight))
                    .Append(" Tm (").Append(Escape(lines[i])).Append(") Tj\n");
            }
            content.Append("ET\n");
        }

        void AppendBorders(StringBuilder content, VisualBrick brick, RectangleF rect, float pageHeight)
        {
            List<RectangleF> sides = brick.GetBorderRects(rect);
            if (sides.Count == 0)
            {
                return;
            }
            content.Append(Color(brick.BorderColor, false));
            foreach (RectangleF side in sides)
            {
                content.Append(Rect(side, pageHeight)).Append(" re f\n");
            }
        }

        /// <summary>
        /// The font is never embedded: the family name is matched against a few substrings and
        /// mapped onto one of the standard Courier, Times or Helvetica faces, so the glyph shapes
        /// and widths in the file can differ from the brick's font, unlike DevExpress PDF export,
        /// which embeds the fonts it uses unless told not to.
        /// </summary>
        int FontNumber(Font font)
        {
            string family = font.FontFamily.Name.ToLowerInvariant();
            string baseName;
            bool bold = font.Bold;
            bool italic = font.Italic;
            if (family.Contains("courier") || family.Contains("mono") || family.Contains("consol"))
            {
                baseName = "Courier" + (bold && italic ? "-BoldOblique" : bold ? "-Bold" : italic ? "-Oblique" : string.Empty);
            }
            else if (family.Contains("times") || family.Contains("roman") || family.Contains("serif") && !family.Contains("sans") || family.Contains("georgia"))
            {
                baseName = bold && italic ? "Times-BoldItalic" : bold ? "Times-Bold" : italic ? "Times-Italic" : "Times-Roman";
            }
            else
            {
                baseName = "Helvetica" + (bold && italic ? "-BoldOblique" : bold ? "-Bold" : italic ? "-Oblique" : string.Empty);
            }
            int number;
            if (!m_fonts.TryGetValue(baseName, out number))
            {
                number = m_fonts.Count + 1;
                m_fonts.Add(baseName, number);
            }
            return number;
        }

        static byte[] ToJpeg(Image image)
        {
            SizeF size = ImageBrick.GetImageSize(image);
            int width = Math.Max(1, Math.Min(4000, image is Metafile ? (int)(size.Width * 1.5f) : image.Width));
            int height = Math.Max(1, Math.Min(4000, image is Metafile ? (int)(size.Height * 1.5f) : image.Height));
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(System.Drawing.Color.White);
                    graphics.DrawImage(image, new Rectangle(0, 0, width, height));
                }
                using (MemoryStream stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Jpeg);
                    return stream.ToArray();
                }
            }
        }

        void WriteImage(int objectNumber, byte[] jpeg)
        {
            int width;
            int height;
            using (MemoryStream stream = new MemoryStream(jpeg))
            using (Image image = Image.FromStream(stream))
            {
                width = image.Width;
                height = image.Height;
            }
            BeginObject(objectNumber);
            WriteRaw(string.Format(CultureInfo.InvariantCulture,
                "<< /Type /XObject /Subtype /Image /Width {0} /Height {1} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length {2} >>\nstream\n",
                width, height, jpeg.Length));
            m_stream.Write(jpeg, 0, jpeg.Length);
            WriteRaw("\nendstream\n");
            EndObject();
        }

        void BeginObject(int number)
        {
            while (m_offsets.Count <= number)
            {
                m_offsets.Add(0);
            }
            m_offsets[number] = m_stream.Position;
            WriteRaw(number + " 0 obj\n");
        }

        void EndObject()
        {
            WriteRaw("endobj\n");
        }

        void WriteRaw(string text)
        {
            byte[] bytes = Latin1(text);
            m_stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Every character above 255 is written as '?', so text outside Latin-1 is lost in this
        /// stub, whereas DevExpress PDF export keeps Unicode text.
        /// </summary>
        static byte[] Latin1(string text)
        {
            byte[] bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                bytes[i] = c < 256 ? (byte)c : (byte)'?';
            }
            return bytes;
        }

        static string Escape(string text)
        {
            StringBuilder result = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c == '(' || c == ')' || c == '\\')
                {
                    result.Append('\\');
                }
                result.Append(c < 32 ? ' ' : c);
            }
            return result.ToString();
        }

        static string Number(float value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        static string Point(float x, float y, float pageHeight)
        {
            return Number(x * PointsPerUnit) + " " + Number((pageHeight - y) * PointsPerUnit);
        }

        static string Rect(RectangleF rect, float pageHeight)
        {
            return Number(rect.Left * PointsPerUnit) + " " + Number((pageHeight - rect.Bottom) * PointsPerUnit) + " "
                + Number(rect.Width * PointsPerUnit) + " " + Number(rect.Height * PointsPerUnit);
        }

        static string Color(Color color, bool stroke)
        {
            return Number(color.R / 255f) + " " + Number(color.G / 255f) + " " + Number(color.B / 255f) + (stroke ? " RG " : " rg ");
        }
    }
}
