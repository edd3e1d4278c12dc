/*
 * Displays pressure calculation results: a summary list on top and, below it, tabbed lists of
 * trials, information messages and status messages, each bound to a list-view model held by the
 * control model. Selecting rows in the summary reloads the three lower lists for the selected
 * rows, while scenario and project events reload every list through UpdateCalculationSummary. The
 * toolbar copies the summary to the clipboard, opens a report, opens or brings forward one graph
 * window kept in m_GraphForm, or shows help. Lists are first bound in InitializeBindings and
 * rebound in RefreshUserControl, and each subscription made in InitializeEvents is removed again
 * in DisposeEvents.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Water.Forms.Application.Scenarios;
using Syrofen.Water.Forms.Forms.Scenarios;

namespace Syrofen.Water.Forms.UserControls.Scenarios
{
	public class PressureCalculationSummaryUserControl : SyrofenUserControl
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// The toolbar handler tells buttons apart by their Tag strings ("Copy", "Report", "Graph",
		/// "Help"), so a changed Tag here must also be changed in the switch of
		/// toolBarPressureCalculationSummary_ButtonClick.
		/// </summary>
		private System.Windows.Forms.ToolBar toolBarPressureCalculationSummary;
		private System.Windows.Forms.ToolBarButton toolBarButtonCopy;
		private System.Windows.Forms.ToolBarButton toolBarButtonReport;
		private System.Windows.Forms.ToolBarButton toolBarButtonGraph;
		private System.Windows.Forms.Panel panelOuter;
		private System.Windows.Forms.Panel panelInnerTop;
		private System.Windows.Forms.Splitter splitterHorizontal;
		private System.Windows.Forms.Panel panelInnerBottom;
		private System.Windows.Forms.TabControl tabControlMessages;
		/// <summary>
		/// This page and its list are built here, but InitializeBindings removes the page from the
		/// tab control and never binds listViewControlFireFlow, so the page is not shown at run
		/// time.
		/// </summary>
		private System.Windows.Forms.TabPage tabPageFireFlow;
		private System.Windows.Forms.TabPage tabPageInfoMessages;
		private System.Windows.Forms.TabPage tabPageStatusMessages;
		private System.Windows.Forms.TabPage tabPageTrials;
		/// <summary>
		/// This is the only list whose PositionChanged event is wired, so its selection decides
		/// which rows the trials and message lists load.
		/// </summary>
		private ListViewControl listViewControlSummary;
        private ToolBarButton toolBarButtonHelp;
        private ListViewControl listViewControlFireFlow;
        private ListViewControl listViewControlInformation;
        private ListViewControl listViewControlStatus;
        private ListViewControl listViewControlTrials;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor and window management
		public PressureCalculationSummaryUserControl()
		{
			// The layout below calls helpProviderSyrofenForm, which this class does not declare,
			// so the base class must have created it before InitializeComponent runs.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed disposal releases the designer container; the base class disposal runs
			// in both cases.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );

		}
		/// <summary>
		/// Designer layout: sizes, docking and texts come from the resource file through
		/// ApplyResources, and only ButtonClick and PositionChanged are wired here, while every
		/// other handler is attached in InitializeEvents.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PressureCalculationSummaryUserControl));
            this.toolBarPressureCalculationSummary = new System.Windows.Forms.ToolBar();
            this.toolBarButtonCopy = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonReport = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonGraph = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
            this.panelOuter = new System.Windows.Forms.Panel();
            this.panelInnerBottom = new System.Windows.Forms.Panel();
            this.tabControlMessages = new System.Windows.Forms.TabControl();
            this.tabPageFireFlow = new System.Windows.Forms.TabPage();
            this.listViewControlFireFlow = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.tabPageInfoMessages = new System.Windows.Forms.TabPage();
            this.listViewControlInformation = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.tabPageStatusMessages = new System.Windows.Forms.TabPage();
            this.listViewControlStatus = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.tabPageTrials = new System.Windows.Forms.TabPage();
            this.listViewControlTrials = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.splitterHorizontal = new System.Windows.Forms.Splitter();
            this.panelInnerTop = new System.Windows.Forms.Panel();
            this.listViewControlSummary = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.panelOuter.SuspendLayout();
            this.panelInnerBottom.SuspendLayout();
            this.tabControlMessages.SuspendLayout();
            this.tabPageFireFlow.SuspendLayout();
            this.tabPageInfoMessages.SuspendLayout();
            this.tabPageStatusMessages.SuspendLayout();
            this.tabPageTrials.SuspendLayout();
            this.panelInnerTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBarPressureCalculationSummary
            // 
            resources.ApplyResources(this.toolBarPressureCalculationSummary, "toolBarPressureCalculationSummary");
            this.toolBarPressureCalculationSummary.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonCopy,
            this.toolBarButtonReport,
            this.toolBarButtonGraph,
            this.toolBarButtonHelp});
            this.toolBarPressureCalculationSummary.Divider = false;
            this.toolBarPressureCalculationSummary.Name = "toolBarPressureCalculationSummary";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarPressureCalculationSummary, ((bool)(resources.GetObject("toolBarPressureCalculationSummary.ShowHelp"))));
            this.toolBarPressureCalculationSummary.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarPressureCalculationSummary_ButtonClick);
            // 
            // toolBarButtonCopy
            // 
            this.toolBarButtonCopy.Name = "toolBarButtonCopy";
            this.toolBarButtonCopy.Tag = "Copy";
            resources.ApplyResources(this.toolBarButtonCopy, "toolBarButtonCopy");
            // 
            // toolBarButtonReport
            // 
            this.toolBarButtonReport.Name = "toolBarButtonReport";
            this.toolBarButtonReport.Tag = "Report";
            resources.ApplyResources(this.toolBarButtonReport, "toolBarButtonReport");
            // 
            // toolBarButtonGraph
            // 
            this.toolBarButtonGraph.Name = "toolBarButtonGraph";
            this.toolBarButtonGraph.Tag = "Graph";
            resources.ApplyResources(this.toolBarButtonGraph, "toolBarButtonGraph");
            // 
            // toolBarButtonHelp
            // 
            this.toolBarButtonHelp.Name = "toolBarButtonHelp";
            this.toolBarButtonHelp.Tag = "Help";
            resources.ApplyResources(this.toolBarButtonHelp, "toolBarButtonHelp");
            // 
            // panelOuter
            // 
            this.panelOuter.Controls.Add(this.panelInnerBottom);
            this.panelOuter.Controls.Add(this.splitterHorizontal);
            this.panelOuter.Controls.Add(this.panelInnerTop);
            resources.ApplyResources(this.panelOuter, "panelOuter");
            this.panelOuter.Name = "panelOuter";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelOuter, ((bool)(resources.GetObject("panelOuter.ShowHelp"))));
            // 
            // panelInnerBottom
            // 
            this.panelInnerBottom.Controls.Add(this.tabControlMessages);
            resources.ApplyResources(this.panelInnerBottom, "panelInnerBottom");
            this.panelInnerBottom.Name = "panelInnerBottom";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelInnerBottom, ((bool)(resources.GetObject("panelInnerBottom.ShowHelp"))));
            // 
            // tabControlMessages
            // 
            this.tabControlMessages.Controls.Add(this.tabPageFireFlow);
            this.tabControlMessages.Controls.Add(this.tabPageInfoMessages);
            this.tabControlMessages.Controls.Add(this.tabPageStatusMessages);
            this.tabControlMessages.Controls.Add(this.tabPageTrials);
            resources.ApplyResources(this.tabControlMessages, "tabControlMessages");
            this.tabControlMessages.Name = "tabControlMessages";
            this.tabControlMessages.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlMessages, ((bool)(resources.GetObject("tabControlMessages.ShowHelp"))));
            // 
            // tabPageFireFlow
            // 
            this.tabPageFireFlow.Controls.Add(this.listViewControlFireFlow);
            resources.ApplyResources(this.tabPageFireFlow, "tabPageFireFlow");
            this.tabPageFireFlow.Name = "tabPageFireFlow";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageFireFlow, ((bool)(resources.GetObject("tabPageFireFlow.ShowHelp"))));
            // 
            // listViewControlFireFlow
            // 
            this.listViewControlFireFlow.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlFireFlow, "listViewControlFireFlow");
            this.listViewControlFireFlow.ListViewLargeImageList = null;
            this.listViewControlFireFlow.ListViewModel = null;
            this.listViewControlFireFlow.ListViewSmallImageList = null;
            this.listViewControlFireFlow.Name = "listViewControlFireFlow";
            this.listViewControlFireFlow.OverrideDoubleClick = false;
            this.listViewControlFireFlow.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlFireFlow, ((bool)(resources.GetObject("listViewControlFireFlow.ShowHelp"))));
            // 
            // tabPageInfoMessages
            // 
            this.tabPageInfoMessages.Controls.Add(this.listViewControlInformation);
            resources.ApplyResources(this.tabPageInfoMessages, "tabPageInfoMessages");
            this.tabPageInfoMessages.Name = "tabPageInfoMessages";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageInfoMessages, ((bool)(resources.GetObject("tabPageInfoMessages.ShowHelp"))));
            // 
            // listViewControlInformation
            // 
            this.listViewControlInformation.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlInformation, "listViewControlInformation");
            this.listViewControlInformation.ListViewLargeImageList = null;
            this.listViewControlInformation.ListViewModel = null;
            this.listViewControlInformation.ListViewSmallImageList = null;
            this.listViewControlInformation.Name = "listViewControlInformation";
            this.listViewControlInformation.OverrideDoubleClick = false;
            this.listViewControlInformation.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlInformation, ((bool)(resources.GetObject("listViewControlInformation.ShowHelp"))));
            // 
            // tabPageStatusMessages
            // 
            this.tabPageStatusMessages.Controls.Add(this.listViewControlStatus);
            resources.ApplyResources(this.tabPageStatusMessages, "tabPageStatusMessages");
            this.tabPageStatusMessages.Name = "tabPageStatusMessages";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageStatusMessages, ((bool)(resources.GetObject("tabPageStatusMessages.ShowHelp"))));
            // 
            // listViewControlStatus
            // 
            this.listViewControlStatus.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlStatus, "listViewControlStatus");
            this.listViewControlStatus.ListViewLargeImageList = null;
            this.listViewControlStatus.ListViewModel = null;
            this.listViewControlStatus.ListViewSmallImageList = null;
            this.listViewControlStatus.Name = "listViewControlStatus";
            this.listViewControlStatus.OverrideDoubleClick = false;
            this.listViewControlStatus.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlStatus, ((bool)(resources.GetObject("listViewControlStatus.ShowHelp"))));
            // 
            // tabPageTrials
            // 
            this.tabPageTrials.Controls.Add(this.listViewControlTrials);
            resources.ApplyResources(this.tabPageTrials, "tabPageTrials");
            this.tabPageTrials.Name = "tabPageTrials";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageTrials, ((bool)(resources.GetObject("tabPageTrials.ShowHelp"))));
            // 
            // listViewControlTrials
            // 
            this.listViewControlTrials.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlTrials, "listViewControlTrials");
            this.listViewControlTrials.ListViewLargeImageList = null;
            this.listViewControlTrials.ListViewModel = null;
            this.listViewControlTrials.ListViewSmallImageList = null;
            this.listViewControlTrials.Name = "listViewControlTrials";
            this.listViewControlTrials.OverrideDoubleClick = false;
            this.listViewControlTrials.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlTrials, ((bool)(resources.GetObject("listViewControlTrials.ShowHelp"))));
            // 
            // splitterHorizontal
            // 
            resources.ApplyResources(this.splitterHorizontal, "splitterHorizontal");
            this.splitterHorizontal.Name = "splitterHorizontal";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterHorizontal, ((bool)(resources.GetObject("splitterHorizontal.ShowHelp"))));
            this.splitterHorizontal.TabStop = false;
            // 
            // panelInnerTop
            // 
            this.panelInnerTop.Controls.Add(this.listViewControlSummary);
            resources.ApplyResources(this.panelInnerTop, "panelInnerTop");
            this.panelInnerTop.Name = "panelInnerTop";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelInnerTop, ((bool)(resources.GetObject("panelInnerTop.ShowHelp"))));
            // 
            // listViewControlSummary
            // 
            this.listViewControlSummary.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlSummary, "listViewControlSummary");
            this.listViewControlSummary.ListViewLargeImageList = null;
            this.listViewControlSummary.ListViewModel = null;
            this.listViewControlSummary.ListViewSmallImageList = null;
            this.listViewControlSummary.Name = "listViewControlSummary";
            this.listViewControlSummary.OverrideDoubleClick = false;
            this.listViewControlSummary.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlSummary, ((bool)(resources.GetObject("listViewControlSummary.ShowHelp"))));
            this.listViewControlSummary.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlSummary_PositionChanged);
            // 
            // PressureCalculationSummaryUserControl
            // 
            this.Controls.Add(this.panelOuter);
            this.Controls.Add(this.toolBarPressureCalculationSummary);
            this.Name = "PressureCalculationSummaryUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.panelOuter.ResumeLayout(false);
            this.panelInnerBottom.ResumeLayout(false);
            this.tabControlMessages.ResumeLayout(false);
            this.tabPageFireFlow.ResumeLayout(false);
            this.tabPageInfoMessages.ResumeLayout(false);
            this.tabPageStatusMessages.ResumeLayout(false);
            this.tabPageTrials.ResumeLayout(false);
            this.panelInnerTop.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Rebinds each list to the list-view model the control model holds now, and does nothing
		/// while no project is assigned.
		/// </summary>
		public override void RefreshUserControl()
		{
			if(PressureCalculationSummaryControlModel.AssignedProject==null)
			{
				return;
			}
            
			// The summary is unbound, bound once with no model and then bound to the model, so an
			// unchanged model instance still gets connected again.
			listViewControlSummary.UnbindToListViewModel();
			listViewControlSummary.ListViewModel = null; // required to reconnect when changed with same object
			listViewControlSummary.BindToListViewModel();
			listViewControlSummary.ListViewModel = PressureCalculationSummaryControlModel.PressureCalcSummaryEditorModel;
			listViewControlSummary.BindToListViewModel();
			listViewControlSummary.ListView.FullRowSelect=true;
			listViewControlSummary.ListView.MultiSelect=true;
			// If setting -1 raises PositionChanged, the summary handler returns at once because
			// the position is negative, so no trials or messages are loaded here.
			listViewControlSummary.ListViewModel.Position = -1;

			// The lower lists are unbound and rebound directly, without the empty-model step the
			// summary list uses.
			listViewControlInformation.UnbindToListViewModel();
			listViewControlInformation.ListViewModel = PressureCalculationSummaryControlModel.InfoMessagesListViewEditorModel;
			listViewControlInformation.BindToListViewModel();
			listViewControlInformation.ListView.FullRowSelect=true;

			listViewControlStatus.UnbindToListViewModel();
			listViewControlStatus.ListViewModel = PressureCalculationSummaryControlModel.StatusMessagesListViewEditorModel;
			listViewControlStatus.BindToListViewModel();
			listViewControlStatus.ListView.FullRowSelect=true;

			listViewControlTrials.UnbindToListViewModel();
			listViewControlTrials.ListViewModel = PressureCalculationSummaryControlModel.TrialsListViewEditorModel;
			listViewControlTrials.BindToListViewModel();
			listViewControlTrials.ListView.FullRowSelect=true;
		}

		#region Update methods
		/// <summary>
		/// The graph window, when open, is refreshed with the control model's PressureSubnetworkID;
		/// the pressureSubnetworkID argument is not read.
		/// </summary>
		public void RefreshPressureSummary(int pressureSubnetworkID)
		{
			// this gets called on scenario changes and reloads the graph viewer
			// if it exists no matter who is calling it.
			if(m_GraphForm != null)
			{
                m_GraphForm.FullRefresh(PressureCalculationSummaryControlModel.PressureSubnetworkID);
			}
		}
		
        /// <summary>
        /// Shows or hides the help toolbar button. Hiding it leaves the help context from
        /// InitializeBindings in place.
        /// </summary>
        public bool DisplayHelp
        {
            get { return toolBarButtonHelp.Visible; }
            set { toolBarButtonHelp.Visible = value; }
        }
		#endregion

		#region SyrofenUserControlBase overrides
		/// <summary>
		/// Help is set up only when HtmlHelp is still null, with context "9005", the same number
		/// the Help button passes to ShowHelp.
		/// </summary>
		protected override void InitializeBindings()
		{
		    if (HtmlHelp == null)
		    {
                base.InitializeHelpEx(this,"9005");
		    }

			// Same binding as in RefreshUserControl, but without an unbind first, since nothing is
			// bound yet.
			listViewControlSummary.ListViewModel = PressureCalculationSummaryControlModel.PressureCalcSummaryEditorModel;
			listViewControlSummary.BindToListViewModel();
			listViewControlSummary.ListView.FullRowSelect=true;
			listViewControlSummary.ListView.MultiSelect=true;
			listViewControlSummary.ListViewModel.Position = -1;

            // Removing the fire flow page leaves three tabs: information, status and trials.
            tabControlMessages.TabPages.Remove(this.tabPageFireFlow);
			listViewControlInformation.ListViewModel = PressureCalculationSummaryControlModel.InfoMessagesListViewEditorModel;
			listViewControlInformation.BindToListViewModel();
			listViewControlInformation.ListView.FullRowSelect=true;

			listViewControlStatus.ListViewModel = PressureCalculationSummaryControlModel.StatusMessagesListViewEditorModel;
			listViewControlStatus.BindToListViewModel();
			listViewControlStatus.ListView.FullRowSelect=true;

			listViewControlTrials.ListViewModel = PressureCalculationSummaryControlModel.TrialsListViewEditorModel;
			listViewControlTrials.BindToListViewModel();
			listViewControlTrials.ListView.FullRowSelect=true;
		}

		/// <summary>
		/// The control subscribes to the model's scenario and project channels. Any handler added
		/// here must also be removed in DisposeEvents, or the channels keep calling into a disposed
		/// control.
		/// </summary>
		protected override void InitializeEvents()
		{
		    PressureCalculationSummaryControlModel.ScenarioEventChannel.ScenarioChanged += ScenarioEventChannel_ScenarioChanged;
		    PressureCalculationSummaryControlModel.ProjectEventChannel.ProjectOpened += ProjectEventChannel_ProjectOpened;
		    PressureCalculationSummaryControlModel.ProjectEventChannel.ProjectChanged += ProjectEventChannel_ProjectChanged;
		    PressureCalculationSummaryControlModel.ProjectEventChannel.ProjectClosed += ProjectEventChannel_ProjectClosed;
			listViewControlInformation.SelectionEdited += listViewControlInformation_SelectionEdited;
			listViewControlStatus.SelectionEdited += listViewControlStatus_SelectionEdited;
			listViewControlInformation.MenuRequested += listViewControlInformation_MenuRequested;
			listViewControlStatus.MenuRequested += listViewControlStatus_MenuRequested;

		}

		protected override void DisposeEvents()
		{
            PressureCalculationSummaryControlModel.ScenarioEventChannel.ScenarioChanged -= ScenarioEventChannel_ScenarioChanged;
            PressureCalculationSummaryControlModel.ProjectEventChannel.ProjectOpened -= ProjectEventChannel_ProjectOpened;
            PressureCalculationSummaryControlModel.ProjectEventChannel.ProjectChanged -= ProjectEventChannel_ProjectChanged;
            PressureCalculationSummaryControlModel.ProjectEventChannel.ProjectClosed -= ProjectEventChannel_ProjectClosed;
			listViewControlInformation.SelectionEdited -= listViewControlInformation_SelectionEdited;
			listViewControlStatus.SelectionEdited -= listViewControlStatus_SelectionEdited;
			listViewControlInformation.MenuRequested -= listViewControlInformation_MenuRequested;
			listViewControlStatus.MenuRequested -= listViewControlStatus_MenuRequested;
		}

		/// <summary>
		/// Images are added in the order copy, report, graph, help, and the ImageIndex values 0 to
		/// 3 below rely on that order.
		/// </summary>
		protected override void InitializeVisually()
		{
			ImageList imageListLarge = new ImageList ();
			imageListLarge.Images.Add (GraphicResourceManager.Current["copy"] as Icon );
			imageListLarge.Images.Add (GraphicResourceManager.Current["report"] as Icon );
			imageListLarge.Images.Add (GraphicResourceManager.Current["graph"] as Icon );
            imageListLarge.Images.Add(GraphicResourceManager.Current["help"] as Icon);

			this.toolBarPressureCalculationSummary.ImageList = imageListLarge;
			this.toolBarButtonCopy.ImageIndex=0;
			this.toolBarButtonReport.ImageIndex=1;
			this.toolBarButtonGraph.ImageIndex=2;
		    toolBarButtonHelp.ImageIndex = 3;
		}

		protected override void InitializeText()
		{
		}

		protected override void RefreshBoundControls()
		{			
		}
		#endregion

        #region PressureCalculationSummaryUserControl

        #region Properties

        /// <summary>
        /// The cast uses "as", so a model of another type gives null, and every member below that
        /// reads it would then throw.
        /// </summary>
        private PressureCalculationResultsSummaryUserControlModel PressureCalculationSummaryControlModel
        {
            get { return UserControlModel as PressureCalculationResultsSummaryUserControlModel; }
        }

        #endregion

        #region Public methods
	    /// <summary>
	    /// Loads all lists for a scenario, passing a single index of -1 instead of a summary
	    /// selection.
	    /// </summary>
	    public void UpdateCalculationSummary(int scenarioID, int subnetworkID)
        {
            UpdateCalculationSummary(scenarioID, subnetworkID, new[] {-1} );
        }

        /// <summary>
        /// Returns quietly when no project is assigned or the project is closed. The three progress
        /// tasks are added in the same order as the three loads that use the indicator, and the
        /// summary results load last, without progress reporting.
        /// </summary>
        public void UpdateCalculationSummary(int scenarioID, int subnetworkID, int[] indices)
        {
            if (PressureCalculationSummaryControlModel.AssignedProject == null)
            {
                return;
            }

            if (!PressureCalculationSummaryControlModel.AssignedProject.IsOpen)
            {
                return;
            }

			IProgressIndicator progressIndicator = 
				new ProgressIndicatorForm( true, this );
			progressIndicator.AddTask(TextManager.Current[ "LoadingTrials" ]);
			progressIndicator.AddTask(TextManager.Current[ "LoadingInfoMessages" ]);
			progressIndicator.AddTask(TextManager.Current[ "LoadingStatusMessages" ]);

            PressureCalculationSummaryControlModel.TrialsListViewEditorModel.LoadTrials(indices, scenarioID,subnetworkID,  progressIndicator);
            PressureCalculationSummaryControlModel.InfoMessagesListViewEditorModel.LoadMessages(indices, scenarioID, progressIndicator);
            PressureCalculationSummaryControlModel.StatusMessagesListViewEditorModel.LoadMessages(indices, scenarioID, progressIndicator);
            PressureCalculationSummaryControlModel.PressureCalcSummaryEditorModel.LoadResults(scenarioID);

            // Done closes the indicator once every load has returned.
            progressIndicator.Done();
        }

        /// <summary>
        /// Builds a temporary graph model, copies the on-screen column widths into the summary
        /// column definitions and opens the report. Example: if the user widened column 2 to 150
        /// pixels, definition 2 gets Width 150 before NewReportFormModel runs. The loop assumes
        /// ColumnDefinitions has at least as many entries as the list view has columns.
        /// </summary>
        private void ShowReport(object aformParent)
        {
            PressureCalculationResultsSummaryGraphViewFormModel graphViewFormModel = PressureCalculationSummaryControlModel.NewPressureCalculationResultsSummaryGraphViewFormModel(PressureCalculationSummaryControlModel.PressureSubnetworkID);
            
            Graphics graphics = CreateGraphics();
            PressureCalculationResultsSummaryReportFormModel reportFormModel = null;
	        // The delegate is bound to this Graphics object, which is why graphics is disposed
	        // only in the finally block, after OpenReport has used it.
	        MeasureStringDelegate measureStringDelegate = graphics.MeasureString;
            
            try
            {
                graphViewFormModel.GraphModel.Update(graphViewFormModel.SelectedElementIDsElementTypeIDs);

                for(int i=0; i< listViewControlSummary.ListView.Columns.Count; i++)
                {
                    ColumnDefinition columnDef = (ColumnDefinition)PressureCalculationSummaryControlModel.PressureCalcSummaryEditorModel.ColumnDefinitions[i];
                    columnDef.Width = listViewControlSummary.ListView.Columns[i].Width;
                }

            	reportFormModel = PressureCalculationSummaryControlModel.NewReportFormModel(graphViewFormModel.GraphModel, measureStringDelegate);
                reportFormModel.OpenReport(true);
            }
            finally
            {
                graphics.Dispose();

                if(reportFormModel != null)
                {
                    reportFormModel.Dispose();
                }
                
                graphViewFormModel.Dispose();
            }
        }

        /// <summary>
        /// Keeps one graph window: the first call creates and shows it, later calls reset its owner
        /// and bring it to the front. graphForm_Closing clears the field so that the next call
        /// builds a new window.
        /// </summary>
        private void ShowGraph()
        {
            if (m_GraphForm == null)
            {
                m_GraphForm = new PressureCalculationResultsSummaryGraphViewerForm(PressureCalculationSummaryControlModel.NewPressureCalculationResultsSummaryGraphViewFormModel(PressureCalculationSummaryControlModel.PressureSubnetworkID));
                m_GraphForm.GraphFormClosing += graphForm_Closing;
                FormLibrary.Show(m_GraphForm, PressureCalculationSummaryControlModel.OwnerWindow);

            }
            else
            {
                FormLibrary.SetOwnerWindow(m_GraphForm, PressureCalculationSummaryControlModel.OwnerWindow);
                m_GraphForm.BringToFront();
            }
        }
        #endregion
        #endregion

        #region Events Handlers

		/// <summary>
		/// Negative positions and empty selections load nothing. Otherwise the selected indices are
		/// copied and the three lower lists reload for the active scenario. A progress form appears
		/// only when the first selected index is 0: selecting rows 0 and 3 gives {0, 3} with a
		/// form, while selecting row 2 alone gives {2} with a NullProgressIndicator.
		/// </summary>
		private void listViewControlSummary_PositionChanged(object aobject, PositionEventArgs apea)
		{

			if( apea.Position < 0 )
				return;
		
			int[] indices = new int[ listViewControlSummary.ListView.SelectedIndices.Count ];

		    if (indices.Length == 0) { return; }

			for( int i = 0; i < listViewControlSummary.ListView.SelectedIndices.Count; ++i )
				indices[ i ] = listViewControlSummary.ListView.SelectedIndices[ i ];

            IProgressIndicator progressIndicator = null;

		    if (indices[0] == 0)
		    {
                progressIndicator = new ProgressIndicatorForm(true, this);
            }
            else
            {
                progressIndicator = new NullProgressIndicator();
            }

            // Both kinds of indicator receive the same three tasks in load order, so the loaders
            // can treat them alike.
            progressIndicator.AddTask(TextManager.Current[ "LoadingTrials" ]);
            progressIndicator.AddTask(TextManager.Current[ "LoadingInfoMessages" ]);
            progressIndicator.AddTask(TextManager.Current[ "LoadingStatusMessages" ]);

            PressureCalculationSummaryControlModel.TrialsListViewEditorModel.LoadTrials(indices, PressureCalculationSummaryControlModel.ActiveScenarioId, PressureCalculationSummaryControlModel.PressureSubnetworkID, progressIndicator);
            PressureCalculationSummaryControlModel.InfoMessagesListViewEditorModel.LoadMessages(indices, PressureCalculationSummaryControlModel.ActiveScenarioId, progressIndicator);
            PressureCalculationSummaryControlModel.StatusMessagesListViewEditorModel.LoadMessages(indices, PressureCalculationSummaryControlModel.ActiveScenarioId, progressIndicator);

		    progressIndicator.Done();
		}

		/// <summary>
		/// For ScenariosDataChanged, the lists reload only for a positive scenario ID that differs
		/// from the active one. Computed and ResultsCreated reload for any positive ID. Other
		/// change types are ignored.
		/// </summary>
		private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
		{
			int scenarioId = e.ScenarioId;

			switch(e.ScenarioChangeType)
			{
				case ScenarioChangeType.ScenariosDataChanged:
					if (scenarioId > 0 && PressureCalculationSummaryControlModel.ActiveScenarioId != scenarioId)
					{
						UpdateCalculationSummary(scenarioId,PressureCalculationSummaryControlModel.PressureSubnetworkID);
					}
					break;
				case ScenarioChangeType.Computed :
				case ScenarioChangeType.ResultsCreated :
					if (scenarioId > 0)
					{
						UpdateCalculationSummary(scenarioId,PressureCalculationSummaryControlModel.PressureSubnetworkID);
					}
					break;
			}

		}
		
		private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
		{
		    PressureCalculationSummaryControlModel.HandleProjectOpened(apea);
		}

		private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
		{
			// The title is reset with the "None" text in both slots before the model handles the
			// change.
			Text = TextManager.Current["CalculationSummaryForm", TextManager.Current["DemandUnitDemandEditor.None"], TextManager.Current["DemandUnitDemandEditor.None"]];
            PressureCalculationSummaryControlModel.HandleProjectChanged(apea);

			// Lists and the graph window reload only when the changed project exists and is open,
			// using the active scenario the model holds after HandleProjectChanged.
			if (apea.Project != null && apea.Project.IsOpen) 
			{
				int scenarioId = PressureCalculationSummaryControlModel.ActiveScenarioId;

                UpdateCalculationSummary(scenarioId, PressureCalculationSummaryControlModel.PressureSubnetworkID);

				if(m_GraphForm!=null)
				{
					m_GraphForm.FullRefresh(PressureCalculationSummaryControlModel.PressureSubnetworkID);
				}
			}

			
		}
		
		private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
		{
		    PressureCalculationSummaryControlModel.HandleProjectClosed(apea);
		}

		/// <summary>
		/// Dispatches on the button Tag, and an unknown tag does nothing. Copy gets a text string
		/// from the control model, with a progress form, and puts it on the clipboard.
		/// </summary>
		private void toolBarPressureCalculationSummary_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string tag = (string)e.Button.Tag;

			switch(tag)
			{
				case "Copy":
			        IProgressIndicator progressIndicator = new ProgressIndicatorForm( true, this );
					string data = PressureCalculationSummaryControlModel.Copy(progressIndicator);     
					Clipboard.SetDataObject(data);
					break;
				case "Report":
					ShowReport(this);
					break;
				case "Graph":
					ShowGraph();
					break;
				case "Help":
				    HtmlHelp.ShowHelp(this,Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TriPane,9005);
					break;
			}
		}
		
		/// <summary>
		/// Unsubscribing and clearing m_GraphForm lets ShowGraph create a new window next time and
		/// stops RefreshPressureSummary from refreshing a closed one.
		/// </summary>
		private void graphForm_Closing(object sender, EventArgs e)
		{
			m_GraphForm.GraphFormClosing -= graphForm_Closing;
			m_GraphForm = null;
		}
		
		/// <summary>
		/// Zooms to the edited row only when the information model reports that the position can be
		/// zoomed.
		/// </summary>
		private void listViewControlInformation_SelectionEdited(object aobject, SelectionEditedEventArgs e)
		{
			if(PressureCalculationSummaryControlModel.InfoMessagesListViewEditorModel.CanZoom(e.Position))
			{
				PressureCalculationSummaryControlModel.InfoMessagesListViewEditorModel.ZoomTo(e.Position);
			}
		}

		private void listViewControlStatus_SelectionEdited(object aobject, SelectionEditedEventArgs e)
		{
			if(PressureCalculationSummaryControlModel.StatusMessagesListViewEditorModel.CanZoom(e.Position))
			{
				PressureCalculationSummaryControlModel.StatusMessagesListViewEditorModel.ZoomTo(e.Position);
			}
		}

		/// <summary>
		/// The menu is emptied on every request and the zoom item is added only when the current
		/// row can be zoomed, so rows that cannot be zoomed get an empty menu.
		/// </summary>
		private void listViewControlInformation_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
		{
			e.ContextMenu.MenuItems.Clear();        

			if(PressureCalculationSummaryControlModel.InfoMessagesListViewEditorModel.CanZoom(PressureCalculationSummaryControlModel.InfoMessagesListViewEditorModel.Position))
			{
				e.ContextMenu.MenuItems.Add( new MenuItem( TextManager.Current["pressureCalcSummaryZoomTo"], new EventHandler(this.HandleInfoZoomTo))); 
			}
		}
	
		private void listViewControlStatus_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
		{
			e.ContextMenu.MenuItems.Clear();    
			if(PressureCalculationSummaryControlModel.StatusMessagesListViewEditorModel.CanZoom(PressureCalculationSummaryControlModel.StatusMessagesListViewEditorModel.Position))
			{
				e.ContextMenu.MenuItems.Add( new MenuItem( TextManager.Current["pressureCalcSummaryZoomTo"], new EventHandler(this.HandleStatusZoomTo))); 
			}
		}
		
		/// <summary>
		/// CanZoom is checked again when the item is clicked, because the list position can change
		/// between opening the menu and clicking.
		/// </summary>
		private void HandleInfoZoomTo(Object sender, EventArgs e)
		{
			if(PressureCalculationSummaryControlModel.InfoMessagesListViewEditorModel.CanZoom(PressureCalculationSummaryControlModel.InfoMessagesListViewEditorModel.Position))
			{
				PressureCalculationSummaryControlModel.InfoMessagesListViewEditorModel.ZoomTo(PressureCalculationSummaryControlModel.InfoMessagesListViewEditorModel.Position);
			}
		}

		private void HandleStatusZoomTo(Object sender, EventArgs e)
		{
			if(PressureCalculationSummaryControlModel.StatusMessagesListViewEditorModel.CanZoom(PressureCalculationSummaryControlModel.StatusMessagesListViewEditorModel.Position))
			{
				PressureCalculationSummaryControlModel.StatusMessagesListViewEditorModel.ZoomTo(PressureCalculationSummaryControlModel.StatusMessagesListViewEditorModel.Position);
			}
		}
		#endregion

        /// <summary>
        /// Holds the open graph window, or null when none is open. It is set in ShowGraph and
        /// cleared in graphForm_Closing.
        /// </summary>
        private PressureCalculationResultsSummaryGraphViewerForm m_GraphForm;
    }
}
