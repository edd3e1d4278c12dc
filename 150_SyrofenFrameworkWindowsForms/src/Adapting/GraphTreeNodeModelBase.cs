/*
 * The shared base for graph tree nodes. Each node holds a GraphElementManager and, except for the
 * root, its GraphElement; its Identifier is the element id used to look up children by parent id.
 * GetChildren builds new child models on every call: folders first, then graphs, each group
 * optionally sorted, with graphs dropped when FoldersOnly is set. A static IsOpen flag shared by
 * every node gates all children: while it is false, no node has any. Permissions and openability
 * are decided by checking the concrete type.
 */
using System;
using System.Collections;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using System.Collections.Generic;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
    public abstract class GraphTreeNodeModelBase : TreeNodeModelBaseEx
    {
        public GraphTreeNodeModelBase(GraphTreeNodeType atype, object aidentifier, TreeNodeModelBaseEx aparent, GraphElementManager manager, GraphElement el, bool foldersOnly)
            : base((int)atype, aidentifier, aparent)
        {
            m_graphElementManager = manager;
            m_graphElement = el;
            // FoldersOnly is passed on to every child created in GetChildren, so a whole subtree
            // shows folders only or shows everything.
            FoldersOnly = foldersOnly;
        }
        #region Pubic Methods
        /// <summary>
        /// A root node cannot be dropped anywhere; any other node model can.
        /// </summary>
        public override bool AllowDrop(TreeNodeModelBaseEx anodeModel) {
            if (anodeModel.GetType() == typeof(GraphRootTreeNodeModel)) {
                return false;
            } else {
                return true;
            }
        }
        public override TreeNodeModelBaseEx[] GetChildren() {
            // Unboxing requires Identifier to be a boxed int, which is the element ID for child
            // nodes and whatever was passed in for the root.
            IList idList = GraphElementManager.ElementsWithParentId((int)Identifier);
            // While the static IsOpen is false, every node returns an empty array and so also
            // reports HasChildren false.
            if (idList.Count == 0 || !IsOpen) {
                return new TreeNodeModelBaseEx[] { };
            }
            List<TreeNodeModelBaseEx> list = new List<TreeNodeModelBaseEx>();
            List<TreeNodeModelBaseEx> foldersList = new List<TreeNodeModelBaseEx>();
            foreach (GraphElement el in idList) {
                switch (el.GraphTreeNodeType) {
                    case GraphTreeNodeType.Folder:
                        foldersList.Add(new GraphFolderTreeNodeModel(GraphTreeNodeType.Folder, el.ID, this, GraphElementManager, el, FoldersOnly));
                        break;
                    case GraphTreeNodeType.Graph:
                        // In folder-only mode graph leaves are skipped, but folders are still
                        // added.
                        if (FoldersOnly) {
                            break;
                        }
                        list.Add(new GraphTreeNodeModel(GraphTreeNodeType.Graph, el.ID, this, GraphElementManager, el, FoldersOnly));
                        break;
                    // Any other element type stops the whole child listing with an exception
                    // instead of skipping that element.
                    default:
                        throw new NotSupportedException("Invalid node type.");
                }
            }
            // TreeNodeModelExSorter sets the order within each group; folders come before graphs
            // whether or not sorting is applied.
            if (GraphElementManager.ApplySort) {
                foldersList.Sort(new TreeNodeModelExSorter());
                list.Sort(new TreeNodeModelExSorter());
            }
            List<TreeNodeModelBaseEx> retArray = new List<TreeNodeModelBaseEx>();
            retArray.AddRange(foldersList);
            retArray.AddRange(list);
            return retArray.ToArray();
        }
        /// <summary>
        /// The root keeps its expansion on the manager, and other nodes keep it on their element. A
        /// non-root node with a null element ignores the call.
        /// </summary>
        public void SetExpanded(bool aboolexpanded) {
            if (this.GetType() == typeof(GraphRootTreeNodeModel)) {
                GraphElementManager.Expanded = aboolexpanded;
            } else {
                if (GraphElement != null) {
                    GraphElement.Expanded = aboolexpanded;
                }
            }
        }
        #endregion
        #region Public Properties
        public override bool AllowEdit {
            get {
                return false;
            }
        }
        /// <summary>
        /// Only the root's label is fixed; every other node type can be renamed.
        /// </summary>
        public override bool AllowLabelEdit {
            get {
                return (GetType() != typeof(GraphRootTreeNodeModel));
            }
        }
        /// <summary>
        /// New items are allowed under the root and under folders but not under graph leaves.
        /// </summary>
        public override bool AllowNew {
            get {
                return (GetType() != typeof(GraphTreeNodeModel));
            }
        }
        /// <summary>
        /// Removing is allowed for everything except the root.
        /// </summary>
        public override bool AllowRemove {
            get {
                return (GetType() != typeof(GraphRootTreeNodeModel));
            }
        }
        /// <summary>
        /// Exact type comparison, so only GraphTreeNodeModel, not any subclass of it, counts as
        /// openable unless a subclass overrides this.
        /// </summary>
        public virtual bool AllowOpen {
            get {
                return (GetType() == typeof(GraphTreeNodeModel));
            }
        }
        public GraphElement GraphElement {
            get {
                return m_graphElement;
            }
        }
        public GraphElementManager GraphElementManager {
            get {
                return m_graphElementManager;
            }
            set {
                m_graphElementManager = value;
            }
        }
        /// <summary>
        /// Builds the full child list just to count it, so each query costs as much as GetChildren.
        /// </summary>
        public override bool HasChildren {
            get {
                return (GetChildren().Length != 0);
            }
        }
        /// <summary>
        /// False when there is no element; the root overrides this to read the manager's flag
        /// instead.
        /// </summary>
        public override bool InitiallyExpanded {
            get {
                return GraphElement != null && GraphElement.Expanded;
            }
        }
        /// <summary>
        /// Static, so setting it affects every graph tree node at once.
        /// </summary>
        public static bool IsOpen {
            get {
                return m_boolIsOpen;
            }
            set {
                m_boolIsOpen = value;
            }
        }
        private bool FoldersOnly {
            get;
            set;
        }
        #endregion
        #region Private Fields

        private GraphElement m_graphElement;
        private GraphElementManager m_graphElementManager;
        #endregion
        #region static
        private static bool m_boolIsOpen;
        #endregion
    }
}
