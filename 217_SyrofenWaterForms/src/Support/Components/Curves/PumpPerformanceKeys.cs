/*
 * Collects the string keys and choice enums for pump performance studies. Each column caption is
 * its column name with a PerformanceStudy_ prefix, such as PerformanceStudy_Flow for Flow. The
 * field name constants are used to look fields up, as the system head curve collection does with
 * SystemHeadCurveTimes_IsSelected. PumpCurve, PlotTimeMode and PumpPerformanceDateType choose
 * which curves are plotted, at which times, and how the study end is given.
 */
namespace Syrofen.Water.Forms.Support.Components.Curves
{
	#region Using Directives


	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Manager;
	using Syrofen.Support.Support;
	using Syrofen.Domain.LibraryObjects;
	using Syrofen.Support.Units;
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects.Water;

	#endregion

	public struct PerformanceStudyColumnCaptions
	{
		public const string TimeStamp = "PerformanceStudy_TimeStamp";
		public const string Flow = "PerformanceStudy_Flow";
		public const string SuctionPressure = "PerformanceStudy_SuctionPressure";
		public const string DischargePressure = "PerformanceStudy_DischargePressure";
		public const string SuctionLevel = "PerformanceStudy_SuctionLevel";
		public const string DischargeLevel = "PerformanceStudy_DischargeLevel";
		public const string Head = "PerformanceStudy_Head";
		public const string InputPower = "PerformanceStudy_InputPower";
		public const string WaterPower = "PerformanceStudy_WaterPower";
		public const string Efficiency = "PerformanceStudy_Efficiency";
	}

	public struct PerformanceStudyColumnNames
	{
		/// <summary>
		/// Names are listed in a different order from the captions, with suction level before
		/// discharge pressure, so pair them by name, not by position.
		/// </summary>
		public const string TimeStamp = "TimeStamp";
		public const string Flow = "Flow";
		public const string SuctionPressure = "SuctionPressure";
		public const string SuctionLevel = "SuctionLevel";
		public const string DischargePressure = "DischargePressure";
		public const string DischargeLevel = "DischargeLevel";
		public const string Head = "Head";
		public const string InputPower = "InputPower";
		public const string WaterPower = "WaterPower";
		public const string Efficiency = "Efficiency";
	}

	public struct PerformanceStudyFieldNames
	{
		public const string PerformanceStudy_IncludeSystemHeadCurves = "PerformanceStudy_IncludeSystemHeadCurves";

		public const string PerformanceStudy_SpecifyVerticalAxisLimits = "PerformanceStudy_SpecifyVerticalAxisLimits";

		public const string PerformanceStudy_MinimumSystemHead = "PerformanceStudy_MinimumSystemHead";
		public const string PerformanceStudy_MaximumSystemHead = "PerformanceStudy_MaximumSystemHead";

		/// <summary>
		/// SystemHeadCurveTimes names the collection, and the _Time and _IsSelected names are
		/// fields of its rows. Report counts keep rows whose IsSelected is true.
		/// </summary>
		public const string SystemHeadCurveTimes = "SystemHeadCurveTimes";
		public const string SystemHeadCurveTimesCount = "SystemHeadCurveTimesCount";
		public const string SystemHeadCurveTimes_Time = "SystemHeadCurveTimes_Time";
		public const string SystemHeadCurveTimes_IsSelected = "SystemHeadCurveTimes_IsSelected";

		public const string PerformanceStudy_NumberOfIntervals = "PerformanceStudy_NumberOfIntervals";
		public const string EndDateType = "EndDateType";
		public const string DateType_Date = "DateType_Date";
		public const string DateType_Time = "DateType_Time";
	}

	/// <summary>
	/// Contains items for displaying pump curves on a chart
	/// </summary>
	public enum PumpCurve
	{
		Head,
		Efficiency,
		Both,
		None
	}

	public enum PlotTimeMode
	{
		CurrentTime,
		SelectedTimes,
		// A plot of the curve at no particular time (the curve plot viewer's title names no time for it).
		AnyTime
	}

	public enum PumpPerformanceDateType
	{
		/// <summary>
		/// The explicit values 0 and 1 fix how each choice is stored as an integer.
		/// </summary>
		DaysAhead = 0,
		EndDateTime = 1
	}
}
