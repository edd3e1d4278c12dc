/*
 * Table of demands for the demand control center, with columns for element ID, label, base flow,
 * demand pattern and zone. Field definitions are built first and then placed as columns by name.
 * Both steps return at once when there is no demand node manager, so such a model has neither
 * fields nor columns. BatchAddNew adds a row for an element and fills in its base flow and, when
 * one is given, its pattern.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

using Syrofen.Water.Forms.Adapting.Scenarios;
using Syrofen.Water.Forms.Support.DemandControlCenter;
using Syrofen.Water.Forms.EditorModel.DemandControlCenter;

namespace Syrofen.Water.Forms.EditorModel.DemandControlCenter
{
	/// <summary>
	/// ID definition whose SupportsSetValues always reports false; the table uses it for the ID
	/// column, which it also marks read-only.
	/// </summary>
	public class DemandControlCenterIDFieldDefinition :
		DomainFieldDefinition
	{
		public DemandControlCenterIDFieldDefinition(IElementEditorModel editorModel, IField attribute, string name, object defaultValue) : base (editorModel, attribute, name, defaultValue)
		{ }

		public override bool SupportsSetValues
		{
			get { return false; }
		}
	}

	public class DemandControlCenterTableEditorModel : DemandControlCenterTableEditorModelBase
	{
		public DemandControlCenterTableEditorModel(ICollectionFieldListManager cflm, string name, NumericPresentationManager npmgr, ISupportElementManager patternManager, IDomainElementManager demandNodeManager, IApplicationModel aapplicationModel, int elementTypeId, IParentFormUIModel parentFormUIModel) : base(cflm, name, npmgr, patternManager, demandNodeManager, aapplicationModel, elementTypeId, parentFormUIModel)
		{ }

		public override void BatchAddNew(int elementID, double demand, int patternID, double unitDemand, int unitDemandID)
		{
			// The row is added through the single-argument overload, and the returned index drives
			// the writes that follow.
			int newIndex = BatchAddNew(elementID);
			IDomainFieldDefinition field = (IDomainFieldDefinition) FieldDefinitionNamed("DemandCollection_BaseFlow");
			field.SetValue(newIndex, demand);
			field = (IDomainFieldDefinition) FieldDefinitionNamed("DemandCollection_DemandPattern");
			// Pattern IDs of 0 or below are skipped, leaving the row with whatever pattern
			// BatchAddNew gave it.
			if (patternID > 0) field.SetValue(newIndex, patternID);
		}

		/// <summary>
		/// Localized "DCC_Report" text, formatted with TableLabel.
		/// </summary>
		public override string Label { get { return TextManager.Current["DCC_Report", TableLabel]; } }

		protected override void InitializeFieldDefinitions ()
		{
			// Without a demand node manager no definitions are built, and
			// InitializeColumnDefinitions returns early on the same test.
			if (DemandNodeManager == null) return;

			IField field = null;

			this.FieldDefinitions.Add(new DemandControlCenterIDFieldDefinition(this, this.IdField, this.IdField.Name, 0));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

			// Label field built from the ID field and the demand node label field, with an empty
			// string as default.
			field = new DemandControlCenterLabelField(this.IdField, this.DemandNodeLabelField);
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, string.Empty));

			// Base flow is read through the cross-element field list manager, while the pattern
			// below comes from the collection field list manager.
			field = this.CrossElementFieldListManager.Field("DemandCollection_BaseFlow");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField) field).DefaultValue, this.NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));

			IEditField enumField = (IEditField) this.CollectionFieldListManager.Field("DemandCollection_DemandPattern");
			// The pattern field is wrapped in a ReferenceField. HandleGetPatternList feeds its
			// choices, and an extra command opens EditPatterns from the cell.
			field = new ReferenceField(enumField);
			this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field, new ChoicesDelegate(this.HandleGetPatternList), true, 0));
			((ChoiceDomainFieldDefinition) this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.HandleGetPatternList);
			((ChoiceDomainFieldDefinition) this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition) this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition) this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition) this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			((IFieldDefinition) this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
				new CommandItem(TextManager.Current["EditPatterns"], new SimpleCommand(this.EditPatterns)));

			// Zone column: read-only, its value supplied by GetZoneID and its choices by
			// GetZoneList, with set-values support turned off.
			this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, this.ZoneField, this.ZoneField.Name, 0));
			((ChoiceDomainFieldDefinition) this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition) this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition) this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition) this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).GetValueDelegate = new GetValueDelegate(this.GetZoneID);
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.GetZoneList);
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
		}

		protected override void InitializeColumnDefinitions ()
		{
			if (DemandNodeManager == null) return;

			// Widths here are 10, 15, 20, 20 and 20 for the five columns, in display order.
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(this.IdField.Name), 10));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(this.DemandNodeLabelField.Name), 15));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("DemandCollection_BaseFlow"), 20));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("DemandCollection_DemandPattern"), 20));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Physical_Zone"), 20));
		}
	}
}
