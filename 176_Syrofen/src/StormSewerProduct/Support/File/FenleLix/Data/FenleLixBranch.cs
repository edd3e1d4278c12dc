/*
 * Groups the pipes of one branch and gives them in upstream-first order. AddPipe keys each pipe by
 * its PipeIndexOnBranch and records both end nodes. A branch manager then links branches through
 * AddIncomingBranch. GetSortedPipeList walks the pipes in index order and splices each incoming
 * branch's own sorted list in just before the pipe that starts at that branch's terminal node.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.FenleLix.Domain;


namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Data
{
	public class FenleLixBranch
	{
		#region Members

		SortedList<int, IPipe> _Pipes;

		HashSet<string> _BranchNodes = new HashSet<string>();

		List<FenleLixBranch> _IncomingBranches = new List<FenleLixBranch>();

		#endregion

		#region Constructor

		public FenleLixBranch(int branchID)
		{
			_Pipes = new SortedList<int, IPipe>();
			BranchID = branchID;
		}

		#endregion

		#region Methods

		public void AddPipe(IPipe pipe)
		{
			// SortedList.Add throws ArgumentException when two pipes share a PipeIndexOnBranch,
			// while the HashSet ignores repeated node labels.
			_Pipes.Add(pipe.PipeIndexOnBranch, pipe);
			_BranchNodes.Add(pipe.StartNode);
			_BranchNodes.Add(pipe.StopNode);
		}

		void AddToBranchNodes(string nodeLabel)
		{
			if (!_BranchNodes.Contains(nodeLabel))
				_BranchNodes.Add(nodeLabel);
		}

		#endregion

		#region Properties

		public int PipeCount
		{
			get { return _Pipes.Count; }
		}

		public void AddIncomingBranch(FenleLixBranch branch)
		{
			_IncomingBranches.Add(branch);
		}

		public bool BranchContainsNode(string node)
		{
			return _BranchNodes.Contains(node);
		}

		public IEnumerable<IPipe> GetBranchPipes()
		{
			return _Pipes.Values;
		}

		public List<IPipe> GetSortedPipeList()
		{
			List<IPipe> sortedPipeList = new List<IPipe>();
			// The copy lets each incoming branch be removed once it is emitted, so it appears only
			// once. Example: pipes A->B (index 1) and B->C (index 2), branch X ending at B and
			// branch Y ending at C give pipe 1, X's pipes, pipe 2, then Y's pipes.
			List<FenleLixBranch> remainingBranches = new List<FenleLixBranch>(_IncomingBranches);

			foreach (IPipe pipe in _Pipes.Values)
			{
				sortedPipeList.AddRange(GetIncomingBranchPipesForNode(remainingBranches, pipe.StartNode));
				sortedPipeList.Add(pipe);
			}

			sortedPipeList.AddRange(GetIncomingBranchPipesForNode(remainingBranches, GetTerminalNode()));
			return sortedPipeList;
		}

		private IEnumerable<IPipe> GetIncomingBranchPipesForNode(List<FenleLixBranch> remainingBranches, string node)
		{
			List<FenleLixBranch> incomingBranches = remainingBranches
				.Where(branch => branch.GetTerminalNode() == node)
				.OrderBy(branch => branch.BranchID)
				.ToList();
			incomingBranches.ForEach(branch => remainingBranches.Remove(branch));
			return incomingBranches.SelectMany(branch => branch.GetSortedPipeList());
		}

		public int BranchID
		{
			get;
			private set;
		}

		public string GetTerminalNode()
		{
			// This is the stop node of the highest-indexed pipe; Last throws
			// InvalidOperationException on a branch with no pipes.
			return _Pipes.Last().Value.StopNode;
		}

		#endregion
	}
}
