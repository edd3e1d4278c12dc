using System;
using System.Collections;
using System.Globalization;
using System.IO;

using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.GVFResultReader
{
    /// <summary>
    /// 
    /// The Normal Results contains below 
    /// Node Results 
    /// Conduit Results 
    /// Catchbasins and Gutter results 
    /// 
    /// The Extended Results contains 
    /// 2 Dimenstional Node Results 
    /// 2 Dimenstional Link Results 
    /// 
    /// In preliminary for FloodRisk version 214 as of 01/28/07
    /// 
    /// sizeof(GVF HEADER)
    /// + ArraysIndexAndIdMapping: 
    ///         + ConduitIdToConduitIndexMap 
    ///         + GravityNodeIdToGravityNodeIndexMap 
    ///         + BoundaryNodeIdToBoundaryNodeIndexMap 
    ///         + DiversionLinkIdToDiversionLinkIndexMap
    ///         + GutterIdToLinkIndexMap
    ///         + CatchmentIdToCatchmentIndexMap
    ///         + LateralLinkIdToLinkIndexMap
    /// + NodeResultLength: (# of general node results * # of node + # of boundary node results + # of catchment)
    ///
    /// +	DWORD		nodeResultLength;	//Node Results: (# of general node results * # of node + # of boundary node results + #of catchment)
    /// +	DWORD		conduitResultLength;	//Conduit Results: (# of general conduit results * # of conduit)
    ///
    /// *	DWORD		DiversionLinkResultLength;	// DiversionLink Results: (# of diversionlink results  * # of Diversion Link)
    /// *	DWORD		lateralDynamicOffset;	//Lateral Results:
    /// *	DWORD		pressureNodeResultLength; //Pressure Node Results: (pressure node results * pressure node).
    /// *	DWORD		pressLinkResultLength; //Pressure Link Results:  Currently we only have peak discharge for Hblue (# of press link results  * # of press node)
    /// *	DWORD		emptyNodeResultLength; //Empty Node or OTF Results:  (Empty node results * Empty node).
    /// *	DWORD		catchmentResultLength;	// Catchbasin Results: (# of catchment results  * # of catchbasins)
    /// *	DWORD		gutterLinkResultLength;	//gutterlink Results: (# of gutterlink results  * # of Gutter)
    ///		DWORD		extendedNodeDynamicOffset;	//2D Node Results
    ///		DWORD		extendCPLDynamicOffset; //2D CPL Results
    /// *   DWORD       extendedGullyChamberLinkOffset; // Extended GializedChamberLink Results
    /// *	DWORD		extendedGutterLinkOffset; // extended GutterLink Results
    /// *	DWORD		extendedCatchbasinOffset; //extended Catchbasin results
    /// </summary>
    public class GVFHeader : GravityOutputHeaderReader
    {
        #region Members

        /// <summary>
        /// Catchment id to the Bypass target nodeid map
        /// </summary>
        IDictionary m_catchbasinIdBypassTargetIdMap;

        /// <summary>
        /// Diversin id to thiers average flow map
        /// </summary>
        IDictionary m_DiversionIdFlowMap;

        /// <summary>
        /// containst the number of catchbasins
        /// </summary>
        private int m_numberOfCatchments = -1;

        /// <summary>
        /// containst the number of lateral links
        /// </summary>
        private int m_numberOfLateralLinks = -1;

        /// <summary>
        /// containst the number of gutter links
        /// </summary>
        private int m_numberOfGutterLinks = -1;

        #endregion Members

        #region Constructor

        /// <summary>
        /// This is Constrcutor for the GVF Header reader
        /// </summary>
        /// <param name="fileStream">FileStream of the current file</param>
        /// <param name="outputReader">Instance of the GVF outputreader</param>
        public GVFHeader(FileStream fileStream, GVFOutputReader outputReader)
            : base(fileStream, outputReader) { }

        #endregion Constructor

        #region propertys

        /// <summary>
        /// Map of catchbasin id to bypass target id
        /// </summary>
        public IDictionary CatchbasinIdBypassTargetIdMap
        {
            get
            {
                if (m_catchbasinIdBypassTargetIdMap == null)
                {
                    // The table is sized to the gravity node count because every gravity node gets
                    // an entry.
                    m_catchbasinIdBypassTargetIdMap = new Hashtable(NumberOfGravityNodes);
                    long currentOffset = CalculateOffsetFor_CatchbasinBypassTargetNodeIdMap();
                    // The bypass table is stored in node index order, one 4-byte int per node. The
                    // id map decides where each id's value is.
                    IDictionaryEnumerator enumerator = GravityNodeIdToIndexMap.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        int nodeId = (int)enumerator.Key;
                        int nodeIndex = (int)enumerator.Value;
                        // The multiply is done in long so that large element counts cannot
                        // overflow int when forming the offset.
                        long position = currentOffset + (nodeIndex * 4L);
                        FileStream.Seek(position, SeekOrigin.Begin);
                        int val = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
                        m_catchbasinIdBypassTargetIdMap[nodeId] = val;
                    }
                }
                return m_catchbasinIdBypassTargetIdMap;
            }
        }

        /// <summary>
        /// Map of diversion id to average flow order of the diversionObject definition
        /// </summary>
        public IDictionary DiversionIdFlowMap
        {
            get
            {
                if (m_DiversionIdFlowMap == null)
                {
                    // Diversion flows are stored as one 4-byte single per diversion link, in link
                    // index order.
                    m_DiversionIdFlowMap = new Hashtable(NumberOfDiversionLinks);
                    long currentOffset = CalculateOffsetFor_DiversionIdFlowMap();
                    IDictionaryEnumerator enumerator = DiversionLinkIdToIndexMap.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        int nodeId = (int)enumerator.Key;
                        int nodeIndex = (int)enumerator.Value;
                        long position = currentOffset + (nodeIndex * 4L);
                        FileStream.Seek(position, SeekOrigin.Begin);
                        double val = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
                        m_DiversionIdFlowMap[nodeId] = val;
                    }
                }
                return m_DiversionIdFlowMap;
            }
        }

        #endregion properties

        protected override long CalculateOffsetFor_ConduitIdToIndexMap()
        {
            // The count fields follow one another as 4-byte ints: boundaries, diversions, gutters,
            // catchments, then laterals. The id maps start right after the last count this version
            // writes.
            if (VersionNumber >= 217)
            {
                return NUMBER_OF_LATERALLINKS_OFFSET + 4;
            }
            if (VersionNumber >= 211)
            {
                return NUMBER_OF_CATCHMENTS_OFFSET + 4;
            }
            if (VersionNumber >= 208)
            {
                return NUMBER_OF_GUTTERLINKS_OFFSET + 4;
            }
            if (VersionNumber >= 104)
            {
                return NUMBER_OF_DIVERSIONLINKS_OFFSET + 4;
            }
            return NUMBER_OF_BOUNDARIES_OFFSET + 4;
        }

        protected override long CalculateOffsetFor_GravityNodeIdToIndexMap()
        {
            // Each id map is 4 bytes per element and follows the previous map. Conduits come
            // first, then gravity nodes, boundary nodes and diversion links.
            return CalculateOffsetFor_ConduitIdToIndexMap() + (NumberOfConduits * 4L);
        }

        protected override long CalculateOffsetFor_BoundaryNodeIdToIndexMap()
        {
            return CalculateOffsetFor_GravityNodeIdToIndexMap() + (NumberOfGravityNodes * 4L);
        }

        protected override long CalculateOffsetFor_DiversionLinkIdToIndexMap()
        {
            return CalculateOffsetFor_BoundaryNodeIdToIndexMap() + (NumberOfBoundaryNodes * 4L);
        }

        protected int NUMBER_OF_CONDUIT_RESULTS
        {
            get
            {
                return 7;
            }
        }

        protected int NUMBER_OF_DIVERSION_RESULTS
        {
            get
            {
                // Diversion links, and their single result, appear only from version 104 on.
                if (VersionNumber >= 104)
                {
                    return 1;
                }
                return 0;
            }
        }

        public override int NumberOfPressureNodes
        {
            get
            {
                // Before version 104 the file has no pressure node or diversion link counts, so
                // zero is reported instead of reading them.
                if (VersionNumber >= 104)
                {
                    return base.NumberOfPressureNodes;
                }
                return 0;
            }
        }

        public override int NumberOfDiversionLinks
        {
            get
            {
                if (VersionNumber >= 104)
                {
                    return base.NumberOfDiversionLinks;
                }
                return 0;
            }
        }

        public override int NumberOfGutterLinks
        {
            get
            {
                if (m_numberOfGutterLinks == -1)
                {
                    // The count is read once and cached, with -1 meaning unread. Its offset comes
                    // after the diversion count.
                    FileStream.Seek(NUMBER_OF_GUTTERLINKS_OFFSET, SeekOrigin.Begin);
                    m_numberOfGutterLinks = BinaryReader.ReadInt32();
                }
                return m_numberOfGutterLinks;
            }
        }

        /// <summary>
        /// This is number of Catchments
        /// Always read from File
        /// </summary>
        public override int NumberOfCatchments
        {
            get
            {
                if (m_numberOfCatchments == -1)
                {
                    FileStream.Seek(NUMBER_OF_CATCHMENTS_OFFSET, SeekOrigin.Begin);
                    m_numberOfCatchments = BinaryReader.ReadInt32();
                }
                return m_numberOfCatchments;
            }
        }

        public override int NumberOfLateralLinks
        {
            get
            {
                if (m_numberOfLateralLinks == -1)
                {
                    FileStream.Seek(NUMBER_OF_LATERALLINKS_OFFSET, SeekOrigin.Begin);
                    m_numberOfLateralLinks = BinaryReader.ReadInt32();
                }
                return m_numberOfLateralLinks;
            }
        }


        protected override long  NUMBER_OF_DIVERSIONLINKS_OFFSET
        {
            get
            {
                // The diversion count directly follows the boundary count, 4 bytes later.
                return NUMBER_OF_BOUNDARIES_OFFSET + 4;
            }
        }


        protected  long NUMBER_OF_GUTTERLINKS_OFFSET
        {
            get
            {
                return NUMBER_OF_DIVERSIONLINKS_OFFSET + 4;
            }
        }

        /// <summary>
        /// Offset for number of Catchments
        /// </summary>
        protected  long NUMBER_OF_CATCHMENTS_OFFSET
        {
            get
            {
                return NUMBER_OF_GUTTERLINKS_OFFSET + 4;
            }
        }

        /// <summary>
        /// Get the offset of number of LateralLinks
        /// </summary>
        protected override long NUMBER_OF_LATERALLINKS_OFFSET
        {
            get
            {
                return NUMBER_OF_CATCHMENTS_OFFSET + 4;
            }
        }

        protected override long CalculateOffsetFor_CatchmentIdToOutfallElementIdMap()
        {
            // The catchment-to-outfall map follows the gravity node branch map, one 4-byte entry
            // per gravity node.
            return CalculateOffsetFor_GravityNodeIdBranchIdMap() + (NumberOfGravityNodes * 4L);
        }

        protected override long CalculateOffsetFor_ConduitFullCapacity()
        {
            if (VersionNumber >= 217)
            {
                // This skips every id map this version writes, each 4 bytes per element, to reach
                // the full capacity array. Version 217 adds the lateral map to the sum.
                return NUMBER_OF_LATERALLINKS_OFFSET + 4 + (NumberOfConduits * 4L) +
                    (NumberOfGravityNodes * 4L) + (NumberOfBoundaryNodes * 4L) +
                    (NumberOfDiversionLinks * 4L) + (NumberOfGutterLinks * 4L) + (NumberOfCatchments * 4L) + (NumberOfLateralLinks * 4L);
            }

            if (VersionNumber >= 211)
            {
                return NUMBER_OF_CATCHMENTS_OFFSET + 4 + (NumberOfConduits * 4L) +
                    (NumberOfGravityNodes * 4L) + (NumberOfBoundaryNodes * 4L) +
                    (NumberOfDiversionLinks * 4L) + (NumberOfGutterLinks * 4L) + (NumberOfCatchments * 4L);
            }
            if (VersionNumber >= 208)
            {
                return NUMBER_OF_GUTTERLINKS_OFFSET + 4 + (NumberOfConduits * 4L) +
                    (NumberOfGravityNodes * 4L) + (NumberOfBoundaryNodes * 4L) +
                    (NumberOfDiversionLinks * 4L) + (NumberOfGutterLinks * 4L);
            }
            // Versions before 208 use the base layout.
            return base.CalculateOffsetFor_ConduitFullCapacity();
        }

        protected override long CalculateOffsetFor_ConduitMaxCapacity()
        {
            // The per-conduit arrays that follow are each 4 bytes per conduit, chained in file
            // order. Changing the size of one shifts every array after it.
            return CalculateOffsetFor_ConduitFullCapacity() + (NumberOfConduits * 4L);
        }

        protected override long CalculateOffsetFor_ConduitUpstreamNodeIdMap()
        {
            return CalculateOffsetFor_ConduitMaxCapacity() + (NumberOfConduits * 4L);
        }

        protected override long CalculateOffsetFor_GravityNodeIdDownstreamConduitMap()
        {
            // The node downstream-conduit lookup reads from the same position as the conduit
            // upstream node map.
            return CalculateOffsetFor_ConduitUpstreamNodeIdMap();
        }

        protected override long CalculateOffsetFor_ConduitDownstreamNodeIdMap()
        {
            return CalculateOffsetFor_ConduitUpstreamNodeIdMap() + (NumberOfConduits * 4L);
        }

        protected override long CalculateOffsetFor_ConduitIdBoundaryIdMap()
        {
            return CalculateOffsetFor_ConduitDownstreamNodeIdMap() + (NumberOfConduits * 4L);
        }

        protected override long CalculateOffsetFor_ConduitIdBranchIdMap()
        {
            return CalculateOffsetFor_ConduitIdBoundaryIdMap() + (NumberOfConduits * 4L);
        }

        protected override long CalculateOffsetFor_ConduitIdBranchElementIdMap()
        {
            return CalculateOffsetFor_ConduitIdBranchIdMap() + (NumberOfConduits * 4L);
        }

        protected override long CalculateOffsetFor_ConduitIdBendAngleMap()
        {
            return CalculateOffsetFor_ConduitIdBranchElementIdMap() + (NumberOfConduits * 4L);
        }

        protected long CalculateOffsetFor_DiversionIdFlowMap()
        {
            return CalculateOffsetFor_ConduitIdBendAngleMap() + (NumberOfConduits * 4L);
        }

        protected long CalculateOffsetFor_GutterToUpstreamNodeIdMap()
        {
            // The gutter upstream and downstream node maps follow the diversion flows, 4 bytes per
            // gutter link each. They exist only from version 208.
            return CalculateOffsetFor_DiversionIdFlowMap() + (NumberOfDiversionLinks * 4L);
        }

        protected long CalculateOffsetFor_GutterToDownstreamNodeIdMap()
        {
            return CalculateOffsetFor_GutterToUpstreamNodeIdMap() + (NumberOfGutterLinks * 4L);
        }

        protected long CalculateOffsetFor_CatchbasinBypassTargetNodeIdMap()
        {
            // Where the bypass target map starts depends on which optional sections the version
            // writes. From 208 it is after the gutter maps, from 104 after the diversion flows,
            // and before 104 straight after the bend angles.
            if (VersionNumber >= 208)
            {
                return CalculateOffsetFor_GutterToDownstreamNodeIdMap() + (NumberOfGutterLinks * 4L);
            }
            if (VersionNumber >= 104)
            {
                return CalculateOffsetFor_DiversionIdFlowMap() + (NumberOfDiversionLinks * 4L);
            }
            return CalculateOffsetFor_ConduitIdBendAngleMap() + (NumberOfConduits * 4L);
        }

        protected override long CalculateOffsetFor_GravityNodeIdBoundaryIdMap()
        {
            // The gravity node maps follow the bypass map, each 4 bytes per gravity node.
            return CalculateOffsetFor_CatchbasinBypassTargetNodeIdMap() + (NumberOfGravityNodes * 4L);
        }

        protected override long CalculateOffsetFor_GravityNodeIdBranchIdMap()
        {
            return CalculateOffsetFor_GravityNodeIdBoundaryIdMap() + (NumberOfGravityNodes * 4L);
        }

    }
}
