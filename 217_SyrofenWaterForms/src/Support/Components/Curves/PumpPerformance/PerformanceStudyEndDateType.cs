namespace Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance
{
	/// <summary>
	/// How a pump performance study's period ends, as its EndDateType field holds it: a number of
	/// days after (or before) the initial date and time, or an end date and time of its own.
	/// </summary>
	public enum PerformanceStudyEndDateType
	{
		DaysAhead = 0,
		Date = 1
	}
}
