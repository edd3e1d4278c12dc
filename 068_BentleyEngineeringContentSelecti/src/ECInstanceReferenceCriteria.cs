using System;
using System.IO;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// The ECInstanceReferenceCriteria class is used to represent search criteria that references a specific instance of an ECClass.
    /// </summary>
    [Serializable]
    public class ECInstanceReferenceCriteria : IECInstanceReferenceCriteria, Bentley.ECObjects.IECDump
    {
        private IECInstanceReference m_instanceReference;

        /// <summary>Reference to a particular instance</summary>
        /// <remarks>Note that differing implementations of the IECInstanceReference will be able to handle this on
        /// behalf of the IECDataServer if necessary.</remarks>
        public virtual IECInstanceReference InstanceReference
        {
            get { return m_instanceReference; }
            set { m_instanceReference = value; }
        }

        /// <summary>
        /// Constructs a IECInstanceReferenceCriteria
        /// </summary>
        /// <param name="instanceReference">The instanceReference to query</param>
        public ECInstanceReferenceCriteria (IECInstanceReference instanceReference)
        {
            // No null check here, so Dump and Clone will throw if the reference is left null.
            m_instanceReference = instanceReference;
        }

        /// <summary>This method outputs the content of this object (for debugging)</summary>
        /// <param name="output">The TextWriter object to send the output to</param>
        /// <param name="linePrefix">Each line output will be prefixed by this string. If null, an empty string will be
        /// used.</param>.
        public virtual void Dump (TextWriter output, string linePrefix)
        {
            output.WriteLine (linePrefix + "IECInstanceReferenceCriteria.InstanceReference:");
            ((Bentley.ECObjects.IECDump) InstanceReference).Dump (output, linePrefix + "  ");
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
        public virtual IECInstanceReferenceCriteria Clone()
        {
            // The reference is cloned so the copy can be changed without affecting this criteria.
            ECInstanceReferenceCriteria newCriteria = new ECInstanceReferenceCriteria (InstanceReference.Clone());

            return newCriteria;
        }
        #endregion
    }
}
