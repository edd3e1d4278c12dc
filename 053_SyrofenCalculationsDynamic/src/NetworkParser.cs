using System.Collections;
using System.Runtime.InteropServices;


namespace Syrofen.Calculations.Dynamic
{
    /// <summary>
    /// A branch found while parsing the network
    /// </summary>
    public interface IHBranch
    {
        /// <summary>
        ///Get Branch Number
        /// </summary>
        int BranchNumber
        {
            get;
        }

        /// <summary>
        ///Get downstream branch Number
        /// </summary>
        int DownStreamBranchNumber
        {
            get;
        }

        /// <summary>
        ///Get downstream up section Number
        /// </summary>
        int DownStreamUpSectionNumber
        {
            get;
        }

        /// <summary>
        ///Get upstream branch Number
        /// </summary>
        int UpStreamBranchNumber
        {
            get;
        }

        /// <summary>
        ///Get upstream up section Number
        /// </summary>
        int UpStreamUpSectionNumber
        {
            get;
        }

        /// <summary>
        ///Get number of nodes
        /// </summary>
        int NumberOfNodes
        {
            get;
        }

        /// <summary>
        ///Get number of links
        /// </summary>
        int NumberOfEdges
        {
            get;
        }

        /// <summary>
        ///Get Node ID
        /// </summary>
        int GetNodeID(int index);

        /// <summary>
        ///Get link ID
        /// </summary>
        int GetEdgeID(int index);

        /// <summary>
        ///Get number of sections in branch
        /// </summary>
        int NumberOfSections
        {
            get;
        }

        /// <summary>
        ///Get status of storage outlet branch or not
        /// </summary>
        bool IsStorageOutletBranch
        {
            // U1 marshals the bool as a single byte, matching a one-byte C++ bool; without it the
            // default four-byte Win32 BOOL would be assumed across the native boundary.
            [return: MarshalAs(UnmanagedType.U1)]
            get;
        }

        /// <summary>
        ///Get status of single storage node branch or not
        /// </summary>
        bool IsSingleStorageNodeBranch
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
        }
    }

    /// <summary>
    /// Network that is filled with nodes, links and pumps before parsing
    /// </summary>
    public interface IHFLDNetwork
    {
        /// <summary>
        ///This function is used to create node
        /// </summary>
        void AddNode(int nodeID, double xPosition, double yPosition, short nodeType);

        /// <summary>
        ///This function is used to set whether a node as pond type
        /// </summary>
        void SetNodeIsPondType(int nodeID, [MarshalAs(UnmanagedType.U1)] bool isPond);

        /// <summary>
        ///This function is used to create pipe
        /// </summary>
        void AddEdge(int edgeID, int sourceNodeID, double elevationInSource,
                     int targetNodeID, double elevationInTarget, double size, short edgeType, double length);

        /// <summary>
        /// Overload without a pipe length, for callers that have none to pass.
        /// </summary>
        void AddEdge(int edgeID, int sourceNodeID, double elevationInSource,
                     int targetNodeID, double elevationInTarget, double size, short edgeType);

        /// <summary>
        ///This function is used to create pump
        /// </summary>
        void AddPumpLink(int pumpID, int upStreamNodeID, int downStreamNodeID);

        /// <summary>
        /// Marks an already added node as storage type by its ID, so the node should be added with
        /// AddNode before this is called.
        /// </summary>
        void SetNodeStorageType(int nodeId);
    }

    /// <summary>
    /// Parser that splits the network into branches and loops
    /// </summary>
    public interface IHFLDNetworkParser
    {
        /// <summary>
        /// The U1 return keeps the managed bool in step with the one-byte native result; the
        /// argument is marshalled the same way.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool ParseNetwork([MarshalAs(UnmanagedType.U1)] bool findLongestBranch);

        /// <summary>
        /// Overload that parses without the longest branch flag.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool ParseNetwork();

        int NumberOfBranches
        {
            get;
        }

        int NumberOfLoops
        {
            get;
        }

        /// <summary>
        /// Index runs over the range reported by NumberOfBranches.
        /// </summary>
        IHBranch GetBranch(int index);

        /// <summary>
        /// Index runs over the range reported by NumberOfLoops, which is separate from the branch
        /// list.
        /// </summary>
        IHBranch GetLoop(int index);

        bool ContainsLoop
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
        }

        /// <summary>
        /// Function to get the position of first (or only) section inside a pipe
        /// </summary>
        double GetFirstSectionPosition(int pipeID);

        /// <summary>
        /// Function to get the position of second section inside a pipe
        /// </summary>
        double GetSecondSectionPosition(int pipeID);

        /// <summary>
        /// Function to get the Branch number of pipe
        /// </summary>
        int GetBranchNumberOfPipe(int PipeID);

        /// <summary>
        /// Overrides the first section position held for a pipe, which GetFirstSectionPosition then
        /// reads back.
        /// </summary>
        void SetFirstSectionPosition(int pipeID, double firstSectionPosition);

        /// <summary>
        /// Overrides the second section position held for a pipe, which GetSecondSectionPosition
        /// then reads back.
        /// </summary>
        void SetSecondSectionPosition(int pipeID, double secondSectionPosition);

        int GetBranchNumberOfNode(int nodeID);

        /// <summary>
        /// Position of the node within the branch given by GetBranchNumberOfNode for the same node.
        /// </summary>
        int GetNodeIndexInBranch(int nodeID);

        /// <summary>
        /// Function to get the Number of Pump links in the network
        /// </summary>
        int NumberOfPumpLinks
        {
            get;
        }

        /// <summary>
        /// Function to get the IHPumpLink at given position
        /// </summary>
        IHPumpLink GetPumpLink(int index);

        /// <summary>
        /// Paired with SetNodeDownStreamSectionPosition, which writes the same per node value.
        /// </summary>
        double GetNodeDownStreamSectionPosition(int nodeID);

        void SetNodeDownStreamSectionPosition(int nodeID, double downStreamSectionPosition);

        int GetNodeUpStreamSectionNumber(int nodeID);

        int GetLinkUpStreamSectionNumber(int linkID);

        /// <summary>
        /// Function to get the Number of Gutters in the network
        /// </summary>
        int NumberOfGutters
        {
            get;
        }

        /// <summary>
        /// Records a gutter with its direction relative to the UI, which GetGutterLinkID and
        /// GetGutterDirectionSameAsUI read back by index.
        /// </summary>
        void AddGutterLinkIDDirection(int gutterID, [MarshalAs(UnmanagedType.U1)] bool gutterDirectionSameAsUI);

        /// <summary>
        /// Index runs over the range reported by NumberOfGutters.
        /// </summary>
        int GetGutterLinkID(int index);

        /// <summary>
        /// Function to get the Number of IsolatedNodes 
        /// </summary>
        int NumberOfIsolatedNodes
        {
            get;
        }

        /// <summary>
        /// Function to get the Number of IsolatedEdges
        /// </summary>
        int NumberOfIsolatedEdges
        {
            get;
        }

        /// <summary>
        /// Index runs over the range reported by NumberOfIsolatedNodes.
        /// </summary>
        int GetIsolatedNodeId(int index);

        /// <summary>
        /// Index runs over the range reported by NumberOfIsolatedEdges.
        /// </summary>
        int GetIsolatedEdgeId(int index);

        /// <summary>
        /// Takes a link ID, while GetGutterDirectionSameAsUI takes a gutter index, so the two are
        /// not interchangeable.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetParserDirectionSameAsUI(int linkId);

        [return: MarshalAs(UnmanagedType.U1)]
        bool GetGutterDirectionSameAsUI(int index);

        [return: MarshalAs(UnmanagedType.U1)]
        bool GetNodeIsManholeOrStorageType(int nodeId);

        [return: MarshalAs(UnmanagedType.U1)]
        bool GetNodeIsOutfallType(int nodeId);

        /// <summary>
        /// Separate from GetNodeIsOutfallType, so a node can be reported as converted to an outfall
        /// apart from its own type.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetNodeIsConvertedToOutfall(int nodeId);

        [return: MarshalAs(UnmanagedType.U1)]
        bool GetNodeIsPump(int nodeId);

        int NumberOfNodes
        {
            get;
        }

        int NumberOfLinks
        {
            get;
        }

        /// <summary>
        /// Untyped list, so callers cast its items themselves.
        /// </summary>
        IList PumpList
        {
            get;
        }

        int NumberOfRemovedOutfalls
        {
            get;
        }

        /// <summary>
        /// Index runs over the range reported by NumberOfRemovedOutfalls.
        /// </summary>
        int GetRemovedOutfallID(int index);
    }

    /// <summary>
    /// A pump link between two nodes of the network
    /// </summary>
    public interface IHPumpLink
    {
        int UpStreamNodeID
        {
            get;
        }

        int DownStreamNodeID
        {
            get;
        }

        int UpStreamBranchNumber
        {
            get;
        }

        int DownStreamBranchNumber
        {
            get;
        }

        int UpStreamNodeUpSectionNumber
        {
            get;
        }

        int DownStreamNodeUpSectionNumber
        {
            get;
        }

        int PumpLinkID
        {
            get;
        }
    }
}
