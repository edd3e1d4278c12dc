using System;
using System.Text;
using System.Globalization;

namespace Bentley.Civil.MX.StyleSetReader
{
    /// <summary>
    /// The MXLineColor class stores the data for an Underground Utilities line style.
    /// </summary>
    public class MXLineColor
    {
        /// <summary>
        /// Parse the options.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lines"></param>
        /// <param name="currentLine"></param>
        /// <returns></returns>
        internal bool ParseOptions(string line, string[] lines, ref int currentLine)
        {
            // Fields 1, 4 and 7 hold the colour number, line thickness and all-lines flag. An
            // empty field keeps the initial value (colour 1, thickness 1.0, all lines true). A
            // non-numeric field makes Convert throw, and ParseDrawCode catches only
            // NullReferenceException.
            string[] results = MXStyleTools.AssignFields(line);
            if (!String.IsNullOrEmpty(results[1]))
                m_color = Convert.ToInt32(results[1]);
            if (!String.IsNullOrEmpty(results[4]))
                m_lineWeight = Convert.ToDouble(results[4], CultureInfo.InvariantCulture);
            if (!String.IsNullOrEmpty(results[7]))
                m_allLines = (results[7] == "1");
            // Look ahead for an optional "001" line that carries the MicroStation override for
            // this element. Blank, short, "000" and three-space lines in between are passed over.
            for (int i = currentLine+1; i < lines.Length; i++)
            {
                // currentLine is the caller's loop index, so it is left on the last line this
                // element consumed and the caller's i++ resumes after it. When no lines follow, it
                // stays unchanged.
                currentLine = i;
                line = lines[i];
                if (line == "\r\n")
                    continue;
                if (line.Length < 3)
                    continue;
                String codeString = line.Substring(0, 3);
                if (codeString == "000" || codeString == "   ")
                    continue;
                String code = line.Trim();
                // check for microstation overrides...
                if (codeString == "001")
                {
                    results = MXStyleTools.AssignFields(code);
                    // A "001" line with no value fields is ignored and the scan goes on.
                    if (results.Length <= 1)
                        continue;
                    // Once an override is read, Color and LineWeight return the MicroStation
                    // values instead of the mapped underground ones.
                    m_microStationOverride = true;
                    m_microstationColor = Convert.ToUInt32(results[1]);
                    // uint.MaxValue in the colour or weight field marks by-level. The value itself
                    // is still stored and is what Color or LineWeight returns.
                    if (m_microstationColor == uint.MaxValue)
                        m_byLevelColor = true;
                    m_microstationLineWeight = Convert.ToUInt32(results[2]);
                    if (m_microstationLineWeight == uint.MaxValue)
                        m_byLevelWeight = true;
                    // Only the first override line after the element is used.
                    break;
                }
                else // got onto a new element, so get back a bit!
                {
                    // Any other code starts the next element. Stepping back one makes the caller's
                    // i++ land on that line, so it is parsed in its own right.
                    currentLine = currentLine-1;
                    break;
                }
            }
            // Always true, so the caller always keeps this instance once parsing returns.
            return true;
        }

        /// <summary>
        /// Set the microstation color.
        /// </summary>
        /// <param name="color"></param>
        public void SetColor(uint color)
        {
            // Stores the colour as given and its underground colour number. The override flag is
            // not set here, so Color returns this value only when an override was already parsed
            // or defaults were assumed.
            m_microstationColor = color;
            m_color = MXStyleTools.GetMXColorFromColor(Convert.ToInt32(color));
        }

        /// <summary>
        /// Gets if this was a default...
        /// </summary>
        public bool IsDefault
        {
            get { return m_isDefault; }
        }

        /// <summary>
        /// Defaults are expressed as a by-level override. Color and LineWeight both return
        /// uint.MaxValue and both by-level flags are true, while MXColor and MXLineWeight read 1
        /// and 1.0.
        /// </summary>
        internal void AssumeDefaults()
        {
            m_isDefault = true;
            m_color = 1;
            m_lineWeight = 1.0;
            m_byLevelColor = true;
            m_byLevelWeight = true;
            m_microStationOverride = true;
            m_microstationColor = uint.MaxValue;
            m_microstationLineWeight = uint.MaxValue;
        }

        /// <summary>
        /// The return values of the two map calls are not kept here.
        /// </summary>
        internal MXLineColor(MXStyleHeader header)
        {
            m_header = header;
            MXStyleTools.GetMXColorMap();
            MXStyleTools.GetMXLineWidthMap();
        }
        ~MXLineColor()
        {
        }

        /// <summary>
        /// Gets the line color.
        /// </summary>
        public uint Color
        {
            // The override wins even when its colour is uint.MaxValue. The underground colour
            // number is mapped only when there is no override.
            get 
            {
                if (this.m_microStationOverride)
                    return m_microstationColor;
                else
                    return MXStyleTools.GetColorFromMXColor(Convert.ToInt32(m_color));
                }
        }

        /// <summary>
        /// Gets if the line is by level color.
        /// </summary>
        public bool ByLevelColor
        {
            get { return m_byLevelColor; }
        }

        /// <summary>
        /// Gets if the line is by level weight.
        /// </summary>
        public bool ByLevelWeight
        {
            get { return m_byLevelWeight; }
        }

        /// <summary>
        /// Gets the line weight.
        /// </summary>
        public uint LineWeight
        {
            // Same precedence as Color: the MicroStation weight, possibly uint.MaxValue for
            // by-level, wins over the mapped thickness.
            get 
            {
                if (m_microStationOverride)
                    return m_microstationLineWeight;
                else
                return MXStyleTools.GetLineWeightFromMXLineThickness(m_lineWeight);
            }
        }

        /// <summary>
        /// Gets the underground line color.
        /// </summary>
        public int MXColor
        {
            get { return m_color; }
        }

        /// <summary>
        /// Gets the underground line weight/thickness.
        /// </summary>
        public Double MXLineWeight
        {
            get { return Convert.ToDouble(m_lineWeight); }
        }

        private bool	m_microStationOverride;			// overridden in microstation?
        private uint	m_microstationColor;			// in microstation's RGB
	    private uint	m_microstationLineWeight;		// in microstation's line weight

        private MXStyleHeader m_header;
        private bool    m_byLevelColor;		    // by_level colour?
        private bool    m_byLevelWeight;		    // by_level line weight?
        private bool    m_isDefault;                // was it default?
	    private bool	m_allLines = true;		// made of at least one underground line
        /// <summary>
        /// The initial values below are what a parsed element keeps for any field left empty.
        /// </summary>
        private double  m_lineWeight = 1.0;		// identifies the underground line thickness
	    private int	    m_color = 1;			// identifies the underground line colour/attr number
    }

    /// <summary>
    /// The MXLineStyle class stores the data for an Underground Utilities line style.
    /// </summary>
    public class MXLineStyle
    {
        #region LineStyleTypes ENUM

        /// <summary>
        /// Defines the three different types of Underground Utilities Line Styles.
        /// </summary>
        public enum mxLineStyle
        {
            /// <summary>The default line style.</summary>
            Default = 0,
            /// <summary>Used for dashed lines.</summary>
            DashedLine = 1,
            /// <summary>Used for link macros.</summary>
            MacroLine = 2,
        }
        #endregion 

        private mxLineStyle m_lineStyleType;
        private bool    m_microStationOverride;		// was an override cut in microstation?
        private MXStyleHeader m_header;
        private bool    m_byLevel;		            // by level?
        private bool    m_isDefault;                // was it default?

        /// <summary>
        /// Gets the underground first line length for dashed lines, or 0
        /// </summary>
        public double MXFirstLineLength
        {
            get 
            {
                // Lengths are kept as the text read from the style. An empty string reads as 0,
                // and any other text must parse as a double. A fresh instance reads "1", while
                // AssumeDefaults clears them so they read 0.
                if (m_firstLineLength.Length != 0)
                    return Convert.ToDouble(m_firstLineLength, CultureInfo.InvariantCulture);
                else 
                    return 0;
            }
        }

        /// <summary>
        /// Gets the underground second line length for dashed lines, or 0
        /// </summary>
        public double MXSecondLineLength
        {
            get 
            {
                if (m_secondLineLength.Length != 0)
                    return Convert.ToDouble(m_secondLineLength, CultureInfo.InvariantCulture);
                else 
                    return 0;
            }
        }

        /// <summary>
        /// Gets the underground first gap length for dashed lines, or 0
        /// </summary>
        public double MXFirstGapLength
        {
            get 
            {
                if (m_firstGapLength.Length != 0)
                    return Convert.ToDouble(m_firstGapLength, CultureInfo.InvariantCulture);
                else 
                    return 0;
            }
        }

        /// <summary>
        /// Gets the underground second gap length for dashed lines, or 0
        /// </summary>
        public double MXSecondGapLength
        {
            get 
            {
                if (m_secondGapLength.Length != 0)
                    return Convert.ToDouble(m_secondGapLength, CultureInfo.InvariantCulture);
                else 
                    return 0;
            }
        }

        /// <summary>
        /// Gets the underground rotation for dashed lines, or 0.
        /// </summary>
        public double MXRotation
        {
            get 
            {
                if (m_rotation.Length > 0)
                    return Convert.ToDouble(m_rotation, CultureInfo.InvariantCulture);
                else                 
                    return 0;
            }
        }

        /// <summary>
        /// Gets the underground macro depth dimension for macro lines,
        /// or 0.
        /// </summary>
        public int MXDepthDimension
        {
            get 
            {
                // Read as an integer, so "10" gives 10 but a value such as "2.5" makes Convert
                // throw.
                if (m_depthDimension.Length > 0)
                    return Convert.ToInt32(m_depthDimension);
                else 
                    return 0;
            }
        }

        /// <summary>
        /// Gets the underground macro pattern length for macro lines,
        /// or 0.
        /// </summary>
        public int MXPatternLength
        {
            get 
            {
                if (m_patternLength.Length > 0)
                    return Convert.ToInt32(m_patternLength);
                else 
                    return 0;
            }
        }

        /// <summary>
        /// Gets the underground pattern depth for macro lines,
        /// or 0.
        /// </summary>
        public double MXPatternDepth
        {
            get 
            {
                if (m_patternDepth.Length > 0)
                    return Convert.ToDouble(m_patternDepth, CultureInfo.InvariantCulture);
                else 
                    return 0;
            }
        }

        /// <summary>
        /// Gets the underground macro scale for macro lines,
        /// or 0.
        /// </summary>
        public double MXScale
        {
            get 
            {
                if (m_scale.Length > 0)
                    return Convert.ToDouble(m_scale, CultureInfo.InvariantCulture);
                else 
                    return 0;
            }
        }

        /// <summary>
        /// Gets the underground drawn length for macro lines,
        /// or 0.
        /// </summary>
        public double MXDrawnLength
        {
            get 
            {
                if (m_drawnLength.Length > 0)
                    return Convert.ToDouble(m_drawnLength, CultureInfo.InvariantCulture);
                else 
                    return 0;
            }
        }

        /// <summary>
        /// Gets the underground Line Style.
        /// </summary>
        public mxLineStyle MXLineStyleType
        {
            get 
            {
                return m_lineStyleType;
            }
        }

        /// <summary>
        /// Gets/Sets the Microstation line style index
        /// </summary>
        public string LineStyle
        {
            // With an override this is the MicroStation style text, which is "2147483647" when by
            // level. Otherwise it is the index or the mapped macro style name kept in m_lineStyle.
            get 
            {
                if (m_microStationOverride)
                    return m_microStationLineStyle;
                else
                    return m_lineStyle;
            }
            // Only the non-override value is written, so after an override the new value is not
            // seen through the getter.
            set
            {
                m_lineStyle = value;
            }
        }

        /// <summary>
        /// Gets the microstation line style scale factor.
        /// </summary>
        public double LineScale
        {
            get 
            {
                // Without an override the underground scale text is converted on every read. It
                // starts as "1.0", and only a MACR line changes it.
                if (m_microStationOverride)
                    return m_microStationLineScale;
                else
                    return Convert.ToDouble(m_scale, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets if this was by level...
        /// </summary>
        public bool ByLevel
        {
            get { return m_byLevel; }
        }

        /// <summary>
        /// Parse the options
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lines"></param>
        /// <param name="currentLine"></param>
        /// <returns></returns>
        internal bool ParseOption(string line, string[] lines, ref int currentLine)
        {
            // Field 1 selects the kind: "DASH", "MACR", or anything else for a default line.
            string[] results = MXStyleTools.AssignFields(line);

            // Dash fields are 5 first line, 6 first gap, 7 rotation, 8 second line and 9 second
            // gap. Empty fields keep the initial "1" lengths and "0.0" rotation.
            if (results[1] == "DASH")
            {
                if (!String.IsNullOrEmpty(results[5]))
                    m_firstLineLength = results[5];
                if (!String.IsNullOrEmpty(results[6]))
                    m_firstGapLength = results[6];
                if (!String.IsNullOrEmpty(results[8]))
                    m_secondLineLength = results[8];
                if (!String.IsNullOrEmpty(results[9]))
                    m_secondGapLength = results[9];
                if (!String.IsNullOrEmpty(results[7]))
                    m_rotation = results[7];
                m_lineStyleType = mxLineStyle.DashedLine;
                // default to a dashed line... index 3.
                m_lineStyle = "3";
            }
            else if (results[1] == "MACR")
            {
                // For macro lines, field 2 is the macro name. It is stored as the line style and
                // may be replaced below by the mapped MicroStation style name.
                m_lineStyle = results[2];
                if (!String.IsNullOrEmpty(results[4]))
                    m_depthDimension = results[4];
                if (!String.IsNullOrEmpty(results[5]))
                    m_patternLength = results[5];
                if (!String.IsNullOrEmpty(results[6]))
                    m_patternDepth = results[6];
                if (!String.IsNullOrEmpty(results[7]))
                    m_scale = results[7];
                if (!String.IsNullOrEmpty(results[8]))
                    m_drawnLength = results[8];
                m_lineStyleType = mxLineStyle.MacroLine;
            }
            else 
            {
                m_lineStyleType = mxLineStyle.Default;
                // default to a default line... index 0.
                m_lineStyle = "0";
            }

            for (int i = currentLine + 1; i < lines.Length; i++)
            {
                currentLine = i;
                line = lines[i];
                if (line == "\r\n")
                    continue;
                if (line.Length < 3)
                    continue;
                String codeString = line.Substring(0, 3);
                if (codeString == "000" || codeString == "   ")
                    continue;
                String code = line.Trim();
                // check for microstation overrides...
                if (codeString == "001")
                {
                    results = MXStyleTools.AssignFields(code);
                    // Fields 1 and 2 are both read, so a shorter "001" line is ignored and the
                    // scan continues.
                    if (results.Length <= 2)
                        continue;
                    m_microStationOverride = true;
                    m_microStationLineStyle = results[1];
                    // The int.MaxValue text marks by-level. The scale field is then not read and
                    // stays 1.0.
                    if (m_microStationLineStyle == "2147483647")
                        m_byLevel = true;
                    else
                        m_microStationLineScale = Convert.ToDouble(results[2], CultureInfo.InvariantCulture);
                    break;
                }
                else // got onto a new element, so get back a bit!
                {
                    currentLine = currentLine - 1;
                    break;
                }
            }

            String msLineStyle;
            // Only macro lines without an override are mapped, since an override already names the
            // MicroStation style. This has to run after the look-ahead because the override
            // decides whether mapping happens.
            if (!m_microStationOverride && m_lineStyleType == mxLineStyle.MacroLine && GetMXStyle(m_lineStyle, out msLineStyle))
                m_lineStyle = msLineStyle;
            

            return true;
        }

        /// <summary>
        /// ANSI marshalling. The buffer size passed must match the StringBuilder capacity, 256
        /// here.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mfm.dll", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
        static extern Int32 GetMXStyle(String mxMacroName, System.Text.StringBuilder msStyleName, Int32 bufferSize);

        /// <summary>
        /// Returns false and hands back the input name when MX is not running, when the native call
        /// reports failure, or when it returns an empty name.
        /// </summary>
        bool GetMXStyle(string mxLineStyle, out string msLineStyle)
        {
            msLineStyle = mxLineStyle;
            if (MXStyleTools.IsMXRunning())
            {
                System.Text.StringBuilder msStyleName = new System.Text.StringBuilder(256);
                Int32 result = GetMXStyle(mxLineStyle, msStyleName, 256);
                // A zero result means success. An empty name is treated as no mapping.
                if (result == 0 && (msStyleName != null && !String.IsNullOrEmpty(msStyleName.ToString())))
                {
                    msLineStyle = msStyleName.ToString();
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Gets if this was a default...
        /// </summary>
        public bool IsDefault
        {
            get { return m_isDefault; }
        }

        /// <summary>
        /// Defaults are a by-level override, so LineStyle returns "2147483647" and LineScale
        /// returns 1.0. Dash and macro values are cleared, so their getters read 0.
        /// </summary>
        internal void AssumeDefaults()
        {
            m_isDefault = true;
            m_lineStyleType = mxLineStyle.Default;
            m_lineStyle = "0";
            m_firstLineLength = "";
            m_secondLineLength = "";
            m_firstGapLength = "";
            m_secondGapLength = "";
            m_depthDimension = "";
            m_patternLength = "";
            m_patternDepth = "";
            m_drawnLength = "";
            m_rotation = "0";
            m_scale = "1.0";

            m_byLevel = true;
            m_microStationOverride = true;
            m_microStationLineStyle = "2147483647";
            m_microStationLineScale = 1.0;

        }

        internal MXLineStyle(MXStyleHeader header)
        {
            m_header = header;
        }
        ~MXLineStyle()
        {
        }

        /// <summary>
        /// Values are held as the text read from the style and converted on each read by the
        /// getters above.
        /// </summary>
        private String	m_firstLineLength = "1";	    // the first line length for dashed lines
        private String	m_secondLineLength = "1";	// the second line length for dashed lines
        private String	m_firstGapLength = "1";    	// the first gap length for dashed lines
        private String	m_secondGapLength = "1";	// the second gap length for dashed lines
        private String	m_depthDimension = "";	    // the depth dimension for macro lines
        private String	m_patternLength = "";	    // the pattern length for macro lines
        private String	m_patternDepth = "";		// the pattern depth for macro lines
        private String	m_drawnLength = "";			// the drawn length for macro lines
	    private String  m_rotation = "0.0";   		// the rotation for dashed lines
        private String	m_scale = "1.0";			// the scale for dashed lines and macro lines

        private String m_lineStyle = "0";		    // microstation line style
        private String m_microStationLineStyle = "Default";				// microstation line style in ms 
        private Double m_microStationLineScale = 1.0;		// microstation line style scale

     
    }
}
