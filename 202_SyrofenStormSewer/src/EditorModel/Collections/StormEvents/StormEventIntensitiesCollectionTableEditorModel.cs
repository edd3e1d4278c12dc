/*
 * Edits the intensity rows of one storm event as a table of time and intensity, with a matching
 * chart. Its definitions and columns mirror the depth table. Cells become read-only when either
 * StormEvent_WasConstructed or ChicagoStormType_WasConstructed is true for the current element.
 * ChangeIncrement turns the intensities into a cumulative series using the old increment and
 * resamples it onto the new time grid. It then turns the series back into intensities using the
 * new increment and refills the table and the TimeField in one batch edit.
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
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;


namespace Syrofen.StormSewer.EditorModel.Collections.StormEvents
{
    public class StormEventIntensitiesCollectionTableEditorModel : StormEventCollectionTableEditorModelBase
    {
        #region Constructors

        public StormEventIntensitiesCollectionTableEditorModel
        (
            ICollectionFieldListManager aicflm,
            string                      stringName,
            NumericPresentationManager  anpm,
            IDictionary                 adictionaryTimeFields,
            IntensityStormEventsCollectionEditorModel		    aeditormodelStormEvents
        )
        : base( aicflm, stringName, anpm, adictionaryTimeFields, aeditormodelStormEvents )
        {
           // The base has already set this flag. Field definitions must be built before columns,
           // because columns look them up by name.
           IsInitialized                        = true;
           InitializeFieldDefinitions();
           InitializeColumnDefinitions();
        }

        #endregion

        #region Callbacks

        public override void ChangeIncrement( double adoubleStart, double adoubleIncrement, double adoubleEnd, double adoublePreviousStart, double adoublePreviousIncrement, double adoublePreviousEnd )
        {
            // Intensities are read in inches per hour, in the order the value dictionary
            // enumerates them.
            IField fieldIntensity       = this.CollectionFieldListManager.Field( "StormEventIntensities_StormEventIntensity" );
            ((IUnitizedField)fieldIntensity).WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
            IDictionary hashtable       = fieldIntensity.GetValues();
            IList list                  = new ArrayList( hashtable.Values );
            double[] doubleArrayIntensities = (double [])((ArrayList)list).ToArray( typeof( double ) );
            double[] doubleArrayNewCumulArray = new double[0];
            // With no rows, the cumulative array stays empty. Otherwise the intensities are
            // accumulated over the previous increment.
            if(doubleArrayIntensities.Length > 0 )doubleArrayNewCumulArray                  = TimeSeriesLibrary.TranslateIntensityToCumulative( adoublePreviousIncrement, doubleArrayIntensities );
            // Sorted ascending before resampling.
            Array.Sort( doubleArrayNewCumulArray );

			// Retrieve Time
			IDictionary hashtableTime	= this.TimeField.GetValues();
			// Current times are read from the TimeField's values.
			double[]	doubleArrayTime = (double [])new ArrayList( hashtableTime.Values ).ToArray( typeof( double ) );
			// Times are sorted ascending to line up with the sorted cumulative values.
			Array.Sort( doubleArrayTime );

            double[] doubleArrayNewTimes, doubleArrayNewCumulativeArray;
            // Unlike the depth table, resampling here runs whatever the previous increment is,
            // including zero.
            TimeSeriesLibrary.ChangeTimeStep( adoublePreviousIncrement, adoubleIncrement, adoubleStart, adoubleEnd, doubleArrayTime, doubleArrayNewCumulArray, out doubleArrayNewTimes, out doubleArrayNewCumulativeArray  );
            // Cumulative values on the new grid are turned back into intensities using the new
            // increment.
            doubleArrayIntensities = TimeSeriesLibrary.TranslateCumulativeToIntensity( adoubleIncrement, doubleArrayNewCumulativeArray );

            // The indices of all current rows are collected, and every row is removed before the
            // table is refilled.
            IList listRemove            = new ArrayList( this.Count );
            for ( int i = 0; i < this.Count; i++ )
            {
                listRemove.Add( i );
            }

            this.RemoveIndices( listRemove );

            // The TimeField restarts at the new start and step and is sized to the number of new
            // times.
            TimeField.Clear();
            TimeField.Start             = adoubleStart;
            TimeField.Step              = adoubleIncrement;
            TimeField.SetValues( SetValuesOperation.ArrayLength, doubleArrayNewTimes.Length );
            this.BeginBatchEdit();
            // Rows are added only for positions in the new cumulative array. When fewer
            // intensities come back, the missing tail rows get intensity 0. For example, 5
            // cumulative values and 4 intensities give a fifth row of 0 at the fifth time.
            if(doubleArrayIntensities.Length >= doubleArrayNewCumulativeArray.Length)
            {
                for ( int i = 0; i < doubleArrayNewCumulativeArray.Length; i++ )
                {
                    this.BatchAddNew(  new object[]{ doubleArrayIntensities[i], doubleArrayNewTimes[i] }  );
                    TimeField.SetValue( i, doubleArrayNewTimes[i] );
                }
            }
            else
            {
                for ( int i = 0; i < doubleArrayNewCumulativeArray.Length; i++ )
                {
                    if(i < doubleArrayIntensities.Length)
                        this.BatchAddNew(  new object[]{ doubleArrayIntensities[i], doubleArrayNewTimes[i] }  );
                    else
                        this.BatchAddNew(  new object[]{ 0d, doubleArrayNewTimes[i] }  );
                    TimeField.SetValue( i, doubleArrayNewTimes[i] );
                }
            }
            this.EndBatchEdit();
        }


        #endregion

        #region Overrides of FieldListManagerEditorModelBase

        /// <summary>
        /// Does nothing while IsInitialized is false. Otherwise it clears the list and adds the
        /// intensity definition and then the time definition.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if ( IsInitialized )
            {
                FieldDefinitions.Clear();

                IPositioningFieldDefinition fdWC    = (IPositioningFieldDefinition)this.StormEventElementEditorModel.FieldDefinitionNamed( "StormEvent_WasConstructed" );
                IPositioningFieldDefinition fdND    = (IPositioningFieldDefinition)this.StormEventElementEditorModel.FieldDefinitionNamed( "ChicagoStormType_WasConstructed" );

                // The field is read-only when either flag is true at the storm-event model's
                // current position. For example, StormEvent_WasConstructed false and
                // ChicagoStormType_WasConstructed true still blocks SetValues.
                bool boolReadOnly                   = (bool)fdWC.GetValueAt( this.StormEventElementEditorModel.Position )
                                                    || (bool)fdND.GetValueAt( this.StormEventElementEditorModel.Position );

                IEditField fieldIntensity           = (IEditField)CollectionFieldListManager.Field( "StormEventIntensities_StormEventIntensity" );

                // The intensity definition uses the storm-event intensity formatter.
                FieldDefinitionBase fieldEdit       = new UnitizedDomainFieldDefinition( this, fieldIntensity, fieldIntensity.Name, fieldIntensity.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.StormEventIntensityFormatter )] );

                // must initialize boolean before SetSupportSetValues call
                ((DomainFieldDefinition)fieldEdit).SetSupportsSetValues(!boolReadOnly);
                // HandleIntensityReadOnly then decides read-only state for each row.
                fieldEdit.ReadOnlyDelegate =  new ReadOnlyDelegate( HandleIntensityReadOnly );

                FieldDefinitions.Add( fieldEdit );

                // When the parent model is positioned, start and increment come from that element
                // in hours. Otherwise both are 0.
                if ( this.StormEventElementEditorModel != null && this.StormEventElementEditorModel.Position > NO_POSITION )
                {
                    IField fieldStart               = (IField)this.TimeFields["StormEvent_StartTime"];
                    ((IUnitizedField)fieldStart).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                    IField fieldIncrement           = (IField)this.TimeFields["StormEvent_Increment"];
                    ((IUnitizedField)fieldIncrement).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

                    // start and step times in hours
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

                // The time definition uses the rainfall table time formatter and is marked
                // read-only. Unlike the depth table, its SetValues support is not changed here.
                this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, TimeField, TimeField.Name, TimeField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.RainfallTableTimeFormatter )] ) );
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
            }
        }

        /// <summary>
        /// Adds the time column and then the intensity column, 15 wide each, both looked up by name
        /// among the definitions built above.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            if ( IsInitialized )
            {
                this.ColumnDefinitions.Add( new ColumnDefinition( this.FieldDefinitionNamed( this.TimeField.Name ), 15 ) );
                this.ColumnDefinitions.Add( new ColumnDefinition( this.FieldDefinitionNamed( "StormEventIntensities_StormEventIntensity" ), 15 ) );
            }
        }

        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            // Intensity goes on the left axis and time on the bottom axis, using the same
            // formatters as the table columns.
            IGraphFieldDefinition[] fd = new IGraphFieldDefinition[2];

            IGraphFieldDefinition graphFieldDefinitionIntensity             = new UnitizedGraphFieldDefinition(
                                                                                AxisType.LeftAxis,
                                                                                NewGenericCollectionGraphModel(),
                                                                                this.CollectionFieldListManager.Field( "StormEventIntensities_StormEventIntensity" ) as IUnitizedField,
                                                                                this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.StormEventIntensityFormatter )] );
            fd[0] = graphFieldDefinitionIntensity;

            IGraphFieldDefinition graphFieldDefinitionTime                  = new UnitizedGraphFieldDefinition(
                                                                                AxisType.BottomAxis,
                                                                                NewGenericCollectionGraphModel(),
                                                                                TimeField,
                                                                                this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.RainfallTableTimeFormatter )] );
            fd[1] = graphFieldDefinitionTime;

            return fd;
        }


        #endregion

        #region Intensity Handling

        protected bool HandleIntensityReadOnly(IFieldDefinition fd, int id)
        {
            // Row 0 is always read-only, and every row becomes read-only when either constructed
            // flag is true at the current position. For example, row 2 with both flags false is
            // editable.
            bool boolIsFirstIntensity = id == 0;

            IPositioningFieldDefinition fdWC    = (IPositioningFieldDefinition)this.StormEventElementEditorModel.FieldDefinitionNamed( "StormEvent_WasConstructed" );
            IPositioningFieldDefinition fdND    = (IPositioningFieldDefinition)this.StormEventElementEditorModel.FieldDefinitionNamed( "ChicagoStormType_WasConstructed" );

            bool boolReadOnly                   = (bool)fdWC.GetValueAt( this.StormEventElementEditorModel.Position )
                                                || (bool)fdND.GetValueAt( this.StormEventElementEditorModel.Position );
            if ( !boolReadOnly )
            {
                return boolIsFirstIntensity;
            }

            return true;
        }
        #endregion
    }
}
