/*
 * Supplies the invert and label lookups that the upstream ground versus downstream link invert
 * check needs, taken from the SewerGEMS input data.
 */
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;
using System.Collections;
using Syrofen.Framework.Manager;

namespace Syrofen.SewerGEMS.Calculations.Validation
{
    public class SWGUpstreamGroundDownstreamLinkInvertValidation: UpstreamGroundDownstreamLinkInvertValidationBase
    {
      public SWGUpstreamGroundDownstreamLinkInvertValidation(DomainNetworkElementInput networkinput,
                                              SupportElementElementInput supportinput,
                                              InputData inputData,
                                              IUserNotificationManager userNotificationMan,
                                              IDictionary numericFormatterMap,
                                              License license)
        : base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
      {
      }

      protected override double GetLinkInvertAtNode(int linkId, int nodeId)
      {
        // Conduits and channels report their own invert at the given node. Any other link type
        // falls back to the node's invert, so a pressure pipe, for example, is compared at the
        // node invert.
        DomainElementType linkType = InputData.GetDomainElementType(linkId);
        if (linkType == DomainElementType.ConduitElementManager)
          return InputData.ConduitControlStructureData.GetConduitInvertAtNodeForParsing(linkId, nodeId);
        else if (linkType == DomainElementType.ChannelElementManager)
          return InputData.ChannelControlStructureData.GetChannelInvertAtNodeForParsing(linkId, nodeId);
        else
          return InputData.GetNodeInvert(nodeId);
      }

      protected override string GetLinkOrNodeLabel(int linkOrNodeId)
      {
        // One lookup serves both nodes and links, so callers can pass either kind of ID.
        return InputData.GetNodeOrLinkLabel(linkOrNodeId);
      }
    }
}
