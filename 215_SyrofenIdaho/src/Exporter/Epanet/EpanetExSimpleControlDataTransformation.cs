/*
 * Builds the fields of one EPANET CONTROLS line from a simple control record. The constructor
 * looks up the control, action and condition fields once. It also sets the working unit of the
 * unitized fields to the target's length or pressure unit, or to seconds for time from start.
 * TransformValueImpl follows the control to its action and the action's element, and works out the
 * status text. It writes LinkID, Status and Parameters to the data target under the control's ID
 * and returns "LINK". ConditionWords supplies the Parameters words, using the helpers for pump
 * ancestry, elevations and specific gravity.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// A simple control as its CONTROLS line: LINK, the label of its action's pipe or pump, the
	/// action's status (OPEN or CLOSED) or a pump's relative speed, and its condition: IF NODE
	/// label ABOVE|BELOW value (a tank's level, a node's pressure), AT TIME hours:minutes or AT
	/// CLOCKTIME hh:mm AM|PM. The line's other fields are written here; the value returned is the
	/// line's first word.
	/// </summary>
	public sealed class EpanetExSimpleControlDataTransformation : DataTransformationBase
	{
		private EpanetExporterDataSource m_dataSource;
		private EpanetExporterDataTarget m_dataTarget;
		private IField m_conditionFld;
		private IField m_actionFld;
		private IField m_actionElementFld;
		private IField m_pumpAttributeFld;
		private IField m_pumpStatusFld;
		private IUnitizedField m_pumpSpeedFld;
		private IField m_pipeStatusFld;
		private IField m_conditionTypeFld;
		private IField m_conditionElementFld;
		private IField m_compareOperatorFld;
		private IField m_tankAttributeFld;
		private IField m_nodeAttributeFld;
		private IUnitizedField m_hydraulicGradeFld;
		private IUnitizedField m_tankLevelFld;
		private IUnitizedField m_pressureFld;
		private IUnitizedField m_timeFromStartFld;
		private IField m_clockTimeFld;
		private Unit m_lengthUnit;
		private Unit m_pressureUnit;

		public EpanetExSimpleControlDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
			: base(field, fieldAttributes, dataExchange)
		{
			m_dataSource = (EpanetExporterDataSource)m_importer.ImporterDataSource;
			m_dataTarget = (EpanetExporterDataTarget)((Domain.DataExchange.Exporter)m_importer).ExporterDataTarget;
			m_lengthUnit = m_dataTarget.GetTargetUnit(Dimension.Length);
			m_pressureUnit = m_dataTarget.GetTargetUnit(Dimension.Pressure);
			// The one length index is shared by the hydraulic grade and tank level fields, and
			// Elevation looks up the same index for the elevations it subtracts.
			UnitConversionManager.UnitIndex lengthUnit = UnitConversionManager.Current.UnitIndexFor(m_lengthUnit);

			IFieldManager fields = m_importer.DomainDataSet.FieldManager;
			int control = (int)SupportElementType.IdahoControlElementManager;
			int action = (int)SupportElementType.IdahoControlActionElementManager;
			int condition = (int)SupportElementType.IdahoControlConditionElementManager;
			m_conditionFld = fields.SupportElementField("IdahoControl_ControlCondition", control);
			m_actionFld = fields.SupportElementField("IdahoControl_ControlAction", control);
			m_actionElementFld = fields.SupportElementField("SimpleActionType_Element", action);
			m_pumpAttributeFld = fields.SupportElementField("PumpAttribute", action);
			m_pumpStatusFld = fields.SupportElementField("ActionPumpStatus", action);
			m_pumpSpeedFld = (IUnitizedField)fields.SupportElementField("ActionPumpSettingType_RelativeSpeedFactor", action);
			m_pipeStatusFld = fields.SupportElementField("ActionPipeStatus", action);
			m_conditionTypeFld = fields.SupportElementField("SimpleConditionType", condition);
			m_conditionElementFld = fields.SupportElementField("ElementType_Element", condition);
			m_compareOperatorFld = fields.SupportElementField("CompareOperator", condition);
			m_tankAttributeFld = fields.SupportElementField("TankAttribute", condition);
			m_nodeAttributeFld = fields.SupportElementField("NodeAttribute", condition);
			m_hydraulicGradeFld = (IUnitizedField)fields.SupportElementField("ElementType_HydraulicGrade", condition);
			// Each working unit is set here, before any value is read in TransformValueImpl.
			m_hydraulicGradeFld.WorkingUnitIndex = lengthUnit;
			m_tankLevelFld = (IUnitizedField)fields.SupportElementField("ElementType_TankLevel", condition);
			m_tankLevelFld.WorkingUnitIndex = lengthUnit;
			m_pressureFld = (IUnitizedField)fields.SupportElementField("ElementType_Pressure", condition);
			m_pressureFld.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(m_pressureUnit);
			m_timeFromStartFld = (IUnitizedField)fields.SupportElementField("TimeFromStartType_TimeFromStart", condition);
			m_timeFromStartFld.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
			m_clockTimeFld = fields.SupportElementField("ClockTimeType_ClockTime", condition);
		}

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			int controlID = context.OldElementID;
			// ToID turns a null or DBNull link into 0, so a control with no action reads its
			// action values from ID 0.
			int actionID = ToID(m_actionFld.GetValue(controlID));
			int elementID = ToID(m_actionElementFld.GetValue(actionID));
			string status;
			if (IsPump(elementID))
			{
				// Pump attribute 1 writes the relative speed, for example 0.85 as "0.85".
				// Otherwise a pump status of 0 gives OPEN and any other value CLOSED.
				status = ToID(m_pumpAttributeFld.GetValue(actionID)) == 1
					? Format(m_pumpSpeedFld.GetDoubleValue(actionID))
					: ToID(m_pumpStatusFld.GetValue(actionID)) == 0 ? "OPEN" : "CLOSED";
			}
			else
			{
				status = ToID(m_pipeStatusFld.GetValue(actionID)) == 0 ? "OPEN" : "CLOSED";
			}

			// One table is reused for all three writes. Only sourcefield changes between calls,
			// and sourcesection stays "Controls".
			IDictionary attributes = new Hashtable();
			attributes["sourcesection"] = "Controls";
			attributes["sourcefield"] = "LinkID";
			m_dataTarget.SetSupportElementFieldValue(controlID, m_dataSource.GetElementLabel(elementID), attributes);
			attributes["sourcefield"] = "Status";
			m_dataTarget.SetSupportElementFieldValue(controlID, status, attributes);
			attributes["sourcefield"] = "Parameters";
			m_dataTarget.SetSupportElementFieldValue(controlID, ConditionWords(ToID(m_conditionFld.GetValue(controlID))), attributes);
			return "LINK";
		}

		private string[] ConditionWords(int conditionID)
		{
			// Type 3 is time from start and type 2 is clock time. Every other type falls through
			// to a node condition.
			switch (ToID(m_conditionTypeFld.GetValue(conditionID)))
			{
				case 3:
					return new string[] { "AT", "TIME", EpanetExLibrary.FormatTimeInSeconds(m_timeFromStartFld.GetDoubleValue(conditionID)) };
				case 2:
					// The formatted clock time is split on its space into two words, so "8:30 AM"
					// becomes "8:30" and "AM".
					string[] clockTime = EpanetExLibrary.FormatClockTime((DateTime)m_clockTimeFld.GetValue(conditionID)).Split(' ');
					return new string[] { "AT", "CLOCKTIME", clockTime[0], clockTime[1] };
			}

			int nodeID = ToID(m_conditionElementFld.GetValue(conditionID));
			int nodeTypeID = m_importer.DomainDataSet.DomainElementTypeID(nodeID);
			double value;
			if (nodeTypeID == (int)DomainElementType.IdahoTankElementManager)
			{
				// Tank attribute 3 takes the stored level as it is. Any other attribute turns a
				// hydraulic grade into a level above the tank base: a grade of 105 over a base of
				// 100 gives 5 in the length unit.
				value = ToID(m_tankAttributeFld.GetValue(conditionID)) == 3
					? m_tankLevelFld.GetDoubleValue(conditionID)
					: m_hydraulicGradeFld.GetDoubleValue(conditionID) - Elevation("Physical_TankBaseElevation", nodeID, nodeTypeID);
			}
			else if (ToID(m_nodeAttributeFld.GetValue(conditionID)) == 2)
			{
				value = m_pressureFld.GetDoubleValue(conditionID);
			}
			else
			{
				// A node's hydraulic grade as the pressure of its head above the node.
				double head = Unit.Meters.ConvertFrom(m_hydraulicGradeFld.GetDoubleValue(conditionID) - Elevation("Physical_NodeElevation", nodeID, nodeTypeID), m_lengthUnit);
				// Head in meters times 1000 kg/m³ times specific gravity gives kg/m², which is
				// then converted to the file's pressure unit. For example, 10 m of head at gravity
				// 1.0 gives 10000 kg/m², about 98.07 kPa.
				value = m_pressureUnit.ConvertFrom(head * 1000.0 * SpecificGravity(), Unit.KilogramsPerSquareMeter);
			}
			int compareOperator = ToID(m_compareOperatorFld.GetValue(conditionID));
			// Operator values of 3 and above are written as BELOW, and lower values as ABOVE.
			return new string[] { "IF", "NODE", m_dataSource.GetElementLabel(nodeID), compareOperator >= 3 ? "BELOW" : "ABOVE", Format(value) };
		}

		private bool IsPump(int elementID)
		{
			IDomainElementType type = m_importer.DomainDataSet.DomainDataSetType().DomainElementType(m_importer.DomainDataSet.DomainElementTypeID(elementID));
			// The loop walks up the parent types until it reaches BasePump or a ParentID of 0. The
			// result is true for BasePump itself and for any type derived from it.
			while (type != null && type.Id != (int)DomainElementType.BasePump)
			{
				type = type.ParentID == 0 ? null : m_importer.DomainDataSet.DomainDataSetType().DomainElementType(type.ParentID);
			}
			return type != null;
		}

		private double Elevation(string fieldName, int nodeID, int nodeTypeID)
		{
			// The field is taken on the active physical alternative for the node's own type. Its
			// working unit is reset on every call, so the elevation is read in the same length
			// unit as the grade it is subtracted from.
			IUnitizedField elevation = (IUnitizedField)EpanetExLibrary.OnActiveAlternative(m_importer,
				m_importer.DomainDataSet.FieldManager.DomainElementField(fieldName, (int)AlternativeType.PhysicalAlternative, nodeTypeID));
			elevation.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(m_lengthUnit);
			return elevation.GetDoubleValue(nodeID);
		}

		private double SpecificGravity()
		{
			int scenarioID = m_importer.DomainDataSet.ScenarioManager.ActiveScenarioID;
			int optionsID = ((IScenario)m_importer.DomainDataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID("EpaNetEngine");
			// If the active scenario has no EPANET options ID (0), or the stored value is null or
			// DBNull, the gravity is 1.0.
			object gravity = optionsID == 0 ? null : m_importer.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine")
				.CalculationOptionsField("EpaNetEngine_LiquidSpecificGravity").GetValue(optionsID);
			return gravity == null || gravity == DBNull.Value ? 1.0 : Convert.ToDouble(gravity);
		}

		private static int ToID(object value)
		{
			return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
		}

		private static string Format(double value)
		{
			// The value is rounded to six decimals and written with the invariant culture, so the
			// decimal mark is always ".": 1.23456789 becomes "1.234568".
			return Math.Round(value, 6).ToString(CultureInfo.InvariantCulture);
		}
	}
}
