/*
 * Reads Flow Summary results for gravity sewer elements out of the scenario's gravity output
 * reader. A series is built only for the total hydrograph volume under an EPS reader, and each
 * uber time step is mapped onto a hydrologic time step. A single value comes either from the
 * dynamic hydrologic results or as wet weather flow plus infiltration. Outfall boundaries have no
 * direct results, so their values are summed from the filtered incoming links. Over time, that sum
 * becomes a cumulative volume built from each link's BasicFlowResults flow multiplied by the
 * hydrologic time step in seconds.
 */
using System;
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Zendadex.Domain
{
    public class SewerGravityNodeFlowSummaryResultsDataBroker : StormSewerResultRecordDataBrokerBase
    {
        #region Constructors
        /// <summary>
        /// The record name given to the base matches the prefix of every field name this broker
        /// compares against.
        /// </summary>
        public SewerGravityNodeFlowSummaryResultsDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "FlowSummaryResults")
        {
        }

        #endregion
        #region Public Functions

        /// <summary>
        /// Returns one value per uber time step, with NaN where a step has no hydrologic
        /// counterpart. A non-EPS reader gives a single-element array, and a closed reader gives
        /// the NaN array for the scenario.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            var readerWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(
                scenarioID);

            GravityOutputReaderBase outputReader = readerWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen())
            {
                // A non-EPS result has no time series, so the single value at step 0 is wrapped in
                // a one-element array.
                if (!(outputReader is SewerGravityEPSOutputReader))
                {
                    return new[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
                }
                // The uber time steps set the output length, while outFlow is indexed by
                // hydrologic step, so the two are aligned in the loop below.
                double[] yrDurationTotalFlowSeriesUber = ((ZendadexResultDataConnection)this.ResultDataConnection).UberTimeStepsInSeconds(scenarioID);

                int UberTimeStepCount = yrDurationTotalFlowSeriesUber.Length;

                double[] resultValues = new double[UberTimeStepCount];

                int hydroTimeSteps = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydrologicTimeSteps;

                double[] outFlow=null;

                // Only the total hydrograph volume fills outFlow. Total sanitary flow returns NaN
                // at once, and any other field name leaves outFlow null, which also ends in NaN.
                switch (fieldTypeName)
                {
                    case "FlowSummaryResults_TotalSanitaryFlow":
                        return NaNDoubleArray(scenarioID);
                    case "FlowSummaryResults_TotalHydrographVolume":
                        // Conduits are checked before gravity nodes and boundaries here, which is
                        // the reverse of the order used in GetValue.
                        if (outputReader.IsConduitValid(elementID))
                        {
                            int conduitIndex = (int)outputReader.Header.ConduitIdToIndexMap[elementID];
                            outFlow = ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.ConduitDoubleResults(conduitIndex, outputReader.CalculateResultFieldIndex(ElementResultType.Conduit, fieldTypeName), false);
                        }
                        else if (outputReader.IsGravityNodeValid(elementID))
                        {
                            int nodeIndex = (int)outputReader.Header.GravityNodeIdToIndexMap[elementID];
                            outFlow = ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.GravityNodeDoubleResults(nodeIndex, outputReader.CalculateResultFieldIndex(ElementResultType.GravityNode, fieldTypeName), false);
                        }
                        else if (outputReader.IsBoundaryValid(elementID) && !IsBoundaryElementOutfall(elementID).HasValue)
                        {
                            int boundaryIndex = (int)outputReader.Header.BoundaryNodeIdToIndexMap[elementID];
                            outFlow = ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.BoundaryNodeDoubleResults(boundaryIndex, outputReader.CalculateResultFieldIndex(ElementResultType.Boundary, fieldTypeName), false);
                        }
                        else if (IsBoundaryElementOutfall(elementID).HasValue)
                        {
                            // The cumulative series is returned directly because it is already
                            // laid out per step and needs none of the time step mapping below.
                            return GetCumVolumeOverTimeForOutfallBoundaryElement(elementID, scenarioID, outputReader);
                        }

                        break;
                }
                // The element matched no result category, so the caller gets the scenario's NaN
                // array rather than an empty one.
                if (outFlow == null)
                {
                    return NaNDoubleArray(scenarioID);
                }

                for (int timeStep = 0; timeStep < UberTimeStepCount; timeStep++)
                {
                    // For example, if uber step 3 maps to hydrologic index 1, resultValues[3]
                    // becomes outFlow[1]. A step that maps to -1 falls between hydrologic outputs
                    // and becomes NaN.
                    int outflowTimeStep = ((ZendadexResultDataConnection)this.StormSewerResultDataConnection).GetHydrologicTimeStepIndexFromUberTimeStepIndex(scenarioID, timeStep);

                    if (outflowTimeStep == -1)
                    {
                        resultValues[timeStep] = double.NaN;
                        continue;
                    }
                    resultValues[timeStep] = outFlow[outflowTimeStep];
                }

                return resultValues;
            }

            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Resolves one value at a time step, which is first translated to a hydrologic index.
        /// Elements are tried in this order: gravity node, outfall boundary, other boundary,
        /// conduit. Anything unmatched, or a closed reader, gives NaN.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            var readerWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(
                scenarioID);

            GravityOutputReaderBase outputReader = readerWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen())
            {
                var zendadexResultDataConnection = ResultDataConnection as ZendadexResultDataConnection;

                int hydrologicTimeStepIndex =
                    zendadexResultDataConnection.GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);

                // A -1 index means the requested step has no hydrologic result, so every element
                // type returns NaN.
                if (hydrologicTimeStepIndex == -1)
                    return double.NaN;

                if (outputReader.IsGravityNodeValid(elementID))
                {
                    int nodeIndex = (int)outputReader.Header.GravityNodeIdToIndexMap[elementID];

                    // Hydrograph volume exists only in EPS dynamic results. A non-EPS reader falls
                    // through to the NaN after the field checks.
                    if (fieldTypeName == "FlowSummaryResults_TotalHydrographVolume")
                    {
                        if (outputReader is SewerGravityEPSOutputReader)
                        {
                            return ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.
                                GravityNodeDoubleResultAt(hydrologicTimeStepIndex,
                                                          nodeIndex,
                                                          outputReader.CalculateResultFieldIndex(
                                                              ElementResultType.GravityNode, fieldTypeName),
                                                          false);
                        }
                    }
                    else if (fieldTypeName == "FlowSummaryResults_TotalSanitaryFlow")
                    {
                        // Sanitary flow is read only from a non-EPS reader, and always at index 0,
                        // whatever time step was asked for.
                        if (outputReader is SewerGravityEPSOutputReader)
                        {
                            return double.NaN;
                        }
                        return outputReader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
                    }
                    else
                    {
                        // Every other field name on a gravity node, including total wet weather
                        // flow, is answered with wet weather flow plus infiltration at the
                        // hydrologic step.
                        var wwFlow = outputReader.GetDoubleResult(hydrologicTimeStepIndex, ElementResultType.GravityNode, elementID,
                                 "FlowSummaryResults_TotalWetWeatherFlow");

                        var infiltration = outputReader.GetDoubleResult(hydrologicTimeStepIndex, ElementResultType.GravityNode, elementID,
                                                   "SystemFlowResults_SystemTotalInfiltration");

                        return wwFlow + infiltration;
                    }
                    return double.NaN;
                }
                // Outfalls are tested before the generic boundary check, so an outfall that is
                // also a valid boundary is summed from its inflows.
                if (IsBoundaryElementOutfall(elementID).HasValue)
                {
                    return GetCumVolumeAtTimeForOutfallBoundaryElement(elementID, scenarioID, outputReader, fieldTypeName, timeStep);
                }
                if (outputReader.IsBoundaryValid(elementID))
                {
                    int boundaryIndex = (int)outputReader.Header.BoundaryNodeIdToIndexMap[elementID];

                    if (fieldTypeName == "FlowSummaryResults_TotalHydrographVolume")
                    {
                        if (outputReader is SewerGravityEPSOutputReader)
                        {
                            return ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.
                                BoundaryNodeDoubleResultAt(hydrologicTimeStepIndex,
                                                           boundaryIndex,
                                                           outputReader.CalculateResultFieldIndex(
                                                               ElementResultType.Boundary, fieldTypeName),
                                                           false);
                        }
                    }
                    else if (fieldTypeName == "FlowSummaryResults_TotalWetWeatherFlow")
                    {
                        // On a boundary only the wet weather field is combined with infiltration.
                        // Other fields are read directly below.
                        var wwFlow = outputReader.GetDoubleResult(hydrologicTimeStepIndex, ElementResultType.Boundary, elementID,
                                                  "FlowSummaryResults_TotalWetWeatherFlow");

                        var infiltration = outputReader.GetDoubleResult(hydrologicTimeStepIndex, ElementResultType.Boundary, elementID,
                                                   "SystemFlowResults_SystemTotalInfiltration");

                        return wwFlow + infiltration;
                    }
                    else
                    {
                        return outputReader.GetDoubleResult(hydrologicTimeStepIndex, ElementResultType.Boundary, elementID,
                                       fieldTypeName);
                    }
                    return double.NaN;
                    
                }

                // Conduits follow the same field rules as boundaries, but use the conduit index
                // map and result type.
                if (outputReader.IsConduitValid(elementID))
                {
                    int conduitIndex = (int)outputReader.Header.ConduitIdToIndexMap[elementID];
                    if (fieldTypeName == "FlowSummaryResults_TotalHydrographVolume")
                    {
                        if (outputReader is SewerGravityEPSOutputReader)
                        {
                            return ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.
                                ConduitDoubleResultAt(hydrologicTimeStepIndex,
                                                      conduitIndex,
                                                      outputReader.CalculateResultFieldIndex(
                                                          ElementResultType.Conduit, fieldTypeName),
                                                      false);
                        }
                    }
                    else if (fieldTypeName == "FlowSummaryResults_TotalWetWeatherFlow")
                    {
                        var wwFlow = outputReader.GetDoubleResult(hydrologicTimeStepIndex, ElementResultType.Conduit, elementID,
                                                  "FlowSummaryResults_TotalWetWeatherFlow");

                        var infiltration = outputReader.GetDoubleResult(hydrologicTimeStepIndex, ElementResultType.Conduit, elementID,
                                                   "SystemFlowResults_SystemTotalInfiltration");

                        return wwFlow + infiltration;
                    }
                    else
                    {
                        return outputReader.GetDoubleResult(hydrologicTimeStepIndex, ElementResultType.Conduit, elementID,
                                                            fieldTypeName);
                    }
                    return double.NaN;
                    
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Returns the outfall's element ID field when the node is an outfall or boundary condition
        /// element of Outfall type, and null otherwise. Callers test only HasValue.
        /// </summary>
        int? IsBoundaryElementOutfall(int nodeID)
        {
            int? returnValue = null;
            int domainID = ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID);
            if (domainID == (int)DomainElementType.OutfallElementManager ||
                domainID == (int)DomainElementType.BoundaryCondition)
            {
                var domainTypeField =
                    ResultDataConnection.DomainDataSet.DomainElementManager(domainID).DomainElementField(
                        "BoundaryConditionType", "BoundaryCondition");

                var boundaryType = (BoundaryConditionTypeEnum)domainTypeField.GetValue(nodeID);

                if (boundaryType == BoundaryConditionTypeEnum.Outfall)
                {
                    var elementIDField =
                    ResultDataConnection.DomainDataSet.DomainElementManager(domainID).DomainElementField(
                        "BoundaryElementType_ElementID", "BoundaryCondition");
                    // If the field holds null, unboxing to int? gives null, so the node is treated
                    // as not being an outfall.
                    returnValue = (int?)elementIDField.GetValue(nodeID);
                }

            }
            return returnValue;
        }

        /// <summary>
        /// Collects the links that flow into an outfall boundary. The link that the output header
        /// reports as the node's downstream conduit is dropped, and so is any link of Pipe type. An
        /// element with no incoming links gives an empty collection.
        /// </summary>
        HmIDCollection GetInflowsIDsToBoundaryElement(int elementID, int scenarioID, IGravityOutputReader outputReader)
        {
            HmIDCollection incomingLinkIDs = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);
            var filteredIncomingLinkIDs = new HmIDCollection();
            int outBoundaryDownstreamConduitID = ((GravityOutputHeaderReader)outputReader.Header).GetNodeDownstreamConduitId(elementID);
            int incomingLinkID = 0;
            DomainElementType incomingLinkDomainType;
            int incomingLinkIndex = 0;
            if (incomingLinkIDs.Count > 0)
            {
                for (int index = 0; index < incomingLinkIDs.Count; index++)
                {
                    incomingLinkID = incomingLinkIDs[index];                    
                    incomingLinkDomainType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(incomingLinkID);
                    if (incomingLinkID != outBoundaryDownstreamConduitID && incomingLinkDomainType != DomainElementType.Pipe)
                    {
                        filteredIncomingLinkIDs.Add(incomingLinkID);
                        incomingLinkIndex++;
                    }         
                }         

            }
            return filteredIncomingLinkIDs;
        }

        /// <summary>
        /// Sums the same field at the same time step over the filtered inflow links. Each link goes
        /// back through GetValue and is normally resolved as a conduit. With no links the sum is 0.
        /// </summary>
        double GetCumVolumeAtTimeForOutfallBoundaryElement(int elementID, int scenarioID, IGravityOutputReader outputReader, string fieldName, int timeStep)
        {
            double hydrologicTimeStepInSeconds = GetHydrologicIncrementInSecs(scenarioID);
            var incomingLinkIDs = GetInflowsIDsToBoundaryElement(elementID, scenarioID, outputReader);
            double sumInflow = 0;
            foreach (var incomingLinkID in incomingLinkIDs)
            {
                sumInflow += (double)this.GetValue(incomingLinkID, scenarioID, fieldName, timeStep);
            }
            return sumInflow;
        }

        /// <summary>
        /// Builds a running cumulative volume per step, summed over links. For example, with a 60 s
        /// increment and one link with flows [1, NaN, 2], the result is [60, 60, 180], and a second
        /// link's cumulative values are added on top.
        /// </summary>
        double[] GetCumVolumeOverTimeForOutfallBoundaryElement(int elementID, int scenarioID, IGravityOutputReader outputReader)
        {
            double hydrologicTimeStepInSeconds = GetHydrologicIncrementInSecs(scenarioID);
            var incomingLinkIDs = GetInflowsIDsToBoundaryElement(elementID, scenarioID, outputReader);
            // The output length is taken from the scenario's NaN array, so it matches the other
            // series this broker returns. Each inflow array must be at least this long.
            int arrayLength = NaNDoubleArray(scenarioID).Length;
            var cumVolumeArray = new double[arrayLength];
            // Link flows come from the BasicFlowResults broker, since this record holds no flow
            // series for links.
            var flowBroker = this.ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
            foreach (var incomingLinkID in incomingLinkIDs)
            {
                var inflowArray = (double[])flowBroker.GetValuesOverTime(incomingLinkID, scenarioID, "BasicFlowResults_Flow");
                double totalVolume = 0;
                for (int timeStep = 0; timeStep < cumVolumeArray.Length; timeStep++)
                {
                    // A NaN step adds no volume but still carries the running total forward, so
                    // the curve never drops.
                    if (!double.IsNaN(inflowArray[timeStep]))
                    {
                        totalVolume += inflowArray[timeStep] * hydrologicTimeStepInSeconds;
                    }
                    cumVolumeArray[timeStep] += totalVolume;
                }
            }
            return cumVolumeArray;
        }

        /// <summary>
        /// Reads the hydrologic time step from the scenario's IxsalioProductEngine calculation
        /// options and returns it in seconds.
        /// </summary>
        double GetHydrologicIncrementInSecs(int scenarioID)
        {
            var modelScenarioManager = ResultDataConnection.DomainDataSet.ScenarioManager;
            var scenario = modelScenarioManager.Element(scenarioID) as IScenario;

            int calcOptionID = scenario.CalculationOptionsID("IxsalioProductEngine");

            var calcOptnsManager = ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager(
                "IxsalioProductEngine");

            var time = calcOptnsManager.CalculationOptionsField("EpsType_HydrologicTimeStep") 
                as IUnitizedField;

            // The working unit is set before the value is read, so GetValue returns seconds; for
            // example, a five minute step gives 300.
            time.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

            double timeStepInSecs = (double)time.GetValue(calcOptionID);

            return timeStepInSecs;

        }

        #endregion
    }
}
