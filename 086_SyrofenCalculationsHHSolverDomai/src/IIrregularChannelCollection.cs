using System;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IIrregularChannelCollection : IUnitizedSeries<IStationElevation>, ITxyTable
	{
		/// <summary>
		/// Adds one station and elevation point to the cross section.
		/// </summary>
		void Add( double station, double elevation );
		/// <summary>
		/// Convert the Irregular Section Collection to two sequential arrays of X and Y values in units of Feet.
		/// </summary>
		/// <param name="stations">output stations(x values) in units of feet.</param>
		/// <param name="elevations">output elevations(y values) in units of feet.</param>
		void ToArray( out double[] stations, out double[] elevations );
	}

}
