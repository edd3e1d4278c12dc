namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	/// <summary>
	/// The months of an RTK unit hydrograph set's monthly override list, by the list position the
	/// water-quality node adapter reads them at.
	/// </summary>
	public enum MonthsEnum
	{
		JAN,
		FEB,
		MAR,
		APR,
		MAY,
		JUN,
		JUL,
		AUG,
		SEP,
		OCT,
		NOV,
		DEC
	}
}
