using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// The loading members that the domain adapters share: engine nodes and links are numbered
	/// from 1 in load order and labelled with their element IDs; a directed node (pump, valve) is
	/// an engine link between its two special nodes, and the pipes at its ends join the special
	/// node on their side.
	/// </summary>
	public abstract partial class DomainEngineAdapterImplBase
	{
		private readonly Dictionary<int, int> m_nodeIndexes = new Dictionary<int, int>();
		private readonly Dictionary<int, int> m_linkIndexes = new Dictionary<int, int>();
		private int m_pumpBatteryPumpCount;

		/// <summary>The time analysis type of the run (the calculation options' TimeAnalysisType).</summary>
		protected virtual int TimeAnalysisType
		{
			get { return Convert.ToInt32(m_engineInput.GetCalculationOptionsValue(CalcOptionEngineName, "TimeAnalysisType"), CultureInfo.InvariantCulture); }
		}

		/// <summary>The pumps of the variable speed pump batteries, each an engine link.</summary>
		protected int PumpBatteryPumpCount
		{
			get { return m_pumpBatteryPumpCount; }
		}

		/// <summary>The engine index of a loaded node, 0 when the element is not in the engine.</summary>
		protected int GetNodeIndex(int elementID)
		{
			int index;
			return m_nodeIndexes.TryGetValue(elementID, out index) ? index : 0;
		}

		protected int GetLinkIndex(int elementID)
		{
			int index;
			return m_linkIndexes.TryGetValue(elementID, out index) ? index : 0;
		}

		#region IDs

		protected int LoadNodeIDsBasic(HmIDCollection nodeIDs, ref int indexOffset)
		{
			for (int i = 0; i < nodeIDs.Count; i++)
			{
				int index = ++indexOffset;
				m_nodeIndexes[nodeIDs[i]] = index;
				Engine.AddNode(index, nodeIDs[i].ToString(CultureInfo.InvariantCulture));
			}
			return 0;
		}

		protected int LoadLinkIDsBasic(HmIDCollection linkIDs, ref int indexOffset)
		{
			for (int i = 0; i < linkIDs.Count; i++)
			{
				int index = ++indexOffset;
				m_linkIndexes[linkIDs[i]] = index;
				Engine.AddLink(index, linkIDs[i].ToString(CultureInfo.InvariantCulture));
			}
			return 0;
		}

		/// <summary>The pumps of the batteries follow the standard pumps; each battery's lag pumps are links of their own.</summary>
		protected void LoadVSPBLinkIDs(HmIDCollection pumpBatteryIDs, ref int indexOffset)
		{
			LoadLinkIDsBasic(pumpBatteryIDs, ref indexOffset);
			m_pumpBatteryPumpCount = pumpBatteryIDs.Count;
			if (m_pumpBatteryLagPumpIDs == null)
				return;
			foreach (DictionaryEntry entry in m_pumpBatteryLagPumpIDs)
			{
				HmIDCollection lagPumpIDs = entry.Value as HmIDCollection;
				if (lagPumpIDs == null)
					continue;
				LoadLinkIDsBasic(lagPumpIDs, ref indexOffset);
				m_pumpBatteryPumpCount += lagPumpIDs.Count;
			}
		}

		protected void LoadLinkCounts()
		{
			m_linkIndexes.Clear();
			m_pumpBatteryPumpCount = 0;
			if (m_directedNodes == null)
				m_directedNodes = DictionaryLibrary.NewHmIDToObjectDictionary(16);
		}

		protected void LoadNodeCounts()
		{
			m_nodeIndexes.Clear();
			m_directedNodes = DictionaryLibrary.NewHmIDToObjectDictionary(16);
			m_nodesWithDemands = DictionaryLibrary.NewHmIDToObjectDictionary(16);
		}

		#endregion

		#region Topology

		/// <summary>A link between two loaded nodes.</summary>
		protected int LoadLinkEnds(int linkID, int startNodeID, int stopNodeID)
		{
			int linkIndex = GetLinkIndex(linkID);
			int startIndex = GetNodeIndex(startNodeID);
			int stopIndex = GetNodeIndex(stopNodeID);
			if (linkIndex == 0 || startIndex == 0 || stopIndex == 0)
				return PressureEngineReferenceToUndefinedNodeCode;
			Engine.Set("StartNode", linkIndex, startIndex);
			Engine.Set("StopNode", linkIndex, stopIndex);
			return 0;
		}

		/// <summary>The engine's code for a link that names a node it does not have.</summary>
		private const int PressureEngineReferenceToUndefinedNodeCode = 208;

		/// <summary>Each directed node of the type: its link runs from its upstream to its downstream special node.</summary>
		protected int LoadDirectedNodeTopology(DomainElementType directedNodeType)
		{
			HmIDCollection ids = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)directedNodeType);
			for (int i = 0; i < ids.Count; i++)
			{
				DirectedNode directedNode = m_directedNodes[ids[i]] as DirectedNode;
				if (directedNode == null)
					continue;
				int result = LoadLinkEnds(directedNode.ID, directedNode.FromID, directedNode.ToID);
				if (result != 0)
					return result;
				directedNode.ConnectedSuccessfully = true;
			}
			return 0;
		}

		/// <summary>A battery's lag pumps run between their battery's special nodes.</summary>
		protected int LoadFakeLagPumpTopology()
		{
			if (m_pumpBatteryLagPumpIDs == null)
				return 0;
			foreach (DictionaryEntry entry in m_pumpBatteryLagPumpIDs)
			{
				DirectedNode battery = m_directedNodes[(int)entry.Key] as DirectedNode;
				HmIDCollection lagPumpIDs = entry.Value as HmIDCollection;
				if (battery == null || lagPumpIDs == null)
					continue;
				for (int i = 0; i < lagPumpIDs.Count; i++)
				{
					int result = LoadLinkEnds(lagPumpIDs[i], battery.FromID, battery.ToID);
					if (result != 0)
						return result;
				}
			}
			return 0;
		}

		/// <summary>
		/// A pipe joins its start and stop nodes; where an end is a directed node, it joins that
		/// node's downstream special node if the pipe is the node's downstream link, else its
		/// upstream one.
		/// </summary>
		protected int LoadPipeTopology(HmIDCollection pipeIDs, IHmIDToObjectDictionary startNodeIDs, IHmIDToObjectDictionary stopNodeIDs)
		{
			for (int i = 0; i < pipeIDs.Count; i++)
			{
				int pipeID = pipeIDs[i];
				int startNodeID = EngineNodeIDAtPipeEnd(pipeID, Convert.ToInt32(startNodeIDs[pipeID], CultureInfo.InvariantCulture));
				int stopNodeID = EngineNodeIDAtPipeEnd(pipeID, Convert.ToInt32(stopNodeIDs[pipeID], CultureInfo.InvariantCulture));
				int result = LoadLinkEnds(pipeID, startNodeID, stopNodeID);
				if (result != 0)
					return result;
			}
			return 0;
		}

		protected int EngineNodeIDAtPipeEnd(int pipeID, int nodeID)
		{
			DirectedNode directedNode = m_directedNodes == null ? null : m_directedNodes[nodeID] as DirectedNode;
			if (directedNode == null)
				return nodeID;
			return directedNode.DownstreamLinkID == pipeID ? directedNode.ToID : directedNode.FromID;
		}

		/// <summary>Every directed node must have been joined to the network through its link.</summary>
		protected void CheckDirectedNodeConnectivity()
		{
			if (m_directedNodes == null)
				return;
			foreach (DictionaryEntry entry in (IDictionary)m_directedNodes)
			{
				DirectedNode directedNode = (DirectedNode)entry.Value;
				if (!directedNode.ConnectedSuccessfully)
					ValidationError(directedNode.ID, MessageKeys.PressureEngineUndefinedDownstreamPipe, 41529);
			}
		}

		/// <summary>A node that no link reaches is reported as isolated.</summary>
		protected void CheckForOrphanedNodesBasic()
		{
			HashSet<int> connected = new HashSet<int>();
			foreach (int linkIndex in m_linkIndexes.Values)
			{
				connected.Add(Engine.Get<int>("StartNode", linkIndex));
				connected.Add(Engine.Get<int>("StopNode", linkIndex));
			}
			foreach (KeyValuePair<int, int> node in m_nodeIndexes)
			{
				if (!connected.Contains(node.Value) && node.Key < 1431655765)
					ValidationError(node.Key, MessageKeys.PressureEngineIsolatedNode, 41595);
			}
		}

		#endregion

		#region Physical

		protected void SetNodeElevation(int nodeID, double elevation)
		{
			int index = GetNodeIndex(nodeID);
			if (index != 0)
				Engine.Set("Elevation", index, elevation);
		}

		/// <summary>A pipe's diameter, length, roughness and minor loss, in the engine's units (metres).</summary>
		protected void SetPipePhysical(int pipeID, double diameter, double length, double roughness, double minorLoss)
		{
			int index = GetLinkIndex(pipeID);
			if (index == 0)
				return;
			Engine.Set("LinkType", index, PressureEngineLinkType.LinkTypePipe);
			Engine.Set("Diameter", index, diameter);
			Engine.Set("Length", index, length);
			Engine.Set("Roughness", index, roughness);
			Engine.Set("MinorLossCoefficient", index, minorLoss);
		}

		/// <summary>
		/// The special nodes of a directed node take its elevation; the link takes the pump's
		/// definition and initial status.
		/// </summary>
		protected void LoadDirectedNodePhysical(IHmIDToDoubleDictionary elevations, DomainElementType directedNodeType)
		{
			HmIDCollection ids = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)directedNodeType);
			for (int i = 0; i < ids.Count; i++)
			{
				DirectedNode directedNode = m_directedNodes[ids[i]] as DirectedNode;
				if (directedNode == null || !elevations.Contains(ids[i]))
					continue;
				SetNodeElevation(directedNode.FromID, elevations[ids[i]]);
				SetNodeElevation(directedNode.ToID, elevations[ids[i]]);
			}
		}

		protected int LoadStandardPumpPhysical(IHmIDToDoubleDictionary elevations, ref int indexOffset, ref int currentLabel)
		{
			return LoadPumpPhysical(elevations, m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)PumpDomainElementType), ref indexOffset, ref currentLabel);
		}

		protected int LoadPumpBatteryPhysical(IHmIDToDoubleDictionary elevations, ref int indexOffset, ref int currentLabel)
		{
			return LoadPumpPhysical(elevations, m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)PumpBatteryDomainElementType), ref indexOffset, ref currentLabel);
		}

		/// <summary>The element type of the adapter's pumps and of its pump batteries.</summary>
		protected virtual DomainElementType PumpDomainElementType { get { return DomainElementType.StandardPumpElementManager; } }

		protected virtual DomainElementType PumpBatteryDomainElementType { get { return DomainElementType.VariableSpeedPumpBatteryElementManager; } }

		private int LoadPumpPhysical(IHmIDToDoubleDictionary elevations, HmIDCollection pumpIDs, ref int indexOffset, ref int currentLabel)
		{
			for (int i = 0; i < pumpIDs.Count; i++)
			{
				int pumpID = pumpIDs[i];
				int index = GetLinkIndex(pumpID);
				indexOffset++;
				currentLabel++;
				if (index == 0)
					continue;
				Engine.Set("LinkType", index, PressureEngineLinkType.LinkTypePump);
				object definitionID = m_engineInput.GetDomainElementValue("Physical", m_engineInput.DomainDataSet.DomainElementManager(m_engineInput.GetDomainElementTypeID(pumpID)).DomainElementType().Name, "Physical_PumpDefinitionID", pumpID);
				Engine.Set("PumpDefinition", index, definitionID == null || definitionID is DBNull ? 0 : Convert.ToInt32(definitionID, CultureInfo.InvariantCulture));
				if (elevations != null && elevations.Contains(pumpID))
					Engine.Set("PumpElevation", index, elevations[pumpID]);
				Engine.Set("InitialStatus", index, PressureEngineLinkStatus.LinkStatusOpen);
			}
			return 0;
		}

		#endregion

		#region Demands and patterns

		/// <summary>A node's demand in the engine; demands of one node add up.</summary>
		protected int LoadNodeDemandBasic(double @base, int patternIndex, int nodeID)
		{
			int index = GetNodeIndex(nodeID);
			if (index == 0)
				return 0;
			Engine.Set("BaseDemand", index, Engine.Get<double>("BaseDemand", index) + @base);
			if (patternIndex != 0)
				Engine.Set("DemandPatternIndex", index, patternIndex);
			if (m_nodesWithDemands != null && !m_nodesWithDemands.Contains(nodeID))
				m_nodesWithDemands.Add(nodeID, null);
			return 0;
		}

		/// <summary>
		/// The engine index of a pattern (its position among the model's patterns, from 1); 0, the
		/// constant pattern, for none. False for a pattern that the model does not hold.
		/// </summary>
		protected bool LoadPatternIndex(int patternID, ref int patternIndex)
		{
			patternIndex = 0;
			if (patternID <= 0)
				return true;
			HmIDCollection patternIDs = m_engineInput.GetSupportElementIDs(ModelingElementType.SupportElement, "IdahoPattern");
			int position = patternIDs.IndexOf(patternID);
			if (position < 0)
				return false;
			patternIndex = position + 1;
			if (m_patternsInUse != null && !m_patternsInUse.Contains(patternID))
				m_patternsInUse.Add(patternID, patternIndex);
			return true;
		}

		/// <summary>Nodes of the types that carry no demand of their own get a zero demand.</summary>
		protected int LoadZeroDemands(int approximateCount, DomainElementType[] domainElementTypes)
		{
			foreach (DomainElementType type in domainElementTypes)
			{
				HmIDCollection ids = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)type);
				for (int i = 0; i < ids.Count; i++)
				{
					if (m_nodesWithDemands == null || !m_nodesWithDemands.Contains(ids[i]))
						LoadNodeDemandBasic(0.0, 0, ids[i]);
				}
			}
			return 0;
		}

		#endregion

		#region Air valves

		/// <summary>
		/// Air valves: each is a junction of the network; its hidden elements (nodes N1 to N3,
		/// pipes P1 and P2, PSVs 1 and 2 and a bypass pipe) are made for the composite ones.
		/// </summary>
		protected virtual void PreProcessAirValves()
		{
			m_airValveInfo = new AirValveInfo(AirValveCount);
		}

		protected int AirValveFakeID(int airValveID, AirValveCompositeElement element)
		{
			return m_airValveInfo.GetFakeIDForAirValveIDFor(airValveID, element);
		}

		/// <summary>The hidden PSVs keep the air valve's inner nodes at atmospheric pressure (setting 0).</summary>
		protected int LoadAirValveFakePSVPhysical(ref int indexOffset, ref int currentValveLabel)
		{
			HmIDCollection ids = m_airValveInfo.GetFakePSVIDs();
			for (int i = 0; i < ids.Count; i++)
			{
				int index = GetLinkIndex(ids[i]);
				indexOffset++;
				currentValveLabel++;
				Engine.Set("LinkType", index, PressureEngineLinkType.LinkTypePSV);
				Engine.Set("InitialSetting", index, 0.0);
			}
			return 0;
		}

		protected int LoadAirValveFakePipePhysical() { return LoadFakePipePhysical(m_airValveInfo.GetFakePipeIDs()); }

		protected int LoadAirValveFakeBypassPipePhysical() { return LoadFakePipePhysical(m_airValveInfo.GetFakeBypassPipeIDs()); }

		/// <summary>Hidden pipes are short and wide, with no loss of their own.</summary>
		protected int LoadFakePipePhysical(HmIDCollection fakePipeIDs)
		{
			for (int i = 0; i < fakePipeIDs.Count; i++)
				SetPipePhysical(fakePipeIDs[i], 1.0, 0.01, 150.0, 0.0);
			return 0;
		}

		/// <summary>PSV 1 runs from N1 to N3, where air leaves.</summary>
		protected int LoadAirValveFakePSV1Topology(ref int indexOffset)
		{
			return LoadAirValveFakeLinks(AirValveCompositeElement.FakeNodePSV1, AirValveCompositeElement.FakeNodeN1, AirValveCompositeElement.FakeNodeN3, ref indexOffset);
		}

		/// <summary>PSV 2 runs from N3 to N2, where air comes in.</summary>
		protected int LoadAirValveFakePSV2Topology(int indexOffset)
		{
			return LoadAirValveFakeLinks(AirValveCompositeElement.FakeNodePSV2, AirValveCompositeElement.FakeNodeN3, AirValveCompositeElement.FakeNodeN2, ref indexOffset);
		}

		/// <summary>Pipe P1 joins the air valve to N1.</summary>
		protected int LoadAirValveFakeP1Topology(ref int indexOffset)
		{
			return LoadAirValveFakeLinks(AirValveCompositeElement.FakeNodeP1, null, AirValveCompositeElement.FakeNodeN1, ref indexOffset);
		}

		/// <summary>Pipe P2 joins N2 back to the air valve.</summary>
		protected int LoadAirValveFakeP2Topology(int indexOffset)
		{
			return LoadAirValveFakeLinks(AirValveCompositeElement.FakeNodeP2, AirValveCompositeElement.FakeNodeN2, null, ref indexOffset);
		}

		/// <summary>The bypass pipe joins the air valve to N3.</summary>
		protected int LoadAirValveFakeBypassPipeTopology(int indexOffset)
		{
			return LoadAirValveFakeLinks(AirValveCompositeElement.FakeBypassPipe, null, AirValveCompositeElement.FakeNodeN3, ref indexOffset);
		}

		/// <summary>One hidden link of each composite air valve; a null end is the air valve itself.</summary>
		private int LoadAirValveFakeLinks(AirValveCompositeElement link, AirValveCompositeElement? start, AirValveCompositeElement? stop, ref int indexOffset)
		{
			HmIDCollection fakeLinkIDs = m_airValveInfo.GetFakeIDsFor(link);
			for (int i = 0; i < fakeLinkIDs.Count; i++)
			{
				int airValveID = m_airValveInfo.GetAirValveIDForAnyFakeID(fakeLinkIDs[i]);
				int startID = start.HasValue ? AirValveFakeID(airValveID, start.Value) : airValveID;
				int stopID = stop.HasValue ? AirValveFakeID(airValveID, stop.Value) : airValveID;
				int result = LoadLinkEnds(fakeLinkIDs[i], startID, stopID);
				if (result != 0)
					return result;
				indexOffset++;
			}
			return 0;
		}

		#endregion

		#region Validation and set-up

		protected int ValidateReferencedElement(object referencedElement, ModelingElementType referencedElementType, int ownerElementID,
			MessageKeys invalidMessageKey, int invalidMessageKeyMapId, MessageKeys undefinedMessageKey, int undefinedMessageKeyMapId,
			bool allowUndefined)
		{
			int referencedID = referencedElement == null || referencedElement is DBNull ? 0 : Convert.ToInt32(referencedElement, CultureInfo.InvariantCulture);
			if (referencedID <= 0)
			{
				if (!allowUndefined)
					ValidationError(ownerElementID, undefinedMessageKey, undefinedMessageKeyMapId);
				return 0;
			}
			if (referencedElementType == ModelingElementType.DomainElement && m_engineInput.GetDomainElementTypeID(referencedID) <= 0)
			{
				ValidationError(ownerElementID, invalidMessageKey, invalidMessageKeyMapId);
				return 0;
			}
			return referencedID;
		}

		protected void InitializeVspControlNodeIDs()
		{
			m_vspControlJunctionIDs = DictionaryLibrary.NewHmIDToDoubleDictionary(4);
			m_vspControlTankIDs = new List<int>();
		}

		/// <summary>The engine's constants that follow from the loaded options (pressure per unit head).</summary>
		protected void InitializeManifestConstants()
		{
			double specificGravity = SpecificGravity > 0 ? SpecificGravity : 1.0;
			Engine.Set("Constant_PSIperFT", 0, 0.4333 * specificGravity);
		}

		/// <summary>The liquid's viscosity and specific gravity, and the lowest pressure the run allows, from the calculation options.</summary>
		protected void LoadLiquidProperties(string engineName, string kinematicViscosityFieldName, string specificGravityFieldName, string minimumPressureFieldName)
		{
			SpecificGravity = Convert.ToDouble(m_engineInput.GetCalculationOptionsValue(engineName, specificGravityFieldName), CultureInfo.InvariantCulture);
			Engine.Set("KinematicViscosity", 0, Convert.ToDouble(m_engineInput.GetCalculationOptionsValue(engineName, kinematicViscosityFieldName), CultureInfo.InvariantCulture));
			Engine.Set("MinimumPressure", 0, Convert.ToDouble(m_engineInput.GetCalculationOptionsValue(engineName, minimumPressureFieldName), CultureInfo.InvariantCulture));
		}

		private void DoAsynchronousLargeObjectHeapCollect()
		{
			GC.Collect();
		}

		#endregion
	}
}
