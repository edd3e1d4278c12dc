// Part of the DevExpress.XtraPrinting stand-in: measures text and breaks it into lines, in
// hundredths of an inch, the same way for layout, the preview and the exports.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace DevExpress.XtraPrinting.Native
{
    public static class TextMeasurer
    {
        static Bitmap s_bitmap;
        static Graphics s_graphics;
        static StringFormat s_format;

        /// <summary>
        /// The string format used to measure and draw: typographic, with trailing spaces.
        /// </summary>
        public static StringFormat Format
        {
            get
            {
                if (s_format == null)
                {
                    s_format = (StringFormat)StringFormat.GenericTypographic.Clone();
                    s_format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
                }
                return s_format;
            }
        }

        static Graphics Graphics
        {
            get
            {
                if (s_graphics == null)
                {
                    s_bitmap = new Bitmap(1, 1);
                    s_graphics = System.Drawing.Graphics.FromImage(s_bitmap);
                    s_graphics.PageUnit = GraphicsUnit.Inch;
                    s_graphics.PageScale = 0.01f;
                }
                return s_graphics;
            }
        }

        public static float MeasureWidth(string text, Font font)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0f;
            }
            lock (Format)
            {
                return Graphics.MeasureString(text, font, PointF.Empty, Format).Width;
            }
        }

        public static float LineHeight(Font font)
        {
            return font.GetHeight(GraphicsDpi.HundredthsOfAnInch);
        }

        /// <summary>
        /// Breaks the text into lines no wider than width: at line breaks when multiline, and
        /// between words (or inside a word longer than the width) when wordWrap.
        /// </summary>
        public static List<string> WrapLines(string text, Font font, float width, bool wordWrap, bool multiline)
        {
            List<string> lines = new List<string>();
            if (string.IsNullOrEmpty(text))
            {
                return lines;
            }
            string normalized = text.Replace("\r\n", "\n").Replace('\r', '\n');
            string[] paragraphs = multiline ? normalized.Split('\n') : new string[] { normalized.Replace('\n', ' ') };
            foreach (string paragraph in paragraphs)
            {
                if (!wordWrap || width <= 0 || MeasureWidth(paragraph, font) <= width)
                {
                    lines.Add(paragraph);
                    continue;
                }
                WrapParagraph(paragraph, font, width, lines);
            }
            return lines;
        }

        static void WrapParagraph(string paragraph, Font font, float width, List<string> lines)
        {
            StringBuilder line = new StringBuilder();
            foreach (string word in SplitWords(paragraph))
            {
                string candidate = line.ToString() + word;
                if (MeasureWidth(candidate.TrimEnd(), font) <= width)
                {
                    line.Append(word);
                    continue;
                }
                if (line.Length > 0)
                {
                    lines.Add(line.ToString().TrimEnd());
                    line.Length = 0;
                }
                string rest = word;
                while (rest.Length > 0 && MeasureWidth(rest.TrimEnd(), font) > width)
                {
                    int count = 1;
                    while (count < rest.Length && MeasureWidth(rest.Substring(0, count + 1), font) <= width)
                    {
                        count++;
                    }
                    lines.Add(rest.Substring(0, count));
                    rest = rest.Substring(count);
                }
                line.Append(rest);
            }
            if (line.Length > 0)
            {
                lines.Add(line.ToString().TrimEnd());
            }
        }

        static IEnumerable<string> SplitWords(string paragraph)
        {
            int start = 0;
            for (int i = 0; i < paragraph.Length; i++)
            {
                if (paragraph[i] == ' ')
                {
                    yield return paragraph.Substring(start, i - start + 1);
                    start = i + 1;
                }
            }
            if (start < paragraph.Length)
            {
                yield return paragraph.Substring(start);
            }
        }

        /// <summary>
        /// The height that the text takes at this width, in hundredths of an inch.
        /// </summary>
        public static float MeasureHeight(string text, Font font, float width, bool wordWrap, bool multiline)
        {
            return WrapLines(text, font, width, wordWrap, multiline).Count * LineHeight(font);
        }
    }
}
