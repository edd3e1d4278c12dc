namespace Syrofen.Support.Garvivik.SwmmEnums
{
	/// <summary>
	/// Where the SWMM climatology's temperatures come from, as the temperature export (107) reads
	/// the stored kind (in the order of the storm-sewer product's temperature kinds: none, a time
	/// series, a climate file).
	/// </summary>
	public enum TemperatureDataType
	{
		None,
		TimeSeries,
		ClimateFile
	}

	/// <summary>
	/// Where the SWMM climatology's wind speeds come from: the climate file or monthly averages
	/// (in the storm-sewer product's order).
	/// </summary>
	public enum WindSpeedType
	{
		ClimateFile,
		Monthly
	}
}
