/*
 * Holds static conversion tables and the parsers for draw-code option lines. MXStyleTools loads a
 * 256-entry colour map and an ordered line-weight list on first use and caches both in static
 * fields. Each table comes from a data file under the common application data folder, or from an
 * embedded resource when that file is absent. AssignFields turns a comma-separated option line
 * into 11 positional slots, which MXTextColor and MXTextStyle then read. Those two classes read an
 * option line and the lines after it in the same block, moving a shared line cursor passed by ref.
 * Each also provides AssumeDefaults for when no option is present.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Diagnostics;
using System.Globalization;

namespace Bentley.Civil.MX.StyleSetReader
{
    public class MXStyleTools
    {
        /// <summary>
        /// Indexed by MX colour number 0–255. All zeros until GetMXColorMap finishes.
        /// </summary>
        private static uint[] s_colors = new uint[256];
        /// <summary>
        /// Null until GetMXLineWidthMap runs. A non-null value alone marks the list as loaded.
        /// </summary>
        private static ArrayList s_lineWeights = null;
        /// <summary>
        /// Set only after the whole colour file has been read without error.
        /// </summary>
        private static bool s_colorsRead = false;
        /// <summary>
        /// IsMXRunning checks the process only once. Later calls return the cached s_mxRunning.
        /// </summary>
        private static bool s_checkedMXRunning=false;
        private static bool s_mxRunning=false;

        /// <summary>
        /// One row of the line-width file: a line weight and the thickness it maps to.
        /// </summary>
        internal struct MXLineWeight
        {
            public uint LineWeight;
            public double MXLineThickness;

        }

        /// <summary>
        /// Returns at once after a successful load. Every exception is swallowed, so a failed load
        /// leaves s_colorsRead false and the next call tries again, possibly over a partly filled
        /// table.
        /// </summary>
        public static void GetMXColorMap()
        {

            if (s_colorsRead)
                return;

            try
            {
                string file = MXStyleTools.GetApplicationDataFolder();
                file += "\\mfm\\data\\mx_colour_mapping.dat";

                StreamReader s = null;
                if (File.Exists(file))
                {
                    s = File.OpenText(file);
                }
                else
                {
                    // With no file on disk, the copy embedded in the assembly is used.
                    s = MXStyleTools.ReadResourceTextFile("mx_colour_mapping.dat");
                }
                string line = "";
                
                // This first line is read and never processed, because the loop reads again before
                // it checks anything.
                line = s.ReadLine();
                while (line != null)
                {
                    // Reading at the top of the loop means the final null also reaches the checks
                    // below, which skip it.
                    line = s.ReadLine();
                    if (!string.IsNullOrEmpty(line))
                        line = line.Trim();
                    // Blank lines and lines starting with '*' are skipped.
                    if (!string.IsNullOrEmpty(line) && !line.StartsWith("*"))
                    {
                        // The first space-separated token is the colour value and the last is the
                        // index. For example, "123 7" sets s_colors[7] to 123. An index outside
                        // 0–255 throws, and loading stops.
                        string[] values = line.Split(' ');
                        string cStr = values[0];
                        string indxStr = values[values.Length - 1];
                        s_colors[Convert.ToInt32(indxStr)] = Convert.ToUInt32(cStr);

                    }

                }
                try
                {
                    s.Close();
                    // The flag is set only after the whole file is read without error.
                    s_colorsRead = true;
                }
                catch (Exception)
                { }
            }
            catch (Exception)
            { }

        }


        /// <summary>
        /// The resource name is the namespace-style prefix plus the file name. If no such resource
        /// exists, the stream is null and the StreamReader constructor throws
        /// ArgumentNullException.
        /// </summary>
        internal static StreamReader ReadResourceTextFile(string fileName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            Stream s = asm.GetManifestResourceStream("Bentley.Civil.MX.StyleSetReader.Resources." + fileName);
            return new StreamReader(s);
        }
        /// <summary>
        /// Unlike the colour map, nothing is caught here. s_lineWeights is assigned before reading,
        /// so after a throw partway through, later calls return early with the partial list.
        /// </summary>
        internal static void GetMXLineWidthMap()
        {
            if (s_lineWeights != null)
                return;

            s_lineWeights = new ArrayList();

            string file = MXStyleTools.GetApplicationDataFolder();
            file += "\\mfm\\data\\mx_line_widths.dat";

            StreamReader s = null;
            if (File.Exists(file))
            {
                s = File.OpenText(file);
            }
            else
            {
                s = MXStyleTools.ReadResourceTextFile("mx_line_widths.dat");
            }
            string line = "";

            line = s.ReadLine();
            while (line != null)
            {
                string firstChar = "";

                // Used below to test whether a line's first character is a digit.
                char[] oneToZero = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' };
                if (line.Length > 0)
                {
                    firstChar = line.Substring(0, 1);
                }
                else
                    firstChar = "";


                // Only lines starting with a digit are data. For example, "3 0.5" gives LineWeight
                // 3 and thickness 0.5. All other lines are skipped.
                if (firstChar.IndexOfAny(oneToZero, 0) >= 0)
                {
                    // Splits at the first space. A data line without a space makes IndexOf return
                    // -1, and Substring throws.
                    string LineWeight = line.Substring(0, line.IndexOf(" "));
                    uint lw = Convert.ToUInt32(LineWeight);
                    string Thickness = line.Substring(line.IndexOf(" ")+1).Trim();
                    double mxThick = Convert.ToDouble(Thickness, CultureInfo.InvariantCulture);


                    MXLineWeight  weight;
                    weight.LineWeight = lw;
                    weight.MXLineThickness = mxThick;

                    // Entries keep file order. The thickness lookup below finds the nearest lower
                    // value only if the file lists thickness in ascending order.
                    s_lineWeights.Add(weight);

                    line = s.ReadLine();

                }
                else
                {
                    line = s.ReadLine();
                    continue;
                }

            }

            s.Close();
        }

        /// <summary>
        /// Returns the weight of the entry just before the first thickness larger than the input.
        /// With thicknesses 0.0, 0.25 and 0.5 and weights 0, 1 and 2, an input of 0.3 finds 0.5 at
        /// index 2, steps back to index 1 and returns 1.
        /// </summary>
        internal static uint GetLineWeightFromMXLineThickness(double ThickNess)
        {
            if (s_lineWeights == null)
                MXStyleTools.GetMXLineWidthMap();

            MXLineWeight weight;
            for (int i = 0; i < s_lineWeights.Count; i++)
            {
                weight = (MXLineWeight)s_lineWeights[i];

                if (weight.MXLineThickness > ThickNess)
                {
                    i--;
                    // An input below the first thickness steps back to index -1, which is clamped
                    // to the first entry.
                    if (i < 0)
                        i = 0;

                    weight = (MXLineWeight)s_lineWeights[i];
                    return weight.LineWeight;
                }
            }
            // An input at or above every thickness gives the last entry.
            weight = (MXLineWeight)s_lineWeights[s_lineWeights.Count - 1];
            return weight.LineWeight;
        }
        
        /// <summary>
        /// Needs an exact weight match. Any other weight returns the last entry's thickness.
        /// </summary>
        internal static double GetMXLineThicknessFromLineWeight(int Weight)
        {
            if (s_lineWeights == null)
                MXStyleTools.GetMXLineWidthMap();

            MXLineWeight weight;
            for (int i = 0; i < s_lineWeights.Count; i++)
            {
                weight = (MXLineWeight)s_lineWeights[i];

                if (weight.LineWeight == Weight)
                {
                    return weight.MXLineThickness;
                }
            }

            weight = (MXLineWeight)s_lineWeights[s_lineWeights.Count - 1];
            return weight.MXLineThickness;
        }

        /// <summary>
        /// Reverse lookup that scans from index 1, so index 0 is never returned. With no match, the
        /// result is 1. The int is compared with the uint after both are widened, so a negative
        /// Color never matches.
        /// </summary>
        internal static int GetMXColorFromColor(int Color)
        {
            for (int i = 1; i < s_colors.Length; i++)
            {
                if (s_colors[i] == Color)
                    return i;
            }

            return 1;
        }


        /// <summary>
        /// Only indices 1–255 read the table. 0 and out-of-range values return the literal 1, not a
        /// table entry.
        /// </summary>
        public static uint GetColorFromMXColor(int Color)
        {
            if (Color > 0 && Color < 256)
                return s_colors[Color];
            else
                return 1;
        }

        /// <summary>
        /// Maps a style number with a switch. An input of 0, or any value not listed, also returns
        /// 0.
        /// </summary>
        public static int GetStyleFromMXStyle(int style)
        {
            //LINE_CODE 0-2) Styles - Style 0 is solid - but the map is:
            // 0 solid
            // 1 dotted
            // 2 dashed
            // 3 longdash
            // 4 chain
            // 5 chaindash

            int styleReturn = style;
            switch (styleReturn)
            {
                case 1:
                    return 0;
                case 2:
                    return 3;
                case 3:
                    return 2;
                case 4:
                    return 4;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Convert an options line to individual fields, also accounting for multiple numbers in a row
        /// </summary>
        /// <param name="option">Options line</param>
        /// <returns>String array of eleven fields</returns>
        internal static string[] AssignFields(string option)
        {
            //microstation V7 adds the follwoing key to each line 
            // 0:change colour table, 1:change line weight	2:change text style
            //3:change line style, 4:level, 5:colour, 6:weight,7:style

            //microstation v8 adds the follwoing new fields:
            //8:level, 9:color, 10:weight, 11:style
            //12:15:text colour, 16:25 overrides


            //we will perform some backward compatibility checks here...
            string[] options = option.Split(',');

            //  go through the list and see what fields hace a = (equals) to them - 
            //  this tells us which ones we need to use to skip
            int count = 0;
            // Always 11 slots, indices 0–10. Slots not filled stay null, which is why callers test
            // them with IsNullOrEmpty.
            string[] parsed = new string[11];//always 0 to 10

            // A plain field goes into the next slot. A field "n=value" jumps to slot n, and
            // filling continues from n+1. For example, "A,B,5=C,D" fills [0]=A, [1]=B, [5]=C and
            // [6]=D. Writing past slot 10 throws IndexOutOfRangeException.
            foreach (string opt in options)
            {
                // Requires '=' after the first character. A field that starts with '=' is stored
                // whole as plain text, and text before '=' that is not a number throws
                // FormatException.
                if (opt.IndexOf("=") > 0)
                {
                    count = Convert.ToInt32(opt.Substring(0, opt.IndexOf("=")));
                    parsed[count] = opt.Substring(opt.IndexOf("=") + 1);
                    count++;
                }
                else
                {
                    parsed[count] = opt;
                    count++;
                }
            }

            return parsed;
        }

        /// <summary>
        /// A fixed subfolder of the machine-wide application data folder. Both data file paths are
        /// built from it.
        /// </summary>
        internal static string GetApplicationDataFolder()
        {
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            dir += "\\Bentley\\MX V8i (SELECTseries 3)";
            return dir;
        }

        /// <summary>
        /// Scans the current process's loaded modules for the name, comparing case-insensitively,
        /// and caches the result for later calls.
        /// </summary>
        internal static bool IsMXRunning()
        {
            //check if mfm.dll is loaded into the current process
            //If so we are running inside mx
            if (!MXStyleTools.s_checkedMXRunning)
            {
                s_checkedMXRunning = true;
                ProcessModuleCollection col = Process.GetCurrentProcess().Modules;
                foreach (ProcessModule p in col)
                {
                    if (p.ModuleName.ToLower() == "mfm.dll")
                    {
                        s_mxRunning = true;
                        return true;
                    }
                }
                s_mxRunning = false;
            }
            return s_mxRunning;
        }
    }

    /// <summary>
    /// The text colour is either an MX index mapped through the colour table, or an override colour
    /// read from a following "001" line.
    /// </summary>
    public class MXTextColor
    {
        private bool m_microStationOverride;
        private uint m_microStationTextColor;
        private MXStyleHeader m_header;
        private bool m_byLevel;
        private bool m_isDefault;

        /// <summary>
        /// Index 1 is used when no option sets one.
        /// </summary>
        private int m_textColor = 1;
        /// <summary>
        /// A colour's index is its position in this array. Names are matched on their first four
        /// letters.
        /// </summary>
        private string[] m_textColors = new string[] { "BLACK", "RED", "GREEN", "BLUE", "CYAN", "YELLOW", "ORANGE", "PINK", "PALE", "GREY" };

        /// <summary>
        /// Loads the colour map so that Color can translate m_textColor.
        /// </summary>
        internal MXTextColor(MXStyleHeader header)
        {
            m_header = header;
            MXStyleTools.GetMXColorMap();

        }


        /// <summary>
        /// The current overridden values or the microstation value for the text colour
        /// </summary>
        public uint Color
        {
            // The override colour, when set, wins over the table value. After AssumeDefaults, this
            // gives UInt32.MaxValue.
            get
            {
                if (m_microStationOverride)
                    return m_microStationTextColor;
                else
                    return MXStyleTools.GetColorFromMXColor(m_textColor);
            }
        }
        /// <summary>
        /// Gets a text colour that indicates use the level colour, not a specific colour.
        /// </summary>
        public bool ByLevel
        {
            get
            {
                return m_byLevel;
            }
        }
        /// <summary>
        /// Gets the MX colour index. Microstation style colour. 
        /// </summary>
        public int MXColor
        {
            get
            {
                return m_textColor;
            }
        }

        /// <summary>
        /// Field 1 holds either a colour number or a colour name. The method then looks forward
        /// through the block for a "001" line with an override colour. It always returns true.
        /// </summary>
        internal bool ParseOption(string line, string[] lines, ref int currentLine)
        {

            string[] fields = MXStyleTools.AssignFields(line);

            if (!string.IsNullOrEmpty(fields[1]))
            {
                string str = fields[1].ToUpper().Trim();

                bool isNumber = true;
                // The value counts as numeric only if every character is a digit.
                for (int i = 0; i < str.Length; i++)
                {
                    if (!char.IsNumber(str.ToCharArray()[i]))
                    {
                        isNumber = false;
                    }
                }

                if (!isNumber)
                {
                    // Compares up to the first four letters. "GREEN" matches "GREE" and gives
                    // index 2. The loop does not break, so the last match wins, and with no match
                    // m_textColor keeps its earlier value.
                    for (int i = 0; i < m_textColors.Length; i++)
                    {
                        if (str.Substring(0, Math.Min(4, str.Length)) == m_textColors[i].Substring(0, Math.Min(4, m_textColors[i].Length)))
                        {
                            m_textColor = i;
                        }
                    }
                }
                else
                    m_textColor = Convert.ToInt32(str);

                // Starts after the current line. It skips the "\r\n" separator elements, lines
                // shorter than 3 characters, and lines keyed "000" or three spaces.
                for (int i = currentLine + 1; i < lines.Length; i++)
                {
                    currentLine = i;
                    line = lines[i];
                    if (line == "\r\n")
                        continue;
                    if (line.Length < 3)
                        continue;
                    string key = line.Substring(0, 3);

                    if (key != "000" && key != "   ")
                    {
                        string rest = line.Trim();

                        // A "001" line carries the override colour in field 1. UInt32.MaxValue in
                        // that field means the level's colour is used, as in AssumeDefaults.
                        if (key == "001")
                        {
                            fields = MXStyleTools.AssignFields(rest);
                            if (fields.Length > 2)
                            {
                                m_microStationOverride = true;
                                m_microStationTextColor = Convert.ToUInt32(fields[1]);
                                if (m_microStationTextColor == UInt32.MaxValue)
                                {
                                    m_byLevel = true;
                                }
                                break;
                            }
                        }
                        else
                        {
                            // Any other key belongs to a later option, so the cursor steps back
                            // one and this line is left unread.
                            currentLine = currentLine - 1;
                            break;
                        }

                    }
                }
            }

            return true;
        }


        /// <summary>
        /// True only after AssumeDefaults has run.
        /// </summary>
        public bool IsDefault
        {
            get { return m_isDefault; }
        }

        /// <summary>
        /// Makes Color return UInt32.MaxValue and sets ByLevel, for when the block has no text
        /// colour option.
        /// </summary>
        internal void AssumeDefaults()
        {
            m_isDefault = true;
            m_textColor = 1;
            m_byLevel = true;
            m_microStationOverride = true;
            m_microStationTextColor = UInt32.MaxValue;
        }
    }

    /// <summary>
    /// Text settings read from one option line and, for true-type text, from the "808" and "001"
    /// lines after it. The field defaults match AssumeDefaults except m_prefixMode, which
    /// AssumeDefaults sets to "N".
    /// </summary>
    public class MXTextStyle
    {
        private bool m_isTTFont;
        private bool m_bold;
        private bool m_italic;
        private bool m_underLine;
        private bool m_strikeOut;
        private bool m_isDefault;

        private string m_fontName = string.Empty;
        private double m_characterHeight = 0.1;
        private double m_chracterWidth = 0.1;
        private double m_characterSpacingRatio = 1;
        private double m_lineSpacingRatio = 1;
        private string m_prefixMode = string.Empty;
        private string m_prefix = string.Empty;
        private string m_thousandSeperator = "0";
        private string m_decimalSeperaror = "0";
        private int m_numberOfDPs = 3;
        private double m_pointSize = 10;
        private double m_characterSpacing = 10;
        private string m_microStationTextStyle = "Default";

        internal MXTextStyle()
        { }
        /// <summary>
        /// The MX Font name for the text. (Internal SOF font) .
        /// </summary>
        public string MXFontName
        {
            get { return m_fontName; }
        }
        /// <summary>
        /// True if it is a TTFont style text (could also be a MicroStation font)
        /// </summary>
        public bool MXIsTTFont
        {
            get { return m_isTTFont; }
        }
        /// <summary>
        /// The height of characters
        /// </summary>
        public double MXCharacterHeight
        {
            get { return m_characterHeight; }
        }
        /// <summary>
        /// The width of characters. Same as height if in MicroStation.
        /// </summary>
        public double MXCharacterWidth
        {
            get { return m_chracterWidth; }
        }
        /// <summary>
        /// The space between lines
        /// </summary>
        public double MXLineSpacingRatio
        {
            get { return m_lineSpacingRatio; }
        }
        /// <summary>
        /// The prefix mode. D=$,F=%, N=none
        /// </summary>
        /// <remarks>(D) prefix $ is placed along the full length of the field
        /// (F) prefix % is placed in the left half of the field to position it against the data before it.
        /// (N) No prefix
        /// </remarks>
        public string MXPrefixMode
        {
            get { return m_prefixMode; }
        }
        /// <summary>
        /// The values before the prefix.
        /// </summary>
        public string MXPrefix
        {
            get { return m_prefix; }
        }
        /// <summary>
        /// The Style of thousands separator " " COMMA PERIOD NONE
        /// </summary>
        public string MXThousandSeperator
        {
            get { return m_thousandSeperator; }
        }
        /// <summary>
        /// The style of decimal seperator. PERIOD COMMA 
        /// </summary>
        public string MXDecimalSeperator
        {
            get { return m_decimalSeperaror; }
        }
        /// <summary>
        /// If the Style of number is enables, this sets the number of decimal places.
        /// </summary>
        public int MXNumberOfDPs
        {
            get { return m_numberOfDPs; }
        }
        /// <summary>
        /// True if the TTF text is bold
        /// </summary>
        public bool MXBold
        {
            get { return m_bold; }
        }
        /// <summary>
        /// True if the TTF text is italic
        /// </summary>
        public bool MXItalic
        {
            get { return m_italic; }
        }
        /// <summary>
        /// True if the TTF text is underlined
        /// </summary>
        public bool MXUnderLine
        {
            get { return m_underLine; }
        }
        /// <summary>
        /// True if the TTF text is strikeout
        /// </summary>
        public bool MXStrikeOut
        {
            get { return m_strikeOut; }
        }
        /// <summary>
        /// The Point size of the TTF text.
        /// </summary>
        public double MXPointSize
        {
            get { return m_pointSize; }
        }
        /// <summary>
        ///  The space between characters
        /// </summary>
        public double MXCharacterSpacing
        {
            get { return m_characterSpacing; }
        }
        /// <summary>
        /// The name of the MicroStation text style from MxStyleMap.dat that matches the MX TTF font name. Used for reporting purposes.
        /// </summary>
        public string MicroStationTextStyle
        {
            get { return m_microStationTextStyle; }
        }

        /// <summary>
        /// Field meanings by slot: [1] font, [2] four packed number-format characters, [4] height,
        /// [5] decimal places, [6] width ratio, [7] spacing ratio, [10] line spacing. It returns
        /// false only when the true-type scan meets an unexpected key.
        /// </summary>
        internal bool ParseOptions(string line, string[] lines, ref int currentLine)
        {
            string[] fields = MXStyleTools.AssignFields(line);

            if (!string.IsNullOrEmpty(fields[1]))
            {
                if (fields[1] == string.Empty)
                    m_fontName = string.Empty;
                else
                {
                    // The prefix tests are case-sensitive. A "TTFN" value sets only the flag, and
                    // the font name then comes from the "001" line after "808".
                    if (fields[1].StartsWith("SOF"))
                        m_fontName = fields[1];
                    else if (fields[1].StartsWith("TTFN"))
                        m_isTTFont = true;
                }
            }


            // Field 2 holds one character each for prefix mode, prefix, thousands separator and
            // decimal separator. For example, "N$ ." gives N, $, space and '.'. A field shorter
            // than 4 characters throws.
            if (!string.IsNullOrEmpty(fields[2]))
            {
                m_prefixMode = fields[2].Substring(0, 1);
                m_prefix = fields[2].Substring(1, 1);
                m_thousandSeperator = fields[2].Substring(2, 1);
                m_decimalSeperaror = fields[2].Substring(3, 1);
            }

            if (!string.IsNullOrEmpty(fields[5]))
            {
                m_numberOfDPs = Convert.ToInt32(fields[5]);
            }

            // The sign is dropped, so -0.25 and 0.25 both give a height of 0.25.
            if (!string.IsNullOrEmpty(fields[4]))
            {
                //in microstation everything is based on the text height. 
                //if the text height is negative then it is text height in MicroStation.

                m_characterHeight = Math.Abs(Convert.ToDouble(fields[4], CultureInfo.InvariantCulture));
            }

            // Width is a ratio of the height parsed just above, so the order matters. A height of
            // -0.25 with a ratio of 0.8 gives a width of 0.2.
            if (!string.IsNullOrEmpty(fields[6]))
            {
                //microstation doesnt support this. But + / - decides wether it is 
                //true type or native microstation mode.
                m_chracterWidth = m_characterHeight * Convert.ToDouble(fields[6], CultureInfo.InvariantCulture);
            }

            if (!string.IsNullOrEmpty(fields[7]))
            {
                m_characterSpacingRatio = Convert.ToDouble(fields[7], CultureInfo.InvariantCulture);
            }

            if (!string.IsNullOrEmpty(fields[10]))
            {
                m_lineSpacingRatio = Convert.ToDouble(fields[10], CultureInfo.InvariantCulture);
            }

            // This scan starts at currentLine itself, not one past it as the other scans do.
            if (m_isTTFont)
            {
                bool found = false; 
                for (int i = currentLine; i < lines.Length; i++)
                {
                    currentLine = i;
                    line = lines[i];
                    if (line == "\r\n")
                        continue;
                    if (line.Length < 3)
                        continue;
                    string key = line.Substring(0, 3);

                    if (key != "000" && key != "   ")
                    {
                        string rest = line.Trim();

                        // Field 1 holds four flag characters at fixed positions. "B-U-" gives bold
                        // and underline. Fewer than four characters throws.
                        if (key == "808")
                        {
                            found = true;
                            fields = MXStyleTools.AssignFields(rest);

                            if (!string.IsNullOrEmpty(fields[1]))
                            {
                                char[] af = fields[1].ToCharArray();
                                m_bold = af[0] == 'B';
                                m_italic = af[1] == 'I';
                                m_underLine = af[2] == 'U';
                                m_strikeOut = af[3] == 'S';
                            }

                            if (!string.IsNullOrEmpty(fields[4]))
                            {
                                m_pointSize = Convert.ToDouble(fields[4], CultureInfo.InvariantCulture);
                            }

                            if (!string.IsNullOrEmpty(fields[7])) 
                            {
                                m_characterSpacing = Convert.ToDouble(fields[7], CultureInfo.InvariantCulture);
                            }
                        }
                        else if (key == "001" && found)
                        {
                            fields = MXStyleTools.AssignFields(rest);
                            if (!string.IsNullOrEmpty(fields[1]))
                            {

                                m_fontName = fields[1];
                            }
                            break;
                        }
                        else
                        {
                            // Any other key, including a "001" before an "808", steps the cursor
                            // back and returns false, so the text-style scan below is skipped.
                            currentLine = currentLine - 1;
                            return false;
                        }
                     }
                   }
                
            }

            // Looks for a "001" line after the cursor and takes field 1 as the text style name. A
            // different key steps the cursor back and leaves m_microStationTextStyle unchanged.
            for (int i = currentLine + 1; i < lines.Length; i++)
            {
                currentLine = i;
                line = lines[i];
                if (line == "\r\n")
                    continue;
                if (line.Length < 3)
                    continue;
                string key = line.Substring(0, 3);

                if (key != "000" && key != "   ")
                {
                    string rest = line.Trim();

                    if ((key == "001"))
                    {
                        fields = MXStyleTools.AssignFields(rest);
                        if (fields.Length > 1)
                        {
                            m_microStationTextStyle = fields[1];
                            break;
                        }
                    }
                    else
                    {
                        currentLine = currentLine - 1;
                        break;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// True only after AssumeDefaults has run.
        /// </summary>
        public bool IsDefault
        {
            get { return m_isDefault; }
        }

        /// <summary>
        /// Restores every field to its default and sets prefix mode to "N", which the constructor
        /// leaves empty.
        /// </summary>
        internal void AssumeDefaults()
        {
            m_isDefault = true;
            m_bold = false;
            m_characterHeight = 0.1;
            m_characterSpacing= 10;
            m_characterSpacingRatio =1;
            m_chracterWidth = 0.1;
            m_decimalSeperaror ="0";
            m_thousandSeperator = "0";
            m_fontName = "";
            m_isTTFont = false;
            m_italic = false;
            m_lineSpacingRatio = 1;
            m_numberOfDPs = 3;
            m_pointSize = 10;
            m_prefix = "";
            m_prefixMode = "N";
            m_strikeOut = false;
            m_underLine = false;
            m_microStationTextStyle = "Default";
        }
    }

}
