namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
	/// <summary>
	/// Written for the SewerGEMS network builder (declared nowhere in the first commit): the node
	/// type code it gives junction chambers, pressure junctions and adapters, which it adds to the
	/// network graph for link validation only. Sent as a short beside 145's NodeTypeEnum codes
	/// (0 to 5), so it takes the next free code.
	/// </summary>
	public enum NodeType : short
	{
		EDGE_JUNCTION = 6
	}
}
