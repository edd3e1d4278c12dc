/*
 * Subarea routing targets: impervious is 0, pervious 1 and outlet 2.
 */
using Syrofen.Support.Support;
public enum SubareaRoutingEnum
{
	ImperviousType,
	PerviousType,
	OutletType
}
