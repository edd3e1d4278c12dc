/*
 * Declares the contracts for a graph of vertexes and edges keyed by integer ids, plus two enums
 * that classify subnetworks and the links between them. The contracts cover building and editing
 * the graph, querying its connectivity, running directed path, upstream and downstream searches,
 * and attaching per-vertex and per-edge data for a pressure network. Only declarations appear
 * here, so handling of unknown ids, duplicates or empty graphs is left to each implementer. The
 * search interfaces take inputs through write-only properties or setters, expose a Run method, and
 * return results as id collections.
 */
using System;
using System.Collections;

namespace Syrofen.Network
{
	/// <summary>
	/// Each member has an explicit value, so the numbers stay fixed even if members are reordered.
	/// </summary>
	public enum HmiZendadexSubNetworkLinkTypes
	{
		FromGravityToGravity = 3,
		FromPressureToGravity = 2,
		FromGravityToPressure = 1
	}

	public enum HmiZendadexSubNetworkTypes
	{
		PressureSubNetwork = 2,
		GravitySubNetwork = 1
	}



	/// <summary>
	/// Ids are supplied by the caller. The overloads without isActive leave the initial active
	/// state to the implementer.
	/// </summary>
	public interface INetwork
	{
		void AddVertex(int vertexId, short type, bool isActive);
		void AddVertex(int vertexId, short type);
		/// <summary>
		/// An edge names its endpoints by vertex id, so those vertexes are identified before the
		/// edge is added.
		/// </summary>
		void AddEdge(int edgeId, int startVertexId, int stopVertexId, short type, bool isActive);
		void AddEdge(int edgeId, int startVertexId, int stopVertexId, short type);
		void SetVertexType(int vertexId, short type);
		void SetEdgeType(int edgeId, short type);
		void DeleteVertex(int vertexId);
		void DeleteEdge(int edgeId);
		void ActivateVertex(int vertexId);
		void ActivateEdge(int edgeId);
		void DeactivateVertex(int vertexId);
		void DeactivateEdge(int edgeId);
		void ReverseEdge(int edgeId);
	}

	public interface IVertexEdgeData
	{
		int Id
		{
			get;
			set;
		}

		short Type
		{
			get;
			set;
		}

		bool IsActive
		{
			get;
			set;
		}
	}

	public interface IConnectivity
	{
		int GetEdgeStartId(int edgeId);
		int GetEdgeStopId(int edgeId);
		Support.Support .HmIDCollection GetInEdgesOfVertex(int vertexId);
		Support.Support .HmIDCollection GetOutEdgesOfVertex(int vertexId);
		Support.Support .HmIDCollection GetAllEdgesOfVertex(int vertexId);
		int GetEdgeInCountOfVertex(int vertexId);
		int GetEdgeOutCountOfVertex(int vertexId);
		int GetAllEdgeCountOfVertex(int vertexId);
		Support.Support.HmIDCollection AllVertexIds
		{
			get;
		}

		Support.Support.HmIDCollection AllEdgeIds
		{
			get;
		}

		int NumberOfVertexes
		{
			get;
		}

		int NumberOfEdges
		{
			get;
		}

		/// <summary>
		/// Unlike the other queries, these two return an int rather than an id collection.
		/// </summary>
		int GetAllVertexesOfType(short type);
		int GetAllEdgesOfType(short type);
		Support.Support.HmIDCollection GetDeadEndNodes();
		Support.Support.HmIDCollection GetOrphanedNodes();
		Support.Support.HmIDCollection GetDuplicateLinks();
		Support.Support.HmIDCollection GetLinksMissingNodes();
	}

	public interface IShortestDirectedPathSearch
	{
		/// <summary>
		/// These inputs are write-only and cannot be read back from the search object.
		/// </summary>
		int SourceVertex
		{
			set;
		}

		int TargetVertex
		{
			set;
		}

		/// <summary>
		/// Weights come either as a dictionary or as a pair of lists.
		/// </summary>
		void SetWeight(IDictionary idLengthDic);
		void SetWeight(IList edgeIds, IList weights);
		void SetAllWeightTo1();
		void Run(bool runDirectedSearch);
		bool CheckData();
		void Reset();
		Support.Support.HmIDCollection GetVertexesInPath();
		Support.Support.HmIDCollection GetEdgesInPath(bool removeNonDomainEdges);
		Support.Support.HmIDCollection GetEdgesInPath();
		bool PathFound();
	}

	public interface IUpstreamSearch
	{
		int StartNode
		{
			set;
		}

		void Run(bool includeNonDomainElementsInResults);
		void Run();
		Support.Support.HmIDCollection UpstreamNodes
		{
			get;
		}

		Support.Support.HmIDCollection UpstreamPipes
		{
			get;
		}
	}

	public interface IDownstreamSearch
	{
		int StartNode
		{
			set;
		}

		void Run(bool removeNonDomainElementsFromResults);
		void Run();
		Support.Support.HmIDCollection DownstreamNodes
		{
			get;
		}

		Support.Support.HmIDCollection DownstreamPipes
		{
			get;
		}
	}

	/// <summary>
	/// Holds exactly one incoming and one outgoing edge id per vertex.
	/// </summary>
	public interface IDirectedVertexData
	{
		int IncomingEdge
		{
			get;
			set;
		}

		int OutgoingEdge
		{
			get;
			set;
		}
	}

	public interface IPressureEdgeData
	{
		bool HasCheckValve
		{
			get;
			set;
		}

		double Weight
		{
			get;
			set;
		}

		bool IsClosable
		{
			get;
			set;
		}

		bool IsInitialOpen
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Vertex and edge data are read and written by id through the two data interfaces above.
	/// </summary>
	public interface IPressureNetwork
	{
		IDirectedVertexData GetVertexData(int vertexId);
		IPressureEdgeData GetEdgeData(int edgeId);
		void SetVertexData(int vertexId, IDirectedVertexData vertexData);
		void SetEdgeData(int edgeid, IPressureEdgeData edgeData);
	}
}
