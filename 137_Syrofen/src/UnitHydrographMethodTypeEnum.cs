/*
 * Unit hydrograph methods: generic is 0, SCS 1 and RTK 2.
 */
using Syrofen.Support.Support;
public enum UnitHydrographMethodTypeEnum
{
	GenericUnitHydrographType,
	ScsUnitHydrographType,
	RTKUnitHydrographType
}
