/*
 * SCS rainfall distribution types, numbered from zero in declaration order.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public enum SCSRainfallType
	{
		TypeI,
		TypeIA,
		TypeII,
		TypeIII,
		DMTypeII,
		DMTypeIII
	}
}
