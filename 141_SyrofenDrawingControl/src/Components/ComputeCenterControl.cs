/*
 * A docking panel for choosing the active scenario and starting calculations, with two property
 * grids and two toolbars that pass every action to a ComputeCenterUserControlModel. The
 * Initialize* and DisposeEvents overrides set up images, text, help and event subscriptions, and
 * the project handlers rebuild the scenario list and both grid editor models whenever a project
 * opens, changes or closes. Scenario and element events from the model's channels keep the combo
 * box and grids in step. A user's pick in the combo box flows back to the model through
 * DoScenarioChange. The combo's items are DictionaryEntryEx entries whose Value is an int scenario
 * id, and GetIndexOfScenario, NotifyScenarioSelectionChanged and the event handlers all depend on
 * that shape.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Control.Components
{
  /// <summary>
  /// Holds no scenario or project state of its own. Everything is read from or sent to the model
  /// returned by ComputeCenterControlModel, and the controls are refreshed when events arrive.
  /// </summary>
  public class ComputeCenterControl : SyrofenDockingUserControl
  {
    #region Windows Form Designer generated code

    private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripComputeCenter;
    private System.Windows.Forms.ToolStripButton toolStripButtonScenarios;
    private System.Windows.Forms.ToolStripButton toolStripButtonAlternatives;
    private System.Windows.Forms.ToolStripButton toolStripButtonCalculationOptions;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparatorTimeBrowser;
    private System.Windows.Forms.ToolStripButton toolStripButtonTimeBrowser;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparatorFireFlowFlushing;
    private System.Windows.Forms.ToolStripButton toolStripButtonFireFlowResultsBrowser;
    private System.Windows.Forms.ToolStripButton toolStripButtonFlushingResultsBrowser;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparatorResults;
    private System.Windows.Forms.ToolStripButton toolStripButtonCalculationSummary;
    private System.Windows.Forms.ToolStripButton toolStripButtonUserNotifications;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparatorHelp;
    private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
    private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripScenarios;
    private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonQuickCompute;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparatorValidateProperties;
    private System.Windows.Forms.ToolStripButton toolStripButtonValidate;
    private System.Windows.Forms.ToolStripButton toolStripButtonProperties;
    private Syrofen.Framework.Windows.Forms.Components.PropertyGridControl propertyComputeCenter;
    private System.Windows.Forms.ToolStripMenuItem hierarchyToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem childrenToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem batchRunToolStripMenuItem;
    private System.Windows.Forms.ToolStripButton toolStripButtonQuickCompute;
    private Syrofen.Framework.Windows.Forms.Components.PropertyGridControl propertyGridControlCalcOptions;
    private System.Windows.Forms.SplitContainer splitContainerComputeCenter;
    private System.Windows.Forms.GroupBox groupBoxComputeCenter;
    private System.Windows.Forms.Label labelScenario;
    private System.Windows.Forms.ComboBox comboBoxScenarios;
    private System.Windows.Forms.ToolStripMenuItem scenarioToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;

    /// <summary>
    /// Disposed in Dispose only when disposing is true and the container is non-null.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// InitializeComponent gives both grids a designer text for ambiguous selections. The two
    /// assignments that follow must come after it, so that they replace that text with an empty
    /// label instead of being overwritten.
    /// </summary>
    public ComputeCenterControl()
    {
      InitializeComponent();

      propertyComputeCenter.AmbiguousSelectionLabel = String.Empty;
      propertyGridControlCalcOptions.AmbiguousSelectionLabel = String.Empty;
    }

    /// <summary>
    /// Releases the component container on an explicit dispose, then lets the base class finish.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. The fire-flow and flushing buttons and their separator start hidden until a
    /// project is opened. Both the split and plain quick-compute buttons are created, and
    /// InitializeVisually shows only one of them. InitializeVisually also assigns ImageLists and
    /// image indexes to these buttons.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComputeCenterControl));
      this.toolStripComputeCenter = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
      this.toolStripButtonScenarios = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonAlternatives = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonCalculationOptions = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparatorTimeBrowser = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonTimeBrowser = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparatorFireFlowFlushing = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonFireFlowResultsBrowser = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonFlushingResultsBrowser = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparatorResults = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonCalculationSummary = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonUserNotifications = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparatorHelp = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
      this.toolStripScenarios = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
      this.toolStripSplitButtonQuickCompute = new System.Windows.Forms.ToolStripSplitButton();
      this.scenarioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
      this.hierarchyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.childrenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.batchRunToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripButtonQuickCompute = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparatorValidateProperties = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonValidate = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonProperties = new System.Windows.Forms.ToolStripButton();
      this.propertyComputeCenter = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
      this.propertyGridControlCalcOptions = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
      this.splitContainerComputeCenter = new System.Windows.Forms.SplitContainer();
      this.groupBoxComputeCenter = new System.Windows.Forms.GroupBox();
      this.comboBoxScenarios = new System.Windows.Forms.ComboBox();
      this.labelScenario = new System.Windows.Forms.Label();
      this.toolStripComputeCenter.SuspendLayout();
      this.toolStripScenarios.SuspendLayout();
      this.splitContainerComputeCenter.Panel1.SuspendLayout();
      this.splitContainerComputeCenter.Panel2.SuspendLayout();
      this.splitContainerComputeCenter.SuspendLayout();
      this.groupBoxComputeCenter.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStripComputeCenter
      // 
      this.toolStripComputeCenter.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripComputeCenter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.toolStripButtonScenarios,
        this.toolStripButtonAlternatives,
        this.toolStripButtonCalculationOptions,
        this.toolStripSeparatorTimeBrowser,
        this.toolStripButtonTimeBrowser,
        this.toolStripSeparatorFireFlowFlushing,
        this.toolStripButtonFireFlowResultsBrowser,
        this.toolStripButtonFlushingResultsBrowser,
        this.toolStripSeparatorResults,
        this.toolStripButtonCalculationSummary,
        this.toolStripButtonUserNotifications,
        this.toolStripSeparatorHelp,
        this.toolStripButtonHelp});
      this.toolStripComputeCenter.Location = new System.Drawing.Point(0, 0);
      this.toolStripComputeCenter.Margin = new System.Windows.Forms.Padding(3);
      this.toolStripComputeCenter.Name = "toolStripComputeCenter";
      this.toolStripComputeCenter.Padding = new System.Windows.Forms.Padding(3, 1, 1, 1);
      this.toolStripComputeCenter.Size = new System.Drawing.Size(383, 25);
      this.toolStripComputeCenter.TabIndex = 0;
      // 
      // toolStripButtonScenarios
      // 
      this.toolStripButtonScenarios.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonScenarios.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonScenarios.Image")));
      this.toolStripButtonScenarios.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonScenarios.Name = "toolStripButtonScenarios";
      this.toolStripButtonScenarios.Size = new System.Drawing.Size(23, 20);
      this.toolStripButtonScenarios.Text = "toolStripButton1";
      this.toolStripButtonScenarios.Click += new System.EventHandler(this.toolStripButtonScenarios_Click);
      // 
      // toolStripButtonAlternatives
      // 
      this.toolStripButtonAlternatives.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonAlternatives.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAlternatives.Image")));
      this.toolStripButtonAlternatives.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonAlternatives.Name = "toolStripButtonAlternatives";
      this.toolStripButtonAlternatives.Size = new System.Drawing.Size(23, 20);
      this.toolStripButtonAlternatives.Text = "toolStripButton2";
      this.toolStripButtonAlternatives.Click += new System.EventHandler(this.toolStripButtonAlternatives_Click);
      // 
      // toolStripButtonCalculationOptions
      // 
      this.toolStripButtonCalculationOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonCalculationOptions.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCalculationOptions.Image")));
      this.toolStripButtonCalculationOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonCalculationOptions.Name = "toolStripButtonCalculationOptions";
      this.toolStripButtonCalculationOptions.Size = new System.Drawing.Size(23, 20);
      this.toolStripButtonCalculationOptions.Text = "toolStripButton3";
      this.toolStripButtonCalculationOptions.Click += new System.EventHandler(this.toolStripButtonCalculationOptions_Click);
      // 
      // toolStripSeparatorTimeBrowser
      // 
      this.toolStripSeparatorTimeBrowser.Name = "toolStripSeparatorTimeBrowser";
      this.toolStripSeparatorTimeBrowser.Size = new System.Drawing.Size(6, 23);
      // 
      // toolStripButtonTimeBrowser
      // 
      this.toolStripButtonTimeBrowser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonTimeBrowser.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonTimeBrowser.Image")));
      this.toolStripButtonTimeBrowser.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonTimeBrowser.Name = "toolStripButtonTimeBrowser";
      this.toolStripButtonTimeBrowser.Size = new System.Drawing.Size(23, 20);
      this.toolStripButtonTimeBrowser.Text = "toolStripButton4";
      this.toolStripButtonTimeBrowser.Click += new System.EventHandler(this.toolStripButtonTimeBrowser_Click);
      // 
      // toolStripSeparatorFireFlowFlushing
      // 
      this.toolStripSeparatorFireFlowFlushing.Name = "toolStripSeparatorFireFlowFlushing";
      this.toolStripSeparatorFireFlowFlushing.Size = new System.Drawing.Size(6, 23);
      this.toolStripSeparatorFireFlowFlushing.Visible = false;
      // 
      // toolStripButtonFireFlowResultsBrowser
      // 
      this.toolStripButtonFireFlowResultsBrowser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonFireFlowResultsBrowser.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFireFlowResultsBrowser.Image")));
      this.toolStripButtonFireFlowResultsBrowser.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonFireFlowResultsBrowser.Name = "toolStripButtonFireFlowResultsBrowser";
      this.toolStripButtonFireFlowResultsBrowser.Size = new System.Drawing.Size(23, 20);
      this.toolStripButtonFireFlowResultsBrowser.Text = "toolStripButton5";
      this.toolStripButtonFireFlowResultsBrowser.Visible = false;
      this.toolStripButtonFireFlowResultsBrowser.Click += new System.EventHandler(this.toolStripButtonFireFlowResultsBrowser_Click);
      // 
      // toolStripButtonFlushingResultsBrowser
      // 
      this.toolStripButtonFlushingResultsBrowser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonFlushingResultsBrowser.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFlushingResultsBrowser.Image")));
      this.toolStripButtonFlushingResultsBrowser.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonFlushingResultsBrowser.Name = "toolStripButtonFlushingResultsBrowser";
      this.toolStripButtonFlushingResultsBrowser.Size = new System.Drawing.Size(23, 20);
      this.toolStripButtonFlushingResultsBrowser.Text = "toolStripButton6";
      this.toolStripButtonFlushingResultsBrowser.Visible = false;
      this.toolStripButtonFlushingResultsBrowser.Click += new System.EventHandler(this.toolStripButtonFlushingResultsBrowser_Click);
      // 
      // toolStripSeparatorResults
      // 
      this.toolStripSeparatorResults.Name = "toolStripSeparatorResults";
      this.toolStripSeparatorResults.Size = new System.Drawing.Size(6, 23);
      // 
      // toolStripButtonCalculationSummary
      // 
      this.toolStripButtonCalculationSummary.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonCalculationSummary.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCalculationSummary.Image")));
      this.toolStripButtonCalculationSummary.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonCalculationSummary.Name = "toolStripButtonCalculationSummary";
      this.toolStripButtonCalculationSummary.Size = new System.Drawing.Size(23, 20);
      this.toolStripButtonCalculationSummary.Text = "toolStripButton7";
      this.toolStripButtonCalculationSummary.Click += new System.EventHandler(this.toolStripButtonCalculationSummary_Click);
      // 
      // toolStripButtonUserNotifications
      // 
      this.toolStripButtonUserNotifications.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonUserNotifications.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonUserNotifications.Image")));
      this.toolStripButtonUserNotifications.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonUserNotifications.Name = "toolStripButtonUserNotifications";
      this.toolStripButtonUserNotifications.Size = new System.Drawing.Size(23, 20);
      this.toolStripButtonUserNotifications.Text = "toolStripButton8";
      this.toolStripButtonUserNotifications.Click += new System.EventHandler(this.toolStripButtonUserNotifications_Click);
      // 
      // toolStripSeparatorHelp
      // 
      this.toolStripSeparatorHelp.Name = "toolStripSeparatorHelp";
      this.toolStripSeparatorHelp.Size = new System.Drawing.Size(6, 23);
      // 
      // toolStripButtonHelp
      // 
      this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
      this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonHelp.Name = "toolStripButtonHelp";
      this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 20);
      this.toolStripButtonHelp.Text = "toolStripButton9";
      this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
      // 
      // toolStripScenarios
      // 
      this.toolStripScenarios.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.toolStripScenarios.AutoSize = false;
      this.toolStripScenarios.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStripScenarios.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripScenarios.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.toolStripSplitButtonQuickCompute,
        this.toolStripButtonQuickCompute,
        this.toolStripSeparatorValidateProperties,
        this.toolStripButtonValidate,
        this.toolStripButtonProperties});
      this.toolStripScenarios.Location = new System.Drawing.Point(208, 23);
      this.toolStripScenarios.Name = "toolStripScenarios";
      this.toolStripScenarios.Size = new System.Drawing.Size(175, 25);
      this.toolStripScenarios.TabIndex = 1;
      this.toolStripScenarios.Text = "toolStrip1";
      // 
      // toolStripSplitButtonQuickCompute
      // 
      this.toolStripSplitButtonQuickCompute.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripSplitButtonQuickCompute.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.scenarioToolStripMenuItem,
        this.toolStripMenuItem2,
        this.hierarchyToolStripMenuItem,
        this.childrenToolStripMenuItem,
        this.toolStripMenuItem1,
        this.batchRunToolStripMenuItem});
      this.toolStripSplitButtonQuickCompute.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonQuickCompute.Image")));
      this.toolStripSplitButtonQuickCompute.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripSplitButtonQuickCompute.Name = "toolStripSplitButtonQuickCompute";
      this.toolStripSplitButtonQuickCompute.Size = new System.Drawing.Size(32, 22);
      this.toolStripSplitButtonQuickCompute.Text = "toolStripSplitButton1";
      this.toolStripSplitButtonQuickCompute.ButtonClick += new System.EventHandler(this.toolStripSplitButtonQuickCompute_ButtonClick);
      this.toolStripSplitButtonQuickCompute.DropDownOpening += new System.EventHandler(this.toolStripSplitButtonQuickCompute_DropDownOpening);
      // 
      // scenarioToolStripMenuItem
      // 
      this.scenarioToolStripMenuItem.Name = "scenarioToolStripMenuItem";
      this.scenarioToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
      this.scenarioToolStripMenuItem.Text = "Scenario";
      this.scenarioToolStripMenuItem.Click += new System.EventHandler(this.scenarioToolStripMenuItem_Click);
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.Size = new System.Drawing.Size(134, 6);
      // 
      // hierarchyToolStripMenuItem
      // 
      this.hierarchyToolStripMenuItem.Name = "hierarchyToolStripMenuItem";
      this.hierarchyToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
      this.hierarchyToolStripMenuItem.Text = "Hierarchy...";
      this.hierarchyToolStripMenuItem.Click += new System.EventHandler(this.hierarchyToolStripMenuItem_Click);
      // 
      // childrenToolStripMenuItem
      // 
      this.childrenToolStripMenuItem.Name = "childrenToolStripMenuItem";
      this.childrenToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
      this.childrenToolStripMenuItem.Text = "Children...";
      this.childrenToolStripMenuItem.Click += new System.EventHandler(this.childrenToolStripMenuItem_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(134, 6);
      // 
      // batchRunToolStripMenuItem
      // 
      this.batchRunToolStripMenuItem.Name = "batchRunToolStripMenuItem";
      this.batchRunToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
      this.batchRunToolStripMenuItem.Text = "Batch Run...";
      this.batchRunToolStripMenuItem.Click += new System.EventHandler(this.batchRunToolStripMenuItem_Click);
      // 
      // toolStripButtonQuickCompute
      // 
      this.toolStripButtonQuickCompute.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonQuickCompute.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonQuickCompute.Image")));
      this.toolStripButtonQuickCompute.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonQuickCompute.Name = "toolStripButtonQuickCompute";
      this.toolStripButtonQuickCompute.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonQuickCompute.Text = "toolStripButton1";
      this.toolStripButtonQuickCompute.Click += new System.EventHandler(this.toolStripButtonQuickCompute_Click);
      // 
      // toolStripSeparatorValidateProperties
      // 
      this.toolStripSeparatorValidateProperties.Name = "toolStripSeparatorValidateProperties";
      this.toolStripSeparatorValidateProperties.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonValidate
      // 
      this.toolStripButtonValidate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonValidate.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonValidate.Image")));
      this.toolStripButtonValidate.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonValidate.Name = "toolStripButtonValidate";
      this.toolStripButtonValidate.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonValidate.Text = "toolStripButton1";
      this.toolStripButtonValidate.Click += new System.EventHandler(this.toolStripButtonValidate_Click);
      // 
      // toolStripButtonProperties
      // 
      this.toolStripButtonProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonProperties.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonProperties.Image")));
      this.toolStripButtonProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonProperties.Name = "toolStripButtonProperties";
      this.toolStripButtonProperties.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonProperties.Text = "toolStripButton2";
      this.toolStripButtonProperties.Click += new System.EventHandler(this.toolStripButtonProperties_Click);
      // 
      // propertyComputeCenter
      // 
      this.propertyComputeCenter.AllowModelChange = true;
      this.propertyComputeCenter.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
      this.propertyComputeCenter.Dock = System.Windows.Forms.DockStyle.Fill;
      this.propertyComputeCenter.ElementEditorModel = null;
      this.propertyComputeCenter.HasUserDefinedAmbiguousSelectionLabel = true;
      this.propertyComputeCenter.IgnoreEqualCheck = true;
      this.propertyComputeCenter.Location = new System.Drawing.Point(0, 0);
      this.propertyComputeCenter.Name = "propertyComputeCenter";
      this.propertyComputeCenter.PropertyGridHelpVisible = false;
      this.propertyComputeCenter.PropertyGridToolbarVisible = false;
      this.propertyComputeCenter.ShowCustomizations = false;
      this.propertyComputeCenter.ShowToolbar = false;
      this.propertyComputeCenter.Size = new System.Drawing.Size(371, 192);
      this.propertyComputeCenter.TabIndex = 2;
      // 
      // propertyGridControlCalcOptions
      // 
      this.propertyGridControlCalcOptions.AllowModelChange = true;
      this.propertyGridControlCalcOptions.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
      this.propertyGridControlCalcOptions.Dock = System.Windows.Forms.DockStyle.Fill;
      this.propertyGridControlCalcOptions.ElementEditorModel = null;
      this.propertyGridControlCalcOptions.HasUserDefinedAmbiguousSelectionLabel = true;
      this.propertyGridControlCalcOptions.IgnoreEqualCheck = false;
      this.propertyGridControlCalcOptions.Location = new System.Drawing.Point(0, 0);
      this.propertyGridControlCalcOptions.Name = "propertyGridControlCalcOptions";
      this.propertyGridControlCalcOptions.PropertyGridHelpVisible = false;
      this.propertyGridControlCalcOptions.PropertyGridToolbarVisible = false;
      this.propertyGridControlCalcOptions.ShowCustomizations = false;
      this.propertyGridControlCalcOptions.ShowToolbar = false;
      this.propertyGridControlCalcOptions.Size = new System.Drawing.Size(371, 37);
      this.propertyGridControlCalcOptions.TabIndex = 3;
      // 
      // splitContainerComputeCenter
      // 
      this.splitContainerComputeCenter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
        | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.splitContainerComputeCenter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainerComputeCenter.IsSplitterFixed = true;
      this.splitContainerComputeCenter.Location = new System.Drawing.Point(6, 51);
      this.splitContainerComputeCenter.Name = "splitContainerComputeCenter";
      this.splitContainerComputeCenter.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainerComputeCenter.Panel1
      // 
      this.splitContainerComputeCenter.Panel1.Controls.Add(this.propertyGridControlCalcOptions);
      // 
      // splitContainerComputeCenter.Panel2
      // 
      this.splitContainerComputeCenter.Panel2.Controls.Add(this.propertyComputeCenter);
      this.splitContainerComputeCenter.Size = new System.Drawing.Size(371, 233);
      this.splitContainerComputeCenter.SplitterDistance = 37;
      this.splitContainerComputeCenter.TabIndex = 4;
      // 
      // groupBoxComputeCenter
      // 
      this.groupBoxComputeCenter.Controls.Add(this.comboBoxScenarios);
      this.groupBoxComputeCenter.Controls.Add(this.splitContainerComputeCenter);
      this.groupBoxComputeCenter.Controls.Add(this.labelScenario);
      this.groupBoxComputeCenter.Controls.Add(this.toolStripScenarios);
      this.groupBoxComputeCenter.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxComputeCenter.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.groupBoxComputeCenter.Location = new System.Drawing.Point(0, 25);
      this.groupBoxComputeCenter.Name = "groupBoxComputeCenter";
      this.groupBoxComputeCenter.Size = new System.Drawing.Size(383, 290);
      this.groupBoxComputeCenter.TabIndex = 5;
      this.groupBoxComputeCenter.TabStop = false;
      // 
      // comboBoxScenarios
      // 
      this.comboBoxScenarios.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxScenarios.FormattingEnabled = true;
      this.comboBoxScenarios.Location = new System.Drawing.Point(6, 24);
      this.comboBoxScenarios.Name = "comboBoxScenarios";
      this.comboBoxScenarios.Size = new System.Drawing.Size(199, 21);
      this.comboBoxScenarios.TabIndex = 1;
      // 
      // labelScenario
      // 
      this.labelScenario.AutoSize = true;
      this.labelScenario.Location = new System.Drawing.Point(3, 8);
      this.labelScenario.Name = "labelScenario";
      this.labelScenario.Size = new System.Drawing.Size(49, 13);
      this.labelScenario.TabIndex = 0;
      this.labelScenario.Text = "Scenario";
      // 
      // ComputeCenterControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBoxComputeCenter);
      this.Controls.Add(this.toolStripComputeCenter);
      this.Name = "ComputeCenterControl";
      this.Size = new System.Drawing.Size(383, 315);
      this.toolStripComputeCenter.ResumeLayout(false);
      this.toolStripComputeCenter.PerformLayout();
      this.toolStripScenarios.ResumeLayout(false);
      this.toolStripScenarios.PerformLayout();
      this.splitContainerComputeCenter.Panel1.ResumeLayout(false);
      this.splitContainerComputeCenter.Panel2.ResumeLayout(false);
      this.splitContainerComputeCenter.ResumeLayout(false);
      this.groupBoxComputeCenter.ResumeLayout(false);
      this.groupBoxComputeCenter.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #region Generated Code Overrides

    /// <summary>
    /// Registers help context "1000", the same id the help button passes to ShowHelp.
    /// </summary>
    protected override void InitializeBindings()
    {
      base.InitializeBindings();

      base.InitializeHelpEx(this, "1000");
    }

    /// <summary>
    /// Subscribes to the model's scenario and element channels and to the combo's commit event.
    /// DisposeEvents removes the same three handlers again.
    /// </summary>
    protected override void InitializeEvents()
    {
      base.InitializeEvents();

      ComputeCenterControlModel.ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
      ComputeCenterControlModel.ModelingElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(ModelingElementEventChannel_ElementsChanged);

      // SelectionChangeCommitted fires only on a user's choice, not when code sets SelectedIndex.
      // The handlers below can therefore reselect the combo without calling DoScenarioChange
      // again.
      comboBoxScenarios.SelectionChangeCommitted += new EventHandler(ComboBox_SelectionChangeCommitted);
    }

    /// <summary>
    /// Removes each handler by building an equal delegate for the same method, which unsubscribes
    /// the instance added in InitializeEvents.
    /// </summary>
    protected override void DisposeEvents()
    {
      base.DisposeEvents();

      ComputeCenterControlModel.ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
      ComputeCenterControlModel.ModelingElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(ModelingElementEventChannel_ElementsChanged);

      // Guards against the combo already being gone when events are torn down.
      if (comboBoxScenarios != null)
        comboBoxScenarios.SelectionChangeCommitted -= new EventHandler(ComboBox_SelectionChangeCommitted);
    }

    /// <summary>
    /// The order in which icons are added fixes their positions, and each ImageIndex below must
    /// match. For example, "help" is the ninth icon added, so the help button uses index 8.
    /// Reordering the adds without updating the indexes would show the wrong icons.
    /// </summary>
    protected override void InitializeVisually()
    {
      ImageList imageList = new ImageList();
      imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["scenarios16"]);
      imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["alternatives"]);
      imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["calculationoptions"]);
      imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationcontrol"]);
      imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["fireflow"]);
      imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["flushingresultsbrowser"]);
      imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["detailedsummary"]);
      imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["usernotifications"]);
      imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["help"]);
      toolStripComputeCenter.ImageList = imageList;

      toolStripButtonScenarios.ImageIndex = 0;
      toolStripButtonAlternatives.ImageIndex = 1;
      toolStripButtonCalculationOptions.ImageIndex = 2;
      toolStripButtonTimeBrowser.ImageIndex = 3;
      toolStripButtonFireFlowResultsBrowser.ImageIndex = 4;
      toolStripButtonFlushingResultsBrowser.ImageIndex = 5;
      toolStripButtonCalculationSummary.ImageIndex = 6;
      toolStripButtonUserNotifications.ImageIndex = 7;
      toolStripButtonHelp.ImageIndex = 8;

      // A separate list serves the scenarios toolbar. Both quick-compute buttons use index 0,
      // since only one of them is visible at a time.
      ImageList imageListScenarios = new ImageList();
      imageListScenarios.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["computequick"]);
      imageListScenarios.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["validate"]);
      imageListScenarios.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["properties"]);
      toolStripScenarios.ImageList = imageListScenarios;

      toolStripSplitButtonQuickCompute.ImageIndex = 0;
      toolStripButtonQuickCompute.ImageIndex = 0;
      toolStripButtonValidate.ImageIndex = 1;
      toolStripButtonProperties.ImageIndex = 2;

      // The two assignments are exact opposites, so exactly one quick-compute control is visible.
      // The time-browser separator follows the button's visibility so no stray separator is left
      // behind.
      toolStripSplitButtonQuickCompute.Visible = ComputeCenterControlModel.SupportsBatchRun;
      toolStripButtonQuickCompute.Visible = !ComputeCenterControlModel.SupportsBatchRun;
      toolStripButtonTimeBrowser.Visible = ComputeCenterControlModel.SupportsEPS;
      toolStripSeparatorTimeBrowser.Visible = toolStripButtonTimeBrowser.Visible;
      // Called with false here and on close, and with true once a project is open.
      RefreshControls(false);
    }

    /// <summary>
    /// Replaces the designer placeholder texts with localized tooltips and menu texts. The label
    /// and the Scenario menu item share the key "computeCenterScenario".
    /// </summary>
    protected override void InitializeText()
    {
      labelScenario.Text = TextManager.Current["computeCenterScenario"];
      toolStripButtonScenarios.ToolTipText = TextManager.Current["computeCenterScenarios"];
      toolStripButtonAlternatives.ToolTipText = TextManager.Current["computeCenterAlternatives"];
      toolStripButtonCalculationOptions.ToolTipText = TextManager.Current["computeCenterCalculationOptions"];
      toolStripButtonTimeBrowser.ToolTipText = TextManager.Current["computeCenterTimeBrowser"];
      toolStripButtonFireFlowResultsBrowser.ToolTipText = TextManager.Current["computeCenterFireFlowBrowser"];
      toolStripButtonFlushingResultsBrowser.ToolTipText = TextManager.Current["computeCenterFlushingBrowser"];
      toolStripButtonCalculationSummary.ToolTipText = TextManager.Current["computeCenterCalculationSummary"];
      toolStripButtonUserNotifications.ToolTipText = TextManager.Current["computeCenterUserNotifications"];
      toolStripButtonHelp.ToolTipText = TextManager.Current["computeCenterHelp"];
      toolStripSplitButtonQuickCompute.ToolTipText = TextManager.Current["computeCenterQuickCompute"];
      toolStripButtonQuickCompute.ToolTipText = TextManager.Current["computeCenterQuickCompute"];
      toolStripButtonValidate.ToolTipText = TextManager.Current["computeCenterValidate"];
      toolStripButtonProperties.ToolTipText = TextManager.Current["computeCenterProperties"];

      scenarioToolStripMenuItem.Text = TextManager.Current["computeCenterScenario"];
      hierarchyToolStripMenuItem.Text = TextManager.Current["computeCenterHierarchy"];
      childrenToolStripMenuItem.Text = TextManager.Current["computeCenterChildren"];
      batchRunToolStripMenuItem.Text = TextManager.Current["batchRunToolStripMenuItem"];
    }

    #endregion

    /// <summary>
    /// Loads every scenario, passing -1 as the id to exclude.
    /// </summary>
    private void LoadScenarioList()
    {
      LoadScenarioList(-1);
    }

    /// <summary>
    /// DataSource is cleared before Items.Clear, because WinForms refuses to modify Items while a
    /// data source is bound. When the model returns no scenarios, the combo is left empty and
    /// unbound.
    /// </summary>
    private void LoadScenarioList(int aintExcludeid)
    {
      comboBoxScenarios.DataSource = null;

      comboBoxScenarios.Items.Clear();

      IList lobjScenarios = ComputeCenterControlModel.GetScenarioList(aintExcludeid);

      // only assign the datasource if there are scenarios to assign
      if (lobjScenarios.Count > 0)
      {
        // Each entry shows its Key and carries its Value. Other methods here cast Value to an int
        // scenario id.
        comboBoxScenarios.DisplayMember = "Key";
        comboBoxScenarios.ValueMember = "Value";
        comboBoxScenarios.DataSource = lobjScenarios;
      }

      // Runs even when the list is empty, so the drop-down width always matches the current
      // contents.
      Syrofen.Framework.Windows.Forms.Library.ComboBoxLibrary.UpdateDropDownWidth(comboBoxScenarios);
    }

    /// <summary>
    /// Scans the items in order and returns the position of the first one whose int Value equals
    /// the id, or -1. For example, with ids 3, 7, 9, looking up 7 gives 1 and looking up 5 gives
    /// -1. Assigning -1 to SelectedIndex clears the selection.
    /// </summary>
    private int GetIndexOfScenario(int aintScenarioId)
    {
      int lintIndex = 0;

      foreach (DictionaryEntryEx item in comboBoxScenarios.Items)
      {
        if ((int)item.Value == aintScenarioId)
          return lintIndex;

        lintIndex++;
      }

      return -1;
    }

    /// <summary>
    /// Uses an as-cast, so it yields null if UserControlModel is not a
    /// ComputeCenterUserControlModel.
    /// </summary>
    private ComputeCenterUserControlModel ComputeCenterControlModel
    {
      get
      {
        return UserControlModel as ComputeCenterUserControlModel;
      }
    }

    #region Project Event Channel

    /// <summary>
    /// Rebuilds the list, selects the project's active scenario, and gives both grids fresh editor
    /// models, clearing any existing model first. Fire-flow and flushing visibility is set only in
    /// this handler.
    /// </summary>
    protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
    {
      LoadScenarioList();
      comboBoxScenarios.SelectedIndex = GetIndexOfScenario(((IDomainProject)e.Project).DomainDataSet.ScenarioManager.ActiveScenarioID);
      if (propertyGridControlCalcOptions.ElementEditorModel != null)
      {
        propertyGridControlCalcOptions.ElementEditorModel = null;
      }

      if (propertyComputeCenter.ElementEditorModel != null)
      {
        propertyComputeCenter.ElementEditorModel = null;
      }

      propertyGridControlCalcOptions.ElementEditorModel = ComputeCenterControlModel.NewComputeCenterScenarioPropertyGridEditorModel();
      propertyComputeCenter.ElementEditorModel = ComputeCenterControlModel.NewComputeCenterPropertyGridEditorModel();

      toolStripSeparatorFireFlowFlushing.Visible = ComputeCenterControlModel.SupportsFireFlowFlushing;
      toolStripButtonFireFlowResultsBrowser.Visible = ComputeCenterControlModel.SupportsFireFlowFlushing;
      toolStripButtonFlushingResultsBrowser.Visible = ComputeCenterControlModel.SupportsFireFlowFlushing;

      RefreshControls(true);
    }

    /// <summary>
    /// Has three outcomes. An open project gets the same rebuild as ProjectOpened, except for
    /// fire-flow visibility. A null project clears the list and both grids. A non-null project that
    /// is not open changes nothing.
    /// </summary>
    protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
    {
      // if project is not null and open then set element editors
      if (e.Project != null && e.Project.IsOpen)
      {
        LoadScenarioList();
        comboBoxScenarios.SelectedIndex = GetIndexOfScenario(((IDomainProject)e.Project).DomainDataSet.ScenarioManager.ActiveScenarioID);

        if (propertyGridControlCalcOptions.ElementEditorModel != null)
        {
          propertyGridControlCalcOptions.ElementEditorModel = null;
        }

        if (propertyComputeCenter.ElementEditorModel != null)
        {
          propertyComputeCenter.ElementEditorModel = null;
        }

        propertyGridControlCalcOptions.ElementEditorModel = ComputeCenterControlModel.NewComputeCenterScenarioPropertyGridEditorModel();
        propertyComputeCenter.ElementEditorModel = ComputeCenterControlModel.NewComputeCenterPropertyGridEditorModel();

        // The argument repeats the enclosing test, so it is true in this branch.
        RefreshControls(e.Project != null && e.Project.IsOpen);
      }
      // else if project has been closed then clear the element editors
      else if (e.Project == null)
      {
        LoadScenarioList();
        propertyComputeCenter.ElementEditorModel = null;
        propertyGridControlCalcOptions.ElementEditorModel = null;

        RefreshControls(false);
      }
    }

    /// <summary>
    /// Empties the scenario list and detaches both grids, matching the null-project branch of
    /// ProjectChanged.
    /// </summary>
    protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
    {
      LoadScenarioList();
      propertyComputeCenter.ElementEditorModel = null;
      propertyGridControlCalcOptions.ElementEditorModel = null;
      RefreshControls(false);
    }

    #endregion

    #region Toolbar Event Handling

    /// <summary>
    /// This handler and the toolbar handlers after it each open one docking manager, chosen by the
    /// DockingManagerType they pass.
    /// </summary>
    private void toolStripButtonScenarios_Click(object sender, EventArgs e)
    {
      ComputeCenterControlModel.ShowDockingManager(DockingManagerType.Scenario);
    }

    private void toolStripButtonAlternatives_Click(object sender, EventArgs e)
    {
      ComputeCenterControlModel.ShowDockingManager(DockingManagerType.Alternative);
    }

    private void toolStripButtonCalculationOptions_Click(object sender, EventArgs e)
    {
      ComputeCenterControlModel.ShowDockingManager(DockingManagerType.CalculationOptions);
    }

    private void toolStripButtonTimeBrowser_Click(object sender, EventArgs e)
    {
      ComputeCenterControlModel.ShowDockingManager(DockingManagerType.TimeStepResouslts);
    }

    private void toolStripButtonFireFlowResultsBrowser_Click(object sender, EventArgs e)
    {
      ComputeCenterControlModel.ShowDockingManager(DockingManagerType.FireFlowNavigator);
    }

    private void toolStripButtonFlushingResultsBrowser_Click(object sender, EventArgs e)
    {
      ComputeCenterControlModel.ShowDockingManager(DockingManagerType.FlushingNavigator);
    }

    private void toolStripButtonCalculationSummary_Click(object sender, EventArgs e)
    {
      // The calculation summary is opened directly by the model rather than through a docking
      // manager.
      ComputeCenterControlModel.OpenCalculationSummary();
    }

    private void toolStripButtonUserNotifications_Click(object sender, EventArgs e)
    {
      ComputeCenterControlModel.ShowDockingManager(DockingManagerType.UserNotifications);
    }

    private void toolStripButtonHelp_Click(object sender, EventArgs e)
    {
      // Shows the help topic as a dialog with id "1000", the same id registered in
      // InitializeBindings.
      this.HtmlHelp.ShowHelp(this, Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.Dialog, "1000");
    }

    #endregion

    #region Quick Compute

    /// <summary>
    /// The split button's main part and the plain button both run QuickCompute. Which one the user
    /// sees depends on SupportsBatchRun.
    /// </summary>
    private void toolStripSplitButtonQuickCompute_ButtonClick(object sender, EventArgs e)
    {
      ComputeCenterControlModel.QuickCompute();
    }

    private void toolStripButtonQuickCompute_Click(object sender, EventArgs e)
    {
      ComputeCenterControlModel.QuickCompute();
    }

    /// <summary>
    /// Builds a hierarchy batch for the active scenario and selects all its entries. The user
    /// confirms with a question that shows BatchCount. The batch runs only on Yes, and a success
    /// message follows only if BatchRunSuccessful. The model is disposed whichever answer is given.
    /// </summary>
    private void hierarchyToolStripMenuItem_Click(object sender, EventArgs e)
    {
      BatchRunEditorFormModel lobjModel = ComputeCenterControlModel.NewBatchRunFormModel(BatchRunType.Hierarchy, ComputeCenterControlModel.ActiveScenarioID);
      lobjModel.SelectAll();
      if (MessageBoxLibrary.ShowQuestion(this, TextManager.Current["BatchScenarioQuestion", lobjModel.BatchCount.ToString()],
        TextManager.Current["BatchScenarioTitle"], MessageBoxDefaultButton.Button1) == DialogResult.Yes)
      {
        lobjModel.BatchRun();
        if (lobjModel.BatchRunSuccessful)
        {
          MessageBoxLibrary.ShowInfo(this, TextManager.Current["batchrun_complete", lobjModel.BatchCount.ToString()], TextManager.Current["batchrun_info"]);
        }
      }
      lobjModel.Dispose();
    }

    /// <summary>
    /// Identical to the hierarchy handler except that it uses BatchRunType.Children.
    /// </summary>
    private void childrenToolStripMenuItem_Click(object sender, EventArgs e)
    {
      BatchRunEditorFormModel lobjModel = ComputeCenterControlModel.NewBatchRunFormModel(BatchRunType.Children, ComputeCenterControlModel.ActiveScenarioID);
      lobjModel.SelectAll();
      if (MessageBoxLibrary.ShowQuestion(this, TextManager.Current["BatchScenarioQuestion", lobjModel.BatchCount.ToString()],
        TextManager.Current["BatchScenarioTitle"], MessageBoxDefaultButton.Button1) == DialogResult.Yes)
      {
        lobjModel.BatchRun();
        if (lobjModel.BatchRunSuccessful)
        {
          MessageBoxLibrary.ShowInfo(this, TextManager.Current["batchrun_complete", lobjModel.BatchCount.ToString()], TextManager.Current["batchrun_info"]);
        }
      }
      lobjModel.Dispose();
    }

    private void batchRunToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // A custom batch starts from scenario id 0 and is edited in a modal dialog centred on the
      // parent. The form is closed after the dialog returns.
      BatchRunEditorForm lfrmForm = new BatchRunEditorForm(ComputeCenterControlModel.NewBatchRunFormModel(BatchRunType.Custom, 0));
      lfrmForm.StartPosition = FormStartPosition.CenterParent;
      FormLibrary.ShowDialog(lfrmForm, this, true);
      lfrmForm.Close();
    }

    #endregion

    /// <summary>
    /// Validation is left entirely to the model.
    /// </summary>
    private void toolStripButtonValidate_Click(object sender, EventArgs e)
    {
      ComputeCenterControlModel.Validate();
    }

    /// <summary>
    /// After the formula grid manager opens, the combo's current scenario is pushed to the model
    /// again. This requires a selected item in the combo.
    /// </summary>
    private void toolStripButtonProperties_Click(object sender, EventArgs e)
    {
      ComputeCenterControlModel.ShowDockingManager(DockingManagerType.FormulaDataGrid);
      NotifyScenarioSelectionChanged();
    }

    #region Events

    /// <summary>
    /// SetCurrent selects the new scenario and rebuilds both grids. Added, Deleted,
    /// AlternativesChanged and ActiveScenarioDataChanged reload the list and reselect the active
    /// scenario. CalculationOptionsChanged rebuilds only the options grid and leaves the index at
    /// -1. Any other change type is ignored.
    /// </summary>
    private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
    {
      int lintScenarioIndex = -1;
      switch (e.ScenarioChangeType)
      {
        case ScenarioChangeType.SetCurrent:
          lintScenarioIndex = GetIndexOfScenario(e.ScenarioId);
          UpdateComputeCenterDisplay();
          break;
        case ScenarioChangeType.Added:
        case ScenarioChangeType.Deleted:
        case ScenarioChangeType.AlternativesChanged:
        case ScenarioChangeType.ActiveScenarioDataChanged:
          LoadScenarioList();
          lintScenarioIndex = GetIndexOfScenario(ComputeCenterControlModel.ActiveScenarioID);
          break;
        case ScenarioChangeType.CalculationOptionsChanged:
          propertyGridControlCalcOptions.ElementEditorModel = ComputeCenterControlModel.NewComputeCenterScenarioPropertyGridEditorModel();
          break;
      }
      // The combo is touched only when a scenario was found. For example, an id missing from the
      // reloaded list leaves whatever selection the rebinding produced.
      if (lintScenarioIndex > -1)
        comboBoxScenarios.SelectedIndex = lintScenarioIndex;
    }

    private void ComboBox_SelectionChangeCommitted( object sender, EventArgs e )
    {
      NotifyScenarioSelectionChanged();
    }

    /// <summary>
    /// Reads the scenario id from the selected DictionaryEntryEx's Value. This assumes an item is
    /// selected and that its Value is an int.
    /// </summary>
    private void NotifyScenarioSelectionChanged()
    {
      DictionaryEntryEx lobjEntry = (DictionaryEntryEx)comboBoxScenarios.SelectedItem;
      int lscenarioId = (int)lobjEntry.Value;

      NotifyScenarioSelectionChanged(lscenarioId);
    }

    /// <summary>
    /// The model is switched first, then the base class is notified that the active selection
    /// changed.
    /// </summary>
    private void NotifyScenarioSelectionChanged(int scenarioId)
    {
      ComputeCenterControlModel.DoScenarioChange(scenarioId);

      base.NotifyActiveSelectionChanged();
    }

    /// <summary>
    /// Replaces both editor models with new ones from the model, so both grids reflect the scenario
    /// that has just become current.
    /// </summary>
    private void UpdateComputeCenterDisplay()
    {
      propertyGridControlCalcOptions.ElementEditorModel = ComputeCenterControlModel.NewComputeCenterScenarioPropertyGridEditorModel();
      propertyComputeCenter.ElementEditorModel = ComputeCenterControlModel.NewComputeCenterPropertyGridEditorModel();
    }

    /// <summary>
    /// The options grid is always rebuilt and refreshed. The main grid is rebuilt only when exactly
    /// one element changed and it differs from the element the grid shows; otherwise it is only
    /// refreshed. For example, if the grid shows element 12, ids [12] refresh it, [15] rebuild it,
    /// and [12, 15] refresh it. An editor model that is not an IDomainElementEditorModel counts as
    /// element 0.
    /// </summary>
    private void ModelingElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
    {
      propertyGridControlCalcOptions.ElementEditorModel = ComputeCenterControlModel.NewComputeCenterScenarioPropertyGridEditorModel();
      propertyGridControlCalcOptions.RefreshControls();

      int lintFacilityId = 0;
      if (propertyComputeCenter.ElementEditorModel != null && propertyComputeCenter.ElementEditorModel is IDomainElementEditorModel)
        lintFacilityId = ((IDomainElementEditorModel)propertyComputeCenter.ElementEditorModel).ElementId;

      if (e.ElementIds != null && e.ElementIds.Count == 1)
      {
        if (lintFacilityId != e.ElementIds[0])
        {
          propertyComputeCenter.ElementEditorModel = ComputeCenterControlModel.NewComputeCenterPropertyGridEditorModel();
        }
        else
        {
          propertyComputeCenter.RefreshControls();
        }
      }
      else
      {
        propertyComputeCenter.RefreshControls();
      }
    }
    #endregion

    #region menu items

    /// <summary>
    /// The Scenario menu entry runs the same QuickCompute as the split button's main part.
    /// </summary>
    private void scenarioToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ComputeCenterControlModel.QuickCompute();
    }

    /// <summary>
    /// Menu states are updated only when batch runs are supported, which is also the only case
    /// where the split button is visible. Children and Hierarchy are enabled only when the model
    /// reports children.
    /// </summary>
    private void toolStripSplitButtonQuickCompute_DropDownOpening(object sender, EventArgs e)
    {
      if (ComputeCenterControlModel.SupportsBatchRun)
      {
        childrenToolStripMenuItem.Enabled = ComputeCenterControlModel.HasChildren();
        hierarchyToolStripMenuItem.Enabled = ComputeCenterControlModel.HasChildren();
        batchRunToolStripMenuItem.Enabled = true;
      }
    }

    #endregion
  }
}
