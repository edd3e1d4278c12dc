/*
 * One read-only row of a channel rating table, matching IChannelRatingTable.Add argument for
 * argument.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannelRatingTableRow
	{
		int SegmentNumber { get; }
		bool IsTotalFlow { get; }
		double Elevation { get; }
		double Depth { get; }
		double SegmentN { get; }
		double Flow { get; }
		double AverageVelocity { get; }
		double Velocity { get; }
		double FlowArea { get; }
		double TopWidth { get; }
		double WettedPerimeter { get; }
		double HydraulicDepth { get; }
		/// <summary>
		/// FroudeNumber is dimensionless; the other values carry the units named in Add.
		/// </summary>
		double FroudeNumber { get; }
	}
}
