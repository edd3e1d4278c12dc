/*
 * A list of channel rating table rows, presized by capacity, with an Add overload that builds each
 * ChannelRatingTableRow from its thirteen values.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.Channels
{
	public class ChannelRatingTable : List<IChannelRatingTableRow>, IChannelRatingTable
	{
		#region Constructor(s)
		/// <summary>
		/// Creates a new instance of the ChannelRatingTable class.
		/// </summary>
		public ChannelRatingTable(int capacity)
			: base(capacity)
		{ }
		#endregion

		#region Methods
		/// <summary>
		/// The arguments go to the row constructor in the same order. The inherited Add that takes
		/// a finished row still works alongside this one.
		/// </summary>
		public void Add(int segmentNumber, bool isTotalFlow, double elevationFt, double depthFt, double segmentN, double flowCFS, double avgVelocityFtPerSec, 
			double velocityFtperSec, double flowAreaSqFt, double topWidthFt, double wettedPerimeterFt, double hydraulicDepthFt, double froudeNumber)
		{
			base.Add(new ChannelRatingTableRow(segmentNumber, isTotalFlow, elevationFt, depthFt, segmentN, flowCFS, avgVelocityFtPerSec, velocityFtperSec,
				flowAreaSqFt, topWidthFt, wettedPerimeterFt, hydraulicDepthFt, froudeNumber));
		}
		#endregion
	}
}
