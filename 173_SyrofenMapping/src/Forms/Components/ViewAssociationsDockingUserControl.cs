/*
 * A docking panel that shows the view associations table in a grid and offers two toolbar
 * drop-downs for switching symbology-definition and scenario association between synchronized and
 * independent modes. Menu clicks only ask the model to change a mode; the toolbar image update and
 * the apply-to-current-view step run when the event channel reports the change. The grid is bound
 * to the table editor model when bindings are initialized and on project open, and unbound on
 * project close. RefreshControls ties the toolbar's enabled state to whether a project is open,
 * and relies on the image indices that InitializeVisually records.
 */
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Mapping.Application;
using System;

namespace Syrofen.Mapping.Forms.Components {

  /// <summary>
  /// User interface for viewing and setting the view association modes
  /// </summary>
  public class ViewAssociationsDockingUserControl : SyrofenDockingUserControl {

    private ContextMenu     contextMenuNew;
    private ToolStripEx            toolStripWorkspace;
    private FlexGridControl _flexGridControl;
    private System.ComponentModel.Container components = null;
    private ToolStripDropDownButton toolStripSymbologyDefinitionModeDropDownButton;
    private ToolStripMenuItem toolStripMenuItemSymbologySynchronized;
    private ToolStripMenuItem toolStripMenuItemSymbologyIndependent;
    private ToolStripDropDownButton toolStripScenarioModeDropDownButton;
    private ToolStripMenuItem toolStripMenuItemScenarioSynchronized;
    private ToolStripMenuItem toolStripMenuItemScenarioIndependent;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton toolStripHelpButton;
    /// <summary>
    /// Positions in the toolbar ImageList, filled by InitializeVisually in the order the icons are
    /// added: symbology independent 0, symbology synchronized 1, scenario independent 2, scenario
    /// synchronized 3 (help is 4).
    /// </summary>
    private int m_viewAssociationScenarioModeIndependentImageIndex;
    private int m_viewAssociationScenarioModeSychronizedImageIndex;
    private int m_viewAssociationSymbologyDefinitionModeIndependentImageIndex;
    private int m_viewAssociationSymbologyDefinitionModeSychronizedImageIndex;

    public ViewAssociationsDockingUserControl() {
      InitializeComponent();
    }
     /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewAssociationsDockingUserControl));
      this.contextMenuNew = new System.Windows.Forms.ContextMenu();
      this.toolStripWorkspace = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
      this.toolStripSymbologyDefinitionModeDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
      this.toolStripMenuItemSymbologySynchronized = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemSymbologyIndependent = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripScenarioModeDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
      this.toolStripMenuItemScenarioSynchronized = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemScenarioIndependent = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripHelpButton = new System.Windows.Forms.ToolStripButton();
      this._flexGridControl = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.toolStripWorkspace.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStripWorkspace
      // 
      this.toolStripWorkspace.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripWorkspace.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSymbologyDefinitionModeDropDownButton,
            this.toolStripScenarioModeDropDownButton,
            this.toolStripSeparator1,
            this.toolStripHelpButton});
      resources.ApplyResources(this.toolStripWorkspace, "toolStripWorkspace");
      this.toolStripWorkspace.Name = "toolStripWorkspace";
      // 
      // toolStripSymbologyDefinitionModeDropDownButton
      // 
      this.toolStripSymbologyDefinitionModeDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripSymbologyDefinitionModeDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSymbologySynchronized,
            this.toolStripMenuItemSymbologyIndependent});
      resources.ApplyResources(this.toolStripSymbologyDefinitionModeDropDownButton, "toolStripSymbologyDefinitionModeDropDownButton");
      this.toolStripSymbologyDefinitionModeDropDownButton.Name = "toolStripSymbologyDefinitionModeDropDownButton";
      this.toolStripSymbologyDefinitionModeDropDownButton.DropDownOpening += new System.EventHandler(this.toolStripSymbologyDefinitionModeDropDownButton_DropDownOpening);
      // 
      // toolStripMenuItemSymbologySynchronized
      // 
      this.toolStripMenuItemSymbologySynchronized.Checked = true;
      this.toolStripMenuItemSymbologySynchronized.CheckState = System.Windows.Forms.CheckState.Checked;
      this.toolStripMenuItemSymbologySynchronized.Name = "toolStripMenuItemSymbologySynchronized";
      resources.ApplyResources(this.toolStripMenuItemSymbologySynchronized, "toolStripMenuItemSymbologySynchronized");
      this.toolStripMenuItemSymbologySynchronized.Click += new System.EventHandler(this.toolStripMenuItemSymbologySynchronized_Click);
      // 
      // toolStripMenuItemSymbologyIndependent
      // 
      this.toolStripMenuItemSymbologyIndependent.Name = "toolStripMenuItemSymbologyIndependent";
      resources.ApplyResources(this.toolStripMenuItemSymbologyIndependent, "toolStripMenuItemSymbologyIndependent");
      this.toolStripMenuItemSymbologyIndependent.Click += new System.EventHandler(this.toolStripMenuItemSymbologyIndependent_Click);
      // 
      // toolStripScenarioModeDropDownButton
      // 
      this.toolStripScenarioModeDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripScenarioModeDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemScenarioSynchronized,
            this.toolStripMenuItemScenarioIndependent});
      resources.ApplyResources(this.toolStripScenarioModeDropDownButton, "toolStripScenarioModeDropDownButton");
      this.toolStripScenarioModeDropDownButton.Name = "toolStripScenarioModeDropDownButton";
      this.toolStripScenarioModeDropDownButton.DropDownOpening += new System.EventHandler(this.toolStripScenarioModeDropDownButton_DropDownOpening);
      // 
      // toolStripMenuItemScenarioSynchronized
      // 
      this.toolStripMenuItemScenarioSynchronized.Checked = true;
      this.toolStripMenuItemScenarioSynchronized.CheckState = System.Windows.Forms.CheckState.Checked;
      this.toolStripMenuItemScenarioSynchronized.Name = "toolStripMenuItemScenarioSynchronized";
      resources.ApplyResources(this.toolStripMenuItemScenarioSynchronized, "toolStripMenuItemScenarioSynchronized");
      this.toolStripMenuItemScenarioSynchronized.Click += new System.EventHandler(this.toolStripMenuItemScenarioSynchronized_Click);
      // 
      // toolStripMenuItemScenarioIndependent
      // 
      this.toolStripMenuItemScenarioIndependent.Name = "toolStripMenuItemScenarioIndependent";
      resources.ApplyResources(this.toolStripMenuItemScenarioIndependent, "toolStripMenuItemScenarioIndependent");
      this.toolStripMenuItemScenarioIndependent.Click += new System.EventHandler(this.toolStripMenuItemScenarioIndependent_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // toolStripHelpButton
      // 
      this.toolStripHelpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripHelpButton, "toolStripHelpButton");
      this.toolStripHelpButton.Name = "toolStripHelpButton";
      this.toolStripHelpButton.Click += new System.EventHandler(this.toolStripHelpButton_Click);
      // 
      // m_flexGridControl
      // 
      this._flexGridControl.AllowGlobalEdit = true;
      this._flexGridControl.AllowQueryBasedFiltering = false;
      this._flexGridControl.ApplicationModel = null;
      resources.ApplyResources(this._flexGridControl, "m_flexGridControl");
      this._flexGridControl.IsDockingWindow = false;
      this._flexGridControl.Name = "m_flexGridControl";
      this._flexGridControl.RefreshAfterGlobalEdit = false;
      this._flexGridControl.TableModel = null;
      // 
      // ViewAssociationsDockingUserControl
      // 
      this.Controls.Add(this._flexGridControl);
      this.Controls.Add(this.toolStripWorkspace);
      this.Name = "ViewAssociationsDockingUserControl";
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      resources.ApplyResources(this, "$this");
      this.toolStripWorkspace.ResumeLayout(false);
      this.toolStripWorkspace.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Refreshes only the toolbar images and enabled states; the grid is refreshed separately
    /// through the table model's RefreshRequested event.
    /// </summary>
    public override void RefreshUserControl() {
      this.RefreshToolbarstate();
    }

    protected override void InitializeBindings() {
      // Binds the grid to the shared table editor model; ProjectClosed later clears this binding
      // and ProjectOpened restores it.
      _flexGridControl.TableModel = ViewAssociationsDockingUserControlModel.ViewAssociationsTableEditorModel;
      InitializeHelpEx(this, "80000");
    }

    protected override void InitializeEvents() {
      base.InitializeEvents();
      // DisposeEvents removes these same three handlers; removal with a new delegate instance
      // works because delegates compare equal by target and method.
      ViewAssociationsDockingUserControlModel.ViewAssociationsTableEditorModel.RefreshRequested += new CommandDelegate(ViewAssociationsTableEditorModel_RefreshRequested);

      ViewAssociationsDockingUserControlModel.MappingApplicationModel.ViewAssociationsEventChannel.SymbologyDefinitionViewModeChanged +=new Syrofen.Support.Support.GenericOneParameterEventHandler<ViewAssociationsMode>(HandleViewAssociationsEventChannel_SymbologyDefinitionViewModeChanged);
      ViewAssociationsDockingUserControlModel.MappingApplicationModel.ViewAssociationsEventChannel.ScenarioViewModeChanged +=new Syrofen.Support.Support.GenericOneParameterEventHandler<ViewAssociationsMode>(HandleViewAssociationsEventChannel_ScenarioViewModeChanged);
    }

    protected override void DisposeEvents() {
      base.DisposeEvents();
      ViewAssociationsDockingUserControlModel.ViewAssociationsTableEditorModel.RefreshRequested -= new CommandDelegate(ViewAssociationsTableEditorModel_RefreshRequested);
      ViewAssociationsDockingUserControlModel.MappingApplicationModel.ViewAssociationsEventChannel.SymbologyDefinitionViewModeChanged -=new Syrofen.Support.Support.GenericOneParameterEventHandler<ViewAssociationsMode>(HandleViewAssociationsEventChannel_SymbologyDefinitionViewModeChanged);
      ViewAssociationsDockingUserControlModel.MappingApplicationModel.ViewAssociationsEventChannel.ScenarioViewModeChanged -=new Syrofen.Support.Support.GenericOneParameterEventHandler<ViewAssociationsMode>(HandleViewAssociationsEventChannel_ScenarioViewModeChanged);
    }

    protected override void InitializeText() {
      this.toolStripSymbologyDefinitionModeDropDownButton.ToolTipText = TextManager.Current["tooltipSymbologyDefinitionMode"];
      this.toolStripMenuItemScenarioIndependent.Text = TextManager.Current["independentMode"];
      this.toolStripMenuItemScenarioSynchronized.Text = TextManager.Current["synchronizedMode"];
      this.toolStripScenarioModeDropDownButton.ToolTipText = TextManager.Current["tooltipScenarioMode"];
      this.toolStripMenuItemSymbologyIndependent.Text = TextManager.Current["independentMode"];
      this.toolStripMenuItemSymbologySynchronized.Text = TextManager.Current["synchronizedMode"];
      this.toolStripHelpButton.ToolTipText = TextManager.Current["help"];
    }

    protected override void InitializeVisually() {
      ImageList imageList = new ImageList();
      imageList.Images.Add((Icon)GraphicResourceManager.Current["viewassociationsymbologydefinitionmode"]);
      // Count - 1 is the index of the icon just added, so the stored indices depend on the order
      // of the Add calls.
      this.m_viewAssociationSymbologyDefinitionModeIndependentImageIndex = imageList.Images.Count - 1;
      imageList.Images.Add((Icon)GraphicResourceManager.Current["viewassociationsymbologydefinitionmodesynchronized"]);
      this.m_viewAssociationSymbologyDefinitionModeSychronizedImageIndex = imageList.Images.Count - 1;
      imageList.Images.Add((Icon)GraphicResourceManager.Current["viewassociationscenariomode"]);
      this.m_viewAssociationScenarioModeIndependentImageIndex = imageList.Images.Count - 1;
      imageList.Images.Add((Icon)GraphicResourceManager.Current["viewassociationscenariomodesynchronized"]);
      this.m_viewAssociationScenarioModeSychronizedImageIndex = imageList.Images.Count - 1;
      imageList.Images.Add((Icon)GraphicResourceManager.Current["help"]);
      this.toolStripWorkspace.ImageList = imageList;
      // These fixed indices match the Add order above; the two mode buttons start with their
      // independent icons until RefreshControls picks icons from the current modes.
      this.toolStripSymbologyDefinitionModeDropDownButton.ImageIndex = 0;
      this.toolStripScenarioModeDropDownButton.ImageIndex = 2;
      this.toolStripHelpButton.ImageIndex = 4;
      // With no project open this disables the whole toolbar, so the mode menus cannot be used
      // before a project exists.
      this.RefreshControls(this.DockingUserControlModel.HasCurrentProject());
    }

    protected override void HandleProjectEventChannel_ProjectOpened(object sender, Syrofen.Framework.Application.ProjectEventArgs e) {
      // The table model is null only if ProjectClosed cleared it, so an existing binding is not
      // reassigned.
      if (this._flexGridControl.TableModel == null) {
        this._flexGridControl.TableModel = ViewAssociationsDockingUserControlModel.ViewAssociationsTableEditorModel;
      }
      this.RefreshControls(true);
      base.HandleProjectEventChannel_ProjectOpened(sender, e);
    }

    protected override void HandleProjectEventChannel_ProjectChanged(object sender, Syrofen.Framework.Application.ProjectEventArgs e) {
      // Enables the controls only when the changed project exists and is open; a null project
      // counts as closed.
      this.RefreshControls(e.Project != null && e.Project.IsOpen);
      base.HandleProjectEventChannel_ProjectChanged(sender, e);
    }

    protected override void HandleProjectEventChannel_ProjectClosed(object sender, Syrofen.Framework.Application.ProjectEventArgs e) {
      // Unbinds the grid before disabling so it no longer shows the closed project's table.
      this._flexGridControl.TableModel = null;
      this.RefreshControls(false);
      base.HandleProjectEventChannel_ProjectClosed(sender, e);
    }

    /// <summary>
    /// When disabling, every toolbar item is switched off one by one, so re-enabling the strip
    /// alone would leave its items disabled; RefreshToolbarstate turns the three buttons back on.
    /// </summary>
    protected override void RefreshControls(bool enabled) {
      this.toolStripWorkspace.Enabled = enabled;
      if (enabled == true) {
        this.RefreshToolbarstate();
      }
      else {
        for (int index = 0; index < this.toolStripWorkspace.Items.Count; index++) {
          this.toolStripWorkspace.Items[index].Enabled = enabled;
        }
      }
      base.RefreshControls(enabled);
      if (enabled == true) {
        // Reloads the table for the current project only when enabled, after the base class has
        // refreshed its own controls.
        ViewAssociationsDockingUserControlModel.ViewAssociationsTableEditorModel.RefreshOnProjectChange();
      }
    }

    private void RefreshToolbarstate() {
      this.toolStripSymbologyDefinitionModeDropDownButton.Enabled = true;
      this.toolStripScenarioModeDropDownButton.Enabled = true;
      this.RefreshSymbologyViewAssociationsToolImage();
      this.RefreshScenarioViewAssociationsToolImage();
      this.toolStripHelpButton.Enabled = true;
    }

    private void RefreshSymbologyViewAssociationsToolImage() {
      // Any mode other than Independent selects the synchronized icon.
      bool usesIndependentMode = (ViewAssociationsDockingUserControlModel.GetViewAssociationsSymbologyDefinitionMode() == ViewAssociationsMode.Independent);
      this.toolStripSymbologyDefinitionModeDropDownButton.ImageIndex = usesIndependentMode ? m_viewAssociationSymbologyDefinitionModeIndependentImageIndex : m_viewAssociationSymbologyDefinitionModeSychronizedImageIndex;
    }

    private void RefreshScenarioViewAssociationsToolImage() {
      bool usesIndependentMode = (ViewAssociationsDockingUserControlModel.GetViewAssociationsScenarioMode() == ViewAssociationsMode.Independent);
      this.toolStripScenarioModeDropDownButton.ImageIndex = usesIndependentMode ? m_viewAssociationScenarioModeIndependentImageIndex : m_viewAssociationScenarioModeSychronizedImageIndex;
    }

    /// <summary>
    /// Raised by the table editor model; rebuilds the whole grid rather than single rows.
    /// </summary>
    private void ViewAssociationsTableEditorModel_RefreshRequested() {
      _flexGridControl.FullRefresh();
    }

    private ViewAssociationsDockingUserControlModel ViewAssociationsDockingUserControlModel {
      // The base model must be a ViewAssociationsDockingUserControlModel; any other type throws an
      // InvalidCastException on first use.
      get { return (ViewAssociationsDockingUserControlModel)this.UserControlModel; }
    }

    private void toolStripHelpButton_Click(object sender, System.EventArgs e) {
      this.HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TriPane, "80000");
    }

    private void toolStripMenuItemSymbologySynchronized_Click(object sender, EventArgs e) {
      // Changes the mode through the model only; the icon and the current-view application follow
      // when the event channel raises SymbologyDefinitionViewModeChanged.
      ViewAssociationsDockingUserControlModel.ChangeViewAssociationsSymbologyDefinitionMode(ViewAssociationsMode.Synchronized);
    }

    private void toolStripMenuItemSymbologyIndependent_Click(object sender, EventArgs e) {
      ViewAssociationsDockingUserControlModel.ChangeViewAssociationsSymbologyDefinitionMode(ViewAssociationsMode.Independent);
    }

    private void toolStripMenuItemScenarioSynchronized_Click(object sender, EventArgs e) {
      // Changes the scenario mode through the model only; the icon and the current-view
      // application follow from ScenarioViewModeChanged.
      ViewAssociationsDockingUserControlModel.ChangeViewAssociationsScenarioMode(ViewAssociationsMode.Synchronized);
    }

    private void toolStripMenuItemScenarioIndependent_Click(object sender, EventArgs e) {
      ViewAssociationsDockingUserControlModel.ChangeViewAssociationsScenarioMode(ViewAssociationsMode.Independent);
    }

    private void toolStripSymbologyDefinitionModeDropDownButton_DropDownOpening(object sender, EventArgs e) {
      // Check marks are recomputed from the model each time the menu opens, so they reflect
      // changes made elsewhere and override the designer's default check on Synchronized.
      bool usesIndependentMode = (ViewAssociationsDockingUserControlModel.GetViewAssociationsSymbologyDefinitionMode() == ViewAssociationsMode.Independent);
      toolStripMenuItemSymbologyIndependent.Checked = usesIndependentMode;
      toolStripMenuItemSymbologySynchronized.Checked = !usesIndependentMode;
    }

    private void toolStripScenarioModeDropDownButton_DropDownOpening(object sender, EventArgs e) {
      // Same as the symbology menu: exactly one of the two scenario items is checked, chosen from
      // the model's current mode.
      bool usesIndependentMode = (ViewAssociationsDockingUserControlModel.GetViewAssociationsScenarioMode() == ViewAssociationsMode.Independent);
      toolStripMenuItemScenarioIndependent.Checked = usesIndependentMode;
      toolStripMenuItemScenarioSynchronized.Checked = !usesIndependentMode;
    }

    /// <summary>
    /// Runs for mode changes from any source; updates the icon first, then passes true to the model
    /// for Independent and false for any other mode.
    /// </summary>
    private void HandleViewAssociationsEventChannel_SymbologyDefinitionViewModeChanged(ViewAssociationsMode mode) {
      RefreshSymbologyViewAssociationsToolImage();
      bool independentMode = (mode == ViewAssociationsMode.Independent);
      ViewAssociationsDockingUserControlModel.ApplyMultipleViewManagerSymbologyDefinitionToCurrentViewOnly(independentMode);
    }

    /// <summary>
    /// Scenario counterpart of the symbology handler: the icon follows the model's mode, and
    /// Independent maps to true when the model is told to apply the scenario to the current view
    /// only.
    /// </summary>
    private void HandleViewAssociationsEventChannel_ScenarioViewModeChanged(ViewAssociationsMode mode) {
      RefreshScenarioViewAssociationsToolImage();
      bool independentMode = (mode == ViewAssociationsMode.Independent);
      ViewAssociationsDockingUserControlModel.ApplyMultipleViewManagerScenarioToCurrentViewOnly(independentMode);
    }
  }

}
