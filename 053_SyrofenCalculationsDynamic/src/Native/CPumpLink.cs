namespace Syrofen.Calculations.Dynamic
{
	/// <summary>
	/// A pump link of the network, written in C# for the parser's native half that DWPumpLink
	/// wraps. The branch and section numbers are those of its two nodes in the last parse.
	/// </summary>
	internal class CPumpLink
	{
		private readonly CFLDNetworkParser parser;
		private readonly int pumpLinkId;
		private readonly int upStreamNodeId;
		private readonly int downStreamNodeId;

		internal CPumpLink(CFLDNetworkParser parser, int pumpLinkId, int upStreamNodeId, int downStreamNodeId)
		{
			this.parser = parser;
			this.pumpLinkId = pumpLinkId;
			this.upStreamNodeId = upStreamNodeId;
			this.downStreamNodeId = downStreamNodeId;
		}

		public int get_PumpLinkID() { return pumpLinkId; }
		public int get_UpStreamNodeID() { return upStreamNodeId; }
		public int get_DownStreamNodeID() { return downStreamNodeId; }
		public int get_UpStreamBranchNumber() { return parser.GetBranchNumberOfNode(upStreamNodeId); }
		public int get_DownStreamBranchNumber() { return parser.GetBranchNumberOfNode(downStreamNodeId); }
		public int get_UpStreamNodeUpSectionNumber() { return parser.GetNodeUpStreamSectionNumber(upStreamNodeId); }
		public int get_DownStreamNodeUpSectionNumber() { return parser.GetNodeUpStreamSectionNumber(downStreamNodeId); }
	}
}
