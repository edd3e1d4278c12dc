using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.Support.Network;

namespace Syrofen.StormSewerProduct.EditorModel.Components
{
	/// <summary>
	/// Edits one BranchLabelingSetting: the branch and pipe start numbers and increments, the
	/// separator, the number of decimal places and the (read only) preview, each bound by name to
	/// the setting's property of the same name.
	/// </summary>
	public class BranchLabelingSettingEditorModel : SingleElementEditorModelBase
	{
		public BranchLabelingSettingEditorModel(NumericPresentationManager npm, BranchLabelingSetting branchLabelingSetting)
			: base("BranchLabelingSettingEditorModel", npm, branchLabelingSetting)
		{
			this.Position = 0;
		}

		public BranchLabelingSetting BranchLabelingSetting
		{
			get { return Element as BranchLabelingSetting; }
		}

		protected override void InitializeFieldDefinitions()
		{
			AddField("BranchStartNumber", typeof(int));
			AddField("BranchNumberIncrement", typeof(int));
			AddField("PipeStartNumber", typeof(int));
			AddField("PipeNumberIncrement", typeof(int));
			AddField("SeparatorString", typeof(string));
			AddField("NumberOfDecimalPlaces", typeof(int));
			AddField("Preview", typeof(string));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
		}

		private void AddField(string name, Type type)
		{
			IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition(name, type, null, Unit.None, null, name);
			IField field = new ObjectAttributeModel(attributeDefinition, this.Element, name);
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
		}

		/// <summary>
		/// The preview is made from the other settings, so every value set is told as a change of
		/// the item (the form redraws all its controls on it).
		/// </summary>
		protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
		{
			base.HandleValueSet(afielddefinitionbase);
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new int[] { 0 }));
		}

		protected override string[] ElementProperties
		{
			get
			{
				return new string[] { "BranchStartNumber", "BranchNumberIncrement", "PipeStartNumber",
					"PipeNumberIncrement", "SeparatorString", "NumberOfDecimalPlaces", "Preview" };
			}
		}
	}
}
