/*
 * Wraps a native CDfsSearch. StartVertex and StoreNonTreeEdges are written straight through, and
 * Run executes the search. The query methods copy each returned native id list into a managed
 * HmIDCollection through Utility.ConvertIdListToIDCollection, which also deletes the native list.
 * Reachability is asked of the native search directly.
 */
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Summary description for HmiDfsSearch.
	/// </summary>
	unsafe public partial class HmiDfsSearch : HmiSearchBase
	{		        
		
		CDfsSearch *dfsSearch;
        
        unsafe public int StartVertex
		{
			set { dfsSearch->StartVertex = value;}
		}

        unsafe public bool StoreNonTreeEdges
		{
			set {dfsSearch->StoreNonTreeEdges  = (value);}
		}

        unsafe public void Run()
		{
			dfsSearch->Run();
		}

        unsafe public HmIDCollection GetSearchedVertexes()
		{
			return Utility.ConvertIdListToIDCollection(dfsSearch->GetSearchedVertexes());
		}

        unsafe public HmIDCollection GetSearchedEdges()
		{
            return  Utility.ConvertIdListToIDCollection(dfsSearch->GetSearchedEdges());
		}

        unsafe public HmIDCollection GetSearchedNonTreeEdges()
		{
			return Utility.ConvertIdListToIDCollection(dfsSearch->GetSearchedNonTreeEdges());
		}

        unsafe public HmIDCollection GetSearchedTreeAndNonTreeEdges()
		{
			// Tree edges come first and non-tree edges are appended after them; ids found in both
			// lists are not removed, so the result can hold duplicates.
			HmIDCollection tmp  = Utility.ConvertIdListToIDCollection(dfsSearch->GetSearchedEdges());
			HmIDCollection tmp2 = Utility.ConvertIdListToIDCollection(dfsSearch->GetSearchedNonTreeEdges());
			tmp.AddRange(tmp2);
			return tmp;
		}

		unsafe public bool ReachedVertex(int vertexId )
		{
			return dfsSearch->ReachedVertex(vertexId);
		}

		unsafe public HmIDCollection GetUnsearchedVertexes()
		{
			return Utility.ConvertIdListToIDCollection(dfsSearch->GetUnsearchedVertexes());
		}

        unsafe public HmIDCollection GetUnsearchedEdges()
		{
			return Utility.ConvertIdListToIDCollection(dfsSearch->GetUnsearchedEdges());
		}
		
	}
}
