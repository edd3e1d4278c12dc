/*
 * Extends the base network builder so the flow network graph (fldNet) also holds junction
 * chambers, pressure junctions, adapters, pressure pipes and lateral links. BuildNodes appends the
 * extra nodes after the base nodes, and BuildLinks adds pressure pipe edges and then, in most
 * modes, lateral edges. Pressure pipes listed in LinksVirtualOrChangedToVirtualMap are left out of
 * the graph, so the pump station grouping that fills that map must run before the pressure pipes
 * are built. Both link builders send link ends through outletStructureNodeIdToPondIdTable and
 * outfallIdToPondIdOrOtherNodeIdTable, record problems in userNotificationList and raise
 * numOfLinks for each edge they add.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.SewerGEMS.Calculations.Validation;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;

namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
	public class SWGNetworkBuilder : global::Syrofen.Calculations.Dynamic.InputCreator.NetworkBuilder
	{
		/// <summary>
		/// Cache for TapNodeReferencedElementMap, keyed by tap node ID. It is filled on first use
		/// and then reused for the life of the builder, so later changes to the active scenario are
		/// not picked up.
		/// </summary>
		private IDictionary m_tapNodeReferencedElementMap;
		/// <summary>
		/// Diameter given to every lateral edge added in BuildLateralLinks.
		/// </summary>
		private const double LateralDiameter = 1.0;
		/// <summary>
		/// Subtracted from a node's ground elevation to get a lateral invert. For example, a ground
		/// elevation of 100.0 gives an invert of 98.5.
		/// </summary>
		private const double LateralDepth = 1.5;

		// Whether this builder is for calling profile creation method.
		private bool m_isForAutoCreateProfile = false;

		public SWGNetworkBuilder(DomainNetworkElementInput networkinput, InputData inputData, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, object aobjectOwnerWindow)
			: base(networkinput, inputData, userNotificationMan, numericFormatterMap, aobjectOwnerWindow)
		{
		}

		public SWGNetworkBuilder(DomainNetworkElementInput networkinput, InputData inputData, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, object aobjectOwnerWindow, bool forDynamicEngineCalculation)
			: base(networkinput, inputData, userNotificationMan, numericFormatterMap, aobjectOwnerWindow, forDynamicEngineCalculation)
		{
		}
		/// <summary>
		/// forLongestBranchSearch leaves lateral links out of BuildLinks and makes pressure pipe
		/// edges carry their length from m_linkLengthMap.
		/// </summary>
		public SWGNetworkBuilder(DomainNetworkElementInput networkinput, InputData inputData, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, object aobjectOwnerWindow, bool forDynamicEngineCalculation, bool forLongestBranchSearch)
			: base(networkinput, inputData, userNotificationMan, numericFormatterMap, aobjectOwnerWindow, forDynamicEngineCalculation, forLongestBranchSearch )
		{
		}
		protected override void BuildNodes()
		{
			// The base nodes go in first, and the SewerGEMS-only nodes below are appended to the
			// same graph.
			base.BuildNodes();

			#region add additional nodes (Sewergems only)

		  // Both casts throw InvalidCastException if the input or data set is not the Ixsalio
		  // type.
		  IxsalioDomainNetworkElementInput inputElement = (IxsalioDomainNetworkElementInput)NetworkInput;
			IxsalioDomainDataSet networkDomain = (IxsalioDomainDataSet)NetworkInput.DomainDataSet;

			// Add some other node types to the network for link validation only, and will not build these elements.
			// They will not impact the calculation, but is required to create valid link to network graph.
			HmIDCollection jucntionChamberIds = networkDomain.JunctionChamberElementManager.ElementIDs();
			// Each junction chamber that is active in the topology becomes an EDGE_JUNCTION node
			// at its X/Y coordinates. Inactive ones are skipped, so links to them find no graph
			// node.
			for (int index = 0; index < jucntionChamberIds.Count; ++index)
			{
				if (!inputElement.BaseNodeInput().HMIActiveTopologyIsActive(jucntionChamberIds[index]))
					continue;
				fldNet.AddNode(jucntionChamberIds[index], inputElement.JunctionChamberElementInput().X(jucntionChamberIds[index]),
				               inputElement.JunctionChamberElementInput().Y(jucntionChamberIds[index]),
				               (short)NodeType.EDGE_JUNCTION);
			}

			// Add pressurejunction
			HmIDCollection pressureJunctionIds = networkDomain.PressureJunctionElementManager.ElementIDs();
			// Pressure junctions are added the same way, also as EDGE_JUNCTION nodes.
			for (int index = 0; index < pressureJunctionIds.Count; ++index)
			{
				if (!inputElement.BaseNodeInput().HMIActiveTopologyIsActive(pressureJunctionIds[index]))
					continue;
				fldNet.AddNode(pressureJunctionIds[index], inputElement.JunctionChamberElementInput().X(pressureJunctionIds[index]),
				               inputElement.JunctionChamberElementInput().Y(pressureJunctionIds[index]),
				               (short)NodeType.EDGE_JUNCTION);
			}
			
			IDomainElementManager adapterElementManager = networkDomain.DomainElementManager((int)DomainElementType.AdapterElement);
			HmIDCollection adapterNodeIDs = adapterElementManager.ElementIDs();
			IDictionary activeMap = null, xMap = null, yMap = null;
			// The whole-field value maps are read only when adapters exist. When the count is
			// zero, the maps stay null, and the loop below depends on the ID list then being empty
			// so that they are never indexed.
			if (adapterElementManager.Count > 0)
			{
				IField activeField = networkDomain.FieldManager.DomainElementField("HMIActiveTopologyIsActive", 3, (int)DomainElementType.AdapterElement);
				IField xField = networkDomain.FieldManager.DomainElementField("HMIGeometryXCoordinate", 1, (int)DomainElementType.AdapterElement);
				IField yField = networkDomain.FieldManager.DomainElementField("HMIGeometryYCoordinate", 1, (int)DomainElementType.AdapterElement);
				activeMap = activeField.GetValues();
				xMap = xField.GetValues();
				yMap = yField.GetValues();
			}
			for (int index = 0; index < adapterNodeIDs.Count; ++index)
			{
				// The bool and double casts unbox the map values. A missing entry yields null, and
				// the cast then throws NullReferenceException.
				if ((bool)activeMap[adapterNodeIDs[index]])
					fldNet.AddNode(adapterNodeIDs[index], (double)xMap[adapterNodeIDs[index]], (double)yMap[adapterNodeIDs[index]], (short)NodeType.EDGE_JUNCTION);
			}

			#endregion
		}

    

		/// <summary>
		/// Run order: base links first, then pressure pipes, then laterals. All of them add to the
		/// same fldNet and numOfLinks.
		/// </summary>
		protected override void BuildLinks()
		{
			base.BuildLinks();
			//build the remaining pipes
			BuildPressurePipes();
			// Laterals are skipped when building for automatic profile creation or for longest
			// branch search.
			if (!m_isForAutoCreateProfile && !forLongestBranchSearch)
				BuildLateralLinks();
		}

		/// <summary>
		/// For each active pressure pipe, this runs the validations, picks the edge type (pressure
		/// pipe, composite outlet orifice or pump suction pipe), remaps the ends to ponds or
		/// boundary nodes, and adds one edge.
		/// </summary>
		private void BuildPressurePipes()
		{
			IxsalioDomainNetworkElementInput inputElement = (IxsalioDomainNetworkElementInput)NetworkInput;
			IxsalioDomainDataSet networkDomain = (IxsalioDomainDataSet)NetworkInput.DomainDataSet;
			// The virtual flag for all pressure pipes is read once as a map, not once per pipe.
			IField isVirtualField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("Physical_IsVirtual", 4, (int)DomainElementType.PressurePipeElementManager);
			IDictionary isVirtualValueMap = isVirtualField.GetValues();
			HmIDCollection pressurePipeIds = networkDomain.PressurePipeElementManager.ElementIDs();
			for (int i = 0; i < pressurePipeIds.Count; i++)
			{
				int pipeId = pressurePipeIds[i];

				// An inactive pipe is skipped before any validation, so it raises no
				// notifications.
				if (!inputElement.BaseLinkInput().HMIActiveTopologyIsActive(pipeId))
					continue;

				int linkUpNode = inputElement.PressurePipeElementInput().HMITopologyStartNodeID(pipeId);
				int linkDownNode = inputElement.PressurePipeElementInput().HMITopologyStopNodeID(pipeId);

				// The both-ends-outfall check runs before the virtual skip below, so pipes taken
				// over by a pump station are still checked.
				Syrofen.Garvivik.Validation.LinkValidation.CheckIfLinkUpstreamAndDownstreamNodesAreOutfalls(NetworkInput, pipeId, linkUpNode, linkDownNode, userNotificationList,
				                                                                scenarioId, true);

				// Pipes recorded by CombineParallelPumpsWithVirtualLinksIntoPumpStation get no
				// edge of their own.
				if (LinksVirtualOrChangedToVirtualMap.Contains(pipeId))
					continue;

				// A virtual pipe that was not taken into a pump station is reported, but the code
				// goes on and still adds it as an edge.
				if ((bool)isVirtualValueMap[pipeId])
				{
					PressurePipeValidation.CreateVirtualPressurePipeNotConnectedToPumpUserNotification(scenarioId, pipeId, userNotificationList, true);
				}

				// The start and stop IDs keep the pipe's own end nodes for the invert lookups.
				// linkUpNode and linkDownNode can later be remapped to ponds or boundary nodes,
				// and the start and stop IDs do not follow that remapping.
				int linkStartNodeHMIId = linkUpNode;
				int linkStopNodeHMIId = linkDownNode;
				// Missing or inactive end nodes only produce notifications. The pipe is still
				// built.
				if (!InputData.CheckIfElementExists(linkStartNodeHMIId) || !InputData.IsNodeLinkActive(linkUpNode))
					Syrofen.Garvivik.Validation.LinkValidation.CreateLinkStartNodeInActiveNotification(scenarioId, pipeId, userNotificationList, true);

				if (!InputData.CheckIfElementExists(linkStopNodeHMIId) || !InputData.IsNodeLinkActive(linkDownNode))
					Syrofen.Garvivik.Validation.LinkValidation.CreateLinkEndNodeInActiveNotification(scenarioId, pipeId, userNotificationList, true);

				#region link upstream or downstream node is pond outlet structure, we need to treat this link is Composite Outlet
				bool isOrfice = false;

				bool IsPondOutletStructure = false;
				bool bIsPondOutletStructure = false;
				LinkTypeEnum fldType;
				IDomainElementManager facilityElementManager = InputData.DomainDataSet.DomainElementManager((int)DomainElementType.FacilityElement);
				IField pondIdField = facilityElementManager.DomainElementField("Physical_UpstreamPondID", "Physical");
	  
				// An end counts as a pond outlet structure if it is an outlet structure element,
				// or if it is a facility whose Physical_UpstreamPondID value is an int.
				IsPondOutletStructure = (InputData.GetDomainElementType(linkUpNode) == DomainElementType.PondOutletStructureElementManager);
				if (!IsPondOutletStructure)
				{
					if (InputData.GetDomainElementType(linkUpNode) == DomainElementType.FacilityElement)
					{
						object upstreamNodeIsPondFacility = pondIdField.GetValue(linkUpNode);

						if (upstreamNodeIsPondFacility != null && upstreamNodeIsPondFacility is int)
							IsPondOutletStructure = true;
					}
				}

				bIsPondOutletStructure = InputData.GetDomainElementType(linkDownNode) == DomainElementType.PondOutletStructureElementManager;
				if (!bIsPondOutletStructure)
				{
					if (InputData.GetDomainElementType(linkDownNode) == DomainElementType.FacilityElement)
					{
						object downstreamNodeIsPondFacility = pondIdField.GetValue(linkDownNode);

						if (downstreamNodeIsPondFacility != null && downstreamNodeIsPondFacility is int)
							bIsPondOutletStructure = true;
					}
				}
				// The upstream end is checked first. The downstream end is examined only when the
				// upstream end is not a pond outlet structure.
				if (IsPondOutletStructure)
				{
					// A facility end keeps the NoPondOutletType default and so never becomes an orifice.
					// Only a real outlet structure element with composite outlet data does.
					var pondOutletDataType = PondOutletDataTypeEnum.NoPondOutletType;
					if (InputData.GetDomainElementType(linkUpNode) == DomainElementType.PondOutletStructureElementManager) 
						pondOutletDataType = NetworkInput.PondOutletStructureElementInput().PondOutletDataType(linkUpNode);
	 
					if (pondOutletDataType == PondOutletDataTypeEnum.PondCompositeOutletType)
					{
	  
						isOrfice = true;
					}
				}
				else if (bIsPondOutletStructure)
				{
					var pondOutletDataType = PondOutletDataTypeEnum.NoPondOutletType;
					if (InputData.GetDomainElementType(linkDownNode) == DomainElementType.PondOutletStructureElementManager)
						pondOutletDataType = NetworkInput.PondOutletStructureElementInput().PondOutletDataType(linkDownNode);
	  
					// When the downstream end is a composite outlet, both ID pairs are swapped so
					// the outlet becomes the upstream end. For example, a pipe from node 5 to
					// outlet 8 is built as 8 to 5, and 8 is recorded as its outlet structure.
					bool flip = false;
					if (pondOutletDataType == PondOutletDataTypeEnum.PondCompositeOutletType)
					{
						isOrfice = true;
						flip = true;
					}
	  
					if (flip)
					{
						var temp = linkUpNode;
						linkUpNode = linkDownNode;
						linkDownNode = temp;
						temp = linkStartNodeHMIId;
						linkStartNodeHMIId = linkStopNodeHMIId;
						linkStopNodeHMIId = temp;
					}
				}
				if (isOrfice)
				{
					fldType = LinkTypeEnum.Edge_OrificeSideWeirCompositeOutlet;
					// Maps the pipe ID to the outlet structure node, which is the upstream end
					// after any flip.
					InputData.ConduitChannelIdCompositeOutletStructureIdTable.Add(pipeId, linkUpNode);
				}
				else
				{
					fldType = LinkTypeEnum.Edge_PressurePipe;
				}
				#endregion

				// Only one end is replaced by its pond, and the upstream end takes precedence. The
				// validation runs with the outlet structure ID before it is replaced.
				if (outletStructureNodeIdToPondIdTable.Contains(linkUpNode))
				{
					Syrofen.Garvivik.Validation.OutletStructureNodeValidation.ValidateUpstreamPondExistAndActive(scenarioId, NetworkInput, linkUpNode, userNotificationList, true);
					linkUpNode = (int)outletStructureNodeIdToPondIdTable[linkUpNode];
				}
				else if (outletStructureNodeIdToPondIdTable.Contains(linkDownNode))
				{
					Syrofen.Garvivik.Validation.OutletStructureNodeValidation.ValidateUpstreamPondExistAndActive(scenarioId, NetworkInput, linkDownNode, userNotificationList, true);
					linkDownNode = (int)outletStructureNodeIdToPondIdTable[linkDownNode];
				}

				// Outfall remapping checks the downstream end first. The validation gets both the
				// original outfall ID and the node that replaced it.
				if (outfallIdToPondIdOrOtherNodeIdTable.Contains(linkDownNode))
				{
					int origNodeId = linkDownNode;
					linkDownNode = (int)outfallIdToPondIdOrOtherNodeIdTable[linkDownNode];
					Syrofen.Garvivik.Validation.OutfallValidation.ValidateBoundaryElementExistAndActive(scenarioId, origNodeId, linkDownNode, NetworkInput, InputData, userNotificationList, true);
				}
				else if (outfallIdToPondIdOrOtherNodeIdTable.Contains(linkUpNode))
				{
					int origNodeId = linkUpNode;
					linkUpNode = (int)outfallIdToPondIdOrOtherNodeIdTable[linkUpNode];
					Syrofen.Garvivik.Validation.OutfallValidation.ValidateBoundaryElementExistAndActive(scenarioId, origNodeId, linkUpNode, NetworkInput, InputData, userNotificationList, true);
				}
				// The same-node check runs after remapping, because two ends can collapse onto one
				// pond or boundary node. The pipe is reported with empty node info strings and is
				// still added.
				if (linkUpNode == linkDownNode)
				{
					string dnStartNodeIdInfo = "";
					string dnStopNodeIdInfo = "";
          
					Syrofen.Garvivik.Validation.LinkValidation.CreateLinkUpstreamAndDownstreamSameNodeNotification(scenarioId, pipeId, dnStartNodeIdInfo, dnStopNodeIdInfo, userNotificationList, true);   
				}
				// Inverts are read from the pipe's own end nodes, which are swapped only by the
				// composite outlet flip.
				double us = InputData.GetNodeInvert(linkStartNodeHMIId);
				double ds = InputData.GetNodeInvert(linkStopNodeHMIId);
				double pipeDiameter = ((IxsalioDomainNetworkElementInput)NetworkInput).PressurePipeElementInput().Physical_PipeDiameter(pipeId);

				// The call can reverse the ends and the inverts through ref. If it matches, the
				// suction pipe type replaces any orifice type chosen above.
				if (CheckIfLinkIsPumpSuctionPipeAndReverseDirection(pipeId, ref linkUpNode, ref linkDownNode, ref us, ref ds))
					fldType = LinkTypeEnum.Edge_PumpSunctionPipe;

				// For longest branch search, the edge also carries the pipe length. The cast
				// throws if m_linkLengthMap has no entry for the pipe.
				if (forLongestBranchSearch)
					fldNet.AddEdge(pipeId, linkUpNode, us, linkDownNode, ds, pipeDiameter, (short)fldType, (double)m_linkLengthMap[pipeId]);
				else
					fldNet.AddEdge(pipeId, linkUpNode, us, linkDownNode, ds, pipeDiameter, (short)fldType);

				numOfLinks++;
			}
		}
		

		/// <summary>
		/// The keys of the active-flag map are used as link IDs (manholeId). Their start and stop
		/// nodes come from whole-field maps read once.
		/// </summary>
		private void BuildLateralLinks()
		{
			LateralValidation LatValidation = new LateralValidation(scenarioId, UserNotificationList, NetworkInput.DomainDataSet);

			IField fldActiveTopologyIsActive = NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", 3, 24);
			IDictionary actvlm = fldActiveTopologyIsActive.GetValues();

			// With no entries, nothing is read and no laterals are added.
			if (actvlm.Count > 0)
			{
				IField fldLatLinkStartNodeID = NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, 21);
				IField fldLatLinkStopNodeID = NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, 21);
				IDictionary lnStartNode = fldLatLinkStartNodeID.GetValues();
				IDictionary lnStopNode = fldLatLinkStopNodeID.GetValues();

				IDictionaryEnumerator idEnumerator = actvlm.GetEnumerator();
				while (idEnumerator.MoveNext())
				{
					// Check whether this manhole is active for any topologies
					if (!(bool)idEnumerator.Value)
						continue;

					int manholeId = (int)idEnumerator.Key;
					int upstreamNodeId = 0, downstreamNodeId = 0;
					bool getIdInfoFromValueMapError = false;

					// A missing start or stop entry skips the element without any notification.
					object upNodeObject = lnStartNode[manholeId];
					if (upNodeObject != null)
						upstreamNodeId = (int)upNodeObject;
					else
						getIdInfoFromValueMapError = true;


					object dnNodeObject = lnStopNode[manholeId];
					if (dnNodeObject != null)
						downstreamNodeId = (int)dnNodeObject;
					else
						getIdInfoFromValueMapError = true;

					if (getIdInfoFromValueMapError)
						continue;
	  
					//get referenced IDs for lateral.
					if (InputData.DomainDataSet.DomainElementTypeID(downstreamNodeId) == (int)DomainElementType.TapNodeElementManager)
					{
						int origTapElementId = downstreamNodeId;
						object refNodeObject = TapNodeReferencedElementMap[downstreamNodeId];
						if (refNodeObject != null)
							downstreamNodeId = Syrofen.Domain.ModelingObjects.NetworkConnectionHelper.GetTapNodeReferencedNode(InputData.DomainDataSet, (int)refNodeObject, lnStartNode, lnStopNode);
						else
							downstreamNodeId = 0;
						if (downstreamNodeId == 0)
							LatValidation.CreateTapNodeNotReferenceLinkUserNotification(origTapElementId, !forDWEngineCalculation);
					}
					if (InputData.DomainDataSet.DomainElementTypeID(upstreamNodeId) == (int)DomainElementType.TapNodeElementManager)
					{
						int origTapElementId = upstreamNodeId;
						object refNodeObject = TapNodeReferencedElementMap[upstreamNodeId];
						if (refNodeObject != null)
							upstreamNodeId = Syrofen.Domain.ModelingObjects.NetworkConnectionHelper.GetTapNodeReferencedNode(InputData.DomainDataSet, (int)refNodeObject, lnStartNode, lnStopNode);
						else
							upstreamNodeId = 0;
						if (upstreamNodeId == 0)
							LatValidation.CreateTapNodeNotReferenceLinkUserNotification(origTapElementId, !forDWEngineCalculation);
					}
					// Existence and activity checks apply only to positive IDs. An end that
					// resolved to 0 is dropped by the continue below.
					if (upstreamNodeId > 0)
					{
						if (!InputData.CheckIfElementExists(upstreamNodeId) || !InputData.IsNodeLinkActive(upstreamNodeId))
							Syrofen.Garvivik.Validation.LinkValidation.CreateLinkStartNodeInActiveNotification(scenarioId, manholeId, userNotificationList, true);
					}
					if (downstreamNodeId > 0)
					{
						if (!InputData.CheckIfElementExists(downstreamNodeId) || !InputData.IsNodeLinkActive(downstreamNodeId))
							Syrofen.Garvivik.Validation.LinkValidation.CreateLinkEndNodeInActiveNotification(scenarioId, manholeId, userNotificationList, true);
					}
					if (upstreamNodeId > 0 && downstreamNodeId > 0)
					{
						Syrofen.Garvivik.Validation.LinkValidation.CheckIfLinkUpstreamAndDownstreamNodesAreOutfalls(NetworkInput, manholeId, upstreamNodeId, downstreamNodeId, userNotificationList, scenarioId, true);
					}
					else
						continue;
	  
				double linkUpIE;
				double linkDownIE;


				// Inverts come from ground elevation minus LateralDepth, taken from the ends
				// before any pond or outfall remapping. For example, ground at 102.0 gives 100.5.
				linkUpIE = NetworkInput.BaseNodeInput().Physical_GroundElevation(upstreamNodeId)
				           - LateralDepth;
				linkDownIE = NetworkInput.BaseNodeInput().Physical_GroundElevation(downstreamNodeId)
				             - LateralDepth;
var lateralLinkType = LinkTypeEnum.Edge_Pipe;


					#region link upstream or downstream node is pond outlet structure, we need to treat this link is Composite Outlet

					// Same remapping as for pressure pipes. Here the validation flag follows
					// InputData.IsRunningCalculation instead of being fixed to true.
					if (outletStructureNodeIdToPondIdTable.Contains(upstreamNodeId))
					{
						Syrofen.Garvivik.Validation.OutletStructureNodeValidation.ValidateUpstreamPondExistAndActive(scenarioId, NetworkInput, upstreamNodeId, userNotificationList, InputData.IsRunningCalculation);
						upstreamNodeId = (int)outletStructureNodeIdToPondIdTable[upstreamNodeId];
					}
					else if (outletStructureNodeIdToPondIdTable.Contains(downstreamNodeId))
					{
						Syrofen.Garvivik.Validation.OutletStructureNodeValidation.ValidateUpstreamPondExistAndActive(scenarioId, NetworkInput, downstreamNodeId, userNotificationList, InputData.IsRunningCalculation);
						downstreamNodeId = (int)outletStructureNodeIdToPondIdTable[downstreamNodeId];
					}
					if (outfallIdToPondIdOrOtherNodeIdTable.Contains(downstreamNodeId))
					{
						int origNodeId = downstreamNodeId;
						downstreamNodeId = (int)outfallIdToPondIdOrOtherNodeIdTable[downstreamNodeId];
						Syrofen.Garvivik.Validation.OutfallValidation.ValidateBoundaryElementExistAndActive(scenarioId, origNodeId, downstreamNodeId, 
	                                                                  NetworkInput, InputData, userNotificationList,InputData.IsRunningCalculation);
					}
					else if (outfallIdToPondIdOrOtherNodeIdTable.Contains(upstreamNodeId))
					{
						int origNodeId = upstreamNodeId;
						upstreamNodeId = (int)outfallIdToPondIdOrOtherNodeIdTable[upstreamNodeId];
						Syrofen.Garvivik.Validation.OutfallValidation.ValidateBoundaryElementExistAndActive(scenarioId, origNodeId, upstreamNodeId, 
	                                                                  NetworkInput, InputData, userNotificationList, InputData.IsRunningCalculation);
					}
					if (upstreamNodeId == downstreamNodeId)
					{
						string dnStartNodeIdInfo = string.Empty;
						string dnStopNodeIdInfo = string.Empty;
          
						// Unlike the pressure pipe case, the node info strings are filled in
						// before the same-node notification is raised.
						Syrofen.Garvivik.Validation.LinkValidation.GetLoopedLinkStartAndStopNodeInfoString(NetworkInput, InputData, manholeId, upstreamNodeId, downstreamNodeId, ref dnStartNodeIdInfo, ref dnStopNodeIdInfo);
						Syrofen.Garvivik.Validation.LinkValidation.CreateLinkUpstreamAndDownstreamSameNodeNotification(scenarioId, manholeId, dnStartNodeIdInfo, dnStopNodeIdInfo, userNotificationList, true);
					}
					#endregion
					// After remapping, an edge is added only if both ends are still positive. A
					// looped lateral that passes this check is still added.
					if (upstreamNodeId > 0 && downstreamNodeId > 0)
					{
						fldNet.AddEdge(manholeId, upstreamNodeId, linkUpIE, downstreamNodeId, linkDownIE,
						               LateralDiameter, (short)lateralLinkType);
						numOfLinks++;
					}
				}
			}
		}
    
		// Build Edge_PumpLink for each pump station, and changed all pump in the pump station to virtual pipe.
		protected override bool CombineParallelPumpsWithVirtualLinksIntoPumpStation()
		{
			// Groups active standard pumps into pump stations by their upstream and downstream
			// node pair, and marks their inlet and outlet links as virtual. It always returns
			// true.
			IxsalioDomainNetworkElementInput inputElement = (IxsalioDomainNetworkElementInput)NetworkInput;
			
			IField fldIsVirtual = NetworkInput.DomainDataSet.FieldManager.DomainElementField("Physical_IsVirtual", 4, 14);
			HmIDCollection pumpIds = NetworkInput.DomainDataSet.StandardPumpElementManager.ElementIDs();
			for (int i = 0; i < pumpIds.Count; i++)
			{
				int pumpId = pumpIds[i];
				// "Standard pump with virtual pipe connected" is Pump Station
				if (NetworkInput.StandardPumpElementInput().HMIActiveTopologyIsActive(pumpId))
				{
					IDomainDataSetSearch networkInput = NetworkInput.DomainDataSet;

					// Get pump Upstream and downstream link Id
					HmIDCollection incomingLinkIds = networkInput.GetIncomingLinkIDsToNode(pumpId);
					HmIDCollection outcomingLinkIds = networkInput.GetOutcomingLinkIDsFromNode(pumpId);
					int pumpDownstreamLinkId = NetworkInput.StandardPumpElementInput().HMITopologyDownstreamLinkID(pumpId);
					// The upstream link is chosen by the base helper from the pump's incoming and
					// outgoing links, with the known downstream link excluded.
					int pumpUpstreamLinkId = GetPumpUpstreamLinkId(incomingLinkIds, outcomingLinkIds, pumpDownstreamLinkId);

					// Get pump Upstream and downstream node
					int pumpUpstreamNodeId;
					int pumpDownstreamNodeId;
					GetPumpUpstreamDownstreamNode(pumpId, pumpUpstreamLinkId, pumpDownstreamLinkId, out pumpUpstreamNodeId, out pumpDownstreamNodeId);

					// An outlet structure upstream node is replaced by its upstream pond. Pumps
					// fed through an outlet structure are then grouped by the pond itself.
					if (pumpUpstreamNodeId > 0 & NetworkInput.DomainDataSet.Exists(pumpUpstreamNodeId))
					{
						if (NetworkInput.DomainDataSet.DomainElementTypeID(pumpUpstreamNodeId) == (int)DomainElementType.PondOutletStructureElementManager)
							pumpUpstreamNodeId = NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(pumpUpstreamNodeId);
					}

					// Check whether Upstream and downstream link is Virtual
					bool downstreamIsVirtual = CheckIfLinkIsVirtual(pumpDownstreamLinkId);
					bool upstreamIsVirtual = CheckIfLinkIsVirtual(pumpUpstreamLinkId);
					// A virtual outlet with a non-virtual inlet is reported, and the inlet is
					// treated as virtual from then on.
					if (downstreamIsVirtual && !upstreamIsVirtual)
					{
						// User notification: inlet pipe is not virtual, and changed it to virtual
						CreatePumpUpstreamLinkNotVirtualUserNotification(pumpUpstreamLinkId);
						upstreamIsVirtual = true;
					}

					// If drainage pipe and inlet pipe are virtual, this pump is parallel pump
					if (downstreamIsVirtual & upstreamIsVirtual)
					{
						// Check whether the pipe start node and stop node equal to Upstream node and Downstream node
						PumpStation pumpStation = GetPumpStation(pumpUpstreamNodeId, pumpDownstreamNodeId);
						if (pumpStation != null)
						{
							// This is a parallel pump
							pumpStation.PumpIds.Add(pumpId);
						}
						else
						{
							// This is a new pump station, and initialize it
							pumpStation = new PumpStation();
							pumpStation.PumpUpstreamNodeId = pumpUpstreamNodeId;
							pumpStation.PumpDownstreamNodeId = pumpDownstreamNodeId;
							pumpStation.PumpIds.Add(pumpId);
							PumpStationList.Add(pumpStation);
						}

						// Change the pipes to virtual
						LinksVirtualOrChangedToVirtualMap.Add(pumpUpstreamLinkId, 1);
						LinksVirtualOrChangedToVirtualMap.Add(pumpDownstreamLinkId, 1);
					}
					else if (upstreamIsVirtual)
						LinksVirtualOrChangedToVirtualMap.Add(pumpUpstreamLinkId, 1);
				}
			}
			return true;
		}

		/// <summary>
		/// Conduits are checked by CheckIfConduitIsVirtual and pressure pipes by their
		/// Physical_IsVirtual value. Any other type, a nonpositive ID or a missing element counts
		/// as not virtual.
		/// </summary>
		private bool CheckIfLinkIsVirtual(int linkId)
		{
			if (linkId > 0 && NetworkInput.DomainDataSet.Exists(linkId))
			{
				int elementTypeId = NetworkInput.DomainDataSet.DomainElementTypeID(linkId);
				if (elementTypeId == (int)DomainElementType.ConduitElementManager)
					return CheckIfConduitIsVirtual(linkId);
				if (elementTypeId == (int)DomainElementType.PressurePipeElementManager)
				{
					IField isVirtualField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("Physical_IsVirtual", 4, (int)DomainElementType.PressurePipeElementManager);
					return (bool)isVirtualField.GetValue(linkId);
				}

				return false;
			}

			return false;
		}

		/// <summary>
		/// Each link's node is the end opposite the pump, whichever way the link is stored. For
		/// example, a downstream link stored as 12→30 or 30→12 with pump 12 gives 30. Links that
		/// are not pressure pipes are read through the conduit input, and a missing or nonpositive
		/// link gives 0.
		/// </summary>
		public override void GetPumpUpstreamDownstreamNode(int pumpId, int upstreamLinkId, int downstreamLinkId, out int upstreamNodeId, out int downstreamNodeId)
		{
			IxsalioDomainNetworkElementInput inputElement = (IxsalioDomainNetworkElementInput)NetworkInput;
			// Downstream node
			if (downstreamLinkId > 0 && NetworkInput.DomainDataSet.Exists(downstreamLinkId))
			{

				int elementTypeId = NetworkInput.DomainDataSet.DomainElementTypeID(downstreamLinkId);
				if (elementTypeId == (int)DomainElementType.PressurePipeElementManager)
				{
					int linkUpNode = inputElement.PressurePipeElementInput().HMITopologyStartNodeID(downstreamLinkId);
					int linkDownNode = inputElement.PressurePipeElementInput().HMITopologyStopNodeID(downstreamLinkId);
	  
					if (pumpId == linkUpNode)
						downstreamNodeId = linkDownNode;
					else
						downstreamNodeId = linkUpNode;
				}
				else
				{
					int linkUpNode = NetworkInput.ConduitElementInput().HMITopologyStartNodeID(downstreamLinkId);
					int linkDownNode = NetworkInput.ConduitElementInput().HMITopologyStopNodeID(downstreamLinkId);

					if (pumpId == linkUpNode)
						downstreamNodeId = linkDownNode;
					else
						downstreamNodeId = linkUpNode;
				}
			}
			else
			{
				downstreamNodeId = 0;
			}

			// Upstream node
			if (upstreamLinkId > 0 && NetworkInput.DomainDataSet.Exists(upstreamLinkId))
			{
				int elementTypeId = NetworkInput.DomainDataSet.DomainElementTypeID(upstreamLinkId);

				if (elementTypeId == (int)DomainElementType.PressurePipeElementManager)
				{
					int linkUpNode = inputElement.PressurePipeElementInput().HMITopologyStartNodeID(upstreamLinkId);
					int linkDownNode = inputElement.PressurePipeElementInput().HMITopologyStopNodeID(upstreamLinkId);

					if (pumpId == linkDownNode)
						upstreamNodeId = linkUpNode;
					else
						upstreamNodeId = linkDownNode;
				}
				else
				{
					int linkUpNode = NetworkInput.ConduitElementInput().HMITopologyStartNodeID(upstreamLinkId);
					int linkDownNode = NetworkInput.ConduitElementInput().HMITopologyStopNodeID(upstreamLinkId);

					if (pumpId == linkDownNode)
						upstreamNodeId = linkUpNode;
					else
						upstreamNodeId = linkDownNode;
				}
			}
			else
			{
				upstreamNodeId = 0;
			}
		}
    

		/// <summary>
		/// Write-only. Setting it to true before BuildLinks runs leaves lateral links out.
		/// </summary>
		public bool IsForAutoCreateProfile
		{
			set { m_isForAutoCreateProfile = value; }
		}

		private IDictionary TapNodeReferencedElementMap
		{
			get
			{
				if (m_tapNodeReferencedElementMap == null)
				{
					// Reads the reference link IDs from the active scenario's alternative and
					// caches the whole value map for later lookups.
					int alternativeId = ((IScenario)InputData.DomainDataSet.ScenarioManager.Element(InputData.DomainDataSet.ScenarioManager.ActiveScenarioID)).AlternativeID(2);
					IField fieldRefLinkIDs = InputData.DomainDataSet.FieldManager.AlternativeField("HMITopologyReferenceNodeLinkID", 2, 26, alternativeId);

					m_tapNodeReferencedElementMap = fieldRefLinkIDs.GetValues();
				}

				return m_tapNodeReferencedElementMap;
			}
		}
	}
}
