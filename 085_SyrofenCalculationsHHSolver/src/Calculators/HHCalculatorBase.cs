using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	///-------------------------------------------------------------------------
	///
	/// <summary></summary>
	///
	/// <remarks>
	///		<c>09 JUN 04</c>
	/// </remarks>
	///-------------------------------------------------------------------------
	public abstract class HHCalculatorBase : IHHCalculator
	{
		/// <summary>
		/// Every overload is an empty default. Subclasses override only the form they use, and
		/// calls to the others do nothing or return null.
		/// </summary>
		public HHCalculatorBase() {}

		/// <summary>
		/// Calculates with a uid, dataheader, and element, returns an IHHOutputElement
		/// </summary>
		/// <param name="uid"></param>
		/// <param name="dataHeader"></param>
		/// <param name="element"></param>
		/// <param name="args">arguments with CalcDataType to indicate whether input/output data has changed</param>
		/// <returns>Syrofen.Calculations.HHSolver.Domain.IHHOutputElement</returns>
		[ExcludeFromCodeCoverage]
		public virtual IHHOutputElement Calculate(object uid, IDataHeader dataHeader, IHHElement element, params object[] args)
		{
			// Returns null when not overridden; callers that pass this result on must allow for
			// null.
			return null;
		}

		/// <summary>
		/// Calculates on a parameter array.
		/// </summary>
		/// <param name="args"></param>
		[ExcludeFromCodeCoverage]
		public virtual void Calculate(params object[] args)
		{}

		/// <summary>
		/// Calculates with just a data header, no IHHOutputElement is returned.
		/// </summary>
		/// <param name="header"></param>
		/// <param name="InputData">CalcDataType to indicate whether input/output data has changed</param>
		[ExcludeFromCodeCoverage]
		public virtual void Calculate(IDataHeader header, CalcDataType InputData)
		{}
	} // End HHCalculatorBase
} // End Syrofen.Calculations.HHSolver.Calculators
