using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
{
    /// <summary>
    /// ECTopoNode defines a point object taking ECPoint type
    /// </summary>
    [Serializable]
    public class ECTopoNode : ECClass
    {
        /// <summary>
        /// Must match the '|' separator written by ConstructID.
        /// </summary>
        private static char[] g_delimiters = new char[] { '|' };
        public const string DefaultTypeName = "ECTopoNode";
        public class PropertyNames
        {
            public const string Geometry = "Geometry";
        }
        /// <summary>
        /// Construct a distributed node ID
        /// </summary>
        /// <param name="modelId">The model ID where the node resides in.</param>
        /// <param name="nodeId">The ID of the node local to the model</param>
        /// <returns></returns>
        public static string ConstructID(string modelId, string nodeId)
        {
            // For example, ("M1", "3") gives "M1|Node|3". A '|' inside either argument makes
            // DecodeID return empty.
            return modelId + "|Node|" + nodeId;
        }
        /// <summary>
        /// Decode a distributed node ID.
        /// </summary>
        /// <param name="inputId">The input distributed node ID.</param>
        /// <param name="modelId">The model ID decoded. Empty if input ID is not valid.</param>
        /// <returns>The node ID in the model. Empty if the input ID is not valid.</returns>
        public static string DecodeID(string inputId, out string modelId)
        {
            // inputId must not be null, since Split is called on it directly.
            string[] items = inputId.Split(g_delimiters);
            // Only the part count is checked. "M1|Edge|3" also decodes, to model "M1" and ID "3".
            if (null == items || 3 != items.Length)
            {
                modelId = string.Empty;
                return string.Empty;
            }
            modelId = items[0];
            return items[2];
        }

        internal ECTopoNode(IECSchema singletonGeometrySchema): this(DefaultTypeName, singletonGeometrySchema)
        {
        }

        internal ECTopoNode()
            : this(DefaultTypeName, null)
        {
        }

        internal ECTopoNode(string typeName)
            : this(typeName, null)
        {
        }

        internal ECTopoNode(string typeName, IECSchema schema)
            : base(typeName)
        {
            m_isCustomAttribute = false;
            m_isDomainClass = true;
            m_isStruct = false;

            IECType ptType =null;

            // Without a schema, each node class gets its own new ECPoint for Geometry. With one,
            // the schema's ECPoint class is shared.
            if (null == schema)
            {
                ptType = new ECPoint();
            }
            else
            {
                ptType = schema.GetClass(ECPoint.DefaultTypeName);
                m_schema = schema;
            }
            Add(new ECProperty(PropertyNames.Geometry, ptType));
        }
    }

}
