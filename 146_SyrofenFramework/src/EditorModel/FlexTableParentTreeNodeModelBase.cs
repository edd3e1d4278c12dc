/*
 * Abstract base for tree nodes that can hold children, namely folders and the root. Such nodes
 * always pass false for both pipe flags. Subclasses must supply the child count test, the expanded
 * state and the child node list.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.EditorModel
{
	public abstract class FlexTableParentTreeNodeModelBase : FlexTableManagerTreeNodeModelBase
	{
		#region Constructors

		public FlexTableParentTreeNodeModelBase(int atype, object aidentifier, string label, FlexTableManager flexTableManager,
			IElementListManagerElement flexTableManagerFolder, ITreeNodeModel parentTreeNodeModel)
            : base(atype, aidentifier, label, flexTableManager, flexTableManagerFolder, parentTreeNodeModel, false, false)
		{
		}

		#endregion

		#region Properties

		#region Public Properties

		public abstract bool HasChildren
		{
			get;
		}

		public abstract bool Expanded
		{
			get;
			set;
		}

		#endregion

		#endregion

		#region Methods

		public abstract ITreeNodeModel[] GetChildTreeNodeModels();

		#endregion
	}
}
