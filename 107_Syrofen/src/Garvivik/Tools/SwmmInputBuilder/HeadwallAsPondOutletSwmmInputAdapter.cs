/*
 * Handles a headwall that acts as the outlet of an upstream pond. Instead of writing a junction
 * row, it records the headwall against its pond id in the builder's ElementCodes and adds a
 * network node with computed top and bottom elevations to the shared NetworkMap. It also builds
 * outlet-structure topology data that links the upstream pond to the headwall's downstream link
 * and that link's end nodes.
 */
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;
using Syrofen.Calculations.StormSewer;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public class HeadwallAsPondOutletSwmmInputAdapter
		: HeadwallSwmmInputAdapterBase
	{

		public HeadwallAsPondOutletSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
			: base(domainDataSet, file, hhRunner, builder)
		{}

		public override void BuildSwmmInputSections()
		{			
			ResetState();

			int? pondId = (int?) HeadwallDataChunk.GetValue("Physical_UpstreamPondID", CurrentID);
			// Only a positive pond id registers anything; otherwise the call ends after ResetState
			// and writes nothing.
			if(pondId != null && pondId.Value > 0)
			{
				Builder.ElementCodes.Add(CurrentID, pondId.Value);
				NetworkNode domainNode = new NetworkNode(CurrentID, GetSwmmElementLabel(), DomainElementType.Headwall, pondId);
				SwmmDataHelper.Instance.NetworkMap.AddNode(domainNode);				

				double bottomElevation, topElevation;
				// The node elevations come from the domain data through SwmmInputCalculator and
				// are copied onto the node already added to the map.
				SwmmInputCalculator.GetTopAndBottomOfNode(CurrentID, DynamicDomainDataSet, out bottomElevation, out topElevation);
				domainNode.BottomElevation = bottomElevation;
				domainNode.TopElevation = topElevation;				
			}
		}

		public IOutletStructureTopologyData GetUpstreamPondDownstreamLinkData()
		{
			// The first outgoing link is taken as downstream; with none, the downstream id, its
			// start and stop nodes stay 0, and the type stays ConduitElementManager.
			Syrofen.Support.Support.HmIDCollection linkIDs = DynamicDomainDataSet.GetOutcomingLinkIDsFromNode(IDomainElement.Id);
			int downstreamID = 0;
			if (linkIDs.Count > 0)
			{
				downstreamID = linkIDs[0];
			}
			DomainElementType downDomainTypeID = DomainElementType.ConduitElementManager;
			int downStartNodeID = 0;
			int downStopNodeID = 0;
			if (downstreamID > 0)
			{
				downDomainTypeID = (DomainElementType)DynamicDomainDataSet.DomainElementTypeID(downstreamID);
				// Start and stop node ids are read through the BaseLink topology fields, so they
				// work for any link type.
				Syrofen.Domain.ModelingObjects.ReferenceField startNodeIDField = new Syrofen.Domain.ModelingObjects.ReferenceField(DynamicDomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology", "BaseLink") as Syrofen.Support.Support.IEditField);
				Syrofen.Domain.ModelingObjects.ReferenceField stopNodeIDField = new Syrofen.Domain.ModelingObjects.ReferenceField(DynamicDomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology", "BaseLink") as Syrofen.Support.Support.IEditField);
				downStartNodeID = (int)startNodeIDField.GetValue(downstreamID);
				downStopNodeID = (int)stopNodeIDField.GetValue(downstreamID);
			}
						
			Syrofen.Support.Support.IField upPondIDField = DynamicDomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("Physical_UpstreamPondID", "Physical");
			int upstreamPondId = (int)upPondIDField.GetValue(IDomainElement.Id);

			// Only the first outgoing link is used; having more than one raises a user
			// notification.
			if (linkIDs.Count > 1)
			{
				SwmmValidatorLibrary.Instance[MessageKeys.UprphpondXset0fMdeOnXNotXmodeledXAsXaXpond7779].ApplyUserNotificationWithoutValidating(new ValidatorArgs("", IDomainElement.Id, (int)DomainElementType.Headwall, null, new string[0]));
			}

			return new OutletStructureTopologyData(
				true,
				false,
				IDomainElement.Id,
				0,
				downstreamID,
				downDomainTypeID,
				upstreamPondId,
				downStartNodeID,
				downStopNodeID);
		}
	}
}
