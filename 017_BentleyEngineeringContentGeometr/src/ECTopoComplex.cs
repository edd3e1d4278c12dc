/*
 * Defines the EC class for a topological complex: four unbounded array properties, three holding
 * string IDs for nodes, edges and faces, and one holding subcomplex references. Every constructor
 * ends in the (typeName, schema) one. With a schema, the reference element type is looked up by
 * name in it; without one, a standalone ECTopoComplexRef is built.
 */
using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
{
    /// <summary>
    /// ECTopoComplex is a dume container for 0-complex, 1-complex, 2-complex, and subcomplexes of various dimensions.
    /// </summary>
    [Serializable]
    public class ECTopoComplex : ECClass
    {
        public const string DefaultTypeName = "ECTopoComplex";

        internal ECTopoComplex(IECSchema singletonGeometrySchema) : this(DefaultTypeName, singletonGeometrySchema)
        {
        }

        internal ECTopoComplex()
            : this(DefaultTypeName, null)
        {
        }

        internal ECTopoComplex(string typeName)
            : this(typeName, null)
        {
        }
        internal ECTopoComplex(string typeName, IECSchema schema)
            : base(typeName)
        {
            IECType subcomplexRefType = null;
            // Without a schema, a fresh ECTopoComplexRef serves as the element type and m_schema
            // is left unset.
            if (null == schema)
            {
                subcomplexRefType = new ECTopoComplexRef();
            }
            else
            {
                m_schema = schema;
                subcomplexRefType = schema.GetClass(ECTopoComplexRef.DefaultTypeName);
            }
            m_isCustomAttribute = false;
            m_isDomainClass = true;
            m_isStruct = false;
            // Bounds of 0 and UInt32.MaxValue let each array hold any count, including none.
            ECArrayType stringArray = new ECArrayType(ECObjects.ECObjects.StringType, 0U, UInt32.MaxValue);
            ECArrayType subcomplexRefArray = new ECArrayType(subcomplexRefType, 0U, UInt32.MaxValue);

            // These literals must match PropertyNames, which callers use to read the same
            // properties.
            Add(new ECProperty("Nodes", stringArray));
            Add(new ECProperty("Edges", stringArray));
            Add(new ECProperty("Faces", stringArray));
            Add(new ECProperty("Subcomplexes", subcomplexRefArray));
        }

        public class PropertyNames
        {
            public const string Nodes = "Nodes";
            public const string Edges = "Edges";
            public const string Faces = "Faces";
            public const string Subcomplexes = "Subcomplexes";
        }
    }
}
