/*
 * A station and elevation point with public setters, used as the item type of
 * IrregularChannelCollection. DebuggerDisplay shows both values on one line in the debugger.
 */
using System.Diagnostics;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels
{
	[DebuggerDisplay("Station: {Station}; Elevation: {Elevation}")]
	public class StationElevation : IStationElevation
	{
		#region IStationElevation Members

		public double Station { get; set; }
		public double Elevation { get; set; }

		#endregion

		// ************************************************************************
		#region Constructors

		public StationElevation(double station, double elevation)
		{
			Station = station;
			Elevation = elevation;
		}

		#endregion
	}
}
