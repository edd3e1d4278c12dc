/*
 * Builds and caches pattern objects for pattern elements. Each one's hourly curve and its seven
 * daily and twelve monthly multipliers are read from a data chunk fetched on first use. A single
 * shared instance is made by InitializeInstance and dropped by PurgeInstance, and Instance is null
 * outside that span. BuildPattern sets the current element and pattern, then runs the hourly,
 * daily and monthly readers, which share those two fields. It fills the pattern out over the
 * simulation span and caches it by element ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class PatternReader
    {
        private static PatternReader _Instance;

        /// <summary>
        /// _CurrentPattern and _ElementID are set by BuildPattern and read by the Write methods it
        /// calls.
        /// </summary>
        CachedPattern _CurrentPattern;

        int _ElementID;

        SwmmDataHelper.DataChunk _PatternDataChunk;

        /// <summary>
        /// Array order gives the index passed to SetMonthMultiplier, and DAYS gives the index for
        /// SetDailyMultiplier; index 0 is January and Sunday.
        /// </summary>
        readonly string[] MONTHS = new string[] { "IdahoPattern_JanuaryMultiplier", "IdahoPattern_FeburaryMultiplier", "IdahoPattern_MarchMultiplier", "IdahoPattern_AprilMultiplier", "IdahoPattern_MayMultiplier", "IdahoPattern_JuneMultiplier", "IdahoPattern_JulyMultiplier", "IdahoPattern_AugustMultiplier", "IdahoPattern_SeptemberMultiplier", "IdahoPattern_OctoberMultiplier", "IdahoPattern_NovemberMultiplier", "IdahoPattern_DecemberMultiplier" };
        readonly string[] DAYS = new string[] { "IdahoPattern_SundayMultiplier", "IdahoPattern_MondayMultiplier", "IdahoPattern_TuesdayMultiplier", "IdahoPattern_WednesdayMultiplier", "IdahoPattern_ThursdayMultiplier", "IdahoPattern_FridayMultiplier", "IdahoPattern_SaturdayMultiplier" };
        /// <summary>
        /// Built patterns keyed by element ID. They are kept for the life of the instance, so each
        /// pattern is read once until PurgeInstance.
        /// </summary>
        Dictionary<int, CachedPattern> _PatternMap = new Dictionary<int, CachedPattern>();

        /// <summary>
        /// Private, so instances come only from InitializeInstance.
        /// </summary>
        private PatternReader()
        {
            
        }

        /// <summary>
        /// Registers the curve, its count, the category, the hourly start values and the seven
        /// daily and twelve monthly multipliers, then fetches them all in one chunk.
        /// </summary>
        void InitializeFields()
        {
            SwmmDataHelper.DataManager dm = new SwmmDataHelper.DataManager();

            SupportElementType suppType = SupportElementType.IdahoPatternElementManager;

            dm.AddEntry( "PatternCurve", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "PatternCurveCount", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "PatternCategory", suppType, false, DataChunkletType.Individual );

            //hourly
            dm.AddEntry( "IdahoPattern_PatternStartTime", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_PatternStartingMultiplier", suppType, false, DataChunkletType.Individual );

            //daily
            dm.AddEntry( "IdahoPattern_MondayMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_TuesdayMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_WednesdayMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_ThursdayMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_FridayMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_SaturdayMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_SundayMultiplier", suppType, false, DataChunkletType.Individual );

            //monthly
            dm.AddEntry( "IdahoPattern_JanuaryMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_FeburaryMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_MarchMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_AprilMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_MayMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_JuneMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_JulyMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_AugustMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_SeptemberMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_OctoberMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_NovemberMultiplier", suppType, false, DataChunkletType.Individual );
            dm.AddEntry( "IdahoPattern_DecemberMultiplier", suppType, false, DataChunkletType.Individual );


            _PatternDataChunk = SwmmDataHelper.Instance.GetDataChunk( dm );
        }

        /// <summary>
        /// Builds the chunk on first access.
        /// </summary>
        SwmmDataHelper.DataChunk PatternDataChunk
        {
            get
            {
                if( _PatternDataChunk == null )
                {
                    InitializeFields();
                }

                return _PatternDataChunk;
            }
        }

        /// <summary>
        /// A known ID returns the cached object, so callers share it. Otherwise the hourly, daily
        /// and monthly parts are read into a new pattern named from NameManager. That pattern is
        /// filled out for the simulation start and duration before it is cached.
        /// </summary>
        public CachedPattern BuildPattern( int elementID )
        {
            if( _PatternMap.ContainsKey( elementID ) )
            {
                return _PatternMap[elementID];
            }

            _ElementID = elementID;

            string label = SwmmDataHelper.Instance.NameManager[_ElementID];
            _CurrentPattern = new CachedPattern( _ElementID, label );

            WriteHourlyElement();
            WriteDailyElement();
            WriteMonthlyElement();

            _CurrentPattern.FillOutSimulationTime( SwmmDataHelper.Instance.SimData.StartDateTime, SwmmDataHelper.Instance.SimData.DurationInHours );

            _PatternMap.Add( elementID, _CurrentPattern );

            return _CurrentPattern;
        }

        /// <summary>
        /// Builds and caches the pattern if it is not cached yet.
        /// </summary>
        public bool IsSwmmValidSwmmPattern( int elementID )
        {
            CachedPattern pattern = BuildPattern( elementID );
            //hourly is fine if pattern doesn't have hourly
            return !pattern.HasHourly || (pattern.HasHourly && pattern.GetIsValidSWMMHourlyPattern());
        }

        /// <summary>
        /// With a curve count of zero nothing is added, and the pattern gets no hourly points.
        /// Otherwise the start point plus count points are added. If the first and last multipliers
        /// differ by more than 0.0001, e.g. 1.0 and 0.9, a notification is raised on the pattern
        /// element, and the pattern is still kept.
        /// </summary>
        void WriteHourlyElement()
        {
            int count = (int)PatternDataChunk.GetValue( "PatternCurveCount", _ElementID );

            if( count > 0 )
            {
                InitializeCurve();
                WriteCurvePoints( count );

                if (Math.Abs(_CurrentPattern.HourlyCurve.First().Y - _CurrentPattern.HourlyCurve.Last().Y) > 0.0001)
                {
                    Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmValidatorLibrary.Instance[Support.User.MessageKeys.PatternEndDoesNotEqualStart].ApplyUserNotificationWithoutValidating(_ElementID, (int)SupportElementType.IdahoPatternElementManager);
                }
            }
        }

        void InitializeCurve()
        {
            // Only the time of day counts, e.g. 06:30 gives a start hour of 6.5.
            DateTime starttime = (DateTime) PatternDataChunk.GetValue( "IdahoPattern_PatternStartTime", _ElementID );
            _CurrentPattern.StartHour = starttime.TimeOfDay.TotalHours;

            _CurrentPattern.StartMultiplier = (double) PatternDataChunk.GetValue( "IdahoPattern_PatternStartingMultiplier", _ElementID );

            //add the start point at time 0
            _CurrentPattern.AddPoint( 0, _CurrentPattern.StartMultiplier );
        }
        
        void WriteCurvePoints( int count )
        {
            ICollectionFieldListManager clm = (ICollectionFieldListManager) PatternDataChunk.GetValue( "PatternCurve", _ElementID );

            // The time field's working unit is switched to hours, so the values read below are
            // hours from the start.
            IField timeCurveFromStart = clm.Field( "PatternCurve_TimeFromStart" );
            ((IUnitizedField) timeCurveFromStart).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
            IField multi = clm.Field( "PatternCurve_Multiplier" );
            // Reads exactly count rows from the curve collection.
            for( int i = 0; i < count; i++ )
            {
                double T = (double) timeCurveFromStart.GetValue( i );
                double M = (double) multi.GetValue( i );
                _CurrentPattern.AddPoint( T, M );
            }
        }

        void WriteDailyElement()
        {
            // Index i follows DAYS order, so 0 is Sunday.
            for( int i = 0; i < 7; i++ )
            {
                double M = (double) PatternDataChunk.GetValue( DAYS[i], _ElementID );
                    _CurrentPattern.SetDailyMultiplier( i, M );
            }
        }

        void WriteMonthlyElement()
        {
            for( int i = 0; i < 12; i++ )
            {
                double M = (double) PatternDataChunk.GetValue( MONTHS[i], _ElementID );
                _CurrentPattern.SetMonthMultiplier( i, M );
            }
        }

        #region StaticAccessors
        /// <summary>
        /// Replaces any existing instance, so the new one starts with an empty cache and no data
        /// chunk.
        /// </summary>
        public static void InitializeInstance()
        {
            _Instance = new PatternReader();
        }

        public static PatternReader Instance
        {
            get { return _Instance; }
        }

        public static void PurgeInstance()
        {
            _Instance = null;
        }
        #endregion
    }
}
