using System.Collections.Generic;

namespace Syrofen.Calculations.Dynamic
{
	/// <summary>
	/// One branch or loop of a parsed network, written in C# for the parser's native half that
	/// DWBranch wraps. Nodes run from the upstream end to the downstream end, and edge i joins
	/// node i to node i + 1. A branch that flows into another one ends at the node where it joins
	/// it; a loop starts and ends at nodes of other branches.
	/// </summary>
	internal class CBranch
	{
		internal readonly List<int> NodeIds = new List<int>();
		internal readonly List<int> EdgeIds = new List<int>();
		internal int Number;
		internal int NumberOfSections;
		internal int DownStreamBranchNumber;
		internal int DownStreamUpSectionNumber;
		internal int UpStreamBranchNumber;
		internal int UpStreamUpSectionNumber;
		internal bool IsStorageOutletBranch;
		internal bool IsSingleStorageNodeBranch;

		public int get_NumberOfNodes() { return NodeIds.Count; }
		public int get_NumberOfEdges() { return EdgeIds.Count; }
		public int GetNodeID(int index) { return NodeIds[index]; }
		public int GetEdgeID(int index) { return EdgeIds[index]; }
		public int get_NumberOfSections() { return NumberOfSections; }
		public int get_BranchNumber() { return Number; }
		public int get_DownStreamBranchNumber() { return DownStreamBranchNumber; }
		public int get_DownStreamUpSectionNumber() { return DownStreamUpSectionNumber; }
		public int get_UpStreamBranchNumber() { return UpStreamBranchNumber; }
		public int get_UpStreamUpSectionNumber() { return UpStreamUpSectionNumber; }
		public bool get_IsStorageOutletBranch() { return IsStorageOutletBranch; }
		public bool get_IsSingleStorageNodeBranch() { return IsSingleStorageNodeBranch; }
	}
}
