/// <summary>
/// Default SWMM infiltration methods, numbered from 0.
/// </summary>
public enum CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum
{
	 SwmmHortonType = 0,
	 SwmmGreenAndAmptType = 1,
	 SwmmScsCnType = 2,
	 SwmmModifiedHortonType = 3,
	 SwmmModifiedGreenAndAmptType = 4,
	 // The EPA ten-year noise variants that 090's EPA SWMM external loader names.
	 GreenAmptEPATenYearNoise = 90001,
	 HortonEPATenYearNoise = 90002,
	 // The EPA SWMM and constant rate options that 090's storm-sewer network parser names beside the kinds above.
	 EPA_SWMM = 90003,
	 ConstantRate = 90004,
}
