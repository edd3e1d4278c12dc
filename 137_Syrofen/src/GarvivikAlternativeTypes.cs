/*
 * Numbers the model alternative kinds from 1. Physical is 4, BoundaryConditionAlternative is
 * pinned at 5, and the later members run on to WaterQualityAlternative at 11.
 */
using Syrofen.Support.Support;
public enum GarvivikAlternativeTypes
{
	HmiDataSetGeometryAlternative = 1,
	HMIDataSetTopologyAlternative,
	HMIActiveTopologyAlternative,
	PhysicalAlternative,
	BoundaryConditionAlternative = 5,
	InitialConditionAlternative,
	HydrologicAlternative,
	OutputAlternative,
	DryLoadAlternative,
	RainfallRunoffAlternative,
	WaterQualityAlternative
}
