/*
 * Pattern categories, numbered from Hydraulic at 0 to OperationalTurbine at 6.
 */
using Syrofen.Support.Support;
public enum PatternCategoryEnum
{
	Hydraulic,
	Constituent,
	Reservoir,
	Pump,
	OperationalValve,
	OperationalPump,
	OperationalTurbine
}
