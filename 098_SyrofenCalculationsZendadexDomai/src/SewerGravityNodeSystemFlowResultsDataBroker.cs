using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Calculations.Zendadex.Domain
{
    /// <summary>
    /// Reads SystemFlowResults fields from the static gravity output, summing upstream links for
    /// outfalls and handling headwalls by their boundary type.
    /// </summary>
    public class SewerGravityNodeSystemFlowResultsDataBroker : StormSewerResultRecordDataBrokerBase
    {
        //Constructors
        public SewerGravityNodeSystemFlowResultsDataBroker(IResultDataConnection resultDataConnection)
          : base(resultDataConnection, "SystemFlowResults")
        { }

        /// <summary>
        /// Results always come from step 0 of the static output; the timeStep argument is not used
        /// in reading.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper outputWrapper = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputWrapper.GetOutputReaderFor(scenarioID);
            int domainElementTypeID = this.StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

            if (outputReader.IsOpen())
            {
                // The outfall test comes before the headwall branch, so a headwall set up as an
                // outfall is summed upstream and never dispatched by its type.
                if (IsBoundaryElementOutfall(elementID))
                {
                    return SumUpstreamInfiltrationResultsFromOutfallBoundaryElement(elementID, scenarioID, outputReader, fieldTypeName);
                }
                if (domainElementTypeID == (int)StormSewerDomainElementType.Headwall)
                {
                    // HeadwallBoundaryType is read from the derived result field and decides which
                    // kind of output element holds the headwall's result.
                    IField headWallBoundaryTypeField = this.StormSewerResultDataConnection.DomainDataSet.DomainElementManager((int)StormSewerDomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                    HeadwallNetworkBoundaryType boundaryType = (HeadwallNetworkBoundaryType)headWallBoundaryTypeField.GetValue(elementID);
                    switch (boundaryType)
                    {
                        case HeadwallNetworkBoundaryType.Grate:
                        case HeadwallNetworkBoundaryType.OutletStructure:
                            return outputReader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
                        case HeadwallNetworkBoundaryType.BoundaryNode:
                            return outputReader.GetDoubleResult(0, ElementResultType.Boundary, elementID, fieldTypeName);
                        case HeadwallNetworkBoundaryType.Pond:
                            {
                                object pondIDObject = this.StormSewerResultDataConnection.DomainDataSet.DomainElementManager((int)StormSewerDomainElementType.Headwall).DomainElementField("Physical_UpstreamPondID", "Physical").GetValue(elementID);
                                int pondID = 0;
                                // The pond ID counts only if the field holds a boxed int; null or
                                // any other type leaves it at 0, and then the result is NaN.
                                if ((pondIDObject != null) && (pondIDObject is int))
                                {
                                    pondID = (int)pondIDObject;
                                }
                                if (pondID > 0)
                                {
                                    return outputReader.GetDoubleResult(0, ElementResultType.GravityNode, pondID, fieldTypeName);
                                }
                            }
                            break;
                        case HeadwallNetworkBoundaryType.Unknown:
                            return double.NaN;
                    }
                    return double.NaN;
                }
                if (outputReader.IsGravityNodeValid(elementID))
                {
                    switch (fieldTypeName)
                    {
                        //Sewer3 Results
                        case "SystemFlowResults_SystemAdditionalInfiltration":
                        case "SystemFlowResults_SystemInfiltration":
                        case "SystemFlowResults_SystemInflow":
                        case "SystemFlowResults_SystemKnownFlow":
                        case "SystemFlowResults_SystemPopulation":
                        case "SystemFlowResults_SystemServiceArea":
                        case "SystemFlowResults_SystemTotalInfiltration":
                        case "SystemFlowResults_SystemAdjustedPopulation":
                        // The listed cases and default share one branch, so any field name is
                        // passed to the reader unchanged.
                        default:
                            return outputReader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
                    }
                }
                else if (outputReader.IsBoundaryValid(elementID))
                {
                    switch (fieldTypeName)
                    {
                        //Sewer3 Results
                        case "SystemFlowResults_SystemAdditionalInfiltration":
                        case "SystemFlowResults_SystemInfiltration":
                        case "SystemFlowResults_SystemInflow":
                        case "SystemFlowResults_SystemKnownFlow":
                        case "SystemFlowResults_SystemPopulation":
                        case "SystemFlowResults_SystemServiceArea":
                        case "SystemFlowResults_SystemTotalInfiltration":
                        case "SystemFlowResults_SystemAdjustedPopulation":
                        default:
                            return outputReader.GetDoubleResult(0, ElementResultType.Boundary, elementID, fieldTypeName);
                    }
                }
                else if (outputReader.IsConduitValid(elementID))
                {
                    switch (fieldTypeName)
                    {
                        //Sewer3 Results
                        case "SystemFlowResults_SystemAdditionalInfiltration":
                        case "SystemFlowResults_SystemInfiltration":
                        case "SystemFlowResults_SystemInflow":
                        case "SystemFlowResults_SystemKnownFlow":
                        case "SystemFlowResults_SystemPopulation":
                        case "SystemFlowResults_SystemServiceArea":
                        case "SystemFlowResults_SystemTotalInfiltration":
                        case "SystemFlowResults_SystemAdjustedPopulation":
                        default:
                            return outputReader.GetDoubleResult(0, ElementResultType.Conduit, elementID, fieldTypeName);
                    }
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// An EPS reader gives no time series for these fields; the switch only breaks, so the NaN
        /// array is returned.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper outputWrapper = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen())
            {
                // A static reader yields a single value even when the scenario has several time
                // steps.
                if (!(outputReader is SewerGravityEPSOutputReader))
                {
                    //just return a single value regardless of no. time steps as we have single output file
                    double[] singleValueArray = new double[1];
                    singleValueArray[0] = (double)GetValue(elementID, scenarioID, fieldTypeName, 0);
                    return singleValueArray;
                }

                switch (fieldTypeName)
                {
                    //Sewer3 Results
                    case "SystemFlowResults_SystemAdditionalInfiltration":
                    case "SystemFlowResults_SystemInfiltration":
                    case "SystemFlowResults_SystemKnownFlow":
                    case "SystemFlowResults_SystemPopulation":
                    case "SystemFlowResults_SystemServiceArea":
                    case "SystemFlowResults_SystemTotalInfiltration":
                    case "SystemFlowResults_SystemAdjustedPopulation":
                    case "SystemFlowResults_SystemInflow":
                        break;
                }
            }
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Adds the given field over the outfall's incoming links, with the same exclusions as the
        /// gravity node broker.
        /// </summary>
        private double SumUpstreamInfiltrationResultsFromOutfallBoundaryElement(int elementID, int scenarioID, IGravityOutputReader outputReader, string fieldName)
        {
            HmIDCollection upstreamElements = new HmIDCollection();
            HmIDCollection incomingLinks = ((IDomainDataSetSearch)this.ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);
            int downstreamConduitId = ((GravityOutputHeaderReader)outputReader.Header).GetNodeDownstreamConduitId(elementID);

            // Remove the pseudo outfall conduit from my results...
            int linkID = 0;
            DomainElementType linkElementType;
            int newIncomingLinksCount = 0;
            if (incomingLinks.Count > 0)
            {
                for (int i = 0; i < incomingLinks.Count; i++)
                {
                    linkID = incomingLinks[i];
                    linkElementType = (DomainElementType)(this.ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID));
                    if ((linkID != downstreamConduitId) && (DomainElementType.ConduitElementManager != linkElementType))
                    {
                        // Add an upstream element for results
                        upstreamElements.Add(linkID);
                        newIncomingLinksCount++;
                    }
                }
            }

            double totalVolume = 0.0;
            foreach (int upstreamElementId in upstreamElements)
            {
                // Unlike the volume sums, NaN values are not skipped here, so one NaN upstream
                // result makes the total NaN.
                totalVolume = totalVolume + (double)this.GetValue(upstreamElementId, scenarioID, fieldName);
            }

            return totalVolume;
        }

        /// <summary>
        /// Same outfall test as in the gravity node broker: a boundary condition or headwall whose
        /// BoundaryConditionType equals Outfall.
        /// </summary>
        private bool IsBoundaryElementOutfall(int nodeID)
        {
            int domainElementType = this.ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID);
            if ((DomainElementType.BoundaryCondition == (DomainElementType)domainElementType) || (DomainElementType.Headwall == (DomainElementType)domainElementType))
            {
                IField boundaryConditionType = this.ResultDataConnection.DomainDataSet.DomainElementManager(domainElementType).DomainElementField("BoundaryConditionType", "BoundaryCondition");
                if ((int)boundaryConditionType.GetValue(nodeID) == (int)BoundaryConditionTypeEnum.Outfall)
                {
                    return true;
                }
            }

            return false;
        }

    }
}
