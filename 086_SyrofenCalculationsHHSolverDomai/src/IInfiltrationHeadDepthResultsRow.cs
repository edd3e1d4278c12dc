using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IInfiltrationHeadDepthResultsRow : IInfiltrationResultsRow
	{
		///<summary>
		///Gets the Lowest Elevation
		///</summary>
		/// <name>LowElevation</name>
		/// <nunits label="Elevation" electric="Elevation" heat="Elevation" ></nunits>
		double LowElevation { get; }

		///<summary>
		///Gets the Head
		///</summary>
		/// <name>Head</name>
		/// <nunits label="Linear" electric="Linear" heat="Linear" ></nunits>
		double Head { get; }

		///<summary>
		///Gets the Edge Area
		///</summary>
		/// <name>EdgeArea</name>
		/// <nunits label="Area" electric="Area" heat="Area" ></nunits>
		double EdgeArea { get; }

		///<summary>
		///Gets the Total Flow
		///</summary>
		/// <name>TotalFlow</name>
		/// <nunits label="Flow" electric="Flow" heat="Flow" ></nunits>
		double TotalFlow { get; }
	}

}
