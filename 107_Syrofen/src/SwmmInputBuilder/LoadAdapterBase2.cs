/*
 * Gathers flow loads for elements of one domain type and turns them into SWMM input; subclasses
 * name the load fields, supply a LoadBuilderBase and write the loads in ApplyLoadsImpl. The
 * constructor sets the base date and simulation duration from the calculation options and finds
 * the TIMESERIES section. InitializeDomainElementFields must then be called to create the builder
 * and fetch the load data. For each element, BuildLoads fills the builder from that element's load
 * and hydrograph lists. ApplyLoadToElement then records the label and runs the subclass write
 * step, which can sum pattern loads into one hydrograph and write curves as time-series rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Calculations.SWMM5.Helper;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Subclasses decide the alternative type, the four field names read per element, the concrete
    /// load builder and how the gathered loads are written.
    /// </summary>
    public abstract class LoadAdapterBase2
    {
        /// <summary>
        /// Holds the four load fields for every element of the domain type. It stays null until
        /// InitializeDomainElementFields runs, so HasLoads and BuildLoads need that call first.
        /// </summary>
        SwmmDataHelper.DataChunk _LoadingDataChunk;
        SwmmTimeSeriesInputSection _TimeSeriesInputSection;
        /// <summary>
        /// Simulation length in hours, set once in the constructor. Pattern hydrographs are built
        /// over this span, and both EndTime and DurationInHours return it.
        /// </summary>
        double _DurationInHours;
        DateTime _BaseDate;

        /// <summary>
        /// _ElementLabel is set only by ApplyLoadToElement, while _CurrentElementID is set by both
        /// BuildLoads and ApplyLoadToElement.
        /// </summary>
        string _ElementLabel;
        int _CurrentElementID;
        SwmmInputRow _CurrentRow;
        SwmmInputFile _InputFile;
        DomainElementType _DomType;
        protected IDomainDataSet DomainDataSet { get; private set; }
        LoadBuilderBase _LoadBuilder;

        #region Abstract Methods
        protected abstract void ApplyLoadsImpl();
        protected abstract LoadBuilderBase GetNewLoadBuilder();

        protected abstract AlternativeType AltType { get; }
        protected abstract string LoadList { get; }
        protected abstract string LoadListCount { get; }
        protected abstract string HydrographList { get; }
        protected abstract string HydrographListCount { get; }
        #endregion

        public LoadAdapterBase2( SwmmInputFile file, DomainElementType domType, IDomainDataSet domainDataSet )
        {
            DomainDataSet = domainDataSet;
            _InputFile = file;
            _DomType = domType; //should be Node or SWMM Link...Channels are Nodes or should be converted to Nodes
            // Every time-series row written by BuildTimeSeriesFromCurve goes into this section.
            _TimeSeriesInputSection = (SwmmTimeSeriesInputSection) _InputFile.GetSection( "TIMESERIES" );
            // Reads calculation options from the shared SwmmDataHelper instance, so that helper
            // must already hold them when an adapter is constructed.
            InitializeTimes();
        }

        /// <summary>
        /// The constructor does not call this, so the owner must call it once before HasLoads or
        /// BuildLoads.
        /// </summary>
        protected virtual void InitializeDomainElementFields()
        {
            _LoadBuilder = GetNewLoadBuilder();
            _LoadingDataChunk = InitializeFieldData( _DomType );
        }

        void InitializeTimes()
        {
            object dateTimeMarker = SwmmDataHelper.Instance.GetCalcOptionsValue( "BaseDate" );
            _BaseDate = (DateTime) dateTimeMarker;

            // A user-defined duration is stored in seconds, e.g. 7200 seconds becomes 2 hours.
            DurationTypeEnum durationType = (DurationTypeEnum) SwmmDataHelper.Instance.GetCalcOptionsValue( "DurationType" );
            if( durationType == DurationTypeEnum.UserDefinedDuration )
            {
                double secondsValue = (double) SwmmDataHelper.Instance.GetCalcOptionsValue( "EpsType_Duration" );
                _DurationInHours = Unit.Hours.ConvertFrom( secondsValue, Unit.Seconds );
            }
            else
            {
                // Only the time-of-day parts count here: the start is the base date plus the start
                // time of day, and the end is the end date plus the end time of day. E.g. a base
                // date at midnight with a 06:00 start, and an end date one day later with an 18:00
                // end, give 36 hours.
                DateTime analysisStartTime = (DateTime) SwmmDataHelper.Instance.GetCalcOptionsValue( "AnalysisStartTime" ); //result is relative
                DateTime eventStart = _BaseDate.Add( TimeToTimeSpan( analysisStartTime ) ); //relative to base date

                DateTime endDate = (DateTime) SwmmDataHelper.Instance.GetCalcOptionsValue( "SwmmCalcOptionsType_AnalysisEndDate" ); //date only
                DateTime endTime = (DateTime) SwmmDataHelper.Instance.GetCalcOptionsValue( "SwmmCalcOptionsType_AnalysisEndTime" ); //relative
                DateTime eventEnd = endDate.Add( TimeToTimeSpan( endTime ) ); //only the original endDate will change the result...
                TimeSpan duration = new TimeSpan( eventEnd.Ticks - eventStart.Ticks );
                _DurationInHours = duration.TotalHours;
            }
        }

        /// <summary>
        /// Keeps only hour, minute and second of the value, dropping its date and any milliseconds.
        /// </summary>
        TimeSpan TimeToTimeSpan( DateTime time )
        {
            return new TimeSpan( time.Hour, time.Minute, time.Second );
        }

        /// <summary>
        /// Registers the load list and hydrograph list as individual entries and their counts as
        /// bulk entries for the given domain type and alternative, then fetches all four in one
        /// chunk.
        /// </summary>
        protected virtual SwmmDataHelper.DataChunk InitializeFieldData( DomainElementType domType )
        {
            SwmmDataHelper.DataManager dm = new SwmmDataHelper.DataManager();
            dm.AddEntry( LoadList, domType, AltType, true, DataChunkletType.Individual );
            dm.AddEntry( LoadListCount, domType, AltType, true, DataChunkletType.Bulk );
            dm.AddEntry( HydrographList, domType, AltType, true, DataChunkletType.Individual );
            dm.AddEntry( HydrographListCount, domType, AltType, true, DataChunkletType.Bulk );

            return SwmmDataHelper.Instance.GetDataChunk( dm );
        }

        /// <summary>
        /// True only when the element's load count is positive; a count of zero gives false.
        /// </summary>
        public virtual bool HasLoads( int elementID )
        {
            int loadCount = (int) _LoadingDataChunk.GetValue( LoadListCount, elementID );
            bool retValue = loadCount > 0;
            return retValue;
        }

        // this function doesn't need to return anything!
        public virtual void BuildLoads( int elementID )
        {
            // Only records the element and fills LoadBuilder; a later ApplyLoadToElement reads the
            // builder's results.
            _CurrentElementID = elementID;
            BuildLoads();
        }

        /// <summary>
        /// The label is set before ApplyLoadsImpl so that ElementLabel and TimeSeriesLabel refer to
        /// this element. BuildLoads is not called here, so the builder still holds whatever the
        /// last BuildLoads call left.
        /// </summary>
        public void ApplyLoadToElement(string elementLabel, int elementID)
        {
            _CurrentElementID = elementID;
            _ElementLabel = elementLabel;
            ApplyLoadsImpl();
        }

        /// <summary>
        /// Writes one TIMESERIES row per source point, all with the same name. The time is written
        /// with invariant culture so the decimal separator is a period on any locale. The flow is
        /// passed with CFS as its unit together with the file's unit system.
        /// </summary>
        protected void BuildTimeSeriesFromCurve(string timeSeriesLabel, ICurve curve)
        {
            foreach (ICurvePoint pt in curve.SourcePoints)
            {
                SwmmInputRow timeRow = _TimeSeriesInputSection.NewInputRow();
                timeRow.SetValue("Name", timeSeriesLabel);
                timeRow.SetValue( "Time", pt.X.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
                timeRow.SetValue( "Value", pt.Y, Unit.CFS, _InputFile.UnitSystem );
            }
        }

        public LoadBuilderBase LoadBuilder
        {
            get { return _LoadBuilder; }
        }

        protected SwmmInputRow CurrentRow
        {
            get { return _CurrentRow; }
            set { _CurrentRow = value; }
        }

        protected string TimeSeriesLabel
        {
            // E.g. a label of P-1 gives P-1_Inflow_Ts; before any label is set, the result is just
            // _Inflow_Ts.
            get { return _ElementLabel + "_Inflow_Ts"; }
        }

        protected DomainElementType DomType
        {
            get
            {
                return _DomType;
            }
        }

        protected SwmmInputFile InputFile
        {
            get
            {
                return _InputFile;
            }
        }

        protected string ElementLabel
        {
            get
            {
                return _ElementLabel;
            }
        }

        /// <summary>
        /// An empty sum returns the given curve object itself instead of adding; otherwise the sum
        /// comes from CurveAdder.
        /// </summary>
        protected ICurve AddCurveToSumCurve( ICurve sumCurve, ICurve curve )
        {
            if( sumCurve.Count == 0 ) //empty summation
            {
                return curve;
            }
            else
            {
                ICurve tempCurve = CurveAdder.Instance.AddCurves( sumCurve, curve );
                return tempCurve;
            }
        }

        /// <summary>
        /// Uses the builder's per-pattern base flows, so it depends on BuildLoads having run for
        /// the current element. Each non-empty pattern becomes a hydrograph over DurationInHours
        /// from the base date, and these are summed. With no usable patterns the result is an empty
        /// curve.
        /// </summary>
        protected ICurve ConsolidatePatternFlowsToHydrograph()
        {
            IList<int> appliedPatternIDs = _LoadBuilder.GetAppliedPatterns();
            ICurve patternInflowsSummationCurve = new Curve();

            foreach( int patternID in appliedPatternIDs )
            {
                double baseFlow = _LoadBuilder.GetFlowForPatternID( patternID );

                CachedPattern pattern = PatternDataManager.Instance.GetPatternData( patternID );
                // An empty pattern adds no flow and only raises a notification tied to the current
                // element and domain type.
                if( pattern.IsEmptyPattern == false )
                {
                    ICurve flowCurve = SwmmExportLibrary.BuildPatternHydrograph( pattern, baseFlow, _DurationInHours, _BaseDate );
                    patternInflowsSummationCurve = AddCurveToSumCurve( patternInflowsSummationCurve, flowCurve );
                }
                else
                {
                    //this is a substitute for not being able to report pattern errors -- because Pattern wasn't accessible
                    //instead of reporting on the pattern, report on the element that used the pattern
                    SwmmValidatorLibrary.Instance[MessageKeys.ElementCouldNotFindPattern].ApplyUserNotificationWithoutValidating( new ValidatorArgs( "", _CurrentElementID, (int) _DomType, null ) );
                }
            }

            return patternInflowsSummationCurve;
        }

        protected int CurrentElementID
        {
            get { return _CurrentElementID; }
        }

        protected double EndTime
        {
            get { return _DurationInHours; }
        }

        protected DateTime BaseDate
        {
            get { return _BaseDate; }
        }

        #region DrawOverrides
        /// <summary>
        /// Pulls this element's load and hydrograph collections from the chunk and hands them to
        /// the builder, which resets its own state before accumulating.
        /// </summary>
        protected virtual void BuildLoads()
        {
            ICollectionFieldListManager loads = (ICollectionFieldListManager) _LoadingDataChunk.GetValue( LoadList, _CurrentElementID );
            ICollectionFieldListManager hydrographData = (ICollectionFieldListManager) _LoadingDataChunk.GetValue( HydrographList, _CurrentElementID );
            _LoadBuilder.BuildLoads( loads, hydrographData, _CurrentElementID, DomType );
        }

        protected double DurationInHours
        {
            get
            {
                return _DurationInHours;
            }
        }

        #endregion
    }
}
