/*
 * Sets up a two-column table editor for time and intensity pairs. It looks up two fields by name
 * in the collection field list manager. Each field is wrapped as a unitized field definition that
 * carries its default value and the numeric formatter named by its field type. One column is then
 * built per definition. The column setup finds definitions by name, so it depends on the field
 * setup having already run.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.StormEvents
{
	/// <summary>
	/// Editor model specifically for the ChicagoStormIntensities collection tables.  
	/// </summary>
	/// <remarks>
	/// This class will create ICollectionElementForEditor proxies for each element
	/// added to the tables, allowing indirect editing of elements.
	/// </remarks>
    public class ChicagoStormIDFTableEditorModel : CollectionElementTableEditorModelBase
	{
		#region public member functions.

		public ChicagoStormIDFTableEditorModel(	ICollectionFieldListManager aicflm, 
												string stringName, 
												NumericPresentationManager anpm ) :
			base(aicflm, stringName, anpm) 
		{}

		#endregion

		#region internal member functions implementing EditorModelBase.

		/// <summary>
		/// Each field is read through two casts: IEditField supplies the default value, and
		/// IDomainField supplies the formatter name used to index NumericPresentationManager.
		/// </summary>
		protected override void InitializeFieldDefinitions() 
		{
			IField field = CollectionFieldListManager.Field( "ChicagoStormIntensities_IDFTime" ); 
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition(
				this, field, field.Name, 
				(field as IEditField).DefaultValue, 
				NumericPresentationManager[ (field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName ]) );

			field = CollectionFieldListManager.Field( "ChicagoStormIntensities_IDFIntensity" ); 
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition(
				this, field, field.Name, 
				(field as IEditField).DefaultValue,
				NumericPresentationManager[ (field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName ]) );
		}

		protected override void InitializeColumnDefinitions() 
		{
            // The names passed to FieldDefinitionNamed must match the field names added in
            // InitializeFieldDefinitions; both columns are 15 wide.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ChicagoStormIntensities_IDFTime"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ChicagoStormIntensities_IDFIntensity"), 15));
		}

		#endregion
	}
}
