/*
 * Lazily reads the header of a binary hydrograph subnetwork output file. The header is seven
 * consecutive 32-bit integers (magic number, version, hydrologic time-step count, and the counts
 * of conduits, gravity nodes, boundary nodes and diversion links), followed by four arrays of
 * 32-bit element IDs in that same order. Each property seeks the given FileStream to its offset on
 * first use, reads through the parent reader's BinaryReader and caches the value, using -1 to mean
 * "not yet read". Array offsets are built from the preceding counts times four bytes, so building
 * an ID map also reads the counts it depends on.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.GVFSolver.OutputReader
{
    #region HeaderOutputReader

    /// <summary>
    /// HydrographHeaderOutputReader is a class that expose the header data
    /// structures of a hydrograph subnetwork output file
    /// </summary>
    public class HydrographHeaderOutputReader
    {
        #region class constructors/destructor

        /// <summary>
        /// Keeps both the stream to seek and the parent reader whose BinaryReader does the reading;
        /// reads rely on that reader reading from the position just set on this stream.
        /// </summary>
        public HydrographHeaderOutputReader(FileStream fileStream, HydrographSubnetworkOutputReader subnetworkOutputReader) 
        {
            m_fileStream = fileStream;
            m_parentOutputReader = subnetworkOutputReader;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Read from the file once and then cached; a value of -1 stored in the file would be
        /// re-read on every access because it matches the sentinel.
        /// </summary>
        public int MagicNumber
        {
            get
            {
                if (m_magicNumber == INVALID)
                {
                    // Each read seeks explicitly first, so the properties can be accessed in any
                    // order regardless of where the stream was left.
                    FileStream.Seek(MAGIC_NUMBER_OFFSET, SeekOrigin.Begin);
                    m_magicNumber = BinaryReader.ReadInt32();
                }

                return m_magicNumber;
            }
        }

        public int VersionNumber
        {
            get
            {
                if (m_versionNumber == INVALID)
                {
                    FileStream.Seek(VERSION_OFFSET, SeekOrigin.Begin);
                    m_versionNumber = BinaryReader.ReadInt32();
                }

                return m_versionNumber; 
            }
            // Setting the version replaces the cached value without writing to the file; later
            // reads return the set value.
            set { m_versionNumber = value; }
        }

        public int NumOfHydrologicTimeSteps
        {
            get 
            {
                if (m_numberOfTimeSteps == INVALID)
                {
                    FileStream.Seek(TIMESTEPCOUNT_OFFSET, SeekOrigin.Begin);
                    m_numberOfTimeSteps = BinaryReader.ReadInt32();
                }

                return m_numberOfTimeSteps; 
            }
            // Like the version setter, this overrides the cached count in memory only.
            set { m_numberOfTimeSteps = value; }
        }

        public int NumberOfConduits
        {
            get
            {
                if (m_numberOfConduits == INVALID)
                {
                    FileStream.Seek(NUMBER_OF_CONDUITS_OFFSET, SeekOrigin.Begin);
                    m_numberOfConduits = BinaryReader.ReadInt32();
                }

                return m_numberOfConduits;
            }
        }

        public int NumberOfGravityNodes
        {
            get
            {
                if (m_numberOfGravityNodes == INVALID)
                {
                    FileStream.Seek(NUMBER_OF_NODES_OFFSET, SeekOrigin.Begin);
                    m_numberOfGravityNodes = BinaryReader.ReadInt32();
                }

                return m_numberOfGravityNodes;
            }
        }

        public int NumberOfBoundaryNodes
        {
            get
            {
                if (m_numberOfOutfalls == INVALID)
                {
                    FileStream.Seek(NUMBER_OF_BOUNDARIES_OFFSET, SeekOrigin.Begin);
                    m_numberOfOutfalls = BinaryReader.ReadInt32();
                }

                return m_numberOfOutfalls;
            }
        }

        public int NumberOfDiversionLinks
        {
            get
            {
                if (m_numberOfDiversionLinks == INVALID)
                {
                    FileStream.Seek(NUMBER_OF_DIVERSIONLINKS_OFFSET, SeekOrigin.Begin);
                    m_numberOfDiversionLinks = BinaryReader.ReadInt32();
                }
                
                return m_numberOfDiversionLinks; 
            }
        }
        
        /// <summary>
        /// Maps each conduit ID to its position in the file's conduit ID array, built once on first
        /// access.
        /// </summary>
        public IDictionary ConduitIdToIndexMap
        {
            get
            {
                // A null field means the map has not been built yet; once built, the same
                // Hashtable is returned on every later access.
                if (m_conduitIdToIndexMap == null)
                {
                    m_conduitIdToIndexMap = new Hashtable(NumberOfConduits);
                    // NumberOfConduits is read before the offset, which itself depends only on the
                    // fixed header layout.
                    ReadElementIndexMap(CalculateOffsetFor_ConduitIdToIndexMap(),
                        m_conduitIdToIndexMap, NumberOfConduits);
                }

                return m_conduitIdToIndexMap;
            }
        }

        /// <summary>
        /// The gravity-node array follows the conduit array, so its offset needs the conduit count.
        /// </summary>
        public IDictionary GravityNodeIdToIndexMap
        {
            get
            {
                if (m_gravityNodeIdToIndexMap == null)
                {
                    m_gravityNodeIdToIndexMap = new Hashtable(NumberOfGravityNodes);
                    ReadElementIndexMap(CalculateOffsetFor_GravityNodeIdToIndexMap(),
                        m_gravityNodeIdToIndexMap, NumberOfGravityNodes);
                }
                return m_gravityNodeIdToIndexMap;
            }
        }

        /// <summary>
        /// Boundary-node IDs follow the gravity-node array; building this map reads both preceding
        /// counts.
        /// </summary>
        public IDictionary BoundaryNodeIdToIndexMap
        {
            get
            {
                if (m_boundaryNodeIdToIndexMap == null)
                {
                    m_boundaryNodeIdToIndexMap = new Hashtable();
                    ReadElementIndexMap(CalculateOffsetFor_BoundaryNodeIdToIndexMap(),
                        m_boundaryNodeIdToIndexMap, NumberOfBoundaryNodes);
                }
                return m_boundaryNodeIdToIndexMap;
            }
        }

        /// <summary>
        /// Diversion-link IDs come last, so the offset needs all three earlier counts.
        /// </summary>
        public IDictionary DiversionLinkIdToIndexMap
        {
            get
            {
                if (m_diversionLinkIdToIndexMap == null)
                {
                    m_diversionLinkIdToIndexMap = new Hashtable();
                    ReadElementIndexMap(CalculateOffsetFor_DiversionLinkIdToIndexMap(),
                        m_diversionLinkIdToIndexMap, NumberOfDiversionLinks);
                }
                return m_diversionLinkIdToIndexMap;
            }
        }

        #endregion

        #region protected members

        /// <summary>
        /// The stream passed to the constructor, used here only for seeking.
        /// </summary>
        protected FileStream FileStream
        {
            get { return m_fileStream; }
        }

        /// <summary>
        /// Reading goes through the parent reader's BinaryReader rather than one created here.
        /// </summary>
        protected BinaryReader BinaryReader
        {
            get { return OutputReader.BinaryReader; }
        }

        protected HydrographSubnetworkOutputReader OutputReader
        {
            get { return m_parentOutputReader; }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Reads numOfElements consecutive 4-byte IDs starting at offset and maps each ID to its
        /// 0-based position. A zero count leaves the map empty, and a duplicate ID makes
        /// Hashtable.Add throw an ArgumentException.
        /// </summary>
        private void ReadElementIndexMap(Int64 offset, IDictionary elementIdIndexMap,
            int numOfElements)
        {
            for(int i = 0; i < numOfElements; i++)
            {
                // Seeks before every read, so the loop does not depend on the reader advancing the
                // stream.
                FileStream.Seek(offset, SeekOrigin.Begin);
                int elementId = BinaryReader.ReadInt32();
                elementIdIndexMap.Add(elementId, i);
                              
                // Each ID occupies four bytes, so the next one starts four bytes later.
                offset += FOURBYTES;
            }
        }

        /// <summary>
        /// The conduit array starts right after the seventh header integer: 24 + 4 = 28 with the
        /// default offsets.
        /// </summary>
        private Int64 CalculateOffsetFor_ConduitIdToIndexMap()
        {
            return NUMBER_OF_DIVERSIONLINKS_OFFSET + FOURBYTES; 
        }

        private Int64 CalculateOffsetFor_GravityNodeIdToIndexMap()
        {
            // With 10 conduits the gravity-node array starts at 28 + 10 * 4 = 68.
            return CalculateOffsetFor_ConduitIdToIndexMap() +
                    NumberOfConduits * FOURBYTES;
        }

        /// <summary>
        /// Continuing the example, 5 gravity nodes put the boundary array at 68 + 20 = 88.
        /// </summary>
        private Int64 CalculateOffsetFor_BoundaryNodeIdToIndexMap()
        {
            return CalculateOffsetFor_GravityNodeIdToIndexMap() +
                NumberOfGravityNodes * FOURBYTES;
        }

        /// <summary>
        /// And 2 boundary nodes put the diversion-link array at 88 + 8 = 96.
        /// </summary>
        private Int64 CalculateOffsetFor_DiversionLinkIdToIndexMap()
        {
            return CalculateOffsetFor_BoundaryNodeIdToIndexMap() +
                NumberOfBoundaryNodes * FOURBYTES;
        }

        #endregion

        #region private enums

        /// <summary>
        /// The header offsets form a chain of 4-byte steps (0, 4, 8, ... 24); because they are
        /// virtual, a derived reader can shift the whole chain by overriding an earlier one.
        /// </summary>
        protected virtual Int64 MAGIC_NUMBER_OFFSET { get { return 0; } }

        protected virtual Int64 VERSION_OFFSET { get { return MAGIC_NUMBER_OFFSET + FOURBYTES; } }
        
        protected virtual Int64 TIMESTEPCOUNT_OFFSET { get { return VERSION_OFFSET + FOURBYTES; } }

        protected virtual Int64 NUMBER_OF_CONDUITS_OFFSET { get { return TIMESTEPCOUNT_OFFSET + FOURBYTES;} }

        protected virtual Int64 NUMBER_OF_NODES_OFFSET { get { return NUMBER_OF_CONDUITS_OFFSET + FOURBYTES; } }

        protected virtual Int64 NUMBER_OF_BOUNDARIES_OFFSET { get { return NUMBER_OF_NODES_OFFSET + FOURBYTES; } }

        protected virtual Int64 NUMBER_OF_DIVERSIONLINKS_OFFSET { get { return NUMBER_OF_BOUNDARIES_OFFSET + FOURBYTES; } }

        #endregion

        #region private members

        /// <summary>
        /// Sentinel meaning that a header field has not been read yet.
        /// </summary>
        private const int INVALID = -1;

        private HydrographSubnetworkOutputReader m_parentOutputReader;
        private FileStream m_fileStream;

        private int m_versionNumber = INVALID;
        private IDictionary m_conduitIdToIndexMap;
        private IDictionary m_gravityNodeIdToIndexMap;
        private IDictionary m_boundaryNodeIdToIndexMap;
        private IDictionary m_diversionLinkIdToIndexMap;
        private int m_magicNumber = INVALID;
        private int m_numberOfTimeSteps = INVALID;
        private int m_numberOfConduits = INVALID;
        private int m_numberOfGravityNodes = INVALID;
        private int m_numberOfOutfalls = INVALID;
        private int m_numberOfDiversionLinks = INVALID;

        /// <summary>
        /// Size of each 32-bit header field and array entry.
        /// </summary>
        private long FOURBYTES = 4;

        #endregion
    }

    #endregion
}
