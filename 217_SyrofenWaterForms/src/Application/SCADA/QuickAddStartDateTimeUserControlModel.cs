/*
 * Holds the start date and time for a quick-add SCADA entry as two pairs: a base pair fixed at
 * construction and a current pair the view can change. The short constructor takes the base values
 * from the active scenario's EpaNetEngine calculation options. The long constructor can take
 * explicit values instead. GetDateTime builds a minute-precision result from the base pair, or
 * from the clock when IsLive is set.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.Water.Forms.Application.SCADA
{
    public class QuickAddStartDateTimeUserControlModel : SyrofenUserControlModel
    {

        /// <summary>
        /// Passes true for initializeFromCalcOptions, so the two DateTime.Now arguments are never
        /// read.
        /// </summary>
        public QuickAddStartDateTimeUserControlModel(IApplicationModel applicationModel, bool isLive, bool showStartDropDown) :
            this(applicationModel, true, DateTime.Now, DateTime.Now, isLive, showStartDropDown)
        {
        }

        public QuickAddStartDateTimeUserControlModel(IApplicationModel applicationModel, bool initializeFromCalcOptions, DateTime startDate, DateTime startTime, bool isLive, bool showStartDropDown) :
            base("QuickAddStartDateTimeUserControlModel", applicationModel)
        {
            InitializeStartDateTime(initializeFromCalcOptions, startDate, startTime);
            IsLive = isLive;
            ShowStartDropDown = showStartDropDown;
        }

        /// <summary>
        /// Seconds are always zeroed and the Current properties are not read. When IsLive is set, a
        /// call at 14:37:52 returns today at 14:37:00. Otherwise a base time of 08:15:40 gives the
        /// base date's day at 08:15:00.
        /// </summary>
        public DateTime GetDateTime()
        {
            if (IsLive)
            {
                DateTime now = DateTime.Now;
                return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
            }
            else
                return new DateTime(BaseStartDate.Year, BaseStartDate.Month, BaseStartDate.Day, BaseStartTime.Hour, BaseStartTime.Minute, 0);

        }

        #region Public Properties

        public DateTime BaseStartDate { get; private set; }
        public DateTime BaseStartTime { get; private set; }

        /// <summary>
        /// These public setters let the view record edits without touching the base values.
        /// </summary>
        public DateTime CurrentStartDate { get; set; }
        public DateTime CurrentStartTime { get; set; }

        public bool IsLive { get; private set; }

        public bool ShowStartDropDown { get; private set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Either branch leaves the Current pair equal to the Base pair. The choice is only where
        /// the values come from: the calculation options or the caller's arguments.
        /// </summary>
        private void InitializeStartDateTime(bool initializeFromCalcOptions, DateTime startDate, DateTime startTime)
        {
            if (initializeFromCalcOptions)
            {
                // Get the calculation options start date/time
                IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
                IScenario scenario = project.DomainDataSet.ScenarioManager.Element(project.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
                int simOptID = scenario.CalculationOptionsID("EpaNetEngine");
                ICalculationOptionsManager calcOptionsManager = project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
                Syrofen.Support.Support.IField simModeField = calcOptionsManager.CalculationOptionsField("SCADASimulationMode");
                Syrofen.Support.Support.IField baseDateField = calcOptionsManager.CalculationOptionsField("EpaNetEngine_BaseDate");
                Syrofen.Support.Support.IField analysisStartTimeField = calcOptionsManager.CalculationOptionsField("EpaNetEngine_AnalysisStartTime");

                // The mode is read from the active scenario's calculation options and decides
                // which base time is used below.
                SCADASimulationModeType simulationMode = (SCADASimulationModeType)simModeField.GetValue(simOptID);

                // If Live mode, then use the current time, else union of Epanet Simulation start date and analysis start time
                switch (simulationMode)
                {
                    // Both live modes store the full current time, seconds included; GetDateTime
                    // truncates later.
                    case SCADASimulationModeType.Live:
                    case SCADASimulationModeType.LiveAuto:
                        DateTime now = DateTime.Now;
                        BaseStartDate = BaseStartTime = now;
                        break;
                    default:
                        // Other modes merge the base date's day with the analysis start's hour and
                        // minute. For example, a base date of day D and a start time of 06:30:15
                        // give D at 06:30:00.
                        DateTime sDate = (DateTime)baseDateField.GetValue(simOptID);
                        DateTime sTime = (DateTime)analysisStartTimeField.GetValue(simOptID);
                        DateTime startDateTime = new DateTime(sDate.Year, sDate.Month, sDate.Day, sTime.Hour, sTime.Minute, 0);
                        // Both properties hold the same merged value, since readers use only the
                        // date part of one and the time part of the other.
                        BaseStartDate = BaseStartTime = startDateTime;
                        break;
                }

                CurrentStartDate = BaseStartDate;
                CurrentStartTime = BaseStartTime;
            }
            else
            {
                BaseStartDate = startDate;
                BaseStartTime = startTime;
                CurrentStartDate = startDate;
                CurrentStartTime = startTime;
            }
        }
        #endregion
    }
}
