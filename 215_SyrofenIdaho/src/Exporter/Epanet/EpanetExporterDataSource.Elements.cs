using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// The elements the EPANET export writes: those active in the active scenario, without the
	/// pipes an EPANET import added to join its pumps and valves (they stand for no link of the
	/// file), and the constituent of the active scenario.
	/// </summary>
	public sealed partial class EpanetExporterDataSource
	{
		public sealed override HmIDCollection DomainElementIDs(DomainElementType domainElementType)
		{
			int topologyAlternativeID = GetAlternativeID(DomainDataSet.ScenarioManager.ActiveScenarioID, "HMIActiveTopology");
			IField isActiveField = DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive",
				(int)AlternativeType.HMIActiveTopologyAlternative, (int)domainElementType, topologyAlternativeID);

			FilterContextCollection filters = new FilterContextCollection();
			filters.Add(isActiveField, ComparisonOperator.EqualTo, true);
			if (domainElementType == DomainElementType.IdahoPipeElementManager && m_isMDBImportedFromINP)
			{
				filters.Add(DomainDataSet.FieldManager.DomainElementField("AddedForINPConversion", (int)DomainElementType.IdahoPipeElementManager),
					ComparisonOperator.EqualTo, false);
			}

			IHmIDDelayedCollection ids = DomainDataSet.DomainElementManager((int)domainElementType).SelectElementIDs(new SortContextCollection(), filters);
			// Kept open until Close, as the exporter walks it.
			m_delayedCollectionsToDispose.Add(ids);
			return (HmIDCollection)ids;
		}

		/// <summary>
		/// The simple controls (control type SimpleType) whose action works on a pipe or a pump,
		/// the controls a CONTROLS line can hold.
		/// </summary>
		public HmIDCollection SimpleControlIDs()
		{
			IFieldManager fields = DomainDataSet.FieldManager;
			IField typeField = fields.SupportElementField("ControlType", (int)SupportElementType.IdahoControlElementManager);
			IField actionField = fields.SupportElementField("IdahoControl_ControlAction", (int)SupportElementType.IdahoControlElementManager);
			IField elementField = fields.SupportElementField("SimpleActionType_Element", (int)SupportElementType.IdahoControlActionElementManager);
			HmIDCollection ids = new HmIDCollection();
			foreach (int controlID in DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager).ElementIDs())
			{
				object action = actionField.GetValue(controlID);
				object element = action == null || action == System.DBNull.Value ? null : elementField.GetValue((int)action);
				if (System.Convert.ToInt32(typeField.GetValue(controlID)) != 1 || element == null || element == System.DBNull.Value || (int)element == 0)
					continue;
				int typeID = DomainDataSet.DomainElementTypeID((int)element);
				if (typeID == (int)DomainElementType.IdahoPipeElementManager || typeID == (int)DomainElementType.StandardPumpElementManager ||
					typeID == (int)DomainElementType.VariableSpeedPumpBatteryElementManager)
					ids.Add(controlID);
			}
			return ids;
		}

		/// <summary>
		/// The constituent that the active scenario's constituent alternative names, or 0 when it
		/// names none (or the data set keeps no constituent on that alternative).
		/// </summary>
		private int GetActiveConstituentID()
		{
			IAlternativeType constituentType = DomainDataSet.DomainDataSetType().AlternativeType("Constituent");
			if (constituentType == null || !constituentType.SystemRecordFieldTypeExists("Constituent_ConstituentID"))
			{
				return 0;
			}
			object constituentID = DomainDataSet.FieldManager.SystemRecordField("Constituent_ConstituentID", "Constituent")
				.GetValue(GetAlternativeID(DomainDataSet.ScenarioManager.ActiveScenarioID, "Constituent"));
			return constituentID == null || constituentID == System.DBNull.Value ? 0 : (int)constituentID;
		}

		/// <summary>
		/// The exporter reads its map from the target; the source names the same one.
		/// </summary>
		protected sealed override string MapDriverResourceName
		{
			get { return "Syrofen.Water.DataExchange.EpanetExporter.MapDriver.xml"; }
		}
	}
}
