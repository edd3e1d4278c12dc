/*
 * Describes one flow into a node: its inflow type, element ID, volume, peak time and peak flow,
 * set once and read-only.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Network.Nodes
{
	public class NodeFlowSummary : INodeFlowSummary
	{
		#region Constructor

		/// <summary>
		/// Vh, Tp and Qp map to Volume, PeakTime and PeakFlow respectively.
		/// </summary>
		public NodeFlowSummary(InflowType inflowType, int elementId, double Vh, double Tp, double Qp)
		{
			InflowType = inflowType;
			ElementId = elementId;
			Volume = Vh;
			PeakTime = Tp;
			PeakFlow = Qp;
		}

		#endregion

		#region Properties

		public InflowType InflowType { get; private set; }
		public int ElementId { get; private set; }
		public double Volume { get; private set; }
		public double PeakTime { get; private set; }
		public double PeakFlow { get; private set; }

		#endregion
	}
}
