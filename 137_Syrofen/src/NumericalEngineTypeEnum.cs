/*
 * The only engine member is set to 1, so the enum's default value 0 names no member.
 */
using Syrofen.Support.Support;
public enum NumericalEngineTypeEnum
{
	CivilStormDynamicEngine = 1
}
