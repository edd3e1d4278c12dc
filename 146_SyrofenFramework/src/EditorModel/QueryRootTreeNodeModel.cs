/*
 * Tree-node model for the root of a query manager's tree. It wraps no query element, keeps the
 * label given to its constructor, and delegates expansion state and child lookup to its
 * QueryElementManager, which may be null. Renaming, removal, execution and editing are always
 * refused. New items are allowed only for an editable, non-Predefined manager.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
	public class QueryRootTreeNodeModel : QueryTreeNodeModelBase
	{
		string m_stringLabel = string.Empty;

		public QueryRootTreeNodeModel(QueryElementManager manager, QueryNodeType nodetype, int id,
																	QueryTreeNodeModelBase parent, string label)
		: base(manager, nodetype, id, parent, null)
		{
			m_stringLabel = label;
		}

		public override bool AllowDrop(ITreeNodeModel sourceNode)
		{
			if (sourceNode.Type == (int)QueryNodeType.DomainQuery &&
					((QueryTreeNodeModelBase)sourceNode).QueryElementManager.QueryElementManagerType != QueryElementManagerType.Predefined)
				return false;

			// Don't allow if not they are the same type.
			if (QueryElementManager.QueryElementManagerType != ((QueryTreeNodeModelBase)sourceNode).QueryElementManager.QueryElementManagerType)
				return false;

			return true;
		}

		public override bool AllowExecute()
		{
			return false;
		}

		public override bool AllowEdit()
		{
			return false;
		}

		public override bool AllowLabelEdit()
		{
			return false;
		}

		public override bool AllowNew()
		{
			// A root without a manager allows nothing new; otherwise the manager must not be
			// Predefined and must report IsEditable.
			if (QueryElementManager == null)
				return false;

			return ((QueryElementManager.QueryElementManagerType != QueryElementManagerType.Predefined) && QueryElementManager.IsEditable);
		}

		public override bool AllowRemove()
		{
			return false;
		}

		public override bool GetHasChildren()
		{
			if (QueryElementManager == null || !IsOpen)
				return false;

			return (QueryElementManager.NodesWithParentId((int)Identifier).Count > 0);
		}

		public override ITreeNodeModel[] GetChildTreeNodeModels()
		{
				return GetChildrenNodes();
		}

		public override int CompareTo(object obj)
		{
			if (!(obj is QueryRootTreeNodeModel))
				return -1;

			QueryRootTreeNodeModel tn = (QueryRootTreeNodeModel)obj;

			// Two roots compare as 0 when both label and node type match; anything else gives -1.
			if (tn.Label == this.Label && tn.Type == this.Type)
				return 0;

			return -1;
		}	

		public override string Label
		{
			get { return m_stringLabel; }
			// Assignments are discarded, so the label stays the value passed to the constructor.
			set { }
		}

		public override int ImageIndex
		{
			get { return (int) TreeNodeImageIndex.RootQueryMgr; }
		}

		public override bool Expanded
		{
			// Expansion is stored on the manager rather than on this node; with no manager it
			// reads false and writes are ignored.
			get { return QueryElementManager != null && QueryElementManager.Expanded; }
			set { if (QueryElementManager != null) QueryElementManager.Expanded = value; }
		}
	}
}
