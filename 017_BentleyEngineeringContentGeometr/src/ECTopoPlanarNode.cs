/*
 * Extends the topology node class with string IDs of an edge and a face. The base constructor
 * first adds the point Geometry property, then FaceId and EdgeId are appended.
 */
using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

namespace Bentley.EngineeringContent.Geometry
{
    [Serializable]
    public class ECTopoPlanarNode : ECTopoNode
    {
        public new class PropertyNames : ECTopoNode.PropertyNames
        {
            public const string EdgeId = "EdgeId";
            public const string FaceId = "FaceId";
        }
        public new const string DefaultTypeName = "ECTopoPlanarNode";
        internal ECTopoPlanarNode(IECSchema singletonGeometrySchema)
            : this(DefaultTypeName, singletonGeometrySchema)
        {
        }

        /// <summary>
        /// Goes through the single-name constructor to the two-argument one with a null schema, so
        /// the base builds its own point type.
        /// </summary>
        public ECTopoPlanarNode()
            : this(DefaultTypeName)
        {
        }

        internal ECTopoPlanarNode(string typeName)
            : this(typeName, null) { }

        internal ECTopoPlanarNode(string typeName, IECSchema schema)
            : base(typeName, schema) 
        {
            Add(new ECProperty(PropertyNames.FaceId, ECObjects.ECObjects.StringType));
            Add(new ECProperty(PropertyNames.EdgeId, ECObjects.ECObjects.StringType));
        }
    }
}
