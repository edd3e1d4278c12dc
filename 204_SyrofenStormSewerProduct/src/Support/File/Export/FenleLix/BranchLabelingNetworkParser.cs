/*
 * Builds branch labels and a write order for the conduits of a storm sewer network.
 * RunParseSequence filters the given element IDs, loads the valid manholes, outfalls and conduits
 * into a DWNetworkParser, and orients links from the chosen outfall. It then has the parser split
 * the network into branches. Each conduit gets a "branch.position" label, and a depth-first walk
 * from branch 0 orders those labels. The label dictionary is filled once per instance and never
 * cleared, so the results are only meaningful after a single successful run.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Dynamic;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Maps.Bentley2ToMDX;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Export;
using System.Linq;
using System.Collections.Generic;

namespace Syrofen.StormSewerProduct.Support.File.Export.FenleLix
{
	public class BranchLabelingNetworkParser
	{
		private DWNetworkParser m_dwNetworkParser = new DWNetworkParser();
		/// <summary>
		/// Conduit ID to its label string, for example "2.003"; other methods parse these labels
		/// back into numbers for sorting.
		/// </summary>
		private IDictionary m_dictionaryHmIDtoLabels;
		private IDictionary m_dictionaryHmIDtoBranchID;
		private IDictionary m_dictionaryHmIDtoBranchElementID;
		/// <summary>
		/// Labels in write order; null until ApplyFenleLixBranchLabeling completes, so
		/// PipesOrderToWrite and GetPipeIDsInOrderOfWriting depend on a finished run.
		/// </summary>
		private ArrayList m_arrayListPipesOrderToWrite;
		private  MDDataLoaderFactory _Factory;
		private  int _NetworkOutfallID;
		private MDBranchElementProcessor _BranchProcessor;
		private  IProgressIndicator _ProgressIndicator;

		/// <summary>
		/// Uses a NullProgressIndicator, so the progress calls below need no null checks.
		/// </summary>
		public BranchLabelingNetworkParser( MDDataLoaderFactory loaderFactory )
			:
			this( loaderFactory, new NullProgressIndicator() )
		{

		}

		public BranchLabelingNetworkParser( MDDataLoaderFactory loaderFactory, IProgressIndicator progressIndicator )
		{
			_Factory = loaderFactory;

			m_dictionaryHmIDtoLabels = new Hashtable();
			m_dictionaryHmIDtoBranchID = new Hashtable();
			m_dictionaryHmIDtoBranchElementID = new Hashtable();

			_BranchProcessor = new MDBranchElementProcessor( loaderFactory );
			_ProgressIndicator = progressIndicator;
		}

		/// <summary>
		/// Steps run in order: the parser must hold nodes and links before orientation and
		/// labeling. Any exception, including a duplicate label key, ends in false instead of
		/// propagating.
		/// </summary>
		public bool RunParseSequence( HmIDCollection elementIDs, int outfallID )
		{
			_NetworkOutfallID = outfallID;

			try
			{
				InitializeNetworkParser( elementIDs );
				OrientNetworkFromDownstreamToUpstream();

				return ApplyFenleLixBranchLabeling();
			}
			catch
			{
				return false;
			}
		}

		private void OrientNetworkFromDownstreamToUpstream()
		{
			// Each phase follows the same AddTask, IncrementTask, BeginTask(step count), EndTask
			// sequence on the shared indicator.
			_ProgressIndicator.AddTask("Orienting Links Towards Outfall...");
			_ProgressIndicator.IncrementTask();
			_ProgressIndicator.BeginTask(1);

			FenleLixNode outfallNode = _Factory.GetFenleLixNodeData( _NetworkOutfallID );
			outfallNode.OrientTowardsOutflowPipe();

			_ProgressIndicator.EndTask();
		}

		private bool ApplyFenleLixBranchLabeling()
		{
			_ProgressIndicator.AddTask("Labeling Branches...");
			_ProgressIndicator.IncrementTask();
			_ProgressIndicator.BeginTask(1);

			int miSpaceConstant = 0;
			int miValueIncrement = 1;
			bool isSuccessful = m_dwNetworkParser.ParseNetwork();

			// A failed parse or a looped network gets no labels, because branch numbering needs a
			// tree.
			if(!isSuccessful || m_dwNetworkParser.ContainsLoop)
			{
				return false;
			}

			try
			{
				for( int i = 0; i < m_dwNetworkParser.NumberOfBranches; i++ )
				{
					IHBranch  ahBranch = m_dwNetworkParser.GetBranch( i );

					int miCount = 0;
					int miCalculatedNumber = miSpaceConstant;

					while( miCount < ahBranch.NumberOfEdges )
					{
						int aiLinkID = ahBranch.GetEdgeID( miCount );
						// Label is the 1-based branch number plus the zero-padded edge index; edge
						// 2 of branch index 0 becomes "1.002". Add throws if a link already has a
						// label, and the catch below turns that into false.
						m_dictionaryHmIDtoLabels.Add( aiLinkID, string.Format("{0}.{1}", i+1, miCount.ToString("000")));
						miCount++;
						miCalculatedNumber += miValueIncrement;
					}
				}
				GetPipeWriteOrderForMicroDraiange();
			}
			catch
			{
				return false;
			}
			finally
			{
				_ProgressIndicator.EndTask();
			}

			return true;
		}

		public IDictionary HmIDtoConduitLabels
		{
			get
			{
                return m_dictionaryHmIDtoLabels;
			}
		}

		public ArrayList PipesOrderToWrite
		{
			get
			{
				return m_arrayListPipesOrderToWrite;
			}
		}

		private void GetPipeWriteOrderForMicroDraiange()
		{
			m_arrayListPipesOrderToWrite = new ArrayList();
			ArrayList arrayListVisitedBranches = new ArrayList();
			GetRecursivePipeWriteOrderForFenleLix(0, ref m_arrayListPipesOrderToWrite, ref arrayListVisitedBranches );
		}

		/// <summary>
		/// Depth-first walk. It appends each edge's label along the branch, then descends into side
		/// branches that join at that edge's upstream node, so tributaries follow the pipe they
		/// feed.
		/// </summary>
		private void GetRecursivePipeWriteOrderForFenleLix( int aiBranchNumber, ref ArrayList arrayListPipeWriteOrder, ref ArrayList arrayListVisitedBranches )
		{
			IHBranch ahBranch = m_dwNetworkParser.GetBranch( aiBranchNumber );
			for( int i = 0; i < ahBranch.NumberOfEdges; i++ )
			{
				int aiCurrentLinkID = ahBranch.GetEdgeID( i );
				// Edge i ends at node i+1 of the branch, so this is the node upstream of the
				// current edge.
				int aiUpstreamNodeID = ahBranch.GetNodeID( i + 1 );
				arrayListPipeWriteOrder.Add( m_dictionaryHmIDtoLabels[ aiCurrentLinkID ] );
				HmIDCollection colUpstreamLinks = GetUpstreamLinksToNode( aiUpstreamNodeID );
				if( colUpstreamLinks.Count > 1 )
				{
					SortUpstreamLinksWithLabel( ref colUpstreamLinks );
					// After sorting, the current link and every link that sorts before it are
					// removed, leaving only the later-labelled incoming links to visit.
					int indexOfCurrentLink = colUpstreamLinks.IndexOf( aiCurrentLinkID );

					for( int x = 0; x <= indexOfCurrentLink; x++ )
					{
						colUpstreamLinks.RemoveAt(0);
					}

					for( int j = 0; j < colUpstreamLinks.Count; j++ )
					{
						// The visited list holds link IDs, and a link is recorded after its branch
						// is walked, so each side branch is entered at most once.
						if( !arrayListVisitedBranches.Contains( colUpstreamLinks[ j ] ) )
						{
							// GetBranchNumberOfPipe is treated as 1-based, matching the i+1 used
							// in labels, hence the -1.
							GetRecursivePipeWriteOrderForFenleLix( ( m_dwNetworkParser.GetBranchNumberOfPipe( colUpstreamLinks[ j ] )) - 1, ref arrayListPipeWriteOrder, ref arrayListVisitedBranches );
						}
						arrayListVisitedBranches.Add( colUpstreamLinks[ j ] );
					}
				}
			}
		}

		/// <summary>
		/// Labels parse as decimals, so "1.002" sorts as 1.002 and "2.000" as 2.0. This orders
		/// links by branch, then by position. SortedList throws if two labels parse to the same
		/// number.
		/// </summary>
		private void SortUpstreamLinksWithLabel( ref HmIDCollection acolUpstreamLinks )
		{
			SortedList sortList = new SortedList();

			foreach( int aiCurrentLinkID in acolUpstreamLinks )
				sortList.Add( Double.Parse( (string)m_dictionaryHmIDtoLabels[ aiCurrentLinkID ] ), aiCurrentLinkID );

			acolUpstreamLinks.Clear();
			foreach( DictionaryEntry item in sortList )
				acolUpstreamLinks.Add( Convert.ToInt32( item.Value  ) );
		}

		/// <summary>
		/// Returns the IDs of the node's incoming conduits, which follow the orientation set from
		/// the outfall.
		/// </summary>
		private HmIDCollection GetUpstreamLinksToNode( int nodeID )
		{
			HmIDCollection outputList = new HmIDCollection();
			FenleLixNode node = _Factory.GetFenleLixNodeData( nodeID );

			var conduits = node.IncomingConduits.Select(conduit => conduit.ID);
			outputList.AddRange( conduits.ToArray() );

			return outputList;
		}

		/// <summary>
		/// Inverts the label map and translates PipesOrderToWrite back into conduit IDs. It throws
		/// if labeling has not produced a write order.
		/// </summary>
		public IList<int> GetPipeIDsInOrderOfWriting()
		{
			var conduitMap = GetPipeLabelToIDDictionary();

			IList<int> ownedConduitIDsOrdered = new List<int>( conduitMap.Count );

			foreach( String conduitLabel in PipesOrderToWrite )
			{
				ownedConduitIDsOrdered.Add( conduitMap[conduitLabel] );
			}

			return ownedConduitIDsOrdered;
		}

		private IDictionary<String, int> GetPipeLabelToIDDictionary()
		{
			Dictionary<String, int> m_map = new Dictionary<String, int>();

			IDictionaryEnumerator enumerator = HmIDtoConduitLabels.GetEnumerator();

			while( enumerator.MoveNext() )
			{
				// Labels are unique per link, so the inverted map cannot hit a duplicate key.
				m_map.Add( (String)enumerator.Value, (int)enumerator.Key );
			}

			return m_map;
		}

		private void InitializeNetworkParser( HmIDCollection ahmIDCollection )
		{
			// Filtering must run first, because Manholes, Outfalls and Links are read from the
			// processor afterwards.
			_BranchProcessor.FilterToValidElements( ahmIDCollection );
			AddNodes( _BranchProcessor.Manholes, _BranchProcessor.Outfalls );
			AddLinks( _BranchProcessor.Links );
		}

		private void AddNodes( IDictionary manholes, IDictionary outfalls )
		{
			ICollection y = manholes.Keys;

			_ProgressIndicator.AddTask("Reading Nodes...");
			_ProgressIndicator.IncrementTask();
			_ProgressIndicator.BeginTask( y.Count );

			foreach( int currentManholeID in y )
			{
				_ProgressIndicator.IncrementStep();

				FenleLixNode manhole = _Factory.GetFenleLixNodeData( currentManholeID );
				// Manholes are added with a final argument of 0 and outfalls below with 1, which
				// is the only difference between the two loops.
				m_dwNetworkParser.AddNode( manhole.ID, manhole.X, manhole.Y, 0 );
			}

			_ProgressIndicator.EndTask();
			
			ICollection x = outfalls.Keys;

			_ProgressIndicator.AddTask("Reading Outfalls...");
			_ProgressIndicator.IncrementTask();
			_ProgressIndicator.BeginTask( outfalls.Count );

			foreach( int aiCurrentOutfallID in x )
			{
				_ProgressIndicator.IncrementStep();

				FenleLixNode outfall = _Factory.GetFenleLixNodeData( aiCurrentOutfallID );
				m_dwNetworkParser.AddNode( outfall.ID, outfall.X, outfall.Y, 1 );
			}

			_ProgressIndicator.EndTask();
		}

		private void AddLinks( IDictionary pipes )
		{
			ICollection c = pipes.Keys;

			foreach( int currentConduitID  in c )
			{
				FenleLixConduit conduit = _Factory.ConduitDataLoader.GetElement( currentConduitID );
				// Edges run from StartNode to StopNode, with the upstream and downstream inverts
				// passed alongside each end.
				m_dwNetworkParser.AddEdge( conduit.ID, conduit.StartNode.ID, conduit.GetUpstreamInvert(), conduit.StopNode.ID , conduit.GetDownstreamInvert(), 1.00, 0 );
			}
		}

		private ArrayList GetSortedHmiIDArrayList( IDictionary adictionary )
		{
			IDictionaryEnumerator enumerator = adictionary.GetEnumerator();
			ArrayList values = new ArrayList( adictionary.Count );

			while(enumerator.MoveNext())
			{
				// Each value's text must parse as an int, or int.Parse throws FormatException; the
				// list is then sorted ascending.
				int currentValue = int.Parse( enumerator.Value.ToString() );
				values.Add( currentValue );
			}

			values.Sort();
			return values;
		}
	}
}
