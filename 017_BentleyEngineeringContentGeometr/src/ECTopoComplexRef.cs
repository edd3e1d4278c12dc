using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.Ogc;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// ECClass for a reference to a topology complex, given by layer id and complex id
    /// </summary>
    [Serializable]
    public class ECTopoComplexRef : ECClass
        {
        #region Static ECClass Members
        /// <summary>
        /// The DefaultTypeName for this IECType
        /// </summary>
        public static string DefaultTypeName = "ECTopoComplexRef";

        /// <summary>
        /// Gets the PropertyName class.
        /// </summary>
        public class PropertyNames
            {
            /// <summary>
            /// Name of the layer id property
            /// </summary>
            public const string LayerId = "LayerId";
            /// <summary>
            /// Name of the complex id property
            /// </summary>
            public const string ComplexId = "ComplexId";
            }

        /// <summary>
        /// The default instance of this class, taken from the geometry schema
        /// </summary>
        public static ECTopoComplexRef DefaultInstance
            {
            get
                {
                // Resolved once from the geometry schema and cached; later reads return the same
                // object.
                if (m_defaultInstance == null)
                    m_defaultInstance = (ECTopoComplexRef) GeometrySchemaLocater.GeometrySchema.GetClass (DefaultTypeName);
                return m_defaultInstance;
                }
            }
        private static ECTopoComplexRef m_defaultInstance = null;
        #endregion

        /// <summary>
        /// The parameterless constructor runs first and assigns the global geometry schema; this
        /// overwrites it with the given schema.
        /// </summary>
        internal ECTopoComplexRef (IECSchema schema) : this ()
            {
            m_schema = schema;
            }

        internal ECTopoComplexRef () : base (DefaultTypeName)
            {
            IsStruct = true;
            IsDomainClass = false;
            IsCustomAttribute = false;
            
            // Both ids are stored as doubles, so integer ids beyond 2^53 lose precision.
            IECType doubleType  = ECObjects.ECObjects.DoubleType;

            ECProperty  property;
            property = new Bentley.ECObjects.Schema.ECProperty (PropertyNames.LayerId,   doubleType);
            Add (property);
            property = new Bentley.ECObjects.Schema.ECProperty (PropertyNames.ComplexId, doubleType);
            Add (property);

            // Guards against a schema already set; otherwise the reference binds to the global
            // geometry schema.
            if (m_schema == null)
                m_schema = GeometrySchemaLocater.GeometrySchema;
            }
        }//END class

    }
