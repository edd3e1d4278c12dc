/*
 * Works out the invert elevation a conduit presents at one of its end nodes when the network is
 * parsed for the dynamic engine, and counts the weirs and orifices in conduit control structures
 * across the active network. If a conduit carries a start or stop control structure, the invert at
 * that end is the lowest invert inside the structure, taken from
 * InputData.LinkControlStructureData, rather than the conduit's own invert. The requested node is
 * compared first with the conduit's topology start and stop nodes. It is then compared with nodes
 * reached through an outfall, headwall or pond outlet structure at either end, such as a boundary
 * cross section or an upstream pond. Counting visits every active conduit and throws a fatal
 * engine error when a flagged structure ID is missing. All lookups go through the NetworkInput,
 * InputData and scenario members inherited from ElementInputDataBase.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.Support;
using Syrofen.LicensingFacade;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
    /// <summary>
    /// Keeps no state of its own beyond a constant, so every answer reflects the current contents
    /// of the inputs passed to the base constructor.
    /// </summary>
    public class ConduitControlStructureData : ElementInputDataBase
    {
        /// <summary>
        /// Numeric domain element type used in two ways: compared with the integer value of
        /// GetDomainElementType to recognise headwall nodes, and passed to DomainElementManager to
        /// read headwall fields by name.
        /// </summary>
        private const int HeadwallElementType = 800;

        #region Constructors

        /// <summary>
        /// Passes every argument unchanged to ElementInputDataBase.
        /// </summary>
        public ConduitControlStructureData(
            int scenarioId, DomainNetworkElementInput networkinput,
            SupportElementElementInput supportinput, InputData inputData,
            System.Collections.IList userNotificationList, System.Collections.IDictionary numericFormatterMap,
            bool validateDetailedData)
            : base(scenarioId, networkinput, supportinput, inputData,
                   userNotificationList, numericFormatterMap,
                   validateDetailedData)
        {}

        #endregion

        #region Public Methods

        /// <summary>
        /// Offset added to the lowest control structure invert only when the node is the conduit's
        /// own topology start or stop node. The outfall, headwall and pond outlet branches return
        /// the structure invert without it. For example, a start structure whose lowest invert is
        /// 52.3 yields 52.4 at the start node.
        /// </summary>
        const double InvertIncreaseOfControlForParsing = 0.1;
        /// <summary>
        /// With forDWEngineCalculation true, the invert depends on control structures. With it
        /// false, the plain conduit invert at the node is returned, whatever structures exist.
        /// </summary>
        public double GetConduitInvertAtNodeForParsing(int conduitId, int nodeId, bool forDWEngineCalculation)
        {
            if (forDWEngineCalculation)
                return GetConduitInvertAtNodeForParsing(conduitId, nodeId);
            else
                return InputData.GetConduitInvertAtNode(conduitId, nodeId);
        }

        /// <summary>
        /// returns the invert of the conduit connected at the nodeID
        /// if the conduit connected to the node does not has controlstructures, returns the invert as specified in the conduit
        /// if the conduit has start and stop controlstructures and the nodeId is the start node then invert from start control structures is returned.
        /// if the conduit has start and stop controlstructures and the nodeId is the stop node then invert from stop control structures is returned.
        /// </summary>
        /// <param name="conduitId"></param>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public double GetConduitInvertAtNodeForParsing(int conduitId, int nodeId)
        {
            //return the invert specified in the link.
            if (!NetworkInput.ConduitElementInput().Physical_HasStartControlStructure(conduitId) &&
                !NetworkInput.ConduitElementInput().Physical_HasStopControlStructure(conduitId)) //no conrols
                return InputData.GetConduitInvertAtNode(conduitId, nodeId);
            else if (NetworkInput.ConduitElementInput().isCulvert(conduitId) &&
                     (NetworkInput.ConduitElementInput().Physical_HasStartControlStructure(conduitId)
                      || NetworkInput.ConduitElementInput().Physical_HasStopControlStructure(conduitId)))
            {
                // A culvert with either structure keeps the conduit's own invert, so its control
                // structures never change the invert reported by this method.
                return InputData.GetConduitInvertAtNode(conduitId, nodeId);
            }
            else
            {
                // The topology end nodes decide which structure applies. nodeId may instead be an
                // element attached to an end node, and the later branches resolve that case.
                int startNodeId = NetworkInput.ConduitElementInput().HMITopologyStartNodeID(conduitId);
                int stopNodeId = NetworkInput.ConduitElementInput().HMITopologyStopNodeID(conduitId);
                if (startNodeId == nodeId) //start node
                {
                    // The position and node are passed along, but the private helper looks up the
                    // invert by structure ID alone.
                    StructurePositions structurePosition = StructurePositions.Start;

                    if (!NetworkInput.ConduitElementInput().Physical_HasStartControlStructure(conduitId))                     //no controls attached at node
                        return InputData.GetConduitInvertAtNode(conduitId, nodeId);              //return invert specified in link
                    else                                                            //controls are attached at node
                    {
                        int startStructureId = NetworkInput.ConduitElementInput().Physical_StartControlStructureID(conduitId);
                        // The structure's lowest invert, not the conduit invert, sets the level
                        // here. The offset is then added on top of it.
                        double invert = GetLowestInvertInControlStructure(conduitId, nodeId, structurePosition, startStructureId);
                        return invert + InvertIncreaseOfControlForParsing;
                    }
                }
                else if (stopNodeId == nodeId)
                {
                    // Checked only after the start node comparison, so a conduit whose start and
                    // stop IDs were equal would always take the start branch.
                    StructurePositions structurePosition = StructurePositions.Stop;
                    // At its stop node, a virtual conduit reports the node's own invert and
                    // ignores any stop structure flag.
                    if (NetworkInput.ConduitElementInput().ConduitShape(conduitId) == ConduitShapeEnum.Virtual) //Virtual Link
                    {
                        return InputData.GetNodeInvert(nodeId);
                    }
                    if (!NetworkInput.ConduitElementInput().Physical_HasStopControlStructure(conduitId))                      //no controls attached at node
                        return InputData.GetConduitInvertAtNode(conduitId, nodeId);              //return invert specified in link
                    else
                    {
                        // Stop structure IDs come from Physical_StopControlStructure, while start
                        // structure IDs come from Physical_StartControlStructureID.
                        int stopStructureId = NetworkInput.ConduitElementInput().Physical_StopControlStructure(conduitId);
                        double invert = GetLowestInvertInControlStructure(conduitId, nodeId, structurePosition, stopStructureId);
                        return invert + InvertIncreaseOfControlForParsing;
                    }
                }
                else if (InputData.GetDomainElementType(stopNodeId) == DomainElementType.OutfallElementManager)
                {
                    if (NetworkInput.OutfallElementInput().BoundaryConditionType(stopNodeId) == BoundaryConditionTypeEnum.CrossSection)
                    {
                        int crossSectionId = NetworkInput.OutfallElementInput().BoundaryElementType_ElementID(stopNodeId);
                        if (crossSectionId == nodeId)
                        {
                            if (!NetworkInput.ConduitElementInput().Physical_HasStopControlStructure(conduitId)) //no controls attached at node
                                return InputData.GetConduitInvertAtNode(conduitId, stopNodeId);            //return invert specified in link
                            else
                            {
                                int startStructureId = NetworkInput.ConduitElementInput().Physical_StopControlStructure(conduitId);
                                // The structure invert is returned here without the parsing
                                // offset. The structure lookup is made for the outfall's ID rather
                                // than for nodeId.
                                return GetLowestInvertInControlStructure(conduitId, stopNodeId, StructurePositions.Stop, startStructureId);
                            }
                        }
                        else
                            return InputData.GetConduitInvertAtNode(conduitId, nodeId);
                    }
                    else
                        return InputData.GetConduitInvertAtNode(conduitId, nodeId);
                }
                else if ((int)InputData.GetDomainElementType(stopNodeId) == HeadwallElementType) //headwall node
                {
                    // Headwall fields are read generically by field and group name from element
                    // type 800's manager. The (int) casts below throw if a stored value is null or
                    // is not a boxed int.
                    IDomainElementManager headwallNodeManager =
                        InputData.DomainDataSet.DomainElementManager(HeadwallElementType);
                    IField fieldOfHeadwallBoundaryType = headwallNodeManager.ResultField(
                        "HeadwallBoundaryType",
                        "HeadwallNodeDerivedResults");
                    // The boundary type comes from a derived result field, while the pond ID and
                    // boundary condition come from input fields.
                    int headwallBoundaryType = (int)fieldOfHeadwallBoundaryType.GetValue(stopNodeId);
                    IField fieldOfUpstreamPondId = headwallNodeManager.DomainElementField(
                        "Physical_UpstreamPondID", "Physical");
                    object upstreamPondId = fieldOfUpstreamPondId.GetValue(stopNodeId);
                    // Boundary type 1 is tested first. On that path the upstream pond ID is read
                    // but never used for the match.
                    if (headwallBoundaryType == 1) //tailwater //Inflow/ Outfall
                    {
                        IField fieldOfBounaryConditionType =
                            headwallNodeManager.DomainElementField(
                                "BoundaryConditionType",
                                "BoundaryCondition");
                        int boundaryConditionType = (int)fieldOfBounaryConditionType.GetValue(stopNodeId);
                        if (boundaryConditionType == (int)BoundaryConditionTypeEnum.CrossSection)
                        {
                            IField fieldOfBoundaryTypeId =
                                headwallNodeManager.DomainElementField(
                                    "BoundaryElementType_ElementID",
                                    "BoundaryCondition");
                            object boundaryConditionTypeId = fieldOfBoundaryTypeId.GetValue(stopNodeId);
                            // The boundary element ID is checked to be an int before use. A null
                            // or other type drops through to the fallback at the end of the
                            // headwall branch.
                            if (boundaryConditionTypeId != null && boundaryConditionTypeId is int)
                            {
                                int crossSectionId = (int)boundaryConditionTypeId;
                                if (crossSectionId == nodeId)
                                {
                                    if (!NetworkInput.ConduitElementInput().Physical_HasStopControlStructure(conduitId)) //no controls attached at node
                                        return InputData.GetConduitInvertAtNode(conduitId, stopNodeId);          //return invert specified in link
                                    else
                                    {
                                        int startStructureId = NetworkInput.ConduitElementInput().Physical_StopControlStructure(conduitId);
                                        return GetLowestInvertInControlStructure(conduitId, stopNodeId, StructurePositions.Stop, startStructureId);
                                    }
                                }
                            }
                        }
                    }
                    else if (upstreamPondId != null && upstreamPondId is int) //hydraulic pipe
                    {
                        int pondId = (int)upstreamPondId;
                        if (pondId == nodeId) //pond connected at headwall node
                        {
                            if (!NetworkInput.ConduitElementInput().Physical_HasStopControlStructure(conduitId)) //no controls attached at node
                                return InputData.GetConduitInvertAtNode(conduitId, stopNodeId);            //return invert specified in link
                            else
                            {
                                int stopStructureId = NetworkInput.ConduitElementInput().Physical_StopControlStructure(conduitId);
                                return GetLowestInvertInControlStructure(conduitId, stopNodeId, StructurePositions.Stop, stopStructureId);
                            }
                        }
                        else
                            return InputData.GetConduitInvertAtNode(conduitId, nodeId);
                    }
                    // Reached when no inner case returned, for example a tailwater headwall whose
                    // boundary is not a cross section. It falls back to the conduit invert at
                    // nodeId.
                    return InputData.GetConduitInvertAtNode(conduitId, nodeId);
                }
                else if (InputData.GetDomainElementType(startNodeId) == DomainElementType.OutfallElementManager)
                {
                    if (NetworkInput.OutfallElementInput().BoundaryConditionType(startNodeId) == BoundaryConditionTypeEnum.CrossSection)
                    {
                        int crossSectionId = NetworkInput.OutfallElementInput().BoundaryElementType_ElementID(startNodeId);
                        if (crossSectionId == nodeId)                                   //cross section is connected to start node
                        {
                            if (!NetworkInput.ConduitElementInput().Physical_HasStartControlStructure(conduitId)) //no controls attached at node
                                return InputData.GetConduitInvertAtNode(conduitId, startNodeId);            //return invert specified in link
                            else
                            {
                                int startStructureId = NetworkInput.ConduitElementInput().Physical_StartControlStructureID(conduitId);
                                return GetLowestInvertInControlStructure(conduitId, startNodeId, StructurePositions.Start, startStructureId);
                            }
                        }
                        else
                            return InputData.GetConduitInvertAtNode(conduitId, nodeId);
                    }
                    else
                        return InputData.GetConduitInvertAtNode(conduitId, nodeId);
                }
                else if ((int)InputData.GetDomainElementType(startNodeId) == HeadwallElementType) //Headwall Node
                {
                    IDomainElementManager headwallNodeManager =
                        InputData.DomainDataSet.DomainElementManager(HeadwallElementType);
                    // Unlike the stop-end headwall branch, no HeadwallBoundaryType result is read
                    // here. The cross section test uses BoundaryConditionType directly.
                    IField fieldOfBounaryConditionType =
                        headwallNodeManager.DomainElementField("BoundaryConditionType",
                        "BoundaryCondition");
                    int boundaryConditionType = (int)fieldOfBounaryConditionType.GetValue(startNodeId);
                    IField fieldOfUpstreamPondId = headwallNodeManager.DomainElementField(
                        "Physical_UpstreamPondID", "Physical");
                    object upstreamPondId = fieldOfUpstreamPondId.GetValue(startNodeId);
                    // The pond check is reached only when the boundary condition is not a cross
                    // section.
                    if (boundaryConditionType == (int)BoundaryConditionTypeEnum.CrossSection)
                    {
                        IField fieldOfBoundaryTypeId =
                            headwallNodeManager.DomainElementField(
                                "BoundaryElementType_ElementID",
                                "BoundaryCondition");
                        object boundaryConditionTypeId = fieldOfBoundaryTypeId.GetValue(startNodeId);
                        if (boundaryConditionTypeId != null && boundaryConditionTypeId is int)
                        {
                            int crossSectionId = (int)boundaryConditionTypeId;
                            if (crossSectionId == nodeId)                                   //cross section is connected to start node
                            {
                                if (!NetworkInput.ConduitElementInput().Physical_HasStartControlStructure(conduitId)) //no controls attached at node
                                    return InputData.GetConduitInvertAtNode(conduitId, startNodeId);            //return invert specified in link
                                else
                                {
                                    int startStructureId = NetworkInput.ConduitElementInput().Physical_StartControlStructureID(conduitId);
                                    return GetLowestInvertInControlStructure(conduitId, startNodeId, StructurePositions.Start, startStructureId);
                                }
                            }
                        }
                    }
                    else if (upstreamPondId != null && upstreamPondId is int) //hydraulic pipe
                    {
                        int pondId = (int)upstreamPondId;
                        if (pondId == nodeId) //pond connected at headwall node
                        {
                            if (!NetworkInput.ConduitElementInput().Physical_HasStartControlStructure(conduitId)) //no controls attached at node
                                return InputData.GetConduitInvertAtNode(conduitId, startNodeId);            //return invert specified in link
                            else
                            {
                                int startStructureId = NetworkInput.ConduitElementInput().Physical_StartControlStructureID(conduitId);
                                return GetLowestInvertInControlStructure(conduitId, startNodeId, StructurePositions.Start, startStructureId);
                            }
                        }
                        else
                            return InputData.GetConduitInvertAtNode(conduitId, nodeId);
                    }
                    // Fallback for an unmatched cross section, a non-int boundary or pond ID, or a
                    // mismatched pond.
                    return InputData.GetConduitInvertAtNode(conduitId, nodeId);
                }
                else if (InputData.GetDomainElementType(startNodeId) == DomainElementType.PondOutletStructureElementManager)
                {
                    int pondId = NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(startNodeId);
                    if (pondId == nodeId)
                    {
                        if (!NetworkInput.ConduitElementInput().Physical_HasStartControlStructure(conduitId)) //no controls attached at node
                            return InputData.GetConduitInvertAtNode(conduitId, startNodeId);            //return invert specified in link
                        else
                        {
                            int startStructureId = NetworkInput.ConduitElementInput().Physical_StartControlStructureID(conduitId);
                            return GetLowestInvertInControlStructure(conduitId, startNodeId, StructurePositions.Start, startStructureId);
                        }
                    }
                    else
                        return InputData.GetConduitInvertAtNode(conduitId, nodeId);
                }
                else if (InputData.GetDomainElementType(stopNodeId) == DomainElementType.PondOutletStructureElementManager)
                {
                    int pondId = NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(stopNodeId);
                    if (pondId == nodeId)
                    {
                        if (!NetworkInput.ConduitElementInput().Physical_HasStopControlStructure(conduitId)) //no controls attached at node
                            return InputData.GetConduitInvertAtNode(conduitId, stopNodeId);            //return invert specified in link
                        else
                        {
                            int stopWesStructureId = NetworkInput.ConduitElementInput().Physical_StopControlStructure(conduitId);
                            return GetLowestInvertInControlStructure(conduitId, stopNodeId, StructurePositions.Stop, stopWesStructureId);
                        }
                    }
                    else
                        return InputData.GetConduitInvertAtNode(conduitId, nodeId);
                }
                else
                {
                    // Reached when nodeId is neither end node nor an element linked to an end
                    // through the checks above. Callers must pass a node connected to the conduit.
                    throw new Exception("ConduitControlStructureData::GetConduitInvertAtNodeForParsing() : " +
                                        "nodeId not start node Id or stop node Id of the conduit.");
                }
            }
        }

        /// <summary>
        /// Reports whether the conduit has a control structure at the given node. Unlike the invert
        /// lookup, only the two topology end nodes are accepted, and any other node throws.
        /// </summary>
        public bool CheckConduitIfThereIsControlStructureAtNode(int conduitId, int nodeId)
        {
            int startNodeId = NetworkInput.ConduitElementInput().HMITopologyStartNodeID(conduitId);
            int stopNodeId = NetworkInput.ConduitElementInput().HMITopologyStopNodeID(conduitId);
            if (startNodeId == nodeId)
                return NetworkInput.ConduitElementInput().Physical_HasStartControlStructure(conduitId);
            else if (stopNodeId == nodeId)
                return NetworkInput.ConduitElementInput().Physical_HasStopControlStructure(conduitId);
            else
                throw new Exception("CheckConduitIfThereIsControlStructureAtNode() method, node is not connected to the conduit.");
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The result depends only on controlStrucId. conduitId, nodeId and position do not change
        /// it.
        /// </summary>
        private double GetLowestInvertInControlStructure(int conduitId, int nodeId, StructurePositions position, int controlStrucId)
        {
            return InputData.LinkControlStructureData.GetLowestInvertInControlStructure(controlStrucId);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds each structure's weir and orifice counts from LinkControlStructureData into the two
        /// totals. Both totals start at zero, so a network with no active structured conduits
        /// reports 0 and 0.
        /// </summary>
        public void GetNumberOfWeirsAndOrifices(out int numOfWeirs, out int numOfOrifices)
        {
            numOfWeirs = 0;
            numOfOrifices = 0;

            // Iterates over every conduit ID in the domain data set, and the activity check then
            // filters the list.
            HmIDCollection conduitIds = NetworkInput.DomainDataSet.ConduitElementManager.ElementIDs();
            int numOfData = conduitIds.Count;
            for (int i = 0; i < numOfData; i++)
            {
                int linkId = conduitIds[i];
                // Inactive conduits contribute nothing and are not validated.
                if (!NetworkInput.BaseLinkInput().HMIActiveTopologyIsActive(linkId))
                    continue;

                // validate stays true for non-virtual conduits. A virtual conduit that fails
                // ValidateVirtualLink enters the start-structure block even without a start
                // structure flag, so a missing structure ID there raises the fatal error.
                bool validate = true;
                if (NetworkInput.ConduitElementInput().ConduitShape(linkId) == ConduitShapeEnum.Virtual) //Virtual Link
                {
                    validate = ConduitValidation.ValidateVirtualLink(ScenarioId, linkId, NetworkInput, SupportInput, InputData, UserNotificationList, NumericFormatterMap, true);
                }
                if (NetworkInput.ConduitElementInput().Physical_HasStartControlStructure(linkId) || !validate)
                {
                    int weirId = NetworkInput.ConduitElementInput().Physical_StartControlStructureID(linkId);
                    // A structure is counted only if its ID is positive and exists in the domain
                    // data set. Otherwise counting stops with a fatal engine error that names the
                    // conduit and scenario.
                    if (weirId > 0 && NetworkInput.DomainDataSet.Exists(weirId))
                    {
                        int noOfWeirs;
                        int noOfOrifices;
                        InputData.LinkControlStructureData.GetNumberOfWeirsAndOrificesInOneStructure(weirId, out noOfWeirs, out noOfOrifices);
                        numOfWeirs += noOfWeirs;
                        numOfOrifices += noOfOrifices;
                    }
                    else
                    {
                        IUserNotification userNotification = new CalculationUserNotification(3, NotificationLevel.Error, "NoConduitStartStructureSpecifiedOrDoesNotExist", "HydraulicsValidationSource", linkId, string.Empty, ScenarioId);
                        throw new EngineFatalErrorException(userNotification);
                    }
                }
                // Virtual conduits never contribute stop-structure counts, whatever their stop
                // flag says.
                if (NetworkInput.ConduitElementInput().Physical_HasStopControlStructure(linkId) && NetworkInput.ConduitElementInput().ConduitShape(linkId) != ConduitShapeEnum.Virtual)
                {
                    int weirId = NetworkInput.ConduitElementInput().Physical_StopControlStructure(linkId);
                    if (weirId > 0 && NetworkInput.DomainDataSet.Exists(weirId))
                    {
                        int noOfWeirs;
                        int noOfOrifices;
                        InputData.LinkControlStructureData.GetNumberOfWeirsAndOrificesInOneStructure(weirId, out noOfWeirs, out noOfOrifices);
                        numOfWeirs += noOfWeirs;
                        numOfOrifices += noOfOrifices;
                    }
                    else
                    {
                        // Same handling as the start structure, with a stop-specific message key,
                        // so the notification shows which end lacks a valid structure.
                        IUserNotification userNotification = new CalculationUserNotification(3, NotificationLevel.Error, "NoConduitStopStructureSpecifiedOrDoesNotExist", "HydraulicsValidationSource", linkId, string.Empty, ScenarioId);
                        throw new EngineFatalErrorException(userNotification);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for the topology start node and false for the stop node. Any other node is
        /// passed to InputData.CheckIfNodeIsLinkStartNode together with both end IDs, so no
        /// exception is thrown here for an unrelated node.
        /// </summary>
        public bool CheckIfNodeIsConduitStartNode(int conduitId, int nodeId)
        {
            bool isConduitStartNode;
            if (NetworkInput.ConduitElementInput().HMITopologyStartNodeID(conduitId) == nodeId)
                isConduitStartNode = true;
            else if (NetworkInput.ConduitElementInput().HMITopologyStopNodeID(conduitId) == nodeId)
                isConduitStartNode = false;
            else
            {
                // The end IDs are fetched again only in this branch, because the two comparisons
                // above read them inline.
                int startNodeId = NetworkInput.ConduitElementInput().HMITopologyStartNodeID(conduitId);
                int stopNodeId = NetworkInput.ConduitElementInput().HMITopologyStopNodeID(conduitId);
                isConduitStartNode = InputData.CheckIfNodeIsLinkStartNode(nodeId, startNodeId, stopNodeId);
            }
            return isConduitStartNode;
        }
        #endregion
    }
}
