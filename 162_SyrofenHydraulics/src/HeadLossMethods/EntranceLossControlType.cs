/*
 * Names whether entrance loss is governed by outlet or inlet control.
 */
namespace Syrofen.Hydraulics.HeadLossMethods
{
	public enum EntranceLossControlType
	{
		OutletControl = 0,
		InletControlSubmerged,
		InletControlUnsubmerged
	}
}
