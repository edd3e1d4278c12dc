/*
 * Builds the columns of a per-time-step detail table for a single Vspb element. The constructor
 * first stores the element manager and id, then builds the field definitions and then the column
 * definitions. Most fields are read as properties of the list manager, which is the base
 * ElementManager cast to EnergyCostsVspbTimeDetailsElementListManager. The incremental energy cost
 * field is instead looked up by name through the element manager. Labels come from the element's
 * current label, and no report fields are offered.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public class EnergyCostsVspbTimeDetailTableEditorModel : EnergyCostsTimeVariantTableEditorModelBase
	{
		/// <summary>
		/// Id of the element whose time steps are shown; the same value is also passed to the base
		/// constructor.
		/// </summary>
		private int m_vspbElementId;
		/// <summary>
		/// Used to resolve the element's label and to look up the incremental energy cost field.
		/// </summary>
		private IModelingElementManager m_vspbElementManager;

		public EnergyCostsVspbTimeDetailTableEditorModel( TimeStepElementListManager listManager, string stringName,
			NumericPresentationManager anpm, IScenarioManager scenarioManager,
			IModelingElementManager vspbElementManager, int vspbElementId )
			: base( listManager, stringName, anpm, scenarioManager, vspbElementId )
		{
			m_vspbElementManager = vspbElementManager;
			// Both fields must be set before the two Initialize calls below, because
			// InitializeFieldDefinitions reads m_vspbElementManager and would throw
			// NullReferenceException if it were still null.
			m_vspbElementId	= vspbElementId;

			// Field definitions are built before the column definitions, keeping that order.
			this.InitializeFieldDefinitions();
			this.InitializeColumnDefinitions();
		}

		override public string ElementLabel
		{
			get
			{
				// The element is fetched on every read, so a renamed element shows its new label
				// without rebuilding the model.
				return this.m_vspbElementManager.Element( this.m_vspbElementId ).Label;
			}
		}

		override public string Label
		{
			get
			{
				// LabelKey's localized text gets the element label as its single argument.
				return TextManager.Current[LabelKey, new string[] { this.ElementLabel }];
			}
		}

		override public int ElementId
		{
			get
			{
				// Reports the stored element id rather than anything kept by the base class.
				return this.m_vspbElementId;
			}
		}

		override protected void InitializeFieldDefinitions()
		{
			// With no scenario manager, neither the base columns nor the detail columns are added.
			if ( this.ScenarioManager == null )
				return;

			base.InitializeFieldDefinitions();

			IResultTimeVariantField rf;
			// Only the incremental energy cost lookup uses this plugin name.
			string pluginName = "EnergyCostEngine";

			// Each property is cast to IResultTimeVariantField, and a field of any other kind
			// throws InvalidCastException here.
			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.TimeChangeField;
			// Unitized definitions take a numeric formatter chosen by the formatter name on the
			// field's type in its result record type.
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.DischargeField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.HeadField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			// The running lag pump count uses the non-unitized definition, which receives no
			// numeric formatter.
			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.NumberOfRunningLagPumpsField;
			this.FieldDefinitions.Add( new EnergyCostNonUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager ) );

			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.IncrementalVolumePumpedField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.CumulativeVolumePumpedField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.WaterPowerField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.PumpEfficiencyField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.WireToWaterEfficiencyField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.MotorEfficiencyField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.WirePowerField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.IncrementalEnergyUsedField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.CumulativeEnergyUsedField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.EnergyPriceField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			// This column is resolved by name through the element manager cast to
			// IDomainElementManager, not taken from the list manager; the cast throws if the
			// manager is not one, and a null result throws on rf.ResultRecordType below.
			rf = ( IResultTimeVariantField )((Syrofen.Domain.IDomainElementManager)m_vspbElementManager).ResultField( "IdahoPumpEnergyCostResults_IncrementalEnergyCost", pluginName, "IdahoPumpEnergyCostResults" );
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			// Cumulative cost comes right after the incremental cost, so the two cost columns stay
			// next to each other.
			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.CumulativeEnergyCostField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.CostPerVolumeField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );

			// Pump speed is the last column added.
			rf = ( IResultTimeVariantField )EnergyCostsVspbTimeDetailsElementListManager.PumpSpeedField;
			this.FieldDefinitions.Add( new EnergyCostUnitizedResultTimeVariantFieldDefinition( this, rf, this.ScenarioManager,
				this.NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName] ) );
		}

		/// <summary>
		/// Returns null rather than an empty list, so callers must check for null before iterating.
		/// </summary>
		override public IList ReportFieldDefinitions()
		{
			return null;
		}

		/// <summary>
		/// Typed view of the base ElementManager that supplies the field properties; the cast
		/// throws InvalidCastException if ElementManager is of another type.
		/// </summary>
		private EnergyCostsVspbTimeDetailsElementListManager EnergyCostsVspbTimeDetailsElementListManager
		{
			get
			{
				return ( EnergyCostsVspbTimeDetailsElementListManager )this.ElementManager;
			}
		}
	}
}
