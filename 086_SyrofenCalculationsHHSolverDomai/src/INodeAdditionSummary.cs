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
	public interface INodeAdditionSummary
	{
		///<summary>
		///Gets the Database ID of the Upstream Link
		///</summary>
		/// <name>UpstreamLinkId</name>
		/// <nunits label="Linear" electric="Linear" heat="Linear" ></nunits>
		int UpstreamLinkId { get; }
	
		///<summary>
		///Gets the Database ID of the Upstream Node
		///</summary>
		/// <name>UpstreamNodeId</name>
		/// <nunits label="Time" electric="Time" heat="Time" ></nunits>
		int UpstreamNodeId { get; }
	}

}
