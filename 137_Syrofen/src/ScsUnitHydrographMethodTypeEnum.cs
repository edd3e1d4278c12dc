/*
 * SCS unit hydrograph shapes: default curvilinear is 0, triangular 1 and dimensionless 2.
 */
using Syrofen.Support.Support;
public enum ScsUnitHydrographMethodTypeEnum
{
	DefaultCurvilinearType,
	TriangularType,
	DimensionlessUnitHydrographType
}
