/*
 * Serves HEC-22 third-edition link results for conduits: exit loss, angled and plunging inflow
 * energy losses, and the flags that say whether those inflows occur. Each call resolves the
 * scenario's output reader and reads calculation options for that scenario through lazily cached
 * fields: whether detailed headloss is reported for EPS and, for exit-loss derivation, the
 * structure loss mode. GetValue reads one translated hydraulic step and, when the stored exit loss
 * is NaN, derives it from grade-line differences between the pipe outlet and its downstream
 * structure. GetValuesOverTime hands steady-state results to GetValuesOverTimeSS, which wraps
 * GetValue at step zero, and for EPS reads whole conduit series and re-indexes them onto the uber
 * time axis.
 */
using System;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Zendadex.Domain
{
    public class SewerHec22ThirdEditionLinkResultsRecordDataBroker: StormSewerResultRecordDataBrokerBase
    {
        /// <summary>
        /// Cached calculation-options field for the structure loss mode, filled on first use by
        /// StructureLossModeField; values are then read from it per scenario.
        /// </summary>
        private IField m_fieldStructureLossMode;
        /// <summary>
        /// Cached field for the EPS detailed-headloss option, filled on first use by
        /// HasHeadlossDetailsField.
        /// </summary>
        private IField m_fieldHasHeadlossDetails;

        public SewerHec22ThirdEditionLinkResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection, "Hec22ThirdEditionLinkResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            int timeStepIndex;

            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);
            
            // Only open readers and conduits present in the results are answered; otherwise NaN is
            // returned at the end.
            if (outputReader.IsOpen() && outputReader.IsConduitValid(elementID))
            {
                // Translated once and shared by every field below; -1 means the step is absent
                // from the hydraulic results.
                timeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
                
                if (timeStepIndex == -1)
                {
                    return double.NaN;
                }

                double exitLoss;
                double energyLoss;
                int conduitStations;

                // The calculation options ID depends on the scenario's active numerical engine, so
                // it is looked up on each call before any option value is read.
                IScenario scenario = (IScenario) ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
                String currentNumericalEngineName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
                int scenarioCalculationOptionsID = ((IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID(currentNumericalEngineName);

                // The cached field is read with this scenario's options ID, which gives this
                // scenario's setting.
                bool hasHeadlossDetails = (bool)this.HasHeadlossDetailsField.GetValue(scenarioCalculationOptionsID);

                //HACK: EPS results will not have EPS Headloss until GVFSolver results go through SewerGVFSolverDataConnection
                if (!(outputReader is SewerGravityEPSOutputReader))
                {
                    hasHeadlossDetails = true;
                }

                // Field names outside these five cases fall out of the switch to the NaN return.
                switch (fieldTypeName)
                {
                    case "Hec22ThirdEditionLinkResults_ExitLoss":
                        // Without headloss details, each loss is NaN.
                        if (!hasHeadlossDetails)
                        {
                            return double.NaN;
                        }

                        exitLoss = outputReader.GetDoubleResult(timeStepIndex, ElementResultType.Conduit, elementID, fieldTypeName);

                        // A NaN exit loss in the output triggers derivation from the downstream
                        // structure instead of being returned as is.
                        if (double.IsNaN(exitLoss))
                        {
                            IResultRecordDataBroker nodeBroker = ResultDataConnection.ResultRecordDataBroker("Hec22ThirdEditionNodeResults");
                            IResultRecordDataBroker pipeBroker = ResultDataConnection.ResultRecordDataBroker("GVFHec22PipeResults");
                            
                            // The downstream structure is found through the pipe results broker,
                            // and its total structure energy losses are checked first; both
                            // lookups use the caller's untranslated time step.
                            int stopNodeId = (int)pipeBroker.GetValue(elementID, scenarioID, "GVFHec22PipeResults_DownstreamStructure", timeStep);
                            double stopNodeLoss = (double)nodeBroker.GetValue(stopNodeId, scenarioID, "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses", timeStep);

                            if (double.IsNaN(stopNodeLoss))
                            {
                                //Stop node energy losses are not yet calculated
                                return double.NaN;
                            }

                            // Passes the translated hydraulic index to the derivation, which then
                            // reads the output at that index directly.
                            return DerivedPipeExitLossValue(timeStepIndex, scenarioID, elementID, stopNodeId);
                        }
                        else
                        {
                            return exitLoss;
                        }

                    case "Hec22ThirdEditionLinkResults_AngledInflowEnergyLoss":
                    case "Hec22ThirdEditionLinkResults_PlungingInflowEnergyLoss":
                        if (!hasHeadlossDetails)
                        {
                            return double.NaN;
                        }

                        // Both inflow losses are read directly, with no derivation.
                        energyLoss = outputReader.GetDoubleResult(timeStepIndex, ElementResultType.Conduit, elementID, fieldTypeName);
                        return energyLoss;

                    case "Hec22ThirdEditionLinkResults_HasAngledInflow":
                    case "Hec22ThirdEditionLinkResults_HasPlungingInflow":
                        // Without headloss details, the flags are false rather than NaN, which
                        // keeps the result boolean.
                        if (!hasHeadlossDetails)
                        {
                            return false;
                        }

                        // The flag is stored as an integer; 1 means the inflow is present, and any
                        // other value gives false.
                        conduitStations = outputReader.GetInt32Result(timeStepIndex, ElementResultType.Conduit, elementID, fieldTypeName);
                        return (conduitStations == 1);
                        
                }
            }

            return double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsConduitValid(elementID))
            {

                // Steady-state results are wrapped as one-element arrays by GetValuesOverTimeSS.
                if (!(outputReader is SewerGravityEPSOutputReader))
                {
                    return GetValuesOverTimeSS(elementID, scenarioID, fieldTypeName, outputReader);
                }

                // Position of the conduit in the stored EPS conduit results.
                int conduitIndex = (int)outputReader.Header.ConduitIdToIndexMap[elementID];
                // The returned arrays have one entry per uber time step of the scenario.
                double[] hydraulicTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
                int hydraulicTimeStepCount = hydraulicTimeSteps.Length;						
				
				IScenario scenario = (IScenario) ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
                String currentNumericalEngineName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
                int scenarioCalculationOptionsID = ((IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID(currentNumericalEngineName);

                // The same scenario-specific option that GetValue reads.
                bool hasHeadlossDetails = (bool)this.HasHeadlossDetailsField.GetValue(scenarioCalculationOptionsID);

                int timeStepIndex;
                
                // Unlisted field names fall through to the NaN array at the end.
                switch (fieldTypeName)
                {
                    case "Hec22ThirdEditionLinkResults_AngledInflowEnergyLoss":
                    case "Hec22ThirdEditionLinkResults_ExitLoss":
                    case "Hec22ThirdEditionLinkResults_PlungingInflowEnergyLoss":
                        if (!hasHeadlossDetails)
                        {
                            return NaNDoubleArray(scenarioID);
                        }

                        // The whole stored series is read once and then re-indexed; exit loss here
                        // is taken as stored, without the derivation GetValue applies to NaN
                        // entries.
                        double[] values = ((SewerGravityEPSOutputReader)outputReader).DynamicHydraulic.ConduitDoubleResults(conduitIndex, outputReader.CalculateResultFieldIndex(ElementResultType.Conduit, fieldTypeName), false);
                        double[] retVal = new double[hydraulicTimeStepCount];
                        // Each uber step takes the stored value at its mapped hydraulic index, or
                        // NaN when the mapping is -1; for example, uber step 5 mapped to index 2
                        // gives retVal[5] = values[2].
                        for (int tStep = 0; tStep < hydraulicTimeStepCount; tStep++)
                        {
                            timeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, tStep);
                            if (timeStepIndex == -1)
                            {
                                retVal[tStep] = double.NaN;
                            }
                            else
                            {
                                retVal[tStep] = values[timeStepIndex];
                            }
                        }
                        return retVal;

                    case "Hec22ThirdEditionLinkResults_HasAngledInflow":
                    case "Hec22ThirdEditionLinkResults_HasPlungingInflow":
                        if (!hasHeadlossDetails)
                        {
                            // When details are off, an all-false array sized like the scenario's
                            // NaN array is returned.
                            bool[] falseResult = new bool[NaNDoubleArray(scenarioID).Length];
                            return falseResult;
                        }

                        int[] intValues = ((SewerGravityEPSOutputReader)outputReader).DynamicHydraulic.ConduitInt32Results(conduitIndex, outputReader.CalculateResultFieldIndex(ElementResultType.Conduit, fieldTypeName));
                        bool[] boolRetVal = new bool[hydraulicTimeStepCount];
                        // Uber steps with no hydraulic counterpart map to false; the rest are true
                        // only where the stored integer is 1.
                        for (int tStep = 0; tStep < hydraulicTimeStepCount; tStep++)
                        {
                            timeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, tStep);
                            if (timeStepIndex == -1)
                            {
                                boolRetVal[tStep] = false;
                            }
                            else
                            {
                                boolRetVal[tStep] = (intValues[timeStepIndex] == 1);
                            }
                        }
                        return boolRetVal;
                }
            }
            
            // Closed reader or unknown conduit: a NaN series.
            return NaNDoubleArray(scenarioID);
        }

        private Array GetValuesOverTimeSS(int elementID, int scenarioID, string fieldTypeName, GravityOutputReaderBase outputReader)
        {
            // Each case calls GetValue at step zero, so steady values get the same headloss option
            // check and exit-loss derivation.
            switch (fieldTypeName)
            {
                case "Hec22ThirdEditionLinkResults_AngledInflowEnergyLoss":
                case "Hec22ThirdEditionLinkResults_ExitLoss":
                case "Hec22ThirdEditionLinkResults_PlungingInflowEnergyLoss":
                    return new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };

                case "Hec22ThirdEditionLinkResults_HasAngledInflow":
                case "Hec22ThirdEditionLinkResults_HasPlungingInflow":
                    return new bool[] { (bool)GetValue(elementID, scenarioID, fieldTypeName, 0) };
            }

            // Unknown field names yield a single NaN.
            return new double[] { double.NaN };
            
        }


        /// <summary>
        /// Exit loss is the drop in grade from the pipe outlet to the stop node inlet, using RENDATIA
        /// when the structure loss mode is 0 and EGL otherwise; for example 101.2 ft less 100.9 ft
        /// gives 0.3 ft.
        /// </summary>
        private double DerivedPipeExitLossValue(int timeStep, int scenarioID, int pipeID, int stopNodeID)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            IScenario scenario = (IScenario) ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);

            String currentNumericalEngineName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            int scenarioCalculationOptionsID = ((IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID(currentNumericalEngineName);

            // The loss mode comes from this scenario's calculation options through the cached
            // field; 0 selects the hydraulic grade line and any other value the energy grade line.
            int structureLossMode = (int)this.StructureLossModeField.GetValue(scenarioCalculationOptionsID);

            const int HYDRAULIC_GRADE_LINE = 0;

            if (structureLossMode == HYDRAULIC_GRADE_LINE)
            {
                double pipeRendatia = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, pipeID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");
                double stopNodeRendatia = outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, stopNodeID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");

                // Positive when the pipe outlet grade stands above the stop node's inlet grade; a
                // NaN on either side makes the result NaN.
                return pipeRendatia - stopNodeRendatia;
            }
            else
            {
                double pipeEgl = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, pipeID, "BoundingEnergyGradeLineResults_EnergyGradeLineOut");
                double stopNodeEgl = outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, stopNodeID, "BoundingEnergyGradeLineResults_EnergyGradeLineIn");

                return pipeEgl - stopNodeEgl;
            }
        }

        /// <summary>
        /// Resolves the structure loss mode option field once, from the engine of the active
        /// scenario, and caches it in m_fieldStructureLossMode; callers then read values per
        /// scenario through its GetValue.
        /// </summary>
        private IField StructureLossModeField
        {
            get
            {
                if (m_fieldStructureLossMode == null)
                {
                    //The problem is that here we do not know which scenario this element is in and must make a blind guess.  A better
                    //implementation would change the Get value of this structure to include scenarioID.
                    IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(ResultDataConnection.DomainDataSet.ScenarioManager.ActiveScenarioID);
                    String numericalEngineTypeName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
                    ICalculationOptionsManager calculationOptionsManager = ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager(numericalEngineTypeName);

                    m_fieldStructureLossMode = calculationOptionsManager.CalculationOptionsField("StructureLossMode");
                }

                return m_fieldStructureLossMode;
            }
        }

        /// <summary>
        /// Same lazy lookup for the EPS detailed-headloss option; the first call fixes the field
        /// for the life of this broker.
        /// </summary>
        private IField HasHeadlossDetailsField
        {
            get
            {
                if (m_fieldHasHeadlossDetails == null)
                {
                    //The problem is that here we do not know which scenario this element is in and must make a blind guess.  A better
                    //implementation would change the Get value of this structure to include scenarioID.
                    IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(ResultDataConnection.DomainDataSet.ScenarioManager.ActiveScenarioID);
                    String numericalEngineTypeName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
                    ICalculationOptionsManager calculationOptionsManager = ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager(numericalEngineTypeName);

                    m_fieldHasHeadlossDetails = calculationOptionsManager.CalculationOptionsField("GVFPressureEngine_HasDetailHeadlossReportForEps");
                }
                return m_fieldHasHeadlossDetails;
            }
        }
    }
}
