/*
 * Gives lookup access to one subnetwork's binary hydrograph results file. The constructor opens
 * the file read-only, letting other readers open it too, wraps it in a BinaryReader and hands that
 * same stream, plus this object, to a header reader and a time-step reader. Each lookup turns an
 * element ID into a record index through one of the header's ID-to-index maps, then asks the
 * time-step reader for the value at that index and step. Close releases the reader and deletes the
 * file, so results can be read only until Close is called.
 */
using System;
using System.IO;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.GVFSolver.OutputReader
{

    /// <summary>
    /// Reads the hydrograph results of a single subnetwork from its binary results file.
    /// </summary>
    public class HydrographSubnetworkOutputReader
    {
        private string m_fileName;
        private FileStream m_fileStream;
        private BinaryReader m_binaryReader;

        /// <summary>
        /// Both helpers receive the same FileStream, so they share one file position rather than
        /// each holding its own handle.
        /// </summary>
        private HydrographHeaderOutputReader m_headerOutputReader;
        private HydrographTimeStepOutputReader m_timeStepReader;

        public HydrographSubnetworkOutputReader(string fileName)
        {
            m_fileName = fileName;

            m_fileStream = new FileStream(SubnetworkResultFileName,
                FileMode.Open, FileAccess.Read, FileShare.Read);

            m_binaryReader = new BinaryReader(m_fileStream);

            m_headerOutputReader = new HydrographHeaderOutputReader(m_fileStream, this);
            m_timeStepReader = new HydrographTimeStepOutputReader(m_fileStream, this);
        }

        /// <summary>
        /// Closing the BinaryReader also closes m_fileStream, so the file is no longer held open
        /// when File.Delete runs; a failed delete is swallowed and the file stays on disk.
        /// </summary>
        public void Close()
        {
            if (m_binaryReader != null)
            {
                m_binaryReader.Close();
                try
                {
                    File.Delete(SubnetworkResultFileName);
                }
                catch
                {
                    //failures to delete the file are ignored
                }
            }
            
            // With the reader set to null, a second Close skips both the close and the delete.
            m_binaryReader = null;
        }

        /// <summary>
        /// The cast unboxes the Hashtable value; an ID missing from the map yields null and the
        /// unboxing throws, so callers check IsGravityNodeValid first, as HydrographOutputManager
        /// does before every lookup.
        /// </summary>
        public float GravityNodeFloatResultAt(int timeStepIndex, int gravityNodeElementID, int resultFieldIndex)
        {
            int gravityNodeIndex = (int) Header.GravityNodeIdToIndexMap[gravityNodeElementID];

            return TimeStepReader.GravityNodeFloatResultAt(timeStepIndex, gravityNodeIndex, resultFieldIndex);
        }

        /// <summary>
        /// The time-step reader takes the node index before the time step here, the reverse of the
        /// order used by the single-value call above.
        /// </summary>
        public float[] GravityNodeFloatResultsAtTime(int timeStepIndex, int gravityNodeElementID)
        {
            int gravityNodeIndex = (int)Header.GravityNodeIdToIndexMap[gravityNodeElementID];

            return TimeStepReader.GravityNodeFloatResultsAtTime(gravityNodeIndex, timeStepIndex);
        }

        public float BoundaryNodeFloatResultAt(int timeStepIndex, int boundaryNodeElementID, int resultFieldIndex)
        {
            int boundaryNodeIndex = (int ) Header.BoundaryNodeIdToIndexMap[boundaryNodeElementID];

            return TimeStepReader.BoundaryNodeFloatResultAt(timeStepIndex, boundaryNodeIndex, 
                                                                      resultFieldIndex);
        }

        public float[] BoundaryNodeFloatResultsAtTime(int timeStepIndex, int boundaryNodeElementID)
        {
            int boundaryNodeIndex = (int)Header.BoundaryNodeIdToIndexMap[boundaryNodeElementID];

            return TimeStepReader.BoundaryNodeFloatResultsAtTime(boundaryNodeIndex, timeStepIndex);
        }

        public float ConduitFloatResultAt(int timeStepIndex, int conduitElementID, int resultFieldIndex)
        {
            int conduitIndex = (int )Header.ConduitIdToIndexMap[conduitElementID];

            return TimeStepReader.ConduitFloatResultAt(timeStepIndex, conduitIndex, resultFieldIndex);
        }

        public float[] ConduitFloatResultsAtTime(int timeStepIndex, int conduitElementID)
        {
            int conduitIndex = (int)Header.ConduitIdToIndexMap[conduitElementID];

            return TimeStepReader.ConduitFloatResultsAtTime(conduitIndex, timeStepIndex);
        }

        /// <summary>
        /// Despite its name, conduitElementID is a diversion link ID and is looked up in the
        /// diversion map, not the conduit map.
        /// </summary>
        public float DiversionLinkFloatResultAt(int timeStepIndex, int conduitElementID, int resultFieldIndex)
        {
            int diversionIndex = (int) Header.DiversionLinkIdToIndexMap[conduitElementID];

            return TimeStepReader.DiversionLinkFloatResultAt(timeStepIndex, diversionIndex, 
                                                                       resultFieldIndex);
        }

        /// <summary>
        /// Valid means only that the ID appears in this file's header map; these checks never touch
        /// the time-step records.
        /// </summary>
        public bool IsGravityNodeValid(int nodeId)
        {
            return Header.GravityNodeIdToIndexMap.Contains(nodeId);
        }

        public bool IsConduitValid(int conduitId)
        {
            return Header.ConduitIdToIndexMap.Contains(conduitId);
        }

        public bool IsBoundaryNodeValid(int outfallId)
        {
            return Header.BoundaryNodeIdToIndexMap.Contains(outfallId);
        }

        public bool IsDiversionLinkValid(int diversionLinkId)
        {
            return Header.DiversionLinkIdToIndexMap.Contains(diversionLinkId);
        }

        /// <summary>
        /// Taken from the header reader, not from the step count the manager was constructed with.
        /// </summary>
        public int GetNumberOfTimeSteps()
        {
            return Header.NumOfHydrologicTimeSteps;
        }

        /// <summary>
        /// Returns null once Close has run.
        /// </summary>
        public BinaryReader BinaryReader
        {
            get { return m_binaryReader; }
        }

        public HydrographHeaderOutputReader Header
        {
            get { return m_headerOutputReader; }
        }

        private HydrographTimeStepOutputReader TimeStepReader
        {
            get { return m_timeStepReader; }
        }

        private string SubnetworkResultFileName
        {
            get { return m_fileName; }
        }
    }
}
