// The candidate list builder and network data helper of the series merges: the builder walks the
// network's nodes and keeps those its worker accepts.
using System;
using System.Collections.Generic;
using NativeStandard;
using Syrofen.Network;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public class CNetworkDataHelper
	{
		private readonly HmiIdahoNetwork network;

		public CNetworkDataHelper(HmiIdahoNetwork network)
		{
			this.network = network;
		}

		public int[] AllVertexIds()
		{
			List<int> ids = new List<int>();
			foreach (int id in network.AllVertexIds)
				ids.Add(id);
			return ids.ToArray();
		}
	}

	public unsafe class CCandidateListBuilder
	{
		private readonly CNetworkDataHelper helper;
		private readonly NativeElementMap* candidateList;
		private readonly Predicate<int> isCandidate;

		public CCandidateListBuilder(CNetworkDataHelper helper, NativeElementMap* candidateList, Predicate<int> isCandidate)
		{
			this.helper = helper;
			this.candidateList = candidateList;
			this.isCandidate = isCandidate;
		}

		public void BuildCandidateList()
		{
			candidateList->clear();
			foreach (int node in helper.AllVertexIds())
				if (isCandidate(node))
					candidateList->insert(node, 1);
		}
	}
}
