using System;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IRainfallCurve : IUnitizedXYSeries<Point>
	{
		/// <summary>
		/// Guid identifying the rainfall curve.
		/// </summary>
		Guid Guid {get; set;}

		/// <summary>
		/// Gets the Storm Event Group Type.
		/// </summary>
		StormEventGroupTypeEnum StormEventGroupType {get; set;}

		/// <summary>
		/// Gets the Storm Event Depth Type.
		/// </summary>
		StormEventDepthTypeEnum StormEventDepthType {get; set;}

		/// <summary>
		/// Gets the Climate Multiplier.
		/// </summary>
		double ClimateMultiplier {get; set;}

		/// <summary>
		/// Gets the return period of the rainfall table.
		/// </summary>
		double ReturnPeriod {get; set;}
	}
}
