/*
 * Enumerates a struct value's property values. It walks the properties of the struct's class
 * definition and looks each one up by name through the struct's indexer. No values are cached:
 * Current builds its result on every read, so it shows the struct's state at that moment. MoveNext
 * and Reset delegate to the class definition's property enumerator, which is created once in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Geometry
    {
    ///<summary>
    /// An enumerator class to return the properties of a struct that is not implemented
    /// using an ECInstance.
    ///</summary>
    [System.Serializable]
    public class ECStructIndirectPropertyEnumerator : IEnumerator<IECPropertyValue>
        {
        #region IEnumerator members
        private IECStructValue m_structureValueToEnumerate;
        private IEnumerator<IECProperty> m_propertyEnumerator;

        public IECPropertyValue Current
            {
            get
                {
                IECProperty property = this.m_propertyEnumerator.Current;
                // The lookup goes through the struct's indexer by property name. An indexer that
                // does not handle a name yields null for that element, not an exception.
                IECPropertyValue propertyValue = this.m_structureValueToEnumerate[property.Name];

                return propertyValue;
                }
            }

        object IEnumerator.Current
            {
            get
                {
                return Current;
                }
            }
        #endregion

         ///<summary>
         /// Constructor
         ///</summary>
        public ECStructIndirectPropertyEnumerator(IECStructValue structValueToEnumerate)
            {
            if (null == structValueToEnumerate)
                throw new ArgumentNullException ("structValueToEnumerate");
            this.m_structureValueToEnumerate = structValueToEnumerate;
            // ClassDefinition must be non-null here, or construction throws
            // NullReferenceException.
            this.m_propertyEnumerator = structValueToEnumerate.ClassDefinition.GetEnumerator ();
            }
        #region IEnumerator members

        public void Reset()
            {
            m_propertyEnumerator.Reset();
            }
        
        public bool MoveNext()
            {
            return m_propertyEnumerator.MoveNext();
            }

        #region IDisposable Members

        /// <summary>
        /// Nothing is released here.
        /// </summary>
        public virtual void Dispose()
            {
            }
        #endregion IDisposable Members
        #endregion

        }               // ECStructIndirectPropertyEnumerator
    }                   // namespace Bentley.EngineeringContent.Geometry
