/*
 * Builds a selectable list with one CriticalScenarioElement per requested scenario, entirely
 * inside the constructor. For each scenario it takes the RainfallRunoff alternative and reads the
 * storm event identifier recorded for it. It then filters the storm events list on that identifier
 * and reads return period, duration and depth from the first matching row. A scenario with no
 * identifier or no matching row gets zeros. SupportedFields describes the four columns, which are
 * built once and cached.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using System.Data;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
	public class CriticalScenarioElementManager : SelectableObjectListManagerBase
	{
		private FieldCollection m_fields;

		public override Type ElementType => typeof(CriticalScenarioElement);

		public CriticalScenarioElementManager(IDomainDataSet domainDataSet, int[] scenarioIDs)
		{
			// Rows are added in the order of scenarioIDs; a repeated id yields a repeated row.
			LoadScenarios(domainDataSet, scenarioIDs);
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			// Argument order matches the Add call in LoadScenarios; each item must already be a
			// boxed int or double, or the cast throws.
			return new CriticalScenarioElement((int)aarrayArgs[0], (double)aarrayArgs[1], (double)aarrayArgs[2], (double)aarrayArgs[3]);
		}

		protected override void SetDefaultValues(int aiPosition)
		{
		}

		public override FieldCollection SupportedFields()
		{
			if (m_fields == null)
			{
				// Built on the first request only, so every later call returns the same
				// collection.
				m_fields = InitializeFields();
			}
			return m_fields;
		}

		private FieldCollection InitializeFields()
		{
			FieldCollection fieldCollection = new FieldCollection();
			IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition("ScenarioID", typeof(int));
			fieldCollection.Add(new ObjectListAttributeModel(attributeDefinition, this, "ScenarioID"));
			// Each double column gets its own formatter, unit, label key and a default of 0.0;
			// GetStormEventData reads each value with the working unit that matches the unit
			// declared here.
			attributeDefinition = new DisconnectedAttributeDefinition("ReturnPeriod", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeSigDigits), Unit.Years, ChoiceValidaterFactory.Current.None(), "CriticalScenario_ReturnPeriod", string.Empty, string.Empty, 0.0);
			fieldCollection.Add(new ObjectListAttributeModel(attributeDefinition, this, "ReturnPeriod"));
			attributeDefinition = new DisconnectedAttributeDefinition("Duration", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlaces), Unit.Minutes, ChoiceValidaterFactory.Current.None(), "CriticalScenario_Duration", string.Empty, string.Empty, 0.0);
			fieldCollection.Add(new ObjectListAttributeModel(attributeDefinition, this, "Duration"));
			attributeDefinition = new DisconnectedAttributeDefinition("Depth", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumericDecimal1), Unit.Inches, ChoiceValidaterFactory.Current.None(), "CriticalScenario_Depth", string.Empty, string.Empty, 0.0);
			fieldCollection.Add(new ObjectListAttributeModel(attributeDefinition, this, "Depth"));
			return fieldCollection;
		}

		private void LoadScenarios(IDomainDataSet domainDataSet, int[] scenarioIDs)
		{
			ISupportElementManager supportElementManager = domainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
			// One list manager serves all scenarios; GetStormEventData reloads it with a new
			// filter each time, so it ends up holding the last scenario's storm rows.
			ICrossElementFieldListManager xcflm = supportElementManager.CrossElementFieldListManager("StormEventsCollection", new SortContextCollection(), new FilterContextCollection());
			ICalculationOptionsManager calculationOptionsManager = domainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
			int[] array = scenarioIDs;
			foreach (int scenarioID in array)
			{
				// A scenario id that does not resolve to an IScenario leaves null here, and the
				// next line throws.
				IScenario scenario = domainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
				int rainfallRunoffAltID = scenario.AlternativeID("RainfallRunoff");
				int calcOptID = scenario.CalculationOptionsID("IxsalioProductEngine");
				StormEventData stormEventData = GetStormEventData(domainDataSet, xcflm, rainfallRunoffAltID);
				double duration = stormEventData.Duration;
				double depth = stormEventData.Depth;
				Add(scenarioID, stormEventData.ReturnPeriod, duration, depth);
			}
		}

		private StormEventData GetStormEventData(IDomainDataSet domainDataSet, ICrossElementFieldListManager xcflm, int rainfallRunoffAltID)
		{
			IField stormIdentifierField = xcflm.Field("StormEventsCollection_StormIdentifier");
			IUnitizedField unitizedField = xcflm.Field("StormEventsCollection_ReturnEvent") as IUnitizedField;
			// Working units are set on every call before any value is read from the reloaded list.
			unitizedField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
			IUnitizedField unitizedField2 = xcflm.Field("StormEvent_EndTime") as IUnitizedField;
			unitizedField2.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
			IUnitizedField unitizedField3 = xcflm.Field("StormEvent_StormEventDepth") as IUnitizedField;
			unitizedField3.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
			IField field = domainDataSet.FieldManager.SystemRecordField("SystemStormEventID", "RainfallRunoff");
			// The stored identifier is a string; it serves as the filter value and is later parsed
			// by new Guid, which throws if it is not in a Guid format.
			string text = (string)field.GetValue(rainfallRunoffAltID);
			if (!string.IsNullOrEmpty(text))
			{
				FilterContextCollection filterContextCollection = new FilterContextCollection();
				filterContextCollection.Add(stormIdentifierField, ComparisonOperator.EqualTo, text);
				xcflm.Reload(new SortContextCollection(), filterContextCollection);
				IField field2 = xcflm.Field("ElementID");
				// Only row 0 is read: with several matches the first wins, and DBNull there counts
				// as no match.
				if (field2.GetValue(0) != DBNull.Value)
				{
					return new StormEventData((int)field2.GetValue(0), new Guid(text))
					{
						ReturnPeriod = unitizedField.GetDoubleValue(0),
						Duration = unitizedField2.GetDoubleValue(0),
						Depth = unitizedField3.GetDoubleValue(0)
					};
				}
			}
			// Fallback row with id 0 and a fresh Guid, so the scenario still appears, with zero
			// values.
			return new StormEventData(0, Guid.NewGuid())
			{
				ReturnPeriod = 0.0,
				Duration = 0.0,
				Depth = 0.0
			};
		}
	}
}
