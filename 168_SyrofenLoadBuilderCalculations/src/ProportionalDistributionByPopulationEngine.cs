using System;
using System.Collections.Generic;

namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	/// Shares the flow of each flow boundary polygon among the service areas that overlap it, in
	/// proportion to the population each one has inside the boundary, and gives each share to the
	/// service area's node. A population polygon's count is spread over its area, and its land type
	/// names the demand type.
	/// </summary>
	public class ProportionalDistributionByPopulationEngine : ProportionalDistributionEngineBase
	{
		private string m_boundaryField;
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
			if (m_populationLayer != null)
			{
				m_populationLayer.Dispose();
				m_populationLayer = null;
			}
			base.Dispose();
		}

		protected override string[] DemandTypes()
		{
			return GetUniqueTypes(m_populationLayer, m_landTypeField);
		}

		/// <summary>
		/// Adds, per land type, the population of the current service area times its share inside
		/// the boundary.
		/// </summary>
		protected override double AddServiceAreaWeights(int nodeID, string[] demandTypes, IDictionary<KeyValuePair<int, int>, double> weights)
		{
			double serviceArea = m_serviceAreaLayer.GetIntersectionAreaWith(m_serviceAreaLayer);
			double shareInBoundary = serviceArea > 0.0 ? m_serviceAreaLayer.GetIntersectionAreaWith(m_flowBoundaryLayer) / serviceArea : 0.0;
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
					AddWeight(weights, nodeID, demandTypeIndex, population);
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
			base.InitializeEngineImp();
			m_populationLayer.InitializeDataLater(m_populationField);
		}
	}
}
