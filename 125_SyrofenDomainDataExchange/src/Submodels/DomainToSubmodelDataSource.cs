using System;
using System.Collections;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.Submodels
{
    /// <summary>
    /// Limits a submodel export to the element IDs given per domain element type and, when set, to
    /// chosen control, condition and action IDs. With no dictionary, all IDs from the data set are
    /// used.
    /// </summary>
    public abstract class DomainToSubmodelDataSource : DomainToDomainDataSourceBase
	{
		private IDictionary m_elementTypeToIDsDic = null;
		private HmIDCollection m_controlIdsToExport;      // Can be null if ControlLevel setting was not supported by engine
		private HmIDCollection m_conditionIdsToExport;    // Can be null if ControlLevel setting was not supported by engine
		private HmIDCollection m_actionIdsToExport;       // Can be null if ControlLevel setting was not supported by engine

		public DomainToSubmodelDataSource(IDomainDataSet domainDataSet, IDictionary elementTypeToIDsDic)
			: base(domainDataSet)
		{
			m_elementTypeToIDsDic = elementTypeToIDsDic;
		}

		/// <summary>
		/// Without a dictionary every lookup falls back to the base data set's full ID sets.
		/// </summary>
		public DomainToSubmodelDataSource()
		{
		}

		/// <summary>
		/// Throws when a link chosen for the submodel lacks a start or stop node among the chosen
		/// elements, before anything is written. With no dictionary (the whole data set) there is
		/// nothing to check.
		/// </summary>
		public void CheckForValidTopology()
		{
			IDomainDataSetType dataSetType = DomainDataSet.DomainDataSetType();
			if (m_elementTypeToIDsDic == null || !dataSetType.AlternativeTypeExists("HMIDataSetTopology"))
				return;

			int topologyAlternativeID = GetAlternativeID(ActiveScenarioID, "HMIDataSetTopology");
			int topologyTypeID = dataSetType.AlternativeType("HMIDataSetTopology").Id;
			foreach (DictionaryEntry entry in m_elementTypeToIDsDic) {
				IDomainElementType linkType = dataSetType.DomainElementType((int)entry.Key);
				if (linkType.DomainElementShapeType() != DomainElementShapeType.Polyline || !linkType.SupportsAlternativeType(topologyTypeID, true))
					continue;

				IField startField = DomainDataSet.FieldManager.AlternativeField("HMITopologyStartNodeID", "HMIDataSetTopology", linkType.Name, topologyAlternativeID);
				IField stopField = DomainDataSet.FieldManager.AlternativeField("HMITopologyStopNodeID", "HMIDataSetTopology", linkType.Name, topologyAlternativeID);
				HmIDCollection linkIDs = (HmIDCollection)entry.Value;
				for (int i = 0; i < linkIDs.Count; i++) {
					if (!IsExported(startField.GetValue(linkIDs[i])) || !IsExported(stopField.GetValue(linkIDs[i])))
						throw new ApplicationException(TextManager.Current["hdd.error.SubmodelLinkEndNotSelected", ((IDomainDataSetSearch)DomainDataSet).GetLabel(linkIDs[i])]);
				}
			}
		}

		/// <summary>
		/// Picks the logical controls, conditions and actions that go into the submodel: a
		/// condition or action goes when the element it names goes (or it names none), a control
		/// when its condition, action and else action go. A data set without logical controls
		/// leaves the lists unset, and every support element is then taken.
		/// </summary>
		public void VerifyLogicalControlIDsToExport()
		{
			IDomainDataSetType dataSetType = DomainDataSet.DomainDataSetType();
			if (m_elementTypeToIDsDic == null || !dataSetType.SupportElementTypeExists("IdahoControl") ||
				!dataSetType.SupportElementTypeExists("IdahoControlCondition") || !dataSetType.SupportElementTypeExists("IdahoControlAction"))
				return;

			ISupportElementManager conditions = DomainDataSet.SupportElementManager("IdahoControlCondition");
			ISupportElementManager actions = DomainDataSet.SupportElementManager("IdahoControlAction");
			ISupportElementManager controls = DomainDataSet.SupportElementManager("IdahoControl");
			m_conditionIdsToExport = IDsNamingExportedElements(conditions.ElementIDs(), conditions.SupportElementField("ElementType_Element"));
			m_actionIdsToExport = IDsNamingExportedElements(actions.ElementIDs(), actions.SupportElementField("SimpleActionType_Element"));

			IField conditionField = controls.SupportElementField("IdahoControl_ControlCondition");
			IField actionField = controls.SupportElementField("IdahoControl_ControlAction");
			IField elseActionField = controls.SupportElementField("LogicalType_ElseAction");
			HmIDCollection controlIDs = controls.ElementIDs();
			m_controlIdsToExport = new HmIDCollection(controlIDs.Count);
			for (int i = 0; i < controlIDs.Count; i++) {
				if (IsAmong(conditionField.GetValue(controlIDs[i]), m_conditionIdsToExport) && IsAmong(actionField.GetValue(controlIDs[i]), m_actionIdsToExport) &&
					IsAmong(elseActionField.GetValue(controlIDs[i]), m_actionIdsToExport))
					m_controlIdsToExport.Add(controlIDs[i]);
			}
		}

		private HmIDCollection IDsNamingExportedElements(HmIDCollection ids, IField elementField)
		{
			HmIDCollection kept = new HmIDCollection(ids.Count);
			for (int i = 0; i < ids.Count; i++) {
				object elementID = elementField.GetValue(ids[i]);
				if (elementID == null || elementID == DBNull.Value || (int)elementID == 0 || IsExported(elementID))
					kept.Add(ids[i]);
			}
			return kept;
		}

		private static bool IsAmong(object id, HmIDCollection ids)
		{
			return id == null || id == DBNull.Value || (int)id == 0 || ids.Contains((int)id);
		}

		private bool IsExported(object elementID)
		{
			if (elementID == null || elementID == DBNull.Value || (int)elementID == 0 || !DomainDataSet.Exists((int)elementID))
				return false;
			HmIDCollection ids = (HmIDCollection)m_elementTypeToIDsDic[DomainDataSet.DomainElementTypeID((int)elementID)];
			return ids != null && ids.Contains((int)elementID);
		}

		/// <summary>
		/// When addToCacheIfMissing is true, the empty collection for a missing type is stored so
		/// that later calls return that same instance.
		/// </summary>
		private HmIDCollection DomainElementIDs(DomainElementType domainElementType, bool addToCacheIfMissing)
		{
			HmIDCollection mustExportIDs;

			if (m_elementTypeToIDsDic != null) {
				mustExportIDs = (HmIDCollection) m_elementTypeToIDsDic[(int) domainElementType];

				// If the domain element type is missing in the dictionary this reference 
				// flow links will be excluded from the submodel.  This typically happens when
				// you have a case where none of the links are exported to the submodel.  For
				// example, a pipe network will export a reference flow links even if none
				// of the links are valid reference flow links.
				if (mustExportIDs == null) {
					mustExportIDs = new HmIDCollection();
					if (addToCacheIfMissing) {
						m_elementTypeToIDsDic[(int) domainElementType] = mustExportIDs;
					}
				}
			} else {
				mustExportIDs = base.DomainElementIDs(domainElementType);
			}

			return mustExportIDs;
        }

        /// <summary>
        /// Missing types return a new empty collection each call and are never stored in the
        /// dictionary.
        /// </summary>
        public override HmIDCollection DomainElementIDs(DomainElementType domainElementType)
        {
            // This is a work around to support PipeNetwork's frequent calls to
            // DomainElementIDs(...) with domain element types whose data will not
            // be exported.
            //
            // Memory Implications:
            // Every call to this will create an empty HmIDCollection.
            HmIDCollection mustImportIDs;

            if (m_elementTypeToIDsDic != null)
            {
                mustImportIDs = (HmIDCollection)m_elementTypeToIDsDic[(int)domainElementType];
                
                // If the domain element type is missing, create one and return it.
                mustImportIDs = mustImportIDs ?? new HmIDCollection();
            }
            else
            {
                mustImportIDs = base.DomainElementIDs(domainElementType);
            }

            return mustImportIDs;
        }

        public override HmIDCollection SupportElementIDs(IDictionary managerAttributes)
		{
			// Control filtering applies only when control IDs were set. Other support element
			// types always use the base lookup.
			if (m_controlIdsToExport != null) {
				string supType = (string) managerAttributes["type"];
				if (supType.Equals("IdahoControl")) {
					return m_controlIdsToExport;
				} else if (supType.Equals("IdahoControlCondition")) {
					return m_conditionIdsToExport;
				} else if (supType.Equals("IdahoControlAction")) {
					return m_actionIdsToExport;
				}
			}

			return base.SupportElementIDs(managerAttributes);
		}

		/// <summary>
		/// Keeps only the referenced IDs that are also exported for this type. A type absent from
		/// the dictionary falls back to the base, which keeps all of them.
		/// </summary>
		protected override HmIDCollection GetValidDomainElementIDs(IHmIDDelayedCollection ids, string typeName)
		{
			if (m_elementTypeToIDsDic != null) {
				int domainTypeID = DomainDataSet.DomainDataSetType().DomainElementType(typeName).Id;
				
				// If the domain element type is missing in the dictionary this reference 
				// flow links will be excluded from the submodel.  This typically happens when
				// you have a case where none of the links are exported to the submodel.    
				object idsObj = m_elementTypeToIDsDic[domainTypeID];
				if (idsObj != null) {
					HmIDCollection mustExportIDs = (HmIDCollection) idsObj;
					HmIDCollection validIDs = new HmIDCollection(mustExportIDs.Count);

					// Verify that the reference flow IDs would be exported in the submodel
					for (int i = 0; i < ids.Count; i++) {
						int id = ids[i];

						if (mustExportIDs.Contains(id)) {
							validIDs.Add(id);
						}
					}

					return validIDs;
				}
			}

			return base.GetValidDomainElementIDs(ids, typeName);
		}
	}
}
