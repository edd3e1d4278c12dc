/*
 * Shows a weir's depth-coefficient table as two view-only columns, depth in feet and the weir
 * head-loss coefficient. Each field definition has value setting turned off right after it is
 * added. The two columns are laid out 20 wide by the names registered for those definitions.
 */
namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
	/// <summary>
	/// Builds on the storm sewer collection base; this class only defines the fields and columns
	/// and turns off sorting.
	/// </summary>
	public class WeirDepthCoefficientLibraryTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		public WeirDepthCoefficientLibraryTableEditorModel( 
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

			field = this.CollectionFieldListManager.Field( "WeirDepthCoefficientTable_WeirDepth" );

			// Setting values is turned off on FieldDefinitions[Count - 1], which is the definition
			// just added, so that call must stay directly after its Add.
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					Syrofen.Framework.Support.StandardNumericFormatters.Feet )] ) );
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ]
				as Syrofen.Framework.Adapting.DomainFieldDefinition ).SetSupportsSetValues( false );

			field = this.CollectionFieldListManager.Field( "WeirDepthCoefficientTable_WeirCoefficient" );

			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
				Syrofen.Framework.Support.StandardNumericFormatters.WeirHeadLossCoefficient )] ) );
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.DomainFieldDefinition ).SetSupportsSetValues( false );
		}

		/// <summary>
		/// Depth comes first and the coefficient second, each 20 wide, looked up by the names used
		/// in InitializeFieldDefinitions.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "WeirDepthCoefficientTable_WeirDepth" ), 20 ) );
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "WeirDepthCoefficientTable_WeirCoefficient" ), 20 ) );
		}
	}
}
