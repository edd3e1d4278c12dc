/*
 * Writes one subnetwork's hydrograph results to its own binary file and returns the IDs it wrote.
 * WriteResultsToFile runs the whole sequence once: a header of magic number, version, time-step
 * count, element counts and element IDs, then for every time step one float record per node,
 * conduit, boundary and diversion link in that order, then the magic number again before the
 * writer is closed. Records follow the same index lists used for the header IDs, which is what
 * lets a reader turn an ID into a record position. Afterwards the per-step arrays on the network
 * objects are set to null, so each instance serves for a single write.
 */
using System;
using System.Collections;
using System.IO;

using Syrofen.Support.Support;


namespace Syrofen.Calculations.GVFSolver.OutputReader
{
    /// <summary>
    /// Writes Hydrograph results on a per subnetwork basis. Used only temporarily and then transfers data over to
    /// HydrographOutputManager.
    /// </summary>
    public class HydrographSubnetworkResultsWriter
    {
        /// <summary>
        /// Written right after the magic number at the start of the header.
        /// </summary>
        private int m_versionNumber = 5; //This will allow backward compatibility, starts here...
        private int m_magicNumber = 12; //some unique number, could be anything...

        private BinaryWriter m_BinaryWriter;
        private FileStream m_fileStream;

        private GVFNetwork m_gvfNetwork;
        private int m_rootNodeID;
        private int m_NumberOfTimeSteps;

        private ArrayList m_sewerNodeIndices;

        /// <summary>
        /// Starts as the caller's pipe list; WriteHeader appends each diversion's pipe to it, and
        /// since the ArrayList is shared by reference, the caller's list grows too.
        /// </summary>
        private ArrayList m_allPipeIndices;
        /// <summary>
        /// The subset of m_allPipeIndices that gets conduit records, in header order; lateral pipes
        /// whose lateral flow is not needed are left out. Filled by WriteHeader and read by every
        /// conduit time-step pass.
        /// </summary>
        private ArrayList m_conduitIndices;
        private int[] m_pipeIDsInSubnetwork;
        private ArrayList m_outfallIndices;
        private string m_fileName;
        private ArrayList m_diversionLinkIndices = new ArrayList();

        /// Constructor
        public HydrographSubnetworkResultsWriter(int rootOutfallID, int numbOfTimeSteps, GVFNetwork network, 
            string rootFileName, ArrayList sewerNodeIndicesInSubnetwork, ArrayList pipeIndicesInSubnetwork, 
            ArrayList outfallIndicesInSubnetwork, ArrayList diversionIndicesInSubnetwork)
        {
            m_rootNodeID = rootOutfallID;
            m_NumberOfTimeSteps = numbOfTimeSteps;
            m_gvfNetwork = network;

            m_sewerNodeIndices = sewerNodeIndicesInSubnetwork;
            m_allPipeIndices = pipeIndicesInSubnetwork;
            m_outfallIndices = outfallIndicesInSubnetwork;
            m_diversionLinkIndices = diversionIndicesInSubnetwork;

            string fileNameWithPath = HydrographSubnetworkResultsFileName(rootOutfallID, rootFileName);
            m_fileName = fileNameWithPath;

            // File.Create replaces any existing file of the same name, so rewriting a subnetwork
            // starts from an empty file.
            m_fileStream = File.Create(m_fileName);

            m_BinaryWriter = new BinaryWriter(m_fileStream);
        }

        /// <summary>
        /// Example: root "run.out" and outfall 7 give "run_7.frc". Replace changes every ".out" in
        /// the string, and a root without ".out" comes back unchanged. HydrographOutputManager
        /// calls this same method to find the file for reading, so both sides agree on the name.
        /// </summary>
        public static string HydrographSubnetworkResultsFileName(int rootOutfallID, string rootFileName)
        {
            return rootFileName.Replace(".out", "_" + rootOutfallID.ToString() + ".frc");
        }

        /// <summary>
        /// Must run only once per instance: it closes the writer and clears the network's per-step
        /// arrays. The returned array holds node, conduit, boundary and diversion IDs at positions
        /// 0 to 3, the order HydrographOutputManager unpacks.
        /// </summary>
        public HmIDCollection[] WriteResultsToFile()
        {
            HmIDCollection[] array = new HmIDCollection[4];

            HmIDCollection  nodeIDsInSubnetwork = new HmIDCollection(m_sewerNodeIndices.Count);
            HmIDCollection pipeIDsInSubnetwork = new HmIDCollection();
            HmIDCollection outfallIDsInSubnetwork = new HmIDCollection(m_outfallIndices.Count);
            HmIDCollection diversionLinkIDsInSubnetwork = new HmIDCollection(m_diversionLinkIndices.Count);

            WriteHeader(ref nodeIDsInSubnetwork, ref pipeIDsInSubnetwork, ref outfallIDsInSubnetwork, 
                                                                      ref diversionLinkIDsInSubnetwork);
            m_pipeIDsInSubnetwork = pipeIDsInSubnetwork.ToArray();

            array[0] = nodeIDsInSubnetwork;
            array[1] = pipeIDsInSubnetwork;
            array[2] = outfallIDsInSubnetwork;
            array[3] = diversionLinkIDsInSubnetwork;

            // Records are grouped by step: all element types for step 0, then step 1, and so on,
            // so each step block has a fixed size set by the header counts: 6 floats per node, 5
            // per conduit, 4 per boundary and 1 per diversion.
            for (int tIndex = 0; tIndex < m_NumberOfTimeSteps; tIndex++)
            {
                WriteNodeResultsAtTime(tIndex);
                WriteConduitResultsAtTime(tIndex);
                WriteBoundaryNodeResultsAtTime(tIndex);
                WriteDiversionLinkResultsAtTime(tIndex);
            }

            WriteEOF();

            // Runs only after the last step and the trailer are written, because every step pass
            // above reads these arrays.
            RemoveArraysFromMemory();

            return array;
        }


        public string FileName
        {
            get { return m_fileName; }
        }

        /// <summary>
        /// The same value that opens the header closes the file; closing the BinaryWriter also
        /// closes m_fileStream.
        /// </summary>
        private void WriteEOF()
        {
            m_BinaryWriter.Write(m_magicNumber);

            m_BinaryWriter.Close();
        }

        /// <summary>
        /// Diversions are handled first because their pipes must join m_allPipeIndices before the
        /// conduit count is computed and written.
        /// </summary>
        private void WriteHeader(ref HmIDCollection nodeIDsInSubnetwork, ref HmIDCollection pipeIDsInSubnetwork,
                                              ref HmIDCollection outfallIDsInSubnetwork, ref HmIDCollection diversionLinkIDsInSubnetwork)
        {
         //save diversion links only.

          // They will be sorted in the same order by the Report Engine previously the diversions were packed together
          // at the end of the pipe list. 

            foreach (int divIndex in m_diversionLinkIndices)
            {
                GVFDiversion diversion = (GVFDiversion)m_gvfNetwork.DiversionList[divIndex];
                int diversionId = diversion.HmiID;

                diversionLinkIDsInSubnetwork.Add(diversionId);

                //Make sure the pipe is saved since it is considered part of the diversion split but does not
                //have any hydrographs
                if (diversion.PipeIndex > -1)
                {
                    // If the caller passed no pipe list, a new one is made that holds only the
                    // diversion pipes.
                    if (m_allPipeIndices == null)
                        m_allPipeIndices = new ArrayList();

                    m_allPipeIndices.Add(diversion.PipeIndex);
                }
            }

            //Unlike before, the pipes can be stored in arbitrary order since their ids are saved to file...
            //Lateral pipes are not included
            int numberOfPipesNotIncluded = 0;

            // A counting pass only, so the conduit count can go into the header before the IDs.
            // Example: 10 pipes, 2 of them lateral without needed lateral flow, give a count of 8
            // and later 8 IDs.
            foreach (int pipeIndex in m_allPipeIndices)
            {
                GVFConduit pipe = (GVFConduit)m_gvfNetwork.PipeList[pipeIndex];

                int condID = pipe.HmiID;

                if (pipe.IsLateral && !pipe.IsLateralFlowNeeded)
                   numberOfPipesNotIncluded += 1;
            }

            // Header layout, each value an int: magic number, version, time steps, conduit count,
            // node count, boundary count, diversion count; the ID lists then follow in that same
            // order of element types.
            m_BinaryWriter.Write(m_magicNumber);
            m_BinaryWriter.Write(m_versionNumber);

            m_BinaryWriter.Write(m_NumberOfTimeSteps);
            m_BinaryWriter.Write(m_allPipeIndices.Count - numberOfPipesNotIncluded);
            m_BinaryWriter.Write(m_sewerNodeIndices.Count);
            m_BinaryWriter.Write(m_outfallIndices.Count);
            m_BinaryWriter.Write(diversionLinkIDsInSubnetwork.Count);

            //now that we know how many pipes we will have in the output we can create the conduit indices.
            if (m_conduitIndices == null)
                m_conduitIndices = new ArrayList( m_allPipeIndices.Count - numberOfPipesNotIncluded);

            //Unlike before, the pipes can be stored in arbitrary order since their ids are saved to file...
            foreach (int pipeIndex in m_allPipeIndices)
            {
                // The counting pass's filter, inverted, so the number of IDs written matches the
                // count in the header; m_conduitIndices keeps this same order for the time-step
                // records.
                GVFConduit pipe = (GVFConduit)m_gvfNetwork.PipeList[pipeIndex];

                int condID = pipe.HmiID;

                if (!(pipe.IsLateral && !pipe.IsLateralFlowNeeded))
                {
                    pipeIDsInSubnetwork.Add(condID);
                    m_conduitIndices.Add(pipeIndex);
                    m_BinaryWriter.Write(condID);
                }
            }

            //save nodes next
            foreach (int nodeIndex in m_sewerNodeIndices)
            {
                // Node IDs follow m_sewerNodeIndices, the same order WriteNodeResultsAtTime walks,
                // so the nth ID belongs to the nth node record.
                GVFSewerNode gvfNode = (GVFSewerNode)m_gvfNetwork.SewerNodeList[nodeIndex];

                int nodeID = gvfNode.HmiID;

                nodeIDsInSubnetwork.Add(nodeID);

                m_BinaryWriter.Write(nodeID);
            }

            //save boundary nodes...
            foreach (int boundaryIndex in m_outfallIndices)
            {
                GVFBoundary boundaryNode = (GVFBoundary)m_gvfNetwork.OutfallList[boundaryIndex];

                int boundaryId = boundaryNode.HmiID;

                outfallIDsInSubnetwork.Add(boundaryId);

                m_BinaryWriter.Write(boundaryId);
            }

            //save diversions...
            foreach (int diversionLinkId in diversionLinkIDsInSubnetwork)
                m_BinaryWriter.Write(diversionLinkId);

        }

        /// <summary>
        /// A missing EPSDivOutFlow or EPSInflow series is written as 0, while EPSSystemFlow and
        /// EPSFixedFlow must be present for every node.
        /// </summary>
        private void WriteNodeResultsAtTime(int hydrologyTimeStepIndex)
        {
            int ind = hydrologyTimeStepIndex;
            int indM1 = 0;
            if (ind > 0)
            { 
                indM1 = ind - 1;
            }

            double deltaT = 0.0;
            {
                if (ind > 0)
                    deltaT = m_gvfNetwork.CalcOption.HydrologyTimeStep * 3600.0;
            }

            foreach (int nodeIndex in m_sewerNodeIndices)
            {
                GVFSewerNode gvfNode = (GVFSewerNode)m_gvfNetwork.SewerNodeList[nodeIndex];

                if (gvfNode.EPSDivOutFlow == null)
                {
                    m_BinaryWriter.Write(0f);
                }
                else
                {
                    m_BinaryWriter.Write( (float) gvfNode.EPSDivOutFlow[ind]);
                }

                m_BinaryWriter.Write((float)gvfNode.EPSSystemFlow[ind]);  // EpsSystemFlow[TimeStep]  -WRITE
                m_BinaryWriter.Write((float)gvfNode.EPSFixedFlow[ind]); //   EpsFixedFlow[TimeStep]  -WRITE
                if (gvfNode.EPSInflow != null)
                {
                    m_BinaryWriter.Write((float)gvfNode.EPSInflow[ind]);//WRITE   EpsInflow[TimeStep]
                }
                else
                {
                    m_BinaryWriter.Write(0f);//WRITE   EpsInflow[TimeStep]
                }


                //include PondInFlow in TotalGVF inflow for output
                double divFlow = 0.0;
                if (gvfNode.EPSDivOutFlow != null)
                {
                    divFlow = gvfNode.EPSDivOutFlow[ind];
                }
                // Example: system flow 5, fixed flow 2 and diverted flow 1 give 8 as the fifth
                // value of the record.
                double totalGVFInflow = gvfNode.EPSSystemFlow[ind] + gvfNode.EPSFixedFlow[ind] + divFlow;

                m_BinaryWriter.Write((float)totalGVFInflow);//TotalGVFInflow  -WRITE

                totalGVFInflow = gvfNode.EPSSystemFlow[ind] + gvfNode.EPSFixedFlow[ind] + divFlow;

                double inFlow = 0.0;
                if (gvfNode.EPSInflow != null)
                {
                    inFlow = gvfNode.EPSInflow[ind];
                }

                // Set the inflows (EPSInflow) only at Hydrologic time steps.
                // that is at t = 0, Hydro timestep, 2 * Hydro timestep, ....
                // However, RpEnginee interpolated this hydrograph so that the hourly hydrograph
                // values are zero at non-hydrologic time steps.
                double timeInSeconds = ind * m_gvfNetwork.CalcOption.HydrologyTimeStep;

                if (gvfNode.InputHydrographList != null)
                {
                    // Add up flows from input hydrographs to EPSInflow.  These hydrographs should have one
                    // hour time steps.
                    inFlow += GVFTools.getHydrographFlow(gvfNode.InputHydrographList, timeInSeconds);
                }
                // inFlow gathers EPSInflow, flow from any input hydrographs and the pattern and
                // unit inflow at this step; it is taken back out of the net value below.
                inFlow += GVFTools.getPatternAndUnitInFlow(gvfNode, timeInSeconds, m_gvfNetwork.CalcOption);

                // For a pond the sum starts from PondInFlow instead of system flow and adds
                // inFlow, KnownFlow, WWFlow and DWFlow, which the subtraction below cancels,
                // leaving PondInFlow + fixed + diverted; e.g. 4 + 2 + 1 = 7.
                if (gvfNode.IsPond)
                {
                    totalGVFInflow = gvfNode.PondInFlow[ind] + gvfNode.EPSFixedFlow[ind] + divFlow + inFlow + gvfNode.KnownFlow + gvfNode.WWFlow + gvfNode.DWFlow;
                }

                // Example for a non-pond node: total 8, inFlow 3, KnownFlow 0.5, WWFlow and DWFlow
                // 0 give a net value of 4.5.
                totalGVFInflow = totalGVFInflow - inFlow - gvfNode.KnownFlow - gvfNode.WWFlow - gvfNode.DWFlow;

                m_BinaryWriter.Write((float)totalGVFInflow); // // GVFGravityNodeResults_TotalFlowIn  - WRITE
            }
            
        }

        private void WriteConduitResultsAtTime(int hydrologyTimeStepIndex)
        {
            int ind = hydrologyTimeStepIndex;
            int indM1 = 0;
            if (ind > 0)
            {
                indM1 = ind - 1;
            }

            // deltaT stays 0 at step 0, so nothing is accumulated there; later it is
            // HydrologyTimeStep times 3600, e.g. 0.25 gives 900.
            double deltaT = 0.0;
            {
                if (ind > 0)
                    deltaT = m_gvfNetwork.CalcOption.HydrologyTimeStep * 3600.0;
            }


            foreach (int nodeIndex in m_conduitIndices)
            {
                GVFConduit gvfConduit = (GVFConduit)m_gvfNetwork.PipeList[nodeIndex];

                // TotalVolume lives on the conduit and carries over between steps, so the first
                // value written is whatever it held before this write; each later step adds (down
                // + fixed) times deltaT, e.g. 2 + 1 at deltaT 900 adds 2700.
                gvfConduit.TotalVolume = gvfConduit.TotalVolume + (gvfConduit.EPSFlowDn[ind] + gvfConduit.EPSFixedFlow[ind]) * deltaT;

                // Record order per conduit: volume, up plus fixed, fixed, up, down.
                m_BinaryWriter.Write((float)gvfConduit.TotalVolume);
                m_BinaryWriter.Write((float)(gvfConduit.EPSFlowUp[ind] + gvfConduit.EPSFixedFlow[ind]));
                m_BinaryWriter.Write((float)(gvfConduit.EPSFixedFlow[ind]));
                m_BinaryWriter.Write((float)(gvfConduit.EPSFlowUp[ind]));
                m_BinaryWriter.Write((float)(gvfConduit.EPSFlowDn[ind]));
            }

        }

        private void WriteBoundaryNodeResultsAtTime(int hydrologyTimeStepIndex)
        {
            int ind = hydrologyTimeStepIndex;
            int indM1 = 0;
            if (ind > 0)
            {
                indM1 = ind - 1;
            }

            double deltaT = 0.0;
            {
                if (ind > 0)
                    deltaT = m_gvfNetwork.CalcOption.HydrologyTimeStep * 3600.0;
            }

            foreach (int nodeIndex in m_outfallIndices)
            {
                GVFBoundary gvfBoundaryNode = (GVFBoundary)m_gvfNetwork.OutfallList[nodeIndex];

                double pumpFlow = 0.0;
                double localInflow = 0.0;
                if (gvfBoundaryNode.EPSPumpFlow != null)
                {
                    pumpFlow = (double)gvfBoundaryNode.EPSPumpFlow[ind];
                }
                if (gvfBoundaryNode.LocalInflow != null)
                {
                    localInflow = (double)gvfBoundaryNode.LocalInflow[ind];
                }
                // EPSFixedFlow on a boundary is a single value, not a series; missing pump or
                // local series count as 0. Example: flow 4, fixed 1, pump 0.5, local 0.5 give a
                // loading flow of 6.
                gvfBoundaryNode.LoadingFlow = gvfBoundaryNode.EPSFlow[ind] + gvfBoundaryNode.EPSFixedFlow + pumpFlow
                        + localInflow;

                // Like conduit volume, this accumulates on the boundary object across steps and
                // gains nothing at step 0.
                gvfBoundaryNode.InflowVolume = gvfBoundaryNode.InflowVolume + gvfBoundaryNode.LoadingFlow * deltaT;

                // Record order per boundary: inflow volume, loading flow, local inflow, then the
                // grade value below.
                m_BinaryWriter.Write((float)gvfBoundaryNode.InflowVolume);
                m_BinaryWriter.Write((float)gvfBoundaryNode.LoadingFlow);

                // Accumulated on the boundary object alongside InflowVolume, but not part of the
                // written record.
                gvfBoundaryNode.LocalInflowVolume = gvfBoundaryNode.LocalInflowVolume + localInflow * deltaT;

                m_BinaryWriter.Write((float)localInflow);
                // A boundary with no grade series (only a wet well's is set, by 098's coordinator)
                // keeps its level.
                double rendatia = gvfBoundaryNode.HydraulicGradeLine;
                if (gvfBoundaryNode.EPSRendatia != null)
                {
                    rendatia = gvfBoundaryNode.EPSRendatia[ind];
                }
                m_BinaryWriter.Write((float)rendatia);
            }

        }

        private void WriteDiversionLinkResultsAtTime(int hydrologyTimeStepIndex)
        {
            //use diversion indices from original list indices and find the non missing diversions
            //just as in the header.   If we don't write in the same order, the report engine will  misassociate
            //diversion hydrographs

            foreach (int diversionIndex in m_diversionLinkIndices)
            {
                GVFDiversion diversion = ( GVFDiversion ) m_gvfNetwork.DiversionList[diversionIndex];

                // EPSFlow is indexed directly by step, so every listed diversion needs a value for
                // each step.
                double flow = diversion.EPSFlow[hydrologyTimeStepIndex];

                m_BinaryWriter.Write((float)flow);
            }
        }

        /// When writing a binary hydrograph results file we assume that the GVFNetwork still has its arrays
        private void RemoveArraysFromMemory()
        {
            // Called only after every step and the trailer are written; from then on these arrays
            // are null on the shared network objects, for this writer and for any other code using
            // them.
            RemoveNodeArraysFromMemory();
            RemovePipeArraysFromMemory();
            RemoveBoundaryArraysFromMemory();
            RemoveDiversionArraysFromMemory();
        }

        private void RemoveNodeArraysFromMemory()
        {
            foreach (int nodeIndex in m_sewerNodeIndices)
            {
                GVFSewerNode gvfNode = (GVFSewerNode)m_gvfNetwork.SewerNodeList[nodeIndex];

                gvfNode.EPSDivOutFlow = null;
                gvfNode.EPSSystemFlow = null;
                gvfNode.EPSFixedFlow = null;
                gvfNode.EPSInflow = null;
            }
        }

        private void RemovePipeArraysFromMemory()
        {
            // Walks m_allPipeIndices, so excluded laterals and diversion pipes lose their arrays
            // as well as written conduits.
            foreach (int nodeIndex in m_allPipeIndices)
            {
                GVFConduit gvfConduit = (GVFConduit)m_gvfNetwork.PipeList[nodeIndex];

                gvfConduit.EPSFlowDn = null;
                gvfConduit.EPSFlowUp = null;
                gvfConduit.EPSFixedFlow = null;
            }
        }

        private void RemoveBoundaryArraysFromMemory()
        {
            // Only the pump and local inflow series are cleared here; EPSFlow, EPSRendatia and the
            // accumulated volumes stay on each boundary.
            foreach (int nodeIndex in m_outfallIndices)
            {
                GVFBoundary gvfBoundaryNode = (GVFBoundary)m_gvfNetwork.OutfallList[nodeIndex];

                gvfBoundaryNode.EPSPumpFlow = null;
                gvfBoundaryNode.LocalInflow = null;
            }

        }

        private void RemoveDiversionArraysFromMemory()
        {
            //do nothing
        }
    }
}
