/*
 * Root node of the valve relative-closure category. It is not editable, renamable, removable or
 * checked. It lists children through the base HasChildren and GetChildren keyed by its Type, and
 * creates ValveRelativeClosurePatternTreeNodeModel leaves that share its PatternManager. Its label
 * comes from the text manager and it shows the generic pattern image.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
	public class ValveRelativeClosureRootPatternTreeNodeModel : ValveRelativeClosurePatternTreeNodeModel
	{
		#region Constructors
		/// <summary>
		/// Without an id the root is created with id 0.
		/// </summary>
		public ValveRelativeClosureRootPatternTreeNodeModel(ISupportElementManager amanager)
			: base(0, amanager)
		{
		}

		public ValveRelativeClosureRootPatternTreeNodeModel(int id, ISupportElementManager amanager)
			: base(id, amanager)
		{
		}
		#endregion

		#region ITreeNodeModel implementation

		/// <summary>
		/// Unlike the pump, reservoir and valve roots, this root refuses every target.
		/// </summary>
		public override bool AllowDrop( ITreeNodeModel anodeTarget )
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
			// The key is lowercased with the invariant culture so the lookup does not change with
			// the current culture.
			return Syrofen.Support.Support.TextManager.Current["PatternCategory_ValveRelativeClosureType".ToLower(System.Globalization.CultureInfo.InvariantCulture)];
		}

		public override ITreeNodeModel NewChildPatternTreeNode(int id)
		{
			return new ValveRelativeClosurePatternTreeNodeModel(id, base.PatternManager);
		}
		#endregion

		#region IImageNodeModel implementation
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
