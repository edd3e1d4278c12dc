/// <summary>
/// Pressure friction methods, numbered from 0.
/// </summary>
public enum CivilStormDynamicEngine_PressureFrictionMethodEnum
{
	 ManningsType = 0,
	 HazenWilliamsType = 1,
	 DarcyWeisbachType = 2,
	 KuttersType = 3,
	 // Kinds of their own that the SWMM input builder (107) names.
	 CivilStormDynamicEngine_PressureFrictionMethodEnum_BarnesFriction = 4,
	 // Pressure methods 204's scenario comparison tells apart.
	 KozenyCarman = 20401,
	 ColebrookWhite = 20402
}
