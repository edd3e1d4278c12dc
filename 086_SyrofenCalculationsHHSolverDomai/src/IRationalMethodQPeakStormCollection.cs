using System.Collections.Generic;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IRationalMethodQPeakStormCollection: IList<IRationalMethodQPeakStorm>
	{
		/// <summary>
		/// The overload without cAdjustment leaves the adjustment to the implementation.
		/// </summary>
		void Add( IIDFRainfallTimeSeries rainfallCurve );
		void Add( IIDFRainfallTimeSeries rainfallCurve, double cAdjustment );
	}

}
