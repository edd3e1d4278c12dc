namespace Syrofen.Drawing.Control.Forms
{
    partial class GraphicalDrawingParentForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.sandDockManager = new TD.SandDock.SandDockManager();
            this.statusBarGraphical = new Syrofen.Drawing.Control.Components.StatusStripEx();
            this.statusBarPanelGeneralStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusBarPanelCursorLocation = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusBarItemZoom = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusBarPanelCalculationResults = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusBarPanelSaveStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusBarPanelProjectWiseStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusBarPanelProjectPortal = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelFiller = new System.Windows.Forms.Panel();
            this.dockControlElementSymbology = new TD.SandDock.DockableWindow();
            this.dockContainer1 = new TD.SandDock.DockContainer();
            this.dockControlBackgroundLayers = new TD.SandDock.DockableWindow();
            this.dockControlComputeCenter = new TD.SandDock.DockableWindow();
            this.dockControlUserNotifications = new TD.SandDock.DockableWindow();
            this.dockContainer2 = new TD.SandDock.DockContainer();
            this.dockControlWorkspaceManager = new TD.SandDock.DockableWindow();
            this.dockControlTooltipsWorkspace = new TD.SandDock.DockableWindow();
            this.dockControlViewAssociationsWorkspace = new TD.SandDock.DockableWindow();
            this.dockControlAnimationControl = new TD.SandDock.DockableWindow();
            this.dockControlFireFlowNavigator = new TD.SandDock.DockableWindow();
            this.dockControlFlushingNavigator = new TD.SandDock.DockableWindow();
            this.dockControlSystemHeadCurves = new TD.SandDock.DockableWindow();
            this.dockControlHFC = new TD.SandDock.DockableWindow();
            this.dockControlTotalizingFlowMeter = new TD.SandDock.DockableWindow();
            this.dockControlCombinationPumpCurves = new TD.SandDock.DockableWindow();
            this.dockControlPrototypes = new TD.SandDock.DockableWindow();
            this.dockContainer3 = new TD.SandDock.DockContainer();
            this.dockControlFlexTables = new TD.SandDock.DockableWindow();
            this.dockControlGraphs = new TD.SandDock.DockableWindow();
            this.dockControlProfiles = new TD.SandDock.DockableWindow();
            this.dockControlContour = new TD.SandDock.DockableWindow();
            this.dockControlQuery = new TD.SandDock.DockableWindow();
            this.dockControlStatistics = new TD.SandDock.DockableWindow();
            this.dockControlRssReader = new TD.SandDock.DockableWindow();
            this.dockControlDrawingNavigator = new TD.SandDock.DockableWindow();
            this.dockControlSelectionSets = new TD.SandDock.DockableWindow();
            this.dockControlScenarios = new TD.SandDock.DockableWindow();
            this.dockControlAlternatives = new TD.SandDock.DockableWindow();
            this.dockControlCalculationOptions = new TD.SandDock.DockableWindow();
            this.dockControlDTM = new TD.SandDock.DockableWindow();
            this.dockControlNamedViews = new TD.SandDock.DockableWindow();
            this.dockContainer4 = new TD.SandDock.DockContainer();
            this.dockControlProperties = new TD.SandDock.DockableWindow();
            this.dockControlQuickGraph = new TD.SandDock.DockableWindow();
            this.dockControlAerialView = new TD.SandDock.DockableWindow();
            this.statusBarPanelTracking = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusBarGraphical.SuspendLayout();
            this.dockContainer1.SuspendLayout();
            this.dockContainer2.SuspendLayout();
            this.dockContainer3.SuspendLayout();
            this.dockContainer4.SuspendLayout();
            this.SuspendLayout();
            // 
            // sandDockManager
            // 
            this.sandDockManager.DockSystemContainer = this;
            this.sandDockManager.OwnerForm = this;
            this.sandDockManager.Renderer = new TD.SandDock.Rendering.Office2003Renderer();
            this.sandDockManager.SelectTabsOnDrag = true;
            this.sandDockManager.ShowControlContextMenu += new TD.SandDock.ShowControlContextMenuEventHandler(this.sandDockManager_ShowControlContextMenu);
            this.sandDockManager.DockControlActivated += new TD.SandDock.DockControlEventHandler(this.sandDockManager_DockControlActivated);
            this.sandDockManager.ActiveTabbedDocumentChanged += new System.EventHandler(this.DocumentContainer_ActiveDocumentChanged);
            this.sandDockManager.DockControlClosing += new TD.SandDock.DockControlClosingEventHandler(this.documentContainer_DocumentClosing);
            // 
            // statusBarGraphical
            //
            this.statusBarGraphical.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusBarPanelGeneralStatus,
            this.statusBarPanelCursorLocation,
            this.statusBarItemZoom,
            this.statusBarPanelCalculationResults,
            this.statusBarPanelTracking,
            this.statusBarPanelSaveStatus,
            this.statusBarPanelProjectWiseStatus,
            this.statusBarPanelProjectPortal});
            this.statusBarGraphical.Location = new System.Drawing.Point(0, 667);
            this.statusBarGraphical.Name = "statusBarGraphical";
            this.statusBarGraphical.ShowItemToolTips = true;
            this.statusBarGraphical.Size = new System.Drawing.Size(1127, 22);
            this.statusBarGraphical.SizingGrip = false;
            this.statusBarGraphical.TabIndex = 0;
            // 
            // statusBarPanelGeneralStatus
            // 
            this.statusBarPanelGeneralStatus.BackColor = System.Drawing.SystemColors.ControlLight;
            this.statusBarPanelGeneralStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusBarPanelGeneralStatus.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusBarPanelGeneralStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.statusBarPanelGeneralStatus.Name = "statusBarPanelGeneralStatus";
            this.statusBarPanelGeneralStatus.Size = new System.Drawing.Size(1006, 17);
            this.statusBarPanelGeneralStatus.Spring = true;
            this.statusBarPanelGeneralStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusBarPanelCursorLocation
            // 
            this.statusBarPanelCursorLocation.BackColor = System.Drawing.SystemColors.ControlLight;
            this.statusBarPanelCursorLocation.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusBarPanelCursorLocation.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusBarPanelCursorLocation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.statusBarPanelCursorLocation.Name = "statusBarPanelCursorLocation";
            this.statusBarPanelCursorLocation.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.statusBarPanelCursorLocation.Size = new System.Drawing.Size(14, 17);
            // 
            // statusBarItemZoom
            // 
            this.statusBarItemZoom.BackColor = System.Drawing.SystemColors.ControlLight;
            this.statusBarItemZoom.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusBarItemZoom.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusBarItemZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.statusBarItemZoom.Name = "statusBarItemZoom";
            this.statusBarItemZoom.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.statusBarItemZoom.Size = new System.Drawing.Size(14, 17);
            // 
            // statusBarPanelCalculationResults
            // 
            this.statusBarPanelCalculationResults.BackColor = System.Drawing.SystemColors.ControlLight;
            this.statusBarPanelCalculationResults.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusBarPanelCalculationResults.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusBarPanelCalculationResults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.statusBarPanelCalculationResults.Name = "statusBarPanelCalculationResults";
            this.statusBarPanelCalculationResults.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.statusBarPanelCalculationResults.Size = new System.Drawing.Size(14, 17);
            // 
            // statusBarPanelSaveStatus
            // 
            this.statusBarPanelSaveStatus.BackColor = System.Drawing.SystemColors.ControlLight;
            this.statusBarPanelSaveStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusBarPanelSaveStatus.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusBarPanelSaveStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.statusBarPanelSaveStatus.Name = "statusBarPanelSaveStatus";
            this.statusBarPanelSaveStatus.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.statusBarPanelSaveStatus.Size = new System.Drawing.Size(14, 17);
            // 
            // statusBarPanelProjectWiseStatus
            //
            this.statusBarPanelProjectWiseStatus.BackColor = System.Drawing.SystemColors.ControlLight;
            this.statusBarPanelProjectWiseStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusBarPanelProjectWiseStatus.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusBarPanelProjectWiseStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.statusBarPanelProjectWiseStatus.Name = "statusBarPanelProjectWiseStatus";
            this.statusBarPanelProjectWiseStatus.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.statusBarPanelProjectWiseStatus.Size = new System.Drawing.Size(14, 17);
            // 
            // statusBarPanelProjectPortal
            // 
            this.statusBarPanelProjectPortal.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.statusBarPanelProjectPortal.BackColor = System.Drawing.SystemColors.ControlLight;
            this.statusBarPanelProjectPortal.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusBarPanelProjectPortal.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusBarPanelProjectPortal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.statusBarPanelProjectPortal.IsLink = true;
            this.statusBarPanelProjectPortal.LinkColor = System.Drawing.SystemColors.ControlText;
            this.statusBarPanelProjectPortal.Name = "statusBarPanelProjectPortal";
            this.statusBarPanelProjectPortal.Size = new System.Drawing.Size(4, 17);
            this.statusBarPanelProjectPortal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusBarPanelProjectPortal.Visible = false;
            this.statusBarPanelProjectPortal.VisitedLinkColor = System.Drawing.SystemColors.ControlText;
            // 
            // panelFiller
            //
            this.panelFiller.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.panelFiller.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFiller.Location = new System.Drawing.Point(249, 0);
            this.panelFiller.Name = "panelFiller";
            this.panelFiller.Size = new System.Drawing.Size(673, 667);
            this.panelFiller.TabIndex = 13;
            // 
            // dockControlElementSymbology
            // 
            this.dockControlElementSymbology.Guid = new System.Guid("a87b4db8-6cfb-451f-aa95-c35de290eed2");
            this.dockControlElementSymbology.Location = new System.Drawing.Point(0, 25);
            this.dockControlElementSymbology.Name = "dockControlElementSymbology";
            this.dockControlElementSymbology.ShowOptions = false;
            this.dockControlElementSymbology.Size = new System.Drawing.Size(245, 352);
            this.dockControlElementSymbology.TabIndex = 0;
            this.dockControlElementSymbology.Text = "Element Symbology";
            this.dockControlElementSymbology.Closed += new System.EventHandler(this.dockControlElementSymbology_Closed);
            // 
            // dockContainer1
            // 
            this.dockContainer1.ContentSize = 245;
            this.dockContainer1.Controls.Add(this.dockControlElementSymbology);
            this.dockContainer1.Controls.Add(this.dockControlBackgroundLayers);
            this.dockContainer1.Controls.Add(this.dockControlComputeCenter);
            this.dockContainer1.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockContainer1.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Horizontal, new TD.SandDock.LayoutSystemBase[] {
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 482.1752F), new TD.SandDock.DockControl[] {
                        this.dockControlElementSymbology},this.dockControlElementSymbology),
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 317.8248F), new TD.SandDock.DockControl[] {
                        this.dockControlBackgroundLayers,
                        this.dockControlComputeCenter},this.dockControlBackgroundLayers)});
            this.dockContainer1.Location = new System.Drawing.Point(0, 0);
            this.dockContainer1.Manager = this.sandDockManager;
            this.dockContainer1.Name = "dockContainer1";
            this.dockContainer1.Size = new System.Drawing.Size(249, 667);
            this.dockContainer1.TabIndex = 14;
            // 
            // dockControlBackgroundLayers
            // 
            this.dockControlBackgroundLayers.Guid = new System.Guid("3680983b-e40b-4a44-8c50-460e96d90010");
            this.dockControlBackgroundLayers.Location = new System.Drawing.Point(0, 429);
            this.dockControlBackgroundLayers.Name = "dockControlBackgroundLayers";
            this.dockControlBackgroundLayers.ShowOptions = false;
            this.dockControlBackgroundLayers.Size = new System.Drawing.Size(245, 215);
            this.dockControlBackgroundLayers.TabIndex = 0;
            this.dockControlBackgroundLayers.Text = "Background Layers";
            this.dockControlBackgroundLayers.Closed += new System.EventHandler(this.dockControlBackgroundLayers_Closed);
            // 
            // dockControlComputeCenter
            //
            this.dockControlComputeCenter.Guid = new System.Guid("fb42e508-715a-4a19-9ae9-4c605eafab16");
            this.dockControlComputeCenter.Location = new System.Drawing.Point(0, 0);
            this.dockControlComputeCenter.Name = "dockControlComputeCenter";
            this.dockControlComputeCenter.ShowOptions = false;
            this.dockControlComputeCenter.Size = new System.Drawing.Size(245, 180);
            this.dockControlComputeCenter.TabIndex = 11;
            this.dockControlComputeCenter.Text = "Compute Center";
            this.dockControlComputeCenter.Closed += new System.EventHandler(this.dockControlComputeCenter_Closed);
            // 
            // dockControlUserNotifications
            // 
            this.dockControlUserNotifications.Guid = new System.Guid("15d52e00-e179-47a0-b99a-d55081354feb");
            this.dockControlUserNotifications.Location = new System.Drawing.Point(0, 0);
            this.dockControlUserNotifications.Name = "dockControlUserNotifications";
            this.dockControlUserNotifications.ShowOptions = false;
            this.dockControlUserNotifications.Size = new System.Drawing.Size(186, 142);
            this.dockControlUserNotifications.TabIndex = 0;
            this.dockControlUserNotifications.Text = "User Notifications";
            this.dockControlUserNotifications.Closed += new System.EventHandler(this.dockControlUserNotifications_Closed);
            // 
            // dockContainer2
            // 
            this.dockContainer2.ContentSize = 190;
            this.dockContainer2.Controls.Add(this.dockControlUserNotifications);
            this.dockContainer2.Controls.Add(this.dockControlWorkspaceManager);
            this.dockContainer2.Controls.Add(this.dockControlTooltipsWorkspace);
            this.dockContainer2.Controls.Add(this.dockControlViewAssociationsWorkspace);
            this.dockContainer2.Controls.Add(this.dockControlAnimationControl);
            this.dockContainer2.Controls.Add(this.dockControlFireFlowNavigator);
            this.dockContainer2.Controls.Add(this.dockControlFlushingNavigator);
            this.dockContainer2.Controls.Add(this.dockControlSystemHeadCurves);
            this.dockContainer2.Controls.Add(this.dockControlHFC);
            this.dockContainer2.Controls.Add(this.dockControlTotalizingFlowMeter);
            this.dockContainer2.Controls.Add(this.dockControlCombinationPumpCurves);
            this.dockContainer2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockContainer2.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Vertical, new TD.SandDock.LayoutSystemBase[] {
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(305.0655F, 400F), new TD.SandDock.DockControl[] {
                        this.dockControlUserNotifications,
                        this.dockControlWorkspaceManager,
                        this.dockControlTooltipsWorkspace,
                        this.dockControlViewAssociationsWorkspace},this.dockControlWorkspaceManager),
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(278.8071F, 400F), new TD.SandDock.DockControl[] {
                        this.dockControlAnimationControl,
                        this.dockControlFireFlowNavigator,
                        this.dockControlFlushingNavigator},this.dockControlFlushingNavigator),
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(298.4587F, 400F), new TD.SandDock.DockControl[] {
                        this.dockControlSystemHeadCurves,
                        this.dockControlHFC,
                        this.dockControlTotalizingFlowMeter,
                        this.dockControlCombinationPumpCurves},this.dockControlTotalizingFlowMeter)});
            this.dockContainer2.Location = new System.Drawing.Point(249, 473);
            this.dockContainer2.Manager = this.sandDockManager;
            this.dockContainer2.Name = "dockContainer2";
            this.dockContainer2.Size = new System.Drawing.Size(673, 194);
            this.dockContainer2.TabIndex = 15;
            // 
            // dockControlWorkspaceManager
            // 
            this.dockControlWorkspaceManager.Guid = new System.Guid("c1f5d901-5f6e-4955-bc73-7f8742872ba8");
            this.dockControlWorkspaceManager.Location = new System.Drawing.Point(0, 29);
            this.dockControlWorkspaceManager.Name = "dockControlWorkspaceManager";
            this.dockControlWorkspaceManager.ShowOptions = false;
            this.dockControlWorkspaceManager.Size = new System.Drawing.Size(230, 142);
            this.dockControlWorkspaceManager.TabIndex = 0;
            this.dockControlWorkspaceManager.Text = "Customization Manager";
            this.dockControlWorkspaceManager.Closed += new System.EventHandler(this.dockControlWorkspaceManager_Closed);
            // 
            // dockControlTooltipsWorkspace
            // 
            this.dockControlTooltipsWorkspace.Guid = new System.Guid("751ce153-befa-4fdb-919c-9d2f20fa6e7d");
            this.dockControlTooltipsWorkspace.Location = new System.Drawing.Point(0, 0);
            this.dockControlTooltipsWorkspace.Name = "dockControlTooltipsWorkspace";
            this.dockControlTooltipsWorkspace.ShowOptions = false;
            this.dockControlTooltipsWorkspace.Size = new System.Drawing.Size(250, 400);
            this.dockControlTooltipsWorkspace.TabIndex = 1;
            this.dockControlTooltipsWorkspace.Text = "Tooltips Customization";
            this.dockControlTooltipsWorkspace.Closed += new System.EventHandler(this.dockControlTooltipsWorkspace_Closed);
            // 
            // dockControlViewAssociationsWorkspace
            // 
            this.dockControlViewAssociationsWorkspace.Guid = new System.Guid("efc88a7e-7a98-4a87-98be-f469ad48fa0b");
            this.dockControlViewAssociationsWorkspace.Location = new System.Drawing.Point(0, 0);
            this.dockControlViewAssociationsWorkspace.Name = "dockControlViewAssociationsWorkspace";
            this.dockControlViewAssociationsWorkspace.ShowOptions = false;
            this.dockControlViewAssociationsWorkspace.Size = new System.Drawing.Size(250, 400);
            this.dockControlViewAssociationsWorkspace.TabIndex = 1;
            this.dockControlViewAssociationsWorkspace.Text = "View Associations";
            this.dockControlViewAssociationsWorkspace.Closed += new System.EventHandler(this.dockControlViewAssociationsWorkspace_Closed);
            // 
            // dockControlAnimationControl
            // 
            this.dockControlAnimationControl.Guid = new System.Guid("4b5b677f-d529-4f75-a0cb-e6fbff863e3b");
            this.dockControlAnimationControl.Location = new System.Drawing.Point(0, 0);
            this.dockControlAnimationControl.Name = "dockControlAnimationControl";
            this.dockControlAnimationControl.ShowOptions = false;
            this.dockControlAnimationControl.Size = new System.Drawing.Size(170, 142);
            this.dockControlAnimationControl.TabIndex = 11;
            this.dockControlAnimationControl.Text = "EPS Results Viewer";
            this.dockControlAnimationControl.Closed += new System.EventHandler(this.dockControlAnimationControl_Closed);
            // 
            // dockControlFireFlowNavigator
            // 
            this.dockControlFireFlowNavigator.Guid = new System.Guid("2d48bdcf-7788-4d2c-9b63-74d05955752a");
            this.dockControlFireFlowNavigator.Location = new System.Drawing.Point(0, 0);
            this.dockControlFireFlowNavigator.Name = "dockControlFireFlowNavigator";
            this.dockControlFireFlowNavigator.ShowOptions = false;
            this.dockControlFireFlowNavigator.Size = new System.Drawing.Size(170, 142);
            this.dockControlFireFlowNavigator.TabIndex = 11;
            this.dockControlFireFlowNavigator.Text = "Fire Flow Navigator";
            this.dockControlFireFlowNavigator.Closed += new System.EventHandler(this.dockControlFireFlowNavigator_Closed);
            // 
            // dockControlFlushingNavigator
            // 
            this.dockControlFlushingNavigator.Guid = new System.Guid("a18d8ceb-843f-4139-8acf-0f7c22e22369");
            this.dockControlFlushingNavigator.Location = new System.Drawing.Point(234, 29);
            this.dockControlFlushingNavigator.Name = "dockControlFlushingNavigator";
            this.dockControlFlushingNavigator.ShowOptions = false;
            this.dockControlFlushingNavigator.Size = new System.Drawing.Size(210, 142);
            this.dockControlFlushingNavigator.TabIndex = 11;
            this.dockControlFlushingNavigator.Text = "Flushing Results Navigator";
            this.dockControlFlushingNavigator.Closed += new System.EventHandler(this.dockControlFlushingNavigator_Closed);
            // 
            // dockControlSystemHeadCurves
            // 
            this.dockControlSystemHeadCurves.Guid = new System.Guid("98f53d93-0018-46da-a953-c81d216c39d7");
            this.dockControlSystemHeadCurves.Location = new System.Drawing.Point(0, 0);
            this.dockControlSystemHeadCurves.Name = "dockControlSystemHeadCurves";
            this.dockControlSystemHeadCurves.ShowOptions = false;
            this.dockControlSystemHeadCurves.Size = new System.Drawing.Size(182, 142);
            this.dockControlSystemHeadCurves.TabIndex = 11;
            this.dockControlSystemHeadCurves.Text = "System Head Curves";
            this.dockControlSystemHeadCurves.Closed += new System.EventHandler(this.dockControlSystemHeadCurves_Closed);
            // 
            // dockControlHFC
            // 
            this.dockControlHFC.Guid = new System.Guid("8e2c2758-8173-4142-8a6d-c77f529b5654");
            this.dockControlHFC.Location = new System.Drawing.Point(0, 0);
            this.dockControlHFC.Name = "dockControlHFC";
            this.dockControlHFC.ShowOptions = false;
            this.dockControlHFC.Size = new System.Drawing.Size(182, 142);
            this.dockControlHFC.TabIndex = 11;
            this.dockControlHFC.Text = "Hydrant Flow Curves";
            this.dockControlHFC.Closed += new System.EventHandler(this.dockControlHFC_Closed);
            // 
            // dockControlTotalizingFlowMeter
            // 
            this.dockControlTotalizingFlowMeter.Guid = new System.Guid("d6a4c296-b0d8-49ee-94d5-85b2d9d1f29d");
            this.dockControlTotalizingFlowMeter.Location = new System.Drawing.Point(448, 29);
            this.dockControlTotalizingFlowMeter.Name = "dockControlTotalizingFlowMeter";
            this.dockControlTotalizingFlowMeter.ShowOptions = false;
            this.dockControlTotalizingFlowMeter.Size = new System.Drawing.Size(225, 142);
            this.dockControlTotalizingFlowMeter.TabIndex = 11;
            this.dockControlTotalizingFlowMeter.Text = "Totalizing Flow Meter";
            this.dockControlTotalizingFlowMeter.Closed += new System.EventHandler(this.dockControlTotalizingFlowMeter_Closed);
            // 
            // dockControlCombinationPumpCurves
            // 
            this.dockControlCombinationPumpCurves.Guid = new System.Guid("0da3892c-bbf1-4010-b625-99cc5235da3a");
            this.dockControlCombinationPumpCurves.Location = new System.Drawing.Point(0, 0);
            this.dockControlCombinationPumpCurves.Name = "dockControlCombinationPumpCurves";
            this.dockControlCombinationPumpCurves.ShowOptions = false;
            this.dockControlCombinationPumpCurves.Size = new System.Drawing.Size(182, 142);
            this.dockControlCombinationPumpCurves.TabIndex = 11;
            this.dockControlCombinationPumpCurves.Text = "Combination Pump Curves";
            this.dockControlCombinationPumpCurves.Closed += new System.EventHandler(this.dockControlSystemHeadCurves_Closed);
            // 
            // dockControlPrototypes
            // 
            this.dockControlPrototypes.Guid = new System.Guid("0e2f884d-52bc-464b-b56c-af098f0e9893");
            this.dockControlPrototypes.Location = new System.Drawing.Point(4, 25);
            this.dockControlPrototypes.Name = "dockControlPrototypes";
            this.dockControlPrototypes.ShowOptions = false;
            this.dockControlPrototypes.Size = new System.Drawing.Size(201, 619);
            this.dockControlPrototypes.TabIndex = 7;
            this.dockControlPrototypes.Text = "Prototypes";
            this.dockControlPrototypes.Closed += new System.EventHandler(this.dockControlPrototypes_Closed);
            // 
            // dockContainer3
            // 
            this.dockContainer3.ContentSize = 253;
            this.dockContainer3.Controls.Add(this.dockControlStatistics);
            this.dockContainer3.Controls.Add(this.dockControlDTM);
            this.dockContainer3.Controls.Add(this.dockControlCalculationOptions);
            this.dockContainer3.Controls.Add(this.dockControlAlternatives);
            this.dockContainer3.Controls.Add(this.dockControlScenarios);
            this.dockContainer3.Controls.Add(this.dockControlQuery);
            this.dockContainer3.Controls.Add(this.dockControlSelectionSets);
            this.dockContainer3.Controls.Add(this.dockControlDrawingNavigator);
            this.dockContainer3.Controls.Add(this.dockControlRssReader);
            this.dockContainer3.Controls.Add(this.dockControlFlexTables);
            this.dockContainer3.Controls.Add(this.dockControlGraphs);
            this.dockContainer3.Controls.Add(this.dockControlProfiles);
            this.dockContainer3.Controls.Add(this.dockControlContour);
            this.dockContainer3.Dock = System.Windows.Forms.DockStyle.Right;
            this.dockContainer3.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Horizontal, new TD.SandDock.LayoutSystemBase[] {
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 400F), new TD.SandDock.DockControl[] {
                this.dockControlStatistics,
                this.dockControlDTM,
                this.dockControlCalculationOptions,
                this.dockControlAlternatives,
                this.dockControlScenarios,
                this.dockControlQuery,
                this.dockControlSelectionSets,
                this.dockControlDrawingNavigator,
                this.dockControlRssReader,
                this.dockControlFlexTables,
                this.dockControlGraphs,
                this.dockControlProfiles,
                this.dockControlContour},this.dockControlStatistics)});
            this.dockContainer3.Location = new System.Drawing.Point(665, 0);
            this.dockContainer3.Manager = this.sandDockManager;
            this.dockContainer3.Name = "dockContainer3";
            this.dockContainer3.Size = new System.Drawing.Size(257, 473);
            this.dockContainer3.TabIndex = 16;
            // 
            // dockControlFlexTables
            // 
            this.dockControlFlexTables.Guid = new System.Guid("9109f66e-b8c7-4bf0-b0e8-7af5768c984b");
            this.dockControlFlexTables.Location = new System.Drawing.Point(0, 0);
            this.dockControlFlexTables.Name = "dockControlFlexTables";
            this.dockControlFlexTables.ShowOptions = false;
            this.dockControlFlexTables.Size = new System.Drawing.Size(253, 106);
            this.dockControlFlexTables.TabIndex = 7;
            this.dockControlFlexTables.Text = "FlexTables";
            this.dockControlFlexTables.Closed += new System.EventHandler(this.dockControlFlexTables_Closed);
            // 
            // dockControlGraphs
            // 
            this.dockControlGraphs.Guid = new System.Guid("88754a38-5e64-4b3e-8efe-e6daedc05276");
            this.dockControlGraphs.Location = new System.Drawing.Point(0, 0);
            this.dockControlGraphs.Name = "dockControlGraphs";
            this.dockControlGraphs.ShowOptions = false;
            this.dockControlGraphs.Size = new System.Drawing.Size(253, 106);
            this.dockControlGraphs.TabIndex = 8;
            this.dockControlGraphs.Text = "Graphs";
            this.dockControlGraphs.Closed += new System.EventHandler(this.dockControlGraphs_Closed);
            // 
            // dockControlProfiles
            // 
            this.dockControlProfiles.Guid = new System.Guid("7d3b40b7-7616-4710-8595-5f0f215c7a21");
            this.dockControlProfiles.Location = new System.Drawing.Point(0, 0);
            this.dockControlProfiles.Name = "dockControlProfiles";
            this.dockControlProfiles.ShowOptions = false;
            this.dockControlProfiles.Size = new System.Drawing.Size(253, 106);
            this.dockControlProfiles.TabIndex = 9;
            this.dockControlProfiles.Text = "Profiles";
            this.dockControlProfiles.Closed += new System.EventHandler(this.dockControlProfiles_Closed);
            // 
            // dockControlContour
            // 
            this.dockControlContour.Guid = new System.Guid("bc762933-7770-490b-ba57-c221b5b54538");
            this.dockControlContour.Location = new System.Drawing.Point(0, 0);
            this.dockControlContour.Name = "dockControlContour";
            this.dockControlContour.ShowOptions = false;
            this.dockControlContour.Size = new System.Drawing.Size(253, 187);
            this.dockControlContour.TabIndex = 10;
            this.dockControlContour.Text = "Contours";
            this.dockControlContour.Closed += new System.EventHandler(this.dockControlContour_Closed);
            // 
            // dockControlQuery
            // 
            this.dockControlQuery.Guid = new System.Guid("bd4ac268-a02a-40e3-8561-8be342097e18");
            this.dockControlQuery.Location = new System.Drawing.Point(0, 0);
            this.dockControlQuery.Name = "dockControlQuery";
            this.dockControlQuery.ShowOptions = false;
            this.dockControlQuery.Size = new System.Drawing.Size(253, 425);
            this.dockControlQuery.TabIndex = 6;
            this.dockControlQuery.Text = "Queries";
            this.dockControlQuery.Closed += new System.EventHandler(this.dockControlQuery_Closed);
            // 
            // dockControlStatistics
            // 
            this.dockControlStatistics.Guid = new System.Guid("3db74bf7-bf01-4820-a26d-cd37222185e5");
            this.dockControlStatistics.Location = new System.Drawing.Point(4, 25);
            this.dockControlStatistics.Name = "dockControlStatistics";
            this.dockControlStatistics.ShowOptions = false;
            this.dockControlStatistics.Size = new System.Drawing.Size(253, 425);
            this.dockControlStatistics.TabIndex = 5;
            this.dockControlStatistics.Text = "Statistics";
            this.dockControlStatistics.Closed += new System.EventHandler(this.dockControlStatistics_Closed);
            // 
            // dockControlRssReader
            // 
            this.dockControlRssReader.Guid = new System.Guid("2930718d-9c18-4f81-b4cf-dd3ca0666afb");
            this.dockControlRssReader.Location = new System.Drawing.Point(0, 0);
            this.dockControlRssReader.Name = "dockControlRssReader";
            this.dockControlRssReader.ShowOptions = false;
            this.dockControlRssReader.Size = new System.Drawing.Size(208, 347);
            this.dockControlRssReader.TabIndex = 7;
            this.dockControlRssReader.Text = "RSS Feeds";
            // 
            // dockControlDrawingNavigator
            // 
            this.dockControlDrawingNavigator.Guid = new System.Guid("c1f88e05-4229-4fa3-8199-89525aa95b61");
            this.dockControlDrawingNavigator.Location = new System.Drawing.Point(0, 0);
            this.dockControlDrawingNavigator.Name = "dockControlDrawingNavigator";
            this.dockControlDrawingNavigator.ShowOptions = false;
            this.dockControlDrawingNavigator.Size = new System.Drawing.Size(253, 107);
            this.dockControlDrawingNavigator.TabIndex = 1;
            this.dockControlDrawingNavigator.Text = "Network Navigator";
            this.dockControlDrawingNavigator.Closed += new System.EventHandler(this.dockControlDrawingNavigator_Closed);
            // 
            // dockControlSelectionSets
            // 
            this.dockControlSelectionSets.Guid = new System.Guid("5f27ebb0-0056-4de4-916d-a816baa57251");
            this.dockControlSelectionSets.Location = new System.Drawing.Point(0, 0);
            this.dockControlSelectionSets.Name = "dockControlSelectionSets";
            this.dockControlSelectionSets.ShowOptions = false;
            this.dockControlSelectionSets.Size = new System.Drawing.Size(253, 107);
            this.dockControlSelectionSets.TabIndex = 5;
            this.dockControlSelectionSets.Text = "Selection Sets";
            this.dockControlSelectionSets.Closed += new System.EventHandler(this.dockControlSelectionSets_Closed);
            // 
            // dockControlScenarios
            // 
            this.dockControlScenarios.Guid = new System.Guid("fc59aa78-1975-4403-b3cf-a5037d2769ba");
            this.dockControlScenarios.Location = new System.Drawing.Point(0, 0);
            this.dockControlScenarios.Name = "dockControlScenarios";
            this.dockControlScenarios.ShowOptions = false;
            this.dockControlScenarios.Size = new System.Drawing.Size(253, 107);
            this.dockControlScenarios.TabIndex = 2;
            this.dockControlScenarios.Text = "Scenarios";
            this.dockControlScenarios.Closed += new System.EventHandler(this.dockControlScenarios_Closed);
            // 
            // dockControlAlternatives
            // 
            this.dockControlAlternatives.Guid = new System.Guid("df954739-18b0-43f1-a2ca-995a1df8e76a");
            this.dockControlAlternatives.Location = new System.Drawing.Point(0, 0);
            this.dockControlAlternatives.Name = "dockControlAlternatives";
            this.dockControlAlternatives.ShowOptions = false;
            this.dockControlAlternatives.Size = new System.Drawing.Size(253, 77);
            this.dockControlAlternatives.TabIndex = 3;
            this.dockControlAlternatives.Text = "Alternatives";
            this.dockControlAlternatives.Closed += new System.EventHandler(this.dockControlAlternatives_Closed);
            // 
            // dockControlCalculationOptions
            // 
            this.dockControlCalculationOptions.Guid = new System.Guid("9ce54615-35dc-4065-a6a7-1f9ec568986f");
            this.dockControlCalculationOptions.Location = new System.Drawing.Point(0, 0);
            this.dockControlCalculationOptions.Name = "dockControlCalculationOptions";
            this.dockControlCalculationOptions.ShowOptions = false;
            this.dockControlCalculationOptions.Size = new System.Drawing.Size(253, 77);
            this.dockControlCalculationOptions.TabIndex = 4;
            this.dockControlCalculationOptions.Text = "Calculation Options";
            this.dockControlCalculationOptions.Closed += new System.EventHandler(this.dockControlCalculationOptions_Closed);
            // 
            // dockControlDTM
            //
            this.dockControlDTM.Guid = new System.Guid("07f737cc-2435-4931-b656-1f1c8a9d0843");
            this.dockControlDTM.Location = new System.Drawing.Point(0, 0);
            this.dockControlDTM.Name = "dockControlDTM";
            this.dockControlDTM.ShowOptions = false;
            this.dockControlDTM.Size = new System.Drawing.Size(253, 60);
            this.dockControlDTM.TabIndex = 6;
            this.dockControlDTM.Text = "Terrain Models";
            this.dockControlDTM.Closed += new System.EventHandler(this.dockControlDTM_Closed);
            // 
            // dockControlNamedViews
            // 
            this.dockControlNamedViews.Guid = new System.Guid("1036c4e2-26dd-4337-bc4d-a3a6f074de5d");
            this.dockControlNamedViews.Location = new System.Drawing.Point(0, 0);
            this.dockControlNamedViews.Name = "dockControlNamedViews";
            this.dockControlNamedViews.ShowOptions = false;
            this.dockControlNamedViews.Size = new System.Drawing.Size(201, 529);
            this.dockControlNamedViews.TabIndex = 11;
            this.dockControlNamedViews.Text = "Named Views";
            this.dockControlNamedViews.Closed += new System.EventHandler(this.dockControlNamedViews_Closed);
            // 
            // dockContainer4
            // 
            this.dockContainer4.ContentSize = 201;
            this.dockContainer4.Controls.Add(this.dockControlPrototypes);
            this.dockContainer4.Controls.Add(this.dockControlProperties);
            this.dockContainer4.Controls.Add(this.dockControlQuickGraph);
            this.dockContainer4.Controls.Add(this.dockControlAerialView);
            this.dockContainer4.Controls.Add(this.dockControlNamedViews);
            this.dockContainer4.Dock = System.Windows.Forms.DockStyle.Right;
            this.dockContainer4.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Horizontal, new TD.SandDock.LayoutSystemBase[] {
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 400F), new TD.SandDock.DockControl[] {
                        this.dockControlPrototypes,
                        this.dockControlProperties,
                        this.dockControlQuickGraph,
                        this.dockControlAerialView,
                        this.dockControlNamedViews},this.dockControlPrototypes)});
            this.dockContainer4.Location = new System.Drawing.Point(922, 0);
            this.dockContainer4.Manager = this.sandDockManager;
            this.dockContainer4.Name = "dockContainer4";
            this.dockContainer4.Size = new System.Drawing.Size(205, 667);
            this.dockContainer4.TabIndex = 17;
            // 
            // dockControlProperties
            // 
            this.dockControlProperties.Guid = new System.Guid("34048d9d-8917-48be-b53a-3d00aed41d84");
            this.dockControlProperties.Location = new System.Drawing.Point(0, 0);
            this.dockControlProperties.MinimumSize = new System.Drawing.Size(200, 0);
            this.dockControlProperties.Name = "dockControlProperties";
            this.dockControlProperties.ShowOptions = false;
            this.dockControlProperties.Size = new System.Drawing.Size(201, 619);
            this.dockControlProperties.TabIndex = 11;
            this.dockControlProperties.Text = "Properties";
            this.dockControlProperties.Closed += new System.EventHandler(this.dockControlProperties_Closed);
            // 
            // dockControlQuickGraph
            // 
            this.dockControlQuickGraph.Guid = new System.Guid("606c97ef-965a-4b89-bccc-5538ce005fd2");
            this.dockControlQuickGraph.Location = new System.Drawing.Point(0, 0);
            this.dockControlQuickGraph.Name = "dockControlQuickGraph";
            this.dockControlQuickGraph.ShowOptions = false;
            this.dockControlQuickGraph.Size = new System.Drawing.Size(253, 106);
            this.dockControlQuickGraph.TabIndex = 9;
            this.dockControlQuickGraph.Text = "Quick Graph";
            this.dockControlQuickGraph.Closed += new System.EventHandler(this.dockControlQuickViewer_Closed);
            // 
            // dockControlAerialView
            // 
            this.dockControlAerialView.Guid = new System.Guid("43b97318-ca1f-46aa-83ad-2c243050807e");
            this.dockControlAerialView.Location = new System.Drawing.Point(0, 0);
            this.dockControlAerialView.Name = "dockControlAerialView";
            this.dockControlAerialView.ShowOptions = false;
            this.dockControlAerialView.Size = new System.Drawing.Size(201, 618);
            this.dockControlAerialView.TabIndex = 11;
            this.dockControlAerialView.Text = "Aerial View";
            this.dockControlAerialView.Closed += new System.EventHandler(this.dockControlAerialView_Closed);
            // 
            // toolStripStatusLabelTracking
            // 
            this.statusBarPanelTracking.BackColor = System.Drawing.SystemColors.ControlLight;
            this.statusBarPanelTracking.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusBarPanelTracking.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.statusBarPanelTracking.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.statusBarPanelTracking.Name = "toolStripStatusLabelTracking";
            this.statusBarPanelTracking.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.statusBarPanelTracking.Size = new System.Drawing.Size(14, 17);            
            // 
            // GraphicalDrawingParentForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1127, 689);
            if (this.ApplicationUIContainer != null)
            {
                this.ApplicationUIContainer.Controls.Add(this.dockContainer3);
                this.ApplicationUIContainer.Controls.Add(this.dockContainer2);
                this.ApplicationUIContainer.Controls.Add(this.panelFiller);
                this.ApplicationUIContainer.Controls.Add(this.dockContainer1);
                this.ApplicationUIContainer.Controls.Add(this.dockContainer4);
                this.ApplicationUIContainer.Controls.Add(this.statusBarGraphical);
            }
            this.Name = "GraphicalDrawingParentForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "GraphicalDrawingParentForm";
            this.statusBarGraphical.ResumeLayout(false);
            this.statusBarGraphical.PerformLayout();
            this.dockContainer1.ResumeLayout(false);
            this.dockContainer2.ResumeLayout(false);
            this.dockContainer3.ResumeLayout(false);
            this.dockContainer4.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }        
    }
}
