/*
 * Defines the curve-segment union schema class, a struct that can hold either a line string or an
 * arc through two optional array properties, and makes ECCurveSegmentUnionValue objects for it.
 * Its registered name is ECCurveSegment, the name ECCurve uses to find its segment element type.
 * The shared instance comes lazily from the geometry schema. With a schema, both member classes
 * are resolved from it; otherwise fresh ones are built.
 */
using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Geometry
{
    [Serializable()]
    public class ECCurveSegmentUnion : ECClass
    {
        /// <summary>
        /// The registered name differs from the class name; lookups by DefaultTypeName must use
        /// this string.
        /// </summary>
        public static string DefaultTypeName = "ECCurveSegment";

        private static ECCurveSegmentUnion m_defaultInstance = null;

        public static ECCurveSegmentUnion DefaultInstance
        {
            get
            {
                if (m_defaultInstance == null)
                {
                    m_defaultInstance = (ECCurveSegmentUnion)GeometrySchemaLocater.GeometrySchema.GetClass (DefaultTypeName);
                }
                return m_defaultInstance;
            }
        }

        internal ECCurveSegmentUnion ()
            : this (null)
        {
            
        }

        internal ECCurveSegmentUnion (Bentley.ECObjects.Schema.IECSchema singletonGeometrySchema)
            : base (DefaultTypeName)
        {
            IECType linestringClass = null;
            IECType arcClass = null;
            if (singletonGeometrySchema != null)
            {
                m_schema = singletonGeometrySchema;
                linestringClass = singletonGeometrySchema.GetClass (ECLineString.DefaultTypeName);
                arcClass = singletonGeometrySchema.GetClass (ECArc.DefaultTypeName);
            }
            else
            {
                // The fallback gives this class its own line-string and arc classes, not tied to
                // any schema.
                linestringClass = new ECLineString();
                arcClass = new ECArc();
            }
            ECProperty prop = null;
            // Each member array allows 0 or 1 elements. ECCurveSegmentUnionValue.RealValue returns
            // the line string if one is present, else the arc, else null.
            IECType ecType = new ECArrayType (linestringClass, 0, 1);
            prop = new ECProperty (  "LineString", ecType );
            this.Add ( prop );
            ecType = new ECArrayType (arcClass, 0, 1);
            prop = new ECProperty (  "Arc", ecType );
            this.Add ( prop );

            m_isCustomAttribute = false;
            m_isDomainClass = false;
            m_isStruct = true;
        }

        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
        {
            return new ECCurveSegmentUnionValue (property, container, -1);
        }

        /// <summary>
        /// Array members take the owning array's property and their index; CreateValue passes -1.
        /// </summary>
        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
        {
            return new ECCurveSegmentUnionValue (owningArray.Property, owningArray, arrayIndex);
        }
    }
}
