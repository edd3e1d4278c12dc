namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Forms
  {
  partial class CanvasAnnotationPropertiesElementEditorForm
    {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
      {
      if (disposing && (components != null))
        {
        components.Dispose();
        }
      base.Dispose(disposing);
      }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
      {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanvasAnnotationPropertiesElementEditorForm));
      this.fieldDefinitionControlHorizontalJustification = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlVerticalJustification = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlRotation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlShowLeaderLine = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlShowLeaderArrow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonHelp = new System.Windows.Forms.Button();
      this.fieldDefinitionControlSetAsDefaults = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.groupBoxProperties = new System.Windows.Forms.GroupBox();
      this.groupBoxProperties.SuspendLayout();
      this.SuspendLayout();
      // 
      // fieldDefinitionControlHorizontalJustification
      // 
      resources.ApplyResources(this.fieldDefinitionControlHorizontalJustification, "fieldDefinitionControlHorizontalJustification");
      this.fieldDefinitionControlHorizontalJustification.FieldDefinition = null;
      this.fieldDefinitionControlHorizontalJustification.FieldDefinitionName = null;
      this.fieldDefinitionControlHorizontalJustification.HighReadOnlyColor = false;
      this.fieldDefinitionControlHorizontalJustification.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlHorizontalJustification.Name = "fieldDefinitionControlHorizontalJustification";
      this.fieldDefinitionControlHorizontalJustification.OverrideExtraEdit2Button = false;
      this.fieldDefinitionControlHorizontalJustification.OverrideExtraEditButton = false;
      this.fieldDefinitionControlHorizontalJustification.ReadOnlyDelegate = null;
      this.fieldDefinitionControlHorizontalJustification.StandardCheckBox = false;
      this.fieldDefinitionControlHorizontalJustification.UnitsContextMenu = true;
      // 
      // fieldDefinitionControlVerticalJustification
      // 
      resources.ApplyResources(this.fieldDefinitionControlVerticalJustification, "fieldDefinitionControlVerticalJustification");
      this.fieldDefinitionControlVerticalJustification.FieldDefinition = null;
      this.fieldDefinitionControlVerticalJustification.FieldDefinitionName = null;
      this.fieldDefinitionControlVerticalJustification.HighReadOnlyColor = false;
      this.fieldDefinitionControlVerticalJustification.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlVerticalJustification.Name = "fieldDefinitionControlVerticalJustification";
      this.fieldDefinitionControlVerticalJustification.OverrideExtraEdit2Button = false;
      this.fieldDefinitionControlVerticalJustification.OverrideExtraEditButton = false;
      this.fieldDefinitionControlVerticalJustification.ReadOnlyDelegate = null;
      this.fieldDefinitionControlVerticalJustification.StandardCheckBox = false;
      this.fieldDefinitionControlVerticalJustification.UnitsContextMenu = true;
      // 
      // fieldDefinitionControlRotation
      // 
      resources.ApplyResources(this.fieldDefinitionControlRotation, "fieldDefinitionControlRotation");
      this.fieldDefinitionControlRotation.FieldDefinition = null;
      this.fieldDefinitionControlRotation.FieldDefinitionName = null;
      this.fieldDefinitionControlRotation.HighReadOnlyColor = false;
      this.fieldDefinitionControlRotation.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlRotation.Name = "fieldDefinitionControlRotation";
      this.fieldDefinitionControlRotation.OverrideExtraEdit2Button = false;
      this.fieldDefinitionControlRotation.OverrideExtraEditButton = false;
      this.fieldDefinitionControlRotation.ReadOnlyDelegate = null;
      this.fieldDefinitionControlRotation.StandardCheckBox = false;
      this.fieldDefinitionControlRotation.UnitsContextMenu = true;
      // 
      // fieldDefinitionControlShowLeaderLine
      // 
      resources.ApplyResources(this.fieldDefinitionControlShowLeaderLine, "fieldDefinitionControlShowLeaderLine");
      this.fieldDefinitionControlShowLeaderLine.FieldDefinition = null;
      this.fieldDefinitionControlShowLeaderLine.FieldDefinitionName = null;
      this.fieldDefinitionControlShowLeaderLine.HighReadOnlyColor = false;
      this.fieldDefinitionControlShowLeaderLine.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlShowLeaderLine.Name = "fieldDefinitionControlShowLeaderLine";
      this.fieldDefinitionControlShowLeaderLine.OverrideExtraEdit2Button = false;
      this.fieldDefinitionControlShowLeaderLine.OverrideExtraEditButton = false;
      this.fieldDefinitionControlShowLeaderLine.ReadOnlyDelegate = null;
      this.fieldDefinitionControlShowLeaderLine.StandardCheckBox = true;
      this.fieldDefinitionControlShowLeaderLine.UnitsContextMenu = true;
      // 
      // fieldDefinitionControlShowLeaderArrow
      // 
      resources.ApplyResources(this.fieldDefinitionControlShowLeaderArrow, "fieldDefinitionControlShowLeaderArrow");
      this.fieldDefinitionControlShowLeaderArrow.FieldDefinition = null;
      this.fieldDefinitionControlShowLeaderArrow.FieldDefinitionName = null;
      this.fieldDefinitionControlShowLeaderArrow.HighReadOnlyColor = false;
      this.fieldDefinitionControlShowLeaderArrow.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlShowLeaderArrow.Name = "fieldDefinitionControlShowLeaderArrow";
      this.fieldDefinitionControlShowLeaderArrow.OverrideExtraEdit2Button = false;
      this.fieldDefinitionControlShowLeaderArrow.OverrideExtraEditButton = false;
      this.fieldDefinitionControlShowLeaderArrow.ReadOnlyDelegate = null;
      this.fieldDefinitionControlShowLeaderArrow.StandardCheckBox = true;
      this.fieldDefinitionControlShowLeaderArrow.UnitsContextMenu = true;
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonHelp
      // 
      resources.ApplyResources(this.buttonHelp, "buttonHelp");
      this.buttonHelp.Name = "buttonHelp";
      this.buttonHelp.UseVisualStyleBackColor = true;
      // 
      // fieldDefinitionControlSetAsDefaults
      // 
      resources.ApplyResources(this.fieldDefinitionControlSetAsDefaults, "fieldDefinitionControlSetAsDefaults");
      this.fieldDefinitionControlSetAsDefaults.FieldDefinition = null;
      this.fieldDefinitionControlSetAsDefaults.FieldDefinitionName = null;
      this.fieldDefinitionControlSetAsDefaults.HighReadOnlyColor = false;
      this.fieldDefinitionControlSetAsDefaults.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlSetAsDefaults.Name = "fieldDefinitionControlSetAsDefaults";
      this.fieldDefinitionControlSetAsDefaults.OverrideExtraEdit2Button = false;
      this.fieldDefinitionControlSetAsDefaults.OverrideExtraEditButton = false;
      this.fieldDefinitionControlSetAsDefaults.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSetAsDefaults, ((bool)(resources.GetObject("fieldDefinitionControlSetAsDefaults.ShowHelp"))));
      this.fieldDefinitionControlSetAsDefaults.StandardCheckBox = true;
      this.fieldDefinitionControlSetAsDefaults.UnitsContextMenu = true;
      // 
      // groupBoxProperties
      // 
      this.groupBoxProperties.Controls.Add(this.fieldDefinitionControlShowLeaderArrow);
      this.groupBoxProperties.Controls.Add(this.fieldDefinitionControlShowLeaderLine);
      this.groupBoxProperties.Controls.Add(this.fieldDefinitionControlRotation);
      this.groupBoxProperties.Controls.Add(this.fieldDefinitionControlVerticalJustification);
      this.groupBoxProperties.Controls.Add(this.fieldDefinitionControlHorizontalJustification);
      resources.ApplyResources(this.groupBoxProperties, "groupBoxProperties");
      this.groupBoxProperties.Name = "groupBoxProperties";
      this.groupBoxProperties.TabStop = false;
      // 
      // CanvasAnnotationPropertiesElementEditorForm
      // 
      this.AcceptButton = this.buttonOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.groupBoxProperties);
      this.Controls.Add(this.fieldDefinitionControlSetAsDefaults);
      this.Controls.Add(this.buttonHelp);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CanvasAnnotationPropertiesElementEditorForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.groupBoxProperties.ResumeLayout(false);
      this.ResumeLayout(false);
      }

    #endregion

    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHorizontalJustification;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVerticalJustification;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlRotation;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlShowLeaderLine;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlShowLeaderArrow;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonHelp;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSetAsDefaults;
    private System.Windows.Forms.GroupBox groupBoxProperties;
    }
  }
