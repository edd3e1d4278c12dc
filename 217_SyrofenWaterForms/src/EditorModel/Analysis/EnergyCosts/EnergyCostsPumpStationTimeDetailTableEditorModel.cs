/*
 * Builds the table model for a per-time-step energy-cost view of one pump station element. The
 * constructor stores the station's element manager and id, fills FieldDefinitions, and then builds
 * the columns. The label and id properties find the station through that stored manager. Most
 * result fields come from the base class's ElementManager, cast to the pump-station details list
 * manager, and one comes from the station's own element manager. Each field is paired with the
 * numeric formatter its result record type names, and the model offers no separate report fields.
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
	public class EnergyCostsPumpStationTimeDetailTableEditorModel : EnergyCostsTimeVariantTableEditorModelBase
	{
		//*************************************************************

		#region EnergyCostsPumpStationTimeDetailTableEditorModel Constructors

		public EnergyCostsPumpStationTimeDetailTableEditorModel( TimeStepElementListManager listManager,
			string stringName, NumericPresentationManager anpm, IScenarioManager scenarioManager,
			IModelingElementManager pumpStationElementManager, int standardPumpStationElementId ) :
			base( listManager, stringName, anpm, scenarioManager, standardPumpStationElementId )
		{
			// Both fields must be set before InitializeFieldDefinitions runs below, because that
			// override reads m_pumpStationElementManager for the incremental energy cost field.
			m_pumpStationElementManager = pumpStationElementManager;
			// The same id also goes to the base constructor; this copy is the one ElementId
			// returns and ElementLabel looks up.
			m_pumpStationElementId = standardPumpStationElementId;

			// Adds the base definitions and then fourteen result fields, or nothing at all when
			// ScenarioManager is null.
			InitializeFieldDefinitions();
			
			// Runs second, once FieldDefinitions has been filled.
			InitializeColumnDefinitions();
		}

		#endregion

		#region TimeStepTableEditor overrides

		//*****************************************************************
		public override string ElementLabel
		{
			get
			{
				// Looks the element up by the stored id on every read and takes its label through
				// IEditLabeled; an element that does not implement IEditLabeled makes the cast
				// throw InvalidCastException.
				return ((IEditLabeled)m_pumpStationElementManager.Element( m_pumpStationElementId )).Label;
			}
		}

		//*****************************************************************
		public override string Label
		{
			get
			{
				// Passes LabelKey together with the current station label to the text lookup, so
				// the caption follows the element's label each time it is read and is not cached.
				return TextManager.Current[ LabelKey, ElementLabel ];
			}
		}

		//*****************************************************************		
		public override int ElementId
		{
			get
			{
				// Returns the id stored at construction, not one read back from the element
				// manager.
				return m_pumpStationElementId;
			}
		}

		//*****************************************************************
		protected override void InitializeFieldDefinitions()
		{
			// Without a scenario manager even the base definitions are skipped, so nothing is
			// added to FieldDefinitions here.
			if ( ScenarioManager != null )
			{
				base.InitializeFieldDefinitions();

				IResultTimeVariantField resultField;

				// Only the incremental energy cost lookup below uses this engine type.
				const string EnergyCostsEngineType = "EnergyCostEngine";
				
				// Each Add appends, so the order of these blocks is the order of FieldDefinitions.
				// The formatter is found by asking the field's result record type for the field
				// type under the field's own name, then indexing NumericPresentationManager with
				// that type's NumericFormatterName.
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpStationTimeDetailsElementListManager.TimeChangeField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
						
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpStationTimeDetailsElementListManager.DischargeField;								
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, 
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
								
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpStationTimeDetailsElementListManager.IncrementalVolumePumpedField;																
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
								
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpStationTimeDetailsElementListManager.CumulativeVolumePumpedField;												
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
								
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpStationTimeDetailsElementListManager.WaterPowerField;																
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
																
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpStationTimeDetailsElementListManager.PumpStationEfficiencyField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
				
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpStationTimeDetailsElementListManager.WireToWaterEfficiencyField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
				
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpStationTimeDetailsElementListManager.WirePowerField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
				
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpStationTimeDetailsElementListManager.IncrementalEnergyUsedField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
				
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpStationTimeDetailsElementListManager.CumulativeEnergyUsedField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
				
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpStationTimeDetailsElementListManager.EnergyPriceField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );								
								
				// Unlike the others, this field is fetched by field name, engine type and record
				// type name from the station's element manager. That manager must implement
				// IDomainElementManager or the cast throws. A null result would fail on the
				// ResultRecordType read in the next statement.
				resultField = (IResultTimeVariantField)((Syrofen.Domain.IDomainElementManager)m_pumpStationElementManager).ResultField("IdahoPumpEnergyCostResults_IncrementalEnergyCost", EnergyCostsEngineType, "IdahoPumpEnergyCostResults" );
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
								
				// Cumulative cost follows the incremental cost, so the two cost columns stay
				// adjacent.
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpStationTimeDetailsElementListManager.CumulativeEnergyCostField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );												
				
				resultField = (Syrofen.Domain.IResultTimeVariantField)EnergyCostsPumpStationTimeDetailsElementListManager.CostPerVolumeField;
				FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this,
					resultField, ScenarioManager, NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ] ) );
			}
		}

		//*************************************************************
		public override IList ReportFieldDefinitions()
		{
			// Returns null rather than a list, so callers asking this model for report fields get
			// nothing to iterate.
			return null;
		}

		//*************************************************************
		EnergyCostsPumpStationTimeDetailsElementListManager EnergyCostsPumpStationTimeDetailsElementListManager
		{
			// Casts on every access and throws InvalidCastException if ElementManager is another
			// type. Every field read in InitializeFieldDefinitions except the incremental cost
			// passes through here.
			get { return ( EnergyCostsPumpStationTimeDetailsElementListManager ) ElementManager; }
		}

		#endregion

		/// <summary>
		/// Id of the displayed station, set once in the constructor.
		/// </summary>
		int m_pumpStationElementId;
		/// <summary>
		/// Used to find the station for its label and to fetch the incremental energy cost result
		/// field.
		/// </summary>
		IModelingElementManager m_pumpStationElementManager;
	}
}
