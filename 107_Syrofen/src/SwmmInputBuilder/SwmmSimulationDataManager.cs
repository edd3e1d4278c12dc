/*
 * Works out the simulation start, stop, report start and duration, either from explicit arguments
 * or, in the parameterless constructor, from calculation options read through
 * SwmmDataHelper.Instance. The parameterless path must run in order: the duration type and start
 * are read first, FindEndTimes uses both to set the stop time and duration, and only then is the
 * report start checked against start and stop.
 */
using System;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmSimulationDataManager
    {
        public SwmmSimulationDataManager(DurationTypeEnum durationType, double durationInHours, DateTime startDt, DateTime endDt)
        {
            DurationType = durationType;
            DurationInHours = durationInHours;
            StartDateTime = startDt;
            StopDateTime = endDt;
            ReportDateTime = startDt;
        }

        public SwmmSimulationDataManager()
        {
            DurationType = GetDurationType();
            StartDateTime = GetStartDateTime();
            FindEndTimes();            
            ReportDateTime = GetReportDateTime();
        }

        private void FindEndTimes()
        {            
            if (DurationType == DurationTypeEnum.UserDefinedDuration)
            {
                // The duration option is in seconds, e.g. 86400 becomes 24 hours and the stop time
                // lands one day after the start.
                DurationInHours = Unit.Hours.ConvertFrom(this.Val<double>("EpsType_Duration"), Unit.Seconds);
                StopDateTime = StartDateTime.AddHours(DurationInHours);
            }
            else
            {
                StopDateTime = GetConsolidatedDateTime("SwmmCalcOptionsType_AnalysisEndDate", "SwmmCalcOptionsType_AnalysisEndTime");
                // Here the duration is derived instead, e.g. start 00:00 and end 06:00 the next
                // day gives 30 hours.
                DurationInHours = (StopDateTime - StartDateTime).TotalHours;
            }
        }

        private DateTime GetReportDateTime()
        {
            DateTime reportDt = GetConsolidatedDateTime("SwmmCalcOptionsType_ReportStartDate", "SwmmCalcOptionsType_ReportStartTime");

            // The report start is kept only when strictly after the start and no later than the
            // stop; otherwise the start is used.
            if ((reportDt > StartDateTime) && (reportDt <= StopDateTime))
                return reportDt;

            return StartDateTime;            
        }

        private DurationTypeEnum GetDurationType()
        {
            return this.Val<DurationTypeEnum>("DurationType");
        }

        private DateTime GetStartDateTime()
        {
            return GetConsolidatedDateTime("BaseDate", "AnalysisStartTime");
        }

        private DateTime GetConsolidatedDateTime(string dateFieldName, string timeFieldName)
        {
            DateTime stdate = this.Val<DateTime>(dateFieldName);            
            DateTime sttime = this.Val<DateTime>(timeFieldName);

            // Takes year, month and day from the date value and hour, minute and second from the
            // time value, dropping any fractional seconds.
            return new DateTime(stdate.Year, stdate.Month, stdate.Day, sttime.Hour, sttime.Minute, sttime.Second);
        }

        T Val<T>(string fieldLabel)
        {
            // Casts the stored object directly, so the call fails at run time if the option is not
            // stored as T.
            return (T)SwmmDataHelper.Instance.GetCalcOptionsValue(fieldLabel);        
        }

        #region | Member Fields |
        public DateTime StartDateTime { get; private set; }
        public DateTime StopDateTime { get; private set; }
        public double DurationInHours {get; private set; }
        public DurationTypeEnum DurationType { get; private set; }
        public DateTime ReportDateTime { get; private set; }        
                    
        #endregion
    }
}
