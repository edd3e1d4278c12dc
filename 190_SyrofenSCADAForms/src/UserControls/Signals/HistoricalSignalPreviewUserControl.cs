/*
 * Shows stored values of a signal over a date and time range, both as a grid and as a line chart,
 * with an optional checkbox for including questionable values. RefreshDataView empties the grid
 * and the chart, then asks the model for a table of values and builds the chart from that same
 * table, so the chart always follows the grid's current contents. The checkbox handler saves the
 * choice in the model and rebuilds only the chart from the table already in the grid, without
 * loading the values again. Every model call goes through a property that casts the base class's
 * UserControlModel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.SCADA.Forms.Application.Signals;

namespace Syrofen.SCADA.Forms.UserControls.Signals
{
    public partial class HistoricalSignalPreviewUserControl : PreviewUserControlBase
    {

        #region Constructors

        public HistoricalSignalPreviewUserControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The grid is emptied first so old values are not shown while new ones load. When
        /// auto-refresh is on or a refresh is forced, the loading label is raised and Refresh
        /// repaints at once, so the label is visible before the slow model call returns.
        /// </summary>
        public override void RefreshDataView(bool overrideRefresh)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                flexGridControlHistoricalValues.TableModel = null;
                ResetGraph();

                if (HistoricalSignalUserControlModel.AutoRefresh || overrideRefresh)
                {
                    labelLoading.BringToFront();
                    Refresh();
                }

                flexGridControlHistoricalValues.TableModel = HistoricalSignalUserControlModel.GetHistoricalValuesTableModel(overrideRefresh);
                // The checkbox panel is hidden whenever the model reports that questionable values
                // are not used.
                splitContainerQuestionableAndGraph.Panel1Collapsed = !HistoricalSignalUserControlModel.IsQuestionableUsed();

                // The chart model is built from the table the grid now holds, not from a separate
                // query.
                RefreshGraph(HistoricalSignalUserControlModel.GetHistoricalGraphModel(flexGridControlHistoricalValues.TableModel));
            }
            finally
            {
                // The finally block puts the grid back in front of the loading label and restores
                // the cursor, even if loading throws.
                flexGridControlHistoricalValues.BringToFront();
                Cursor = Cursors.Default;
            }
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Unlike the start of RefreshDataView, the grid gets the model's empty table model rather
        /// than null.
        /// </summary>
        public override void ResetUI()
        {
            flexGridControlHistoricalValues.TableModel = HistoricalSignalUserControlModel.NullHistoricalValuesTableModel();
            ResetGraph();
        }

        protected override void InitializeText()
        {
            base.InitializeText();

            checkBoxIncludeQuestionableValues.Text = Syrofen.Support.Support.TextManager.Current["ScadaDataSource_IncludeQuestionableValues"];
            groupBoxPreview.Text = Syrofen.Support.Support.TextManager.Current["HistoricalPreviewGroupBoxTitle"];
            labelLoading.Text = Syrofen.Support.Support.TextManager.Current["LoadingSignalValues"];
            
        }

        /// <summary>
        /// The four field definitions must be assigned before SetupDateTimeFieldDefinitionControls
        /// runs, because that method casts each control's ActiveInputControl to DateTimePicker. If
        /// an input control is not a DateTimePicker, the cast throws InvalidCastException.
        /// </summary>
        protected override void InitializeBindings()
        {
            base.InitializeBindings();

            fieldDefinitionControlStartDate.FieldDefinition = PreviewUserControlModel.DatasourceFieldDefinitionNamed("ScadaDataSource_HistoricalStartDate");
            fieldDefinitionControlEndDate.FieldDefinition = PreviewUserControlModel.DatasourceFieldDefinitionNamed("ScadaDataSource_HistoricalEndDate");
            fieldDefinitionControlStartTime.FieldDefinition = PreviewUserControlModel.DatasourceFieldDefinitionNamed("ScadaDataSource_HistoricalStartTime");
            fieldDefinitionControlEndTime.FieldDefinition = PreviewUserControlModel.DatasourceFieldDefinitionNamed("ScadaDataSource_HistoricalEndTime");

            SetupDateTimeFieldDefinitionControls();

            // If this assignment changes Checked, CheckedChanged fires, writes the same value back
            // to the model and rebuilds the chart.
            checkBoxIncludeQuestionableValues.Checked = HistoricalSignalUserControlModel.IncludeQuestionableValues;

            lineChartControlHistorical.ClearSeriesOnInitialization = true;
            lineChartControlHistorical.Chart.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Series;
            lineChartControlHistorical.GraphModel = null;
        }

        /// <summary>
        /// The preview button is enabled only when the end-time field is not read-only, and it
        /// stays enabled when that field has no definition.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            base.RefreshBoundControls();

            fieldDefinitionControlStartDate.RefreshControls();
            fieldDefinitionControlStartTime.RefreshControls();
            fieldDefinitionControlEndDate.RefreshControls();
            fieldDefinitionControlEndTime.RefreshControls();

            if (fieldDefinitionControlEndTime.FieldDefinition != null)
            {
                buttonPreview.Enabled = (!fieldDefinitionControlEndTime.FieldDefinition.ReadOnly);
            }
            else
            {
                buttonPreview.Enabled = true;
            }

        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Series are cleared both before and after the refresh with a null model, so the chart is
        /// left with no series once this method returns.
        /// </summary>
        private void ResetGraph()
        {
            lineChartControlHistorical.Chart.Series.Clear();
            lineChartControlHistorical.ClearSeriesOnInitialization = true;
            lineChartControlHistorical.GraphModel = null;
            lineChartControlHistorical.Refresh();
            lineChartControlHistorical.Chart.Series.Clear();
        }

        /// <summary>
        /// The chart is reset first so the new model is drawn on an empty chart, not added to the
        /// old series.
        /// </summary>
        private void RefreshGraph(IGraphModel graphModel)
        {
            ResetGraph();

            lineChartControlHistorical.GraphModel = graphModel;
            lineChartControlHistorical.Refresh();
        }

        /// <summary>
        /// Date and time formats come from the current culture's short patterns. The two time
        /// pickers use an up-down spinner instead of a drop-down calendar.
        /// </summary>
        private void SetupDateTimeFieldDefinitionControls()
        {               
            ((DateTimePicker)fieldDefinitionControlStartDate.ActiveInputControl).Format = DateTimePickerFormat.Custom;
            ((DateTimePicker)fieldDefinitionControlStartDate.ActiveInputControl).CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

            ((DateTimePicker)fieldDefinitionControlEndDate.ActiveInputControl).Format = DateTimePickerFormat.Custom;
            ((DateTimePicker)fieldDefinitionControlEndDate.ActiveInputControl).CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

            ((DateTimePicker)fieldDefinitionControlStartTime.ActiveInputControl).Format = DateTimePickerFormat.Custom;
            ((DateTimePicker)fieldDefinitionControlStartTime.ActiveInputControl).CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

            ((DateTimePicker)fieldDefinitionControlEndTime.ActiveInputControl).Format = DateTimePickerFormat.Custom;
            ((DateTimePicker)fieldDefinitionControlEndTime.ActiveInputControl).CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            ((DateTimePicker)fieldDefinitionControlEndTime.ActiveInputControl).ShowUpDown = true;

            ((DateTimePicker)fieldDefinitionControlStartTime.ActiveInputControl).ShowUpDown = true;
        }

        #endregion Private Methods

        #region Event Handlers

        /// <summary>
        /// Only the chart is rebuilt here. The grid keeps its table, and no values are loaded
        /// again.
        /// </summary>
        private void checkBoxIncludeQuestionableValues_CheckedChanged(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                HistoricalSignalUserControlModel.IncludeQuestionableValues = checkBoxIncludeQuestionableValues.Checked;

                RefreshGraph(HistoricalSignalUserControlModel.GetHistoricalGraphModel(flexGridControlHistoricalValues.TableModel));
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        #endregion Event Handlers

        #region Private Properties

        /// <summary>
        /// The as cast returns null when UserControlModel is of another type, and every member
        /// access through this property would then throw NullReferenceException.
        /// </summary>
        private HistoricalSignalPreviewUserControlModel HistoricalSignalUserControlModel
        {
            get { return UserControlModel as HistoricalSignalPreviewUserControlModel; }
        }
        #endregion Private Properties
    }
}
