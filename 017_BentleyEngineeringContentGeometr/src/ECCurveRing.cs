/*
 * Defines the curve ring's schema class as a struct with a single non-array property, BaseCurve,
 * typed by the curve class, and makes ECCurveRingValue objects for it. The shared instance is read
 * lazily from the geometry schema. When a schema is given, the curve class is looked up in it;
 * otherwise a fresh curve class is built, which in turn builds its own segment class.
 */
using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Geometry
{
    [Serializable()]
    public class ECCurveRing : ECClass
    {
        public static string DefaultTypeName = "ECCurveRing";

        private static ECCurveRing m_defaultInstance = null;

        public static ECCurveRing DefaultInstance
        {
            get
            {
                if (m_defaultInstance == null)
                {
                    // If the schema's class of this name is not an ECCurveRing, the cast throws; a
                    // null result leaves the field null, so the lookup is retried on the next
                    // call.
                    m_defaultInstance = (ECCurveRing)GeometrySchemaLocater.GeometrySchema.GetClass (DefaultTypeName);
                }
                return m_defaultInstance;
            }
        }

        internal ECCurveRing ()
            : this (null)
        {
        }

        internal ECCurveRing (Bentley.ECObjects.Schema.IECSchema singletonGeometrySchema)
            : base (DefaultTypeName)
        {
            IECType curveClass = null;
            if (singletonGeometrySchema != null)
            {
                m_schema = singletonGeometrySchema;
                curveClass = singletonGeometrySchema.GetClass (ECCurve.DefaultTypeName);
            }
            else
            {
                // Without a schema the ring gets a standalone ECCurve that is not tied to any
                // schema.
                curveClass = new ECCurve();
            }
            m_isCustomAttribute = false;
            m_isDomainClass = false;
            m_isStruct = true;
            ECProperty prop = null;
            // BaseCurve is a plain struct property rather than an array, so a ring wraps exactly
            // one curve.
            prop = new ECProperty (  "BaseCurve", curveClass );
            this.Add ( prop ); 
        }

        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
        {
            return new ECCurveRingValue (property, container, -1);
        }

        /// <summary>
        /// Array members take the owning array's property and their index; CreateValue uses -1 for
        /// a value outside an array.
        /// </summary>
        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
        {
            return new ECCurveRingValue (owningArray.Property, owningArray, arrayIndex);
        }
    }
}
