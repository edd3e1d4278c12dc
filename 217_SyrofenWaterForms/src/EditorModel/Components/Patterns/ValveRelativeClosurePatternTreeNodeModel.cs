/*
 * Leaf node for one valve relative-closure pattern. It is editable, renamable and removable, has
 * no children, returns null from both child methods, and shows the valve image.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
	public class ValveRelativeClosurePatternTreeNodeModel : ValveRelativeClosurePatternTreeNodeModelBase
	{
		#region Constructor
		public ValveRelativeClosurePatternTreeNodeModel(int id, ISupportElementManager amanager)
			: base(id, amanager)
		{
		}
		#endregion

		#region ITreeNodeModel implementation

		/// <summary>
		/// Unlike the valve and reservoir leaves, this node accepts no target, whatever its type or
		/// root status.
		/// </summary>
		public override bool AllowDrop( ITreeNodeModel anodeTarget )
		{
			return false;
		}

		public override bool AllowEdit()
		{
			return true;
		}

		public override bool AllowLabelEdit()
		{
			return true;
		}

		public override bool AllowRemove()
		{
			return true;
		}

		public override bool GetChecked()
		{
			return false;
		}

		public override bool GetHasChildren()
		{
			return false;
		}

		public override ITreeNodeModel[] GetChildTreeNodeModels()
		{
			return null;
		}

		public override ITreeNodeModel NewChildPatternTreeNode(int id)
		{
			return null;
		}

		#endregion


		#region IImageNodeModel implementation
		/// <summary>
		/// Uses the same valve image as the plain valve leaf.
		/// </summary>
		public override int ImageIndex
		{
			get { return (int)ImageType.Valve; }
		}
		#endregion

		public override bool IsRootNode
		{
			get
			{
				return false;
			}
		}

		public override int ElementID
		{
			get
			{
				return (int)Identifier;
			}
		}
	}
}
