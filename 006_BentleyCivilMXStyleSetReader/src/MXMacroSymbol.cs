/*
 * Holds the symbol part of a style, taken from an 861 macro line or an 863 standard-symbol line
 * whose fields come from MXStyleTools.AssignFields. ParseOptions861 also looks ahead for a
 * following 001 override line and moves the caller's line index. It then converts the angle from
 * degrees to radians. The Height, Width and MicroStation scale getters compute the final
 * dimensions once, through GetSymbolScale, and cache them under m_symbolScaleAssigned. All native
 * lookups run only while MXStyleTools.IsMXRunning() is true; otherwise the parsed values or the
 * fixed fallbacks are returned. AssumeDefaults supplies a standard symbol when no symbol line was
 * parsed.
 */
using System;
using System.Text;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Bentley.Civil.MX.StyleSetReader
{
    /// <summary>
    /// The MXMacroSymbol class stores an Undergound Utilities Macro symbol.
    /// </summary>
    public class MXMacroSymbol
    {
        private String  m_macroCode;			// the macro name
        private Double  m_angle;				// the rotation angle
        private bool    m_microStationOverride;	    // masked by ms style
        private bool    m_macroCodeAssigned;    // have we found the microstation mapping?
        private bool    m_symbolScaleAssigned;  // have we got the microstation scale factor?
        private MXStyleHeader m_header;
        private bool    m_standardSymbol;           // was it one from the standard symbol library?

        private String m_macroNumber = "0";	// macro symbol number
        /// <summary>
        /// Starts as the requested size from the draw code, but for standard symbols and
        /// non-overridden macros GetSymbolScale overwrites width and height with the scaled result
        /// on first access.
        /// </summary>
        private Double m_height = 1.0;		    // the macro symbol height
        private Double m_width = 1.0;		    // the macro symbol width

        private Double m_microStationScaleX = 1.0;		// microstation x scale
        private Double m_microStationScaleY = 1.0;		// microstation y scale
        private Double m_microStationScaleZ = 1.0;		// microstation z scale

        private bool m_isDefault;                // was it default?
        
        /// <summary>
        /// The only import here declared with CharSet.Unicode, so the macro name is marshalled as
        /// wide text, unlike the Ansi imports below.
        /// </summary>
        [DllImport("mfm.dll", CharSet = CharSet.Unicode)]
        public static extern int GetMacroScale(String macroname, Double reqHeight, Double reqWidth, out Double scaleX, out Double scaleY);

        /// <summary>
        /// Fills two caller-sized buffers with a cell library path and a cell name; callers treat a
        /// return of 0 together with a non-empty cell name as a successful mapping.
        /// </summary>
        [DllImport("mfm.dll", CharSet = CharSet.Ansi)]
        public static extern Int32 GetMXSymbol(String mxMacro, System.Text.StringBuilder cellLibraryPath, Int32 cellLibraryLength, System.Text.StringBuilder cellName, Int32 cellNameLength);

        /// <summary>
        /// Writes the current DPF file name into the builder; GetDPFScale treats any nonzero return
        /// as success.
        /// </summary>
        [DllImport("mxcommon.dll", CharSet = CharSet.Ansi, EntryPoint = "_GetCurrentDPFFilename@4", SetLastError = false, ExactSpelling = false)]
        private static extern Int32 getcurrentdpffilename(System.Text.StringBuilder fileName);

        /// <summary>
        /// Reports through dpfEmpty whether the DPF is empty (0) or not (1), and through ret
        /// whether the check worked (0).
        /// </summary>
        [DllImport("VBFORT.dll", CharSet = CharSet.Ansi, EntryPoint="_DPFCIE@16", SetLastError = false, ExactSpelling = false)]
        static private extern void dpfchkemp(string dpfFileName, int dumn, ref int dpfEmpty, ref int ret);

        /// <summary>
        /// Reads the drawing scale for the given page of the DPF into scale, with ret 0 on success.
        /// </summary>
        [DllImport("VBFORT.dll", CharSet = CharSet.Ansi, EntryPoint="_DPFGSC@20", SetLastError = false, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        static private extern void dpfgetscl(string dpfFileName, ref int dumn, ref int currentPage, ref double scale, ref int ret);

        /// <summary>
        /// Looks up a key in a section of the project settings; GetProjectParam accepts a positive
        /// return and GetDPFScale any nonzero return as found.
        /// </summary>
        [DllImport("mepdll.dll", EntryPoint = "_MMDGetKey@16")]
        internal static extern Int32 MMDGetKey(string cSection, string cParam, System.Text.StringBuilder cData, int length);

        /// <summary>
        /// line holds the 861 record itself and currentLine is its index in lines; on return
        /// currentLine points at the last line this method used, so the caller's loop increment
        /// lands on the next unread line.
        /// </summary>
        internal bool ParseOptions861(string line, string[] lines, ref int currentLine)
        {
            // Field 2 is the macro name, 4 the width, 7 the height and 10 the angle in degrees;
            // empty fields keep the defaults of 1.0 for size and 0 for the angle.
            string[] results = MXStyleTools.AssignFields(line);
            if (!String.IsNullOrEmpty(results[2]))
                m_macroCode = results[2];
            if (!String.IsNullOrEmpty(results[4]))
                m_width = Convert.ToDouble(results[4], CultureInfo.InvariantCulture);
            if (!String.IsNullOrEmpty(results[7]))
                m_height = Convert.ToDouble(results[7], CultureInfo.InvariantCulture);
            if (!String.IsNullOrEmpty(results[10]))
                m_angle = Convert.ToDouble(results[10], CultureInfo.InvariantCulture);
            // Looks ahead for an optional 001 override line that belongs to this record.
            for (int i = currentLine+1; i < lines.Length; i++)
            {
                currentLine = i;
                line = lines[i];
                // Blank lines, lines shorter than three characters and lines starting with 000 or
                // three spaces are skipped and do not end the look-ahead.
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
                    // A 001 line with too few fields is skipped rather than ending the search.
                    if (results.Length <= 2)
                        continue;
                    m_microStationOverride = true;
                    // The override scales come from fields 2, 3 and 5, in that order, for X, Y and
                    // Z.
                    m_microStationScaleX = Convert.ToDouble(results[2], CultureInfo.InvariantCulture);
                    m_microStationScaleY = Convert.ToDouble(results[3], CultureInfo.InvariantCulture);
                    m_microStationScaleZ = Convert.ToDouble(results[5], CultureInfo.InvariantCulture);
                    break;
                }
                else // got onto a new element, so get back a bit!
                {
                    // Any other code belongs to the next element, so the index steps back one;
                    // ParseDrawCode then increments it and reads that line as its own code.
                    currentLine = currentLine-1;
                    break;
                }
            }

            // When MX is running, the macro name is replaced at once by the mapped cell name if
            // the lookup succeeds; otherwise the raw macro name stays.
            if (MXStyleTools.IsMXRunning())
            {
                System.Text.StringBuilder cellLibraryPath = new System.Text.StringBuilder(256);
                System.Text.StringBuilder cellLibraryName = new System.Text.StringBuilder(256);
                Int32 result = GetMXSymbol(m_macroCode, cellLibraryPath, 256, cellLibraryName, 256);
                if (result == 0 && (cellLibraryName != null && !String.IsNullOrEmpty(cellLibraryName.ToString())))
                {
                    m_macroCode = cellLibraryName.ToString();
                }

            }

            /* convert the angle to radians... */
            double TWOPI = 6.283185307179586;
            // Degrees to radians, for example 90 degrees gives 90 / 360 × 2π ≈ 1.5708.
            m_angle = (m_angle / 360.0) * TWOPI;

			/* make between -2Pi and 2Pi */
			if (m_angle > TWOPI)
			{
				// Brings the angle back to the range −2π to 2π by whole turns; 450 degrees (2.5π)
				// becomes 0.5π. Exactly 360 degrees is not reduced, because the tests are strict.
				while (m_angle > TWOPI)
					m_angle -= TWOPI;
			}
			else if (m_angle < -TWOPI)
			{
				while (m_angle < -TWOPI)
					m_angle += TWOPI;
			}

            return true;
        }

        /// <summary>
        /// Gets the macro name.
        /// </summary>
        public String MacroCode
        {
            get 
            {
                // Standard symbols are never remapped. A failed lookup leaves m_macroCodeAssigned
                // false, so every later read tries the native mapping again.
                if (!m_macroCodeAssigned && !m_standardSymbol && MXStyleTools.IsMXRunning())
                {
                    System.Text.StringBuilder cellLibraryPath = new System.Text.StringBuilder(256);
                    System.Text.StringBuilder cellLibraryName = new System.Text.StringBuilder(256);
                    Int32 result = GetMXSymbol(m_macroCode, cellLibraryPath, 256, cellLibraryName, 256);
                    if (result == 0 && (cellLibraryName != null && !String.IsNullOrEmpty(cellLibraryName.ToString())))
                    {
                        m_macroCode = cellLibraryName.ToString();
                        m_macroCodeAssigned = true;
                    }
                }
                return m_macroCode;
            }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        public double Height
        {
            get 
            {
                // Reading any of the size or scale getters runs GetSymbolScale once, and the same
                // cached result is shared by all of them.
                if (!m_symbolScaleAssigned)
                    GetSymbolScale();
                return m_height;
            }
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        public double Width
        {
            get 
            {
                if (!m_symbolScaleAssigned)
                    GetSymbolScale();
                return m_width;
            }
        }

        /// <summary>
        /// Gets if microstation overrode...
        /// </summary>
        public bool MicroStationOverride
        {
            get { return m_microStationOverride; }
        }

        /// <summary>
        /// Gets the microstation scale factor in x direction.
        /// </summary>
        public double MicroStationScaleX
        {
            get 
            {
                if (!m_symbolScaleAssigned)
                    GetSymbolScale();
                return m_microStationScaleX;
            }
        }

        /// <summary>
        /// Gets the microstation scale factor in y direction.
        /// </summary>
        public double MicroStationScaleY
        {
            get 
            {
                if (!m_symbolScaleAssigned)
                    GetSymbolScale();
                return m_microStationScaleY;
            }
        }

        /// <summary>
        /// Gets the microstation scale factor in Z direction.
        /// </summary>
        public double MicroStationScaleZ
        {
            get 
            {
                if (!m_symbolScaleAssigned)
                    GetSymbolScale();
                return m_microStationScaleZ;
            }
        }

        /// <summary>
        /// Gets the underground angle.
        /// </summary>
        public double Angle
        {
            get { return m_angle; }
        }

        /// <summary>
        /// Picks one of three paths. Standard symbols get width and height from the sheet-scale
        /// rules. Overridden macros keep their width and height and take X and Y scale from the
        /// macro lookup. Other macros take width and height from that lookup. If the lookup fails,
        /// width and height are made positive.
        /// </summary>
        private void GetSymbolScale()
        {
            if (!m_symbolScaleAssigned)
            {
                Double scaleX, scaleY;
                if (m_standardSymbol)
                {
                    this.GetStandardSymbolScale(m_macroNumber, m_width, m_height, out scaleX, out scaleY);
                    m_width = scaleX;
                    m_height = scaleY;
                }
                else if (m_microStationOverride)
                {
                    // In the override case only the MicroStation X and Y scales change; the Z
                    // scale read from the 001 line is kept.
                    if (this.GetMXMacroScale(m_macroCode, m_width, m_height, out scaleX, out scaleY))
                    {
                        m_microStationScaleX = scaleX;
                        m_microStationScaleY = scaleY;
                    }
                    else
                    {
                        m_width = Math.Abs(m_width);
                        m_height = Math.Abs(m_height);
                    }
                }
                else
                {
                    if (this.GetMXMacroScale(m_macroCode, m_width, m_height, out scaleX, out scaleY))
                    {
                        m_width = scaleX;
                        m_height = scaleY;
                    }
                    else
                    {
                        m_width = Math.Abs(m_width);
                        m_height = Math.Abs(m_height);
                    }
                }
                m_symbolScaleAssigned = true;
            }
        }

        /// <summary>
        /// Returns true only when MX is running and the native call returns 0; otherwise scaleX and
        /// scaleY start as the width and height passed in.
        /// </summary>
        private bool GetMXMacroScale(String macroName, double width, double height, out Double scaleX, out Double scaleY)
        {
            scaleX = width;
            scaleY = height;
            if (MXStyleTools.IsMXRunning())
            {
                // The native routine takes height before width, so the arguments are passed in
                // that order.
                Int32 result = GetMacroScale(macroName, height, width, out scaleX, out scaleY);
                if (result == 0)
                {
                    return true;
                }
            }
            return false;
        }

        // given a standard symbol, retrieve the dimensions according to the units and the drawing scale from the dpf
        private void GetStandardSymbolScale(String standardSymbol, double width, double height, out Double scaleX, out Double scaleY)
        {
            // get/calc the sheet scales for imperial & metric
            scaleX = 1 * width;
            scaleY = 1 * height;

            // mm to cm
            scaleX = scaleX * 10;
            // Width and height are multiplied by 10 here; a width of 2 becomes 20 before the unit
            // and sheet scaling.
            scaleY = scaleY * 10;
            // Used when MX is not running, so a width of 2 ends up as 2 × 10 × 1000 = 20000.
            double dpfscale = 1000;

            if (MXStyleTools.IsMXRunning())
            {
                // The project parameter decides the units; only the exact text "1.0" counts as
                // metric, and anything else, including an empty result, is taken as imperial.
                dpfscale = 0;
                string mxMet2Imp2 =  GetProjectParam("PARAMETER", "MET2IMP2");
                if (mxMet2Imp2 == "1.0") // metric
                {
                  // Metric example: 20 / 100 = 0.2, which with a DPF scale of 1000 gives 200.
                  scaleX = scaleX / 100;// cm to m
                  scaleY = scaleY / 100;// cm to m
                  dpfscale = GetDPFScale(false);
                }
                else // imperial
                {
                    // Imperial example: 20 / 12 ≈ 1.667, which with the fallback scale of 20 gives
                    // about 33.3.
                    scaleX = scaleX / 12; // cm to f
                    scaleY = scaleY / 12; // cm to f
                    dpfscale = GetDPFScale(true);
                }
            }

            scaleX = scaleX * dpfscale;
            scaleY = scaleY * dpfscale;
        }

        /// <summary>
        ///    GetDPFScale gets the scaling factor of the current dgn file 
        ///    for mm to cm 
        /// </summary>
        /// <param name="imperial">True for imperial</param>
        /// <returns></returns>
        private double GetDPFScale(bool imperial)
        {
            // The fallbacks are 20 for imperial and 1000 for metric; they are returned whenever MX
            // is not running or a native step does not succeed.
            Double scale = 0;
            if (imperial)
                scale = 20;
            else
                scale = 1000;
            if (!MXStyleTools.IsMXRunning())
                return scale;

        	System.Text.StringBuilder dpfFileName = new System.Text.StringBuilder(256);
            // res is reused: first as the file-name result, then as the status written back by
            // dpfchkemp.
            int res = getcurrentdpffilename(dpfFileName);
            if (res != 0)
            {
			    string dpfFileNameString = dpfFileName.ToString();
                int dpfEmpty = 0;
			    dpfchkemp(dpfFileNameString, 0, ref dpfEmpty, ref res);
			    if (res == 0)
			    {
				    // For an empty DPF the DRDSCALE project key is preferred and the unit fallback
				    // is used if the key is missing; a non-empty DPF instead reads the scale of
				    // page 1.
				    if (dpfEmpty == 0)
				    {
					    // Attempt retrieving DRDSCALE Key from .mdf
					    System.Text.StringBuilder drdScale = new System.Text.StringBuilder(256);
					    res = MMDGetKey("PARAMETER", "DRDSCALE", drdScale, 256);
					    if (res != 0)
					    {
						    scale = Convert.ToDouble(drdScale.ToString());
                            return scale;
					    }
					    else if (imperial)
                        {
                            scale  = 20;
                            return scale ;
                        }
                        else
                        {
                            scale = 1000;
                            return scale;
                        }
				    }
				    else if (dpfEmpty == 1)
				    {
					    int dumn = 0;
					    int currentPage = 1;
					    dpfgetscl(dpfFileNameString, ref dumn, ref currentPage, ref scale, ref res);
					    if (res == 0)
					    {
						    return scale;
					    }
				    }
			    }
            }
            // Reached when the file name, the empty check or the page-scale read did not succeed,
            // or when dpfEmpty is neither 0 nor 1.
            return scale;
        }

        /// <summary>
        /// query relevant .mdf for parameter value
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetProjectParam(string section, string key)
        {
            System.Text.StringBuilder paramBuffer = new System.Text.StringBuilder(255);
            // Section and key are upper-cased before the lookup; a return of zero or less gives an
            // empty string, and a found value comes back trimmed.
            int iRetval = MMDGetKey(section.ToUpper(), key.ToUpper(), paramBuffer, 255);
            if( iRetval > 0)
            {
                return paramBuffer.ToString().Trim();
            }
            return string.Empty;
        }

        /// <summary>
        /// Parse 863 options.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lines"></param>
        /// <param name="currentLine"></param>
        /// <returns></returns>
        internal bool ParseOptions863(string line, string[] lines, ref int currentLine)
        {
            string[] results = MXStyleTools.AssignFields(line);
            // Field 2 is the standard symbol number; an empty or blank number falls back to "0",
            // so the code becomes MSL_0.
            m_macroNumber = "0";
            if (!String.IsNullOrEmpty(results[2]))
                m_macroNumber = results[2].Trim();
            if (!String.IsNullOrEmpty(results[4]))
            {
                m_width = Convert.ToDouble(results[4], CultureInfo.InvariantCulture);
                // A standard symbol has one size field, so the height is set equal to the width.
                m_height = m_width;
            }

            if (!String.IsNullOrEmpty(results[10]))
                m_angle = Convert.ToDouble(results[10], CultureInfo.InvariantCulture);
            if (String.IsNullOrEmpty(m_macroNumber))
                m_macroNumber = "0";
            // There is no 001 look-ahead and no native mapping here, so currentLine is left on the
            // 863 line itself.
            m_macroCode = "MSL_" + m_macroNumber;
            m_standardSymbol = true;

            /* convert the angle to radians... */
            double TWOPI = 6.283185307179586;
            m_angle = (m_angle / 360.0) * TWOPI;

			/* make between -2Pi and 2Pi */
			if (m_angle > TWOPI)
			{
				while (m_angle > TWOPI)
					m_angle -= TWOPI;
			}
			else if (m_angle < -TWOPI)
			{
				while (m_angle < -TWOPI)
					m_angle += TWOPI;
			}
			
            return true;
        }

        /// <summary>
        /// Gets if it was a standard symbol...
        /// </summary>
        public bool StandardSymbol
        {
            get { return m_standardSymbol; }
        }

        /// <summary>
        /// Gets if this was a default...
        /// </summary>
        public bool IsDefault
        {
            get { return m_isDefault; }
        }

        /// <summary>
        /// Used by ParseDrawCode when no 861 or 863 line was found: a unit-size standard symbol at
        /// zero angle, with the MicroStation override set and all three scales at 1.0.
        /// </summary>
        internal void AssumeDefaults()
        {
            m_isDefault = true;
            m_angle = 0.0;
            m_height = 1.0;
            m_width = 1.0;
            m_standardSymbol = true;
            m_macroCode = "MSL3";
            m_microStationOverride = true;
            m_microStationScaleX = 1.0;
            m_microStationScaleY = 1.0;
            m_microStationScaleZ = 1.0;
        }

        internal MXMacroSymbol(MXStyleHeader header)
        {
            m_header = header;
        }
        ~MXMacroSymbol()
        {
        }
    }
}
