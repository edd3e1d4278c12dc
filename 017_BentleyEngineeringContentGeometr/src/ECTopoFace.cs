using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
{
    /// <summary>
    /// ECTopoFace defines a topological face (or 2-complex) which consists a list of edge ID sequences as its 
    /// outer and inner boundrary rings, using counter-clock wise orientation rules for external ring and clock-wised rule for inner ring.
    /// </summary>
    [Serializable]
    public class ECTopoFace : ECClass
    {
        /// <summary>
        /// Must match the '|' separator written by ConstructID.
        /// </summary>
        private static char[] g_delimiters = new char[] { '|' };

        public const string DefaultTypeName = "ECTopoFace";

        public class PropertyNames
        {
            public const string OuterBoundary = "OuterBoundary";
            public const string InnerBoundary = "InnerBoundary";
            public const string IsolatedEdges = "IsolatedEdges";
            public const string IsolatedNodes = "IsolatedNodes";
        }

        /// <summary>
        /// Construct a face distributed ID.
        /// </summary>
        /// <param name="modelId">The model ID</param>
        /// <param name="faceId">The face ID local to the model.</param>
        /// <returns></returns>
        public static string ConstructID(string modelId, string faceId)
        {
            // For example, ("M1", "7") gives "M1|Face|7". A '|' inside either argument makes
            // DecodeID return empty.
            return modelId + "|Face|" + faceId;
        }
        /// <summary>
        /// Decod a face distributed ID;
        /// </summary>
        /// <param name="inputId">The input distributed ID</param>
        /// <param name="modelId">The OUTPUT model ID. Empty if not valid.</param>
        /// <returns>The OUTPUT face local ID in the model. Empty if not valid.</returns>
        public static string DecodeID(string inputId, out string modelId )
        {
            // inputId must not be null, since Split is called on it directly.
            string[] items = inputId.Split(g_delimiters);
            // Only the part count is checked and the "Face" tag is not compared. Any three-part ID
            // decodes, including node and edge IDs.
            if (null == items || 3 != items.Length)
            {
                modelId = string.Empty;
                return string.Empty;
            }
            modelId = items[0];
            return items[2];
        }

        internal ECTopoFace() : this(DefaultTypeName, null)
        {
        }

        internal ECTopoFace(IECSchema singletonGeometrySchema) : this(DefaultTypeName, singletonGeometrySchema)
        {
        }

        internal ECTopoFace(string typeName) : this(typeName, null) { }

        internal ECTopoFace(string typeName, IECSchema schema)
            : base(typeName)
        {
            IECType idListType = null;
            // Without a schema, a new ECTopoIdList is built as the InnerBoundary element type.
            // With one, the schema's registered class is reused.
            if (null == schema)
            {
                idListType = new ECTopoIdList();
            }
            else
            {
                this.m_schema= schema;
                idListType = schema.GetClass(ECTopoIdList.DefaultTypeName);
            }

            m_isCustomAttribute = false;
            m_isDomainClass = true;
            m_isStruct = false;

            ECArrayType stringArray = new ECArrayType(ECObjects.ECObjects.StringType, 0U, UInt32.MaxValue);
            // Each hole needs its own ID ring, so InnerBoundary is an array of ECTopoIdList
            // structs. The single outer ring fits a plain string array.
            ECArrayType idListArray = new ECArrayType(idListType, 0U, UInt32.MaxValue);

            // Here's the idea:
            // Outer and inner boundaries contains IDs of topolgoy element (edges, nodes) compositing this face.
            // Holes are allowed to exist, hence multiple inner boundaries are accepted.
            // Isolated edges and nodes are optional elements in the face.
            Add(new ECProperty("IsolatedEdges", stringArray));
            Add(new ECProperty("IsolatedNodes", stringArray));
            Add(new ECProperty("OuterBoundary", stringArray));
            Add(new ECProperty("InnerBoundary", idListArray));
        }
    }
}
