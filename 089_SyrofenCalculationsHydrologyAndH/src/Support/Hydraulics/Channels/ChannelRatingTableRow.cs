using System.Diagnostics;
using Syrofen.Calculations.HHSolver.Domain;
namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.Channels
{
	/// <summary>
	/// Row of rating table data.
	/// </summary>
	[DebuggerDisplay("{SegmentNumber}; {IsTotalFlow}; {Elevation}; {TopWidth}; {WettedPerimeter}")]
	public class ChannelRatingTableRow : IChannelRatingTableRow
	{
		#region Constructor(s)
		/// <summary>
		/// Creates a new instance of the ChannelRatingTableRow class.
		/// </summary>
		public ChannelRatingTableRow(int segmentNumber, bool isTotalFlow, double elevationFt, double depthFt, double segmentN, double flowCFS, double avgVelocityFtPerSec, double velocityFtperSec, double flowAreaSqFt, double topWidthFt, double wettedPerimeterFt, double hydraulicDepthFt, double froudeNumber)
		{
			// Values are copied as given; the Ft, CFS and FtPerSec suffixes on the parameters
			// record the units expected, and nothing here converts or checks them.
			SegmentNumber = segmentNumber;
			IsTotalFlow = isTotalFlow;
			Elevation = elevationFt;
			Depth = depthFt;
			SegmentN = segmentN;
			Flow = flowCFS;
			AverageVelocity = avgVelocityFtPerSec;
			Velocity = velocityFtperSec;
			FlowArea = flowAreaSqFt;
			TopWidth = topWidthFt;
			WettedPerimeter = wettedPerimeterFt;
			HydraulicDepth = hydraulicDepthFt;
			FroudeNumber = froudeNumber;
		}
		#endregion

		#region Interface Implementation
		/// <summary>
		/// Gets the segment number of this row.
		/// </summary>
		public int SegmentNumber { get; private set; }

		/// <summary>
		/// Gets a value indicating whether or not this row presents a conveyance calculated 
		/// using total flow.
		/// </summary>
		public bool IsTotalFlow { get; private set; }

		/// <summary>
		/// Gets the elevation of the segment at the given depth.
		/// </summary>
		public double Elevation { get; private set; }

		/// <summary>
		/// Gets the depth for the given segment.
		/// </summary>
		public double Depth { get; private set; }

		/// <summary>
		/// Gets the segments N value at the given depth.
		/// </summary>
		public double SegmentN { get; private set; }

		/// <summary>
		/// Gets the total flow for the segment at the given depth.
		/// </summary>
		public double Flow { get; private set; }

		/// <summary>
		/// Gets the average velocity for the segment at the given depth.
		/// </summary>
		public double AverageVelocity { get; private set; }

		/// <summary>
		/// Gets the velocity for the segment at the given depth.
		/// </summary>
		public double Velocity { get; private set; }

		/// <summary>
		/// Gets the flow area for the segment at the given depth.
		/// </summary>
		/// <remarks>
		/// This is the flow area for the segment not the total flow area for the 
		/// cross section.
		/// </remarks>
		public double FlowArea { get; private set; }

		/// <summary>
		/// Gets the top width for the segment at the given depth.
		/// </summary>
		/// <remarks>
		/// This is the top width for the segment not the total top width for the 
		/// cross section.
		/// </remarks>
		public double TopWidth { get; private set; }

		/// <summary>
		/// Gets the wetted perimeter for the segment at the given depth.
		/// </summary>
		/// <remarks>
		/// This is the wetted perimeter for the segment not the total wetted  
		/// perimeter for the cross section.
		/// </remarks>
		public double WettedPerimeter { get; private set; }

		/// <summary>
		/// Gets the hydraulic depth for the segment at the given depth.
		/// </summary>
		public double HydraulicDepth { get; private set; }

		/// <summary>
		/// Gets the Froude Number for the segment at the given depth.
		/// </summary>
		public double FroudeNumber { get; private set; }
		#endregion
	}
}
