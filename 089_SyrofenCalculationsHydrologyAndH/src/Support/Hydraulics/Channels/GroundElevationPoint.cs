using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.Channels
{
	/// <summary>
	/// A ground elevation point in a Ground Elevation Table.
	/// </summary>
	public class GroundElevationPoint : IGroundElevationPoint
	{
		#region Constructor(s)
		/// <summary>
		/// Creates a new instance of the GroundElevationPoint class.
		/// </summary>
		public GroundElevationPoint(double distance, double depth, double elevation)
		{
			// Stores the point as given; Depth and Elevation are taken independently, so nothing
			// ties one to the other.
			Distance = distance;
			Depth = depth;
			Elevation = elevation;
		}
		#endregion

		#region Interface Implementation
		/// <summary>
		/// Gets the distance from the start of the channel.
		/// </summary>
		public double Distance { get; private set; }

		/// <summary>
		/// Gets the depth of the ground elevation table.
		/// </summary>
		public double Depth { get; private set; }

		/// <summary>
		/// Gets the full elevation of the ground elevation table.
		/// </summary>
		public double Elevation { get; private set; }
		#endregion
	}
}
