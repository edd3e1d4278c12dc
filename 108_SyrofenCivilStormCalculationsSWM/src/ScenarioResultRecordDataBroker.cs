/*
 * Reads scenario-wide results of a SWMM run and returns them by field name, so that each
 * scenario-level result field is answered from the SWMM output for that scenario. Single-time-step
 * and whole-series requests for system results go to the reader's dynamic system results. Run
 * settings, dates and summary tables come from the header and summary sections of a second output
 * reader on the same connection. Pollutant summaries are built into a collection table with one
 * row per pollutant. Every lookup is keyed only by scenario, and any field name that is not
 * handled falls through to a NaN result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Domain;
using Syrofen.Calculations.SWMMResultReader;
using SW2Results = Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Broker for the scenario result record; the element ID passed to its methods plays no part in
    /// choosing a value, because all values here are system-wide for the scenario.
    /// </summary>
    public class ScenarioResultRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        /// <summary>
        /// The record type name passed to the base is the same one used later to look up the
        /// quality collection's field type, and it is the prefix of the time-varying field names
        /// below.
        /// </summary>
        public ScenarioResultRecordDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "HmiScenarioResultRecord")
        { }
        
        #region ISWMMResultRecordDataBroker Members

        /// <summary>
        /// Dispatches on the field name and returns a boxed value whose type depends on the case: a
        /// system result at the given time step, header flags and numbers, a DateTime, a duration
        /// in hours, mapped enum IDs as int, summary statistics, or a collection manager. Returns
        /// double.NaN when the reader is not open or the field name matches no case.
        /// </summary>
        public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The open check is made on this reader, while header and summary values below come
            // from the connection's SWOutputReader for the same scenario.
            Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (reader.IsOpen())
            {
                // Only the time-varying cases use the system result facade; the other cases ignore
                // it and the time step.
                SystemResultFacade systemResult  = reader.DynamicResults.SystemResult;
                #region case
                switch (fieldTypeName)
                {
                    case "HmiScenarioResultRecord_Temperature":
                        return systemResult.GetResultAttributeValue(SystemResultsType.Temperature, timeStep);

                    case "HmiScenarioResultRecord_Runoff":
                        return systemResult.GetResultAttributeValue(SystemResultsType.Runoff, timeStep);

                    case "HmiScenarioResultRecord_SnowDepth":
                        return systemResult.GetResultAttributeValue(SystemResultsType.SnowDepth, timeStep);

                    case "HmiScenarioResultRecord_DryWeatherInflow":
                        return systemResult.GetResultAttributeValue(SystemResultsType.DW_Inflow, timeStep);

                    case "HmiScenarioResultRecord_GroundwaterInflow":
                        return systemResult.GetResultAttributeValue(SystemResultsType.GW_Inflow, timeStep);

                    case "HmiScenarioResultRecord_InfiltrationAndInflow":
                        return systemResult.GetResultAttributeValue(SystemResultsType.IandI_Inflow, timeStep);

                    case "HmiScenarioResultRecord_DirectInflow":
                        return systemResult.GetResultAttributeValue(SystemResultsType.Direct_Inflow, timeStep);

                    case "HmiScenarioResultRecord_TotalInflow":
                        return systemResult.GetResultAttributeValue(SystemResultsType.Total_Inflow, timeStep);

                    case "HmiScenarioResultRecord_Flooding":
                        return systemResult.GetResultAttributeValue(SystemResultsType.Flooding, timeStep);

                    case "HmiScenarioResultRecord_Outflow":
                        return systemResult.GetResultAttributeValue(SystemResultsType.Outflow, timeStep);

                    case "HmiScenarioResultRecord_PrecipitationIntensity":
                        return systemResult.GetResultAttributeValue(SystemResultsType.Rainfall, timeStep);

                    case "HmiScenarioResultRecord_LossesRate":
                        return systemResult.GetResultAttributeValue(SystemResultsType.Losses, timeStep);

                    case "HmiScenarioResultRecord_Storage":
                        return systemResult.GetResultAttributeValue(SystemResultsType.Storage, timeStep);

                    // This field is not read from the output; it always comes back as
                    // DateTime.MinValue.
                    case "HmiScenarioResultRecord_RunCompleted":
                        return DateTime.MinValue;

                    // Each header case fetches the header section again through
                    // GetSw2HeaderSection and returns one property from it as is.
                    case "SwmmCalcSummary_RunsFlowRouting":
                        return GetSw2HeaderSection(scenarioID).HAS_FLOW_ROUTING;
                    case "SwmmCalcSummary_RunsGroundwater":
                        return GetSw2HeaderSection(scenarioID).HAS_GROUND_WATER;
                    case "SwmmCalcSummary_RunsQuality":
                        return GetSw2HeaderSection(scenarioID).HAS_WQ;
                    case "SwmmCalcSummary_RunsRainfallRunoff":
                        return GetSw2HeaderSection(scenarioID).HAS_RAINFALL_RUNOFF;
                    case "SwmmCalcSummary_RunsRDII":
                        return GetSw2HeaderSection(scenarioID).HAS_RDII;
                    case "SwmmCalcSummary_RunsSnowmelt":
                        return GetSw2HeaderSection(scenarioID).HAS_SNOW_MELT;

                    // Date and time fields share one case and both return the full combined
                    // DateTime, so a caller shows only the part it needs.
                    case "SwmmCalcSummary_StartDate":
                    case "SwmmCalcSummary_StartTime":
                        return ComputeDateTime(scenarioID, true);

                    case "SwmmCalcSummary_StopDate":
                    case "SwmmCalcSummary_StopTime":
                        return ComputeDateTime(scenarioID, false);

                    // Duration is derived from the start and stop DateTimes rather than read from
                    // the file.
                    case "SwmmCalcSummary_Duration":
                        return ComputeSimulationDurationInHours(scenarioID);

                    case "SwmmCalcSummary_StartDryDays":
                        return GetSw2HeaderSection(scenarioID).START_DRY_DAYS;

                    case "SwmmCalcSummary_OutputIncrement":
                        return GetSw2HeaderSection(scenarioID).REPORT_STEP;

                    case "SwmmCalcSummary_SwmmHydrologicIncrement":
                        return GetSw2HeaderSection(scenarioID).WET_STEP;

                    case "SwmmCalcSummary_RouteStep":
                        return GetSw2HeaderSection(scenarioID).ROUTE_STEP;

                    case "SwmmCalcSummary_DryStep":
                        return GetSw2HeaderSection(scenarioID).DRY_STEP;

                    case "SwmmCalcSummary_MaxTrials":
                        return GetSw2HeaderSection(scenarioID).MAX_TRIALS;

                    case "SwmmCalcSummary_ThreadCount":
                        return GetSw2HeaderSection(scenarioID).THREAD_COUNT;

                    case "SwmmCalcSummary_HeadTolerance":
                        return GetSw2HeaderSection(scenarioID).HEAD_TOL;

                    // Returns the header's infiltration method code translated into the engine's
                    // enum value as an int, not the raw SWMM code.
                    case "SwmmCalcSummary_SwmmInfiltrationMethod":
                        return SwmmInfilIDToBentleyInfilID(scenarioID);

                    // Returns the header's routing method code translated into the engine's enum
                    // value as an int.
                    case "SwmmCalcSummary_FlowRoutingMethod":
                        return SwmmRouteIDToTelrivikRouteID(scenarioID);

                    case "SwmmCalcSummary_AllowsPonding":
                        return GetSw2HeaderSection(scenarioID).ALLOWS_PONDING;

                    case "SwmmCalcSummary_HasVariableTimeStep":
                        return GetSw2HeaderSection(scenarioID).HAS_VAR_TIME_STEP;

                    #region RoutingTimeSummaryStats
                    // Routing time step statistics come from the summary section; each case passes
                    // one member of the routing time step summary enum.
                    case "SwmmSysStats_MinimumTimeStep":
                        return GetSw2SummarySection(scenarioID)
                            .GetRoutingTimeStepSummaryResult(SW2Results.RoutingTimeStepSummaryResultsEnum.MIN_TIME_STEP);

                    case "SwmmSysStats_AverageTimeStep":
                        return GetSw2SummarySection(scenarioID)
                            .GetRoutingTimeStepSummaryResult(SW2Results.RoutingTimeStepSummaryResultsEnum.AVG_TIME_STEP);

                    case "SwmmSysStats_MaxTimeStep":
                        return GetSw2SummarySection(scenarioID)
                            .GetRoutingTimeStepSummaryResult(SW2Results.RoutingTimeStepSummaryResultsEnum.MAX_TIME_STEP);

                    case "SwmmSysStats_PercentSteadyState":
                        return GetSw2SummarySection(scenarioID)
                            .GetRoutingTimeStepSummaryResult(SW2Results.RoutingTimeStepSummaryResultsEnum.PERCENT_STEADY_STATE);

                    case "SwmmSysStats_AverageIterationPerStep":
                        return GetSw2SummarySection(scenarioID)
                            .GetRoutingTimeStepSummaryResult(SW2Results.RoutingTimeStepSummaryResultsEnum.AVG_ITER_PER_STEP);

                    case "SwmmSysStats_PercentNotConverging":
                        return GetSw2SummarySection(scenarioID)
                            .GetRoutingTimeStepSummaryResult(SW2Results.RoutingTimeStepSummaryResultsEnum.PERCENT_NOT_CONVERGING);
                    #endregion
                    #region FlowContinuity
                    // Flow routing continuity totals, each selected by a member of the flow
                    // routing continuity enum in the summary section.
                    case "SwmmFlowRouting_DryWeatherInflow":
                        return GetSw2SummarySection(scenarioID)
                            .GetFlowContiuitySummaryResult(SW2Results.FlowRoutingContinuityResultsEnum.DRY_WEATHER_INFLOW);

                    case "SwmmFlowRouting_WetWeatherInflow":
                        return GetSw2SummarySection(scenarioID)
                            .GetFlowContiuitySummaryResult(SW2Results.FlowRoutingContinuityResultsEnum.WET_WEATHER_INFLOW);

                    case "SwmmFlowRouting_GroundwaterInflow":
                        return GetSw2SummarySection(scenarioID)
                            .GetFlowContiuitySummaryResult(SW2Results.FlowRoutingContinuityResultsEnum.GW_INFLOW);

                    case "SwmmFlowRouting_RDIIInflow":
                        return GetSw2SummarySection(scenarioID)
                            .GetFlowContiuitySummaryResult(SW2Results.FlowRoutingContinuityResultsEnum.RDII_INFLOW);

                    case "SwmmFlowRouting_ExtInflow":
                        return GetSw2SummarySection(scenarioID)
                            .GetFlowContiuitySummaryResult(SW2Results.FlowRoutingContinuityResultsEnum.EXT_INFLOW);

                    case "SwmmFlowRouting_ExtOutflow":
                        return GetSw2SummarySection(scenarioID)
                            .GetFlowContiuitySummaryResult(SW2Results.FlowRoutingContinuityResultsEnum.EXT_OUTFLOW);

                    case "SwmmFlowRouting_FloodLoss":
                        return GetSw2SummarySection(scenarioID)
                            .GetFlowContiuitySummaryResult(SW2Results.FlowRoutingContinuityResultsEnum.FLOOD_LOSS);

                    case "SwmmFlowRouting_EvapLoss":
                        return GetSw2SummarySection(scenarioID)
                            .GetFlowContiuitySummaryResult(SW2Results.FlowRoutingContinuityResultsEnum.EVAP_LOSS);

                    case "SwmmFlowRouting_ExfilLoss":
                        return GetSw2SummarySection(scenarioID)
                            .GetFlowContiuitySummaryResult(SW2Results.FlowRoutingContinuityResultsEnum.EXFIL_LOSS);

                    case "SwmmFlowRouting_InitialStoredVolume":
                        return GetSw2SummarySection(scenarioID)
                            .GetFlowContiuitySummaryResult(SW2Results.FlowRoutingContinuityResultsEnum.INIT_STORED_VOL);

                    case "SwmmFlowRouting_FinalStoredVolume":
                        return GetSw2SummarySection(scenarioID)
                            .GetFlowContiuitySummaryResult(SW2Results.FlowRoutingContinuityResultsEnum.FINAL_STORED_VOL);

                    case "SwmmFlowRouting_FlowContinuityError":
                        return GetSw2SummarySection(scenarioID)
                            .GetFlowContiuitySummaryResult(SW2Results.FlowRoutingContinuityResultsEnum.CONT_ERROR);
                    #endregion
                    #region RnoffQuantityContinuity
                    // Runoff quantity continuity totals, each selected by a member of the runoff
                    // quantity continuity enum in the summary section.
                    case "SwmmRunoff_TotalCatchmentArea":
                        return GetSw2SummarySection(scenarioID)
                            .GetRunoffQuantitySummaryResult(SW2Results.RunoffQuanitiyContinuityResultsEnum.TOTAL_AREA);

                    case "SwmmRunoff_InitialLIDStorage":
                        return GetSw2SummarySection(scenarioID)
                            .GetRunoffQuantitySummaryResult(SW2Results.RunoffQuanitiyContinuityResultsEnum.INIT_LID_STORAGE);

                    case "SwmmRunoff_InitialSnowCover":
                        return GetSw2SummarySection(scenarioID)
                            .GetRunoffQuantitySummaryResult(SW2Results.RunoffQuanitiyContinuityResultsEnum.INIT_SNOW_COVER);

                    case "SwmmRunoff_TotalPrecipitation":
                        return GetSw2SummarySection(scenarioID)
                            .GetRunoffQuantitySummaryResult(SW2Results.RunoffQuanitiyContinuityResultsEnum.TOTAL_PRECIP);

                    case "SwmmRunoff_OutfallRunon":
                        return GetSw2SummarySection(scenarioID)
                            .GetRunoffQuantitySummaryResult(SW2Results.RunoffQuanitiyContinuityResultsEnum.OUTFALL_RUNON);

                    case "SwmmRunoff_EvapLoss":
                        return GetSw2SummarySection(scenarioID)
                            .GetRunoffQuantitySummaryResult(SW2Results.RunoffQuanitiyContinuityResultsEnum.EVAP_LOSS);

                    case "SwmmRunoff_InfilLoss":
                        return GetSw2SummarySection(scenarioID)
                            .GetRunoffQuantitySummaryResult(SW2Results.RunoffQuanitiyContinuityResultsEnum.INFIL_LOSS);

                    case "SwmmRunoff_SurfaceRunoff":
                        return GetSw2SummarySection(scenarioID)
                            .GetRunoffQuantitySummaryResult(SW2Results.RunoffQuanitiyContinuityResultsEnum.SURFACE_RUNOFF);

                    case "SwmmRunoff_LIDDrain":
                        return GetSw2SummarySection(scenarioID)
                            .GetRunoffQuantitySummaryResult(SW2Results.RunoffQuanitiyContinuityResultsEnum.LID_DRAIN);

                    case "SwmmRunoff_SnowRemoved":
                        return GetSw2SummarySection(scenarioID)
                            .GetRunoffQuantitySummaryResult(SW2Results.RunoffQuanitiyContinuityResultsEnum.SNOW_REMOVED);

                    case "SwmmRunoff_FinalSnowCover":
                        return GetSw2SummarySection(scenarioID)
                            .GetRunoffQuantitySummaryResult(SW2Results.RunoffQuanitiyContinuityResultsEnum.FINAL_SNOW_COVER);

                    case "SwmmRunoff_FinalStorage":
                        return GetSw2SummarySection(scenarioID)
                            .GetRunoffQuantitySummaryResult(SW2Results.RunoffQuanitiyContinuityResultsEnum.FINAL_STORAGE);

                    case "SwmmRunoff_RunoffQuantityContinuity":
                        return GetSw2SummarySection(scenarioID)
                            .GetRunoffQuantitySummaryResult(SW2Results.RunoffQuanitiyContinuityResultsEnum.CONT_ERROR);
                    #endregion
                    // Returns a freshly built collection with one row per pollutant rather than a
                    // single number.
                    case "QualityResultsCollection":
                        return GetQualityCollection(scenarioID);
                }
                #endregion
            }
            // Reached when the reader is closed or the field name is unknown; callers get NaN
            // instead of an exception.
            return double.NaN;
        }

        /// <summary>
        /// Translates SWMM's numeric flow routing code into the engine's routing enum: 2 gives
        /// dynamic wave, 1 kinematic wave, and 4 or any other code uniform flow. For example a
        /// header code of 3 falls to the default and returns the uniform flow value.
        /// </summary>
        private int SwmmRouteIDToTelrivikRouteID(int scenarioID)
        {
            switch (GetSw2HeaderSection(scenarioID).FLOW_ROUTE_METHOD)
            {
                case 2:
                    return (int)CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType;
                case 1:
                    return (int)CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType;
                case 4:
                default:
                    return (int)CivilStormDynamicEngine_SwmmRoutingMethodEnum.UniformFlowType;
            }
        }
        /// <summary>
        /// Translates SWMM's numeric infiltration code into the engine's default infiltration enum:
        /// 2 is Green-Ampt, 8 constant rate, 4 Horton, and 1 or any unlisted code SCS curve number.
        /// A header code of 0 therefore reports SCS curve number.
        /// </summary>
        private int SwmmInfilIDToBentleyInfilID(int scenarioID)
        {
            switch (GetSw2HeaderSection(scenarioID).INFILTRATION_METHOD)
            {
                case 2:
                    return (int)CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmGreenAndAmptType;
                case 8:
                    return (int)CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.ConstantRate;
                case 4:
                    return (int)CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmHortonType;
                case 1:
                default:
                    return (int)CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmScsCnType;
            }
        }

        /// <summary>
        /// Builds a DateTime from the header's day-count date and the separate fraction-of-day time
        /// for either the start or the stop of the simulation. For example a START_TIME of 0.25
        /// adds six hours to the date given by START_DATE.
        /// </summary>
        private DateTime ComputeDateTime(int scenarioID, bool isStartTime)
        {
            SW2Results.ISW2HeaderSection headerSection = GetSw2HeaderSection(scenarioID);
            // The date part is a whole-day count and the time part is a fraction of a day, so the
            // two are added together.
            double datesInDays = isStartTime ? headerSection.START_DATE : headerSection.STOP_DATE;
            double timeInDays = isStartTime ? headerSection.START_TIME : headerSection.STOP_TIME;
            DateTime simulationStartTime = GetDateFromVal(datesInDays);
            DateTime startTime = simulationStartTime.AddDays(timeInDays);
            return startTime;
        }

        /// <summary>
        /// Converts a day count into a DateTime by adding it to the fixed base date, the same base
        /// used by OLE Automation dates, so 1.0 lands one day after the base and 1.5 adds a further
        /// twelve hours.
        /// </summary>
        private DateTime GetDateFromVal(double days)
        {
            return new DateTime(1899, 12, 30).AddDays(days);

        }
        /// <summary>
        /// Computes the span between stop and start in hours; for example a stop 1.5 days after the
        /// start gives 36. Each call reads the header twice through ComputeDateTime.
        /// </summary>
        private double ComputeSimulationDurationInHours(int scenarioID)
        {
            DateTime startTime = ComputeDateTime(scenarioID, true);
            DateTime stopTime = ComputeDateTime(scenarioID, false);
            return (stopTime - startTime).TotalHours;
        }

        /// <summary>
        /// Header section of the SW output reader for the scenario; fetched anew on each call and
        /// not cached here.
        /// </summary>
        private SW2Results.ISW2HeaderSection GetSw2HeaderSection(int scenarioID)
        {
            return SWMMResultDataConnection.SWOutputReader(scenarioID).Header;
        }

        /// <summary>
        /// Summary section of the SW output reader for the scenario, holding routing, continuity
        /// and water quality totals.
        /// </summary>
        private SW2Results.ISW2SummarySection GetSw2SummarySection(int scenarioID)
        {
            return SWMMResultDataConnection.SWOutputReader(scenarioID).SummaryResults;
        }

        /// <summary>
        /// Fills an empty quality collection with one row per pollutant, pairing each pollutant
        /// label with the summary float array at the same position. The labels and the quality
        /// results list must therefore be in the same order, and the list must have at least as
        /// many entries as there are pollutants. Each array must hold at least 21 values, read by
        /// index 0 through 20.
        /// </summary>
        private ICollectionFieldListManager GetQualityCollection(int scenarioID)
        {
            DataTable dataTable;
            // The out table is the one backing the returned manager, so rows added below become
            // the collection's contents.
            ICollectionFieldListManager fieldListManager = GetBlankCollection("QualityResultsCollection", scenarioID, out dataTable);
            string[] pollutantLabels = GetPollutantLabels();
            
            // Positions 0 to 8 of each array are runoff quality totals and 9 to 20 are flow
            // routing quality totals, as mapped below.
            IList<float[]> qualResults = GetSw2SummarySection(scenarioID).WQResultsCollection;
            // BeginLoadData turns off notifications, index upkeep and constraint checks while rows
            // are added; EndLoadData after the loop turns them back on.
            dataTable.BeginLoadData();
            for (int pollutantIndex = 0; pollutantIndex < pollutantLabels.Length; pollutantIndex++)
            {
                DataRow dataRow = dataTable.NewRow();
                float[] results = qualResults[pollutantIndex];

                // The pollutant label is stored by value, so the row depends on the label order
                // returned by GetPollutantLabels.
                dataRow["QualityResultsCollection_Pollutant"] = pollutantLabels[pollutantIndex];
                MapPollutantVal(results, 0, "RunoffQuality_InitialBuildUp", dataRow);
                MapPollutantVal(results, 1, "RunoffQuality_SurfaceBuildup", dataRow);
                MapPollutantVal(results, 2, "RunoffQuality_WetDeposition", dataRow);
                MapPollutantVal(results, 3, "RunoffQuality_SweepingRemoval", dataRow);
                MapPollutantVal(results, 4, "RunoffQuality_InfiltrationLoss", dataRow);
                MapPollutantVal(results, 5, "RunoffQuality_BMPRemoval", dataRow);
                MapPollutantVal(results, 6, "RunoffQuality_SurfaceRunoff", dataRow);
                MapPollutantVal(results, 7, "RunoffQuality_RemainingBuildup", dataRow);
                MapPollutantVal(results, 8, "RunoffQuality_ContinuityError", dataRow);
                MapPollutantVal(results, 9, "FlowQuality_DryWeatherInflow", dataRow);
                MapPollutantVal(results, 10, "FlowQuality_WetWeatherInflow", dataRow);
                MapPollutantVal(results, 11, "FlowQuality_GroundWaterInflow", dataRow);
                MapPollutantVal(results, 12, "FlowQuality_RDIIInflow", dataRow);
                MapPollutantVal(results, 13, "FlowQuality_ExternalInflow", dataRow);
                // Index 15 feeds the external outflow column and 14 the flooding loss column; each
                // call writes its own column, so the order of these two lines does not change the
                // row.
                MapPollutantVal(results, 15, "FlowQuality_ExternalOutflow", dataRow);
                MapPollutantVal(results, 14, "FlowQuality_FloodingLoss", dataRow);
                MapPollutantVal(results, 16, "FlowQuality_ExfilLoss", dataRow);
                MapPollutantVal(results, 17, "FlowQuality_MassReacted", dataRow);
                MapPollutantVal(results, 18, "FlowQuality_InitialStoredMass", dataRow);
                MapPollutantVal(results, 19, "FlowQuality_FinalStoredMass", dataRow);
                MapPollutantVal(results, 20, "FlowQuality_ContinuityError", dataRow);

                dataTable.Rows.Add(dataRow);
            }
            dataTable.EndLoadData();
            return fieldListManager;
        }

        /// <summary>
        /// Looks up the field type for the named collection field on the scenario result record
        /// type and asks the base for an empty collection manager with no filter, handing back its
        /// table through the out parameter. The cast to IResultFieldType assumes the field type
        /// found implements it.
        /// </summary>
        private ICollectionFieldListManager GetBlankCollection(string fieldName, int scenarioID, out DataTable dataTable)
        {
            IResultFieldType resultFieldType = (IResultFieldType)ResultDataConnection.DomainDataSet
                .DomainDataSetType().ResultRecordType("HmiScenarioResultRecord").FieldType(fieldName);
            return NewEmptyCollectionFieldListManager(resultFieldType, CollectionFieldListManagerBase.NullFilterID, out dataTable);
        }

        /// <summary>
        /// Copies one float from the array into the named column, widened to double; the column
        /// name must exist in the table's schema.
        /// </summary>
        private void MapPollutantVal(float[] sourcePollutantVals, int index, string targetFieldName, DataRow targetRow)
        {
            targetRow[targetFieldName] = (double)sourcePollutantVals[index];
        }

        /// <summary>
        /// Collects the labels of all pollutant elements in the order the element collection
        /// returns them; that order decides which row each quality result array is paired with.
        /// </summary>
        private string[] GetPollutantLabels()
        {
            ModelingElementCollection pollutants = (ResultDataConnection.DomainDataSet
                .SupportElementManager((int)SupportElementType.PollutantElementManager)).Elements();
            string[] labels = new string[pollutants.Count];
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i] = pollutants[i].Label;
            }

            return labels;
        }
        #endregion 


        /// <summary>
        /// Returns the whole time series of one system result as a double array, or a NaN array for
        /// the scenario when the reader is closed or the field name is not one of the time-varying
        /// system fields.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (reader.IsOpen())
            {
                // Stays null unless a case below matches, which is how an unknown field reaches
                // the NaN fallback.
                float[] doubleArray = null;
                SystemResultFacade systemResult = reader.DynamicResults.SystemResult;
                #region case
                // Same set of field names and system result types as the time-varying cases in
                // GetValue, but each case fetches every time step at once.
                switch (fieldTypeName)
                {
                    case "HmiScenarioResultRecord_Temperature":
                        doubleArray = systemResult.GetResultAttributeOverTime(SystemResultsType.Temperature);
                        break;

                    case "HmiScenarioResultRecord_Runoff":
                        doubleArray = systemResult.GetResultAttributeOverTime(SystemResultsType.Runoff);
                        break;

                    case "HmiScenarioResultRecord_SnowDepth":
                        doubleArray = systemResult.GetResultAttributeOverTime(SystemResultsType.SnowDepth);
                        break;

                    case "HmiScenarioResultRecord_DryWeatherInflow":
                        doubleArray = systemResult.GetResultAttributeOverTime(SystemResultsType.DW_Inflow);
                        break;

                    case "HmiScenarioResultRecord_GroundwaterInflow":
                        doubleArray = systemResult.GetResultAttributeOverTime(SystemResultsType.GW_Inflow);
                        break;

                    case "HmiScenarioResultRecord_InfiltrationAndInflow":
                        doubleArray = systemResult.GetResultAttributeOverTime(SystemResultsType.IandI_Inflow);
                        break;

                    case "HmiScenarioResultRecord_DirectInflow":
                        doubleArray = systemResult.GetResultAttributeOverTime(SystemResultsType.Direct_Inflow);
                        break;

                    case "HmiScenarioResultRecord_TotalInflow":
                        doubleArray = systemResult.GetResultAttributeOverTime(SystemResultsType.Total_Inflow);
                        break;

                    case "HmiScenarioResultRecord_Flooding":
                        doubleArray = systemResult.GetResultAttributeOverTime(SystemResultsType.Flooding);
                        break;

                    case "HmiScenarioResultRecord_Outflow":
                        doubleArray = systemResult.GetResultAttributeOverTime(SystemResultsType.Outflow);
                        break;

                    case "HmiScenarioResultRecord_PrecipitationIntensity":
                        doubleArray = systemResult.GetResultAttributeOverTime(SystemResultsType.Rainfall);
                        break;

                    case "HmiScenarioResultRecord_LossesRate":
                        doubleArray = systemResult.GetResultAttributeOverTime(SystemResultsType.Losses);
                        break;

                    case "HmiScenarioResultRecord_Storage":
                        doubleArray = systemResult.GetResultAttributeOverTime(SystemResultsType.Storage);
                        break;
                }
                #endregion
                // The reader yields float arrays; they are converted to double before being
                // returned.
                if (doubleArray != null)
                {
                    return ArrayLibrary.ToDoubleArray(doubleArray);
                }
            }

            // The NaN array is built per scenario by the base, so its length is set there and not
            // by this method.
            return NaNDoubleArray(scenarioID);
        }
    }
}
