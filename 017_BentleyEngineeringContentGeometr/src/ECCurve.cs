/*
 * Defines the curve's schema class as a struct with one array property, Segments, whose elements
 * are curve-segment union classes, and makes ECCurveValue objects for it. The shared instance is
 * fetched lazily from the geometry schema. When a schema is passed in, the constructor resolves
 * the segment class from that same schema; without one it builds a fresh segment class.
 */
using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Geometry
{
    [Serializable()]
    public class ECCurve : ECClass
    {
        public static string DefaultTypeName = "ECCurve";

        private static ECCurve m_defaultInstance = null;

        public static ECCurve DefaultInstance
        {
            get
            {
                if (m_defaultInstance == null)
                {
                    // The explicit cast throws InvalidCastException if the schema returns a class
                    // of another type; if it returns null, the field stays null and the lookup
                    // repeats on the next get.
                    m_defaultInstance = (ECCurve)GeometrySchemaLocater.GeometrySchema.GetClass (DefaultTypeName);
                }
                return m_defaultInstance;
            }
        }

        internal ECCurve ()
            : this (null)
        {
        }

        internal ECCurve (Bentley.ECObjects.Schema.IECSchema singletonGeometrySchema)
            : base (DefaultTypeName)
        {
            IECType segmentClass = null;
            // With a schema, the segment element type is the schema's own registered class, so
            // curve and segment share one schema object.
            if (singletonGeometrySchema != null)
            {
                m_schema = singletonGeometrySchema;
                segmentClass = singletonGeometrySchema.GetClass (ECCurveSegmentUnion.DefaultTypeName);
            }
            else
            {
                segmentClass = new ECCurveSegmentUnion();
            }
            ECProperty prop = null;
            // Lower bound 1 and upper bound UInt32.MaxValue: a curve holds at least one segment.
            IECType ecType = new ECArrayType (segmentClass, 1, UInt32.MaxValue);
            prop = new ECProperty ("Segments", ecType);
            this.Add(prop );
        
            m_isCustomAttribute = false;
            m_isDomainClass = false;
            m_isStruct = true;
        }

        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
        {
            return new ECCurveValue (property, container, -1);
        }

        /// <summary>
        /// Array members reuse the owning array's property and keep their index, while CreateValue
        /// passes -1 for a value standing outside any array.
        /// </summary>
        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
        {
            return new ECCurveValue (owningArray.Property, owningArray, arrayIndex);
        }
    }
}
