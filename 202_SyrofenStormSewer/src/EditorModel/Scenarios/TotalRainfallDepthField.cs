/*
 * Supplies a read-only, real-valued field that gives the total rainfall depth in inches for a
 * catchment id. At construction it resolves the active scenario's alternative of type 10. It reads
 * that alternative's system storm event id and caches the event's depth as the global depth.
 * GetValue checks the catchment's use-local-rainfall flag and returns either the depth of the
 * catchment's own storm event or the cached global depth. Both GetValues overloads return empty
 * tables, so values are only available one id at a time.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Framework;

namespace Syrofen.StormSewer.EditorModel.Scenarios
{
	public class TotalRainfallDepthField : IField, IUnitizedField
	{
		public TotalRainfallDepthField(int aintActiveScenarioId, IDomainDataSet adatasetDomain)
		{
			m_intActiveScenarioId = aintActiveScenarioId;
			m_datasetDomain = adatasetDomain;

			// Set before SetGlobalRainfallCurveDepth, which reads it through AlternativeTypeId.
			m_intAlternativeTypeId = 10;
			// The global depth is fetched once here, so this instance does not see later changes
			// to the scenario's storm event.
			SetGlobalRainfallCurveDepth();
		}

		#region IField Members

		/// <summary>
		/// Boxes the double from GetDoubleValue; nothing is cached per id.
		/// </summary>
		public object GetValue(int id)
		{
			return GetDoubleValue(id);
		}

		public int Id
		{
			get
			{
				return 0;
			}
		}

		public string Notes
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		public System.Collections.IDictionary GetValues(HmIDCollection ids)
		{
			// Bulk reads yield an empty table for any id collection.
			return new System.Collections.Hashtable(0);
		}

		public System.Collections.IDictionary GetValues()
		{
			return new System.Collections.Hashtable(0);
		}

		public string Name
		{
			get { return "TotalRainfallDepthField"; }
		}

		public FieldDataType FieldDataType
		{
			get { return FieldDataType.Real; }
		}

		public string Label
		{
			// Label text is looked up with Name as the key.
			get { return TextManager.Current[Name]; }
			set { }
		}

		public string Category
		{
			get { return TextManager.Current["category_general"]; }
			set { }
		}

		#endregion

		#region IUnitizedField Members

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return UnitConversionManager.UnitIndex.Inches;
			}
			set
			{
				// The unit is fixed, so any attempt to set the working unit throws.
				throw new NotSupportedException("Setting Working Unit for " + Name + " not supported.");
			}
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			// Matches WorkingUnitIndex, so both report inches.
			get { return UnitConversionManager.UnitIndex.Inches; }
		}

		#endregion

		#region Private Methods

		public double GetDoubleValue(int id)
		{
			IDomainElementManager emanager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
			IField useLocalRainfallField = emanager.DomainElementField("RainfallRunoff_UseLocalRainfall", "RainfallRunoff");

			// Field lookups repeat on every call, and the cast throws if the flag value is null.
			// If the flag is true for a catchment, its storm event id is read and that event's
			// depth is fetched fresh. If it is false, the cached global depth is returned.
			if ((bool)useLocalRainfallField.GetValue(id))
			{
				IField stormEventGUIDField = emanager.DomainElementField("RainfallRunoff_StormEventID", "RainfallRunoff");

				return GetTotalLocalRainfallDepth((string)stormEventGUIDField.GetValue(id));
			}
			else
			{
				return GlobalRainfallDepth;
			}

		}

		private ISystemRecordField SystemRecordFieldNamed(int aintAlternativeTypeId, string astringFieldName)
		{
			return DomainDataSet.AlternativeManager(aintAlternativeTypeId).SystemRecordField(astringFieldName);
		}

		private void SetGlobalRainfallCurveDepth()
		{

			IScenario scenario = (IScenario)(DomainDataSet.ScenarioManager).Element(ActiveScenarioId);
			int intAlternativeId = scenario.AlternativeID(AlternativeTypeId);

			ISystemRecordField systemStormEventIdField = SystemRecordFieldNamed(AlternativeTypeId, "SystemStormEventID");
			string astringStormEventId = (string)systemStormEventIdField.GetValue(intAlternativeId);

			// NaN means the depth is not yet loaded; this method runs only from the constructor,
			// while the field still holds NaN, so it fetches once.
			if (double.IsNaN(GlobalRainfallDepth))
			{
				GlobalRainfallDepth = StormEventLibrary.GetStormEventDepth(DomainDataSet, astringStormEventId);
			}
		}

		private double GetTotalLocalRainfallDepth(string stormEventGuid)
		{
			return StormEventLibrary.GetStormEventDepth(DomainDataSet, stormEventGuid);
		}

		#endregion

		#region Private Members

		IDomainDataSet DomainDataSet
		{
			get { return m_datasetDomain; }
		}

		private int AlternativeTypeId
		{
			get { return m_intAlternativeTypeId; }
		}

		private double GlobalRainfallDepth
		{
			get { return m_doubleGlobalRainfallDepth; }
			set { m_doubleGlobalRainfallDepth = value; }
		}

		IDomainDataSet m_datasetDomain = null;
		int m_intAlternativeTypeId = -1;
		/// <summary>
		/// NaN marks the global depth as not yet loaded.
		/// </summary>
		double m_doubleGlobalRainfallDepth = System.Double.NaN;

		private int ActiveScenarioId
		{
			get { return m_intActiveScenarioId; }
		}
		int m_intActiveScenarioId = -1;

		#endregion
	}
}
