/*
 * Extends the topology face class with an outer edge ID string and an unbounded string array of
 * inner edge IDs. These are added after the base constructor's isolated-element and boundary
 * properties.
 */
using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
{
    [Serializable]
    public class ECTopoPlanarFace : ECTopoFace
    {
        public new const string DefaultTypeName = "ECTopoPlanarFace";

        /// <summary>
        /// Inheriting the base names keeps OuterBoundary, InnerBoundary and the isolated-element
        /// names usable through this class.
        /// </summary>
        public new class PropertyNames : ECTopoFace.PropertyNames
        {
            public const string OuterEdgeId = "OuterEdgeId";
            public const string InnerEdgeIdList = "InnerEdgeIdList";
        }

        internal ECTopoPlanarFace(IECSchema singletonGeometrySchema)
            : this(DefaultTypeName, singletonGeometrySchema)
        {
        }

        public ECTopoPlanarFace()
            : this(DefaultTypeName, null)
        {
        }

        internal ECTopoPlanarFace(string typeName)
            : this(typeName, null) { }

        internal ECTopoPlanarFace(string typeName, IECSchema schema)
            : base(typeName, schema) 
        {
            Add(new ECProperty(PropertyNames.OuterEdgeId, ECObjects.ECObjects.StringType));
            // Bounds of 0 to UInt32.MaxValue allow any number of inner edge IDs, including none.
            ECArrayType stringArray = new ECArrayType(ECObjects.ECObjects.StringType, 0U, UInt32.MaxValue);
            Add(new ECProperty(PropertyNames.InnerEdgeIdList, stringArray));
        }
    }
}
