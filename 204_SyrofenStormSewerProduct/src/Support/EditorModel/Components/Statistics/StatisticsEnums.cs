/*
 * Enums that select what the statistics editor computes: the element category and result type, the
 * variable for each category, the statistic method, the event period, and the plot position. All
 * of them number from 0 in declaration order.
 */
namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics
{
	public enum CatchmentVariableEnum
	{
		Precipitation,
		SnowDepth,
		Losses,
		Runoff,
		GWFlow,
		GWElev,
		/// <summary>
		/// Separate enums number their members independently, so a shared name does not mean a
		/// shared value: TSS is 6 here, 5 in LinkVariableEnum and 6 in NodeVariableEnum.
		/// </summary>
		TSS,
		Lead,
	}

	public enum EventTimePeriodEnum
	{
		EventDependent,
		Daily,
		Monthly,
		Annual,
	}

	public enum LinkVariableEnum
	{
		Flow,
		Depth,
		Velocity,
		FroudeNo,
		Capacity,
		TSS,
		Lead,
	}

	public enum NodeVariableEnum
	{
		Depth,
		Head,
		Volume,
		LateralInflow,
		TotalInflow,
		Flooding,
		TSS,
		Lead,
	}

	/// <summary>
	/// Catchment is 0 and so is the default category; AirValve, the sixth member, is 5.
	/// </summary>
	public enum ObjectCategoryEnum
	{
		Catchment,
		Node,
		Link,
		Pump,
		System,
		AirValve,
	}

	public enum PlotPositionEnum
	{
		Frequency,
		Years,
		Months,
	}

	public enum PumpVariableEnum
	{
		Head,
		Discharge,
	}

	public enum ResultTypeEnum
	{
		Element,
		System,
	}

	/// <summary>
	/// MeanConcen through TotalLoad are 5 to 9, after the five general methods numbered 0 to 4.
	/// </summary>
	public enum StatisticMethodEnum
	{
		Mean,
		Peak,
		Total,
		Duration,
		InterEventTime,
		MeanConcen,
		PeakConcen,
		MeanLoad,
		PeakLoad,
		TotalLoad,
	}

	public enum SystemVariableEnum
	{
		Temperature,
		Precipitation,
		SnowDepth,
		Losses,
		Runoff,
		DWInflow,
		GWInflow,
		IIInflow,
		DirectInflow,
		TotalInflow,
		Flooding,
		Outflow,
		Storage,
	}
}
