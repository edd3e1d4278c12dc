/*
 * Table editor for a list of rain-file storm events, shown as four columns: label, station ID,
 * time interval and snow catch factor. Rows can be added, edited and removed. When the base
 * reports a row added or inserted, that row receives a fresh GUID as its storm identifier and a
 * localized default label built from its one-based index. The defaults are written only after the
 * base handling for that row has run.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.StormEvents
{
	/// <summary>
	/// Editor model specifically for the StormEventsCollection collection tables.  
	/// </summary>
	/// <remarks>
	/// This class will create ICollectionElementForEditor proxies for each element
	/// added to the tables, allowing indirect editing of elements.
	/// </remarks>
	public class RainFileStormEventsCollectionTableEditorModel : CollectionElementTableEditorModelBase
	{
		#region public member functions.

		public RainFileStormEventsCollectionTableEditorModel( ICollectionFieldListManager aicflm, 
																string stringName, 
																NumericPresentationManager anpm ) :
			base(aicflm, stringName, anpm) 
		{}

		#endregion

		#region internal member functions implementing EditorModelBase.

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
		
		/// <summary>
		/// The base handling for the row at newIndex runs first, and the defaults are then written
		/// into that same row.
		/// </summary>
		protected override void ItemAdded( int newIndex )
		{
			base.ItemAdded( newIndex );
            SetDefaultValues(newIndex);			
		}

		/// <summary>
		/// Example: for newIndex 0 the label text is looked up under "RainFileDefaultStormLabel"
		/// with the argument "1", so the first row reads as storm 1. The storm identifier is
		/// written here but has no column of its own.
		/// </summary>
		protected void SetDefaultValues( int newIndex )
        {
            IField stormIdentifierField = CollectionFieldListManager.Field("StormEventsCollection_StormIdentifier");
            (stormIdentifierField as IEditField).SetValue(newIndex, Guid.NewGuid().ToString());

            IField stormLabel = CollectionFieldListManager.Field("StormEventsCollection_Label");
			(stormLabel as IEditField).SetValue( newIndex, 
				TextManager.Current[ "RainFileDefaultStormLabel", (newIndex + 1).ToString() ] );		
        }
		
		/// <summary>
		/// Only newIndex is passed on to SetDefaultValues; position is used by the base call alone.
		/// </summary>
		protected override void ItemInserted( int newIndex, int position )
		{
			base.ItemInserted ( newIndex, position );
            SetDefaultValues(newIndex);
		}

		/// <summary>
		/// Label and station ID become plain domain definitions. Time interval and snow catch
		/// factor become unitized definitions, each paired with the numeric formatter named by its
		/// field type.
		/// </summary>
		protected override void InitializeFieldDefinitions() 
		{
			IField field = null; 

			field = CollectionFieldListManager.Field( "StormEventsCollection_Label" );
			FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, 
				(field as IEditField).DefaultValue ) );

			field = CollectionFieldListManager.Field( "RainDataFileType_StationID" );
			FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, 
				(field as IEditField).DefaultValue ) );

			field = CollectionFieldListManager.Field( "RainDataFileType_TimeInterval" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, 
				(field as IEditField).DefaultValue,
				NumericPresentationManager[ (field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName ]) );

            IField snowCatchFactor = CollectionFieldListManager.Field("StormEventsCollection_SnowCatchFactor");
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( 
				this, snowCatchFactor, snowCatchFactor.Name, 
				(snowCatchFactor as IEditField).DefaultValue, 
				NumericPresentationManager[ (snowCatchFactor as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName ]) );			
		}

		/// <summary>
		/// The names here must match those registered in InitializeFieldDefinitions; the snow catch
		/// factor column is 10 wide and the other three are 15.
		/// </summary>
		protected override void InitializeColumnDefinitions() 
		{
			ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "StormEventsCollection_Label" ), 15 ) );
			ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "RainDataFileType_StationID" ), 15 ) );
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("RainDataFileType_TimeInterval"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEventsCollection_SnowCatchFactor"), 10));
		}

        #endregion
	}
}
