/*
 * Describes a catchment whose runoff comes from a unit hydrograph method. It states how the area
 * is defined, how time of concentration is supplied and which method applies. Optional baseflow,
 * calculation increment and impervious-area settings sit in a separate options interface.
 */
#region Using Directives

using Syrofen.Domain.StormSewer;
using Syrofen.Domain;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IUnitHydrographCatchment : ICatchmentRunoff
	{
		AreaDefinitionTypeEnum AreaDefinitionType { get; }
		TCInputTypeEnum TcInputType { get; }
		ITimeOfConcentrationCollection TimeOfConcentration { get; }
		UnitHydrographMethodTypeEnum UnitHydrographMethod { get; }
		IUnitHydrographCatchmentAdvancedOptions AdvancedOptions { get; }
	}

	/// <summary>
	/// Reached through AdvancedOptions; BaseFlow and BaseflowHydrograph are separate members, one a
	/// single number and one a hydrograph.
	/// </summary>
	public interface IUnitHydrographCatchmentAdvancedOptions
	{
		double BaseFlow { get; }
		IHydrograph BaseflowHydrograph { get; }		
		double CalculationIncrement { get; }
		ICatchmentImperviousRunoff ImperviousArea { get; }
	}
}
