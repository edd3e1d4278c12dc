using Syrofen.Support.Support;
using Syrofen.Domain;
using System.Xml.Serialization;
using Syrofen.Calculations.Support;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INodeFlowSummary
	{
		/// <summary>
		/// InflowType together with ElementId names the source of the inflow.
		/// </summary>
		InflowType InflowType{ get; }

		/// <summary>
		/// Database id of the element that supplied this inflow.
		/// </summary>
		int ElementId { get; }

		/// <summary>
		/// Gets the total volume of runoff in cubic feet.
		/// </summary>
		/// <nunits label="Volume" electric="Volume" heat="Volume"></nunits>
		double Volume { get; }

		/// <summary>
		/// Gets the time at which the peak flow rate occurs.
		/// </summary>
		/// <nunits label="Time" electric="Time" heat="Time"></nunits>
		double PeakTime { get; }

		/// <summary>
		/// Gets the maximum flow rate.
		/// </summary>
		/// <nunits label="FlowRate" electric="Flow" heat="Flow"></nunits>
		double PeakFlow { get; }
	}

}
