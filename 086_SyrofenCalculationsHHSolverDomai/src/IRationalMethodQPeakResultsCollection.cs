using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IRationalMethodQPeakResultsCollection : System.Collections.Generic.IList<IRationalMethodQPeakResult>
	{
		/// <summary>
		/// The arguments follow the order of the IRationalMethodQPeakResult properties.
		/// </summary>
		void Add( double frequency, double ccoefficient, double cadjustment, double cfinal, double intensity, double area, double flow );
	}
}
