/*
 * The root node of the graph tree, with no parent and no GraphElement. Its label is fixed at
 * construction, falls back to localized text when none is given, and ignores later writes. Whether
 * it starts expanded comes from the manager's Expanded flag, which the base class's SetExpanded
 * writes for root nodes.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
    public class GraphRootTreeNodeModel : GraphTreeNodeModelBase
    {
        public GraphRootTreeNodeModel(GraphTreeNodeType atype, object aidentifier, GraphElementManager manager, string stringLabel, bool foldersOnly)
            : base(atype, aidentifier, null, manager, null, foldersOnly)
        {
            m_stringLabel = stringLabel;
            // Only null triggers the fallback; an empty string is kept as the label.
            if (m_stringLabel == null) {
                m_stringLabel = TextManager.Current["GraphRootNodeLabel"];
            }
        }
        private string m_stringLabel = string.Empty;
        public override int ImageIndex {
            get {
                return 2;
            }
        }
        public override string Label {
            get {
                return m_stringLabel;
            }
            // Because the root has no element to store a label in, renames are dropped; the base
            // also reports AllowLabelEdit false for this type.
            set {
                // ignore
            }
        }
        public override bool InitiallyExpanded {
            get {
                return GraphElementManager.Expanded;
            }
        }
    }
}
