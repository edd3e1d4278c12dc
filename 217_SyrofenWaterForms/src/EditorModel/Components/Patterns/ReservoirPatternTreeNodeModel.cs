/*
 * Leaf node for one reservoir pattern. It can be edited, renamed and removed, has no children, and
 * cannot create any, since both child methods return null. Its image index is its Type value and
 * its ElementID is its Identifier as an int.
 */
using System;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
	public class ReservoirPatternTreeNodeModel : ReservoirPatternTreeNodeModelBase
	{
		#region Constructor
		public ReservoirPatternTreeNodeModel(int id, ISupportElementManager amanager)
			: base(id, amanager)
		{
		}
		#endregion

		#region ITreeNodeModel implementation

		/// <summary>
		/// The four category checks run first, so a root node of type Pump, Reservoir, System or
		/// Valve is refused. Only a root node of any other type returns true.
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
			// Callers get null, not an empty array, when asking for children.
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
			get { return Type; }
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
