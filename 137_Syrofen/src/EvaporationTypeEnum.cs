/// <summary>
/// Evaporation input types, numbered from 0.
/// </summary>
public enum EvaporationTypeEnum
{
	 NoEvaporationType = 0,
	 ConstantEvaporationType = 1,
	 MonthlyEvaporationType = 2,
	 TimeSeriesEvaporationType = 3,
	 // Kinds the SWMM input builder (107) names.
	 Pan = 10701, Temperature = 10702,
	 // The Penman-Monteith evaporation the climatology editor (204) offers.
	 PenmanMonteith = 20401
}
