/// <summary>
/// Three enums declared outside any namespace; their members number from 0 in declaration order.
/// </summary>
public enum MonthlySoilRecoveryType
{
	Monthly,
	Daily,
	Hourly,
	Weekend,
	None,
}

public enum TemperatureType
{
	NodeData,
	TimeSeriesTemperature,
	ExternalClimateFile,
}

public enum WindSpeedType
{
	ClimateFile,
	MonthlyAverages,
}
