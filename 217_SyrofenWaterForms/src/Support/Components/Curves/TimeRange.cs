/*
 * Builds the list of time points for the active scenario and wraps that list so it can be used as
 * a collection field. When constructed, TimeRangeElementManager reads the analysis type, duration
 * and hydraulic time step from the scenario's calculation options and fills itself with times
 * counting up from 0. TimeRangeElementCollectionField hands that same manager back from its value
 * and default accessors and ignores writes. The list exposes one field, TimeInSeconds.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
	public class TimeRangeElement
	{
		private double m_doubleTimeInSeconds;

		public TimeRangeElement(double timeInSeconds)
		{
		  m_doubleTimeInSeconds = timeInSeconds;
		}

		/// <summary>
		/// Always reads as an empty string and discards any assigned value.
		/// </summary>
		public string Dummy
		{
			get	{ return string.Empty; }
			set	{ ; }
		}

		public double TimeInSeconds
		{
			get	{ return m_doubleTimeInSeconds; }
			set	{ m_doubleTimeInSeconds = value; }
		}
	}

	public class TimeRangeElementCollectionField : ICollectionField
	{
		ICollectionFieldListManager m_collection;

		public TimeRangeElementCollectionField(ICollectionFieldListManager collection)
		{
			m_collection = collection;
		}

		public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
		{
			return Collection;
		}

		/// <summary>
		/// Returns the wrapped manager for any id; the id is not consulted.
		/// </summary>
		public object GetValue(int id)
		{
			return Collection;
		}

		public System.Collections.IDictionary GetValues(Syrofen.Support.Support.HmIDCollection ids)
		{
			// Returns null rather than a dictionary, as does the parameterless overload, so
			// callers must handle null.
			return null;
		}

		public System.Collections.IDictionary GetValues()
		{
			return null;
		}

		public void SetValues(SetValuesOperation operation, object value)
		{
			;
		}

		public void SetValue(int id, object value)
		{
			;
		}

		public object DefaultValue
		{
			// Returns the wrapped manager itself, not a fresh empty list, so the default and the
			// current value are the same object.
			get	{ return GetEmptyCollectionFieldListManager(); }
		}

		public int Id
		{
			get	{ return 1; }
		}

		public string Notes
		{
			get	{ return string.Empty;}
			set	{ ;}
		}

		public string Name
		{
			get	{ return "TimeRangeElementCollectionField";}
		}

		public FieldDataType FieldDataType
		{
			get	{ return FieldDataType.Collection; }
		}

		public string Label
		{
			get { return TextManager.Current[this.Name]; }
			set { ;}
		}

		public string Category
		{
			get { return TextManager.Current["GeneralCurveInputCategory"]; }
			set { ; }
		}

		ICollectionFieldListManager Collection
		{
			get { return m_collection; }
		}
	}

	public class TimeRangeElementManager : ObjectListManagerBase, ICollectionFieldListManager
	{
		#region Fields

		private IDomainDataSet m_domainDataSet;

		/// <summary>
		/// Container for the list of fields.
		/// </summary>
		private FieldCollection	m_fields;

		#endregion

		#region Construction

		public TimeRangeElementManager(IDomainDataSet domainDataSet)
		{
			m_domainDataSet = domainDataSet;
			// Load reads DomainDataSet, so the data set must be stored first; the list is
			// therefore filled during construction.
			Load();
		}

		#endregion 

		#region IListManager

		public int Insert(int position)
		{
			return 0;
		}

		public override FieldCollection SupportedFields()
		{
			// m_fields stays null until the Fields getter creates it, so the time field is added
			// only on the first call.
			if (m_fields == null)
			{
				Fields.Add(new UnitizedObjectListAttributeModel(new DisconnectedAttributeDefinition("TimeInSeconds", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time), Syrofen.Support.Units.Unit.Seconds, ChoiceValidaterFactory.Current.None(), "TimeRangeTimeInSecondsLabel", "domainStandardFieldsCategory", default(string), 0.0), this, "TimeInSeconds"));
			}

			return Fields;
		}

		public void Clear()
		{
			Elements().Clear();
		}

		public IField Field(string name)
		{
			// Returns the single time field whatever name is passed.
			return SupportedFields()[0];
		}

		#endregion IListMananger

		#region IObjectListManager

		public override Type ElementType
		{
			get { return typeof(TimeRangeElement); }
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			// The first argument must be a boxed double; a boxed int, as from Add(0), would throw
			// InvalidCastException on this unbox.
			return new TimeRangeElement((double)aarrayArgs[0]);
		}

		protected override void SetDefaultValues(int aiPosition)
		{

		}

		protected virtual void Load()
		{
			int scenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
			IScenario currentScenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);

			ICalculationOptionsManager calcMan = DomainDataSet.ScenarioManager.CalculationOptionsManager(currentScenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));

			string numericalEngineTypeName = currentScenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
			int navigatorHydraulicOptionsId = currentScenario.CalculationOptionsID(numericalEngineTypeName);

			IUnitizedField duration = (IUnitizedField)calcMan.CalculationOptionsField("EpsType_Duration");
			// Both fields get minutes as their working unit before any value is read from them.
			duration.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Minutes;
			IUnitizedField stepSize = (IUnitizedField)calcMan.CalculationOptionsField("EpsType_HydraulicTimeStep");
			stepSize.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Minutes;

			double stepSizeValue = (double)((IEditField)(stepSize)).DefaultValue;
			double durationValue = (double)((IEditField)(duration)).DefaultValue;

			IField timeAnalysisTypeField = calcMan.CalculationOptionsField("TimeAnalysisType");
			// Steady state yields a single point at 0. EPS replaces the field defaults with the
			// scenario's own values, and any other analysis type keeps the defaults read above.
			if ((EpaNetEngine_TimeAnalysisTypeEnum)timeAnalysisTypeField.GetValue(navigatorHydraulicOptionsId) == EpaNetEngine_TimeAnalysisTypeEnum.SteadyStateType)
			{
				Add(0.0);
				return;
			}
			else if ((EpaNetEngine_TimeAnalysisTypeEnum)timeAnalysisTypeField.GetValue(navigatorHydraulicOptionsId) == EpaNetEngine_TimeAnalysisTypeEnum.EpsType)
			{
				stepSizeValue = stepSize.GetDoubleValue(navigatorHydraulicOptionsId);
				durationValue = duration.GetDoubleValue(navigatorHydraulicOptionsId);
			}

			// A zero or negative step would never move the loop forward, so the list is left empty
			// instead.
			if (stepSizeValue <= 0) { return; }

			// Starting one step below zero makes 0 the first value added. With a step of 60 and a
			// duration of 150, the loop adds 0, 60, 120 and 180 and stops once the added value
			// exceeds the duration.
			double i = 0 - stepSizeValue;
			while (i <= durationValue)
			{
				i += stepSizeValue;
				Add(i);
			}

			// When the loop runs, its last value is past durationValue and is removed unless it
			// matches within 1E-10. So the example above ends at 0, 60, 120, and a duration of 120
			// also ends at 120.
			TimeRangeElement lastStep = (TimeRangeElement)Elements()[Count - 1];
			if (!MathLibrary.EqualsWithinAbsoluteTolerance(lastStep.TimeInSeconds, durationValue, 1E-10))
			{
				if (lastStep.TimeInSeconds < durationValue)
					Add(durationValue);
				if (lastStep.TimeInSeconds > durationValue)
					Delete(Count - 1);
			}

		}

		#endregion

		private FieldCollection Fields
		{
			get
			{
				if (m_fields == null)
					m_fields = new FieldCollection(1);
				return m_fields;
			}
		}

		protected IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
		}
	}

}
