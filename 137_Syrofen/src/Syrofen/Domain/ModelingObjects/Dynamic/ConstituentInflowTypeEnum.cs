/*
 * Constituent inflow given as mass is 0 and as concentration is 1.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public enum ConstituentInflowTypeEnum
	{
		MassType,
		ConcentrationType
	}
}
