/*
 * Root node of the valve pattern category, derived from the valve leaf with each leaf permission
 * turned off. It reports root status and lists children through the base HasChildren and
 * GetChildren keyed by its Type. It creates ValvePatternTreeNodeModel leaves that share its
 * PatternManager, and its label is looked up in the text manager.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
	public class ValveRootPatternTreeNodeModel : ValvePatternTreeNodeModel
	{
		#region Constructors
		/// <summary>
		/// Without an id the root is created with id 0.
		/// </summary>
		public ValveRootPatternTreeNodeModel(ISupportElementManager amanager)
			: base(0, amanager)
		{
		}

		public ValveRootPatternTreeNodeModel(int id, ISupportElementManager amanager)
			: base(id, amanager)
		{
		}
		#endregion

		#region ITreeNodeModel implementation

		/// <summary>
		/// This reverses the valve leaf's last test: targets of type Pump, Reservoir, System or
		/// Valve and any root node are refused, and every other target is accepted. A target that
		/// is not a PatternTreeNodeModelBase throws InvalidCastException.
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
				return false;

			return true;
		}

		public override bool AllowEdit()
		{
			return false;
		}

		public override bool AllowLabelEdit()
		{
			return false;
		}

		public override bool AllowRemove()
		{
			return false;
		}

		public override bool GetChecked()
		{
			return false;
		}

		public override bool GetHasChildren()
		{
			return HasChildren((PatternCategoryEnum)Type);
		}

		public override ITreeNodeModel[] GetChildTreeNodeModels()
		{
			return GetChildren((PatternCategoryEnum)Type);
		}

		public override string GetLabel()
		{
			return Syrofen.Support.Support.TextManager.Current["PatternCategory_ValveType".ToLower(System.Globalization.CultureInfo.InvariantCulture)];
		}

		public override ITreeNodeModel NewChildPatternTreeNode(int id)
		{
			return new ValvePatternTreeNodeModel(id, base.PatternManager);
		}
		#endregion

		#region IImageNodeModel implementation
		/// <summary>
		/// Replaces the leaf's valve image with the generic pattern image.
		/// </summary>
		public override int ImageIndex
		{
			get
			{
				return (int)ImageType.Pattern;
			}
		}
		#endregion

		#region Other properties
		public override bool IsRootNode
		{
			get
			{
				return true;
			}
		}
		#endregion
	}
}
