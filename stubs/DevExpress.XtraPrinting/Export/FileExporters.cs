// Part of the DevExpress.XtraPrinting stand-in: writes a document to HTML (each page a sheet of
// absolutely placed text, images and lines), to RTF, XLS (the SpreadsheetML workbook that Excel
// opens), CSV and plain text (the page text as rows and columns), and to an image (the pages one
// under another).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using DevExpress.XtraPrinting.Native;

namespace DevExpress.XtraPrinting.Export
{
    public class HtmlExporter
    {
        readonly Document m_document;

        public HtmlExporter(Document document)
        {
            m_document = document;
        }

        public void Export(string filePath)
        {
            StringBuilder html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\">\n<title>")
                .Append(WebUtility.HtmlEncode(m_document.Name)).Append("</title>\n<style>\n")
                .Append("body { background: #808080; margin: 0; padding: 10px; }\n")
                .Append(".page { position: relative; background: white; margin: 0 auto 10px auto; overflow: hidden; }\n")
                .Append(".brick { position: absolute; overflow: hidden; box-sizing: border-box; white-space: pre; }\n")
                .Append("</style>\n</head>\n<body>\n");
            foreach (Page page in m_document.Pages)
            {
                html.Append("<div class=\"page\" style=\"width:").Append(Inches(page.PageSize.Width))
                    .Append(";height:").Append(Inches(page.PageSize.Height)).Append("\">\n");
                PSPage psPage = page as PSPage;
                if (psPage != null)
                {
                    foreach (Brick brick in psPage.Bricks)
                    {
                        AppendBrick(html, brick, page);
                    }
                }
                html.Append("</div>\n");
            }
            html.Append("</body>\n</html>\n");
            File.WriteAllText(filePath, html.ToString(), new UTF8Encoding(false));
        }

        static void AppendBrick(StringBuilder html, Brick brick, Page page)
        {
            VisualBrick visual = brick as VisualBrick;
            if (visual == null)
            {
                return;
            }
            RectangleF rect = brick.Rect;
            rect.Offset(page.Margins.Left, page.Margins.Top);
            html.Append("<div class=\"brick\" style=\"left:").Append(Inches(rect.Left)).Append(";top:").Append(Inches(rect.Top))
                .Append(";width:").Append(Inches(rect.Width)).Append(";height:").Append(Inches(rect.Height));
            if (visual.BackColor.A > 0)
            {
                html.Append(";background:").Append(ColorTranslator.ToHtml(System.Drawing.Color.FromArgb(visual.BackColor.ToArgb() | unchecked((int)0xFF000000))));
            }
            float border = visual.BorderWidthInHundredths;
            if (border > 0)
            {
                string line = Inches(border) + " solid " + ColorTranslator.ToHtml(visual.BorderColor);
                if ((visual.Sides & BorderSide.Left) != 0) html.Append(";border-left:").Append(line);
                if ((visual.Sides & BorderSide.Top) != 0) html.Append(";border-top:").Append(line);
                if ((visual.Sides & BorderSide.Right) != 0) html.Append(";border-right:").Append(line);
                if ((visual.Sides & BorderSide.Bottom) != 0) html.Append(";border-bottom:").Append(line);
            }
            html.Append("\">");
            TextBrick text = brick as TextBrick;
            ImageBrick image = brick as ImageBrick;
            LineBrick lineBrick = brick as LineBrick;
            RectangleF content = visual.GetContentRect(rect);
            if (text != null && text.Font != null && text.Text.Length > 0)
            {
                List<string> lines = TextMeasurer.WrapLines(text.Text, text.Font, content.Width, text.WordWrap, text.Multiline);
                List<PointF> positions = text.GetLinePositions(rect, lines);
                for (int i = 0; i < lines.Count; i++)
                {
                    html.Append("<span style=\"position:absolute;left:").Append(Inches(positions[i].X - rect.Left))
                        .Append(";top:").Append(Inches(positions[i].Y - rect.Top))
                        .Append(";font-family:'").Append(text.Font.FontFamily.Name).Append("';font-size:")
                        .Append(text.Font.SizeInPoints.ToString("0.##", CultureInfo.InvariantCulture)).Append("pt");
                    if (text.Font.Bold) html.Append(";font-weight:bold");
                    if (text.Font.Italic) html.Append(";font-style:italic");
                    if (text.Font.Underline) html.Append(";text-decoration:underline");
                    html.Append(";color:").Append(ColorTranslator.ToHtml(text.ForeColor)).Append("\">")
                        .Append(WebUtility.HtmlEncode(lines[i])).Append("</span>");
                }
            }
            else if (image != null && image.Image != null)
            {
                RectangleF imageRect = image.GetImageRect(content);
                html.Append("<img style=\"position:absolute;left:").Append(Inches(imageRect.Left - rect.Left))
                    .Append(";top:").Append(Inches(imageRect.Top - rect.Top)).Append(";width:").Append(Inches(imageRect.Width))
                    .Append(";height:").Append(Inches(imageRect.Height)).Append("\" src=\"data:image/png;base64,")
                    .Append(Convert.ToBase64String(ToPng(image.Image, imageRect.Size))).Append("\">");
            }
            else if (lineBrick != null)
            {
                html.Append("<div style=\"position:absolute;left:0;right:0;top:50%;border-top:")
                    .Append(Inches(lineBrick.LineWidth * GraphicsDpi.HundredthsOfAnInch / GraphicsDpi.Pixel)).Append(" solid ")
                    .Append(ColorTranslator.ToHtml(lineBrick.ForeColor)).Append("\"></div>");
            }
            html.Append("</div>\n");
        }

        static byte[] ToPng(Image image, SizeF size)
        {
            int width = Math.Max(1, Math.Min(4000, (int)Math.Ceiling(size.Width * 1.5f)));
            int height = Math.Max(1, Math.Min(4000, (int)Math.Ceiling(size.Height * 1.5f)));
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.DrawImage(image, new Rectangle(0, 0, width, height));
                }
                using (MemoryStream stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }

        static string Inches(float hundredths)
        {
            return (hundredths / GraphicsDpi.HundredthsOfAnInch).ToString("0.####", CultureInfo.InvariantCulture) + "in";
        }
    }

    public class TextExporter
    {
        readonly Document m_document;
        readonly string m_separator;
        readonly bool m_quote;

        public TextExporter(Document document, string separator, bool quote)
        {
            m_document = document;
            m_separator = separator;
            m_quote = quote;
        }

        public void Export(string filePath)
        {
            TextGrid grid = new TextGrid(m_document);
            StringBuilder text = new StringBuilder();
            foreach (SortedDictionary<int, TextBrick> row in grid.Rows)
            {
                int column = 0;
                int last = -1;
                foreach (KeyValuePair<int, TextBrick> cell in row)
                {
                    last = cell.Key;
                }
                for (; column <= last; column++)
                {
                    if (column > 0)
                    {
                        text.Append(m_separator);
                    }
                    TextBrick brick;
                    if (row.TryGetValue(column, out brick))
                    {
                        text.Append(Field(TextGrid.CellText(brick)));
                    }
                }
                text.Append("\r\n");
            }
            File.WriteAllText(filePath, text.ToString(), new UTF8Encoding(false));
        }

        string Field(string value)
        {
            if (m_quote)
            {
                if (value.Contains(m_separator) || value.Contains("\"") || value.Contains("\n"))
                {
                    return "\"" + value.Replace("\"", "\"\"") + "\"";
                }
                return value;
            }
            return value.Replace('\n', ' ').Replace(m_separator, " ");
        }
    }

    public class XlsExporter
    {
        const string SpreadsheetNamespace = "urn:schemas-microsoft-com:office:spreadsheet";

        readonly Document m_document;

        public XlsExporter(Document document)
        {
            m_document = document;
        }

        public void Export(string filePath)
        {
            TextGrid grid = new TextGrid(m_document);
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(filePath, settings))
            {
                writer.WriteStartDocument();
                writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                writer.WriteStartElement(string.Empty, "Workbook", SpreadsheetNamespace);
                writer.WriteAttributeString("xmlns", "ss", null, SpreadsheetNamespace);
                writer.WriteStartElement(string.Empty, "Worksheet", SpreadsheetNamespace);
                writer.WriteAttributeString("ss", "Name", SpreadsheetNamespace, SheetName(m_document.Name));
                writer.WriteStartElement(string.Empty, "Table", SpreadsheetNamespace);
                foreach (SortedDictionary<int, TextBrick> row in grid.Rows)
                {
                    writer.WriteStartElement(string.Empty, "Row", SpreadsheetNamespace);
                    foreach (KeyValuePair<int, TextBrick> cell in row)
                    {
                        writer.WriteStartElement(string.Empty, "Cell", SpreadsheetNamespace);
                        writer.WriteAttributeString("ss", "Index", SpreadsheetNamespace, (cell.Key + 1).ToString(CultureInfo.InvariantCulture));
                        writer.WriteStartElement(string.Empty, "Data", SpreadsheetNamespace);
                        string text = TextGrid.CellText(cell.Value);
                        double number;
                        if (TextGrid.IsNumber(text, out number))
                        {
                            writer.WriteAttributeString("ss", "Type", SpreadsheetNamespace, "Number");
                            writer.WriteString(number.ToString("R", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            writer.WriteAttributeString("ss", "Type", SpreadsheetNamespace, "String");
                            writer.WriteString(text);
                        }
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        static string SheetName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return "Sheet1";
            }
            StringBuilder result = new StringBuilder();
            foreach (char c in name)
            {
                result.Append("[]:*?/\\".IndexOf(c) >= 0 ? '_' : c);
            }
            return result.Length > 31 ? result.ToString(0, 31) : result.ToString();
        }
    }

    public class RtfExporter
    {
        readonly Document m_document;

        public RtfExporter(Document document)
        {
            m_document = document;
        }

        public void Export(string filePath)
        {
            TextGrid grid = new TextGrid(m_document);
            StringBuilder rtf = new StringBuilder();
            rtf.Append("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0\\fswiss Arial;}}\\f0\\fs18\n");
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                if (grid.StartsPage(i))
                {
                    rtf.Append("\\page\n");
                }
                bool first = true;
                foreach (KeyValuePair<int, TextBrick> cell in grid.Rows[i])
                {
                    if (!first)
                    {
                        rtf.Append("\\tab ");
                    }
                    first = false;
                    if (cell.Value.Font != null && cell.Value.Font.Bold)
                    {
                        rtf.Append("{\\b ").Append(Escape(TextGrid.CellText(cell.Value))).Append('}');
                    }
                    else
                    {
                        rtf.Append(Escape(TextGrid.CellText(cell.Value)));
                    }
                }
                rtf.Append("\\par\n");
            }
            rtf.Append("}\n");
            File.WriteAllText(filePath, rtf.ToString(), Encoding.ASCII);
        }

        static string Escape(string text)
        {
            StringBuilder result = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                {
                    result.Append('\\').Append(c);
                }
                else if (c == '\n')
                {
                    result.Append("\\line ");
                }
                else if (c > 127)
                {
                    result.Append("\\u").Append(((int)(short)c).ToString(CultureInfo.InvariantCulture)).Append('?');
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }

    public class ImageExporter
    {
        const float Resolution = 96f;

        readonly Document m_document;

        public ImageExporter(Document document)
        {
            m_document = document;
        }

        public static ImageFormat FormatFromExtension(string filePath)
        {
            switch (Path.GetExtension(filePath).ToLowerInvariant())
            {
                case ".bmp":
                    return ImageFormat.Bmp;
                case ".jpg":
                case ".jpeg":
                    return ImageFormat.Jpeg;
                case ".gif":
                    return ImageFormat.Gif;
                case ".tif":
                case ".tiff":
                    return ImageFormat.Tiff;
                default:
                    return ImageFormat.Png;
            }
        }

        public void Export(string filePath, ImageFormat format)
        {
            List<Bitmap> pages = new List<Bitmap>();
            try
            {
                int width = 1;
                int height = 0;
                foreach (Page page in m_document.Pages)
                {
                    Bitmap bitmap = PageRenderer.Render(page, Resolution);
                    pages.Add(bitmap);
                    width = Math.Max(width, bitmap.Width);
                    height += bitmap.Height;
                }
                using (Bitmap result = new Bitmap(width, Math.Max(1, height)))
                {
                    result.SetResolution(Resolution, Resolution);
                    using (Graphics graphics = Graphics.FromImage(result))
                    {
                        graphics.Clear(Color.White);
                        int top = 0;
                        foreach (Bitmap page in pages)
                        {
                            graphics.DrawImageUnscaled(page, 0, top);
                            top += page.Height;
                        }
                    }
                    result.Save(filePath, format);
                }
            }
            finally
            {
                foreach (Bitmap page in pages)
                {
                    page.Dispose();
                }
            }
        }
    }
}
