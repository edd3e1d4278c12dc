/*
 * Extends the topology edge class with planar adjacency: the IDs of the faces on its left and
 * right, and of the next and previous edges on each side. The base constructor runs first and adds
 * StartNode, EndNode and Geometry, so this class only appends six string properties.
 */
using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
{
    [Serializable]
    public class ECTopoPlanarEdge : ECTopoEdge
    {
        /// <summary>
        /// Inherits the base names, so StartNode, EndNode and Geometry stay reachable here; the
        /// stored names for the previous edges are PrevLeftEdgeID and PrevRightEdgeID.
        /// </summary>
        public new class PropertyNames : ECTopoEdge.PropertyNames
        {
            public const string NextLeftEdgeID = "NextLeftEdgeID";
            public const string PreviousLeftEdgeID = "PrevLeftEdgeID";
            public const string NextRightEdgeID = "NextRightEdgeID";
            public const string PreviousRightEdgeID = "PrevRightEdgeID";

            public const string LeftFaceID = "LeftFaceID";
            public const string RightFaceID = "RightFaceID";
        }

        /// <summary>
        /// Hides the base name, so constructors in this class pass ECTopoPlanarEdge to the base.
        /// </summary>
        public new const string DefaultTypeName = "ECTopoPlanarEdge";

        internal ECTopoPlanarEdge(IECSchema singletonGeometrySchema)
            : this(DefaultTypeName, singletonGeometrySchema)
        {
        }

        public ECTopoPlanarEdge()
            : this(DefaultTypeName, null)
        {
        }

        internal ECTopoPlanarEdge(string typeName)
            : this(typeName, null) { }

        internal ECTopoPlanarEdge(string typeName, IECSchema schema)
            : base(typeName, schema) 
        {
            Add(new ECProperty(PropertyNames.LeftFaceID, ECObjects.ECObjects.StringType));
            Add(new ECProperty(PropertyNames.RightFaceID, ECObjects.ECObjects.StringType));
            Add(new ECProperty(PropertyNames.NextLeftEdgeID, ECObjects.ECObjects.StringType));
            Add(new ECProperty(PropertyNames.PreviousLeftEdgeID, ECObjects.ECObjects.StringType));
            Add(new ECProperty(PropertyNames.NextRightEdgeID, ECObjects.ECObjects.StringType));
            Add(new ECProperty(PropertyNames.PreviousRightEdgeID, ECObjects.ECObjects.StringType));
        }
    }
}
