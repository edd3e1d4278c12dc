/*
 * Reads time-varying LID result values for a scenario through an LID output reader and exposes
 * them through the SWMMResultRecordDataBrokerBase overrides: a single value, a series over time,
 * values for all or selected elements at one step, and min/max statistics. Every public call first
 * gets the reader from GetLIDOutputReader, which opens it on demand or falls back to the
 * connection's DMWHydrographOutputReader. It then maps the incoming field name to a
 * TimeVariantFieldType with GetLIDFieldType. When no reader is available, each call returns a
 * neutral result: NaN, a NaN-filled array or an empty HmIDToDoubleHashtable. On a
 * SWMMResultDataConnection, a series one value longer than the routing time steps loses its first
 * value, so that index i lines up with routing step i.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Calculations.SWMM5;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class LIDResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        /// <summary>
        /// The connection goes to the base under the record name "LIDResults"; the
        /// LIDResultDataConnection property later casts it back to ILIDResultsDataConnection.
        /// </summary>
        public LIDResultsRecordDataBroker( ILIDResultsDataConnection resultDataConnection )
            : base( resultDataConnection, "LIDResults" )
        {            
        }

        public override object GetValue( int elementID, int scenarioID,
            string fieldTypeName, int timeStepIndex )
        {
            // NaN is returned only when no reader can be obtained; otherwise the reader's value is
            // returned directly, whatever its type.
            double value = double.NaN;
            ILIDOutputReader lidOutputReader = GetLIDOutputReader( scenarioID );
            if ( lidOutputReader != null )
            {
                TimeVariantFieldType fieldType = GetLIDFieldType( fieldTypeName );
                return lidOutputReader.GetLIDResultValue( fieldType, elementID, scenarioID, timeStepIndex );
            }

            return value;
        }

        /// <summary>
        /// Returns the LID result values over time. When the results hold one value more than the
        /// routing time steps, the initial value is dropped so that the values align with the routing time steps.
        /// </summary>
        public override Array GetValuesOverTime( int elementID, int scenarioID,
            string fieldTypeName )
        {
            // Starts as a NaN array sized by the scenario's time steps, which is what callers get
            // when no reader exists.
            double[] solverTimeStepsInSeconds = NaNDoubleArray(scenarioID);
            
            ILIDOutputReader lidOutputReader = GetLIDOutputReader( scenarioID );
            if ( lidOutputReader != null )
            {
                double[] lidResultTimes = lidOutputReader.GetTimeStepsInSeconds( elementID, scenarioID );

                TimeVariantFieldType fieldType = GetLIDFieldType( fieldTypeName );

                // From here on this variable holds the LID result values rather than times, and
                // the alignment below works on those values.
                solverTimeStepsInSeconds = lidOutputReader.GetLIDResultValuesOverTime( fieldType,
                    elementID, scenarioID );

                double[] modifiedTimeSteps = null;
                // Trimming applies only to a SWMMResultDataConnection with a non-null series.
                // Example: with 10 routing steps and 11 values, values 1 to 10 are copied and
                // value 0 is dropped; with 10 or 12 values the series is returned unchanged.
                if ( ResultDataConnection is SWMMResultDataConnection && solverTimeStepsInSeconds != null )
                {
                    double[] routingTimeStepsInSeconds = null;                    
                    routingTimeStepsInSeconds = ResultDataConnection.TimeStepsInSeconds( scenarioID );
                    if ( routingTimeStepsInSeconds.Length == solverTimeStepsInSeconds.Length - 1 )
                    {
                        // for the alignment of routing timesteps though, we only need the values beginning
                        // from timestep # 1, since timestep # 0 only stands for an initial solving loop within this
                        // current LID record implementation.
                        modifiedTimeSteps = new double[routingTimeStepsInSeconds.Length];
                        Array.Copy( solverTimeStepsInSeconds, 1, modifiedTimeSteps, 0, routingTimeStepsInSeconds.Length );
                    }
                    else modifiedTimeSteps = solverTimeStepsInSeconds;
                }
                else modifiedTimeSteps = solverTimeStepsInSeconds;

                // A null series from the reader is replaced with NaNs, so this path never returns
                // null.
                if ( modifiedTimeSteps == null )
                {
                    modifiedTimeSteps = NaNDoubleArray( scenarioID );
                }

                return modifiedTimeSteps;
            }

            // Reached only when there is no reader, so the NaN array built at the start is
            // returned.
            if ( solverTimeStepsInSeconds == null )
            {
                solverTimeStepsInSeconds = NaNDoubleArray( scenarioID );
            }

            return solverTimeStepsInSeconds;
        }

        public override System.Collections.IDictionary GetValues( HmIDCollection domainElementTypeIDs, 
            int scenarioID, string fieldTypeName, int timeStepIndex )
        {
            // The reader is asked for the field's values across the scenario at the given step,
            // keyed by element.
            ILIDOutputReader lidOutputReader = GetLIDOutputReader( scenarioID );
            if ( lidOutputReader != null )
            {
                TimeVariantFieldType fieldType = GetLIDFieldType( fieldTypeName );
                return lidOutputReader.GetLIDResultValues( fieldType,
                    scenarioID, timeStepIndex );
            }
            
            // An empty table rather than null when no reader exists, so callers can enumerate the
            // result without a null check.
            return new HmIDToDoubleHashtable();
        }

        public override System.Collections.IDictionary GetValuesForElementIDs( HmIDCollection elementIDs, 
            int scenarioID, string fieldTypeName, int timeStepIndex )
        {
            // Unlike GetValues, only the listed element IDs are handed to the reader.
            ILIDOutputReader lidOutputReader = GetLIDOutputReader( scenarioID );
            if ( lidOutputReader != null )
            {
                TimeVariantFieldType fieldType = GetLIDFieldType( fieldTypeName );
                return lidOutputReader.GetLIDResultValuesForElementIDs( fieldType, elementIDs,
                    scenarioID, timeStepIndex );
            }

            return new HmIDToDoubleHashtable();
        }

        public override double[] GetStatisticValues( int scenarioID,
            Support.Support.HmIDCollection domainElementTypeIDs,
            string fieldTypeName, StatisticType[] statTypes,
            int timeStepIndex,
            FilterContextCollection filterContexts )
        {
            // Both bounds start at zero; if the scenario has no results they stay zero and are
            // what BuildMinMaxValues reports.
            bool retrieveMinMaxFromResultsFile = false;
            double localMax = 0.0;
            double localMin = 0.0;

            TimeVariantFieldType fieldType = GetLIDFieldType( fieldTypeName );
            // The min/max shortcut is considered only when AreMinMaxSimpleStatisticsRequested
            // accepts the requested element types and statistic types.
            if ( PreProcessStatistics( domainElementTypeIDs, statTypes, scenarioID ) )
            {
                if ( !ResultDataConnection.HasResults( scenarioID ) )
                {
                    retrieveMinMaxFromResultsFile = true;
                }
                else
                {
                    // Only the first element type ID is used for the lookup. A false return, such
                    // as when no reader exists, sends the request on to the base implementation
                    // below.
                    retrieveMinMaxFromResultsFile =
                      GetMinMaxValues( scenarioID, domainElementTypeIDs[0],
                      fieldTypeName, ref localMax, ref localMin );
                }
            }

            // Either the shortcut does not apply or the reader could not supply min/max, so the
            // base class computes the statistics.
            if ( !retrieveMinMaxFromResultsFile )
            {
                return base.GetStatisticValues( scenarioID, domainElementTypeIDs,
                    fieldTypeName, statTypes, timeStepIndex, filterContexts );
            }

            return BuildMinMaxValues( statTypes, localMax, localMin );
        }

        #region Helper Methods

        /// <summary>
        /// The decision depends only on the element types and statistic types; scenarioID does not
        /// affect it here.
        /// </summary>
        protected bool PreProcessStatistics( HmIDCollection domainElementTypes,
            StatisticType[] statTypes, int scenarioID )
        {
            return AreMinMaxSimpleStatisticsRequested( domainElementTypes, statTypes );
        }

        /// <summary>
        /// Zeroes both bounds first, then returns the reader's own success flag with max and min
        /// filled by it; returns false when no reader exists.
        /// </summary>
        protected bool GetMinMaxValues( int scenarioID, int elementTypeID,
            string fieldTypeName, ref double max, ref double min )
        {
            max = 0.0;
            min = 0.0;
            bool retrieveMinMaxFromResultsFile = false;
            ILIDOutputReader lidOutputReader = GetLIDOutputReader( scenarioID );
            if ( lidOutputReader != null )
            {
                TimeVariantFieldType fieldType = GetLIDFieldType( fieldTypeName );
                return lidOutputReader.GetLIDMinMaxValues( scenarioID, elementTypeID,
                   fieldType, ref max, ref min );
            }

            return retrieveMinMaxFromResultsFile;
        }

        /// <summary>
        /// Only a reader implementing ILIDOutputReaderIO is opened here. If opening leaves it
        /// closed, the connection's DMWHydrographOutputReader for the scenario is returned instead.
        /// An already open reader is returned as is, and a failed cast gives null.
        /// </summary>
        protected virtual ILIDOutputReader GetLIDOutputReader( int scenarioID )
        {
            ILIDOutputReaderIO lidOutputReader = LIDResultDataConnection.GetLIDOutputReader( scenarioID ) as ILIDOutputReaderIO;
            if ( lidOutputReader != null && !lidOutputReader.IsOpen )
            {
                lidOutputReader.Open();
                if ( !lidOutputReader.IsOpen )
                {
                    return this.SWMMResultDataConnection.DMWHydrographOutputReader( scenarioID );
                }
            }

            return lidOutputReader as ILIDOutputReader;
        }

        /// <summary>
        /// Delegates to the LID connection's time steps for the scenario; being virtual, a subclass
        /// can supply other steps.
        /// </summary>
        protected virtual double[] LIDTimeStepsInSeconds( int scenarioID )
        {
            return LIDResultDataConnection.TimeStepsInSeconds( scenarioID );
        }
       
        private double GetFuzzyTimeStepUnificationFactor( int elementID, int scenarioID, bool isRational )
        {
            double factor = double.NaN;
            return factor;
        }

        /// <summary>
        /// Re-samples LID values onto the given solver times. Each slot starts as NaN and is filled
        /// from lidResults when the header finds a matching index for that element and time.
        /// Example: solver times 0, 60 and 120 with a match only at 60 give NaN, value, NaN.
        /// </summary>
        private Array AdjustResults( int scenarioID, int elementID, double[] solverTimeStepsInSeconds,            
            ILIDTimeVariantResultsStorageElement lidResults )
        {
            double[] modifiedTimeSteps = new double[solverTimeStepsInSeconds.Length]; 
            for ( int i = 0; i < modifiedTimeSteps.Length; i++ ) modifiedTimeSteps[i] = double.NaN;
            
            double[] lidResultTimes = lidResults.Header.TimeStepsInSeconds;
            double[] lidResultValues = lidResults.Results.ValuesOverTime;

            for ( int i = 0; i < solverTimeStepsInSeconds.Length; i++ )
            {
                double stepInSec = solverTimeStepsInSeconds[i];

                // An index of -1 means no LID time matches this step, so the slot stays NaN.
                int index = lidResults.Header.TimeStepIndexForElementIDAt( elementID, stepInSec );
                if ( index > -1 )
                {
                    modifiedTimeSteps[i] = lidResultValues[index];
                }
            }

            return modifiedTimeSteps;
        }

        /// <summary>
        /// An unrecognized name keeps the initial LID_SURF_LEVEL, the same type as
        /// "LIDResults_SurfaceDepth", so it reads surface level values.
        /// </summary>
        private TimeVariantFieldType GetLIDFieldType( string resultFieldName )
        {
            TimeVariantFieldType fieldType = TimeVariantFieldType.LID_SURF_LEVEL;
            switch ( resultFieldName )
            {
                case "LIDResults_Inflow":
                    fieldType = TimeVariantFieldType.LID_TOTAL_INFLOW;
                    break;
                case "LIDResults_Evaporation":
                    fieldType = TimeVariantFieldType.LID_TOTAL_EVAP;
                    break;
                case "LIDResults_SurfaceInfiltration":
                    fieldType = TimeVariantFieldType.LID_SURF_INFIL;
                    break;
                case "LIDResults_PavementPerc":
                    fieldType = TimeVariantFieldType.LID_PAVE_PERC;
                    break;
                case "LIDResults_SoilPerc":
                    fieldType = TimeVariantFieldType.LID_SOIL_PERC;
                    break;
                // The bottom infiltration field is read from the storage exfiltration type.
                case "LIDResults_BottomInfiltration":
                    fieldType = TimeVariantFieldType.LID_STOR_EXFIL;
                    break;
                case "LIDResults_SurfaceRunoff":
                    fieldType = TimeVariantFieldType.LID_SURF_RUNOFF;
                    break;
                case "LIDResults_DrainOutflow":
                    fieldType = TimeVariantFieldType.LID_DRAIN_OUTFLOW;
                    break;
                case "LIDResults_SurfaceDepth":
                    fieldType = TimeVariantFieldType.LID_SURF_LEVEL;
                    break;
                case "LIDResults_PavementLevel":
                    fieldType = TimeVariantFieldType.LID_PAVE_LEVEL;
                    break;
                case "LIDResults_SoilPavementMoisture":
                    fieldType = TimeVariantFieldType.LID_SOIL_MOIST;
                    break;
                case "LIDResults_StorageDepth":
                    fieldType = TimeVariantFieldType.LID_STOR_LEVEL;
                    break;
            }

            return fieldType;
        }
        #endregion

        #region Methods and events
        /// <summary>
        /// Null when the connection held by the base does not implement ILIDResultsDataConnection.
        /// </summary>
        private ILIDResultsDataConnection LIDResultDataConnection
        {
            get { return ResultDataConnection as ILIDResultsDataConnection; }
        }
        #endregion
    }
}
