/*
 * Root node of the reservoir pattern category. It derives from the reservoir leaf but reverses
 * each leaf rule: it is not editable, renamable or removable, and it reports root status. It lists
 * children through the base HasChildren and GetChildren keyed by its Type, and creates
 * ReservoirPatternTreeNodeModel leaves that share its PatternManager.
 */
using System;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
	public class ReservoirRootPatternTreeNodeModel : ReservoirPatternTreeNodeModel
	{
		#region Constructors
		/// <summary>
		/// Without an id the root is created with id 0.
		/// </summary>
		public ReservoirRootPatternTreeNodeModel(ISupportElementManager amanager)
			: base(0, amanager)
		{
		}

		public ReservoirRootPatternTreeNodeModel(int id, ISupportElementManager amanager)
			: base(id, amanager)
		{
		}
		#endregion

		#region ITreeNodeModel implementation

		/// <summary>
		/// Uses the same category checks as the leaf, but the last test is reversed: root nodes are
		/// refused and non-root targets of other types are accepted.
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
			// Invariant lowercasing keeps the text key independent of the current culture.
			return Syrofen.Support.Support.TextManager.Current["PatternCategory_ReservoirType".ToLower(System.Globalization.CultureInfo.InvariantCulture)];
		}

		public override ITreeNodeModel NewChildPatternTreeNode(int id)
		{
			return new ReservoirPatternTreeNodeModel(id, base.PatternManager);
		}
		#endregion

		#region IImageNodeModel implementation
		/// <summary>
		/// Overrides the leaf's Type-based image with the generic pattern image.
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
