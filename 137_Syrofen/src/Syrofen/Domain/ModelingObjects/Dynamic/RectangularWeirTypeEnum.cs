/*
 * Rectangular weir kinds: suppressed is 0 and contracted is 1.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public enum RectangularWeirTypeEnum
	{
		SupressedType,
		ContractedType
	}
}
