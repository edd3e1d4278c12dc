/*
 * Provides a dialog for editing one contour definition: its field, selection set, value range,
 * increments, line and label settings, and how contours are coloured (by index or by value range).
 * Edits go through a form model that holds a single-element editor for the scalar fields and a
 * table editor for the colour ranges. The constructor calls Begin on the model, and the dialog
 * ends through OK, Cancel or closing, which call Ok or Cancel before End runs on close. Apply
 * commits and applies without closing, then raises ApplyButton_Clicked. Unit changes reported by
 * the single-element model are passed on to the colour range table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Application;
namespace Syrofen.Mapping.Forms
{
  /// <summary>
  /// Summary description for ContourDefinitionEditorForm.
  /// </summary>
  public class ContourDefinitionEditorForm : SyrofenForm
  {
    private System.Windows.Forms.GroupBox groupBoxContour;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonInitialize;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonHelp;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcContour;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSelectionSet;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcMinimum;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcMaximum;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcIncrement;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcIndexIncrement;
    private Syrofen.Framework.Windows.Forms.Components.ColorPickerControl cpcColor;
    private Syrofen.Framework.Windows.Forms.Components.ColorPickerControl cpcIndexColor;
    private System.Windows.Forms.GroupBox groupBoxColorCoding;
    private System.Windows.Forms.Panel panelColorByIndex;
    private System.Windows.Forms.Panel panelColorByRange;
    private System.Windows.Forms.RadioButton radioButtonColorByRange;
    private System.Windows.Forms.RadioButton radioButtonColorByIndex;
    private System.Windows.Forms.ToolBar toolBarColorRange;
    private System.Windows.Forms.ToolBarButton toolBarButtonInsert;
    private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
    private System.Windows.Forms.ToolBarButton toolBarButtonInitialize;
    private System.Windows.Forms.ToolBarButton toolBarButtonRamp;
    private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl fgcColorMap;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSmoothContours;
    private System.Windows.Forms.Button buttonApply;
    private Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl quickAttributeSelectionUserControl;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLineWeight;
    private System.Windows.Forms.ContextMenu contextMenuInitialize;
    private System.Windows.Forms.ToolBarButton toolBarButtonInvert;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLabelHeightMultiplier;
    private System.ComponentModel.Container components;

    #region UI Default Constructor

    /// <summary>
    /// Uses an "as" cast, so it returns null if the base FormModel is another type, and the two
    /// properties below would then throw when read.
    /// </summary>
    private ContourDefinitionEditorFormModel ContourDefinitionEditorFormModel
    {
      get { return FormModel as ContourDefinitionEditorFormModel; }
    }

    private ContourDefinitionSingleElementEditorModel ContourDefinitionSingleElementEditorModel
    {
      get { return ContourDefinitionEditorFormModel.ContourDefinitionSingleElementEditorModel; }
    }

    private ContourDefinitionColorRangeTableEditorModel ContourDefinitionColorRangeTableEditorModel
    {
      get { return ContourDefinitionEditorFormModel.ContourDefinitionColorRangeTableEditorModel; }
    }

    public ContourDefinitionEditorForm(ContourDefinitionEditorFormModel formModel) 
      : base(formModel)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // Starts the model's edit session before any binding reads it; Ok or Cancel, then End, close
      // the session when the dialog shuts.
      FormModel.Begin();
      // Clears DialogResult so the closing handler can tell a plain close (None) from OK, Cancel
      // or Ignore.
      DialogResult = DialogResult.None;
      // Subscribes before UpdateUnitsIfNecessary so that any UnitDimensionChanged raised by that
      // call already reaches the handler and updates the colour range table. This subscription is
      // removed in DisposeEvents, not in a matching InitializeEvents.
      ContourDefinitionSingleElementEditorModel.UnitDimensionChanged += ContourDefinitionSingleElementEditorModel_UnitDimensionChanged;
      ContourDefinitionSingleElementEditorModel.UpdateUnitsIfNecessary();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Only the designer container is disposed here; model event subscriptions are released in
      // DisposeEvents.
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #endregion

    #region Windows Constructor Form Code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContourDefinitionEditorForm));
      this.fdcContour = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.groupBoxContour = new System.Windows.Forms.GroupBox();
      this.fdcLineWeight = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcSelectionSet = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcMinimum = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcMaximum = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcIndexIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcSmoothContours = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.quickAttributeSelectionUserControl = new Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl();
      this.fdcLabelHeightMultiplier = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonInitialize = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonHelp = new System.Windows.Forms.Button();
      this.cpcColor = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
      this.cpcIndexColor = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
      this.groupBoxColorCoding = new System.Windows.Forms.GroupBox();
      this.panelColorByRange = new System.Windows.Forms.Panel();
      this.fgcColorMap = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.toolBarColorRange = new System.Windows.Forms.ToolBar();
      this.toolBarButtonInsert = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonInitialize = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonRamp = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonInvert = new System.Windows.Forms.ToolBarButton();
      this.panelColorByIndex = new System.Windows.Forms.Panel();
      this.radioButtonColorByRange = new System.Windows.Forms.RadioButton();
      this.radioButtonColorByIndex = new System.Windows.Forms.RadioButton();
      this.buttonApply = new System.Windows.Forms.Button();
      this.contextMenuInitialize = new System.Windows.Forms.ContextMenu();
      this.groupBoxContour.SuspendLayout();
      this.groupBoxColorCoding.SuspendLayout();
      this.panelColorByRange.SuspendLayout();
      this.panelColorByIndex.SuspendLayout();
      this.SuspendLayout();
      // 
      // fdcContour
      // 
      this.fdcContour.FieldDefinition = null;
      this.fdcContour.FieldDefinitionName = null;
      this.fdcContour.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fdcContour, "fdcContour");
      this.fdcContour.Name = "fdcContour";
      this.fdcContour.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcContour, ((bool)(resources.GetObject("fdcContour.ShowHelp"))));
      this.fdcContour.StandardCheckBox = false;
      this.fdcContour.SupportsTooltips = false;
      this.fdcContour.TooltipAutoPopDelay = 0;
      this.fdcContour.UseDropdownButton = false;
      this.fdcContour.UseExtraEditButton2 = false;
      // 
      // groupBoxContour
      // 
      this.groupBoxContour.Controls.Add(this.fdcLineWeight);
      this.groupBoxContour.Controls.Add(this.fdcContour);
      this.groupBoxContour.Controls.Add(this.fdcSelectionSet);
      this.groupBoxContour.Controls.Add(this.fdcMinimum);
      this.groupBoxContour.Controls.Add(this.fdcMaximum);
      this.groupBoxContour.Controls.Add(this.fdcIncrement);
      this.groupBoxContour.Controls.Add(this.fdcIndexIncrement);
      this.groupBoxContour.Controls.Add(this.fdcSmoothContours);
      this.groupBoxContour.Controls.Add(this.quickAttributeSelectionUserControl);
      this.groupBoxContour.Controls.Add(this.fdcLabelHeightMultiplier);
      this.groupBoxContour.FlatStyle = System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.groupBoxContour, "groupBoxContour");
      this.groupBoxContour.Name = "groupBoxContour";
      this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxContour, ((bool)(resources.GetObject("groupBoxContour.ShowHelp"))));
      this.groupBoxContour.TabStop = false;
      // 
      // fdcLineWeight
      // 
      this.fdcLineWeight.FieldDefinition = null;
      this.fdcLineWeight.FieldDefinitionName = null;
      this.fdcLineWeight.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fdcLineWeight, "fdcLineWeight");
      this.fdcLineWeight.Name = "fdcLineWeight";
      this.fdcLineWeight.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcLineWeight, ((bool)(resources.GetObject("fdcLineWeight.ShowHelp"))));
      this.fdcLineWeight.StandardCheckBox = false;
      this.fdcLineWeight.SupportsTooltips = false;
      this.fdcLineWeight.TooltipAutoPopDelay = 0;
      this.fdcLineWeight.UseDropdownButton = false;
      this.fdcLineWeight.UseExtraEditButton2 = false;
      // 
      // fdcSelectionSet
      // 
      this.fdcSelectionSet.FieldDefinition = null;
      this.fdcSelectionSet.FieldDefinitionName = null;
      this.fdcSelectionSet.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fdcSelectionSet, "fdcSelectionSet");
      this.fdcSelectionSet.Name = "fdcSelectionSet";
      this.fdcSelectionSet.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcSelectionSet, ((bool)(resources.GetObject("fdcSelectionSet.ShowHelp"))));
      this.fdcSelectionSet.StandardCheckBox = false;
      this.fdcSelectionSet.SupportsTooltips = false;
      this.fdcSelectionSet.TooltipAutoPopDelay = 0;
      this.fdcSelectionSet.UseDropdownButton = false;
      this.fdcSelectionSet.UseExtraEditButton2 = false;
      // 
      // fdcMinimum
      // 
      this.fdcMinimum.FieldDefinition = null;
      this.fdcMinimum.FieldDefinitionName = null;
      this.fdcMinimum.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fdcMinimum, "fdcMinimum");
      this.fdcMinimum.Name = "fdcMinimum";
      this.fdcMinimum.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcMinimum, ((bool)(resources.GetObject("fdcMinimum.ShowHelp"))));
      this.fdcMinimum.StandardCheckBox = false;
      this.fdcMinimum.SupportsTooltips = false;
      this.fdcMinimum.TooltipAutoPopDelay = 0;
      this.fdcMinimum.UseDropdownButton = false;
      this.fdcMinimum.UseExtraEditButton2 = false;
      // 
      // fdcMaximum
      // 
      this.fdcMaximum.FieldDefinition = null;
      this.fdcMaximum.FieldDefinitionName = null;
      this.fdcMaximum.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fdcMaximum, "fdcMaximum");
      this.fdcMaximum.Name = "fdcMaximum";
      this.fdcMaximum.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcMaximum, ((bool)(resources.GetObject("fdcMaximum.ShowHelp"))));
      this.fdcMaximum.StandardCheckBox = false;
      this.fdcMaximum.SupportsTooltips = false;
      this.fdcMaximum.TooltipAutoPopDelay = 0;
      this.fdcMaximum.UseDropdownButton = false;
      this.fdcMaximum.UseExtraEditButton2 = false;
      // 
      // fdcIncrement
      // 
      this.fdcIncrement.FieldDefinition = null;
      this.fdcIncrement.FieldDefinitionName = null;
      this.fdcIncrement.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fdcIncrement, "fdcIncrement");
      this.fdcIncrement.Name = "fdcIncrement";
      this.fdcIncrement.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcIncrement, ((bool)(resources.GetObject("fdcIncrement.ShowHelp"))));
      this.fdcIncrement.StandardCheckBox = false;
      this.fdcIncrement.SupportsTooltips = false;
      this.fdcIncrement.TooltipAutoPopDelay = 0;
      this.fdcIncrement.UseDropdownButton = false;
      this.fdcIncrement.UseExtraEditButton2 = false;
      // 
      // fdcIndexIncrement
      // 
      this.fdcIndexIncrement.FieldDefinition = null;
      this.fdcIndexIncrement.FieldDefinitionName = null;
      this.fdcIndexIncrement.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fdcIndexIncrement, "fdcIndexIncrement");
      this.fdcIndexIncrement.Name = "fdcIndexIncrement";
      this.fdcIndexIncrement.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcIndexIncrement, ((bool)(resources.GetObject("fdcIndexIncrement.ShowHelp"))));
      this.fdcIndexIncrement.StandardCheckBox = false;
      this.fdcIndexIncrement.SupportsTooltips = false;
      this.fdcIndexIncrement.TooltipAutoPopDelay = 0;
      this.fdcIndexIncrement.UseDropdownButton = false;
      this.fdcIndexIncrement.UseExtraEditButton2 = false;
      // 
      // fdcSmoothContours
      // 
      this.fdcSmoothContours.FieldDefinition = null;
      this.fdcSmoothContours.FieldDefinitionName = null;
      this.fdcSmoothContours.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fdcSmoothContours, "fdcSmoothContours");
      this.fdcSmoothContours.Name = "fdcSmoothContours";
      this.fdcSmoothContours.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcSmoothContours, ((bool)(resources.GetObject("fdcSmoothContours.ShowHelp"))));
      this.fdcSmoothContours.StandardCheckBox = false;
      this.fdcSmoothContours.SupportsTooltips = false;
      this.fdcSmoothContours.TooltipAutoPopDelay = 0;
      this.fdcSmoothContours.UseDropdownButton = false;
      this.fdcSmoothContours.UseExtraEditButton2 = false;
      // 
      // quickAttributeSelectionUserControl
      // 
      this.quickAttributeSelectionUserControl.FilterFieldsByActiveSolver = false;
      this.quickAttributeSelectionUserControl.SyrofenContainerControlModel = null;
      resources.ApplyResources(this.quickAttributeSelectionUserControl, "quickAttributeSelectionUserControl");
      this.quickAttributeSelectionUserControl.Name = "quickAttributeSelectionUserControl";
      this.quickAttributeSelectionUserControl.QuickAttributeButtonText = ">";
      this.helpProviderSyrofenForm.SetShowHelp(this.quickAttributeSelectionUserControl, ((bool)(resources.GetObject("quickAttributeSelectionUserControl.ShowHelp"))));
      // 
      // fdcLabelHeightMultiplier
      // 
      this.fdcLabelHeightMultiplier.FieldDefinition = null;
      this.fdcLabelHeightMultiplier.FieldDefinitionName = null;
      this.fdcLabelHeightMultiplier.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fdcLabelHeightMultiplier, "fdcLabelHeightMultiplier");
      this.fdcLabelHeightMultiplier.Name = "fdcLabelHeightMultiplier";
      this.fdcLabelHeightMultiplier.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcLabelHeightMultiplier, ((bool)(resources.GetObject("fdcLabelHeightMultiplier.ShowHelp"))));
      this.fdcLabelHeightMultiplier.StandardCheckBox = false;
      this.fdcLabelHeightMultiplier.SupportsTooltips = false;
      this.fdcLabelHeightMultiplier.TooltipAutoPopDelay = 0;
      this.fdcLabelHeightMultiplier.UseDropdownButton = false;
      this.fdcLabelHeightMultiplier.UseExtraEditButton2 = false;
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.Name = "buttonOK";
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonInitialize
      // 
      resources.ApplyResources(this.buttonInitialize, "buttonInitialize");
      this.buttonInitialize.Name = "buttonInitialize";
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonInitialize, ((bool)(resources.GetObject("buttonInitialize.ShowHelp"))));
      this.buttonInitialize.Click += new System.EventHandler(this.buttonInitialize_Click);
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.Name = "buttonCancel";
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonHelp
      // 
      resources.ApplyResources(this.buttonHelp, "buttonHelp");
      this.buttonHelp.Name = "buttonHelp";
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
      // 
      // cpcColor
      // 
      this.cpcColor.FieldDefinition = null;
      resources.ApplyResources(this.cpcColor, "cpcColor");
      this.cpcColor.Name = "cpcColor";
      this.helpProviderSyrofenForm.SetShowHelp(this.cpcColor, ((bool)(resources.GetObject("cpcColor.ShowHelp"))));
      // 
      // cpcIndexColor
      // 
      this.cpcIndexColor.FieldDefinition = null;
      resources.ApplyResources(this.cpcIndexColor, "cpcIndexColor");
      this.cpcIndexColor.Name = "cpcIndexColor";
      this.helpProviderSyrofenForm.SetShowHelp(this.cpcIndexColor, ((bool)(resources.GetObject("cpcIndexColor.ShowHelp"))));
      // 
      // groupBoxColorCoding
      // 
      this.groupBoxColorCoding.Controls.Add(this.panelColorByRange);
      this.groupBoxColorCoding.Controls.Add(this.panelColorByIndex);
      this.groupBoxColorCoding.FlatStyle = System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.groupBoxColorCoding, "groupBoxColorCoding");
      this.groupBoxColorCoding.Name = "groupBoxColorCoding";
      this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxColorCoding, ((bool)(resources.GetObject("groupBoxColorCoding.ShowHelp"))));
      this.groupBoxColorCoding.TabStop = false;
      // 
      // panelColorByRange
      // 
      this.panelColorByRange.Controls.Add(this.fgcColorMap);
      this.panelColorByRange.Controls.Add(this.toolBarColorRange);
      resources.ApplyResources(this.panelColorByRange, "panelColorByRange");
      this.panelColorByRange.Name = "panelColorByRange";
      this.helpProviderSyrofenForm.SetShowHelp(this.panelColorByRange, ((bool)(resources.GetObject("panelColorByRange.ShowHelp"))));
      // 
      // fgcColorMap
      // 
      this.fgcColorMap.AllowGlobalEdit = true;
      this.fgcColorMap.AllowQueryBasedFiltering = false;
      this.fgcColorMap.ApplicationModel = null;
      this.fgcColorMap.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.fgcColorMap.CausesValidation = false;
      resources.ApplyResources(this.fgcColorMap, "fgcColorMap");
      this.fgcColorMap.IsDockingWindow = false;
      this.fgcColorMap.ListViewMode = false;
      this.fgcColorMap.Name = "fgcColorMap";
      this.fgcColorMap.QueryModelingElementType = Syrofen.Domain.ModelingElementType.All;
      this.fgcColorMap.RefreshAfterGlobalEdit = false;
      this.helpProviderSyrofenForm.SetShowHelp(this.fgcColorMap, ((bool)(resources.GetObject("fgcColorMap.ShowHelp"))));
      this.fgcColorMap.SupportsColumnTooltips = false;
      this.fgcColorMap.TableModel = null;
      // 
      // toolBarColorRange
      // 
      resources.ApplyResources(this.toolBarColorRange, "toolBarColorRange");
      this.toolBarColorRange.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonInsert,
            this.toolBarButtonDelete,
            this.toolBarButtonInitialize,
            this.toolBarButtonRamp,
            this.toolBarButtonInvert});
      this.toolBarColorRange.Divider = false;
      this.toolBarColorRange.Name = "toolBarColorRange";
      this.helpProviderSyrofenForm.SetShowHelp(this.toolBarColorRange, ((bool)(resources.GetObject("toolBarColorRange.ShowHelp"))));
      this.toolBarColorRange.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarColorRange_ButtonClick);
      // 
      // toolBarButtonInsert
      // 
      this.toolBarButtonInsert.Name = "toolBarButtonInsert";
      this.toolBarButtonInsert.Tag = "Insert";
      resources.ApplyResources(this.toolBarButtonInsert, "toolBarButtonInsert");
      // 
      // toolBarButtonDelete
      // 
      this.toolBarButtonDelete.Name = "toolBarButtonDelete";
      this.toolBarButtonDelete.Tag = "Delete";
      resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
      // 
      // toolBarButtonInitialize
      // 
      this.toolBarButtonInitialize.Name = "toolBarButtonInitialize";
      this.toolBarButtonInitialize.Tag = "Initialize";
      resources.ApplyResources(this.toolBarButtonInitialize, "toolBarButtonInitialize");
      // 
      // toolBarButtonRamp
      // 
      this.toolBarButtonRamp.Name = "toolBarButtonRamp";
      this.toolBarButtonRamp.Tag = "Ramp";
      resources.ApplyResources(this.toolBarButtonRamp, "toolBarButtonRamp");
      // 
      // toolBarButtonInvert
      // 
      this.toolBarButtonInvert.Name = "toolBarButtonInvert";
      this.toolBarButtonInvert.Tag = "Invert";
      resources.ApplyResources(this.toolBarButtonInvert, "toolBarButtonInvert");
      // 
      // panelColorByIndex
      // 
      this.panelColorByIndex.Controls.Add(this.cpcColor);
      this.panelColorByIndex.Controls.Add(this.cpcIndexColor);
      resources.ApplyResources(this.panelColorByIndex, "panelColorByIndex");
      this.panelColorByIndex.Name = "panelColorByIndex";
      this.helpProviderSyrofenForm.SetShowHelp(this.panelColorByIndex, ((bool)(resources.GetObject("panelColorByIndex.ShowHelp"))));
      // 
      // radioButtonColorByRange
      // 
      resources.ApplyResources(this.radioButtonColorByRange, "radioButtonColorByRange");
      this.radioButtonColorByRange.Name = "radioButtonColorByRange";
      this.helpProviderSyrofenForm.SetShowHelp(this.radioButtonColorByRange, ((bool)(resources.GetObject("radioButtonColorByRange.ShowHelp"))));
      this.radioButtonColorByRange.CheckedChanged += new System.EventHandler(this.radioButtonColorByRange_CheckedChanged);
      // 
      // radioButtonColorByIndex
      // 
      resources.ApplyResources(this.radioButtonColorByIndex, "radioButtonColorByIndex");
      this.radioButtonColorByIndex.Name = "radioButtonColorByIndex";
      this.helpProviderSyrofenForm.SetShowHelp(this.radioButtonColorByIndex, ((bool)(resources.GetObject("radioButtonColorByIndex.ShowHelp"))));
      this.radioButtonColorByIndex.CheckedChanged += new System.EventHandler(this.radioButtonColorByIndex_CheckedChanged);
      // 
      // buttonApply
      // 
      resources.ApplyResources(this.buttonApply, "buttonApply");
      this.buttonApply.Name = "buttonApply";
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonApply, ((bool)(resources.GetObject("buttonApply.ShowHelp"))));
      this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
      // 
      // ContourDefinitionEditorForm
      // 
      this.AcceptButton = this.buttonOK;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.radioButtonColorByIndex);
      this.Controls.Add(this.radioButtonColorByRange);
      this.Controls.Add(this.groupBoxColorCoding);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.groupBoxContour);
      this.Controls.Add(this.buttonInitialize);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonHelp);
      this.Controls.Add(this.buttonApply);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.FormHelpButton = this.buttonHelp;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ContourDefinitionEditorForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.groupBoxContour.ResumeLayout(false);
      this.groupBoxColorCoding.ResumeLayout(false);
      this.panelColorByRange.ResumeLayout(false);
      this.panelColorByRange.PerformLayout();
      this.panelColorByIndex.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Raised after Apply has committed and applied the edits, so subscribers can react while the
    /// dialog stays open.
    /// </summary>
    public event EventHandler ApplyButton_Clicked;

    #region Windows Form Initialize Settings

    protected override void InitializeBindings()
    {
      base.InitializeHelpEx(this.buttonHelp, "9030");

      // Each control is bound to a model field by its string name, so these names must match the
      // single-element model's field definitions exactly.
      fdcContour.FieldDefinition = ContourDefinitionSingleElementEditorModel.BindingFieldDefinitionNamed("ContourFieldIndex");
      fdcSelectionSet.FieldDefinition = ContourDefinitionSingleElementEditorModel.BindingFieldDefinitionNamed("ContourSelectionSet");
      fdcMinimum.FieldDefinition = ContourDefinitionSingleElementEditorModel.BindingFieldDefinitionNamed("Minimum");
      fdcMaximum.FieldDefinition = ContourDefinitionSingleElementEditorModel.BindingFieldDefinitionNamed("Maximum");
      fdcIncrement.FieldDefinition = ContourDefinitionSingleElementEditorModel.BindingFieldDefinitionNamed("Increment");
      fdcIndexIncrement.FieldDefinition = ContourDefinitionSingleElementEditorModel.BindingFieldDefinitionNamed("IndexIncrement");
      fdcSmoothContours.FieldDefinition = ContourDefinitionSingleElementEditorModel.BindingFieldDefinitionNamed("SmoothContours");
      fdcLineWeight.FieldDefinition = ContourDefinitionSingleElementEditorModel.BindingFieldDefinitionNamed("LineWeight");
      fdcLabelHeightMultiplier.FieldDefinition = ContourDefinitionSingleElementEditorModel.BindingFieldDefinitionNamed("LabelHeightMultiplier");
      cpcColor.FieldDefinition = ContourDefinitionSingleElementEditorModel.BindingFieldDefinitionNamed("Color");
      cpcIndexColor.FieldDefinition = ContourDefinitionSingleElementEditorModel.BindingFieldDefinitionNamed("IndexColor");

      // The colour map grid reads and edits rows straight from the colour range table model.
      fgcColorMap.TableModel = ContourDefinitionColorRangeTableEditorModel;

      // Offset the size taken up by the EditUnitDisplayControl on the right of the control
      fdcContour.ActiveInputControl.Width += fdcContour.UnitLabel.Width;
      // Widening the input by the unit label's width and bringing it to front lets the input cover
      // the label area that these two fields do not need.
      fdcContour.ActiveInputControl.BringToFront();
      ((ComboBox)fdcContour.ActiveInputControl).DropDownWidth = Convert.ToInt32(((ComboBox)fdcContour.ActiveInputControl).DropDownWidth * 1.5);
      fdcSelectionSet.ActiveInputControl.Width += fdcSelectionSet.UnitLabel.Width;
      fdcSelectionSet.ActiveInputControl.BringToFront();

      // Setting either radio button raises its CheckedChanged handler, which shows the matching
      // panel and writes the same colour type back to the definition.
      if (ContourDefinitionEditorFormModel.ContourDefinition.ColorType == ContourDefinition.ContourColorType.ColorByIndex)
      {
        radioButtonColorByIndex.Checked = true;
      }
      else
      {
        radioButtonColorByRange.Checked = true;
      }

      quickAttributeSelectionUserControl.LoadUserControl(ContourDefinitionEditorFormModel.QuickAttributeSelectionUserControlModel);

      // Menu item order matters: InitializeEvents wires item 0 to the full initialize and item 1
      // to the quick initialize, so these items must exist before events are hooked.
      contextMenuInitialize.MenuItems.Add(new MenuItem(TextManager.Current["ContourInitialize"]));
      contextMenuInitialize.MenuItems.Add(new MenuItem(TextManager.Current["ContourQuickInitialize"]));
    }

    protected override void InitializeEvents()
    {
      ContourDefinitionSingleElementEditorModel.FormatChanged += ContourDefinitionSingleElementEditorModel_FormatChanged;
      fgcColorMap.GridCellValidating += Grid_CurrentCellValidateString;
      quickAttributeSelectionUserControl.SelectionEnded += quickAttributeSelectionUserControl_SelectionEnded;
      contextMenuInitialize.MenuItems[0].Click += ContextMenuInitialize_Click;
      contextMenuInitialize.MenuItems[1].Click += ContextMenuQuickInitialize_Click;
    }

    protected override void DisposeEvents()
    {
      ContourDefinitionSingleElementEditorModel.FormatChanged -= ContourDefinitionSingleElementEditorModel_FormatChanged;
      ContourDefinitionSingleElementEditorModel.UnitDimensionChanged -= ContourDefinitionSingleElementEditorModel_UnitDimensionChanged;
      fgcColorMap.GridCellValidating -= Grid_CurrentCellValidateString;
      quickAttributeSelectionUserControl.SelectionEnded -= quickAttributeSelectionUserControl_SelectionEnded;
      contextMenuInitialize.MenuItems[0].Click -= ContextMenuInitialize_Click;
      contextMenuInitialize.MenuItems[1].Click -= ContextMenuQuickInitialize_Click;
    }

    protected override void InitializeText()
    {
      // The title is a localized format string with the contour definition's label inserted.
      Text = string.Format(TextManager.Current["hmf.ContourDefinitionEditorFormTitle"], ContourDefinitionEditorFormModel.ContourDefinition.Label);
    }

    protected override void InitializeVisually()
    {
      // Images are added in the same order as the ImageIndex values below (0 to 4), so reordering
      // either list gives buttons the wrong icons.
      ImageList il = new ImageList();
      il.Images.Add((Icon)GraphicResourceManager.Current["new"]);
      il.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
      il.Images.Add((Icon)GraphicResourceManager.Current["colorcodinginitialize"]);
      il.Images.Add((Icon)GraphicResourceManager.Current["colorcodingramp"]);
      il.Images.Add((Icon)GraphicResourceManager.Current["reset"]);
      toolBarColorRange.ImageList = il;

      toolBarButtonInsert.ImageIndex = 0;
      toolBarButtonDelete.ImageIndex = 1;
      toolBarButtonInitialize.ImageIndex = 2;
      toolBarButtonRamp.ImageIndex = 3;
      toolBarButtonInvert.ImageIndex = 4;

      // Without preview support Apply is hidden, and Help moves to Cancel's old position while
      // Cancel moves to Apply's, closing the gap.
      if (!ContourDefinitionEditorFormModel.DoesPlatformSupportContourPreview)
      {
        buttonHelp.Top = buttonCancel.Top;
        buttonCancel.Top = buttonApply.Top;
        buttonApply.Hide();
      }
    }
    #endregion

    #region Refresh and Set Column Tables

    /// <summary>
    /// Refreshes only the nine field controls from the model; the colour pickers and the grid are
    /// refreshed elsewhere.
    /// </summary>
    protected override void RefreshBoundControls(object aoSender, EventArgs aea)
    {
      fdcContour.RefreshControls();
      fdcSelectionSet.RefreshControls();
      fdcMinimum.RefreshControls();
      fdcMaximum.RefreshControls();
      fdcIncrement.RefreshControls();
      fdcIndexIncrement.RefreshControls();
      fdcSmoothContours.RefreshControls();
      fdcLineWeight.RefreshControls();
      fdcLabelHeightMultiplier.RefreshControls();
    }

    /// <summary>
    /// Recomputes minimum and maximum through the form model, then refreshes the fields so the new
    /// values appear.
    /// </summary>
    private void ContextMenuInitialize_Click(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;

      try
      {
        ContourDefinitionEditorFormModel.InitializeMinAndMax();
        RefreshBoundControls(this, EventArgs.Empty);
      }
      finally
      {
        // The finally block restores the cursor even when the model call throws.
        Cursor.Current = Cursors.Default;
      }
    }

    private void ContextMenuQuickInitialize_Click(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;

      try
      {
        // Same flow as the full initialize, but calls the model's quick variant.
        ContourDefinitionEditorFormModel.QuickInitializeMinAndMax();
        RefreshBoundControls(this, EventArgs.Empty);
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }
    #endregion

    #region Form events

    protected override void SyrofenForm_Closed(object sender, EventArgs e)
    {
      // Ends the model session after the form has closed, after Ok or Cancel has already run.
      FormModel.End();
    }

    protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
    {
      // Ignore means "close and keep edits", so Ok is called here; None means the form closed
      // without OK or Cancel, so edits are cancelled. OK and Cancel set other results and skip
      // both branches, so Ok or Cancel is not called twice.
      if (DialogResult == DialogResult.Ignore)
      {
        FormModel.Ok();
      }
      else if (DialogResult == DialogResult.None)
      {
        FormModel.Cancel();
      }
      base.SyrofenForm_Closing(sender, e);
    }

    protected override void SyrofenForm_Load(object sender, EventArgs e)
    {
      base.SyrofenForm_Load(sender, e);
      UpdateColorColumn();
    }
    #endregion

    /// <summary>
    /// The null check avoids a NullReferenceException when nothing is subscribed.
    /// </summary>
    protected virtual void OnApplyButtonClicked()
    {
      if (ApplyButton_Clicked != null)
      {
        ApplyButton_Clicked(this, EventArgs.Empty);
      }
    }

    #region Collections Change Event Handling
    /// <summary>
    /// A format change in the model refreshes the bound controls so values are shown in the new
    /// format.
    /// </summary>
    private void ContourDefinitionSingleElementEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
    {
      RefreshBoundControls(this, EventArgs.Empty);
    }

    private void ContourDefinitionSingleElementEditorModel_UnitDimensionChanged(object sender, UnitDimensionChangedEventArgs e)
    {
      // Passes the new type category, storage unit and formatter to the colour range table so its
      // values use the same units as the min, max and increment fields, then refreshes both the
      // fields and the grid.
      ContourDefinitionColorRangeTableEditorModel.UpdateValueUnit(e.TypeCategory, e.StorageUnit, e.NumericFormatter);
      RefreshBoundControls(this, EventArgs.Empty);
      fgcColorMap.FullRefresh();
    }
    #endregion

    #region UI Click Events
    private void buttonOK_Click(object sender, EventArgs e)
    {
      // Commit pushes pending control edits into the model before Ok; without it the last edit
      // could be lost.
      ContourDefinitionSingleElementEditorModel.Commit();
      FormModel.Ok();
      // Setting OK after Ok() stops the closing handler from calling Ok or Cancel again.
      DialogResult = DialogResult.OK;
      Close();
    }

    private void buttonApply_Click(object sender, EventArgs e)
    {
      // Commits and applies while the form stays open, then notifies listeners, for example to
      // redraw a preview.
      ContourDefinitionSingleElementEditorModel.Commit();
      ContourDefinitionEditorFormModel.Apply();
      OnApplyButtonClicked();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      // When DialogResult is already Ignore the edits are to be kept, so Cancel is skipped and the
      // closing handler calls Ok instead.
      if (DialogResult != DialogResult.Ignore)
      {
        FormModel.Cancel();
        DialogResult = DialogResult.Cancel;
      }
      Close();
    }

    private void buttonInitialize_Click(object sender, EventArgs e)
    {
      // Opens the initialize menu just below the button's bottom-left corner.
      contextMenuInitialize.Show(buttonInitialize, new Point(0, buttonInitialize.Height));
    }

    /// <summary>
    /// Runs on both check and uncheck; acting only when checked keeps the handlers of the two radio
    /// buttons from undoing each other.
    /// </summary>
    private void radioButtonColorByIndex_CheckedChanged(object sender, EventArgs e)
    {
      if (radioButtonColorByIndex.Checked)
      {
        panelColorByRange.Visible = false;
        panelColorByIndex.Visible = true;
        ContourDefinitionEditorFormModel.ContourDefinition.ColorType = ContourDefinition.ContourColorType.ColorByIndex;
      }
    }

    private void radioButtonColorByRange_CheckedChanged(object sender, EventArgs e)
    {
      if (radioButtonColorByRange.Checked)
      {
        panelColorByIndex.Visible = false;
        panelColorByRange.Visible = true;
        ContourDefinitionEditorFormModel.ContourDefinition.ColorType = ContourDefinition.ContourColorType.ColorByRange;
        UpdateColorColumn();
      }
    }

    /// <summary>
    /// Commands are chosen by the button's Tag string set in InitializeComponent; a tag that
    /// matches no case does nothing.
    /// </summary>
    private void toolBarColorRange_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
    {
      string lsCommandType = (string)e.Button.Tag;
      switch (lsCommandType)
      {
        case "Insert":
          // Adds a new row through the table model.
          ContourDefinitionColorRangeTableEditorModel.AddNew();
          UpdateColorColumn();
          break;
        case "Delete":
          // Removes the rows selected in the grid.
          fgcColorMap .DeleteSelectedItems();
          UpdateColorColumn();
          break;
        case "Initialize":
          // Initialize and Ramp rebuild the colour map in the form model, so both the table model
          // and the grid need a full refresh to show the new rows.
          ContourDefinitionEditorFormModel.InitializeColorMap();
          ContourDefinitionColorRangeTableEditorModel.FullRefresh();
          fgcColorMap.FullRefresh();
          UpdateColorColumn();
          break;
        case "Ramp":
          ContourDefinitionEditorFormModel.RampColorMap();
          ContourDefinitionColorRangeTableEditorModel.FullRefresh();
          fgcColorMap.FullRefresh();
          UpdateColorColumn();
          break;
        case "Invert":
          // Invert refreshes only the grid, not the table model.
          ContourDefinitionEditorFormModel.InvertColors();
          fgcColorMap.FullRefresh();
          UpdateColorColumn();
          break;
      }
    }
    #endregion

    private void Grid_CurrentCellValidateString(object sender, DataGridViewCellValidatingEventArgs e)
    {
      // Any exception thrown inside the try is caught and cancels the cell edit, so the grid keeps
      // the cell in edit mode.
      try
      {
        if (e.GetType() == typeof(DataGridViewTextBoxCell))
        {
          TypeConverter cConverter = TypeDescriptor.GetConverter(typeof(Color));
          cConverter.ConvertFromString(e.FormattedValue.ToString());
        }
      }
      catch
      {
        e.Cancel = true;
      }
    }

    private void UpdateColorColumn()
    {
    }

    private void quickAttributeSelectionUserControl_SelectionEnded(object sender, QuickAttributeSelectionEventArgs e)
    {
      // The quick selection reports a field Id; the form model's map turns it into the field index
      // that the ContourFieldIndex binding stores, and the refresh then shows the new field.
      ContourDefinitionSingleElementEditorModel.BindingFieldDefinitionNamed("ContourFieldIndex").Value = ContourDefinitionEditorFormModel.FieldIdToFieldIndexMap[e.Field.Id];
      RefreshBoundControls(this, EventArgs.Empty);
    }
  }
}
