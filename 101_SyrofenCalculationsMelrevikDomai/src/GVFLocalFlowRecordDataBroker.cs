/*
 * Resolves a local-flow result for a node, with special rules for headworks elements and a general
 * node-or-boundary lookup for everything else. For headworks, a system-flow boundary returns its
 * known flow input. Other headworks boundary types read a gravity node, boundary or upstream pond
 * result at time step 0, or return NaN. Remaining elements, and headworks whose boundary type
 * matches no case, read the requested time step from gravity node results, or else from boundary
 * results under a suffixed field name.
 */
using System;
using System.Data;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.Melrevik.Domain
{
	public class GVFLocalFlowRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		/// <summary>
		/// Element type IDs compared with DomainElementTypeID to choose the branch.
		/// </summary>
		private const int HeadworksElementTypeID = 800;
		private const int OutletElementTypeID = 5;

		public GVFLocalFlowRecordDataBroker(MelrevikResultDataConnection resultDataConnection) : 
			base(resultDataConnection, "GVFLocalFlowResults")
		{
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase reader = outputWrapper.GetOutputReaderFor(scenarioID);
			bool readerHasResults = reader.IsOpen();

			// With the output closed nothing is read, not even input fields.
			if (!readerHasResults)
			{
				return Double.NaN;
			}

			int elementType = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

			if (elementType == HeadworksElementTypeID)
			{
				// A system-flow boundary answers with its known flow input field rather than an
				// output result.
				if (IsBoundaryElementOutfall(elementID))
				{
					IField knownFlowInHyetograph = ResultDataConnection.DomainDataSet.DomainElementManager(
						HeadworksElementTypeID).DomainElementField("SystemFlows_KnownFlow",
						"SystemFlows");
					return knownFlowInHyetograph.GetValue(elementID);
				}

				// check to see whether it is a boundary link
				IField boundaryTypeField = ResultDataConnection.DomainDataSet.DomainElementManager(
					HeadworksElementTypeID).ResultField(
				"HeadwallBoundaryType",
				"HeadwallNodeDerivedResults");

				// The derived boundary type decides which output record holds the flow; every case
				// here reads time step 0.
				switch ((HeadwallNetworkBoundaryType)boundaryTypeField.GetValue(elementID))
				{
					case HeadwallNetworkBoundaryType.Unknown:
					case HeadwallNetworkBoundaryType.LiftStation:
						return reader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
					case HeadwallNetworkBoundaryType.SystemFlow:
						return reader.GetDoubleResult(0, ElementResultType.Boundary, elementID, fieldTypeName);
					case HeadwallNetworkBoundaryType.PumpStation:
						object upstreamPondIdValue = ResultDataConnection.DomainDataSet.DomainElementManager(
							HeadworksElementTypeID).DomainElementField(
							"Physical_UpstreamPondID", "Physical").GetValue(elementID);

						int pumpPondID = 0;
						// A null or non-int pond ID leaves pumpPondID at 0, which gives NaN.
						if (upstreamPondIdValue != null && upstreamPondIdValue is int)
						{
							pumpPondID = (int)upstreamPondIdValue;
						}
						if (pumpPondID > 0)
							return reader.GetDoubleResult(0, ElementResultType.GravityNode, pumpPondID, fieldTypeName);
						else
							return Double.NaN;
					case HeadwallNetworkBoundaryType.StreamRating:
						return Double.NaN;
					// Other boundary types leave the switch and fall through to the general lookup
					// below.
					default:
						break;
				}
			}

			if (reader.IsGravityNodeValid(elementID))
			{
				return reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName);
			}
			else if (reader.IsBoundaryValid(elementID))
			{
				// Boundary results use a suffixed name, so a field "X" is read as "X_Outfall".
				return reader.GetDoubleResult(timeStep, ElementResultType.Boundary, elementID, fieldTypeName + "_Outfall");
			}
			else
			{
				return Double.NaN;
			}
		}

		/// <summary>
		/// True only for outlet or headworks elements whose BoundaryConditionType equals the
		/// SystemFlow value; that field value must be a boxed int.
		/// </summary>
		private bool IsBoundaryElementOutfall(int nodeID)
		{
			int elemTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID);
			bool isBoundary = elemTypeID == OutletElementTypeID ||
					 elemTypeID == HeadworksElementTypeID;

			if (isBoundary)
			{
				IField bdryTypeField = ResultDataConnection.DomainDataSet.DomainElementManager(elemTypeID).DomainElementField(
					"BoundaryConditionType", "BoundaryCondition");

				if ((int)bdryTypeField.GetValue(nodeID) == (int)HeadwallNetworkBoundaryType.SystemFlow)
					return true;
			}

			return false;
		}
	}
}
