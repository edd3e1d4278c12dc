/*
 * Represents one branch or loop of a result network as ordered arrays of node and edge IDs, with
 * lookups from ID to index. It is filled either from a binary reader or from a COM branch. Both
 * paths also write node and edge data into the shared tables of the ResultNetworkParser passed in.
 * It must stay serializable, since ResultNetworkParser.Save writes its branches with
 * BinaryFormatter.
 */
using System;
using System.Collections;
using System.IO;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    [Serializable]
    public class ResultBranch
    {
        public ResultBranch()
        {
        }
        /// <summary>
        /// Expects this layout: the branch number, the node count and two bool flags; then, for
        /// each node, an int ID and a float downstream position; then the edge count and, for each
        /// edge, an int ID, two float positions and a bool direction flag.
        /// </summary>
        public void CreateResultBranchFromBinaryReader(BinaryReader reader, ResultNetworkParser resultParser, bool isLoop)
        {
            int branchNumber = reader.ReadInt32();
            int numOfNodes = reader.ReadInt32();
            nodeIDs = new int[numOfNodes];

            bool isStorageOutletBranch   = reader.ReadBoolean();
            bool isSingleStorageNodeBranch = reader.ReadBoolean();
            for (int i = 0; i < numOfNodes; i++)
            {
                nodeIDs[i] = reader.ReadInt32();
                float downStreamPosition = reader.ReadSingle();
                // Selects which nodes enter the parser's tables. A plain branch records every node
                // but its last. A storage outlet or single storage node branch records every node.
                // A loop records only its interior nodes, so a loop of 5 nodes records indices 1
                // to 3. Hashtable.Add throws on a node ID that another branch has already
                // recorded.
                if (((!isLoop && i < numOfNodes - 1) | isStorageOutletBranch) | isSingleStorageNodeBranch)//wastewater output the last node as well.
                {
                    resultParser.nodeIDToDownStreamSectionPositions.Add(nodeIDs[i], (double)downStreamPosition);
                    resultParser.nodeIDToBranchNumbers.Add(nodeIDs[i], branchNumber);
                }
                else if (isLoop && i > 0 && i < numOfNodes - 1)//* to separate a loop at last node with gravity
                {
                    resultParser.nodeIDToDownStreamSectionPositions.Add(nodeIDs[i], (double)downStreamPosition);
                    resultParser.nodeIDToBranchNumbers.Add(nodeIDs[i], branchNumber);
                }

                // A node that appears twice in this branch keeps its first index.
                if (!nodeIDToIndex.Contains(nodeIDs[i]))
                    nodeIDToIndex.Add(nodeIDs[i], i);
            }

            int numOfEdges = reader.ReadInt32();
            edgeIDs = new int[numOfEdges];
            for (int i = 0; i < numOfEdges; i++)
            {
                edgeIDs[i] = reader.ReadInt32();
                float firstSectionPosition = reader.ReadSingle();
                float secondSectionPosition = reader.ReadSingle();
                bool parserDirectionSameAsUI = reader.ReadBoolean();

                // Each edge ID may belong to only one branch or loop across the whole network,
                // because Add throws on a duplicate key in any of these tables.
                resultParser.pipeIDToDirectionsSameAsUI.Add(edgeIDs[i], parserDirectionSameAsUI);
                resultParser.pipeIDToBranchNumbers.Add(edgeIDs[i], branchNumber);
                resultParser.pipeIDToFirstSectionPositions.Add(edgeIDs[i], (double)firstSectionPosition);
                resultParser.pipeIDToSecondSectionPositions.Add(edgeIDs[i], (double)secondSectionPosition);
                edgeIDToIndex.Add(edgeIDs[i], i);
            }
        }

        public void CreateResultBranchFromCOMBranch(IHFLDNetworkParser parser, IHBranch br, int branchNumber, ResultNetworkParser resultParser, int numOfManholeNodeBefore, bool isLoop)
        {
            int numOfNodes = br.NumberOfNodes;
            int numOfEdges = br.NumberOfEdges;
            nodeIDs = new int[numOfNodes];
            edgeIDs = new int[numOfEdges];
            for (int i = 0; i < numOfNodes; i++)
            {
                nodeIDs[i] = br.GetNodeID(i);

                // This variable holds the node ID, and the Contains check below keys on it. A
                // repeated node therefore keeps its first index, as in the binary path.
                int downStreamPosition = nodeIDs[i];
                
                // Selects nodes the same way as the binary path, but asks the COM parser for each
                // node's position and branch number.
                if ((!isLoop && i < numOfNodes - 1) || br.IsStorageOutletBranch || br.IsSingleStorageNodeBranch)//wastewater output the last node as well.
                {
                    resultParser.nodeIDToDownStreamSectionPositions.Add(nodeIDs[i], parser.GetNodeDownStreamSectionPosition(nodeIDs[i]));
                    resultParser.nodeIDToBranchNumbers.Add(nodeIDs[i], parser.GetBranchNumberOfNode(nodeIDs[i]));
                }
                else if (isLoop && i > 0 && i < numOfNodes - 1)//* to separate a loop at last node with gravity
                {
                    resultParser.nodeIDToDownStreamSectionPositions.Add(nodeIDs[i], parser.GetNodeDownStreamSectionPosition(nodeIDs[i]));
                    resultParser.nodeIDToBranchNumbers.Add(nodeIDs[i], parser.GetBranchNumberOfNode(nodeIDs[i]));
                }

                if (!nodeIDToIndex.Contains(downStreamPosition))
                    nodeIDToIndex.Add(nodeIDs[i], i);
            }

            for (int i = 0; i < numOfEdges; i++)
            {
                edgeIDs[i] = br.GetEdgeID(i);
                resultParser.pipeIDToDirectionsSameAsUI.Add(edgeIDs[i], parser.GetParserDirectionSameAsUI(edgeIDs[i]));
                resultParser.pipeIDToBranchNumbers.Add(edgeIDs[i], br.BranchNumber);
                resultParser.pipeIDToFirstSectionPositions.Add(edgeIDs[i], parser.GetFirstSectionPosition(edgeIDs[i]));
                resultParser.pipeIDToSecondSectionPositions.Add(edgeIDs[i], parser.GetSecondSectionPosition(edgeIDs[i]));

                edgeIDToIndex.Add(edgeIDs[i], i);
            }
        }

        public int NumberOfNodes
        {
            get { return nodeIDs.Length; }
        }

        public int NumberOfEdges
        {
            get { return edgeIDs.Length; }
        }

        public int GetNodeID(int index)
        {
            if (index < 0 || index > nodeIDs.Length - 1)
                throw new System.Exception("ResultBranch::GetNodeID() : index out of range");
             return nodeIDs[index];
        }

        public int GetEdgeID(int index)
        {
            if (index < 0 || index > edgeIDs.Length - 1)
                throw new System.Exception("ResultBranch::GetNodeID() : index out of range");
            return edgeIDs[index];
        }

        /// <summary>
        /// A missing ID yields null from the Hashtable; the int cast then throws, and the catch
        /// turns that into -1.
        /// </summary>
        public int GetIndexOfNodeInBranch(int nodeID)
        {
            try
            {
                return (int)nodeIDToIndex[nodeID];
            }
            catch 
            {
                return -1;
            }
        }

        public int GetIndexOfEdgeInBranch(int edgeID)
        {
            try
            {
                return (int)edgeIDToIndex[edgeID];
            }
            catch 
            {
                return -1;
            }
        }
       

        /// <summary>
        /// Null until one of the Create methods runs. NumberOfNodes, NumberOfEdges and the getters
        /// throw before that.
        /// </summary>
        private int[] nodeIDs = null;
        private int[] edgeIDs = null;

        private Hashtable nodeIDToIndex = new Hashtable();
        private Hashtable edgeIDToIndex = new Hashtable();
    }
}
