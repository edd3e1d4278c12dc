/*
 * Lists energy units numbered from 1, with joules, kilojoules and kilowatt hours first.
 */
namespace Syrofen.Support.Units
{
	/// <summary> EnergyUnit
	/// </summary>
	public enum EnergyUnit 
	{
		Joules = 1,
		KiloJoules,	
		KiloWattHours,
      FootPoundals,
      MegaJoules,
      GigaJoules,
      WattSeconds,
      MegaWattHours,
      GigaWattHours
	};
}
