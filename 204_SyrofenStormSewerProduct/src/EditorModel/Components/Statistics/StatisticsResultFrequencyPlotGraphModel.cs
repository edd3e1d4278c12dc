/*
 * Builds a line graph of event values against exceedance frequency from a list of statistics
 * events. The constructor only stores the selection, event list and data set. Compute thins the
 * events to about 200 points, fills two graph fields, and calls InitializeFieldDefinitions to bind
 * them to axes and a single series. Compute must run before the graph is used, because the value
 * and frequency fields stay null until then. Each later call rebuilds them from the current list.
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
    public class StatisticsResultFrequencyPlotGraphModel : GraphModelBase
    {
        private StatsSelection m_statsSelection;
        private IList m_eventList;
        private StatisticsValueGraphField m_valueField;
        private StatisticsValueGraphField m_exceedanceFrequencyField;
        private IDomainDataSet m_domainDataSet;

        public StatisticsResultFrequencyPlotGraphModel(NumericPresentationManager anpm,
            StatsSelection statsSelection, IList eventList, IDomainDataSet domainDataSet) : base(anpm)
        {
            m_statsSelection = statsSelection;
            m_eventList = eventList;
            m_domainDataSet = domainDataSet;

            // Points are kept in the order Compute produces them, which is the event list order.
            SortPoints = false;
        }

        /// <summary>
        /// Computes everything you need to prepare the graph.
        /// </summary>
        public bool Compute()
        {
            double[] values, exceedanceFrequencies;

            int eventCount = EventList.Count;
            if (eventCount != 0)
            {
                // Thins long lists to roughly 200 plotted points. 1000 events give a skip of 5 and
                // keep indices 0, 5, ..., 995, which is 200 points; 450 events give a skip of 2,
                // which keeps 225 points. Under 200 events the skip is 0, so it is raised to 1,
                // every event is kept, and DivRem never divides by zero.
                int skip = eventCount / 200;
                if (skip == 0)
                {
                    skip = 1;
                }

                IList valuesList = new ArrayList();
                IList exceedanceFrequenciesList = new ArrayList();
                for (int n = 0; n < eventCount; n++)
                {
                    int remainder;
                    // Since n and skip are never negative, the remainder is never below zero, so
                    // the test keeps exactly the multiples of skip.
                    Math.DivRem(n, skip, out remainder);
                    if (remainder <= 0)
                    {
                        StatsEvent statsEvent = (StatsEvent)EventList[n];
                        valuesList.Add(statsEvent.Value);
                        // Frequency is the event's rank over the full event count, not over the
                        // thinned count. Rank 5 of 1000 events plots at 0.005 whichever points are
                        // skipped.
                        exceedanceFrequenciesList.Add(1.0 * statsEvent.Rank / eventCount);
                    }
                }
                values = (double[])(((ArrayList)valuesList).ToArray(typeof(double)));
                exceedanceFrequencies = (double[])(((ArrayList)exceedanceFrequenciesList).ToArray(typeof(double)));
            }
            else
            {
                // An empty list still produces zero-length fields and a full set of axes, so the
                // graph ends up with no points rather than no fields.
                values = new double[0];
                exceedanceFrequencies = new double[0];
            }
            // Both unit indices of the value field use the result storage unit, while the
            // frequency field is unitless.
            Unit resultUnit = StatisticsElementPropertyLibrary.GetResultStorageUnit(StatsSelection);
            UnitConversionManager.UnitIndex resultUnitIndex = UnitConversionManager.Current.UnitIndexFor(resultUnit);


            ValueField = new StatisticsValueGraphField(values.Length,
                resultUnitIndex, resultUnitIndex);
            ExceedanceFrequencyField = new StatisticsValueGraphField(exceedanceFrequencies.Length,
                UnitConversionManager.UnitIndex.UnitlessUnit, UnitConversionManager.UnitIndex.UnitlessUnit);

            ValueField.SetValues(SetValuesOperation.SetEntireArray, values);
            ExceedanceFrequencyField.SetValues(SetValuesOperation.SetEntireArray, exceedanceFrequencies);

            // This has to come after the fields are replaced, because the definitions built there
            // take the field objects created just above.
            InitializeFieldDefinitions();
            return true;
        }

        #region Private Helper Methods

        /// <summary>
        ///  Set up axis and series
        /// </summary>
        private void InitializeFieldDefinitions()
        {
            // The left axis shows exceedance frequency with the secondary result formatter. The
            // bottom axis shows values with the formatter and label chosen for the stats
            // selection.
            IGraphFieldDefinition[] fieldDefs = new IGraphFieldDefinition[2];

            fieldDefs[0] = new StatisticsUnitizedGraphFieldDefinition(AxisType.LeftAxis, this, 
                ExceedanceFrequencyField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
                StandardNumericFormatters.SecondaryResult)]);
            fieldDefs[0].Label = TextManager.Current["ExceedanceFrequency"];

            string numericFormatterString = StatisticsElementPropertyLibrary.GetResultNumericFormatterName(StatsSelection);
            fieldDefs[1] = new StatisticsUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, ValueField,
                NumericPresentationManager[numericFormatterString]);
            fieldDefs[1].Label = StatisticsElementPropertyLibrary.GetDisplayLabel(
                StatsSelection, DomainDataSet);

            SetFieldDefinitions(fieldDefs);

            // Clearing first keeps repeated Compute calls from stacking up series; afterwards one
            // line series plots the two definitions.
            GraphSeriesModels.Clear();
            GraphSeriesModels.Add(new GraphSeriesModel(1, "Flow Exceedance Frequency example",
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
