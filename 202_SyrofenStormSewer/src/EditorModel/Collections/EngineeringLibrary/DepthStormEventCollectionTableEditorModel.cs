/*
 * Presents a collection of depth-based storm events as a table in which every field is view-only.
 * Each row shows a label, return event, start, increment and end times, a constructed flag, depth,
 * duration, and the dimensionless curve library and curve that the event refers to.
 * InitializeFieldDefinitions binds each named collection field to a definition, with a numeric
 * formatter or a localized label. InitializeColumnDefinitions then lays out one 15-wide column per
 * definition, looked up by name. The two GUID columns do not show their stored text: callbacks
 * resolve the GUIDs through the engineering library service into a library file name and a curve
 * label. New rows are stamped with the storm event type held in a static property.
 */
namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
	public class DepthStormEventCollectionTableEditorModel : 
		Syrofen.Framework.Adapting.CollectionElementTableEditorModelBase
	{
		/// <summary>
		/// Static, so a single value is shared by every instance of this table. ItemAdded writes
		/// whatever was last assigned through StormEventType into each new row.
		/// </summary>
		static Syrofen.Domain.LibraryObjects.StormEventType m_stormEventType;

		/// <summary>
		/// All four arguments go to the base. The GUID callbacks later read
		/// CollectionArguments.ApplicationModel to get the product that is passed to every library
		/// lookup.
		/// </summary>
		public DepthStormEventCollectionTableEditorModel( 
			Syrofen.Domain.ICollectionFieldListManager aicflm, 
			string stringName, 
			Syrofen.Framework.Manager.NumericPresentationManager anpm ,
			Syrofen.Framework.Adapting.CollectionEventArgs args)
			: base( aicflm, stringName, anpm, args )
		{ }

		#region IEditModelTable Members
		/// <summary>
		/// Rows may be added and removed at table level; each new row gets its StormEventType value
		/// from ItemAdded.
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

		/// <summary>
		/// Rows keep their stored order, and column headers cannot be renamed.
		/// </summary>
		public override bool SupportsSorting
		{
			get { return false; }
		}

		public override bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		#endregion

		/// <summary>
		/// Setting this affects every instance of the table that adds a row afterwards. If it is
		/// never set, the enum's zero value is what gets written.
		/// </summary>
		public static Syrofen.Domain.LibraryObjects.StormEventType StormEventType
		{
			get { return DepthStormEventCollectionTableEditorModel.m_stormEventType; }
			set { DepthStormEventCollectionTableEditorModel.m_stormEventType = value; }
		}

		protected override void ItemAdded( int newIndex)
		{
			// The base runs first, so that the row at newIndex exists before its StormEventType
			// field is written.
			base.ItemAdded( newIndex);

			// The field list manager must hold a field named StormEventType that implements
			// IEditField. Otherwise the as-cast yields null and SetValue throws.
			Syrofen.Support.Support.IEditField intField = ( this.CollectionFieldListManager.Field( "StormEventType" ) as Syrofen.Support.Support.IEditField );
			// The value is stored as the enum's underlying integer; for example, a member whose
			// value is 2 is written as 2.
			intField.SetValue( newIndex, (int)DepthStormEventCollectionTableEditorModel.StormEventType );
		}

		#region SyrofenMethods.Framework.Adapting

		/// <summary>
		/// The order of the Add calls here sets the order of FieldDefinitions.
		/// InitializeColumnDefinitions and GetDimensionlessCurveGuid both look definitions up by
		/// the names registered here.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			Syrofen.Support.Support.IField field = null;

			// Each block fetches a field by name, adds a definition for it, and then adjusts
			// FieldDefinitions[Count - 1], which is the definition just added. Any adjustment must
			// therefore stay directly after its own Add.
			field = this.CollectionFieldListManager.Field( "StormEventsCollection_Label" );
			// The label is taken from the text manager under the key "Label" instead of the
			// field's own name.
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.DomainFieldDefinition( 
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue ) );
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.FieldDefinitionBase ).Label = Syrofen.Support.Support.TextManager.Current[ "Label" ];

			// Uses the Frequency formatter. Unlike the blocks after it, this definition is not
			// individually marked ReadOnly, though the closing loop still turns off setting values
			// for it.
			field = this.CollectionFieldListManager.Field( "StormEventsCollection_ReturnEvent" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					Syrofen.Framework.Support.StandardNumericFormatters.Frequency )] ) );

			// Start, increment, end and duration all use the hours-minutes-seconds time formatter.
			field = this.CollectionFieldListManager.Field( "StormEvent_StartTime" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					Syrofen.Framework.Support.StandardNumericFormatters.TimeInHoursMinutesSeconds )] ) );
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.FieldDefinitionBase ).ReadOnly = true;

			field = this.CollectionFieldListManager.Field( "StormEvent_Increment" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					Syrofen.Framework.Support.StandardNumericFormatters.TimeInHoursMinutesSeconds )] ) );
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.FieldDefinitionBase ).ReadOnly = true;

			field = this.CollectionFieldListManager.Field( "StormEvent_EndTime" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					Syrofen.Framework.Support.StandardNumericFormatters.TimeInHoursMinutesSeconds )] ) );
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.FieldDefinitionBase ).ReadOnly = true;

			// A plain definition with no numeric formatter; its label comes from the
			// EngStormEvents_WasConstructed text key.
			field = this.CollectionFieldListManager.Field( "StormEvent_WasConstructed" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.DomainFieldDefinition( 
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue ) );
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.FieldDefinitionBase ).ReadOnly = true;
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.FieldDefinitionBase ).Label = Syrofen.Support.Support.TextManager.Current[ "EngStormEvents_WasConstructed" ];

			// Depth is shown with the Feet formatter.
			field = this.CollectionFieldListManager.Field( "StormEvent_StormEventDepth" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					Syrofen.Framework.Support.StandardNumericFormatters.Feet )] ) );
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.FieldDefinitionBase ).ReadOnly = true;

			field = this.CollectionFieldListManager.Field( "StormEvent_StormEventDuration" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition( 
				this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue,
				this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
					Syrofen.Framework.Support.StandardNumericFormatters.TimeInHoursMinutesSeconds )] ) );
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.FieldDefinitionBase ).ReadOnly = true;

			// The default is string.Empty rather than the field's DefaultValue. The
			// GetValueDelegate makes the cell show GetDimensionlessLibraryGuid's result in place
			// of the stored GUID text, and the label is looked up by the field's name.
			field = this.CollectionFieldListManager.Field( "StormEvent_DimensionlessCurveLibraryGUID" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.DomainFieldDefinition( 
				this, field, field.Name, string.Empty ) );
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.DomainFieldDefinition ).GetValueDelegate = new Syrofen.Framework.Adapting.GetValueDelegate( this.GetDimensionlessLibraryGuid );	
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.FieldDefinitionBase ).ReadOnly = true;
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.FieldDefinitionBase ).Label = Syrofen.Support.Support.TextManager.Current[ field.Name ];

			// Its callback, GetDimensionlessCurveGuid, also reads the library GUID definition
			// added just above, so the definition named StormEvent_DimensionlessCurveLibraryGUID
			// must exist whenever this column is shown.
			field = this.CollectionFieldListManager.Field( "StormEvent_DimensionlessCurveGUID" );
			this.FieldDefinitions.Add( new Syrofen.Framework.Adapting.DomainFieldDefinition( 
				this, field, field.Name, string.Empty ) );
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.DomainFieldDefinition ).GetValueDelegate = new Syrofen.Framework.Adapting.GetValueDelegate( this.GetDimensionlessCurveGuid );	
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.FieldDefinitionBase ).ReadOnly = true;
			( this.FieldDefinitions[ this.FieldDefinitions.Count -1 ] 
				as Syrofen.Framework.Adapting.FieldDefinitionBase ).Label = Syrofen.Support.Support.TextManager.Current[ field.Name ];

			// We don't want any of these fields editable. 
			for( int i = 0; i < this.FieldDefinitions.Count; i++ )
			{
				( this.FieldDefinitions[ i ] 
					as Syrofen.Framework.Adapting.DomainFieldDefinition ).SetSupportsSetValues( false );
			}
		}

		/// <summary>
		/// Column order follows the order of the Add calls, and every column is 15 wide. Each name
		/// must match a definition from InitializeFieldDefinitions; otherwise FieldDefinitionNamed
		/// has nothing to return for it.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "StormEventsCollection_Label" ), 15 ) );
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "StormEventsCollection_ReturnEvent" ), 15 ) );
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "StormEvent_StartTime" ), 15 ) );
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "StormEvent_Increment" ), 15 ) );
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "StormEvent_EndTime" ), 15 ) );
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "StormEvent_WasConstructed" ), 15 ) );
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "StormEvent_StormEventDepth" ), 15 ) );
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "StormEvent_StormEventDuration" ), 15 ) );
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "StormEvent_DimensionlessCurveLibraryGUID" ), 15 ) );
			this.ColumnDefinitions.Add( new Syrofen.Framework.Adapting.ColumnDefinition(
				this.FieldDefinitionNamed( "StormEvent_DimensionlessCurveGUID" ), 15 ) );
		}

		/// <summary>
		/// Turns the stored library GUID of row aintIdOrPosition into the file name of that
		/// library's source. Any failure along the way gives the localized
		/// DimensionlessCurveUnavailable text instead.
		/// </summary>
		private object GetDimensionlessLibraryGuid( 
			Syrofen.Framework.Adapting.IFieldDefinition aifd, 
			int aintIdOrPosition )
		{
			Syrofen.Support.Support.IField field = 
				( aifd as Syrofen.Framework.Adapting.DomainFieldDefinition ).GetAttribute();

			// A stored value that is not a string becomes null through the as-cast and is then
			// treated the same as an empty string.
			string dimensionlessCurveLibraryGuid = field.GetValue( aintIdOrPosition ) as string;

			if( !string.IsNullOrEmpty( dimensionlessCurveLibraryGuid ) )
			{
				System.Guid dimensionlessCurveGuid = System.Guid.Empty;

				// The Guid constructor throws on malformed text. The empty catch leaves the value
				// at Guid.Empty, which the next check treats as "no library".
				try
				{
					dimensionlessCurveGuid = new System.Guid( dimensionlessCurveLibraryGuid );
				}
				catch
				{}

				// The lookup is keyed by both the GUID and the application's product, so a library
				// that is registered for another product counts as missing.
				if( dimensionlessCurveGuid != System.Guid.Empty &&
					Syrofen.Domain.LibraryObjects.EngineeringLibraryService.Exists( 
					dimensionlessCurveGuid, (Syrofen.Support.Support.HmiProductBeta)this.CollectionArguments.ApplicationModel.Description.HmiProduct ) )
				{
					Syrofen.Domain.IEngineeringLibrary engineeringLibrary = Syrofen.Domain.LibraryObjects.EngineeringLibraryService.EngineeringLibrary( 
						dimensionlessCurveGuid, (Syrofen.Support.Support.HmiProductBeta)this.CollectionArguments.ApplicationModel.Description.HmiProduct );

					// A library that exists but whose source is not available still ends up with
					// the unavailable text.
					if( engineeringLibrary.IsSourceAvailable() )
					{
						// Only the file-name part is returned; for example, a source of
						// dir/curves.dat is shown as curves.dat.
						return System.IO.Path.GetFileName( engineeringLibrary.Source );
					}
				}
			}

			return Syrofen.Support.Support.TextManager.Current[ "DimensionlessCurveUnavailable" ];
		}

		/// <summary>
		/// Resolves a row's curve GUID into the curve's label. The curve GUID is only looked for
		/// inside the library named by the same row's library GUID, so both values must parse and
		/// resolve.
		/// </summary>
		private object GetDimensionlessCurveGuid( 
			Syrofen.Framework.Adapting.IFieldDefinition aifd, 
			int aintIdOrPosition )
		{
			// The library GUID comes from the other definition, found by name, rather than from
			// aifd, which holds the curve GUID.
			Syrofen.Support.Support.IField dimensionlessCurveLibraryGuidField = 
				( ( this.FieldDefinitionNamed( "StormEvent_DimensionlessCurveLibraryGUID" )) 
					as Syrofen.Framework.Adapting.DomainFieldDefinition ).GetAttribute();

			string dimensionlessCurveLibraryGuid = dimensionlessCurveLibraryGuidField.GetValue( aintIdOrPosition ) as string;

			if( !string.IsNullOrEmpty( dimensionlessCurveLibraryGuid ) )
			{
				System.Guid dimensionlessCurveGuid = System.Guid.Empty;

				try
				{
					// As in GetDimensionlessLibraryGuid, malformed text leaves Guid.Empty and
					// leads to the unavailable text.
					dimensionlessCurveGuid = new System.Guid( dimensionlessCurveLibraryGuid );
				}
				catch
				{}

				if( dimensionlessCurveGuid != System.Guid.Empty &&
					Syrofen.Domain.LibraryObjects.EngineeringLibraryService.Exists( 
					dimensionlessCurveGuid, (Syrofen.Support.Support.HmiProductBeta)this.CollectionArguments.ApplicationModel.Description.HmiProduct ) )
				{
					Syrofen.Domain.IEngineeringLibrary engineeringLibrary = Syrofen.Domain.LibraryObjects.EngineeringLibraryService.EngineeringLibrary( 
						dimensionlessCurveGuid, (Syrofen.Support.Support.HmiProductBeta)this.CollectionArguments.ApplicationModel.Description.HmiProduct );

					Syrofen.Support.Support.IField dimensionlessCurveField = 
						( aifd as Syrofen.Framework.Adapting.DomainFieldDefinition ).GetAttribute();

					// This is the same row position, read from the curve field that aifd is bound
					// to.
					string stormDimensionlessCurveGuid = dimensionlessCurveField.GetValue( aintIdOrPosition ) as string;

					if( !string.IsNullOrEmpty( stormDimensionlessCurveGuid ) )
					{
						System.Guid curveGuid = System.Guid.Empty;

						try
						{
							curveGuid = new System.Guid( stormDimensionlessCurveGuid );
						}
						catch
						{}

						// An empty or unparsable curve GUID, or one the library does not hold,
						// reaches the unavailable message instead of a lookup.
						if( curveGuid != System.Guid.Empty && engineeringLibrary.Exists( curveGuid ) )
						{
							// Reached only after the library reports that it holds curveGuid; the
							// label of the engineering object it returns is what the cell shows.
							Syrofen.Domain.IEngineeringReference engineeringObject = engineeringLibrary.GetEngineeringObject( curveGuid );

							return engineeringObject.Label;
						}
					}
				}

			}

			return Syrofen.Support.Support.TextManager.Current[ "DimensionlessCurveUnavailable" ];
		}

		#endregion
	}
}
