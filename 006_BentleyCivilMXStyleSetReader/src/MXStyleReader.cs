/*
 * Reads a style-set text file into MXStyleHeader objects and can attach draw-code blocks to them.
 * Callers use one of the two static factories, which call LoadStyleSet. LoadStyleSet first parses
 * the quoted feature list between the "start %0" and "end %0" marker lines. Unless only features
 * are wanted, it then splits the whole file on "OPTIONS %2" and gives each block to a header, in
 * the order GetMXStyleHeaders returns them. Headers are keyed by their trimmed, upper-cased names.
 * Unknown names and unmatched strings fall back to one static default header, which every reader
 * shares.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Text;

namespace Bentley.Civil.MX.StyleSetReader
{
    public class MXStyleReader
    {
        /// <summary>
        /// Full load: parses the feature headers, then their draw-code blocks.
        /// </summary>
        public static MXStyleReader LoadStyleSetFile(string styleSetFileName)
        {
            MXStyleReader styles = new MXStyleReader();
            styles.LoadStyleSet(styleSetFileName, false);
            return styles;
        }

        /// <summary>
        /// Parses only the feature headers, so SetDrawCode is never called on the returned headers.
        /// </summary>
        public static MXStyleReader LoadStyleSetFeaturesOnly(string styleSetFileName)
        {
            MXStyleReader styles = new MXStyleReader();
            styles.LoadStyleSet(styleSetFileName, true);
            return styles;
        }

        /// <summary>
        /// Private, so instances come only from the two factories, which always call LoadStyleSet.
        /// </summary>
        private MXStyleReader()
        {
        }

        /// <summary>
        /// A missing file is ignored without error: m_styleSetFile stays "" and m_features stays
        /// empty, so every lookup returns the default feature. A parsing error is rethrown as a
        /// plain Exception that carries only the file name and the message.
        /// </summary>
        internal void LoadStyleSet(string FileName, bool featuresOnly)
        {
            if (File.Exists(FileName))
            {
                m_styleSetFile = FileName;

                try
                {
                    // Must run before GetStyleSetDrawCode, which pairs each draw-code block with a
                    // header already held in m_features.
                    GetStyleSetFeatures();
                    if (!featuresOnly)
                    {
                        GetStyleSetDrawCode();

                    }
                }
                catch (Exception x)
                {
                    throw new Exception("Error reading Styleset " + m_styleSetFile + ": " + x.Message);
                }
            }
        }

        /// <summary>
        /// gets the file spec for the currently loaded style set
        /// </summary>
        public string StyleSet
        {
            get { return m_styleSetFile; }
        }
            #region MXStyleReader Methods


        /// <summary>
        /// Get the style header associated with the feature name in the current styleset
        /// </summary>
        /// <param name="featureName">feature name to search for</param>
        /// <returns>MXStyleHeader</returns>
        public MXStyleHeader GetMXStyleHeader(string featureName)
        {
            // Keys are stored upper-cased, so the input is upper-cased to match. A null
            // featureName throws before any lookup.
            if (m_features.ContainsKey(featureName.ToUpper()))
                return (m_features[featureName.ToUpper()]);
            else
                return (GetDefaultFeature());
        }

        /// <summary>
        /// Gets the style header for the default style (MicroStation Level 0)
        /// </summary>
        public static MXStyleHeader GetDefaultFeature()
        {
            // Built on first use and kept in a static field, so every reader returns the same
            // instance. Callers that change it change it for all readers.
            if (MXStyleReader.m_defaultFeature == null)
                m_defaultFeature = new MXStyleHeader("Default", "W", string.Empty, MXStringType.FeatureString, "Default", "Default", 0, true, 0, 0, "Default", 1.0,DTMFeatureType.BreakLine);
            return m_defaultFeature;
        }

        /// <summary>
        /// Get a List of all the Files Style Headers
        /// </summary>
        /// <returns>List (Of MXStyleHeader)</returns>
        public List<MXStyleHeader> GetMXStyleHeaders()
        {
            // The list follows the dictionary's enumeration order. GetStyleSetDrawCode depends on
            // that order to pair the nth block with the nth header.
            List<MXStyleHeader> list = new List<MXStyleHeader>();

            foreach (MXStyleHeader h in m_features.Values)
                list.Add(h);

            return (list);
        }

        /// <summary>
        /// Get a List of all the feature names in the current style set.
        /// </summary>
        /// <returns>List (Of string)</returns>
        public List<string> GetFeatureNames()
        {
            List<string> list = new List<string>();

            // Gives header.Name, which keeps its original case and may carry a numeric suffix
            // added by GetNextFeatureName. It is not the upper-cased dictionary key.
            foreach (MXStyleHeader h in m_features.Values)
                list.Add(h.Name);


            return (list);

        }

        /// <summary>
        /// This method will find the best match for the input stringname and subreference
        /// </summary>
        public MXStyleHeader GetMXStyleHeaderForString(string stringName, string subRef)
        {

            //as its a first run algorithm we should have a fallback 
            //if we cant find any feature that has a partial name that matches
            //lets just return the default!

            char[] stringArray = stringName.Trim().ToCharArray();
            // A null sub-reference is treated as empty, so the tie-break below can call Trim on
            // it.
            if (subRef == null)
                subRef = string.Empty;

            char[] subRefArray = subRef.Trim().ToCharArray();

            // Holds the longest shared prefix found so far. Only headers that reach this length
            // stay in possibleMatches.
            int strMatchCount = 0;
            int subMatchCount = 0;
            List<MXStyleHeader> possibleMatches = new List<MXStyleHeader>();
            // First pass compares the trimmed input with each PartialName, character by character
            // and case-sensitively, from the start. For example, with input "EB01" and partial
            // names "E" and "EB", "EB" shares 2 characters against 1, so only the "EB" header
            // remains.
            foreach (MXStyleHeader mx in m_features.Values)
            {
                char[] partialStringArray = mx.PartialName.Trim().ToCharArray();

                //loop through until 
                //1. we have gone off the end of the shorter array
                //2. have a mismatch between the arrays
                int lengthToCheck;
                if (stringArray.Length > partialStringArray.Length)
                    lengthToCheck = partialStringArray.Length;
                else
                    lengthToCheck = stringArray.Length;

                string sameChars = string.Empty;
                for (int i = 0; i < lengthToCheck; i++)
                {
                    if (stringArray[i] != partialStringArray[i])
                        break;
                    else
                        sameChars += stringArray[i].ToString();
                }

                // A header whose first character differs never becomes a candidate.
                if (sameChars != string.Empty)
                {
                    if (sameChars.Length > strMatchCount)
                    {
                        strMatchCount = sameChars.Length;
                        possibleMatches.Clear();
                        possibleMatches.Add(mx);

                    }
                    else if (sameChars.Length == strMatchCount)
                        possibleMatches.Add(mx);//multiple matches

                }
            }
            
            // When no partial name shares even the first character, the default header is
            // returned.
            if (possibleMatches.Count == 0)
                return GetDefaultFeature(); //no matches
            if (possibleMatches.Count == 1)
                return possibleMatches[0];//found one!

            //ok, we have several possible matches here, lets choose the most probable.

            subMatchCount = 0;
            // Resets the counters for the sub-reference tie-break among headers with equal prefix
            // length.
            strMatchCount = 0;
            // Stays 0 when no candidate's sub-reference shares a prefix with subRef, so the first
            // tied candidate is returned.
            int mostProbableFeature = 0;
            
            int i2 = 0;
            foreach (MXStyleHeader mx in possibleMatches)
            {
                // When both sides have a blank sub-reference, the first such candidate wins at
                // once, ahead of any later sub-reference match.
                if ( mx.SubReference.Trim() == string.Empty && subRef.Trim() == string.Empty)
                {
                    return mx;
                }

                // Candidates with a blank sub-reference cannot score in this pass.
                if (mx.SubReference.Trim() != string.Empty)
                {
                    char[] mxSubRef = mx.SubReference.Trim().ToCharArray();

                    int lengthToCheck;
                    if (subRefArray.Length > mxSubRef.Length)
                        lengthToCheck = mxSubRef.Length;
                    else
                        lengthToCheck = subRefArray.Length;

                    string sameChars = string.Empty;
                    for (int i = 0; i < lengthToCheck; i++)
                    {
                        if (subRefArray[i] != mxSubRef[i])
                            break;
                        else
                            sameChars += subRefArray[i].ToString();

                    }

                    if (sameChars != string.Empty)//if no match  lets just stay at the default feature
                    {

                        // The comparison is strict, so the earlier candidate keeps a tie. For
                        // example, with subRef "CL01" and candidates "C" then "CL", "CL" wins with
                        // 2 shared characters.
                        if (sameChars.Length > subMatchCount)
                        {
                            subMatchCount = sameChars.Length;
                            mostProbableFeature = i2;
                        }
                    }
                }
                i2++;
            }
            return possibleMatches[mostProbableFeature];
        }


        #endregion

        #region MXStyleReader Internal Methods

        /// <summary>
        /// The outer loop looks for a line containing "start %0" in any case. The inner loop then
        /// parses that line and the lines after it until it reaches an empty line or a line
        /// containing "end %0". The start marker line goes through the parser too, and is kept only
        /// if it splits into at least 12 fields.
        /// </summary>
        private void GetStyleSetFeatures()
        {
            string line = "";
            bool foundEndFeatures = false;

            m_features.Clear();

            StreamReader sr = new StreamReader(m_styleSetFile, Encoding.Default); 

            //Read the first line of text
            line = sr.ReadLine();

            //Continue to read until you reach end of file (null)
            while (line != null)
            {

                //find the start of the feature list
                if (line.ToLower().IndexOf("start %0") >= 0)
                {
                    // An empty line ends this block without setting foundEndFeatures, so the outer
                    // loop keeps scanning for another start marker.
                    while (!string.IsNullOrEmpty(line))
                    {
                        try
                        {
                            // Fields are separated by single quotes. Only the indices read below
                            // are used.
                            string[] feature = line.Split('\'');
                            // A line with fewer than 12 fields is skipped without error.
                            if (feature.Length >= 12)
                            {
                                string name = "";
                                string partial = "";
                                string sref = "";
                                MXStringType stringType = MXStringType.FeatureString;
                                string desc = "";
                                string blkdesc = "";
                                int props = 0;
                                uint mader = 0;
                                uint lineWeight = 0;
                                string drawCode = "Default";
                                double dscale = 1.0;
                                DTMFeatureType dtmType = DTMFeatureType.BreakLine;


                                // Only the name is trimmed. partial and sref keep any spaces, and
                                // GetDefaultDTMFeatureType compares them exactly.
                                name = feature[0].Trim();
                                partial = feature[1];
                                sref = feature[3];
                                // A non-numeric value throws FormatException, which the
                                // NullReferenceException handler below does not catch. It reaches
                                // LoadStyleSet and is rewrapped there.
                                stringType = (MXStringType)Convert.ToInt32(feature[4]);
                                desc = feature[5];
                                blkdesc = feature[7];
                                props = Convert.ToInt32(feature[9]);
                                string blab = feature[11].ToUpper();
                                bool blank;
                                // Only "TRUE" or "-1", in any case, counts as true. Every other
                                // value is false.
                                if (blab == "TRUE" || blab == "-1")
                                    blank = true;
                                else
                                    blank = false;

                                //Feature Editor Version II fields
                                if (feature.Length >= 18)
                                {
                                    // The colour comes from MXStyleTools' static table, which
                                    // holds zeros until MXStyleTools.GetMXColorMap has run.
                                    if (!string.IsNullOrEmpty(feature[13]))
                                    {
                                        mader = MXStyleTools.GetColorFromMXColor(Convert.ToInt32(feature[13]));
                                    }

                                    if (!string.IsNullOrEmpty(feature[15]))
                                    {
                                        lineWeight = Convert.ToUInt32(feature[15]);
                                    }

                                    if (!string.IsNullOrEmpty(feature[17]))
                                    {
                                        // Field 17 has the form "code,scale". For example,
                                        // "KERB,2.5" gives drawCode "KERB" and dscale 2.5. Any
                                        // other number of commas keeps the defaults "Default" and
                                        // 1.0.
                                        string drawLine = feature[17];
                                        string[] lineDraw = drawLine.Split(',');
                                        if (lineDraw.Length == 2)
                                        {
                                            if (!string.IsNullOrEmpty(lineDraw[0]))
                                            {
                                                drawCode = lineDraw[0];
                                            }
                                            if (!string.IsNullOrEmpty(lineDraw[1]))
                                            {
                                                // Invariant culture, so the decimal separator is
                                                // always '.'.
                                                dscale = Convert.ToDouble(lineDraw[1], CultureInfo.InvariantCulture);
                                            }
                                        }
                                    }

                                }

                                //Feature Editor Version III fields
                                if (feature.Length >= 20)
                                {
                                    // A non-empty field 19 is cast straight to DTMFeatureType
                                    // without a range check.
                                    if (!string.IsNullOrEmpty(feature[19]))
                                    {
                                        dtmType = (DTMFeatureType)(Convert.ToInt32(feature[19]));
                                    }
                                    else
                                    {
                                        // When the type field is empty, the type is derived from
                                        // the partial name, sub-reference and string type.
                                        dtmType = GetDefaultDTMFeatureType(partial, sref, stringType);
                                    }
                                }
                                else
                                {
                                    // Older records with fewer than 20 fields get the derived type
                                    // as well.
                                    dtmType = GetDefaultDTMFeatureType(partial, sref, stringType);
                                }

                                // Every parsed value, or its default, goes into the new header.
                                MXStyleHeader header = new MXStyleHeader(name, partial, sref, stringType, desc, blkdesc, props, blank, mader, lineWeight, drawCode, dscale, dtmType);

                                // The same trimmed, upper-cased form is used as the key and for
                                // lookups.
                                string fname = header.Name.Trim().ToUpper();
                                if (!m_features.ContainsKey(fname))
                                    m_features.Add(fname, header);
                                else
                                {
                                    // A duplicate name gets a numeric suffix. The second "EDGE"
                                    // becomes "EDGE2", the third "EDGE3", and header.Name is
                                    // overwritten to match.
                                    header.Name = GetNextFeatureName(fname);
                                    m_features.Add(header.Name.Trim().ToUpper(), header);
                                }
                            }

                        }
                        catch (NullReferenceException)
                        { }

                        // The next line is read here, so the start line counts as the first line
                        // of the block.
                        line = sr.ReadLine();
                        // The end marker line itself is never parsed.
                        if (!string.IsNullOrEmpty(line) && line.ToLower().IndexOf("end %0") >= 0)
                        {
                            foundEndFeatures = true;
                            break;
                        }

                    }

                }

                // Only the first block closed by "end %0" is read. The rest of the file is
                // ignored.
                if (foundEndFeatures)
                    break;

                //Read the next line
                line = sr.ReadLine();
 
            }

            //close the file
            sr.Close(); 

        }

        /// <summary>
        /// Tries the suffixes 2, 3, 4 and so on until the upper-cased name is not yet a key.
        /// Callers pass an already trimmed, upper-cased name, so the returned text equals the free
        /// key.
        /// </summary>
        private string GetNextFeatureName(string existingFeatureName)
        {
            int ctr = 2;
            string newName = existingFeatureName + ctr.ToString();
            newName = newName.Trim().ToUpper();
            while (m_features.ContainsKey(newName))
            {
                ctr++;
                newName = existingFeatureName + ctr.ToString();
                newName = newName.Trim().ToUpper();
            }
            newName = existingFeatureName + ctr.ToString();

            return newName;
        }

        /// <summary>
        /// The checks run in a fixed order. Sub-reference "SSTA" wins first, "PBRK" must come
        /// before the "P" prefix test or it would become Spot, and "BDRY" is tested only after
        /// both. For example, partial "P01" gives Spot, and partial "E" with sub-reference "BDRY"
        /// gives Boundary. All comparisons are exact and case-sensitive.
        /// </summary>
        private DTMFeatureType GetDefaultDTMFeatureType(string partialName, string subRef, MXStringType stringType)
        {
            DTMFeatureType dtmType = DTMFeatureType.DoNotTriangulate;
            //standard defaults - we are setting these rather than leaving it up to the useer to make some assumptions.
            if (subRef == "SSTA")
                dtmType = DTMFeatureType.DoNotTriangulate;
            else if (partialName == "PBRK")
                dtmType = DTMFeatureType.Void;
            else if (partialName.StartsWith("P"))
                dtmType = DTMFeatureType.Spot;
            else if (subRef == "BDRY")
                dtmType = DTMFeatureType.Boundary;
            else
            {
                // Only a value equal to one listed member is matched. A combination of bits, or
                // any member not listed, falls to DoNotTriangulate.
                switch (stringType)
                {
                    case MXStringType.ContourString:
                        dtmType = DTMFeatureType.Contour;
                        break;
                    case MXStringType.FeatureString:
                    case MXStringType.MasterString:
                    case MXStringType.SurveyString:
                    case MXStringType.InterfaceString:
                        dtmType = DTMFeatureType.BreakLine;
                        break;
                    case MXStringType.PointFeatureString:
                        dtmType = DTMFeatureType.Spot;
                        break;
                    default:
                        dtmType = DTMFeatureType.DoNotTriangulate;
                        break;
                }
            }

            return dtmType;
        }

        /// <summary>
        /// Upper-cases the whole file, splits it at each "OPTIONS %2" marker, and pairs block n
        /// with header n from GetMXStyleHeaders.
        /// </summary>
        private void GetStyleSetDrawCode()
        {

            if (m_featuresOnly)
                return;

            StreamReader sr = new StreamReader(m_styleSetFile, Encoding.Default);
            // Because of upper-casing, the draw-code lines passed to headers are all upper case.
            string text = sr.ReadToEnd().ToUpper();
            // rows
            string s = "(OPTIONS %2)";
            String s2 = "";

            // The capturing group keeps each marker as its own array element. Element 0 is the
            // text before the first marker.
            string[] rows = Regex.Split(text, s, RegexOptions.IgnoreCase);
            int count = 0;
            List<MXStyleHeader> features = this.GetMXStyleHeaders();

            for (int i = 1; i < rows.Length; ++i)
            {
                // Skips the marker elements that the capture group kept.
                if (rows[i] != "OPTIONS %2")
                {
                    // The count moves forward only for real blocks, so more blocks than headers
                    // throws ArgumentOutOfRangeException. LoadStyleSet rewraps it.
                    MXStyleHeader mxHeader = features[count];

                    mxDrawCodes styleDraw = new mxDrawCodes();

                    styleDraw.StyleHeader = mxHeader;
                    // If "END OPTIONS %3" is missing, IndexOf returns -1 and Substring throws.
                    int pos = rows[i].IndexOf("END OPTIONS %3");
                    rows[i] = rows[i].Substring(0, pos);

                    // The capturing group keeps each "\r\n" as its own element. This is why
                    // MXTextColor and MXTextStyle skip lines equal to "\r\n".
                    s2 = "(\r\n)";
                    string[] line = Regex.Split(rows[i], s2);
                    styleDraw.CodeLines = line;

                    // The struct is passed by ref, so the header receives this block's values.
                    mxHeader.SetDrawCode(ref styleDraw);

                    count++;
                }
            }

            sr.Close();
        }

        /// <summary>
        /// Native lookup. cData receives the value, and the caller treats a positive return as
        /// found.
        /// </summary>
        [DllImport("mepdll.dll", EntryPoint = "_MMDGetKey@16")]
        internal extern static int MMDGetKey(string cSection, string cParam, StringBuilder cData, int length);
        /// <summary>
        /// Gets the mx project param value
        /// </summary>
        private string GetProjectParam(string section, string key)
        {

            // The buffer capacity and the length passed in are both 255.
            StringBuilder data = new StringBuilder(255);
            // Section and key are upper-cased before the call. A non-positive result gives an
            // empty string.
            int len = MXStyleReader.MMDGetKey(section.ToUpper(), key.ToUpper(), data, 255);
            if (len > 0)
                return data.ToString().Trim();
            else
                return string.Empty;
        }

        #endregion

        #region MXStyleReader Private Members

        /// <summary>
        /// Stays "" when the requested file does not exist.
        /// </summary>
        private string m_styleSetFile = "";
        /// <summary>
        /// Keyed by trimmed, upper-cased feature name. Duplicates are stored under suffixed names.
        /// </summary>
        private Dictionary<string, MXStyleHeader> m_features = new Dictionary<string, MXStyleHeader>();
        /// <summary>
        /// Shared by all instances and filled on first use.
        /// </summary>
        private static MXStyleHeader m_defaultFeature;

        private bool m_featuresOnly;

        #endregion
    }

}
