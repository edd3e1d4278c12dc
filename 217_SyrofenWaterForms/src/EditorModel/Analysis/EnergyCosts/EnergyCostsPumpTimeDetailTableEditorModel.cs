/*
 * Builds the table model for a per-time-step energy-cost view of a single pump element. The
 * constructor keeps the pump's element manager and id, fills FieldDefinitions, and only then
 * builds the columns. The label and id properties resolve the pump through the stored manager.
 * Most result fields are read from the base class's ElementManager, cast to the pump details list
 * manager, and the incremental energy cost is fetched by name from the pump's element manager.
 * Every field is wrapped with the numeric formatter named by its result record type, and no report
 * fields are offered.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	//*****************************************************************
	public class EnergyCostsPumpTimeDetailTableEditorModel : EnergyCostsTimeVariantTableEditorModelBase
	{
		//*************************************************************

		#region EnergyCostsPumpTimeDetailTableEditorModel Constructors

		public EnergyCostsPumpTimeDetailTableEditorModel( TimeStepElementListManager listManager,
			string stringName, NumericPresentationManager anpm, IScenarioManager scenarioManager,
			IModelingElementManager standardPumpElementManager, int standardPumpElementId ) :
			base( listManager, stringName, anpm, scenarioManager, standardPumpElementId )
		{
			// Must be assigned before InitializeFieldDefinitions runs below, since that override
			// reads this manager to fetch the incremental energy cost field.
			m_standardPumpElementManager = standardPumpElementManager;
			// The base constructor receives the same id; this stored copy backs ElementId and the
			// element lookup in ElementLabel.
			m_standardPumpElementId = standardPumpElementId;

			// Adds the base definitions and then seventeen pump result fields, but adds nothing
			// when ScenarioManager is null.
			InitializeFieldDefinitions();			

			// Called only after FieldDefinitions has been filled above.
			InitializeColumnDefinitions();
		}

		#endregion

		#region TimeStepTableEditor overrides

		//*****************************************************************
		public override string ElementLabel
		{
			get
			{
				// Resolves the pump by id on every read and takes its label through IEditLabeled;
				// an element that does not implement IEditLabeled throws InvalidCastException at
				// the cast.
				return ((IEditLabeled)m_standardPumpElementManager.Element( m_standardPumpElementId )).Label;
			}
		}

		//*****************************************************************
		public override string Label
		{
			get
			{
				// The text lookup gets LabelKey plus the pump's current label, so a renamed pump
				// shows its new name the next time Label is read.
				return TextManager.Current[ LabelKey, ElementLabel ];
			}
		}

		//*****************************************************************		
		public override int ElementId
		{
			get
			{
				// Returns the id given at construction.
				return m_standardPumpElementId;
			}
		}

		//*****************************************************************
		protected override void InitializeFieldDefinitions()
		{
			// A null scenario manager skips both the base fields and the pump fields, so this call
			// adds nothing.
			if ( ScenarioManager != null )
			{
				base.InitializeFieldDefinitions();

				// One variable is reused for every field; each value is wrapped and added before
				// the next assignment replaces it.
				IResultTimeVariantField resultField;

				// Used only by the incremental energy cost lookup further down.
				const string EnergyCostsEngineType = "EnergyCostEngine";
				
				// Append order here is the order of FieldDefinitions. Each formatter comes from
				// the field's result record type: the field type under the field's name gives a
				// NumericFormatterName, and that name indexes NumericPresentationManager.
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.TimeChangeField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
						
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.DischargeField;								
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, 
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
								
				// Head is listed here but has no counterpart in the pump-station table.
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.HeadField;																
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
								
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.IncrementalVolumePumpedField;																
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
								
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.CumulativeVolumePumpedField;												
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
								
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.WaterPowerField;																
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
																
				// Pump efficiency here plays the part that pump-station efficiency plays in the
				// station table.
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.PumpEfficiencyField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
				
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.WireToWaterEfficiencyField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
				
				// Motor efficiency is added only in this pump table, after wire-to-water
				// efficiency.
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.MotorEfficiencyField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
				
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.WirePowerField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
				
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.IncrementalEnergyUsedField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
				
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.CumulativeEnergyUsedField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
				
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.EnergyPriceField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );								
								
				// This field is fetched by field name, engine type and record type name from the
				// pump's own element manager rather than the list manager. That manager must
				// implement IDomainElementManager or the cast throws, and a null result would fail
				// on the ResultRecordType read in the next statement.
				resultField = (IResultTimeVariantField)((Syrofen.Domain.IDomainElementManager)m_standardPumpElementManager).ResultField("IdahoPumpEnergyCostResults_IncrementalEnergyCost", EnergyCostsEngineType, "IdahoPumpEnergyCostResults" );
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
								
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.CumulativeEnergyCostField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );												
				
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.CostPerVolumeField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
				
				// Pump speed is added last, so it follows cost per volume in the field order.
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpTimeDetailsElementListManager.PumpSpeedField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
			}
		}

		//*************************************************************
		public override IList ReportFieldDefinitions()
		{
			// Returns null rather than a list, so callers get no report fields from this model.
			return null;
		}

		//*************************************************************
		EnergyCostsPumpTimeDetailsElementListManager EnergyCostsPumpTimeDetailsElementListManager
		{
			// Casts ElementManager on each access and throws InvalidCastException if it is another
			// type. Every field read above except the incremental energy cost goes through this
			// property.
			get { return ( EnergyCostsPumpTimeDetailsElementListManager ) ElementManager; }
		}

		#endregion

		/// <summary>
		/// Id of the displayed pump, fixed at construction.
		/// </summary>
		int m_standardPumpElementId;
		/// <summary>
		/// Manager used to find the pump for its label and to fetch the incremental energy cost
		/// result field.
		/// </summary>
		IModelingElementManager m_standardPumpElementManager;
	}
}
