/*
 * Wraps a native breadth-first search created over the network's native object at construction.
 * Callers set StartVertex and the options, call Run, then read the visited vertexes, the tree and
 * non-tree edges, reachability or BFS level. Each list-returning method passes the native list
 * pointer to a new HmiIdList.
 */
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	unsafe public class HmiBfsSearch
	{		
		CBfsSearch *bfsSearch;		

		unsafe public HmiBfsSearch(HmiNetwork network)
		{
			bfsSearch = CBfsSearch.Create(network.GetNetworkObject());
		}


		unsafe public int StartVertex
		{
			set { bfsSearch->StartVertex = value;}
		}

		unsafe public bool ScanWholeGraph
		{ 
			set {} 
		}

		unsafe public bool StoreNonTreeEdges
		{ 
			set { bfsSearch->StoreNonTreeEdges = value; } 
		}

		unsafe public bool CalculateLevel
		{ 
			set { bfsSearch->CalculateLevel = value; } 
		}

		unsafe public void Run()
		{ 
			bfsSearch->Run(); 
		}

		unsafe public HmiIdList GetSearchedVertexes()
		{ 
			return new HmiIdList(bfsSearch->GetSearchedVertexes()); 
		}

		unsafe public HmiIdList GetSearchedEdges()
		{ 
			return new HmiIdList(bfsSearch->GetSearchedEdges()); 
		}

		unsafe public HmiIdList GetSearchedNonTreeEdges()
		{ 
			return new HmiIdList(bfsSearch->GetSearchedNonTreeEdges() ); 
		}

		unsafe public bool ReachedVertex(int vertexId)
		{ 
			return bfsSearch->ReachedVertex(vertexId); 
		}

		unsafe public int GetBfsLevel(int vertexId)
		{ 
			return bfsSearch->GetBfsLevel(vertexId); 
		}
	}
}
