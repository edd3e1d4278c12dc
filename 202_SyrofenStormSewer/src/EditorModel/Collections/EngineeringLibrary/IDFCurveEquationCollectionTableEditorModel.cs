/*
 * Shows a collection of IDF curve equations as a four-column view-only table. Each row has a
 * return event and the equation's CoeffA, CoeffB and ExponN values. InitializeFieldDefinitions
 * creates a formatted definition for each named field and then turns off value setting for all of
 * them. InitializeColumnDefinitions lays those definitions out by name, each 15 wide.
 */
namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
	public class IDFCurveEquationCollectionTableEditorModel : Syrofen.Framework.Adapting.CollectionElementTableEditorModelBase
	{
		/// <summary>
		/// Unlike the storm event table, this constructor takes no CollectionEventArgs and passes
		/// only the field manager, name and formatter manager to the base.
		/// </summary>
		public IDFCurveEquationCollectionTableEditorModel( 
			Syrofen.Domain.ICollectionFieldListManager aicflm, 
			string name, 
			Syrofen.Framework.Manager.NumericPresentationManager anpm ) 
			: base( aicflm, name, anpm )
		{ }

		#region IEditModelTable Members
		/// <summary>
		/// Adding, editing and removing rows are all allowed at table level, while the field
		/// definitions themselves refuse to set values.
		/// </summary>
		public override bool AllowNew
		{
			get { return true; }
		}

		public override bool AllowEdit
		{
			get { return true; }
		}

		public override bool AllowRemove
		{
			get { return true; }
		}
		
		public override bool SupportsColumnLabelEditing { get { return false; } }

		#endregion

		protected override void InitializeFieldDefinitions()
		{
			Syrofen.Support.Support.IField field = null;

			// The return event uses the Frequency formatter, matching the storm event tables.
			field = this.CollectionFieldListManager.Field( "StormEventsCollection_ReturnEvent" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					Syrofen.Framework.Support.StandardNumericFormatters.Frequency )] ) );

			
			// All three equation terms share the Submergence formatter.
			field = this.CollectionFieldListManager.Field( "IdfCurveEquationType_CoeffA" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
				Syrofen.Framework.Support.StandardNumericFormatters.Submergence )] ) );

			field = this.CollectionFieldListManager.Field( "IdfCurveEquationType_CoeffB" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
				Syrofen.Framework.Support.StandardNumericFormatters.Submergence )] ) );

			field = this.CollectionFieldListManager.Field( "IdfCurveEquationType_ExponN" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
				Syrofen.Framework.Support.StandardNumericFormatters.Submergence )] ) );


			// Only allow viewing, no editing, in order to avoid the relationship mapping complexity
			for( int i = 0; i < this.FieldDefinitions.Count; i++ )
			{
				( this.FieldDefinitions[ i ] 
					as Syrofen.Framework.Adapting.DomainFieldDefinition ).SetSupportsSetValues( false );
			}
		}

		/// <summary>
		/// One 15-wide column per definition, in the same order the definitions were added. Each
		/// name must match one registered in InitializeFieldDefinitions.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "StormEventsCollection_ReturnEvent" ), 15 ) );

			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "IdfCurveEquationType_CoeffA" ), 15 ) );
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "IdfCurveEquationType_CoeffB" ), 15 ) );
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "IdfCurveEquationType_ExponN" ), 15 ) );
		}
	}
}
