namespace Syrofen.Domain.StormSewer.Support.Components.Rainfall
{
	/// <summary>
	/// The kinds of storm a storm event (a row of a storm event group's StormEventsCollection) stores
	/// in its StormEventType field, as 202's UK standard storm initializer writes them. A synthetic
	/// storm is one computed from its IDF table (the IDFCurve rows of durations and intensities):
	/// the IDF kind (2) under which the storm event library and the rainfall loader read a storm's
	/// StormEventType.
	/// </summary>
	public static class StormEventTypes
	{
		public const int Synthetic = 2;
	}
}
