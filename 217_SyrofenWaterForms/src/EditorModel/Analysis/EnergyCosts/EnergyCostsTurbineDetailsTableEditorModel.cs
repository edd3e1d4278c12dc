/*
 * Supplies the field and column layout for a time-variant table of turbine results for a scenario.
 * The constructor first builds field definitions, with eight turbine result fields appended after
 * whatever the base adds, each paired with a numeric formatter chosen through the field's record
 * type. It then builds columns that look those fields up, so the two calls must stay in that
 * order. Field objects are read from the element list manager, which must be the turbines-details
 * list manager type.
 */
using System;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Water.Forms.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public class EnergyCostsTurbineDetailsTableEditorModel : EnergyCostsTimeVariantTableEditorModelBase
	{
		#region Constructors

		/// <summary>
		/// Passes -1 as the element id, where the single-turbine time-detail model passes a turbine
		/// id.
		/// </summary>
		public EnergyCostsTurbineDetailsTableEditorModel(Syrofen.Framework.Manager.TimeStepElementListManager listManager, string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm, ScenarioManagerBase scenarioManager)
			:base(listManager, stringName, anpm, scenarioManager, -1)
		{
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
		}

		#endregion //Constructors

		#region Methods

		/// <summary>
		/// Returns FieldDefinitions as is, so reports get every field, base fields included.
		/// </summary>
		public override System.Collections.IList ReportFieldDefinitions()
		{
			return this.FieldDefinitions;
		}

		#endregion //Methods

		#region Properties

		/// <summary>
		/// Built from the scenario label and the localized TimeDetails text, e.g. a scenario
		/// labelled Base gives "Base - " followed by that text.
		/// </summary>
		public override String ElementLabel
		{
			get 
			{
				return Scenario.Label + " - " + TextManager.Current["TimeDetails"];
			}
		}

		#endregion //Properties

		#region Overrides

		/// <summary>
		/// Makes a new list with capacity equal to the field count, then adds nine columns of 15
		/// characters: the first field definition followed by the eight turbine fields by name.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			m_listColumnDefinitions = new System.Collections.ArrayList(FieldDefinitions.Count);

			// Takes whatever field the base placed first, rather than looking it up by name.
			ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[0], 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_TurbinesFlow"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_IncrementalVolumePassed"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_CumulativeVolumePassed"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_TurbinesWirePower"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_IncrementalEnergyGenerated"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_CumulativeEnergyGenerated"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_IncrementalEnergyBenefit"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HmiScenarioResultRecord_CumulativeEnergyBenefit"), 15));
		}

		/// <summary>
		/// Does nothing when there is no scenario manager. Otherwise the base fields go in first
		/// and the eight turbine fields follow in the same order as their columns; each formatter
		/// comes from NumericPresentationManager, keyed by the formatter name of the field's type
		/// in its result record type.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			if (ScenarioManager != null)
			{
				base.InitializeFieldDefinitions();
				IResultTimeVariantField field = null;

				// Each field object comes from the list manager and is cast to
				// IResultTimeVariantField so its ResultRecordType can be read.
				field = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsTurbinesDetailsElementListManager.TurbinesFlowField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsTurbinesDetailsElementListManager.IncrementalVolumePassedField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsTurbinesDetailsElementListManager.CumulativeVolumePassedField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsTurbinesDetailsElementListManager.TurbinesWirePowerField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsTurbinesDetailsElementListManager.IncrementalEnergyGeneratedField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsTurbinesDetailsElementListManager.CumulativeEnergyGeneratedField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsTurbinesDetailsElementListManager.IncrementalEnergyBenefitField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsTurbinesDetailsElementListManager.CumulativeEnergyBenefitField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));
			}
		}

		#endregion //Overrides

		#region Private Properties

		/// <summary>
		/// Casts ElementManager to the turbines-details list manager; any other manager type makes
		/// the cast throw InvalidCastException.
		/// </summary>
		private EnergyCostsTurbinesDetailsElementListManager EnergyCostsTurbinesDetailsElementListManager
		{
			get { return (EnergyCostsTurbinesDetailsElementListManager)ElementManager; }
		}

		#endregion //Private Properties
	}
}
