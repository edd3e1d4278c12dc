namespace Syrofen.Support.Units
	{
	/// <summary>
	/// Summary description for InfiltrationPerUnitDepth.
	/// </summary>
	public enum InfiltrationPerUnitDepth
		{
		/// <summary>
		/// Members start at 1; zero is not a valid unit.
		/// </summary>
		InchesPerHourPerFeetToKexp=1,
		CentimeterPerHourPerMeterToKexp
		}
	}
