using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INodeExecutiveSummary : IExecutiveSummary
	{
		///<summary>
		///Gets the type of the node
		///</summary>
		/// <name>NodeType</name>
		/// <nunits label="NodeType" electric="NodeType" heat="NodeType" ></nunits>
		NodeType NodeType{ get; }

		///<summary>
		///Gets the node direction.
		///</summary>
		/// <name>Direction</name>
		/// <nunits label="NodeDirection" electric="NodeDirection" heat="NodeDirection" ></nunits>
		NodeDirection Direction { get; }

		///<summary>
		///Gets the return event of the node.
		///</summary>
		/// <name>ReturnEvent</name>
		/// <nunits label="Rainfall_Return_Period" electric="Rainfall_Return_Period" heat="Rainfall_Return_Period" ></nunits>
		double ReturnEvent{ get; }

		///<summary>
		///Gets the maximum water surface elevation of the node.
		///</summary>
		/// <name>MaximumWaterSurfaceElevation</name>
		/// <nunits label="Elevation" electric="Elevation" heat="Elevation" ></nunits>
		double MaximumWaterSurfaceElevation{ get; }

		///<summary>
		///Gets the maximum pond storage of the node.
		///</summary>
		/// <name>MaximumPondStorage</name>
		/// <nunits label="Volume" electric="Volume" heat="Volume" ></nunits>
		double MaximumPondStorage{ get; }
	}

}
