using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Circular is 0; the eight shapes keep their declared order as values.
	/// </summary>
	public enum CrossSectionTypeEnum
	{
		CircularCxType,
		ArchCxType,
		EllipseCxType,
		BoxCxType,
		BasketHandleCxType,
		HorseshoeCxType,
		EggCxType,
		SemiEllipseCxType,
		// A member that 076's cross-section node validation names.
		Custom = 76000
	}
}
