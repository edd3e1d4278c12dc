/*
 * Turns a list of statistics events into a histogram. Event values are grouped into equal-width
 * bins, and each bin is plotted at its midpoint against the fraction of all events it holds. As in
 * the frequency plot, the constructor only stores its inputs. Compute does the binning, fills the
 * value and fraction fields, then calls InitializeFieldDefinitions to bind them to the axes and a
 * column-style series. The graph has no fields until Compute has run, and the list is read with
 * its first event as the largest value and its last as the smallest.
 */
#region Using Directives

using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Adapting.Support.Statistics;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Components.Statistics
{
    public class StatisticsResultHistogramGraphModel : GraphModelBase
    {
        private StatsSelection m_statsSelection;
        private IList m_eventList;
        private StatisticsValueGraphField m_valueField;
        private StatisticsValueGraphField m_exceedanceFrequencyField;
        private IDomainDataSet m_domainDataSet;

        public StatisticsResultHistogramGraphModel(NumericPresentationManager anpm, 
            StatsSelection statsSelection, IList eventList, IDomainDataSet domainDataSet)
            : base(anpm)
        {
            m_statsSelection = statsSelection;
            m_eventList = eventList;
            m_domainDataSet = domainDataSet;

            SortPoints = false;
        }

        /// <summary>
        /// Computes everything you need to prepare the graph.
        /// </summary>
        public bool Compute()
        {
            double[] values, exceedanceFrequencies;

            if (EventList.Count != 0)
            {
                int binCount;
                int eventCount = EventList.Count;
                // Sets the target bin count before rounding: fewer than 10 events give 10 bins, 10
                // to 19 give 20, and 20 or more give 50. The final count is recomputed below from
                // the rounded step.
                if (eventCount < 10)
                {
                    binCount = 10;
                }
                else if (eventCount < 20)
                {
                    binCount = 20;
                }
                else
                {
                    binCount = 50;
                }

                // The first event is taken as the maximum and the last as the minimum without
                // scanning, so the list must be ordered by value, largest first.
                StatsEvent statsEvent = (StatsEvent)EventList[0];
                double maxValue = statsEvent.Value;
                statsEvent = (StatsEvent)EventList[eventCount - 1];
                double minValue = statsEvent.Value;

                // The raw width, range over target bins, is passed through RoundToScale. The lower
                // bound is then snapped down to a whole multiple of that step, so bin edges fall
                // on multiples of it; with a step of 0.5, a minimum of 1.2 becomes 1.0.
                double stepSize = Utilities.RoundToScale((maxValue - minValue) / binCount);
                minValue = stepSize * Math.Floor(minValue / stepSize);

                // Recounts bins from the snapped bounds. With minimum 1.0, maximum 9.3 and step
                // 0.5 that is ceil(16.6) = 17, and the top edge 9.5 lies above 9.3, so no bin is
                // added. With maximum 9.0 the count is exactly 16, the top edge 9.0 equals the
                // maximum, and a 17th bin is added so the largest value has a bin.
                binCount = (int)Math.Ceiling((maxValue - minValue) / stepSize);
                if (minValue + binCount * stepSize <= maxValue)
                {
                    binCount++;
                }
                // The cap of 50 bounds the array. Any event whose index lands at or past the
                // capped count is left out of every bin by the check below.
                if (binCount > 50)
                {
                    binCount = 50;
                }

                int[] binEventCounts = new int[binCount];
                for (int n = 0; n < binCount; n++)
                {
                    binEventCounts[n] = 0;
                }

                for (int n = 0; n < eventCount; n++)
                {
                    StatsEvent aStatsEvent = (StatsEvent)EventList[n];
                    // The index is the floor of the offset from the snapped lower bound divided by
                    // the step. With lower bound 1.0 and step 0.5, a value of 3.7 falls in bin 5.
                    int binIndex = (int)Math.Floor((aStatsEvent.Value - minValue) / stepSize);
                    if (binIndex < binCount)
                    {
                        binEventCounts[binIndex]++;
                    }
                }

                values = new double[binCount];
                exceedanceFrequencies = new double[binCount];
                for (int n = 0; n < binCount; n++)
                {
                    // Each bin is plotted at its midpoint, so bin 5 above sits at 1.0 + 2.5 + 0.25
                    // = 3.75. Its height is its share of all events, so 3 of 20 events give 0.15.
                    values[n] = minValue + n * stepSize + stepSize / 2.0;
                    exceedanceFrequencies[n] = 1.0 * binEventCounts[n] / eventCount;
                }
            }
            else
            {
                // With no events the fields have zero length, but the axes and series are still
                // built.
                values = new double[0];
                exceedanceFrequencies = new double[0];
            }
            Unit resultUnit = StatisticsElementPropertyLibrary.GetResultStorageUnit(StatsSelection);
            UnitConversionManager.UnitIndex resultUnitIndex = UnitConversionManager.Current.UnitIndexFor(resultUnit);


            ValueField = new StatisticsValueGraphField(values.Length,
                resultUnitIndex, resultUnitIndex);
            ExceedanceFrequencyField = new StatisticsValueGraphField(exceedanceFrequencies.Length,
                UnitConversionManager.UnitIndex.UnitlessUnit, UnitConversionManager.UnitIndex.UnitlessUnit);

            ValueField.SetValues(SetValuesOperation.SetEntireArray, values);
            ExceedanceFrequencyField.SetValues(SetValuesOperation.SetEntireArray, exceedanceFrequencies);

            InitializeFieldDefinitions();
            return true;
        }

        #region Private Helper Methods

        /// <summary>
        ///  Set up axis and series
        /// </summary>
        private void InitializeFieldDefinitions()
        {
            IGraphFieldDefinition[] fieldDefs = new IGraphFieldDefinition[2];

            // The left axis carries the per-bin fraction with the secondary result formatter. The
            // bottom axis carries the bin midpoints with the formatter and label for the stats
            // selection.
            fieldDefs[0] = new StatisticsUnitizedGraphFieldDefinition(AxisType.LeftAxis, this, 
                ExceedanceFrequencyField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
                StandardNumericFormatters.SecondaryResult)]);
            fieldDefs[0].Label = TextManager.Current["PercentOfTotal"];

            string numericFormatterString = StatisticsElementPropertyLibrary.GetResultNumericFormatterName(StatsSelection);
            fieldDefs[1] = new StatisticsUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, ValueField,
                NumericPresentationManager[numericFormatterString]);
            fieldDefs[1].Label = StatisticsElementPropertyLibrary.GetDisplayLabel(
                StatsSelection, DomainDataSet);

            SetFieldDefinitions(fieldDefs);

            // Clearing first stops repeated Compute calls from adding series. Unlike the frequency
            // plot, the series here is a ColumnTypeLineSeriesModel over the same two definitions.
            GraphSeriesModels.Clear();
            GraphSeriesModels.Add(new ColumnTypeLineSeriesModel("Flow Exceedance Frequency example",
                ChartType.Line, fieldDefs));
        }

        #endregion

        #region Private Properties

        private StatsSelection StatsSelection
        {
            get { return m_statsSelection; }
        }

        private IList EventList
        {
            get { return m_eventList; }
        }

        private StatisticsValueGraphField ValueField
        {
            get { return m_valueField; }
            set { m_valueField = value; }
        }

        private StatisticsValueGraphField ExceedanceFrequencyField
        {
            get { return m_exceedanceFrequencyField; }
            set { m_exceedanceFrequencyField = value; }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        #endregion
    }
}
