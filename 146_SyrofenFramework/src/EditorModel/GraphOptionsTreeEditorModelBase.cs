/*
 * Shared base for the read-only graph options trees. Every add, drop, remove, rename and edit is
 * refused, either by an Allow method returning false or by a Basic method throwing
 * NotSupportedException. Expansion state is kept outside the nodes, in the CollapsedNodes of the
 * graph element passed to InitializeGraphElement, keyed by label paths from GetPathRecursive; that
 * element must be set before the view asks about expansion. Node paths come from walking
 * ParentTreeNodeModel links, so every node must be a GraphOptionsTreeNodeModel. Nothing is ever
 * reported dirty, and Commit does no work.
 */
namespace Syrofen.Framework.EditorModel
{
    using System;
    using System.Collections;

    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Manager;
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using Syrofen.Framework.Application;

    public abstract class GraphOptionsTreeEditorModelBase : TreeEditorModelBase
    {
        /// <summary>
        /// Null until InitializeGraphElement runs; GetInitiallyExpanded and SetExpanded dereference
        /// it.
        /// </summary>
        private GraphElement graphElement;
        /// <summary>
        /// Held only so subclasses can reach it through CommonGraphFields.
        /// </summary>
        private GraphDefaultsManager m_commonGraphFields;

        public GraphOptionsTreeEditorModelBase(IMessageHandler aimessagehandler, GraphDefaultsManager commonGraphFields)
            : base(aimessagehandler)
        {
            this.m_commonGraphFields = commonGraphFields;
        }

        #region Model

        #region Properties

        public override bool SupportsCheckBoxes
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsDragDrop
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Methods

        public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
        {
            return false;
        }

        public override bool AllowEdit(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
        {
            return false;
        }

        public override bool AllowRemove(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            return null;
        }

        public void ExpandAll()
        {
            SetExpandedRecursive(true);
        }

        public void CollapseAll()
        {
            SetExpandedRecursive(false);
        }

        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {
            return 0;
        }

        /// <summary>
        /// A node starts expanded unless its label path is listed in CollapsedNodes.
        /// </summary>
        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            string path = GetPathRecursive((GraphOptionsTreeNodeModel)anodeModel);
            return !GraphElement.CollapsedNodes.Contains(path);
        }

        public override string GetLabel(ITreeNodeModel anodeModel)
        {
            // Every node must implement ILabeled, which GraphOptionsTreeNodeModel does.
            return ((ILabeled)anodeModel).Label;
        }

        /// <summary>
        /// Walks up ParentTreeNodeModel and inserts each node at the front, so the result runs from
        /// the root to the given node: field X in folder F under root R gives [R, F, X]. A null
        /// argument yields an empty array.
        /// </summary>
        public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
        {
            ArrayList treeNodeModels = new ArrayList();
            GraphOptionsTreeNodeModel treeNodeModel = (GraphOptionsTreeNodeModel)anodeModel;

            while (treeNodeModel != null)
            {
                treeNodeModels.Insert(0, treeNodeModel);
                treeNodeModel = (GraphOptionsTreeNodeModel)treeNodeModel.ParentTreeNodeModel;
            }

            return (ITreeNodeModel[])treeNodeModels.ToArray(typeof(ITreeNodeModel));
        }

        /// <summary>
        /// Adds or removes the path only when that changes membership, so repeated collapses of one
        /// node record its path once.
        /// </summary>
        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            string path = GetPathRecursive((GraphOptionsTreeNodeModel)anodeModel);

            if (aboolexpanded && GraphElement.CollapsedNodes.Contains(path))
            {
                GraphElement.CollapsedNodes.Remove(path);
            }
            else if (!aboolexpanded && !GraphElement.CollapsedNodes.Contains(path))
            {
                GraphElement.CollapsedNodes.Add(path);
            }
        }

        public void InitializeGraphElement(GraphElement graphElement)
        {
            this.graphElement = graphElement;
        }

        #endregion

        #endregion

        #region View

        #region Properties

        public override string Label
        {
            get
            {
                return String.Empty;
            }
        }

        #endregion

        #region Methods

        public override int Commit()
        {
            return 1;
        }

        #endregion

        #endregion

        #region Controller

        #region Properties

        public override bool IsDirty
        {
            get
            {
                return false;
            }
        }

        #endregion

        #endregion

        #region Implementation-Methods

        /// <summary>
        /// Returns the path of the direct parent only; for a root the parent is null, so the result
        /// is empty.
        /// </summary>
        protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
        {
            return GetNodeModelPathBasic(((GraphOptionsTreeNodeModel)anodeModel).ParentTreeNodeModel);
        }

        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
        {
            throw new NotSupportedException();
        }

        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
        {
            throw new NotSupportedException();
        }

        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            throw new NotSupportedException();
        }

        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
        {
            throw new NotSupportedException();
        }

        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Raises CheckChanged for every ancestor of the node but not for the node itself. It
        /// recurses first, so the root is reported before nearer ancestors: for X in F under R, R
        /// is raised, then F. A root node raises nothing.
        /// </summary>
        protected void NotifyParentNodesSetChecked(GraphOptionsTreeNodeModel anodeModel)
        {
            GraphOptionsTreeNodeModel parentNode = (GraphOptionsTreeNodeModel)anodeModel.ParentTreeNodeModel;

            if (parentNode != null)
            {
                if (parentNode.ParentTreeNodeModel != null)
                {
                    NotifyParentNodesSetChecked(parentNode);
                }

                OnTreeNodeChanged(GetNodeModelPath(parentNode), TreeNodeChangedType.CheckChanged);
            }
        }

        #endregion

        #region Properties

        protected GraphElement GraphElement
        {
            get { return graphElement; }
        }

        protected GraphDefaultsManager CommonGraphFields
        {
            get { return m_commonGraphFields; }
        }



        #endregion

        #region Helper Methods

        /// <summary>
        /// Sets every root and its descendants, then raises a single Reset with no nodes so the
        /// view reloads once instead of once per node.
        /// </summary>
        private void SetExpandedRecursive(bool aboolexpanded)
        {
            ITreeNodeModel[] rootNodeModels = GetRootTreeNodeModels();

            for (int n = 0; n < rootNodeModels.Length; n++)
            {
                SetExpandedRecursive(rootNodeModels[n], aboolexpanded);
            }

            OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
        }

        /// <summary>
        /// Descends only where GetHasChildren is true, so subclasses whose leaves would throw on
        /// GetChildTreeNodeModels are never asked for their children.
        /// </summary>
        private void SetExpandedRecursive(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            SetExpanded(anodeModel, aboolexpanded);

            if (GetHasChildren(anodeModel))
            {
                ITreeNodeModel[] childNodeModels = GetChildTreeNodeModels(anodeModel);

                for (int n = 0; n < childNodeModels.Length; n++)
                {
                    SetExpandedRecursive(childNodeModels[n], aboolexpanded);
                }
            }
        }

        /// <summary>
        /// Joins the labels from the root down after the model Label, each preceded by a slash;
        /// with Label GraphSeriesFields, folder F under root R gives GraphSeriesFields/R/F. Paths
        /// use labels, not identifiers, so two siblings with the same label share one expansion
        /// entry.
        /// </summary>
        protected string GetPathRecursive(GraphOptionsTreeNodeModel anodeModel)
        {
            string path = String.Empty;

            path = (anodeModel.ParentTreeNodeModel == null ? Label : GetPathRecursive(
                    (GraphOptionsTreeNodeModel)anodeModel.ParentTreeNodeModel));
            path += "/" + anodeModel.Label;

            return path;
        }

        #endregion
    }
}
