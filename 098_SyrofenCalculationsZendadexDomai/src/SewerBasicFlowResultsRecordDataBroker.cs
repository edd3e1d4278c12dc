using System;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Pressure.NumericalEngine;

namespace Syrofen.Calculations.Zendadex.Domain
{
    /// <summary>
    /// Result broker for the "BasicFlowResults" record: answers link flow for gravity conduits,
    /// diversion links, lateral links and pressure pipes, and returns NaN when no result applies.
    /// </summary>
    [Serializable]
    public class SewerBasicFlowResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase, IHydrologicResultsDataBroker
    {
        /// <summary>
        /// Topology fields are looked up once here so that the lateral link leaf node search does
        /// not resolve them again on every call.
        /// </summary>
        readonly IField m_StartNodeIDField;
        readonly IField m_StopNodeIDField;

        public SewerBasicFlowResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection, "BasicFlowResults")
        {
            m_StartNodeIDField = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager)
                                                     .DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");

            m_StopNodeIDField = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager)
                                                    .DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
        }

        /// <summary>
        /// Tries conduit, then diversion link, then lateral link, then pressure pipe, and the first
        /// match wins. Any field other than "BasicFlowResults_Flow" ends in NaN.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);

            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            // Opens the results on demand. When the scenario has no results the reader stays
            // closed and the method returns NaN.
            if (StormSewerResultDataConnection.HasResults(scenarioID) && !outputReader.IsOpen())
                StormSewerResultDataConnection.Open(scenarioID);

            if (outputReader.IsOpen())
            {
                //StormSewer Conduit
                if (outputReader.IsConduitValid(elementID))
                {
                    int translatedIndex = (int)outputReader.Header.ConduitIdToIndexMap[elementID];

                    if (fieldTypeName == "BasicFlowResults_Flow")
                    {
                        if (outputReader is SewerGravityEPSOutputReader)
                        {
                            //we need to do a distinction for the EPS - where we need to do some overflow dominant weirdness
                            var conduit = ResultDataConnection as ZendadexResultDataConnection;
                            // The caller's time step is translated to a hydrologic step index. -1
                            // means there is no matching hydrologic step, so the method returns
                            // NaN rather than reading out of range.
                            int hydrologicTimeStepIndex = conduit.GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);
                            if (hydrologicTimeStepIndex == -1)
                                return double.NaN;

                            // The EPS reader keeps conduit flow in its hydrologic series, so it is
                            // read there and not through GetDoubleResult.
                            return ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.ConduitDoubleResultAt(
                                hydrologicTimeStepIndex,
                                translatedIndex,
                                outputReader.CalculateResultFieldIndex(ElementResultType.Conduit, fieldTypeName),
                                false);
                        }
                        // Non-EPS readers take the time step as given, with no translation.
                        return outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);
                    }
                }
                //Short conduits
                else if (outputReader.IsDiversionLinkValid(elementID))
                {
                    int translatedIndex = (int)outputReader.Header.DiversionLinkIdToIndexMap[elementID];

                    if (fieldTypeName == "BasicFlowResults_Flow")
                    {
                        if (outputReader is SewerGravityEPSOutputReader)
                        {
                            //we need to do a distinction for the EPS - where we need to do some overflow dominant weirdness
                            var conduit = ResultDataConnection as ZendadexResultDataConnection;
                            int hydrologicTimeStepIndex = conduit.GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);
                            if (hydrologicTimeStepIndex == -1)
                                return double.NaN;

                            return ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.DiversionLinkDoubleResultAt(hydrologicTimeStepIndex,
                                translatedIndex,
                                outputReader.CalculateResultFieldIndex(ElementResultType.DiversionLink, fieldTypeName));
                        }
                        return outputReader.GetDoubleResult(timeStep, ElementResultType.DiversionLink, elementID, fieldTypeName);
                    }
                }

                //lateral links are a whole case in and of themselves
                else if (outputReader.IsLateralLinkValid(elementID))
                {
                    int translatedIndex = (int)outputReader.Header.LateralIdToIndexMap[elementID];

                    if (fieldTypeName == "BasicFlowResults_Flow")
                    {
                        // An EPS lateral link has no flow series of its own. Its flow is the total
                        // flow out of its leaf node.
                        if (outputReader is SewerGravityEPSOutputReader)
                        {
                            //lateral links have geolocated top nodes! so we need to see if either the start or top node is a leaf node and then use that node
                            var trueNodeID = this.GetLateralLinksRealLeafNodeID(elementID);
                            // A value of zero or less means no leaf node was found from the
                            // topology fields.
                            if (trueNodeID <= 0)
                                return double.NaN;

                            IResultRecordDataBroker flowOutRecordBroker = ResultDataConnection.ResultRecordDataBroker("FlowOutResults");
                            return (double)flowOutRecordBroker.GetValue(trueNodeID, scenarioID, "FlowOutResults_TotalFlowOut", timeStep);
                        }
                        return outputReader.GetDoubleResult(timeStep, ElementResultType.LateralLink, elementID, fieldTypeName);
                    }
                    else
                        return double.NaN;
                }
                else
                {
                    //so the pressure results are the only option left right now, so ask these:
                    PressureResultsReader presResults = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);

                    // The pressure reader can be null or lack this link, and in that case the
                    // method falls through to NaN.
                    if (presResults != null && presResults.LinkIDExists(elementID.ToString()))
                    {
                        IResultRecordDataBroker idaoPipeBroker = ResultDataConnection.ResultRecordDataBroker("IdahoPipeResults");

                        double gpmFlow = (double)idaoPipeBroker.GetValue(elementID, scenarioID, "IdahoPipeResults_PipeDischarge", timeStep);
                        // Pressure pipe discharge is stored in GPM and converted to CFS, so all
                        // element types report flow in CFS.
                        return Unit.CFS.ConvertFrom(gpmFlow, Unit.GPM);
                    }
                }
            }

            // Reached for a closed reader, for an element that matches no type, or for a conduit
            // or diversion link queried with a field other than flow.
            return Double.NaN;
        }

        /// <summary>
        /// Assumes an EPS reader, because the cast below throws for any other reader type. Pressure
        /// pipes and unknown elements get a NaN array.
        /// </summary>
        public override Array GetValuesOverHydrologicTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);

            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (StormSewerResultDataConnection.HasResults(scenarioID) && !outputReader.IsOpen())
                StormSewerResultDataConnection.Open(scenarioID);

            if (outputReader.IsOpen())
            {
                if (fieldTypeName == "BasicFlowResults_Flow")
                {
                    //StormSewer Conduit
                    if (outputReader.IsConduitValid(elementID))
                    {
                        int translatedIndex = (int)outputReader.Header.ConduitIdToIndexMap[elementID];
                        return ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.ConduitDoubleResults(
                            translatedIndex,
                            outputReader.CalculateResultFieldIndex(ElementResultType.Conduit, fieldTypeName),
                            false);
                    }
                    //Short conduits
                    if (outputReader.IsDiversionLinkValid(elementID))
                    {
                        int translatedIndex = (int)outputReader.Header.DiversionLinkIdToIndexMap[elementID];
                        return ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.DiversionLinkDoubleResults(
                            translatedIndex,
                            outputReader.CalculateResultFieldIndex(ElementResultType.DiversionLink, fieldTypeName));
                    }
                    //lateral links need special attention
                    if(outputReader.IsLateralLinkValid(elementID))
                    {
                        var trueNodeID = this.GetLateralLinksRealLeafNodeID(elementID);
                        if (trueNodeID <= 0)
                            return NaNDoubleArray(scenarioID);

                        IResultRecordDataBroker flowOutRecordBroker = ResultDataConnection.ResultRecordDataBroker("FlowOutResults");
                        // The flow-out broker is expected to implement
                        // IHydrologicResultsDataBroker, and the cast throws if it does not.
                        return (double[])((IHydrologicResultsDataBroker)flowOutRecordBroker).GetValuesOverHydrologicTime(trueNodeID, scenarioID, "FlowOutResults_TotalFlowOut");
                    }
                }
                else
                    return NaNDoubleArray(scenarioID);
            }
            else
                return NaNDoubleArray(scenarioID);

            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Performance method to get a collection of element IDs with their corresponding results from one scenario.
        /// </summary>
        /// <remarks>
        /// This method does very little.  It simply iterates over the id collection, and for each id, calls the singular method with that id.
        /// </remarks>
        public override Syrofen.Support.Support.IHmIDToObjectDictionary GetValuesOverHydrologicTime(HmIDCollection elementIDs, int scenarioID, string fieldTypeName)
        {
            IHmIDToObjectDictionary results = new HmIDToObjectHashtable(elementIDs.Count);

            foreach (int elementID in elementIDs)
            {
                results[elementID] = this.GetValuesOverHydrologicTime(elementID, scenarioID, fieldTypeName);
            }

            return results;
        }

        /// <summary>
        /// Returns one value per uber time step. Non-EPS readers give a single-element array taken
        /// from step 0.
        /// </summary>
        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);

            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (StormSewerResultDataConnection.HasResults(scenarioID) && !outputReader.IsOpen())
                StormSewerResultDataConnection.Open(scenarioID);

            if (outputReader.IsOpen())
            {
                //if we aren't the zendadex EPS - then we have no TS to actually try and look these values up in now, so just use the approach in resultRecordDataBrokerBase
                if (!(outputReader is SewerGravityEPSOutputReader))
                    return new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };

                if (fieldTypeName == "BasicFlowResults_Flow" && outputReader is SewerGravityEPSOutputReader)
                {
                    //we need the output times to build the return array appropriately
                    double[] outputTimesInSeconds = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
                    int numberSteps = outputTimesInSeconds.Length;

                    //and build this to return
                    double[] values = NewValuesOverTimeArray(numberSteps);

                    int numberHydrologicSteps = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydrologicTimeSteps;

                    double[] hydrologicConduitHydrographs = null;
                    // Diversion links are checked before conduits, so an ID valid for both is read
                    // as a diversion link.
                    if (outputReader.IsDiversionLinkValid(elementID) || outputReader.IsConduitValid(elementID))
                    {
                        if (outputReader.IsDiversionLinkValid(elementID))
                        {
                            //we can read the hydrologic values for this node only, and only do calcs with the real node
                            int translatedIndex = (int)outputReader.Header.DiversionLinkIdToIndexMap[elementID];
                            hydrologicConduitHydrographs = ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.DiversionLinkDoubleResults(translatedIndex, outputReader.CalculateResultFieldIndex(ElementResultType.DiversionLink, fieldTypeName));
                        }
                        else if (outputReader.IsConduitValid(elementID))
                        {
                            //we can read the hydrologic values for this node only, and only do calcs with the real node
                            int translatedIndex = (int)outputReader.Header.ConduitIdToIndexMap[elementID];
                            hydrologicConduitHydrographs = ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.ConduitDoubleResults(translatedIndex, outputReader.CalculateResultFieldIndex(ElementResultType.Conduit, fieldTypeName), false);
                        }

                        if (hydrologicConduitHydrographs == null)
                            return NaNDoubleArray(scenarioID);

                        // Each uber step is mapped to its hydrologic index. Steps with no
                        // hydrologic counterpart get NaN, so the array always has numberSteps
                        // entries.
                        for (int i = 0; i < numberSteps; i++)
                        {
                            //we want to move things to the correct location, since the uber-timestep information may not be the same as the local hydraulic timesteps - so look it up
                            int correctIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydrologicTimeStepIndexFromUberTimeStepIndex(scenarioID, i);
                            if (correctIndex == -1)
                                values[i] = double.NaN;
                            else
                                values[i] = hydrologicConduitHydrographs[correctIndex];
                        }
                    }
                    else
                    {
                        if (outputReader.IsLateralLinkValid(elementID))
                        {
                            //lateral links have geolocated top nodes! so we need to see if either the start or top node is a leaf node and then use that node
                            var trueNodeID = this.GetLateralLinksRealLeafNodeID(elementID);
                            if (trueNodeID <= 0)
                                return NaNDoubleArray(scenarioID);

                            //and run the flow out stuff
                            IResultRecordDataBroker flowOutRecordBroker = ResultDataConnection.ResultRecordDataBroker("FlowOutResults");
                            // The leaf node's broker returns its own time series unchanged, so its
                            // length follows that broker.
                            return (double[])flowOutRecordBroker.GetValuesOverTime(trueNodeID, scenarioID, "FlowOutResults_TotalFlowOut");
                        }
                        else
                        {
                            //so the pressure results are the only option left right now, so ask these:
                            PressureResultsReader presResults = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);

                            if (presResults != null && presResults.LinkIDExists(elementID.ToString()))
                            {
                                IResultRecordDataBroker idaoPipeBroker = ResultDataConnection.ResultRecordDataBroker("IdahoPipeResults");
                                hydrologicConduitHydrographs = (double[])idaoPipeBroker.GetValuesOverTime(elementID, scenarioID, "IdahoPipeResults_PipeDischarge");

                                // The data is converted in place from GPM to CFS. It is returned
                                // without uber step mapping because the pressure broker already
                                // aligned the steps.
                                for (int i = 0; i < hydrologicConduitHydrographs.Length; i++)
                                {
                                    double gpmFlow = hydrologicConduitHydrographs[i];
                                    hydrologicConduitHydrographs[i] = Unit.CFS.ConvertFrom(gpmFlow, Unit.GPM);
                                }

                                //obviously, we don't need to do translations for the idahopipes - we already do them during the load results process
                                return hydrologicConduitHydrographs;
                            }
                            else
                            {
                                // hydrologicConduitHydrographs is still null on this path, so the
                                // method always returns a NaN array here.
                                if (hydrologicConduitHydrographs == null)
                                    return NaNDoubleArray(scenarioID);

                                for (int i = 0; i < numberSteps; i++)
                                {
                                    //we want to move things to the correct location, since the uber-timestep information may not be the same as the local hydraulic timesteps - so look it up
                                    int correctIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetLocalPressureTimeStepIndexFromUberTimeStepIndex(scenarioID, elementID, i);

                                    if (correctIndex == -1)
                                        values[i] = double.NaN;
                                    else
                                        values[i] = hydrologicConduitHydrographs[correctIndex];
                                }

                            }
                        }
                    }

                    return values;
                }
                else
                    return NaNDoubleArray(scenarioID);
            }
            else
                return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Returns the 'true' leaf node id for a lateral link, this method exists because lateral links have 
        /// an HMI start&stop node, and they also have a leaf node start&stop - and the leaf nodes don't lie
        /// </summary>
        private int GetLateralLinksRealLeafNodeID(int lateralLinkID)
        {
            // Zero stands for no node. Any field value that is missing or not an int leaves the
            // zero in place.
            int startNodeID = 0;
            int stopNodeID = 0;

            var start = m_StartNodeIDField.GetValue(lateralLinkID);
            if (start != null && (start is int))
                startNodeID = (int)start;

            var stop = m_StopNodeIDField.GetValue(lateralLinkID);
            if (stop != null && (stop is int))
                stopNodeID = (int)stop;

            //now, one of these if the start/stop node of the lateral link, the other will be geolocated...
            //so choose that one
            if (startNodeID <= 0)
                return stopNodeID;

            // If the start node is itself a leaf node, the stop node is taken. Otherwise the start
            // node is taken.
            if ((int)DomainElementType.LeafNodeManager == base.ResultDataConnection.DomainDataSet.DomainElementTypeID(startNodeID))
                return stopNodeID;

            return startNodeID;
        }
    }
}
