/*
 * Unit sanitary load bases: area is 0, count 1, discharge 2 and population 3.
 */
using Syrofen.Support.Support;
public enum UnitSanitaryLoadTypeEnum
{
	AreaBasedType,
	CountBasedType,
	DischargeBasedType,
	PopulationBasedType
}
