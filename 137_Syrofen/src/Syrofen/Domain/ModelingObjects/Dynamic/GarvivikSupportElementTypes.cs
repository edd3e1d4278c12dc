/*
 * Support element managers have explicit, gapped numbers. Each unset member is one more than the
 * member before it, so Aquifers is 5, ControlSet is 6 and StormEvent is 10.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public enum GarvivikSupportElementTypes
	{
		CompositeOutletStructureElementManager = 2,
		PollutantElementManager = 4,
		AquifersElementManager,
		ControlSetElementManager,
		LandUseElementManager = 8,
		ControlStructureElementElementManager,
		StormEventElementManager,
		RTKSetElementManager = 17,
		PollutographElementManager = 19,
		CatalogConduitElementManager = 106
	}
}
