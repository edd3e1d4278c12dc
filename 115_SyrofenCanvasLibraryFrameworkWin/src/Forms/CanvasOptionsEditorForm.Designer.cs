namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Forms
{
    partial class CanvasOptionsEditorForm
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanvasOptionsEditorForm));
            this.flexGridControlLayers = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.fieldDefinitionControlHorizMetricScale = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlOptions = new System.Windows.Forms.TabControl();
            this.tabPageAxis = new System.Windows.Forms.TabPage();
            this.groupBoxVerticalAxis = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlVertMetricIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlVertUSIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlVertMaximum = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlVertMinimum = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlVertAutomaticScaling = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlAxisLabeling = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlVertMetricScale = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlVertUSScale = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxHorizontalAxis = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlHorizMetricIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHorizUSIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHorizMaximum = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHorizMinimum = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHorizAutomaticScaling = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHorizDirection = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHorizUSScale = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageDrawing = new System.Windows.Forms.TabPage();
            this.groupBoxLineWidths = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlGroundElevationLineWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlEnergyGradeLineWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlStructureLineWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHydraulicGradeLineWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxAnnotationMultiplier = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlTextHeight = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTextMultiplier = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageLayers = new System.Windows.Forms.TabPage();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.tabControlOptions.SuspendLayout();
            this.tabPageAxis.SuspendLayout();
            this.groupBoxVerticalAxis.SuspendLayout();
            this.groupBoxHorizontalAxis.SuspendLayout();
            this.tabPageDrawing.SuspendLayout();
            this.groupBoxLineWidths.SuspendLayout();
            this.groupBoxAnnotationMultiplier.SuspendLayout();
            this.tabPageLayers.SuspendLayout();
            this.SuspendLayout();
            // 
            // flexGridControlLayers
            // 
            this.flexGridControlLayers.AllowGlobalEdit = true;
            this.flexGridControlLayers.AllowQueryBasedFiltering = false;
            this.flexGridControlLayers.ApplicationModel = null;
            resources.ApplyResources(this.flexGridControlLayers, "flexGridControlLayers");
            this.flexGridControlLayers.Name = "flexGridControlLayers";
            this.flexGridControlLayers.RefreshAfterGlobalEdit = false;
            this.flexGridControlLayers.TableModel = null;
            // 
            // fieldDefinitionControlHorizMetricScale
            // 
            this.fieldDefinitionControlHorizMetricScale.FieldDefinition = null;
            this.fieldDefinitionControlHorizMetricScale.FieldDefinitionName = null;
            this.fieldDefinitionControlHorizMetricScale.HighReadOnlyColor = false;
            this.fieldDefinitionControlHorizMetricScale.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlHorizMetricScale, "fieldDefinitionControlHorizMetricScale");
            this.fieldDefinitionControlHorizMetricScale.Name = "fieldDefinitionControlHorizMetricScale";
            this.fieldDefinitionControlHorizMetricScale.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlHorizMetricScale.OverrideExtraEditButton = false;
            this.fieldDefinitionControlHorizMetricScale.ReadOnlyDelegate = null;
            this.fieldDefinitionControlHorizMetricScale.StandardCheckBox = false;
            this.fieldDefinitionControlHorizMetricScale.UnitsContextMenu = true;
            // 
            // tabControlOptions
            // 
            resources.ApplyResources(this.tabControlOptions, "tabControlOptions");
            this.tabControlOptions.Controls.Add(this.tabPageAxis);
            this.tabControlOptions.Controls.Add(this.tabPageDrawing);
            this.tabControlOptions.Controls.Add(this.tabPageLayers);
            this.tabControlOptions.Name = "tabControlOptions";
            this.tabControlOptions.SelectedIndex = 0;
            // 
            // tabPageAxis
            // 
            this.tabPageAxis.Controls.Add(this.groupBoxVerticalAxis);
            this.tabPageAxis.Controls.Add(this.groupBoxHorizontalAxis);
            resources.ApplyResources(this.tabPageAxis, "tabPageAxis");
            this.tabPageAxis.Name = "tabPageAxis";
            // 
            // groupBoxVerticalAxis
            // 
            this.groupBoxVerticalAxis.Controls.Add(this.fieldDefinitionControlVertMetricIncrement);
            this.groupBoxVerticalAxis.Controls.Add(this.fieldDefinitionControlVertUSIncrement);
            this.groupBoxVerticalAxis.Controls.Add(this.fieldDefinitionControlVertMaximum);
            this.groupBoxVerticalAxis.Controls.Add(this.fieldDefinitionControlVertMinimum);
            this.groupBoxVerticalAxis.Controls.Add(this.fieldDefinitionControlVertAutomaticScaling);
            this.groupBoxVerticalAxis.Controls.Add(this.fieldDefinitionControlAxisLabeling);
            this.groupBoxVerticalAxis.Controls.Add(this.fieldDefinitionControlVertMetricScale);
            this.groupBoxVerticalAxis.Controls.Add(this.fieldDefinitionControlVertUSScale);
            resources.ApplyResources(this.groupBoxVerticalAxis, "groupBoxVerticalAxis");
            this.groupBoxVerticalAxis.Name = "groupBoxVerticalAxis";
            this.groupBoxVerticalAxis.TabStop = false;
            // 
            // fieldDefinitionControlVertMetricIncrement
            // 
            this.fieldDefinitionControlVertMetricIncrement.FieldDefinition = null;
            this.fieldDefinitionControlVertMetricIncrement.FieldDefinitionName = null;
            this.fieldDefinitionControlVertMetricIncrement.HighReadOnlyColor = false;
            this.fieldDefinitionControlVertMetricIncrement.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlVertMetricIncrement, "fieldDefinitionControlVertMetricIncrement");
            this.fieldDefinitionControlVertMetricIncrement.Name = "fieldDefinitionControlVertMetricIncrement";
            this.fieldDefinitionControlVertMetricIncrement.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlVertMetricIncrement.OverrideExtraEditButton = false;
            this.fieldDefinitionControlVertMetricIncrement.ReadOnlyDelegate = null;
            this.fieldDefinitionControlVertMetricIncrement.StandardCheckBox = false;
            this.fieldDefinitionControlVertMetricIncrement.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlVertUSIncrement
            // 
            this.fieldDefinitionControlVertUSIncrement.FieldDefinition = null;
            this.fieldDefinitionControlVertUSIncrement.FieldDefinitionName = null;
            this.fieldDefinitionControlVertUSIncrement.HighReadOnlyColor = false;
            this.fieldDefinitionControlVertUSIncrement.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlVertUSIncrement, "fieldDefinitionControlVertUSIncrement");
            this.fieldDefinitionControlVertUSIncrement.Name = "fieldDefinitionControlVertUSIncrement";
            this.fieldDefinitionControlVertUSIncrement.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlVertUSIncrement.OverrideExtraEditButton = false;
            this.fieldDefinitionControlVertUSIncrement.ReadOnlyDelegate = null;
            this.fieldDefinitionControlVertUSIncrement.StandardCheckBox = false;
            this.fieldDefinitionControlVertUSIncrement.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlVertMaximum
            // 
            this.fieldDefinitionControlVertMaximum.FieldDefinition = null;
            this.fieldDefinitionControlVertMaximum.FieldDefinitionName = null;
            this.fieldDefinitionControlVertMaximum.HighReadOnlyColor = false;
            this.fieldDefinitionControlVertMaximum.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlVertMaximum, "fieldDefinitionControlVertMaximum");
            this.fieldDefinitionControlVertMaximum.Name = "fieldDefinitionControlVertMaximum";
            this.fieldDefinitionControlVertMaximum.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlVertMaximum.OverrideExtraEditButton = false;
            this.fieldDefinitionControlVertMaximum.ReadOnlyDelegate = null;
            this.fieldDefinitionControlVertMaximum.StandardCheckBox = false;
            this.fieldDefinitionControlVertMaximum.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlVertMinimum
            // 
            this.fieldDefinitionControlVertMinimum.FieldDefinition = null;
            this.fieldDefinitionControlVertMinimum.FieldDefinitionName = null;
            this.fieldDefinitionControlVertMinimum.HighReadOnlyColor = false;
            this.fieldDefinitionControlVertMinimum.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlVertMinimum, "fieldDefinitionControlVertMinimum");
            this.fieldDefinitionControlVertMinimum.Name = "fieldDefinitionControlVertMinimum";
            this.fieldDefinitionControlVertMinimum.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlVertMinimum.OverrideExtraEditButton = false;
            this.fieldDefinitionControlVertMinimum.ReadOnlyDelegate = null;
            this.fieldDefinitionControlVertMinimum.StandardCheckBox = false;
            this.fieldDefinitionControlVertMinimum.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlVertAutomaticScaling
            // 
            this.fieldDefinitionControlVertAutomaticScaling.FieldDefinition = null;
            this.fieldDefinitionControlVertAutomaticScaling.FieldDefinitionName = null;
            this.fieldDefinitionControlVertAutomaticScaling.HighReadOnlyColor = false;
            this.fieldDefinitionControlVertAutomaticScaling.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlVertAutomaticScaling, "fieldDefinitionControlVertAutomaticScaling");
            this.fieldDefinitionControlVertAutomaticScaling.Name = "fieldDefinitionControlVertAutomaticScaling";
            this.fieldDefinitionControlVertAutomaticScaling.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlVertAutomaticScaling.OverrideExtraEditButton = false;
            this.fieldDefinitionControlVertAutomaticScaling.ReadOnlyDelegate = null;
            this.fieldDefinitionControlVertAutomaticScaling.StandardCheckBox = true;
            this.fieldDefinitionControlVertAutomaticScaling.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlAxisLabeling
            // 
            this.fieldDefinitionControlAxisLabeling.FieldDefinition = null;
            this.fieldDefinitionControlAxisLabeling.FieldDefinitionName = null;
            this.fieldDefinitionControlAxisLabeling.HighReadOnlyColor = false;
            this.fieldDefinitionControlAxisLabeling.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlAxisLabeling, "fieldDefinitionControlAxisLabeling");
            this.fieldDefinitionControlAxisLabeling.Name = "fieldDefinitionControlAxisLabeling";
            this.fieldDefinitionControlAxisLabeling.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlAxisLabeling.OverrideExtraEditButton = false;
            this.fieldDefinitionControlAxisLabeling.ReadOnlyDelegate = null;
            this.fieldDefinitionControlAxisLabeling.StandardCheckBox = false;
            this.fieldDefinitionControlAxisLabeling.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlVertMetricScale
            // 
            this.fieldDefinitionControlVertMetricScale.FieldDefinition = null;
            this.fieldDefinitionControlVertMetricScale.FieldDefinitionName = null;
            this.fieldDefinitionControlVertMetricScale.HighReadOnlyColor = false;
            this.fieldDefinitionControlVertMetricScale.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlVertMetricScale, "fieldDefinitionControlVertMetricScale");
            this.fieldDefinitionControlVertMetricScale.Name = "fieldDefinitionControlVertMetricScale";
            this.fieldDefinitionControlVertMetricScale.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlVertMetricScale.OverrideExtraEditButton = false;
            this.fieldDefinitionControlVertMetricScale.ReadOnlyDelegate = null;
            this.fieldDefinitionControlVertMetricScale.StandardCheckBox = false;
            this.fieldDefinitionControlVertMetricScale.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlVertUSScale
            // 
            this.fieldDefinitionControlVertUSScale.FieldDefinition = null;
            this.fieldDefinitionControlVertUSScale.FieldDefinitionName = null;
            this.fieldDefinitionControlVertUSScale.HighReadOnlyColor = false;
            this.fieldDefinitionControlVertUSScale.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlVertUSScale, "fieldDefinitionControlVertUSScale");
            this.fieldDefinitionControlVertUSScale.Name = "fieldDefinitionControlVertUSScale";
            this.fieldDefinitionControlVertUSScale.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlVertUSScale.OverrideExtraEditButton = false;
            this.fieldDefinitionControlVertUSScale.ReadOnlyDelegate = null;
            this.fieldDefinitionControlVertUSScale.StandardCheckBox = false;
            this.fieldDefinitionControlVertUSScale.UnitsContextMenu = true;
            // 
            // groupBoxHorizontalAxis
            // 
            this.groupBoxHorizontalAxis.Controls.Add(this.fieldDefinitionControlHorizMetricIncrement);
            this.groupBoxHorizontalAxis.Controls.Add(this.fieldDefinitionControlHorizUSIncrement);
            this.groupBoxHorizontalAxis.Controls.Add(this.fieldDefinitionControlHorizMaximum);
            this.groupBoxHorizontalAxis.Controls.Add(this.fieldDefinitionControlHorizMinimum);
            this.groupBoxHorizontalAxis.Controls.Add(this.fieldDefinitionControlHorizAutomaticScaling);
            this.groupBoxHorizontalAxis.Controls.Add(this.fieldDefinitionControlHorizDirection);
            this.groupBoxHorizontalAxis.Controls.Add(this.fieldDefinitionControlHorizMetricScale);
            this.groupBoxHorizontalAxis.Controls.Add(this.fieldDefinitionControlHorizUSScale);
            resources.ApplyResources(this.groupBoxHorizontalAxis, "groupBoxHorizontalAxis");
            this.groupBoxHorizontalAxis.Name = "groupBoxHorizontalAxis";
            this.groupBoxHorizontalAxis.TabStop = false;
            // 
            // fieldDefinitionControlHorizMetricIncrement
            // 
            this.fieldDefinitionControlHorizMetricIncrement.FieldDefinition = null;
            this.fieldDefinitionControlHorizMetricIncrement.FieldDefinitionName = null;
            this.fieldDefinitionControlHorizMetricIncrement.HighReadOnlyColor = false;
            this.fieldDefinitionControlHorizMetricIncrement.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlHorizMetricIncrement, "fieldDefinitionControlHorizMetricIncrement");
            this.fieldDefinitionControlHorizMetricIncrement.Name = "fieldDefinitionControlHorizMetricIncrement";
            this.fieldDefinitionControlHorizMetricIncrement.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlHorizMetricIncrement.OverrideExtraEditButton = false;
            this.fieldDefinitionControlHorizMetricIncrement.ReadOnlyDelegate = null;
            this.fieldDefinitionControlHorizMetricIncrement.StandardCheckBox = false;
            this.fieldDefinitionControlHorizMetricIncrement.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlHorizUSIncrement
            // 
            this.fieldDefinitionControlHorizUSIncrement.FieldDefinition = null;
            this.fieldDefinitionControlHorizUSIncrement.FieldDefinitionName = null;
            this.fieldDefinitionControlHorizUSIncrement.HighReadOnlyColor = false;
            this.fieldDefinitionControlHorizUSIncrement.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlHorizUSIncrement, "fieldDefinitionControlHorizUSIncrement");
            this.fieldDefinitionControlHorizUSIncrement.Name = "fieldDefinitionControlHorizUSIncrement";
            this.fieldDefinitionControlHorizUSIncrement.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlHorizUSIncrement.OverrideExtraEditButton = false;
            this.fieldDefinitionControlHorizUSIncrement.ReadOnlyDelegate = null;
            this.fieldDefinitionControlHorizUSIncrement.StandardCheckBox = false;
            this.fieldDefinitionControlHorizUSIncrement.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlHorizMaximum
            // 
            this.fieldDefinitionControlHorizMaximum.FieldDefinition = null;
            this.fieldDefinitionControlHorizMaximum.FieldDefinitionName = null;
            this.fieldDefinitionControlHorizMaximum.HighReadOnlyColor = false;
            this.fieldDefinitionControlHorizMaximum.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlHorizMaximum, "fieldDefinitionControlHorizMaximum");
            this.fieldDefinitionControlHorizMaximum.Name = "fieldDefinitionControlHorizMaximum";
            this.fieldDefinitionControlHorizMaximum.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlHorizMaximum.OverrideExtraEditButton = false;
            this.fieldDefinitionControlHorizMaximum.ReadOnlyDelegate = null;
            this.fieldDefinitionControlHorizMaximum.StandardCheckBox = false;
            this.fieldDefinitionControlHorizMaximum.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlHorizMinimum
            // 
            this.fieldDefinitionControlHorizMinimum.FieldDefinition = null;
            this.fieldDefinitionControlHorizMinimum.FieldDefinitionName = null;
            this.fieldDefinitionControlHorizMinimum.HighReadOnlyColor = false;
            this.fieldDefinitionControlHorizMinimum.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlHorizMinimum, "fieldDefinitionControlHorizMinimum");
            this.fieldDefinitionControlHorizMinimum.Name = "fieldDefinitionControlHorizMinimum";
            this.fieldDefinitionControlHorizMinimum.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlHorizMinimum.OverrideExtraEditButton = false;
            this.fieldDefinitionControlHorizMinimum.ReadOnlyDelegate = null;
            this.fieldDefinitionControlHorizMinimum.StandardCheckBox = false;
            this.fieldDefinitionControlHorizMinimum.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlHorizAutomaticScaling
            // 
            this.fieldDefinitionControlHorizAutomaticScaling.FieldDefinition = null;
            this.fieldDefinitionControlHorizAutomaticScaling.FieldDefinitionName = null;
            this.fieldDefinitionControlHorizAutomaticScaling.HighReadOnlyColor = false;
            this.fieldDefinitionControlHorizAutomaticScaling.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlHorizAutomaticScaling, "fieldDefinitionControlHorizAutomaticScaling");
            this.fieldDefinitionControlHorizAutomaticScaling.Name = "fieldDefinitionControlHorizAutomaticScaling";
            this.fieldDefinitionControlHorizAutomaticScaling.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlHorizAutomaticScaling.OverrideExtraEditButton = false;
            this.fieldDefinitionControlHorizAutomaticScaling.ReadOnlyDelegate = null;
            this.fieldDefinitionControlHorizAutomaticScaling.StandardCheckBox = true;
            this.fieldDefinitionControlHorizAutomaticScaling.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlHorizDirection
            // 
            this.fieldDefinitionControlHorizDirection.FieldDefinition = null;
            this.fieldDefinitionControlHorizDirection.FieldDefinitionName = null;
            this.fieldDefinitionControlHorizDirection.HighReadOnlyColor = false;
            this.fieldDefinitionControlHorizDirection.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlHorizDirection, "fieldDefinitionControlHorizDirection");
            this.fieldDefinitionControlHorizDirection.Name = "fieldDefinitionControlHorizDirection";
            this.fieldDefinitionControlHorizDirection.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlHorizDirection.OverrideExtraEditButton = false;
            this.fieldDefinitionControlHorizDirection.ReadOnlyDelegate = null;
            this.fieldDefinitionControlHorizDirection.StandardCheckBox = false;
            this.fieldDefinitionControlHorizDirection.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlHorizUSScale
            // 
            this.fieldDefinitionControlHorizUSScale.FieldDefinition = null;
            this.fieldDefinitionControlHorizUSScale.FieldDefinitionName = null;
            this.fieldDefinitionControlHorizUSScale.HighReadOnlyColor = false;
            this.fieldDefinitionControlHorizUSScale.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlHorizUSScale, "fieldDefinitionControlHorizUSScale");
            this.fieldDefinitionControlHorizUSScale.Name = "fieldDefinitionControlHorizUSScale";
            this.fieldDefinitionControlHorizUSScale.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlHorizUSScale.OverrideExtraEditButton = false;
            this.fieldDefinitionControlHorizUSScale.ReadOnlyDelegate = null;
            this.fieldDefinitionControlHorizUSScale.StandardCheckBox = false;
            this.fieldDefinitionControlHorizUSScale.UnitsContextMenu = true;
            // 
            // tabPageDrawing
            // 
            this.tabPageDrawing.Controls.Add(this.groupBoxLineWidths);
            this.tabPageDrawing.Controls.Add(this.groupBoxAnnotationMultiplier);
            resources.ApplyResources(this.tabPageDrawing, "tabPageDrawing");
            this.tabPageDrawing.Name = "tabPageDrawing";
            // 
            // groupBoxLineWidths
            // 
            this.groupBoxLineWidths.Controls.Add(this.fieldDefinitionControlGroundElevationLineWidth);
            this.groupBoxLineWidths.Controls.Add(this.fieldDefinitionControlEnergyGradeLineWidth);
            this.groupBoxLineWidths.Controls.Add(this.fieldDefinitionControlStructureLineWidth);
            this.groupBoxLineWidths.Controls.Add(this.fieldDefinitionControlHydraulicGradeLineWidth);
            resources.ApplyResources(this.groupBoxLineWidths, "groupBoxLineWidths");
            this.groupBoxLineWidths.Name = "groupBoxLineWidths";
            this.groupBoxLineWidths.TabStop = false;
            // 
            // fieldDefinitionControlGroundElevationLineWidth
            // 
            this.fieldDefinitionControlGroundElevationLineWidth.FieldDefinition = null;
            this.fieldDefinitionControlGroundElevationLineWidth.FieldDefinitionName = null;
            this.fieldDefinitionControlGroundElevationLineWidth.HighReadOnlyColor = false;
            this.fieldDefinitionControlGroundElevationLineWidth.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlGroundElevationLineWidth, "fieldDefinitionControlGroundElevationLineWidth");
            this.fieldDefinitionControlGroundElevationLineWidth.Name = "fieldDefinitionControlGroundElevationLineWidth";
            this.fieldDefinitionControlGroundElevationLineWidth.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlGroundElevationLineWidth.OverrideExtraEditButton = false;
            this.fieldDefinitionControlGroundElevationLineWidth.ReadOnlyDelegate = null;
            this.fieldDefinitionControlGroundElevationLineWidth.StandardCheckBox = false;
            this.fieldDefinitionControlGroundElevationLineWidth.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlEnergyGradeLineWidth
            // 
            this.fieldDefinitionControlEnergyGradeLineWidth.FieldDefinition = null;
            this.fieldDefinitionControlEnergyGradeLineWidth.FieldDefinitionName = null;
            this.fieldDefinitionControlEnergyGradeLineWidth.HighReadOnlyColor = false;
            this.fieldDefinitionControlEnergyGradeLineWidth.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlEnergyGradeLineWidth, "fieldDefinitionControlEnergyGradeLineWidth");
            this.fieldDefinitionControlEnergyGradeLineWidth.Name = "fieldDefinitionControlEnergyGradeLineWidth";
            this.fieldDefinitionControlEnergyGradeLineWidth.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlEnergyGradeLineWidth.OverrideExtraEditButton = false;
            this.fieldDefinitionControlEnergyGradeLineWidth.ReadOnlyDelegate = null;
            this.fieldDefinitionControlEnergyGradeLineWidth.StandardCheckBox = false;
            this.fieldDefinitionControlEnergyGradeLineWidth.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlStructureLineWidth
            // 
            this.fieldDefinitionControlStructureLineWidth.FieldDefinition = null;
            this.fieldDefinitionControlStructureLineWidth.FieldDefinitionName = null;
            this.fieldDefinitionControlStructureLineWidth.HighReadOnlyColor = false;
            this.fieldDefinitionControlStructureLineWidth.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlStructureLineWidth, "fieldDefinitionControlStructureLineWidth");
            this.fieldDefinitionControlStructureLineWidth.Name = "fieldDefinitionControlStructureLineWidth";
            this.fieldDefinitionControlStructureLineWidth.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlStructureLineWidth.OverrideExtraEditButton = false;
            this.fieldDefinitionControlStructureLineWidth.ReadOnlyDelegate = null;
            this.fieldDefinitionControlStructureLineWidth.StandardCheckBox = true;
            this.fieldDefinitionControlStructureLineWidth.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlHydraulicGradeLineWidth
            // 
            this.fieldDefinitionControlHydraulicGradeLineWidth.FieldDefinition = null;
            this.fieldDefinitionControlHydraulicGradeLineWidth.FieldDefinitionName = null;
            this.fieldDefinitionControlHydraulicGradeLineWidth.HighReadOnlyColor = false;
            this.fieldDefinitionControlHydraulicGradeLineWidth.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlHydraulicGradeLineWidth, "fieldDefinitionControlHydraulicGradeLineWidth");
            this.fieldDefinitionControlHydraulicGradeLineWidth.Name = "fieldDefinitionControlHydraulicGradeLineWidth";
            this.fieldDefinitionControlHydraulicGradeLineWidth.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlHydraulicGradeLineWidth.OverrideExtraEditButton = false;
            this.fieldDefinitionControlHydraulicGradeLineWidth.ReadOnlyDelegate = null;
            this.fieldDefinitionControlHydraulicGradeLineWidth.StandardCheckBox = false;
            this.fieldDefinitionControlHydraulicGradeLineWidth.UnitsContextMenu = true;
            // 
            // groupBoxAnnotationMultiplier
            // 
            this.groupBoxAnnotationMultiplier.Controls.Add(this.fieldDefinitionControlTextHeight);
            this.groupBoxAnnotationMultiplier.Controls.Add(this.fieldDefinitionControlTextMultiplier);
            resources.ApplyResources(this.groupBoxAnnotationMultiplier, "groupBoxAnnotationMultiplier");
            this.groupBoxAnnotationMultiplier.Name = "groupBoxAnnotationMultiplier";
            this.groupBoxAnnotationMultiplier.TabStop = false;
            // 
            // fieldDefinitionControlTextHeight
            // 
            this.fieldDefinitionControlTextHeight.FieldDefinition = null;
            this.fieldDefinitionControlTextHeight.FieldDefinitionName = null;
            this.fieldDefinitionControlTextHeight.HighReadOnlyColor = false;
            this.fieldDefinitionControlTextHeight.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlTextHeight, "fieldDefinitionControlTextHeight");
            this.fieldDefinitionControlTextHeight.Name = "fieldDefinitionControlTextHeight";
            this.fieldDefinitionControlTextHeight.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlTextHeight.OverrideExtraEditButton = false;
            this.fieldDefinitionControlTextHeight.ReadOnlyDelegate = null;
            this.fieldDefinitionControlTextHeight.StandardCheckBox = false;
            this.fieldDefinitionControlTextHeight.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlTextMultiplier
            // 
            this.fieldDefinitionControlTextMultiplier.FieldDefinition = null;
            this.fieldDefinitionControlTextMultiplier.FieldDefinitionName = null;
            this.fieldDefinitionControlTextMultiplier.HighReadOnlyColor = false;
            this.fieldDefinitionControlTextMultiplier.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlTextMultiplier, "fieldDefinitionControlTextMultiplier");
            this.fieldDefinitionControlTextMultiplier.Name = "fieldDefinitionControlTextMultiplier";
            this.fieldDefinitionControlTextMultiplier.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlTextMultiplier.OverrideExtraEditButton = false;
            this.fieldDefinitionControlTextMultiplier.ReadOnlyDelegate = null;
            this.fieldDefinitionControlTextMultiplier.StandardCheckBox = false;
            this.fieldDefinitionControlTextMultiplier.UnitsContextMenu = true;
            // 
            // tabPageLayers
            // 
            this.tabPageLayers.Controls.Add(this.flexGridControlLayers);
            resources.ApplyResources(this.tabPageLayers, "tabPageLayers");
            this.tabPageLayers.Name = "tabPageLayers";
            this.tabPageLayers.UseVisualStyleBackColor = true;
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
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // CanvasOptionsEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabControlOptions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CanvasOptionsEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.tabControlOptions.ResumeLayout(false);
            this.tabPageAxis.ResumeLayout(false);
            this.groupBoxVerticalAxis.ResumeLayout(false);
            this.groupBoxHorizontalAxis.ResumeLayout(false);
            this.tabPageDrawing.ResumeLayout(false);
            this.groupBoxLineWidths.ResumeLayout(false);
            this.groupBoxAnnotationMultiplier.ResumeLayout(false);
            this.tabPageLayers.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControlOptions;
        private System.Windows.Forms.TabPage tabPageAxis;
        private System.Windows.Forms.TabPage tabPageDrawing;
        private System.Windows.Forms.TabPage tabPageLayers;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHorizMetricScale;
        private System.Windows.Forms.GroupBox groupBoxHorizontalAxis;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHorizUSIncrement;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHorizMetricIncrement;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHorizMaximum;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHorizMinimum;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHorizAutomaticScaling;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHorizDirection;
        private System.Windows.Forms.GroupBox groupBoxVerticalAxis;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVertUSIncrement;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVertMetricIncrement;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVertMaximum;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVertMinimum;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVertAutomaticScaling;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlAxisLabeling;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVertMetricScale;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHorizUSScale;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVertUSScale;
        private System.Windows.Forms.GroupBox groupBoxLineWidths;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlGroundElevationLineWidth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEnergyGradeLineWidth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStructureLineWidth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHydraulicGradeLineWidth;
        private System.Windows.Forms.GroupBox groupBoxAnnotationMultiplier;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTextHeight;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTextMultiplier;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlLayers;
        private System.Windows.Forms.Button buttonApply;
    }
}
