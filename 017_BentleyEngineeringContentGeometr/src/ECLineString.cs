using System;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;



namespace Bentley.EngineeringContent.Geometry {
    /// <summary>
    /// This is the ECClass representing a line string.
    /// </summary>
    [Serializable]
    public class ECLineString : ECCurveSegment {
        
        #region Members
        /// <summary>
        /// Type name for an ECLineStringValue "structure"/type.
        /// </summary>
        public static string DefaultTypeName = "ECLineString";
        
        /// <summary>
        /// Singleton ECLineString ECClass.
        /// </summary>
        private static ECLineString m_defaultInstance = null;
        #endregion Members
        
        #region Public_Methods
        
        /// <summary>
        /// This static the singleton instance of an ECLineString.
        /// </summary>
        public static ECLineString DefaultInstance {
            get {
                // Lazy initialisation without a lock: concurrent first reads may each look up the
                // class, though every one stores the schema's result.
                if(null == m_defaultInstance) {
                    // Get from the geometry schema...
                    m_defaultInstance = (ECLineString) GeometrySchemaLocater.GeometrySchema.GetClass(DefaultTypeName);
                }
                return m_defaultInstance;
            }
        }

        #endregion Public_Methods
        
        /// <summary>
        /// Constructor for an ECLineString.
        /// </summary>
        internal ECLineString () : this(null) {
        }
        
        /// <summary>
        /// Constructor for an ECLineString.
        /// </summary>
        /// <param name="singletonGeometrySchema">The single instance of the ECSchema defining this
        /// class and all dependent classes is maintained in the static class definition in the parent class.
        /// </param>
        internal ECLineString (IECSchema singletonGeometrySchema) : 
            base(ECLineString.DefaultTypeName) {
            // With a schema, the point class is shared from it; without one, a standalone ECPoint
            // is created for the element type.
            IECType pointInnerType; // If we are passed a geometry schema, we can get the IECClass object
            // from the schema after the ECClass object is constructed.

            if (null != singletonGeometrySchema) {
                m_schema = singletonGeometrySchema;
                pointInnerType = singletonGeometrySchema.GetClass(ECPoint.DefaultTypeName);
            } else {
                pointInnerType = new ECPoint();
            }

            //// Position
            ECProperty posProperty = null;
            // A line string needs at least 2 points, and the upper bound is uint.MaxValue.
            IECType posPropertyType = new ECArrayType(pointInnerType, 2, uint.MaxValue);
            posProperty = new ECProperty("Points", posPropertyType);
            this.Add(posProperty);

            this.m_isCustomAttribute = false;
            this.m_isDomainClass = false;
            this.m_isStruct = true;
            // This overwrites the schema assigned above, so the class always belongs to the
            // geometry schema.
            this.m_schema = GeometrySchemaLocater.GeometrySchema;
            
        }
        
        #region Interface_IECClass
        /// <summary>
        /// This method creates an ECPropertyValue that can hold a value that has this type.
        /// </summary>
        /// <param name="property">Property in the ECClass that defines this ECPropertyValue.</param>
        /// <param name="container">The value cotainer with this property.</param>
        /// <returns>
        ///	An IECPropertyValue of the object corresponding to this type definition.
        /// </returns>
        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container) {
            return new ECLineStringValue(property, container, -1);
        }

        /// <summary>
        /// Creates an ECStructValue member for an array of LineString objects.
        /// </summary>
        /// <param name="owningArray">The value container with this property.</param>
        /// <param name="arrayIndex">The index of the object in the array.</param>
        /// <returns></returns>
        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, Int32 arrayIndex) {
            // Array members take the owning array's property definition and are given the array as
            // their container, along with their own index.
            return new ECLineStringValue(((IECPropertyValue) owningArray).Property, (IECValueContainer) owningArray, arrayIndex);
        }
        
        #endregion Interface_IECClass

    }
}
