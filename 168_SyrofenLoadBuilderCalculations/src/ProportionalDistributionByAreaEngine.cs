using System;
using System.Collections.Generic;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	/// Shares the flow of each flow boundary polygon among the service areas that overlap it, in
	/// proportion to the area each one has inside the boundary, and gives each share to the
	/// service area's node. The boundary field names the demand type.
	/// </summary>
	public class ProportionalDistributionByAreaEngine : ProportionalDistributionEngineBase
	{
		private string m_boundaryField;

		public void InitializeFlowBoundary(IDataLayer flowBoundaryLayer, string flowField, string boundaryField, UnitConversionManager.UnitIndex flowUnit)
		{
			m_flowBoundaryLayer = flowBoundaryLayer;
			m_flowField = flowField;
			m_boundaryField = boundaryField;
		}

		public void InitializeServiceArea(IDataLayer serviceAreaLayer, string nodeField)
		{
			m_serviceAreaLayer = serviceAreaLayer;
			m_nodeField = nodeField;
		}

		protected override string[] DemandTypes()
		{
			return GetUniqueTypes(m_flowBoundaryLayer, m_boundaryField);
		}

		protected override double AddServiceAreaWeights(int nodeID, string[] demandTypes, IDictionary<KeyValuePair<int, int>, double> weights)
		{
			int demandTypeIndex = demandTypes.Length > 1 ? Math.Max(0, Array.IndexOf(demandTypes, Convert.ToString(m_flowBoundaryLayer.GetObjectValue(m_boundaryField)))) : 0;
			double area = m_serviceAreaLayer.GetIntersectionAreaWith(m_flowBoundaryLayer);
			AddWeight(weights, nodeID, demandTypeIndex, area);
			return area;
		}
	}
}
