/*
 * Builds a list of display rows from a list of statistics events and describes their six columns.
 * The constructor stores the event list and the statistics selection, then Load wraps each event
 * in the order of the list. The selection is read only when SupportedFields first builds the
 * columns, where it sets the unit and format of the Value column. The column collection is built
 * once and cached.
 */
namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics
{

    using System;
    using System.Collections;
    using Syrofen.Domain;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    /// <summary>
    /// Summary description for EventResultElementManager.
    /// </summary>
    public class EventResultElementManager : ObjectListManagerBase
    {

        /// <summary>
        /// Stays null until SupportedFields is first called.
        /// </summary>
        FieldCollection m_collectionFields;

        private IList m_eventList;

        private StatsSelection m_statsSelect;

        #region Constructors
        /// <summary>
        /// Both fields must be set before Load runs. Load reads the event list, and a null list
        /// throws at Count.
        /// </summary>
        public EventResultElementManager(IList eventList, StatsSelection statsSelect)
        {
            m_eventList = eventList;
            m_statsSelect = statsSelect;
            Load();
        }
        #endregion

        public override int Add()
        {
            return base.Add();
        }

        public override object Add(object[] aarrayArgs)
        {
            return base.Add(aarrayArgs);
        }

        /// <summary>
        /// Builds six columns on the first call and returns the cached collection afterwards. The
        /// assignment comes before the Add calls because they reach the collection through the
        /// FieldCollection property.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if (null == m_collectionFields)
            {
                m_collectionFields = new FieldCollection(6);

                FieldCollection.Add(new ObjectListAttributeModel(
                        NewRankAttributeDefinition(),
                        this,
                        "Rank"));

                FieldCollection.Add(new ObjectListAttributeModel(
                    NewStartDateAttributeDefinition(),
                    this,
                    "StartDate"));

                FieldCollection.Add(new ObjectListAttributeModel(
                    NewDurationAttributeDefinition(),
                    this,
                    "Duration"));

                FieldCollection.Add(new ObjectListAttributeModel(
                    NewValueAttributeDefinition(),
                    this,
                    "Value"));

                FieldCollection.Add(new ObjectListAttributeModel(
                    NewExceedanceFrequencyAttributeDefinition(),
                    this,
                    "ExceedanceFrequency"));

                FieldCollection.Add(new ObjectListAttributeModel(
                    NewReturnPeriodAttributeDefinition(),
                    this,
                    "ReturnPeriod"));
            }

            return m_collectionFields;
        }

        #region Protected Members and Methods
        public override Type ElementType
        {
            get
            {
                return typeof(EventResultElement);
            }
        }
        /// <summary>
        /// Uses only the first argument. An empty array throws IndexOutOfRangeException, and an
        /// argument that is not a StatsEvent throws InvalidCastException.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new EventResultElement((StatsEvent)aarrayArgs[0]);
        }

        /// <summary>
        /// Rank and StartDate are defined by name and type only, with no unit or formatter;
        /// StartDate is a string because the element formats the date itself.
        /// </summary>
        private IAttributeDefinition NewRankAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "Rank",
                typeof(int)
                );
        }

        private IAttributeDefinition NewStartDateAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "StartDate",
                typeof(string)
                );
        }

        /// <summary>
        /// Duration is shown in seconds, with a time formatter that keeps decimal places.
        /// </summary>
        private IAttributeDefinition NewDurationAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "Duration",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_SecondDecimals),
                Unit.Seconds,
                ChoiceValidaterFactory.Current.None(),
                "Duration",
                string.Empty,
                string.Empty,
                (double)0
                );
        }

        /// <summary>
        /// The unit and formatter depend on the statistics selection, so the Value column is shown
        /// in whatever quantity that selection refers to.
        /// </summary>
        private IAttributeDefinition NewValueAttributeDefinition()
        {
            Unit unit = StatisticsElementPropertyLibrary.GetResultStorageUnit(StatsSelect);
            string formatterName = StatisticsElementPropertyLibrary.GetResultNumericFormatterName(StatsSelect);

            return new DisconnectedAttributeDefinition(
                "Value",
                typeof(double),
                formatterName,
                unit,
                ChoiceValidaterFactory.Current.None(),
                "Value",
                string.Empty,
                null,
                (double)0);
        }

        /// <summary>
        /// Exceedance frequency is a unitless percentage shown with the percent formatter.
        /// </summary>
        private IAttributeDefinition NewExceedanceFrequencyAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "ExceedanceFrequency",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent),
                Unit.UnitlessPercent,
                ChoiceValidaterFactory.Current.None(),
                "ExceedanceFrequency",
                "percent",
                null,
                (double)0);
        }

        /// <summary>
        /// Return period is shown in days with the long time formatter.
        /// </summary>
        private IAttributeDefinition NewReturnPeriodAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "ReturnPeriod",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Long),
                Unit.Days,
                ChoiceValidaterFactory.Current.None(),
                "ReturnPeriod",
                string.Empty,
                string.Empty,
                (double)0);
        }

        /// <summary>
        /// Adds one row per event, in list order. Each cast throws InvalidCastException if an item
        /// is not a StatsEvent.
        /// </summary>
        private void Load()
        {
            for (int idx = 0; idx < EventList.Count; idx++)
            {
                StatsEvent statsEvent = (StatsEvent)EventList[idx];
                object[] args = { statsEvent };
                this.Add(args);
            }
        }

        private IList EventList
        {
            get { return m_eventList; }
        }

        private FieldCollection FieldCollection
        {
            get { return m_collectionFields; }
        }

        private StatsSelection StatsSelect
        {
            get { return m_statsSelect; }
        }

        #endregion
    }
}
