/*
 * Defines a struct class holding one unbounded string array, Ids. ECTopoFace uses it as the
 * element type of InnerBoundary, so each inner ring keeps its own ID list.
 */
using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
{
    /// <summary>
    /// ECTopoIdList is a utility struct for ECTopoFace to describe its inner boundaries' node and edge ID lists.
    /// </summary>
    [Serializable]
    public class ECTopoIdList : ECClass
    {
        public const string DefaultTypeName = "ECTopoIdList";

        public class PropertyNames
        {
            public const string Ids = "Ids";
        }
        internal ECTopoIdList(IECSchema singletonGeometrySchema) : this(DefaultTypeName, singletonGeometrySchema) 
        {
        }

        internal ECTopoIdList()
            : this(DefaultTypeName, null)
        {
        }

        internal ECTopoIdList(string typeName)
            : this(typeName, null)
        {
        }
        internal ECTopoIdList(string typeName, IECSchema schema)
            : base(typeName)
        {
            // The schema is stored only when given; unlike in the other topology classes, no
            // member type here depends on it.
            if (null != schema)
            {
                m_schema = schema;
            }
            // Set as a struct and not a domain class, matching its use as an array element inside
            // ECTopoFace.
            IsStruct = true;
            IsDomainClass = false;
            ECArrayType stringArray = new ECArrayType(ECObjects.ECObjects.StringType, 0U, UInt32.MaxValue);
            Add(new ECProperty(PropertyNames.Ids, stringArray));
        }

    }
}
