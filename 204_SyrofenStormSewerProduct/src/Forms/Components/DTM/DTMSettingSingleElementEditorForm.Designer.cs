using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.StormSewerProduct.Forms.Components.DTM
{
    partial class DTMSettingSingleElementEditorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DTMSettingSingleElementEditorForm ) );
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.fieldDefinitionControlDTMSourceFileName = new FieldDefinitionControl();
            this.fieldDefinitionControlDTMSourceUnit = new FieldDefinitionControl();
            this.fieldDefinitionControlDataSourceType = new FieldDefinitionControl();
            this.groupBoxSourceSetting = new System.Windows.Forms.GroupBox();
            this.groupBoxBoundarySetting = new System.Windows.Forms.GroupBox();
            this.colorPickerControlBoundaryLineColor = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
            this.fieldDefinitionControlBoundaryLineWidth = new FieldDefinitionControl();
            this.fieldDefinitionControlShowContour = new FieldDefinitionControl();
            this.fieldDefinitionControlMajorInverval = new FieldDefinitionControl();
            this.fieldDefinitionControlMinorInverval = new FieldDefinitionControl();
            this.groupBoxContourSetting = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlLinesPerMajorInterval = new FieldDefinitionControl();
            this.colorPickerControlMinorLineColor = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
            this.colorPickerControlMajorLineColor = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
            this.groupBoxTriangleSetting = new System.Windows.Forms.GroupBox();
            this.colorPickerControlTriangleColor = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
            this.fieldDefinitionControlShowTriangles = new FieldDefinitionControl();
            this.fieldDefinitionControlElevationField = new FieldDefinitionControl();
            this.groupBoxSourceSetting.SuspendLayout();
            this.groupBoxBoundarySetting.SuspendLayout();
            this.groupBoxContourSetting.SuspendLayout();
            this.groupBoxTriangleSetting.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            resources.ApplyResources( this.buttonHelp, "buttonHelp" );
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp( this.buttonHelp, ( ( bool )( resources.GetObject( "buttonHelp.ShowHelp" ) ) ) );
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // buttonClose
            // 
            resources.ApplyResources( this.buttonClose, "buttonClose" );
            this.buttonClose.Name = "buttonClose";
            this.helpProviderSyrofenForm.SetShowHelp( this.buttonClose, ( ( bool )( resources.GetObject( "buttonClose.ShowHelp" ) ) ) );
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler( this.buttonClose_Click );
            // 
            // buttonCancel
            // 
            resources.ApplyResources( this.buttonCancel, "buttonCancel" );
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp( this.buttonCancel, ( ( bool )( resources.GetObject( "buttonCancel.ShowHelp" ) ) ) );
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
            // 
            // fieldDefinitionControlDTMSourceFileName
            // 
            this.fieldDefinitionControlDTMSourceFileName.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlDTMSourceFileName.ControlWidthPercent = 70;
            this.fieldDefinitionControlDTMSourceFileName.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlDTMSourceFileName.FieldDefinition = null;
            this.fieldDefinitionControlDTMSourceFileName.FieldDefinitionName = null;
            this.fieldDefinitionControlDTMSourceFileName.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlDTMSourceFileName.LabelWidthPercent = 30;
            resources.ApplyResources( this.fieldDefinitionControlDTMSourceFileName, "fieldDefinitionControlDTMSourceFileName" );
            this.fieldDefinitionControlDTMSourceFileName.ManualSizing = true;
            this.fieldDefinitionControlDTMSourceFileName.Name = "fieldDefinitionControlDTMSourceFileName";
            this.fieldDefinitionControlDTMSourceFileName.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlDTMSourceFileName, ( ( bool )( resources.GetObject( "fieldDefinitionControlDTMSourceFileName.ShowHelp" ) ) ) );
            this.fieldDefinitionControlDTMSourceFileName.SupportsTooltips = false;
            this.fieldDefinitionControlDTMSourceFileName.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDTMSourceFileName.UnitWidth = 0;
            this.fieldDefinitionControlDTMSourceFileName.UseDropdownButton = false;
            this.fieldDefinitionControlDTMSourceFileName.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlDTMSourceUnit
            // 
            this.fieldDefinitionControlDTMSourceUnit.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlDTMSourceUnit.ControlWidthPercent = 70;
            this.fieldDefinitionControlDTMSourceUnit.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlDTMSourceUnit.FieldDefinition = null;
            this.fieldDefinitionControlDTMSourceUnit.FieldDefinitionName = null;
            this.fieldDefinitionControlDTMSourceUnit.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlDTMSourceUnit.LabelWidthPercent = 30;
            resources.ApplyResources( this.fieldDefinitionControlDTMSourceUnit, "fieldDefinitionControlDTMSourceUnit" );
            this.fieldDefinitionControlDTMSourceUnit.ManualSizing = true;
            this.fieldDefinitionControlDTMSourceUnit.Name = "fieldDefinitionControlDTMSourceUnit";
            this.fieldDefinitionControlDTMSourceUnit.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlDTMSourceUnit, ( ( bool )( resources.GetObject( "fieldDefinitionControlDTMSourceUnit.ShowHelp" ) ) ) );
            this.fieldDefinitionControlDTMSourceUnit.SupportsTooltips = false;
            this.fieldDefinitionControlDTMSourceUnit.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDTMSourceUnit.UnitWidth = 0;
            this.fieldDefinitionControlDTMSourceUnit.UseDropdownButton = false;
            this.fieldDefinitionControlDTMSourceUnit.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlDataSourceType
            // 
            this.fieldDefinitionControlDataSourceType.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlDataSourceType.ControlWidthPercent = 70;
            this.fieldDefinitionControlDataSourceType.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlDataSourceType.FieldDefinition = null;
            this.fieldDefinitionControlDataSourceType.FieldDefinitionName = null;
            this.fieldDefinitionControlDataSourceType.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlDataSourceType.LabelWidthPercent = 30;
            resources.ApplyResources( this.fieldDefinitionControlDataSourceType, "fieldDefinitionControlDataSourceType" );
            this.fieldDefinitionControlDataSourceType.ManualSizing = true;
            this.fieldDefinitionControlDataSourceType.Name = "fieldDefinitionControlDataSourceType";
            this.fieldDefinitionControlDataSourceType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlDataSourceType, ( ( bool )( resources.GetObject( "fieldDefinitionControlDataSourceType.ShowHelp" ) ) ) );
            this.fieldDefinitionControlDataSourceType.SupportsTooltips = false;
            this.fieldDefinitionControlDataSourceType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDataSourceType.UnitWidth = 0;
            this.fieldDefinitionControlDataSourceType.UseDropdownButton = false;
            this.fieldDefinitionControlDataSourceType.UseExtraEditButton2 = false;
            this.fieldDefinitionControlDataSourceType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler( this.fieldDefinitionControlDataSourceType_ComboSelectionCommitted );
            // 
            // groupBoxSourceSetting
            // 
            this.groupBoxSourceSetting.Controls.Add( this.fieldDefinitionControlDTMSourceFileName );
            this.groupBoxSourceSetting.Controls.Add( this.fieldDefinitionControlDTMSourceUnit );
            this.groupBoxSourceSetting.Controls.Add( this.fieldDefinitionControlDataSourceType );
            resources.ApplyResources( this.groupBoxSourceSetting, "groupBoxSourceSetting" );
            this.groupBoxSourceSetting.Name = "groupBoxSourceSetting";
            this.groupBoxSourceSetting.TabStop = false;
            // 
            // groupBoxBoundarySetting
            // 
            this.groupBoxBoundarySetting.Controls.Add( this.colorPickerControlBoundaryLineColor );
            this.groupBoxBoundarySetting.Controls.Add( this.fieldDefinitionControlBoundaryLineWidth );
            resources.ApplyResources( this.groupBoxBoundarySetting, "groupBoxBoundarySetting" );
            this.groupBoxBoundarySetting.Name = "groupBoxBoundarySetting";
            this.groupBoxBoundarySetting.TabStop = false;
            // 
            // colorPickerControlBoundaryLineColor
            // 
            this.colorPickerControlBoundaryLineColor.BackColor = System.Drawing.SystemColors.Control;
            this.colorPickerControlBoundaryLineColor.FieldDefinition = null;
            resources.ApplyResources( this.colorPickerControlBoundaryLineColor, "colorPickerControlBoundaryLineColor" );
            this.colorPickerControlBoundaryLineColor.Name = "colorPickerControlBoundaryLineColor";
            this.helpProviderSyrofenForm.SetShowHelp( this.colorPickerControlBoundaryLineColor, ( ( bool )( resources.GetObject( "colorPickerControlBoundaryLineColor.ShowHelp" ) ) ) );
            // 
            // fieldDefinitionControlBoundaryLineWidth
            // 
            this.fieldDefinitionControlBoundaryLineWidth.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlBoundaryLineWidth.ControlWidthPercent = 38;
            this.fieldDefinitionControlBoundaryLineWidth.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlBoundaryLineWidth.FieldDefinition = null;
            this.fieldDefinitionControlBoundaryLineWidth.FieldDefinitionName = null;
            this.fieldDefinitionControlBoundaryLineWidth.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlBoundaryLineWidth.LabelWidthPercent = 62;
            resources.ApplyResources( this.fieldDefinitionControlBoundaryLineWidth, "fieldDefinitionControlBoundaryLineWidth" );
            this.fieldDefinitionControlBoundaryLineWidth.ManualSizing = true;
            this.fieldDefinitionControlBoundaryLineWidth.Name = "fieldDefinitionControlBoundaryLineWidth";
            this.fieldDefinitionControlBoundaryLineWidth.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlBoundaryLineWidth, ( ( bool )( resources.GetObject( "fieldDefinitionControlBoundaryLineWidth.ShowHelp" ) ) ) );
            this.fieldDefinitionControlBoundaryLineWidth.SupportsTooltips = false;
            this.fieldDefinitionControlBoundaryLineWidth.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlBoundaryLineWidth.UnitWidth = 15;
            this.fieldDefinitionControlBoundaryLineWidth.UseDropdownButton = false;
            this.fieldDefinitionControlBoundaryLineWidth.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlShowContour
            // 
            this.fieldDefinitionControlShowContour.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlShowContour.FieldDefinition = null;
            this.fieldDefinitionControlShowContour.FieldDefinitionName = null;
            this.fieldDefinitionControlShowContour.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources( this.fieldDefinitionControlShowContour, "fieldDefinitionControlShowContour" );
            this.fieldDefinitionControlShowContour.Name = "fieldDefinitionControlShowContour";
            this.fieldDefinitionControlShowContour.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlShowContour, ( ( bool )( resources.GetObject( "fieldDefinitionControlShowContour.ShowHelp" ) ) ) );
            this.fieldDefinitionControlShowContour.SupportsTooltips = false;
            this.fieldDefinitionControlShowContour.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlShowContour.UseDropdownButton = false;
            this.fieldDefinitionControlShowContour.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlMajorInverval
            // 
            this.fieldDefinitionControlMajorInverval.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlMajorInverval.ControlWidthPercent = 50;
            this.fieldDefinitionControlMajorInverval.FieldDefinition = null;
            this.fieldDefinitionControlMajorInverval.FieldDefinitionName = null;
            this.fieldDefinitionControlMajorInverval.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlMajorInverval.LabelWidthPercent = 50;
            resources.ApplyResources( this.fieldDefinitionControlMajorInverval, "fieldDefinitionControlMajorInverval" );
            this.fieldDefinitionControlMajorInverval.ManualSizing = true;
            this.fieldDefinitionControlMajorInverval.Name = "fieldDefinitionControlMajorInverval";
            this.fieldDefinitionControlMajorInverval.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlMajorInverval, ( ( bool )( resources.GetObject( "fieldDefinitionControlMajorInverval.ShowHelp" ) ) ) );
            this.fieldDefinitionControlMajorInverval.SupportsTooltips = false;
            this.fieldDefinitionControlMajorInverval.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMajorInverval.UnitWidth = 40;
            this.fieldDefinitionControlMajorInverval.UseDropdownButton = false;
            this.fieldDefinitionControlMajorInverval.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlMinorInverval
            // 
            this.fieldDefinitionControlMinorInverval.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlMinorInverval.ControlWidthPercent = 50;
            this.fieldDefinitionControlMinorInverval.FieldDefinition = null;
            this.fieldDefinitionControlMinorInverval.FieldDefinitionName = null;
            this.fieldDefinitionControlMinorInverval.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlMinorInverval.LabelWidthPercent = 50;
            resources.ApplyResources( this.fieldDefinitionControlMinorInverval, "fieldDefinitionControlMinorInverval" );
            this.fieldDefinitionControlMinorInverval.ManualSizing = true;
            this.fieldDefinitionControlMinorInverval.Name = "fieldDefinitionControlMinorInverval";
            this.fieldDefinitionControlMinorInverval.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlMinorInverval, ( ( bool )( resources.GetObject( "fieldDefinitionControlMinorInverval.ShowHelp" ) ) ) );
            this.fieldDefinitionControlMinorInverval.SupportsTooltips = false;
            this.fieldDefinitionControlMinorInverval.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMinorInverval.UnitWidth = 40;
            this.fieldDefinitionControlMinorInverval.UseDropdownButton = false;
            this.fieldDefinitionControlMinorInverval.UseExtraEditButton2 = false;
            // 
            // groupBoxContourSetting
            // 
            this.groupBoxContourSetting.Controls.Add( this.fieldDefinitionControlLinesPerMajorInterval );
            this.groupBoxContourSetting.Controls.Add( this.colorPickerControlMinorLineColor );
            this.groupBoxContourSetting.Controls.Add( this.colorPickerControlMajorLineColor );
            this.groupBoxContourSetting.Controls.Add( this.fieldDefinitionControlMinorInverval );
            this.groupBoxContourSetting.Controls.Add( this.fieldDefinitionControlMajorInverval );
            resources.ApplyResources( this.groupBoxContourSetting, "groupBoxContourSetting" );
            this.groupBoxContourSetting.Name = "groupBoxContourSetting";
            this.helpProviderSyrofenForm.SetShowHelp( this.groupBoxContourSetting, ( ( bool )( resources.GetObject( "groupBoxContourSetting.ShowHelp" ) ) ) );
            this.groupBoxContourSetting.TabStop = false;
            // 
            // fieldDefinitionControlLinesPerMajorInterval
            // 
            this.fieldDefinitionControlLinesPerMajorInterval.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlLinesPerMajorInterval.ControlWidthPercent = 50;
            this.fieldDefinitionControlLinesPerMajorInterval.FieldDefinition = null;
            this.fieldDefinitionControlLinesPerMajorInterval.FieldDefinitionName = null;
            this.fieldDefinitionControlLinesPerMajorInterval.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlLinesPerMajorInterval.LabelWidthPercent = 50;
            resources.ApplyResources( this.fieldDefinitionControlLinesPerMajorInterval, "fieldDefinitionControlLinesPerMajorInterval" );
            this.fieldDefinitionControlLinesPerMajorInterval.ManualSizing = true;
            this.fieldDefinitionControlLinesPerMajorInterval.Name = "fieldDefinitionControlLinesPerMajorInterval";
            this.fieldDefinitionControlLinesPerMajorInterval.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlLinesPerMajorInterval, ( ( bool )( resources.GetObject( "fieldDefinitionControlLinesPerMajorInterval.ShowHelp" ) ) ) );
            this.fieldDefinitionControlLinesPerMajorInterval.SupportsTooltips = false;
            this.fieldDefinitionControlLinesPerMajorInterval.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlLinesPerMajorInterval.UnitsContextMenu = false;
            this.fieldDefinitionControlLinesPerMajorInterval.UnitWidth = 40;
            this.fieldDefinitionControlLinesPerMajorInterval.UseDropdownButton = false;
            this.fieldDefinitionControlLinesPerMajorInterval.UseExtraEditButton2 = false;
            // 
            // colorPickerControlMinorLineColor
            // 
            this.colorPickerControlMinorLineColor.BackColor = System.Drawing.SystemColors.Control;
            this.colorPickerControlMinorLineColor.FieldDefinition = null;
            resources.ApplyResources( this.colorPickerControlMinorLineColor, "colorPickerControlMinorLineColor" );
            this.colorPickerControlMinorLineColor.Name = "colorPickerControlMinorLineColor";
            this.helpProviderSyrofenForm.SetShowHelp( this.colorPickerControlMinorLineColor, ( ( bool )( resources.GetObject( "colorPickerControlMinorLineColor.ShowHelp" ) ) ) );
            // 
            // colorPickerControlMajorLineColor
            // 
            this.colorPickerControlMajorLineColor.BackColor = System.Drawing.SystemColors.Control;
            this.colorPickerControlMajorLineColor.FieldDefinition = null;
            resources.ApplyResources( this.colorPickerControlMajorLineColor, "colorPickerControlMajorLineColor" );
            this.colorPickerControlMajorLineColor.Name = "colorPickerControlMajorLineColor";
            this.helpProviderSyrofenForm.SetShowHelp( this.colorPickerControlMajorLineColor, ( ( bool )( resources.GetObject( "colorPickerControlMajorLineColor.ShowHelp" ) ) ) );
            // 
            // groupBoxTriangleSetting
            // 
            this.groupBoxTriangleSetting.Controls.Add( this.colorPickerControlTriangleColor );
            this.groupBoxTriangleSetting.Controls.Add( this.fieldDefinitionControlShowTriangles );
            resources.ApplyResources( this.groupBoxTriangleSetting, "groupBoxTriangleSetting" );
            this.groupBoxTriangleSetting.Name = "groupBoxTriangleSetting";
            this.helpProviderSyrofenForm.SetShowHelp( this.groupBoxTriangleSetting, ( ( bool )( resources.GetObject( "groupBoxTriangleSetting.ShowHelp" ) ) ) );
            this.groupBoxTriangleSetting.TabStop = false;
            // 
            // colorPickerControlTriangleColor
            // 
            this.colorPickerControlTriangleColor.BackColor = System.Drawing.SystemColors.Control;
            this.colorPickerControlTriangleColor.FieldDefinition = null;
            resources.ApplyResources( this.colorPickerControlTriangleColor, "colorPickerControlTriangleColor" );
            this.colorPickerControlTriangleColor.Name = "colorPickerControlTriangleColor";
            this.helpProviderSyrofenForm.SetShowHelp( this.colorPickerControlTriangleColor, ( ( bool )( resources.GetObject( "colorPickerControlTriangleColor.ShowHelp" ) ) ) );
            // 
            // fieldDefinitionControlShowTriangles
            // 
            this.fieldDefinitionControlShowTriangles.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlShowTriangles.ControlWidthPercent = 48;
            this.fieldDefinitionControlShowTriangles.FieldDefinition = null;
            this.fieldDefinitionControlShowTriangles.FieldDefinitionName = null;
            this.fieldDefinitionControlShowTriangles.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlShowTriangles.LabelWidthPercent = 52;
            resources.ApplyResources( this.fieldDefinitionControlShowTriangles, "fieldDefinitionControlShowTriangles" );
            this.fieldDefinitionControlShowTriangles.ManualSizing = true;
            this.fieldDefinitionControlShowTriangles.Name = "fieldDefinitionControlShowTriangles";
            this.fieldDefinitionControlShowTriangles.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlShowTriangles, ( ( bool )( resources.GetObject( "fieldDefinitionControlShowTriangles.ShowHelp" ) ) ) );
            this.fieldDefinitionControlShowTriangles.SupportsTooltips = false;
            this.fieldDefinitionControlShowTriangles.TabStop = false;
            this.fieldDefinitionControlShowTriangles.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlShowTriangles.UnitWidth = 0;
            this.fieldDefinitionControlShowTriangles.UseDropdownButton = false;
            this.fieldDefinitionControlShowTriangles.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlElevationField
            // 
            this.fieldDefinitionControlElevationField.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlElevationField.ControlWidthPercent = 70;
            this.fieldDefinitionControlElevationField.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlElevationField.FieldDefinition = null;
            this.fieldDefinitionControlElevationField.FieldDefinitionName = null;
            this.fieldDefinitionControlElevationField.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlElevationField.LabelWidthPercent = 30;
            resources.ApplyResources( this.fieldDefinitionControlElevationField, "fieldDefinitionControlElevationField" );
            this.fieldDefinitionControlElevationField.ManualSizing = true;
            this.fieldDefinitionControlElevationField.Name = "fieldDefinitionControlElevationField";
            this.fieldDefinitionControlElevationField.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControlElevationField, ( ( bool )( resources.GetObject( "fieldDefinitionControlElevationField.ShowHelp" ) ) ) );
            this.fieldDefinitionControlElevationField.SupportsTooltips = false;
            this.fieldDefinitionControlElevationField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlElevationField.UnitWidth = 0;
            this.fieldDefinitionControlElevationField.UseDropdownButton = false;
            this.fieldDefinitionControlElevationField.UseExtraEditButton2 = false;
            // 
            // DTMSettingSingleElementEditorForm
            // 
            this.AcceptButton = this.buttonClose;
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add( this.fieldDefinitionControlElevationField );
            this.Controls.Add( this.fieldDefinitionControlShowContour );
            this.Controls.Add( this.groupBoxContourSetting );
            this.Controls.Add( this.groupBoxBoundarySetting );
            this.Controls.Add( this.groupBoxSourceSetting );
            this.Controls.Add( this.buttonCancel );
            this.Controls.Add( this.buttonHelp );
            this.Controls.Add( this.buttonClose );
            this.Controls.Add( this.groupBoxTriangleSetting );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DTMSettingSingleElementEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp( this, ( ( bool )( resources.GetObject( "$this.ShowHelp" ) ) ) );
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.DTMSingleElementEditorForm_FormClosed );
            this.groupBoxSourceSetting.ResumeLayout( false );
            this.groupBoxBoundarySetting.ResumeLayout( false );
            this.groupBoxContourSetting.ResumeLayout( false );
            this.groupBoxTriangleSetting.ResumeLayout( false );
            this.ResumeLayout( false );

        }

        #endregion

        private FieldDefinitionControl fieldDefinitionControlDTMSourceFileName;

        private FieldDefinitionControl fieldDefinitionControlDTMSourceUnit;

        private FieldDefinitionControl fieldDefinitionControlDataSourceType;


        private System.Windows.Forms.GroupBox groupBoxSourceSetting;
        private System.Windows.Forms.GroupBox groupBoxBoundarySetting;
        private FieldDefinitionControl fieldDefinitionControlBoundaryLineWidth;
        protected Framework.Windows.Forms.Components.ColorPickerControl colorPickerControlBoundaryLineColor;
        private FieldDefinitionControl fieldDefinitionControlShowContour;
        private FieldDefinitionControl fieldDefinitionControlMajorInverval;
        private FieldDefinitionControl fieldDefinitionControlMinorInverval;
        private System.Windows.Forms.GroupBox groupBoxContourSetting;
        protected Framework.Windows.Forms.Components.ColorPickerControl colorPickerControlMinorLineColor;
        protected Framework.Windows.Forms.Components.ColorPickerControl colorPickerControlMajorLineColor;

        private System.Windows.Forms.GroupBox groupBoxTriangleSetting;
        protected Framework.Windows.Forms.Components.ColorPickerControl colorPickerControlTriangleColor;
        private FieldDefinitionControl fieldDefinitionControlShowTriangles;
        private System.Windows.Forms.Button buttonHelp;
        private FieldDefinitionControl fieldDefinitionControlLinesPerMajorInterval;
        private FieldDefinitionControl fieldDefinitionControlElevationField;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonCancel;
    
    }
}
