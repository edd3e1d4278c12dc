/*
 * Adapts an SRSSpatialReference, whose AuthorityName and AuthorityCode are inherited properties,
 * to IECStructValue so it can act as a struct value. Its type is an ECSpatialReference supplied at
 * construction, and that type may not be null. The indexer exposes the two authority fields as
 * string wrappers that read and write the inherited properties through reflection. The enumerator
 * walks the class definition's properties and asks the indexer for each one. Primitive conversions
 * throw, while NativeValue and TryGetNativeValue return the object itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using Bentley.Geometry;

using Bentley.Geospatial.SpatialReferenceSystems;

using Bentley.Ogc;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// A struct based reference to a spatial reference system, exposing its
    /// authority name and authority code as struct properties.
    /// </summary>
    [System.Serializable]
    public class ECSpatialReferenceValue : SRSSpatialReference, IECStructValue
        {
        #region Overrides

        #region Members
        /// <summary>
        /// Set once by the main constructor, which rejects null. Type returns it, and
        /// ClassDefinition returns it cast to IECClass.
        /// </summary>
        ECSpatialReference m_propertyType;
        #endregion

        #region Type

        public virtual Bentley.ECObjects.Schema.IECType Type
            {
            get
                {
                return m_propertyType;
                }
            }

        public virtual IECClass ClassDefinition
            {
            get
                {
                return this.Type as IECClass;
                }
            }
        #endregion

        #region IsNull

        /// <summary>
        /// The value always reports itself as non-null, writable, non-array and a struct, and
        /// SetToNull does nothing. The authority fields therefore cannot be cleared through the EC
        /// null mechanism.
        /// </summary>
        public virtual bool IsNull { get { return false; } }

        public virtual bool IsAlwaysNull { get { return false; } }
        
        public virtual bool IsArray { get { return false; } }

        public virtual bool IsPrimitive { get { return false; } }

        public virtual bool IsReadOnly { get { return false; } }

        public virtual bool IsStruct { get { return true; } }

        public virtual void SetToNull () { }
        #endregion

        #region Container/Value interfaces

        /// <summary>
        /// No container, contained values or instance are tracked, so each of these reports null
        /// wherever the value is stored.
        /// </summary>
        public virtual IECValueContainer Container { get { return null; } }

		/// <summary>
		/// Return the underlying object as an IECValueContainer if it can be viewed as one, if 
		/// not, return null;
		/// </summary>

        public virtual IECValueContainer ContainedValues { get { return null; } }

        public virtual IECInstance Instance { get { return null; } }

        /// <summary>
        /// Routes through the indexer, so only "AuthorityName" and "AuthorityCode" work. Any other
        /// access string gets null from the indexer, and dereferencing it throws
        /// NullReferenceException.
        /// </summary>
        public virtual string GetAsString(string accessString)
            {
            return this[accessString].StringValue;
            }

        public virtual void SetAsString(string accessString, string newValue)
            {
            this[accessString].StringValue = newValue;
            }

        #endregion

		#region Primitive access

        /// <summary>
        /// As a struct, the value cannot be read or written as an int, double or string. Each such
        /// getter and setter throws CantConvert.
        /// </summary>
        public virtual int IntValue
            {
            get
                {
                throw new ECObjectsException.CantConvert ("ECSpatialReferenceValue", "int");
                }
            set
                {
                throw new ECObjectsException.CantConvert ("int", "ECSpatialReferenceValue");
                }
            }

        public virtual double DoubleValue
            {
            get
                {
                throw new ECObjectsException.CantConvert("ECSpatialReferenceValue", "double");
                }
            set
                {
                throw new ECObjectsException.CantConvert("double", "ECSpatialReferenceValue");
                }
            }

        public virtual string StringValue
            {
            get
                {
                throw new ECObjectsException.CantConvert ("ECSpatialReferenceValue", "string");
                }
            set
                {
                throw new ECObjectsException.CantConvert ("string", "ECSpatialReferenceValue");
                }
            }

        public virtual string XmlStringValue
            {
            get
                {
                throw new ECObjectsException.CantConvert("ECSpatialReferenceValue", "string");
                }
            set
                {
                throw new ECObjectsException.CantConvert("string", "ECSpatialReferenceValue");
                }
            }

        public virtual object NativeValue
            {
            get
                {
                // Returning this so that IECStructValues will work properly. 
                return this;
                }
            set
                {
                throw new ECObjectsException.CantConvert("double", "ECSpatialReferenceValue");
                }
            }

        /// <summary>
        /// An empty access string and index -1 mark a value outside any array. SetArrayIndex, Clone
        /// and Validate are not supported and throw.
        /// </summary>
        public virtual string AccessString { get { return string.Empty; } }

        public virtual int ArrayIndex { get { return -1; } }

        public virtual void SetArrayIndex(int arrayIndex)
            {
            throw new System.NotSupportedException();
            }

        public virtual IECPropertyValue Clone (IECValueContainer container)
            {
            throw new System.NotSupportedException();
            }

        public virtual void Validate(object objectToValidate)
            {
            throw new System.NotSupportedException ();
            }

        /// <summary>
        /// The property via which this property was accessed.
        /// </summary>

        public virtual IECProperty Property
            {
            get
                {
                return null;
                }
            }

        public virtual IECPropertyValue FindPropertyValue(string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
            {
            // The creation flags are ignored.
            // NOTE: There is nothing to create here.
            return GetPropertyValue(accessString);
            }

        /// <summary>
        /// Names must match exactly and case-sensitively; any other name returns null. Each call
        /// builds a new wrapper bound to this object, so writes through it change this object's
        /// properties at once.
        /// </summary>
        public virtual IECPropertyValue this[string propertyName]
            {
            get
                {
                IECPropertyValue returnProperty = null;

                if (0 == String.Compare(propertyName, "AuthorityName"))
                    {
                    // The property is looked up on the runtime type. If none is found, the wrapper
                    // constructor throws ArgumentNullException. If the one found is not typed
                    // string, it throws ArgumentException.
                    returnProperty = new ECStringValueUsingPropertyInfo(new ECProperty("AuthorityName", Bentley.ECObjects.ECObjects.StringType), this, this, this.GetType().GetProperty("AuthorityName"));
                    }
                else if (0 == String.Compare(propertyName, "AuthorityCode"))
                    {
                    returnProperty = new ECStringValueUsingPropertyInfo(new ECProperty("AuthorityCode", Bentley.ECObjects.ECObjects.StringType), this, this, this.GetType().GetProperty("AuthorityCode"));
                    }

                return returnProperty;
                }
            }
        #endregion Overrides

        #endregion

        #region ctors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="authorityName">Value for the AuthorityName</param>
        /// <param name="authorityCode">Value for the AuthorityCode</param>
        public ECSpatialReferenceValue (string authorityName, string authorityCode)
            : this (ECSpatialReference.DefaultInstance, authorityName, authorityCode)
            {
            }
        
        /// <summary>
        /// Constructor
        /// </summary>
        public ECSpatialReferenceValue ()
            : this (ECSpatialReference.DefaultInstance, string.Empty, string.Empty)
            {
            }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyType">Struct type which defines this object</param>
        public ECSpatialReferenceValue (ECSpatialReference propertyType)
            : this (propertyType, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyType">Struct type which defines this object</param>
        /// <param name="authorityName">Value for the AuthorityName</param>
        /// <param name="authorityCode">Value for the AuthorityCode</param>
        public ECSpatialReferenceValue (ECSpatialReference propertyType, string authorityName, string authorityCode)
            {
            // Checked before anything is assigned, because Type, ClassDefinition, RemoveValue and
            // the enumerator all depend on this type.
            if (propertyType == null)
				throw new ArgumentNullException("propertyType");
            m_propertyType = propertyType;

            // Assigned through the inherited setters, the same ones the indexer's reflection
            // wrappers read and write.
            this.AuthorityName = authorityName;
            this.AuthorityCode = authorityCode;
            }
        #endregion

        #region IECStructValue Members

        /// <summary>
        /// includeAll is ignored, so this and the parameterless GetEnumerator yield the same
        /// sequence. Each property of the class definition is resolved through the indexer.
        /// </summary>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll)
            {
            return new ECStructIndirectPropertyEnumerator(this);
            }

        public IECPropertyValue GetPropertyValue(string accessString)
            {
            return this [accessString];
            }
        #endregion

        #region IECDump Members

        /// <summary>
        /// Writes nothing to the writer.
        /// </summary>
        public void Dump(System.IO.TextWriter writer, string prefix)
            {
            }
        #endregion

        #region INativeValueResolver Members

        /// <summary>
        /// Only TryGetNativeValue succeeds, returning this object. The string, double, int and
        /// geometry variants report false and set their out values to null or zero.
        /// </summary>
        public bool TryGetStringValue(out string stringValue)
            {
            stringValue = null;
            return false;
            }

        public bool TryGetDoubleValue(out double doubleValue)
            {
            doubleValue = 0.0;
            return false;
            }

        public bool TryGetIntValue(out int intValue)
            {
            intValue = 0;
            return false;
            }

        public bool TryGetNativeValue(out object nativeValue)
            {
            nativeValue = this;
            return true;
            }

        public bool TryGetGeometryValue(out IGeometry geometryValue)
            {
            geometryValue = null;
            return false;
            }
        #endregion

        #region IOgcSpatialReference Members

		/// <summary>
		/// Compares by authority name, then by authority code.
		/// </summary>
		/// <param name="otherSpatialReference"></param>
        public int CompareTo(IOgcSpatialReference otherSpatialReference)
            {
            // Codes compare as text, not numbers. For example, ("A", "10") sorts before ("A", "2")
            // because '1' orders before '2'. If this object's AuthorityName is null, the call
            // throws NullReferenceException.
            if (null == otherSpatialReference)
				throw new ArgumentNullException ("otherSpatialReference");
            int returnValue = 0;
            returnValue = this.AuthorityName.CompareTo (otherSpatialReference.AuthorityName);
            if (0 == returnValue)
                returnValue = this.AuthorityCode.CompareTo (otherSpatialReference.AuthorityCode);

            return returnValue;
            }
        #endregion

        #region IEnumerable Members

        public virtual IEnumerator<IECPropertyValue> GetEnumerator()
            {
            return new ECStructIndirectPropertyEnumerator(this);
            }

        /// <summary>
        /// Non-generic enumeration returns the same property enumerator as the generic form.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return GetEnumerator();
            }
        #endregion IEnumerable Members

        #region IECStructValue Members

        /// <summary>
        /// Properties of this struct can never be removed. The method always throws, with a
        /// resource message formatted with the type name.
        /// </summary>
        public void RemoveValue(IECPropertyValue propertyValue)
            {
            string message = Geometry.StringResourceManager.GetString("RemoveValueNotSupportedForGeometryPropertyValues");

            string exceptionMessage = string.Format(message, this.Type.Name);

            throw new InvalidOperationException(exceptionMessage);
            }

        #endregion IECStructValue Members

        }               // class ECSpatialReferenceValue
    }                   // namespace Bentley.EngineeringContent.Geometry
