/*
 * Rows of a channel rating table; Add builds one row from thirteen values.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannelRatingTable : IList<IChannelRatingTableRow>
	{
		/// <summary>
		/// Parameters follow IChannelRatingTableRow's property order; their names state feet,
		/// square feet, cfs and feet-per-second units.
		/// </summary>
		void Add(int segmentNumber, bool isTotalFlow, double elevationFt, double depthFt,
			double segmentN, double flowCFS, double avgVelocityFtPerSec, double velocityFtperSec,
			double flowAreaSqFt, double topWidthFt, double wettedPerimeterFt, double hydraulicDepthFt,
			double froudeNumber);
	}
}
