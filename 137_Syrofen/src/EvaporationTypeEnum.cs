/// <summary>
/// Evaporation input types, numbered from 0.
/// </summary>
public enum EvaporationTypeEnum
{
	 NoEvaporationType = 0,
	 ConstantEvaporationType = 1,
	 MonthlyEvaporationType = 2,
	 TimeSeriesEvaporationType = 3,
}
