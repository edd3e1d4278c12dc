/*
 * Two IBranchManager implementations collect pipes and hand them back in export order. The sorting
 * manager groups pipes by BranchID and notes, for every node, the lowest branch ID touching it. On
 * the first request after a change it links each branch to the branch it drains into and returns
 * the start branch's recursive upstream-first list. The other manager returns pipes in arrival
 * order.
 */
using System;

using System.Collections.Generic;
using System.Linq;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Data
{
	using Syrofen.FenleLix.Domain;
	using Syrofen.FenleLix.Domain.Bentley2;
	
	public class FenleLixBranchManagerWithPipeSort : IBranchManager
	{
		#region Members

		int _CrummyPipeNumber = 0;

		int _StartBranch = int.MaxValue;

		Dictionary<string, int> _NodeToBranchMap = new Dictionary<string, int>();

		Dictionary<int, FenleLixBranch> _BranchMap = new Dictionary<int,FenleLixBranch>();

		FenleLixBranch _CrummyBranch = new FenleLixBranch(-2);

		bool _BranchMapBuilt = false;
		#endregion

		#region Methods

		public void AddPipe(IPipe pipe)
		{
			//Add Orphan pipes to the crummy branch and order them in the order they came in.
			if (pipe.BranchID == -2)
			{
				// Orphan pipes (BranchID -2) are numbered 1, 2, 3... as they arrive, and the same
				// number serves as their branch index, so the orphan branch keeps arrival order.
				pipe.SetValue(FenleLixPipeFieldType.Pipe_Number, (++_CrummyPipeNumber).ToString());
				pipe.PipeIndexOnBranch = _CrummyPipeNumber;
				_CrummyBranch.AddPipe(pipe);
				return;
			}
			//The branch with index zero will always be the start branch, 
			//unless we wind up setting up a crummy branch for orphan inlets
			_StartBranch = Math.Min(pipe.BranchID, _StartBranch);
			_BranchMapBuilt = false;
			AddToBranch(pipe);
			ManageNode(pipe.StartNode, pipe.BranchID);
			ManageNode(pipe.StopNode, pipe.BranchID);
		}

		public void ManageNode(string node, int branchID)
		{
			if (_NodeToBranchMap.ContainsKey(node))
			{
				int currentBranchId = _NodeToBranchMap[node];
				// The lowest branch ID owns a shared node: a node seen on branch 3 and then on
				// branch 1 maps to 1.
				_NodeToBranchMap[node] = Math.Min(branchID, currentBranchId);
			}
			else
			{
				_NodeToBranchMap.Add(node, branchID);
			}
		}

		public IList<IPipe> GetSortedPipeList()
		{
			if (_BranchMap.Count == 0 && _CrummyBranch.PipeCount == 0)
				return new List<IPipe>(0);
			if (_CrummyBranch.PipeCount > 0)
			{
				// When any orphans are present no topological sort is done. Orphan pipes come
				// first, then every branch's pipes, and Union drops repeated pipes.
				return _CrummyBranch.GetBranchPipes().Union(_BranchMap.Values.SelectMany(branch => branch.GetBranchPipes())).ToList();
			}
			
			// Incoming links are added once and kept until another branch pipe is added.
			if (!_BranchMapBuilt)
			{
				BuildBranchMap();
				_BranchMapBuilt = true;
			}
			return _BranchMap[_StartBranch].GetSortedPipeList();
		}

		private void BuildBranchMap()
		{
			foreach (FenleLixBranch sourceBranch in _BranchMap.Values)
			{
				foreach (FenleLixBranch targetBranch in _BranchMap.Values)
				{
					if (targetBranch.BranchID == sourceBranch.BranchID)
						continue;

					// Each source links to at most one target: the first other branch that holds
					// the source's terminal node and also owns it. Example: branch 3 ends at N,
					// and N lies on branches 1 and 2 but maps to 1, so branch 3 becomes incoming
					// to branch 1.
					if (BranchContainsNode(sourceBranch.GetTerminalNode(), targetBranch))
					{
						targetBranch.AddIncomingBranch(sourceBranch);
						break;
					}

				}
			}
		}

		private bool BranchContainsNode(string node, FenleLixBranch branch)
		{
			return branch.BranchContainsNode(node) && _NodeToBranchMap[node] == branch.BranchID;
		}

		private void AddToBranch(IPipe pipe)
		{
			if (_BranchMap.ContainsKey(pipe.BranchID))
			{
				_BranchMap[pipe.BranchID].AddPipe(pipe);
			}
			else
			{
				FenleLixBranch branch = new FenleLixBranch(pipe.BranchID);
				branch.AddPipe(pipe);
				_BranchMap.Add(branch.BranchID, branch);
			}
		}

		#endregion

	}
	public class FenleLixBranchManagerLeavePipeOrder: IBranchManager
	{
		List<IPipe> _Pipes = new List<IPipe>();
		#region IBranchManager Members

		public void AddPipe(IPipe pipe)
		{
			_Pipes.Add(pipe);
		}

		public IList<IPipe> GetSortedPipeList()
		{
			// Returns the live list itself, in the order AddPipe received the pipes.
			return _Pipes;
		}
		#endregion
	}
}
