/*
 * Pressure pipe friction methods, from Manning's at 0 to Kutter's at 3.
 */
using Syrofen.Support.Support;
public enum PressurePipeFrictionMethodEnum
{
	ManningsType,
	HazenWilliamsType,
	DarcyWeisbachType,
	KuttersType
}
