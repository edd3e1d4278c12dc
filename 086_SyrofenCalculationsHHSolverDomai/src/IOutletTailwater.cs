/*
 * Describes how an outlet's tailwater is set: a type, a constant value or a downstream channel
 * with invert and slope, a minimum-increment-maximum range or spot elevations, and iteration
 * tolerances.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IOutletTailwater : ITaggable
	{
		TailwaterTypeEnum TailwaterType { get; }
		double ConstantTailwater { get; }
		IDataHeader DownstreamChannel { get; }
		double ChannelInvert { get; }
		double ChannelSlope { get; }
		double Minimum { get; }
		double Increment { get; }
		double Maximum { get; }
		double[] SpotElevations { get; }
		bool StoreEQTW { get; }
		IDataHeader EQTW { get; }

		IDataHeader ElevationFlowAreaChannel { get; }
		IDataHeader ElevationFlowChannel { get; } 

		/// <summary>
		/// Holds the iteration limit and the minimum and maximum tolerances for tailwater,
		/// headwater and flow.
		/// </summary>
		IOutletTailwaterTolerances Tolerances { get;}

		IDataHeader GetHeader();
	}
}
