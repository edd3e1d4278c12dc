/*
 * Weir kinds: V-notch is 0, irregular 1 and rectangular 2.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public enum WeirTypeEnum
	{
		VNotchWeirType,
		IrregularWeirType,
		RectangularWeirType
	}
}
