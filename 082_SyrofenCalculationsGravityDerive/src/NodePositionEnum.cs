/*
 * Two-value position marker: Start is 0 and Stop is 1.
 */
namespace Syrofen.Calculations.GravityDerived
{
	public enum NodePositionEnum
	{
		Start = 0,
		Stop = 1
	}
}
