using System;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// Represents a solid (a volume) consisting of composite surfaces, where each composite surface is a boundary and
    /// all the composite surfaces taken together can bound the entire solid. 
    /// </summary>
    [System.Serializable]
    public class ECSolid : ECClass
        {
        public static ECSolid DefaultInstance
            {
            get
                {
                if (null == m_defaultInstance)
                    {
                    m_defaultInstance = (ECSolid) GeometrySchemaLocater.GeometrySchema.GetClass (ECSolid.DefaultTypeName);
                    }
                return m_defaultInstance;
                }
            }

        internal ECSolid()
            : this(null)
            {
            }

        /// <summary>
        /// With a schema, the surface type comes from that schema's composite surface class;
        /// without one, a fresh ECCompositeSurface is built and the schema field stays unset.
        /// </summary>
        internal ECSolid (IECSchema singletonGeometrySchema)
            : base (ECSolid.DefaultTypeName)
            {
            // Enumerate the constituent properties

            // This should draw in the definitions for the surfaces that this Solid is composed of.  
            // As specified, we must have at least one composite surface.
            IECType type = null;
            if (null != singletonGeometrySchema)
                {
                m_schema = singletonGeometrySchema;
                type = singletonGeometrySchema.GetClass (ECCompositeSurface.DefaultTypeName);
                }
            else
                {
                type = new ECCompositeSurface();
                }
            ECProperty newProperty = null;
            
            // Array bounds 1 to uint.MaxValue require at least one composite surface per solid.
            IECType arrayType = new ECArrayType (type, 1, uint.MaxValue);
            newProperty = new ECProperty("Surfaces", arrayType);
            this.Add (newProperty);
            // The class is marked as a struct, neither a custom attribute nor a domain class, so
            // it is only usable as a struct property type.
            m_isCustomAttribute = false;
            m_isDomainClass = false;
            m_isStruct = true;
            }

        #region ECStruct implementation

        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
            {
            return new ECSolidValue(property, container, -1);
            }

        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
            {
            return new ECSolidValue(owningArray.Property, owningArray, arrayIndex);
            }
        #endregion

        public static string DefaultTypeName = "ECSolid";
        static ECSolid m_defaultInstance = null;
        }               // class ECSolid
    }                   // namespace Bentley.EngineeringContent.Geometry
