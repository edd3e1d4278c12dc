using System;
using System.Linq;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
{
    /// <summary>
    /// ECTopoEdge defines a directed edge from its start node to its end node, with geometry defined in ECCurve class. 
    /// </summary>
    [Serializable]
    public class ECTopoEdge : ECClass
    {
        /// <summary>
        /// Must match the '|' separator written by ConstructID, or DecodeID will not split the
        /// parts back out.
        /// </summary>
        private static char[] g_delimiters = new char[] { '|' };

        public const string DefaultTypeName = "ECTopoEdge";

        /// <summary>
        /// Construct an edge distributed ID that can be saved in a bim file which may be shared
        /// </summary>
        /// <param name="modelId">The model ID in which the edge resides</param>
        /// <param name="edgeId">The edge ID. Local to the source model.</param>
        /// <returns></returns>
        public static string ConstructID(string modelId, string edgeId)
        {
            // For example, ("M1", "42") gives "M1|Edge|42". A '|' inside either argument adds
            // parts, and DecodeID then returns empty.
            return modelId + "|Edge|" + edgeId;
        }
        /// <summary>
        /// Decode an edge distributed ID.
        /// </summary>
        /// <param name="inputId">The input ID</param>
        /// <param name="modelId">The OUTPUT model ID. Empty if input ID is not valid.</param>
        /// <returns>The edge local ID in the model. Empty if the input ID is not valid.</returns>
        public static string DecodeID(string inputId, out string modelId )
        {
            // inputId must not be null, since Split is called on it directly.
            string[] items = inputId.Split(g_delimiters);
            // Only the part count is checked; the middle tag is not compared with "Edge". Any
            // three-part ID is accepted, so "M1|Face|7" yields model "M1" and ID "7".
            if (null == items || 3 != items.Length)
            {
                modelId = string.Empty;
                return string.Empty;
            }
            modelId = items[0];
            return items[2];
        }


        public class PropertyNames
        {
            public const string Geometry = "Geometry";
            public const string StartNode = "StartNode";
            public const string EndNode = "EndNode";
        }

        internal ECTopoEdge(IECSchema singletonGeometrySchema) : this(DefaultTypeName, singletonGeometrySchema)
        {
        }

        internal ECTopoEdge()
            : this(DefaultTypeName, null)
        {
        }

        internal ECTopoEdge(string typeName)
            : this(typeName, null)
        {
        }
        internal ECTopoEdge(string typeName, IECSchema schema)
            : base(typeName)
        {
            IECType ecCurveType = null;

            // Without a schema, the Geometry type is the shared ECCurve.DefaultInstance. With one,
            // the schema's ECCurve class is used.
            if (null == schema)
            {
                ecCurveType = ECCurve.DefaultInstance;
            }
            else
            {
                ecCurveType = schema.GetClass(ECCurve.DefaultTypeName );
                m_schema = schema;
            }

            m_isCustomAttribute = false;
            m_isDomainClass = true;
            m_isStruct = false;

            // Node IDs are stored as strings, and the edge runs from StartNode to EndNode.
            Add(new ECProperty("StartNode", ECObjects.ECObjects.StringType));
            Add(new ECProperty("EndNode", ECObjects.ECObjects.StringType));

            Add(new ECProperty("Geometry", ecCurveType));
        }
    }
}
