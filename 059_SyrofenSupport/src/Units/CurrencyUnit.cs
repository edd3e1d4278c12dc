/*
 * Lists currency scales from the base currency up through kilo, mega and giga.
 */
namespace Syrofen.Support.Units
{
	/// <summary> CurrencyUnit
	/// </summary>
	public enum CurrencyUnit 
	{
		BaseCurrency = 1,
		KiloCurrency,
		MegaCurrency,
		GigaCurrency
	};
}
