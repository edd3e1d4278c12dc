using Bentley.ECObjects.Schema;
using System;
using System.Collections;
using System.IO;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// The IECPropertySelectClassCriteria interface is used control for a given ECClass control what subset of the internal ECProperties are to be
    /// returned by a search.
    /// </summary>
    [Serializable]
    public class ECPropertySelectClassCriteria : ECClassCriteria, IECPropertySelectClassCriteria, Bentley.ECObjects.IECDump
    {
        private IList m_propertiesToInclude;
        private bool m_distinct;

        /// <summary>The list of IECPropertySelectInfo objects which specify the subset of the internal ECProperties of the class to return in the search.  If this
        /// list is empty, all properties will be returned.</summary>
        /// <remarks>  If Distinct is true and this list is empty, only one instance of this ECClass will be allowed to occur in the result set.</remarks>
        public virtual IList PropertiesToInclude
        {
            get { return m_propertiesToInclude; }
        }

        /// <summary>If true, only one instance of this ECClass will be allowed to occur in the result set.
        /// This class must be queried in all instances to exclude all but the first.</summary>
        public virtual bool Distinct
        {
            get { return m_distinct; }
            set { m_distinct = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="classDefinition">ECClass for which limiting ECProperty selection information will be specified.</param>
        public ECPropertySelectClassCriteria (IECClass classDefinition) : base (classDefinition)
        {
            // Starts empty, which per the summary means all properties are returned.
            m_propertiesToInclude = new ArrayList();
            m_distinct = false;
        }

        /// <summary>This method outputs the content of this object (for debugging)</summary>
        /// <param name="output">The TextWriter object to send the output to</param>
        /// <param name="linePrefix">Each line output will be prefixed by this string. If null, an empty string will be
        /// used.</param>.
        public override void Dump (TextWriter output, String linePrefix)
        {
            base.Dump (output, linePrefix);

            output.WriteLine (linePrefix + "IECPropertySelectClassCriteria.PropertiesToInclude:");

            if (m_distinct)
                output.WriteLine (linePrefix + "[duplicate instances not allowed]");

            // Entries are written using their string form, whatever their type.
            foreach (object name in PropertiesToInclude)
            {
                output.WriteLine (linePrefix + "    " + name);
            }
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
        IECCriteria IECCriteria.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        IECClassCriteria IECClassCriteria.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        public IECPropertySelectClassCriteria Clone()
        {
            ECPropertySelectClassCriteria newCriteria = new ECPropertySelectClassCriteria ( ClassDefinition);

            foreach (object toIncludeProperty in PropertiesToInclude)
            {
                // Appending at Count keeps the original order of the property names.
                newCriteria.PropertiesToInclude.Insert (newCriteria.PropertiesToInclude.Count, toIncludeProperty);
            }

            // Set through the field, the same value the Distinct property exposes.
            newCriteria.m_distinct = m_distinct;
            return newCriteria;
        }
        #endregion
    }
}
