namespace Syrofen.StormSewer.Components.PondMaker
{
  partial class PondMakerGeneratePondDimensionUserControl
  {
    private System.ComponentModel.IContainer components;

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PondMakerGeneratePondDimensionUserControl));
      this.groupBoxResults = new System.Windows.Forms.GroupBox();
      this.fieldDefinitionControlVolumeBelowFreeboard = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlEstimatedDiameter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlBottomSurfaceArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlBottomElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlFreeboardSurfaceArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlFreeboardElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlComputedTopSurfaceArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlComputedTopPondElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlTotalPondDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlTotalPondVolume = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlVolumeAboveFreeboard = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlEstimatedLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlMaximumComputedStorage = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlPondDimension = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.panelPond = new System.Windows.Forms.Panel();
      this.fieldDefinitionControlPondDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlPondTopSurfaceArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlSideSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlFreeboardDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlTopPondElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.panelPipe = new System.Windows.Forms.Panel();
      this.fieldDefinitionControlDiameterIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlPipeLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlPipeDiameter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlNumberOfBarrels = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.groupBoxResults.SuspendLayout();
      this.panelPond.SuspendLayout();
      this.panelPipe.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBoxResults
      // 
      this.groupBoxResults.Controls.Add(this.fieldDefinitionControlVolumeBelowFreeboard);
      this.groupBoxResults.Controls.Add(this.fieldDefinitionControlEstimatedDiameter);
      this.groupBoxResults.Controls.Add(this.fieldDefinitionControlBottomSurfaceArea);
      this.groupBoxResults.Controls.Add(this.fieldDefinitionControlBottomElevation);
      this.groupBoxResults.Controls.Add(this.fieldDefinitionControlFreeboardSurfaceArea);
      this.groupBoxResults.Controls.Add(this.fieldDefinitionControlFreeboardElevation);
      this.groupBoxResults.Controls.Add(this.fieldDefinitionControlComputedTopSurfaceArea);
      this.groupBoxResults.Controls.Add(this.fieldDefinitionControlComputedTopPondElevation);
      this.groupBoxResults.Controls.Add(this.fieldDefinitionControlTotalPondDepth);
      this.groupBoxResults.Controls.Add(this.fieldDefinitionControlTotalPondVolume);
      this.groupBoxResults.Controls.Add(this.fieldDefinitionControlVolumeAboveFreeboard);
      this.groupBoxResults.Controls.Add(this.fieldDefinitionControlEstimatedLength);
      this.groupBoxResults.Controls.Add(this.fieldDefinitionControlMaximumComputedStorage);
      resources.ApplyResources(this.groupBoxResults, "groupBoxResults");
      this.groupBoxResults.Name = "groupBoxResults";
      this.groupBoxResults.TabStop = false;
      // 
      // fieldDefinitionControlVolumeBelowFreeboard
      // 
      this.fieldDefinitionControlVolumeBelowFreeboard.FieldDefinition = null;
      this.fieldDefinitionControlVolumeBelowFreeboard.FieldDefinitionName = null;
      this.fieldDefinitionControlVolumeBelowFreeboard.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlVolumeBelowFreeboard, "fieldDefinitionControlVolumeBelowFreeboard");
      this.fieldDefinitionControlVolumeBelowFreeboard.Name = "fieldDefinitionControlVolumeBelowFreeboard";
      this.fieldDefinitionControlVolumeBelowFreeboard.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlEstimatedDiameter
      // 
      this.fieldDefinitionControlEstimatedDiameter.FieldDefinition = null;
      this.fieldDefinitionControlEstimatedDiameter.FieldDefinitionName = null;
      this.fieldDefinitionControlEstimatedDiameter.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlEstimatedDiameter, "fieldDefinitionControlEstimatedDiameter");
      this.fieldDefinitionControlEstimatedDiameter.Name = "fieldDefinitionControlEstimatedDiameter";
      this.fieldDefinitionControlEstimatedDiameter.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlBottomSurfaceArea
      // 
      this.fieldDefinitionControlBottomSurfaceArea.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlBottomSurfaceArea.FieldDefinition = null;
      this.fieldDefinitionControlBottomSurfaceArea.FieldDefinitionName = null;
      this.fieldDefinitionControlBottomSurfaceArea.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlBottomSurfaceArea, "fieldDefinitionControlBottomSurfaceArea");
      this.fieldDefinitionControlBottomSurfaceArea.Name = "fieldDefinitionControlBottomSurfaceArea";
      this.fieldDefinitionControlBottomSurfaceArea.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlBottomElevation
      // 
      this.fieldDefinitionControlBottomElevation.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlBottomElevation.FieldDefinition = null;
      this.fieldDefinitionControlBottomElevation.FieldDefinitionName = null;
      this.fieldDefinitionControlBottomElevation.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlBottomElevation, "fieldDefinitionControlBottomElevation");
      this.fieldDefinitionControlBottomElevation.Name = "fieldDefinitionControlBottomElevation";
      this.fieldDefinitionControlBottomElevation.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlFreeboardSurfaceArea
      // 
      this.fieldDefinitionControlFreeboardSurfaceArea.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlFreeboardSurfaceArea.FieldDefinition = null;
      this.fieldDefinitionControlFreeboardSurfaceArea.FieldDefinitionName = null;
      this.fieldDefinitionControlFreeboardSurfaceArea.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlFreeboardSurfaceArea, "fieldDefinitionControlFreeboardSurfaceArea");
      this.fieldDefinitionControlFreeboardSurfaceArea.Name = "fieldDefinitionControlFreeboardSurfaceArea";
      this.fieldDefinitionControlFreeboardSurfaceArea.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlFreeboardElevation
      // 
      this.fieldDefinitionControlFreeboardElevation.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlFreeboardElevation.FieldDefinition = null;
      this.fieldDefinitionControlFreeboardElevation.FieldDefinitionName = null;
      this.fieldDefinitionControlFreeboardElevation.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlFreeboardElevation, "fieldDefinitionControlFreeboardElevation");
      this.fieldDefinitionControlFreeboardElevation.Name = "fieldDefinitionControlFreeboardElevation";
      this.fieldDefinitionControlFreeboardElevation.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlComputedTopSurfaceArea
      // 
      this.fieldDefinitionControlComputedTopSurfaceArea.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlComputedTopSurfaceArea.FieldDefinition = null;
      this.fieldDefinitionControlComputedTopSurfaceArea.FieldDefinitionName = null;
      this.fieldDefinitionControlComputedTopSurfaceArea.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlComputedTopSurfaceArea, "fieldDefinitionControlComputedTopSurfaceArea");
      this.fieldDefinitionControlComputedTopSurfaceArea.Name = "fieldDefinitionControlComputedTopSurfaceArea";
      this.fieldDefinitionControlComputedTopSurfaceArea.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlComputedTopPondElevation
      // 
      this.fieldDefinitionControlComputedTopPondElevation.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlComputedTopPondElevation.FieldDefinition = null;
      this.fieldDefinitionControlComputedTopPondElevation.FieldDefinitionName = null;
      this.fieldDefinitionControlComputedTopPondElevation.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlComputedTopPondElevation, "fieldDefinitionControlComputedTopPondElevation");
      this.fieldDefinitionControlComputedTopPondElevation.Name = "fieldDefinitionControlComputedTopPondElevation";
      this.fieldDefinitionControlComputedTopPondElevation.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlTotalPondDepth
      // 
      this.fieldDefinitionControlTotalPondDepth.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlTotalPondDepth.FieldDefinition = null;
      this.fieldDefinitionControlTotalPondDepth.FieldDefinitionName = null;
      this.fieldDefinitionControlTotalPondDepth.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlTotalPondDepth, "fieldDefinitionControlTotalPondDepth");
      this.fieldDefinitionControlTotalPondDepth.Name = "fieldDefinitionControlTotalPondDepth";
      this.fieldDefinitionControlTotalPondDepth.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlTotalPondVolume
      // 
      this.fieldDefinitionControlTotalPondVolume.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlTotalPondVolume.FieldDefinition = null;
      this.fieldDefinitionControlTotalPondVolume.FieldDefinitionName = null;
      this.fieldDefinitionControlTotalPondVolume.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlTotalPondVolume, "fieldDefinitionControlTotalPondVolume");
      this.fieldDefinitionControlTotalPondVolume.Name = "fieldDefinitionControlTotalPondVolume";
      this.fieldDefinitionControlTotalPondVolume.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlVolumeAboveFreeboard
      // 
      this.fieldDefinitionControlVolumeAboveFreeboard.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlVolumeAboveFreeboard.FieldDefinition = null;
      this.fieldDefinitionControlVolumeAboveFreeboard.FieldDefinitionName = null;
      this.fieldDefinitionControlVolumeAboveFreeboard.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlVolumeAboveFreeboard, "fieldDefinitionControlVolumeAboveFreeboard");
      this.fieldDefinitionControlVolumeAboveFreeboard.Name = "fieldDefinitionControlVolumeAboveFreeboard";
      this.fieldDefinitionControlVolumeAboveFreeboard.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlEstimatedLength
      // 
      this.fieldDefinitionControlEstimatedLength.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlEstimatedLength.FieldDefinition = null;
      this.fieldDefinitionControlEstimatedLength.FieldDefinitionName = null;
      this.fieldDefinitionControlEstimatedLength.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlEstimatedLength, "fieldDefinitionControlEstimatedLength");
      this.fieldDefinitionControlEstimatedLength.Name = "fieldDefinitionControlEstimatedLength";
      this.fieldDefinitionControlEstimatedLength.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlMaximumComputedStorage
      // 
      this.fieldDefinitionControlMaximumComputedStorage.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlMaximumComputedStorage.FieldDefinition = null;
      this.fieldDefinitionControlMaximumComputedStorage.FieldDefinitionName = null;
      this.fieldDefinitionControlMaximumComputedStorage.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlMaximumComputedStorage, "fieldDefinitionControlMaximumComputedStorage");
      this.fieldDefinitionControlMaximumComputedStorage.Name = "fieldDefinitionControlMaximumComputedStorage";
      this.fieldDefinitionControlMaximumComputedStorage.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlPondDimension
      // 
      this.fieldDefinitionControlPondDimension.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlPondDimension.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlPondDimension.FieldDefinition = null;
      this.fieldDefinitionControlPondDimension.FieldDefinitionName = null;
      this.fieldDefinitionControlPondDimension.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlPondDimension, "fieldDefinitionControlPondDimension");
      this.fieldDefinitionControlPondDimension.Name = "fieldDefinitionControlPondDimension";
      this.fieldDefinitionControlPondDimension.ReadOnlyDelegate = null;
      this.fieldDefinitionControlPondDimension.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPondDimension_ComboSelectionCommitted);
      // 
      // panelPond
      // 
      this.panelPond.Controls.Add(this.fieldDefinitionControlPondDepth);
      this.panelPond.Controls.Add(this.fieldDefinitionControlPondTopSurfaceArea);
      this.panelPond.Controls.Add(this.fieldDefinitionControlSideSlope);
      this.panelPond.Controls.Add(this.fieldDefinitionControlFreeboardDepth);
      this.panelPond.Controls.Add(this.fieldDefinitionControlTopPondElevation);
      resources.ApplyResources(this.panelPond, "panelPond");
      this.panelPond.Name = "panelPond";
      // 
      // fieldDefinitionControlPondDepth
      // 
      this.fieldDefinitionControlPondDepth.FieldDefinition = null;
      this.fieldDefinitionControlPondDepth.FieldDefinitionName = null;
      this.fieldDefinitionControlPondDepth.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlPondDepth, "fieldDefinitionControlPondDepth");
      this.fieldDefinitionControlPondDepth.Name = "fieldDefinitionControlPondDepth";
      this.fieldDefinitionControlPondDepth.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPondDepth, ((bool)(resources.GetObject("fieldDefinitionControlPondDepth.ShowHelp"))));
      // 
      // fieldDefinitionControlPondTopSurfaceArea
      // 
      this.fieldDefinitionControlPondTopSurfaceArea.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlPondTopSurfaceArea.FieldDefinition = null;
      this.fieldDefinitionControlPondTopSurfaceArea.FieldDefinitionName = null;
      this.fieldDefinitionControlPondTopSurfaceArea.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlPondTopSurfaceArea, "fieldDefinitionControlPondTopSurfaceArea");
      this.fieldDefinitionControlPondTopSurfaceArea.Name = "fieldDefinitionControlPondTopSurfaceArea";
      this.fieldDefinitionControlPondTopSurfaceArea.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPondTopSurfaceArea, ((bool)(resources.GetObject("fieldDefinitionControlPondTopSurfaceArea.ShowHelp"))));
      // 
      // fieldDefinitionControlSideSlope
      // 
      this.fieldDefinitionControlSideSlope.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlSideSlope.FieldDefinition = null;
      this.fieldDefinitionControlSideSlope.FieldDefinitionName = null;
      this.fieldDefinitionControlSideSlope.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlSideSlope, "fieldDefinitionControlSideSlope");
      this.fieldDefinitionControlSideSlope.Name = "fieldDefinitionControlSideSlope";
      this.fieldDefinitionControlSideSlope.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSideSlope, ((bool)(resources.GetObject("fieldDefinitionControlSideSlope.ShowHelp"))));
      // 
      // fieldDefinitionControlFreeboardDepth
      // 
      this.fieldDefinitionControlFreeboardDepth.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlFreeboardDepth.FieldDefinition = null;
      this.fieldDefinitionControlFreeboardDepth.FieldDefinitionName = null;
      this.fieldDefinitionControlFreeboardDepth.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlFreeboardDepth, "fieldDefinitionControlFreeboardDepth");
      this.fieldDefinitionControlFreeboardDepth.Name = "fieldDefinitionControlFreeboardDepth";
      this.fieldDefinitionControlFreeboardDepth.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlTopPondElevation
      // 
      this.fieldDefinitionControlTopPondElevation.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlTopPondElevation.FieldDefinition = null;
      this.fieldDefinitionControlTopPondElevation.FieldDefinitionName = null;
      this.fieldDefinitionControlTopPondElevation.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlTopPondElevation, "fieldDefinitionControlTopPondElevation");
      this.fieldDefinitionControlTopPondElevation.Name = "fieldDefinitionControlTopPondElevation";
      this.fieldDefinitionControlTopPondElevation.ReadOnlyDelegate = null;
      // 
      // panelPipe
      // 
      this.panelPipe.Controls.Add(this.fieldDefinitionControlDiameterIncrement);
      this.panelPipe.Controls.Add(this.fieldDefinitionControlPipeLength);
      this.panelPipe.Controls.Add(this.fieldDefinitionControlPipeDiameter);
      this.panelPipe.Controls.Add(this.fieldDefinitionControlNumberOfBarrels);
      resources.ApplyResources(this.panelPipe, "panelPipe");
      this.panelPipe.Name = "panelPipe";
      // 
      // fieldDefinitionControlDiameterIncrement
      // 
      this.fieldDefinitionControlDiameterIncrement.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlDiameterIncrement.FieldDefinition = null;
      this.fieldDefinitionControlDiameterIncrement.FieldDefinitionName = null;
      this.fieldDefinitionControlDiameterIncrement.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlDiameterIncrement, "fieldDefinitionControlDiameterIncrement");
      this.fieldDefinitionControlDiameterIncrement.Name = "fieldDefinitionControlDiameterIncrement";
      this.fieldDefinitionControlDiameterIncrement.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlPipeLength
      // 
      this.fieldDefinitionControlPipeLength.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlPipeLength.FieldDefinition = null;
      this.fieldDefinitionControlPipeLength.FieldDefinitionName = null;
      this.fieldDefinitionControlPipeLength.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlPipeLength, "fieldDefinitionControlPipeLength");
      this.fieldDefinitionControlPipeLength.Name = "fieldDefinitionControlPipeLength";
      this.fieldDefinitionControlPipeLength.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlPipeDiameter
      // 
      this.fieldDefinitionControlPipeDiameter.FieldDefinition = null;
      this.fieldDefinitionControlPipeDiameter.FieldDefinitionName = null;
      this.fieldDefinitionControlPipeDiameter.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlPipeDiameter, "fieldDefinitionControlPipeDiameter");
      this.fieldDefinitionControlPipeDiameter.Name = "fieldDefinitionControlPipeDiameter";
      this.fieldDefinitionControlPipeDiameter.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlNumberOfBarrels
      // 
      this.fieldDefinitionControlNumberOfBarrels.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlNumberOfBarrels.FieldDefinition = null;
      this.fieldDefinitionControlNumberOfBarrels.FieldDefinitionName = null;
      this.fieldDefinitionControlNumberOfBarrels.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlNumberOfBarrels, "fieldDefinitionControlNumberOfBarrels");
      this.fieldDefinitionControlNumberOfBarrels.Name = "fieldDefinitionControlNumberOfBarrels";
      this.fieldDefinitionControlNumberOfBarrels.ReadOnlyDelegate = null;
      // 
      // PondMakerGeneratePondDimensionUserControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBoxResults);
      this.Controls.Add(this.panelPond);
      this.Controls.Add(this.panelPipe);
      this.Controls.Add(this.fieldDefinitionControlPondDimension);
      this.Name = "PondMakerGeneratePondDimensionUserControl";
      this.groupBoxResults.ResumeLayout(false);
      this.panelPond.ResumeLayout(false);
      this.panelPipe.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.GroupBox groupBoxResults;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlBottomSurfaceArea;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlBottomElevation;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFreeboardSurfaceArea;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFreeboardElevation;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlComputedTopSurfaceArea;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlComputedTopPondElevation;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTotalPondDepth;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTotalPondVolume;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVolumeAboveFreeboard;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEstimatedLength;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaximumComputedStorage;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVolumeBelowFreeboard;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEstimatedDiameter;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPondDimension;
    private System.Windows.Forms.Panel panelPond;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSideSlope;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFreeboardDepth;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTopPondElevation;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPondTopSurfaceArea;
    private System.Windows.Forms.Panel panelPipe;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDiameterIncrement;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeLength;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeDiameter;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNumberOfBarrels;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPondDepth;
  }
}
