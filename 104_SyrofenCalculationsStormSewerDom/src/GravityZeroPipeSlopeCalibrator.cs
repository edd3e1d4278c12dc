/*
 * Turns raw gravity output-file values into result fields for gravity nodes, gravity node
 * statistics and outfalls. Each broker asks the results connection for a reader wrapper, gets the
 * scenario's reader from it, and checks that the reader is open and the element ID is valid for
 * that element kind. It then switches on the field name, and any field without its own case is
 * passed straight to the reader. The node broker builds energy grade lines from the hydraulic
 * grade line plus velocity head, and the structure loss mode stored in the scenario's calculation
 * options decides which formula applies. The statistics broker works out maximum depth from
 * maximum RENDATIA and invert elevation. A closed reader or an invalid element gives NaN for
 * single values, or the base class result for time series.
 */
using System;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.StormSewer.Domain
{
    /// <summary>
    /// Serves the "GVFGravityNodeResults" fields for gravity nodes at a single time step.
    /// </summary>
    public class GravityNodeRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public GravityNodeRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection, "GVFGravityNodeResults")
        {
        }


        public override object GetValue(int elementID, int scenarioID,
            string fieldTypeName, int timeStep)
        {
            ElementResultType elementResultType = ElementResultType.GravityNode;
            // Two-step lookup: the connection returns a wrapper for the scenario, and the wrapper
            // returns the reader. If the connection returns an object that is not an
            // IGravityOutputReaderWrapper, the cast throws InvalidCastException.
            Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper outputReaderWrapper =
                (Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            Syrofen.Calculations.StormSewer.OutputReader.GravityOutputReaderBase outputReader =
                outputReaderWrapper.GetOutputReaderFor(scenarioID);
            if (outputReader.IsOpen() && outputReader.IsGravityNodeValid(elementID))
            {
                // Anything that is based on EGL needs to use slightly different logic if there is no inlet depth.
                // See GetDoubleResult() in the GradualEngine for the logic.
                IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
                string engineName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
                // The options ID belongs to the scenario being asked for. The cached
                // StructureLossModeField is then read with this ID, so each scenario uses its own
                // mode.
                int calcOptionsID = ((IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID(engineName);
                int int_GetGradualEngineFlowStructureLossMode = (int)StructureLossModeField.GetValue(calcOptionsID);

                switch (fieldTypeName)
                {
                    case "GVFGravityNodeResults_EnergyGradeLineIn":
                        // Mode 0 adds velocity head to the inlet HGL: EGL in = HGL in + v² / (2 ×
                        // GRAVITY_ACCELERATION_US). For example, a velocity of 4 adds 16 / (2 ×
                        // GRAVITY_ACCELERATION_US).
                        if (int_GetGradualEngineFlowStructureLossMode == 0)
                        {
                            double dblEGLInVelocityHead;
                            double dblGLIn = outputReader.GetDoubleResult(timeStep, elementResultType, elementID, "GVFGravityNodeResults_HydraulicGradeLineIn");
                            double dblVelocityIn = outputReader.GetDoubleResult(timeStep, elementResultType, elementID, "GVFGravityNodeResults_VelocityIn");
                            dblEGLInVelocityHead = dblGLIn + dblVelocityIn * dblVelocityIn / (2 * GRAVITY_ACCELERATION_US);
                            return dblEGLInVelocityHead;
                        }
                        // In any non-zero mode, EGL in leaves the switch and is computed by the
                        // structure-headloss code after it.
                        break;
                    case "GVFGravityNodeResults_EnergyGradeLineOut":
                        // In mode 0, EGL out is HGL out plus outlet velocity head, with no depth
                        // check.
                        if (int_GetGradualEngineFlowStructureLossMode == 0)
                        {
                            double dblGLOut = outputReader.GetDoubleResult(timeStep, elementResultType, elementID, "GVFGravityNodeResults_HydraulicGradeLineOut");
                            double dblVelocityOut = outputReader.GetDoubleResult(timeStep, elementResultType, elementID, "GVFGravityNodeResults_VelocityOut");
                            double dblEGLOutVelocityHead = dblGLOut + dblVelocityOut * dblVelocityOut / (2 * GRAVITY_ACCELERATION_US);
                            return dblEGLOutVelocityHead;
                        }
                        else
                        {
                            double dblGLOut = outputReader.GetDoubleResult(timeStep, elementResultType, elementID, "GVFGravityNodeResults_HydraulicGradeLineOut");
                            double dblVelocityOut = outputReader.GetDoubleResult(timeStep, elementResultType, elementID, "GVFGravityNodeResults_VelocityOut");
                            double dblEGLOutVelocityHead = dblGLOut + dblVelocityOut * dblVelocityOut / (2 * GRAVITY_ACCELERATION_US);
                            double dblDepthIn = outputReader.GetDoubleResult(timeStep, elementResultType, elementID, "GVFGravityNodeResults_DepthIn");
                            dblDepthIn = outputReader.GetDoubleResult(timeStep, elementResultType, elementID, "GVFGravityNodeResults_DepthIn");
                            // When the inlet depth is at most 0.001, the velocity head is dropped
                            // and EGL out equals HGL out.
                            if (dblDepthIn <= 0.001) dblEGLOutVelocityHead = dblGLOut;
                            return dblEGLOutVelocityHead;
                        }

                    case "GVFGravityNodeResults_VelocityIn":
                        {
                            double dblVelocityIn;
                            dblVelocityIn = outputReader.GetDoubleResult(timeStep, elementResultType, elementID, "GVFGravityNodeResults_VelocityIn");
                            // Velocities within 1e-10 of zero are returned as NaN rather than 0.
                            if (Math.Abs(dblVelocityIn) <= 0.0000000001) return double.NaN;
                            return dblVelocityIn;
                        }

                    default:
                        // Any other field is read unchanged from the reader.
                        return outputReader.GetDoubleResult(timeStep, elementResultType, elementID, fieldTypeName);
                }

                // We get to here if we are in internal drop structure mode.
                double dblGradualEngineFlowGravityNodeResultsValueEGLOut = outputReader.GetDoubleResult(timeStep, elementResultType, elementID, "GVFGravityNodeResults_HydraulicGradeLineOut");
                double dblGradualEngineFlowGravityNodeResultsValueVelocityOut = outputReader.GetDoubleResult(timeStep, elementResultType, elementID, "GVFGravityNodeResults_VelocityOut");
                double dblGradualEngineFlowGravityNodeResultsValueEGLOutVelocityHead = dblGradualEngineFlowGravityNodeResultsValueEGLOut + dblGradualEngineFlowGravityNodeResultsValueVelocityOut * dblGradualEngineFlowGravityNodeResultsValueVelocityOut / (2 * GRAVITY_ACCELERATION_US);
                double dblGradualEngineFlowGravityNodeResultsValueEGLInHead = outputReader.GetDoubleResult(timeStep, elementResultType, elementID, "GVFGravityNodeResults_DepthIn");
                if (dblGradualEngineFlowGravityNodeResultsValueEGLInHead <= 0.001) dblGradualEngineFlowGravityNodeResultsValueEGLOutVelocityHead = dblGradualEngineFlowGravityNodeResultsValueEGLOut;
                double dblStructureHeadloss = outputReader.GetDoubleResult(timeStep, elementResultType, elementID, "GravityStructureResults_Headloss");

                return dblGradualEngineFlowGravityNodeResultsValueEGLOutVelocityHead + dblStructureHeadloss;
            }
            // A closed reader, or an ID that is not a valid gravity node, gives NaN.
            return double.NaN;
        }

        /// <summary>
        /// The field is found once, on first use, through the engine of the scenario active at that
        /// moment. After that, only the value read per options ID changes.
        /// </summary>
        protected IField StructureLossModeField
        {
            get {
                if (m_fieldStructureLossMode == null)
                {
                    IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(ResultDataConnection.DomainDataSet.ScenarioManager.ActiveScenarioID);
                    string engineName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
                    ICalculationOptionsManager manager = ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager(engineName);
                    m_fieldStructureLossMode = manager.CalculationOptionsField("StructureLossMode");
                }
                return m_fieldStructureLossMode;
        }
        
        }

        IField m_fieldStructureLossMode;

    }

    /// <summary>
    /// Serves the "GravityNodeStatisticResults" fields for boundaries and gravity nodes.
    /// </summary>
    public class GravityNodeStatsResultsDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public GravityNodeStatsResultsDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection, "GravityNodeStatisticResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID,
            string fieldTypeName, int timeStep)
        {
            ElementResultType elementResultType = ElementResultType.GravityNode;
            Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper outputReaderWrapper =
                (Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            Syrofen.Calculations.StormSewer.OutputReader.GravityOutputReaderBase outputReader =
                outputReaderWrapper.GetOutputReaderFor(scenarioID);
            if (outputReader.IsOpen())
            {
                // Boundaries are checked before gravity nodes, so an ID that passes both checks
                // takes the boundary path.
                if (outputReader.IsBoundaryValid(elementID))
                {
                    switch (fieldTypeName)
                    {
                        case "GravityNodeStatisticResults_MaximumDepthOut":
                            double invertElevationOfNodeInFeet = GetInvertElevationOfGravityNodeInFeet(scenarioID, elementID);
                            // Maximum RENDATIA comes from the "NodeStatisticsResults" broker at
                            // time step 0 and is unboxed straight to double.
                            double maximumRENDATIAOfNodeInFeet = (double)ResultDataConnection.ResultRecordDataBroker("NodeStatisticsResults").GetValue(elementID, scenarioID, "NodeStatisticsResults_MaximumRendatia", 0);
                            // Depth is maximum RENDATIA minus invert, clamped at zero; for example an
                            // RENDATIA of 98.2 with an invert of 99.0 gives 0.0 rather than -0.8.
                            return Math.Max(maximumRENDATIAOfNodeInFeet - invertElevationOfNodeInFeet, 0.0);

                        default:
                            // Boundaries support only maximum depth, so every other field gives
                            // NaN.
                            return double.NaN;
                    }
                }
                else if (outputReader.IsGravityNodeValid(elementID))
                {
                    // A gravity node with no gravity pipe connection gives NaN for every field.
                    if (!((GravityResultDataConnectionBase)this.ResultDataConnection).HasGravityPipeConnection(elementID))
                        return double.NaN;

                    switch (fieldTypeName)
                    {
                        case "GravityNodeStatisticResults_MaximumDepthOut":
                            double invertElevationOfNodeInFeet = GetInvertElevationOfGravityNodeInFeet(scenarioID, elementID);
                            double maximumRENDATIAOfNodeInFeet = (double)ResultDataConnection.ResultRecordDataBroker("NodeStatisticsResults").GetValue(elementID, scenarioID, "NodeStatisticsResults_MaximumRendatia", 0);
                            // Clamped at zero in the same way as the boundary case.
                            return Math.Max(maximumRENDATIAOfNodeInFeet - invertElevationOfNodeInFeet, 0.0);

                        case "GravityNodeStatisticResults_MaximumHeadloss":
                        case "GravityNodeStatisticResults_TimeToMaximumHeadloss":
                        default:
                            // Headloss, time to maximum headloss and any other field come from the
                            // reader's statistics object, which is cast to
                            // GravityOutputStatisticsReaderBase.
                            return ((Syrofen.Calculations.StormSewer.OutputReader.GravityOutputStatisticsReaderBase)outputReader.Statistics).StatisticsDoubleResultFor(elementResultType, elementID, fieldTypeName);
                    }
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Time series follow the same element checks as GetValue, but maximum depth is read from
        /// the output file instead of being derived from RENDATIA and invert.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID,
            string fieldTypeName)
        {
            ElementResultType elementResultType = ElementResultType.GravityNode;
            Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper outputReaderWrapper =
                (Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            Syrofen.Calculations.StormSewer.OutputReader.GravityOutputReaderBase outputReader =
                outputReaderWrapper.GetOutputReaderFor(scenarioID);
            if (outputReader.IsOpen())
            {
                if (outputReader.IsBoundaryValid(elementID))
                {
                    switch (fieldTypeName)
                    {
                        case "GravityNodeStatisticResults_MaximumDepthOut":
                            // The series is read with the Boundary element type, not the
                            // GravityNode type used for gravity nodes below.
                            return outputReader.GetDoublesOverTime(ElementResultType.Boundary, elementID, fieldTypeName);

                        default:
                            // Other boundary fields give an empty array here, while GetValue gives
                            // NaN for them.
                            return new double[0];
                    }
                }
                else if (outputReader.IsGravityNodeValid(elementID))
                {
                    if (!((GravityResultDataConnectionBase)this.ResultDataConnection).HasGravityPipeConnection(elementID))
                        return NaNDoubleArray(scenarioID);

                    switch (fieldTypeName)
                    {
                        case "GravityNodeStatisticResults_MaximumDepthOut":
                        case "GravityNodeStatisticResults_MaximumHeadloss":
                        case "GravityNodeStatisticResults_TimeToMaximumHeadloss":
                        default:
                            return outputReader.GetDoublesOverTime(elementResultType, elementID, fieldTypeName);
                    }
                }
            }
            // Used when the reader is closed or the ID is neither a valid boundary nor a valid
            // gravity node.
            return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
        }

        /// <summary>
        /// Finds the element's type, then reads the "Physical_InvertElevation" field from that
        /// type's element manager. No unit conversion is done here; the value is returned exactly
        /// as GetDoubleValue gives it.
        /// </summary>
        private double GetInvertElevationOfGravityNodeInFeet(int scenarioID, int elementID)
        {
            int gravityNodeTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

            IUnitizedField field = (IUnitizedField)ResultDataConnection.DomainDataSet.DomainElementManager(gravityNodeTypeID).DomainElementField("Physical_InvertElevation", "Physical");

            double invertElevation = field.GetDoubleValue(elementID);
            return invertElevation;
        }
    }

    /// <summary>
    /// Serves the "GVFOutfallResults" fields for boundary elements. Every field, listed or not, is
    /// read unchanged from the reader.
    /// </summary>
    public class GravityOutfallRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public GravityOutfallRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection, "GVFOutfallResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID,
            string fieldTypeName, int timeStep)
        {
            ElementResultType elementResultType = ElementResultType.Boundary;
            Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper outputReaderWrapper =
                (Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            Syrofen.Calculations.StormSewer.OutputReader.GravityOutputReaderBase outputReader =
                outputReaderWrapper.GetOutputReaderFor(scenarioID);
            // A closed reader, or an ID that is not a valid boundary, gives NaN.
            if (outputReader.IsOpen() && outputReader.IsBoundaryValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case "GVFOutfallResults_Depth":
                    case "GVFOutfallResults_EnergyGradeLine":
                    case "GVFOutfallResults_HydraulicGradeLine":
                    default:
                        return outputReader.GetDoubleResult(timeStep, elementResultType, elementID, fieldTypeName);
                }
            }
            return double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID,
            string fieldTypeName)
        {
            ElementResultType elementResultType = ElementResultType.Boundary;
            Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper outputReaderWrapper =
                (Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            Syrofen.Calculations.StormSewer.OutputReader.GravityOutputReaderBase outputReader =
                outputReaderWrapper.GetOutputReaderFor(scenarioID);
            // Uses the same checks as GetValue, but falls back to the base class series instead of
            // NaN.
            if (outputReader.IsOpen() && outputReader.IsBoundaryValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case "GVFOutfallResults_Depth":
                    case "GVFOutfallResults_EnergyGradeLine":
                    case "GVFOutfallResults_HydraulicGradeLine":
                    default:
                        return outputReader.GetDoublesOverTime(elementResultType, elementID, fieldTypeName);
                }
            }
            return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
        }
    }
}
