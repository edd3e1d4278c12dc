/*
 * Holds the range of a channel rating table: the table type, the minimum, increment and maximum, a
 * tolerance, and an array of spot elevations whose length is fixed at construction.
 */
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels
{
	public class ChannelRatingTableRange : IChannelRatingTableRange
	{
		// ************************************************************************
		#region Autoproperties

		public RatingTableTypeEnum RatingtableType { get; set; }

		public double Minimum { get; set; }
		public double Increment { get; set; }
		public double Maximum { get; set; }

		public double Tolerance { get; set; }

		/// <summary>
		/// Only the array reference is fixed; callers fill its eleven elements in place.
		/// </summary>
		public double[] SpotElevations { get; private set; }

		#endregion

		// ************************************************************************
		#region Constructors

		public ChannelRatingTableRange()
		{
			SpotElevations = new double[11];  // Allocating for 10 + 1 RCC Spot Elevation after HB-1897
		}

		#endregion
	}
}
