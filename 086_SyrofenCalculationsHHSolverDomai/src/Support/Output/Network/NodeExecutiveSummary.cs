/*
 * Extends the shared executive summary with node details: node type, direction, return event,
 * maximum water surface elevation and maximum pond storage, each read-only once built.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Network
{
	public class NodeExecutiveSummary : ExecutiveSummaryBase, INodeExecutiveSummary
	{
		#region Constructor

		public NodeExecutiveSummary(int id, double Vh, TruncationType truncate, double peakTime, double peakFlow,
			NodeType nodeType, NodeDirection direction, double returnEvent, double maxWSElev, double maxStorage)
			: base(id, Vh, truncate, peakTime, peakFlow)
		{
			NodeType = nodeType;
			Direction = direction;
			ReturnEvent = returnEvent;
			MaximumWaterSurfaceElevation = maxWSElev;
			MaximumPondStorage = maxStorage;
		}

		#endregion

		#region Properties

		public NodeType NodeType { get; private set; }
		public NodeDirection Direction { get; private set; }
		public double ReturnEvent { get; private set; }
		public double MaximumWaterSurfaceElevation { get; private set; }
		public double MaximumPondStorage { get; private set; }

		#endregion
	}
}
