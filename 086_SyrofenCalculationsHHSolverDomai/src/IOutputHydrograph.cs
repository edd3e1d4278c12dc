using Syrofen.Domain;
using Syrofen.Support.NumericalMethods;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IOutputHydrograph : IHydrograph
	{
		/// <summary>
		/// Tells which kind of time series this output hydrograph holds.
		/// </summary>
		TimeSeriesType TimeSeriesType { get; }
	}
}
