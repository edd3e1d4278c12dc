using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// ECClass for a surface: a struct holding the surface patches that make it up.
    /// </summary>
    [Serializable]
    public class ECSurface : ECClass
        {
        public static string DefaultTypeName = "ECSurface";
        private static ECSurface m_defaultInstance = null;

        public static ECSurface DefaultInstance
            {
            get
                {
                if (null == m_defaultInstance)
                    m_defaultInstance = (ECSurface)GeometrySchemaLocater.GeometrySchema.GetClass(DefaultTypeName);
                return m_defaultInstance;
                }
            }

        internal ECSurface(IECSchema singletonGeometrySchema)
            : this(DefaultTypeName, singletonGeometrySchema)
            {
            }

        /// <summary>
        /// The patch type is taken from the schema under construction when one is given, else a
        /// new ECSurfacePatchUnion is made.
        /// </summary>
        internal ECSurface(string typeName, IECSchema schema)
            : base(typeName)
            {
            IECType patchType;
            if (null != schema)
                {
                m_schema = schema;
                patchType = schema.GetClass(ECSurfacePatchUnion.DefaultTypeName);
                }
            else
                patchType = new ECSurfacePatchUnion();

            // A surface has at least one patch; there is no upper limit.
            this.Add(new ECProperty("Patches", new ECArrayType(patchType, 1, uint.MaxValue)));

            m_isCustomAttribute = false;
            m_isDomainClass = false;
            m_isStruct = true;
            }

        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
            {
            return new ECSurfaceValue(property, container, -1);
            }

        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
            {
            return new ECSurfaceValue(owningArray.Property, owningArray, arrayIndex);
            }
        }
    }
