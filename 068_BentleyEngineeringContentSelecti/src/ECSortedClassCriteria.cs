using Bentley.ECObjects.Schema;
using System;
using System.Collections;
using System.IO;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// The IECSortedClassCriteria interface is used in specifying sorting information for a search by a given ECClass.
    /// </summary>
    [Serializable]
    public class ECSortedClassCriteria : ECClassCriteria, IECSortedClassCriteria, Bentley.ECObjects.IECDump
    {
        private IList m_sortInfo;

        /// <summary>The list of IECPropertySortInfo interfaces that identify the ECProperties (and therefore values) to sort the result set
        /// by.</summary>
        public virtual IList SortInfo
        {
            get { return m_sortInfo; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="classDefinition">ECClass that you want sorted result set information for.</param>
        public ECSortedClassCriteria (IECClass classDefinition) : base (classDefinition)
        {
            // Sort order follows list order; the list starts empty.
            m_sortInfo = new ArrayList();
        }

        /// <summary>This method outputs the content of this object (for debugging)</summary>
        /// <param name="output">The TextWriter object to send the output to</param>
        /// <param name="linePrefix">Each line output will be prefixed by this string. If null, an empty string will be
        /// used.</param>.
        public override void Dump (TextWriter output, String linePrefix)
        {
            base.Dump (output, linePrefix);

            output.WriteLine (linePrefix + "IECSortedClassCriteria.SortInfo:");

            foreach (IECPropertySortInfo sortInfo in SortInfo)
            {
                sortInfo.Dump (output, linePrefix + "  ");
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
        public IECSortedClassCriteria Clone()
        {
            ECSortedClassCriteria newCriteria = new ECSortedClassCriteria (ClassDefinition);

            foreach (IECPropertySortInfo sortInfo in SortInfo)
            {
                // Each entry is cloned so sort settings can be changed on the copy alone; entries
                // must implement ICloneable.
                newCriteria.SortInfo.Insert (newCriteria.SortInfo.Count, sortInfo.Clone());
            }

            return newCriteria;
        }
        #endregion
    }
}
