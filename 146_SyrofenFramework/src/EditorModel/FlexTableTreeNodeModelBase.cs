/*
 * Shared state for every flex table tree node: a cached label, the underlying list element, the
 * parent node and the owning list manager. The label is stored once from the constructor argument
 * and changes only through SetLabel. It doesn't follow later changes to the element. Editability
 * and the predefined state are read from the manager on each call.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
	public abstract class FlexTableTreeNodeModelBase : TreeNodeModelBase, ILabeled
	{
		#region Fields

		private string label;

		private IElementListManagerElement flexTableManagerElement;

		private ITreeNodeModel parentTreeNodeModel;

		private FlexTableElementListManagerBase flexTableManager;

		#endregion

		#region Properties

		public string Label
		{
			get
			{
				return label;
			}
		}

		#endregion

		#region Constructors

		public FlexTableTreeNodeModelBase(int atype, object aidentifier, string label, FlexTableElementListManagerBase flexTableManager,
			IElementListManagerElement flexTableManagerElement, ITreeNodeModel parentTreeNodeModel)
			: base(atype, aidentifier)
		{
			this.flexTableManagerElement = flexTableManagerElement;
			this.parentTreeNodeModel = parentTreeNodeModel;
			this.flexTableManager = flexTableManager;

			// The label is a snapshot. Subclasses such as the folder node define their own Label
			// that reads the element instead.
			SetLabel(label);
		}

		#endregion

		#region Public Methods

		public IElementListManagerElement FlexTableManagerElement
		{
			get
			{
				return flexTableManagerElement;
			}
		}

		public ITreeNodeModel ParentTreeNodeModel
		{
			get
			{
				return parentTreeNodeModel;
			}
			set
			{
				parentTreeNodeModel = value;
			}
		}

		public FlexTableElementListManagerBase FlexTableManager
		{
			get { return flexTableManager; }
		}

		public virtual bool IsEditable
		{
			get
			{
				// Editability is a property of the whole manager, so every node under it answers
				// the same way.
				return FlexTableManager.IsEditable;
			}
		}

		public bool IsPredefined
		{
			get
			{
				return FlexTableManager.IsPredefined;
			}
		}

		#endregion

		#region Protected Methods

		protected void SetLabel(string label)
		{
			this.label = label;
		}

		#endregion

		protected void SetManager(FlexTableManager flexTableManager)
		{
			// Replaces the manager after construction. Later calls to IsEditable and IsPredefined
			// then read from the new manager.
			this.flexTableManager = flexTableManager;
		}
	}
}
