using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects
{
    #region ActiveEngineLibrary

    /// <summary>
    /// Library to work with determining the active engine.
    /// </summary>
    public static class ActiveEngineLibrary
    {
        /// <summary>
        /// Determines if a field is compatible with the given engine.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <param name="solver">The engine.</param>
        /// <param name="field">The field.</param>
        /// <returns>True if the field is supported by the engine, false otherwise.</returns>
        public static bool IsFieldSupported(string product, string solver, IDomainField field)
        {
            // The product filter is checked first so the engine filter only runs for fields this
            // product exposes at all (a field filtered by no product, null, belongs to every product).
            IList<string> productArray = field.FieldType.GetFilteringByProduct();
            if (productArray == null || productArray.IndexOf(product) > -1)
            {
                // A one-item collection is built only because the engine filter works on
                // collections; a count of one afterwards means the field survived.
                FieldCollection fieldCollection = new FieldCollection();
                fieldCollection.Add(field);
                fieldCollection = FieldLibrary.FilterFieldsByNumericalEngineType(fieldCollection, solver);
                
                // This would happen if the field was completely filtered out, it meaning that 
                //  the field is not supported by this engine.
                return fieldCollection.Count == 1;
            }

            return false;
        }


        /// <summary>
        /// Returns the name of the active numerical engine.
        /// The active numerical engine can differ from the one selected in the UI if the selected engine is a 
        /// composite engine implementing strategy behavior.
        /// </summary>
        /// <param name="domainDataSet">The domain data set in which the engine was invoked.</param>
        /// <param name="scenarioID">The scenario being calculated</param>
        public static string GetActiveNumericalEngineName(IDomainDataSet domainDataSet, int scenarioID)
        {
            // This is the engine configured for the data set type, which may be a composite that
            // delegates to another engine per scenario.
            string engineName = domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();

            // If the engine is a composite engine that implements a give-through interface, 
            // its name or type will always return the active solver or its type, depending on the implementation.
            ICompositeNumericalEngine engine = domainDataSet.NumericalEngine(engineName) as ICompositeNumericalEngine;
            // For a composite engine the scenario decides which inner engine is active, so the
            // reported name can differ per scenario.
            if (engine != null)
            {
                return engine.GetActiveNumericalEngine(scenarioID).NumericalEngineTypeName;
            }

            return engineName;
        }


        /// <summary>
        /// Returns the value that should be used by the engine as a simulation start date time for reporting purposes.
        /// </summary>
        /// <param name="domainDataSet">The domain data set in which the engine was invoked.</param>
        /// <param name="scenarioId">The scenario being calculated.</param>
        /// <returns>The start date time used to generate simluation results.</returns>
        /// <remarks>
        /// The returned value may be based on the calculation options recorded for the current
        /// numerical engine, or on actual simulation results.
        /// </remarks>
        public static DateTime GetSimulationStartDateTime(IDomainDataSet domainDataSet, int scenarioId)
        {
            // Recorded results take priority over calculation options, so once a run has stored a
            // start time that value wins even if the options later change.
            DateTime? actualResultsStartDate = GetSimulationStartDateTimeFromResults(domainDataSet, scenarioId);
            if (actualResultsStartDate != null)
            {
                return (DateTime)actualResultsStartDate;
            }
            else
            {
                return GetSimulationStartDateTimeFromCalcOptions(domainDataSet, scenarioId);
            }
        }

        /// <summary>
        /// Gets the simulation start date time from the calculation options.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="scenarioId">The scenario id.</param>
        /// <returns>
        /// The date time the simulation will start.
        /// </returns>
        public static DateTime GetSimulationStartDateTimeFromCalcOptions(IDomainDataSet domainDataSet, int scenarioId)
        {
            // The active engine picks the branch below, but the options themselves are read under
            // the main engine type name, which may be a composite.
            string engineName = GetActiveNumericalEngineName(domainDataSet, scenarioId);

            // GVF is a special case.
            if (engineName == "GVFEngine")
            {
                // This engine has no stored start date here, so the current clock time is used and
                // the value changes on every call.
                return DateTime.Now;
            }
           
            string engineTypeName = domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();
            IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element(scenarioId);
            int calcOptionsId = scenario.CalculationOptionsID(engineTypeName);
            ICalculationOptionsManager calcOptionsMgr = domainDataSet.ScenarioManager.CalculationOptionsManager(engineTypeName);

            // SWMM is a special case.
            if (engineName == "SwmmEngine")
            {
                return GetSWMMSimulationStartTime(calcOptionsMgr, calcOptionsId);
            }

            // Field names come from the active engine; an unrecognised engine yields empty names,
            // which the field lookup then receives as they are.
            return GetConsolidatedTime(calcOptionsMgr, calcOptionsId,
                GetBaseDateFieldName(domainDataSet, scenarioId), GetStartTimeFieldName(domainDataSet, scenarioId));
        }

        private static DateTime GetSWMMSimulationStartTime(ICalculationOptionsManager calcOptionsMgr, int calcOptionsId)
        {
            // The report start is only used when it lies inside the simulated window; otherwise
            // the analysis start is returned.
            DateTime simStart = GetConsolidatedTime(calcOptionsMgr, calcOptionsId, 
                "BaseDate", "AnalysisStartTime");
            DateTime reportStart = GetConsolidatedTime(calcOptionsMgr, calcOptionsId,
                "SwmmCalcOptionsType_ReportStartDate", "SwmmCalcOptionsType_ReportStartTime");

            // A duration type of 0 means the end is start plus a duration in seconds; any other
            // value reads an explicit end date and time.
            int durationType = (int)calcOptionsMgr.CalculationOptionsField("DurationType").GetValue(calcOptionsId);

            DateTime simEnd;
            if (durationType == 0)
            {
                double duration = (double)calcOptionsMgr.CalculationOptionsField("EpsType_Duration").GetValue(calcOptionsId);
                // For example, a start of 06:00 with a duration of 86400 seconds gives an end at
                // 06:00 the next day.
                simEnd = simStart.AddSeconds(duration);
            }
            else
            {
                simEnd = GetConsolidatedTime(calcOptionsMgr, calcOptionsId,
                    "SwmmCalcOptionsType_AnalysisEndDate", "SwmmCalcOptionsType_AnalysisEndTime");
            }

            // Both bounds are inclusive: a report start equal to the simulation start or end is
            // kept.
            return (reportStart < simStart || reportStart > simEnd) ? simStart : reportStart;
        }


        /// <summary>
        /// Builds a consolidated date time from a base date and start time.
        /// </summary>
        /// <param name="calcOptionsMngr">The calculation options manager to use to extract the data.</param>
        /// <param name="calcOptionsId">The calculation options ID to use to extract the data.</param>
        /// <param name="baseDateFieldLabel">The base date field label.</param>
        /// <param name="startTimeFieldLabel">The start time field label.</param>
        /// <returns>The consolidated date and time.</returns>
        private static DateTime GetConsolidatedTime(ICalculationOptionsManager calcOptionsMngr, int calcOptionsId, 
            string baseDateFieldLabel, string startTimeFieldLabel)
        {
            IField baseDateField = calcOptionsMngr.CalculationOptionsField(baseDateFieldLabel);
            IField startTimeField = calcOptionsMngr.CalculationOptionsField(startTimeFieldLabel);

            // Both fields must hold DateTime values; the casts throw if either stored value is
            // null or of another type.
            DateTime baseDate = (DateTime)baseDateField.GetValue(calcOptionsId);
            DateTime startTime = (DateTime)startTimeField.GetValue(calcOptionsId);
            return GetConsolidatedTime(baseDate, startTime);
        }


        /// <summary>
        /// Builds a consolidated date time from a base date and start time.
        /// </summary>
        /// <param name="baseDate">The date component of the date time value.</param>
        /// <param name="startTime">The time component of the date time value.</param>
        /// <returns>The consolidated date time.</returns>
        private static DateTime GetConsolidatedTime(DateTime baseDate, DateTime startTime)
        {
            // Only the date part of the base date and the time part of the start time are kept,
            // e.g. base 2.3.2020 10:00 plus start 1.1.1900 06:30 gives 2.3.2020 06:30. The result
            // Kind is Unspecified.
            return new DateTime(baseDate.Year, baseDate.Month, baseDate.Day,
                startTime.Hour, startTime.Minute, startTime.Second, startTime.Millisecond);
        }



        /// <summary>
        /// Returns the datetime used for simulation start in the active engine.
        /// </summary>
        /// <param name="domainDataSet">The domain data set in which the engine was invoked.</param>
        /// <param name="scenarioID">The scenario being calculated.</param>
        /// <returns>A value if the result starttime exists, null if not.</returns>
        public static DateTime? GetSimulationStartDateTimeFromResults(IDomainDataSet domainDataSet, int scenarioID)
        {
            IResultNonTimeVariantField resultStartDate 
                = GetSimulationStartDateTimeResultField(domainDataSet, scenarioID);

            if (resultStartDate == null)
            {
                return null;
            }

            // The start time is read for element 0, so it is stored once per scenario and not per
            // element.
            object startDateObj = resultStartDate.GetValue(0, scenarioID);

            if (startDateObj is DateTime)
            {
                DateTime startTime = (DateTime)startDateObj;
                // Zero ticks, i.e. DateTime.MinValue, is treated as "no results yet" so the caller
                // falls back to the calculation options.
                return (startTime.Ticks != 0) ? startTime : null;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Returns the result field that contains the datetime used for simulation start in 
        /// the active engine.
        /// </summary>
        /// <param name="domainDataSet">The domain data set in which the engine was invoked.</param>
        /// <param name="scenarioId">The scenario being anlayzed.</param>
        /// <returns>The result field that contains the simulation start date time.</returns>
        public static IResultNonTimeVariantField GetSimulationStartDateTimeResultField(IDomainDataSet domainDataSet, int scenarioId)
        {
            string mainNumericalEngineTypeName = GetActiveNumericalEngineName(domainDataSet, scenarioId);
            if (mainNumericalEngineTypeName == "EpaNetEngine")
            {
                // Only this engine records its start time as a result; every other engine gets
                // null and so always uses the calculation options.
                return (IResultNonTimeVariantField)(object)domainDataSet.ScenarioManager.ResultField("HmiScenarioResultRecord_StartDateTime", mainNumericalEngineTypeName);
            }

            return null;
        }


        /// <summary>
        /// Returns true if the currently active engine is the PressureEngine. False otherwise.
        /// </summary>
        public static bool IsPressureEngine(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetActiveNumericalEngineName(domainDataSet, scenarioID) == "GVFPressureEngine";
        }

        /// <summary>
        /// Returns the IField that contains the number that is used to determine the length, in seconds, for which the active
        /// engine should run.
        /// </summary>
        /// <param name="domainDataSet">The domain data set in which the numerical engine is active.</param>
        /// <param name="scenarioId">The scenario containing the simulation whose duration is desired.</param>
        /// <returns>A Hammr field representing that duration.</returns>
        public static IUnitizedField GetSimulationDurationField(IDomainDataSet domainDataSet, int scenarioId)
        {
            switch (GetActiveNumericalEngineName(domainDataSet, scenarioId))
            {
                case "EpaNetEngine":
                {
                    ICalculationOptionsManager calculationOptionsManager = domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
                    return (IUnitizedField)calculationOptionsManager.CalculationOptionsField("EpsType_Duration");
                }
                case "SwmmEngine":
                case "CivilStormDynamicEngine":
                case "GVFPressureEngine":
                {
                    // These engines share one options set stored under a common engine type name
                    // rather than under their own names.
                    ICalculationOptionsManager calculationOptionsManager = domainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
                    return (IUnitizedField)calculationOptionsManager.CalculationOptionsField("EpsType_Duration");
                }
                case "PondPackNumericalEngine":
                {
                    ICalculationOptionsManager calculationOptionsManager = domainDataSet.ScenarioManager.CalculationOptionsManager("PondPackNumericalEngine");
                    // This engine keeps its duration in its own total simulation time field
                    // instead of the shared duration field.
                    return (IUnitizedField)calculationOptionsManager.CalculationOptionsField("PondPackNumericalEngine_TotalSimulationTime");
                }
                default:
                {
                    // Callers must handle null for engines without a known duration field.
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the IField that contains the enum that is used to determine whether the active
        /// or whether the extended period simulation time for the numerical engine should be used 
        /// for development of the solution.
        /// </summary>
        /// <param name="domainDataSet">The domain data set in which the numerical engine is active.</param>
        /// <param name="scenarioId">The scenario containing the simulation whose duration is desired.</param>
        /// <returns>A Hammr field representing how the simulation should be run (static or extended).</returns>
        public static IField GetTimeAnalysisTypeField(IDomainDataSet domainDataSet, int scenarioId)
        {
            switch (GetActiveNumericalEngineName(domainDataSet, scenarioId))
            {
                case "EpaNetEngine":
                {
                    ICalculationOptionsManager calculationOptionsManager = domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
                    return calculationOptionsManager.CalculationOptionsField("TimeAnalysisType");
                }
                case "GVFPressureEngine":
                {
                    ICalculationOptionsManager calculationOptionsManager = domainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
                    return calculationOptionsManager.CalculationOptionsField("TimeAnalysisType");
                }
                default:
                {
                    // Engines not listed have no static versus extended period switch here, so
                    // null is returned.
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the base date field name based on active engine.
        /// </summary>
        /// <param name="domainDataSet">The domain data set in which the numerical engine is active.</param>
        /// <param name="scenarioId">The scenario containing the simulation for which the field name is needed.</param>
        /// <returns>The field name.</returns>
        public static string GetBaseDateFieldName(IDomainDataSet domainDataSet, int scenarioId)
        {
            switch (GetActiveNumericalEngineName(domainDataSet, scenarioId))
            {
                case "SwmmEngine":
                case "CivilStormDynamicEngine":
                case "GVFPressureEngine":
                {
                    return "BaseDate";
                }
                case "PondPackNumericalEngine":
                {
                    return "PondPackNumericalEngine_BaseDate";
                }
                case "EpaNetEngine":
                {
                    return "EpaNetEngine_BaseDate";
                }
                default:
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the start time field name based on active engine.
        /// </summary>
        /// <param name="domainDataSet">The domain data set in which the numerical engine is active.</param>
        /// <param name="scenarioId">The scenario containing the simulation for which the field name is needed.</param>
        /// <returns>The field name.</returns>
        public static string GetStartTimeFieldName(IDomainDataSet domainDataSet, int scenarioId)
        {
            switch (GetActiveNumericalEngineName(domainDataSet, scenarioId))
            {
                case "SwmmEngine":
                case "CivilStormDynamicEngine":
                case "GVFPressureEngine":
                {
                    return "AnalysisStartTime";
                }
                case "PondPackNumericalEngine":
                {
                    return "PondPackNumericalEngine_AnalysisStartTime";
                }
                case "EpaNetEngine":
                {
                    return "EpaNetEngine_AnalysisStartTime";
                }
                default:
                {
                    return string.Empty;
                }
            }
        }
    }

    #endregion
}
