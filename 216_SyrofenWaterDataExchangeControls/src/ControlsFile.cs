/*
 * Reads a sectioned controls text file into per-section lists of item objects, and writes those
 * lists back out. LoadFrom reads the file line by line and tracks the current bracketed section.
 * Every other non-comment line is tokenised. AddNewItem finds the section's item class by
 * reflection and caches its parameterless constructor and public fields. AssignFields then copies
 * the tokens into those fields. The lists live in one dictionary shared by loading,
 * GetValuesForSection, AddNewItem and SaveAs, and SaveAs walks three section writers in a fixed
 * order, writing a header, each item, then a blank line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.ModelingObjects;

#region Shared using block

using StringBuilder = System.Text.StringBuilder;
using SyrofenStrings = Syrofen.Water.DataExchange.Controls.SyrofenStrings;

#endregion

namespace Syrofen.Water.DataExchange.Controls
{
    /// <summary>
    /// Holds loaded items per section name. An instance can be filled by LoadFrom, edited through
    /// AddNewItem, RemoveLastItem and GetValuesForSection, and written with SaveAs.
    /// </summary>
    public class ControlsFile
    {
        #region Private Fields
        /// <summary>
        /// The same code page is used both for reading and for writing, so text written by SaveAs
        /// is read back with the same character mapping.
        /// </summary>
        private const int INPCodePage = 1252;
        /// <summary>
        /// Maps a section name to its item list. Headers read from the file add keys spelled
        /// exactly as written between the brackets, while GetValuesForSection adds and looks up
        /// keys in upper case.
        /// </summary>
        private IDictionary<string, IList> m_sections = new Dictionary<string, IList>(5);
        /// <summary>
        /// Per-section cache of the item type's parameterless constructor. It is filled on the
        /// first item of a section, so the reflection lookup happens once per section.
        /// </summary>
        private IDictionary<string, ConstructorInfo> m_sectionConstructors = new Dictionary<string, ConstructorInfo>(5);
        /// <summary>
        /// Public instance fields of each section's item type. They are cached alongside the
        /// constructor and consumed by AssignFields to map tokens onto the item.
        /// </summary>
        private IDictionary<string, FieldInfo[]> m_sectionFields = new Dictionary<string, FieldInfo[]>(11);
        /// <summary>
        /// Writers in the order SaveAs emits sections. A section that has no writer here is never
        /// saved.
        /// </summary>
        private IList<FileWriterBase> m_orderedSectionWriters = new List<FileWriterBase>(); 
        #endregion
        #region Constructor
        public ControlsFile()
        {
            // The order of these additions fixes the section order in saved files: units, then
            // logical controls, then control sets.
            m_orderedSectionWriters.Add(new UnitsControlsFileWriter());
            m_orderedSectionWriters.Add(new LogicalControlsControlsFileWriter());
            m_orderedSectionWriters.Add(new ControlsetsControlsFileWriter());
        }
        #endregion
        #region Public Functions
        /// <summary>
        /// Adds the file's items to whatever this instance already holds, because the section lists
        /// are not cleared first. The reader is disposed even when parsing throws.
        /// </summary>
        public void LoadFrom(FileFormat format, String fileName)
        {
            using (StreamReader sr = new StreamReader(fileName, Encoding.GetEncoding(INPCodePage)))
            {
                LoadSections(format, sr);
            }
        }
        #endregion
        #region Private Methods


        /// <summary>
        /// Loads lines in controls file into a list by section
        /// </summary>
        /// <param name="reader"></param>
        private void LoadSectionsBasic(FileFormat format, StreamReader reader)
        {
            // Counted from 1 over every physical line, including blank and comment lines, so error
            // messages and item LineNumber values point at the file's own line.
            Int32 lineNumber = 0;
            string line;
            String currentSectionName = null;
            Tokenizer tokenizer = new Tokenizer(format);

            while ((line = reader.ReadLine()) != null)
            {
                ++lineNumber;

                // Trimming first lets indented headers and comments be recognised by their first
                // character.
                line = line.Trim();

                // Empty lines and lines starting with a semicolon are skipped entirely; semicolon
                // lines are comments.
                if (!String.IsNullOrEmpty(line) && line[0] != ';')
                {
                    String[] tokens = tokenizer.GetTokens(line);

                    // A header is recognised from its first token, but the name is cut from the
                    // whole trimmed line by dropping only its first and last characters: "[UNITS]"
                    // gives "UNITS".
                    if (tokens[0].StartsWith("["))
                    {
                        // A first token that opens with '[' but does not close with ']' is a
                        // syntax error, reported with the line number.
                        if (!tokens[0].EndsWith("]"))
                            throw new ControlsDataExchangeException(string.Format(
                                SyrofenStrings.SectionSyntaxError, lineNumber.ToString(CultureInfo.InvariantCulture)));
                        else
                        {
                            currentSectionName = line.Substring(1, line.Length - 2);
                            // Repeating a header continues the existing list instead of resetting
                            // it.
                            if (!m_sections.ContainsKey(currentSectionName))
                                m_sections[currentSectionName] = new List<Object>();
                        }
                    }
                    else
                    {
                        // Data lines before any header have nowhere to go, so the whole load
                        // fails.
                        if (currentSectionName == null)
                            throw new ControlsDataExchangeException(SyrofenStrings.NoSectionFoundError);

                        // Each data line becomes one item in the current section, unless the
                        // section has no matching item class.
                        AddTokens(lineNumber, tokens, currentSectionName);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the controls file.
        /// </summary>
        /// <param name="reader">File to read</param>
        private void LoadSections(FileFormat format, StreamReader reader)
        {
            // Any failure, including the syntax errors raised while reading, is rewrapped. Callers
            // see one exception type whose message embeds the inner message and whose
            // InnerException keeps the cause.
            try
            {
                LoadSectionsBasic(format, reader);
            }
            catch (Exception ex)
            {
                throw new ControlsDataExchangeException(string.Format(
                    SyrofenStrings.ReadingFileProblemError, ex.Message), ex);
            }
        }
        /// <summary>
        /// Maps a section to a type by convention: "Units" looks up
        /// "Syrofen.Water.DataExchange.Controls.UnitsItem"; returns null when no such type exists
        /// in this assembly.
        /// </summary>
        public static Type GetSectionItemType(string className)
        {
            // assembly.GetType is case-sensitive, so the casing of className must match the class
            // name exactly.
            string classTypeName = NamespaceForReflection + className + "Item";
            Assembly assembly = Assembly.GetExecutingAssembly();
            Type sectionItemType = assembly.GetType(classTypeName);
            return sectionItemType;
        }
        /// <summary>
        /// Creates an empty item for a section, appends it to that section's list and returns it.
        /// When no item class matches, it returns null and appends nothing.
        /// </summary>
        public ILineInfo AddNewItem(string section)
        {
            // Fetched first, so the section gets an empty list under its upper-case key even when
            // its class is not recognised.
            IList lstItems = GetValuesForSection(section);
            ConstructorInfo cInfo;
            if (!m_sectionConstructors.TryGetValue(section, out cInfo))
            {
                // Keeps the first character as written, lowercases the rest, then appends "Item":
                // "LOGICALCONTROLS" becomes "Logicalcontrols" and resolves to LogicalcontrolsItem.
                Type t = GetSectionItemType(section.Substring(0, 1) + section.Substring(1).ToLower());

                if (t == null)
                {
                    // Unknown sections are skipped with a debug trace rather than failing the
                    // load. Nothing is cached for them, so the lookup repeats for every line of
                    // that section.
                    TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Controls Section not recognized: " + section);
                    return null;
                }
                else
                {
                    cInfo = t.GetConstructor(new Type[] { });
                    m_sectionConstructors[section] = cInfo;
                    // Only public instance fields are used, and their order here is the order in
                    // which tokens are assigned.
                    m_sectionFields[section] = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy);
                }
            }
            // Each item class needs a public parameterless constructor, which is called once per
            // data line.
            Object newInst = cInfo.Invoke(new object[] { });
            ILineInfo newItem = (ILineInfo)newInst;
            lstItems.Add(newItem);
            return newItem;
        }
        /// <summary>
        /// Drops the most recently added item of a section, such as one just created by AddNewItem.
        /// The section must hold at least one item, because RemoveAt(-1) throws on an empty list.
        /// </summary>
        public void RemoveLastItem(string sectionName)
        {
            IList l = GetValuesForSection(sectionName);
            l.RemoveAt(l.Count - 1);
        }
        private void AddTokens(Int32 lineNumber, String[] tokens, String section)
        {
            // A null result means the section is unknown, and the line is then ignored.
            ILineInfo newInst = AddNewItem(section);
            if (newInst == null)
                return;
            // Recorded before field assignment so the item can be traced back to its source line.
            newInst.LineNumber = lineNumber;
            AssignFields(newInst, m_sectionFields[section], tokens);
        }
        /// <summary>
        /// Fills fields in order, each consuming one token. Arrays take every remaining token, and
        /// a final string field also absorbs the rest. Filling stops when tokens run out, leaving
        /// later fields at their defaults.
        /// </summary>
        private void AssignFields(Object newInst, FieldInfo[] fields, String[] tokens)
        {
            int tokenIdx = 0;
            for (int i = 0; i < fields.Length && tokenIdx < tokens.Length; ++i)
            {
                FieldInfo fi = fields[i];
                Object objToSet = null;
                if (fi.FieldType == typeof(string))
                {
                    StringBuilder str = new StringBuilder();
                    str.Append(tokens[tokenIdx++]);
                    // The last field collects any leftover tokens joined by single spaces. With
                    // two string fields and the tokens Flow, cubic and m, the second field gets
                    // "cubic m".
                    if (i == fields.Length - 1)
                    {
                        for (int kk = tokenIdx; kk < tokens.Length; ++kk)
                        {
                            str.Append(" ");
                            str.Append(tokens[kk]);
                        }
                    }
                    objToSet = str.ToString(); //string fields
                }
                else if (fi.FieldType == typeof(double))
                {
                    double d = 0.0;
                    // An unparsable number is stored as 0 instead of failing, because TryParse
                    // sets its output to zero on failure and its result is ignored.
                    Double.TryParse(tokens[tokenIdx++], NumberStyles.Any, CultureInfo.InvariantCulture, out d); //doubles
                    objToSet = d;
                }
                else if (fi.FieldType == typeof(double[]))
                {
                    // Sized to all the tokens left, so an array field ends the assignment and any
                    // fields after it get nothing.
                    double[] darr = new double[(tokens.Length - tokenIdx)];
                    for (Int32 dd = 0; dd < darr.Length; ++dd)
                    {
                        Double.TryParse(tokens[tokenIdx], NumberStyles.Any, CultureInfo.InvariantCulture, out darr[dd]); //doubles
                        ++tokenIdx;
                    }
                    objToSet = darr;
                }
                else if (fi.FieldType == typeof(int))
                {
                    int pIntegral = 0;
                    // As with doubles, an unparsable integer becomes 0.
                    Int32.TryParse(tokens[tokenIdx++], NumberStyles.Any, CultureInfo.InvariantCulture, out pIntegral); //integers
                    objToSet = pIntegral;
                }
                else if (fi.FieldType == typeof(int[]))
                {
                    int[] iarr = new int[(tokens.Length - tokenIdx)];
                    for (Int32 dd = 0; dd < iarr.Length; ++dd)
                    {
                        Int32.TryParse(tokens[tokenIdx], NumberStyles.Any, CultureInfo.InvariantCulture, out iarr[dd]); //integers
                        ++tokenIdx;
                    }
                    objToSet = iarr;
                }
                else if (fi.FieldType == typeof(string[]))
                {
                    String[] strarr = new String[(tokens.Length - tokenIdx)];
                    // String arrays take the remaining tokens unchanged.
                    Array.Copy(tokens, tokenIdx, strarr, 0, strarr.Length);
                    objToSet = strarr;
                }

                // A field of any other type consumes no token and is passed null.
                fi.SetValue(newInst, objToSet);
            }
        }


        /// <summary>
        /// Returns the live list for a section, creating an empty ArrayList on first use. The name
        /// is uppercased, so "Units" and "UNITS" share one list.
        /// </summary>
        public IList GetValuesForSection(string sectionName)
        {
            string key = sectionName.ToUpper();

            IList l;
            if (!m_sections.TryGetValue(key, out l))
            {
                l = new ArrayList();
                m_sections.Add(key, l);
            }
            return l;
        }


        /// <summary>
        /// A snapshot copy of the current keys in dictionary order; later changes to the sections
        /// are not reflected in the returned array.
        /// </summary>
        public string[] SectionNames
        {
            get
            {
                string[] sections = new string[m_sections.Count];
                m_sections.Keys.CopyTo(sections, 0);
                return sections;
            }
        }

        /// <summary>
        /// Overwrites the file. Sections are looked up by each writer's upper-case name, and a
        /// section with no items writes no header.
        /// </summary>
        public void SaveAs(string fileName, IFormatSettings format)
        {
            using (StreamWriter sw = new StreamWriter(fileName, false, Encoding.GetEncoding(INPCodePage)))
            {
                foreach (FileWriterBase writer in m_orderedSectionWriters)
                {
                    IList values;
                    if (m_sections.TryGetValue(writer.SectionName, out values) && values.Count > 0)
                    {
                        // The header is written as [NAME], the form LoadSectionsBasic recognises.
                        sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0}]", new object[] { writer.SectionName }));
                        foreach (object item in values)
                        {
                            writer.WriteItem(item, sw, format);
                        }
                        // A blank line separates sections, and loading skips it.
                        sw.WriteLine();
                    }
                }
            }
        }

        #endregion
        #region properties
        /// <summary>
        /// Prefix that is joined with a class name and "Item" to find section item types.
        /// </summary>
        private static string NamespaceForReflection
        {
            get { return "Syrofen.Water.DataExchange.Controls."; }
        } 
        #endregion

    }

    /// <summary>
    /// Uses the base reflection-driven WriteItem for any section class, with no section-specific
    /// layout.
    /// </summary>
    internal class GenericControlsFileWriter : FileWriterBase
    {
        public GenericControlsFileWriter(string classname)
            : base(classname)
        {
        }
    }

    /// <summary>
    /// Writes UNITS lines as a formatter name followed by a unit name.
    /// </summary>
    internal class UnitsControlsFileWriter : FileWriterBase
    {
        public UnitsControlsFileWriter()
            : base("UNITS")
        {
        }


        public override void WriteItem(object item, StreamWriter sw, IFormatSettings format)
        {
            UnitsItem s1 = (UnitsItem)item;

            sw.Write(s1.FormatterName);
            // Tab-delimited output gets no padding, only the single separator below.
            if (format.FileFormat != FileFormat.TabDelimited)
            {
                StringBuilder sb = new StringBuilder();
                // Pads the formatter name to 25 characters with the separator character. A
                // 4-character name gets 21 separators, then one more follows, so the unit name
                // starts at column 26. Math.Max keeps the count at zero for longer names.
                sb = sb.Append(format.TokenSeparator, Math.Max(0, 25 - s1.FormatterName.Length));

                sw.Write(sb.ToString());
            }
 
            sw.Write(format.TokenSeparator);
            sw.WriteLine(s1.UnitName);

        }
    }

    /// <summary>
    /// Writes LOGICALCONTROLS items token by token, turning LINEFEED tokens into real line breaks.
    /// </summary>
    internal class LogicalControlsControlsFileWriter : FileWriterBase
    {
        public LogicalControlsControlsFileWriter()
            : base("LOGICALCONTROLS")
        {
        }

        public override void WriteItem(object item, StreamWriter sw, IFormatSettings format)
        {
            LogicalcontrolsItem i = (LogicalcontrolsItem)item;
            // Tab-delimited format gets character-based indentation; every other format gets the
            // cell-based layout.
            if (format.FileFormat == FileFormat.TabDelimited)
                WriteItemDefaultFormat(i, sw, format);
            else
                WriteItemExcelFormat(i, sw, format);
        }

        /// <summary>
        /// Indentation text that is created on first use, reused across items and reset at the
        /// start of each item.
        /// </summary>
        private StringBuilder m_indentation;
        private StringBuilder Indentation
        {
            get
            {
                if (m_indentation == null)
                    m_indentation = new StringBuilder(20);
                return m_indentation;
            }
            set { m_indentation = value; }
        }

        /// <summary>
        /// Lays out one item as indented text. currentColumn is tracked in characters so comments
        /// can be aligned.
        /// </summary>
        private void WriteItemDefaultFormat(LogicalcontrolsItem item, StreamWriter sw, IFormatSettings format)
        {
            string[] parms = item.Parameters;
            int count = parms.Length;
            int currentColumn = 0;

            bool omitAND = false;

            // Each item starts unindented, regardless of how the previous item ended.
            Indentation.Length = 0;

            for (int index = 0; index < count; index++)
            {
                string p;

                switch (p = parms[index])
                {
                    case LINEFEED:
                        sw.WriteLine();
                        // Looks ahead one token so a closing brace is dedented before it is
                        // written rather than after.
                        p = index < count - 1 ? parms[index + 1] : null;
                        if (p == "}")
                            Indentation.Length -= format.Indentation;
                        sw.Write(Indentation);
                        currentColumn = Indentation.Length;
                        // The LINEFEED token itself is never written.
                        continue;
                    case "AND":
                        if (omitAND)
                        {
                            // When AND is omitted, a LINEFEED right after it is skipped too, so
                            // the next token stays on the line just started instead of leaving an
                            // empty one.
                            if (index < count - 1 && parms[index + 1] == LINEFEED)
                                index++; //skip linefeed if next is linefeed. This is done to avoid linefeed, AND, \n
                            continue;
                        }
                        break;
                    case "{":
                        // Indents only when the brace opens a line. The lines after it carry the
                        // extra indentation until a linefeed followed by a closing brace removes
                        // it.
                        if (currentColumn == Indentation.Length)
                            Indentation = Indentation.Append(format.TokenSeparator, format.Indentation);
                        break;
                    case "THEN": //from THEN on, AND is omitted if the format asks for it.
                        omitAND = format.OmitANDInActions;
                        break;
                }

                // Comment tokens do not advance currentColumn.
                if (p.StartsWith(";"))
                {
                    //allow specifying of comment column.
                    int paddingCount = format.CommentColumn - currentColumn + p.Length;
                    // Pads so the comment starts at CommentColumn: with CommentColumn 40,
                    // currentColumn 12 and ";note", the width is 33, giving 28 separators before
                    // the comment.
                    sw.Write(p.PadLeft(paddingCount, format.TokenSeparator));
                }
                else
                {
                    sw.Write(p);
                    // Each token is followed by one separator, which is counted as one column.
                    currentColumn += p.Length;
                    sw.Write(format.TokenSeparator);
                    currentColumn++;
                }
            }
            sw.WriteLine();
        }

        /// <summary>
        /// Cell-based layout: currentColumn counts tokens, one per cell, rather than characters,
        /// and no indentation is kept.
        /// </summary>
        private void WriteItemExcelFormat(LogicalcontrolsItem item, StreamWriter sw, IFormatSettings format)
        {
            string[] parms = item.Parameters;
            int count = parms.Length;
            int currentColumn = 0;

            bool omitAND = false;
            for (int index = 0; index < item.Parameters.Length; index++)
            {
                string p;

                switch (p = parms[index])
                {
                    case LINEFEED:
                        {
                            sw.WriteLine();
                            p = index < count - 1 ? parms[index + 1] : null;
                            string nextParameter = p;
                            // A line starting with anything other than a structural keyword or
                            // brace gets an empty leading cell, shifting it one column to the
                            // right.
                            currentColumn = IndentFirstTokenForExcel(sw, format, nextParameter) ? 1 : 0;
                            continue;
                        }
                    case "AND":
                        if (omitAND)
                        {
                            if (index < count - 1 && parms[index + 1] == LINEFEED)
                                index++; //skip linefeed if next is linefeed. This is done to avoid linefeed, AND, \n
                            continue;
                        }
                        break;
                    case "THEN": //from THEN on, AND is omitted if the format asks for it.
                        omitAND = format.OmitANDInActions;
                        break;
                }

                if (p.StartsWith(";"))
                {
                    //allow specifying of comment column.
                    int paddingCount = format.CommentColumn - currentColumn + p.Length;
                    // Here the padding is made of separator cells, so the comment lands in cell
                    // CommentColumn, counting the line's first cell as zero.
                    sw.Write(p.PadLeft(paddingCount, format.TokenSeparator));
                }
                else
                {
                    sw.Write(p);
                    sw.Write(format.TokenSeparator);
                    currentColumn++;
                }
            }

            sw.WriteLine();
        }

        /// <summary>
        /// Writes a leading separator and returns true unless the token is one of the listed
        /// keywords or braces. A null next token, from a linefeed at the very end, falls to default
        /// and also gets the separator.
        /// </summary>
        private bool IndentFirstTokenForExcel(StreamWriter sw, IFormatSettings format, string nextParameter)
        {
            switch (nextParameter)
            {
                case "IF":
                case "LOGICAL":
                case "SIMPLE":
                case "THEN":
                case "AND":
                case "OR":
                case "{":
                case "}":
                    break;
                default:
                    sw.Write(format.TokenSeparator);
                    return true;
            }
            return false;

        }

    }

    /// <summary>
    /// Writes CONTROLSETS items as the label, one separator, then the controls.
    /// </summary>
    internal class ControlsetsControlsFileWriter : FileWriterBase
    {
        public ControlsetsControlsFileWriter()
            : base("CONTROLSETS")
        {
        }

        public override void WriteItem(object item, StreamWriter sw, IFormatSettings format)
        {
            ControlsetsItem i = (ControlsetsItem)item;
            sw.Write(i.Label);
            sw.Write(format.TokenSeparator);
            // Tab-delimited output joins the controls with spaces after the first separator,
            // keeping the whole list in one field. Other formats give each control its own
            // separator.
            char separator = format.FileFormat == FileFormat.TabDelimited ? ' ' : format.TokenSeparator;

            // A null Controls array writes just the label and the separator, and no separator
            // follows the last control.
            for (int x = i.Controls == null ? 0 : i.Controls.Length, index = 0; index < x; index++)
            {
                sw.Write(i.Controls[index]);
                if (index < x - 1)
                    sw.Write(separator);
            }
            sw.WriteLine();
        }
    }
}
