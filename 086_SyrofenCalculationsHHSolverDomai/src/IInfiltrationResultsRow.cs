using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IInfiltrationResultsRow
	{
		///<summary>
		///Gets the Elevation
		///</summary>
		/// <name>Elevation</name>
		/// <nunits label="Elevation" electric="Elevation" heat="Elevation" ></nunits>
		double Elevation{get;}

		///<summary>
		///Gets the Total Area
		///</summary>
		/// <name>TotalArea</name>
		/// <nunits label="Area" electric="Area" heat="Area" ></nunits>
		double TotalArea{get;}

		///<summary>
		///Gets the Total Infiltration
		///</summary>
		/// <name>Infiltration</name>
		/// <nunits label="FlowRate" electric="FlowRate" heat="FlowRate" ></nunits>
		double Infiltration{get;}
	}
}
