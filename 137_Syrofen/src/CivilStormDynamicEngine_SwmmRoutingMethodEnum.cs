/// <summary>
/// SWMM routing methods, numbered from 0.
/// </summary>
public enum CivilStormDynamicEngine_SwmmRoutingMethodEnum
{
	 UniformFlowType = 0,
	 KinematicWaveType = 1,
	 DynamicWaveType = 2,
	 // Kinds the SWMM input builder (107) names.
	 NewtonRaphons = 10701
}
