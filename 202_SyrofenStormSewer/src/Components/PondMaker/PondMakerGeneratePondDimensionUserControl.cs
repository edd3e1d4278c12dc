/*
 * Hosts the pond-dimension screen of the pond maker: a sizing-method combo, a pond panel and a
 * pipe panel of inputs, and a results group box. Each control is bound by name to a field of the
 * editor model, which is reached through the user-control model. Committing a method in the combo
 * runs UpdatePondDimensionUI, which hides every toggled control and then shows only the inputs and
 * results for that method, and then raises PondDimensionTypeChanged. LoadUserControl,
 * RefreshUserControl and the editor model's FormatChanged event all lead to RefreshBoundControls,
 * which re-applies the layout from the combo's current value before refreshing values. The
 * bindings must be in place before any refresh, since the refresh reads the combo's bound value.
 */
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using System;

namespace Syrofen.StormSewer.Components.PondMaker
{
  public partial class PondMakerGeneratePondDimensionUserControl : Framework.Windows.Forms.Components.SyrofenUserControl
  {
    #region Public Interface

    /// <summary>
    /// Builds the child controls and their layout from the designer code and resources; every
    /// FieldDefinition is left null there until InitializeBindings assigns it.
    /// </summary>
    public PondMakerGeneratePondDimensionUserControl()
    {
      InitializeComponent();
    }

    public override void LoadUserControl(Framework.Application.SyrofenContainerControlModel amodelUserControl)
    {
      // The base load runs first so the user-control model is in place; IsLoaded then turns true,
      // and nothing in this control sets it back to false.
      base.LoadUserControl(amodelUserControl);
      IsLoaded = true;
      RefreshBoundControls();
    }

    public override void RefreshUserControl()
    {
      // Runs the same layout-and-value refresh as a load, without touching IsLoaded.
      RefreshBoundControls();
    }

    /// <summary>
    /// Callers can only read it; the private setter is used once, in LoadUserControl.
    /// </summary>
    public bool IsLoaded
    {
      get => m_IsLoaded;
      private set => m_IsLoaded = value;
    }

    #endregion

    #region Overrides

    protected override void InitializeBindings()
    {
      InitializeHelpEx(this, "");

      // The combo's binding drives the whole layout: RefreshBoundControls and
      // UpdatePondDimensionUI cast its Value to PondMakerPondDimensionType, so it must be bound
      // before any refresh runs.
      fieldDefinitionControlPondDimension.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PondMaker_PondDimension");

      // Pond inputs. The top surface area and pond depth controls are never shown together:
      // SlopeAndTopSurfaceArea shows the first and SlopeTopSurfaceAreaAndDepth shows the second.
      fieldDefinitionControlPondTopSurfaceArea.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PondDepthType_TopSurfaceArea");
      fieldDefinitionControlSideSlope.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PondMaker_SideSlope");
      fieldDefinitionControlTopPondElevation.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PondMaker_TopPondElevation");
      fieldDefinitionControlPondDepth.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PondAreaType_PondDepth");

      // The pipe inputs sit in panelPipe, but freeboard depth, though bound among them, sits in
      // panelPond and so appears only for the two pond methods.
      fieldDefinitionControlPipeDiameter.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PipeLengthType_PipeDiameter");
      fieldDefinitionControlNumberOfBarrels.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PondMaker_NumberOfBarrels");
      fieldDefinitionControlPipeLength.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PipeDiameterType_PipeLength");
      fieldDefinitionControlDiameterIncrement.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PipeDiameterType_DiameterIncrement");
      fieldDefinitionControlFreeboardDepth.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PondMaker_FreeboardDepth");

      // Result controls bind to fields prefixed PeakFlowEstimatedStorageResults_. The Total and
      // Computed controls drop that word from the field name, so
      // fieldDefinitionControlTotalPondDepth binds to PeakFlowEstimatedStorageResults_PondDepth.
      fieldDefinitionControlMaximumComputedStorage.FieldDefinition = PondMakerGeneratePondDimensionEditorModel
        .BindingFieldDefinitionNamed("PeakFlowEstimatedStorageResults_MaximumComputedStorage");
      fieldDefinitionControlEstimatedLength.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PeakFlowEstimatedStorageResults_EstimatedLength");
      fieldDefinitionControlEstimatedDiameter.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PeakFlowEstimatedStorageResults_EstimatedDiameter");
      fieldDefinitionControlVolumeBelowFreeboard.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PeakFlowEstimatedStorageResults_VolumeBelowFreeboard");
      fieldDefinitionControlVolumeAboveFreeboard.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PeakFlowEstimatedStorageResults_VolumeAboveFreeboard");
      fieldDefinitionControlTotalPondVolume.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PeakFlowEstimatedStorageResults_TotalPondVolume");
      fieldDefinitionControlTotalPondDepth.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PeakFlowEstimatedStorageResults_PondDepth");
      fieldDefinitionControlComputedTopPondElevation.FieldDefinition = PondMakerGeneratePondDimensionEditorModel
        .BindingFieldDefinitionNamed("PeakFlowEstimatedStorageResults_TopPondElevation");
      fieldDefinitionControlComputedTopSurfaceArea.FieldDefinition = PondMakerGeneratePondDimensionEditorModel
        .BindingFieldDefinitionNamed("PeakFlowEstimatedStorageResults_TopSurfaceArea");
      fieldDefinitionControlFreeboardElevation.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PeakFlowEstimatedStorageResults_FreeboardElevation");
      fieldDefinitionControlFreeboardSurfaceArea.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PeakFlowEstimatedStorageResults_FreeboardSurfaceArea");
      fieldDefinitionControlBottomElevation.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PeakFlowEstimatedStorageResults_BottomElevation");
      fieldDefinitionControlBottomSurfaceArea.FieldDefinition = PondMakerGeneratePondDimensionEditorModel.BindingFieldDefinitionNamed("PeakFlowEstimatedStorageResults_BottomSurfaceArea");
    }

    protected override void InitializeText()
    {
      // The group box caption is looked up in the current text table under the control's own name.
      groupBoxResults.Text = TextManager.Current["groupBoxResults"];
    }

    protected override void InitializeEvents()
    {
      base.InitializeEvents();
      // Any format change on the editor model triggers a full refresh, so shown values follow the
      // new format; DisposeEvents removes this handler.
      PondMakerGeneratePondDimensionEditorModel.FormatChanged += PondMakerGeneratePondDimensionEditorModel_FormatChanged;
    }

    protected override void DisposeEvents()
    {
      // Unsubscribing before the base teardown reverses the order used in InitializeEvents, and
      // stops the editor model's event from holding this control.
      PondMakerGeneratePondDimensionEditorModel.FormatChanged -= PondMakerGeneratePondDimensionEditorModel_FormatChanged;
      base.DisposeEvents();
    }

    /// <summary>
    /// UpdatePondDimensionUI must run first. The result refreshes below are gated on the selected
    /// sizing method, matching the result set it shows for that method.
    /// </summary>
    protected override void RefreshBoundControls()
    {
      // Wraps the combo's current value in event args, so load and format refreshes lay out the
      // screen exactly as a user selection does, but without raising PondDimensionTypeChanged.
      UpdatePondDimensionUI(new ComboSelectionCommittedEventArgs(fieldDefinitionControlPondDimension.FieldDefinition.Value));

      // Every input field is refreshed whatever its visibility, unlike the result fields below.
      fieldDefinitionControlDiameterIncrement.RefreshControls();
      fieldDefinitionControlFreeboardDepth.RefreshControls();
      fieldDefinitionControlNumberOfBarrels.RefreshControls();
      fieldDefinitionControlPipeDiameter.RefreshControls();
      fieldDefinitionControlPipeLength.RefreshControls();
      fieldDefinitionControlPondDepth.RefreshControls();
      fieldDefinitionControlPondDimension.RefreshControls();
      fieldDefinitionControlPondTopSurfaceArea.RefreshControls();
      fieldDefinitionControlSideSlope.RefreshControls();
      fieldDefinitionControlTopPondElevation.RefreshControls();

      // Results
      // Gated on the selected method, since Visible reads false while any ancestor is hidden.
      PondMakerPondDimensionType dimensionType = (PondMakerPondDimensionType)fieldDefinitionControlPondDimension.FieldDefinition.Value;
      // For example, with IncrementSlopeNumberOfBarrels only showEstimatedDiameter is true, so
      // only MaximumComputedStorage and EstimatedDiameter refresh; a value outside the four
      // methods refreshes no result at all.
      bool showPondResults = dimensionType == Domain.StormSewer.PondMakerPondDimensionType.SlopeAndTopSurfaceArea
        || dimensionType == Domain.StormSewer.PondMakerPondDimensionType.SlopeTopSurfaceAreaAndDepth;
      bool showEstimatedLength = dimensionType == Domain.StormSewer.PondMakerPondDimensionType.DiameterSlopeNumberOfBarrels;
      bool showEstimatedDiameter = dimensionType == Domain.StormSewer.PondMakerPondDimensionType.IncrementSlopeNumberOfBarrels;
      // MaximumComputedStorage is shown by all four methods, so it refreshes whenever any flag is
      // set.
      if (showPondResults || showEstimatedLength || showEstimatedDiameter) fieldDefinitionControlMaximumComputedStorage.RefreshControls();
      if (showEstimatedLength) fieldDefinitionControlEstimatedLength.RefreshControls();
      if (showEstimatedDiameter) fieldDefinitionControlEstimatedDiameter.RefreshControls();
      if (showPondResults) fieldDefinitionControlVolumeBelowFreeboard.RefreshControls();
      if (showPondResults) fieldDefinitionControlVolumeAboveFreeboard.RefreshControls();
      if (showPondResults) fieldDefinitionControlTotalPondVolume.RefreshControls();
      if (showPondResults) fieldDefinitionControlTotalPondDepth.RefreshControls();
      if (showPondResults) fieldDefinitionControlComputedTopPondElevation.RefreshControls();
      if (showPondResults) fieldDefinitionControlComputedTopSurfaceArea.RefreshControls();
      if (showPondResults) fieldDefinitionControlFreeboardElevation.RefreshControls();
      if (showPondResults) fieldDefinitionControlFreeboardSurfaceArea.RefreshControls();
      if (showPondResults) fieldDefinitionControlBottomElevation.RefreshControls();
      if (showPondResults) fieldDefinitionControlBottomSurfaceArea.RefreshControls();
      
    }

    #endregion // Overrides

    #region Event Handlers

    /// <summary>
    /// Resets to a blank state before showing anything, so controls from the previous method never
    /// linger. A value with no matching case leaves both panels and the results group hidden.
    /// </summary>
    private void UpdatePondDimensionUI(ComboSelectionCommittedEventArgs e)
    {
      panelPond.Visible = false;
      panelPipe.Visible = false;

      fieldDefinitionControlPondDepth.Visible = false;
      fieldDefinitionControlPondTopSurfaceArea.Visible = false;

      // Results
      groupBoxResults.Visible = false;
      fieldDefinitionControlMaximumComputedStorage.Visible = false;
      fieldDefinitionControlEstimatedLength.Visible = false;
      fieldDefinitionControlEstimatedDiameter.Visible = false;
      fieldDefinitionControlVolumeBelowFreeboard.Visible = false;
      fieldDefinitionControlVolumeAboveFreeboard.Visible = false;
      fieldDefinitionControlTotalPondVolume.Visible = false;
      fieldDefinitionControlTotalPondDepth.Visible = false;
      fieldDefinitionControlComputedTopPondElevation.Visible = false;
      fieldDefinitionControlComputedTopSurfaceArea.Visible = false;
      fieldDefinitionControlFreeboardElevation.Visible = false;
      fieldDefinitionControlFreeboardSurfaceArea.Visible = false;
      fieldDefinitionControlBottomElevation.Visible = false;
      fieldDefinitionControlBottomSurfaceArea.Visible = false;

      // Side slope, freeboard depth and top pond elevation are never toggled one by one; they
      // appear whenever panelPond does.
      switch ((PondMakerPondDimensionType)e.Value)
      {
        // Both pond methods show the same eleven results and differ only in the one extra pond
        // input.
        case Domain.StormSewer.PondMakerPondDimensionType.SlopeAndTopSurfaceArea:
          fieldDefinitionControlPondTopSurfaceArea.Visible = true;
          panelPond.Visible = true;

          // Results
          fieldDefinitionControlMaximumComputedStorage.Visible = true;
          fieldDefinitionControlVolumeBelowFreeboard.Visible = true;
          fieldDefinitionControlVolumeAboveFreeboard.Visible = true;
          fieldDefinitionControlTotalPondVolume.Visible = true;
          fieldDefinitionControlTotalPondDepth.Visible = true;
          fieldDefinitionControlComputedTopPondElevation.Visible = true;
          fieldDefinitionControlComputedTopSurfaceArea.Visible = true;
          fieldDefinitionControlFreeboardElevation.Visible = true;
          fieldDefinitionControlFreeboardSurfaceArea.Visible = true;
          fieldDefinitionControlBottomElevation.Visible = true;
          fieldDefinitionControlBottomSurfaceArea.Visible = true;
          groupBoxResults.Visible = true;

          break;

        case Domain.StormSewer.PondMakerPondDimensionType.SlopeTopSurfaceAreaAndDepth:
          fieldDefinitionControlPondDepth.Visible = true;
          panelPond.Visible = true;

          // Results
          fieldDefinitionControlMaximumComputedStorage.Visible = true;
          fieldDefinitionControlVolumeBelowFreeboard.Visible = true;
          fieldDefinitionControlVolumeAboveFreeboard.Visible = true;
          fieldDefinitionControlTotalPondVolume.Visible = true;
          fieldDefinitionControlTotalPondDepth.Visible = true;
          fieldDefinitionControlComputedTopPondElevation.Visible = true;
          fieldDefinitionControlComputedTopSurfaceArea.Visible = true;
          fieldDefinitionControlFreeboardElevation.Visible = true;
          fieldDefinitionControlFreeboardSurfaceArea.Visible = true;
          fieldDefinitionControlBottomElevation.Visible = true;
          fieldDefinitionControlBottomSurfaceArea.Visible = true;
          groupBoxResults.Visible = true;
          break;

        // The pipe inputs are set both ways in each pipe case because the reset above leaves them
        // alone. This method asks for diameter and number of barrels and reports an estimated
        // length.
        case Domain.StormSewer.PondMakerPondDimensionType.DiameterSlopeNumberOfBarrels:
          fieldDefinitionControlPipeLength.Visible = false;
          fieldDefinitionControlPipeDiameter.Visible = true;
          fieldDefinitionControlNumberOfBarrels.Visible = true;
          fieldDefinitionControlDiameterIncrement.Visible = false;
          panelPipe.Visible = true;

          // Results
          fieldDefinitionControlMaximumComputedStorage.Visible = true;
          fieldDefinitionControlEstimatedLength.Visible = true;
          groupBoxResults.Visible = true;
          break;

        // The increment method swaps pipe diameter for pipe length and diameter increment, and
        // reports an estimated diameter instead of a length.
        case Domain.StormSewer.PondMakerPondDimensionType.IncrementSlopeNumberOfBarrels:
          fieldDefinitionControlPipeLength.Visible = true;
          fieldDefinitionControlPipeDiameter.Visible = false;
          fieldDefinitionControlNumberOfBarrels.Visible = true;
          fieldDefinitionControlDiameterIncrement.Visible = true;
          panelPipe.Visible = true;

          // Results
          fieldDefinitionControlMaximumComputedStorage.Visible = true;
          fieldDefinitionControlEstimatedDiameter.Visible = true;
          groupBoxResults.Visible = true;
          break;
      }
    }

    #endregion // Event Handlers intance members

    #region Properties

    private PondMakerGeneratePondDimensionUserControlModel PondMakerGeneratePondDimensionUserControlModel
    {
      get
      {
        // A direct cast: a user-control model of any other type throws InvalidCastException here,
        // and every binding and event hookup reaches the editor model through this property.
        return (PondMakerGeneratePondDimensionUserControlModel)UserControlModel;
      }
    }

    private PondMakerGeneratePondDimensionEditorModel PondMakerGeneratePondDimensionEditorModel
    {
      get
      {
        // Read anew on each access, so it follows whatever the user-control model currently
        // returns.
        return PondMakerGeneratePondDimensionUserControlModel.PondMakerGeneratePondDimensionEditorModel;
      }
    }

    #endregion // Properties

    #region Event Handlers

    private void fieldDefinitionControlPondDimension_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
    {
      // The layout is updated first, so the controls are already re-laid out when subscribers of
      // PondDimensionTypeChanged run.
      UpdatePondDimensionUI(e);
      OnPondDimensionTypeChanged((PondMakerPondDimensionType)e.Value);
    }

    private void PondMakerGeneratePondDimensionEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
    {
      // Re-lays out as well as refreshing values, since the refresh starts from the combo's
      // current value.
      RefreshBoundControls();
    }

    #endregion // Event Handlers intance members

    #region Event Firers

    public event EventHandler PondDimensionTypeChanged;

    private void OnPondDimensionTypeChanged(PondMakerPondDimensionType newDimensionType)
    {
      // Raised only when a handler is attached. Subscribers receive a null sender and
      // EventArgs.Empty, so the chosen type is not carried in the arguments.
      if (PondDimensionTypeChanged != null)
      {
        PondDimensionTypeChanged(null, EventArgs.Empty);
      }
    }

    #endregion // Event Firers instance members


    #region Generated Code

    protected override void Dispose(bool disposing)
    {
      // components is disposed only when disposing is true; base.Dispose runs in both cases.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    
    #endregion Generated Code

    #region Private Fields

    /// <summary>
    /// Backing field for IsLoaded; false until the first LoadUserControl.
    /// </summary>
    private bool m_IsLoaded;
    
    #endregion
  }
}
