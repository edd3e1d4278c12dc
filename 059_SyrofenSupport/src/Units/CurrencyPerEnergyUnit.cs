namespace Syrofen.Support.Units
{
	/// <summary> CurrencyPerEnergyUnit
	/// </summary>
	public enum CurrencyPerEnergyUnit{
		/// <summary>
		/// Only one unit; the value 1 is its code.
		/// </summary>
		DollarsPerKiloWattHour = 1
	};
}
