/*
 * Pollutant concentration unit: milligrams per liter is 0 and micrograms per liter is 1.
 */
using Syrofen.Support.Support;
public enum PollutantComputationUnit
{
	MilligramsPerLiter,
	MicrogramsPerLiter
}
