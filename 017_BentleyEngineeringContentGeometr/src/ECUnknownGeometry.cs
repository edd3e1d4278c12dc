using System;
using System.Resources;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geospatial;
using Bentley.Ogc;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// ECClass for geometry of unknown kind; it has no properties
    /// </summary>
    [Serializable]
    public class ECUnknownGeometry : ECClass
        {
        /// <summary>
        /// The default instance of this class, taken from the geometry schema
        /// </summary>
        public static ECUnknownGeometry DefaultInstance
            {
            get
                {
                // Looked up lazily and cached; the cast assumes the schema's class of this name is
                // an ECUnknownGeometry.
                if (m_defaultInstance == null)
                    m_defaultInstance = (ECUnknownGeometry)GeometrySchemaLocater.GeometrySchema.GetClass (DefaultTypeName);

                return m_defaultInstance;
                }
            }
        private static ECUnknownGeometry m_defaultInstance = null;

        internal ECUnknownGeometry (IECSchema schema) : this ()
            {
            m_schema = schema;
            }
        internal ECUnknownGeometry () : base (DefaultTypeName)
            {
            m_isCustomAttribute = false;
            m_isDomainClass = false;
            m_isStruct      = true;
            // The global geometry schema is assigned here; the schema-taking constructor later
            // overwrites it.
            m_schema = GeometrySchemaLocater.GeometrySchema;
            }


        /// <summary>
        /// Creates a new instance of this IECType. Because this has no properties this method is not needed. Attempting to call this method for an ECUnknownGeometry will throw an exception.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="container"></param>
        /// <returns></returns>        
        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
            {
            // There are no properties to hold, so no value is ever created from this class; every
            // call throws.
            throw new System.NotSupportedException();
            }

        /// <summary>
        /// The default TypeName for this IECType
        /// </summary>
        public static string DefaultTypeName = "ECUnknownGeometry";

        }//END class ECUnknownGeometry
    }
