/*
 * Extends the shared executive summary with link details: link type, location type, end point ID
 * and node direction, all read-only after construction.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Network
{
	public class LinkExecutiveSummary : ExecutiveSummaryBase, ILinkExecutiveSummary
	{
		#region Constructor

		public LinkExecutiveSummary(int id, double Vh, TruncationType truncate, double peakTime, double peakFlow,
			LinkType linkType, LinkLocationType location, int endPointID, NodeDirection direction)
			: base(id, Vh, truncate, peakTime, peakFlow)
		{
			LinkType = linkType;
			LocationType = location;
			EndPointID = endPointID;
			NodeDirection = direction;
		}

		#endregion

		#region Properties

		public LinkType LinkType { get; private set; }
		public LinkLocationType LocationType { get; private set; }
		public int EndPointID { get; private set; }
		public NodeDirection NodeDirection { get; private set; }

		#endregion
	}
}
