/*
 * Sanitary load definitions: hydrograph is 0, unit load 1 and pattern load 2.
 */
using Syrofen.Support.Support;
public enum LoadDefinitionEnum
{
	SanitaryHydrographType,
	SanitaryUnitLoadType,
	SanitaryPatternLoadType,
}
