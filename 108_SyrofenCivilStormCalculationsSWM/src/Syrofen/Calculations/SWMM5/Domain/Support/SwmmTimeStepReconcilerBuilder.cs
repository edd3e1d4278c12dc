/*
 * Builds a SwmmTimeStepReconciler for one scenario from that scenario's calculation options in the
 * domain data set. It looks up the scenario's calc options ID, then reads the output increment in
 * seconds. The simulation start is built from BaseDate plus AnalysisStartTime, and the report
 * start from the report date and time fields. The end time is set last because it may depend on
 * the start: either the start plus a duration in hours, or an explicit end date and time.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using StormDomainLibrary = Syrofen.Domain.StormSewer.Library.StormSewerHelperLibrary;

namespace Syrofen.Calculations.SWMM5.Domain.Support
{
    public class SwmmTimeStepReconcilerBuilder
    {
        IDomainDataSet _DataSet;

        public SwmmTimeStepReconcilerBuilder( IDomainDataSet dataSet )
        {
            _DataSet = dataSet;
        }

        public SwmmTimeStepReconciler Create( int scenarioID )
        {
            int calcOptionsID = StormDomainLibrary.GetCalcOptionIDForScenario( _DataSet, scenarioID );

            SwmmTimeStepReconciler result = new SwmmTimeStepReconciler()
            {
                ScenarioID = scenarioID,

                OutputTimeStep = ( double )
                    StormDomainLibrary.GetCalcOptionsValue(
                        _DataSet,
                        calcOptionsID,
                        "SwmmCalcOptionsType_SwmmOutputIncrement",
                        UnitConversionManager.UnitIndex.Seconds ),

                SimulationStartTime = ConsolidateDateTimes(
                    calcOptionsID,
                    "BaseDate",
                    "AnalysisStartTime" ),

                ReportStartDateTime = ConsolidateDateTimes(
                    calcOptionsID,
                    "SwmmCalcOptionsType_ReportStartDate",
                    "SwmmCalcOptionsType_ReportStartTime" )
            };

            result.SimulationEndTime = GetEndDateTime( calcOptionsID, result.SimulationStartTime );

            return result;
        }

        DateTime GetEndDateTime( int calcOptionsID, DateTime startDateTime )
        {
            // The duration type is read as a unitless option and cast to the enum. Any value other
            // than the two handled below throws ArgumentOutOfRangeException.
            DurationTypeEnum durationType = ( DurationTypeEnum )
                StormDomainLibrary.GetCalcOptionsValue(
                    _DataSet,
                    calcOptionsID,
                    "DurationType",
                    UnitConversionManager.UnitIndex.None );

            switch( durationType )
            {
                case DurationTypeEnum.UserDefinedDuration:

                    //
                    // In the UI, the user inputs a time-span to define the amount of time in the storm domain.  It's saved to disk as HRS.
                    //
                    double duration = ( double )
                        StormDomainLibrary.GetCalcOptionsValue(
                            _DataSet,
                            calcOptionsID,
                            "EpsType_Duration",
                            UnitConversionManager.UnitIndex.Hours );


                    // The duration is read in hours, so a duration of 6 with a start at 08:00
                    // gives an end of 14:00 the same day.
                    startDateTime = startDateTime.AddHours( duration );
                    return startDateTime;

                case DurationTypeEnum.EndDateEndTime:

                    return ConsolidateDateTimes(
                        calcOptionsID,
                        "SwmmCalcOptionsType_AnalysisEndDate",
                        "SwmmCalcOptionsType_AnalysisEndTime" );

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Takes the year, month and day from the date field and the hour, minute and second from
        /// the time field. The date part of the time field and any fraction of a second are
        /// dropped. For example, a time field holding 14:30:15.7 contributes 14:30:15. The result
        /// has DateTimeKind.Unspecified.
        /// </summary>
        DateTime ConsolidateDateTimes( int calcOptionsID, string dateField, string timeField )
        {
            DateTime simulationDate = ( DateTime )
                StormDomainLibrary.GetCalcOptionsValue(
                    _DataSet,
                    calcOptionsID,
                    dateField,
                    UnitConversionManager.UnitIndex.None );

            DateTime simulationTime = ( DateTime )
                StormDomainLibrary.GetCalcOptionsValue(
                    _DataSet,
                    calcOptionsID,
                    timeField,
                    UnitConversionManager.UnitIndex.None );

            return new DateTime(
                simulationDate.Year,
                simulationDate.Month,
                simulationDate.Day,
                simulationTime.Hour,
                simulationTime.Minute,
                simulationTime.Second );
        }
    }
}
