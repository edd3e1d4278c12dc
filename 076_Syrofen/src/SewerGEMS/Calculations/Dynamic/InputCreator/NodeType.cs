namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
	/// <summary>
	/// The node type code the SewerGEMS network builder gives junction chambers, pressure junctions
	/// and adapters, which it adds to the network graph for link validation only. Sent as a short
	/// beside 145's NodeTypeEnum codes (0 to 5), so it takes the next free code.
	/// </summary>
	public enum NodeType : short
	{
		EDGE_JUNCTION = 6
	}
}
