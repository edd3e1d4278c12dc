/*
 * Returns total flow out of an element, using a different source for each kind of element. Gravity
 * nodes read the output directly. Boundaries combine their outflow with positive inflows from
 * incoming lateral, flapgate and pump links. Catchments add the rational flow from the GVF
 * catchment broker to their local fixed loads. Weirs reuse the BasicFlowResults flow of their
 * first outgoing link. Other elements and other field names give NaN.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.Melrevik.Domain
{
	public class StormFlowOutResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
        public StormFlowOutResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection) : base(resultDataConnection, "FlowOutResults")
        {		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

			if (outputReader.IsOpen())
			{
                switch(fieldTypeName)
                {
                    case "FlowOutResults_TotalFlowOut":
                        // Gravity nodes are tested first, so an ID valid as a node never reaches
                        // the boundary, catchment or weir branches.
                        if(outputReader.IsGravityNodeValid(elementID))
							return outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName);
                        if(outputReader.IsBoundaryValid(elementID))
                        {
							double boundaryOutflow = outputReader.GetDoubleResult(timeStep, ElementResultType.Boundary, elementID, fieldTypeName);
							double upstreamLateralFlow = SumOfUpstreamLateralFlowsIntoOutlet(elementID, scenarioID, timeStep);
							// Upstream lateral flow is added only when it exceeds the boundary
							// outflow; otherwise the outflow alone is returned. For example,
							// outflow 2 with laterals 5 gives 7, while outflow 5 with laterals 2
							// gives 5.
							if (upstreamLateralFlow > boundaryOutflow)
								return boundaryOutflow + upstreamLateralFlow;
							else
								return boundaryOutflow;
                        }
                        else if (base.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.CatchmentElementManager)
                        {
                            // The broker registered as GVFCatchmentResults must be a
                            // GVFCatchmentRecordDataBroker, or the cast throws. Its rational flow
                            // is requested without a time step argument.
                            GVFCatchmentRecordDataBroker gvfCatchmentDataBroker = (GVFCatchmentRecordDataBroker)this.ResultDataConnection.ResultRecordDataBroker("GVFCatchmentResults");
                            double gvfCalculatedRationalFlow = (double)gvfCatchmentDataBroker.GetValue(elementID, scenarioID, "GVFCatchmentResults_CatchmentRationalFlow");

                            double localWWF = ComputeLocalTotalOfWWFForElement(elementID, (int)DomainElementType.CatchmentElementManager);
                            return gvfCalculatedRationalFlow + localWWF;    
                        }
                        else if(ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Weir)
                        {
                            // Only the first outgoing link counts, so a weir with several outgoing
                            // links reports the flow of whichever link the search lists first; a
                            // weir with none gives NaN.
                            HmIDCollection outgoingLinkIDs = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetOutcomingLinkIDsFromNode(elementID);

                            if(outgoingLinkIDs.Count > 0)
                            {
                                IResultRecordDataBroker basicFlowResultsDataBroker = this.ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
                                return (double)basicFlowResultsDataBroker.GetValue(outgoingLinkIDs[0], scenarioID, "BasicFlowResults_Flow", timeStep);
                            }
                            else
                                return double.NaN;

                        }
                        else
                            return double.NaN;
                }

			}

			return double.NaN;
		}

		/// <summary>
		/// Sums lateral inflow results at the time step over incoming links that are lateral links,
		/// flapgate conduits or pumps. Other link types add nothing, and so do NaN, zero or
		/// negative values. The total is in cubic feet per second.
		/// </summary>
		private double SumOfUpstreamLateralFlowsIntoOutlet(int outfallID, int scenarioID, int activeTimeStep)
		{
			double totalUpstreamLateralFlow = 0;
			IDomainDataSetSearch outfallSearch = (IDomainDataSetSearch)this.ResultDataConnection.DomainDataSet;
			IDomainElementManager lateralManager = this.ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.LateralLinkElementManager);
			IResultTimeVariantField lateralInflowResults = (IResultTimeVariantField)lateralManager.ResultField("LateralInflowResults_TotalLateralInflow", "LateralInflowResults");
			((IUnitizedField)lateralInflowResults).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
			HmIDCollection upstreamLinks = outfallSearch.GetIncomingLinkIDsToNode(outfallID);
			for (int i = 0; i < upstreamLinks.Count; i++)
			{
				int upstreamLink = upstreamLinks[i];
				int elementType = this.ResultDataConnection.DomainDataSet.DomainElementTypeID(upstreamLink);
				if(elementType == (int)DomainElementType.LateralLinkElementManager || elementType == (int)DomainElementType.ConduitFlapgate || elementType == (int)DomainElementType.PumpElementManager)
				{
                    double lateralFlow = (double)lateralInflowResults.GetValue(upstreamLink, scenarioID, activeTimeStep);
					if (!double.IsNaN(lateralFlow) && lateralFlow > 0)
						totalUpstreamLateralFlow += lateralFlow;
				}
			}
			return totalUpstreamLateralFlow;
		}

        /// <summary>
        ///     Establish whether there are any local WWF for this element
        /// </summary>
        /// <param name="elementID">Element we're testing</param>
        /// <param name="domainElementTypeID">Element type</param>
        /// <returns>Total of "Fixed" loads, or 0 if none found</returns>
        public double ComputeLocalTotalOfWWFForElement(int elementID, int domainElementTypeID)
        {
            double totalWWF = 0;

            IDomainElementManager typeManager = ResultDataConnection.DomainDataSet.DomainElementManager(domainElementTypeID);
            IField inflowListCountField = typeManager.DomainElementField("InflowListCount", "InfiltrationAndInflow");
            // The count field bounds the loop, and the inflow list is indexed by position from 0
            // to count − 1.
            int numberInflows = (int)inflowListCountField.GetValue(elementID);

            if (numberInflows > 0)
            {
                IField inflowListField = typeManager.DomainElementField("InflowList", "InfiltrationAndInflow");
                ICollectionFieldListManager collection = (ICollectionFieldListManager)inflowListField.GetValue(elementID);

                for (int i = 0; i < numberInflows; i++)
                {
                    IField inflowTypeField = collection.Field("InflowType");
                    // The inflow type is read at entry index i, the same index used for that
                    // entry's fixed load.
                    InflowTypeEnum inflowType = (InflowTypeEnum)inflowTypeField.GetValue(i);

                    // currently only fixed loads produce WWF
                    if (inflowType == InflowTypeEnum.FixedLoadType)
                    {
                        IField fixedLoadWWFfield = collection.Field("FixedLoadType_FixedLoad");

                        ((IUnitizedField)fixedLoadWWFfield).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

                        double val = (double)fixedLoadWWFfield.GetValue(i); 
                        // Values of zero or less are skipped, so loads of 0.4, −0.1 and 0.2 total
                        // 0.6.
                        if (val > 0)
                        {
                            totalWWF += val;
                        }

                    }
                }
            }

            return totalWWF;
        }

	}
}
