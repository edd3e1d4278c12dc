/*
 * Stands in for a field that can't be resolved: it keeps only the name, label, notes and category
 * it is given or set, and every value lookup answers with nothing, so callers can read it like any
 * other field.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// A field that stands in for one that can't be had: it keeps a name and label and holds no
    /// values.
    /// </summary>
    public class NullField : IField
    {
        public NullField(string name, string label)
        {
            m_name = name;
            m_label = label;
        }

        public int Id
        {
            // A fixed -1 rather than a real id, the same for every NullField.
            get { return -1; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        public string Notes
        {
            get { return m_notes; }
            set { m_notes = value; }
        }

        public string Category
        {
            get { return m_category; }
            set { m_category = value; }
        }

        public FieldDataType FieldDataType
        {
            // Fixed to Text for every instance, whatever the name or label.
            get { return FieldDataType.Text; }
        }

        public object GetValue(int id)
        {
            return null;
        }

        public IDictionary GetValues()
        {
            // A new empty table on each call, so a caller that adds to the result changes nothing
            // shared.
            return new Hashtable();
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            return new Hashtable();
        }

        private string m_name;
        private string m_label;
        /// <summary>
        /// Notes and category start empty rather than null; name and label are kept as passed, null
        /// included.
        /// </summary>
        private string m_notes = string.Empty;
        private string m_category = string.Empty;
    }
}
