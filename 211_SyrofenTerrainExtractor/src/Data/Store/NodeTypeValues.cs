namespace Syrofen.TerrainExtractor.Data.Store
{
	/// <summary>
	/// The element types of the inlet nodes whose ground elevation is held in the directed-node field:
	/// the storm catch basin (element type 2); the other inlet kinds are types no storm model holds.
	/// </summary>
	internal enum NodeTypeValues
	{
		Catchbasin = 2,
		DropInlet = -2,
		GrateInlet = -3,
		SlopedOpening = -4
	}
}
