using System;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	/// Shares the flow of each flow boundary polygon among the service areas that overlap it, in
	/// proportion to the population each one has inside the boundary, and gives each share to the
	/// service area's node. A population polygon's count is spread over its area, and its land type
	/// names the demand type.
	/// </summary>
	public class ProportionalDistributionByPopulationEngine : LoadBuildDemandEngineMethodBase
	{
		private IDataLayer m_flowBoundaryLayer;
		private string m_flowField;
		private string m_boundaryField;
		private IDataLayer m_serviceAreaLayer;
		private string m_nodeField;
		private IDataLayer m_populationLayer;
		private string m_landTypeField;
		private string m_populationField;

		public void InitializeFlowBoundaryLayer(IDataLayer flowBoundaryLayer, string flowField, string boundaryField)
		{
			m_flowBoundaryLayer = flowBoundaryLayer;
			m_flowField = flowField;
			m_boundaryField = boundaryField;
		}

		public void InitializeServiceAreaLayer(IDataLayer serviceAreaLayer, string nodeField)
		{
			m_serviceAreaLayer = serviceAreaLayer;
			m_nodeField = nodeField;
		}

		public void InitializePopulationLayer(IDataLayer populationLayer, string landTypeField, string populationField)
		{
			m_populationLayer = populationLayer;
			m_landTypeField = landTypeField;
			m_populationField = populationField;
		}

		public override void Dispose()
		{
			foreach (IDataLayer layer in new IDataLayer[] { m_flowBoundaryLayer, m_serviceAreaLayer, m_populationLayer })
			{
				if (layer != null)
					layer.Dispose();
			}
			m_flowBoundaryLayer = m_serviceAreaLayer = m_populationLayer = null;
		}

		/// <summary>
		/// A boundary with no population in it gives its flow to no node. Returns false at once if
		/// the user cancels.
		/// </summary>
		protected override bool Run(LoadBuildDemandResult pResult)
		{
			CalculationStarted(m_flowBoundaryLayer.FeatureCount);
			string[] demandTypes = GetUniqueTypes(m_populationLayer, m_landTypeField);
			IDictionary resultCache = new Hashtable();

			while (m_flowBoundaryLayer.MoveNext())
			{
				bool cancel = false;
				CalculationUpdateStep(ref cancel);
				if (cancel)
					return false;

				double flow = m_flowBoundaryLayer.GetDoubleValue(m_flowField);
				// Node ID and demand type index to the population inside the boundary.
				IDictionary<KeyValuePair<int, int>, double> populations = new Dictionary<KeyValuePair<int, int>, double>();
				double totalPopulation = 0.0;
				m_serviceAreaLayer.BeginFilter(new SpatialFilterContext(m_flowBoundaryLayer, SpatialFilterRelationType.Intersects), true);
				try
				{
					while (m_serviceAreaLayer.MoveNext())
					{
						int nodeID = m_serviceAreaLayer.GetInt32Value(m_nodeField);
						double serviceArea = m_serviceAreaLayer.GetIntersectionAreaWith(m_serviceAreaLayer);
						double shareInBoundary = serviceArea > 0.0 ? m_serviceAreaLayer.GetIntersectionAreaWith(m_flowBoundaryLayer) / serviceArea : 0.0;
						totalPopulation += AddPopulations(nodeID, shareInBoundary, demandTypes, populations);
					}
				}
				finally
				{
					m_serviceAreaLayer.EndFilter();
				}

				if (totalPopulation > 0.0 && !double.IsNaN(flow))
				{
					foreach (KeyValuePair<KeyValuePair<int, int>, double> population in populations)
						AddNodeDemand(resultCache, population.Key.Key, population.Key.Value, demandTypes.Length, flow * population.Value / totalPopulation, pResult);
				}
			}

			SetNodeResults(pResult, demandTypes, resultCache);
			CalculationFinished();
			return true;
		}

		/// <summary>
		/// Adds, per land type, the population of the current service area times its share inside
		/// the boundary; returns the sum added.
		/// </summary>
		private double AddPopulations(int nodeID, double shareInBoundary, string[] demandTypes, IDictionary<KeyValuePair<int, int>, double> populations)
		{
			double added = 0.0;
			m_populationLayer.BeginFilter(new SpatialFilterContext(m_serviceAreaLayer, SpatialFilterRelationType.Intersects), true);
			try
			{
				while (m_populationLayer.MoveNext())
				{
					double populationArea = m_populationLayer.GetIntersectionAreaWith(m_populationLayer);
					double count = m_populationLayer.GetDoubleValue(m_populationField);
					if (populationArea <= 0.0 || double.IsNaN(count))
						continue;
					double population = count * m_populationLayer.GetIntersectionAreaWith(m_serviceAreaLayer) / populationArea * shareInBoundary;
					int demandTypeIndex = demandTypes.Length > 1 ? Math.Max(0, Array.IndexOf(demandTypes, Convert.ToString(m_populationLayer.GetObjectValue(m_landTypeField)))) : 0;
					KeyValuePair<int, int> key = new KeyValuePair<int, int>(nodeID, demandTypeIndex);
					double sum;
					populations.TryGetValue(key, out sum);
					populations[key] = sum + population;
					added += population;
				}
			}
			finally
			{
				m_populationLayer.EndFilter();
			}
			return added;
		}

		protected override void InitializeEngineImp()
		{
			m_serviceAreaLayer.InitializeDataLater(m_nodeField);
			m_flowBoundaryLayer.InitializeDataLater(m_flowField);
			m_populationLayer.InitializeDataLater(m_populationField);
		}
	}
}
