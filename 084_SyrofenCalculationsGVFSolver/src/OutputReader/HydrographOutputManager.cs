using System;
using System.Collections;

using Syrofen.Support.Support;

namespace Syrofen.Calculations.GVFSolver.OutputReader
{
    /// Class Manager for writing results of a GVF Run with Hydrographs (HGS Extended). It provides methods
    /// to write results as well as methods for reading the results using HydrographOutputManager. The 
    /// corresponding output manager has methods for reading results one subnetwork at a time.
    public class HydrographOutputManager
    {
        private string m_binaryFileRootName;
        private Hashtable m_outputReaders = new Hashtable();
        private GVFNetwork m_gvfNetwork;
        private int m_numbOfHydrologyTimeSteps;
        private HmIDToObjectHashtable m_ElementIDToOutfallIDMap = new HmIDToObjectHashtable();

        /// Constructor
        public HydrographOutputManager(GVFNetwork network, string binaryFileRootName, int numbOfHydrologyTimeSteps)
        {
            m_gvfNetwork = network;
            m_binaryFileRootName = binaryFileRootName;
            m_numbOfHydrologyTimeSteps = numbOfHydrologyTimeSteps;

            m_ElementIDToOutfallIDMap = new HmIDToObjectHashtable();
        }

        /// Write subnetwork results during a Hydrograph (HGS Extended) GVF Run
        public void WriteSubnetworkResults(int subnetworkOutfallID, ArrayList sewerNodeIndicesInSubnetwork, 
            ArrayList pipeIndicesInSubnetwork, ArrayList outfallIndicesInSubnetwork, ArrayList diversionIndicesInSubnetwork)
        {
            HydrographSubnetworkResultsWriter resultsWriter = new HydrographSubnetworkResultsWriter(subnetworkOutfallID,
                        m_numbOfHydrologyTimeSteps, m_gvfNetwork, m_binaryFileRootName, sewerNodeIndicesInSubnetwork, 
                        pipeIndicesInSubnetwork, outfallIndicesInSubnetwork, diversionIndicesInSubnetwork);

            HmIDCollection[] elementIDListArray = resultsWriter.WriteResultsToFile();
            HmIDCollection nodeIDs = elementIDListArray[0];
            HmIDCollection pipeIDs = elementIDListArray[1];
            HmIDCollection boundaryIDs = elementIDListArray[2];
            HmIDCollection diversionIDs = elementIDListArray[3];

            //Update the element id to outfall id map...
            foreach (int nodeID in nodeIDs)
                m_ElementIDToOutfallIDMap.Add(nodeID, subnetworkOutfallID);

            foreach (int pipeID in pipeIDs)
                m_ElementIDToOutfallIDMap.Add(pipeID, subnetworkOutfallID);

            foreach (int outfallID in boundaryIDs)
                m_ElementIDToOutfallIDMap.Add(outfallID, subnetworkOutfallID);

            //Update diversion id map, but do not overwrite pipe ID to outfall id map (we are putting an empty 
            //diversion in the pipe list if there are bifurcations at a node with multiple outgoing links and the pipe id 
            // would be wrong
            foreach (int diversionID in diversionIDs)
            {
                if (!m_ElementIDToOutfallIDMap.Contains(diversionID))
                { 
                    m_ElementIDToOutfallIDMap.Add(diversionID, subnetworkOutfallID);
                }
            }
        }

        /// <summary>
        /// Returns one stored value, or NaN if the element has no results, the field name is
        /// unknown, or the element is not of the requested type. The validity checks must run
        /// before the reader call, because the reader's index lookup assumes the ID is present.
        /// </summary>
        public float GetFloatResult(int timeStepIndex, HydrographElementResultType elementResultType, 
                                                      int elementId, string resultFieldName)
        {
            // The index is the position of the value within the element's per-time-step record, as
            // the writer lays it out. Gravity node: 0 diverted out, 1 system, 2 fixed, 3 inflow, 4
            // total GVF inflow, 5 net total flow in. Conduit: 0 volume, 1 up+fixed, 2 fixed, 3 up,
            // 4 down. Boundary: 0 inflow volume, 1 loading flow, 2 local inflow, 3 RENDATIA. Diversion:
            // 0 flow.
            int resultFieldIndex = CalculateResultFieldIndex(elementResultType, resultFieldName);

            if (!IsElementValid(elementId))
                return float.NaN;

            if (resultFieldIndex == -1)
                return float.NaN;

            // Opens the subnetwork file on first use and reuses the cached reader after that.
            HydrographSubnetworkOutputReader outReader = GetOutputReaderFor(elementId);

            switch (elementResultType)
            {
                case HydrographElementResultType.GravityNode:
                    if (!IsGravityNodeValid(elementId))
                        return float.NaN;

                    return outReader.GravityNodeFloatResultAt(timeStepIndex, elementId, resultFieldIndex);
                case HydrographElementResultType.Conduit:
                    if (!IsConduitValid(elementId))
                        return float.NaN;

                    return outReader.ConduitFloatResultAt(timeStepIndex, elementId, resultFieldIndex);
               case HydrographElementResultType.Boundary:
                    if (!IsBoundaryNodeValid(elementId))
                        return float.NaN;

                    return outReader.BoundaryNodeFloatResultAt(timeStepIndex, elementId, resultFieldIndex);
                case HydrographElementResultType.DiversionLink:
                    if (!IsDiversionLinkValid(elementId))
                        return float.NaN;

                    return outReader.DiversionLinkFloatResultAt(timeStepIndex, elementId, resultFieldIndex);
                default: //shouldn't get here.
                    return float.NaN;
            }
        }

        /// For reading results of element at time
        public float[] GetFloatResultsAtTime(int timeStepIndex, HydrographElementResultType elementResultType, 
                                                      int elementId)
        {
            if (!IsElementValid(elementId))
                return new float[1];

            HydrographSubnetworkOutputReader outReader = GetOutputReaderFor(elementId);

            switch (elementResultType)
            {
                case HydrographElementResultType.GravityNode:
                    if (!IsGravityNodeValid(elementId))
                        return new float[1];

                    return outReader.GravityNodeFloatResultsAtTime(timeStepIndex, elementId);
                case HydrographElementResultType.Conduit:
                    if (!IsConduitValid(elementId))
                        return new float[1];

                    return outReader.ConduitFloatResultsAtTime(timeStepIndex, elementId);
                case HydrographElementResultType.Boundary:
                    if (!IsBoundaryNodeValid(elementId))
                        return new float[1];

                    return outReader.BoundaryNodeFloatResultsAtTime(timeStepIndex, elementId);
                //for this class, the diversion link results are specific to a time interval to morph
                //hydrographs and are not required.
                default: //shouldn't get here.
                    return new float[1];
            }
        }

        /// <summary>
        /// Each reader's Close also deletes its subnetwork file, so results cannot be read again
        /// after this call.
        /// </summary>
        public void Close()
        {
            //close each of the output readers...
            IDictionaryEnumerator outReaders = m_outputReaders.GetEnumerator();

            while (outReaders.MoveNext())
            {
                HydrographSubnetworkOutputReader hgOutReader = (HydrographSubnetworkOutputReader)outReaders.Value;
                hgOutReader.Close();
                m_outputReaders.Remove(hgOutReader);
                hgOutReader = null;
            }
        }

        public bool IsGravityNodeValid(int nodeId)
        {
            if (!IsElementValid(nodeId))
                return false;

            HydrographSubnetworkOutputReader outReader = GetOutputReaderFor(nodeId);

            return outReader.IsGravityNodeValid(nodeId);
        }

        public bool IsConduitValid(int conduitId)
        {
            if (!IsElementValid(conduitId))
                return false;

            HydrographSubnetworkOutputReader outReader = GetOutputReaderFor(conduitId);

            return outReader.IsConduitValid(conduitId);
        }

        public bool IsBoundaryNodeValid(int outfallId)
        {
            if (!IsElementValid(outfallId))
                return false;

            HydrographSubnetworkOutputReader outReader = GetOutputReaderFor(outfallId);

            return outReader.IsBoundaryNodeValid(outfallId);
        }

        public bool IsDiversionLinkValid(int diversionLinkId)
        {
            if (!IsElementValid(diversionLinkId))
                return false;

            HydrographSubnetworkOutputReader outReader = GetOutputReaderFor(diversionLinkId);

            return outReader.IsDiversionLinkValid(diversionLinkId);
        }

        /// <summary>
        /// An element is valid only if some earlier WriteSubnetworkResults call mapped it. This
        /// relies on subnetwork outfall IDs being greater than zero, since 0 is the "not found"
        /// value.
        /// </summary>
        public bool IsElementValid(int elementID)
        {
            int subnetworkOutfallID = GetSubnetworkIDForElementID(elementID);

            //subnetwork ID = zero indicates given element id does not have results
            return ( subnetworkOutfallID > 0 );
        }

        private int GetSubnetworkIDForElementID(int elementID)
        {
            int subnetworkOutfallID = 0;

            if (m_ElementIDToOutfallIDMap.Contains(elementID))
                subnetworkOutfallID = (int)m_ElementIDToOutfallIDMap[elementID];

            return subnetworkOutfallID;
        }

        /// Compute the index of the result field for each element... The HydrographSubnetworkOutputReader has the time steps
        /// for the hydrographs
        private int CalculateResultFieldIndex(HydrographElementResultType elementResultType, 
                                                      string resultFieldName)
        {
            // These indices must stay in step with the write order in
            // HydrographSubnetworkResultsWriter. Reordering the writes without updating this
            // switch silently returns the wrong series. Any name not listed here gives -1, which
            // callers turn into NaN.
            switch (resultFieldName)
            {
                //common - BasicVolumeResults...
                case "BasicVolumeResults_Volume":
                case "FlowSummaryResults_TotalHydrographVolume":
                    return 0;
                //common  - BasicFlowResults - 
                case "BasicFlowResults_Flow":
                case "FlowOutResults_TotalFlowOut":
                    {
                        // The same field name maps to a different slot per element type. For
                        // example, flow is the up+fixed slot (1) for a conduit, the total GVF
                        // inflow slot (4) for a gravity node, and the loading flow slot (1) for a
                        // boundary.
                        if (elementResultType == HydrographElementResultType.Conduit)
                            return 1;
                        else if (elementResultType == HydrographElementResultType.GravityNode)
                            return 4;
                        else if (elementResultType == HydrographElementResultType.Boundary)
                            return 1; 
                        else
                            return 0;
                    }
                case "EPSFixedFlow":
                    { //conduit only...
                        return 2;
                    }
                case "EPSFlowUp": //conduit only...
                    {//conduit only...
                     return 3;
                    }
                case "EPSFlowDown":    //conduit only..
                    {
                        return 4;
                    }
                // A diversion link record holds a single float, so its flow is always at index 0.
                case "GVFDivertedFlowResultsOut_DivertedFlowOut":
                case "EPSDivOutFlow": //node only
                    {
                        //common...
                        return 0;
                    }

                case "EPSInflow" : //Gravity Node only
                    {
                        return 3;
                    }
                case "EPSSystemFlow":  //GravityNode only
                    {
                        return 1;
                    }
                case "GVFGravityNodeResults_TotalFlowIn": //gravity node only..
                    {
                        return 5;
                    }
                case "BoundaryResults_LocalInflow":  //boundary only
                    {
                        return 2;
                    }
                case "EPSRendatia": //boundary only
                    {
                        return 3;
                    }
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Readers are keyed by subnetwork outfall ID, so each subnetwork file is opened at most
        /// once. An element with no mapping is looked up under 0.
        /// </summary>
        private HydrographSubnetworkOutputReader GetOutputReaderFor(int elementID)
        {
            int subnetworkOutfallID = GetSubnetworkIDForElementID(elementID);

            if( m_outputReaders.Contains(subnetworkOutfallID) )
                return ( HydrographSubnetworkOutputReader) m_outputReaders[subnetworkOutfallID];

            m_outputReaders.Add(subnetworkOutfallID, NewHydrographSubnetworkOutputReader(subnetworkOutfallID));

            return ( HydrographSubnetworkOutputReader) m_outputReaders[subnetworkOutfallID];
        }

	    private HydrographSubnetworkOutputReader NewHydrographSubnetworkOutputReader(int subnetworkOutfallID)
	    {
		    // The reader must derive the file name the same way the writer did, otherwise the file
		    // is not found.
		    string fileName = HydrographSubnetworkResultsWriter.
			    HydrographSubnetworkResultsFileName(subnetworkOutfallID, m_binaryFileRootName);

		    return new HydrographSubnetworkOutputReader(fileName);
	    }


        private int NumberOfHydrologicTimeSteps
        {
            get { return 100; }
        }
    }
}
