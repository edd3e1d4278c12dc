/*
 * Table editor models for scenario collections: two adjustment tables (pipe roughness and normal
 * demand) and a table of reporting time steps. Each model registers its field definitions in
 * InitializeFieldDefinitions. It then picks which of them appear as columns, and how wide, in
 * InitializeColumnDefinitions. The column step looks definitions up by name, so it relies on the
 * field step having run first. The adjustment models hand their order-index definition to the base
 * class through GetOrderIndexFieldDefinition. The time-step model ties its three fields together
 * with ValueSet handlers and read-only delegates, and shares an m_committing flag so that values
 * it writes itself do not re-enter those handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;

using Syrofen.Water.Forms.Adapting.Scenarios;
using ReportType = Syrofen.Calculations.Pressure.ReportType;

namespace Syrofen.Water.Forms.EditorModel.Collections.Scenarios
{
	/// <summary>
	/// Pipe roughness adjustment rows: a selection-set scope, an operation, a value in feet shown
	/// with two decimals, and an order index that gets no column.
	/// </summary>
	public class RoughnessAdjustmentsCollectionTableEditorModel : AdjustmentsCollectionTableEditorModelBase
	{
		public RoughnessAdjustmentsCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, IDomainProject project)
			: base(aicflm, stringName, anpm, project)
		{
		}
	
		protected override void InitializeFieldDefinitions()
		{
			IField field = null;

			field = CollectionFieldListManager.Field("PipeRoughnessAdjustmentsCollection_PipeRoughnessScopeID");
			// Scope choices come from GetSelectionSets, and PickOnly limits input to those
			// entries, each shown by its Key and stored as its Value.
			this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.GetSelectionSets);

			field = CollectionFieldListManager.Field("PipeRoughnessOperation");

			// Kept so that the value definition below can be built against this operation field.
			IField operation = field;
			this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, (IEnumeratedField)field, true));

			field = CollectionFieldListManager.Field("PipeRoughnessAdjustmentsCollection_PipeRoughnessAdjustmentValue");
			// A generic two-decimal formatter, passed to the value definition alongside the
			// field's own unit formatter.
			Syrofen.Support.Units.NumericFormatter adjustmentFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GenericDecimal2)];
			// This must come after the operation definition is added, because it looks that
			// definition up by name and passes it in with the raw operation field.
			this.FieldDefinitions.Add(new AdjustmentsUnitizedFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName], operation, this.FieldDefinitionNamed("PipeRoughnessOperation") as IDomainFieldDefinition, adjustmentFormatter, Unit.Feet));

			field = CollectionFieldListManager.Field("PipeRoughnessAdjustmentsCollection_PipeRoughnessOrderIndex");
			// The order index is a plain definition; the base class reaches it only through
			// GetOrderIndexFieldDefinition.
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
		}

		protected override void InitializeColumnDefinitions()
		{
			// Three columns only; the order index is kept out of the grid.
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("PipeRoughnessAdjustmentsCollection_PipeRoughnessScopeID"), 24));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("PipeRoughnessOperation"), 15));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("PipeRoughnessAdjustmentsCollection_PipeRoughnessAdjustmentValue"), 15));
		}

		protected override IPositioningFieldDefinition GetOrderIndexFieldDefinition()
		{
			// The as-cast yields null if the named definition does not implement
			// IPositioningFieldDefinition.
			return FieldDefinitionNamed("PipeRoughnessAdjustmentsCollection_PipeRoughnessOrderIndex") as IPositioningFieldDefinition;
		}
	}

	/// <summary>
	/// Normal demand adjustment rows, built like the roughness model but with a demand pattern
	/// choice and a value in CFS shown with three decimals. Field names come from the virtual
	/// properties at the end, so a subclass can point the same layout at other fields.
	/// </summary>
	public class DemandAdjustmentsCollectionTableEditorModel : AdjustmentsCollectionTableEditorModelBase
	{
		public DemandAdjustmentsCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, IDomainProject project)
			: base(aicflm, stringName, anpm, project)
		{
			// Runs after the base constructor, with the same collection field list manager passed
			// in.
			UpdateOrderIndices(aicflm);
		}

		protected override void InitializeFieldDefinitions()
		{
			IField field = null;

			// Pattern choices come from GetPatterns, while the scope below uses GetSelectionSets.
			field = CollectionFieldListManager.Field(DemandPatternID);
			this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.GetPatterns);


			field = CollectionFieldListManager.Field(NormalDemandOperation);	
			IField operation = field;
			this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, (IEnumeratedField)field, true));

			// The scope is defined after the operation but becomes the first column.
			field = CollectionFieldListManager.Field(NormalDemandScopeID);
			this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.GetSelectionSets);
			
			field = CollectionFieldListManager.Field(NormalDemandAdjustmentValue);
			NumericFormatter adjustmentFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GenericDecimal3)];
			// Same ordering rule as the roughness value: the operation definition must already
			// exist for the name lookup to find it.
			this.FieldDefinitions.Add(new AdjustmentsUnitizedFieldDefinition(this, field, field.Name, ((IEditField) field).DefaultValue, this.NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName], operation, this.FieldDefinitionNamed(NormalDemandOperation) as IDomainFieldDefinition, adjustmentFormatter, Unit.CFS));

			field = CollectionFieldListManager.Field(NormDemandAdjustmentOrderIndex);
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField) field).DefaultValue));
		}

		protected override void InitializeColumnDefinitions()
		{
			// Column order (scope, pattern, operation, value) differs from definition order, so
			// columns are always fetched by name, never by position.
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(NormalDemandScopeID), 20));		
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(DemandPatternID),24));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(NormalDemandOperation), 15));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(NormalDemandAdjustmentValue), 15));
		}

		protected override IPositioningFieldDefinition GetOrderIndexFieldDefinition()
		{
			return FieldDefinitionNamed(NormDemandAdjustmentOrderIndex) as IPositioningFieldDefinition;
		}

		/// <summary>
		/// Each name is read both when definitions are built and when columns are looked up, so an
		/// override changes both places together.
		/// </summary>
		protected virtual string DemandPatternID { get { return "NormalDemandAdjustmentsCollection_DemandPatternID"; } }
		protected virtual string NormalDemandOperation { get { return "NormalDemandOperation"; } }
		protected virtual string NormalDemandScopeID { get { return "NormalDemandAdjustmentsCollection_NormalDemandScopeID"; } }
		protected virtual string NormalDemandAdjustmentValue { get { return "NormalDemandAdjustmentsCollection_NormalDemandAdjustmentValue"; } }
		protected virtual string NormDemandAdjustmentOrderIndex { get { return "NormalDemandAdjustmentsCollection_NormDemandAdjustmentOrderIndex"; } }
	}

	/// <summary>
	/// Reporting time steps table in which row 0 is fixed. Its hydraulic time step is read-only and
	/// forced back to 0, and RemoveIndices never deletes it.
	/// </summary>
	public class ReportingTimeStepsCollectionTableEditorModel : CollectionElementTableEditorModelBase
	{
		/// <summary>
		/// Set while a handler writes values or commits, so that ValueSet events raised by those
		/// writes return without acting.
		/// </summary>
		private bool m_committing = false;

		public ReportingTimeStepsCollectionTableEditorModel(ICollectionFieldListManager cflm, string name, NumericPresentationManager npm)
			: base(cflm, name, npm) { } 

		public override void RemoveIndices(IList aindices)
		{
			// The caller's list is copied before sorting and trimming, so it is left unchanged.
			// After sorting, a 0 can only sit first; for example {3, 0, 5} becomes {0, 3, 5} and
			// then {3, 5}.
			IList indices = new ArrayList(aindices);
			((ArrayList) indices).Sort();
			if ((int) indices[0] == 0) indices.RemoveAt(0);
			base.RemoveIndices(indices);
		}

		/// <summary>
		/// New, edit and remove are all allowed; first-row protection lives in RemoveIndices and
		/// the read-only delegates instead.
		/// </summary>
		public override bool AllowNew { get { return true; } }
		public override bool AllowEdit { get { return true; } }
		public override bool AllowRemove { get { return true; } }

		protected override void InitializeFieldDefinitions()
		{
			IField field = null;

			// Hydraulic time step: read-only on row 0, and TimeStep_ValueSet pins that row's value
			// to 0.
			field = CollectionFieldListManager.Field("ReportingTimeSteps_HydraulicTimeStep");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField) field).DefaultValue,
				NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(this.HandleTimeStepReadOnly);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += this.TimeStep_ValueSet;

			// Report type choices come from GetReportTypes. Changing the type rewrites the
			// reporting step through ReportType_ValueSet.
			field = CollectionFieldListManager.Field("ReportType");
			FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, ((IEditField) field).DefaultValue));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.GetReportTypes);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += this.ReportType_ValueSet;

			field = CollectionFieldListManager.Field("ReportingTimeSteps_ReportingTimeStep");
			// Default is NaN rather than the field's own default, so a row has no reporting step
			// until its type is Constant.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN,
				NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(this.HandleReportTimStepReadOnly);
		}

		private IList GetReportTypes(IFieldDefinition aifd, int aintIdOrPosition)
		{
			// Three entries, each pairing a localized label (Key) with the ReportType value cast
			// to int (Value), matching the display and value members set on the definition.
			IList patterns = new ArrayList(3);
			patterns.Add(new DictionaryEntryEx(TextManager.Current["reporttype_alltype"], (int) ReportType.All, DictionaryEntryExStringType.Key));
			patterns.Add(new DictionaryEntryEx(TextManager.Current["reporttype_constanttype"], (int) ReportType.Constant, DictionaryEntryExStringType.Key));
			patterns.Add(new DictionaryEntryEx(TextManager.Current["reporttype_nonetype"], (int) ReportType.None, DictionaryEntryExStringType.Key));
			return patterns;
		}

		protected override void InitializeColumnDefinitions()
		{
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("ReportingTimeSteps_HydraulicTimeStep"), 15));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("ReportType"), 15));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("ReportingTimeSteps_ReportingTimeStep"), 15));
		}

		private bool HandleTimeStepReadOnly(IFieldDefinition fd, int id)
		{
			// Row 0 holds the starting hydraulic time, so its time step cannot be edited.
			if (id == 0) return true;
			return false;
		}

		private bool HandleReportTimStepReadOnly(IFieldDefinition fd, int id)
		{
			IDomainFieldDefinition reportTypeFd = (IDomainFieldDefinition) FieldDefinitionNamed("ReportType");
			// The reporting step is editable only on Constant rows. For All or None the cell is
			// read-only and holds NaN, as written by ReportType_ValueSet.
			if ((int) reportTypeFd.GetValue(id) != (int) ReportType.Constant) return true;
			return false;
		}

		protected override void ItemAdded(int newIndex)
		{
			base.ItemAdded (newIndex);

			IEditField fieldReptStep = (IEditField) CollectionFieldListManager.Field("ReportingTimeSteps_ReportingTimeStep");
			// New rows get a NaN reporting step whatever the base class added, matching the
			// definition's default.
			fieldReptStep.SetValue(newIndex, double.NaN);
		}

		private void ReportType_ValueSet(object sender, EventArgs e)
		{
			if (!m_committing)
			{
				// The flag is raised before writing the time step and committing, so ValueSet
				// events from those writes do not re-enter this handler. The finally block clears
				// it even if Commit throws.
				m_committing = true;
				try
				{
					IDomainFieldDefinition reportType = (IDomainFieldDefinition) sender;
					IDomainFieldDefinition timeStep = (IDomainFieldDefinition) FieldDefinitionNamed("ReportingTimeSteps_ReportingTimeStep");
					// Example: switching a row to Constant seeds its step with 0.0; switching it
					// to All or None clears the step to NaN.
					if ((int)reportType.GetValue(Position) != (int)ReportType.Constant)
						timeStep.SetValue(Position, double.NaN);
					else timeStep.SetValue(Position, 0.0);
					Commit();
				}
				finally
				{
					m_committing = false;
				}
			}
		}

		private void TimeStep_ValueSet(object sender, EventArgs e)
		{
			// Only the first row is pinned: any value set at position 0 is overwritten with 0.0,
			// and the flag keeps that overwrite from re-triggering this handler.
			if (Position == 0 && !m_committing)
			{
				m_committing = true;
				IPositioningFieldDefinition fd = (IPositioningFieldDefinition) FieldDefinitionNamed("ReportingTimeSteps_HydraulicTimeStep");
				fd.SetValueAt(Position, 0.0);
				m_committing = false;
			}
		}
	}
}
