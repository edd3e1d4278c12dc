namespace Syrofen.Support.Units
{
	/// <summary> MassPerLengthUnit
	/// </summary>
	public enum MassPerLengthUnit 
	{
		/// <summary>
		/// Members start at 1; zero is not a valid unit.
		/// </summary>
		KilogramsPerMeter = 1,	
		PoundsPerFoot
	};
}
