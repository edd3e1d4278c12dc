/*
 * Builds and holds lookup tables that turn network element IDs (nodes, links, gutters, pumps) into
 * the branch numbers, global section indexes and element indexes of a dynamic output file, along
 * with per-element direction flags and per-node inlet result series. The tables are filled in one
 * of two ways. CreateMapsFromNetworkParser walks the parser's branches and then its loops,
 * matching parser section positions against the positions stored in the output header.
 * CreateMapFromOutputFile reads arrays already stored in the file. AppendMapsToOutputFile writes
 * the tables onto the end of a file once. Every table sits behind a property that creates an empty
 * Hashtable on first access, which lets the builders add entries without allocating first.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Calculations.GVFSolver;


namespace Syrofen.Calculations.Dynamic.OutputReader
{
	public class ElementIDIndexMap
	{
	    /// <summary>
	    /// Tolerance used when matching positions: a header section position within 0.01 of a
	    /// parser position counts as the same section.
	    /// </summary>
	    private const double SMALLVALUE = 0.01;
        /// <summary>
        /// AppendMapsToOutputFile compares the file's last integer with this value and throws when
        /// they match, so the maps are not appended to the same file twice.
        /// </summary>
        private const int MAPMAGICNUMBER = 6666;
        
        // Node --> Section
		private IDictionary nodeIdSectionIndexMap;
        // Node --> Branch
        private IDictionary nodeIdBranchNumberMap;
        // Node --> Manhold Index
        private IDictionary nodeIdNodeIndexMap;

        // Link --> Branch
        private IDictionary linkIdBranchNumberMap;
		// Link --> FirstSection
        private IDictionary linkIdFirstSectionIndexMap;
		// Link --> LastSection
        private IDictionary linkIdLastSectionIndexMap;
        // Gutter --> Gutter Index
        private IDictionary gutterIdGutterIndexMap;
        // Pump --> Pump Index
        private IDictionary  pumpIdPumpIndexMap;

        // Link --> DirectionSameAsUI
        private IDictionary  linkIdSameDirectionAsUIMap;
        // Gutter --> DirectionSameAsUI
        private IDictionary  gutterIdSameDirectionAsUIMap;

        #region Inlets

        /// <summary>
        /// Inlet result tables keyed by node ID. Only CreateInletResultsMaps sets them, and only
        /// for file versions above 106; otherwise their properties hand out empty tables.
        /// </summary>
        private IHmIDToObjectDictionary m_NodeIdCatalogInletInflowsMap = null;
        private IHmIDToObjectDictionary m_NodeIdGutterDepthsMap = null;
        private IHmIDToObjectDictionary m_NodeIdGutterSpreadsMap = null;

        #endregion

        /// <summary>
        /// Counts captured by CreateMapsFromNetworkParser and used only as initial capacities when
        /// a property creates its table lazily. They stay zero when the maps come from an output
        /// file.
        /// </summary>
        private int numOfNodes;
        private int numOfLinks;
        private int numOfGutters;
        private int numOfPumps;


		/// <summary>
		/// All tables start null; call one of the Create methods before reading the maps, or the
		/// properties will return empty tables.
		/// </summary>
		public ElementIDIndexMap()
		{
        }

		/// <summary>
		/// The counts are captured first because the property getters use them as capacities the
		/// first time each builder touches a map. The reader is only used by the first builder,
		/// which needs the header's per-branch section positions. The tables are not cleared here,
		/// so a second call on the same instance would make Hashtable.Add throw for IDs already
		/// present.
		/// </summary>
		public void CreateMapsFromNetworkParser(IHFLDNetworkParser netParser,DWOutputReader reader)
		{
 			numOfNodes = netParser.NumberOfNodes;
			// Pump links are stored in the same link tables, so the link capacity counts them too.
			numOfLinks = netParser.NumberOfLinks + netParser.NumberOfPumpLinks;
			numOfGutters = netParser.NumberOfGutters;
			numOfPumps = netParser.PumpList.Count;

			CreateNodeLinkSectionMaps(netParser,reader);
			CreateGutterMaps(netParser);
			CreateLinkIdDirectionSameAsUIMap(netParser);
			CreateGutterIdDirectionSameAsUIMap(netParser);
			CreatePumpMaps(netParser);
		}

		private void CreateGutterMaps(IHFLDNetworkParser netParser)
		{
			// A gutter's index is its position in the parser's gutter order.
			int gutterCounter = netParser.NumberOfGutters;
			for (int i = 0; i < gutterCounter; i++)
			{
				int gutterLinkID = netParser.GetGutterLinkID(i);
				this.GutterIdGutterIndexMap.Add(gutterLinkID,i);
			}
		}

		private void CreatePumpMaps(IHFLDNetworkParser netParser)
		{
			IList pumpList = netParser.PumpList;
			for (int i=0; i < pumpList.Count; i++)
			{
				// The key is the PumpList element itself and the value is its position in the
				// list.
				this.PumpIdPumpIndexMap.Add(pumpList[i],i);
			}
		}

		/// <summary>
		/// Every edge of each branch and each loop is stored with the parser's direction flag. An
		/// edge ID seen a second time would make Hashtable.Add throw.
		/// </summary>
		private void CreateLinkIdDirectionSameAsUIMap(IHFLDNetworkParser netParser)
		{
			//
			// for branches
			//
			int numOfBranches = netParser.NumberOfBranches;
			for (int branchIndex = 0; branchIndex < numOfBranches; branchIndex++)
			{
				IHBranch thisBranch = netParser.GetBranch(branchIndex);
				int numOfEdges = thisBranch.NumberOfEdges;
				for (int edgeIndex = 0; edgeIndex < numOfEdges; edgeIndex++)
				{
					int edgeID = thisBranch.GetEdgeID(edgeIndex);
					LinkIdSameDirectionAsUIMap.Add(edgeID,
						netParser.GetParserDirectionSameAsUI(edgeID));
				}
			}
			//
			//for loops
			//
			int numOfLoops = netParser.NumberOfLoops;
			for (int loopIndex = 0; loopIndex < numOfLoops;loopIndex++)
			{
				IHBranch thisLoop = netParser.GetLoop(loopIndex);
				int numOfEdges = thisLoop.NumberOfEdges;
				for (int edgeIndex = 0; edgeIndex<numOfEdges; edgeIndex++)
				{
					int edgeID = thisLoop.GetEdgeID(edgeIndex);
					LinkIdSameDirectionAsUIMap.Add(edgeID,
						netParser.GetParserDirectionSameAsUI(edgeID));
				}
			}

		}

		private void CreateGutterIdDirectionSameAsUIMap(IHFLDNetworkParser netParser)
		{
			int numOfGutters = netParser.NumberOfGutters;
			for (int i = 0; i < numOfGutters; i++)
			{
				int gutterID = netParser.GetGutterLinkID(i);
				// The key is the gutter's link ID, but the flag is fetched by the gutter's
				// position i.
				this.GutterIdSameDirectionAsUIMap.Add(gutterID,
					netParser.GetGutterDirectionSameAsUI(i));
			}
		}

		/// <summary>
		/// Branches are numbered 1 to NumberOfBranches and loops follow them, which matches the
		/// header's numbering. currentSectionIndex and currentNodeIndex carry over from one branch
		/// to the next, so every index is global across the whole network. numOfSectionSearched is
		/// passed by ref so that each header lookup continues from where the previous one stopped.
		/// </summary>
		private void CreateNodeLinkSectionMaps(IHFLDNetworkParser netParser,DWOutputReader reader)
		{
			int currentSectionIndex = 0;
			int currentNodeIndex = 0;

			int numOfBranches = netParser.NumberOfBranches;
			int numOfSectionSearched = 0;
			for (int branchIndex = 0; branchIndex < numOfBranches; branchIndex++)
			{
			// The header numbers branches from 1, while the parser indexes them from 0.
			int branchNumber = branchIndex+1;
				double[] positions = reader.Header.GetPositionsInBranchWithNumberOfSectionsSearched(
					branchNumber, ref numOfSectionSearched);
				IHBranch br = netParser.GetBranch(branchIndex);
				CreateMapForOneBranch(ref currentSectionIndex,ref currentNodeIndex,
					positions,netParser,br);
			}
			int numOfLoops = netParser.NumberOfLoops;
			for (int loopIndex = 0; loopIndex < numOfLoops; loopIndex++)
			{
				// Loops are numbered after all branches; with 4 branches, loop index 0 reads
				// header branch 5.
				int branchNumber = numOfBranches + loopIndex+1;
				double[] positions = reader.Header.GetPositionsInBranchWithNumberOfSectionsSearched(
					branchNumber,ref numOfSectionSearched);
				IHBranch brLoop = netParser.GetLoop(loopIndex);
				CreateMapForOneLoopBranch(ref currentSectionIndex,ref currentNodeIndex,
					positions,netParser,brLoop);
			}

		}

		/// <summary>
		/// Rebuilds the tables from arrays stored in the file's mapper. Each table is replaced by a
		/// new Hashtable sized to its array, so the tables are not appended to as they are on the
		/// parser path. The inlet maps are filled only for versions above 106.
		/// </summary>
		public void CreateMapFromOutputFile(DWOutputReader reader)
		{
			CreateNodeIdSectionIndexMap(reader);
			CreateNodeIdNodeIndexMap(reader);
			CreateLinkIdFirstAndLastSectionIndexMap(reader);
			CreateGutterIdGutterIndexMap(reader);
			CreateLinkIdSameDirectionAsUIMap(reader);
			CreateGutterIdSameDirectionAsUIMap(reader);
			CreatePumpIdPumpIndexMap(reader);
			CreateInletResultsMaps(reader);
		}

		/// <summary>
		/// Opens the file only to read its trailing integer, closes it, and refuses to continue if
		/// the maps are already there. It then writes the catalog inlet results first and the ID
		/// index maps second, using the header's large-file flag to set up the writer.
		/// </summary>
		public void AppendMapsToOutputFile(string fileName, DWExtendedStateNetworkParser networkParser)
		{
			DWOutputReader reader = new DWOutputReader();
            reader.Open(fileName);

			int headerMagicNumber = reader.Header.HeaderMagicNumber;
			int lastIntNumer = reader.LastIntNumber;
			reader.Dispose();
			// Compares the file's last integer with MAPMAGICNUMBER; a match means the maps were
			// already appended.
			if (lastIntNumer == MAPMAGICNUMBER)
				throw new ArgumentException("Map has been appended.");

            MapWriter writer = new MapWriter(reader.Header.SupportsLargeFiles);
			writer.Open(fileName);

			writer.AppendCatalogInletResults(this, networkParser);
			writer.AppendElementIdIndexMap(this);
			writer.Dispose();
		}

		/// <summary>
		/// Maps one branch. startSectionIndex is the global index of the branch's first section,
		/// positions holds the header's section positions for that branch, and both ref counters
		/// advance for the next branch. Each link is handled together with its upstream node. Each
		/// search starts from the previous match, so positions must ascend along the branch.
		/// </summary>
		private void CreateMapForOneBranch(ref int startSectionIndex, ref int startNodeIndex,
			double[] positions, IHFLDNetworkParser netParser, IHBranch br)
		{
			int numOfLinks = br.NumberOfEdges;
			int numOfNodes = br.NumberOfNodes;
			int branchNumber = br.BranchNumber;
			#region if included for storage branch
			// A branch that is a single storage node gets the next node index. Its section index
			// is start+1 and the section counter advances by two; from start 10 the node maps to
			// section 11 and the next branch starts at 12.
			if (br.IsSingleStorageNodeBranch)
			{
				//node map
				int nodeID = br.GetNodeID(0);
				NodeIdNodeIndexMap.Add(nodeID,startNodeIndex);
				startNodeIndex++;
				startSectionIndex++;

				NodeIdBranchNumberMap.Add(nodeID,branchNumber);
				NodeIdSectionIndexMap.Add(nodeID,startSectionIndex);
				startSectionIndex++;
			}
			else
			{
				int tempIndex = 0;

				// Node i is the upstream node of edge i. The loop runs once per link, so the end
				// node (index numOfLinks) is handled after it.
				for (int nodeInBranchIndex=0;nodeInBranchIndex < numOfLinks;nodeInBranchIndex++)
				{
					int nodeID = br.GetNodeID(nodeInBranchIndex);
					int linkID = br.GetEdgeID(nodeInBranchIndex);

					// The link's first section index is taken from the node's downstream-section
					// match below, not from a separate search.
					double nodeDSPosInParser = netParser.GetNodeDownStreamSectionPosition(nodeID);
					double firstSectionPositionInParser = netParser.GetFirstSectionPosition(linkID);
					double lastSectionPositionInParser = netParser.GetSecondSectionPosition(linkID);

					double tempPositionInParservalue = positions[tempIndex];

					// The search starts at tempIndex, so each match lies at or after the previous
					// one in this branch.
					tempIndex = FindPositionIndexMathSectionPositionInParsing(tempIndex, positions,
						nodeDSPosInParser);
					NodeIdBranchNumberMap.Add(nodeID,branchNumber);
					if (netParser.GetNodeIsPump(nodeID))
						NodeIdSectionIndexMap.Add(nodeID,tempIndex+startSectionIndex);
					else
						NodeIdSectionIndexMap.Add(nodeID,tempIndex+startSectionIndex);
					// Only manhole and storage nodes receive a node index. Other nodes get a
					// section and a branch entry only. The node counter runs across all branches
					// and loops.
					if (netParser.GetNodeIsManholeOrStorageType(nodeID))
					{
						NodeIdNodeIndexMap.Add(nodeID,startNodeIndex);
						startNodeIndex++;
					}

					LinkIdBranchNumberMap.Add(linkID,branchNumber);
					LinkIdFirstSectionIndexMap.Add(linkID,tempIndex+startSectionIndex);

					// The last-section search continues from the node's match, and the next node's
					// search continues from here.
					tempIndex = FindPositionIndexMathSectionPositionInParsing(tempIndex, positions,
						lastSectionPositionInParser);

					LinkIdLastSectionIndexMap.Add(linkID,tempIndex+startSectionIndex);

				}
				
				//for outfall  node
				int lastNodeId = br.GetNodeID(numOfLinks);
				// The end node is mapped to the last matched section only if it is an outfall that
				// the parser assigns to this branch. An end node assigned to another branch is
				// mapped only by that branch.
				if (netParser.GetNodeIsOutfallType(lastNodeId)
					&& netParser.GetBranchNumberOfNode(lastNodeId) == br.BranchNumber)
				{
					NodeIdSectionIndexMap.Add(lastNodeId,tempIndex + startSectionIndex);
					NodeIdBranchNumberMap.Add(lastNodeId,branchNumber);
				}
				
				//for storage node
				if (br.IsStorageOutletBranch)
				{
					int storageNodeId = br.GetNodeID(numOfLinks);
					double storageNodeDSPositionInParser = 
						netParser.GetNodeDownStreamSectionPosition(storageNodeId);
					tempIndex = FindPositionIndexMathSectionPositionInParsing(tempIndex, positions,
						storageNodeDSPositionInParser);

					NodeIdSectionIndexMap.Add(storageNodeId,tempIndex+startSectionIndex);
					NodeIdBranchNumberMap.Add(storageNodeId,branchNumber);
					NodeIdNodeIndexMap.Add(storageNodeId,startNodeIndex);
					startNodeIndex++;
				}
				
				// The counter advances by the full number of header positions, whatever was
				// matched. A branch starting at 0 with 7 positions makes the next branch start at
				// 7.
				startSectionIndex = startSectionIndex + positions.Length;
			}
			#endregion
		}

		/// <summary>
		/// Starting at positionIndex, steps forward while the header position is below the target
		/// and stops at the first one within SMALLVALUE. On overshooting at an interior index, it
		/// keeps whichever of the previous and current index is nearer. Example: positions
		/// [0,10,20,30], target 14, start 0: it moves on to 2; since 14-10=4 is less than 20-14=6,
		/// it returns 1. For target 17 (7 versus 3) it returns 2. An overshoot at the first or last
		/// index is returned unchanged.
		/// </summary>
		private int FindPositionIndexMathSectionPositionInParsing(int positionIndex,
			double[] positions, double sectionPositionInParsing)
		{
			bool foundIndex = false;
			while(!foundIndex)
			{
				// The tolerance test comes first, so a value slightly below or above the target
				// still stops the search.
				if (Math.Abs(positions[positionIndex]-sectionPositionInParsing) < SMALLVALUE)
					foundIndex = true;
				else if (positions[positionIndex] < sectionPositionInParsing)
					positionIndex++;
				else if (positions[positionIndex]>sectionPositionInParsing)
				{
					if ((positionIndex>0) && (positionIndex < positions.Length-1))
					{
						if(sectionPositionInParsing - positions[positionIndex-1] <
							positions[positionIndex] - sectionPositionInParsing)
							positionIndex--;
					}
					else if (positionIndex == positions.Length)
						positionIndex--;
					foundIndex = true;
				}
			}
			return positionIndex;
		}


		/// <summary>
		/// Maps one loop branch. Unlike an ordinary branch, each link's first section is matched
		/// against the parser's first section position. Only the nodes between links are mapped
		/// after each link; the loop's first node is not mapped here. The end node is mapped only
		/// when it is an outfall that belongs to this branch. The section counter then advances by
		/// the number of header positions.
		/// </summary>
		private void CreateMapForOneLoopBranch(ref int startSectionIndex,ref int startNodeIndex,
			double[] positions, IHFLDNetworkParser netParser, IHBranch brLoop)
		{
			int tempIndex = 0;
			int numOfEdges = brLoop.NumberOfEdges;
			int branchNumber = brLoop.BranchNumber;

			for (int linkIndex=0; linkIndex < numOfEdges;linkIndex++)
			{
				int linkID = brLoop.GetEdgeID(linkIndex);
				double firstSectionPositionInParser = netParser.GetFirstSectionPosition(linkID);
				double lastSectionPositionInParser  = netParser.GetSecondSectionPosition(linkID);

				double tempPositionInParservalue = positions[tempIndex];

				tempIndex = FindPositionIndexMathSectionPositionInParsing(tempIndex, positions,
					firstSectionPositionInParser);
				LinkIdBranchNumberMap.Add(linkID,branchNumber);
				LinkIdFirstSectionIndexMap.Add(linkID,tempIndex+startSectionIndex);

				tempIndex = FindPositionIndexMathSectionPositionInParsing(tempIndex, positions,
					lastSectionPositionInParser);

				LinkIdLastSectionIndexMap.Add(linkID,tempIndex+startSectionIndex);

				// get the downstream node of this link
				// this also should be the downstream node of the loop branch
				if (linkIndex < numOfEdges - 1)
				{
					int nodeID = brLoop.GetNodeID(linkIndex+1);
					double nodeDSPositionInParser = netParser.GetNodeDownStreamSectionPosition(nodeID);

					// The search continues from the link's last-section match, keeping the indexes
					// in ascending order.
					tempIndex = FindPositionIndexMathSectionPositionInParsing(tempIndex, positions,
						nodeDSPositionInParser);
					NodeIdBranchNumberMap.Add(nodeID,branchNumber);
					NodeIdSectionIndexMap.Add(nodeID,startSectionIndex + tempIndex);

					if (netParser.GetNodeIsManholeOrStorageType(nodeID))
					{
						NodeIdNodeIndexMap.Add(nodeID,startNodeIndex);
						startNodeIndex++;
					}
				}
			}

			//for outfall node
			int lastNodeId = brLoop.GetNodeID(numOfEdges);
			// The outfall takes tempIndex as left by the last link's last-section search.
			if (netParser.GetNodeIsOutfallType(lastNodeId) 
				&& netParser.GetBranchNumberOfNode(lastNodeId) == branchNumber)
			{
				NodeIdBranchNumberMap.Add(lastNodeId,branchNumber);
				NodeIdSectionIndexMap.Add(lastNodeId,tempIndex + startSectionIndex);
			}

			startSectionIndex = startSectionIndex + positions.Length;
		}

        /// <summary>
        /// Create a map:
        /// NodeIdSectionIndexMap key = nodeId, value = section index
        /// NodeIdBranchNumberMap key = nodeId, value = branchNumber
        /// </summary>
        /// <param name="reader"></param>
		private void CreateNodeIdSectionIndexMap(DWOutputReader reader)
		{
			// here nodeIDs is the id of OptimalModelNode
			int[] nodeIDs = reader.Mapper.GetNodeIds();
            // These arrays are parallel to nodeIDs: entry i of each describes the same node.
            int[] nodeSectionIndexes = reader.Mapper.GetNodeSectionIndexes();
            int[] nodeBranchNumbers = reader.Mapper.GetNodeBranchNumbers();
            // New tables replace any existing ones, so a rebuild from a file starts empty.
            nodeIdSectionIndexMap = new System.Collections.Hashtable(nodeIDs.Length);
            nodeIdBranchNumberMap = new System.Collections.Hashtable(nodeIDs.Length);
            for (int i = 0; i < nodeIDs.Length; i++)
            {
                this.NodeIdBranchNumberMap.Add(nodeIDs[i], nodeBranchNumbers[i]);
                this.NodeIdSectionIndexMap.Add(nodeIDs[i], nodeSectionIndexes[i]);
            }

		}

        private void CreateInletResultsMaps(DWOutputReader reader)
        {
            // For files above version 106, ditch top widths are merged into the spreads table and
            // ditch depths into the depths table, but only for IDs not already present. Where an
            // ID appears in both, the gutter value is kept. For older versions the inlet fields
            // keep whatever they held.
            if (reader.Header.Version > 106)
            {
                int[] nodeIDs = reader.Mapper.GetNodeIds();

                HmIDToObjectHashtable inflows = reader.Mapper.GetCatalogInletInflows();
                HmIDToObjectHashtable depths = reader.Mapper.GetGutterDepths();
                HmIDToObjectHashtable spreads = reader.Mapper.GetGutterSpreads();

                HmIDToObjectHashtable topWidths = reader.Mapper.GetDitchTopWidths(); 
                HmIDToObjectHashtable ditchDepths = reader.Mapper.GetDitchDepths();  

                IHmIDToObjectDictionaryEnumerator topWidthEnumerator = topWidths.GetEnumerator();
                while (topWidthEnumerator.MoveNext())
                {
                    double[] data = (double[])topWidthEnumerator.Value;
                    int id = (int)topWidthEnumerator.Key;
                    // The ContainsKey check avoids a duplicate-key Add for IDs that already have a
                    // gutter spread.
                    if (!spreads.ContainsKey(id))
                        spreads.Add(id, data);
                }

                IHmIDToObjectDictionaryEnumerator depthEnumerator = ditchDepths.GetEnumerator();
                while (depthEnumerator.MoveNext())
                {
                    double[] data = (double[])depthEnumerator.Value;
                    int id = (int)depthEnumerator.Key;
                    if (!depths.ContainsKey(id))
                        depths.Add(id, data);
                }

                this.m_NodeIdCatalogInletInflowsMap = new HmIDToObjectHashtable(nodeIDs.Length);
                this.m_NodeIdGutterDepthsMap = new HmIDToObjectHashtable(nodeIDs.Length);
                this.m_NodeIdGutterSpreadsMap = new HmIDToObjectHashtable(nodeIDs.Length);

                // The mapper's tables, with the ditch entries merged in, become this instance's
                // inlet maps.
                this.m_NodeIdCatalogInletInflowsMap = inflows;
                this.m_NodeIdGutterDepthsMap = depths;
                this.m_NodeIdGutterSpreadsMap = spreads;
            }
        }

		private void CreateNodeIdNodeIndexMap(DWOutputReader reader)
		{
			// A node's index is its position in the manhole/storage ID array. This matches the
			// parser path, which numbers only manhole and storage nodes.
			int[] nodeIDs = reader.Mapper.GetManholeStorageNodeIds();
			nodeIdNodeIndexMap = new System.Collections.Hashtable(nodeIDs.Length);
			for (int i =0; i < nodeIDs.Length; i++)
				this.NodeIdNodeIndexMap.Add(nodeIDs[i],i);
		}

		private void CreateLinkIdFirstAndLastSectionIndexMap(DWOutputReader reader)
		{
			int[] linkIDs = reader.Mapper.GetLinkIds();
			// These arrays are parallel to linkIDs: entry i of each belongs to link i.
			int[] linkFirstSectionIndexes = reader.Mapper.GetLinkFirstSectionIndexes();
			int[] linkLastSectionIndexes = reader.Mapper.GetLinkLastSectionIndexes();
			int[] linkBranchNumbers = reader.Mapper.GetLinkBranchNumbers();
			linkIdBranchNumberMap = new System.Collections.Hashtable(linkIDs.Length);
			linkIdFirstSectionIndexMap = new System.Collections.Hashtable(linkIDs.Length);
			linkIdLastSectionIndexMap = new System.Collections.Hashtable(linkIDs.Length);
			for (int i =0; i < linkIDs.Length; i++)
			{
				this.LinkIdBranchNumberMap.Add(linkIDs[i],linkBranchNumbers[i]);
				this.LinkIdFirstSectionIndexMap.Add(linkIDs[i],linkFirstSectionIndexes[i]);
				this.LinkIdLastSectionIndexMap.Add(linkIDs[i],linkLastSectionIndexes[i]);
			}
		}

        private void CreateGutterIdGutterIndexMap(DWOutputReader reader)
        {
            // A gutter's index is its position in the stored gutter ID array.
            int[] gutterIds = reader.Mapper.GetGutterIds();
            gutterIdGutterIndexMap = new System.Collections.Hashtable(gutterIds.Length);
            for (int i = 0; i < gutterIds.Length; i++)
                this.GutterIdGutterIndexMap.Add(gutterIds[i], i);
        }

        private void CreatePumpIdPumpIndexMap(DWOutputReader reader)
        {
            // A pump's index is its position in the stored pump ID array. Keys are int IDs here,
            // while on the parser path they are PumpList elements.
            int[] pumpIds = reader.Mapper.GetPumpIds();
            pumpIdPumpIndexMap = new System.Collections.Hashtable(pumpIds.Length);
            for (int i = 0; i < pumpIds.Length; i++)
                this.PumpIdPumpIndexMap.Add(pumpIds[i], i);
        }

		private void CreateLinkIdSameDirectionAsUIMap(DWOutputReader reader)
		{
			// The flags array is parallel to the link ID array.
			bool[] directionSameAsUIs = reader.Mapper.GetLinkDirectionSameAsUIs();
			int[] linkIDs = reader.Mapper.GetLinkIds();
			linkIdSameDirectionAsUIMap = new System.Collections.Hashtable(linkIDs.Length);
			for (int i = 0; i < linkIDs.Length; i++)
				this.LinkIdSameDirectionAsUIMap.Add(linkIDs[i],directionSameAsUIs[i]);
		}

		private void CreateGutterIdSameDirectionAsUIMap(DWOutputReader reader)
		{
			// The flags array is parallel to the gutter ID array.
			bool[] directionSameAsUIs = reader.Mapper.GetGutterDirectionSameAsUIs();
			int[] gutterIDs = reader.Mapper.GetGutterIds();
			gutterIdSameDirectionAsUIMap = new System.Collections.Hashtable(gutterIDs.Length);
			for (int i = 0; i < gutterIDs.Length; i++)
				this.GutterIdSameDirectionAsUIMap.Add(gutterIDs[i],directionSameAsUIs[i]);
		}

        /// <summary>
        /// Returns the stored table. When none was read, it creates and keeps an empty table sized
        /// by numOfNodes, so entries added by a caller persist.
        /// </summary>
        public IHmIDToObjectDictionary NodeIdCatalogInletInflowsMap
        {
            get
            {
                if (this.m_NodeIdCatalogInletInflowsMap == null)
                {
                    this.m_NodeIdCatalogInletInflowsMap = new HmIDToObjectHashtable( this.numOfNodes);
                }
                return this.m_NodeIdCatalogInletInflowsMap;
            }
        }

        public IHmIDToObjectDictionary NodeIdGutterDepthsMap
        {
            get
            {
                if (this.m_NodeIdGutterDepthsMap == null)
                {
                    this.m_NodeIdGutterDepthsMap = new HmIDToObjectHashtable(this.numOfNodes);
                }
                return this.m_NodeIdGutterDepthsMap;
            }
        }

        public IHmIDToObjectDictionary NodeIdGutterSpreadsMap
        {
            get
            {
                if (this.m_NodeIdGutterSpreadsMap == null)
                {
                    this.m_NodeIdGutterSpreadsMap = new HmIDToObjectHashtable(this.numOfNodes);
                }
                return this.m_NodeIdGutterSpreadsMap;
            }
        }

        /// <summary>
        /// The builders add entries through this and the other map properties and rely on them to
        /// create the table on first use.
        /// </summary>
        public IDictionary NodeIdBranchNumberMap
        {
            get
            {
                if (nodeIdBranchNumberMap == null)
                {
                    nodeIdBranchNumberMap = new System.Collections.Hashtable(this.numOfNodes);
                }
                return nodeIdBranchNumberMap;
            }
        }

		public IDictionary NodeIdSectionIndexMap
		{
			get
			{
				if (nodeIdSectionIndexMap==null)
				{
					nodeIdSectionIndexMap= new System.Collections.Hashtable(this.numOfNodes);
				}
				return nodeIdSectionIndexMap;
			}
		}

		/// <summary>
		/// Contains only manhole and storage nodes; other node IDs are absent from this table.
		/// </summary>
		public IDictionary NodeIdNodeIndexMap
		{
			get 
			{
				if (nodeIdNodeIndexMap == null)
				{
					nodeIdNodeIndexMap = new Hashtable(this.numOfNodes);
				}
				return nodeIdNodeIndexMap;
			}
		}

        public IDictionary LinkIdBranchNumberMap
        {
            get
            {
                if (linkIdBranchNumberMap == null)
                {
                    linkIdBranchNumberMap = new System.Collections.Hashtable(this.numOfLinks);
                }
                return linkIdBranchNumberMap;
            }

        }

		/// <summary>
		/// Values are global section indexes, already offset by the section counts of the preceding
		/// branches and loops.
		/// </summary>
		public IDictionary LinkIdFirstSectionIndexMap
		{
			get
			{
				if (linkIdFirstSectionIndexMap==null)
				{
					linkIdFirstSectionIndexMap = new System.Collections.Hashtable(this.numOfLinks);
				}
				return linkIdFirstSectionIndexMap;
			}
		}

		/// <summary>
		/// Together with the first-section map, this gives the range of global section indexes that
		/// a link occupies in the output.
		/// </summary>
		public IDictionary LinkIdLastSectionIndexMap
		{
			get
			{
				if (linkIdLastSectionIndexMap==null)
				{
					linkIdLastSectionIndexMap = new Hashtable(this.numOfLinks);
				}
				return linkIdLastSectionIndexMap;
			}
		}

		/// <summary>
		/// The capacity comes from numOfGutters, which is zero when the maps come from a file; the
		/// Hashtable grows as needed.
		/// </summary>
		public IDictionary GutterIdGutterIndexMap
		{
			get
			{
				if (gutterIdGutterIndexMap==null)
				{
					gutterIdGutterIndexMap = new System.Collections.Hashtable(this.numOfGutters);
				}
				return gutterIdGutterIndexMap;
			}
		}

		public IDictionary PumpIdPumpIndexMap
		{
			get
			{
				if (pumpIdPumpIndexMap==null)
				{
					pumpIdPumpIndexMap = new System.Collections.Hashtable(this.numOfPumps);
				}
				return pumpIdPumpIndexMap;
			}
		}

		/// <summary>
		/// Values are booleans boxed as objects, so readers must cast them.
		/// </summary>
		public IDictionary LinkIdSameDirectionAsUIMap
		{
			get
			{
				if (linkIdSameDirectionAsUIMap==null)
				{
					linkIdSameDirectionAsUIMap = 
						new System.Collections.Hashtable(this.numOfLinks);
				}
				return linkIdSameDirectionAsUIMap;
			}
		}

		/// <summary>
		/// The key is the gutter link ID; the value is the gutter's direction flag from the parser
		/// or from the file's array.
		/// </summary>
		public IDictionary GutterIdSameDirectionAsUIMap
		{
			get
			{
				if (gutterIdSameDirectionAsUIMap==null)
				{
					gutterIdSameDirectionAsUIMap = new System.Collections.Hashtable(this.numOfGutters);
				}
				return gutterIdSameDirectionAsUIMap;
			}
		}
	}
}
