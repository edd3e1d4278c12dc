using System;

using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain
{
    /// <summary>
    /// Ordered by Name only. Label and TableName play no part in CompareTo.
    /// </summary>
    public class ScadaSignal : INamable, ILabeled, IComparable
    {
        #region private members
            private string m_name;
            private string m_label;
            private string m_tableName;

        #endregion private memebers

        /// <summary>
        /// Name and Label are given to this signal so that while reading we can find out from the database of
        /// Name and Label not the other way around.  Name and Label are kept separately because they are not
        /// always the same exact string.  Name is to be used for matching SCADA tags to database columns.
        /// </summary>
        /// <param name="name">The name by which this signal is referred</param>
        /// <param name="label">The label by which this signal is referred</param>
        /// <param name="tableName">The name of the table in which this SCADA signal is found</param>
        public ScadaSignal(string name, string label, string tableName)
        {
            m_name = name;
            m_label = label;
            m_tableName = tableName;
        }

        /// <summary>
        /// Gets the name of the signal
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// Gets the label of the signal
        /// </summary>
        public string Label
        {
            get { return m_label; }
        }

        /// <summary>
        /// Compares this instance of <see cref="ScadaSignal"/> with the <paramref name="obj"/>. The comparison is by name.
        /// </summary>
        /// <param name="obj">The object to compare with</param>
        /// <returns>-1 if less, 0 if equal, +1 if greater.</returns>
        public int CompareTo(object obj)
        {
            ScadaSignal scadaSignal = obj as ScadaSignal;

            if (scadaSignal == null)
            {
                // A null or non-ScadaSignal argument sorts after this instance.
                return -1;
            }

            // String.CompareTo uses culture-sensitive comparison, and it throws
            // NullReferenceException if this Name is null.
            return Name.CompareTo(scadaSignal.Name);
        }

        /// <summary>
        /// Gets the table name associated with this <see cref="ScadaSignal"/>
        /// </summary>
        public string TableName
        {
            get { return m_tableName; }
        }
    }
}
