/*
 * Maps an element to the element whose subnetwork results apply, and reports whether that element
 * is a node, for the base GravitySubnetworkRecordDataBroker. The checks run in a fixed order:
 * known gravity nodes, then conduits and diversion links, then gutter, outlet and, last, catchment
 * lookups. An element matched by an earlier output check never reaches the type checks. The gutter
 * element manager and stop-node field are fetched on first use and cached for later calls.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
	public class GVFSubnetworkRecordDataBroker : GravitySubnetworkRecordDataBroker
	{
		private const int GutterElementTypeID = 10;
		private const int OutletElementTypeID = 5;
		private const int CatchmentElementTypeID = 6;
		private const int HydrologicAlternativeTypeID = 7;

		private IField m_gutterStopIdField = null;
		private Syrofen.Domain.IDomainElementManager m_gutterElementManager = null;

		public GVFSubnetworkRecordDataBroker(MelrevikResultDataConnection resultDataConnection) :
			base(resultDataConnection)
		{
		}

		protected override void GetConnectedSubNetworkElementId(int scenarioID, int elementID, 
			out int connectedSubNetworkElementID, out bool isNode)
		{
			Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper outputWrapper = (StormSewer.OutputReader.IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			Calculations.StormSewer.OutputReader.GravityOutputReaderBase reader = outputWrapper.GetOutputReaderFor(scenarioID);

			// By default the element maps to itself and is not a node; only some branches change
			// these.
			connectedSubNetworkElementID = elementID;
			isNode = false;

			if (reader.IsGravityNodeValid(elementID))
				isNode = true;
			else if (reader.IsConduitValid(elementID) || reader.IsDiversionLinkValid(elementID))
				isNode = false;
			else if (ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) ==
				GutterElementTypeID)
			{
				isNode = true;
				// A gutter maps to its topology stop node, treated as a node; the stored ID must
				// be a boxed int.
				connectedSubNetworkElementID = (int)this.GutterStopIdField.GetValue(elementID);
			}
			else if (ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == 
				OutletElementTypeID)
			{
				connectedSubNetworkElementID = elementID;
			}
			else
			{
				// Anything unmatched is treated as a catchment; a non-catchment or an unset
				// outflow node gives ID 0.
				isNode = true;
				// use the catchment's outflow node
				connectedSubNetworkElementID = GetCatchmentOutflowNodeId(elementID, scenarioID);
			}
		}

		private int GetCatchmentOutflowNodeId(int catchmentId, int scenarioId)
		{
			// Reads the outflow node from the hydrologic alternative this scenario uses, and
			// returns 0 when the element is not a catchment or the value is null.
			if (ResultDataConnection.DomainDataSet.DomainElementTypeID(catchmentId) ==
				CatchmentElementTypeID)
			{
				IScenario scenario = (IScenario)
					this.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioId);

				int spmOutflowAltId = scenario.AlternativeID(HydrologicAlternativeTypeID);
				IField fld = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Hydrologic_OutflowNode",
					HydrologicAlternativeTypeID,
					CatchmentElementTypeID, spmOutflowAltId);

				object outfallIdObject = fld.GetValue(catchmentId);

				return outfallIdObject == null ? 0 : (int)outfallIdObject;
			}

			return 0;
		}

		private IField GutterStopIdField
		{
			get
			{
				// Created on first use and reused by every later call on this broker, whatever the
				// scenario.
				if (this.m_gutterStopIdField == null)
				{
					m_gutterStopIdField = this.GutterElementManager.DomainElementField(
								"HMITopologyStopNodeID", "HMIDataSetTopology");
				}

				return m_gutterStopIdField;
			}
		}

		private Syrofen.Domain.IDomainElementManager GutterElementManager
		{
			get
			{
				if (m_gutterElementManager== null)
					m_gutterElementManager = this.StormSewerResultDataConnection.
							DomainDataSet.DomainElementManager(
								GutterElementTypeID);

				return m_gutterElementManager;
			}
		}

	}
}
