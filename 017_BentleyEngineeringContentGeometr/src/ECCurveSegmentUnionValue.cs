using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
    /// CurveSegment implementation for EC Interop for 
    /// OpenGIS Abstract Specification geometry objects compatible with SQLSERVER Spatial Objects
    /// CurveSegmentUnion specification.
	/// </summary>
	/// <remarks>
	/// <p>
	/// The behavior and function of this class is intended to conform to the CurveSegmentUnion specification as defined by
	/// Open GIS Specification for Geographic Information - Simple Feature Access - Part 1: Common Architecture
	/// (ISO 19125-1:2004)
	/// </p>
	/// <p>
	/// Documentation included in this class is either taken directly from, or paraphrased
	/// from the above-mentioned specification.
	/// </p>
	/// </remarks>
    [Serializable]
    public class ECCurveSegmentUnionValue : 
        ECPropertyValue,
        IECStructValue
    {
        private ArrayList m_linestringList;
        private ArrayList m_arcList;

        private ECArrayValueUsingExternalList m_linestring = null;
        private ECArrayValueUsingExternalList m_arc = null;


        /// <summary>
        /// This value never reports null, and SetToNull does nothing, so an empty union still
        /// counts as a value.
        /// </summary>
        public override bool IsNull
        {
            get
            {
                return false;
            }
        }

        public override void SetToNull()
        {
        }


        #region IECNamedValueContainer Members

        public IECPropertyValue GetPropertyValue(string accessString)
        {
            return this[accessString];
        }

        public virtual IECPropertyValue FindPropertyValue(string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
        {
            return this[accessString];
        }

        public virtual string GetAsString(string accessString)
        {
            // An unknown name makes the indexer return null, so this throws a
            // NullReferenceException.
            return this[accessString].StringValue;
        }

        public virtual void SetAsString(string accessString, string newValue)
        {
            this[accessString].StringValue = newValue;
        }

        #endregion

        public override object NativeValue
        {
            get
            {
                 // A union has no single native value, so both get and set always throw.
                 throw new ECObjectsException.CantConvert(Property.Type.Name, "object");
            }
            set
            {
                 throw new ECObjectsException.CantConvert("object", Property.Type.Name );
            }
        }

        #region IECStructValue Members
        
        public virtual IECClass ClassDefinition
        {
            get
            {
                return Type as IECClass;
            }
        }

        #endregion 

        public override bool IsStruct
        {
            get
            {
                 return true;
            }
        }

        public override IECValueContainer ContainedValues
        {
            get
            {
                 return this;
            }
        }

        public ECCurveSegmentValue RealValue
        {
            get
            {
                ECCurveSegmentValue realCurveSegment = null;
                // The line string arm takes precedence: if both arms hold a value, the arc is
                // ignored. When both are empty, this returns null.
                if ( 0 < m_linestring.Count)
                {
                    realCurveSegment = (ECCurveSegmentValue)m_linestring[0];
                }
                else if ( 0 < m_arc.Count)
                {
                    realCurveSegment = (ECCurveSegmentValue)m_arc[0];
                }
                return realCurveSegment;
            }
            
        }
        #region IECValueContainer Members
        
        /// <summary>
        /// Only "Arc" and "LineString" are recognised, using an ordinal, case-sensitive match. Any
        /// other name returns null.
        /// </summary>
        public IECPropertyValue this[string propertyName]
        {
            get
            {
                IECArrayValue propertyValue = null;

                if (String.Compare(propertyName, "Arc" ) == 0)
                {
                    propertyValue = m_arc;
                }
                else if (String.Compare(propertyName, "LineString" ) == 0)
                {
                    propertyValue = m_linestring;
                }
                return propertyValue;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the ECCurveSegmentUnionValue class.
        /// </summary>
        public ECCurveSegmentUnionValue()
            : this (null, null, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ECCurveSegmentUnionValue class.
        /// </summary>
        public ECCurveSegmentUnionValue ( Bentley.ECObjects.Schema.IECProperty property, Bentley.ECObjects.Instance.IECValueContainer container, int arrayIndex )
            : this ( property, container, arrayIndex, null )
        {
        }

        /// <summary>
        /// This runs whenever either arm's array changes. It writes this value back into its slot
        /// in the owning segment array, so the owner sees the change.
        /// </summary>
        public void ArrayModifiedHandler (Object eventGenerator, EventArgs args )
        {
            ECArrayOfCurveSegments ownerArray = Container as ECArrayOfCurveSegments;

            if (ownerArray != null)
            {
                // This assumes ArrayIndex holds this value's actual slot. A value created with -1
                // inside an ECArrayOfCurveSegments would index out of range.
                ownerArray[ (int) ArrayIndex] = this;
            }
        }
           
		/// <summary>
        /// Initializes a new instance of the ECCurveSegmentUnionValue class.
        /// </summary>
        public ECCurveSegmentUnionValue ( Bentley.ECObjects.Schema.IECProperty property, Bentley.ECObjects.Instance.IECValueContainer container, int arrayIndex, ECCurveSegmentValue realValue ) : base (
            (property != null && property.Type != null && property.Type.GetType() == typeof ( ECCurveSegmentUnion )) ? property : new Bentley.ECObjects.Schema.ECProperty ( ECCurveSegmentUnion.DefaultTypeName, ECCurveSegmentUnion.DefaultInstance ),
            container,
            arrayIndex )
        {
            m_linestringList = new ArrayList();
            m_arcList = new ArrayList();

            // When no property is passed, the fallback property chosen by the base constructor is
            // used. The class can be the element type of an array or the class itself.
            IECProperty sourceProperty = (property != null) ? property : Property;
            IECClass baseClass = null;
            IECArrayType arrayType = sourceProperty.Type as IECArrayType;
            if (arrayType != null)
            {
                baseClass = arrayType.ElementType as IECClass;
            }
            else
            {
                baseClass = sourceProperty.Type as IECClass;
            }

            // If the resolved class is null, this indexer throws. Both arms share this object as
            // their container.
            m_arc = new ECArrayValueUsingExternalList ( baseClass [ "Arc" ], this, -1, m_arcList );
            // Handlers are attached before realValue is added, so the Add below also triggers the
            // write-back to the owner.
            m_arc.ArrayModified += new ArrayModified ( ArrayModifiedHandler );

            m_linestring = new ECArrayValueUsingExternalList ( baseClass [ "LineString" ], this, -1, m_linestringList );
            m_linestring.ArrayModified += new ArrayModified ( ArrayModifiedHandler );

            // The value is placed at index 0 of the arm that matches its interface. A value that
            // is neither an arc nor a line string leaves both arms empty.
            if ( realValue is IOgcArc )
            {
                realValue.SetContainer ( m_arc );
                realValue.SetArrayIndex ( 0 );
                m_arc.Add ( realValue );
            }
            else if (realValue is IOgcLineString)
            {
                realValue.SetContainer ( m_linestring );
                realValue.SetArrayIndex ( 0 );
                m_linestring.Add ( realValue );
            }
        }

        #region IEnumerable<IECPropertyValue> Members

        public virtual IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll)
        {
            return this.GetEnumerator();
        }

        public IEnumerator<IECPropertyValue> GetEnumerator()
        {
            return new ECStructIndirectPropertyEnumerator ( this );
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new ECStructIndirectPropertyEnumerator ( this );
        }

        #endregion

        #region IECDump Members

        /// <summary>
        /// Writes the values of this struct and its instance data.
        /// </summary>
        /// <param name="writer">The writer where the dump goes.</param>
        /// <param name="prefix">Any prefix to output on the dump before the corresponding data is dumped.</param>
        public override void Dump(TextWriter writer, string prefix)
        {
        }

        #endregion

        /// <summary>
        /// Creates a copy of this value.
        /// </summary>
        public virtual object Clone()
        {
            // A copy of the segment is passed in, and the container is set only after construction,
            // so the Add does not write the clone back over this value in the owning array.
            ECCurveSegmentUnionValue clone = new ECCurveSegmentUnionValue ( this.Property, null, this.ArrayIndex, (null == this.RealValue) ? null : (ECCurveSegmentValue)this.RealValue.Clone() );
            clone.m_container = this.Container;
            return clone;
        }

        public void RemoveValue(IECPropertyValue propertyValue)
        {
            // Removing single values is not supported for geometry properties, so this always
            // throws.
            string temp = StringResourceManager.GetString("RemoveValueNotSupportedForGeometryPropertyValues");
            string who = string.Format(temp, Type.Name);
            throw new InvalidOperationException(who);
        }

    }
}
