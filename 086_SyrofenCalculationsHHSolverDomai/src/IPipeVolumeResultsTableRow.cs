
namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IPipeVolumeResultsTableRow
	{

		// ***REMEMBER!  If you change some of these properties, change the corresponding attribute in PipeVolumeResultsTableRow!  The two MUST match.

		///<summary>
		///Gets the water surface elevation
		///</summary>
		/// <name>Elevation</name>
		/// <nunits label="Elevation" electric="Elevation" heat="Elevation" ></nunits>
		double Elevation { get; }

		///<summary>
		///Gets the Perpendicular(partially full) Depth of Downstream pipe associated with the elevation.
		///</summary>
		/// <name>PerpendicularDownstreamDepth</name>
		/// <nunits label="Linear" electric="Linear" heat="Linear" ></nunits>
		double PerpendicularDownstreamDepth { get; }

		///<summary>
		///Gets the Perpendicular(partially full) Area of Downstream pipe associated with the elevation.
		///</summary>
		/// <name>PerpendicularDownstreamArea</name>
		/// <nunits label="Area" electric="Area" heat="Area" ></nunits>
		double PerpendicularDownstreamArea { get; }

		///<summary>
		///Gets the Wetted Length of Arch pipe associated with the elevation.
		///</summary>
		/// <name>WettedLength</name>
		/// <nunits label="Length_Large" electric="Length_Large" heat="Length_Large" ></nunits>
		double WettedLength { get; }

		///<summary>
		///Gets the Filled Length Portion of Arch pipe associated with the elevation.
		///</summary>
		/// <name>FilledLength</name>
		/// <nunits label="Length_Large" electric="Length_Large" heat="Length_Large" ></nunits>
		double FilledLength { get; }

		///<summary>
		///Gets the Perpendicular(partially full) Depth of Upstream pipe associated with the elevation.
		///</summary>
		/// <name>PerpendicularUpstreamDepth</name>
		/// <nunits label="Linear" electric="Linear" heat="Linear" ></nunits>
		double PerpendicularUpstreamDepth { get; }

		///<summary>
		///Gets the Perpendicular(partially full) Area of Upstream pipe associated with the elevation.
		///</summary>
		/// <name>PerpendicularUpstreamArea</name>
		/// <nunits label="Area" electric="Area" heat="Area" ></nunits>
		double PerpendicularUpstreamArea { get; }

		///<summary>
		///Gets the Total Volume associated with the elevation.
		///</summary>
		/// <name>TotalVolume</name>
		/// <nunits label="Volume" electric="Volume" heat="Volume" ></nunits>
		double TotalVolume { get; }

		///<summary>
		///Gets the Total Infiltration Area associated with the elevation.
		///</summary>
		/// <name>InfiltrationArea</name>
		/// <nunits label="Area" electric="Area" heat="Area" ></nunits>
		double InfiltrationArea { get; }
	}
}
