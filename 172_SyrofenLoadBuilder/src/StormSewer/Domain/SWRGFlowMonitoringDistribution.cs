using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.StormSewer.Domain
{
	//========================================================================
	/// <summary>
	/// Represents the FlowMonitoring Area load building method.
	/// </summary>
	public class SWRGFlowMonitoringDistribution : FlowMonitoringDistributionBase
	{
		#region Methods

		//----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="SWRGFlowMonitoringDistribution"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="manager">The manager.</param>
		public SWRGFlowMonitoringDistribution(int id, Framework.Manager.IElementListManager manager)
			: base(id, manager)
		{
		}

		/// <summary>
		/// The engine type is written with its full namespace, which ties it to the Calculations
		/// namespace. A new engine is returned on every call, and the rest is inherited.
		/// </summary>
		protected override Syrofen.LoadBuilder.Calculations.FlowMonitoringDistributionEngineBase NewFlowMonitoringDistributionEngine()
		{
			return new Syrofen.LoadBuilder.Calculations.SWRGFlowMonitoringDistributionEngine();
		}

		#endregion
	}
}
