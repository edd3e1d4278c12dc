/*
 * Tree node for graph options that also carries a map from field name to another tree node, so a
 * caller can look up the node tied to a given field.
 */
namespace Syrofen.Framework.EditorModel
{
    using System.Collections;
    using System.Collections.Generic;

    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Support.Support;

    public class CommonGraphOptionsTreeNodeModel : GraphOptionsTreeNodeModel
    {
        private IDictionary<string, ITreeNodeModel> m_nodeMap;

        public CommonGraphOptionsTreeNodeModel(int atype, object aidentifier, string label, ITreeNodeModel parentTreeNode,
            IDictionary<string, ITreeNodeModel> nodeMap)
            : base(atype, aidentifier, label, parentTreeNode)
        {
            this.m_nodeMap = nodeMap;
        }

        /// <summary>
        /// Returns null both when no map was supplied and when the name has no entry, so callers
        /// can't tell those two cases apart.
        /// </summary>
        public ITreeNodeModel AssociatedFieldNodeFor(string fieldName)
        {
            if (m_nodeMap == null)
            {
                return null;
            }

            if (!m_nodeMap.ContainsKey(fieldName))
            {
                return null;
            }

            return m_nodeMap[fieldName];
        }
    }
}
