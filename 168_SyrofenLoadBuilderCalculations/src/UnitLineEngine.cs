using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	/// Spreads the unaccounted-for demand of each selection set over the set's nodes by unit line:
	/// each link gives half its length, times its K factor, to each of its two end nodes, and a
	/// node's share of the set's demand is its part of the set's total. With known demands
	/// included, each node of a set also keeps the base flows it has in the demand alternative.
	/// </summary>
	public class UnitLineEngine : LoadBuildDemandEngineMethodBase
	{
		private IDomainDataSet m_dataSet;
		private bool m_includeKnownDemands;
		private int m_demandAlternativeID;
		private int[] m_nodeDomainElementTypeIDs;
		private int[] m_selectionSetIDs;
		private double[] m_demands;
		private UnitConversionManager.UnitIndex m_flowUnit;
		private int m_linkDomainElementTypeID;
		private FieldDescriptor m_kFactorField;
		private FieldDescriptor m_linkLengthField;

		public void InitializeDataSet(IDomainDataSet dataSet, bool includeKnownDemands)
		{
			m_dataSet = dataSet;
			m_includeKnownDemands = includeKnownDemands;
		}

		/// <summary>
		/// The selection sets and their demands are parallel arrays; demands are in flowUnit.
		/// </summary>
		public void InitializeDemandData(int demandAlternativeID, int[] nodeDomainElementTypeIDs, int[] selectionSetIDs, double[] demands, UnitConversionManager.UnitIndex flowUnit)
		{
			m_demandAlternativeID = demandAlternativeID;
			m_nodeDomainElementTypeIDs = nodeDomainElementTypeIDs;
			m_selectionSetIDs = selectionSetIDs;
			m_demands = demands;
			m_flowUnit = flowUnit;
		}

		/// <summary>
		/// The links of the given type, with the fields holding their K factor and their length.
		/// A link with no K factor counts with 1, and a link with no length value with the length
		/// of its geometry.
		/// </summary>
		public void InitializeLinkData(int linkDomainElementTypeID, FieldDescriptor kFactorField, FieldDescriptor linkLengthField)
		{
			m_linkDomainElementTypeID = linkDomainElementTypeID;
			m_kFactorField = kFactorField;
			m_linkLengthField = linkLengthField;
		}

		protected override bool Run(LoadBuildDemandResult pResult)
		{
			CalculationStarted(m_selectionSetIDs.Length);
			string[] demandTypes = { TextManager.Current["hlc.info.DefaultDemandTypeName"] };
			IDictionary<int, double> linkWeights = GetLinkWeights();
			IDomainElementManager links = m_dataSet.DomainElementManager(m_linkDomainElementTypeID);
			IField startNodeIDField = links.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
			IField stopNodeIDField = links.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
			IField selectionSetElementIDs = m_dataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs");
			IDictionary resultCache = new Hashtable();

			for (int setIndex = 0; setIndex < m_selectionSetIDs.Length; setIndex++)
			{
				bool cancel = false;
				CalculationUpdateStep(ref cancel);
				if (cancel)
					return false;

				IDictionary<int, double> nodeWeights = new Dictionary<int, double>();
				HmIDCollection elementIDs = (HmIDCollection)selectionSetElementIDs.GetValue(m_selectionSetIDs[setIndex]);
				for (int index = 0; index < elementIDs.Count; index++)
				{
					int id = elementIDs[index];
					if (m_dataSet.Exists(id) && Array.IndexOf(m_nodeDomainElementTypeIDs, m_dataSet.DomainElementTypeID(id)) >= 0)
						nodeWeights[id] = 0.0;
				}

				double totalWeight = 0.0;
				foreach (KeyValuePair<int, double> link in linkWeights)
				{
					foreach (object endNode in new object[] { startNodeIDField.GetValue(link.Key), stopNodeIDField.GetValue(link.Key) })
					{
						if (endNode is int && nodeWeights.ContainsKey((int)endNode))
						{
							nodeWeights[(int)endNode] += 0.5 * link.Value;
							totalWeight += 0.5 * link.Value;
						}
					}
				}

				foreach (KeyValuePair<int, double> node in nodeWeights)
				{
					double demand = totalWeight > 0.0 ? m_demands[setIndex] * node.Value / totalWeight : 0.0;
					if (m_includeKnownDemands)
						demand += GetKnownDemand(node.Key);
					if (demand != 0.0 || totalWeight > 0.0)
						AddNodeDemand(resultCache, node.Key, 0, demandTypes.Length, demand, pResult);
				}
			}

			SetNodeResults(pResult, demandTypes, resultCache);
			CalculationFinished();
			return true;
		}

		/// <summary>
		/// Length times K factor of each link of the link type.
		/// </summary>
		private IDictionary<int, double> GetLinkWeights()
		{
			IDomainElementManager linkManager = m_dataSet.DomainElementManager(m_linkDomainElementTypeID);
			IField kFactorField = FieldLibrary.GetFieldFromPersistantData(m_dataSet, m_kFactorField);
			IField lengthField = FieldLibrary.GetFieldFromPersistantData(m_dataSet, m_linkLengthField);
			IField geometryField = linkManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
			HmIDCollection linkIDs = linkManager.ElementIDs();
			IDictionary<int, double> weights = new Dictionary<int, double>(linkIDs.Count);
			for (int index = 0; index < linkIDs.Count; index++)
			{
				int linkID = linkIDs[index];
				double kFactor = ToDouble(kFactorField == null ? null : kFactorField.GetValue(linkID), 1.0);
				double length = ToDouble(lengthField == null ? null : lengthField.GetValue(linkID), double.NaN);
				if (double.IsNaN(length))
					length = MathLibrary.CalculatePolylineLength((GeometryPoint[])geometryField.GetValue(linkID));
				weights[linkID] = kFactor * length;
			}
			return weights;
		}

		/// <summary>
		/// The sum of the node's base flows in the demand alternative, in the result's flow unit.
		/// </summary>
		private double GetKnownDemand(int nodeID)
		{
			IField demandCollection = m_dataSet.FieldManager.AlternativeField("DemandCollection", (int)AlternativeType.DemandAlternative,
				m_dataSet.DomainElementTypeID(nodeID), m_demandAlternativeID);
			ICollectionFieldListManager demands = demandCollection == null ? null : demandCollection.GetValue(nodeID) as ICollectionFieldListManager;
			if (demands == null)
				return 0.0;
			IUnitizedField baseFlow = (IUnitizedField)demands.Field("DemandCollection_BaseFlow");
			baseFlow.WorkingUnitIndex = m_flowUnit;
			double knownDemand = 0.0;
			for (int row = 0; row < demands.Count; row++)
				knownDemand += baseFlow.GetDoubleValue(row);
			return knownDemand;
		}

		private static double ToDouble(object value, double valueWhenNone)
		{
			return value == null || value is DBNull ? valueWhenNone : Convert.ToDouble(value);
		}
	}
}
