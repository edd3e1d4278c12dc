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
	WetWellElementManager = 12
}
