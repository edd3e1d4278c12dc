/*
 * Serves catch-basin result fields for a dynamic run by reading per-node values from the
 * scenario's output reader and deriving the rest. GetValue answers one time step and
 * GetValuesOverTime a whole series, and both dispatch on the field name. Captured flow is read as
 * stored. Bypassed flow and capture efficiency are computed from the node's total inflow and
 * captured flow, together with the element's InletType read from the scenario's physical
 * alternative. Gutter and ditch depths and widths are interpolated on the node's catalog inlet
 * rating curve at the total inflow. Unknown field names yield NaN.
 */
using System;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Dynamic.Domain
{
    /// <summary>
    /// Result broker registered under the "CatchbasinNodeResults" prefix; every field name it
    /// handles carries that prefix.
    /// </summary>
    internal sealed class CatchBasinRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        /// <summary>
        /// Alternative type ID used both to find the scenario's alternative and to look up the
        /// "InletType" field in that alternative.
        /// </summary>
        private const int PhysicalAlternativeTypeID = 4;
        /// <summary>
        /// Element type ID passed with the alternative type when looking up the "InletType" field.
        /// </summary>
        private const int CatchbasinElementTypeID = 2;
        /// <summary>
        /// Total inflows at or below this value count as no flow: efficiency is reported as 100 and
        /// bypass as 0, so a near-zero divisor never reaches the ratio.
        /// </summary>
        private const double ZeroDeadBand = 0.0001;

        public CatchBasinRecordDataBroker(FLDResultDataConnection resultDataConnection) : base(resultDataConnection, "CatchbasinNodeResults")
        {
        }

        /// <summary>
        /// Returns NaN for every field when the scenario has no results, before the output reader
        /// is touched.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            if (! FLDResultDataConnection.HasResults(scenarioID))
            {
                return Double.NaN;
            }

            // Dispatches on the full field name; an unmatched name falls through to NaN rather
            // than throwing.
            switch (fieldTypeName)
            {
                case "CatchbasinNodeResults_CapturedFlow":
                    double capturedFlow = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetDoubleNodeResult(timeStep, elementID, NodeResultFields.CapturedFlow);
                    return capturedFlow;
                case "CatchbasinNodeResults_CaptureEfficiency":
                    return GetCaptureEfficiencyAtTime(elementID, scenarioID, timeStep);
                case "CatchbasinNodeResults_BypassedFlow":
                    return GetBypassFlowAtTime(elementID, scenarioID, timeStep);
                case "CatchbasinNodeResults_GutterDepth":
                case "CatchbasinNodeResults_GutterSpread":
                case "CatchbasinNodeResults_DitchTopWidth":
                case "CatchbasinNodeResults_DitchDepth":
                    return GetInterpolatedInletResultAtTime(elementID, scenarioID, fieldTypeName, timeStep);
                default:
                    return double.NaN;
            }
        }

        /// <summary>
        /// Series counterpart of GetValue; unknown field names get the base helper's NaN-filled
        /// array for the scenario.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            switch (fieldTypeName)
            {
                case "CatchbasinNodeResults_CapturedFlow":
                    double[] capturedFlows = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetDoubleNodeResultOverTime(elementID, NodeResultFields.CapturedFlow);
                    return capturedFlows;
                case "CatchbasinNodeResults_BypassedFlow":
                    return GetBypassFlowsOverTime(elementID, scenarioID);
                case "CatchbasinNodeResults_CaptureEfficiency":
                    return GetCaptureEfficiencyOverTime(elementID, scenarioID);
                case "CatchbasinNodeResults_GutterDepth":
                case "CatchbasinNodeResults_GutterSpread":
                case "CatchbasinNodeResults_DitchTopWidth":
                case "CatchbasinNodeResults_DitchDepth":
                    return GetInterpolatedInletResultOverTime(elementID, scenarioID, fieldTypeName);
                default:
                    return NaNDoubleArray(scenarioID);
            }
        }

        /// <summary>
        /// Reads total and captured flow for every time step and the element's inlet type once,
        /// since the type does not vary over the run. Example: total 2.0 and captured 1.5 give 75;
        /// a total of 0.00005 gives 100.
        /// </summary>
        private double[] GetCaptureEfficiencyOverTime(int elementID, int scenarioID)
        {
            IScenario dScenario = (IScenario)FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int alternativeId = dScenario.AlternativeID(PhysicalAlternativeTypeID);

            IField inletTypeField = FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("InletType",
                PhysicalAlternativeTypeID, CatchbasinElementTypeID, alternativeId);

            double[] totalInflows = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetDoubleNodeResultOverTime(elementID, NodeResultFields.TotalFlowToNode);
            double[] capturedFlows = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetDoubleNodeResultOverTime(elementID, NodeResultFields.CapturedFlow);

            // The inlet type comes from the alternative the scenario uses, so the same element can
            // be a pavement inlet in one scenario and not in another.
            InletTypeEnum inletType = (InletTypeEnum)inletTypeField.GetValue(elementID);

            // Sized from the total-inflow series; the captured-flow series is indexed with the
            // same positions, so both must cover the same time steps.
            double[] efficiencies = new double[totalInflows.Length];
            for (int i = 0; i < efficiencies.Length; i++)
            {
                // Pavement inlets are always reported as fully efficient, whatever the stored
                // flows are.
                if (totalInflows[i] <= ZeroDeadBand || inletType == InletTypeEnum.Pavement)
                {
                    efficiencies[i] = 100;
                }
                else
                {
                    efficiencies[i] = (capturedFlows[i] / totalInflows[i]) * 100;
                }
            }
            return efficiencies;
        }


        /// <summary>
        /// Same inputs and rules as the efficiency series, but reports the uncaptured part of the
        /// inflow. Example: total 2.0 and captured 1.5 give 0.5; pavement inlets and dead-band
        /// inflows give 0.
        /// </summary>
        private double[] GetBypassFlowsOverTime(int elementID, int scenarioID)
        {
            IScenario dScenario = (IScenario)FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int alternativeId = dScenario.AlternativeID(PhysicalAlternativeTypeID);

            IField inletTypeField = FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("InletType", 
                PhysicalAlternativeTypeID, CatchbasinElementTypeID, alternativeId);

            double[] totalInflows = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetDoubleNodeResultOverTime(elementID, NodeResultFields.TotalFlowToNode);
            double[] capturedFlows = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetDoubleNodeResultOverTime(elementID, NodeResultFields.CapturedFlow);

            InletTypeEnum inletType = (InletTypeEnum)inletTypeField.GetValue(elementID);

            double[] bypassFlows = new double[totalInflows.Length];
            for (int i = 0; i < bypassFlows.Length; i++)
            {
                if (totalInflows[i] <= ZeroDeadBand || inletType == InletTypeEnum.Pavement)
                {
                    bypassFlows[i] = 0;
                }
                else
                {
                    bypassFlows[i] = (totalInflows[i] - capturedFlows[i])*1;
                }
            }
            return bypassFlows;
        }


        /// <summary>
        /// Looks up the node's catalog inlet rating curve, which has inflows as x values and the
        /// selected property as y values, and evaluates it at the node's total inflow for this
        /// step. Returns NaN if the inflow is NaN or if either curve array is missing or empty.
        /// </summary>
        private double GetInterpolatedInletResultAtTime(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            double intervalImpactcoefficient = Double.NaN;
            double result = Double.NaN;
            CatalogInletRatingCurveDataType resultType = 0;

            double inflow = GetInletInflowAtTime(elementID, scenarioID, timeStep);
            if (Double.IsNaN(inflow))
            {
                return double.NaN;
            }

            double[] dischargeArray = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetCatalogInletRatingCurveDataOfNode(elementID, CatalogInletRatingCurveDataType.Inflows);
            if (dischargeArray == null || dischargeArray.Length == 0)
            {
                return double.NaN;
            }

            // Maps the field name to the rating-curve column; only the four names routed here from
            // GetValue reach this switch.
            switch (fieldTypeName)
            {
                case "CatchbasinNodeResults_GutterDepth":
                    resultType = CatalogInletRatingCurveDataType.GutterDepths;
                    break;
                case "CatchbasinNodeResults_GutterSpread":
                    resultType = CatalogInletRatingCurveDataType.GutterSpreads;
                    break;
                case "CatchbasinNodeResults_DitchTopWidth":
                    resultType = CatalogInletRatingCurveDataType.DitchTopWidths;
                    break;
                case "CatchbasinNodeResults_DitchDepth":
                    resultType = CatalogInletRatingCurveDataType.DitchDepths;
                    break;
            }

            double[] resultValue = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetCatalogInletRatingCurveDataOfNode(elementID, resultType);
            if (resultValue == null || resultValue.Length == 0)
            {
                return double.NaN;
            }

            // The result starts as NaN, so a step that Interpolator.Linear does not fill stays
            // NaN.
            bool interpolated = Interpolator.Linear(dischargeArray, resultValue, inflow, ref result, ref intervalImpactcoefficient, false);

            return result;
        }

        /// <summary>
        /// Series form of the interpolation. The curve columns are read once and reused for every
        /// step; each step's total inflow is looked up on that curve.
        /// </summary>
        private double[] GetInterpolatedInletResultOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            double intervalImpactcoefficient = Double.NaN;
            // Starts from the base helper's NaN-filled array, whose length sets the loop; the
            // inflow series is indexed with the same positions.
            double[] results = NaNDoubleArray(scenarioID);
            CatalogInletRatingCurveDataType resultType = 0;

            double[] inflow = GetInletInflowsOverTime(elementID, scenarioID);

            double[] dischargeArray = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetCatalogInletRatingCurveDataOfNode(elementID, CatalogInletRatingCurveDataType.Inflows);
            if (dischargeArray == null || dischargeArray.Length == 0)
            {
                return NaNDoubleArray(scenarioID);
            }

            switch (fieldTypeName)
            {
                case "CatchbasinNodeResults_GutterDepth":
                    resultType = CatalogInletRatingCurveDataType.GutterDepths;
                    break;
                case "CatchbasinNodeResults_GutterSpread":
                    resultType = CatalogInletRatingCurveDataType.GutterSpreads;
                    break;
                case "CatchbasinNodeResults_DitchTopWidth":
                    resultType = CatalogInletRatingCurveDataType.DitchTopWidths;
                    break;
                case "CatchbasinNodeResults_DitchDepth":
                    resultType = CatalogInletRatingCurveDataType.DitchDepths;
                    break;
            }

            double[] resultValue = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetCatalogInletRatingCurveDataOfNode(elementID, resultType);
            if (resultValue == null || resultValue.Length == 0)
            {
                return NaNDoubleArray(scenarioID);
            }

            for (int i = 0; i < results.Length; i++)
            {
                // Reset per step so a step the interpolator does not fill reports NaN instead of
                // the previous step's value.
                double result = double.NaN;

                Interpolator.Linear(dischargeArray, resultValue, inflow[i], ref result, ref intervalImpactcoefficient);
                results[i] = result;

            }
            return results;
        }


        /// <summary>
        /// The node's total flow is what the inlet receives, so it is the x value for the rating
        /// curve and the base for bypass and efficiency.
        /// </summary>
        private double GetInletInflowAtTime(int elementID, int scenarioID, int timeStep)
        {
            double inflow = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetDoubleNodeResult(timeStep, elementID, NodeResultFields.TotalFlowToNode);
            return inflow;
        }

        private double[] GetInletInflowsOverTime(int elementID, int scenarioID)
        {
            double[] inflows = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetDoubleNodeResultOverTime(elementID, NodeResultFields.TotalFlowToNode);
            return inflows;
        }


        private double GetCapturedFlowAtTime(int elementID, int scenarioID, int timeStep)
        {
            double capturedFlow = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetDoubleNodeResult(timeStep, elementID, NodeResultFields.CapturedFlow);
            return capturedFlow;
        }

        private double[] GetCapturedFlowsOverTime(int elementID, int scenarioID)
        {
            double[] capturedFlows = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetDoubleNodeResultOverTime(elementID, NodeResultFields.CapturedFlow);
            return capturedFlows;
        }

        /// <summary>
        /// Single-step form of the bypass rule: pavement inlets or inflows within the dead band
        /// give 0, otherwise total minus captured.
        /// </summary>
        private double GetBypassFlowAtTime(int elementID, int scenarioID, int timeStep)
        {
            IScenario dScenario = (IScenario)FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int alternativeId = dScenario.AlternativeID(PhysicalAlternativeTypeID);

            IField inletTypeField = FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("InletType", 
                PhysicalAlternativeTypeID, CatchbasinElementTypeID, alternativeId);

            double totalInflow = GetInletInflowAtTime(elementID, scenarioID, timeStep);
            double capturedFlow = GetCapturedFlowAtTime(elementID, scenarioID, timeStep);

            InletTypeEnum inletType = (InletTypeEnum)inletTypeField.GetValue(elementID);

            if (totalInflow <= ZeroDeadBand || inletType == InletTypeEnum.Pavement)
            {
                return 0;
            }

            return (totalInflow - capturedFlow)*1;
        }

        /// <summary>
        /// Single-step form of the efficiency rule: pavement inlets or inflows within the dead band
        /// give 100, otherwise captured over total as a percentage, e.g. 1.5 of 2.0 gives 75.
        /// </summary>
        private double GetCaptureEfficiencyAtTime(int elementID, int scenarioID, int timeStep)
        {
            IScenario dScenario = (IScenario)FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int alternativeId = dScenario.AlternativeID(PhysicalAlternativeTypeID);

            IField inletTypeField = FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("InletType", 
                PhysicalAlternativeTypeID, CatchbasinElementTypeID, alternativeId);

            double totalInflow = GetInletInflowAtTime(elementID, scenarioID, timeStep);
            double capturedFlow = GetCapturedFlowAtTime(elementID, scenarioID, timeStep);
            InletTypeEnum inletType = (InletTypeEnum)inletTypeField.GetValue(elementID);

            if (totalInflow <= ZeroDeadBand || inletType == InletTypeEnum.Pavement)
            {
                return 100;
            }

            return (capturedFlow / totalInflow) * 100;
        }
    }
}
