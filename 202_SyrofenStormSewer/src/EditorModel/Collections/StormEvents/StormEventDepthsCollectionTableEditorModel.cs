/*
 * Edits the depth rows of one storm event as a two-column table of time and depth, with a chart of
 * depth against time. Field definitions take their start and step from the storm-event model's
 * current element. Whether a cell is read-only follows that element's StormEvent_WasConstructed
 * flag. ChangeIncrement resamples the existing depths onto a new time grid in cumulative form,
 * then clears the table and the TimeField and refills both inside one batch edit.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.StormSewer.EditorModel.Collections.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;

namespace Syrofen.StormSewer.EditorModel.Collections.StormEvents
{
    public class StormEventDepthsCollectionTableEditorModel : StormEventCollectionTableEditorModelBase
    {

        #region Constructors

        public StormEventDepthsCollectionTableEditorModel
        (
            ICollectionFieldListManager aicflm,
            string                      stringName,
            NumericPresentationManager  anpm,
            IDictionary                 adictionaryTimeFields,
            DepthStormEventsCollectionEditorModel		    aeditormodelStormEvents
        )
        : base( aicflm, stringName, anpm, adictionaryTimeFields, aeditormodelStormEvents )
        {
           // The base constructor has already set this flag. The two calls below build the depth
           // and time definitions first and the columns second, because columns look up
           // definitions by name.
           IsInitialized                        = true;
           InitializeFieldDefinitions();
           InitializeColumnDefinitions();
        }

        #endregion


        #region Event Handlers

        /// <summary>
        /// Reads depth values in inches and reads the element's StormEventDepthType, which decides
        /// whether depths are handled as incremental or cumulative.
        /// </summary>
        public override void ChangeIncrement( double adoubleStart, double adoubleIncrement, double adoubleEnd, double adoublePreviousStart, double adoublePreviousIncrement, double adoublePreviousEnd )
        {
            IBindingFieldDefinition fd = this.StormEventElementEditorModel.BindingFieldDefinitionNamed( "StormEventDepthType" );
            StormEventDepthType type = (StormEventDepthType)fd.Value;

            IField fieldDepth           = this.CollectionFieldListManager.Field( "StormEventDepths_StormEventDepth" );
            ((IUnitizedField)fieldDepth).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
            // Depths come from the dictionary's values, in the order that dictionary enumerates
            // them.
            IDictionary hashtable       = fieldDepth.GetValues();
            IList list                  = new ArrayList( hashtable.Values );
            double[] doubleArrayDepths  = (double [])((ArrayList)list).ToArray( typeof( double ) );
            // Records whether the resampled cumulative series must be turned back into increments
            // at the end.
            bool boolAdjustCumul        = type == StormEventDepthType.IncrementalDepth;

            if ( type == StormEventDepthType.IncrementalDepth )
            {
                // Incremental depths are first reversed, so [1, 2, 3] becomes [3, 2, 1], and only
                // then accumulated into a cumulative series.
                double[] doubleReversedArray = new double[ doubleArrayDepths.Length ];
                int intIndex    = doubleArrayDepths.Length - 1;

                for ( int x = 0; x < doubleArrayDepths.Length; x++ )
                {
                    doubleReversedArray[ x ] = doubleArrayDepths[ intIndex ];
                    intIndex--;
                }

                doubleArrayDepths = doubleReversedArray;

                doubleArrayDepths = TimeSeriesLibrary.TranslateIncrementalToCumulative( doubleArrayDepths );
            }
            else // type == StormEventDepthType.CumulativeDepth
            {
                // Cumulative depths are sorted ascending instead of being reversed.
                Array.Sort( doubleArrayDepths );
            }

            IDictionary hashtableTimes          = this.TimeField.GetValues();
            double[]    doubleArrayOldTimes     = (double [])new ArrayList( hashtableTimes.Values ).ToArray( typeof( double ) );
            double[] doubleArrayNewTimes, doubleArrayNewDepths;
            // Old times are sorted ascending, so both arrays are in ascending order before
            // resampling.
            System.Array.Sort( doubleArrayOldTimes );

            //Adjust times and depths to new time step
            if ( adoublePreviousIncrement > 0 )
            {
                // A positive previous increment means there is an old grid to resample from. The
                // old and new increments, the new start and end, and the sorted times and depths
                // go to ChangeTimeStep, which returns the new times and depths.
                TimeSeriesLibrary.ChangeTimeStep( adoublePreviousIncrement, adoubleIncrement, adoubleStart, adoubleEnd, doubleArrayOldTimes, doubleArrayDepths, out doubleArrayNewTimes, out doubleArrayNewDepths );
                if ( boolAdjustCumul )
                {
                    doubleArrayNewDepths = TimeSeriesLibrary.TranslateCumulativeToIncremental( doubleArrayNewDepths );
                }
            }
            else
            {
                // With no positive previous increment, times are generated from scratch and every
                // depth stays 0, because new double arrays start zeroed. For example, start 0 and
                // increment 0.25 give times 0, 0.25, 0.5 and so on.
                doubleArrayNewTimes     = new double[MathLibrary.GetRowCount( adoubleStart, adoubleIncrement, adoubleEnd, 3 )];
                doubleArrayNewDepths    = new double[MathLibrary.GetRowCount( adoubleStart, adoubleIncrement, adoubleEnd, 3 )];
                for ( int i = 0; i < doubleArrayNewTimes.Length; i++ )
                {
                    doubleArrayNewTimes[i] = adoubleStart + i * adoubleIncrement;
                }
            }

            // Every current row index is collected (0, 1, 2 for three rows), and all rows are
            // removed before the table is refilled.
            IList listRemove            = new ArrayList( this.Count );
            for ( int i = 0; i < this.Count; i++ )
            {
                listRemove.Add( i );
            }

            this.RemoveIndices( listRemove );

            // The TimeField restarts on the new grid and is sized to the new time count before any
            // value is written into it.
            TimeField.Clear();
            TimeField.Start             = adoubleStart;
            TimeField.Step              = adoubleIncrement;
            TimeField.SetValues( SetValuesOperation.ArrayLength, doubleArrayNewTimes.Length );
            // Rows are added in a single batch edit. Each row holds the depth followed by its
            // time, and the same time is also written into TimeField at that index.
            this.BeginBatchEdit();
            for ( int i = 0; i < doubleArrayNewDepths.Length; i++ )
            {
                this.BatchAddNew(  new object[]{ doubleArrayNewDepths[i], doubleArrayNewTimes[i] }  );
                TimeField.SetValue( i, doubleArrayNewTimes[i] );
            }
            this.EndBatchEdit();
        }


        #endregion

        #region Overrides of FieldListManagerEditorModelBase

        /// <summary>
        /// Does nothing while IsInitialized is false. Otherwise it rebuilds the definition list
        /// from empty, with depth first and time second.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if ( IsInitialized )
            {
                FieldDefinitions.Clear();

                // Construct
                IPositioningFieldDefinition fdWC    = (IPositioningFieldDefinition)this.StormEventElementEditorModel.FieldDefinitionNamed( "StormEvent_WasConstructed" );
                // Reads StormEvent_WasConstructed at the storm-event model's current position.
                // When it is true, the depth field will not accept SetValues.
                bool boolReadOnly = (bool)fdWC.GetValueAt( this.StormEventElementEditorModel.Position );

                IEditField fieldDepth = (IEditField)CollectionFieldListManager.Field( "StormEventDepths_StormEventDepth" );

                // The depth definition uses the storm-event depth formatter, and
                // HandleDepthReadOnly decides read-only state for each row.
                FieldDefinitionBase fieldEditDepth = new UnitizedDomainFieldDefinition( this, fieldDepth, fieldDepth.Name, fieldDepth.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.StormEventDepthFormatter )] );

                // must initialize boolean before SetSupportSetValues call
                fieldEditDepth.ReadOnlyDelegate =  new ReadOnlyDelegate( HandleDepthReadOnly );
                ((DomainFieldDefinition)fieldEditDepth).SetSupportsSetValues( !boolReadOnly);

                FieldDefinitions.Add( fieldEditDepth );

                // When the parent model is positioned on an element, start and increment are read
                // in hours for that element. Otherwise both fall back to 0.
                if ( this.StormEventElementEditorModel != null && this.StormEventElementEditorModel.Position > NO_POSITION )
                {
                    IField fieldStart               = (IField)this.TimeFields["StormEvent_StartTime"];
                    ((IUnitizedField)fieldStart).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                    IField fieldIncrement           = (IField)this.TimeFields["StormEvent_Increment"];
                    ((IUnitizedField)fieldIncrement).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                    IField fieldEnd                 = this.TimeFields["StormEvent_EndTime"] as IField;
                    ((IUnitizedField)fieldEnd).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

                    // read start and step times in hours
                    double unitStart                = (double)fieldStart.GetValue( this.StormEventElementEditorModel.ElementId );
                    double unitIncrement            = (double)fieldIncrement.GetValue( this.StormEventElementEditorModel.ElementId );

                    TimeField.Start                 = unitStart;
                    TimeField.Step                  = unitIncrement;

                }
                else
                {
                    TimeField.Start                 = 0;
                    TimeField.Step                  = 0;
                }

                // The time definition uses the rainfall table time formatter and is marked both
                // read-only and not supporting SetValues.
                this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, TimeField, TimeField.Name, TimeField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.RainfallTableTimeFormatter )] ) );
                ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
            }
        }

        /// <summary>
        /// Adds the time column first and then the depth column, each 15 wide. Both are found by
        /// name, so the field definitions must already exist.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            if ( IsInitialized )
            {
                this.ColumnDefinitions.Add( new ColumnDefinition( this.FieldDefinitionNamed( this.TimeField.Name ), 15 ) );
                this.ColumnDefinitions.Add( new ColumnDefinition( this.FieldDefinitionNamed( "StormEventDepths_StormEventDepth" ), 15 ) );
            }
        }

        /// <summary>
        /// Depth is plotted on the left axis and time along the bottom axis, with the same
        /// formatters as the table columns.
        /// </summary>
        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            IGraphFieldDefinition[] fd = new IGraphFieldDefinition[2];

            fd[0] = new UnitizedGraphFieldDefinition(
                AxisType.LeftAxis,
                NewGenericCollectionGraphModel(),
                this.CollectionFieldListManager.Field( "StormEventDepths_StormEventDepth" ) as IUnitizedField,
                this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.StormEventDepthFormatter )]);

            fd[1] = new UnitizedGraphFieldDefinition(
                AxisType.BottomAxis,
                NewGenericCollectionGraphModel(),
                this.TimeField,
                this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.RainfallTableTimeFormatter )] );

            return fd;
        }

        #endregion

        #region Depth Handling

        protected bool HandleDepthReadOnly(IFieldDefinition fd, int id)
        {
            // Row 0 is always read-only, and every row becomes read-only once the element's
            // StormEvent_WasConstructed is true. For example, row 3 with the flag false is
            // editable.
            bool boolIsFirstDepth = id == 0;

            IPositioningFieldDefinition fdWC    = (IPositioningFieldDefinition)this.StormEventElementEditorModel.FieldDefinitionNamed( "StormEvent_WasConstructed" );
            bool boolReadOnly                   = (bool)fdWC.GetValueAt( this.StormEventElementEditorModel.Position );
            if ( !boolReadOnly )
            {
                return boolIsFirstDepth;
            }

            return true;
        }
        #endregion

    }
}
