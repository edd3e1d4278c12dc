/*
 * Emits one item per line by reflecting over the public fields of the section's item class. The
 * item class is found as namespace plus class name plus "Item", and its fields are looked up once
 * and then cached. Subclasses override WriteItem to give a section its own layout. SectionName
 * supplies the upper-case header under which the section's items are stored.
 */
using System;
using System.IO;
using System.Globalization;
using System.Reflection;

namespace Syrofen.Water.DataExchange.Controls
{
    class FileWriterBase
    {
        #region Private Fields
        string m_className;
        string m_classNamespace;
        FieldInfo[] m_fields;
        #endregion

        #region Constructors
        /// <summary>
        /// Uses the same default namespace as the item lookup in ControlsFile.
        /// </summary>
        public FileWriterBase(string className)
        {
            m_className = className;
            m_classNamespace = "Syrofen.Water.DataExchange.Controls.";
        }
        public FileWriterBase(string className, string classNamespace)
        {
            m_className = className;
            m_classNamespace = classNamespace;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Resolved lazily on first use. The item class must exist in this assembly, because
        /// GetType returns null for an unknown name.
        /// </summary>
        public FieldInfo[] Fields
        {
            get
            {
                if (m_fields == null)
                {
                    m_fields = Assembly.GetExecutingAssembly().GetType(m_classNamespace + m_className + "Item").GetFields();
                }
                return m_fields;
            }
        }


        /// <summary>
        /// Upper-cased so it matches the keys that GetValuesForSection creates.
        /// </summary>
        public string SectionName
        {
            get { return m_className.ToUpper(); }
        }
        #endregion

        #region Protected Constants
        protected const string SPACE = " ";
        protected const string QUOTE = "\"";
        /// <summary>
        /// A literal backslash followed by n, the token that the logical controls writer turns into
        /// a real line break.
        /// </summary>
        protected const string LINEFEED = "\\n";
        protected const string TOKEN_SEPARATOR = "\t";
        #endregion

        #region Writing Implementation

        /// <summary>
        /// Writes each non-null field: arrays element by element, stopping at the first null
        /// element, and doubles in invariant culture so the decimal point does not depend on
        /// locale.
        /// </summary>
        public virtual void WriteItem(Object item, StreamWriter sw, IFormatSettings format)
        {
            Boolean first = true;
            
            for (int i = 0; i < Fields.Length; ++i)
            {
                FieldInfo fi = Fields[i];
                Object obj = fi.GetValue(item);
                if (obj != null)
                {
                    first = false;
                    if (obj is Array)
                    {
                        Array arr = (Array)obj;
                        for (int j = 0; j < arr.Length; ++j)
                        {
                            Object elem = arr.GetValue(j);
                            if (elem == null)
                                break;
                            if (elem is Double)
                            {
                                double db = (Double) elem;
                                sw.Write(db.ToString(CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                sw.Write(elem.ToString());
                            }
                            
                            // Array elements are separated with the format's separator, while each
                            // whole field ends with the fixed tab below.
                            sw.Write(format.TokenSeparator);    
                        }
                    }
                    else if (obj is Double)
                    {
                        double db = (Double)obj;
                        sw.Write(db.ToString(CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        sw.Write(obj.ToString());
                    }
                    sw.Write(TOKEN_SEPARATOR);
                }
            }
            // A line break is written only if some field had a value, so an item with all fields
            // null produces no output.
            if (!first)
                sw.WriteLine();
        }

        #endregion

    }
}
