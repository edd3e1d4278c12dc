using System;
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
    /// ECClass for ECSurfacePatchUnion, which is a surface patch holding a single polygon.
    /// </summary>
    [Serializable]
    public class ECSurfacePatchUnion : ECClass
        {
        /// <summary>
        /// The default instance of this class, taken from the geometry schema
        /// </summary>
        public static ECSurfacePatchUnion DefaultInstance
            {
            // Resolved lazily on first read and cached; later calls return the same class object
            // without asking the schema again.
            get
                {
                // The unguarded check-then-assign is not synchronized, so two threads reading at
                // once may each fetch the class; both get the schema's class.
                if (m_defaultInstance == null)
                    m_defaultInstance = (ECSurfacePatchUnion)GeometrySchemaLocater.GeometrySchema.GetClass (DefaultTypeName);

                return m_defaultInstance;
                }
            }

        private static ECSurfacePatchUnion m_defaultInstance = null;
        
        internal ECSurfacePatchUnion () : this (null)
            {
            }

        /// <summary>
        /// Creates the class with its "Polygon" array property
        /// </summary>
        /// <param name="singletonGeometrySchema"></param>
        internal ECSurfacePatchUnion (IECSchema singletonGeometrySchema) : base (DefaultTypeName)
            {
            // With a schema the element type is the schema's polygon class; without one a fresh
            // ECCurveRing stands in, so the "Polygon" property still has an element type.
            IECType domainElementType = null;
            if (singletonGeometrySchema != null)
                {
                m_schema = singletonGeometrySchema;
                domainElementType = singletonGeometrySchema.GetClass (ECPolygon.DefaultTypeName);
                }
            else
                domainElementType = new ECCurveRing();

            IECProperty pptyPolygon;
            // Array bounds 0 and 1: a patch holds at most one polygon and may hold none.
            IECType typePolygon    = new ECArrayType (domainElementType, 0, 1);
            pptyPolygon = new ECProperty ("Polygon", typePolygon);
            Add (pptyPolygon);

            // Marked as a struct that is neither a domain class nor a custom attribute, so it only
            // appears embedded in other values.
            m_isCustomAttribute = false;
            m_isDomainClass = false;
            m_isStruct      = true;
            }
        /// <summary>
        /// The default TypeName for this IECType
        /// </summary>
        public static string DefaultTypeName = "ECSurfacePatch";

        /// <summary>
        /// Creates a new instance of this IECType
        /// </summary>
        /// <param name="property"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public override IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
            {
            // Index -1 marks a value that is not a member of an array.
            return new ECSurfacePatchUnionValue (property, container, -1);
            }
        /// <summary>
        /// Creates an Array Member of this IECType
        /// </summary>
        /// <param name="owningArray"></param>
        /// <param name="arrayIndex"></param>
        /// <returns></returns>
        public override IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
            {
            // The member takes the array's property and records its own index, so it can later
            // write itself back into that slot.
            return new ECSurfacePatchUnionValue (owningArray.Property, owningArray, arrayIndex);
            }
        }//END class ECSurfacePatchUnion
}
