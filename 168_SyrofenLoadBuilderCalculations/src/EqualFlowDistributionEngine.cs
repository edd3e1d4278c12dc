/*
 * Spreads each flow-boundary polygon's flow evenly over the nodes that lie inside it. The caller
 * first sets the node layer and the boundary layer with their field names, and InitializeEngineImp
 * then names those fields to each layer. Run walks the polygons, filters the node layer to each
 * one, and adds one node result per contained node under a single default demand type. Dispose
 * releases both layers and clears the fields.
 */
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections.Generic;

namespace Syrofen.LoadBuilder.Calculations
{
	public class EqualFlowDistributionEngine : LoadBuildDemandEngineMethodBase
	{
		private IDataLayer m_NodeAreaLayer;
		private IDataLayer m_LandUseAreaLayer;
		private string m_NodeIDFieldName;
		private string m_usageTypeFieldName;

		public override bool IsRunSuccessful
		{
			get { return m_runSuccessful; }
		}

		public void InitializeNodeLayer(IDataLayer nodeAreaLayer, string nodeIDFieldName)
		{
			m_NodeAreaLayer = nodeAreaLayer;
			m_NodeIDFieldName = nodeIDFieldName;
		}

		public void InitializeFlowBoundary(IDataLayer landUseAreaLayer, string strUsageTypeField, UnitConversionManager.UnitIndex unit)
		{
			m_LandUseAreaLayer = landUseAreaLayer;
			m_usageTypeFieldName = strUsageTypeField;
		}

		public override void Dispose()
		{
			if (null != m_NodeAreaLayer)
			{
				m_NodeAreaLayer.Dispose();
				m_NodeAreaLayer = null;
			}

			if (null != m_LandUseAreaLayer)
			{
				m_LandUseAreaLayer.Dispose();
				m_LandUseAreaLayer = null;
			}
		}

		protected override bool Run(LoadBuildDemandResult pResult)
		{
			int featureCount = m_LandUseAreaLayer.FeatureCount;
			CalculationStarted(featureCount);
			bool shouldCancel = false;
			// Begin our calculation
			pResult.Begin();

			string[] demandTypes = { TextManager.Current["hlc.info.DefaultDemandTypeName"] };
			pResult.InitializeDemandTypes(demandTypes);

			// A cancel returns false straight away, before pResult.End and CalculationFinished
			// run.
			while (m_LandUseAreaLayer.MoveNext())
			{
				CalculationUpdateStep(ref shouldCancel);
				if (shouldCancel)
				{
					return false;
				}

				// Step to nodes inside of this flow boundary
				IList<string> fieldsToAdd = new List<string>();
				if (!string.IsNullOrEmpty(m_NodeIDFieldName))
				{
					fieldsToAdd.Add(m_NodeIDFieldName);
				}
				// The filter keeps node features contained in the current polygon and carries the
				// node ID field when one is named.
				SpatialFilterContext nodeFilter = new SpatialFilterContext(m_LandUseAreaLayer, SpatialFilterRelationType.Contains, fieldsToAdd);

				m_NodeAreaLayer.BeginFilter(nodeFilter, true);

				int nodeCount = m_NodeAreaLayer.FeatureCount;
				// The polygon's value in the usage field is shared equally: 120 over 4 contained
				// nodes gives 30 per node.
				double flowPerNode = m_LandUseAreaLayer.GetDoubleValue(m_usageTypeFieldName) / nodeCount;

				while (m_NodeAreaLayer.MoveNext())
				{
					// Get all the node fields
					int nodeID = m_NodeAreaLayer.GetInt32Value(m_NodeIDFieldName);
					LoadBuildDemandResultPair[] demandResultPairs = new LoadBuildDemandResultPair[1]; //just populating for 1 demand type for now.
					// A negative share is stored as 0; the one pair matches the single demand type
					// set up before the loop.
					demandResultPairs[0] = new LoadBuildDemandResultPair(flowPerNode > 0 ? flowPerNode : 0, 0, nodeID, pResult);
					LoadBuildNodeResult nodeResult = new LoadBuildNodeResult(nodeID, demandResultPairs, pResult);
					pResult.AddNodeResult(nodeResult);
				}

				// Each BeginFilter is closed before the next polygon reuses the node layer.
				m_NodeAreaLayer.EndFilter();
			}

			// End Our Calculation
			pResult.End();
			CalculationFinished();
			return true;
		}

		protected override void InitializeEngineImp()
		{
			// Each layer is given the one field Run reads from it.
			m_NodeAreaLayer.InitializeDataLater(m_NodeIDFieldName);
			m_LandUseAreaLayer.InitializeDataLater(m_usageTypeFieldName);
		}

        /// <summary>
        /// Builds the same node filter Run builds inline, for any relation type, carrying the node
        /// ID field when one is set.
        /// </summary>
        private SpatialFilterContext SetUpSpatialFilter(IDataLayer polygonLayer, SpatialFilterRelationType relationType)
        {
            IList<string> fieldsToAdd = new List<string>();
            if (!string.IsNullOrEmpty(m_NodeIDFieldName))
            {
                fieldsToAdd.Add(m_NodeIDFieldName);
            }
            return new SpatialFilterContext(polygonLayer, relationType, fieldsToAdd);
        }

    }
}
