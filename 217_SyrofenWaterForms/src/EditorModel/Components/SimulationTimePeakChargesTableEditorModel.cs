/*
 * Defines the sub-table of peak charges set by simulation time, with three unitized fields shown
 * as three columns. Each column is found by field name among the field definitions, so those
 * definitions must be built first. Sorting is turned off.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.EditorModel.Collections;
using Syrofen.Water.Forms.EditorModel.Collections.Components;

namespace Syrofen.Water.Forms.EditorModel.Components
{
	public class SimulationTimePeakChargesTableEditorModel : WaterCollectionElementTableEditorModelBase
	{
		public SimulationTimePeakChargesTableEditorModel( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm ) : base( aicflm, stringName, anpm ) {}

		protected override void InitializeColumnDefinitions()
		{
			// All three columns are 20 wide, and a name that is not among the field definitions
			// would give a column without a definition.
			ColumnDefinitions.Add( new ColumnDefinition ( FieldDefinitionNamed ( "SimulationTimePeakCharges_StartTimeFromStart" ), 20 ) );
			ColumnDefinitions.Add( new ColumnDefinition ( FieldDefinitionNamed ( "SimulationTimePeakCharges_EndTimeFromStart" ), 20 ) );
			ColumnDefinitions.Add( new ColumnDefinition ( FieldDefinitionNamed ( "SimulationTimePeakCharges_PeakDemandCharge" ), 20 ) );
		}

		protected override void InitializeFieldDefinitions()
		{
			IEditField dataField = null;

			// Clearing first means running this again rebuilds the three definitions instead of
			// adding duplicates.
			FieldDefinitions.Clear();

			// StartTimeFromStart
			dataField = ( IEditField ) CollectionFieldListManager.Field( "SimulationTimePeakCharges_StartTimeFromStart" );
			// Each value is formatted with the formatter named by its field type, through the same
			// lookup used for all three fields.
			FieldDefinitions.Add ( new UnitizedDomainFieldDefinition ( this, dataField, dataField.Name, dataField.DefaultValue, NumericPresentationManager[ ( ( IDomainField ) dataField ).FieldType.NumericFormatterName ] ) );

			// EndTimeFromStart
			dataField = ( IEditField ) CollectionFieldListManager.Field( "SimulationTimePeakCharges_EndTimeFromStart" );
			FieldDefinitions.Add ( new UnitizedDomainFieldDefinition ( this, dataField, dataField.Name, dataField.DefaultValue, NumericPresentationManager[ ( ( IDomainField ) dataField ).FieldType.NumericFormatterName ] ) );

			// PeakDemandCharge
			dataField = ( IEditField ) CollectionFieldListManager.Field( "SimulationTimePeakCharges_PeakDemandCharge" ); 
			FieldDefinitions.Add ( new UnitizedDomainFieldDefinition ( this, dataField, dataField.Name, dataField.DefaultValue, NumericPresentationManager[ ( ( IDomainField ) dataField ).FieldType.NumericFormatterName ] ) );
		}
		/// <summary>
		/// Sorting is disabled for this table even when the base class allows it.
		/// </summary>
		public override bool SupportsSorting 
		{
			get { return false; }
		}
	}
}
