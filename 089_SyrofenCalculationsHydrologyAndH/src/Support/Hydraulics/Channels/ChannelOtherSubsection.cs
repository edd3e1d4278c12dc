using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.Channels
{
	/// <summary>
	/// A channel other section is a subsection with roughness coefficients
	/// that vary along a cross section's profile.
	/// </summary>
	public class ChannelOtherSubsection : IChannelOtherSubsection
	{
		/// <summary>
		/// Creates a new instance of the ChannelOtherSubsection class.
		/// </summary>
		/// <param name="elevation"></param>
		/// <param name="n">Number</param>
		/// <param name="zone">Zone Number</param>
		public ChannelOtherSubsection(double elevation, double n, double zone)
		{
			// Values are stored as given, with no range checks, so Zone stays a double even though
			// it names a zone number.
			Elevation = elevation;
			N = n;
			Zone = zone;
		}

		#region IChannelOtherSubsection Members

		/// <summary>
		/// Gets the invert Elevation of the channel subsection.
		/// </summary>
		public double Elevation { get; private set; }

		/// <summary>
		/// Gets the n number of the channel subsection.
		/// </summary>
		public double N { get; private set; }

		/// <summary>
		/// Gets the zone number of the channel subsection.
		/// </summary>
		public double Zone { get; private set; }

		#endregion
	}
}
