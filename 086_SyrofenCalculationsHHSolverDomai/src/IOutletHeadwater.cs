using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IOutletHeadwater : IHHElement, ITaggable
	{
		/// <summary>
		/// The headwater range runs from Minimum to Maximum by Increment; SpotElevations adds
		/// elevations at chosen points.
		/// </summary>
		double Minimum { get; }
		double Increment { get; }
		double Maximum { get; }
		double[] SpotElevations { get; }

		IDataHeader GetHeader();
	}
}
