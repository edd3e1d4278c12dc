namespace Syrofen.Support.Units
{
	/// <summary> LengthUnit
	/// </summary>
	public enum LengthUnit 
	{
		/// <summary>
		/// Members start at 1; zero is not a valid unit.
		/// </summary>
		Meters = 1,
		Kilometers,
		Centimeters,
		Millimeters,
		Feet,
		Mfeet,
		Millifeet,
		Inches,
		Yards,
      Miles,
		Decimeters,
		USSurveyFoot,
		// Units the i-model plug-in (130) maps to design-file units.
		Fathoms = 182,
		NauticalMiles = 183,
		// Hundreds of meters, a metric coordinate unit (141's design-sync export).
		Metersx100 = 384
	};
}
