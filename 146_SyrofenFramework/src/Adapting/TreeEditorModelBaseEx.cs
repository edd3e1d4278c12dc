/*
 * Answers most of TreeEditorModelBase's queries by casting each node to TreeNodeModelBaseEx and
 * reading that node's own properties, so every node passed in must derive from that type or the
 * casts throw InvalidCastException. Paths come from walking the Parent links, and a null parent in
 * AllowNew means root level, which AllowNewRoot decides. Subclasses still supply the root nodes
 * and the add, drop, remove, check and label mutations.
 */
using System.Collections;

namespace Syrofen.Framework.Adapting
{
	public abstract class TreeEditorModelBaseEx : TreeEditorModelBase
	{
        protected abstract bool AllowNewRoot { get; }

        public TreeEditorModelBaseEx(Syrofen.Support.User.IMessageHandler messageHandler)
            : base(messageHandler)
		{
		}
		/// <summary>
		/// The target node decides whether the source may be dropped onto it.
		/// </summary>
		public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
		{
			return ((TreeNodeModelBaseEx) atargetNodeModel).AllowDrop((TreeNodeModelBaseEx) asourceNodemodel);
		}

		public override bool AllowEdit(ITreeNodeModel anodeModel)
		{
			return ((TreeNodeModelBaseEx) anodeModel).AllowEdit;
		}

		public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
		{
			return ((TreeNodeModelBaseEx) anodeModel).AllowLabelEdit;
		}

		public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
		{
			if (aparentNodeModelOrNull == null)
			{
				return this.AllowNewRoot;
			}

			return ((TreeNodeModelBaseEx) aparentNodeModelOrNull).AllowNew;
		}
		public override bool AllowRemove(ITreeNodeModel anodeModel)
		{
			return ((TreeNodeModelBaseEx) anodeModel).AllowRemove;
		}

		public override string GetLabel(ITreeNodeModel anodeModel)
		{
			return ((TreeNodeModelBaseEx) anodeModel).Label;
		}
		public override bool GetHasChildren(ITreeNodeModel anodeModel)
		{
			return ((TreeNodeModelBaseEx) anodeModel).HasChildren;
		}
		public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
		{
			return ((TreeNodeModelBaseEx) anodeModel).InitiallyExpanded;
		}
		public override int GetIndexOfImage(ITreeNodeModel anodeModel)
		{
			return ((TreeNodeModelBaseEx) anodeModel).ImageIndex;
		}
        /// <summary>
        /// Walks Parent links upward and inserts each node at the front, so the path runs from the
        /// root to the node: for node C under B under root A, the result is [A, B, C].
        /// </summary>
        public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
        {
            ArrayList pathnodemodelnodes = new ArrayList();
            TreeNodeModelBaseEx treenodemodelbaseexnodemodel = (TreeNodeModelBaseEx)anodeModel;
            for (; treenodemodelbaseexnodemodel != null; treenodemodelbaseexnodemodel = treenodemodelbaseexnodemodel.Parent)
            {
                pathnodemodelnodes.Insert(0, treenodemodelbaseexnodemodel);
            }

            return (ITreeNodeModel[])pathnodemodelnodes.ToArray(typeof(ITreeNodeModel));
        }
        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            TreeNodeModelBaseEx[] nodemodelbaseexchildnoes = ((TreeNodeModelBaseEx)aparentNodeModel).GetChildren();
            // Array covariance lets the TreeNodeModelBaseEx[] be returned as ITreeNodeModel[]
            // without copying; it is the same array object.
            ITreeNodeModel[] childnodemodels=  nodemodelbaseexchildnoes;

            return childnodemodels;
        }
        /// <summary>
        /// A root node has a null Parent, so its parent path is the empty array from
        /// GetNodeModelPath.
        /// </summary>
        protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
        {
            return GetNodeModelPath(((TreeNodeModelBaseEx)anodeModel).Parent);
        }
	}
}
