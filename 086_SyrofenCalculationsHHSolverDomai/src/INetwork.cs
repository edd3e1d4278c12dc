/*
 * Describes a network element that holds its links and nodes, looks them up by ID and type, and
 * carries the time-step, tolerance and storage settings that a run reads.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetwork : IHHElement
	{
		IList<INetworkLink> Links { get; }
		IList<INetworkNode> Nodes { get; }

		/// <summary>
		/// Finds a link by the IDs of its upstream and downstream nodes together with its link
		/// type.
		/// </summary>
		INetworkLink Link( int upstreamNodeID, int downstreamNodeID, LinkType linkType );
		INetworkNode Node( int id, NodeType nodeType );


		double tHYGstep { get; set; }
		bool StoreHydrographs { get; set; }
		double ICPRtimeStart { get; set; }
		double ICPRtimeStep { get; set; }
		double ICPRtimeEnd { get; set; }
		double ICPRtolE { get; set; }
		double ICPRtolQ { get; set; }
		double ICPRtolQmax { get; set; }
		int ICPRloops { get; set; }
		double MinimumTc { get; set; }
		bool UseTruncation { get; set; }
		bool StoreNetworkSummary { get; set; }

		IDataHeader FormHYGout { get; }
	}
}
