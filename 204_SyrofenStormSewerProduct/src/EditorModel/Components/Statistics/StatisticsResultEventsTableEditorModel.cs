/*
 * Presents the ranked list of statistics events as a read-only table of six columns: rank, start
 * date, duration, value, exceedance frequency and return period. Field definitions are bound by
 * position to the element manager's supported fields. The constructor then relabels the value and
 * duration fields from the stats selection and data set, and finally wraps each field in a column
 * definition. Row and column reordering, sorting, label editing and row height resizing are all
 * refused; only column widths can be resized.
 */
#region Using Directives

using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Components.Statistics
{
    public class StatisticsResultEventsTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel
    {
        private StatsSelection m_statsSelect;
        private IDomainDataSet m_domainDataSet;
        /// <summary>
        /// The capacity of six matches the six columns added by InitialCollumnDefinitions.
        /// ColumnDefinitions returns this same list, so callers share it.
        /// </summary>
        private IList m_listColumnDefinitions = new ArrayList(6);

        public StatisticsResultEventsTableEditorModel(IObjectListManager amanager, NumericPresentationManager anpm,
            StatsSelection statsSelect, IDomainDataSet domainDataSet)
            : base("StatisticsResultEventsTableEditorModel", amanager, anpm)
        {
            m_statsSelect = statsSelect;
            m_domainDataSet = domainDataSet;

            ((FieldDefinitionBase)FieldDefinitionNamed("Value")).Label = StatisticsElementPropertyLibrary.GetDisplayLabel(
                StatsSelect, DomainDataSet);
            ((FieldDefinitionBase)FieldDefinitionNamed("Duration")).Label = StatisticsElementPropertyLibrary.GetDurationLabel(StatsSelect);

            // This runs after the relabelling, so each column wraps a field that already carries
            // its final label.
            InitialCollumnDefinitions();
        }

        #region ITableEditorModel Interface


        #region ITableEditorModel Specific

        /// <summary>
        /// Rows carry no labels, so every index yields an empty string.
        /// </summary>
        public string GetRowLabelAt(int aindex)
        {
            return string.Empty;
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        public IList ColumnDefinitions
        {
            get { return this.m_listColumnDefinitions; }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        /// <summary>
        /// The getter reports false whatever the setter passes to the base class, which keeps the
        /// table read-only.
        /// </summary>
        public override bool AllowEdit
        {
            get { return false; }
            set { base.AllowEdit = value; }
        }

        #endregion

        #endregion

        #region DisconnectedObjectEditorModelBase Overrides

        /// <summary>
        /// Supported fields 0 to 5 are bound by position to the names the rest of this class looks
        /// up. The element manager's field order must therefore be rank, start date, duration,
        /// value, exceedance frequency and return period, or names and data will not match.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, ElementManager.SupportedFields()[0], "Rank"));
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, ElementManager.SupportedFields()[1], "StartDate"));
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, ElementManager.SupportedFields()[2], "Duration"));
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, ElementManager.SupportedFields()[3], "Value"));
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, ElementManager.SupportedFields()[4], "ExceedanceFrequency"));
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                this, ElementManager.SupportedFields()[5], "ReturnPeriod"));
        }

        #endregion

        /// <summary>
        /// Adds one column per field, in display order. Rank gets width 15 and every other column
        /// gets 20.
        /// </summary>
        private void InitialCollumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Rank"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StartDate"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Duration"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Value"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ExceedanceFrequency"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ReturnPeriod"), 20));
        }

        #region Private Properties

        private StatsSelection StatsSelect
        {
            get { return m_statsSelect; }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        #endregion
    }
}
