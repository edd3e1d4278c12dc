/*
 * Axis field definition that reads an operating point value for one element. It can also read that
 * value's history for a scenario. Both reads first switch the field's working unit to the
 * formatter's display unit, so values come back in the unit shown on the axis. When a pump status
 * field is supplied, a pump that is off, or whose status is NaN, is reported with a value of 0.
 */
namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	using System.Collections;

	using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
	using Syrofen.Framework.Adapting;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.Water.Forms.Support.Components.Curves;

	using DomainAlias = Syrofen.Domain;

	public class OperatingPointUnitizedGraphFieldDefinition : UnitizedGraphFieldDefinitionBase, IOperatingPointUnitizedGraphFieldDefinition
	{
		private int m_elementID;
		private IField m_fieldPumpStatus;
		private int m_scenarioId;

		public OperatingPointUnitizedGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, DomainAlias.IUnitizedField unitizedField, NumericFormatter formatter, int elementID, IField pumpStatusField, int scenarioId) : base(axisType, graphModel, unitizedField, formatter)
		{
			m_elementID = elementID;
			m_fieldPumpStatus = pumpStatusField;
			m_scenarioId = scenarioId;
		}

		/// <summary>
		/// Any field value that is not a double yields NaN. With no status field the raw double is
		/// returned as it is.
		/// </summary>
		public double GetValue()
		{
			((DomainAlias.IUnitizedField)Field).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(NumericFormatter.DisplayUnit);
			object value = Field.GetValue(m_elementID);
			if (value is double)
			{
				if (PumpStatus != null)
				{
					object pumpStatus = PumpStatus.GetValue(m_elementID);
					// The NaN status check comes before the enum cast, so a status stored as a NaN
					// double is never cast to PumpStatusEnum.
					if (pumpStatus is double && double.IsNaN((double) pumpStatus))
					{
						return 0;
					}
					if((PumpStatusEnum)PumpStatus.GetValue(m_elementID) == PumpStatusEnum.PumpOffType)
					{
						return 0;
					}
				}
				return (double) value;
			}
			return double.NaN;
		}

		public IList GetValuesOverTime()
		{
			((DomainAlias.IUnitizedField)Field).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(NumericFormatter.DisplayUnit);
			if (Field is DomainAlias.IResultTimeVariantField)
			{
				// Time-variant fields return the element's values over time for the stored
				// scenario. Other fields fall back to all values in the field, not just this
				// element's.
				return new ArrayList(((DomainAlias.IResultTimeVariantField)Field).GetValuesOverTime(m_elementID, ScenarioId));
			}
			IDictionary values = Field.GetValues();
			return new ArrayList(values.Values);
		}

		private IField PumpStatus
		{
			get { return m_fieldPumpStatus; }
		}

		private int ScenarioId
		{
			get { return m_scenarioId; }
		}
	}
}
