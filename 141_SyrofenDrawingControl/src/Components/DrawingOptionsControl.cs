/*
 * Presents a panel of drawing options bound to field definitions of a drawing options editor
 * model: a drawing scale group, annotation multipliers for symbol size and text height, and text
 * options. LoadDrawingOptionsControl must be called first, because it caches the model, the
 * numeric presentation manager and the length formatter. The binding and event setup read those
 * cached values. The scale group is shown and bound only when the model supports drawing mode. Its
 * scale factor field switches between a US customary and an SI definition when the length display
 * unit changes, and both that change and a committed Scaled choice refresh every bound field.
 */
#region Using Declarations

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Drawing.Options.Adapting;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Options.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;

#endregion

namespace Syrofen.Drawing.Control.Components
  {
  public class DrawingOptionsControl : SyrofenUserControl
    {
    public DrawingOptionsControl()
      {
      InitializeComponent();
      }

    /// <summary>
    /// InitializeBindings and InitializeEvents read these fields, so they are assigned before the
    /// model is handed to LoadUserControl.
    /// </summary>
    public void LoadDrawingOptionsControl(DrawingOptionsUserControlModel drawingOptionsUserControlModel)
      {
      this.drawingOptionsUserControlModel = drawingOptionsUserControlModel;

      npm = drawingOptionsUserControlModel.NumericPresentationManager;
      m_LengthNumericFormatter = npm["length"];
      drawingOptionsEditorModel = drawingOptionsUserControlModel.DrawingOptionsEditorModel;

      LoadUserControl(drawingOptionsUserControlModel);
      }

    public void RefreshControls()
      {
      RefreshBoundControls();
      }

    public DrawingOptionsUserControlModel DrawingOptionsModel
      {
      get { return drawingOptionsUserControlModel; }
      }

    public DrawingOptionsEditorModel DrawingOptionsEditorModel
      {
      // Reads through the user control model on each call rather than using the cached
      // drawingOptionsEditorModel field.
      get { return DrawingOptionsModel.DrawingOptionsEditorModel; }
      }

    protected override void Dispose(bool disposing)
      {
      if (disposing)
        {
        if (components != null)
          components.Dispose();
        }
      base.Dispose(disposing);

      // DisposeEvents runs after base disposal and tolerates a formatter that was never assigned.
      DisposeEvents();
      }

    /// <summary>
    /// Symbol size, text height and both text options are bound in every drawing mode, while Scaled
    /// and the scale factor are bound only in the drawing mode branch.
    /// </summary>
    protected override void InitializeBindings()
      {
      groupBoxDrawingOptions.Visible = false;

      if (drawingOptionsUserControlModel.SupportsDrawingMode)
        {
        groupBoxDrawingOptions.Visible = true;

        fdcScaled.FieldDefinition = DrawingOptionsEditorModel.BindingFieldDefinitionNamed("Scaled");
        fdcScaled.ComboSelectionCommitted += new ComboSelectionCommittedHandler(Scaled_ValueSet);

        BindHorizontalScaleFactor();
        }

      fdcSymbolSize.FieldDefinition = DrawingOptionsEditorModel.BindingFieldDefinitionNamed("SymbolSizeMultiplier");
      fdcTextHeight.FieldDefinition = DrawingOptionsEditorModel.BindingFieldDefinitionNamed("TextHeightMultiplier");

      fdcAlignTextWithPipes.FieldDefinition = DrawingOptionsEditorModel.BindingFieldDefinitionNamed("AlignTextWithPipes");
      fdcApplyColorCodingToText.FieldDefinition = DrawingOptionsEditorModel.BindingFieldDefinitionNamed("ApplyColorCodingToText");

      fdcApplyColorCodingToText.Visible = true;
      }

    protected override void InitializeEvents()
      {
      base.InitializeEvents();

      m_LengthNumericFormatter.DisplayUnitChanged += new EventHandler(LengthNumericFormatter_DisplayUnitChanged);
      }

    protected override void DisposeEvents()
      {
      base.DisposeEvents();

      // The formatter is null if LoadDrawingOptionsControl never ran. Removing a freshly built
      // delegate works because delegates compare equal by target and method.
      if (!(m_LengthNumericFormatter is null))
        m_LengthNumericFormatter.DisplayUnitChanged -= new EventHandler(LengthNumericFormatter_DisplayUnitChanged);
      }

    protected override void RefreshBoundControls()
      {
      fdcScaled.RefreshControls();

      fdcHorizontalScaleFactor.RefreshControls();
      fdcSymbolSize.RefreshControls();
      fdcTextHeight.RefreshControls();

      fdcAlignTextWithPipes.RefreshControls();

      // The colour coding option is refreshed only while it reports itself visible.
      if (fdcApplyColorCodingToText.Visible)
        fdcApplyColorCodingToText.RefreshControls();
      }

    protected override void InitializeText()
      {
      groupBoxDrawingOptions.Text = TextManager.Current["hdcc.DrawingOptionsControlDrawingScale"];
      groupBoxAnnotationMultipliers.Text = TextManager.Current["hdcc.DrawingOptionsControlAnnotationMultipliers"];
      groupBoxText.Text = TextManager.Current["hdcc.DrawingOptionsControlTextOptions"];
      }

    private void LengthNumericFormatter_DisplayUnitChanged(object sender, EventArgs e)
      {
      // Rebinding comes before the refresh so the scale factor control redraws against the
      // definition for the new unit system.
      BindHorizontalScaleFactor();
      RefreshBoundControls();
      }

    private void BindHorizontalScaleFactor()
      {
      // Looks up the length formatter afresh. A US customary display unit binds "Scale" and any
      // other unit system binds "ScaleSI", so switching from US customary to metric rebinds the
      // control from "Scale" to "ScaleSI".
      if (npm["length"].DisplayUnit.UnitSystem == UnitSystem.UsCustomary)
        fdcHorizontalScaleFactor.FieldDefinition = DrawingOptionsEditorModel.BindingFieldDefinitionNamed("Scale");
      else
        fdcHorizontalScaleFactor.FieldDefinition = DrawingOptionsEditorModel.BindingFieldDefinitionNamed("ScaleSI");
      }

    #region Windows Form Designer generated code
    private void InitializeComponent()
      {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrawingOptionsControl));
        this.fdcHorizontalScaleFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
        this.fdcSymbolSize = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
        this.fdcTextHeight = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
        this.fdcScaled = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
        this.fdcAlignTextWithPipes = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
        this.groupBoxDrawingOptions = new System.Windows.Forms.GroupBox();
        this.groupBoxAnnotationMultipliers = new System.Windows.Forms.GroupBox();
        this.groupBoxText = new System.Windows.Forms.GroupBox();
        this.fdcApplyColorCodingToText = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
        this.groupBoxDrawingOptions.SuspendLayout();
        this.groupBoxAnnotationMultipliers.SuspendLayout();
        this.groupBoxText.SuspendLayout();
        this.SuspendLayout();
        // 
        // fdcHorizontalScaleFactor
        // 
        this.fdcHorizontalScaleFactor.BackColor = System.Drawing.SystemColors.Control;
        this.fdcHorizontalScaleFactor.FieldDefinition = null;
        this.fdcHorizontalScaleFactor.FieldDefinitionName = null;
        this.fdcHorizontalScaleFactor.InputBackColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.fdcHorizontalScaleFactor, "fdcHorizontalScaleFactor");
        this.fdcHorizontalScaleFactor.Name = "fdcHorizontalScaleFactor";
        this.fdcHorizontalScaleFactor.ReadOnlyDelegate = null;
        this.helpProviderSyrofenForm.SetShowHelp(this.fdcHorizontalScaleFactor, ((bool)(resources.GetObject("fdcHorizontalScaleFactor.ShowHelp"))));
        this.fdcHorizontalScaleFactor.StandardCheckBox = false;
        // 
        // fdcSymbolSize
        // 
        this.fdcSymbolSize.BackColor = System.Drawing.SystemColors.Control;
        this.fdcSymbolSize.FieldDefinition = null;
        this.fdcSymbolSize.FieldDefinitionName = null;
        this.fdcSymbolSize.InputBackColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.fdcSymbolSize, "fdcSymbolSize");
        this.fdcSymbolSize.Name = "fdcSymbolSize";
        this.fdcSymbolSize.ReadOnlyDelegate = null;
        this.helpProviderSyrofenForm.SetShowHelp(this.fdcSymbolSize, ((bool)(resources.GetObject("fdcSymbolSize.ShowHelp"))));
        this.fdcSymbolSize.StandardCheckBox = false;
        this.fdcSymbolSize.UnitsContextMenu = false;
        // 
        // fdcTextHeight
        // 
        this.fdcTextHeight.BackColor = System.Drawing.SystemColors.Control;
        this.fdcTextHeight.FieldDefinition = null;
        this.fdcTextHeight.FieldDefinitionName = null;
        this.fdcTextHeight.InputBackColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.fdcTextHeight, "fdcTextHeight");
        this.fdcTextHeight.Name = "fdcTextHeight";
        this.fdcTextHeight.ReadOnlyDelegate = null;
        this.helpProviderSyrofenForm.SetShowHelp(this.fdcTextHeight, ((bool)(resources.GetObject("fdcTextHeight.ShowHelp"))));
        this.fdcTextHeight.StandardCheckBox = false;
        // 
        // fdcScaled
        // 
        this.fdcScaled.BackColor = System.Drawing.SystemColors.Control;
        this.fdcScaled.ExpandInputControlOverUnitLabel = true;
        this.fdcScaled.FieldDefinition = null;
        this.fdcScaled.FieldDefinitionName = null;
        this.fdcScaled.InputBackColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.fdcScaled, "fdcScaled");
        this.fdcScaled.Name = "fdcScaled";
        this.fdcScaled.ReadOnlyDelegate = null;
        this.helpProviderSyrofenForm.SetShowHelp(this.fdcScaled, ((bool)(resources.GetObject("fdcScaled.ShowHelp"))));
        // 
        // fdcAlignTextWithPipes
        // 
        this.fdcAlignTextWithPipes.BackColor = System.Drawing.SystemColors.Control;
        this.fdcAlignTextWithPipes.FieldDefinition = null;
        this.fdcAlignTextWithPipes.FieldDefinitionName = null;
        this.fdcAlignTextWithPipes.InputBackColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.fdcAlignTextWithPipes, "fdcAlignTextWithPipes");
        this.fdcAlignTextWithPipes.Name = "fdcAlignTextWithPipes";
        this.fdcAlignTextWithPipes.ReadOnlyDelegate = null;
        this.helpProviderSyrofenForm.SetShowHelp(this.fdcAlignTextWithPipes, ((bool)(resources.GetObject("fdcAlignTextWithPipes.ShowHelp"))));
        // 
        // groupBoxDrawingOptions
        // 
        this.groupBoxDrawingOptions.Controls.Add(this.fdcScaled);
        this.groupBoxDrawingOptions.Controls.Add(this.fdcHorizontalScaleFactor);
        this.groupBoxDrawingOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
        resources.ApplyResources(this.groupBoxDrawingOptions, "groupBoxDrawingOptions");
        this.groupBoxDrawingOptions.Name = "groupBoxDrawingOptions";
        this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxDrawingOptions, ((bool)(resources.GetObject("groupBoxDrawingOptions.ShowHelp"))));
        this.groupBoxDrawingOptions.TabStop = false;
        // 
        // groupBoxAnnotationMultipliers
        // 
        this.groupBoxAnnotationMultipliers.Controls.Add(this.fdcSymbolSize);
        this.groupBoxAnnotationMultipliers.Controls.Add(this.fdcTextHeight);
        this.groupBoxAnnotationMultipliers.FlatStyle = System.Windows.Forms.FlatStyle.System;
        resources.ApplyResources(this.groupBoxAnnotationMultipliers, "groupBoxAnnotationMultipliers");
        this.groupBoxAnnotationMultipliers.Name = "groupBoxAnnotationMultipliers";
        this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxAnnotationMultipliers, ((bool)(resources.GetObject("groupBoxAnnotationMultipliers.ShowHelp"))));
        this.groupBoxAnnotationMultipliers.TabStop = false;
        // 
        // groupBoxText
        // 
        this.groupBoxText.Controls.Add(this.fdcApplyColorCodingToText);
        this.groupBoxText.Controls.Add(this.fdcAlignTextWithPipes);
        this.groupBoxText.FlatStyle = System.Windows.Forms.FlatStyle.System;
        resources.ApplyResources(this.groupBoxText, "groupBoxText");
        this.groupBoxText.Name = "groupBoxText";
        this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxText, ((bool)(resources.GetObject("groupBoxText.ShowHelp"))));
        this.groupBoxText.TabStop = false;
        // 
        // fdcApplyColorCodingToText
        // 
        this.fdcApplyColorCodingToText.BackColor = System.Drawing.SystemColors.Control;
        this.fdcApplyColorCodingToText.FieldDefinition = null;
        this.fdcApplyColorCodingToText.FieldDefinitionName = null;
        this.fdcApplyColorCodingToText.InputBackColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.fdcApplyColorCodingToText, "fdcApplyColorCodingToText");
        this.fdcApplyColorCodingToText.Name = "fdcApplyColorCodingToText";
        this.fdcApplyColorCodingToText.ReadOnlyDelegate = null;
        this.helpProviderSyrofenForm.SetShowHelp(this.fdcApplyColorCodingToText, ((bool)(resources.GetObject("fdcApplyColorCodingToText.ShowHelp"))));
        // 
        // DrawingOptionsControl
        // 
        this.Controls.Add(this.groupBoxText);
        this.Controls.Add(this.groupBoxAnnotationMultipliers);
        this.Controls.Add(this.groupBoxDrawingOptions);
        this.Name = "DrawingOptionsControl";
        this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
        resources.ApplyResources(this, "$this");
        this.groupBoxDrawingOptions.ResumeLayout(false);
        this.groupBoxAnnotationMultipliers.ResumeLayout(false);
        this.groupBoxText.ResumeLayout(false);
        this.ResumeLayout(false);

      }
    #endregion

    private void Scaled_ValueSet(object sender, ComboSelectionCommittedEventArgs e)
      {
      // A committed Scaled choice can change what the other fields show, so all bound fields are
      // refreshed.
      RefreshBoundControls();
      }

    #region Member Variables
    private DrawingOptionsUserControlModel drawingOptionsUserControlModel;
    private DrawingOptionsEditorModel drawingOptionsEditorModel;

    /// <summary>
    /// Formatters are looked up by quantity name, and only the "length" entry is used here.
    /// </summary>
    private NumericPresentationManager npm;
    private NumericFormatter m_LengthNumericFormatter;

    private FieldDefinitionControl fdcHorizontalScaleFactor;
    private FieldDefinitionControl fdcSymbolSize;
    private FieldDefinitionControl fdcTextHeight;
    private FieldDefinitionControl fdcScaled;
    private FieldDefinitionControl fdcAlignTextWithPipes;
    private GroupBox groupBoxDrawingOptions;
    private GroupBox groupBoxAnnotationMultipliers;
    private GroupBox groupBoxText;
    private FieldDefinitionControl fdcApplyColorCodingToText;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    #endregion
    }
  }
