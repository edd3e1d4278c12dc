/*
 * Riser kinds: stand pipe is 0 and inlet box is 1.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public enum RiserTypeEnum
	{
		StandPipeType,
		InletBoxType
	}
}
