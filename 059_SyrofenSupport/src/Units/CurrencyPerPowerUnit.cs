/*
 * Lists currency-per-power units, per kilowatt and per horsepower, numbered from 1.
 */
namespace Syrofen.Support.Units
{
	/// <summary> CurrencyPerPowerUnit
	/// </summary>
	public enum CurrencyPerPowerUnit{
		DollarsPerKiloWatt = 1, DollarsPerHorsePower
	};
}
