/*
 * Answers pump result requests for a scenario from the dynamic output reader. Values are read
 * directly from per-pump records, or rebuilt from node, link and upstream element results.
 * GetValue and GetValuesOverTime check the reader and node, branch on HasDirectPumpResults and
 * then on the field name. The rebuild path finds the pump's downstream link from the topology
 * alternative, and takes the first active, output-valid incoming link. That link's RENDATIA comes
 * from the standard node broker or the sectional link broker, depending on its domain type.
 * Alternative and topology fields are kept in the instance and pointed at the scenario before each
 * lookup.
 */
using System;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.Dynamic.Domain
{
	/// <summary>
	/// Reports pump heads and discharge. Output version 106 and later carries per-pump results.
	/// Older files are rebuilt from node RENDATIA, the downstream link flow and the RENDATIA of the first
	/// active incoming element.
	/// </summary>
	public sealed class PumpRecordDataBroker : FLDResultRecordDataBrokerBase
	{
		/// <summary>
		/// FieldCache index of the active-topology flag, registered in the constructor and read by
		/// GetUpstreamElementID.
		/// </summary>
		private readonly int IS_LINK_ACTIVE_ID;
		/// <summary>
		/// Topology alternative ID the start and stop node fields were built for; starts at 0.
		/// </summary>
		private int m_intTopID;
		private IAlternativeField m_StartNodeField;
		private IAlternativeField m_StopNodeField;
		private IAlternativeField m_DownstreamLinkIDField;

		/// <summary>
		/// Flow magnitude in cubic feet per second below which pump head is reported as 0.
		/// </summary>
		const double SmallFlowInCFS = 0.01;

		/// <summary>
		/// Returns NaN when the reader is closed or the pump node is unknown, and an unrecognised
		/// field name throws IndexOutOfRangeException.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			var reader = FLDResultDataConnection.OutputReader(scenarioID);
			if (reader.IsOpen() && reader.IsNodeValid(elementID))
			{
				bool hasDirectPumpResults = HasDirectPumpResults(reader);

				switch (fieldTypeName)
				{
					case "PumpResults_DownstreamHead":
						if (hasDirectPumpResults)
						{
							return GetPumpResult(reader, elementID, scenarioID, timeStep, PumpResultFields.RENDATIADownstream);
						}
						// A downstream-head request on older output falls through to the node RENDATIA
						// read after the switch.
						break;
					case "PumpResults_UpstreamHead":
						if (hasDirectPumpResults)
						{
							return GetPumpResult(reader, elementID, scenarioID, timeStep, PumpResultFields.RENDATIAUpstream);
						}
						else
						{
							return GetUpstreamPumpRENDATIA(elementID, scenarioID, timeStep);
						}

					case "PumpResults_PumpHead":
						if (hasDirectPumpResults)
						{
							// Example: a discharge of 0.005 cfs returns 0 without reading any
							// heads, while 2 cfs with an upstream head of 100 and a downstream
							// head of 120 returns 20.
							double pumpDischarge = GetPumpResult(reader, elementID, scenarioID, timeStep, PumpResultFields.Flow);
							if (Math.Abs(pumpDischarge) < SmallFlowInCFS)
							{
								return 0.0;
							}
							else
							{
								double pumpUpstreamHead = GetPumpResult(reader, elementID, scenarioID, timeStep, PumpResultFields.RENDATIAUpstream);
								double pumpDownstreamHead = GetPumpResult(reader, elementID, scenarioID, timeStep, PumpResultFields.RENDATIADownstream);

								return pumpDownstreamHead - pumpUpstreamHead;
							}
						}
						else
						{
							// For older output, the pump node's RENDATIA and the flow at the end
							// section of its downstream link feed GetPumpHead, which subtracts the
							// upstream element's RENDATIA.
							double rendatia = reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.Elevation);
							double downstreamFlow = reader.LinkResults.GetDoubleLinkResult(timeStep, GetDownstreamLink(elementID, scenarioID), SectionResultFields.Flow, SectionPositions.EndSection);
							return GetPumpHead(elementID, scenarioID, rendatia, downstreamFlow, timeStep);
						}
					case "PumpResults_PumpDischarge":
						if (hasDirectPumpResults)
						{
							return GetPumpResult(reader, elementID, scenarioID, timeStep, PumpResultFields.Flow);
						}
						else
						{
							// For older output, discharge is the flow stored on the pump node
							// itself.
							double downstreamQFromTable = reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.Flow);
							return downstreamQFromTable;
						}
					default:
						throw new IndexOutOfRangeException();
				}

				return reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.Elevation);
			}
			else
			{
				return Double.NaN;
			}
		}

		/// <summary>
		/// Same field handling as GetValue over every time step; a closed reader or unknown node
		/// yields the scenario's NaN array.
		/// </summary>
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			var reader = FLDResultDataConnection.OutputReader(scenarioID);
			if (reader.IsOpen() && reader.IsNodeValid(elementID))
			{
				bool hasDirectPumpResults = HasDirectPumpResults(reader);

				switch (fieldTypeName)
				{
					case "PumpResults_DownstreamHead":
						if (hasDirectPumpResults)
						{
							return GetPumpResultsOverTime(reader, elementID, scenarioID, PumpResultFields.RENDATIADownstream);
						}
						break;
					case "PumpResults_UpstreamHead":
						if (hasDirectPumpResults)
						{
							return GetPumpResultsOverTime(reader, elementID, scenarioID, PumpResultFields.RENDATIAUpstream);
						}
						else
						{
							return GetUpstreamPumpHGLs(elementID, scenarioID);
						}
					case "PumpResults_PumpHead":
						if (hasDirectPumpResults)
						{
							double[] upstreamHead = GetPumpResultsOverTime(reader, elementID, scenarioID, PumpResultFields.RENDATIAUpstream);
							double[] downstreamHead = GetPumpResultsOverTime(reader, elementID, scenarioID, PumpResultFields.RENDATIADownstream);
							double[] dischargeQ = GetPumpResultsOverTime(reader, elementID, scenarioID, PumpResultFields.Flow);
							// downstreamHead is overwritten in place with the head rise, so the
							// three arrays are read in step and the loop runs to downstreamHead's
							// length.
							for (int x = 0; x < downstreamHead.Length; ++x)
							{
								if (Math.Abs(dischargeQ[x]) < SmallFlowInCFS)
								{
									downstreamHead[x] = 0.0;
								}
								else
								{
									downstreamHead[x] -= upstreamHead[x];
								}
							}
							return downstreamHead;
						}
						else
						{
							var hgls = reader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Elevation);
							// Despite the name, this returns pump head for each step, computed as
							// the pump RENDATIA minus the upstream RENDATIA.
							return GetDepthsFromHGLs(elementID, scenarioID, hgls);

						}
					case "PumpResults_PumpDischarge":
						if (hasDirectPumpResults)
						{
							return GetPumpResultsOverTime(reader, elementID, scenarioID, PumpResultFields.Flow);
						}
						else
						{
							return reader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Flow);
						}
					default:
						throw new IndexOutOfRangeException();
				}

				return reader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Elevation);
			}
			else
			{
				return NaNDoubleArray(scenarioID);
			}
		}

		/// <summary>
		/// The downstream link and upstream element are resolved once, and each array index is then
		/// used as the time step for the link flow read.
		/// </summary>
		private double[] GetDepthsFromHGLs(int elementID, int scenarioID, double[] hgls)
		{
			var returnDepths = new double[hgls.Length];
			int downstrmID = GetDownstreamLink(elementID, scenarioID);
			int upstreamID;
			GetUpstreamElementID(scenarioID, elementID, out upstreamID);
			var dwReader = FLDResultDataConnection.OutputReader(scenarioID);
			for (int index = 0; index < returnDepths.Length; ++index)
			{
				returnDepths[index] = GetPumpHead(elementID, scenarioID, hgls[index], dwReader.LinkResults.GetDoubleLinkResult(index, downstrmID, SectionResultFields.Flow, SectionPositions.EndSection), index, upstreamID);
			}
			return returnDepths;
		}

		private double GetPumpHead(int elementID, int scenarioID, double rendatia, double downStreamFlowInCFS, int timeStep)
		{
			int upstreamID;
			GetUpstreamElementID(scenarioID, elementID, out upstreamID);
			return GetPumpHead(elementID, scenarioID, rendatia, downStreamFlowInCFS, timeStep, upstreamID);
		}

		/// <summary>
		/// sourceID below 0 means no active incoming link. The small-flow cut-off is then skipped
		/// and the result is NaN, because the upstream RENDATIA is NaN.
		/// </summary>
		private double GetPumpHead(int elementID, int scenarioID, double rendatia, double downStreamFlowInCFS, int timeStep, int sourceID)
		{
			// With a source, a flow under SmallFlowInCFS returns 0; otherwise the head is the pump
			// RENDATIA minus the source RENDATIA.
			bool hasSource = (sourceID >= 0);
			if (hasSource)
			{
				if (Math.Abs(downStreamFlowInCFS) < SmallFlowInCFS)
				{
					return 0.0;
				}
			}
			return rendatia - GetUpstreamPumpRENDATIA(elementID, scenarioID, timeStep, sourceID);
		}

		/// <summary>
		/// The array length comes from the scenario's time steps, and the upstream element is found
		/// once for all steps.
		/// </summary>
		private double[] GetUpstreamPumpHGLs(int pumpID, int scenarioID)
		{
			var timeSteps = FLDResultDataConnection.TimeStepsInSeconds(scenarioID);
			var upstreamHGLs = new double[timeSteps.Length];
			int srcID;
			GetUpstreamElementID(scenarioID, pumpID, out srcID);
			for (int x = 0; x < upstreamHGLs.Length; ++x)
			{
				upstreamHGLs[x] = GetUpstreamPumpRENDATIA(pumpID, scenarioID, x, srcID);
			}
			return upstreamHGLs;
		}

		private double GetUpstreamPumpRENDATIA(int pumpID, int scenarioID, int timeStep)
		{
			int srcID;
			GetUpstreamElementID(scenarioID, pumpID, out srcID);
			return GetUpstreamPumpRENDATIA(pumpID, scenarioID, timeStep, srcID);
		}

		private double GetUpstreamPumpRENDATIA(int pumpID, int scenarioID, int timeStep, int sourceID)
		{
			bool hasSource = (sourceID >= 0);
			// Without an active incoming link, NaN is returned before any domain type lookup.
			if (!hasSource)
			{
				return double.NaN;
			}

			var sourceDomainType = (DomainElementType)FLDResultDataConnection.DomainDataSet.DomainElementTypeID(sourceID);
			// A node source reports its own hydraulic grade. A link source reports the RENDATIA at its
			// stop section. Any other type gives NaN.
			switch (sourceDomainType)
			{
				case DomainElementType.Junction:
				case DomainElementType.FlapValve:
				case DomainElementType.FreeOutfall:
				case DomainElementType.RENDATIASpecifiedBoundary:
				case DomainElementType.TidalOutfall:
				case DomainElementType.PumpElementManager:
				case DomainElementType.TimeSeriesBoundary:
				case DomainElementType.TankOrReservoir:
					var standardNodeDataBroker = FLDResultDataConnection.ResultRecordDataBroker("StandardNodeResults");
					return (double)standardNodeDataBroker.GetValue(sourceID, scenarioID, "StandardNodeResults_HydraulicGrade", timeStep);

				case DomainElementType.ConduitElementManager:
				case DomainElementType.Weir:
				case DomainElementType.Orifice:
					var stopNodeRENDATIAByLink = FLDResultDataConnection.ResultRecordDataBroker("SectionalLinkResults");
					return (double)stopNodeRENDATIAByLink.GetValue(sourceID, scenarioID, "SectionalLinkResults_StopSection_RENDATIA", timeStep);
				default:
					return double.NaN;
			}
		}
		
		private int m_CurrentLinkType = -1; 

		public PumpRecordDataBroker(FLDResultDataConnection resultDataConnection) : base(resultDataConnection, "PumpResults")
		{
			// The active flag is registered for the pressure pipe element type in the active
			// topology alternative; InitializeAlternativeFields later sets which alternative ID it
			// reads.
			IS_LINK_ACTIVE_ID = base.FieldCache.AddField("HMIActiveTopologyIsActive", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.PressurePipeElementManager);
		}

		/// <summary>
		/// Returns the end of the link that is not the pump: the stop node when the pump is the
		/// start node, otherwise the start node, even when neither matches. It relies on the node
		/// fields set by InitializeLinkTopologyFields.
		/// </summary>
		private int GetNonPumpNode(int pumpID, int linkID)
		{
			int startNode = (int)m_StartNodeField.GetValue(linkID);
			int stopNode = (int)m_StopNodeField.GetValue(linkID);
			if (pumpID == startNode)
			{
				return stopNode;
			}
			return startNode;
		}

		/// <summary>
		/// Reads the downstream link stored on the pump in the scenario's data set topology
		/// alternative; the field is fetched again on every call.
		/// </summary>
		private int GetDownstreamLink(int pumpID, int scenarioID)
		{
			IScenario scen = (IScenario)FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			InitializePumpTopologyFields(scen);
			return (int)m_DownstreamLinkIDField.GetValue(pumpID);
		}

		private int GetDownstreamNode(int pumpID, int scenarioID)
		{
			IScenario scen = (IScenario)FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			int downstreamLinkID = GetDownstreamLink(pumpID, scenarioID);
			// The node fields depend on the link's element type, so they are set up for this link
			// before GetNonPumpNode reads them.
			InitializeLinkTopologyFields(downstreamLinkID, this.FLDResultDataConnection.DomainDataSet.DomainElementTypeID(downstreamLinkID), scen);
			int nonPumpNode = this.GetNonPumpNode(pumpID, downstreamLinkID);
			return nonPumpNode;
		}

		/// <summary>
		/// Points the FieldCache at the scenario's physical and active topology alternatives, so
		/// that the active flag is read for this scenario.
		/// </summary>
		void InitializeAlternativeFields(IScenario scen)
		{

			int physAltID = scen.AlternativeID((int)AlternativeType.PhysicalAlternative);
			int topAltID = scen.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
			base.FieldCache.SetCurrentAlternativeID(AlternativeType.PhysicalAlternative, physAltID);
			base.FieldCache.SetCurrentAlternativeID(AlternativeType.HMIActiveTopologyAlternative, topAltID);
		}

		void InitializePumpTopologyFields(IScenario scen)
		{
			//Initialize the fields to point to the current scenario ids
			int topAltID = scen.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
			m_DownstreamLinkIDField = (IAlternativeField)FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMITopologyDownstreamLinkID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.PumpElementManager, topAltID);
		}

		void InitializeLinkTopologyFields(int linkID, int linkType, IScenario scen)
		{
			int topAltID = scen.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
			bool bnotifyAlt = false;
			bool bnotifyLink = false;
			// Start and stop node fields are rebuilt only when the topology alternative or the
			// link type changes; either change on its own is enough.
			if (topAltID != m_intTopID)
			{
				bnotifyAlt = true;
				m_intTopID = topAltID;
			}
			if (linkType != m_CurrentLinkType)
			{
				bnotifyLink = true;
				m_CurrentLinkType = linkType;
			}
			if (bnotifyLink | bnotifyAlt)
			{
				m_StartNodeField = (IAlternativeField)FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, m_CurrentLinkType, m_intTopID);
				m_StopNodeField = (IAlternativeField)FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, m_CurrentLinkType, m_intTopID);
			}
		}

		/// <summary>
		/// Takes the first incoming link, in the order GetIncomingLinkIDsToNode returns them, that
		/// is both active in the topology and valid in the output. It sets upstreamID to that link
		/// and returns true; otherwise upstreamID stays -1 and the method returns false.
		/// </summary>
		private bool GetUpstreamElementID(int scenarioID, int pumpID, out int upstreamID)
		{
			IScenario scen = (IScenario)FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			// Must run before the FieldCache read below, so the active flag comes from this
			// scenario's alternative.
			InitializeAlternativeFields(scen);

			upstreamID = -1;
			IDomainDataSetSearch domDataLink = (IDomainDataSetSearch)FLDResultDataConnection.DomainDataSet;
			var inLinks = domDataLink.GetIncomingLinkIDsToNode(pumpID);
			for (int x = 0; x < inLinks.Count; ++x)
			{
				if ((bool)base.FieldCache[IS_LINK_ACTIVE_ID].GetValue(inLinks[x]) 
					&& FLDResultDataConnection.OutputReader(scenarioID).IsLinkValid(inLinks[x]))
				{
					upstreamID = inLinks[x];
					return true;
				}
			}
			return false;
		}

		private double GetPumpResult(DWOutputReader reader, int elementID, int scenarioID, int timeStep, PumpResultFields pumpField)
		{
			return reader.NodeResults.GetDoublePumpResult(timeStep, elementID, pumpField);
		}

		private double[] GetPumpResultsOverTime(DWOutputReader reader, int elementID, int scenarioID, PumpResultFields pumpField)
		{
			return reader.NodeResults.GetDoublePumpResultOverTime(elementID, pumpField);
			
		}

		/// <summary>
		/// Each request checks this once, and every direct-result branch depends on it.
		/// </summary>
		private bool HasDirectPumpResults(DWOutputReader reader)
		{
			return (reader.Header.Version >= 106);
		}
	}
}
