/*
 * Lists per-person flow units, gallons or liters per day, from 1.
 */
namespace Syrofen.Support.Units
{
	/// <summary> FlowPerCapitaUnit
	/// </summary>
	public enum FlowPerCapitaUnit
	{
		GPDPerCapita = 1,	
		LitersPerCapitaPerDay		
	};
}
