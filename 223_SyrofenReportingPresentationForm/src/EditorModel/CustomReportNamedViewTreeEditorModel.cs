/*
 * Shows a named views manager's elements as a tree that can only be browsed. Nodes are built on
 * demand: the top level and each node's children come from a scan of the whole manager for
 * elements whose ParentId matches the parent's Id, or 0 at the top. Root-type elements are
 * skipped. Every editing hook (new, label edit, remove, drop, check, commit) is overridden to
 * refuse or do nothing. A node's type picks one of two images, one for folders and one for views.
 */
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.User;

namespace Syrofen.Reporting.Presentation.Forms.EditorModel
{
    /// <summary>
    /// The project's named views in their folders, to pick one from; nothing is changed here.
    /// </summary>
    public class CustomReportNamedViewTreeEditorModel : TreeEditorModelBaseEx
    {
        public CustomReportNamedViewTreeEditorModel(IMessageHandler messageHandler, NamedViewsElementManager namedViewsManager)
            : base(messageHandler)
        {
            m_namedViewsManager = namedViewsManager;
        }

        /// <summary>
        /// Check boxes, drag and drop, a new root and unsaved changes are all turned off.
        /// </summary>
        public override bool SupportsCheckBoxes { get { return false; } }
        public override bool SupportsDragDrop { get { return false; } }
        public override string Label { get { return string.Empty; } }
        public override bool IsDirty { get { return false; } }
        protected override bool AllowNewRoot { get { return false; } }

        /// <summary>
        /// The views and folders at the top (whose parent is no other element).
        /// </summary>
        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            // A null parent selects the elements whose ParentId is 0.
            return NamedViewNode.Children(this, null);
        }

        /// <summary>
        /// Nothing is ever changed here, so nothing is committed and 0 is returned.
        /// </summary>
        public override int Commit() { return 0; }
        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull) { return null; }
        public override bool GetChecked(ITreeNodeModel anodeModel) { return false; }
        /// <summary>
        /// Expanded state is not stored; every node opens through InitiallyExpanded.
        /// </summary>
        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded) { }
        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype) { return null; }
        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel) { }
        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel) { return false; }
        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked) { }
        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel) { return false; }
        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror) { return false; }

        /// <summary>
        /// Read by every Children call, so each listing sees the manager's elements as they are at
        /// that moment.
        /// </summary>
        private NamedViewsElementManager m_namedViewsManager;

        /// <summary>
        /// A named view or folder; its Identifier is the NamedViewElement.
        /// </summary>
        private class NamedViewNode : TreeNodeModelBaseEx
        {
            public NamedViewNode(CustomReportNamedViewTreeEditorModel tree, NamedViewElement namedView, NamedViewNode parent)
                : base((int)namedView.NamedViewNodeType, namedView, parent)
            {
                m_tree = tree;
            }

            public static NamedViewNode[] Children(CustomReportNamedViewTreeEditorModel tree, NamedViewNode parent)
            {
                // Top-level elements carry ParentId 0. For example, a folder with Id 5 lists the
                // elements whose ParentId is 5.
                int parentId = parent == null ? 0 : ((NamedViewElement)parent.Identifier).Id;
                List<NamedViewNode> children = new List<NamedViewNode>();
                // Every call scans all elements, so listing the whole tree reads the manager once
                // per node shown.
                for (int i = 0; i < tree.m_namedViewsManager.Count; i++)
                {
                    NamedViewElement namedView = tree.m_namedViewsManager.ElementAt(i);
                    // Root-type elements are left out at every level, so the manager's root never
                    // appears as a node.
                    if (namedView.NamedViewNodeType != NamedViewNodeType.Root && namedView.ParentId == parentId)
                    {
                        children.Add(new NamedViewNode(tree, namedView, parent));
                    }
                }
                return children.ToArray();
            }

            public override TreeNodeModelBaseEx[] GetChildren() { return Children(m_tree, this); }
            /// <summary>
            /// Runs a full Children scan, so asking whether a node has children costs as much as
            /// listing them.
            /// </summary>
            public override bool HasChildren { get { return GetChildren().Length > 0; } }
            /// <summary>
            /// The setter ignores its value, so a label cannot change through the tree.
            /// </summary>
            public override string Label { get { return ((NamedViewElement)Identifier).Label; } set { } }
            public override bool InitiallyExpanded { get { return true; } }
            /// <summary>
            /// Folders use image 0 and every other node type uses image 1.
            /// </summary>
            public override int ImageIndex { get { return Type == (int)NamedViewNodeType.Folder ? 0 : 1; } }
            public override bool AllowDrop(TreeNodeModelBaseEx anodeModel) { return false; }
            public override bool AllowEdit { get { return false; } }
            public override bool AllowLabelEdit { get { return false; } }
            public override bool AllowNew { get { return false; } }
            public override bool AllowRemove { get { return false; } }

            private CustomReportNamedViewTreeEditorModel m_tree;
        }
    }
}
