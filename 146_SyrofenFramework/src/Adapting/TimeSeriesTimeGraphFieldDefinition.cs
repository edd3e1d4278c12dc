/*
 * Produces time axis values for a time series, measured from the simulation start. It sets the
 * field's working unit to the formatter's display unit and reads the field's values. It then adds
 * one offset to every value: the gap between the series' start date-time and the active scenario's
 * simulation start, converted into DisplayUnit. This turns times counted from the series start
 * into times counted from the simulation start. The data set and the series id are kept only to
 * look up that start date-time.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Units;


namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Summary description for TimeSeriesTimeGraphFieldDefinition
    /// </summary>
    public class TimeSeriesTimeGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
    {
        private IDomainDataSet m_DomainDataSet;
        /// <summary>
        /// Key passed to the start date-time field's GetValue.
        /// </summary>
        private int m_TimeSeriesId;

        public TimeSeriesTimeGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField field, NumericFormatter numericFormatter, int timeSeriesId, IDomainDataSet dataSet)
            : base(axisType, graphModel, field, numericFormatter)
        {
            m_DomainDataSet = dataSet;
            m_TimeSeriesId = timeSeriesId;
        }

        public TimeSeriesTimeGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField field, NumericFormatter numericFormatter, int timeSeriesId, IDomainDataSet dataSet, string numericalEngineTypeName, string baseDateCalcOptionFieldName, string analysisStartCalcOptionFieldName)
            : this(axisType, graphModel, field, numericFormatter, timeSeriesId, dataSet)
        {
        }


        public override Array GetValues(IGraphSeriesModel graphSeriesModel)
        {
            ((IUnitizedField)Field).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(NumericFormatter.DisplayUnit);
            IDictionary values = Field.GetValues();
            // Example: if the series starts 7200 seconds after the simulation start and the
            // display unit is hours, the offset is 2. A stored value of 0.5 then becomes 2.5.
            double storageOffset = GetTimeOffsetFromSimulationStart(DisplayUnit);

            double[] doubles = new double[values.Count];

            IDictionaryEnumerator de = values.GetEnumerator();
            int index = 0;
            while (de.MoveNext())
            {
                //Assume Doubles.
                doubles[index++] = (double)de.Value + storageOffset;
            }
            return doubles;
        }

        private double GetTimeOffsetFromSimulationStart(Unit displayUnit)
        {
            //Attempt to calculate the time offset.  We need to know the base date and Analysis start time.
            IField startTimeField = DomainDataSet.SupportElementManager((int)SupportElementType.TimeSeriesElementManager).SupportElementField("TimeSeries_StartDateTime");
            // Unboxing throws if the field returns null or a value that is not a DateTime.
            DateTime seriesStartTime = (DateTime)startTimeField.GetValue(m_TimeSeriesId);
            DateTime baseDateTime = ActiveEngineLibrary.GetSimulationStartDateTime(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID);
            // The result is negative when the series starts before the simulation start, which
            // shifts every value earlier.
            TimeSpan ts = seriesStartTime.Subtract(baseDateTime);

            // TotalSeconds keeps fractional seconds, so sub-second gaps survive the unit
            // conversion.
            return displayUnit.ConvertFrom(ts.TotalSeconds, Unit.Seconds);
        }

        /// <summary>
        /// DomainDataSet
        /// </summary>
        private IDomainDataSet DomainDataSet
        {
            get
            {
                return m_DomainDataSet;
            }
        }  
    }
}
