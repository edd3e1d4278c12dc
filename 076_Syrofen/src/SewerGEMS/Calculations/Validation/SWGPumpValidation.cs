/*
 * Lets pump validation work when a pump's neighbouring links are pressure pipes as well as
 * conduits. Conduit cases are delegated to the base. For pressure pipes, the overrides read the
 * pipe's start and stop node IDs from the HMI topology fields and pick the end that is not the
 * pump. Finding the suction node can also redirect from a catch basin or pond to its upstream
 * pond. It returns -1 when that pond is not confirmed to exist and be active.
 */
using System.Collections;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;


namespace Syrofen.SewerGEMS.Calculations.Validation
{
  public class SWGPumpValidation : PumpValidation
  {
    public SWGPumpValidation(DomainNetworkElementInput networkinput,
                              SupportElementElementInput supportinput,
                              InputData inputData,
                              IUserNotificationManager userNotificationMan,
                              IDictionary numericFormatterMap,
                              License license)
      : base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
    {
    }

    protected override bool CheckIfLinkIsPumpSunctionPipe(int linkId,
                                                          int pumpSupplyNodeId)
    {
      // Only conduits and pressure pipes can count as a suction pipe; any other link type returns
      // false.
      DomainElementType linkType = InputData.GetDomainElementType(linkId);
      switch (linkType)
      {
        case DomainElementType.ConduitElementManager:
          return base.CheckIfLinkIsPumpSunctionPipe(linkId, pumpSupplyNodeId);
        case DomainElementType.PressurePipeElementManager:
          // A pressure pipe matches when either end is the supply node, so orientation does not
          // matter. A pipe from 7 to 12 matches supply node 12, just as one from 12 to 7 does.
          IField startNodeField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, (int)DomainElementType.PressurePipeElementManager);
          IField stopNodeField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, (int)DomainElementType.PressurePipeElementManager);
          int linkSourceId = (int)startNodeField.GetValue(linkId);
          if (linkSourceId == pumpSupplyNodeId)
            return true;
          int linkSinkId = (int)stopNodeField.GetValue(linkId);
          if (linkSinkId == pumpSupplyNodeId)
            return true;
          return false;
        default:
          return false;
      }
    }

    protected override int GetPumpSuctionNodeId(int pumpId,
                                           int suctionLinkId,
                                           bool inCalculation)
    {
      // Every non-conduit link takes the pressure pipe path and is read through the pressure pipe
      // topology fields.
      if (InputData.GetDomainElementType(suctionLinkId) == DomainElementType.ConduitElementManager)
        return base.GetPumpSuctionNodeId(pumpId, suctionLinkId, inCalculation);
      else
      {
        IField startNodeField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, (int)DomainElementType.PressurePipeElementManager);
        IField stopNodeField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, (int)DomainElementType.PressurePipeElementManager);
        int suctionNodeId = 0;
        int linkSourceId = (int)startNodeField.GetValue(suctionLinkId);
        int linkSinkId = (int)stopNodeField.GetValue(suctionLinkId);
        // The suction node is the pipe end that is not the pump. Start 12 (the pump) with stop 40
        // gives 40, and start 40 with stop 12 also gives 40.
        if (linkSourceId == pumpId)
          suctionNodeId = linkSinkId;
        else
          suctionNodeId = linkSourceId;
        int linkTypeAtNode = (int)InputData.GetDomainElementType(suctionNodeId);
        // When the suction end is a catch basin or pond, the ID is replaced by that node's
        // Physical_UpstreamPondID, but only once the outlet structure validation confirms the
        // upstream pond exists and is active. Otherwise the result becomes -1.
        if (linkTypeAtNode == (int)DomainElementType.CatchBasinElementManager || linkTypeAtNode == (int)DomainElementType.PondElementManager)
        {
          if (OutletStructureNodeValidation.ValidateUpstreamPondExistAndActive(ScenarioId, NetworkInput, suctionNodeId,
                                                                             UserNotifications, inCalculation))
            suctionNodeId = (int)NetworkInput.DomainDataSet.DomainElementManager(linkTypeAtNode).DomainElementField("Physical_UpstreamPondID", "Physical").GetValue(suctionNodeId);
          else
            suctionNodeId = -1;
        }
        return suctionNodeId;
      }
    }

    protected override int GetPumpDischargeNodeId(int pumpId,
                                           int downstreamLinkId)
    {
      // Mirrors the suction case without the pond redirect. For a pressure pipe, the discharge
      // node is the end opposite the pump; any other link type goes to the base.
      if (InputData.GetDomainElementType(downstreamLinkId) == DomainElementType.PressurePipeElementManager)
      {
        IField startNodeField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, (int)DomainElementType.PressurePipeElementManager);
        IField stopNodeField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, (int)DomainElementType.PressurePipeElementManager);
        int linkSourceId = (int)startNodeField.GetValue(downstreamLinkId);
        int linkSinkId = (int)stopNodeField.GetValue(downstreamLinkId);
        if (pumpId == linkSourceId)
          return linkSinkId;
        else
          return linkSourceId; ;
      }
      else
        return base.GetPumpDischargeNodeId(pumpId, downstreamLinkId);
    }
  }
}
