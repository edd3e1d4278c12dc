/*
 * Reads the fixed header of a binary gravity-network output file through the FileStream and
 * BinaryReader held by the base class. The element counts near the start of the file are read on
 * first use and cached. Those counts fix the byte offsets of every later block. Each block of
 * element ids is turned into a map from element id to its position in the block, and that position
 * selects the element's 4-byte slot in each per-element block that follows, such as capacities,
 * end nodes and branch ids. Every read seeks before it reads, because lazy loads elsewhere in the
 * class move the shared stream position. Per-node results come from the owning
 * IGravityOutputReader.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer;

namespace Syrofen.Calculations.StormSewer.OutputReader
{
	/// <summary>
	/// Summary description for GravityOutputHeaderReader.
	/// </summary>
    public class GravityOutputHeaderReader : GravityOutputReaderItemBase, IGravityOutputReaderHeaderItem
    {
        #region Instance Variables

        /// <summary>
        /// Each count starts at -1, meaning not read yet. Its getter fills it from the file on
        /// first access and reuses it after that, so a count whose stored value is -1 is read again
        /// on every access.
        /// </summary>
        private int m_versionNumber = -1;
        private int m_magicNumber = -1;
        private int m_countryCode = -1;
        private int m_countryVersionNumber = -1;
        private int m_numberOfConduits = -1;
        private int m_numberOfGravityNodes = -1;
        /// <summary>
        /// This field backs NumberOfBoundaryNodes.
        /// </summary>
        private int m_numberOfOutfalls = -1;
        private int m_numberOfPressureNodes = -1;
        private int m_numberOfDiversionLinks = -1;
        private int m_numberOfLateralLinks = -1;
        /// <summary>
        /// These are the widths of one float32 entry and one int32 entry. The offset arithmetic
        /// below writes the literal 4 for the same width.
        /// </summary>
        protected const long SINGLEBYTES = 4;
        protected const long INTBYTES = 4;

        /// <summary>
        /// Each map stays null until its first access. The key is an element id and the value is
        /// that id's position in its id block, which is also the element's slot number in every
        /// per-element block of the same element kind.
        /// </summary>
        protected IDictionary m_conduitIdToIndexMap;
        protected IDictionary m_gravityNodeIdToIndexMap;
        protected IDictionary m_boundaryNodeIdToIndexMap;
        protected IDictionary m_pressureNodeIdToIndexMap;
        protected IDictionary m_diversionLinkIdToIndexMap;
        protected IDictionary m_gutterLinkIdToIndexMap;
        protected IDictionary m_catchmentIdToIndexMap;
        protected IDictionary m_lateralLinkIdToIndexMap;
        /// <summary>
        /// These maps are built lazily by enumerating an id-to-index map and reading one 4-byte
        /// value per element at its block start plus position times 4.
        /// </summary>
        protected IDictionary m_conduitUpstreamIdMap;
        protected IDictionary m_conduitDownstreamIdMap;
        protected IDictionary m_nodeIdDownstreamConduitMap;
        protected IDictionary m_conduitIdBoundaryIdMap;
        protected IDictionary m_conduitIdBranchIdMap;
        protected IDictionary m_conduitIdBranchElementIdMap;
        protected IDictionary m_conduitIdBendAngleMap;
        protected IDictionary m_conduitIdIsReversedMap;
        protected IDictionary m_nodeIdBoundaryIdMap;
        protected IDictionary m_nodeIdBranchIdMap;
        protected IDictionary m_catchmentIdToOutflowElementIdMap;
        protected IDictionary m_LateralLinkIdToStartNodeIdMap;
        protected IDictionary m_LateralLinkIdToStopNodeIdMap;
        #endregion

        #region Constructor

        /// <summary>
        /// The constructor only hands the stream and owning reader to the base class. Nothing is
        /// read until a property or method is first used.
        /// </summary>
        public GravityOutputHeaderReader(FileStream fileStream, IGravityOutputReader outputReader) : base(fileStream, outputReader)
		{
		}

		#endregion

		/// <summary>
		/// Reads the float32 full-capacity entry of one conduit. An id missing from
		/// ConduitIdToIndexMap makes the Hashtable return null, and unboxing that null to int
		/// throws NullReferenceException.
		/// </summary>
		public double GetConduitFullCapacity( int conduitId )
		{
			long offset = CalculateOffsetFor_ConduitFullCapacity();
			// The block offset and the index are both resolved before Seek, because either may
			// read the file lazily and move the stream. Example: with a block start of 1000 and
			// index 2, the read happens at byte 1008.
			long currentOffset = offset + ( (int) ConduitIdToIndexMap[ conduitId ] * 4 );
			FileStream.Seek(currentOffset, SeekOrigin.Begin);

			return Convert.ToDouble( BinaryReader.ReadSingle(), CultureInfo.InvariantCulture );
		}

        public virtual double GetGravityNodeCalculatedStation(int gravityNodeId)
        {
            // The field index is looked up by result name through the owning reader. The value is
            // fetched as an Int32 result with a first argument of 0 and is widened to double on
            // return.
            int resultFieldIndex = OutputReader.CalculateResultFieldIndex(ElementResultType.GravityNode, "GravityStructureResults_CalculatedStation");
            return OutputReader.Dynamic.GravityNodeInt32ResultAt(0, (int)GravityNodeIdToIndexMap[gravityNodeId], resultFieldIndex);
        }

        public virtual double GetCalculatedInvertStation(ElementResultType elementResultType, int elementId, string resultFieldName)
        {
            int resultFieldIndex = OutputReader.CalculateResultFieldIndex(elementResultType, resultFieldName);
            int index = 0;
            // Any element type other than GravityNode is looked up in BoundaryNodeIdToIndexMap.
            // Both routes then read through GravityNodeDoubleResultAt.
            if (elementResultType == ElementResultType.GravityNode)
            {
                index = (int)GravityNodeIdToIndexMap[elementId];
            }
            else //BoundaryNode
            {
                index = (int)BoundaryNodeIdToIndexMap[elementId];
            }
            return OutputReader.Dynamic.GravityNodeDoubleResultAt(0, index, resultFieldIndex, false);
        }

        /// <summary>
        /// Builds the full-capacity table for every conduit in one pass, seeking once per conduit.
        /// Hashtable enumeration order is unspecified, so the reads jump around the block rather
        /// than moving forward through it, but each key still gets its own slot.
        /// </summary>
        public IHmIDToDoubleDictionary GetConduitFullCapacities()
        {
            IHmIDToDoubleDictionary conduitsFullCapacity = new HmIDToDoubleHashtable(NumberOfConduits);

            long offset = CalculateOffsetFor_ConduitFullCapacity();
            IDictionaryEnumerator conduits = ConduitIdToIndexMap.GetEnumerator();
            while (conduits.MoveNext())
            {
                int conduitId = (int)conduits.Key;
                int conduitIndex = (int)conduits.Value;

                long currentOffset = offset + (conduitIndex * 4);
                FileStream.Seek(currentOffset, SeekOrigin.Begin);
                double fullCapacity = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
                conduitsFullCapacity.Add(conduitId, fullCapacity);
            }

            return conduitsFullCapacity;
        }

		/// <summary>
		/// Same lookup as GetConduitFullCapacity, but in the maximum-capacity block, which starts
		/// NumberOfConduits*4 bytes later. An unknown id throws in the same way.
		/// </summary>
		public double GetConduitMaximumCapacity( int conduitId )
		{
			long offset = CalculateOffsetFor_ConduitMaxCapacity();
			long currentOffset = offset + ( (int) ConduitIdToIndexMap[ conduitId ] * 4 );
			FileStream.Seek(currentOffset, SeekOrigin.Begin);

			return Convert.ToDouble( BinaryReader.ReadSingle(), CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// This is the bulk version of GetConduitMaximumCapacity. It returns one entry per conduit
		/// in ConduitIdToIndexMap.
		/// </summary>
		public IHmIDToDoubleDictionary GetConduitMaximumCapacities()
		{
			IHmIDToDoubleDictionary conduitsMaxCapacity = new HmIDToDoubleHashtable( NumberOfConduits );
			
			long offset = CalculateOffsetFor_ConduitMaxCapacity();
			IDictionaryEnumerator conduits = ConduitIdToIndexMap.GetEnumerator();
			while( conduits.MoveNext() )
			{
				int conduitId	 = (int)conduits.Key;
				int conduitIndex = (int)conduits.Value;

				long currentOffset = offset + ( conduitIndex * 4 );
				FileStream.Seek(currentOffset, SeekOrigin.Begin);
				double maxCapacity = Convert.ToDouble( BinaryReader.ReadSingle(), CultureInfo.InvariantCulture );
				conduitsMaxCapacity.Add( conduitId, maxCapacity );
			}

			return conduitsMaxCapacity;
		}

		public int GetConduitUpstreamNodeId(int conduitId)
		{
            // An unknown conduit returns 0 instead of throwing, so callers cannot tell it apart
            // from a stored node id of 0.
            if (!ConduitUpstreamIdMap.Contains(conduitId))
                return 0;

            return (int)ConduitUpstreamIdMap[ conduitId ];
		}

		public int GetConduitDownstreamNodeId(int conduitId)
		{
			// There is no containment check here, unlike the upstream lookup. An unknown conduit
			// unboxes null and throws NullReferenceException.
			return (int)ConduitDownstreamIdMap[ conduitId ];
		}

        public int GetNodeDownstreamConduitId(int nodeId)
        {
            // This is the reverse lookup from the upstream-node block. It returns 0 when the node
            // is not the upstream end of any conduit.
            if (!NodeIdDownstreamConduitMap.Contains(nodeId))
                return 0;
            return (int)NodeIdDownstreamConduitMap[nodeId];
        }

		#region Properties

		public int MagicNumber 
		{ 
			get
			{
				if( m_magicNumber == -1 )
				{
					// The magic number sits at MAGIC_NUMBER_OFFSET. Like every cached header word,
					// it is read once and kept.
					FileStream.Seek( MAGIC_NUMBER_OFFSET, SeekOrigin.Begin);
					m_magicNumber = BinaryReader.ReadInt32();	
				}
				return m_magicNumber;
			}
		}
		
		public int CountryCode 
		{ 
			get
			{
				if( m_countryCode == -1 )
				{
					FileStream.Seek( COUNTRY_CODE_OFFSET, SeekOrigin.Begin);
					m_countryCode = BinaryReader.ReadInt32();	
				}
				return m_countryCode;
			}
		}

		public int CountryVersionNumber 
		{ 
			get
			{
				if( m_countryVersionNumber == -1 )
				{
					FileStream.Seek( COUNTRY_VERSION_OFFSET, SeekOrigin.Begin);
					m_countryVersionNumber = BinaryReader.ReadInt32();	
				}
				return m_countryVersionNumber;
			}
		}
	
		public int VersionNumber 
		{ 
			get
			{	
				if( m_versionNumber == -1 )
				{
					FileStream.Seek( VERSION_OFFSET, SeekOrigin.Begin);
					// VERSION_OFFSET does not depend on VersionNumber, so this read cannot recurse
					// through NUMBER_OF_CONDUITS_OFFSET.
					m_versionNumber = BinaryReader.ReadInt32();	
				}
				return m_versionNumber	;
			}
			// Setting the version changes which branch NUMBER_OF_CONDUITS_OFFSET takes, and so
			// every count offset after it. Counts that are already cached keep their old values,
			// so the setter only has an effect if it runs before any count is read.
			set
			{
				m_versionNumber = value;
			}
		}

		public int NumberOfConduits 
		{ 
			get 
			{
				if( m_numberOfConduits == -1 )
				{
					// The conduit-count offset depends on VersionNumber, so the first access may
					// also read the version word first.
					FileStream.Seek( NUMBER_OF_CONDUITS_OFFSET, SeekOrigin.Begin);
					m_numberOfConduits = BinaryReader.ReadInt32();	
				}
				return m_numberOfConduits;
			}
		}

        public int NumberOfGravityNodes
        {
            get
            {
                if (m_numberOfGravityNodes == -1)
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
                if (m_numberOfOutfalls == -1)
                {
                    // The boundary count is cached in m_numberOfOutfalls.
                    FileStream.Seek(NUMBER_OF_BOUNDARIES_OFFSET, SeekOrigin.Begin);
                    m_numberOfOutfalls = BinaryReader.ReadInt32();
                }
                return m_numberOfOutfalls;
            }
        }

        public virtual int NumberOfPressureNodes
		{
			get
			{
				if( m_numberOfPressureNodes == -1 )
				{
					FileStream.Seek( NUMBER_OF_PRESSURENODES_OFFSET, SeekOrigin.Begin);
					m_numberOfPressureNodes = BinaryReader.ReadInt32();	
				}
				return m_numberOfPressureNodes;
			}
		}

		public virtual int NumberOfDiversionLinks
		{
			get
			{
				if( m_numberOfDiversionLinks == -1 )
				{
					FileStream.Seek(NUMBER_OF_DIVERSIONLINKS_OFFSET, SeekOrigin.Begin);
					m_numberOfDiversionLinks = BinaryReader.ReadInt32();	
				}
				return m_numberOfDiversionLinks;
			}
		}

        public virtual int NumberOfGutterLinks
        {
            // The gutter and catchment counts are fixed at 0 unless a subclass overrides them.
            // Their id maps then load empty, and their blocks add no bytes to the offsets that
            // chain past them.
            get { return 0; }
        }

        public virtual int NumberOfCatchments
        {
            get { return 0; }
        }

        public virtual int NumberOfLateralLinks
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

		public IDictionary ConduitIdToIndexMap
		{
			get
			{
				if( m_conduitIdToIndexMap == null )
				{
					// The map is pre-sized to the conduit count and filled once. Most conduit
					// properties enumerate this map, so its first access is what triggers the
					// id-block read.
					m_conduitIdToIndexMap = new Hashtable( NumberOfConduits );

					ReadElementIndexMap( CalculateOffsetFor_ConduitIdToIndexMap(), m_conduitIdToIndexMap, NumberOfConduits );
				}
				
				return m_conduitIdToIndexMap;
			}
		}

		public IDictionary GravityNodeIdToIndexMap
		{
			get
			{
				if( m_gravityNodeIdToIndexMap == null )
				{
                    m_gravityNodeIdToIndexMap = new Hashtable( NumberOfGravityNodes );

					ReadElementIndexMap( CalculateOffsetFor_GravityNodeIdToIndexMap(), m_gravityNodeIdToIndexMap, NumberOfGravityNodes );
				}
				
				return m_gravityNodeIdToIndexMap;
			}
		}

        public IDictionary BoundaryNodeIdToIndexMap
        {
            get
            {
                if (m_boundaryNodeIdToIndexMap == null)
                {
                    // Leaving the capacity unset on the Hashtable changes allocation only, not the
                    // contents that get loaded.
                    m_boundaryNodeIdToIndexMap = new Hashtable();

                    ReadElementIndexMap(CalculateOffsetFor_BoundaryNodeIdToIndexMap(), m_boundaryNodeIdToIndexMap, NumberOfBoundaryNodes);
                }

                return m_boundaryNodeIdToIndexMap;
            }
        }

        public IDictionary PressureNodeIdToIndexMap
        {
			get
			{
				if( m_pressureNodeIdToIndexMap == null )
				{
					m_pressureNodeIdToIndexMap = new Hashtable();

					ReadElementIndexMap( CalculateOffsetFor_PressureNodeIdToIndexMap(), m_pressureNodeIdToIndexMap, NumberOfPressureNodes );
				}
				
				return m_pressureNodeIdToIndexMap;
			}
		}

		public IDictionary DiversionLinkIdToIndexMap
		{
			get
			{
				if( m_diversionLinkIdToIndexMap == null )
				{
					m_diversionLinkIdToIndexMap = new Hashtable();

					ReadElementIndexMap( CalculateOffsetFor_DiversionLinkIdToIndexMap(), m_diversionLinkIdToIndexMap, NumberOfDiversionLinks );
				}
				
				return m_diversionLinkIdToIndexMap;
			}
		}

        public IDictionary GutterLinkIdToIndexMap
        {
            get
            {
                if( m_gutterLinkIdToIndexMap == null )
                {
                    m_gutterLinkIdToIndexMap = new Hashtable();

                    ReadElementIndexMap( CalculateOffsetFor_GutterIdToIndexMap(), m_gutterLinkIdToIndexMap, NumberOfGutterLinks );
                }
				
                return m_gutterLinkIdToIndexMap;
            }
        }

        public IDictionary CatchmentIdToIndexMap
        {
			get
			{
				if( m_catchmentIdToIndexMap == null )
				{
					m_catchmentIdToIndexMap = new Hashtable();

					ReadElementIndexMap( CalculateOffsetFor_CatchmentIdToIndexMap(), m_catchmentIdToIndexMap, NumberOfCatchments );
				}
				
				return m_catchmentIdToIndexMap;
			}
		}

        public IDictionary LateralIdToIndexMap
        {
			get
			{
                if( m_lateralLinkIdToIndexMap == null )
				{
                    m_lateralLinkIdToIndexMap = new Hashtable();

                    ReadElementIndexMap( CalculateOffsetFor_LateralLinkIdToIndexMap(), m_lateralLinkIdToIndexMap, NumberOfLateralLinks );
				}
				
                return m_lateralLinkIdToIndexMap;
			}
		}

		/// <summary>
		/// For each conduit, this reads one int32 upstream node id from the block that follows the
		/// max-capacity block. Add would throw on a duplicate key, but the keys come from a map
		/// that already has unique ids.
		/// </summary>
		private IDictionary ConduitUpstreamIdMap
		{
			get
			{
				if( m_conduitUpstreamIdMap == null )
				{
					m_conduitUpstreamIdMap = new Hashtable( NumberOfConduits );

					long offset = CalculateOffsetFor_ConduitUpstreamNodeIdMap();
					IDictionaryEnumerator conduits = ConduitIdToIndexMap.GetEnumerator();
					while( conduits.MoveNext() )
					{
						int conduitId	 = (int)conduits.Key;
						int conduitIndex = (int)conduits.Value;

						long currentOffset = offset + ( conduitIndex * 4 );
						FileStream.Seek(currentOffset, SeekOrigin.Begin);
						// Convert.ToInt32 of an int returns the same value. The read itself is a
						// plain little-endian int32 from BinaryReader.
						int upstreamNodeId = Convert.ToInt32( BinaryReader.ReadInt32(), CultureInfo.InvariantCulture );
						m_conduitUpstreamIdMap.Add( conduitId, upstreamNodeId );
					}
				}
				
				return m_conduitUpstreamIdMap;
			}
		}

		/// <summary>
		/// This is built like the upstream map, but from the next conduit block. The local named
		/// upstreamNodeId holds the downstream node id here.
		/// </summary>
		private IDictionary ConduitDownstreamIdMap
		{
			get
			{
				if( m_conduitDownstreamIdMap == null )
				{
					m_conduitDownstreamIdMap = new Hashtable();

					long offset = CalculateOffsetFor_ConduitDownstreamNodeIdMap();
					IDictionaryEnumerator conduits = ConduitIdToIndexMap.GetEnumerator();
					while( conduits.MoveNext() )
					{
						int conduitId	 = (int)conduits.Key;
						int conduitIndex = (int)conduits.Value;

						long currentOffset = offset + ( conduitIndex * 4 );
						FileStream.Seek(currentOffset, SeekOrigin.Begin);
						int upstreamNodeId = Convert.ToInt32( BinaryReader.ReadInt32(), CultureInfo.InvariantCulture );
						m_conduitDownstreamIdMap.Add( conduitId, upstreamNodeId );
					}
				}
				
				return m_conduitDownstreamIdMap;
			}
		}

        /// <summary>
        /// Inverts the upstream-node block, so each node that is the upstream end of a conduit maps
        /// to that conduit. The map is sized by gravity-node count, but only nodes that appear as
        /// an upstream end get an entry.
        /// </summary>
        private IDictionary NodeIdDownstreamConduitMap
        {
            get
            {
                if( m_nodeIdDownstreamConduitMap == null )
                {
                    m_nodeIdDownstreamConduitMap = new Hashtable( NumberOfGravityNodes );

                    long offset = CalculateOffsetFor_ConduitUpstreamNodeIdMap();
                    IDictionaryEnumerator conduits = ConduitIdToIndexMap.GetEnumerator();
                    while( conduits.MoveNext() )
                    {
                        int conduitId	 = (int)conduits.Key;
                        int conduitIndex = (int)conduits.Value;

                        long currentOffset = offset + ( conduitIndex * 4 );
                        FileStream.Seek(currentOffset, SeekOrigin.Begin);
                        int upstreamNodeId = Convert.ToInt32( BinaryReader.ReadInt32(), CultureInfo.InvariantCulture );
                        // The indexer overwrites rather than throwing. If conduits 10 and 11 both
                        // start at node 5, node 5 ends up mapped to whichever of the two Hashtable
                        // enumerates last, so that choice is not fixed.
                        m_nodeIdDownstreamConduitMap[upstreamNodeId] = conduitId;
                    }
                }
				
                return m_nodeIdDownstreamConduitMap;
            }
        }

        #endregion

        #region Header Offset Properties
        /// <summary>
        /// This is the number of 4-byte-per-conduit blocks that lie between the id blocks and the
        /// gravity-node boundary-id block. It is multiplied into
        /// CalculateOffsetFor_GravityNodeIdBoundaryIdMap, so a layout with a different number of
        /// conduit blocks must override it.
        /// </summary>
        protected virtual int NUMBER_OF_CONDUIT_HEADER_RESULTS
        {
            get { return 7; }
        }

        protected virtual int NUMBER_OF_GRAVITYNODE_HEADER_RESULTS
        {
            get { return 2; }
        }

        protected virtual int NUMBER_OF_BOUNDARY_HEADER_RESULTS
        {
            get { return 0; }
        }

        protected virtual int NUMBER_OF_PRESSURENODE_HEADER_RESULTS
        {
            get { return 0; }
        }

        protected virtual int NUMBER_OF_DIVERSIONLINK_HEADER_RESULTS
        {
            get { return 0; }
}
        #endregion

        #region Element Header Offset Methods
        public IDictionary ConduitIdBoundaryIdMap
        {
            get
            {
                // Reads one int32 per conduit from the block after the downstream-node block. The
                // local named upstreamNodeId holds the boundary id value.
                if (m_conduitIdBoundaryIdMap == null)
                {
                    m_conduitIdBoundaryIdMap = new Hashtable(NumberOfGravityNodes);

                    long offset = CalculateOffsetFor_ConduitIdBoundaryIdMap();
                    IDictionaryEnumerator conduits = ConduitIdToIndexMap.GetEnumerator();
                    while (conduits.MoveNext())
                    {
                        int conduitId = (int)conduits.Key;
                        int conduitIndex = (int)conduits.Value;

                        long currentOffset = offset + (conduitIndex * 4);
                        FileStream.Seek(currentOffset, SeekOrigin.Begin);
                        int upstreamNodeId = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
                        m_conduitIdBoundaryIdMap[conduitId] = upstreamNodeId;
                    }
                }

                return m_conduitIdBoundaryIdMap;
            }
        }
        public IDictionary ConduitIdBranchIdMap
        {
            get
            {
                if (m_conduitIdBranchIdMap == null)
                {
                    // Reads one int32 per conduit from the branch-id block. The local name
                    // upstreamNodeId carries over from the other conduit loops.
                    m_conduitIdBranchIdMap = new Hashtable(NumberOfConduits);

                    long offset = CalculateOffsetFor_ConduitIdBranchIdMap();
                    IDictionaryEnumerator conduits = ConduitIdToIndexMap.GetEnumerator();
                    while (conduits.MoveNext())
                    {
                        int conduitId = (int)conduits.Key;
                        int conduitIndex = (int)conduits.Value;

                        long currentOffset = offset + (conduitIndex * 4);
                        FileStream.Seek(currentOffset, SeekOrigin.Begin);
                        int upstreamNodeId = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
                        m_conduitIdBranchIdMap[conduitId] = upstreamNodeId;
                    }
                }

                return m_conduitIdBranchIdMap;
            }
        }
        public IDictionary ConduitIdBranchElementIdMap
        {
            get
            {
                if (m_conduitIdBranchElementIdMap == null)
                {
                    // The branch-element block follows the branch-id block by one conduit block.
                    m_conduitIdBranchElementIdMap = new Hashtable(NumberOfConduits);

                    long offset = CalculateOffsetFor_ConduitIdBranchElementIdMap();
                    IDictionaryEnumerator conduits = ConduitIdToIndexMap.GetEnumerator();
                    while (conduits.MoveNext())
                    {
                        int conduitId = (int)conduits.Key;
                        int conduitIndex = (int)conduits.Value;

                        long currentOffset = offset + (conduitIndex * 4);
                        FileStream.Seek(currentOffset, SeekOrigin.Begin);
                        int upstreamNodeId = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
                        m_conduitIdBranchElementIdMap[conduitId] = upstreamNodeId;
                    }
                }

                return m_conduitIdBranchElementIdMap;
            }
        }

        public IDictionary ConduitIdBendAngleMap
        {
            get
            {
                if (m_conduitIdBendAngleMap == null)
                {
                    m_conduitIdBendAngleMap = new Hashtable(NumberOfGravityNodes);

                    long offset = CalculateOffsetFor_ConduitIdBendAngleMap();
                    IDictionaryEnumerator conduits = ConduitIdToIndexMap.GetEnumerator();
                    while (conduits.MoveNext())
                    {
                        int conduitId = (int)conduits.Key;
                        int conduitIndex = (int)conduits.Value;

                        long currentOffset = offset + (conduitIndex * 4);
                        FileStream.Seek(currentOffset, SeekOrigin.Begin);
                        // This entry is a float32, unlike the int32 entries around it. It is
                        // widened to double and stored boxed.
                        double upstreamNodeId = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
                        m_conduitIdBendAngleMap[conduitId] = upstreamNodeId;
                    }
                }

                return m_conduitIdBendAngleMap;
            }
        }

        public IDictionary ConduitIdIsReversedMap
        {
            get
            {
                // The offset comes from the overridable CalculateOffsetFor_ConduitIsReversedMap.
                if (m_conduitIdIsReversedMap == null)
                {
                    m_conduitIdIsReversedMap = new Hashtable(NumberOfConduits);

                    long offset = CalculateOffsetFor_ConduitIsReversedMap();
                    IDictionaryEnumerator conduits = ConduitIdToIndexMap.GetEnumerator();
                    while (conduits.MoveNext())
                    {
                        int conduitId = (int)conduits.Key;
                        int conduitIndex = (int)conduits.Value;

                        long currentOffset = offset + (conduitIndex * 4);
                        FileStream.Seek(currentOffset, SeekOrigin.Begin);
                        int isReversed = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
                        // Only a stored value of 1 becomes true. A 0 or any other value becomes
                        // false.
                        m_conduitIdIsReversedMap[conduitId] = (isReversed == 1) ? true : false;
                    }
                }

                return m_conduitIdIsReversedMap;
            }
        }

        public IDictionary NodeIdBoundaryIdMap
        {
            get
            {
                if (m_nodeIdBoundaryIdMap == null)
                {
                    // Enumerates gravity nodes rather than conduits, so the slot number is the
                    // node's position in the gravity-node id block.
                    m_nodeIdBoundaryIdMap = new Hashtable(NumberOfGravityNodes);

                    long offset = CalculateOffsetFor_GravityNodeIdBoundaryIdMap();
                    IDictionaryEnumerator gravityNodes = GravityNodeIdToIndexMap.GetEnumerator();
                    while (gravityNodes.MoveNext())
                    {
                        int nodeId = (int)gravityNodes.Key;
                        int nodeIndex = (int)gravityNodes.Value;

                        long currentOffset = offset + (nodeIndex * 4);
                        FileStream.Seek(currentOffset, SeekOrigin.Begin);
                        int boundaryId = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
                        m_nodeIdBoundaryIdMap[nodeId] = boundaryId;
                    }
                }

                return m_nodeIdBoundaryIdMap;
            }
        }

        public IDictionary NodeIdBranchIdMap
        {
            get
            {
                if (m_nodeIdBranchIdMap == null)
                {
                    m_nodeIdBranchIdMap = new Hashtable(NumberOfGravityNodes);

                    long offset = CalculateOffsetFor_GravityNodeIdBranchIdMap();
                    IDictionaryEnumerator nodes = GravityNodeIdToIndexMap.GetEnumerator();
                    while (nodes.MoveNext())
                    {
                        int nodeId = (int)nodes.Key;
                        // branchIndex holds the node's position from GravityNodeIdToIndexMap, not
                        // a branch position.
                        int branchIndex = (int)nodes.Value;

                        long currentOffset = offset + (branchIndex * 4);
                        FileStream.Seek(currentOffset, SeekOrigin.Begin);
                        int branchId = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
                        m_nodeIdBranchIdMap[nodeId] = branchId;
                    }
                }

                return m_nodeIdBranchIdMap;
            }
        }

        public IDictionary CatchmentIdToOutflowElementIdMap
        {
            get
            {
                if (m_catchmentIdToOutflowElementIdMap == null)
                {
                    // With the base class's catchment count of 0, CatchmentIdToIndexMap is empty,
                    // so the loop body never runs and this map stays empty.
                    m_catchmentIdToOutflowElementIdMap = new Hashtable(NumberOfCatchments);

                    // The offset comes from the Outfall-named method, which places this block one
                    // gravity-node block after the node branch-id block.
                    long offset = CalculateOffsetFor_CatchmentIdToOutfallElementIdMap();
                    IDictionaryEnumerator catchments = CatchmentIdToIndexMap.GetEnumerator();
                    while (catchments.MoveNext())
                    {
                        int catchmentId = (int)catchments.Key;
                        int catchmentIndex = (int)catchments.Value;

                        long currentOffset = offset + (catchmentIndex * 4);
                        FileStream.Seek(currentOffset, SeekOrigin.Begin);
                        int outflowElementId = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
                        m_catchmentIdToOutflowElementIdMap[catchmentId] = outflowElementId;
                    }
                }

                return m_catchmentIdToOutflowElementIdMap;
            }
        }

        public IDictionary LateralLinkIdToStartNodeIdMap
        {
			get
			{
                // Lateral links are read from the block right after the catchment outflow block,
                // one int32 start node per link.
                if (m_LateralLinkIdToStartNodeIdMap == null)
				{
                    m_LateralLinkIdToStartNodeIdMap = new Hashtable( NumberOfLateralLinks );

                    long offset = CalculateOffsetFor_LateralLinkIdToStartNodeIdMap();
                    IDictionaryEnumerator lateralLinks = LateralIdToIndexMap.GetEnumerator();
                    while (lateralLinks.MoveNext())
                    {
                        int lateralLinkId = (int)lateralLinks.Key;
                        int lateralLinkIndex = (int)lateralLinks.Value;

                        long currentOffset = offset + (lateralLinkIndex * 4);
                        FileStream.Seek(currentOffset, SeekOrigin.Begin);
                        int nodeId = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
                        m_LateralLinkIdToStartNodeIdMap[lateralLinkId] = nodeId;
                    }
				}
				
                return m_LateralLinkIdToStartNodeIdMap;
			}
		}

        public IDictionary LateralLinkIdToStopNodeIdMap
        {
			get
			{
                // The stop-node block follows the start-node block by NumberOfLateralLinks*4
                // bytes.
                if (m_LateralLinkIdToStopNodeIdMap == null)
				{
                    m_LateralLinkIdToStopNodeIdMap = new Hashtable( NumberOfLateralLinks );

                    long offset = CalculateOffsetFor_LateralLinkIdToStopNodeIdMap();
                    IDictionaryEnumerator lateralLinks = LateralIdToIndexMap.GetEnumerator();
                    while (lateralLinks.MoveNext())
                    {
                        int lateralLinkId = (int)lateralLinks.Key;
                        int lateralLinkIndex = (int)lateralLinks.Value;

                        long currentOffset = offset + (lateralLinkIndex * 4);
                        FileStream.Seek(currentOffset, SeekOrigin.Begin);
                        int nodeId = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
                        m_LateralLinkIdToStopNodeIdMap[lateralLinkId] = nodeId;
                    }
				}
				
                return m_LateralLinkIdToStopNodeIdMap;
			}
		}
		#endregion
		
		#region Header Offset Methods

        protected virtual long CalculateOffsetFor_GravityNodeIdDownstreamConduitMap()
        {
            // Starts past the boundary-count word, skips the conduit, gravity-node and boundary id
            // blocks, and then skips two conduit blocks. Example with 3 conduits, 5 nodes and 2
            // boundaries: base+4+12+20+8+24 = base+68.
            return NUMBER_OF_BOUNDARIES_OFFSET + INTBYTES
                + ( NumberOfConduits * 4 )
                + ( NumberOfGravityNodes * 4 )
                + ( NumberOfBoundaryNodes * 4 )
                + ( NumberOfConduits * 4 * 2 ); // Conduit Upstream and downstream
        }

        protected virtual long CalculateOffsetFor_GravityNodeIdBoundaryIdMap()
        {
            // Skips all five id blocks, then every conduit header block. Example with 3 conduits,
            // 5 nodes, 2 boundaries and no pressure nodes or diversion links:
            // base+4+12+20+8+0+0+3*4*7 = base+128.
            return NUMBER_OF_BOUNDARIES_OFFSET + INTBYTES
                + ( NumberOfConduits * 4 )
                + ( NumberOfGravityNodes * 4 )
                + ( NumberOfBoundaryNodes * 4 )
                + ( NumberOfPressureNodes * 4 )
                + ( NumberOfDiversionLinks * 4 )
                + ( NumberOfConduits * 4 * NUMBER_OF_CONDUIT_HEADER_RESULTS ); // Conduit Upstream, downstream, boundaryId, branchId, branchElementId, BendAngle, IsReversed 
        }

        protected virtual long CalculateOffsetFor_CatchmentIdToOutflowElementIdMap()
        {
            // This adds one gravity-node block to the boundary-id offset. With the counts above,
            // that is base+148.
            return CalculateOffsetFor_GravityNodeIdBoundaryIdMap()
                + ( NumberOfGravityNodes * 4 ); // NodeId boundary id
        }

        /// <summary>
        /// Same as the boundary id block plus one gravity-node-sized block, so both offsets move
        /// together when the conduit result count changes.
        /// </summary>
        protected virtual long CalculateOffsetFor_GravityNodeIdBranchIdMap()
        {
            // With 3 conduits, 5 nodes, 2 boundaries and no pressure nodes or diversion links,
            // this gives base+148.
            return NUMBER_OF_BOUNDARIES_OFFSET + INTBYTES
                + ( NumberOfConduits * 4 )
                + ( NumberOfGravityNodes * 4 )
                + ( NumberOfBoundaryNodes * 4 )
                + ( NumberOfPressureNodes * 4 )
                + ( NumberOfDiversionLinks * 4 )
                + ( NumberOfConduits * 4 * NUMBER_OF_CONDUIT_HEADER_RESULTS )
                + ( NumberOfGravityNodes * 4 ); // Conduit Upstream, downstream, boundaryId, branchId, branchElementId, BendAngle, IsReversed and GravityNode boundaryId
        }

        protected virtual long CalculateOffsetFor_CatchmentIdToOutfallElementIdMap()
        {
            // This is the offset CatchmentIdToOutflowElementIdMap actually uses: one gravity-node
            // block past the node branch-id block.
            return CalculateOffsetFor_GravityNodeIdBranchIdMap()
                + ( NumberOfGravityNodes * 4 ); // NodeId branch id
        }

        protected virtual long CalculateOffsetFor_LateralLinkIdToStartNodeIdMap()
        {
            // When NumberOfCatchments is 0, this equals the catchment outflow offset.
            return CalculateOffsetFor_CatchmentIdToOutfallElementIdMap()
                + ( NumberOfCatchments * 4 ); // CatchmentId outfall element
        }

        protected virtual long CalculateOffsetFor_LateralLinkIdToStopNodeIdMap()
        {
            return CalculateOffsetFor_LateralLinkIdToStartNodeIdMap()
                + ( NumberOfLateralLinks * 4 ); // Lateral Start Node
        }

        protected virtual long CalculateOffsetFor_GravityNodeIdToIndexMap()
        {
            // The id blocks follow one another. Conduit ids sit at base+INTBYTES, so with 3
            // conduits the gravity-node ids start at base+16.
            return NUMBER_OF_BOUNDARIES_OFFSET + (  NumberOfConduits * 4 ) + INTBYTES;
		}

		protected virtual long CalculateOffsetFor_BoundaryNodeIdToIndexMap()
		{
			// Each of the next id-block offsets adds the previous block's count times 4 to the one
			// before it.
			return NUMBER_OF_BOUNDARIES_OFFSET + ( NumberOfConduits * 4 ) + ( NumberOfGravityNodes* 4 ) + INTBYTES;
		}

        protected virtual long CalculateOffsetFor_PressureNodeIdToIndexMap()
		{
			return NUMBER_OF_BOUNDARIES_OFFSET + ( NumberOfConduits * 4 ) + ( NumberOfGravityNodes * 4 ) + ( NumberOfBoundaryNodes * 4 ) + INTBYTES;
		}

		protected virtual long CalculateOffsetFor_DiversionLinkIdToIndexMap()
		{
			return NUMBER_OF_BOUNDARIES_OFFSET + ( NumberOfConduits * 4 ) + ( NumberOfGravityNodes * 4 ) + ( NumberOfBoundaryNodes * 4 ) + ( NumberOfPressureNodes * 4 ) + INTBYTES;
		}

		protected virtual long CalculateOffsetFor_ConduitIdToIndexMap()
		{
			return NUMBER_OF_BOUNDARIES_OFFSET + INTBYTES;
		}

        protected virtual long CalculateOffsetFor_GutterIdToIndexMap()
        {
            // Gutter ids follow diversion ids, catchment ids follow gutter ids, and lateral ids
            // follow catchment ids. With the base class's zero gutter and catchment counts, all
            // three start at the same byte.
            return CalculateOffsetFor_DiversionLinkIdToIndexMap() + ( NumberOfDiversionLinks * 4 );
        }
		
        protected virtual long CalculateOffsetFor_CatchmentIdToIndexMap()
        {
            return CalculateOffsetFor_GutterIdToIndexMap() + ( NumberOfGutterLinks * 4 );
        }

        protected virtual long CalculateOffsetFor_LateralLinkIdToIndexMap()
        {
            return CalculateOffsetFor_CatchmentIdToIndexMap() + ( NumberOfCatchments * 4 );
		}

		protected virtual long CalculateOffsetFor_ConduitFullCapacity()
		{
			// Counted from the word after the diversion-link count, plus the five id blocks.
			// Example with 3 conduits, 5 nodes, 2 boundaries, 0 pressure nodes and 0 diversion
			// links: D+4+12+20+8 = D+44, where D is NUMBER_OF_DIVERSIONLINKS_OFFSET.
			return NUMBER_OF_DIVERSIONLINKS_OFFSET + INTBYTES + 
                ( NumberOfConduits * 4 ) + ( NumberOfGravityNodes * 4 ) + ( NumberOfBoundaryNodes * 4 ) + ( NumberOfPressureNodes * 4 ) + ( NumberOfDiversionLinks * 4 );
		}
		
		protected virtual long CalculateOffsetFor_ConduitMaxCapacity()
		{
			// The conduit blocks each follow the previous one by NumberOfConduits*4 bytes. The
			// order is full capacity, max capacity, upstream node, downstream node, boundary id,
			// branch id, branch element id and bend angle. With 3 conduits, these start at X,
			// X+12, X+24 and so on up to X+84.
			return CalculateOffsetFor_ConduitFullCapacity() +
				( NumberOfConduits * 4 );
		}

		protected virtual long CalculateOffsetFor_ConduitUpstreamNodeIdMap()
		{
			return CalculateOffsetFor_ConduitMaxCapacity() +
				( NumberOfConduits * 4 );
		}

		protected virtual long CalculateOffsetFor_ConduitDownstreamNodeIdMap()
		{
			return CalculateOffsetFor_ConduitUpstreamNodeIdMap() +
				( NumberOfConduits * 4 );
		}
        protected virtual long CalculateOffsetFor_ConduitIsReversedMap()
        {
            return 0; //not in current GXS element info block
        }
        protected virtual long CalculateOffsetFor_ConduitIdBoundaryIdMap()
        {
            return CalculateOffsetFor_ConduitDownstreamNodeIdMap() +
                ( NumberOfConduits * 4 );
        }

        protected virtual long CalculateOffsetFor_ConduitIdBranchIdMap()
        {
            return CalculateOffsetFor_ConduitIdBoundaryIdMap() +
                ( NumberOfConduits * 4 );
        }

        protected virtual long CalculateOffsetFor_ConduitIdBranchElementIdMap()
        {
            return CalculateOffsetFor_ConduitIdBranchIdMap() +
                ( NumberOfConduits * 4 );
        }

        protected virtual long CalculateOffsetFor_ConduitIdBendAngleMap()
        {
            return CalculateOffsetFor_ConduitIdBranchElementIdMap() +
                ( NumberOfConduits * 4 );
        }
		#endregion
        #region Helper Methods

        /// <summary>
        /// Fills the given map with each element id from a contiguous int32 block, keyed to its
        /// position. Example: ids 17 and 42 at the offset give {17:0, 42:1}. A count of 0 or less
        /// leaves the map empty.
        /// </summary>
        protected void ReadElementIndexMap( long offset, IDictionary elementIdIndexMap, int numOfElements )
		{
			for( int i = 0; i < numOfElements; i++ )
			{
				// Seeking on every pass keeps each read at its own slot, whatever the stream
				// position was before.
				FileStream.Seek( offset, SeekOrigin.Begin );
				int elementId  = BinaryReader.ReadInt32();
				// Hashtable.Add throws ArgumentException on a repeated id. Callers assign the
				// field before calling this, so after such a throw the partly filled map stays
				// cached and is returned on later accesses.
				elementIdIndexMap.Add( elementId, i );
				offset += INTBYTES;
			}
		}
		#endregion
		
		#region Header Offset Properties

		/// <summary>
		/// The prefix words follow one another FOURBYTES apart: magic number, version, country code
		/// and country version.
		/// </summary>
		protected virtual long MAGIC_NUMBER_OFFSET
		{
			get { return 0; }
		}

		protected virtual long VERSION_OFFSET
		{
			get { return MAGIC_NUMBER_OFFSET + FOURBYTES; }
		}

		protected virtual long COUNTRY_CODE_OFFSET
		{
			get { return VERSION_OFFSET + FOURBYTES; }
		}

		protected virtual long COUNTRY_VERSION_OFFSET
		{
			get { return COUNTRY_CODE_OFFSET + FOURBYTES; }
		}
		
		protected virtual long NUMBER_OF_CONDUITS_OFFSET
		{
			get 
			{
				// Only the last three digits of the version decide the layout. Version 1150 gives
				// 150, which is below 200, so the conduit count is read at the country-code
				// position. Version 2210 gives 210, so it is read after the country-version word.
				if( VersionNumber % 1000 < 200 )
				{
					return VERSION_OFFSET + FOURBYTES;
				}
				else
				{
					return COUNTRY_VERSION_OFFSET + FOURBYTES;
				}
		
			}
		}

        protected virtual long NUMBER_OF_NODES_OFFSET
        {
            // Each later count sits one word after the previous one. All of them, and every block
            // offset built on them, shift with the version branch above.
            get { return NUMBER_OF_CONDUITS_OFFSET + FOURBYTES; }
        }

        protected virtual long NUMBER_OF_BOUNDARIES_OFFSET
        {
            get { return NUMBER_OF_NODES_OFFSET + FOURBYTES; }
        }

        protected virtual long NUMBER_OF_PRESSURENODES_OFFSET
        {
            get { return NUMBER_OF_BOUNDARIES_OFFSET + FOURBYTES; }
        }

        protected virtual long NUMBER_OF_DIVERSIONLINKS_OFFSET
        {
            get { return NUMBER_OF_PRESSURENODES_OFFSET + FOURBYTES; }
        }

        protected virtual long NUMBER_OF_LATERALLINKS_OFFSET
        {
            get { return NUMBER_OF_DIVERSIONLINKS_OFFSET + FOURBYTES; }
        }
        #endregion
    }
}
