/*
 * Defines the struct type for a point that adds a double Rotation property to the members of
 * ECPoint. DefaultInstance fetches the class of this name from the geometry schema on first use
 * and caches it in a static field. CreateValue and CreateArrayMember create ECRotatedPointValue
 * objects. A standalone value gets the given property and array index -1. An array member gets its
 * owning array's property and its own index.
 */
using System;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// Represents a point with a rotation value. 
    /// </summary>
    [System.Serializable]
    public class ECRotatedPoint : ECPoint
        {
        public static ECRotatedPoint DefaultInstance
            {
            get
                {
                // Only a non-null result is cached, so if the schema lookup returns null it is
                // repeated on the next read.
                if (null == m_defaultInstance)
                    {
                    m_defaultInstance = (ECRotatedPoint) GeometrySchemaLocater.GeometrySchema.GetClass (ECRotatedPoint.DefaultTypeName);
                    }
                return m_defaultInstance;
                }
            }

        /// <summary>
        /// Create an ECRotatedPoint
        /// </summary>
        internal ECRotatedPoint(IECSchema schema)
            : this()
            {
            m_schema = schema;
            }

        /// <summary>
        /// The base receives DefaultTypeName, Rotation is then added to the inherited point
        /// properties, and the schema defaults to the geometry schema. The schema-taking
        /// constructor runs this one first and then overwrites that schema.
        /// </summary>
        internal ECRotatedPoint ()
            : base (ECRotatedPoint.DefaultTypeName)
            {
            // enumerate the constituent properties
            IECType doubleType = ECObjects.ECObjects.DoubleType;
            ECProperty newProperty = null;

            newProperty = new ECProperty("Rotation", doubleType);
            this.Add(newProperty);

            m_schema = GeometrySchemaLocater.GeometrySchema;
            }

        #region ECStruct implementation

        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
            {
            // An array index of -1 marks a value that is not an array member.
            return new ECRotatedPointValue(property, container, -1);
            }

        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
            {
            return new ECRotatedPointValue (owningArray.Property, owningArray, arrayIndex);
            }
        #endregion

        /// <summary>
        /// Public and not readonly, so changing it changes the class name DefaultInstance looks up
        /// and the name given to every later-constructed type.
        /// </summary>
        public static string DefaultTypeName = "ECRotatedPoint";
        static ECRotatedPoint m_defaultInstance = null;
        }               // class ECRotatedPoint
    }                   // namespace Bentley.EngineeringContent.Geometry
