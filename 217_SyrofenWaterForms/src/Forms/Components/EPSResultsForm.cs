// The time-series results table of one element, with print preview and close (204's
// OpenStormSewerEPSResultTable shows it as a dialog over an EPSResultsFormModel).
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components;

namespace Syrofen.Water.Forms.Forms.Components
{
    #region Class EPSResultsForm
    /// <summary>
    /// Binds its grid to the form model's results table editor model and rebuilds the grid in full
    /// on each refresh of bound controls; the print preview button builds a report from the same
    /// form model, titled with its label.
    /// </summary>
    public class EPSResultsForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
    {
        #region Fields
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlEPSResults;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.ToolBar toolBarEPSResults;
        private System.Windows.Forms.ToolBarButton toolBarButtonPrintPreview;
        #endregion

        #region Constructors
        public EPSResultsForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }
        #endregion

        #region Component code
        private void InitializeComponent()
        {
            this.flexGridControlEPSResults = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.buttonClose = new System.Windows.Forms.Button();
            this.toolBarEPSResults = new System.Windows.Forms.ToolBar();
            this.toolBarButtonPrintPreview = new System.Windows.Forms.ToolBarButton();
            this.SuspendLayout();
            // 
            // toolBarEPSResults
            // 
            this.toolBarEPSResults.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonPrintPreview});
            this.toolBarEPSResults.Divider = false;
            this.toolBarEPSResults.Dock = DockStyle.Top;
            this.toolBarEPSResults.Appearance = ToolBarAppearance.Flat;
            this.toolBarEPSResults.Name = "toolBarEPSResults";
            this.toolBarEPSResults.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarEPSResults_ButtonClick);
            // 
            // toolBarButtonPrintPreview
            // 
            this.toolBarButtonPrintPreview.Name = "toolBarButtonPrintPreview";
            this.toolBarButtonPrintPreview.Tag = "PrintPreview";
            // 
            // flexGridControlEPSResults
            // 
            this.flexGridControlEPSResults.AllowGlobalEdit = false;
            this.flexGridControlEPSResults.AllowQueryBasedFiltering = false;
            this.flexGridControlEPSResults.ApplicationModel = null;
            this.flexGridControlEPSResults.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlEPSResults.CausesValidation = false;
            this.flexGridControlEPSResults.IsDockingWindow = false;
            this.flexGridControlEPSResults.ListViewMode = false;
            this.flexGridControlEPSResults.Name = "flexGridControlEPSResults";
            this.flexGridControlEPSResults.RefreshAfterGlobalEdit = false;
            this.flexGridControlEPSResults.SupportsColumnTooltips = false;
            this.flexGridControlEPSResults.TableModel = null;
            this.flexGridControlEPSResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.flexGridControlEPSResults.Location = new Point(8, 32);
            this.flexGridControlEPSResults.Size = new Size(576, 384);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(509, 424);
            this.buttonClose.Size = new Size(75, 23);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // EPSResultsForm
            // 
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(592, 455);
            this.Controls.Add(this.flexGridControlEPSResults);
            this.Controls.Add(this.toolBarEPSResults);
            this.Controls.Add(this.buttonClose);
            this.Name = "EPSResultsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Overridden Methods

        protected override void InitializeBindings()
        {
            // The finally block stops the wait animation even if assigning the table model throws.
            AnimationFormManager.Current.StartAnimation(TextManager.Current["PleaseWait"], this);
            try
            {
                flexGridControlEPSResults.TableModel = EPSResultsFormModel.EPSResultsTableEditorModel;
            }
            finally
            {
                AnimationFormManager.Current.StopAnimation();
            }

            // The base binding logic runs only after the grid has its table model.
            base.InitializeBindings();
        }

        protected override void InitializeText()
        {
            Text = EPSResultsFormModel.Label;
            buttonClose.Text = TextManager.Current["Close"];
            toolBarButtonPrintPreview.ToolTipText = TextManager.Current["PrintPreview"];
        }

        /// <summary>
        /// The list holds a single icon, so index 0 is the print preview image.
        /// </summary>
        protected override void InitializeVisually()
        {
            ImageList imageList = new ImageList();
            imageList.Images.Add((Icon)GraphicResourceManager.Current["printpreview"]);

            toolBarEPSResults.ImageList = imageList;

            toolBarButtonPrintPreview.ImageIndex = 0;
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            flexGridControlEPSResults.FullRefresh();
        }

        #endregion

        #region Properties
        private EPSResultsFormModel EPSResultsFormModel
        {
            get { return (EPSResultsFormModel)FormModel; }
        }
        #endregion

        #region Event Handlers

        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void toolBarEPSResults_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // The tag set in InitializeComponent selects the action; a button with any other tag,
            // or a null tag, does nothing.
            string buttonType = (string)e.Button.Tag;

            if (buttonType == "PrintPreview")
            {
                // The cast throws if the form model's report model is not an
                // XtraGenericReportModel; the using statement disposes the report model when
                // preview ends.
                using (Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel reportModel = (Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel)EPSResultsFormModel.NewReportModel(EPSResultsFormModel.Label))
                {
                    using (Graphics g = CreateGraphics())
                    {
                        try
                        {
                            // The report measures text with this window's Graphics, which the
                            // enclosing using disposes, so the delegate is valid only inside this
                            // block.
                            reportModel.MeasureStringDelegate = new MeasureStringDelegate(g.MeasureString);

                            // Created over the report model and this window before the report
                            // runs.
                            EyeCandyProgressForm progress = new EyeCandyProgressForm(reportModel, this);

                            // The report is opened only when RunReport returns true.
                            if (reportModel.RunReport())
                            {
                                reportModel.OpenReport();
                            }
                        }
                        finally
                        {
                            // Runs whether the report ran, returned false or threw.
                            FormManager.Current.CloseAll();
                        }
                    }
                }
            }
        }
        #endregion
    }
    #endregion
}
