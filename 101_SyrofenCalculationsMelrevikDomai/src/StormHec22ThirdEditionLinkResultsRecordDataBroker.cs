/*
 * Serves HEC-22 third edition link results for a conduit by reading them from the scenario's
 * gravity output reader. It returns double.NaN when the reader is closed, the element is not a
 * valid conduit or the field is not handled. Exit loss is read directly; when the stored value is
 * NaN, it is derived from the grade drop between the pipe outlet and its downstream structure, but
 * only if that structure's total structure energy loss is itself a number. The structure loss mode
 * in the scenario's calculation options decides which grade line is used, and its field descriptor
 * is looked up once and then cached.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class StormHec22ThirdEditionLinkResultsRecordDataBroker : StormSewer.Domain.StormSewerResultRecordDataBrokerBase
    {
        /// <summary>
        /// Cached calculation-options field for StructureLossMode; null until
        /// StructureLossModeField first runs, then reused for every later call on this instance.
        /// </summary>
        private IField m_fieldStructureLossMode = null; //store this so we don't need to fetch it over and over again

        public StormHec22ThirdEditionLinkResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
            : base(resultDataConnection, "Hec22ThirdEditionLinkResults")
        {
        }

        /// <summary>
        /// Stored results are read at time step 0 whatever timeStep is passed; timeStep only
        /// reaches the other brokers and the grades used for the derived exit loss.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The connection's reader must be an IGravityOutputReaderWrapper, otherwise the
            // explicit cast throws InvalidCastException.
            IGravityOutputReaderWrapper owner = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase reader = owner.GetOutputReaderFor(scenarioID);
            if (reader.IsOpen() && reader.IsConduitValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case "Hec22ThirdEditionLinkResults_ExitLoss":
                        double exitLoss = reader.GetDoubleResult(0, ElementResultType.Conduit, elementID, fieldTypeName);
                        // A NaN stored exit loss triggers the derived fallback below.
                        if (double.IsNaN(exitLoss))
                        {
                            IResultRecordDataBroker nodeRecordDataBroker = base.ResultDataConnection.ResultRecordDataBroker("Hec22ThirdEditionNodeResults");
                            IResultRecordDataBroker conduitRecordBroker = base.ResultDataConnection.ResultRecordDataBroker("GVFHec22PipeResults");
                            // The pipe's downstream structure ID comes from the
                            // GVFHec22PipeResults broker and then keys the node broker's total
                            // structure losses at the same time step.
                            int stopNodeID = (int)conduitRecordBroker.GetValue(elementID, scenarioID, "GVFHec22PipeResults_DownstreamStructure", timeStep);
                            double endNodeTotal = (double)nodeRecordDataBroker.GetValue(stopNodeID, scenarioID, "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses", timeStep);
                            // If the downstream structure has no total loss, exit loss stays NaN
                            // rather than being derived.
                            if (double.IsNaN(endNodeTotal))
                            {
                                exitLoss = double.NaN;
                            }
                            else
                            {
                                exitLoss = DerivedPipeExitLossValue(timeStep, scenarioID, elementID, stopNodeID);
                            }
                        }
                        return exitLoss;
                    case "Hec22ThirdEditionLinkResults_AngledInflowEnergyLoss":
                    case "Hec22ThirdEditionLinkResults_PlungingInflowEnergyLoss":
                        return reader.GetDoubleResult(0, ElementResultType.Conduit, elementID, fieldTypeName);
                    case "Hec22ThirdEditionLinkResults_HasAngledInflow":
                    case "Hec22ThirdEditionLinkResults_HasPlungingInflow":
                        // Only a stored 1 maps to true; 0 or any other integer gives false.
                        int resultInt = reader.GetInt32Result(0, ElementResultType.Conduit, elementID, fieldTypeName);
                        return resultInt == 1;  // convert to boolean
                    //other cases (which shouldn't be here)
                    default:
                        // Unhandled field names return a boxed double.NaN rather than throwing.
                        return double.NaN;
                }
            }
            else
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// Returns the grade drop from the pipe's outlet to the inlet of its downstream structure
        /// at the given time step. It uses hydraulic grade when the scenario's StructureLossMode
        /// value is 0 and energy grade for any other value. Example: a pipe HGL out of 105.2 and a
        /// node HGL in of 104.9 give 0.3.
        /// </summary>
        private double DerivedPipeExitLossValue(int timeStep, int scenarioID, int pipeID, int stopNodeID)
        {
            IGravityOutputReaderWrapper owner = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase reader = owner.GetOutputReaderFor(scenarioID);

            IScenario thisScenario = (IScenario)this.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            // The active numerical engine name selects which calculation-options record of this
            // scenario holds the StructureLossMode value.
            string numEngine = thisScenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            int calOptionsID = ((IScenario)this.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID(numEngine);
            // The shared field descriptor is read with this scenario's options ID, so each
            // scenario supplies its own mode value.
            int structureLossMode = (int)this.StructureLossModeField.GetValue(calOptionsID);
            if (structureLossMode == 0)//StructureLossModes.RENDATIA
            {
                double upstreamHydraulicGrade = reader.GetDoubleResult(timeStep, ElementResultType.Conduit, pipeID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");
                double downstreamHydraulicGrade = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, stopNodeID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
                return (upstreamHydraulicGrade - downstreamHydraulicGrade);
            }
            else//StructureLossModes.EGL
            {
                double upstreamEnergyGrade = reader.GetDoubleResult(timeStep, ElementResultType.Conduit, pipeID, "BoundingEnergyGradeLineResults_EnergyGradeLineOut");
                double downstreamEnergyGrade = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, stopNodeID, "BoundingEnergyGradeLineResults_EnergyGradeLineIn");
                return (upstreamEnergyGrade - downstreamEnergyGrade);
            }
        }

        /// <summary>
        /// Lazily resolves the StructureLossMode field from the calculation options manager of the
        /// active scenario's engine. After the first access, the cached field is returned even if
        /// the active scenario later changes.
        /// </summary>
        private IField StructureLossModeField
        {
            get
            {
                if (m_fieldStructureLossMode == null)
                {
                    IScenario thisScenario = (IScenario)base.ResultDataConnection.DomainDataSet.ScenarioManager.Element(base.ResultDataConnection.DomainDataSet.ScenarioManager.ActiveScenarioID);
                    string numEngine = thisScenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
                    ICalculationOptionsManager calOptionsMgr = base.ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager(numEngine);
                    m_fieldStructureLossMode = calOptionsMgr.CalculationOptionsField("StructureLossMode");
                }
                return m_fieldStructureLossMode;
            }
        }
    }
}
