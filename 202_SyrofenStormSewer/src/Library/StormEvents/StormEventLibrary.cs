/*
 * Static helpers for storm event groups in a project's domain data set. They seed default storm
 * rows and IDF durations, look up storm events by identifier string, and build display labels and
 * picker lists. They also set default units, validate time ranges, total a storm's depth and
 * recompute IDF data after an import. Most methods get the storm event group support element
 * manager and work on its "StormEventsCollection" field, either as one group's collection list
 * manager or as a cross-element list manager over all groups with an "ElementID" column. Storm
 * events are matched across these views by the string in "StormEventsCollection_StormIdentifier".
 * Several methods set a field's WorkingUnitIndex before reading or writing, so the numbers they
 * use are in that unit.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Globalization;

using Syrofen.Drawing;
using Syrofen.Calculations.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.Support.StormEvents;

#endregion

namespace Syrofen.StormSewer.Library.StormEvents
{
    /// <summary>
    /// Storm event library functions.
    /// </summary>
    public class StormEventLibrary
    {
        #region OTHER METHODS

        /// <summary>
        /// Lower bound that ValidateTimes applies to both the step and the end time. With times in
        /// seconds, as the shortest ValidateTimes overload passes them, it is one second.
        /// </summary>
        private const double MINIMUM = 1;

        /// <summary>
        /// Creates the default storm event group.
        /// </summary>
        /// <param name="project">Project where the record should be created.</param>
        /// <param name="stormEventGroupID">ID of the storm event group to create.</param>
        public static bool InitializeUKStormEventGroup( IDomainProject project, int stormEventGroupID, bool isLoaded, bool reLoad, IMessageHandler messageHandler, ref IIDFCollectionFieldListManager idfCollection )
        {
            // Seeds a storm event group with twelve IDF storm rows and twenty-one durations, then
            // loads it into idfCollection. It acts only when the group exists and is either not
            // yet loaded or a reload is asked for; otherwise it returns isLoaded unchanged, and
            // when it acts it returns true. On a first load a new manager replaces whatever
            // idfCollection held. On a reload the caller's manager is kept and its column guids
            // are collected so the storm identifiers can survive the rebuild.
            ISupportElementManager manager = project.DomainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );
            if ( manager.Exists( stormEventGroupID ) && ( !isLoaded || reLoad ) )
            {
                // Identifiers to reuse, in return period order. When this stays empty every
                // rebuilt row gets a new guid.
                string[] names = new string[] { };
                if ( !reLoad )
                {
                    // A new collection manager is created only on a first load; the ref parameter
                    // hands it back so the caller can pass the same manager in when reloading.
                    idfCollection = new MelrevikUKIDFCollectionFieldListManager( IDFStormEventTreeNodeType.UKStandard,
                        "UKStandard", project.DomainDataSet, project.NumericPresentationManager,
                        stormEventGroupID, messageHandler, project.UndoManager );
                }
                else if ( idfCollection != null )
                {
                    // For reloading, get the already existing names.
                    FieldCollection fields = idfCollection.Columns();
                    // Each column of the loaded manager carries a Guid, and its string form is
                    // kept in column order so rebuilt row n can take names[n].
                    names = new string[ fields.Count ];
                    int i = 0;
                    foreach ( IIDFUnitizedCollectionField field in fields )
                    {
                        names[ i++ ] = field.Guid.ToString();
                    }
                }

                // Rows are edited through this group's own collection list manager, which is
                // stored back with field1.SetValue at the end of the rebuild.
                IEditField field1 = manager.SupportElementField( "StormEventsCollection" ) as IEditField;
                ICollectionFieldListManager idfs = field1.GetValue( stormEventGroupID ) as ICollectionFieldListManager;
                IEditField collectionFieldStormIdentifier = idfs.Field( "StormEventsCollection_StormIdentifier" ) as IEditField;
                IEditField collectionFieldStormEventType = idfs.Field( "StormEventType" ) as IEditField;
                // The working unit is set before the SetValue calls below, so the return period
                // values 1 to 100 are read in this unit rather than the storage unit.
                IEditField collectionReturnPeriod = idfs.Field( "StormEventsCollection_ReturnEvent" ) as IEditField;
                ( (IUnitizedField)collectionReturnPeriod ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

                // Rebuild only when either side is empty; if idfs is empty the second test is not
                // evaluated. When both already hold data, rows and durations are left as they are
                // and only Load runs.
                if ( idfs.Count == 0 || idfCollection.Count == 0 )
                {
                    // Clearing the manager first means the durations added below start from an
                    // empty list.
                    idfCollection.Clear();

                    // Record the guids of the existing storm events.
                    if ( idfs.Count > 0 && names.Length == 0 )
                    {
                        // When no guids came from a reload, the identifiers already stored in the
                        // group's rows are kept in row order so the recreated storms keep their
                        // identity.
                        names = new string[ idfs.Count ];
                        for ( int i = 0; i < idfs.Count; i++ )
                        {
                            names[ i ] = (string)collectionFieldStormIdentifier.GetValue( i );
                        }
                    }

                    // Deleting index 0 repeatedly removes every row, because the remaining rows
                    // shift down after each delete.
                    while ( idfs.Count > 0 )
                    {
                        idfs.Delete( 0 );
                    }

                    // Add returns the new row's index, which each SetValue then uses. The rows get
                    // return periods 1, 2, 3, 4, 5, 10, 20, 25, 30, 50, 75 and 100, twelve in all,
                    // and row n reuses names[n] when it exists.
                    int count = idfs.Add();
                    collectionFieldStormEventType.SetValue( count, (int)StormEventDataTypeEnum.IDFStormEventType );
                    // An empty names array gives the first row a new guid; any non-empty array
                    // gives it names[0].
                    collectionFieldStormIdentifier.SetValue( count, names.Length == 0 ? Guid.NewGuid().ToString() : names[ 0 ] );
                    collectionReturnPeriod.SetValue( count, 1 );

                    count = idfs.Add();
                    collectionFieldStormEventType.SetValue( count, (int)StormEventDataTypeEnum.IDFStormEventType );
                    collectionFieldStormIdentifier.SetValue( count, names.Length > 1 ? names[ 1 ] : Guid.NewGuid().ToString() );
                    collectionReturnPeriod.SetValue( count, 2 );

                    count = idfs.Add();
                    collectionFieldStormEventType.SetValue( count, (int)StormEventDataTypeEnum.IDFStormEventType );
                    collectionFieldStormIdentifier.SetValue( count, names.Length > 2 ? names[ 2 ] : Guid.NewGuid().ToString() );
                    collectionReturnPeriod.SetValue( count, 3 );

                    count = idfs.Add();
                    collectionFieldStormEventType.SetValue( count, (int)StormEventDataTypeEnum.IDFStormEventType );
                    collectionFieldStormIdentifier.SetValue( count, names.Length > 3 ? names[ 3 ] : Guid.NewGuid().ToString() );
                    collectionReturnPeriod.SetValue( count, 4 );

                    count = idfs.Add();
                    collectionFieldStormEventType.SetValue( count, (int)StormEventDataTypeEnum.IDFStormEventType );
                    collectionFieldStormIdentifier.SetValue( count, names.Length > 4 ? names[ 4 ] : Guid.NewGuid().ToString() );
                    collectionReturnPeriod.SetValue( count, 5 );

                    count = idfs.Add();
                    collectionFieldStormEventType.SetValue( count, (int)StormEventDataTypeEnum.IDFStormEventType );
                    collectionFieldStormIdentifier.SetValue( count, names.Length > 5 ? names[ 5 ] : Guid.NewGuid().ToString() );
                    collectionReturnPeriod.SetValue( count, 10 );

                    count = idfs.Add();
                    collectionFieldStormEventType.SetValue( count, (int)StormEventDataTypeEnum.IDFStormEventType );
                    collectionFieldStormIdentifier.SetValue( count, names.Length > 6 ? names[ 6 ] : Guid.NewGuid().ToString() );
                    collectionReturnPeriod.SetValue( count, 20 );

                    count = idfs.Add();
                    collectionFieldStormEventType.SetValue( count, (int)StormEventDataTypeEnum.IDFStormEventType );
                    collectionFieldStormIdentifier.SetValue( count, names.Length > 7 ? names[ 7 ] : Guid.NewGuid().ToString() );
                    collectionReturnPeriod.SetValue( count, 25 );

                    count = idfs.Add();
                    collectionFieldStormEventType.SetValue( count, (int)StormEventDataTypeEnum.IDFStormEventType );
                    collectionFieldStormIdentifier.SetValue( count, names.Length > 8 ? names[ 8 ] : Guid.NewGuid().ToString() );
                    collectionReturnPeriod.SetValue( count, 30 );

                    count = idfs.Add();
                    collectionFieldStormEventType.SetValue( count, (int)StormEventDataTypeEnum.IDFStormEventType );
                    collectionFieldStormIdentifier.SetValue( count, names.Length > 9 ? names[ 9 ] : Guid.NewGuid().ToString() );
                    collectionReturnPeriod.SetValue( count, 50 );

                    // With exactly eleven saved identifiers, the rows up to 50 reuse names[0] to
                    // names[9], the 75 row gets a new guid and the 100 row takes names[10]. With
                    // any other count the 75 row takes names[10] and the 100 row names[11] when
                    // present, else new guids.
                    if ( names.Length == 11 )
                    {
                        count = idfs.Add();
                        collectionFieldStormEventType.SetValue( count, (int)StormEventDataTypeEnum.IDFStormEventType );
                        collectionFieldStormIdentifier.SetValue( count, Guid.NewGuid().ToString() );
                        collectionReturnPeriod.SetValue( count, 75 );

                        count = idfs.Add();
                        collectionFieldStormEventType.SetValue( count, (int)StormEventDataTypeEnum.IDFStormEventType );
                        collectionFieldStormIdentifier.SetValue( count, names.Length > 10 ? names[ 10 ] : Guid.NewGuid().ToString() );
                        collectionReturnPeriod.SetValue( count, 100 );
                    }
                    else
                    {
                        count = idfs.Add();
                        collectionFieldStormEventType.SetValue( count, (int)StormEventDataTypeEnum.IDFStormEventType );
                        collectionFieldStormIdentifier.SetValue( count, names.Length > 10 ? names[ 10 ] : Guid.NewGuid().ToString() );
                        collectionReturnPeriod.SetValue( count, 75 );

                        count = idfs.Add();
                        collectionFieldStormEventType.SetValue( count, (int)StormEventDataTypeEnum.IDFStormEventType );
                        collectionFieldStormIdentifier.SetValue( count, names.Length > 11 ? names[ 11 ] : Guid.NewGuid().ToString() );
                        collectionReturnPeriod.SetValue( count, 100 );
                    }

                    // IsLoading is raised while durations are added and lowered in finally, so the
                    // flag is reset even if an AddDuration call throws.
                    idfCollection.IsLoading = true;
                    try
                    {
                        // Twenty-one durations are added in ascending order, from 5/60 (about
                        // 0.0833) through 10/60, 15/60 and 30/60 to whole values from 1 up to 168.
                        idfCollection.AddDuration( 5.0f / 60.0);
                        idfCollection.AddDuration( 10.0f / 60.0);
                        idfCollection.AddDuration( 15.0f / 60.0);
                        idfCollection.AddDuration( 30.0f / 60.0);
                        idfCollection.AddDuration( 1 );
                        idfCollection.AddDuration( 2 );
                        idfCollection.AddDuration( 3 );
                        idfCollection.AddDuration( 4 );
                        idfCollection.AddDuration( 6 );
                        idfCollection.AddDuration( 8 );
                        idfCollection.AddDuration( 10 );
                        idfCollection.AddDuration( 12 );
                        idfCollection.AddDuration( 16 );
                        idfCollection.AddDuration( 24 );
                        idfCollection.AddDuration( 36 );
                        idfCollection.AddDuration( 48 );
                        idfCollection.AddDuration( 72 );
                        idfCollection.AddDuration( 96 );
                        idfCollection.AddDuration( 120 );
                        idfCollection.AddDuration( 144 );
                        idfCollection.AddDuration( 168 );
                    }
                    finally
                    {
                        idfCollection.IsLoading = false;
                    }
                    // Writing the edited list back to the group's "StormEventsCollection" field
                    // stores the recreated rows.
                    field1.SetValue( stormEventGroupID, idfs );
                }
                // Load runs after any rebuild on every pass through this branch, so the manager
                // reflects the group's stored rows before isLoaded is set.
                idfCollection.Load( stormEventGroupID );
                isLoaded = true;
            }
            return isLoaded;
        }

        /// <summary>
        /// Returns the ElementID of the storm event group whose collection holds a row with the
        /// given identifier string, or 0 when no row matches. An empty collection list manager only
        /// supplies the identifier field object for the filter. The cross-element manager is built
        /// already filtered, so row 0 holds the first match.
        /// </summary>
        public static int GetStormEventIdForGuid( IDomainDataSet domainDataSet, string guid )
        {
            ISupportElementManager stormEventGroupManager = domainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );
            ICollectionField collectionField = stormEventGroupManager.SupportElementField( "StormEventsCollection" ) as ICollectionField;
            ICollectionFieldListManager collectionFieldListManager = collectionField.GetEmptyCollectionFieldListManager();

            IField stormGuidField = collectionFieldListManager.Field( "StormEventsCollection_StormIdentifier" );
            FilterContextCollection filterContextCollection = new FilterContextCollection();
            filterContextCollection.Add( stormGuidField, ComparisonOperator.EqualTo, guid );
            ICrossElementFieldListManager crossElementFieldListManager = stormEventGroupManager.CrossElementFieldListManager( "StormEventsCollection",
                new SortContextCollection(), filterContextCollection );

            IField idField = crossElementFieldListManager.Field( "ElementID" );
            // A DBNull ElementID at row 0 means the filter matched nothing.
            if ( idField.GetValue( 0 ) != DBNull.Value )
            {
                return (int)idField.GetValue( 0 );
            }
            return 0;
        }

        /// <summary>
        /// Builds the formatter used for return period text: Years for its unit arguments, format
        /// "f" and zero decimal digits to start with. AdjustDecimalDigits changes the digit count
        /// per value before each use, and the display name is looked up through TextManager from
        /// the Time_Long formatter name.
        /// </summary>
        public static NumericFormatter NewTimeLongFormatter()
        {
            return new NumericFormatter( 1,
                                         NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Time_Long ),
                                         Unit.Years,
                                         "f",
                                         0,
                                         Unit.Years,
                                         Unit.Years,
                                         true,
                                         TextManager.Current[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Time_Long ) ] );
        }

        /// <summary>
        /// Sets the formatter's decimal digits to the number of digits after the decimal point in
        /// rp, or to 0 for a whole number. For example, rp = 2.5 gives "2.5", dot = 1 and length 3,
        /// so numLength = 2 and DecimalDigits = 1; rp = 10 gives 0.
        /// </summary>
        public static void AdjustDecimalDigits( NumericFormatter formatter, double rp )
        {
            // The whole-number test formats and parses with the invariant culture, so "." is the
            // decimal separator it sees.
            if ( !StringLibrary.IsWholeNumber( rp.ToString( CultureInfo.InvariantCulture ), CultureInfo.InvariantCulture.NumberFormat ) )
            {
                int dot = rp.ToString().IndexOf( "." );
                int numLength = rp.ToString().Length - dot;
                formatter.DecimalDigits = numLength - 1;
            }
            else
            {
                formatter.DecimalDigits = 0;
            }
        }

        /// <summary>
        /// Lists storm events of every type: with an empty type array no filter string is built.
        /// </summary>
        public static IList AvailableStormEvents( IDomainDataSet domainDataSet )
        {
            StormEventDataTypeEnum[] stormEventTypes = new StormEventDataTypeEnum[ ] { };
            return AvailableStormEvents( domainDataSet, stormEventTypes );
       }

        /// <summary>
        /// Returns one DictionaryEntryEx per storm event, with the display label as key and the
        /// identifier as a guid string as value. Entries are sorted by group ElementID and then by
        /// return event. When stormEventTypes is non-empty, only events of those types are kept.
        /// </summary>
        public static IList AvailableStormEvents( IDomainDataSet domainDataSet, StormEventDataTypeEnum[] stormEventTypes )
        {
            ISupportElementManager stormEventGroupManager = domainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );
            IField labelField = stormEventGroupManager.ModelingElementField( "Label" );
            IField stormEventGroupType = stormEventGroupManager.SupportElementField( "StormEventGroupType" );
            // Group labels and group types are fetched once as dictionaries keyed by group ID, and
            // NewStormEventLabel indexes them per row.
            IHmIDToObjectDictionary labels = labelField.GetValues() as IHmIDToObjectDictionary;
            IHmIDToObjectDictionary stormEventGroupTypes = stormEventGroupType.GetValues() as IHmIDToObjectDictionary;
            ICrossElementFieldListManager stormEvents = stormEventGroupManager.CrossElementFieldListManager( "StormEventsCollection",
                new SortContextCollection(), new FilterContextCollection() );
            IList filteredRecords = new ArrayList();

            IField idField = stormEvents.Field( "ElementID" );
            IField dataGuidField = stormEvents.Field( "StormEventsCollection_StormIdentifier" );
            IField labelField2 = stormEvents.Field( "StormEventsCollection_Label" );
            IField dataType = stormEvents.Field( "StormEventType" );
            // This field is passed to NewStormEventLabel as its storm source field. Its text
            // becomes the label for rows with a blank label and replaces the row label for
            // StormSource groups.
            IField curveLibraryGuid = stormEvents.Field( "StormEvent_DimensionlessCurveLibraryGUID" );
            IUnitizedField returnEventField = stormEvents.Field( "StormEventsCollection_ReturnEvent" ) as IUnitizedField;

            // Apply filter to types of storm events being collected.
            FilterContextCollection filterContext = new FilterContextCollection();
            // The type filter is a SQL-like string of OR-joined equality tests. For example, types
            // with values 1 and 3 give "StormEventType = 1 OR StormEventType = 3".
            string additionalFilterString = string.Empty;

            // Cycle through the list of types of StormEvents requested.
            for ( int i = 0; i < stormEventTypes.Length; i++ )
            {
                // The separator goes before every term except the first.
                if ( i > 0 && i < stormEventTypes.Length )
                {
                    additionalFilterString += " OR ";
                }
                additionalFilterString += "StormEventType = " + ( (int)stormEventTypes[ i ] ).ToString();
                // The map ties the "StormEventType" name used in the filter text to the field it
                // refers to. It is assigned on each pass, always to the same field.
                filterContext.AdditionalFilterStringToFieldsMap[ "StormEventType" ] = dataType;
            }

            // With no types requested the filter text stays empty and every event is returned.
            if ( additionalFilterString.Length > 0 )
            {
                filterContext.AdditionalFilterSQL = additionalFilterString;
            }

            SortContextCollection sortContext = new SortContextCollection();
            // Sorting by group ID first keeps each group's events together, ordered by return
            // event within the group.
            sortContext.Add( idField, SortOrder.Ascending );
            sortContext.Add( returnEventField, SortOrder.Ascending );
            // The manager was created with empty sort and filter contexts; this reload applies the
            // type filter and the sort.
            stormEvents.Reload( sortContext, filterContext );

            // Return events are read in this working unit when the labels format them.
            returnEventField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
            // The formatter is shared across rows; NewStormEventLabel resets its decimal digits
            // for each return period.
            NumericFormatter formatter = NewTimeLongFormatter();

            // Rows are read until ElementID comes back as DBNull, which ends the loop at the end
            // of the result set.
            for ( int i = 0; idField.GetValue( i ) != DBNull.Value; i++ )
            {
                // GetGuid turns a null or blank identifier into Guid.Empty, whose string then
                // becomes the entry's value. A non-blank string not in guid format makes this call
                // throw.
                Guid guid = GetGuid( (string)dataGuidField.GetValue( i ) );
                string label = NewStormEventLabel( labels, idField, labelField2, curveLibraryGuid, returnEventField, formatter, i, true, stormEventGroupTypes );
                filteredRecords.Add( new DictionaryEntryEx( label, guid.ToString() ) );
            }

            return filteredRecords;
        }

        /// <summary>
        /// Gives the same output shape as the type-filtered overload, but filters on group type.
        /// The matching group IDs are selected first, and the cross-element manager is then limited
        /// to those IDs. Each entry's value is the stored identifier's string, not passed through
        /// GetGuid, and no sort order is set here.
        /// </summary>
        public static IList AvailableStormEvents( IDomainDataSet domainDataSet, StormEventGroupTypeEnum[] stormEventGroupTypes )
        {
            ISupportElementManager stormEventGroupManager = domainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );
            IField labelField = stormEventGroupManager.ModelingElementField( "Label" );
            IHmIDToObjectDictionary labels = labelField.GetValues() as IHmIDToObjectDictionary;
            IList filteredRecords = new ArrayList();

            // The group type field is used both to build the filter and, per row, to look up each
            // group's type for its label.
            IField stormEventGroupType = stormEventGroupManager.SupportElementField( "StormEventGroupType" );

            // Apply filter to types of storm events being collected.
            FilterContextCollection fesfcf = new FilterContextCollection();
            string additionalFilterString = string.Empty;

            // Cycle through the list of types of StormEvents requested.
            for ( int i = 0; i < stormEventGroupTypes.Length; i++ )
            {
                if ( i > 0 && i < stormEventGroupTypes.Length )
                {
                    additionalFilterString += " OR ";
                }
                // Terms are OR-joined as in the type-filtered overload. For example, two group
                // types with values 2 and 4 give "StormEventGroupType = 2 OR StormEventGroupType =
                // 4".
                additionalFilterString += "StormEventGroupType = " + ( (int)stormEventGroupTypes[ i ] ).ToString();
                // The map ties the field's name to the field, so the filter text can refer to it.
                fesfcf.AdditionalFilterStringToFieldsMap[ stormEventGroupType.Name ] = stormEventGroupType;
            }

            if ( additionalFilterString.Length > 0 )
            {
                fesfcf.AdditionalFilterSQL = additionalFilterString;
            }

            // The selected ID collection is disposed when the block ends. When no group matches,
            // the list is returned empty.
            using ( HmIDCollection filteredIDS = stormEventGroupManager.SelectElementIDs( new SortContextCollection(), fesfcf ) as HmIDCollection )
            {
                if ( filteredIDS.Count > 0 )
                {
                    FilterContextCollection fcf = new FilterContextCollection();
                    // IdsToFilter limits the cross-element rows to storm events of the selected
                    // groups.
                    fcf.IdsToFilter = filteredIDS;
                    ICrossElementFieldListManager stormEvents = stormEventGroupManager.CrossElementFieldListManager( "StormEventsCollection",
                        new SortContextCollection(), fcf );

                    IField idField = stormEvents.Field( "ElementID" );
                    IField dataGuidField = stormEvents.Field( "StormEventsCollection_StormIdentifier" );
                    IField labelField2 = stormEvents.Field( "StormEventsCollection_Label" );
                    IField dataType = stormEvents.Field( "StormEventType" );
                    IUnitizedField returnPeriod = stormEvents.Field( "StormEventsCollection_ReturnEvent" ) as IUnitizedField;
                    // End collection of StormEvent types requested.

                    returnPeriod.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
                    NumericFormatter formatter = NewTimeLongFormatter();

                    // Labels come from the overload without a storm source field, so StormSource
                    // groups and rows with a blank label get the plain list-item form.
                    for ( int i = 0; idField.GetValue( i ) != DBNull.Value; i++ )
                    {
                        // The group type dictionary is fetched again from the field for each row.
                        string label = NewStormEventLabel( labels, idField, labelField2, returnPeriod, formatter, i, true, stormEventGroupType.GetValues() as IHmIDToObjectDictionary );
                        filteredRecords.Add( new DictionaryEntryEx( label, ( dataGuidField.GetValue( i ) ).ToString() ) );
                    }
                }
            }
            return filteredRecords;
        }

        /// <summary>
        /// Creates a new storm event label.
        /// </summary>
        /// <param name="domainDataSet">dataset</param>
        /// <param name="guid">guid of the storm event</param>
        /// <returns>The description/label of the storm event given the guid specified.</returns>
        public static string NewStormEventLabelFor( IDomainDataSet domainDataSet, string guid )
        {
            // Returns the display label of the storm event whose identifier equals guid, or guid
            // itself when none matches. The cross-element manager is reloaded with an identifier
            // filter, so row 0 is the match. Labels come from the overload without a storm source
            // field.
            StormEventDataTypeEnum[] empty = new StormEventDataTypeEnum[ ] { };

            ISupportElementManager stormEventGroupManager = domainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );
            IField labelField = stormEventGroupManager.ModelingElementField( "Label" );
            IField stormEventGroupType = stormEventGroupManager.SupportElementField( "StormEventGroupType" );
            IHmIDToObjectDictionary labels = labelField.GetValues() as IHmIDToObjectDictionary;
            IHmIDToObjectDictionary stormEventGroupTypes = stormEventGroupType.GetValues() as IHmIDToObjectDictionary;
            ICrossElementFieldListManager stormEvents = stormEventGroupManager.CrossElementFieldListManager( "StormEventsCollection",
                new SortContextCollection(), new FilterContextCollection() );
            IList filteredRecords = new ArrayList();

            IField idField = stormEvents.Field( "ElementID" );
            IField dataGuidField = stormEvents.Field( "StormEventsCollection_StormIdentifier" );
            IField labelField2 = stormEvents.Field( "StormEventsCollection_Label" );
            IField dataType = stormEvents.Field( "StormEventType" );

            FilterContextCollection filterContext = new FilterContextCollection();
            filterContext.Add( dataGuidField, ComparisonOperator.EqualTo, guid );
            // After this reload only rows with the given identifier remain in the manager.
            stormEvents.Reload( new SortContextCollection(), filterContext );

            IUnitizedField returnEventField = stormEvents.Field( "StormEventsCollection_ReturnEvent" ) as IUnitizedField;
            returnEventField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
            NumericFormatter formatter = NewTimeLongFormatter();

            // The index stays 0 because the filter leaves the match in the first row.
            int index = 0;
            if ( idField.GetValue( 0 ) != DBNull.Value )
            {
                return NewStormEventLabel( labels, idField, labelField2, returnEventField, formatter, index, true, stormEventGroupTypes );
            }
            // With no match, the caller gets the identifier string back unchanged as the label.
            return guid;
        }

        /// <summary>
        /// Builds a storm event's display text through TextManager templates. A blank row label
        /// gives "StormEventListItem" with the group label and return period, or the storm source
        /// text when that field is supplied. Otherwise, with checkGroupType, IDF curve equation and
        /// polynomial log groups give "StormEventGroupLabel" with group label, row label and return
        /// period. RainFile groups give "StormEventGroupLabelRainFile" with group label and row
        /// label. All other cases fall back to the list-item form.
        /// </summary>
        public static string NewStormEventLabel( IHmIDToObjectDictionary labels, IField idField, IField labelField, IField stormSourceField, IUnitizedField returnEventField, NumericFormatter formatter, int index, bool checkGroupType, IHmIDToObjectDictionary stormEventGroupTypes )
        {
            double returnEvent = returnEventField.GetDoubleValue( index );
            // The shared formatter's digits are set for this value, so 2.5 prints with one decimal
            // and 10 with none.
            AdjustDecimalDigits( formatter, returnEvent );
            string id = (string)labelField.GetValue( index );
            // The return period text with its suffix is built up front, even for branches that do
            // not use it.
            string rp = TextManager.Current[ "ReturnPeriodWithSuffix", formatter.StringFromDoubleUnit( returnEvent, Unit.Years ) ];
            string label = string.Empty;

            if ( id.Trim().Length == 0 )
            {//use LABEL
                // With no storm source field, the group's own label, keyed by the row's ElementID,
                // stands in for the blank row label.
                if ( stormSourceField == null )
                {
                    id = (string)labels[ (int)idField.GetValue( index ) ];
                    label = TextManager.Current[ "StormEventListItem", id, rp ];
                }//use STORM SRC
                else
                {
                    // With a storm source field supplied, its text at this row becomes the whole
                    // label.
                    label = (string)stormSourceField.GetValue( index );
                }
            }
            else
            {
                bool useGroupLabel = false;
                bool useRainFileName = false;
                bool useStormSourceField = false;
                if ( checkGroupType )
                {
                    // The group type is looked up by the row's ElementID, so stormEventGroupTypes
                    // needs an entry for every group present in idField.
                    StormEventGroupTypeEnum theGroupType = (StormEventGroupTypeEnum)stormEventGroupTypes[ (int)idField.GetValue( index ) ];
                    switch ( theGroupType )
                    {
                        case StormEventGroupTypeEnum.IdfCurveEquationType:
                        case StormEventGroupTypeEnum.IdfPolynomialLogType:
                        {
                            useGroupLabel = true;
                        }break;
                        case StormEventGroupTypeEnum.RainFile:
                        {
                            useRainFileName = true;
                            useGroupLabel = true;
                            break;
                        }
                        case StormEventGroupTypeEnum.StormSource:
                        {
                            useStormSourceField = true;
                            break;
                        }
                        default:
                        {
                            useGroupLabel = false;
                            break;
                        }
                    }
                }

                // A StormSource group switches to the rain-file form, with the storm source text
                // in place of the row label, only when a source field was passed. Without one,
                // useGroupLabel stays false and the list-item form is used.
                if ( useStormSourceField && stormSourceField != null )
                {
                    useRainFileName = true;
                    useGroupLabel = true;
                    id = (string)stormSourceField.GetValue( index );
                }

                if ( useGroupLabel )
                {
                    if ( !useRainFileName )
                    {//use LABEL (_RP_YEARS)
                        // Example: group label "G", row label "R" and a 10-year return period fill
                        // the three placeholders of the "StormEventGroupLabel" template in that
                        // order.
                        label = TextManager.Current[ "StormEventGroupLabel", (string)labels[ (int)idField.GetValue( index ) ], id, rp ];
                    }//use LABEL (RAINFILENAME)
                    else
                    {
                        // The rain-file form leaves out the return period and shows the group
                        // label and the row label or storm source text.
                        label = TextManager.Current[ "StormEventGroupLabelRainFile", (string)labels[ (int)idField.GetValue( index ) ], id ];
                    }
                }
                else
                {
                    // The list-item form replaces the row label with the group's label, so rows of
                    // the same group differ only by return period.
                    id = (string)labels[ (int)idField.GetValue( index ) ];
                    label = TextManager.Current[ "StormEventListItem", id, rp ];
                }
            }
            return label;
        }

        /// <summary>
        /// Same as the full overload with no storm source field. Blank row labels therefore use the
        /// group label, and StormSource groups get the list-item form.
        /// </summary>
        public static string NewStormEventLabel( IHmIDToObjectDictionary labels, IField idField, IField labelField, IUnitizedField returnEventField, NumericFormatter formatter, int index, bool checkGroupType, IHmIDToObjectDictionary stormEventGroupTypes )
        {
            return NewStormEventLabel( labels, idField, labelField, null, returnEventField, formatter, index, checkGroupType, stormEventGroupTypes );
        }

        /// <summary>
        /// Variant keyed by a known group id instead of reading ElementID from a field. It has no
        /// storm source case, so StormSource groups take the default list-item form. Blank row
        /// labels are replaced by labels[id].
        /// </summary>
        public static string NewStormEventLabel( IHmIDToObjectDictionary labels, int id, IField labelField, IUnitizedField returnEventField, NumericFormatter formatter, int index, bool checkGroupType, IHmIDToObjectDictionary stormEventGroupTypes )
        {
            double returnEvent = returnEventField.GetDoubleValue( index );
            AdjustDecimalDigits( formatter, returnEvent );
            string curveID = (string)labelField.GetValue( index );
            string rp = TextManager.Current[ "ReturnPeriodWithSuffix", formatter.StringFromDoubleUnit( returnEvent, Unit.Years ) ];
            string label = string.Empty;

            if ( curveID.Trim().Length == 0 )
            {
                // The blank row label is replaced by the group label for the list-item text.
                curveID = (string)labels[ id ];
                label = TextManager.Current[ "StormEventListItem", curveID, rp ];
            }
            else
            {
                bool useGroupLabel = false;
                bool useRainFileName = false;
                if ( checkGroupType )
                {
                    // The group type comes straight from the passed id, so every row labelled
                    // through this overload is treated as part of that one group.
                    StormEventGroupTypeEnum theGroupType = (StormEventGroupTypeEnum)stormEventGroupTypes[ id ];
                    switch ( theGroupType )
                    {
                        case StormEventGroupTypeEnum.IdfCurveEquationType:
                        case StormEventGroupTypeEnum.IdfPolynomialLogType:
                            {
                                useGroupLabel = true;
                            } break;
                        case StormEventGroupTypeEnum.RainFile:
                            {
                                useRainFileName = true;
                                useGroupLabel = true;
                            } break;
                        default:
                            {
                                useGroupLabel = false;
                            } break;
                    }
                }

                if ( useGroupLabel )
                {
                    if ( !useRainFileName )
                    {//use LABEL (_RP_YEARS)
                        label = TextManager.Current[ "StormEventGroupLabel", (string)labels[ id ], curveID, rp ];
                    }//use LABEL (RAINFILENAME)
                    else
                    {
                        label = TextManager.Current[ "StormEventGroupLabelRainFile", (string)labels[ id ], curveID ];
                    }
                }
                else
                {
                    curveID = (string)labels[ id ];
                    label = TextManager.Current[ "StormEventListItem", curveID, rp ];
                }
            }
            return label;
        }

        /// <summary>
        /// Variant that takes the return period value itself rather than reading it from a field,
        /// so labelField only supplies the row label. The rules match the int-id overload. IDF
        /// curve equation and polynomial log groups get group label, row label and return period.
        /// RainFile groups get group label and row label. Any other case gets the list-item form.
        /// </summary>
        public static string NewStormEventLabel( IHmIDToObjectDictionary labels, int id, IField labelField, double rp, NumericFormatter formatter, int index, bool checkGroupType, IHmIDToObjectDictionary stormEventGroupTypes )
        {
            // The digits are set from the passed value, e.g. 0.5 prints with one decimal.
            AdjustDecimalDigits( formatter, rp );
            string curveID = (string)labelField.GetValue( index );
            string returnPeriod = TextManager.Current[ "ReturnPeriodWithSuffix", formatter.StringFromDoubleUnit( rp, Unit.Years ) ];
            string label = string.Empty;

            if ( curveID.Trim().Length == 0 )
            {
                curveID = (string)labels[ id ];
                label = TextManager.Current[ "StormEventListItem", curveID, returnPeriod ];
            }
            else
            {
                // The flag marks that one of the group-label forms applies.
                bool done = false;
                bool useRainFileName = false;
                if ( checkGroupType )
                {
                    StormEventGroupTypeEnum theGroupType = (StormEventGroupTypeEnum)stormEventGroupTypes[ id ];
                    switch ( theGroupType )
                    {
                        case StormEventGroupTypeEnum.IdfCurveEquationType:
                        case StormEventGroupTypeEnum.IdfPolynomialLogType:
                            {
                                done = true;
                            } break;
                        case StormEventGroupTypeEnum.RainFile:
                            {
                                useRainFileName = true;
                                done = true;
                            } break;
                        default:
                            {
                                done = false;
                            } break;
                    }
                }

                if ( done )
                {
                    if ( !useRainFileName )
                    {//use LABEL (_RP_YEARS)
                        label = TextManager.Current[ "StormEventGroupLabel", (string)labels[ id ], curveID, returnPeriod ];
                    }//use LABEL (RAINFILENAME)
                    else
                    {
                        label = TextManager.Current[ "StormEventGroupLabelRainFile", (string)labels[ id ], curveID ];
                    }
                }
                else
                {
                    curveID = (string)labels[ id ];
                    label = TextManager.Current[ "StormEventListItem", curveID, returnPeriod ];
                }
            }
            return label;
        }

        /// <summary>
        /// Sets the units directly, with no undo support.
        /// </summary>
        public static void SetDefaultUnits( int id, ISupportElementManager stormEventGroupManager )
        {
            SetDefaultUnits( id, stormEventGroupManager, null );

        }

        /// <summary>
        /// Sets a group's IDF table duration unit to hours and its intensity unit to inches per
        /// hour. With no composite action both fields are written directly and nothing can be
        /// undone. Otherwise each change is made through an undoable action added to
        /// compositeAction, so both revert together.
        /// </summary>
        public static void SetDefaultUnits( int id, ISupportElementManager stormEventGroupManager, CompositeUndoableAction compositeAction )
        {
            IField durationField = stormEventGroupManager.SupportElementField( "TableEquationType_DurationUnit" );
            IField intensityField = stormEventGroupManager.SupportElementField( "TableEquationType_IntensityUnit" );

            if ( compositeAction == null )
            {
                ( (IEditField)durationField ).SetValue( id, (int)UnitConversionManager.UnitIndex.Hours );
                ( (IEditField)intensityField ).SetValue( id, (int)UnitConversionManager.UnitIndex.InchesPerHour );
                return;
            }

            // The duration change is added to the composite before the intensity change.
            new UndoableSupportFieldModifiedAction( (int)SupportElementType.StormEventGroup, id, durationField as IEditField, (int)UnitConversionManager.UnitIndex.Hours, stormEventGroupManager.DomainDataSet ).DoAction( compositeAction );
            new UndoableSupportFieldModifiedAction( (int)SupportElementType.StormEventGroup, id, intensityField as IEditField, (int)UnitConversionManager.UnitIndex.InchesPerHour, stormEventGroupManager.DomainDataSet ).DoAction( compositeAction );
        }

        /// <summary>
        /// Appends six depth storm rows to group id, for return periods 2, 5, 10, 25, 50 and 100.
        /// Each row gets a new guid string, the given storm type, the cumulative depth type and
        /// start, increment and end times of 0. Each label is the return period text, e.g. 25 fills
        /// the "ReturnPeriodWithSuffix" template with "25" formatted with zero decimals.
        /// </summary>
        public static void AddDefaultDepthStorms( int id, ISupportElementManager stormEventGroupManager, StormEventDataTypeEnum stormEventType )
        {
            double[] rps = new double[] { 2, 5, 10, 25, 50, 100 };

            ICrossElementFieldListManager stormEvents = stormEventGroupManager.CrossElementFieldListManager( "StormEventsCollection",
                new SortContextCollection(), new FilterContextCollection() );
            // Setting the active element makes Add place new rows in group id on this
            // cross-element manager.
            stormEvents.ActiveElementID = id;
            IEditField labelField = stormEvents.Field( "StormEventsCollection_Label" ) as IEditField;
            IEditField returnPeriodField = stormEvents.Field( "StormEventsCollection_ReturnEvent" ) as IEditField;
            IEditField dataGuidField = stormEvents.Field( "StormEventsCollection_StormIdentifier" ) as IEditField;
            IEditField dataType = stormEvents.Field( "StormEventType" ) as IEditField;
            IEditField depthType = stormEvents.Field( "StormEventDepthType" ) as IEditField;
            // The time fields are switched to seconds for writing. The finally block puts each
            // back to its storage unit, so they are not left in seconds after the method or after
            // a throw.
            IEditField startTime = stormEvents.Field( "StormEvent_StartTime" ) as IEditField;
            (startTime as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            IEditField increment = stormEvents.Field( "StormEvent_Increment" ) as IEditField;
            (increment as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            IEditField endTime = stormEvents.Field( "StormEvent_EndTime" ) as IEditField;
            (endTime as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

            try
            {
                // The formatter keeps zero decimal digits because every return period in the list
                // is whole and AdjustDecimalDigits is not called.
                NumericFormatter formatter = NewTimeLongFormatter();
                for ( int i = 0; i < rps.Length; i++ )
                {
                    // Add returns the new row's index, which every SetValue in this pass uses.
                    int newId = stormEvents.Add();
                    returnPeriodField.SetValue( newId, rps[ i ] );
                    labelField.SetValue( newId, TextManager.Current[ "ReturnPeriodWithSuffix", formatter.StringFromDoubleUnit( rps[ i ], Unit.Years ) ] );
                    dataGuidField.SetValue( newId, Guid.NewGuid().ToString() );
                    dataType.SetValue( newId, (int)stormEventType );
                    depthType.SetValue( newId, (int)(StormEventDepthTypeEnum.CumulativeDepthType) );
                    startTime.SetValue( newId, 0.0 );
                    increment.SetValue( newId, 0.0 );
                    endTime.SetValue( newId, 0.0 );
                }
            }
            finally
            {
                (startTime as IUnitizedField).WorkingUnitIndex = (startTime as IUnitizedField).StorageUnitIndex;
                (increment as IUnitizedField).WorkingUnitIndex = (increment as IUnitizedField).StorageUnitIndex;
                (endTime as IUnitizedField).WorkingUnitIndex = (endTime as IUnitizedField).StorageUnitIndex;
            }
        }

        /// <summary>
        /// Creates a set of default storms to copy from.
        /// </summary>
        /// <param name="id">ID of the storm event group to add the storms to.</param>
        /// <param name="stormEventGroupManager">Manager that holds the storm event group records, this ID called.</param>
        public static void AddDefaultStorms( int id, ISupportElementManager stormEventGroupManager )
        {
            // Appends three IDF storm rows to group id, with return periods 2, 5 and 10. Each gets
            // a new guid, a return-period label and four IDF curve durations of 5, 15, 30 and 60,
            // read in hours. Each row's nested curve list is written back to that row, and the
            // whole collection is written back to the group at the end; these SetValue calls are
            // how the additions are stored.
            double[] rps = new double[] { 2, 5, 10 };
            double[] durs = new double[] { 5, 15, 30, 60 };

            IEditField field = stormEventGroupManager.SupportElementField( "StormEventsCollection" ) as IEditField;
            ICollectionFieldListManager stormEvents = field.GetValue( id ) as ICollectionFieldListManager;
            IEditField returnPeriodField = stormEvents.Field( "StormEventsCollection_ReturnEvent" ) as IEditField;
            ( (IUnitizedField)returnPeriodField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
            IEditField dataGuidField = stormEvents.Field( "StormEventsCollection_StormIdentifier" ) as IEditField;
            IEditField labelField = stormEvents.Field( "StormEventsCollection_Label" ) as IEditField;
            IEditField dataType = stormEvents.Field( "StormEventType" ) as IEditField;
            IEditField stormEventDataField = stormEvents.Field( "IDFCurve" ) as IEditField;

            NumericFormatter formatter = NewTimeLongFormatter();
            for ( int j = 0; j < rps.Length; j++ )
            {
                int index = stormEvents.Add();
                returnPeriodField.SetValue( index, rps[ j ] );
                dataGuidField.SetValue( index, Guid.NewGuid() );
                labelField.SetValue( index, TextManager.Current[ "ReturnPeriodWithSuffix", formatter.StringFromDoubleUnit( rps[ j ], Unit.Years ) ] );
                dataType.SetValue( index, (int)StormEventDataTypeEnum.IDFStormEventType );

                // Each new row's "IDFCurve" field yields its own nested list manager, which
                // receives the durations before it is stored back on the row.
                ICollectionFieldListManager idfData = (ICollectionFieldListManager)stormEventDataField.GetValue( index );
                IEditField idfDataTimeField = idfData.Field( "IDFCurve_IDFTime" ) as IEditField;
                ( (IUnitizedField)idfDataTimeField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                // Each duration becomes one nested curve row, so every storm gets four curve
                // points, at durations 5 to 60.
                for ( int k = 0; k < durs.Length; k++ )
                {
                    int dataIndex = idfData.Add();
                    idfDataTimeField.SetValue( dataIndex, durs[ k ] );
                }

                stormEventDataField.SetValue( index, idfData );
            }

            // Writing the collection back to the group's field stores all three new rows with
            // their curves.
            field.SetValue( id, stormEvents );
        }

        /// <summary>
        /// Shortcut for a full import: submodelImport is false, so IDF table groups are left
        /// untouched.
        /// </summary>
        public static void ProcessPostImportStormData( IDomainDataSet domainDataSet, NumericPresentationManager npm,
            IProgressIndicator progressIndicator, IProject project )
        {
            ProcessPostImportStormData( domainDataSet, npm, false, progressIndicator, project );
        }

        /// <summary>
        /// Recomputes IDF data for every storm event group in the data set.
        /// </summary>
        public static void ProcessPostImportStormData( IDomainDataSet domainDataSet, NumericPresentationManager npm,
            bool submodelImport, IProgressIndicator progressIndicator, IProject project )
        {
            ISupportElementManager stormEventGroupManager = domainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );
            HmIDCollection ids = stormEventGroupManager.ElementIDs();

            UpdateIDFCurves( domainDataSet, npm, submodelImport, progressIndicator,
                stormEventGroupManager, ids, project );
        }

        /// <summary>
        /// Walks the given group IDs, one progress step each, and recomputes stored IDF data by
        /// group type. Hydro35, IDF curve equation, IDF log polynomial, table equation and flood
        /// estimation groups are recomputed. IDF table groups only have duplicate return periods
        /// removed, and only on a submodel import; other types are skipped. The progress task is
        /// ended in finally, so the indicator closes even if a group throws.
        /// </summary>
        public static void UpdateIDFCurves( IDomainDataSet domainDataSet, NumericPresentationManager npm, bool submodelImport,
            IProgressIndicator progressIndicator, ISupportElementManager stormEventGroupManager, HmIDCollection ids,
            IProject project )
        {
            IField stormEventGroupType = stormEventGroupManager.SupportElementField( "StormEventGroupType" );

            // The task is added and selected before BeginTask sets one step per group.
            progressIndicator.AddTask( TextManager.Current[ "UpdatingStormData" ] );
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask( ids.Count );
            try
            {
                for ( int j = 0; j < ids.Count; j++ )
                {
                    progressIndicator.IncrementStep();
                    // The stored group type is read as an IDFStormEventTreeNodeType value; a type
                    // with no case here is skipped without error.
                    switch ( (IDFStormEventTreeNodeType)stormEventGroupType.GetValue( ids[ j ] ) )
                    {
                        case IDFStormEventTreeNodeType.Hydro35:
                        {
                            ProcessHydro35( domainDataSet, ids[ j ], npm );
                        } break;

                        case IDFStormEventTreeNodeType.IdfCurveEquation:
                        {
                            ProcessIDFCurveEquation( domainDataSet, ids[ j ], npm );
                        } break;

                        case IDFStormEventTreeNodeType.IdfLogPolynomial:
                        {
                            ProcessIDFLogPolynomial( domainDataSet, ids[ j ], npm );
                        } break;

                        case IDFStormEventTreeNodeType.TableEquation:
                        {
                            ProcessTableEquation( domainDataSet, ids[ j ], npm );
                        } break;

                        case IDFStormEventTreeNodeType.IdfTable:
                        {
                            // Duplicate return periods are removed only on a submodel import.
                            if ( submodelImport )
                            {
                                ProcessIdfTable( domainDataSet, ids[ j ], npm );
                            }
                        } break;
                        case IDFStormEventTreeNodeType.FloodEstimationUK:
                        {
                            ProcessFEHUK( domainDataSet, ids[ j ], npm );
                        } break;
                    }
                }
            }
            finally
            {
                progressIndicator.EndTask();
                progressIndicator.Done();
            }
        }
        #endregion

        /// <summary>
        /// Validates times in seconds, formatted with the SimpleTime formatter, with the step
        /// checked against MINIMUM.
        /// </summary>
        public static IList<IUserNotification> ValidateTimes( int elementTypeId, int id, int scenarioId,
            double startTime, double step, double endTime )
        {
            return ValidateTimes( elementTypeId, id, scenarioId, startTime, step, endTime,
                Unit.Seconds, NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.SimpleTime ) );
        }

        /// <summary>
        /// Validates with the step checked against MINIMUM, in the given unit and formatter.
        /// </summary>
        public static IList<IUserNotification> ValidateTimes( int elementTypeId, int id, int scenarioId, double startTime,
            double step, double endTime, Unit timeUnit, string formatterName )
        {
            return ValidateTimes( elementTypeId, id, scenarioId, startTime, step, endTime, timeUnit, formatterName, true );
        }

        /// <summary>
        /// Collects error notifications for a start, step and end time; an empty list means the
        /// times passed every check. For example, start 0, step 60 and end 3600 give no errors.
        /// Start 0, step 7 and end 60 give only the uneven-increment error. Several errors can be
        /// returned together, since the start, step and end checks run independently.
        /// </summary>
        public static IList<IUserNotification> ValidateTimes( int elementTypeId, int id, int scenarioId,
            double startTime, double step, double endTime, Unit timeUnit, string formatterName, bool validateStep )
        {
            IList<IUserNotification> results = new List<IUserNotification>();

            // A negative start time is reported regardless of the other values.
            if ( startTime < 0 )
            {
                results.Add( new CalculationUserNotification( elementTypeId, NotificationLevel.Error, "StartTimeMustBeGreaterThanOrEqualToZero",
                    "PreCalculationSource", id, string.Empty, scenarioId ) );
            }

            // When validateStep is false the only step floor is that it be above zero, and the
            // chain below then skips the MINIMUM test.
            if ( !validateStep && step <= 0 )
            {
                results.Add( new CalculationUserNotification( elementTypeId, NotificationLevel.Error, "StepMustBeGreaterThanOrEqualToZero",
                    "PreCalculationSource", id, string.Empty, scenarioId ) );
            }

            // At most one error comes from this chain. A step below MINIMUM is checked first, then
            // a step larger than the span, then a span that is not a whole number of steps.
            if ( validateStep && step < MINIMUM)
            {
                results.Add( new CalculationUserNotification( elementTypeId, NotificationLevel.Error, "IncrementMustBeGreaterThanOrEqualTo1sec",
                    "PreCalculationSource", id, string.Empty, scenarioId ) );
            }
            else if ( step > endTime - startTime )
            {
                // The step, times and span are passed with their unit and formatter name so the
                // message can display them.
                results.Add( new CalculationUserNotification( elementTypeId, NotificationLevel.Error, "IncrementMustBeLessThanDifferenceEndStartTimes",
                    "PreCalculationSource", id, string.Empty, scenarioId,
                    new object[]{ step, endTime,startTime,endTime-startTime},
                    new Unit[]{timeUnit,timeUnit,timeUnit,timeUnit},
                    new string[]{formatterName,formatterName,formatterName,formatterName}, -1 ));
            }
            else if ( !MathLibrary.EqualsWithinAbsoluteTolerance( System.Math.Abs(System.Math.IEEERemainder(endTime-startTime,step)), 0, 0.00000001 ) )
            {
                // Math.IEEERemainder rounds the quotient to the nearest integer, so the remainder
                // is near 0, within 1e-8, only when the span is a whole number of steps. Span 3600
                // with step 60 gives 0. Span 60 with step 7 rounds 8.57 to 9 and gives 60 − 63 =
                // −3, absolute 3, so this error is added.
                results.Add(new CalculationUserNotification(elementTypeId, NotificationLevel.Error, "NonEvenIncrementEndMinusStart",
                    "PreCalculationSource",id,string.Empty, scenarioId,
                    new object[] { step, endTime, startTime, endTime - startTime },
                    new Unit[] { timeUnit, timeUnit, timeUnit, timeUnit },
                    new string[] { formatterName, formatterName, formatterName, formatterName }, -1));
            }

            // The end must exceed the start; only when it does is it also checked against MINIMUM.
            if ( endTime <= startTime )
            {
                results.Add( new CalculationUserNotification( elementTypeId, NotificationLevel.Error, "EndTimeMustBeGreaterThanStartTime",
                    "PreCalculationSource", id, string.Empty, scenarioId ) );
            }
            else if ( endTime < MINIMUM )
            {
                results.Add( new CalculationUserNotification( elementTypeId, NotificationLevel.Error, "EndTimeMustBeGreaterThanOrEqualTo1sec",
                    "PreCalculationSource", id, string.Empty, scenarioId ) );
            }

            return results;
        }

        /// <summary>
        /// Returns the total rainfall depth of the storm event with the given identifier. It
        /// returns 0 when no event matches or the event's type is neither depth nor intensity. The
        /// group is found through a filtered cross-element manager, and the event's position within
        /// that group's own collection is then found by comparing identifier strings.
        /// </summary>
        public static double GetStormEventDepth( IDomainDataSet domainDataSet, string stormEventGuid )
        {
            ISupportElementManager stormEventGroupManager = domainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );
            ICollectionField collectionField = stormEventGroupManager.SupportElementField( "StormEventsCollection" ) as ICollectionField;
            ICollectionFieldListManager collectionFieldListManager = collectionField.GetEmptyCollectionFieldListManager();

            IField stormGuidField = collectionFieldListManager.Field( "StormEventsCollection_StormIdentifier" );
            FilterContextCollection filterContextCollection = new FilterContextCollection();
            filterContextCollection.Add( stormGuidField, ComparisonOperator.EqualTo, stormEventGuid );
            ICrossElementFieldListManager crossElementFieldListManager = stormEventGroupManager.CrossElementFieldListManager( "StormEventsCollection",
                new SortContextCollection(), filterContextCollection );

            IField idField = crossElementFieldListManager.Field( "ElementID" );
            if ( idField.GetValue( 0 ) != DBNull.Value )
            {
                int id = (int)idField.GetValue( 0 );
                // The group's own collection supplies the nested depth or intensity lists at the
                // event's position.
                ICollectionFieldListManager dataRecord = (ICollectionFieldListManager) collectionField.GetValue( id );
                IField guid = dataRecord.Field( "StormEventsCollection_StormIdentifier" );
                IField depthType = crossElementFieldListManager.Field( "StormEventDepthType" );
                IField dataType = crossElementFieldListManager.Field( "StormEventType" );
                IDictionary dic = guid.GetValues();
                int index = 0;
                // The index stays 0 when no identifier in the group matches.
                for ( int i = 0; i < dic.Count; i++ )
                {
                    if ( dic[ i ].ToString().Equals( stormEventGuid ) )
                    {
                        index = i;
                        break;
                    }
                }

                // Type, depth type and increment are read from row 0 of the filtered cross-element
                // view, which is the matched event.
                StormEventDataTypeEnum type = (StormEventDataTypeEnum)dataType.GetValue( 0 );
                switch ( type )
                {
                    case StormEventDataTypeEnum.DepthStormEventType:
                        {
                            StormEventDepthTypeEnum stormEventDepthType = (StormEventDepthTypeEnum)depthType.GetValue( 0 );
                            // The event's depth list and its depth type go to GetTotalDepth, which
                            // adds the values or takes the last one.
                            return GetTotalDepth( dataRecord.Field( "StormEventDepths" ).GetValue( index ) as ICollectionFieldListManager, stormEventDepthType );
                        }
                    case StormEventDataTypeEnum.IntensityStormEventType:
                        {
                            IUnitizedField increment = crossElementFieldListManager.Field( "StormEvent_Increment" ) as IUnitizedField;
                            // The increment is read in minutes and then multiplies each intensity.
                            increment.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
                            double dIncrement = increment.GetDoubleValue( 0 );
                            return GetIntensityDepth( dataRecord.Field( "StormEventIntensities" ).GetValue( index ) as ICollectionFieldListManager, dIncrement );
                        }
                }
            }
            return 0;
        }

        /// <summary>
        /// Sums intensity times increment over every intensity row, with intensities read in inches
        /// per hour. For example, intensities 1 and 2 with increment 5 give 15. An empty list gives
        /// 0.
        /// </summary>
        private static double GetIntensityDepth( ICollectionFieldListManager intensityCollection, double increment )
        {
            IUnitizedField intensityField = intensityCollection.Field( "StormEventIntensities_StormEventIntensity" ) as IUnitizedField;
            intensityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

            double timeInterval = increment;
            double sum = 0;
            for ( int i = 0; i < intensityCollection.Count; i++ )
            {
                sum += intensityField.GetDoubleValue( i ) * timeInterval;
            }
            return sum;
        }

        /// <summary>
        /// Incremental depths are added up; for cumulative depths the last value is the total. For
        /// example, depths 2, 3 and 5 give 10 when incremental and 5 when cumulative. Depths are
        /// read in millimetres, and an empty list or any other depth type gives 0.
        /// </summary>
        private static double GetTotalDepth( ICollectionFieldListManager depthCollection, StormEventDepthTypeEnum depthType )
        {
            IUnitizedField depthField = depthCollection.Field( "StormEventDepths_StormEventDepth" ) as IUnitizedField;
            depthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;

            double sum = 0;
            switch ( depthType )
            {
                case StormEventDepthTypeEnum.IncrementalDepthType:
                    {
                        for ( int i = 0; i < depthCollection.Count; i++ )
                        {
                            sum += depthField.GetDoubleValue( i );
                        }
                        break;
                    }
                case StormEventDepthTypeEnum.CumulativeDepthType:
                    {
                        if ( depthCollection.Count > 0 )
                        {
                            // Only the last row is read, since a cumulative series already holds
                            // the running total.
                            sum = depthField.GetDoubleValue( depthCollection.Count - 1 );
                        }
                        break;
                    }
            }
            return sum;
        }

        /// <summary>
        /// Loads the group's IDF data, recomputes it with a Hydro35 element manager built for the
        /// same group id, then commits the result.
        /// </summary>
        private static void ProcessHydro35( IDomainDataSet domainDataSet, int id, NumericPresentationManager npm )
        {
            IIDFCollectionFieldListManager hydro35 = new IDFCollectionFieldListManager( IDFStormEventTreeNodeType.Hydro35,
                "Hydro35", domainDataSet,
                npm, id, null, null );
            hydro35.Load( id );
            Hydro35ElementManager em = new Hydro35ElementManager( id, domainDataSet );
            hydro35.ComputeHydro35( em );
            hydro35.Commit();
        }

        /// <summary>
        /// Reads the group's duration and intensity units and computes curves from the equation
        /// with them. It then commits the results with SavingResults set, and commits the equation
        /// manager itself after that.
        /// </summary>
        private static void ProcessIDFCurveEquation( IDomainDataSet domainDataSet, int id, NumericPresentationManager npm )
        {
            IIDFCurveCollectionFieldListManager idf = new IDFCurveCollectionFieldListManager( "IDFCurveEquation", domainDataSet,
                npm, id, null, null );
            ISupportElementManager stormEventGroupManager = domainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );
            IField x = stormEventGroupManager.SupportElementField( "TableEquationType_DurationUnit" );
            object unitInt = x.GetValue( id );
            // The unit fields hold integer unit indices that are cast to
            // UnitConversionManager.UnitIndex.
            int ss = (int)x.GetValue( id );
            UnitConversionManager.UnitIndex durationUnit = (UnitConversionManager.UnitIndex)ss;
            IField intensityField = stormEventGroupManager.SupportElementField( "TableEquationType_IntensityUnit" );
            object s2 = intensityField.GetValue( id );
            int i2 = (int)intensityField.GetValue( id );
            UnitConversionManager.UnitIndex intensityUnit = (UnitConversionManager.UnitIndex)i2;

            idf.Compute( durationUnit, intensityUnit );
            IIDFCollectionFieldListManager idfCurves = idf.Results;
            // SavingResults is set before the results manager commits.
            idfCurves.SavingResults = true;
            idfCurves.Commit();
            idf.Commit();
        }

        /// <summary>
        /// Same order as the curve equation case: read units, compute, commit the results with
        /// SavingResults set, then commit the log polynomial manager.
        /// </summary>
        private static void ProcessIDFLogPolynomial( IDomainDataSet domainDataSet, int id, NumericPresentationManager npm )
        {
            IIDFLogPolynomialEquationManager idfLog = new IDFLogPolynomialEquationManager( "IDFLogPolynomial", domainDataSet,
                npm, id, null, null );
            ISupportElementManager stormEventGroupManager = domainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );
            IField durationField = stormEventGroupManager.SupportElementField( "TableEquationType_DurationUnit" );
            UnitConversionManager.UnitIndex durationUnit = (UnitConversionManager.UnitIndex)durationField.GetValue( id );
            IField intensityField = stormEventGroupManager.SupportElementField( "TableEquationType_IntensityUnit" );
            UnitConversionManager.UnitIndex intensityUnit = (UnitConversionManager.UnitIndex)intensityField.GetValue( id );

            idfLog.Compute( durationUnit, intensityUnit );
            IIDFCollectionFieldListManager idfLogPolynomials = idfLog.Results;
            idfLogPolynomials.SavingResults = true;
            idfLogPolynomials.Commit();
            idfLog.Commit();
        }

        /// <summary>
        /// Recomputes a flood estimation group. The compute call takes the group id directly, and
        /// no separate Load or Commit is made here.
        /// </summary>
        private static void ProcessFEHUK( IDomainDataSet domainDataSet, int id, NumericPresentationManager npm )
        {
            IIDFCollectionFieldListManager idf = new IDFCollectionFieldListManager( IDFStormEventTreeNodeType.FloodEstimationUK,
                "FloodEstimationHandbookUK", domainDataSet,
                npm, id, null, null );
            idf.ComputeFloodEstimationHandbookUK( id );
        }

        /// <summary>
        /// Loads the group's stored data, recomputes from the table equation, then commits.
        /// </summary>
        private static void ProcessTableEquation( IDomainDataSet domainDataSet, int id, NumericPresentationManager npm )
        {
            IIDFCollectionFieldListManager idf = new IDFCollectionFieldListManager( IDFStormEventTreeNodeType.TableEquation, "TableEquation",
                domainDataSet, npm, id, null, null );
            idf.Load( id );
            idf.ComputeTableEquation( id );
            idf.Commit();
        }

        /// <summary>
        /// Removes rows whose return period repeats an earlier row, keeping the first, then writes
        /// the collection back to the group. For example, return periods 2, 5, 2, 10 and 5 keep
        /// rows 0, 1 and 3 and delete rows 2 and 4.
        /// </summary>
        private static void ProcessIdfTable( IDomainDataSet domainDataSet, int id, NumericPresentationManager npm )
        {
            ISupportElementManager stormEventGroupManager = domainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );
            IField collectionField = stormEventGroupManager.SupportElementField( "StormEventsCollection" );
            ICollectionFieldListManager dataRecord = (ICollectionFieldListManager)collectionField.GetValue( id );
            // Return periods are compared as read in this working unit.
            IField returnPeriods = dataRecord.Field( "StormEventsCollection_ReturnEvent" );
            ( returnPeriods as IUnitizedField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

            HmIDCollection ids2Delete = new HmIDCollection( dataRecord.Count );
            // Keyed by return period value; only the first row index for each value is recorded.
            IDictionary dic = new Hashtable( dataRecord.Count );
            for ( int i = 0; i < dataRecord.Count; i++ )
            {
                double returnPeriod = (double)returnPeriods.GetValue( i );
                if ( !dic.Contains( returnPeriod ) )
                {
                    dic[ returnPeriod ] = i;
                }
                else
                {
                    ids2Delete.Add( i );
                }
            }
            // Sorting ascending lets the loop below delete from the end.
            ids2Delete.Sort();

            // Deleting from the highest index down keeps the lower indices still to be deleted
            // pointing at the same rows.
            for ( int i = ids2Delete.Count - 1; i > -1; i-- )
            {
                dataRecord.Delete( ids2Delete[ i ] );
            }

            ( collectionField as IEditField ).SetValue( id, dataRecord );
        }

        /// <summary>
        /// Parses a stored identifier. Null or blank gives Guid.Empty, and a string that is not in
        /// a guid format makes the Guid constructor throw FormatException.
        /// </summary>
        private static Guid GetGuid( string stormIdentifier )
        {
            if ( stormIdentifier == null )
            {
                return Guid.Empty;
            }

            // Whitespace-only identifiers count as blank.
            if ( stormIdentifier.Trim().Length == 0 )
            {
                return Guid.Empty;
            }

            return new Guid( stormIdentifier );
        }
    }
}
