using Bentley.Collections;
using Bentley.ECObjects.Schema;
using System;
using System.IO;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// The ECInstanceReference class is used to reference a specific instance of an ECClass.
    /// </summary>
    [Serializable]
    public class ECInstanceReference : IECInstanceReference, ICloneable, IComparable, Bentley.ECObjects.IECDump, IExtendable
    {
        private String m_instanceId;
        private IECClass m_classDefinition;
        private OptimizedDictionary<object> m_extendedData;

        /// <summary>The ECClass definition</summary>
        public virtual IECClass ClassDefinition
        {
            get { return m_classDefinition; }
        }

        /// <summary>The instanceId - unique (within a given ECClass)</summary>
        public virtual String InstanceId
        {
            get { return m_instanceId; }
            set { m_instanceId = value; }
        }

        /// <summary>
        /// Constructs an IECInstanceReference object from an instanceId and ECClass
        /// </summary>
        /// <param name="instanceId">The instance id</param>
        /// <param name="classDefinition">The ECClass definition</param>
        public ECInstanceReference (String instanceId, IECClass classDefinition)
        {
            // Null and empty ids are rejected separately so callers get ArgumentNullException
            // versus ArgumentException.
            if (instanceId == null)
                throw new ArgumentNullException ("instanceId");

            if (String.Empty == instanceId)
                throw new ArgumentException ("instanceId");

            if (null == classDefinition)
                throw new ArgumentNullException ("classDefinition");

            m_instanceId = instanceId;
            m_classDefinition = classDefinition;
        }

        /// <summary>This method outputs the content of this object (for debugging)</summary>
        /// <param name="output">The TextWriter object to send the output to</param>
        /// <param name="linePrefix">Each line output will be prefixed by this string. If null, an empty string will be
        /// used.</param>
        public virtual void Dump (TextWriter output, String linePrefix)
        {
            String prefix = linePrefix;

            // The output check happens before prefix handling so a null writer always throws, even
            // with a null prefix.
            if (output == null)
                throw new ArgumentNullException ("output");

            if (linePrefix == null)
                prefix = "";

            output.WriteLine (prefix + "ClassDefinition.ClassName = <" + m_classDefinition.Name + ">");
            output.WriteLine (prefix + "InstanceId = <" + m_instanceId + ">");
        }

        /// <summary>
        /// Returns a string which uniquely represents this reference on this object.  This could include the object
        /// type, the path, and instance id - but that is entirely up to the caller.
        /// </summary>
        /// <returns>A string that uniquely represents this object</returns>
        public override String ToString()
        {
            // Returns only the id, without the class name; CompareTo relies on this after
            // comparing class names.
            return m_instanceId;
        }

        #region Implementation of ICloneable

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        public virtual IECInstanceReference Clone()
        {
            // The class definition is shared with the copy, not duplicated; extended data is not
            // carried over.
            return new ECInstanceReference (m_instanceId, m_classDefinition);
        }
        #endregion

        #region IComparable Members

        /// <summary>
        /// Implementation of IComparable.CompareTo
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        int IComparable.CompareTo (object obj)
        {
            // Throws InvalidCastException when obj is not an IECInstanceReference.
            return CompareTo ((IECInstanceReference) obj);
        }

        /// <summary>
        /// Implementation of CompareTo for IECInstanceReference
        /// </summary>
        /// <param name="inputInstanceReference"></param>
        /// <returns></returns>
        public virtual int CompareTo (IECInstanceReference inputInstanceReference)
        {
            if (null == inputInstanceReference)
                throw new ArgumentNullException ("inputInstanceReference");

            int r = -1;

            // For now IECInstanceReferences are only comparable if they are of the same class. Will need
            // to revisit this later though because that isn't necessarily always what platform wants.
            r = ClassDefinition.Name.CompareTo (inputInstanceReference.ClassDefinition.Name);
            if (0 == r)
                r = String.Compare (ToString (), inputInstanceReference.ToString());

            return r;
        }
        #endregion

        #region IExtendable Members

        /// <summary>
        /// Gets the values interface to the extended data.
        /// </summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
        {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData); }
        }

        /// <summary>
        /// Gets the value setter interface to the extended data.
        /// </summary>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            // Passed by ref so the dictionary can be created on first write and stored back into
            // the field.
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData); }
        }

        #endregion
    }
}
