using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain {
	/// <summary>
	/// Interface definition for a time area subarea.
	/// </summary>
  public interface ITimeAreaSubarea : ISubarea
	{
		/// <summary>
		/// Gets the runoff coefficient for the subarea.
		/// </summary>
		/// <value>The runoff coefficient.</value>
		double RunoffCoefficient{get;}
	}
}
