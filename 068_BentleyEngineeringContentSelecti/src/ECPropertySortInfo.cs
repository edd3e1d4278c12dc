using System;
using System.IO;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// The IECPropertySortInfo interface is used control the sorting of search results by specific ECProperties.
    /// </summary>
    [Serializable]
    public class ECPropertySortInfo : IECPropertySortInfo, Bentley.ECObjects.IECDump
    {
        private String m_propertyName;
        private bool m_ascending;

        /// <summary>Name of the ECProperty to sort by</summary>
        public String PropertyName
        {
            get { return m_propertyName; }
            set { m_propertyName = value; }
        }

        /// <summary>Whether to sort in ascending order; true = ascending, false = descending</summary>
        public bool Ascending
        {
            get { return m_ascending; }
            set { m_ascending = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyName">Name of the ECProperty to sort by</param>
        /// <param name="ascending">Whether to sort in ascending order; true = ascending, false = descending</param>
        public ECPropertySortInfo (String propertyName, bool ascending)
        {
            m_propertyName = propertyName;
            m_ascending = ascending;
        }

        /// <summary>This method outputs the content of this object (for debugging)</summary>
        /// <param name="output">The TextWriter object to send the output to</param>
        /// <param name="linePrefix">Each line output will be prefixed by this string. If null, an empty string will be
        /// used.</param>.
        public virtual void Dump (TextWriter output, string linePrefix)
        {
            // These WriteLine overloads treat the prefix as part of the format string, so braces
            // in linePrefix will break formatting.
            output.WriteLine (linePrefix + "PropertyName : {0}", m_propertyName);
            output.WriteLine (linePrefix + "Ascending : {0}", m_ascending);
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        object System.ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        public virtual IECPropertySortInfo Clone()
        {
            ECPropertySortInfo newSortInfo = new ECPropertySortInfo (PropertyName, Ascending);

            return newSortInfo;
        }

        #endregion
    }
}
