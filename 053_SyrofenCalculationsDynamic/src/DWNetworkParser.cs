/*
 * Wraps one CFLDNetworkParser, created in the constructor, and exposes it through the
 * IHFLDNetworkParser and IHFLDNetwork interfaces. Nodes, edges, pump links, gutters and node flags
 * are added through the Add and Set methods. ParseNetwork then runs on the parser, and branch,
 * loop, pump-link, section-position and isolated-item queries read back from it. Every member
 * except PumpList and Release forwards to that single parser, so all network state lives there.
 * Branches, loops and pump links are returned as new wrapper objects that keep the parser's
 * reference and read through it on each access.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections; 

namespace Syrofen.Calculations.Dynamic
{
	public class DWNetworkParser : IHFLDNetworkParser, IHFLDNetwork
	{
		/// <summary>
		/// Assigned only in the constructor, so every call on this wrapper reaches the same parser
		/// and sees the nodes and edges added before.
		/// </summary>
		CFLDNetworkParser networkParser;
		
		/// <summary>
		/// Stays null until PumpList is first read.
		/// </summary>
		IList pumpList;

		/// <summary>
		/// Creates the parser that holds the network and its parsed branches.
		/// </summary>
		public DWNetworkParser()
		{
			networkParser = new CFLDNetworkParser();
			pumpList = null;
		}

		/// <summary>
		/// UnmanagedType.U1 marshals the bool as a single byte, 1 for true and 0 for false, when
		/// the call crosses an interop boundary. Managed callers are unaffected.
		/// </summary>
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool ParseNetwork( [MarshalAs( UnmanagedType.U1 )] bool findLongestBranch )
		{
			return networkParser.ParseNetwork( findLongestBranch );
		}

		/// <summary>
		/// Forwards false, so this overload never asks the parser to find the longest branch.
		/// </summary>
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual bool ParseNetwork()
		{
			return ParseNetwork( false );
		}

		public virtual unsafe int NumberOfBranches
		{
			get{ return networkParser.get_NumberOfBranches(); }
		}

		public virtual unsafe int NumberOfLoops
		{
			get{ return networkParser.get_NumberOfLoops(); }
		}

		/// <summary>
		/// Each call builds a new wrapper around the branch the parser returns. Two calls
		/// with the same index give distinct objects over the same parsed branch.
		/// </summary>
		public virtual unsafe IHBranch GetBranch( int index ) 
		{
			CBranch branch = networkParser.GetBranch( index );
			DWBranch branchClass = new DWBranch();
			branchClass.SetBranch( branch );
			return branchClass;
		}
		
		/// <summary>
		/// Builds a wrapper the same way GetBranch does, but around the parser's loop at this
		/// index. Repeated calls give distinct wrappers over the same loop.
		/// </summary>
		public virtual unsafe IHBranch GetLoop( int index ) 
		{ 
			CBranch branch = networkParser.GetLoop( index );
			DWBranch branchClass = new DWBranch();
			branchClass.SetBranch( branch );
			return branchClass;
		}

		public virtual unsafe bool ContainsLoop 
		{ 
			[return: MarshalAs( UnmanagedType.U1 )]
			get{ return networkParser.ContainsLoop(); }
		}

		/// <summary>
		/// Section positions are keyed by pipe ID, not by branch index. The value returned is
		/// whatever the parser holds, including any value written by SetFirstSectionPosition.
		/// </summary>
		public virtual unsafe double GetFirstSectionPosition
			( int pipeID ) 
		{ 
			return networkParser.GetFirstSectionPosition( pipeID );
		}
		public virtual unsafe double GetSecondSectionPosition
			( int pipeID ) 
		{ 
			return networkParser.GetSecondSectionPosition( pipeID );
		}
		public virtual unsafe int GetBranchNumberOfPipe( int pipeID ) 
		{ 
			return networkParser.GetBranchNumberOfPipe( pipeID );
		}
		/// <summary>
		/// Writes straight into the parser, so a later GetFirstSectionPosition for the same pipeID
		/// reads the stored value back.
		/// </summary>
		public virtual unsafe void SetFirstSectionPosition
			( int pipeID, double firstSectionPosition ) 
		{ 
			networkParser.SetFirstSectionPosition( pipeID, firstSectionPosition );
		}
		public virtual unsafe void SetSecondSectionPosition
			( int pipeID, double secondSectionPosition ) 
		{ 
			networkParser.SetSecondSectionPosition
				( pipeID, secondSectionPosition );
		}
		public virtual unsafe int GetBranchNumberOfNode( int nodeID ) 
		{ 
			return networkParser.GetBranchNumberOfNode( nodeID );
		}
		public virtual unsafe int GetNodeIndexInBranch( int nodeID ) 
		{ 
			return networkParser.GetNodeIndexInBranch( nodeID );
		}

		public virtual unsafe int NumberOfPumpLinks 
		{ 
			get { return networkParser.get_NumberOfPumpLinks(); }
		}
		
		/// <summary>
		/// Each call wraps the parser's pump link in a new DWPumpLink whose properties read through
		/// to it. These links come from the parser, not from PumpList.
		/// </summary>
		public virtual unsafe IHPumpLink GetPumpLink( int index ) 
		{ 
			CPumpLink pumpLink = networkParser.GetPumpLink( index );
			DWPumpLink pumpLinkClass = new DWPumpLink();
			pumpLinkClass.SetPumpLink( pumpLink );
			return pumpLinkClass;
		}

		public virtual unsafe double GetNodeDownStreamSectionPosition( 
			int nodeID ) 
		{ 
			return networkParser.GetNodeDownStreamSectionPosition( nodeID );
		}
		
		/// <summary>
		/// Stores the position in the parser for this node. GetNodeDownStreamSectionPosition reads
		/// it back by the same nodeID.
		/// </summary>
		public virtual unsafe void SetNodeDownStreamSectionPosition( 
			int nodeID, double downStreamSectionPosition ) 
		{ 
			networkParser.SetNodeDownStreamSectionPosition
				( nodeID, downStreamSectionPosition );
		}

		public virtual unsafe int GetNodeUpStreamSectionNumber( 
			int nodeID ) 
		{ 
			return networkParser.GetNodeUpStreamSectionNumber( nodeID );
		}

		public virtual unsafe int GetLinkUpStreamSectionNumber( int linkID ) 
		{
			return networkParser.GetLinkUpStreamSectionNumber( linkID );
		}


		public virtual unsafe int NumberOfGutters 
		{ 
			get { return networkParser.get_NumberOfGutters(); }
		} 
		
		/// <summary>
		/// The gutter is registered by link ID. GetGutterLinkID and GetGutterDirectionSameAsUI then
		/// address gutters by index, and NumberOfGutters gives how many the parser holds.
		/// </summary>
		public virtual unsafe void AddGutterLinkIDDirection( 
			int gutterID, [MarshalAs( UnmanagedType.U1 )] bool gutterDirectionSameAsUI ) 
		{ 
			networkParser.AddGutterLinkIDDirection( gutterID, gutterDirectionSameAsUI );
		}

		public virtual unsafe int GetGutterLinkID( int index ) 
		{
			return networkParser.GetGutterLinkID( index );
		}



		public virtual unsafe int NumberOfIsolatedNodes 
		{ 
			get{ return networkParser.get_NumberOfIsolatedNodes(); }
		}

		public virtual unsafe int NumberOfIsolatedEdges 
		{ 
			get { return networkParser.get_NumberOfIsolatedEdges(); }
		}

		/// <summary>
		/// Takes a position in the parser's isolated-node list, counted by NumberOfIsolatedNodes,
		/// and returns that node's ID.
		/// </summary>
		public virtual unsafe int GetIsolatedNodeId( int index ) 
		{ 
			return networkParser.GetIsolatedNodeId( index );
		}
		
		public virtual unsafe int GetIsolatedEdgeId( int index ) 
		{ 
			return networkParser.GetIsolatedEdgeId( index );
		}

		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool GetParserDirectionSameAsUI( int linkId ) 
		{ 
			return networkParser.GetParserDirectionSameAsUI( linkId );
		}

		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool GetGutterDirectionSameAsUI( int index )
		{
			return networkParser.GetGutterDirectionSameAsUI( index );
		}

		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool GetNodeIsManholeOrStorageType( 
			int nodeId ) 
		{ 
			return networkParser.GetNodeIsManholeOrStorageType( nodeId );
		}

		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool GetNodeIsOutfallType( int nodeId ) 
		{ 
			return networkParser.GetNodeIsOutfallType( nodeId );
		}

		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool GetNodeIsConvertedToOutfall( int nodeId ) 
		{ 
			return networkParser.GetNodeIsConvertedToOutfall( nodeId );
		}

		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool GetNodeIsPump( int nodeId ) 
		{ 
			return networkParser.GetNodeIsPump( nodeId );
		}

		/// <summary>
		/// nodeType is passed as a short, unchanged, to the parser.
		/// </summary>
		public virtual unsafe void AddNode
			( int nodeID, double xPosition,	double yPosition, 
			  short nodeType ) 
		{ 
			// All four values reach the parser unchanged, in the same order.
			networkParser.AddNode
				( nodeID, xPosition, yPosition, nodeType );
		}

		public virtual unsafe void SetNodeIsPondType
			( int nodeID, [MarshalAs( UnmanagedType.U1 )] bool isPond ) 
		{ 
			networkParser.SetNodeIsPondType( nodeID, isPond );
		}

		/// <summary>
		/// Forwards all eight arguments unchanged and in order. The source and target node IDs are
		/// passed as given, with no check here that those nodes were added.
		/// </summary>
		public virtual unsafe void AddEdge
			(		int edgeID, 
					int sourceNodeID, 
					double elevationInSource,
					int targetNodeID, 
					double elevationInTarget,
					double size, 
					short edgeType, 
					double length
			) 
		{ 
			networkParser.AddEdge
				(	edgeID, 
					sourceNodeID, 
					elevationInSource,
					targetNodeID, 
					elevationInTarget,
					size, 
					edgeType, 
					length
				);
		}


		/// <summary>
		/// Overload without length; the parser measures the edge from its node positions.
		/// </summary>
		public virtual unsafe void AddEdge
			(		int edgeID, 
					int sourceNodeID, 
					double elevationInSource,
					int targetNodeID, 
					double elevationInTarget,
					double size, 
					short edgeType
			) 
		{ 
			networkParser.AddEdge
				(
					edgeID, 
					sourceNodeID, 
					elevationInSource,
					targetNodeID, 
					elevationInTarget,
					size, 
					edgeType
				);
		}


		public virtual unsafe void AddPumpLink
			( 
			  int			pumpID, 
			  int			upStreamNodeID, 
			  int			downStreamNodeID
			)	
		{ 
			// Only the pump ID and its two node IDs are forwarded. The resulting links are read
			// back through NumberOfPumpLinks and GetPumpLink.
			networkParser.AddPumpLink
			(
			  pumpID, 
			  upStreamNodeID, 
			  downStreamNodeID
			);
		}

		public virtual unsafe void SetNodeStorageType( int nodeId ) 
		{ 
			networkParser.SetNodeStorageType( nodeId );
		}

		/// <summary>
		/// Counts nodes in the whole parsed network. DWBranch.NumberOfNodes counts only one branch.
		/// </summary>
		public virtual unsafe int NumberOfNodes 
		{ 
			get { return networkParser.get_NumberOfNodes(); }
		}

		public virtual unsafe int NumberOfLinks 
		{ 
			get { return networkParser.get_NumberOfLinks(); }
		}

		/// <summary>
		/// Created lazily on first access and held only by this wrapper; the parser
		/// never sees it. Its contents are separate from NumberOfPumpLinks and GetPumpLink.
		/// </summary>
		public virtual IList PumpList 
		{ 
			get
			{ 
				// The list is created on the first read, and later reads return the same instance.
				// Items added by callers therefore persist for the life of this wrapper.
				if ( pumpList == null )
				{
					pumpList = new ArrayList();
				}
				
				return pumpList; 
			}
		}

		public virtual unsafe int NumberOfRemovedOutfalls 
		{ 
			get{ return networkParser.get_NumberOfRemovedOutfalls(); }
		}

		public virtual unsafe int GetRemovedOutfallID( int index ) 
		{ 
			return networkParser.GetRemovedOutfallID( index );
		}

		/// <summary>
		/// Only suppresses finalization of this wrapper. The parser and any DWBranch or DWPumpLink
		/// objects already returned are left as they are.
		/// </summary>
		public void Release()
		{
			GC.SuppressFinalize( this );
		}
	}
}
