using System;

namespace Bentley.Civil.MX.StyleSetReader
{
    /// <summary>
    /// The MXStyleHeader Class Represents an Underground Utilities header.
    /// </summary>
    public class MXStyleHeader : IDisposable
    {
        /// <summary>
        /// Holds one feature's names, level data and by-level values, together with the styles
        /// parsed from its draw codes. After SetDrawCode, every style accessor returns a non-null
        /// object.
        /// </summary>
        private Int32   m_microstationLevelNumber;
        private String  m_name;					// the feature name (string name)
        private String  m_partialName;			    // the index name
        private String  m_subRef;				    // representing the dtm part of a string name
        private MXStringType m_stringType = MXStringType.FeatureString;
        private String  m_autoCadGroupedLayerName;    // the autocad group layer name, or underground layer name if only 1 user layer exists
        private String  m_microStationGroupedLevelName;	// the microstation group level name, or underground level name if only 1 user level exists
 
        private bool    m_defaultCADFeature;        // was it the default cad feature line?
        private uint    m_byLevelColour;            // by level colour
        private uint    m_byLevelWeight;            // by level weight
        private String  m_byLevelStyle = "Default";           // by level style
        private double  m_byLevelLineScale = 1.0;   // by level line scale

        private MXLineColor m_lineColor;		    // line strings
        private MXTextColor m_textColor;		    // text strings
        private MXLineStyle m_lineStyle;		    // line strings
        private MXTextStyle m_textStyle;		    // text strings
        private MXMacroSymbol m_macroSymbol;         // point objects
        private mxDrawCodes m_drawCodes;

        private DTMFeatureType m_dtmFeatureType = DTMFeatureType.BreakLine;

        internal MXStyleHeader(String name, String partialName, String subRef, MXStringType stringType,
            String autocadLayerName, String microStationLevelName, Int32 microStationLevelNumber,
            bool defaultCADFeature, uint byLevelColor, uint byLevelWeight, string byLevelStyle, double byLevelLineScale, DTMFeatureType dtmFeatureType)
        {
            this.m_name = name;
            this.m_partialName = partialName;
            this.m_subRef = subRef;
            this.m_stringType = stringType;
            this.m_autoCadGroupedLayerName = autocadLayerName;
            this.m_microStationGroupedLevelName = microStationLevelName;
            this.m_microstationLevelNumber = microStationLevelNumber;
            this.m_defaultCADFeature = defaultCADFeature;
            this.m_byLevelColour = byLevelColor;
            this.m_byLevelWeight = byLevelWeight;
            this.m_byLevelStyle = byLevelStyle;
            this.m_byLevelLineScale = byLevelLineScale;
            this.m_dtmFeatureType = dtmFeatureType;
            // Line colour and line style exist from construction. Text colour, text style and
            // symbol stay null until SetDrawCode runs.
            m_lineColor = new MXLineColor(this);
            m_lineStyle = new MXLineStyle(this);
        }


        /// <summary>
        /// Disposes the header.
        /// </summary>
        public void Dispose()
        {
            // No resources are held, so this only stops the empty finalizer from running.
            GC.SuppressFinalize(this);
        }

		~MXStyleHeader()
        {
        }

        /// <summary>
        /// Gets/Sets the name of the feature.
        /// </summary>
        public String Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Gets the partial name of the feature.
        /// </summary>
        public String PartialName
        {
            get { return m_partialName; }
        }

        /// <summary>
        /// Gets the sub reference.
        /// </summary>
        public String SubReference
        {
            get { return m_subRef; }
        }

        /// <summary>
        /// Gets the string type.
        /// </summary>
        public MXStringType StringType
        {
            get { return m_stringType; }
        }

        /// <summary>
        /// Gets the old grouped level name.
        /// </summary>
        public String MicroStationLevelName
        {
            get { return m_microStationGroupedLevelName; }
        }

        /// <summary>
        /// Gets the old grouped layer name.
        /// </summary>
        public String AutoCadLevelName
        {
            get { return m_autoCadGroupedLayerName; }
        }

        /// <summary>
        /// Gets the ms level id number.
        /// </summary>
        public Int32 MicroStationLevelNumber
        {
            get { return m_microstationLevelNumber; }
        }

        /// <summary>
        /// Gets if was default.
        /// </summary>
        public bool DefaultCADFeature
        {
            get { return m_defaultCADFeature; }
        }

        /// <summary>
        /// Gets the by level Colour.
        /// </summary>
        public uint ByLevelColour
        {
            get { return m_byLevelColour; }
        }

        /// <summary>
        /// Gets the by level weight.
        /// </summary>
        public uint ByLevelWeight
        {
            get { return m_byLevelWeight; }
        }

        /// <summary>
        /// Gets the by level style.
        /// </summary>
        public string ByLevelStyle
        {
            get { return m_byLevelStyle; }
        }

        /// <summary>
        /// Gets the by level line scale.
        /// </summary>
        public double ByLevelLineScale
        {
            get { return m_byLevelLineScale; }
        }

        /// <summary>
        /// Gets the line color.
        /// </summary>
        public MXLineColor LineColor
        {
            get { return m_lineColor; }
        }

        /// <summary>
        /// Gets the line style.
        /// </summary>
        public MXLineStyle LineStyle
        {
            get { return m_lineStyle; }
        }

        /// <summary>
        /// Gets the text color.
        /// </summary>
        public MXTextColor TextColor
        {
            get { return m_textColor; }
        }
        
        /// <summary>
        /// Gets the text style.
        /// </summary>
        public MXTextStyle TextStyle
        {
            get { return m_textStyle; }
        }
        
        /// <summary>
        /// Gets the macro symbol.
        /// </summary>
        public MXMacroSymbol MacroSymbol
        {
            get { return m_macroSymbol; }
        }

        /// <summary>
        /// Gets the dtm feature type.
        /// </summary>
        public DTMFeatureType DTMFeatureType
        {
            get { return m_dtmFeatureType; }
        }

        internal void SetDrawCode(ref mxDrawCodes drawCode)
        {
            // The codes are stored before parsing, and parsing replaces any styles it finds.
            m_drawCodes = drawCode;
            ParseDrawCode(ref drawCode);
        }

        private void ParseDrawCode(ref mxDrawCodes drawCode)
        {
            // Only the first occurrence of each kind is parsed. A later duplicate is skipped
            // without consuming its "001" line, which then reaches the switch as code 1 and is
            // ignored.
            bool foundLineColor = false;
            bool foundLineStyle = false;
            bool foundTextColor = false;
            bool foundTextStyle = false;
            bool foundSymbol = false; // either 861 or 863
            string[] codeLines = drawCode.CodeLines;
            for (int i = 0; i < codeLines.Length; i++)
            {
                string line = codeLines[i];
                // everything found, stop
                if (foundLineColor && foundLineStyle && foundTextColor && foundTextStyle && foundSymbol)
                    break;
                if (line == "\r\n")
                    continue;
                if (line.Length < 3)
                    continue;
                String codeString = line.Substring(0, 3);
                if (codeString == "000" || codeString == "   ")
                    continue;
                String code = line.Trim();
                try
                {
                    // Only NullReferenceException is caught here. A code that is not numeric, such
                    // as "ABC", makes Convert throw FormatException out of this method.
                    switch (Convert.ToInt32(codeString))
                    {
                        case 805:
                            if (!foundLineColor)
                            {
                                MXLineColor newLineColor = new MXLineColor(this);
                                // i is passed by reference, so the parser moves it to the last
                                // line it consumed and the loop's i++ continues from there.
                                bool ok = newLineColor.ParseOptions(code, codeLines, ref i);
                                if (ok)
                                {
                                    m_lineColor = newLineColor;
                                    foundLineColor = true;
                                }
                            }
                            break;
                        case 810:
                            if (!foundLineStyle)
                            {
                                MXLineStyle newLineStyle = new MXLineStyle(this);
                                bool ok = newLineStyle.ParseOption(code, codeLines, ref i);
                                if (ok)
                                {
                                    m_lineStyle = newLineStyle;
                                    foundLineStyle = true;
                                }
                            }
                            break;
                        case 806:
                            if (!foundTextColor)
                            {
                                MXTextColor newTextColor = new MXTextColor(this);
                                bool ok = newTextColor.ParseOption(code, codeLines, ref i);
                                if (ok)
                                {
                                    m_textColor = newTextColor;
                                    foundTextColor = true;
                                }
                            }
                            break;
                        case 808:
                            if (!foundTextStyle)
                            {
                                MXTextStyle newTextStyle = new MXTextStyle();
                                bool ok = newTextStyle.ParseOptions(code, codeLines, ref i);
                                if (ok)
                                {
                                    m_textStyle = newTextStyle;
                                    foundTextStyle = true;
                                }
                            }
                            break;
                        case 861:
                            // 861 and 863 share one flag, so whichever symbol line comes first
                            // wins.
                            if (!foundSymbol)
                            {
                                MXMacroSymbol newMacroSymbol = new MXMacroSymbol(this);
                                bool ok = newMacroSymbol.ParseOptions861(code, codeLines, ref i);
                                if (ok)
                                {
                                    m_macroSymbol = newMacroSymbol;
                                    foundSymbol = true;
                                }
                            }
                            break;
                        case 863:
                            if (!foundSymbol)
                            {
                                MXMacroSymbol newMacroSymbol = new MXMacroSymbol(this);
                                bool ok = newMacroSymbol.ParseOptions863(code, codeLines, ref i);
                                if (ok)
                                {
                                    m_macroSymbol = newMacroSymbol;
                                    foundSymbol = true;
                                }
                            }
                            break;
                        case 807:	/* feature line colour is parsed separately */
                            break;
                        case 809:	/* feature line style is parsed separately */
                            break;
                        case 862:	/* feature symbol is parsed elsewhere */
                            break;
                    }
                }
                catch (NullReferenceException )
                {
                    // After the break, parsing carries on from wherever i was left, including any
                    // advance made by the parser that threw.
                    System.Diagnostics.Debugger.Break();
                }
            }

            // makes sure the structure is filled properly, by assuming any defaults necessary
            if (m_lineColor == null)
            {
                m_lineColor = new MXLineColor(this);
                m_lineColor.AssumeDefaults();
            }
            if (m_lineStyle == null)
            {
                m_lineStyle = new MXLineStyle(this);
                m_lineStyle.AssumeDefaults();
            }
            if (m_macroSymbol == null)
            {
                // Any style not found gets an instance with defaults, so callers can read all five
                // without null checks.
                m_macroSymbol = new MXMacroSymbol(this);
                m_macroSymbol.AssumeDefaults();
            }
            if (m_textColor == null)
            {
                m_textColor = new MXTextColor(this);
                m_textColor.AssumeDefaults();
            }
            if (m_textStyle == null)
            {
                m_textStyle = new MXTextStyle();
                m_textStyle.AssumeDefaults();
            }
 
        }
            

    }
}
