using System;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.Geometry;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// This subclass of <see cref="ECSurfacePatch"/> represents a polygon.
    /// </summary>
    [Serializable]
    public class ECPolygon : ECSurfacePatch
        {
        /// <summary>
        /// Return an instance of this class
        /// </summary>
        public static ECPolygon DefaultInstance
            {
            // The cast throws if the schema holds a class of another type under DefaultTypeName. A
            // null result is not cached, so the lookup repeats.
            get
                {
                if (null == m_defaultInstance)
                    m_defaultInstance = (ECPolygon)GeometrySchemaLocater.GeometrySchema.GetClass(DefaultTypeName);
                return m_defaultInstance;
                }
            }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal ECPolygon()
            : this((IECSchema)null)
            {
            }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="schema"></param>
        protected ECPolygon(string typeName, IECSchema schema)
            : base(typeName, schema)
            {
            }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="schema"></param>
        internal ECPolygon(IECSchema schema)
            : base(DefaultTypeName, schema)
            {
            }

        /// <summary>
        /// Create an <see cref="ECPolygonValue"/> for a property of this type.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
            {
            // This class adds no properties of its own, so the value holds only what
            // ECSurfacePatch defines. -1 marks a value that is not in an array.
            return new ECPolygonValue(property, container, -1);
            }
        /// <summary>
        /// Create an <see cref="ECPolygonValue"/> for an array member of a property of this type, located in an array.
        /// </summary>
        /// <param name="owningArray"></param>
        /// <param name="arrayIndex"></param>
        /// <returns></returns>
        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
            {
            // The property comes from the owning array and the index from the caller, unchecked
            // here.
            return new ECPolygonValue(owningArray.Property, owningArray, arrayIndex);
            }

        /// <summary>
        /// The name of the type in the <see cref="GeometrySchemaLocater.GeometrySchema"/>.
        /// </summary>
        public static string DefaultTypeName = "ECPolygon";
        private static ECPolygon m_defaultInstance = null;
        }
    }
