using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Calculations.SewerCAD;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.StormSewer.Domain
{
	//========================================================================
	/// <summary>
	/// Represents the FlowMonitoring Area load building method.
	/// </summary>
	public class SWRCFlowMonitoringDistribution : FlowMonitoringDistributionBase
	{
		#region Methods

		//----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="SWRCFlowMonitoringDistribution"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="manager">The manager.</param>
		public SWRCFlowMonitoringDistribution(int id, Framework.Manager.IElementListManager manager)
			: base(id, manager)
		{
		}

		/// <summary>
		/// Only the engine type differs from the other product's variant. Layers, fields,
		/// persistence and validation are all inherited unchanged from
		/// FlowMonitoringDistributionBase.
		/// </summary>
		protected override Syrofen.LoadBuilder.Calculations.FlowMonitoringDistributionEngineBase NewFlowMonitoringDistributionEngine()
		{
			return new SWRFlowMonitoringDistributionEngine();
		}

		#endregion
	}
}
