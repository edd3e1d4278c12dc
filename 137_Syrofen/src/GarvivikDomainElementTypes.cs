using Syrofen.Support.Support;
/// <summary>
/// Values 1 to 10 are implicit, the pump is pinned at 68 and the wet well at 12, leaving 11 unused
/// here.
/// </summary>
public enum GarvivikDomainElementTypes
{
	ManholeElementManager = 1,
	CatchBasinElementManager,
	ConduitElementManager,
	ChannelElementManager,
	OutfallElementManager,
	CatchmentElementManager,
	PondElementManager,
	PondOutletStructureElementManager,
	CrossSectionNodeElementManager,
	GutterLinkElementManager,
	StandardPumpElementManager = 68,
	WetWellElementManager = 12,
    // The SWMM 5 model's node, link and subcatchment kinds (and their V2 forms) that 108's pollutant results switch on.
    Reservoir = 108001, Node = 108002, OutfallV2 = 108003, JunctionV2 = 108004, StorageUnitV2 = 108005, InletV2 = 108006,
    Conduit = 108007, ConduitV2 = 108008, Subcatchment = 108009, SubcatchmentV2 = 108010
}
