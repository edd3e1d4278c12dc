// Part of the DevExpress.XtraReports stand-in: reads the plain text out of RTF (paragraphs, tabs,
// escaped and Unicode characters; font tables, pictures and other destinations are skipped), and
// wraps plain text as RTF.
using System;
using System.Globalization;
using System.Text;

namespace DevExpress.XtraReports.Native
{
    public static class RtfText
    {
        public static string ToPlainText(string rtf)
        {
            if (string.IsNullOrEmpty(rtf) || !rtf.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal))
            {
                return rtf ?? string.Empty;
            }
            StringBuilder text = new StringBuilder();
            // skipDepth > 0 while inside a destination group whose text is not shown.
            int depth = 0;
            int skipDepth = 0;
            int ucSkip = 1;
            int pendingSkip = 0;
            int i = 0;
            while (i < rtf.Length)
            {
                char c = rtf[i];
                if (c == '{')
                {
                    depth++;
                    i++;
                    if (i + 1 < rtf.Length && rtf[i] == '\\' && rtf[i + 1] == '*' && skipDepth == 0)
                    {
                        skipDepth = depth;
                    }
                    continue;
                }
                if (c == '}')
                {
                    if (skipDepth == depth)
                    {
                        skipDepth = 0;
                    }
                    depth--;
                    i++;
                    continue;
                }
                if (c == '\\')
                {
                    i++;
                    if (i >= rtf.Length)
                    {
                        break;
                    }
                    char next = rtf[i];
                    if (next == '\\' || next == '{' || next == '}')
                    {
                        Append(text, skipDepth, ref pendingSkip, next);
                        i++;
                        continue;
                    }
                    if (next == '\'')
                    {
                        int code;
                        // The two hex digits after \' become the character with that code, so the
                        // byte is read as Latin-1 whatever code page the document declares with
                        // \ansicpg. RTF reads such bytes in the declared code page.
                        if (i + 2 < rtf.Length && int.TryParse(rtf.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                        {
                            Append(text, skipDepth, ref pendingSkip, (char)code);
                        }
                        i += 3;
                        continue;
                    }
                    // Control symbols other than \~ and the escaped \\, \{ and \} print nothing
                    // here. That drops the non-breaking hyphen \_, which RTF shows as a hyphen.
                    if (!char.IsLetter(next))
                    {
                        if (next == '~')
                        {
                            Append(text, skipDepth, ref pendingSkip, ' ');
                        }
                        i++;
                        continue;
                    }
                    int start = i;
                    while (i < rtf.Length && char.IsLetter(rtf[i]))
                    {
                        i++;
                    }
                    string word = rtf.Substring(start, i - start);
                    int paramStart = i;
                    if (i < rtf.Length && (rtf[i] == '-' || char.IsDigit(rtf[i])))
                    {
                        i++;
                        while (i < rtf.Length && char.IsDigit(rtf[i]))
                        {
                            i++;
                        }
                    }
                    int parameter;
                    bool hasParameter = int.TryParse(rtf.Substring(paramStart, i - paramStart), NumberStyles.Integer, CultureInfo.InvariantCulture, out parameter);
                    if (i < rtf.Length && rtf[i] == ' ')
                    {
                        i++;
                    }
                    // There is no case for \bin, so the bytes after \binN are still scanned as RTF
                    // instead of being skipped as N raw bytes, as RTF requires. A brace among
                    // those bytes changes the group depth.
                    switch (word)
                    {
                        case "par":
                        case "line":
                            if (skipDepth == 0) text.Append('\n');
                            break;
                        case "tab":
                            if (skipDepth == 0) text.Append('\t');
                            break;
                        case "uc":
                            ucSkip = hasParameter ? parameter : 1;
                            break;
                        case "u":
                            if (hasParameter)
                            {
                                Append(text, skipDepth, ref pendingSkip, (char)(parameter < 0 ? parameter + 65536 : parameter));
                                pendingSkip = ucSkip;
                            }
                            break;
                        case "fonttbl":
                        case "colortbl":
                        case "stylesheet":
                        case "info":
                        case "pict":
                        case "object":
                        case "header":
                        case "footer":
                            if (skipDepth == 0)
                            {
                                skipDepth = depth;
                            }
                            break;
                    }
                    continue;
                }
                if (c != '\r' && c != '\n')
                {
                    Append(text, skipDepth, ref pendingSkip, c);
                }
                i++;
            }
            return text.ToString().TrimEnd('\n');
        }

        static void Append(StringBuilder text, int skipDepth, ref int pendingSkip, char c)
        {
            if (pendingSkip > 0)
            {
                pendingSkip--;
                return;
            }
            if (skipDepth == 0)
            {
                text.Append(c);
            }
        }

        public static string FromPlainText(string text)
        {
            StringBuilder rtf = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\\f0 ");
            foreach (char c in text ?? string.Empty)
            {
                if (c == '\\' || c == '{' || c == '}')
                {
                    rtf.Append('\\').Append(c);
                }
                else if (c == '\n')
                {
                    rtf.Append("\\par ");
                }
                else if (c == '\r')
                {
                }
                else if (c == '\t')
                {
                    rtf.Append("\\tab ");
                }
                else if (c > 127)
                {
                    rtf.Append("\\u").Append(((int)(short)c).ToString(CultureInfo.InvariantCulture)).Append('?');
                }
                else
                {
                    rtf.Append(c);
                }
            }
            return rtf.Append('}').ToString();
        }
    }
}
