/*
 * Builds the grid model for editing global IDF storm events, adding read-only computed columns for
 * each storm event's depth and, when the RainfallRunoff alternative has an IDF duration field and
 * the product is not one of the two excluded ones, an editable-or-computed duration column and a
 * maximum intensity column. Row values come from the inherited StormEvents lookup, keyed by the ID
 * string in each row's SystemStormEventID field. Depth and duration compute delegates are handed
 * to the field objects and cache their results per storm event GUID. HandleEditIDFStormEvents
 * clears both caches and tells the grid to reload. Column widths are read in the constructor and
 * written back in Dispose under this.Name.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Support.StormEvents; 
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
	/// <summary>
	/// Summary description for GlobalIDFStormEventsTableEditorModel.
	/// </summary>
	public class GlobalIDFStormEventsTableEditorModel : GlobalNoDurationStormEventsTableEditorModel
	{
		/// <summary>
		/// Created only inside the duration branch of InitializeFieldDefinitions and null
		/// otherwise; the duration column, GetDurationReadOnly and ComputeStormEventDuration are
		/// wired up only when it is set.
		/// </summary>
		private StormEventDurationField m_fieldStormEventDuration;

        /// <summary>
        /// Per-GUID cache of computed depths; an event that cannot be resolved is stored as NaN, so
        /// it is not looked up again until HandleEditIDFStormEvents clears the cache.
        /// </summary>
        private IDictionary<Guid, double> m_stormEventDepths;
        /// <summary>
        /// Per-GUID cache of durations read from each event's end time, filled and cleared the same
        /// way as the depth cache.
        /// </summary>
        private IDictionary<Guid, double> m_stormEventDurations;

		public GlobalIDFStormEventsTableEditorModel( IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager aundoManager,
			IApplicationModel aapplicationModel, IParentFormUIModel parentFormUIModel ) : 
            base( manager, npm, channel, aundoManager, aapplicationModel, parentFormUIModel )
		{
            // The project is reached through the parent form model so widths saved for this
            // table's Name can be restored into it.
            DomainProjectBase domainProject = parentFormUIModel.SyrofenParentFormModel.CurrentProject as DomainProjectBase;
            
			domainProject.TableWidthsManager.ReadColumnWidths(this.Name, this);
		}

		public override void Dispose()
		{
			DomainProjectBase domainProject = this.ParentFormUIModel.SyrofenParentFormModel.CurrentProject as DomainProjectBase;
			// Saves the current widths before base disposal, pairing with the read in the
			// constructor.
			domainProject.TableWidthsManager.WriteColumnWidths(this.Name, this);

			base.Dispose ();
		}

		protected override void InitializeFieldDefinitions()
		{
			// Base definitions come first because the getters below look up the SystemStormEventID
			// field that the base adds.
			base.InitializeFieldDefinitions ();

			// Depth (computed for each Storm Event)
            IField stormEventDepthField = new StormEventDepthField( Manager.DomainDataSet, new ComputeStormEventDepthDelegate( ComputeStormEventDepth ) );
			// Each new definition is adjusted through FieldDefinitions[Count - 1], so those
			// adjustments must follow its Add directly, before anything else is added.
			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, stormEventDepthField, stormEventDepthField.Name, Double.NaN, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.ShortMediumDepth )] ) );
            ( ( FieldDefinitionBase )this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).ReadOnly = true;
            ( ( DomainFieldDefinition )this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).GetValueDelegate = new GetValueDelegate( delegate( IFieldDefinition fd, int id )
																													{
																														// Maps the grid row id to its storm event ID string,
																														// then reads Depth from StormEvents; a row whose
																														// event is not in that map shows NaN.
																														IDomainFieldDefinition fieldDef = this.FieldDefinitionNamed(StormEventsFieldName.SystemStormEventID.ToString()) as IDomainFieldDefinition;
																														string stormEventID = (string)fieldDef.GetValue( id );
																													
																														if ( this.StormEvents.ContainsKey( stormEventID ) )
																															return this.StormEvents[ stormEventID ].Depth;
																													
																														return Double.NaN;
																													}
                                                                                                                   );

            // Duration and maximum intensity are added only when this alternative type defines a
            // SystemIDFDuration field and the product is neither of the two excluded ones.
            IAlternativeType type = Manager.DomainDataSet.DomainDataSetType( ).AlternativeType( "RainfallRunoff" );
            // use below condition to hide IDF duration column for the Hydraflow Hydrographs and StormCAD web products
            if ( this.Project.ProjectManager.ApplicationModel.Description.HmiProduct != (int)HmiProductBeta.HydraflowHydrographs &&
                this.Project.ProjectManager.ApplicationModel.Description.HmiProduct != (int)HmiProductBeta.StormCADWeb &&
                type.SystemRecordFieldTypeExists( StormEventsFieldName.SystemIDFDuration.ToString( ) ) )
            {
                // Duration (computed for each Storm Event)
                m_fieldStormEventDuration = new StormEventDurationField( Manager.DomainDataSet, new ComputeStormEventDurationDelegate( ComputeStormEventDuration ) );
                // Read-only status is decided per row by GetDurationReadOnly instead of being
                // fixed, unlike the depth column.
                this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, StormEventDurationField, StormEventDurationField.Name, Double.NaN, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.IDFDurationData )] ) );
                ( ( FieldDefinitionBase )this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).ReadOnlyDelegate = new ReadOnlyDelegate( GetDurationReadOnly );
                ( ( DomainFieldDefinition )this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).GetValueDelegate = new GetValueDelegate( delegate( IFieldDefinition fd, int id )
                {
                    // For read-only rows the duration is taken from StormEvents; otherwise the
                    // stored attribute value is returned so a value the user entered is shown.
                    if ( StormEventDurationField.IsReadOnly( id ) )
                    {
                        IDomainFieldDefinition fieldDef = this.FieldDefinitionNamed( StormEventsFieldName.SystemStormEventID.ToString( ) ) as IDomainFieldDefinition;
                        string stormEventID = ( string )fieldDef.GetValue( id );

                        if ( this.StormEvents.ContainsKey( stormEventID ) )
                            return this.StormEvents[ stormEventID ].Duration;

                        return Double.NaN;
                    }
                    return ( ( DomainFieldDefinition )fd ).GetAttribute( ).GetValue( id );
                } );

                // Max Intensity (computed for each Storm Event)
                IField stormEventMaxIntensityField = new StormEventMaxIntensityField( Manager.DomainDataSet );
                // Defaults to 0 rather than NaN, but the getter still returns NaN for a row whose
                // event is missing from StormEvents.
                this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, stormEventMaxIntensityField, stormEventMaxIntensityField.Name, 0d, this.NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.RainfallIntensity ) ] ) );
                ( ( FieldDefinitionBase )this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).ReadOnly = true;
                ( ( DomainFieldDefinition )this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).GetValueDelegate = new GetValueDelegate( delegate( IFieldDefinition fd, int id )
                                                                                                                        {
                                                                                                                            IDomainFieldDefinition fieldDef = this.FieldDefinitionNamed( StormEventsFieldName.SystemStormEventID.ToString( ) ) as IDomainFieldDefinition;
                                                                                                                            string stormEventID = ( string )fieldDef.GetValue( id );

                                                                                                                            if ( this.StormEvents.ContainsKey( stormEventID ) )
                                                                                                                                return this.StormEvents[ stormEventID ].MaxIntensity;

                                                                                                                            return Double.NaN;
                                                                                                                        }
                                                                                                                       );
            }
		}

        protected override void InitializeColumnDefinitions()
        {
            base.InitializeColumnDefinitions();

            // The four computed-value columns are added only when a SystemIDFDuration field
            // definition exists; the climate columns below are added in every case.
            if ( FieldDefinitionNamed( StormEventsFieldName.SystemIDFDuration.ToString( ) ) != null )
            {
                // Widths: depth 20, duration 20, maximum intensity 15, average intensity 20.
                ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( StormEventsFieldName.StormEvent_StormEventDepth.ToString( ) ), 20 ) );
                ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( StormEventsFieldName.SystemIDFDuration.ToString( ) ), 20 ) );
                ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( StormEventsFieldName.StormEventMaximumIntensity.ToString( ) ), 15 ) );
                ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( StormEventsFieldName.StormEventAverageIntensityField.ToString( ) ), 20 ) );
            }

            ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( StormEventsFieldName.ClimateAdjustmentType.ToString( ) ), 20 ) );
            ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( StormEventsFieldName.ConstantClimateType_ClimateAdjustment.ToString( ) ), 20 ) );
        }

		private StormEventDurationField StormEventDurationField
		{
			get { return m_fieldStormEventDuration; }
		}

        private IDictionary<Guid, double> StormEventDepths
        {
            get
            {
                if ( m_stormEventDepths == null )
                {
                    // Created on first use with an initial capacity of 101.
                    m_stormEventDepths = DictionaryLibrary.NewDictionary<Guid, double>( 101 );
                }

                return m_stormEventDepths;
            }
        }

        private IDictionary<Guid, double> StormEventDurations
        {
            get
            {
                if ( m_stormEventDurations == null )
                {
                    m_stormEventDurations = DictionaryLibrary.NewDictionary<Guid, double>( 101 );
                }

                return m_stormEventDurations;
            }
        }

        /// <summary>
        /// Runs after the base handling of an IDF storm event edit, so later depth and duration
        /// requests recompute from the edited data.
        /// </summary>
        protected override void HandleEditIDFStormEvents()
        {
            base.HandleEditIDFStormEvents();

            StormEventDepths.Clear();
            StormEventDurations.Clear();

            // An ItemsReset change with an empty item list asks listeners to reload every row.
            OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsReset, new ArrayList( ) ) );
        }

		bool GetDurationReadOnly( IFieldDefinition fd, int id )
		{
			// Delegates the per-row decision to the duration field.
			return StormEventDurationField.IsReadOnly( id );
		}

        /// <summary>
        /// Resolves the GUID to a StormEventGroup support element id, filters that element's
        /// StormEventsCollection on StormIdentifier equal to the GUID string and, when exactly one
        /// entry matches, caches its EndTime as the duration.
        /// </summary>
        double ComputeStormEventDuration( Guid stormEventGuid )
        {
            if ( !StormEventDurations.ContainsKey( stormEventGuid ) )
            {
                int id = StormEventLibrary.GetStormEventIdForGuid( Manager.DomainDataSet, stormEventGuid.ToString() );

                // Returns 0 without caching, so an unresolved GUID is looked up again on each
                // call, unlike the NaN cached below.
                if ( id < 1 )
                    return 0;

                ISupportElementManager storageMgr = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

                if ( storageMgr.Exists( id ) )
                {
                    IField collection = storageMgr.SupportElementField( StormEventsFieldName.StormEventsCollection.ToString( ) );
                    ICollectionFieldListManager collectionListMgr = ( ICollectionFieldListManager )collection.GetValue( id );

                    IField collectionStormIdentifierField = collectionListMgr.Field( StormEventsFieldName.StormEventsCollection_StormIdentifier.ToString( ) );

                    FilterContextCollection filter = new FilterContextCollection();
                    filter.Add( collectionStormIdentifierField, Syrofen.Support.Support.ComparisonOperator.EqualTo, stormEventGuid.ToString() );

                    HmIDCollection filteredIDs = ( HmIDCollection )( ( ISelectableManager )collectionListMgr ).SelectElementIDs( new SortContextCollection(), filter );

                    // No match or several matches add nothing here; the check below then caches
                    // NaN.
                    if ( filteredIDs.Count == 1 )
                    {
                        IUnitizedField endTimeField = collectionListMgr.Field( StormEventsFieldName.StormEvent_EndTime.ToString( ) ) as IUnitizedField;

                        // The end time is read in the duration field's storage unit, so the cached
                        // value needs no later conversion.
                        endTimeField.WorkingUnitIndex = StormEventDurationField.StorageUnitIndex;

                        StormEventDurations.Add( stormEventGuid, endTimeField.GetDoubleValue( filteredIDs[ 0 ] ) );
                    }
                }
            }

            if ( !StormEventDurations.ContainsKey( stormEventGuid ) )
                StormEventDurations.Add( stormEventGuid, Double.NaN );

            return StormEventDurations[ stormEventGuid ];
        }

        /// <summary>
        /// Uses the same lookup as ComputeStormEventDuration, then builds a cumulative series from
        /// the matched entry and caches its largest value as the depth.
        /// </summary>
        private double ComputeStormEventDepth( Guid stormEventGuid )
        {
            if ( !StormEventDepths.ContainsKey( stormEventGuid ) )
            {
                double value = Double.NaN;

                int id = StormEventLibrary.GetStormEventIdForGuid( Manager.DomainDataSet, stormEventGuid.ToString() );
                ISupportElementManager storageMgr = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

                if ( storageMgr.Exists( id ) )
                {
                    IField collection = storageMgr.SupportElementField( StormEventsFieldName.StormEventsCollection.ToString( ) );
                    ICollectionFieldListManager collectionListMgr = ( ICollectionFieldListManager )collection.GetValue( id );

                    IField collectionStormIdentifierField = collectionListMgr.Field( StormEventsFieldName.StormEventsCollection_StormIdentifier.ToString( ) );

                    FilterContextCollection filter = new FilterContextCollection();
                    filter.Add( collectionStormIdentifierField, Syrofen.Support.Support.ComparisonOperator.EqualTo, stormEventGuid.ToString( ) );

                    HmIDCollection filteredIDs = ( HmIDCollection )( ( ISelectableManager )collectionListMgr ).SelectElementIDs( new SortContextCollection(), filter );

                    if ( filteredIDs.Count == 1 )
                    {
                        IField eventTypeField = collectionListMgr.Field( StormEventsFieldName.StormEventType.ToString() );

                        double[] values = null;

                        StormEventDataTypeEnum eventType = ( StormEventDataTypeEnum )eventTypeField.GetValue( filteredIDs[ 0 ] );
                        // Event types other than depth and intensity leave values null, so NaN is
                        // cached.
                        switch ( eventType )
                        {
                            case StormEventDataTypeEnum.DepthStormEventType:
                                {
                                    // check if the depths are entered incrementally, if so we have to convert
                                    IField depthType = collectionListMgr.Field( StormEventsFieldName.StormEventDepthType.ToString() );

                                    // Create and fill the array with the depth values
                                    IField depthCollection = collectionListMgr.Field( StormEventsFieldName.StormEventDepths.ToString() );
                                    ICollectionFieldListManager depthCollectionListMgr = ( ICollectionFieldListManager )depthCollection.GetValue( filteredIDs[ 0 ] );

                                    IUnitizedField depthField = depthCollectionListMgr.Field( StormEventsFieldName.StormEventDepths_StormEventDepth.ToString() )
                                        as IUnitizedField;

                                    // Depths are read in inches, whatever unit they were stored
                                    // in.
                                    depthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

                                    values = new double[ depthCollectionListMgr.Count ];
                                    for ( int i = 0; i < depthCollectionListMgr.Count; i++ )
                                    {
                                        values[ i ] = depthField.GetDoubleValue( i );
                                    }

                                    StormEventDepthTypeEnum eventDepthType = ( StormEventDepthTypeEnum )depthType.GetValue( filteredIDs[ 0 ] );
                                    // Incremental depths are translated before the maximum is
                                    // taken, so the result reflects the translated series rather
                                    // than the largest single increment.
                                    if ( eventDepthType == StormEventDepthTypeEnum.IncrementalDepthType )
                                    {
                                        values = TimeSeriesLibrary.TranslateIncrementalToCumulative( values );
                                    }

                                    break;
                                }
                            case StormEventDataTypeEnum.IntensityStormEventType:
                                {
                                    IField intentsityCollection = collectionListMgr.Field( StormEventsFieldName.StormEventIntensities.ToString() );
                                    ICollectionFieldListManager intentsityCollectionListMgr = ( ICollectionFieldListManager )intentsityCollection.GetValue( filteredIDs[ 0 ] );

                                    IUnitizedField intensityField = intentsityCollectionListMgr.Field( StormEventsFieldName.StormEventIntensities_StormEventIntensity.ToString() )
                                        as IUnitizedField;

                                    // Intensities are read in inches per hour and the increment in
                                    // minutes, and both are passed to the translation to a
                                    // cumulative series.
                                    intensityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

                                    values = new double[ intentsityCollectionListMgr.Count ];
                                    for ( int i = 0; i < intentsityCollectionListMgr.Count; i++ )
                                    {
                                        values[ i ] = intensityField.GetDoubleValue( i );
                                    }

                                    IUnitizedField incrementField = collectionListMgr.Field( StormEventsFieldName.StormEvent_Increment.ToString() ) 
                                        as IUnitizedField;

                                    incrementField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

                                    double increment = incrementField.GetDoubleValue( filteredIDs[ 0 ] );

                                    values = TimeSeriesLibrary.TranslateIntensityToCumulative( increment, values );

                                    break;
                                }
                        }
                        
                        // A null or empty series leaves value as NaN.
                        if ( ( values != null ) && ( values.Length > 0 ) )
                        {
                            // Sorting the local array in place puts the largest value last; for
                            // example {0.4, 1.2, 0.9} sorts to {0.4, 0.9, 1.2}, giving 1.2.
                            Array.Sort( values );

                            value = values[ values.Length - 1 ];

                        }
                    }
                }

                // The value is cached even when it is NaN, so failed lookups are not repeated.
                StormEventDepths.Add( stormEventGuid, value );
            }

            if ( !StormEventDepths.ContainsKey( stormEventGuid ) )
                StormEventDepths.Add( stormEventGuid, Double.NaN );

            return StormEventDepths[ stormEventGuid ];
        }
    }
}
