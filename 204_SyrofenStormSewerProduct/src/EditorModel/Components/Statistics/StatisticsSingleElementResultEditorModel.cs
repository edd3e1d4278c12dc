/*
 * Builds a read-only view of one element's statistics results. When no element is given, the base
 * constructor receives a SelectedStatsResults from NewResults. NewResults runs the analysis once,
 * filling the summary values and an event list, and keeps the selection alongside them. The field
 * definitions read the summary properties from that element. The events table, histogram and
 * frequency plot are each created on first access from the same event list.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Statistics
{
    /// <summary>
    /// Results of the statistics of one element for one selection: the analysis is run once on
    /// construction; the summary values are read-only fields of the StatsResults it fills, and the
    /// events found are shown by the events table, the histogram and the frequency plot.
    /// </summary>
    public class StatisticsSingleElementResultEditorModel : SingleElementEditorModelBase
    {
        /// <summary>
        /// These fields are assigned only after the base constructor returns, so they are still
        /// null while the base builds the field definitions.
        /// </summary>
        private StatsSelection m_statsSelection;
        private IDomainDataSet m_domainDataSet;
        private IProject m_project;
        private IList m_eventList;
        private StatisticsResultEventsTableEditorModel m_eventsTableEditorModel;
        private StatisticsResultHistogramGraphModel m_histogramGraphModel;
        private StatisticsResultFrequencyPlotGraphModel m_frequencyPlotGraphModel;

        /// <summary>
        /// Because NewResults is a static call in the base argument list, the analysis finishes
        /// before the base constructor starts.
        /// </summary>
        public StatisticsSingleElementResultEditorModel(NumericPresentationManager npm, object element,
            IDomainDataSet domainDataSet, IProject project, StatsSelection statsSelection)
            : base("StatisticsSingleElementResultEditorModel", npm, element ?? NewResults(statsSelection, domainDataSet))
        {
            m_statsSelection = statsSelection;
            m_domainDataSet = domainDataSet;
            m_project = project;
        }

        /// <summary>
        /// The analysis fills the results and the list of events (an empty list when the element
        /// has no event over the thresholds).
        /// </summary>
        private static StatsResults NewResults(StatsSelection statsSelection, IDomainDataSet domainDataSet)
        {
            SelectedStatsResults results = new SelectedStatsResults();
            results.Selection = statsSelection;
            // The list must exist before GetStats, because GetStats fills this list with the
            // events it finds.
            results.EventList = new ArrayList();
            new StatisticsAnalysis(domainDataSet).GetStats(statsSelection, results.EventList, results);
            // The description strings depend only on the selection and the data set, not on the
            // events just found.
            results.VariableStr = StatisticsElementPropertyLibrary.GetVariableString(statsSelection, domainDataSet);
            results.EventPeriod = StatisticsElementPropertyLibrary.GetEventTimePeriodString(statsSelection);
            results.EventStatistic = StatisticsElementPropertyLibrary.GetEventStatisticString(statsSelection);
            return results;
        }

        /// <summary>
        /// The results together with the selection and events they were found from, which the
        /// field definitions (made from the base constructor) and the table and graphs need.
        /// </summary>
        private class SelectedStatsResults : StatsResults
        {
            public StatsSelection Selection;
            public IList EventList;
        }

        public StatsResults StatsResults
        {
            // The element is whichever object the base received: the passed element or the results
            // from NewResults.
            get { return (StatsResults)Element; }
        }

        private IList EventList
        {
            // This cast only works when Element is a SelectedStatsResults, which NewResults
            // provides.
            get { return ((SelectedStatsResults)Element).EventList; }
        }

        public StatisticsResultEventsTableEditorModel StatisticsResultEventsTableEditorModel
        {
            get
            {
                // The table is created on the first get and the same instance is returned
                // afterwards. Its manager wraps the shared event list rather than a copy made
                // here.
                if (m_eventsTableEditorModel == null)
                {
                    m_eventsTableEditorModel = new StatisticsResultEventsTableEditorModel(
                        new EventResultElementManager(EventList, m_statsSelection), NumericPresentationManager, m_statsSelection, m_domainDataSet);
                }
                return m_eventsTableEditorModel;
            }
        }

        public StatisticsResultHistogramGraphModel StatisticsResultHistogramGraphModel
        {
            get
            {
                if (m_histogramGraphModel == null)
                {
                    m_histogramGraphModel = new StatisticsResultHistogramGraphModel(NumericPresentationManager, m_statsSelection, EventList, m_domainDataSet);
                    // Compute runs only on the first get. Later gets return the cached, already
                    // computed model.
                    m_histogramGraphModel.Compute();
                }
                return m_histogramGraphModel;
            }
        }

        public StatisticsResultFrequencyPlotGraphModel StatisticsResultFrequencyPlotGraphModel
        {
            get
            {
                if (m_frequencyPlotGraphModel == null)
                {
                    m_frequencyPlotGraphModel = new StatisticsResultFrequencyPlotGraphModel(NumericPresentationManager, m_statsSelection, EventList, m_domainDataSet);
                    // Same pattern as the histogram: the plot is computed once from the event list
                    // when it is first requested.
                    m_frequencyPlotGraphModel.Compute();
                }
                return m_frequencyPlotGraphModel;
            }
        }

        public override bool AllowEdit
        {
            // Every field is also marked read-only in AddField, so no value here can be edited.
            get { return false; }
        }

        protected override void InitializeFieldDefinitions()
        {
            // The selection is read from the element, not from m_statsSelection, because
            // m_statsSelection is not yet set when this runs.
            StatsSelection statsSelection = ((SelectedStatsResults)Element).Selection;
            // The result formatter and storage unit are applied only to Xmax, Xmin, Mean and
            // StdDev. Counts, frequency, skew and the text fields have no unit.
            string resultFormatter = StatisticsElementPropertyLibrary.GetResultNumericFormatterName(statsSelection);
            Unit resultUnit = StatisticsElementPropertyLibrary.GetResultStorageUnit(statsSelection);

            AddField("ObjectStr", typeof(string), null, Unit.None);
            AddField("VariableStr", typeof(string), null, Unit.None);
            AddField("EventPeriod", typeof(string), null, Unit.None);
            AddField("EventStatistic", typeof(string), null, Unit.None);
            AddField("EventThreshold", typeof(string), null, Unit.None);
            AddField("EventVolumeThreshold", typeof(string), null, Unit.None);
            AddField("PeriodOfRecord", typeof(string), null, Unit.None);
            AddField("NumOfEvents", typeof(int), null, Unit.None);
            AddField("EventFreq", typeof(double), null, Unit.None);
            AddField("Xmax", typeof(double), resultFormatter, resultUnit);
            AddField("Xmin", typeof(double), resultFormatter, resultUnit);
            AddField("Mean", typeof(double), resultFormatter, resultUnit);
            AddField("StdDev", typeof(double), resultFormatter, resultUnit);
            AddField("Skew", typeof(double), null, Unit.None);
        }

        private void AddField(string name, Type type, string formatterName, Unit storageUnit)
        {
            IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition(name, type, formatterName, storageUnit, null, name);
            // Fields with a storage unit get the unitized model so their values go through the
            // unit system. The others get a plain object model.
            IField field = storageUnit == Unit.None
                ? new ObjectAttributeModel(attributeDefinition, Element, name)
                : new UnitizedObjectAttributeModel(attributeDefinition, Element, name);
            // The read-only flag is set on the last entry, which relies on Add appending the new
            // definition at the end.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        }

        protected override string[] ElementProperties
        {
            get
            {
                // These are the same 14 names, in the same order, as the fields added in
                // InitializeFieldDefinitions.
                return new string[] { "ObjectStr", "VariableStr", "EventPeriod", "EventStatistic", "EventThreshold",
                    "EventVolumeThreshold", "PeriodOfRecord", "NumOfEvents", "EventFreq", "Xmax", "Xmin", "Mean", "StdDev", "Skew" };
            }
        }
    }
}
