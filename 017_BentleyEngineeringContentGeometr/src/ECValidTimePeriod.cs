using System;
using System.Resources;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// ECClass for a validity period with a start date and an end date
    /// </summary>
    [Serializable]
    public class ECValidTimePeriod : ECClass
        {
        /// <summary>
        /// The default instance of this class, taken from the geometry schema
        /// </summary>
        public static ECValidTimePeriod DefaultInstance
            {
            get
                {
                   // Fetched once from the geometry schema and cached for later reads.
                   if (m_defaultInstance == null)
                    m_defaultInstance = (ECValidTimePeriod)GeometrySchemaLocater.GeometrySchema.GetClass (DefaultTypeName);
                return m_defaultInstance;
                }
            }
        private static ECValidTimePeriod m_defaultInstance = null;

        internal ECValidTimePeriod (IECSchema schema) : this ()
            {
            // Overwrites the global schema that the parameterless constructor set; the flags below
            // repeat what that constructor already assigned.
            m_schema = schema;

            m_isCustomAttribute = false;
            m_isDomainClass = false;
            m_isStruct      = true;
            }

        internal ECValidTimePeriod () : base (DefaultTypeName)
            {
            IECType dateTimeType  = ECObjects.ECObjects.DateTimeType;

            ECProperty  property;
            // Both ends use the date-time type; nothing here checks that StartDate comes before
            // EndDate.
            property = new ECProperty ("StartDate", dateTimeType);
            Add (property);
            property = new ECProperty ("EndDate",   dateTimeType);
            Add (property);

            m_schema = GeometrySchemaLocater.GeometrySchema;

            m_isCustomAttribute = false;
            m_isDomainClass = false;
            m_isStruct      = true;
            }

        /// <summary>
        /// The default TypeName for this IECType
        /// </summary>
        public static string DefaultTypeName = "ECValidTimePeriod";

        /// <summary>
        /// Creates a new instance of this IECType
        /// </summary>
        /// <param name="property"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public override IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
            {
            // Index -1 marks a standalone value rather than an array member.
            return new ECValidTimePeriodValue (property, container, -1);
            }

        /// <summary>
        /// Creates an Array Member of this IECType
        /// </summary>
        /// <param name="owningArray"></param>
        /// <param name="arrayIndex"></param>
        /// <returns></returns>
        public override IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
            {
            return new ECValidTimePeriodValue (owningArray.Property, owningArray, arrayIndex);
            }

        }//END class ECValidTimePeriod
    }//END namespace
