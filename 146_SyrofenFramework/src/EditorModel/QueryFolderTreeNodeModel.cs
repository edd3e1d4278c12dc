/*
 * Tree-node model for a folder in the query tree. Its label lives on the wrapped query element,
 * and its children are looked up from the query element manager by this node's identifier. The
 * manager's type decides what may be done to the folder: folders of a Predefined manager can't be
 * renamed, added to or removed. No folder can be executed or edited. A folder created with a null
 * or empty label gets a generated name built from the localized folder text.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;


namespace Syrofen.Framework.EditorModel
{
	public class QueryFolderTreeNodeModel : QueryTreeNodeModelBase
	{
		public QueryFolderTreeNodeModel(QueryElementManager setQuery, QueryNodeType typeQueryNode, int id,
																	QueryTreeNodeModelBase parent, IQueryElementNodeModel queryElement)
		: base(setQuery, typeQueryNode, id, parent, queryElement)
		{
			// The Label setter writes through to the query element, so the generated name from
			// NewElementLabel is stored on the element itself.
			if (queryElement.Label == null || queryElement.Label == string.Empty)
				Label = NewElementLabel(TextManager.Current["QueryManagerFolder"]);
		}

		public override bool AllowDrop(ITreeNodeModel sourceNode)
		{
			// sourceNode must be a QueryTreeNodeModelBase for the casts. A domain query may only
			// be dropped here when it comes from a Predefined manager, and after that the source
			// and target managers must have the same type.
			if (sourceNode.Type == (int)QueryNodeType.DomainQuery &&
					((QueryTreeNodeModelBase)sourceNode).QueryElementManager.QueryElementManagerType != QueryElementManagerType.Predefined)
				return false;

			// Don't allow if not they are the same type.
			if (QueryElementManager.QueryElementManagerType != ((QueryTreeNodeModelBase)sourceNode).QueryElementManager.QueryElementManagerType)
				return false;

			return true;
		}

		public override bool GetHasChildren()
		{
			// A closed folder reports no children without asking the manager, and
			// GetChildTreeNodeModels then returns an empty array.
			if (!IsOpen)
				return false;

			return (QueryElementManager.NodesWithParentId((int)Identifier).Count > 0);
		}

		public override ITreeNodeModel[] GetChildTreeNodeModels()
		{
			if (GetHasChildren())
				return GetChildrenNodes();

			return new ITreeNodeModel[0];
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
			return !(QueryElementManager.QueryElementManagerType == QueryElementManagerType.Predefined);
		}

		public override bool AllowNew()
		{
			return !(QueryElementManager.QueryElementManagerType == QueryElementManagerType.Predefined);
		}

		public override bool AllowRemove()
		{
			return !(QueryElementManager.QueryElementManagerType == QueryElementManagerType.Predefined);
		}

		public override int CompareTo(object obj)
		{
			if (!(obj is QueryFolderTreeNodeModel))
				return -1;

			QueryFolderTreeNodeModel tn = (QueryFolderTreeNodeModel)obj;

			// Returns 0 only when label, parent and identifier all match; every other case gives
			// -1, including an object of another node type.
			if (tn.Label == this.Label && tn.Parent == this.Parent)
			{
				if (tn.Identifier.Equals(this.Identifier))
					return 0;
			}

			return -1;
		}

		public override string Label
		{
			get { return QueryElement.Label; }
			set { QueryElement.Label = value; }
		}

		public override int ImageIndex
		{
			get { return (int)TreeNodeImageIndex.QueryFolder; }
		}
	}
}
