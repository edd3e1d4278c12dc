/*
 * Leaf node for one valve pattern. It is editable, renamable and removable but not checked, has no
 * children, and returns null from both child methods. It shows the valve image and exposes its
 * Identifier as ElementID.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
	public class ValvePatternTreeNodeModel : ValvePatternTreeNodeModelBase
	{
		#region Constructor
		public ValvePatternTreeNodeModel(int id, ISupportElementManager amanager)
			: base(id, amanager)
		{
		}
		#endregion

		#region ITreeNodeModel implementation

		/// <summary>
		/// Only a root node whose Type is not Pump, Reservoir, System or Valve is accepted. Because
		/// the category checks come first, a root of one of those types is refused.
		/// </summary>
		public override bool AllowDrop( ITreeNodeModel anodeTarget )
		{
			if( ((PatternTreeNodeModelBase)anodeTarget).Type == (int)PatternCategoryEnum.Pump )
				return false;

			if( ((PatternTreeNodeModelBase)anodeTarget).Type == (int)PatternCategoryEnum.Reservoir )
				return false;

			if( ((PatternTreeNodeModelBase)anodeTarget).Type == (int)PatternCategoryEnum.System )
				return false;

			if( ((PatternTreeNodeModelBase)anodeTarget).Type == (int)PatternCategoryEnum.Valve )
				return false;

			if( ((PatternTreeNodeModelBase)anodeTarget).IsRootNode )
				return true;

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
			// Null rather than an empty array is returned for the child list and for new child
			// nodes.
			return null;
		}

		public override ITreeNodeModel NewChildPatternTreeNode(int id)
		{
			return null;
		}

		#endregion


		#region IImageNodeModel implementation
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
