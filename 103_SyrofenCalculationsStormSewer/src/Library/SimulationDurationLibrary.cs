/*
 * Reads the output increment and the simulation duration, in hours, from the calculation options,
 * choosing the source field by the active numerical engine. It then checks whether each value
 * converts to a whole number of seconds. If not, it gets a rounded second count from the engine
 * input and creates a warning notification, at most one per kind, stored in static fields and
 * exposed through properties. The output increment is replaced by the rounded value, but the
 * duration is returned unchanged. Reset clears the flags and notifications. Without it, a warning
 * from an earlier call stays in place and no new one is built. An unrecognised engine gives NaN.
 */
using System;
using Syrofen.Calculations.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer.Library
{
    public static class SimulationDurationLibrary
    {
        #region Private Members

        /// <summary>
        /// Set when the first non-whole output increment is found. It blocks any further increment
        /// warnings until Reset.
        /// </summary>
        private static bool m_boolHasOutputIncrementValidate;
        private static bool m_boolHasSimulationDurationValidation;
        /// <summary>
        /// Warning built for the first non-whole output increment, or null.
        /// </summary>
        private static IUserNotification m_outputIncrementValidation;
        private static IUserNotification m_simulationDurationValidation;

        #endregion

        #region Public Static Members

        /// <summary>
        /// Clears all static state so the next calls can raise fresh warnings.
        /// </summary>
        public static void Reset()
        {
            m_boolHasOutputIncrementValidate = false;
            m_boolHasSimulationDurationValidation = false;
            m_outputIncrementValidation = null;
            m_simulationDurationValidation = null;
        }

        public static double GetOutputIncrement(
              Domain.ICalculationOptionsManager calcOptionsManager
            , int calcOptionsID)
        {
            // Stays NaN when the engine matches none of the three below or the chosen field is not
            // unitized.
            double timeIncrementInHours = Double.NaN;
            Domain.IDomainDataSetType domainDataSetType = calcOptionsManager.DomainDataSet.DomainDataSetType();
            IField activeNumEngineField = calcOptionsManager.CalculationOptionsField("HmiActiveSubNumericalEngine");
            Domain.IUnitizedField timeStepField = null;
            
            // The stored engine type ID is compared against the IDs of the named engine types,
            // checked in order.
            int activeNumEngineTypeID = (int)activeNumEngineField.GetValue(calcOptionsID);
            if (activeNumEngineTypeID == domainDataSetType.NumericalEngineType("CivilStormDynamicEngine").Id)
            {
                timeStepField = calcOptionsManager.CalculationOptionsField("CivilStormDynamicEngine_OutputIncrement") as Domain.IUnitizedField;
            }
            else if (activeNumEngineTypeID == domainDataSetType.NumericalEngineType("SwmmEngine").Id)
            {
                timeStepField = calcOptionsManager.CalculationOptionsField("SwmmCalcOptionsType_SwmmOutputIncrement") as Domain.IUnitizedField;
            }
            else if (activeNumEngineTypeID == domainDataSetType.NumericalEngineType("GVFPressureEngine").Id)
            {
                // The GVF pressure engine takes its reporting step from one of three fields: the
                // hydrologic step, an override reporting step, or the hydraulic step.
                IField reportHydrologicTimeStepField = calcOptionsManager.CalculationOptionsField("GVFPressureEngine_ReportHydrologicTimeStep");
                bool usingHydrologicTimeStep = (bool)reportHydrologicTimeStepField.GetValue(calcOptionsID);
                if (usingHydrologicTimeStep)
                {
                    timeStepField = calcOptionsManager.CalculationOptionsField("EpsType_HydrologicTimeStep") as Domain.IUnitizedField;
                }
                else
                {
                    IField overrideReportingTimeStepField = calcOptionsManager.CalculationOptionsField("OverrideReportingTimeStep");
                    // The stored value is read as an int and then treated as an EpsScheduleType.
                    DynamicFlowAnalysisEnums.EpsScheduleType epsScheduleType = (DynamicFlowAnalysisEnums.EpsScheduleType)((int)overrideReportingTimeStepField.GetValue(calcOptionsID));

                    if (epsScheduleType == DynamicFlowAnalysisEnums.EpsScheduleType.Override)
                    {
                        timeStepField = calcOptionsManager.CalculationOptionsField("EpsType_ReportingTimeStep") as Domain.IUnitizedField;
                    }
                    else
                    {
                        timeStepField = calcOptionsManager.CalculationOptionsField("EpsType_HydraulicTimeStep") as Domain.IUnitizedField;
                    }
                }
            }

            // Null when no engine matched, or when the 'as' cast found a field that is not an
            // IUnitizedField.
            if (timeStepField != null)
            {
                // The working unit is set on the field itself before reading, so the value comes
                // back in hours.
                timeStepField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                timeIncrementInHours = timeStepField.GetDoubleValue(calcOptionsID);

                // Check to see if the time works if is is converted to second.
                if (!double.IsNaN(timeIncrementInHours))
                {
                    // For example, 0.1 hours is 360 seconds, a whole number, while 0.0001 hours is
                    // 0.36 seconds and takes the rounding path.
                    double timeInSeconds = Unit.Seconds.ConvertFrom(timeIncrementInHours, Unit.Hours);
                    

                    // The number is formatted and tested with the invariant culture, so the
                    // decimal separator is always a period whatever the machine's locale.
                    if (!StringLibrary.IsWholeNumber(timeInSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberFormatInfo.InvariantInfo))
                    {
                        INumericalEngineInput numericalEngineInput = new GenericNumericalEngineInput(calcOptionsManager.DomainDataSet, false);
                        // The engine input helper decides the rounded second count that replaces
                        // the configured increment.
                        int roundedTimeInSeconds = numericalEngineInput.GetEngineTimeValueInSeconds(timeInSeconds);
                        // Only the first non-whole increment since Reset creates a notification.
                        // Later ones are still rounded, but no warning is added.
                        if (!m_boolHasOutputIncrementValidate)
                        {
                            m_boolHasOutputIncrementValidate = true;
                            // The message arguments are the original hours, the seconds, the
                            // rounded seconds and the rounded value back in hours. The unit and
                            // format arrays pair with them by position.
                            m_outputIncrementValidation = new CalculationUserNotification(
                                  5
                                , NotificationLevel.Warning
                                , "OutputIncrementRoundedToNearestWholeSecond"
                                , "PreCalculationSource"
                                , calcOptionsID
                                , String.Empty
                                , numericalEngineInput.ActiveScenario
                                , new object[]
                                {
                                      timeIncrementInHours
                                    , timeInSeconds
                                    , (double)roundedTimeInSeconds
                                    , Unit.Hours.ConvertFrom(roundedTimeInSeconds, Unit.Seconds)
                                },
                                new Unit[]
                                {
                                      Unit.Hours
                                    , Unit.Seconds
                                    , Unit.Seconds
                                    , Unit.Hours
                                },
                                new string[]
                                {
                                      "time_extended"
                                    , "time_short"
                                    , "time_short"
                                    , "time_extended"
                                }
                                , -1);
                        }

                        //Convert the rounded time back to hours
                        timeIncrementInHours = Unit.Hours.ConvertFrom(roundedTimeInSeconds, Unit.Seconds);

                    }
                }
            }
            // Either NaN, the configured hours, or the value rounded to whole seconds and
            // converted back to hours.
            return timeIncrementInHours;
        }

        public static double GetSimulationDuration(Domain.ICalculationOptionsManager calcOptionsManager
            , int calcOptionsID)
        {
            double timeDurationInHours = Double.NaN;
            Domain.IDomainDataSetType domainDataSetType = calcOptionsManager.DomainDataSet.DomainDataSetType();
            IField activeNumEngineField = calcOptionsManager.CalculationOptionsField("HmiActiveSubNumericalEngine");
            Domain.IUnitizedField durationField = null;

            int activeNumEngineTypeID = (int)activeNumEngineField.GetValue(calcOptionsID);
            // CivilStorm and the GVF pressure engine both read EpsType_Duration. SWMM has its own
            // rules.
            if (activeNumEngineTypeID == domainDataSetType.NumericalEngineType("CivilStormDynamicEngine").Id)
            {
                durationField = calcOptionsManager.CalculationOptionsField("EpsType_Duration") as Domain.IUnitizedField;
            }
            else if (activeNumEngineTypeID == domainDataSetType.NumericalEngineType("SwmmEngine").Id)
            {
                // The SWMM path sets the hours directly and leaves durationField null, so the
                // unit-setting block below is skipped.
                timeDurationInHours = GetSwmmSimulationDuration(calcOptionsManager, calcOptionsID);

            }
            else if (activeNumEngineTypeID == domainDataSetType.NumericalEngineType("GVFPressureEngine").Id)
            {
                durationField = calcOptionsManager.CalculationOptionsField("EpsType_Duration") as Domain.IUnitizedField;
            }

            if (durationField != null)
            {
                durationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                timeDurationInHours = durationField.GetDoubleValue(calcOptionsID);
            }


            // The whole-second check also covers the SWMM result, including a duration computed
            // from start and end times.
            if (!double.IsNaN(timeDurationInHours))
            {
                double timeDurationInSeconds = Unit.Seconds.ConvertFrom(timeDurationInHours, Unit.Hours);


                if (!StringLibrary.IsWholeNumber(timeDurationInSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberFormatInfo.InvariantInfo))
                {
                    INumericalEngineInput numericalEngineInput = new GenericNumericalEngineInput(calcOptionsManager.DomainDataSet, false);
                    // The rounded value only feeds the warning. Unlike the output increment, the
                    // returned duration is not replaced with it.
                    int roundedTimeInSeconds = numericalEngineInput.GetEngineTimeValueInSeconds(timeDurationInSeconds);
                    // As with the increment, only the first non-whole duration since Reset creates
                    // a notification.
                    if (!m_boolHasSimulationDurationValidation)
                    {
                        m_boolHasSimulationDurationValidation = true;
                        m_simulationDurationValidation = new CalculationUserNotification(
                              5
                            , NotificationLevel.Warning
                            , "SimulationDurationRoundedToNearestWholeSecond"
                            , "PreCalculationSource"
                            , calcOptionsID
                            , String.Empty
                            , numericalEngineInput.ActiveScenario
                            , new object[] 
                            {
                                  timeDurationInHours
                                , timeDurationInSeconds
                                , (double)roundedTimeInSeconds
                                , Unit.Hours.ConvertFrom(roundedTimeInSeconds, Unit.Seconds)
                            },
                                new Unit[]
                            {
                                    Unit.Hours
                                , Unit.Seconds
                                , Unit.Seconds
                                , Unit.Hours
                            },
                            new string[]
                            {
                                  "time_extended"
                                , "time_short"
                                , "time_short"
                                , "time_extended"
                            }
                            , -1);
                    }
                }
            }
            
            // Returned as configured or computed, even if it is not a whole number of seconds.
            return timeDurationInHours;
        }

        #endregion

        #region Public Static Properties

        /// <summary>
        /// True once a rounding warning for the output increment exists since the last Reset.
        /// </summary>
        public static bool HasOutputIncrementValidation
        {
            get { return m_boolHasOutputIncrementValidate; }
        }

        public static bool HasSimulationDurationValidation
        {
            get { return m_boolHasSimulationDurationValidation; }
        }

        /// <summary>
        /// The stored increment warning, or null when none has been raised since Reset.
        /// </summary>
        public static IUserNotification OutputIncrementUserNotification
        {
            get { return m_outputIncrementValidation; }
        }

        /// <summary>
        /// The stored duration warning, or null when none has been raised since Reset.
        /// </summary>
        public static IUserNotification SimulationDurationUserNotification
        {
            get { return m_simulationDurationValidation; }
        }

        

        #endregion

        #region Private Static Methods

        /// <summary>
        /// SWMM either uses a user-entered duration or works it out from end date and time. Any
        /// other duration type leaves NaN.
        /// </summary>
        private static double GetSwmmSimulationDuration(
              Domain.ICalculationOptionsManager calcOptionsManager
            , int calcOptionsID)
        {
            double timeDurationInHours = double.NaN;
            IField durationTypeField = calcOptionsManager.CalculationOptionsField("DurationType");
            Domain.IUnitizedField durationField = null;

            switch ((DurationTypeEnum)durationTypeField.GetValue(calcOptionsID))
            {
                case DurationTypeEnum.UserDefinedDuration:
                    durationField = calcOptionsManager.CalculationOptionsField("EpsType_Duration") as Domain.IUnitizedField;
                    break;
                case DurationTypeEnum.EndDateEndTime:
                    timeDurationInHours = ComputeDuration(calcOptionsManager, calcOptionsID);
                    break;
            }

            // Only the user-defined branch sets durationField. The end-date branch has already
            // filled in the hours.
            if (durationField != null)
            {
                durationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                timeDurationInHours = durationField.GetDoubleValue(calcOptionsID);
            }

            return timeDurationInHours;
        }

        /// <summary>
        /// Builds full start and end date-times from separate date and time fields and returns the
        /// span between them in hours.
        /// </summary>
        private static double ComputeDuration(
              Domain.ICalculationOptionsManager calcOptionsManager
            , int calcOptionsID)
        {
            double timeDurationInHours = double.NaN;
            IField startDateField = calcOptionsManager.CalculationOptionsField("BaseDate");
            IField startTimeField = calcOptionsManager.CalculationOptionsField("AnalysisStartTime"); 
            IField endDateField = calcOptionsManager.CalculationOptionsField("SwmmCalcOptionsType_AnalysisEndDate");
            IField endTimeField = calcOptionsManager.CalculationOptionsField("SwmmCalcOptionsType_AnalysisEndTime");

            DateTime startDate = (DateTime)startDateField.GetValue(calcOptionsID);

            DateTime startTime = (DateTime)startTimeField.GetValue(calcOptionsID);

            // Takes the calendar day from the date field and the time of day from the time field.
            // Milliseconds are dropped.
            DateTime calculatedStartTime = new DateTime(startDate.Year, startDate.Month, startDate.Day,
    startTime.Hour, startTime.Minute, startTime.Second);

            DateTime endDate = (DateTime)endDateField.GetValue(calcOptionsID);

            DateTime endTime = (DateTime)endTimeField.GetValue(calcOptionsID);

            DateTime calculatedEndTime = new DateTime(endDate.Year, endDate.Month, endDate.Day,
                endTime.Hour, endTime.Minute, endTime.Second);

            // For example, a start at 06:00 and an end at 12:30 on the next day give 30.5 hours.
            // An end before the start gives a negative value.
            timeDurationInHours = calculatedEndTime.Subtract(calculatedStartTime).TotalHours;

            return timeDurationInHours;
        }

        #endregion
    }
}
