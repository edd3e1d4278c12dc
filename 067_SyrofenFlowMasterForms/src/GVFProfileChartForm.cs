/*
 * Shows a grid of GVF profile stations for one worksheet element, with a print preview toolbar
 * button and a right-click copy and paste menu. The constructor binds the table model to the grid
 * and titles the window with a localized prefix plus the element's label. An ElementsModified
 * event that names this element refreshes that title. PrintPreview asks for a report title in a
 * setup dialog, then runs a report built from a single generator. It opens the report for viewing,
 * or prints it when Print has set m_printing for the duration of the call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.FlowMaster.Adapting;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Images;

namespace Syrofen.FlowMaster.Forms
{
    public class GVFProfileChartForm : FlowMasterForm
    {
        #region Fields

        /// <summary>
        /// This is the same object the grid uses as its TableModel, stored here already cast to its
        /// concrete type.
        /// </summary>
        GVFProfileChartEditorModel m_GVFProfileChartTableModel;
        FlowMasterElementEditorModel m_worksheetElementEditorModel;
        /// <summary>
        /// The three menu items are created once and reused on every right-click;
        /// InitializeContextMenu clears the menu and adds them again each time.
        /// </summary>
        MenuItem m_CopyMenuItem = new MenuItem("Copy");
        MenuItem m_PasteMenuItem = new MenuItem("Paste");
        MenuItem m_SeparatorMenuItem = new MenuItem("-");
        /// <summary>
        /// Starts as the localized title prefix plus the element label, then takes whatever the
        /// user enters in the setup dialog, so the next preview opens with the last title entered.
        /// </summary>
        string m_reportTitle;

        #endregion //Fields

        #region Components

        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlGVFProfileStations;
        private System.Windows.Forms.ContextMenu m_ContextMenu;
        private Syrofen.Framework.Windows.Forms.Forms.EyeCandyProgressForm m_ProgressBarForm;
        private ToolStrip xpToolBarGVFProfileChart;
        private ToolStripButton barItemPrintPreview;
        private System.ComponentModel.Container components = null;
        #endregion

        #region Constructors

        /// <summary>
        /// tableModel must be a GVFProfileChartEditorModel or the cast throws InvalidCastException.
        /// The current element must implement IEditLabeled. For example, with a label "Reach 1" the
        /// window text becomes the fmGVFProfileTable text followed by "Reach 1".
        /// </summary>
        public GVFProfileChartForm(SyrofenFormModel formModel,
                                   FlowMasterElementEditorModel worksheetElementEditorModel,
                                   ITableEditorModel tableModel,
                                   ITreeNodeModel nodeModel)
            : base(formModel, nodeModel)
        {
            InitializeComponent();

            m_ElementID = worksheetElementEditorModel.ElementId;
            m_worksheetElementEditorModel = worksheetElementEditorModel;
            m_GVFProfileChartTableModel = (GVFProfileChartEditorModel)tableModel;
            // InitializeComponent leaves the grid's TableModel null; it only gets its data here.
            flexGridControlGVFProfileStations.TableModel = tableModel;
            Text = TextManager.Current[ "fmGVFProfileTable" ] + ((IEditLabeled)m_worksheetElementEditorModel.CurrentElement).Label;
            m_reportTitle = TextManager.Current[ "fmGVFProfileTableFor" ] + ((IEditLabeled)m_worksheetElementEditorModel.CurrentElement).Label;
            InitializeIcons();
        }
        #endregion

        #region Properties

        private GVFProfileChartEditorModel GVFProfileChartTableModel
        {
            get { return m_GVFProfileChartTableModel; }
        }

        public FlexGridControl FlexGridControl
        {
            get { return flexGridControlGVFProfileStations; }
        }

        #endregion

        #region Methods

        #region Initialization
        /// <summary>
        /// Clean up any resources being used. 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// The ElementsChanged subscription is on the element editor model's event channel, not on
        /// a control of this form, so it has to be removed in DisposeEvents.
        /// </summary>
        protected override void InitializeEvents()
        {
            barItemPrintPreview.Click += new EventHandler( barItemPrintPreview_Click );
            //Init the grid Context Menus
            flexGridControlGVFProfileStations.Grid.MouseUp += new MouseEventHandler(Grid_MouseUp);
            flexGridControlGVFProfileStations.Grid.MouseDown += new MouseEventHandler(Grid_MouseDown);
            m_CopyMenuItem.Click += new EventHandler(m_CopyMenuItem_Click);
            m_PasteMenuItem.Click += new EventHandler(m_PasteMenuItem_Click);
            m_worksheetElementEditorModel.EventChannel.ElementsChanged +=new DomainElementsChangeHandler(HandleElementsChanged);
            base.InitializeEvents();
        }

        protected override void DisposeEvents()
        {
            barItemPrintPreview.Click -= new EventHandler( barItemPrintPreview_Click );
            flexGridControlGVFProfileStations.Grid.MouseUp -= new MouseEventHandler(Grid_MouseUp);
            flexGridControlGVFProfileStations.Grid.MouseDown -= new MouseEventHandler(Grid_MouseDown);
            m_CopyMenuItem.Click -= new EventHandler(m_CopyMenuItem_Click);
            m_PasteMenuItem.Click -= new EventHandler(m_PasteMenuItem_Click);
            m_worksheetElementEditorModel.EventChannel.ElementsChanged -= new DomainElementsChangeHandler(HandleElementsChanged);
            base.DisposeEvents();
        }

        protected override void InitializeBindings()
        {
        }
        #endregion //Initialization

        #region EventHandlers

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
        }

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            base.SyrofenForm_Closing(sender, e);
        }
        #endregion //EventHandlers

        #region Private Methods

        /// <summary>
        /// Builds a collection holding one generator for aModel's element and gives both the
        /// generator and the collection the report title. The engine measures text through a
        /// Graphics object taken from this form. When RunReport returns false, nothing is opened or
        /// printed.
        /// </summary>
        private void OpenGVFProfileChartReport( FlowMasterElementEditorModel aModel, string reportTitle)
        {
            IProject currentProject = m_worksheetElementEditorModel.ApplicationModel.ProjectManager.CurrentProject;
            IReportEditorModelEx GVFProfileChartReportModel = m_worksheetElementEditorModel.GetGVFProfileChartReportEditorModel(m_GVFProfileChartTableModel);
            ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
            reportGenerators.Add( GVFProfileChartReportModel.NewReportGenerator( aModel.ElementId ) );
            ((IEditLabeled)reportGenerators[ reportGenerators.Count - 1 ]).Label = reportTitle;
            reportGenerators.Label = reportTitle;

            using (XtraGenericReportModel engine = new XtraGenericReportModel( currentProject, reportGenerators ))
            {
                using (System.Drawing.Graphics g = CreateGraphics())
                {
                    // The delegate is bound to g, which is valid only inside this using block, so
                    // the report has to run before the block ends.
                    engine.MeasureStringDelegate = g.MeasureString;
                    if (engine.RunReport())
                    {
                        if (m_printing) engine.PrintReport(); else engine.OpenReport();
                    }
                }
            }
        }

        private void InitializeIcons()
        {
            Icon = (Icon)GraphicResourceManager.Current[ "profilepressure" ];
            xpToolBarGVFProfileChart.ImageList = ToolbarMenuImages.Images;
            barItemPrintPreview.ImageIndex = 8;
        }
        protected override void InitializeText()
        {
            barItemPrintPreview.Text = (ToolbarMenuImages.ImageText(ToolbarMenuImages.Icons.print));
            barItemPrintPreview.ToolTipText = (ToolbarMenuImages.ImageTooltip(ToolbarMenuImages.Icons.print));
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The same report as the print preview, sent to the printer.
        /// </summary>
        public void Print()
        {
            m_printing = true;
            try
            {
                PrintPreview();
            }
            finally
            {
                m_printing = false;
            }
        }

        /// <summary>
        /// Read only in OpenGVFProfileChartReport, where it chooses between PrintReport and
        /// OpenReport.
        /// </summary>
        private bool m_printing;

        /// <summary>
        /// If the setup dialog returns anything but OK, nothing happens. Otherwise the user's title
        /// replaces m_reportTitle, and the report is built for the element id of a new element
        /// editor model.
        /// </summary>
        public void PrintPreview()
        {
            // get the print options we will use for this print job
            GenericReportSetupForm reportSetupForm = new GenericReportSetupForm( new SyrofenFormModel( "RatingTableSetupForm", null ), m_reportTitle );

            if (reportSetupForm.ShowDialog( this ) == DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;
                m_reportTitle = reportSetupForm.UserDefinedTitle;
                FlowMasterElementEditorModel newWorksheetFlowMasterModel = m_worksheetElementEditorModel.NewElementEditorModel();

                OpenGVFProfileChartReport( newWorksheetFlowMasterModel, m_reportTitle );

                Cursor.Current = Cursors.Default;
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Only ElementsModified events get through the switch; every other change type returns at
        /// once. Only the window text is refreshed here; m_reportTitle keeps the label it was built
        /// with.
        /// </summary>
        private void HandleElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            ElementChangeType changeType = e.ElementChangeType;
            switch (changeType)
            {
                case ElementChangeType.ElementsModified:
                    break;
                default:
                    return;
            }

            // Every id in the change set is compared, so a modify event that lists this element
            // after another one also retitles the window.
            if (e.ElementIds.Contains(m_worksheetElementEditorModel.ElementId))
            {
                Text = TextManager.Current[ "fmGVFProfileTable" ] + ((IEditLabeled)m_worksheetElementEditorModel.CurrentElement).Label;
            }
        }

        private void barItemPrintPreview_Click(object sender, EventArgs e)
        {
            PrintPreview();
        }

        /// <summary>
        /// Only the right button rebuilds and shows the menu. When the grid has its own context
        /// menu, a separator is added and MergeMenu appends copies of the grid's items after Copy
        /// and Paste.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                InitializeContextMenu();
                if (flexGridControlGVFProfileStations.Grid.ContextMenu != null)
                {
                    m_ContextMenu.MenuItems.Add(m_SeparatorMenuItem);
                    m_ContextMenu.MergeMenu(flexGridControlGVFProfileStations.Grid.ContextMenu);
                }
                System.Drawing.Point point = new System.Drawing.Point(e.X, e.Y);
                m_ContextMenu.Show(this, point);
            }
        }

        private void Grid_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void m_CopyMenuItem_Click(object sender, EventArgs e)
        {
            flexGridControlGVFProfileStations.CopyToClipboard( true );
        }

        private void m_PasteMenuItem_Click(object sender, EventArgs e)
        {
            flexGridControlGVFProfileStations.PasteFromClipboard();
        }

        /// <summary>
        /// Clear comes first, so repeated right-clicks do not pile up Copy, Paste, the separator
        /// and the merged grid items. Both items are disabled when the table model disallows
        /// editing.
        /// </summary>
        private void InitializeContextMenu()
        {
            m_ContextMenu.MenuItems.Clear();
            m_ContextMenu.MenuItems.Add(m_CopyMenuItem);
            m_ContextMenu.MenuItems.Add(m_PasteMenuItem);
            if (!flexGridControlGVFProfileStations.TableModel.AllowEdit)
            {
                m_CopyMenuItem.Enabled = false;
            }
            if (!flexGridControlGVFProfileStations.TableModel.AllowEdit)
            {
                m_PasteMenuItem.Enabled = false;
            }
        }
        #endregion //Event Handlers

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GVFProfileChartForm));
            this.flexGridControlGVFProfileStations = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.m_ContextMenu = new System.Windows.Forms.ContextMenu();
            this.xpToolBarGVFProfileChart = new System.Windows.Forms.ToolStrip();
            this.barItemPrintPreview = new System.Windows.Forms.ToolStripButton();
            this.xpToolBarGVFProfileChart.SuspendLayout();
            this.SuspendLayout();
            // 
            // flexGridControlGVFProfileStations
            // 
            this.flexGridControlGVFProfileStations.AllowGlobalEdit = true;
            this.flexGridControlGVFProfileStations.AllowQueryBasedFiltering = false;
            this.flexGridControlGVFProfileStations.ApplicationModel = null;
            this.flexGridControlGVFProfileStations.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlGVFProfileStations.CausesValidation = false;
            this.flexGridControlGVFProfileStations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlGVFProfileStations.IsDockingWindow = false;
            this.flexGridControlGVFProfileStations.ListViewMode = false;
            this.flexGridControlGVFProfileStations.Location = new System.Drawing.Point(0, 25);
            this.flexGridControlGVFProfileStations.Name = "flexGridControlGVFProfileStations";
            this.flexGridControlGVFProfileStations.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlGVFProfileStations.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlGVFProfileStations, false);
            this.flexGridControlGVFProfileStations.Size = new System.Drawing.Size(542, 291);
            this.flexGridControlGVFProfileStations.SupportsColumnTooltips = false;
            this.flexGridControlGVFProfileStations.TabIndex = 0;
            this.flexGridControlGVFProfileStations.TableModel = null;
            // 
            // xpToolBarGVFProfileChart
            // 
            this.xpToolBarGVFProfileChart.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.xpToolBarGVFProfileChart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.barItemPrintPreview});
            this.xpToolBarGVFProfileChart.Location = new System.Drawing.Point(0, 0);
            this.xpToolBarGVFProfileChart.Name = "xpToolBarGVFProfileChart";
            this.xpToolBarGVFProfileChart.Size = new System.Drawing.Size(542, 25);
            this.xpToolBarGVFProfileChart.TabIndex = 1;
            this.xpToolBarGVFProfileChart.Text = "toolStrip1";
            // 
            // barItemPrintPreview
            // 
            this.barItemPrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("barItemPrintPreview.Image")));
            this.barItemPrintPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barItemPrintPreview.Name = "barItemPrintPreview";
            this.barItemPrintPreview.Size = new System.Drawing.Size(104, 22);
            this.barItemPrintPreview.Text = "[Print Preview]";
            // 
            // GVFProfileChartForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(542, 316);
            this.Controls.Add(this.flexGridControlGVFProfileStations);
            this.Controls.Add(this.xpToolBarGVFProfileChart);
            this.Name = "GVFProfileChartForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.ShowInTaskbar = false;
            this.Text = "GVFProfileChartForm";
            this.xpToolBarGVFProfileChart.ResumeLayout(false);
            this.xpToolBarGVFProfileChart.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion //Methods
    }
}
