using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;

using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geospatial;
using Bentley.Ogc;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// ECProperty for ECSurfacePatchUnion, which is a surface patch holding a single polygon.
    /// </summary>
    [Serializable]
    public class ECSurfacePatchUnionValue : ECPropertyValue, IECStructValue
        {
        /// <summary>
        /// Backing store for the polygon array; m_polygon reads and writes this list rather than
        /// its own copy.
        /// </summary>
        private ArrayList           m_polygonList;
        private ECArrayValueUsingExternalList  m_polygon;

        /// <summary>
        /// Not Supported
        /// </summary>
        public override bool IsNull
            {
            get
                {
                // A patch value always exists as a struct, so it never reports null, even when it
                // holds no polygon.
                return false;
                }
            }

        /// <summary>
        /// Not Supported
        /// </summary>
        public override void SetToNull ()
            {
            //Not Applicable
            }

        /// <summary>
        /// Retrieves the property value from this struct's child property values indexed by access string.
        /// </summary>
        /// <param name="accessString"></param>
        public IECPropertyValue GetPropertyValue (string accessString)
            {
            return this [accessString];
            }

        /// <summary>
        /// Retrieves the property value from this struct's child property values indexed by access string.
        /// </summary>
        /// <param name="accessString"></param>
        /// <param name="createPropertyIfNotFound"></param>
        /// <param name="createStructIfNotFound"></param>
        /// <param name="createArrayIfNotFound"></param>
        /// <returns></returns>
        public virtual IECPropertyValue FindPropertyValue (string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
            {
            return this[accessString];
            }

        /// <summary>
        /// Retrieves string data from a specific child property value
        /// </summary>
        /// <param name="accessString"></param>
        /// <returns></returns>
        public virtual string GetAsString (string accessString)
            {
            return this[accessString].StringValue;
            }

        /// <summary>
        /// Sets the property value at an access string tp be a value constructed from a string.
        /// </summary>
        /// <param name="accessString"></param>
        /// <param name="newValue"></param>
        public virtual void SetAsString (string accessString, string newValue)
            {
            IECPropertyValue childValue = this[accessString];
            childValue.StringValue = newValue;
            }

        /// <summary>
        /// Not Supported
        /// </summary>
        public override object NativeValue
            {
            get
                {
                // A struct has no single native value, so both reading and writing fail with a
                // conversion error naming the type.
                throw new ECObjectsException.CantConvert (Property.Type.Name, "object");
                }
            set
                {
                throw new ECObjectsException.CantConvert ("object", Property.Type.Name);
                }
            }

        /// <summary>
        /// The class containing the definition of this IECStructValue
        /// </summary>
        public virtual IECClass ClassDefinition
            {
            get
                {
                return Type as IECClass;
                }
            }
        
        /// <summary>
        /// Returns true
        /// </summary>
        public override bool IsStruct
            {
            get
                {
                return true;
                }
            }

        /// <summary>
        /// Returns this value itself
        /// </summary>
        public override IECValueContainer ContainedValues
            {
            get
                {
                // The value acts as its own container of child values, which is what the indexer
                // and enumerator read.
                return this;
                }
            }

        /// <summary>
        /// The first polygon held by this value, or null if there is none
        /// </summary>
        public ECSurfacePatchValue RealValue
            {
            get
                {
                ECSurfacePatchValue ogcSurfacePatch = null;

                // Returns null on an empty array; with one polygon, element 0 is the only one the
                // bounds allow.
                if (0 < m_polygon.Count)
                    ogcSurfacePatch = (ECSurfacePatchValue)m_polygon[0];

                return ogcSurfacePatch;
                }
            }

        /// <summary>
        /// Returns the child property value for the given name; only "Polygon" is known, any other name gives null.
        /// </summary>
        public IECPropertyValue this[string propertyName]
            {
            get
                {
                IECArrayValue retVal = null;
                // Exact, case-sensitive match: "polygon" gives null, and so do GetAsString and
                // SetAsString, which then throw on the null child.
                if (0 == string.Compare (propertyName, "Polygon"))
                    retVal = m_polygon;
                return retVal;
                }//END PolygonGet
            }//END Indexer

        /// <summary>
        /// CTor
        /// </summary>
        public ECSurfacePatchUnionValue ()
            :this (null, null, -1)
            {
            }

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="property"></param>
        /// <param name="container"></param>
        /// <param name="arrayIndex"></param>
        public ECSurfacePatchUnionValue (IECProperty property, IECValueContainer container, int arrayIndex)
            :this (property, container, arrayIndex, null)
            {
            }

        /// <summary>
        /// Writes this value back into its containing surface patch array when the polygon array changes
        /// </summary>
        /// <param name="eventGenerator"></param>
        /// <param name="args"></param>
        public void ArrayModifiedHandler (object eventGenerator, EventArgs args)
            {
            // Only a member of an ECArrayOfSurfacePatches writes itself back; any other container
            // ignores the change.
            ECArrayOfSurfacePatches ecArray = Container as ECArrayOfSurfacePatches;
            if (null != ecArray)
                ecArray[ArrayIndex] = this;
            }

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="property"></param>
        /// <param name="container"></param>
        /// <param name="arrayIndex"></param>
        /// <param name="realValue"></param>
        public ECSurfacePatchUnionValue (IECProperty property, IECValueContainer container, int arrayIndex, ECSurfacePatchValue realValue)
            :base (property != null && property.Type != null && property.Type.GetType() == typeof (ECSurfacePatchUnion) ? property : new ECProperty (ECSurfacePatchUnion.DefaultTypeName, ECSurfacePatchUnion.DefaultInstance), container, arrayIndex)
            {
            m_polygonList = new ArrayList();

            // Falls back to the property chosen by the base constructor when none is passed, so
            // the default constructor still resolves a class.
            IECType propertyType = (null != property) ? property.Type : Property.Type;
            IECClass    realClass   = null;
            // The property may be typed as an array of patches or as the patch class itself;
            // either way realClass ends up as the patch class.
            IECArrayType isArray = propertyType as IECArrayType;
            if (null != isArray)
                realClass = isArray.ElementType as IECClass;
            else
                realClass = propertyType as IECClass;

            // Parent is this value and index -1, so the polygon array is a named child and not an
            // array member.
            m_polygon = new ECArrayValueUsingExternalList (realClass["Polygon"], this, -1, m_polygonList);
            // Subscribed before any polygon is added, so the initial Add below already raises
            // ArrayModified.
            m_polygon.ArrayModified += new ArrayModified (ArrayModifiedHandler);
            // A realValue that is not an IOgcPolygon, including null, is ignored and leaves the
            // array empty.
            if (realValue is IOgcPolygon)
                {
                // The polygon is re-parented into this value's array at index 0, the one slot the
                // bounds allow.
                realValue.SetContainer (m_polygon);
                realValue.SetArrayIndex (0);
                m_polygon.Add (realValue);
                }
            }

        /// <summary>
        /// Gets an enumerator for this struct.
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll)
            {
            return (GetEnumerator ());
            }

        /// <summary>
        /// Implemented abstract
        /// </summary>
        /// <returns></returns>
        public IEnumerator<IECPropertyValue> GetEnumerator ()
            {
            // Enumerates child values indirectly through this struct, so it sees the same
            // "Polygon" child as the indexer.
            IEnumerator<IECPropertyValue> iterator = new ECStructIndirectPropertyEnumerator(this);
            return iterator;
            }//END IEnumeratorness

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return (GetEnumerator ());
            }

        /// <summary>
        /// Writes nothing; dumping is not implemented for this value
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="prefix"></param>
        public override void Dump (TextWriter writer, string prefix)
            {
            }//END Dump

        /// <summary>
        /// This method makes a copy of an ECValue
        /// </summary>
        /// <returns></returns>
        public virtual object Clone ()
            {
            // The copy keeps the same property, container and index, and receives a copy of the
            // polygon; the container is set after construction so the Add does not write the copy
            // back over this value in the owning array.
            ECSurfacePatchUnionValue copy = new ECSurfacePatchUnionValue (Property, null, ArrayIndex, (null == this.RealValue) ? null : (ECSurfacePatchValue)this.RealValue.Clone ());
            copy.m_container = Container;
            return copy;
            }

        /// <summary>
        /// Not Supported; always throws
        /// </summary>
        public void RemoveValue (IECPropertyValue propertyValue)
            {
            // This is never valid; synthetic ECStructValues are backed by an immutable ECType.
            string errorStringTemplate = StringResourceManager.GetString ("RemoveValueNotSupportedForGeometryPropertyValues");
            // The template is formatted with the type name, so the message says which geometry
            // type refused.
            string errorString = string.Format (errorStringTemplate, Type.Name);
            throw new InvalidOperationException(errorString);
            }
        }//END class ECSurfacePatchUnionValue
    }
//END namespace
