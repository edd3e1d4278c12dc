/*
 * Chooses a network calculator from the header's FormType. Pond and reach forms get their own
 * routing calculators, and every other form type falls back to the general NetworkCalculator.
 */
using Syrofen.Calculations.HHSolver.Calculators.Network;
using Syrofen.Calculations.HHSolver.Calculators.Network.Hydraulics.Reaches;
using Syrofen.Calculations.HHSolver.Calculators.Network.Nodes;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	///-----------------------------------------------------------------------------
	///
	/// <summary>Summary description for NetworkCalculatorFactory.</summary>
	///
	/// <remarks>
	///		<c>10/7/2005 3:44:02 PM</c>
	/// </remarks>
	///-----------------------------------------------------------------------------
	public class NetworkCalculatorFactory : CalculatorFactoryBase
	{
		public NetworkCalculatorFactory()
		{}

		#region Public override methods - CalculatorFactoryBase implementation ========

		public override IHHCalculator NewCalculator(IDataHeader header)
		{
			IHHCalculator calculator = null;

			// Because of the default case, this switch never leaves the calculator null. For
			// example, FRMLINKREACH gets a ReachRouteCalculator, while any form type other than
			// the two listed gets a NetworkCalculator.
			switch (header.FormType)
			{
				case DataType.FRMNODEPOND:
					calculator = new PondRouteCalculator();
					break;
				case DataType.FRMLINKREACH:
					calculator = new ReachRouteCalculator();
					break;
				default:
					calculator = new NetworkCalculator();
					break;
			}

			return calculator;
		}
		
		#endregion
	} // End NetworkCalculatorFactory
} // Syrofen.Calculations.HHSolver.Calculators
