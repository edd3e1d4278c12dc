/*
 * Binds the two grids to the form model's tables in the constructor, then reacts to three things.
 * Compute runs the model's analysis. The model's ResultsChanged rebinds the results grid and
 * rewrites the summary line. A change of current segment row raises SegmentSelected with that
 * row's first cell. A failing run is shown to the user, not propagated, and the wait cursor is
 * reset whether or not the run throws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;

// The criticality form that OpenCriticalityAction opens (modeless, through the form registry):
// the segmentation's scenario, its segments in a grid (choosing one highlights it in the
// drawing through CriticalityComponentModel), a Compute button that runs the criticality analysis
// (CriticalityParentFormModel.RunCriticality) and its results in a second grid.
namespace Syrofen.Water.Forms.Support.Actions.Analysis
{
    /// <summary>
    /// The segment chosen in the criticality form.
    /// </summary>
    public class CriticalitySegmentEventArgs : EventArgs
    {
        public CriticalitySegmentEventArgs(int segmentID)
        {
            SegmentID = segmentID;
        }

        public int SegmentID { get; private set; }
    }

    public class CriticalityParentForm : SyrofenModelessForm
    {
        private ToolStrip toolStripCriticality;
        private ToolStripButton toolStripButtonCompute;
        private ToolStripLabel toolStripLabelScenario;
        private SplitContainer splitContainerCriticality;
        private DataGridView dataGridViewSegments;
        private DataGridView dataGridViewResults;
        private Label labelSummary;

        public CriticalityParentForm(CriticalityParentFormModel formModel)
            : base(formModel)
        {
            // InitializeComponent must come first, since every following line uses a control it
            // creates.
            InitializeComponent();
            CriticalityParentFormModel = formModel;
            toolStripLabelScenario.Text = "Scenario: " + formModel.ScenarioLabel;
            dataGridViewSegments.DataSource = formModel.SegmentsTable;
            dataGridViewResults.DataSource = formModel.ResultsTable;
            formModel.ResultsChanged += HandleResultsChanged;
            toolStripButtonCompute.Click += HandleComputeClick;
            dataGridViewSegments.SelectionChanged += HandleSegmentSelectionChanged;
        }

        #region Events

        /// <summary>
        /// Raised when a segment is chosen in the segments grid.
        /// </summary>
        public event EventHandler<CriticalitySegmentEventArgs> SegmentSelected;

        #endregion

        #region Properties

        public CriticalityParentFormModel CriticalityParentFormModel { get; private set; }

        public DataGridView SegmentsGrid
        {
            get { return dataGridViewSegments; }
        }

        public DataGridView ResultsGrid
        {
            get { return dataGridViewResults; }
        }

        public ToolStripButton ComputeButton
        {
            get { return toolStripButtonCompute; }
        }

        public string SummaryText
        {
            get { return labelSummary.Text; }
        }

        #endregion

        #region Event Handlers

        private void HandleComputeClick(object sender, EventArgs e)
        {
            // RunCriticality's false result (no results) is not checked; the summary still
            // updates, because the model raises ResultsChanged on that path too.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                CriticalityParentFormModel.RunCriticality();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void HandleResultsChanged(object sender, EventArgs e)
        {
            // The table is the same object as before, so the source is cleared and then set again,
            // which makes the assignment a change the grid reacts to.
            dataGridViewResults.DataSource = null;
            dataGridViewResults.DataSource = CriticalityParentFormModel.ResultsTable;
            // Rows exist only when the run read the shortfall values, so NaN never reaches the
            // format. For example, 12.3456 and 40 print as 12.35 % and 40 %.
            labelSummary.Text = CriticalityParentFormModel.ResultsTable.Rows.Count == 0
                ? "No criticality results."
                : string.Format("Average system shortfall: {0:0.##} %   Largest system shortfall: {1:0.##} %",
                    CriticalityParentFormModel.AverageSystemShortfallPercent, CriticalityParentFormModel.LargestSystemShortfallPercent);
        }

        private void HandleSegmentSelectionChanged(object sender, EventArgs e)
        {
            // Nothing is raised when no row is current or nobody listens.
            if (dataGridViewSegments.CurrentRow == null || SegmentSelected == null)
            {
                return;
            }
            // Cell 0 is the Segment column of SegmentsTable; a value that is not an int, such as
            // DBNull, is skipped.
            object value = dataGridViewSegments.CurrentRow.Cells[0].Value;
            if (value is int)
            {
                SegmentSelected(this, new CriticalitySegmentEventArgs((int)value));
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Both grids are read-only with single full-row selection, so the current row always names
        /// one segment. The fill container is added to the panel before the docked label and tool
        /// strip, so those two claim their edges first.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStripCriticality = new ToolStrip();
            this.toolStripButtonCompute = new ToolStripButton();
            this.toolStripLabelScenario = new ToolStripLabel();
            this.splitContainerCriticality = new SplitContainer();
            this.dataGridViewSegments = new DataGridView();
            this.dataGridViewResults = new DataGridView();
            this.labelSummary = new Label();
            this.SuspendLayout();
            // 
            // toolStripCriticality
            // 
            this.toolStripCriticality.Items.AddRange(new ToolStripItem[] { this.toolStripButtonCompute, this.toolStripLabelScenario });
            this.toolStripCriticality.Name = "toolStripCriticality";
            // 
            // toolStripButtonCompute
            // 
            this.toolStripButtonCompute.Name = "toolStripButtonCompute";
            this.toolStripButtonCompute.Text = "Compute";
            // 
            // toolStripLabelScenario
            // 
            this.toolStripLabelScenario.Name = "toolStripLabelScenario";
            // 
            // dataGridViewSegments / dataGridViewResults
            // 
            foreach (DataGridView grid in new[] { this.dataGridViewSegments, this.dataGridViewResults })
            {
                grid.Dock = DockStyle.Fill;
                grid.ReadOnly = true;
                grid.AllowUserToAddRows = false;
                grid.AllowUserToDeleteRows = false;
                grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                grid.MultiSelect = false;
            }
            this.dataGridViewSegments.Name = "dataGridViewSegments";
            this.dataGridViewResults.Name = "dataGridViewResults";
            // 
            // splitContainerCriticality
            // 
            this.splitContainerCriticality.Dock = DockStyle.Fill;
            this.splitContainerCriticality.Name = "splitContainerCriticality";
            this.splitContainerCriticality.Panel1.Controls.Add(this.dataGridViewSegments);
            this.splitContainerCriticality.Panel2.Controls.Add(this.dataGridViewResults);
            // 
            // labelSummary
            // 
            this.labelSummary.Dock = DockStyle.Bottom;
            this.labelSummary.Height = 20;
            this.labelSummary.Name = "labelSummary";
            // 
            // CriticalityParentForm
            // 
            this.panelTopLevelClientArea.Controls.Add(this.splitContainerCriticality);
            this.panelTopLevelClientArea.Controls.Add(this.labelSummary);
            this.panelTopLevelClientArea.Controls.Add(this.toolStripCriticality);
            this.ClientSize = new Size(700, 420);
            this.Name = "CriticalityParentForm";
            this.Text = "Criticality";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
