/*
 * Runs one calculation end to end for a header. It gets a data loader from the engine's reader and
 * reads the element, then asks the factory for the engine's current calculation type for a
 * calculator. It runs that calculator and stores the result on the engine. A null anywhere along
 * that chain ends the method silently, with nothing stored.
 */
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	///-----------------------------------------------------------------------------
	///
	/// <summary>Summary description for GenericCalculator.</summary>
	///
	/// <remarks>
	///		<c>25 FEB 05</c>
	/// </remarks>
	///-----------------------------------------------------------------------------
	public class GenericCalculator : HHCalculatorBase
	{
		public GenericCalculator()
		{}

		#region Public override methods implementation ================================
		
		public override void Calculate(IDataHeader header, CalcDataType InputData)
		{
			IHHDataLoader dataLoader = Engine.Current.DataReader.GetDataLoader(header);
			
			if (dataLoader != null)
			{
				IHHElement element = dataLoader.ReadData();

				if (element != null)
				{
					// The factory is chosen by Engine.Current.CurrentCalculationType, not by the
					// header, so that engine state must be set before this call.
					ICalculatorFactory calculatorFactory = CalculatorFactory.NewCalculatorFactory(Engine.Current.CurrentCalculationType);			
					if (calculatorFactory != null)
					{
						IHHCalculator calculator = calculatorFactory.NewCalculator(header);
						if (calculator != null)
						{
							IHHOutputElement result = calculator.Calculate(header.GetKey(),header, element, InputData);					

							Engine.Current.StoreResults(result);
						}
					}
				}
			}
		}

		#endregion
	} // End GenericCalculator
} // End Syrofen.Calculations.HHSolver.Calculators
