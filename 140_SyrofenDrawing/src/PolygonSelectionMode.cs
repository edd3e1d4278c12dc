/*
 * Four polygon selection modes, numbered zero to three in declared order.
 */
namespace Syrofen.Drawing
{
	public enum PolygonSelectionMode {AsSelected, Add, Remove, Toggle};
}
