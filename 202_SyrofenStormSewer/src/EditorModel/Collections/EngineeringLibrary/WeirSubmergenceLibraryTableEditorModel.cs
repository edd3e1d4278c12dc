/*
 * Shows a weir submergence table as two view-only columns, the HW/TW ratio and the flow
 * multiplier, both using the Submergence formatter. Each field definition has value setting turned
 * off right after it is added. The 20-wide columns are laid out by the names registered for those
 * definitions.
 */
namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
	/// <summary>
	/// Builds on the storm sewer collection base; this class only supplies its fields and columns
	/// and turns off sorting.
	/// </summary>
	public class WeirSubmergenceLibraryTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		public WeirSubmergenceLibraryTableEditorModel( 
			Syrofen.Domain.ICollectionFieldListManager aicflm, 
			string stringName,
			Syrofen.Framework.Manager.NumericPresentationManager anpm ) 
			: base( aicflm, stringName, anpm )
		{ }

		public override bool SupportsSorting
		{
			get { return false; }
		}

		protected override void InitializeFieldDefinitions()
		{
			Syrofen.Support.Support.IField field = null;

			field = this.CollectionFieldListManager.Field( "WeirSubmergenceTable_HwTwRatio" );

			// Setting values is turned off through FieldDefinitions[Count - 1], which is the
			// definition just added, so that call must stay directly after its Add.
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					Syrofen.Framework.Support.StandardNumericFormatters.Submergence )] ) );
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.DomainFieldDefinition ).SetSupportsSetValues( false );

			field = this.CollectionFieldListManager.Field( "WeirSubmergenceTable_QMultiplier" );

			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
				Syrofen.Framework.Support.StandardNumericFormatters.Submergence )] ) );
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.DomainFieldDefinition ).SetSupportsSetValues( false );
		}

		/// <summary>
		/// The ratio comes first and the multiplier second, each 20 wide; the names must match the
		/// definitions registered above.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "WeirSubmergenceTable_HwTwRatio" ), 20 ) );
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "WeirSubmergenceTable_QMultiplier" ), 20 ) );
		}
	}
}
