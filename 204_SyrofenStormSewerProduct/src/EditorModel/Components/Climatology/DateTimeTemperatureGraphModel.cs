/*
 * Builds a scatter graph of temperature against hours elapsed since the first entry in the
 * temperature time series of the active scenario's rainfall-runoff alternative. The constructor
 * stores the data set and immediately calls Compute. Compute reads the series into two value
 * fields. InitializeFieldDefinitions then binds those fields to the left and bottom axes, labels
 * them, and adds one scatter series that uses both definitions.
 */
#region Using Directives

using System;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;
using Syrofen.StormSewerProduct.Adapting.Support.Statistics;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Components.Climatology
{
    public class DateTimeTemperatureGraphModel : GraphModelBase
    {
        #region Private Member Variables

        /// <summary>
        /// Source of the field manager and scenario manager that Compute reads; it is set only in
        /// the constructor.
        /// </summary>
        private IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Holds one elapsed-hours value per series row, rebuilt each time Compute runs.
        /// </summary>
        private StatisticsValueGraphField m_timeFromFirstDateTimeField;
        /// <summary>
        /// Holds one Celsius temperature per series row, index-aligned with the elapsed-hours
        /// field.
        /// </summary>
        private StatisticsValueGraphField m_temperatureField;

        #endregion

        #region Constructors and Loaders

        public DateTimeTemperatureGraphModel(NumericPresentationManager anpm, IDomainDataSet domainDataSet)
            : base(anpm)
        {
            m_domainDataSet = domainDataSet;
            // Sorting is switched on before Compute runs, and InitializeFieldDefinitions sets it
            // again after the definitions are installed.
            this.SortPoints = true;
            Compute();
        }

        #endregion

        #region Private/Protected Properties

        StatisticsValueGraphField TimeFromFirstDateTimeField
        {
            get { return m_timeFromFirstDateTimeField; }
            set { m_timeFromFirstDateTimeField = value; }
        }
        StatisticsValueGraphField TemperatureField
        {
            get { return m_temperatureField; }
            set { m_temperatureField = value; }
        }
        #endregion

        #region Private Protected Methods

        public void Compute()
        {
            IField temperatureTimeSeriesField = m_domainDataSet.FieldManager.SystemRecordField("TemperatureTimeSeries", (int)AlternativeType.RainfallRunoffAlternative);
            int scenarioID = m_domainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (IScenario)m_domainDataSet.ScenarioManager.Element(scenarioID);
            // The temperature series is stored per alternative, so the active scenario's
            // rainfall-runoff alternative ID selects which collection is read.
            int alternativeID = scenario.AlternativeID((int)AlternativeType.RainfallRunoffAlternative);

            ICollectionFieldListManager temperatureTimeSeries = (ICollectionFieldListManager)temperatureTimeSeriesField.GetValue(alternativeID);
            int count = temperatureTimeSeries.Count;
            double[] timeFromFirstDateTimeValues, temperatureValues;
            bool validStartDateTime = false;
            DateTime startDateTime;

            // A start time exists only for a non-empty series, because the first row's date is the
            // reference for every elapsed value.
            if (count > 0)
            {
                timeFromFirstDateTimeValues = new double[count];
                temperatureValues = new double[count];
                validStartDateTime = true;

                IField dateTimeField = temperatureTimeSeries.Field("TemperatureTimeSeries_DateTime");
                IUnitizedField temperatureField = (IUnitizedField)temperatureTimeSeries.Field("TemperatureTimeSeries_Temperature");
                // Setting the working unit makes GetValue return Celsius, which matches the
                // Celsius units given to the temperature field below.
                temperatureField.WorkingUnitIndex = UnitIndex.Celsius;

                // Row 0 is the reference point. For example, rows dated 06:00 and 09:30 on the
                // same day give 0 and 3.5 hours. A row dated earlier than row 0 gives a negative
                // value.
                startDateTime = (DateTime)dateTimeField.GetValue(0);
                for (int i = 0; i < count; i++)
                {
                    DateTime dateTimeEntry = (DateTime)dateTimeField.GetValue(i);
                    TimeSpan difference = dateTimeEntry - startDateTime;

                    // TotalHours keeps fractions, so 90 minutes becomes 1.5.
                    double tempOfEntry = difference.TotalHours;
                    double temperature = (double)temperatureField.GetValue(i);

                    timeFromFirstDateTimeValues[i] = tempOfEntry;
                    temperatureValues[i] = temperature;
                }
            }
            else
            {
                timeFromFirstDateTimeValues = new double[0];
                temperatureValues = new double[0];
                // This placeholder date never reaches the axis label, because validStartDateTime
                // stays false on this path.
                startDateTime = new DateTime(1, 1, 1);
            }

            // Sizing from the array lengths means an empty series yields zero-length fields rather
            // than a failure.
            this.TimeFromFirstDateTimeField = new StatisticsValueGraphField(timeFromFirstDateTimeValues.Length, UnitIndex.Hours, UnitIndex.Hours);
            this.TemperatureField = new StatisticsValueGraphField(temperatureValues.Length, UnitIndex.Celsius, UnitIndex.Celsius);

            this.TimeFromFirstDateTimeField.SetValues(SetValuesOperation.SetEntireArray, timeFromFirstDateTimeValues);
            this.TemperatureField.SetValues(SetValuesOperation.SetEntireArray, temperatureValues);

            // This runs last because the definitions reference the two field properties assigned
            // just above.
            InitializeFieldDefinitions(validStartDateTime, startDateTime);
        }

        /// <summary>
        /// Temperature goes on the left axis and elapsed time on the bottom axis. Both use the
        /// Elevation numeric formatter.
        /// </summary>
        private void InitializeFieldDefinitions(bool hasValidStartDateTime, DateTime startDateTime)
        {
            // x and y axis fields - the name is reversed because the base GraphModel is backwards to our terminology.
            IGraphFieldDefinition[] fieldDefinitions = new IGraphFieldDefinition[]
            {
                // X
                new StatisticsUnitizedGraphFieldDefinition(
                    AxisType.LeftAxis,
                    this,
                    TemperatureField,
                    this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]
                    ), 
                
                // Y
                new StatisticsUnitizedGraphFieldDefinition(
                    AxisType.BottomAxis,
                    this,
                    TimeFromFirstDateTimeField,
                    this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]
                    )
            };

            ((FieldDefinitionBase)fieldDefinitions[0]).Label = TextManager.Current["Temperature", new string[0]];
            // With a valid start, the label gets " : " plus the start date in DateTime.ToString's
            // current-culture format; otherwise it is the bare text.
            string label = TextManager.Current["TimeFromStartDateTime", new string[0]];
            if (hasValidStartDateTime)
            {
                label += " : " + startDateTime.ToString();
            }
            ((FieldDefinitionBase)fieldDefinitions[1]).Label = label;

            // The definitions are installed before the series model is created from the same
            // array.
            SetFieldDefinitions(fieldDefinitions);
            this.SortPoints = true;

            // The series reuses the two definitions built above, so it plots temperature against
            // elapsed hours as scatter points.
            IGraphSeriesModel graphSeriesModel = new GraphSeriesModel(0, "temp label", ChartType.Scatter, fieldDefinitions);
            this.GraphSeriesModels.Add(graphSeriesModel);
        }

        #endregion
    }
}
