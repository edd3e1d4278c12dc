using System.Collections;
using System.Collections.Generic;

namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	/// Shares the flow of each flow boundary polygon among the nodes of the service areas that
	/// overlap it, in proportion to a weight that each service area has inside the boundary, per
	/// demand type. A boundary whose service areas weigh nothing gives its flow to no node.
	/// </summary>
	public abstract class ProportionalDistributionEngineBase : LoadBuildDemandEngineMethodBase
	{
		protected IDataLayer m_flowBoundaryLayer;
		protected string m_flowField;
		protected IDataLayer m_serviceAreaLayer;
		protected string m_nodeField;

		protected abstract string[] DemandTypes();

		/// <summary>
		/// Adds the current service area's weights inside the current boundary, keyed by node ID and
		/// demand type index; returns the sum added.
		/// </summary>
		protected abstract double AddServiceAreaWeights(int nodeID, string[] demandTypes, IDictionary<KeyValuePair<int, int>, double> weights);

		public override void Dispose()
		{
			if (m_flowBoundaryLayer != null)
			{
				m_flowBoundaryLayer.Dispose();
				m_flowBoundaryLayer = null;
			}
			if (m_serviceAreaLayer != null)
			{
				m_serviceAreaLayer.Dispose();
				m_serviceAreaLayer = null;
			}
		}

		/// <summary>
		/// Returns false at once if the user cancels.
		/// </summary>
		protected override bool Run(LoadBuildDemandResult pResult)
		{
			CalculationStarted(m_flowBoundaryLayer.FeatureCount);
			string[] demandTypes = DemandTypes();
			IDictionary resultCache = new Hashtable();

			while (m_flowBoundaryLayer.MoveNext())
			{
				bool cancel = false;
				CalculationUpdateStep(ref cancel);
				if (cancel)
					return false;

				double flow = m_flowBoundaryLayer.GetDoubleValue(m_flowField);
				IDictionary<KeyValuePair<int, int>, double> weights = new Dictionary<KeyValuePair<int, int>, double>();
				double totalWeight = 0.0;
				m_serviceAreaLayer.BeginFilter(new SpatialFilterContext(m_flowBoundaryLayer, SpatialFilterRelationType.Intersects), true);
				try
				{
					while (m_serviceAreaLayer.MoveNext())
						totalWeight += AddServiceAreaWeights(m_serviceAreaLayer.GetInt32Value(m_nodeField), demandTypes, weights);
				}
				finally
				{
					m_serviceAreaLayer.EndFilter();
				}

				if (totalWeight > 0.0 && !double.IsNaN(flow))
				{
					foreach (KeyValuePair<KeyValuePair<int, int>, double> weight in weights)
						AddNodeDemand(resultCache, weight.Key.Key, weight.Key.Value, demandTypes.Length, flow * weight.Value / totalWeight, pResult);
				}
			}

			SetNodeResults(pResult, demandTypes, resultCache);
			CalculationFinished();
			return true;
		}

		protected static void AddWeight(IDictionary<KeyValuePair<int, int>, double> weights, int nodeID, int demandTypeIndex, double weight)
		{
			KeyValuePair<int, int> key = new KeyValuePair<int, int>(nodeID, demandTypeIndex);
			double sum;
			weights.TryGetValue(key, out sum);
			weights[key] = sum + weight;
		}

		protected override void InitializeEngineImp()
		{
			m_serviceAreaLayer.InitializeDataLater(m_nodeField);
			m_flowBoundaryLayer.InitializeDataLater(m_flowField);
		}
	}
}
