/*
 * Reads gravity node and boundary flow and volume results for one scenario from that scenario's
 * gravity output reader. GetValue returns one value at a requested time step, and
 * GetValuesOverTime returns a series laid out on the connection's uber time steps. An outfall that
 * the output lists as neither a gravity node nor a boundary gets its total volume in from the
 * FlowSummaryResults total hydrograph volume of its incoming links. Two readers are handled: an
 * EPS reader that holds a hydrologic series, and a single-result reader that is read at step 0.
 * Fields that GetValuesOverTime does not handle go to the base broker.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Support.Support;
using System;
using System.Linq;

namespace Syrofen.Calculations.Zendadex.Domain
{
    public class SewerGravityNodeRecordDataBroker : GravityNodeRecordDataBroker
    {
        //Constructors
        public SewerGravityNodeRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
          : base(resultDataConnection)
        { }

        /// <summary>
        /// Returns double.NaN when the reader is closed, when the time step has no hydrologic step,
        /// when the element is unknown, or when the field is not one of the three handled below.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The connection gives a wrapper for the scenario, and the wrapper then gives the
            // actual reader.
            IGravityOutputReaderWrapper outputWrapper = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputWrapper.GetOutputReaderFor(scenarioID);

            if (!outputReader.IsOpen())
            {
                return double.NaN;
            }

            ZendadexResultDataConnection zendadexRDC = this.ResultDataConnection as ZendadexResultDataConnection;
            
            // The caller's time step is mapped onto the reader's hydrologic step index, and -1
            // means no hydrologic step matches it. This check also runs for single-result readers,
            // which then read step 0 anyway.
            int translatedHydrologicTimeStepIndex = zendadexRDC.GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);
            if (translatedHydrologicTimeStepIndex == -1)
            {
                return double.NaN;
            }

            // Gravity nodes are checked before boundaries, so an ID that is valid as both is read
            // with the gravity node index map.
            if (outputReader.IsGravityNodeValid(elementID))
            {
                // The header turns the element ID into its position in the reader's node arrays.
                // The EPS path takes this position, while GetDoubleResult on the single-result
                // path takes the element ID.
                int index = (int)outputReader.Header.GravityNodeIdToIndexMap[elementID];
                switch (fieldTypeName)
                {
                    //Sewer Reader fields
                    case SewerGravityResultFieldStrings.Static.GVFGravityNodeResults_TotalFlowOut:
                    // Flow in and flow out share one path, and the result column comes from
                    // CalculateResultFieldIndex using the field name.
                    case SewerGravityResultFieldStrings.Static.GVFGravityNodeResults_TotalFlowIn:
                        if (outputReader is SewerGravityEPSOutputReader)
                            return ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.GravityNodeDoubleResultAt(translatedHydrologicTimeStepIndex, index,
                                outputReader.CalculateResultFieldIndex(ElementResultType.GravityNode, fieldTypeName), false);
                        // For a reader that is not EPS, the value is read from result set 0, the
                        // only set such an output has.
                        return ((SewerGravityOutputReader)outputReader).GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
                    case SewerGravityResultFieldStrings.Static.GVFGravityNodeResults_TotalVolumeIn:
                        // Total volume in is read only from EPS output. Otherwise the break leads
                        // to NaN at the end of the method.
                        if (outputReader is SewerGravityEPSOutputReader)
                            return ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.GravityNodeDoubleResultAt(translatedHydrologicTimeStepIndex, index,
                                outputReader.CalculateResultFieldIndex(ElementResultType.GravityNode, fieldTypeName), false);
                        break;
                }
            }
            else if (outputReader.IsBoundaryValid(elementID))
            {
                // Boundaries have their own index map, separate from the gravity node map.
                int index = (int)outputReader.Header.BoundaryNodeIdToIndexMap[elementID];
                switch (fieldTypeName)
                {
                    //Sewer Reader fields
                    case SewerGravityResultFieldStrings.Static.GVFGravityNodeResults_TotalFlowOut:
                    case SewerGravityResultFieldStrings.Static.GVFGravityNodeResults_TotalFlowIn:
                        if (outputReader is SewerGravityEPSOutputReader)
                            return ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.BoundaryNodeDoubleResultAt(translatedHydrologicTimeStepIndex, index,
                                outputReader.CalculateResultFieldIndex(ElementResultType.Boundary, fieldTypeName), false);
                        return ((SewerGravityOutputReader)outputReader).GetDoubleResult(0, ElementResultType.Boundary, elementID, fieldTypeName);
                    case SewerGravityResultFieldStrings.Static.GVFGravityNodeResults_TotalVolumeIn:
                        if (outputReader is SewerGravityEPSOutputReader)
                            return ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.BoundaryNodeDoubleResultAt(translatedHydrologicTimeStepIndex, index,
                                outputReader.CalculateResultFieldIndex(ElementResultType.Boundary, fieldTypeName), false);
                        break;
                }
            }
            else if (IsBoundaryElementOutfall(elementID) && fieldTypeName == SewerGravityResultFieldStrings.Static.GVFGravityNodeResults_TotalVolumeIn)
            {
                // An outfall that is neither a gravity node nor a boundary in the output gets its
                // total volume in from the upstream link sum.
                return GetTotalVolumeInAtTimeForBoundaryElementOutfall(elementID, scenarioID, outputReader, timeStep);
            }
            // Reached by unhandled fields, by total volume in on a single-result reader, and by
            // elements that match no branch.
            return double.NaN;
        }

        /// <summary>
        /// For the three flow and volume fields on an EPS reader, reads the whole hydrologic series
        /// once and then picks one entry for each uber time step.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper outputWrapper = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputWrapper.GetOutputReaderFor(scenarioID);

            if (!outputReader.IsOpen())
            {
                return NaNDoubleArray(scenarioID);
            }


            // A single-result output has one value, so the array holds just GetValue at step 0 and
            // does not match the uber time step count.
            if (!(outputReader is SewerGravityEPSOutputReader))
            {
                //just return a single value regardless of no. time steps as we have single output file
                double[] singleValueArray = new double[1];
                singleValueArray[0] = (double)GetValue(elementID, scenarioID, fieldTypeName, 0);
                return singleValueArray;
            }


            // Only these three fields are served here, and every other field goes to the base
            // broker below.
            if (fieldTypeName == SewerGravityResultFieldStrings.Static.GVFGravityNodeResults_TotalFlowOut ||
                fieldTypeName == SewerGravityResultFieldStrings.Static.GVFGravityNodeResults_TotalFlowIn ||
                fieldTypeName == SewerGravityResultFieldStrings.Static.GVFGravityNodeResults_TotalVolumeIn)
            {
                if (outputReader is SewerGravityEPSOutputReader)
                {
                    // The uber time steps set the length of the result, and each uber step is then
                    // mapped to a hydrologic step.
                    double[] timeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
                    int numberOfTimeSteps = timeSteps.Length;
                    double[] returnArray = new double[numberOfTimeSteps];

                    int numberOfHydraulicTimeSteps = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;
                    double[] hydraulicResults = null;

                    if (outputReader.IsGravityNodeValid(elementID))
                    {
                        int index = (int)outputReader.Header.GravityNodeIdToIndexMap[elementID];
                        
                        // Reads the node's full series for the requested field column.
                        hydraulicResults = ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.GravityNodeDoubleResults(index,
                            outputReader.CalculateResultFieldIndex(ElementResultType.GravityNode, fieldTypeName), false);
                    }
                    else if (outputReader.IsBoundaryValid(elementID))
                    {
                        int index = (int)outputReader.Header.BoundaryNodeIdToIndexMap[elementID];

                        hydraulicResults = ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.BoundaryNodeDoubleResults(index,
                            outputReader.CalculateResultFieldIndex(ElementResultType.Boundary, fieldTypeName), false);
                    }
                    else if (IsBoundaryElementOutfall(elementID) && fieldTypeName == SewerGravityResultFieldStrings.Static.GVFGravityNodeResults_TotalVolumeIn)
                    {
                        // The outfall sum is already laid out per time step, so it is returned
                        // without the uber-to-hydrologic mapping below.
                        return GetTotalVolumeInOverTimeForBoundaryElementOutfall(elementID, scenarioID, outputReader);
                    }

                    // Null here means the element matched no branch, or it is an outfall being
                    // asked for a field other than total volume in.
                    if (hydraulicResults == null)
                    {
                        return NaNDoubleArray(scenarioID);
                    }

                    for (int i = 0; i < numberOfTimeSteps; i++)
                    {
                        // Example: with five uber steps that map to 0, -1, 1, -1 and 2, the result
                        // is r0, NaN, r1, NaN, r2. Any uber step without a hydrologic step becomes
                        // NaN.
                        int hydroTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydrologicTimeStepIndexFromUberTimeStepIndex(scenarioID, i);
                        if (hydroTimeStep == -1)
                        {
                            returnArray[i] = double.NaN;
                        }
                        else
                        {
                            returnArray[i] = hydraulicResults[hydroTimeStep];
                        }
                    }
                    return returnArray;
                }
                else
                {
                    return NaNDoubleArray(scenarioID);
                }
            }
            else
            {
                return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
            }
        }

        /// <summary>
        /// True only for BoundaryCondition or Headwall elements whose BoundaryConditionType value
        /// equals Outfall. The field is looked up under the "BoundaryCondition" name for both
        /// managers.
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

        /// <summary>
        /// Adds up the total hydrograph volume at the given time step over the outfall's incoming
        /// links.
        /// </summary>
        private double GetTotalVolumeInAtTimeForBoundaryElementOutfall(int elementID, int scenarioID, IGravityOutputReader outputReader, int timeStep)
        {
            HmIDCollection upstreamElements = new HmIDCollection();
            HmIDCollection incomingLinks = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);
            // The output header names the conduit just downstream of the node, and that conduit is
            // left out of the sum.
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
                    linkElementType = (DomainElementType)(ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID));
                    // A link counts only if it is not the downstream conduit and its type is not
                    // ConduitElementManager.
                    if ((linkID != downstreamConduitId) && (DomainElementType.ConduitElementManager != linkElementType))
                    {
                        // Add an upstream element for results
                        upstreamElements.Add(linkID);
                        newIncomingLinksCount++;
                    }
                }
            }

            double totalVolume = 0.0;
            foreach(int upstreamElementId in upstreamElements)
            {
                // The FlowSummaryResults broker is looked up again on each pass through the loop.
                IResultRecordDataBroker dataBroker = ResultDataConnection.ResultRecordDataBroker("FlowSummaryResults");
                double value = (double)dataBroker.GetValue(upstreamElementId, scenarioID, "FlowSummaryResults_TotalHydrographVolume", timeStep);
                // NaN values are skipped, so missing data on one link does not spoil the sum.
                // Example: link volumes of 5, NaN and 3 give 8. With no qualifying links the
                // result is 0.0.
                if (!double.IsNaN(value))
                {
                    totalVolume = totalVolume + value;
                }
            }

            return totalVolume;
        }

        /// <summary>
        /// Builds the series version of the outfall sum, using the same link filter as the
        /// single-step version above.
        /// </summary>
        private double[] GetTotalVolumeInOverTimeForBoundaryElementOutfall(int elementID, int scenarioID, IGravityOutputReader outputReader)
        {
            HmIDCollection upstreamElements = new HmIDCollection();
            HmIDCollection incomingLinks = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);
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
                    linkElementType = (DomainElementType)(ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID));
                    if ((linkID != downstreamConduitId) && (DomainElementType.ConduitElementManager != linkElementType))
                    {
                        // Add an upstream element for results
                        upstreamElements.Add(linkID);
                        newIncomingLinksCount++;
                    }
                }
            }

            // Add up all the results for each time step that we found
            double[] totalResults = new double[NaNDoubleArray(scenarioID).Length];

            foreach(int upstreamElementId in upstreamElements)
            {
                IResultRecordDataBroker dataBroker = ResultDataConnection.ResultRecordDataBroker("FlowSummaryResults");
                double[] values = (double[])dataBroker.GetValuesOverTime(upstreamElementId, scenarioID, "FlowSummaryResults_TotalHydrographVolume");
                // A link's series is skipped only when it is empty or its first entry is NaN. NaN
                // entries later in the series are still added, and the series is read for every
                // index of totalResults.
                if (values.Length > 0 && !(double.IsNaN(values[0])))
                {
                    for (int i = 0; i < totalResults.Length; ++i)
                    {
                        totalResults[i] = totalResults[i] + values[i];
                    }
                }
            }

            return totalResults;
        }

    }
}
