/*
 * Static helpers that turn a link in a SWMM result connection into a rise, bounding node IDs,
 * hydraulic grades and flow depths. GetRise branches on the link's domain element type. Conduits
 * read their rise directly; channels take it from the hybrid structure found at one of their end
 * nodes. Every node lookup reads the link's start or stop field under the scenario's topology
 * alternative. An outfall (or type ID 800) whose boundary condition names another element is then
 * replaced by that element. The depth helpers subtract the link's invert from that node's
 * hydraulic grade and cap the result at the rise; no state is kept between calls.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class SWMMDataBrokerLibrary
    {
        public SWMMDataBrokerLibrary()
        {
        }

        /// <summary>
        /// Returns NaN for any link that is neither a conduit nor a channel, so callers must test
        /// with double.IsNaN rather than compare the result.
        /// </summary>
        public static double GetRise(int linkID, int scenarioID, SWMMResultDataConnection swmmResultDataConnection)
        {
            DomainElementType elementType = GetDomainElementType(linkID, swmmResultDataConnection);
            switch (elementType)
            {
                case DomainElementType.ConduitElementManager:
                    double rise = 0.0;
                    // The switch has already confirmed the link's type, so the element is fetched
                    // from the conduit manager and cast without a further check.
                    ConduitElement conduit = (ConduitElement)swmmResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Element(linkID);
                    GarvivikLibrary.GetRiseForClosedConduit(conduit, scenarioID, out rise);
                    return rise;
                case DomainElementType.ChannelElementManager:
                    return GetRiseForChannel(linkID, scenarioID, swmmResultDataConnection);
                default:
                    return double.NaN;
            }
        }

        /// <summary>
        /// Converts the data set's raw type ID to the enum, so IDs with no named member (such as
        /// 800) come through as unnamed enum values.
        /// </summary>
        private static DomainElementType GetDomainElementType(int elementID, SWMMResultDataConnection swmmResultDataConnection)
        {
            return (DomainElementType)swmmResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
        }

        /// <summary>
        /// The start node is checked first: if it is a HybridStructure or has type ID 800 it is
        /// used. Otherwise the stop node is used without checking its type.
        /// </summary>
        private static double GetRiseForChannel(int linkID, int scenarioID, SWMMResultDataConnection swmmResultDataConnection)
        {
            IScenario scenario = (IScenario)swmmResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int topologyAltID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            int boundaryAltID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
            int startNodeID = GetBoundingNodeID(linkID, topologyAltID, boundaryAltID, "HMITopologyStartNodeID", swmmResultDataConnection);

            int hybridStructureCounterpartID = -1;
            if (GetDomainElementType(startNodeID, swmmResultDataConnection) == DomainElementType.HybridStructure ||
                (int)GetDomainElementType(startNodeID, swmmResultDataConnection) == 800)
            {
                hybridStructureCounterpartID = startNodeID;
            }
            else
            {
                int stopNodeID = GetBoundingNodeID(linkID, topologyAltID, boundaryAltID, "HMITopologyStopNodeID", swmmResultDataConnection);
                hybridStructureCounterpartID = stopNodeID;
            }

            // The manager passed to GetChannelRise is chosen by the counterpart node's own type
            // ID, not by the link's.
            int domainElementTypeID = swmmResultDataConnection.DomainDataSet.DomainElementTypeID(hybridStructureCounterpartID);

            double rise;
            // The rise is requested for a single-element ID array and comes back through the out
            // parameter.
            GarvivikLibrary.GetChannelRise(swmmResultDataConnection.DomainDataSet.DomainElementManager(domainElementTypeID), scenarioID, new int[]{hybridStructureCounterpartID},
                out rise);
            return rise;
        }

        /// <summary>
        /// Resolves the scenario's topology and boundary-condition alternatives, then delegates to
        /// GetBoundingNodeID, including its outfall substitution.
        /// </summary>
        private static int GetNodeID(int linkID, int scenarioID, string topologyField, SWMMResultDataConnection swmmResultDataConnection)
        {
            IScenario scenario = (IScenario)swmmResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int topologyAltID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            int boundaryAltID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
            int nodeID = GetBoundingNodeID(linkID, topologyAltID, boundaryAltID, topologyField, swmmResultDataConnection);
            return nodeID;
        }

        private static double GetBasicRendatia(int linkID, int scenarioID, int timeStep, string topologyField, SWMMResultDataConnection swmmResultDataConnection)
        {
            int nodeID = GetNodeID(linkID, scenarioID, topologyField, swmmResultDataConnection);
            // The broker's value is unboxed straight to double, so it must return a boxed double
            // for this field.
            return (double)swmmResultDataConnection.ResultRecordDataBroker("BasicHydraulicGradeResults").GetValue(nodeID, scenarioID,
                "BasicHydraulicGradeResults_HydraulicGrade", timeStep);
        }

        /// <summary>
        /// Same node resolution as GetNodeID, but returns the node's hydraulic grade for every time
        /// step as one array.
        /// </summary>
        private static double[] GetHglsOverTime(int linkID, int scenarioID, string topologyField, SWMMResultDataConnection swmmResultDataConnection)
        {
            IScenario scenario = (IScenario)swmmResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int topologyAltID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            int boundaryAltID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
            int nodeID = GetBoundingNodeID(linkID, topologyAltID, boundaryAltID, topologyField, swmmResultDataConnection);

            return (double[])swmmResultDataConnection.ResultRecordDataBroker("BasicHydraulicGradeResults").GetValuesOverTime(nodeID,
                scenarioID, "BasicHydraulicGradeResults_HydraulicGrade");
        }

        /// <summary>
        /// Depth is the node's grade minus the link's invert, capped at rise. For example, grade
        /// 105.2, invert 103.0 and rise 1.5 give 2.2, which is capped to 1.5. No lower bound is
        /// applied, so a grade below the invert yields a negative value.
        /// </summary>
        private static double GetDepth(int linkID, int scenarioID, int timeStep, string topologyField, string invertField, double rise, SWMMResultDataConnection swmmResultDataConnection)
        {
            IScenario scenario = (IScenario)swmmResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int topologyAltID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            int boundaryAltID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
            int hydraulicAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            // The link's own type ID selects which element type the invert field is read for under
            // the physical alternative.
            int domainID = swmmResultDataConnection.DomainDataSet.DomainElementTypeID(linkID);
            int nodeID = GetBoundingNodeID(linkID, topologyAltID, boundaryAltID, topologyField, swmmResultDataConnection);

            double rendatia = (double)swmmResultDataConnection.ResultRecordDataBroker("BasicHydraulicGradeResults").GetValue(nodeID,
              scenarioID, "BasicHydraulicGradeResults_HydraulicGrade", timeStep);
            double invert = (double)swmmResultDataConnection.DomainDataSet.FieldManager.AlternativeField(invertField, (int)AlternativeType.PhysicalAlternative,
                domainID, hydraulicAltID).GetValue(linkID);

            double depth = rendatia - invert;

            return(depth > rise) ? rise : depth;
        }

        /// <summary>
        /// Per-time-step version of GetDepth; the array has one entry per grade value returned by
        /// the result broker.
        /// </summary>
        private static double[] GetDepthsOverTime(int linkID, int scenarioID, string topologyField, string invertField, double rise, SWMMResultDataConnection swmmResultDataConnection)
        {
            IScenario scenario = (IScenario)swmmResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int topologyAltID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            int boundaryAltID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
            int hydraulicAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            int domainID = swmmResultDataConnection.DomainDataSet.DomainElementTypeID(linkID);
            int nodeID = GetBoundingNodeID(linkID, topologyAltID, boundaryAltID, topologyField, swmmResultDataConnection);

            double[] rendatiaOverTime = (double[])swmmResultDataConnection.ResultRecordDataBroker("BasicHydraulicGradeResults").GetValuesOverTime(
                nodeID, scenarioID, "BasicHydraulicGradeResults_HydraulicGrade");

            double[] depths = new double[rendatiaOverTime.Length];
            // The invert is read once outside the loop because it comes from the physical
            // alternative and does not vary with the time step.
            double invert = (double)swmmResultDataConnection.DomainDataSet.FieldManager.AlternativeField(invertField, (int)AlternativeType.PhysicalAlternative,
                            domainID, hydraulicAltID).GetValue(linkID);

            for (int i = 0; i < rendatiaOverTime.Length; i++)
            {
                double depth = rendatiaOverTime[i] - invert;
                // Each step is capped at rise independently; for example, with rise 1.5, grades
                // giving 0.4, 1.8 and 1.2 become 0.4, 1.5 and 1.2.
                depths[i] = (depth > rise) ? rise : depth;
            }
            return depths;
        }

        /// <summary>
        /// Reads the named topology field (start or stop node) from the base link manager under the
        /// topology alternative, then applies the boundary-condition substitution to that node.
        /// </summary>
        private static int GetBoundingNodeID(int linkID, int topoID, int boundaryAltID, string fieldName, SWMMResultDataConnection swmmResultDataConnection)
        {
            Syrofen.Support.Support.IField field = swmmResultDataConnection.DomainDataSet.FieldManager.AlternativeField(fieldName, (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager, topoID);
            int boundingID = (int)field.GetValue(linkID);

            return GetBoundingNodeID(boundingID, boundaryAltID, swmmResultDataConnection);
        }

        /// <summary>
        /// The input ID is returned unchanged unless all of these hold: the element is an outfall
        /// or has type ID 800, its boundary condition type is BoundaryElementType, and its element
        /// ID field is non-null.
        /// </summary>
        private static int GetBoundingNodeID(int boundingID, int boundaryConditionAltID, SWMMResultDataConnection swmmResultDataConnection)
        {
            int boundingNodeID = boundingID;
            DomainElementType boundingIDType = (DomainElementType)swmmResultDataConnection.DomainDataSet.DomainElementTypeID(boundingID);
            if (boundingIDType == DomainElementType.OutfallElementManager || (int)boundingIDType == 800)
            {
                Syrofen.Support.Support.IField field = swmmResultDataConnection.DomainDataSet.FieldManager.AlternativeField("BoundaryConditionType",
                    (int)AlternativeType.BoundaryConditionAlternative, (int)boundingIDType, boundaryConditionAltID);

                // The stored value is unboxed to int first and only then converted to the enum.
                BoundaryConditionTypeEnum type = (BoundaryConditionTypeEnum)(int)field.GetValue(boundingID);
                if (type == BoundaryConditionTypeEnum.BoundaryElementType)
                {
                    Syrofen.Support.Support.IField elementField = swmmResultDataConnection.DomainDataSet.FieldManager.AlternativeField("BoundaryElementType_ElementID",
                        (int)AlternativeType.BoundaryConditionAlternative, (int)boundingIDType, boundaryConditionAltID);
                    object stageID = elementField.GetValue(boundingID);
                    // A null element ID means no element is assigned, so the outfall's own ID is
                    // kept.
                    if (stageID != null)
                    {
                        boundingNodeID = (int)stageID;
                    }
                }
            }
            return boundingNodeID;
        }
    }
}
