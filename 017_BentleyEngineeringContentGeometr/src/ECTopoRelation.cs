using System;

using Bentley.ECObjects.Schema;
using Bentley.Ogc;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// ECClass for ECTopoRelation, which handles relationships between StructureElements and TopologyManager objects
    /// </summary>
    [Serializable]
    public class ECTopoRelation : ECClass
        {
        /// <summary>
        /// Kind of topology object a relation points to
        /// </summary>
        public enum RelationType
            {
            /// <summary>
            /// Node relationship
            /// </summary>
            Node       = 'N',
            /// <summary>
            /// Edge relationship
            /// </summary>
            Edge       = 'E', 
            /// <summary>
            /// Face relationship
            /// </summary>
            Face       = 'F',

            /// <summary>
            /// Complex relationship
            /// </summary>
            Complex    = 'C',
            /// <summary>
            /// Unknown relationship
            /// </summary>
            Unknown    = 'U'
            }
        /// <summary>
        /// The default TypeName for this IECType
        /// </summary>
        public const string DefaultTypeName = "ECTopoRelation"; 
        /// <summary>
        /// Runs the default constructor first, then replaces the schema with the given one.
        /// </summary>
        internal ECTopoRelation (IECSchema schema) : this ()
            {
            m_schema = schema;
            }
        /// <summary>
        /// Passes the type name literally; it equals DefaultTypeName.
        /// </summary>
        internal ECTopoRelation () : this ("ECTopoRelation")
            {
            }
        internal ECTopoRelation (string typeName) : base (typeName)
            {
            m_isCustomAttribute  = false;
            // Unlike the other classes here this is a domain class and not a struct, so relations
            // exist as instances of their own.
            m_isDomainClass   = true;
            m_isStruct        = false;
            }

        /// <summary>
        /// This method builds a relation id from its parts, separated by '|'
        /// </summary>
        /// <param name="modelId"></param>
        /// <param name="complexId"></param>
        /// <param name="relatedId"></param>
        /// <param name="relationType"></param>
        /// <returns></returns>
        public static string ConstructID (string modelId, string complexId, string relatedId, RelationType relationType )
            {
            // The type code is the first letter of the enum name, e.g. ("M1","C2","42",Edge) gives
            // "M1|C2|42|E". Parts containing '|' make the id split into more than four pieces, and
            // DecodeID then rejects it.
            string relation = modelId + '|' + complexId + '|' + relatedId + '|' + relationType.ToString().Substring(0,1);

            return relation;
            }
        /// <summary>
        /// Splits a relation id into its parts and returns its relation type
        /// </summary>
        /// <param name="topoRelationId"></param>
        /// <param name="modelId"></param>
        /// <param name="complexId"></param>
        /// <param name="relatedId"></param>
        /// <returns></returns>
        public static RelationType DecodeID (string topoRelationId, out string modelId, out string complexId, out string relatedId)
            {
            RelationType theRelation = RelationType.Unknown;
            
            // Empty parts are kept, so "a||b|N" still gives four parts with an empty complex id.
            string [] components = topoRelationId.Split (g_delimiters);

            // Any count other than four yields empty parts and RelationType.Unknown, so callers
            // must check the returned type.
            if ((null == components) || (components.Length != 4))
                {
                modelId = string.Empty;
                complexId = string.Empty;
                relatedId = string.Empty;
                }
            else
                {       
                modelId = components[0];
                complexId = components[1];
                relatedId = components[2];

                // Validate the enumeration.
                string typeString = components[3].ToUpper();
                // Only the single letters are accepted after upper-casing; "n" maps to Node, while
                // "Node" or "X" give Unknown with the three id parts still filled in.
                switch (typeString)
                    {
                    case "N":
                        theRelation = RelationType.Node;
                        break;
                    case "E":
                        theRelation = RelationType.Edge;
                        break;
                    case "F":
                        theRelation = RelationType.Face;
                        break;
                    case "C":
                        theRelation = RelationType.Complex;
                        break;
                    default:
                        break;
                    }
                }

            return theRelation;
            }

        /// <summary>
        /// Shared, read-only in practice; it is the same '|' that ConstructID writes.
        /// </summary>
        private static char [] g_delimiters = new char [] { '|' };

        }//END class ECTopoRelation
    }
