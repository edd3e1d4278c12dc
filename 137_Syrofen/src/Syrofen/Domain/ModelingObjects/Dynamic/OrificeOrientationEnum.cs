/*
 * Orifice orientation: parallel is 0 and perpendicular is 1.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public enum OrificeOrientationEnum
	{
		ParallelOrificeType,
		PerpendicularOrificeType
	}
}
