/*
 * Lists area units from 1, metric ones first, then imperial ones ending at square miles.
 */
namespace Syrofen.Support.Units
{
	public enum AreaUnit
		{
		SquareMillimeters = 1,
		SquareCentimeters,
		SquareMeters,
		Hectares,
		SquareKilometers,
      SquareInches,
		SquareFeet,
      ThousandSquareFeet,
		SquareYards,
	   Acres,
	   SquareMiles
		};
}
