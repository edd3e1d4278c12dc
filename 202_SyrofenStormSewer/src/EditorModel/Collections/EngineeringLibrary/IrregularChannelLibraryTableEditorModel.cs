/*
 * Shows an irregular channel's cross-section points as a view-only table of station and elevation
 * plus one roughness value. Field definitions are built for all four roughness kinds: Manning's n,
 * Darcy-Weisbach e, Hazen-Williams C and Kutter's n. InitializeColumnDefinitions shows only the
 * one that matches the roughness type carried in the collection arguments. The arguments are read
 * through a private property that casts CollectionArguments to the irregular-channel argument
 * type. Column widths and row heights can be resized, but columns cannot be reordered or
 * relabelled, and rows cannot be reordered or sorted.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
	public class IrregularChannelLibraryTableEditorModel : CollectionElementTableEditorModelBase
	{
		/// <summary>
		/// The args are handed to the base and read back through CollectionArguments, where the
		/// roughness type is taken from.
		/// </summary>
		public IrregularChannelLibraryTableEditorModel( ICollectionFieldListManager aicflm, string name, NumericPresentationManager anpm, CollectionEventArgs args )
			: base( aicflm, name, anpm, args )
		{}

		#region Properties

		public override bool SupportsColumnLabelEditing
		{ get { return false; } }

		public override bool SupportsColumnReordering
		{ get { return false; } }

		public override bool SupportsColumnWidthResizing
		{ get { return true; } }

		public override bool SupportsRowHeightResizing
		{ get { return true; } }

		public override bool SupportsRowReordering
		{ get { return false; } }

		public override bool SupportsSorting
		{ get { return false; } }

		/// <summary>
		/// Rows may be added, edited, removed and inserted at table level, while the field
		/// definitions themselves refuse to set values.
		/// </summary>
		public override bool AllowNew
		{ get { return true; } }

		public override bool AllowEdit
		{ get { return true; } }

		public override bool AllowRemove
		{ get { return true; } }

		public override bool AllowInsert
		{ get { return true; } }

		#endregion

		#region SyrofenMethods.Framework.Adapting
		protected override void InitializeFieldDefinitions()
		{
			Syrofen.Support.Support.IField field = null;

			// Station
			field = this.CollectionFieldListManager.Field( "IrregularChannelCollection_Station" );

			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition(
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					StandardNumericFormatters.StationFormatter ) ] ) );

			// Elevation
			field = this.CollectionFieldListManager.Field( "IrregularChannelCollection_Elevation" );

			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition(
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					StandardNumericFormatters.Elevation ) ] ) );

			// All four roughness definitions are always created, whichever type is in use; only
			// the column choice below depends on the roughness type.
			field = this.CollectionFieldListManager.Field( "IrregularChannelCollection_ManningsN" );

			// Each roughness kind has its own formatter, so every value is shown in the units and
			// precision of its own method.
			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition(
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					StandardNumericFormatters.Roughness_Mannings ) ] ) );

			field = this.CollectionFieldListManager.Field( "IrregularChannelCollection_DarcyWeisbachE" );

			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition(
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					StandardNumericFormatters.Roughness_DarcyWeisbach ) ] ) );

			field = this.CollectionFieldListManager.Field( "IrregularChannelCollection_HazenWilliamsC" );

			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition(
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					StandardNumericFormatters.Roughness_HazenWilliams ) ] ) );

			field = this.CollectionFieldListManager.Field( "IrregularChannelCollection_KuttersN" );

			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition(
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					StandardNumericFormatters.Roughness_Kutters ) ] ) );		

			// Only allow viewing, no editing, in order to avoid the relationship mapping complexity
			for( int i = 0; i < this.FieldDefinitions.Count; i++ )
			{
				( this.FieldDefinitions[ i ] as DomainFieldDefinition ).SetSupportsSetValues( false );
			}
		}

		/// <summary>
		/// Station and elevation columns are always present, both 15 wide. A third column is added
		/// for the roughness type in the args; for example, HazenWilliams gives Station, Elevation
		/// and HazenWilliamsC. A type that matches none of the four branches leaves just two
		/// columns.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			this.ColumnDefinitions.Add( new ColumnDefinition(
				this.FieldDefinitionNamed( "IrregularChannelCollection_Station" ), 15 ) );
			this.ColumnDefinitions.Add( new ColumnDefinition(
				this.FieldDefinitionNamed( "IrregularChannelCollection_Elevation" ), 15 ) );

			// Show the roughness column matching the roughness type
			if ( 
				( this.IrregularChannelCollectionCollectionArgs.RoughnessType == 
				Syrofen.Domain.StormSewer.CatalogConduitRoughnessTypeEnum.DarcyWeisbach) 
			 )
			{
				this.ColumnDefinitions.Add( new ColumnDefinition(
					this.FieldDefinitionNamed( "IrregularChannelCollection_DarcyWeisbachE" ), 15 ) );
			}
			else if ( this.IrregularChannelCollectionCollectionArgs.RoughnessType == Syrofen.Domain.StormSewer.CatalogConduitRoughnessTypeEnum.HazenWilliams )
			{
				this.ColumnDefinitions.Add( new ColumnDefinition(
					this.FieldDefinitionNamed( "IrregularChannelCollection_HazenWilliamsC" ), 15 ) );
			}
			else if ( this.IrregularChannelCollectionCollectionArgs.RoughnessType == Syrofen.Domain.StormSewer.CatalogConduitRoughnessTypeEnum.KuttersN )
			{
				this.ColumnDefinitions.Add( new ColumnDefinition(
					this.FieldDefinitionNamed( "IrregularChannelCollection_KuttersN" ), 15 ) );
			}
			else if ( this.IrregularChannelCollectionCollectionArgs.RoughnessType == Syrofen.Domain.StormSewer.CatalogConduitRoughnessTypeEnum.ManningsN )
			{
				this.ColumnDefinitions.Add( new ColumnDefinition(
					this.FieldDefinitionNamed( "IrregularChannelCollection_ManningsN" ), 15 ) );
			}
		}

		#endregion

		/// <summary>
		/// CollectionArguments must be an IrregularChannelCollectionCollectionArgs. Otherwise the
		/// as-cast returns null, and reading RoughnessType in InitializeColumnDefinitions throws.
		/// </summary>
		private IrregularChannelCollectionCollectionArgs IrregularChannelCollectionCollectionArgs
		{
			get { return ( CollectionArguments as IrregularChannelCollectionCollectionArgs ); }
		}
	}
}
