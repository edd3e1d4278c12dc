using Syrofen.Support.Support;
using Syrofen.Framework;
/// <summary>
/// The default curvilinear form is 0.
/// </summary>
public enum ScsUnitHydrographMethodTypeEnum
{
	DefaultCurvilinearType,
	TriangularType,
	DimensionlessUnitHydrographType
}
