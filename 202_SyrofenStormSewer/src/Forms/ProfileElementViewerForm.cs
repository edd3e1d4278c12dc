/*
 * Shows one stored profile element as a TeeChart chart and keeps it in step with the project.
 * InitializeBindings runs InitializeProfile, which turns the profile's selection set into domain
 * elements, creates a ProfileBuilder for the chart, reloads any saved chart template, builds the
 * series and reapplies the labels, RENDATIA, EGL, legend and annotation-table switches from the
 * profile's ProfileSettingsElement. Scenario, element and numeric-format events and menu clicks
 * rebuild or refresh through that builder and write each switch back to the settings. Dispose
 * saves the chart template back to the settings, and the print, preview and DXF paths draw from
 * the builder's scaled drawing data.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Windows.Forms.Steema.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.Support.Profiling;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.StormSewer.Forms.Profiling;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.Profiling;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Resources;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using Syrofen.Support.NumericalMethods;
using Steema.TeeChart;

namespace Syrofen.StormSewer.Forms
{
	/// <summary>
	/// Defines the ProfileElementViewer form.
	/// </summary>
	public class ProfileElementViewerForm : SyrofenModelessForm
	{
        #region Private Data

        /// <summary>
        /// Filled lazily by the Project property from the parent model's current graphical project.
        /// Once set, it keeps that project for the life of the form, so every event handler
        /// compares an event's project with this value and not with whatever project is current
        /// later.
        /// </summary>
        private IDomainProject m_project;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Replaced by a new builder each time InitializeProfile runs. Every other method reaches
        /// it through ProfileBuilder and assumes InitializeProfile has already built the chart at
        /// least once.
        /// </summary>
        private ProfileBuilder m_Builder;


        private Panel panelToolBar;
        private Steema.TeeChart.TChart profileChart;
        private System.Windows.Forms.ToolBar toolBarChart;
        private System.Windows.Forms.ToolBarButton toolBarButtonZoom;
        private System.Windows.Forms.ToolBarButton toolBarButtonZoomExtents;
        private System.Windows.Forms.ToolBarButton toolBarButtonSettings;
        private System.Windows.Forms.ToolBarButton toolBarButtonPrint;
        private System.Windows.Forms.ToolBarButton toolBarButtonPrintPreview;
        private System.Windows.Forms.ToolBarButton toolBarButtonCopy;
        private System.Windows.Forms.ContextMenu contextMenuSettings;
        private System.Windows.Forms.MenuItem menuItemDisplayLabels;
		/// <summary>
		/// The profile element being charted. The first build takes it from the list-view model's
		/// ElementId. Refreshing builds keep the stored value, so a later change of selection in
		/// the list does not retarget a viewer that is already open.
		/// </summary>
		private int m_ProfileElementId;

		private ScenarioAnimationToolbarControl scenarioAnimationToolbarControl;

        private System.Windows.Forms.ToolBarButton toolBarButtonSep2;
        private System.Windows.Forms.ToolBarButton toolBarButtonSep;
		private System.Windows.Forms.MenuItem menuItemChartOptions;
        private System.Windows.Forms.MenuItem menuItemAnnotationTable;
		/// <summary>
		/// Set only when an animation model is passed to the constructor. Otherwise it stays null,
		/// and each read of it sits behind an IsAnimationAvailable check.
		/// </summary>
		private ScenarioAnimationOptionsControlModel m_ScenarioAnimationOptionsControlModel;

        /// <summary>
        /// Holds the chart template stream taken from the profile's settings by InitializeProfile.
        /// Dispose uses a non-null value as the signal to save the chart's current template back
        /// into those settings.
        /// </summary>
        private System.IO.Stream settingsStream;
		private Syrofen.Domain.IScenarioManager m_scenarioManager;

        private System.Windows.Forms.ToolBarButton toolBarButtonSep3;
  
        private Steema.TeeChart.Editor m_teeChartEditor;

		/// <summary>
		/// The left-axis value found at the pixel where the last zoom drag started (Zoom.y1). While
		/// the chart stays zoomed, RefreshOriginReferences reuses it as the fill origin of the area
		/// series.
		/// </summary>
		private double m_origin;
        private System.Windows.Forms.MenuItem menuItemRENDATIA;
        private System.Windows.Forms.MenuItem menuItemEGL;
        private System.Windows.Forms.MenuItem menuItemAxisOptions;
        private System.Windows.Forms.MenuItem menuItemExportToDXF;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem3;
        private ContextMenu contextMenuPrintPreview;
        private MenuItem menuItemPrintPreviewFitToPage;
        private MenuItem menuItemPrintPreviewScaled;
        private ContextMenu contextMenuPrint;
        private MenuItem menuItemPrintFitToPage;
        private MenuItem menuItemPrintScaled;
        /// <summary>
        /// Fixed in the constructor and true only when an animation options model was supplied. It
        /// decides whether the animation toolbar is shown, loaded and unloaded, and whether profile
        /// titles carry a time label.
        /// </summary>
        private bool m_IsAnimationAvailable;
        private MenuItem menuItemExportToDrawing;
        private MenuItem menuItemLegend;
        #endregion //Private Data

        #region Constructors and Destructor
        /// <summary>
        /// Opens a viewer that has no scenario animation and is not a temporary profile.
        /// </summary>
        public ProfileElementViewerForm(SyrofenFormModel formmodel) : this(formmodel, null, false) { }

        /// <summary>
        /// The scenario manager and TempProfileID are read before InitializeComponent, through
        /// FormModel, which the base constructor has already set. TempProfileID captures the list
        /// model's ElementId at this point. It is the row that the closing prompt later renames or
        /// removes. The animation control can only be loaded after InitializeComponent has created
        /// it.
        /// </summary>
        public ProfileElementViewerForm(SyrofenFormModel formmodel, ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel,
            bool isTempProfile) : base(formmodel)
		{
            if (scenarioAnimationOptionsControlModel == null)
            {
                m_IsAnimationAvailable = false;
            }
            else
            {
                m_IsAnimationAvailable = true;
            }
			
			// The casts require formmodel to be a ProfileElementViewerFormModel whose current
			// project implements IGraphicalProject; any other model fails here with an
			// InvalidCastException.
			m_scenarioManager = ((IGraphicalProject) ((ProfileElementViewerFormModel) formmodel).ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject).ScenarioManager;
            IsTempProfile = isTempProfile;            
            TempProfileID = ProfileFormModel.ProfileElementListViewEditorModel.ElementId;
           
			InitializeComponent();
            
			InitializeHelpEx(this, "35074");

            TeeChartLanguageHelper.SetLanguage();

			if(IsAnimationAvailable)
			{
				m_ScenarioAnimationOptionsControlModel = scenarioAnimationOptionsControlModel;
				scenarioAnimationToolbarControl.LoadScenarioAnimationControl(ScenarioAnimationOptionsControlModel,
					((ProfileElementViewerFormModel)formmodel).ProfileElementListViewEditorModel.ProjectEventChannel, Project);
			}

            // Just want default menu -> checked
            menuItemAnnotationTable.Checked = false;
            // These starting checks are overwritten by InitializeProfile from the profile's stored
            // settings once bindings are set up.
            menuItemDisplayLabels.Checked = false;
            menuItemRENDATIA.Checked = true;
            // EGL starts checked only when the form model supports EGL in profiles.
            menuItemEGL.Checked = ProfileFormModel.SupportsEGLInProfiles;
            
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if( disposing )
            {
                // Animation is paused and its manager unloaded before the chart is touched, so no
                // timer-driven update reaches a chart that is being torn down.
                if (scenarioAnimationToolbarControl != null && IsAnimationAvailable)
                {
                    scenarioAnimationToolbarControl.SetPlayState(PlayState.Pause);
                    scenarioAnimationToolbarControl.UnloadScenarioAnimationManager();
                }

                // A template is saved only when the profile's settings held a stream at the last
                // InitializeProfile. The field is then pointed at a fresh MemoryStream, so the
                // save does not write into the stream that was read.
                if (settingsStream != null && profileChart != null)
                {
                    settingsStream = new System.IO.MemoryStream();
                    settingsStream.Position = 0;

                    // Point values are cleared so the saved template carries the chart's
                    // formatting without this run's data.
                    foreach (Steema.TeeChart.Styles.Series series in this.profileChart.Series)
                    {
                        series.XValues.Clear();
                        series.YValues.Clear();
                    }

                    // Undoing the zoom first means the template stores the unzoomed axes and not
                    // the user's last zoom window.
                    this.profileChart.Zoom.Undo();

                    // Custom axes and the two annotation-table series are left out of the
                    // template. BuildAnnotationTable creates them again when the table is next
                    // shown.
                    this.profileChart.Axes.Custom.Clear();
                    if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]) != null)
                    {
                        // The table series still points at a custom axis that was just cleared
                        // from the collection. The link is dropped before the series itself is
                        // removed.
                        this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]).CustomVertAxis = null;
                        this.profileChart.Series.Remove(this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]));
                    }
                    if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.AnnotationTableLabelsTitle"]) != null)
                    {
                        this.profileChart.Series.Remove(this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.AnnotationTableLabelsTitle"]));
                    }

                    // The template is written only after data, zoom and table parts are stripped,
                    // so the order of the steps above matters.
                    profileChart.Export.Template.Save(settingsStream);

                    // InitializeProfile reads this stream on the next build of the same profile
                    // and loads it back into the chart.
                    ProfileBuilder.GetProfileSettings(ProfileElementId).SettingsStream = settingsStream;
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            
            base.Dispose(disposing);
		}
		#endregion //Constructors and Destructor

		#region Controls

        /// <summary>
        /// Creates and lays out the controls from the form's resources. Each toolbar button's Tag
        /// string is what toolBarChart_ButtonClick switches on. The menu items' Index values fix
        /// their order in the settings drop-down, and profileChart_MouseDown clones a subset of
        /// them in that same order.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfileElementViewerForm));
            this.panelToolBar = new System.Windows.Forms.Panel();
            this.scenarioAnimationToolbarControl = new Syrofen.Framework.Windows.Forms.Components.ScenarioAnimationToolbarControl();
            this.toolBarChart = new System.Windows.Forms.ToolBar();
            this.toolBarButtonSettings = new System.Windows.Forms.ToolBarButton();
            this.contextMenuSettings = new System.Windows.Forms.ContextMenu();
            this.menuItemDisplayLabels = new System.Windows.Forms.MenuItem();
            this.menuItemAnnotationTable = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItemRENDATIA = new System.Windows.Forms.MenuItem();
            this.menuItemEGL = new System.Windows.Forms.MenuItem();
            this.menuItemLegend = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemAxisOptions = new System.Windows.Forms.MenuItem();
            this.menuItemChartOptions = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemExportToDXF = new System.Windows.Forms.MenuItem();
            this.menuItemExportToDrawing = new System.Windows.Forms.MenuItem();
            this.toolBarButtonSep = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonPrint = new System.Windows.Forms.ToolBarButton();
            this.contextMenuPrint = new System.Windows.Forms.ContextMenu();
            this.menuItemPrintFitToPage = new System.Windows.Forms.MenuItem();
            this.menuItemPrintScaled = new System.Windows.Forms.MenuItem();
            this.toolBarButtonPrintPreview = new System.Windows.Forms.ToolBarButton();
            this.contextMenuPrintPreview = new System.Windows.Forms.ContextMenu();
            this.menuItemPrintPreviewFitToPage = new System.Windows.Forms.MenuItem();
            this.menuItemPrintPreviewScaled = new System.Windows.Forms.MenuItem();
            this.toolBarButtonCopy = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonZoomExtents = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonZoom = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep3 = new System.Windows.Forms.ToolBarButton();
            this.profileChart = new Steema.TeeChart.TChart();
            this.panelTopLevelClientArea.SuspendLayout();
            this.panelToolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.profileChart);
            this.panelTopLevelClientArea.Controls.Add(this.panelToolBar);
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
            // 
            // panelToolBar
            // 
            this.panelToolBar.Controls.Add(this.scenarioAnimationToolbarControl);
            this.panelToolBar.Controls.Add(this.toolBarChart);
            resources.ApplyResources(this.panelToolBar, "panelToolBar");
            this.panelToolBar.Name = "panelToolBar";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelToolBar, ((bool)(resources.GetObject("panelToolBar.ShowHelp"))));
            // 
            // scenarioAnimationToolbarControl
            // 
            resources.ApplyResources(this.scenarioAnimationToolbarControl, "scenarioAnimationToolbarControl");
            this.scenarioAnimationToolbarControl.SyrofenContainerControlModel = null;
            this.scenarioAnimationToolbarControl.Name = "scenarioAnimationToolbarControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.scenarioAnimationToolbarControl, ((bool)(resources.GetObject("scenarioAnimationToolbarControl.ShowHelp"))));
            // 
            // toolBarChart
            // 
            resources.ApplyResources(this.toolBarChart, "toolBarChart");
            this.toolBarChart.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonSettings,
            this.toolBarButtonSep,
            this.toolBarButtonPrint,
            this.toolBarButtonPrintPreview,
            this.toolBarButtonCopy,
            this.toolBarButtonSep2,
            this.toolBarButtonZoomExtents,
            this.toolBarButtonZoom,
            this.toolBarButtonSep3});
            this.toolBarChart.Divider = false;
            this.toolBarChart.Name = "toolBarChart";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarChart, ((bool)(resources.GetObject("toolBarChart.ShowHelp"))));
            this.toolBarChart.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarChart_ButtonClick);
            // 
            // toolBarButtonSettings
            // 
            this.toolBarButtonSettings.DropDownMenu = this.contextMenuSettings;
            this.toolBarButtonSettings.Name = "toolBarButtonSettings";
            this.toolBarButtonSettings.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonSettings.Tag = "Settings";
            // 
            // contextMenuSettings
            // 
            this.contextMenuSettings.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemDisplayLabels,
            this.menuItemAnnotationTable,
            this.menuItem3,
            this.menuItemRENDATIA,
            this.menuItemEGL,
            this.menuItemLegend,
            this.menuItem2,
            this.menuItemAxisOptions,
            this.menuItemChartOptions,
            this.menuItem1,
            this.menuItemExportToDXF,
            this.menuItemExportToDrawing});
            // 
            // menuItemDisplayLabels
            // 
            this.menuItemDisplayLabels.Index = 0;
            resources.ApplyResources(this.menuItemDisplayLabels, "menuItemDisplayLabels");
            this.menuItemDisplayLabels.Click += new System.EventHandler(this.menuItemDisplayLabels_Click);
            // 
            // menuItemAnnotationTable
            // 
            this.menuItemAnnotationTable.Index = 1;
            resources.ApplyResources(this.menuItemAnnotationTable, "menuItemAnnotationTable");
            this.menuItemAnnotationTable.Click += new System.EventHandler(this.menuItemAnnotationTable_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            resources.ApplyResources(this.menuItem3, "menuItem3");
            // 
            // menuItemRENDATIA
            // 
            this.menuItemRENDATIA.Index = 3;
            resources.ApplyResources(this.menuItemRENDATIA, "menuItemRENDATIA");
            this.menuItemRENDATIA.Click += new System.EventHandler(this.menuItemRENDATIA_Click);
            // 
            // menuItemEGL
            // 
            this.menuItemEGL.Index = 4;
            resources.ApplyResources(this.menuItemEGL, "menuItemEGL");
            this.menuItemEGL.Click += new System.EventHandler(this.menuItemEGL_Click);
            // 
            // menuItemLegend
            // 
            this.menuItemLegend.Index = 5;
            resources.ApplyResources(this.menuItemLegend, "menuItemLegend");
            this.menuItemLegend.Click += new System.EventHandler(this.menuItemLegend_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 6;
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // menuItemAxisOptions
            // 
            this.menuItemAxisOptions.Index = 7;
            resources.ApplyResources(this.menuItemAxisOptions, "menuItemAxisOptions");
            this.menuItemAxisOptions.Click += new System.EventHandler(this.menuItemAxisOptions_Click);
            // 
            // menuItemChartOptions
            // 
            this.menuItemChartOptions.Index = 8;
            resources.ApplyResources(this.menuItemChartOptions, "menuItemChartOptions");
            this.menuItemChartOptions.Click += new System.EventHandler(this.menuItemChartOptions_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 9;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // menuItemExportToDXF
            // 
            this.menuItemExportToDXF.Index = 10;
            resources.ApplyResources(this.menuItemExportToDXF, "menuItemExportToDXF");
            this.menuItemExportToDXF.Click += new System.EventHandler(this.menuItemExportToDXF_Click);
            // 
            // menuItemExportToDrawing
            // 
            this.menuItemExportToDrawing.Index = 11;
            resources.ApplyResources(this.menuItemExportToDrawing, "menuItemExportToDrawing");
            this.menuItemExportToDrawing.Click += new System.EventHandler(this.menuItemExportToDrawing_Click);
            // 
            // toolBarButtonSep
            // 
            this.toolBarButtonSep.Name = "toolBarButtonSep";
            this.toolBarButtonSep.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonPrint
            // 
            this.toolBarButtonPrint.DropDownMenu = this.contextMenuPrint;
            this.toolBarButtonPrint.Name = "toolBarButtonPrint";
            this.toolBarButtonPrint.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonPrint.Tag = "Print";
            // 
            // contextMenuPrint
            // 
            this.contextMenuPrint.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemPrintFitToPage,
            this.menuItemPrintScaled});
            // 
            // menuItemPrintFitToPage
            // 
            this.menuItemPrintFitToPage.Index = 0;
            resources.ApplyResources(this.menuItemPrintFitToPage, "menuItemPrintFitToPage");
            this.menuItemPrintFitToPage.Click += new System.EventHandler(this.menuItemPrintFitToPage_Click);
            // 
            // menuItemPrintScaled
            // 
            this.menuItemPrintScaled.Index = 1;
            resources.ApplyResources(this.menuItemPrintScaled, "menuItemPrintScaled");
            this.menuItemPrintScaled.Click += new System.EventHandler(this.menuItemPrintScaled_Click);
            // 
            // toolBarButtonPrintPreview
            // 
            this.toolBarButtonPrintPreview.DropDownMenu = this.contextMenuPrintPreview;
            this.toolBarButtonPrintPreview.Name = "toolBarButtonPrintPreview";
            this.toolBarButtonPrintPreview.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonPrintPreview.Tag = "PrintPreview";
            // 
            // contextMenuPrintPreview
            // 
            this.contextMenuPrintPreview.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemPrintPreviewFitToPage,
            this.menuItemPrintPreviewScaled});
            // 
            // menuItemPrintPreviewFitToPage
            // 
            this.menuItemPrintPreviewFitToPage.Index = 0;
            resources.ApplyResources(this.menuItemPrintPreviewFitToPage, "menuItemPrintPreviewFitToPage");
            this.menuItemPrintPreviewFitToPage.Click += new System.EventHandler(this.menuItemPrintPreviewFitToPage_Click);
            // 
            // menuItemPrintPreviewScaled
            // 
            this.menuItemPrintPreviewScaled.Index = 1;
            resources.ApplyResources(this.menuItemPrintPreviewScaled, "menuItemPrintPreviewScaled");
            this.menuItemPrintPreviewScaled.Click += new System.EventHandler(this.menuItemPrintPreviewScaled_Click);
            // 
            // toolBarButtonCopy
            // 
            this.toolBarButtonCopy.Name = "toolBarButtonCopy";
            this.toolBarButtonCopy.Tag = "Copy";
            // 
            // toolBarButtonSep2
            // 
            this.toolBarButtonSep2.Name = "toolBarButtonSep2";
            this.toolBarButtonSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonZoomExtents
            // 
            this.toolBarButtonZoomExtents.Name = "toolBarButtonZoomExtents";
            this.toolBarButtonZoomExtents.Tag = "ZoomExtents";
            // 
            // toolBarButtonZoom
            // 
            this.toolBarButtonZoom.Name = "toolBarButtonZoom";
            this.toolBarButtonZoom.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.toolBarButtonZoom.Tag = "Zoom";
            // 
            // toolBarButtonSep3
            // 
            this.toolBarButtonSep3.Name = "toolBarButtonSep3";
            this.toolBarButtonSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // profileChart
            // 
            this.profileChart.Aspect.View3D = false;
            this.profileChart.Aspect.ZOffset = 0D;
            this.profileChart.Axes.Bottom.Labels.OnAxis = false;
            this.profileChart.Axes.Bottom.Labels.Style = Steema.TeeChart.AxisLabelStyle.Value;
            this.profileChart.BackColor = System.Drawing.SystemColors.Window;
            this.profileChart.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.profileChart, "profileChart");
            this.profileChart.Name = "profileChart";
            this.profileChart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
            this.profileChart.Panel.Brush.Color = System.Drawing.SystemColors.Window;
            this.helpProviderSyrofenForm.SetShowHelp(this.profileChart, ((bool)(resources.GetObject("profileChart.ShowHelp"))));
            this.profileChart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.profileChart_MouseDown);
            this.profileChart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.profileChart_MouseMove);
            // 
            // ProfileElementViewerForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "ProfileElementViewerForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.panelToolBar.ResumeLayout(false);
            this.panelToolBar.PerformLayout();
            this.ResumeLayout(false);

        }
     

		#endregion //Controls

        #region Overrides
        /// <summary>
        /// Enables or disables the chart and its six toolbar buttons together. The animation
        /// toolbar is left as it is.
        /// </summary>
        protected override void LockDownForm(bool aenabled)
        {
            this.profileChart.Enabled=aenabled;
            this.ChangeDisplayStateOfToolbarIcons(aenabled);
			
        }

        /// <summary>
        /// Shows a wait cursor for the first build. The argument false makes InitializeProfile take
        /// the profile id from the list model.
        /// </summary>
        protected override void InitializeBindings()
        {
            Cursor.Current = Cursors.WaitCursor;
            this.InitializeProfile(false);
            Cursor.Current = Cursors.Default;
        }
        
        /// <summary>
        /// Reading TeeChartEditor here creates the editor lazily, so CloseEditor can be hooked
        /// before the editor is first shown. The zoom and editor events belong to objects the form
        /// owns; DisposeEvents detaches the application-level channels, the size event, the model's
        /// Quit event and the format event.
        /// </summary>
        protected override void InitializeEvents()
        {
            ApplicationModel.ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
            ApplicationModel.DomainElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(DomainElementEventChannel_ElementsChanged);
            ApplicationModel.SupportElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(SupportElementEventChannel_ElementsChanged);
            this.SizeChanged += new EventHandler(Form_SizeChanged);
            ProfileFormModel.Quit += new EventHandler(ProfileFormModel_Quit);
            this.profileChart.Zoomed += new EventHandler(profileChart_Zoomed);
            this.profileChart.UndoneZoom += new EventHandler(profileChart_UndoZoom);
            TeeChartEditor.CloseEditor += new EventHandler(TeeChartEditor_CloseEditor);
            this.scenarioAnimationToolbarControl.NumericFormatChanged += HandleNumericFormatChanged;

        }

        


        /// <summary>
        /// Removing a freshly created delegate works because delegates compare equal when they have
        /// the same target and method.
        /// </summary>
        protected override void DisposeEvents()
        {
            ApplicationModel.ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
            ApplicationModel.DomainElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(DomainElementEventChannel_ElementsChanged);
            ApplicationModel.SupportElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(SupportElementEventChannel_ElementsChanged);
            this.SizeChanged -= new EventHandler(Form_SizeChanged);
            ProfileFormModel.Quit -= new EventHandler(ProfileFormModel_Quit);
            this.scenarioAnimationToolbarControl.NumericFormatChanged -= HandleNumericFormatChanged;
        }

        /// <summary>
        /// The window title is the localized form name followed by the label of the list model's
        /// current profile. A MenuItem whose text is "-" is drawn as a separator line, which is how
        /// menuItem1 to menuItem3 act as dividers.
        /// </summary>
        protected override void InitializeText()
        {
            this.Text = TextManager.Current[this.Name] + " " + ProfileManager.Element(ProfileFormModel.ProfileElementListViewEditorModel.ElementId).Label;
            this.toolBarButtonZoom.ToolTipText = TextManager.Current["zoom"];
            this.toolBarButtonZoomExtents.ToolTipText = TextManager.Current["zoomextents"];
            this.toolBarButtonSettings.ToolTipText = TextManager.Current["tooltipChartSettings"];
            this.toolBarButtonPrint.ToolTipText = TextManager.Current["tooltipPrint"];
            this.toolBarButtonPrintPreview.ToolTipText = TextManager.Current["tooltipPrintPreview"];
            this.toolBarButtonCopy.ToolTipText = TextManager.Current["tooltipCopy"];
            this.menuItemDisplayLabels.Text = TextManager.Current["ProfileElementViewerForm.ProfileContextMenuSettings.DisplayAnnotationLabels"];
            this.menuItemAnnotationTable.Text = TextManager.Current["ProfileElementViewerForm.ProfileContextMenuSettings.DisplayAnnotationTable"];
            this.menuItemRENDATIA.Text = TextManager.Current["ProfileElementViewerForm.ProfileContextMenuSettings.ShowRENDATIA"];
            this.menuItemEGL.Text = TextManager.Current["ProfileElementViewerForm.ProfileContextMenuSettings.ShowEGL"];
            this.menuItemLegend.Text = TextManager.Current["ProfileElementViewerForm.ProfileContextMenuSettings.ShowLegend"];
            this.menuItemChartOptions.Text = TextManager.Current["ProfileElementViewerForm.ProfileContextMenuSettings.ChartOptions"];
            this.menuItem1.Text = "-";
            this.menuItem2.Text = "-";
            this.menuItem3.Text = "-";
        }

        /// <summary>
        /// Sets the window icon and shows the animation toolbar only when animation is available.
        /// </summary>
        protected override void InitializeVisually()
        {
            this.Icon = (Icon)GraphicResourceManager.Current["profile"];
            this.scenarioAnimationToolbarControl.Visible = IsAnimationAvailable;
            
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }
            // The image list is owned by components, so it is disposed along with the form when
            // Dispose disposes components.
            ImageList profileImageList = new ImageList(components);
            this.toolBarChart.ImageList = profileImageList;
            profileImageList.Images.Add((Icon)GraphicResourceManager.Current["zoomrealtime"]);
            profileImageList.Images.Add((Icon)GraphicResourceManager.Current["zoomextents"]);
            profileImageList.Images.Add((Icon)GraphicResourceManager.Current["options"]);
            profileImageList.Images.Add((Icon)GraphicResourceManager.Current["print"]);
            profileImageList.Images.Add((Icon)GraphicResourceManager.Current["printpreview"]);
            profileImageList.Images.Add((Icon)GraphicResourceManager.Current["refresh"]);
            profileImageList.Images.Add((Icon)GraphicResourceManager.Current["copy"]);
           
            //images loaded in order above
            this.toolBarButtonZoom.ImageIndex = 0;
            // Each ImageIndex refers to a position in the Add sequence above. Inserting or
            // reordering images shifts which icon each button shows.
            this.toolBarButtonZoomExtents.ImageIndex = 1;
            this.toolBarButtonSettings.ImageIndex = 2;
            this.toolBarButtonPrint.ImageIndex = 3;
            this.toolBarButtonPrintPreview.ImageIndex = 4;
            this.toolBarButtonCopy.ImageIndex = 6;

            // The export-to-drawing item appears only when the feature manager supports inserting
            // DXF files in a drawing, and the EGL item only when EGL is supported in profiles.
            menuItemExportToDrawing.Visible = ProfileFormModel.FeatureManager.HasSupportForInsertingDXFInDrawing;
            menuItemEGL.Visible = ProfileFormModel.SupportsEGLInProfiles;
        }

		#endregion //Overrides

		#region Event Handlers


		/// <summary>
		/// Handles support-element additions in this form's project only; other change types and
		/// other projects are ignored. Each new id whose support type is ProfileElementManager
		/// triggers a full rebuild. The loop does not stop at the first match, so a batch that adds
		/// two profiles rebuilds twice.
		/// </summary>
		private void SupportElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
		{
			if (e.Project != Project)
			{
				return;
			}

			switch(e.ElementChangeType)
			{
				case ElementChangeType.ElementsAdded:
					for (int i=0; i<e.ElementIds.Count; i++)
					{
						int elementID = e.ElementIds[i];
						if (DomainDataSet.ModelingElementType(elementID) == ModelingElementType.SupportElement)
						{
							switch (DomainDataSet.SupportElementTypeID(elementID))
							{
								case (int) SupportElementType.ProfileElementManager:

									// A refreshing build keeps ProfileElementId. The switches are
									// then reapplied from the menu checks as they stand after the
									// rebuild.
									InitializeProfile(true);
									ToggleLabels(menuItemDisplayLabels.Checked);
									ToggleRENDATIA(menuItemRENDATIA.Checked);
									ToggleEGL(menuItemEGL.Checked);
									ToggleLegend(menuItemLegend.Checked);
									ToggleAnnotationTable(menuItemAnnotationTable.Checked);
									// When LeftIsUpstream is false, the bottom axis is inverted,
									// so upstream is drawn on the right.
									profileChart.Axes.Bottom.Inverted = (  ProfileBuilder.GetProfileSettings(ProfileElementId).LeftIsUpstream ? false : true );

									break;

								default:
									break;
							}
						}
					}

					break;
			}
		}


        /// <summary>
        /// Rebuilds when an added or removed element belongs to the selection set of any profile in
        /// the list model, not only the one shown here. The bFound flags end both loops at the
        /// first match, so one event causes at most one rebuild.
        /// </summary>
        private void DomainElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            if (e.Project != Project)
            {
                return;
            }

            switch (e.ElementChangeType)
            {
                //Refresh profile if link / inlet is added to selection in profile editor
                case ElementChangeType.ElementsAdded:
                    bool bFound = false;
                    for (int j = 0; j < e.ElementIds.Count && bFound == false; j++)
                    {
                        int newElementID = e.ElementIds[j];
                        // The profile list is read again for every new id, so it reflects the
                        // model at the time the event is handled.
                        ModelingElementCollection elements = ProfileFormModel.ProfileElementListViewEditorModel.Elements;

						int nodeID; 
                        for (int i = 0; i < elements.Count && bFound == false; ++i)
                        {
						    IModelingElement p = elements[i];
                            // The selection set of profile p, as the list of its member element
                            // ids.
                            HmIDCollection hmIdElements = (HmIDCollection)DomainDataSet.ProfileManager.SelectionSetField("SelectionSetElementIDs").GetValue(p.Id);
                            HmIDCollection laterals =  new HmIDCollection();

							foreach (int element in hmIdElements)
                            {
                                // Tap nodes are checked for an attached lateral. An id of 0 from
                                // AttachedLateralId means no lateral, and nothing is added.
                                DomainElementType detype = (DomainElementType)DomainDataSet.DomainElementTypeID(element);
                                switch (detype)
                                {
                                    case DomainElementType.TapNodeElementManager:
										nodeID = ProfileTapHelper.AttachedLateralId(element, Project);
										if (nodeID != 0) 
                                        {
											laterals.Add(nodeID);
                                        }
                                        break;
                                    default:
                                        break;
                                }

                            }

						    if (laterals.Count > 0)
						    {
						    	// The tap's laterals are appended so that a newly added lateral at
						    	// a tap in the profile counts as a match.
						    	hmIdElements.AddRange(laterals);
						    }

                            if (hmIdElements.Contains(newElementID))
                            {
                                bFound = true;
                            }
                        }
                    }
                    // The rebuild and switch reapplication run once, after the search, and only if
                    // something matched.
                    if (bFound == true)
                    {


                        InitializeProfile(true);
                        ToggleLabels(menuItemDisplayLabels.Checked);
                        ToggleRENDATIA(menuItemRENDATIA.Checked);
                        ToggleEGL(menuItemEGL.Checked);
                        ToggleLegend(menuItemLegend.Checked);
                        ToggleAnnotationTable(menuItemAnnotationTable.Checked);
                        profileChart.Axes.Bottom.Inverted = ( ProfileBuilder.GetProfileSettings(ProfileElementId).LeftIsUpstream ? false : true );
                    }
                    break;
                // Removals use the same search but without adding laterals, so only direct members
                // of a selection set count.
                case ElementChangeType.ElementsRemoved:
                    bool bFound2 = false;
                    for (int j = 0; j < e.ElementIds.Count && bFound2 == false; j++)
                    {
                        int newElementID = e.ElementIds[j];
                        ModelingElementCollection elements = ProfileFormModel.ProfileElementListViewEditorModel.Elements;
                        for (int i = 0; i < elements.Count && bFound2 == false; ++i)
                        {
						    IModelingElement p = elements[i];
                            HmIDCollection hmIdElements = (HmIDCollection)DomainDataSet.ProfileManager.SelectionSetField("SelectionSetElementIDs").GetValue(p.Id);
                        
							// (No data set here has a "Binder" element type.)
							if (hmIdElements.Contains(newElementID))
                            {
                                bFound2 = true;
                            }
                        }
                    }
                    if (bFound2 == true)
                    {
                        InitializeProfile(true);
                        ToggleLabels(menuItemDisplayLabels.Checked);
                        ToggleRENDATIA(menuItemRENDATIA.Checked);
                        ToggleEGL(menuItemEGL.Checked);
                        ToggleLegend(menuItemLegend.Checked);
                        ToggleAnnotationTable(menuItemAnnotationTable.Checked);
                        profileChart.Axes.Bottom.Inverted = (ProfileBuilder.GetProfileSettings(ProfileElementId).LeftIsUpstream ? false : true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Converts the zoom start pixel to a left-axis value and uses it as the fill origin of the
        /// ground, pipe-top, pipe-bottom and RENDATIA area series. Their fill then ends at the
        /// zoomed view's edge instead of the full-range minimum. The cast assumes each of these
        /// titled series is an Area series.
        /// </summary>
        void profileChart_Zoomed(object sender, System.EventArgs e)
        {
            this.m_origin = profileChart.Chart.Axes.Left.CalcPosPoint(this.profileChart.Chart.Zoom.y1);

            if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"]) != null)
            {
                ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"])).UseOrigin = true;
                ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"])).Origin = this.m_origin;
            }

            if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"]) != null)
            {
                ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"])).UseOrigin = true;
                ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"])).Origin = this.m_origin;
            }

            if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"]) != null)
            {
                ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"])).UseOrigin = true;
                ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"])).Origin = this.m_origin;
            }

            if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"]) != null)
            {
                ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"])).UseOrigin = true;
                ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"])).Origin = this.m_origin;
            }

            // The annotation table label is redrawn at the bottom-axis value under Zoom.x1, so the
            // label follows the zoomed window's start.
            this.ProfileBuilder.DrawAnnotationTableLabel(profileChart.Chart.Axes.Bottom.CalcPosPoint(profileChart.Chart.Zoom.x1));
        }

        /// <summary>
        /// An undone zoom puts the area origins back at the left axis minimum through ResetOrigin.
        /// </summary>
        void profileChart_UndoZoom(object sender, System.EventArgs e)
        {
            ResetOrigin();
        }

        /// <summary>
        /// Gives the four area series their fill origin after a build. While zoomed, they use
        /// m_origin from the last zoom. Otherwise, each existing series ends up with UseOrigin true
        /// and Origin equal to the left axis MinYValue. The else branch turns UseOrigin off first
        /// and then back on; only that end state matters.
        /// </summary>
        private void RefreshOriginReferences()
        {
            if (profileChart.Chart.Zoom.Zoomed == true)
            {
                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"])).UseOrigin = true;
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"])).Origin = this.m_origin;
                }

                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"])).UseOrigin = true;
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"])).Origin = this.m_origin;
                }

                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"])).UseOrigin = true;
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"])).Origin = this.m_origin;
                }

                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"])).UseOrigin = true;
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"])).Origin = this.m_origin;
                }
            }
            else
            {

                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"])).UseOrigin = false;
                }
                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"])).UseOrigin = false;
                }
                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"])).UseOrigin = false;
                }

                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"])).Origin = this.profileChart.Axes.Left.MinYValue;
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"])).UseOrigin = true;
                }

                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"])).Origin = this.profileChart.Axes.Left.MinYValue;
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"])).UseOrigin = true;
                }

                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"])).Origin = this.profileChart.Axes.Left.MinYValue;
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"])).UseOrigin = true;
                }

                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"])).Origin = this.profileChart.Axes.Left.MinYValue;
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"])).UseOrigin = true;
                }

                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"])).Origin = this.profileChart.Axes.Left.MinYValue;
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"])).UseOrigin = true;
                }
            }
        }
 

        /// <summary>
        /// Sets all six toolbar buttons to the same enabled state; LockDownForm is its caller.
        /// </summary>
        private void ChangeDisplayStateOfToolbarIcons(bool aenabled)
        {
            this.toolBarButtonSettings.Enabled=aenabled;
            this.toolBarButtonPrint.Enabled=aenabled;
            this.toolBarButtonPrintPreview.Enabled=aenabled;
            this.toolBarButtonCopy.Enabled=aenabled;
            this.toolBarButtonZoom.Enabled=aenabled;
            this.toolBarButtonZoomExtents.Enabled=aenabled;
        }



        /// <summary>
        /// Builds or rebuilds the whole chart for this viewer's profile. arefreshing false takes
        /// the id from the list model; true keeps the current one. The order of the steps is: units
        /// and formats, station data, builder, template load, series build, area origins, table
        /// layout, and then the stored switches.
        /// </summary>
        private void InitializeProfile(bool arefreshing)
        {
            // While another project is current, the method returns without building and leaves
            // ProfileBuilder and the chart as they were.
            if(ProfileFormModel.ParentFormUIModel.CurrentGraphicalProject!=Project)
            {
                return;
            }

            int profileelementid=arefreshing?ProfileElementId:ProfileFormModel.ProfileElementListViewEditorModel.ElementId;
            ProfileElementId=profileelementid;

            // The profile's selection set is the id list that becomes the builder's element list
            // below.
            HmIDCollection selectionset=(HmIDCollection)(DomainDataSet.ProfileManager.SelectionSetField("SelectionSetElementIDs").GetValue(profileelementid));
            // Display units and decimal digits come from five named numeric formatters: length,
            // elevation, percentage slope, flow and dimension. All of them are passed to the new
            // builder.
            Unit chartDisplayUnitLength = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LineLongProfile)].DisplayUnit;
            Unit elevationDisplayUnit = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LineElevationProfile)].DisplayUnit;
            Unit percentageSlopeDisplayUnit = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LinePercentageSlopeProfile)].DisplayUnit;
            Unit flowDisplayUnit = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ConduitFlowProfile)].DisplayUnit;
            Unit dimensionDisplayUnit = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DimensionProfile)].DisplayUnit;

			int chartDecimalDigits = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LineLongProfile)].DecimalDigits;
			int elevationDecimalDigits = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LineElevationProfile)].DecimalDigits;
			int percentageSlopeDecimalDigits = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LinePercentageSlopeProfile)].DecimalDigits;
			int flowDecimalDigits = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ConduitFlowProfile)].DecimalDigits;
			int dimensionDecimalDigits = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DimensionProfile)].DecimalDigits;

			// Axis label formats are set before the build so the new series are labelled with the
			// current decimal digits.
			UpdateAxisDecimalDigits();

			// When the Profile type has a StationingData field, the station data is recomputed
			// with an engineering profile builder from the editor factory and stored back on the
			// profile before charting.
			if (Project.DomainDataSet.DomainDataSetType().ModelingElementType(ModelingElementType.Profile).ModelingElementFieldTypeExists("StationingData", 0))
			{
				IEditField fieldObj= (IEditField)ProfileManager.ModelingElementField("StationingData");
				ICollectionFieldListManager stationCollection=(ICollectionFieldListManager) fieldObj.GetValue(profileelementid);

				StormSewerEditorFormModelFactory factory = (StormSewerEditorFormModelFactory) ApplicationModel.EditorFormModelFactory;
				IEngineeringProfileBuilder builder = factory.NewEngineeringProfileBuilder(Project,
					selectionset, profileelementid, true);
				stationCollection = ProfileStationDataLibrary.UpdateStationData(stationCollection, Project.DomainDataSet, builder);
				fieldObj.SetValue(profileelementid, stationCollection);
			}
			System.Collections.ArrayList elementArrayList = IDsToElements(selectionset);
			// A new builder is created for every build, bound to this chart and the resolved
			// elements in selection-set order.
			ProfileBuilder = ProfileFormModel.NewProfileBuilder(Project, profileChart, elementArrayList, chartDisplayUnitLength, chartDecimalDigits, elevationDisplayUnit, elevationDecimalDigits,
				percentageSlopeDisplayUnit, percentageSlopeDecimalDigits, flowDisplayUnit, flowDecimalDigits, dimensionDisplayUnit, dimensionDecimalDigits);

            // The settings stream is read through the new builder, since GetProfileSettings is
            // only reachable once a builder exists.
            this.settingsStream = ProfileBuilder.GetProfileSettings(this.ProfileElementId).SettingsStream;


			IScenario activeScenario = (IScenario)m_scenarioManager.Element(m_scenarioManager.ActiveScenarioID);

			string timeLabel = string.Empty;
			// The time label is taken from the animation options only when animation is available;
			// otherwise it stays empty.
			if(IsAnimationAvailable)
			{
				timeLabel = ScenarioAnimationOptionsControlModel.NewScenarioAnimationOptionsEditorModel().TimeLabel;
			}


			string profileName = (string)ProfileManager.ModelingElementField("Label").GetValue(ProfileElementId);
			ProfileSettingsElement element = null;
			// A stored template is loaded into the chart before the series are built. With
			// animation, UpdateProfile refreshes the loaded series under a title that includes the
			// time. Without animation, or with no stored template, BuildProfile builds the series
			// from scratch.
			if(this.settingsStream != null && this.settingsStream.Length > 0)
			{
				// The stream is rewound because it may have been read or written before.
				this.settingsStream.Position = 0;

				profileChart.Import.Template.Load(this.settingsStream);

				if (IsAnimationAvailable)
				{
					element = ProfileBuilder.UpdateProfile(CreateProfileLabel(profileName, activeScenario.Label, timeLabel));
				}
				else
				{
					element = BuildProfile();
				}
			}
			else
			{
				element = BuildProfile();
			}

			// Area origins can only be set once the series exist, so this runs after the build.
			this.RefreshOriginReferences();

			// This reads the table check from before the settings are applied; on a first build it
			// is the constructor's false. The table is built here so that the switch code below
			// finds its series.
			if (menuItemAnnotationTable.Checked == true)
			{
				LazyInitializeAnnotationTable();
			}
			else
			{
				ResetProfileStateWithoutAnnotationTable();
			}

            // Each menu check is replaced by the profile's stored setting and applied right away.
            menuItemRENDATIA.Checked = ProfileBuilder.GetProfileSettings(ProfileElementId).RENDATIAOn;
            ToggleRENDATIA(menuItemRENDATIA.Checked);

            menuItemEGL.Checked = ProfileBuilder.GetProfileSettings(ProfileElementId).EGLOn;
            // Unsupported EGL is forced off in the menu only; the stored EGLOn value is left
            // unchanged.
            if(!ProfileFormModel.SupportsEGLInProfiles)
            {
                menuItemEGL.Checked = false;
            }
            ToggleEGL(menuItemEGL.Checked);
            
            menuItemLegend.Checked = ProfileBuilder.GetProfileSettings(ProfileElementId).LegendOn;
            ToggleLegend(menuItemLegend.Checked);
			
			// The table switch is applied before the labels switch. ToggleAnnotationTable clears
			// chart tools, and ToggleLabels then adds the label drag tool back.
			menuItemAnnotationTable.Checked = ProfileBuilder.GetProfileSettings(ProfileElementId).AttributeTableOn;
            ToggleAnnotationTable(menuItemAnnotationTable.Checked);

            menuItemDisplayLabels.Checked = ProfileBuilder.GetProfileSettings(ProfileElementId).AttributeLabelsOn;
            ToggleLabels(menuItemDisplayLabels.Checked);

            profileChart.Axes.Bottom.Inverted = (  ProfileBuilder.GetProfileSettings(ProfileElementId).LeftIsUpstream ? false : true );
            
              
			
			// The notice appears only when a settings element came back and all four of its
			// collections (structure bottom, structure top, ground and annotation) are empty. A
			// null element shows nothing.
			if ( (element != null) && (element.StructureBottomLine.Count == 0) && 
                (element.StructureTopLine.Count == 0) && (element.GroundLine.Count == 0) && (element.Annotation.Count == 0))
			{
                // This profile has no active elements for profiling within the selected scenario.
                MessageBoxLibrary.ShowInfo(null, TextManager.Current["NoActiveElementsInProfile"], ProfileFormModel.ApplicationDescription.Label);
			}
		}

		/// <summary>
		/// Builds the series from scratch under a title made from the profile label, the active
		/// scenario and, when it applies, a time label. Results are opened first if they exist but
		/// are not active. The time label is used only with animation and when ActiveTimeStep is
		/// below the number of time steps; for example, 10 steps and ActiveTimeStep 10 give an
		/// empty label.
		/// </summary>
		private ProfileSettingsElement BuildProfile()
        {
			string profileName = (string)ProfileManager.ModelingElementField("Label").GetValue(ProfileElementId);
			IScenario activeScenario = (IScenario)m_scenarioManager.Element(m_scenarioManager.ActiveScenarioID);
			string timeLabel = string.Empty;


			IResultManager activeResult = activeScenario.ResultManager(activeScenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"));
			if(activeResult.HasResults)
			{
				if(!activeResult.IsActive)
				{
					activeResult.Open();
				}

				double[] timeArray = activeResult.TimeSteps(TimeUnit.Minutes);

				if(IsAnimationAvailable && timeArray.Length > activeScenario.ActiveTimeStep)
				{
					timeLabel = ScenarioAnimationOptionsControlModel.NewScenarioAnimationOptionsEditorModel().TimeLabel;
				}
			}


			return ProfileBuilder.BuildProfile(ProfileElementId, CreateProfileLabel(profileName, activeScenario.Label, timeLabel));
        }

		/// <summary>
		/// Chooses one of two text templates. An empty or null time label gives the plain profile
		/// and scenario form. Otherwise, the hyphen is passed as its own argument between profile
		/// and scenario, and the time follows.
		/// </summary>
		private string CreateProfileLabel(string profileTitle, string scenarioTitle, string timeLabel)
		{
			if(string.IsNullOrEmpty(timeLabel))
			{
				return TextManager.Current["ProfileBuilderLabel", profileTitle, scenarioTitle];
			}
			else
			{
				return TextManager.Current["hfwfstp.ProfileBuilderUpdateTimeLabelsElementLabelHyphenScenarioLabelTime", profileTitle,
					"-", scenarioTitle, timeLabel];
			}
		}

        private void LazyInitializeAnnotationTable()
        {
            //Important note, the annotation table must be created before any code that will call resize (for this table)
            //method. This is done because resize true resizes the annotation table font. The resize methods need the tables
            //series visibility info in order to resize appropriately.
            ProfileBuilder.BuildAnnotationTable();
            // The font size depends on the form's size and on which table series exist, so it is
            // set right after the table is built.
            ResizeAnnotationTableFont();
        }



        /// <summary>
        /// Looks up each id's domain element through the manager for its domain element type. The
        /// list keeps selection-set order and is sized to the id count in advance.
        /// </summary>
        private ArrayList IDsToElements(HmIDCollection elementIds)
        {
			ArrayList elements = new ArrayList(elementIds.Count);

			foreach (int elementId in elementIds)
			{
				int domainElementId = DomainDataSet.DomainElementTypeID(elementId);
				IDomainElementManager domainManager = DomainDataSet.DomainElementManager(domainElementId);
                elements.Add(domainManager.Element(elementId));
			}

			return elements;
        }

        

		#region Toggling
		/// <summary>
		/// Does nothing when the annotation series is missing. Otherwise it sets that series'
		/// visibility and removes any earlier label drag tool, so a hidden label set has no drag
		/// tool at all.
		/// </summary>
		private void ToggleLabels(bool ashow)
		{
			if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.AnnotationTitle"]) != null)
            {
                this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.AnnotationTitle"]).Visible = ashow;
                ClearTeeChartTools(true);
                if (ashow == true)
                {
                    // A new DragMarks tool is added each time the labels are shown. The
                    // ClearTeeChartTools(true) call just above removes the previous one first. The
                    // "Syrofen" tag is how that cleanup recognizes it.
                    Steema.TeeChart.Tools.DragMarks dragMarks = new Steema.TeeChart.Tools.DragMarks();
                    this.profileChart.Tools.Add(dragMarks);
                    dragMarks.Series = this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.AnnotationTitle"]);
                    dragMarks.Active = true;
                    dragMarks.Tag = "Syrofen";
                    // The marks' arrows are made fully transparent, so only the draggable label
                    // boxes show.
                    dragMarks.Series.Marks.Arrow.Transparency = 100;
                }
            }
		}

		/// <summary>
		/// Shows or hides the RENDATIA area, line and maximum series. Each is skipped when that
		/// series does not exist in this build.
		/// </summary>
		private void ToggleRENDATIA(bool ashow)
		{
			if(this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"])!=null)
			{
				this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"]).Visible=ashow;
			}
			if(this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIALine"])!=null)
			{
				this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIALine"]).Visible=ashow;
			}
			if(this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesMaxRENDATIA"])!=null)
			{
				this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesMaxRENDATIA"]).Visible=ashow;
			}
		}

        /// <summary>
        /// Shows or hides the EGL series when it exists.
        /// </summary>
        private void ToggleEGL(bool ashow)
        {
            if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesEGL"]) != null)
            {
                this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesEGL"]).Visible = ashow;
            }
        }

        private void ToggleLegend(bool ashow)
        {
            this.profileChart.Chart.Legend.Visible = ashow;
        }

		/// <summary>
		/// Showing the table builds it again and then sets both table series visible without a null
		/// check, relying on BuildAnnotationTable having just added them. Custom axis index 1 is
		/// the table's axis and is touched only when at least two custom axes exist. Hiding checks
		/// each series first. Either branch switches the plot layout and refreshes the chart.
		/// </summary>
		private void ToggleAnnotationTable(bool ashow)
        {
            if (ashow == true)
            {
                LazyInitializeAnnotationTable();
				this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]).Visible = ashow;
				this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.AnnotationTableLabelsTitle"]).Visible = ashow;
                if (this.profileChart.Axes.Custom.Count >= 2)
                {
                    this.profileChart.Axes.Custom[1].Visible = ashow;
                }
			
                ResetProfileStateWithAnnotationTable();
            }
            else
            {
                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]) != null)
                {
                    this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]).Visible = ashow;
                }
                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.AnnotationTableLabelsTitle"]) != null)
                {
                    this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.AnnotationTableLabelsTitle"]).Visible = ashow;
                }
                if (this.profileChart.Axes.Custom.Count >= 2)
                {
                    this.profileChart.Axes.Custom[1].Visible = ashow;
                }
                ResetProfileStateWithoutAnnotationTable();
            }
            this.profileChart.Refresh();
		}
		#endregion // Toggling

        /// <summary>
        /// Full-height layout with no table: the bottom axis sits at the base, spans 0 to 100
        /// percent and shows grid and title, and the left axis spans 0 to 100 percent. Tools are
        /// cleared in the mode that keeps the label drag tool.
        /// </summary>
        private void ResetProfileStateWithoutAnnotationTable()
        {

			ClearTeeChartTools(false);

			profileChart.Walls.Visible=true;
			profileChart.Axes.Bottom.RelativePosition=0;
			profileChart.Axes.Bottom.StartPosition=0;
			profileChart.Axes.Bottom.EndPosition=100;
			profileChart.Axes.Bottom.Increment=.1;
			profileChart.Axes.Bottom.MinAxisIncrement=.1;
			profileChart.Axes.Bottom.Grid.Visible = true;
			profileChart.Axes.Bottom.Title.Visible = true;
			profileChart.Axes.Left.RelativePosition=0;
			profileChart.Axes.Left.StartPosition=0;
			profileChart.Axes.Left.EndPosition=100;
        }

        /// <summary>
        /// Table layout: the bottom axis is raised by 40 percent, and the left axis uses 1 to 60
        /// percent of the height, leaving the lower part of the chart for the table. Bottom grid
        /// and title are hidden. One dotted, 75 percent transparent vertical line that cannot be
        /// dragged is placed at each node centre.
        /// </summary>
        private void ResetProfileStateWithAnnotationTable()
        {
			profileChart.Walls.Visible=false;
			profileChart.Axes.Bottom.RelativePosition=40;
			profileChart.Axes.Bottom.Increment=.1;
			profileChart.Axes.Bottom.MinAxisIncrement=.1;
			profileChart.Axes.Bottom.EndPosition=99;
			profileChart.Axes.Bottom.MinAxisIncrement=.1;
            profileChart.Axes.Bottom.MinAxisIncrement = .1;
			this.profileChart.Axes.Bottom.Grid.Visible = false;
			this.profileChart.Axes.Bottom.Title.Visible = false;
            profileChart.Axes.Left.StartPosition = 1;
            profileChart.Axes.Left.EndPosition = 60;

            // Lines from a previous call are cleared first, so repeated toggling does not stack
            // duplicate vertical lines.
            ClearTeeChartTools(false);

			DoubleCollection centers = ProfileBuilder.GetProfileSettings(ProfileElementId).CentersOfNodes;
            for (int i = 0; i < centers.Count; i++)
            {
                Steema.TeeChart.Tools.ColorLine vLine = new Steema.TeeChart.Tools.ColorLine(profileChart.Chart);
                vLine.Axis = profileChart.Axes.Bottom;
                vLine.AllowDrag = false;
                vLine.Pen.Style = System.Drawing.Drawing2D.DashStyle.Dot;
                vLine.Pen.Transparency = 75;
				// This reads the same value as centers[i], taken again from the settings on each
				// pass.
				vLine.Value = ProfileBuilder.GetProfileSettings(ProfileElementId).CentersOfNodes[i];

            }

        }




		/// <summary>
		/// Removes chart tools in two modes. With removeDragMarks true, only DragMarks tools tagged
		/// "Syrofen" are removed, which are the ones ToggleLabels adds. With false, every
		/// non-DragMarks tool is removed, and so is any DragMarks tool whose Tag is a string other
		/// than "Syrofen". In that mode the label drag tool survives, along with any DragMarks tool
		/// whose Tag is not a string.
		/// </summary>
		private void ClearTeeChartTools(bool removeDragMarks)
		{
			if(removeDragMarks == true)
			{
				for(int i = 0; i < this.profileChart.Tools.Count; i++)
				{
					if ((this.profileChart.Tools[i] is Steema.TeeChart.Tools.DragMarks) && 
						(this.profileChart.Tools[i].Tag is string) && ((string)this.profileChart.Tools[i].Tag == "Syrofen"))
					{
						// Stepping i back after RemoveAt keeps the loop on the item that moved
						// into the removed slot. With two matching tools [A, B]: A is removed at
						// index 0, i returns to -1 and then to 0, and B is removed next.
						this.profileChart.Tools.RemoveAt(i);
						i--;
					}
				}
			}
			else
			{
				for(int i = 0; i < this.profileChart.Tools.Count; i++)
				{
					if (!(this.profileChart.Tools[i] is Steema.TeeChart.Tools.DragMarks) || (this.profileChart.Tools[i].Tag is string && 
						(string)this.profileChart.Tools[i].Tag != "Syrofen"))
					{
						// Same index correction as the branch above, so adjacent matches are not
						// skipped.
						this.profileChart.Tools.RemoveAt(i);
						i--;
					}
				}
			}


		}

		#region Overridden Event Handlers

		/// <summary>
		/// Set by the model's Quit handler just before Close, so the closing handler skips the
		/// temporary-profile prompt.
		/// </summary>
		private bool IsQuitting
		{
			get;
			set;
		}


		/// <summary>
		/// For a temporary profile closed by the user, asks whether to keep it. No removes the
		/// temporary row. Yes asks for a name of up to 255 characters: OK renames the row, and
		/// cancelling the name prompt cancels the close. Form settings are saved and the base
		/// handler is called in every case, including a cancelled close.
		/// </summary>
		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            if (!IsQuitting && IsTempProfile)
            {
                // The row is found by the id captured in the constructor, not by the profile being
                // charted now.
                int tempProfileRowIndex = ProfileFormModel.ProfileElementListViewEditorModel.PositionForElementID(TempProfileID);
                string origNewProfileLabel = ProfileFormModel.ProfileElementListViewEditorModel.GetRowLabelAt(tempProfileRowIndex);

                if (MessageBoxLibrary.ShowQuestion(this, TextManager.Current["SaveTempProfile", origNewProfileLabel], TextManager.Current["SaveTempProfileTitle"]) == DialogResult.No)
                {
                    //get id of  new profile and remove it
                    ProfileFormModel.ProfileElementListViewEditorModel.RemoveIndices(new int[] { tempProfileRowIndex });
                }
                else
                {
                    string createTempProfileFormTitle = TextManager.Current["createTempProfileFormTitle"];
                    string createTempProfileNameFieldText = TextManager.Current["createTempProfileNameFieldText"];
                    HelpProviderBinder helpProviderBinder = new HelpProviderBinder(ApplicationModel.Description.HelpFile);

                    using (InputBoxForm setProfileNamePrompt = new InputBoxForm(createTempProfileFormTitle, createTempProfileNameFieldText, origNewProfileLabel, 255, null, true, true, string.Empty, helpProviderBinder))
                    {
                        if (FormLibrary.ShowDialog(setProfileNamePrompt, this, false) == DialogResult.OK)
                        {
                            ProfileFormModel.ProfileElementListViewEditorModel.SetRowLabelAt(tempProfileRowIndex, setProfileNamePrompt.InputText);
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                }
                    

            }  



			SaveFormSettings();
			base.SyrofenForm_Closing (sender, e);
		}

		/// <summary>
		/// Base loading runs first. The animation toolbar is then positioned against the laid-out
		/// toolbar buttons, and form settings are restored last.
		/// </summary>
		protected override void SyrofenForm_Load(object sender, System.EventArgs e)
		{
			base.SyrofenForm_Load (sender, e);
			this.AdjustScenarioAnimationToolbarPosition();
			LoadFormSettings();

		}

		/// <summary>
		/// Places the animation control to the right of the last toolbar button (the final
		/// separator), with a gap of one font height. For example, a button right edge of 180 and a
		/// font height of 13 put the control at Left 193.
		/// </summary>
		private void AdjustScenarioAnimationToolbarPosition()
		{
			
			ToolBarButton toolBarButtonLastButton = toolBarChart.Buttons[toolBarChart.Buttons.Count - 1];

			//move animtion / scenario selection to the right.
			int position = toolBarButtonLastButton.Rectangle.Right + this.Font.Height;

            this.scenarioAnimationToolbarControl.Left = position;
			
		}

        private void ShowWarningIfNoActiveElements()
        {
        }




		#endregion

		#region Event Handlers

		/// <summary>
		/// Reacts by scenario change type. A time-step change only refreshes time-varying data.
		/// SetCurrent, StarEngine and UnsetStarEngine also update the time-variant series and
		/// reapply every switch. ProfilingElement and RunSummaryCustomCalc rebuild the whole
		/// profile. RunSummaryReference and other types do nothing. The profile label is read first
		/// for all cases.
		/// </summary>
		private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
		{
            string profileName = (string)ProfileManager.ModelingElementField("Label").
                GetValue(ProfileElementId);
            switch (e.ScenarioChangeType)
            {
                case ScenarioChangeType.TimeStepChanged:
                    ProfileBuilder.RefreshAllTimeVarientData(profileName, menuItemAnnotationTable.Checked);
                    return;
                case ScenarioChangeType.SetCurrent:
                case ScenarioChangeType.StarEngine:
                case ScenarioChangeType.UnsetStarEngine:
                    ProfileBuilder.UpdateTimeVariantSeries();
                    ProfileBuilder.RefreshAllTimeVarientData(profileName, menuItemAnnotationTable.Checked);
                    ToggleLabels(menuItemDisplayLabels.Checked);
                    ToggleRENDATIA(menuItemRENDATIA.Checked);
                    ToggleEGL(menuItemEGL.Checked);
                    ToggleLegend(menuItemLegend.Checked);
                    ToggleAnnotationTable(menuItemAnnotationTable.Checked);
                    return;
                case ScenarioChangeType.RunSummaryReference:
                    break;
                case ScenarioChangeType.ProfilingElement:
                case ScenarioChangeType.RunSummaryCustomCalc:
                    InitializeProfile(true);
                    ToggleLabels(menuItemDisplayLabels.Checked);
                    ToggleRENDATIA(menuItemRENDATIA.Checked);
                    ToggleEGL(menuItemEGL.Checked);
                    ToggleLegend(menuItemLegend.Checked);
                    ToggleAnnotationTable(menuItemAnnotationTable.Checked);
                    profileChart.Axes.Bottom.Inverted = (ProfileBuilder.GetProfileSettings(ProfileElementId).LeftIsUpstream ? false : true);

                    break;
                default:
                    break;
            }
            
        
		}

		/// <summary>
		/// Marks the close as a quit before closing, so SyrofenForm_Closing does not prompt about a
		/// temporary profile.
		/// </summary>
		private void ProfileFormModel_Quit(object sender, EventArgs e)
		{
			IsQuitting = true;
			this.Close();
		}

        /// <summary>
        /// Dispatches on the clicked button's Tag string set in InitializeComponent. The Zoom
        /// toggle passes its new pushed state. Print and PrintPreview run the fit-to-page variants;
        /// their drop-down arrows offer the scaled ones. Copy puts a bitmap of the chart on the
        /// clipboard.
        /// </summary>
        private void toolBarChart_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            string destinationString = (string)e.Button.Tag;
            switch (destinationString)
            {
                case "Zoom":
                    ZoomChart(e.Button.Pushed);
                    break;
                case "ZoomExtents":
                    ZoomExtentsChart();
                    break;
                case "Settings":
					DoChartOptionsDialogFlickerHack();
					// The editor opens modally. Its CloseEditor handler syncs the RENDATIA and EGL
					// state back afterwards.
					TeeChartEditor.ShowModal(this);
                    break;
                case "Print":
                    menuItemPrintFitToPage_Click(sender, e);
                    break;
                case "PrintPreview":
                    menuItemPrintPreviewFitToPage_Click(sender, e);
                    break;
                case "Refresh":
					IScenario activeScenario = (IScenario)m_scenarioManager.Element(m_scenarioManager.ActiveScenarioID);
					string timeLabel = string.Empty;
					if (IsAnimationAvailable)
					{
						timeLabel = ScenarioAnimationOptionsControlModel.NewScenarioAnimationOptionsEditorModel().TimeLabel;
					}
					string profileName = (string)ProfileManager.ModelingElementField("Label").GetValue(ProfileElementId);
                    ProfileBuilder.UpdateProfile(TextManager.Current["ProfileBuilderLabel", profileName, activeScenario.Label]);
					this.RefreshOriginReferences();
                    ToggleLabels(menuItemDisplayLabels.Checked);
                    if (menuItemAnnotationTable.Checked == true)
                    {
                        ToggleAnnotationTable(menuItemAnnotationTable.Checked);
                    }
                    break;
                case "Copy":
                    profileChart.Export.Image.Bitmap.CopyToClipboard();
                    break;
                default:
                    break;
            }
        }

		/// <summary>
		/// Each menu toggle flips its own check, stores it in the profile settings so later
		/// rebuilds reapply it, and applies it to the chart.
		/// </summary>
		private void menuItemDisplayLabels_Click(object sender, System.EventArgs e)
		{
            menuItemDisplayLabels.Checked = !menuItemDisplayLabels.Checked;

            ProfileBuilder.GetProfileSettings(ProfileElementId).AttributeLabelsOn = menuItemDisplayLabels.Checked;
            ToggleLabels(menuItemDisplayLabels.Checked);
        }

		/// <summary>
		/// After the modal editor returns, the chart is forced back to 2D, minor ticks and minor
		/// grids are hidden, and logarithmic scaling is turned off on the four standard axes and
		/// every custom axis. The bottom axis direction is then reapplied from LeftIsUpstream,
		/// whatever the editor left behind.
		/// </summary>
		private void menuItemChartOptions_Click(object sender, System.EventArgs e)
		{
			// Force the user back to normal way of clicking/annotating on the graph - 
            // if the zoom button was pushed when the chart options dialog is close it made
            // the toolbar button stay toggled making the user have to double click the zoom button
            // to turn it off
			DoChartOptionsDialogFlickerHack();
            this.toolBarButtonZoom.Pushed = false;
            ZoomChart(false);
			
			TeeChartEditor.ShowModal(this);


			this.profileChart.Chart.Aspect.View3D = false;

			foreach(Steema.TeeChart.Axis axis in this.profileChart.Axes.Custom)
			{
				axis.MinorTicks.Visible = false;
				axis.MinorGrid.Visible = false;
				axis.Logarithmic = false;
			}

			this.profileChart.Axes.Left.MinorGrid.Visible = false;
			this.profileChart.Axes.Right.MinorGrid.Visible = false;
			this.profileChart.Axes.Bottom.MinorGrid.Visible = false;
			this.profileChart.Axes.Top.MinorGrid.Visible = false;

			this.profileChart.Axes.Left.MinorTicks.Visible = false;
			this.profileChart.Axes.Right.MinorTicks.Visible = false;
			this.profileChart.Axes.Bottom.MinorTicks.Visible = false;
			this.profileChart.Axes.Top.MinorTicks.Visible = false;

			this.profileChart.Axes.Left.Logarithmic = false;
			this.profileChart.Axes.Right.Logarithmic = false;
			this.profileChart.Axes.Bottom.Logarithmic = false;
			this.profileChart.Axes.Top.Logarithmic = false;

			profileChart.Axes.Bottom.Inverted = (ProfileBuilder.GetProfileSettings(ProfileElementId).LeftIsUpstream ? false : true);
		}

        /// <summary>
        /// Flips RENDATIA, stores it in the settings and applies it to the three RENDATIA series.
        /// </summary>
        private void menuItemRENDATIA_Click(object sender, System.EventArgs e)
        {
            menuItemRENDATIA.Checked = !menuItemRENDATIA.Checked;
            ProfileBuilder.GetProfileSettings(ProfileElementId).RENDATIAOn = menuItemRENDATIA.Checked;
            ToggleRENDATIA(menuItemRENDATIA.Checked);
        }

        /// <summary>
        /// Flips EGL, stores it in the settings and applies it to the EGL series.
        /// </summary>
        private void menuItemEGL_Click(object sender, System.EventArgs e)
        {
            menuItemEGL.Checked = !menuItemEGL.Checked;
            ProfileBuilder.GetProfileSettings(ProfileElementId).EGLOn = menuItemEGL.Checked;
            ToggleEGL(menuItemEGL.Checked);
        }

        /// <summary>
        /// Flips the legend, stores it in the settings and applies it to the chart.
        /// </summary>
        private void menuItemLegend_Click(object sender, System.EventArgs e)
        {
            menuItemLegend.Checked = !menuItemLegend.Checked;
            ProfileBuilder.GetProfileSettings(ProfileElementId).LegendOn = menuItemLegend.Checked;
            ToggleLegend(menuItemLegend.Checked);
        }


        /// <summary>
        /// The axis options dialog edits the profile's settings element directly. OK rebuilds the
        /// profile from those settings. Every switch and the axis direction are reapplied whether
        /// or not OK was chosen.
        /// </summary>
        private void menuItemAxisOptions_Click(object sender, System.EventArgs e)
        {
            ProfileSettingsElement settings = ProfileBuilder.GetProfileSettings(ProfileElementId);

			ProfileAxisOptionsEditorFormModel formModel = new ProfileAxisOptionsEditorFormModel(ApplicationModel, settings);

			ProfileAxisOptionsEditorForm form = new ProfileAxisOptionsEditorForm(formModel);
            DialogResult dResult = FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true);

            if (dResult == DialogResult.OK)
            {
         
                UpdateFromAxisOptions(settings);
            }
            ToggleLabels(menuItemDisplayLabels.Checked);
            ToggleRENDATIA(menuItemRENDATIA.Checked);
            ToggleEGL(menuItemEGL.Checked);
            ToggleLegend(menuItemLegend.Checked);
            ToggleAnnotationTable(menuItemAnnotationTable.Checked);

            profileChart.Axes.Bottom.Inverted = (ProfileBuilder.GetProfileSettings(ProfileElementId).LeftIsUpstream ? false : true);
            
	
		}

		
        /// <summary>
        /// Shows a save dialog for .dxf files. The wrapper calls SaveToDXF with the chosen name,
        /// and the wrapper is disposed once the prompt returns.
        /// </summary>
        private void menuItemExportToDXF_Click(object sender, System.EventArgs e)
        {
            SaveFileWrapper saveFile = new SaveFileWrapper();

            saveFile.AddExtension = true;//optional
            saveFile.CheckFileExists = false;//optional
            saveFile.CreatePrompt = false;//optional
            saveFile.DefaultExt = "dxf"; //optional
            saveFile.Filter = TextManager.Current["hsf.ExportToDxfFileFilterReadableText"] + "|*.dxf"; //optional
            saveFile.OverwritePrompt = true;//optional
            saveFile.RestoreDirectory = true;//optional
            saveFile.Title = TextManager.Current["hsf.ExportToDxfTitle"]; //optional
            saveFile.ValidateNames = true;//optional

            saveFile.ShowPrompt(new SaveDelegate(SaveToDXF), null);

            saveFile.Dispose();
            saveFile = null;

        }

		/// <summary>
		/// Exports at the chart's own units, with the origin not taken from the axis minimums. A
		/// success or warning message follows, and the result is returned to the save wrapper. The
		/// base point is not used on this path.
		/// </summary>
		private bool SaveToDXF(ref string fileName, object param, SaveOptions options)
		{
            Syrofen.Support.Support.GeometryPoint bottomLeftBasePoint;
			if(ExportScaledProfileToDXF(fileName, false, out bottomLeftBasePoint))
			{
				MessageBoxLibrary.ShowInfo(this, TextManager.Current["hsf.ExportToDxfSuccessMessage"], ApplicationModel.Description.Label);
				return true;
			}
			else
			{
				MessageBoxLibrary.ShowWarning(this, TextManager.Current["hsf.ExportToDxfErrorMessage"], ApplicationModel.Description.Label);
				return false;
			}
		}


		/// <summary>
		/// Writes the DXF to a new temporary file in feet, with the axis minimums as origin. The
		/// resulting bottom-left base point is passed on so the drawing insertion can place the
		/// profile.
		/// </summary>
		private void menuItemExportToDrawing_Click(object sender, EventArgs e)
		{
			string tempDXFFileName = System.IO.Path.GetTempFileName();
            Syrofen.Support.Support.GeometryPoint bottomLeftBasePoint;
			
			if(ExportScaledProfileToDXF(tempDXFFileName, true, Unit.Feet, out bottomLeftBasePoint))
			{
				ProfileFormModel.FeatureManager.InsertDXFFileInDrawing(Project, ProfileElementId, tempDXFFileName, bottomLeftBasePoint);
			}
			else
			{
				MessageBoxLibrary.ShowWarning(this, TextManager.Current["hsf.InsertDXFFileInDrawingErrorMessage"], ApplicationModel.Description.Label);
			}
		}


        /// <summary>
        /// The four print handlers differ only in the fit flag (true fits to the page, false keeps
        /// scale) and in opening versus printing the report. FormManager.Current.CloseAll runs in
        /// finally, so the progress form is closed even when the report fails. The metafile may be
        /// null when its creation failed.
        /// </summary>
        private void menuItemPrintPreviewFitToPage_Click(object sender, System.EventArgs e)
        {
            using (IReportModel reportModel = ProfileFormModel.NewReportModel(CreateScaledProfileInMemoryMetafile(), true, this.Text))
            {
                EyeCandyProgressForm eyeCandyForm = new EyeCandyProgressForm(reportModel);
                try
                {
                    if (reportModel.RunReport())
                    {
                        reportModel.OpenReport();
                    }
                }
                finally
                {
                    FormManager.Current.CloseAll();
                }
            }
        }

        /// <summary>
        /// Preview at drawing scale: the fit flag is false.
        /// </summary>
        private void menuItemPrintPreviewScaled_Click(object sender, System.EventArgs e)
        {
            using (IReportModel reportModel = ProfileFormModel.NewReportModel(CreateScaledProfileInMemoryMetafile(), false, this.Text))
            {
                EyeCandyProgressForm eyeCandyForm = new EyeCandyProgressForm(reportModel);
                try
                {
                    if (reportModel.RunReport())
                    {
                        reportModel.OpenReport();
                    }
                }
                finally
                {
                    FormManager.Current.CloseAll();
                }
            }
        }

        /// <summary>
        /// Prints fitted to the page without opening a preview.
        /// </summary>
        private void menuItemPrintFitToPage_Click(object sender, System.EventArgs e)
        {
            using (IReportModel reportModel = ProfileFormModel.NewReportModel(CreateScaledProfileInMemoryMetafile(), true, this.Text))
            {
                EyeCandyProgressForm eyeCandyForm = new EyeCandyProgressForm(reportModel);
                try
                {
                    if (reportModel.RunReport())
                    {
                        reportModel.PrintReport();
                    }
                }
                finally
                {
                    FormManager.Current.CloseAll();
                }
            }
        }

        /// <summary>
        /// Prints at drawing scale without opening a preview.
        /// </summary>
        private void menuItemPrintScaled_Click(object sender, System.EventArgs e)
        {
            using (IReportModel reportModel = ProfileFormModel.NewReportModel(CreateScaledProfileInMemoryMetafile(), false, this.Text))
            {
                EyeCandyProgressForm eyeCandyForm = new EyeCandyProgressForm(reportModel);
                try
                {
                    if (reportModel.RunReport())
                    {
                        reportModel.PrintReport();
                    }
                }
                finally
                {
                    FormManager.Current.CloseAll();
                }
            }
        }

		/// <summary>
		/// After the chart editor closes, RENDATIA and EGL are read back from the series'
		/// visibility into the profile settings and the menu checks. Labels, legend and table are
		/// not synced here. A missing series counts as off.
		/// </summary>
		private void TeeChartEditor_CloseEditor(object sender, System.EventArgs e)
		{
			UnDoChartOptionsDialogFlickerHack();

            bool isRENDATIASelected = false;
			if(this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"]) != null)
			{
                // RENDATIA counts as on if the area is visible, or if the line is visible. The line is
                // only checked when the area series exists.
                isRENDATIASelected = (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"]).Visible);
				if(this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIALine"]) != null)
				{
                    isRENDATIASelected = isRENDATIASelected || (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIALine"]).Visible);
				}
			}


            bool isEGLSelected = false;
			if(this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesEGL"]) != null)
			{
                isEGLSelected = this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesEGL"]).Visible;
			}

			ProfileSettingsElement settingsElement = ProfileBuilder.GetProfileSettings(this.ProfileElementId);
            settingsElement.RENDATIAOn = isRENDATIASelected;
            settingsElement.EGLOn = isEGLSelected;

            menuItemRENDATIA.Checked = isRENDATIASelected;
            menuItemEGL.Checked = isEGLSelected;
            
		}

		private void DoChartOptionsDialogFlickerHack()
		{
		}

		private void UnDoChartOptionsDialogFlickerHack()
		{
			// Sets the last axis in the chart's axis collection to text labels once the editor
			// closes.
			profileChart.Chart.Axes[profileChart.Chart.Axes.Count-1].Labels.Style=AxisLabelStyle.Text;
		}


        #region Annotation Table Data Table
        /// <summary>
        /// Flips the table setting, rebuilds the series, and then reapplies every switch. The table
        /// goes before the labels so the label drag tool survives the table's tool clearing.
        /// </summary>
        private void menuItemAnnotationTable_Click(object sender, System.EventArgs e)
        {
            this.menuItemAnnotationTable.Checked = !menuItemAnnotationTable.Checked;
            this.ProfileBuilder.GetProfileSettings(ProfileElementId).AttributeTableOn = menuItemAnnotationTable.Checked;
			BuildProfile();

            ToggleRENDATIA(menuItemRENDATIA.Checked);
            ToggleEGL(menuItemEGL.Checked);
            ToggleLegend(menuItemLegend.Checked);
            ToggleAnnotationTable(menuItemAnnotationTable.Checked);
            ToggleLabels(menuItemDisplayLabels.Checked);

        }
        private void Form_SizeChanged(object sender, System.EventArgs e)
        {
			// Every resize recomputes the table font size.
			this.ResizeAnnotationTableFont();
        }
        /// <summary>
        /// Chooses the table font size from the form's size, only when the table series and at
        /// least two custom axes exist. Width under 525 or height under 300 gives 2; under 600 or
        /// 375 gives 3; under 825 or 625 gives 5; anything larger gives 7. For example, 700 by 400
        /// gives 5. The chart is refreshed before and after.
        /// </summary>
        private void ResizeAnnotationTableFont()
        {
            this.profileChart.Refresh();
            Steema.TeeChart.Styles.Series verticalTable = profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]);
            if (profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]) != null)
            {
                if (this.profileChart.Axes.Custom.Count >= 2)
                {
                    if (base.Width < 525 || base.Height < 300)
                    {
                        this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]).Marks.Font.Size = 2;
                        this.profileChart.Axes.Custom[1].Labels.Font.Size = 2;

                    }
                    else if (base.Width < 600 || base.Height < 375)
                    {
                        this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]).Marks.Font.Size = 3;
                        this.profileChart.Axes.Custom[1].Labels.Font.Size = 3;
                    }
                    else if (base.Width < 825 || base.Height < 625)
                    {
                        this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]).Marks.Font.Size = 5;
                        this.profileChart.Axes.Custom[1].Labels.Font.Size = 5;
                    }
                    else
                    {
                        this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]).Marks.Font.Size = 7;
                        this.profileChart.Axes.Custom[1].Labels.Font.Size = 7;
                    }
                    this.profileChart.Refresh();
                }
            }
        }
        #endregion

        #endregion //Event Handlers

        #region Zoom Methods
        /// <summary>
        /// The zoom button's pushed state allows or blocks mouse zooming, and the cursor changes to
        /// match.
        /// </summary>
        private void ZoomChart(bool azoomButtonPushed)
        {
            profileChart.Zoom.Allow = azoomButtonPushed;
            if (azoomButtonPushed == true)
            {
                CursorFactory cursorFactory = new CursorFactory();
                profileChart.Cursor = cursorFactory.ZoomRealtime;
            }
            else
            {
                profileChart.Cursor = Cursors.Default;
            }
        }

        private void ZoomExtentsChart()
        {
            // Zoomed is set to true just before Undo, so the undo runs whatever the current zoom
            // state.
            profileChart.Zoom.Zoomed = true;
            profileChart.Zoom.Undo();

        }
        #endregion

        #region Origin Methods
        /// <summary>
        /// Sets each area series' fill origin to the left axis minimum. Each series has its own try
        /// block, so a failure on one, such as a titled series that is not an Area, still lets the
        /// others be reset.
        /// </summary>
        private void ResetOrigin()
        {
            try
            {
                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"])).UseOrigin = true;
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"])).Origin = profileChart.Chart.Axes.Left.MinYValue;
                }
            }
            catch
            {
            }
            try
            {
                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"])).UseOrigin = true;
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"])).Origin = profileChart.Chart.Axes.Left.MinYValue;
                }
            }
            catch
            {
            }
            try
            {
                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"])).UseOrigin = true;
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"])).Origin = profileChart.Chart.Axes.Left.MinYValue;
                }
            }
            catch
            {
            }
            try
            {
                if (this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"]) != null)
                {
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"])).UseOrigin = true;
                    ((Steema.TeeChart.Styles.Area)this.profileChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"])).Origin = profileChart.Chart.Axes.Left.MinYValue;
                }
            }
            catch
            {
            }

        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Passes null for the storage unit, which makes the next overload call the builder's
        /// overload without a unit.
        /// </summary>
        private ScaledProfileDrawingData BuildScaledProfileDrawingData(bool includeLabels, bool includeRENDATIA, bool includeEGL,
            bool includeGroundLine, bool includeStructureTopLine, bool includeStructureBottomLine)
        {
            return BuildScaledProfileDrawingData(includeLabels, includeRENDATIA, includeEGL, includeGroundLine, includeStructureTopLine, includeStructureBottomLine, null);
        }

        /// <summary>
        /// The drawing title uses the plain profile and scenario label, with no time, whatever the
        /// animation state.
        /// </summary>
        private ScaledProfileDrawingData BuildScaledProfileDrawingData(bool includeLabels, bool includeRENDATIA, bool includeEGL,
            bool includeGroundLine, bool includeStructureTopLine, bool includeStructureBottomLine, Unit storageUnit)
        {
            IScenario activeScenario = (IScenario)m_scenarioManager.Element(m_scenarioManager.ActiveScenarioID);
            string profileName = (string)ProfileManager.ModelingElementField("Label").GetValue(this.ProfileElementId);
            if (storageUnit != null)
            {
                 return ProfileBuilder.BuildScaledProfileDrawingData (TextManager.Current["ProfileBuilderLabel", profileName, activeScenario.Label], includeLabels, includeRENDATIA, includeEGL, includeGroundLine, includeStructureTopLine, includeStructureBottomLine, storageUnit);
            }
            else
            {
                return ProfileBuilder.BuildScaledProfileDrawingData (TextManager.Current["ProfileBuilderLabel", profileName, activeScenario.Label], includeLabels, includeRENDATIA, includeEGL, includeGroundLine, includeStructureTopLine, includeStructureBottomLine);
            }
         
        }

        /// <summary>
        /// Passes null, which selects the builder's overload without a unit.
        /// </summary>
        private ScaledProfileDrawingData BuildScaledProfileAnnotationTableDrawingData()
        {
            return BuildScaledProfileAnnotationTableDrawingData(null);
        }

        private ScaledProfileDrawingData BuildScaledProfileAnnotationTableDrawingData(Unit storageUnit)
        {
            if (storageUnit != null)
            {
                return ProfileBuilder.BuildScaledAnnotationTableDrawingData(storageUnit);
            }
            else
            {
                return ProfileBuilder.BuildScaledAnnotationTableDrawingData();
            }
        }

        /// <summary>
        /// Ignores its argument and rebuilds from the settings that the axis options dialog has
        /// already changed.
        /// </summary>
        private void UpdateFromAxisOptions(ProfileSettingsElement profileSettingsElement)
        {
            this.BuildProfile();
        }

		/// <summary>
		/// Passes null for the storage unit, so the drawing data uses the builder's default unit.
		/// </summary>
		private bool ExportScaledProfileToDXF(string fileName, bool useAxesMinimumsAsOrigin, out Syrofen.Support.Support.GeometryPoint bottomLeftBasePoint)
		{
			return ExportScaledProfileToDXF(fileName, useAxesMinimumsAsOrigin, null, out bottomLeftBasePoint);
		}

		/// <summary>
		/// Records a feature-tracking mark and builds the profile and table drawing data. It
		/// converts to metric whenever the profile's settings are not in the US unit system. The
		/// DXF creator's success flag is returned, and it reports the drawing's bottom-left base
		/// point.
		/// </summary>
		private bool ExportScaledProfileToDXF(string fileName, bool useAxesMinimumsAsOrigin, Unit storageUnit, out Syrofen.Support.Support.GeometryPoint bottomLeftBasePoint)
        {
            FormModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ProfileExportToDXF);

            ScaledProfileDrawingData scaledDrawingData;
            ScaledProfileDrawingData scaledAnnotationTableDrawingData;
			if(storageUnit != null)
			{
				this.CreateScaledProfileDrawingData(storageUnit, out scaledDrawingData, out scaledAnnotationTableDrawingData);
			}
			else
			{
				this.CreateScaledProfileDrawingData(out scaledDrawingData, out scaledAnnotationTableDrawingData);
			}

            ProfileSettingsElement profileSettingsElement = ProfileBuilder.GetProfileSettings(ProfileElementId);
			bool convertToMetric = !profileSettingsElement.IsUnitSystemUS(NumericPresentationManager);
            ScaledProfileDXFDrawingCreator scaledProfileDXFDrawingCreator = new ScaledProfileDXFDrawingCreator(convertToMetric);
            return scaledProfileDXFDrawingCreator.CreateDXFFile(fileName, scaledDrawingData, scaledAnnotationTableDrawingData, useAxesMinimumsAsOrigin, out bottomLeftBasePoint);
        }

        /// <summary>
        /// Print output always uses feet as the storage unit.
        /// </summary>
        private Metafile CreateScaledProfileInMemoryMetafile()
        {
			return this.CreateScaledProfileInMemoryMetafile(Unit.Feet);
        }

		/// <summary>
		/// A Graphics object from the form is used as the reference surface and is disposed in
		/// finally. The result is null when the creator reports failure.
		/// </summary>
		private Metafile CreateScaledProfileInMemoryMetafile(Unit storageUnit)
		{
			ScaledProfileDrawingData scaledDrawingData;
			ScaledProfileDrawingData scaledAnnotationTableDrawingData;
			if(storageUnit != null)
			{
				this.CreateScaledProfileDrawingData(storageUnit, out scaledDrawingData, out scaledAnnotationTableDrawingData);
			}
			else
			{
				this.CreateScaledProfileDrawingData(out scaledDrawingData, out scaledAnnotationTableDrawingData);
			}

			Graphics graphics = this.CreateGraphics();
			try
			{
				ProfileSettingsElement profileSettingsElement = ProfileBuilder.GetProfileSettings(ProfileElementId);
				bool convertToMetric = !profileSettingsElement.IsUnitSystemUS(NumericPresentationManager);
				ScaledProfileMetafileDrawingCreator scaledProfileMetafileDrawingCreator = new ScaledProfileMetafileDrawingCreator(convertToMetric);
				Metafile metafile;
				if(scaledProfileMetafileDrawingCreator.CreateMetafileInMemory(graphics, this.Font, scaledDrawingData, scaledAnnotationTableDrawingData, out metafile))
				{
					return metafile;
				}
				else
				{
					return null;
				}
			}
			finally
			{
				graphics.Dispose();
				graphics = null;
			}
		}

        /// <summary>
        /// Passes a null storage unit, which selects the builder's overloads without a unit.
        /// </summary>
        private void CreateScaledProfileDrawingData(out ScaledProfileDrawingData drawingData, out ScaledProfileDrawingData annotationTableDrawingData)
		{
			this.CreateScaledProfileDrawingData(null, out drawingData, out annotationTableDrawingData);
		}

		/// <summary>
		/// Labels, RENDATIA and EGL follow the current menu checks. Ground, structure top and
		/// structure bottom lines follow their visibility in the profile settings. Both drawing
		/// scales are set in feet. Table data is built only when the table menu is checked;
		/// otherwise it comes back as null.
		/// </summary>
		private void CreateScaledProfileDrawingData(Unit storageUnit, out ScaledProfileDrawingData drawingData, out ScaledProfileDrawingData annotationTableDrawingData)
        {
            ProfileSettingsElement profileSettingsElement = ProfileBuilder.GetProfileSettings(ProfileElementId);

			if(storageUnit != null)
			{
				drawingData = BuildScaledProfileDrawingData(menuItemDisplayLabels.Checked, menuItemRENDATIA.Checked, menuItemEGL.Checked,
					profileSettingsElement.GroundLine.Visible, profileSettingsElement.StructureTopLine.Visible, profileSettingsElement.StructureBottomLine.Visible, storageUnit);
			}
			else
			{
				drawingData = BuildScaledProfileDrawingData(menuItemDisplayLabels.Checked, menuItemRENDATIA.Checked, menuItemEGL.Checked,
					profileSettingsElement.GroundLine.Visible, profileSettingsElement.StructureTopLine.Visible, profileSettingsElement.StructureBottomLine.Visible);
			}
            drawingData.HorizontalDrawingScale = profileSettingsElement.GetHorizontalAxisScaleInFeet(NumericPresentationManager);
            drawingData.VerticalDrawingScale = profileSettingsElement.GetVerticalAxisScaleInFeet(NumericPresentationManager);


            annotationTableDrawingData = null;
            if (menuItemAnnotationTable.Checked == true)
            {
				if(storageUnit != null)
				{
					annotationTableDrawingData = BuildScaledProfileAnnotationTableDrawingData(storageUnit);
				}
				else
				{
					annotationTableDrawingData = BuildScaledProfileAnnotationTableDrawingData();
				}

                annotationTableDrawingData.HorizontalDrawingScale = profileSettingsElement.GetHorizontalAxisScaleInFeet(NumericPresentationManager);
                annotationTableDrawingData.VerticalDrawingScale = profileSettingsElement.GetVerticalAxisScaleInFeet(NumericPresentationManager);
            }
        }
        #endregion

		private void profileChart_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// A new menu is built on each right-click from clones of the settings items (without the
		/// export items), so every check reflects the originals at that moment. The clones keep the
		/// originals' Click handlers.
		/// </summary>
		private void profileChart_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				ContextMenu cm = new ContextMenu();
				cm.MenuItems.AddRange(new MenuItem[] {this.menuItemDisplayLabels.CloneMenu(), this.menuItemAnnotationTable.CloneMenu(),
                 menuItem3.CloneMenu(), this.menuItemRENDATIA.CloneMenu(), 
                 this.menuItemEGL.CloneMenu(),this.menuItemLegend.CloneMenu(), 
                  menuItem2.CloneMenu(), this.menuItemAxisOptions.CloneMenu(), this.menuItemChartOptions.CloneMenu()});


				((Control)sender).ContextMenu = cm;
			}
		}

        /// <summary>
        /// Builds .NET number formats with one zero per decimal digit. For example, 2 digits gives
        /// "#,##0.00" and 0 digits gives "#,##0.".
        /// </summary>
        private void UpdateAxisDecimalDigits()
        {
            int chartDecimalDigits = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LineLongProfile)].DecimalDigits;
            int elevationDecimalDigits = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LineElevationProfile)].DecimalDigits;
            string stationFormatString = "#,##0.";
            for (int i = 0; i < chartDecimalDigits; i++)
            {
                stationFormatString += "0";
            }

            string elevationFormatString = "#,##0.";
            for (int i = 0; i < elevationDecimalDigits; i++)
            {
                elevationFormatString += "0";
            }

            this.profileChart.Axes.Bottom.Labels.ValueFormat = stationFormatString;
            this.profileChart.Axes.Left.Labels.ValueFormat = elevationFormatString;
        }

		/// <summary>
		/// A numeric format change refreshes the time label, the axis label formats and the axis
		/// units, and then rebuilds the series. The switches are reapplied from the stored settings
		/// rather than from the menu checks.
		/// </summary>
		private void HandleNumericFormatChanged(object sender, FormatChangeEventArgs args)
		{
            string profileName = (string)ProfileManager.ModelingElementField("Label").GetValue(this.ProfileElementId);
            ProfileBuilder.RefreshTimeLabel(profileName);
            UpdateAxisDecimalDigits();
            Unit chartDisplayUnitLength = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LineLongProfile)].DisplayUnit;
            Unit elevationDisplayUnit = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LineElevationProfile)].DisplayUnit;
            ProfileBuilder.RefreshAxisUnits(elevationDisplayUnit, chartDisplayUnitLength);
            BuildProfile();
            ProfileSettingsElement element = ProfileBuilder.GetProfileSettings(this.ProfileElementId);
            ToggleLabels(element.AttributeLabelsOn);
            ToggleRENDATIA(element.RENDATIAOn);
            ToggleEGL(element.EGLOn);
            ToggleLegend(element.LegendOn);
            ToggleAnnotationTable(element.AttributeTableOn);
        }

		#endregion //Event Handlers


        /// <summary>
        /// The domain data set of this form's cached project.
        /// </summary>
        private Syrofen.Domain.IDomainDataSet DomainDataSet
        {
            get
            {
                return Project.DomainDataSet;
            }
        }


		/// <summary>
		/// Caches the parent model's current graphical project on first read and keeps it
		/// afterwards.
		/// </summary>
		private IDomainProject Project
		{
			get
			{
                if (this.m_project == null)
                {
                    m_project = ProfileFormModel.ParentFormUIModel.CurrentGraphicalProject;
                }
				return m_project;
			}
        }

        /// <summary>
        /// Casts the base FormModel; a form model of any other type fails here.
        /// </summary>
        private ProfileElementViewerFormModel ProfileFormModel
        {
            get
            {
                return (ProfileElementViewerFormModel)FormModel;
            }
        }

        /// <summary>
        /// Units and decimal digits come from the list-view editor model's numeric presentation
        /// manager.
        /// </summary>
        private NumericPresentationManager NumericPresentationManager
        {
            get
            {
                return ProfileFormModel.ProfileElementListViewEditorModel.NumericPresentationManager;
            }
        }


		/// <summary>
		/// Creates the chart editor on first read and gives it the localized title for chart
		/// options.
		/// </summary>
		private Steema.TeeChart.Editor TeeChartEditor 
		{
			get
			{
				if(m_teeChartEditor == null)
				{
					m_teeChartEditor = new Steema.TeeChart.Editor(profileChart);
					m_teeChartEditor.Title = TextManager.Current["chartoptions"];
				}
				return m_teeChartEditor;
			}
			set
			{
				m_teeChartEditor = value;
			}
		}

		private int ProfileElementId
		{
			get
			{
				return m_ProfileElementId;
			}
			set
			{
				m_ProfileElementId = value;
			}
		}

		private ScenarioAnimationOptionsControlModel ScenarioAnimationOptionsControlModel
		{
			get{ return m_ScenarioAnimationOptionsControlModel; }
		}

		private GraphicalApplicationModel ApplicationModel
		{
			// Casts the parent model's application model; this form needs a
			// GraphicalApplicationModel.
			get{ return (GraphicalApplicationModel)ProfileFormModel.ParentFormUIModel.ApplicationModel; }
		}

		private ProfileBuilder ProfileBuilder
		{
			get { return m_Builder; }
			set { m_Builder = value; }
        }

        /// <summary>
        /// The profile selection-set manager of the cached project's data set; labels and selection
        /// sets are read through it.
        /// </summary>
        private ISelectionSetManager ProfileManager
        {
            get { return DomainDataSet.ProfileManager; }
        }

		private bool IsAnimationAvailable
		{
			get
			{
				return m_IsAnimationAvailable;
			}
		}

        /// <summary>
        /// Set once by the constructor. It decides whether closing asks to keep the temporary
        /// profile.
        /// </summary>
        private bool IsTempProfile
        {
            get;
            set;

        }

        /// <summary>
        /// The list row id captured in the constructor, used when closing to find the temporary
        /// profile's row.
        /// </summary>
        private int TempProfileID
        {
            get;
            set;
        }
    }
}
