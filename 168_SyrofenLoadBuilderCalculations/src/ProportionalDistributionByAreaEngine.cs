using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	/// Shares the flow of each flow boundary polygon among the service areas that overlap it, in
	/// proportion to the area each one has inside the boundary, and gives each share to the
	/// service area's node. The boundary field names the demand type.
	/// </summary>
	public class ProportionalDistributionByAreaEngine : LoadBuildDemandEngineMethodBase
	{
		private IDataLayer m_flowBoundaryLayer;
		private string m_flowField;
		private string m_boundaryField;
		private IDataLayer m_serviceAreaLayer;
		private string m_nodeField;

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
		/// A boundary that no service area overlaps gives its flow to no node. Returns false at
		/// once if the user cancels.
		/// </summary>
		protected override bool Run(LoadBuildDemandResult pResult)
		{
			CalculationStarted(m_flowBoundaryLayer.FeatureCount);
			string[] demandTypes = GetUniqueTypes(m_flowBoundaryLayer, m_boundaryField);
			IDictionary resultCache = new Hashtable();

			while (m_flowBoundaryLayer.MoveNext())
			{
				bool cancel = false;
				CalculationUpdateStep(ref cancel);
				if (cancel)
					return false;

				double flow = m_flowBoundaryLayer.GetDoubleValue(m_flowField);
				int demandTypeIndex = demandTypes.Length > 1 ? Math.Max(0, Array.IndexOf(demandTypes, Convert.ToString(m_flowBoundaryLayer.GetObjectValue(m_boundaryField)))) : 0;

				IList<KeyValuePair<int, double>> nodeAreas = new List<KeyValuePair<int, double>>();
				double totalArea = 0.0;
				m_serviceAreaLayer.BeginFilter(new SpatialFilterContext(m_flowBoundaryLayer, SpatialFilterRelationType.Intersects), true);
				try
				{
					while (m_serviceAreaLayer.MoveNext())
					{
						double area = m_serviceAreaLayer.GetIntersectionAreaWith(m_flowBoundaryLayer);
						nodeAreas.Add(new KeyValuePair<int, double>(m_serviceAreaLayer.GetInt32Value(m_nodeField), area));
						totalArea += area;
					}
				}
				finally
				{
					m_serviceAreaLayer.EndFilter();
				}

				if (totalArea > 0.0 && !double.IsNaN(flow))
				{
					foreach (KeyValuePair<int, double> nodeArea in nodeAreas)
						AddNodeDemand(resultCache, nodeArea.Key, demandTypeIndex, demandTypes.Length, flow * nodeArea.Value / totalArea, pResult);
				}
			}

			SetNodeResults(pResult, demandTypes, resultCache);
			CalculationFinished();
			return true;
		}

		protected override void InitializeEngineImp()
		{
			m_serviceAreaLayer.InitializeDataLater(m_nodeField);
			m_flowBoundaryLayer.InitializeDataLater(m_flowField);
		}
	}
}
