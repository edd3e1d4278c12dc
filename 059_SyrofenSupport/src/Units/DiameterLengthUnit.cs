/*
 * Lists units that pair a diameter unit with a length unit, such as inch-miles, numbered from 1.
 */
namespace Syrofen.Support.Units
{
	/// <summary> DiameterLengthUnit
	/// </summary>
	public enum DiameterLengthUnit {
		InchMiles=1,
		InchFeet,
		FootMiles,
		FootFeet,
		MillimeterMeters,
		MillimeterKilometers,
		MeterMeters,
		MeterKilometer,
      InchMeters,
      MillimeterMiles
	};
}
