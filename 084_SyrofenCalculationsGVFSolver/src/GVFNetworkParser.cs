using System;
using System.Collections;
using Syrofen.Calculations.Dynamic;

namespace Syrofen.Calculations.GVFSolver
{
    //*****************************************
    //** This class parses the network with the help of DWNetworkParser
    //** because it has algorithms to parse the tree
    //** This class create an object of class DWNetworkparser and create the pipe index Maps
    //** and Manhole index Maps
    public class GVFNetworkParser
    {
        #region Private Members...

        private ArrayList m_PipeList;
        private ArrayList m_NodeList;
        private ArrayList m_OutfallList;

        private IDictionary m_ManholeIdIndexMap;
        private IDictionary m_PipeIdIndexMap;
        private IDictionary m_OutfallIdIndexMap;

        private int m_NumOfBranches;
        private ArrayList m_NumOfPipes;
        private ArrayList m_ElementIndex;
        private ArrayList m_BoundaryIndex;
        private ArrayList m_upBoundaryIndex;
        private DWNetworkParser m_dWNetworkParser;
        private bool m_parsingSuccess = true;

        #endregion

        /// <summary>
        /// The lists are kept by reference and the network is parsed at once; all the results below
        /// are ready when the constructor returns.
        /// </summary>
        public GVFNetworkParser( ArrayList aPipeList, ArrayList aNodeList, ArrayList aFallList )
        {
           m_PipeList = aPipeList;
           m_NodeList = aNodeList;
           m_OutfallList = aFallList;

           CreateNetworkParser();
        }

        //** This method create the maps and add nodes and conduits to parser, parse the network
        //** and create some important lists
        public void CreateNetworkParser()  
        {   
            
           //..Create all HmiID maps
           CreateManholeIdIndexMap();
           // The maps must exist before the lists are built, because the lists are filled from map
           // lookups.
           CreatePipeIdIndexMap();
           CreateOutfallIdIndexMap();


           m_dWNetworkParser = new DWNetworkParser();

           //..Add Nodes to the parser
           AddNodes( m_dWNetworkParser);

           // Nodes are added before pipes, so every start and stop node ID is already known to the
           // parser.
           AddPipes( m_dWNetworkParser );
           
           // The lists below are still built when parsing fails, so callers should check
           // ParsingSuccess before using them.
           m_parsingSuccess = m_dWNetworkParser.ParseNetwork();
                  
           m_NumOfBranches = m_dWNetworkParser.NumberOfBranches;

           CreateBranchNumberList( m_dWNetworkParser );

           CreateElementIndexList( m_dWNetworkParser );

           CreateDownStreamBoundaryIndexList(m_dWNetworkParser);

           CreateUpStreamBoundaryIndex(m_dWNetworkParser);
                       
        }
        #region Public Methods and Properties....

        //** This is number Of Branches in the Network
        public int NumOfBranches
        {
            get {  return m_NumOfBranches;  }

            set {  m_NumOfBranches = value;  }
        }

        //** Number of pipes in each parsed branch, in the parser's branch order
        //** For example if the first element of this arraylist is four
        //** Then the 1st branch has four elements
        public ArrayList NumOfPipes
        {
            get {  return m_NumOfPipes;  }

            set {  m_NumOfPipes = value;  }
        }

        //** This is the list of element indices: for each pipe its index
        //** in the pipe list followed by the index of its manhole in the manhole list
        public ArrayList ElementIndex
        {
            get {  return m_ElementIndex;  }

            set {  m_ElementIndex = value;  }
        }

        //** This list indicates the down stream boundary index for each Branch
        //** If a branch ends at a network manhole this index is the manhole's index
        //** in the manhole list, if the branch ends at an outfall, the index
        //** is in the range [-1, -2 .......]
        public ArrayList BoundaryIndex
        {
            get {  return m_BoundaryIndex;   }

            set  {  m_BoundaryIndex = value;  }
        }

        //** This list indicates the up stream boundary index for each Branch
        //** Currently always 0
        public ArrayList upBoundaryIndex
        {
            get {  return m_upBoundaryIndex;  }

            set  {  m_upBoundaryIndex = value;  }
        }

       /// <summary>
       /// Exposes the underlying parser, so callers can reach the branch data directly.
       /// </summary>
       public DWNetworkParser DWNetworkParser
       {
           get { return m_dWNetworkParser; }
       }

       public bool ParsingSuccess
       {
           get { return m_parsingSuccess; }
       }
                              
        #endregion

        #region Private methods
        private void AddNodes(DWNetworkParser parser)
        {
           double x = 0;
           double y = 0;
           int nodeCount = m_NodeList.Count;
           for( int i=0; i<nodeCount; i++)
           {
               // Coordinates are dummy values that rise by one per node, so no two nodes share a
               // position; manholes are added first and outfalls after them.
               parser.AddNode(((GVFManhole)m_NodeList[i]).HmiID, x, y, (short)NodeTypeEnum.Manhole);
               x = x + 1;
               y = y + 1;
             }
           
           int outfallCount = m_OutfallList.Count;
           for(int i=0; i<outfallCount; i++)
            {
               parser.AddNode(((GVFBoundary)m_OutfallList[i]).HmiID, x, y, (short)NodeTypeEnum.Outfall);

               x = x + 1;
               y = y + 1;
            }
        }

        private void AddPipes(DWNetworkParser parser)
        {
            int pipeCount = m_PipeList.Count;
            for(int i=0; i<pipeCount; i++)
            {
                GVFConduit pipe = (GVFConduit)m_PipeList[i];
                // Diversion pipes are left out of the tree, so they never appear in ElementIndex,
                // although they keep their slot in the pipe index map.
                if(pipe.IsDiversion == false) //** Don't add Diversion pipes
                {
                    // Every edge is added with the same weight of 1 as a conduit.
                    parser.AddEdge(pipe.HmiID, pipe.StartNodeID,
                                   pipe.StartInvertElevation, pipe.StopNodeID,
                                   pipe.StopInvertElevation, 1, (short)LinkTypeEnum.Conduit);
                }
            }
        }

       private void CreateManholeIdIndexMap()
       {
           //..Create a hash table of the size of the Manhole NodesList Collection

           m_ManholeIdIndexMap = new Hashtable( m_NodeList.Count );
          
           //..Iterate through each manhole and add its HMIID as the Key and 
           //  its position in the m_NodeList 
           int mhListCount = m_NodeList.Count;
           for(int i=0; i<mhListCount; i++)
           {
                // Hashtable.Add throws on a duplicate key, so manhole HmiIDs must be unique.
                m_ManholeIdIndexMap.Add( ((GVFManhole)m_NodeList[i]).HmiID , i );
           }
           
       }

       private void CreatePipeIdIndexMap()
        {
             //..Create a hash table of the size of the Pipe List Collection
                       
            m_PipeIdIndexMap = new Hashtable( m_PipeList.Count );
           
            //..Iterate through each pipe and add its HMIID as the Key and 
            //  its position in the m_PipeList 
            int pipeListCount = m_PipeList.Count;
            for(int i=0; i<pipeListCount; i++)
            {
                 // Pipe HmiIDs must be unique, or Add throws.
                 m_PipeIdIndexMap.Add( ((GVFConduit)m_PipeList[i]).HmiID , i );
            }
           
        }

       private void CreateOutfallIdIndexMap()
       {
           //..Create a hash table of the size of the Outfall  Collection Count          
           m_OutfallIdIndexMap = new Hashtable( m_OutfallList.Count );
          
           //..Iterate through each outfall and add its HMIID as the Key and 
           //  its position in the m_OutfallList 
           int outfallListCount = m_OutfallList.Count;
           for(int i=0; i<outfallListCount; i++)
           {
                // Outfall HmiIDs must be unique, or Add throws.
                m_OutfallIdIndexMap.Add( ((GVFBoundary)m_OutfallList[i]).HmiID , i );
           }
           
       }

       private void CreateBranchNumberList(DWNetworkParser parser)
       {
           m_NumOfPipes = new ArrayList();
          
           //..Iterate through each branch get the number of edges and add it to
           //  the arralylist
           for(int i=0; i<parser.NumberOfBranches; i++)
           {
               IHBranch branch = parser.GetBranch(i);

               m_NumOfPipes.Add( branch.NumberOfEdges );
           }
       }

        //** the element index is in the form of pipe, node pairs
       private void CreateElementIndexList(DWNetworkParser parser)
       {
           
           // ElementIndex holds 2 × NumOfPipes[i] entries for branch i, one after another, so a
           // reader finds where a branch starts by adding up the earlier counts.
           m_ElementIndex = new ArrayList();
          
           //**..Iterate through each branch and get all the nodes in teh branch
           //**
           for( int i=0; i<parser.NumberOfBranches; i++)
           {
               IHBranch branchId = parser.GetBranch( i );
               int edgeCount = branchId.NumberOfEdges;
                  
               //** Iterate Through the EdgeID list of the branch in reverse order
               //** Get the Pipe ID
               for(int j=0; j<edgeCount; j++)
               {
                   //** This index is reverse from the Elementindex we'd like
                   int reversedIndex = edgeCount - 1 - j;

                   int pipID = branchId.GetEdgeID(reversedIndex);

                   //**..Get UpStream Manhole
                   int mhID = branchId.GetNodeID(reversedIndex);
                  
                   //..add the index of the pipeId from the pipeIndex to an array
                   m_ElementIndex.Add( (int)m_PipeIdIndexMap[ pipID ] );

                   //** .. add index of manhole from the manholeIndex to the array
                   m_ElementIndex.Add( (int)m_ManholeIdIndexMap[ mhID ]);
               }
           }
       }

       private void CreateDownStreamBoundaryIndexList(DWNetworkParser parser)
       {
           
           m_BoundaryIndex = new ArrayList();
          
           //**..Iterate through each branch and get the last node in the list
           for(int i=0; i<parser.NumberOfBranches; i++)
           {
               IHBranch branch = parser.GetBranch( i );
                                    
               //**..Check to see if it's in the m_ManholeIdIndexMap
               int bottomNodeID = branch.GetNodeID( branch.NumberOfNodes - 1 );
              
               // A node found in the manhole map is a manhole boundary; any other node is looked
               // up as an outfall.
               if( m_ManholeIdIndexMap.Contains( bottomNodeID ) )
               {
                   m_BoundaryIndex.Add( (int)m_ManholeIdIndexMap[bottomNodeID] );
               }
               else
               {
                   //** This must be an Outfall
                   m_BoundaryIndex.Add( - (int)m_OutfallIdIndexMap[bottomNodeID] - 1);
               }
           }
       }

       private void CreateUpStreamBoundaryIndex(DWNetworkParser parser)
       {
           m_upBoundaryIndex = new ArrayList();

           //** This is not computed like the downStream
           //** Always zero
           for(int i=0; i<parser.NumberOfBranches; i++)
           {
               // One zero per branch keeps this list the same length as BoundaryIndex.
               m_upBoundaryIndex.Add( 0 );
           }
       }
       #endregion
    }
}
