/*
 * Shows a curb-inlet-on-grade worksheet as a Windows Forms window. Field controls are bound by
 * name to field definitions of an element editor model reached through the form model: gutter and
 * curb inputs sit on two inner tabs, computed results on a side panel, and notes and messages on a
 * second outer tab. The constructor builds the controls, sets help and icons, and fixes the
 * element and feature type, while bindings and visuals are set up in overrides of WorksheetForm
 * members. HandleSolveWorksheet solves and then swaps the Messages tab image according to the
 * current element's calculation messages. The rating table and rating curve commands each solve
 * first, then seed a fresh element editor model from the current element and open a modal setup
 * form on it, while CopyWorksheetData writes the shown values to the clipboard as labelled text.
 */
#region Namespaces

using System;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.FlowMaster.Adapting.Inlets;
using Syrofen.FlowMaster.Application.Inlets;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Application;

#endregion

namespace Syrofen.FlowMaster.Forms
{
  /// <summary>
  /// Worksheet window for one curb inlet on grade. Every field control is bound by name in
  /// InitializeBindings and refreshed in RefreshBoundControls, so a new field needs an entry in
  /// both, and also in CopyWorksheetData if its value should be copied.
  /// </summary>
  public class CurbInletOnGradeWorksheetForm : WorksheetForm
  {
    /// <summary>
    /// Bordered panel on the right of the Calculations tab holding the eleven result controls,
    /// stacked 24 pixels apart from intercepted flow at y 8 down to total interception length at y
    /// 248.
    /// </summary>
    private Panel panel1;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTotalDepression;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGutterDepression;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDepth;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcInterceptedFlow;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcBypassFlow;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSpread;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRoadCrossSlope;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGutterCrossSlope;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGutterWidth;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSlope;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcEfficiency;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcManningsCoefficient;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLengthFactor;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcEquivalentCrossSlope;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLocalDepressionWidth;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLocalDepression;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCurbOpeningLength;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTotalInterceptionLength;
    /// <summary>
    /// Form model cast from the constructor argument; the code shown reads the models through the
    /// CurbInletOnGradeEditorFormModel property instead.
    /// </summary>
    private CurbInletOnGradeEditorFormModel m_CurbInletOnGradeWorksheetFormModel;
    private System.Windows.Forms.TabControl tabControlExtWorksheet;
    private System.Windows.Forms.TabPage tabPageExtCalculations;
    private System.Windows.Forms.TabPage tabPageExtMessages;
    /// <summary>
    /// Holds the notes and messages field controls that InitializeBindings binds,
    /// RefreshBoundControls refreshes and CopyWorksheetData reads.
    /// </summary>
    private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
    /// <summary>
    /// Inner tab control on the Calculations tab; its Curb page, added first, holds panel3 and its
    /// Gutter page holds panel2.
    /// </summary>
    private System.Windows.Forms.TabControl tabControlExtCurbInlet;
    private System.Windows.Forms.TabPage tabPageExtGutter;
    private System.Windows.Forms.TabPage tabPageExtCurb;
    /// <summary>
    /// Gutter tab panel with discharge, slope, gutter width, gutter and road cross slopes and
    /// Manning's coefficient.
    /// </summary>
    private System.Windows.Forms.Panel panel2;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
    /// <summary>
    /// Solve button placed at x 256, over the right end of the solve-for control, which spans x 8
    /// to 280; its visuals are set up lazily in InitializeVisually.
    /// </summary>
    private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
    /// <summary>
    /// Curb tab panel with efficiency, curb opening length, local depression and local depression
    /// width.
    /// </summary>
    private System.Windows.Forms.Panel panel3;
    /// <summary>
    /// Designer container; it stays null unless designer code assigns it, which is why Dispose
    /// checks it before disposing.
    /// </summary>
    private System.ComponentModel.Container components = null;

    #region Constructors

    /// <summary>
    /// amodel must be a CurbInletOnGradeEditorFormModel, since the cast below throws
    /// InvalidCastException otherwise. InitializeComponent must run before InitializeIcons, because
    /// that method sets properties on tab controls created there.
    /// </summary>
    public CurbInletOnGradeWorksheetForm( SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel )
      :base(amodel, aIdentifier, nodeModel)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // Loads the help file named by the model, then ties this form to its help keyword string,
      // passed through as given.
      InitializeHelp(amodel.HelpFile);
      helpProviderSyrofenForm.SetHelpKeyword(this, "25095");
      m_CurbInletOnGradeWorksheetFormModel = ((CurbInletOnGradeEditorFormModel)(amodel));
      // Records which element kind this worksheet edits in the inherited m_ElementID field.
      m_ElementID = CurbInletOnGradeElementEditorModel.ElementId;
      InitializeIcons();

      // Marks the worksheet with the Inlets feature type.
      FeatureType = OtherCompanyNameFeatureType.Inlets;
    }

    #endregion

    #region Functions

    /// <summary>
    /// Builds one "label value unit" line per field; for example, label L, value 2.5 and unit U
    /// give "L 2.5 U". The notes and messages lines carry a label and value only, with no unit.
    /// </summary>
    public override void CopyWorksheetData()
    {
      string lDischarge = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);
      string lSlope = fdcSlope.FieldDefinition.FormLabel + " " + fdcSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSlope.FieldDefinition);
      string lGutterWidth = fdcGutterWidth.FieldDefinition.FormLabel + " " + fdcGutterWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGutterWidth.FieldDefinition);
      string lGutterCrossSlope = fdcGutterCrossSlope.FieldDefinition.FormLabel + " " + fdcGutterCrossSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGutterCrossSlope.FieldDefinition);
      string lRoadCrossSlope = fdcRoadCrossSlope.FieldDefinition.FormLabel + " " + fdcRoadCrossSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcRoadCrossSlope.FieldDefinition);
      string lManningsCoeff = fdcManningsCoefficient.FieldDefinition.FormLabel + " " + fdcManningsCoefficient.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcManningsCoefficient.FieldDefinition);
      string lEfficiency = fdcEfficiency.FieldDefinition.FormLabel + " " + fdcEfficiency.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcEfficiency.FieldDefinition);
      string lCurbOpeningLength = fdcCurbOpeningLength.FieldDefinition.FormLabel + " " + fdcCurbOpeningLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcCurbOpeningLength.FieldDefinition);
      string lLocalDepression = fdcLocalDepression.FieldDefinition.FormLabel + " " + fdcLocalDepression.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcLocalDepression.FieldDefinition);
      string lLocalDepressionWidth = fdcLocalDepressionWidth.FieldDefinition.FormLabel + " " + fdcLocalDepressionWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcLocalDepressionWidth.FieldDefinition);
      string lInterceptedFlow = fdcInterceptedFlow.FieldDefinition.FormLabel + " " + fdcInterceptedFlow.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcInterceptedFlow.FieldDefinition);
      string lBypassFlow = fdcBypassFlow.FieldDefinition.FormLabel + " " + fdcBypassFlow.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcBypassFlow.FieldDefinition);
      string lSpread = fdcSpread.FieldDefinition.FormLabel + " " + fdcSpread.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSpread.FieldDefinition);
      string lDepth = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDepth.FieldDefinition);
      string lFlowArea = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition);
      string lGutterDepression = fdcGutterDepression.FieldDefinition.FormLabel + " " + fdcGutterDepression.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGutterDepression.FieldDefinition);
      string lTotalDepression = fdcTotalDepression.FieldDefinition.FormLabel + " " + fdcTotalDepression.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcTotalDepression.FieldDefinition);
      string lVelocity = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);
      string lEquivalentCrossSlope = fdcEquivalentCrossSlope.FieldDefinition.FormLabel + " " + fdcEquivalentCrossSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcEquivalentCrossSlope.FieldDefinition);
      string lLengthFactor = fdcLengthFactor.FieldDefinition.FormLabel + " " + fdcLengthFactor.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcLengthFactor.FieldDefinition);
      string lTotalInterceptionLength = fdcTotalInterceptionLength.FieldDefinition.FormLabel + " " + fdcTotalInterceptionLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcTotalInterceptionLength.FieldDefinition);
      string lMessages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
      string lNotes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

      // Blank lines split the text into four groups, in this order: the six gutter inputs, the
      // four curb inputs, the eleven results, then messages and notes. The whole text is placed on
      // the clipboard as one string.
      Clipboard.SetDataObject(lDischarge + NewLine + lSlope + NewLine + lGutterWidth + NewLine + lGutterCrossSlope + NewLine + lRoadCrossSlope + NewLine + lManningsCoeff + NewLine + NewLine +
                              lEfficiency + NewLine + lCurbOpeningLength + NewLine + lLocalDepression + NewLine + lLocalDepressionWidth + NewLine + NewLine +
                              lInterceptedFlow + NewLine + lBypassFlow + NewLine + lSpread + NewLine + lDepth + NewLine + lFlowArea + NewLine + lGutterDepression + NewLine + lTotalDepression + NewLine + lVelocity + NewLine + lEquivalentCrossSlope + NewLine + lLengthFactor + NewLine + lTotalInterceptionLength + NewLine + NewLine +
                              lMessages + NewLine + lNotes);
    }

    /// <summary>
    /// Solves first through this class's override, so the Messages tab image is updated as well;
    /// when the solve returns false, no setup form opens.
    /// </summary>
    public override void OpenRatingTableSetupForm()
    {
      if (HandleSolveWorksheet() == true)
      {

        // Collects the ten current input values in a fixed order; OpenRatingCurveSetupForm passes
        // the same ten values in the same order to its setup form.
        System.Collections.ArrayList lArrayList = new System.Collections.ArrayList();
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.Discharge);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.Slope);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.GutterWidth);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.GutterCrossSlope);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.RoadCrossSlope);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.RoughnessCoefficient);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.Efficiency);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.CurbOpeningLength);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.LocalDepression);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.LocalDepressionWidth);

        // A new element editor model, not the worksheet's own, backs the setup dialog; the cast
        // throws if NewElementEditorModel returns another type.
        CurbInletOnGradeElementEditorModel lCurbInletOnGradeRatingTableElementEditorModel = (CurbInletOnGradeElementEditorModel)CurbInletOnGradeElementEditorModel.NewElementEditorModel();

        // The rating table model takes its selectable field IDs and current solve-for from the
        // worksheet's model, and the new model itself as its last argument.
        lCurbInletOnGradeRatingTableElementEditorModel.RatingTableElementEditorModel = new CurbInletOnGradeRatingTableElementEditorModel(CurbInletOnGradeElementEditorModel.GetRatingElementSelectableFieldIDs(), "CurbInletOnGradeRatingTableElementEditorModel", 0, CurbInletOnGradeElementEditorModel.CurrentElement.WorksheetSolveFor, lCurbInletOnGradeRatingTableElementEditorModel);
        lCurbInletOnGradeRatingTableElementEditorModel.Position = CurbInletOnGradeElementEditorModel.Position;

        // Copies the entries of the element's RatingTableSetupCollection into the new model, so
        // the dialog opens with them in place.
        lCurbInletOnGradeRatingTableElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(CurbInletOnGradeElementEditorModel.CurrentElement.RatingTableSetupCollection);

        // The dialog gets a new FlowMaster form model, the MDI parent and the project tree node;
        // ShowDialog with this form as owner blocks until the dialog closes.
        RatingTableSetupForm lRatingTableSetupForm = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(), lCurbInletOnGradeRatingTableElementEditorModel, lArrayList, MdiParent, ProjectExplorerTreeNodeModel);
        lRatingTableSetupForm.ShowDialog(this);
      }
    }

    /// <summary>
    /// Follows the same solve-then-seed flow as OpenRatingTableSetupForm, but for a rating curve.
    /// </summary>
    public override void OpenRatingCurveSetupForm()
    {
      if (HandleSolveWorksheet() == true)
      {

        System.Collections.ArrayList lRatingCurveTypesArrayList = new System.Collections.ArrayList();
        // The curve types are the current solve-for and bypass flow, stored as ints; when the
        // worksheet already solves for bypass flow, the list holds that value twice.
        lRatingCurveTypesArrayList.Add((int)CurbInletOnGradeElementEditorModel.CurrentElement.WorksheetSolveFor);
        lRatingCurveTypesArrayList.Add((int)WorksheetSolveFor.SolveForBypassFlow);

        System.Collections.ArrayList lArrayList = new System.Collections.ArrayList();
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.Discharge);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.Slope);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.GutterWidth);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.GutterCrossSlope);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.RoadCrossSlope);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.RoughnessCoefficient);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.Efficiency);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.CurbOpeningLength);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.LocalDepression);
        lArrayList.Add(CurbInletOnGradeElementEditorModel.CurrentElement.LocalDepressionWidth);

        CurbInletOnGradeElementEditorModel lGradeInletOnGradeRatingCurveElementEditorModel = (CurbInletOnGradeElementEditorModel)CurbInletOnGradeElementEditorModel.NewElementEditorModel();

        // The new curve element manager is assigned before the curve editor model is built,
        // because the constructor call below reads this property as an argument; in the other
        // order, it would receive whatever the property held before.
        lGradeInletOnGradeRatingCurveElementEditorModel.CurbInletOnGradeRatingCurveElementManager = new Syrofen.FlowMaster.Domain.RatingElements.RatingCurveElementManager();

        // Unlike the table case, the selectable field IDs, numeric presentation manager, event
        // channel and undo manager come from the new model, while solve-for and the friction
        // method come from the worksheet's current element.
        lGradeInletOnGradeRatingCurveElementEditorModel.RatingCurveEditorModel = new CurbInletOnGradeRatingCurveElementEditorModel(lGradeInletOnGradeRatingCurveElementEditorModel, lRatingCurveTypesArrayList, lGradeInletOnGradeRatingCurveElementEditorModel.GetRatingElementSelectableFieldIDs(), "CurbInletOnGradeRatingCurveElementEditorModel", 0, lGradeInletOnGradeRatingCurveElementEditorModel.CurbInletOnGradeRatingCurveElementManager, lGradeInletOnGradeRatingCurveElementEditorModel.NumericPresentationManager, lGradeInletOnGradeRatingCurveElementEditorModel.EventChannel, lGradeInletOnGradeRatingCurveElementEditorModel.UndoManager, CurbInletOnGradeElementEditorModel.CurrentElement.WorksheetSolveFor, CurbInletOnGradeElementEditorModel.CurrentElement.SelectedFrictionMethod);
        // Carries the worksheet model's Position over to the new model.
        lGradeInletOnGradeRatingCurveElementEditorModel.Position = CurbInletOnGradeElementEditorModel.Position;

        lGradeInletOnGradeRatingCurveElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(CurbInletOnGradeElementEditorModel.CurrentElement.RatingCurveSetupCollection);

        RatingCurveSetupForm lRatingCurveSetupForm = new RatingCurveSetupForm(m_formModel.NewFlowMasterFormModel(), lGradeInletOnGradeRatingCurveElementEditorModel, lArrayList, MdiParent, ProjectExplorerTreeNodeModel);
        lRatingCurveSetupForm.ShowDialog(this);
      }
    }

    /// <summary>
    /// These overrides only name the detailed report editor model type and the cross-section type
    /// for this inlet; nothing in this class creates instances of them.
    /// </summary>
    protected override Type DetailedReportEditorModelType
    {
      get { return typeof(CurbInletOnGradeDetailedReportEditorModel); }
    }
    protected override Type CrossSectionType
    {
      get { return typeof(CurbInletOnGradeCrossSection); }
    }

    /// <summary>
    /// Initializes the solve button's visuals before the base visual setup runs.
    /// </summary>
    protected override void InitializeVisually()
    {
      solveButtonControl.LazyInitializeVisually();
      base.InitializeVisually();
    }

    /// <summary>
    /// Binds each control to the field definition with the given name, so the names must match the
    /// model's fields; the Manning's coefficient control is bound to RoughnessCoefficient.
    /// </summary>
    protected override void InitializeBindings()
    {
      // Lets pending window messages be handled before the binding work starts.
      System.Windows.Forms.Application.DoEvents();

      // The wait cursor covers the main bindings only; it is reset before the notes and messages
      // bindings and the solve-for combo box width change, whose cast throws if the active input
      // control is not a ComboBox.
      Cursor.Current = Cursors.WaitCursor;

      fdcSolveFor.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
      fdcDischarge.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("Discharge");
      fdcSlope.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("Slope");
      fdcGutterWidth.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("GutterWidth");
      fdcGutterCrossSlope.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("GutterCrossSlope");
      fdcRoadCrossSlope.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("RoadCrossSlope");
      fdcManningsCoefficient.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
      fdcEfficiency.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("Efficiency");
      fdcLocalDepression.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("LocalDepression");
      fdcLocalDepressionWidth.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("LocalDepressionWidth");
      fdcCurbOpeningLength.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("CurbOpeningLength");
      //Worksheet Data
      fdcInterceptedFlow.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("InterceptedFlow");
      fdcBypassFlow.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("BypassFlow");
      fdcSpread.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("Spread");
      fdcDepth.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth");
      fdcFlowArea.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("FlowArea");
      fdcGutterDepression.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("GutterDepression");
      fdcTotalDepression.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("TotalDepression");
      fdcVelocity.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("Velocity");
      fdcEquivalentCrossSlope.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("EquivalentCrossSlope");
      fdcLengthFactor.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("LengthFactor");
      fdcTotalInterceptionLength.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("TotalInterceptionLength");

      Cursor.Current = Cursors.Default;

      worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("Notes");
      worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("Messages");
      ((System.Windows.Forms.ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;

    }

    /// <summary>
    /// Refreshes every bound control in order: inputs, then results, then notes and messages.
    /// </summary>
    protected override void RefreshBoundControls(object aoSender, EventArgs aea)
    {
      // Any exception from refreshing the solve-for control is caught and dropped, so the
      // remaining refreshes still run; the other refresh calls are not guarded.
      try
      {
        fdcSolveFor.RefreshControls();
      }
      catch
      {
      }
      fdcDischarge.RefreshControls();
      fdcSlope.RefreshControls();
      fdcGutterWidth.RefreshControls();
      fdcGutterCrossSlope.RefreshControls();
      fdcRoadCrossSlope.RefreshControls();
      fdcManningsCoefficient.RefreshControls();
      fdcCurbOpeningLength.RefreshControls();
      fdcLocalDepression.RefreshControls();
      fdcLocalDepressionWidth.RefreshControls();
      fdcEfficiency.RefreshControls();
      //Worksheet Data
      fdcInterceptedFlow.RefreshControls();
      fdcBypassFlow.RefreshControls();
      fdcSpread.RefreshControls();
      fdcDepth.RefreshControls();
      fdcFlowArea.RefreshControls();
      fdcGutterDepression.RefreshControls();
      fdcTotalDepression.RefreshControls();
      fdcVelocity.RefreshControls();
      fdcEquivalentCrossSlope.RefreshControls();
      fdcLengthFactor.RefreshControls();
      fdcTotalInterceptionLength.RefreshControls();
      worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
      worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
    }

    /// <summary>
    /// Disposes the designer components only on explicit disposal, then lets the base form dispose
    /// itself.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Runs the base solve, then sets the Messages tab image to index 36 when the current element's
    /// CalculationMessages equals the empty string, and to 35 otherwise; the base result is
    /// returned unchanged.
    /// </summary>
    protected override bool HandleSolveWorksheet()
    {
      bool lIsSolved = base.HandleSolveWorksheet();
      // Reads the element through FormModel cast to FlowMasterFormModel, so this cast throws if
      // the form model is of another type.
      if (((FlowMasterFormModel)FormModel).ElementEditorModel.CurrentElement.CalculationMessages == "")
        tabPageExtMessages.ImageIndex = 36;
      else
        tabPageExtMessages.ImageIndex = 35;

      return lIsSolved;
    }

    /// <summary>
    /// Sets the window icon from the "worksheetinlet" graphic resource and attaches the shared
    /// toolbar image list so that tab image indexes resolve; the Messages tab starts with image 36,
    /// the same one HandleSolveWorksheet uses when there are no messages.
    /// </summary>
    private void InitializeIcons()
    {
      Icon = (System.Drawing.Icon)GraphicResourceManager.Current["worksheetinlet"];
      tabControlExtWorksheet.ImageList = FlowMaster.Images.ToolbarMenuImages.Images;
      tabPageExtMessages.ImageIndex = 36;
    }

    /// <summary>
    /// Index 1 is the Messages page, the second page added to tabControlExtWorksheet, so switching
    /// to any other page, which here is only Calculations, re-solves the worksheet; the solve
    /// result is ignored.
    /// </summary>
    private void tabControlExtWorksheet_SelectedIndexChanged(object sender, EventArgs e)
    {
      if(tabControlExtWorksheet.SelectedIndex != 1)
        HandleSolveWorksheet();
    }
    #endregion

    /// <summary>
    /// Casts base.FormModel on every read and throws if the form model is of another type.
    /// </summary>
    private CurbInletOnGradeEditorFormModel CurbInletOnGradeEditorFormModel
    {
      get
      {
        return (CurbInletOnGradeEditorFormModel)base.FormModel;
      }
    }

    /// <summary>
    /// Element editor model behind all bindings, refreshes and rating setups, reached through the
    /// form model on every read.
    /// </summary>
    private CurbInletOnGradeElementEditorModel CurbInletOnGradeElementEditorModel
    {
      get
      {
        return CurbInletOnGradeEditorFormModel.CurbInletOnGradeElementEditorModel;
      }
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Designer layout: the outer tab control holds Calculations and Messages, and its
    /// SelectedIndexChanged event is wired to the re-solving handler. Calculations carries the
    /// solve-for control, the solve button, the results panel and the inner Curb and Gutter tabs.
    /// Result controls have TabStop off, and every field control starts with a null FieldDefinition
    /// until InitializeBindings sets it.
    /// </summary>
    private void InitializeComponent()
    {
      this.panel1 = new System.Windows.Forms.Panel();
      this.fdcTotalInterceptionLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcLengthFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcEquivalentCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcTotalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcGutterDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcInterceptedFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcBypassFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcSpread = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcManningsCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcRoadCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcGutterCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcGutterWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcLocalDepressionWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcLocalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcCurbOpeningLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcEfficiency = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
      this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
      this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.tabControlExtCurbInlet = new System.Windows.Forms.TabControl();
      this.tabPageExtCurb = new System.Windows.Forms.TabPage();
      this.panel3 = new System.Windows.Forms.Panel();
      this.tabPageExtGutter = new System.Windows.Forms.TabPage();
      this.panel2 = new System.Windows.Forms.Panel();
      this.tabPageExtMessages = new System.Windows.Forms.TabPage();
      this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
      this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
      this.statusBarAdvWorksheet.SuspendLayout();
      this.panel1.SuspendLayout();
      this.tabControlExtWorksheet.SuspendLayout();
      this.tabPageExtCalculations.SuspendLayout();
      this.tabControlExtCurbInlet.SuspendLayout();
      this.tabPageExtCurb.SuspendLayout();
      this.panel3.SuspendLayout();
      this.tabPageExtGutter.SuspendLayout();
      this.panel2.SuspendLayout();
      this.tabPageExtMessages.SuspendLayout();
      this.SuspendLayout();
      // 
      // statusBarAdvWorksheet
      // 
      this.statusBarAdvWorksheet.DockPadding.All = 3;
      this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 378);
      this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
      this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
      this.statusBarAdvWorksheet.Size = new System.Drawing.Size(730, 22);
      this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
      // 
      // panel1
      // 
      this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panel1.Controls.Add(this.fdcTotalInterceptionLength);
      this.panel1.Controls.Add(this.fdcLengthFactor);
      this.panel1.Controls.Add(this.fdcEquivalentCrossSlope);
      this.panel1.Controls.Add(this.fdcVelocity);
      this.panel1.Controls.Add(this.fdcTotalDepression);
      this.panel1.Controls.Add(this.fdcGutterDepression);
      this.panel1.Controls.Add(this.fdcFlowArea);
      this.panel1.Controls.Add(this.fdcDepth);
      this.panel1.Controls.Add(this.fdcInterceptedFlow);
      this.panel1.Controls.Add(this.fdcBypassFlow);
      this.panel1.Controls.Add(this.fdcSpread);
      this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
      this.panel1.Location = new System.Drawing.Point(360, 62);
      this.panel1.Name = "panel1";
      this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
      this.panel1.Size = new System.Drawing.Size(360, 280);
      this.panel1.TabIndex = 3;
      // 
      // fdcTotalInterceptionLength
      // 
      this.fdcTotalInterceptionLength.FieldDefinition = null;
      this.fdcTotalInterceptionLength.FieldDefinitionName = null;
      this.fdcTotalInterceptionLength.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcTotalInterceptionLength.HighReadOnlyColor = false;
      this.fdcTotalInterceptionLength.InputBackColor = System.Drawing.Color.Empty;
      this.fdcTotalInterceptionLength.Location = new System.Drawing.Point(8, 248);
      this.fdcTotalInterceptionLength.Name = "fdcTotalInterceptionLength";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcTotalInterceptionLength, false);
      this.fdcTotalInterceptionLength.Size = new System.Drawing.Size(352, 22);
      this.fdcTotalInterceptionLength.StandardCheckBox = false;
      this.fdcTotalInterceptionLength.TabIndex = 10;
      this.fdcTotalInterceptionLength.TabStop = false;
      this.fdcTotalInterceptionLength.UnitsContextMenu = true;
      // 
      // fdcLengthFactor
      // 
      this.fdcLengthFactor.FieldDefinition = null;
      this.fdcLengthFactor.FieldDefinitionName = null;
      this.fdcLengthFactor.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcLengthFactor.HighReadOnlyColor = false;
      this.fdcLengthFactor.InputBackColor = System.Drawing.Color.Empty;
      this.fdcLengthFactor.Location = new System.Drawing.Point(8, 224);
      this.fdcLengthFactor.Name = "fdcLengthFactor";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcLengthFactor, false);
      this.fdcLengthFactor.Size = new System.Drawing.Size(352, 22);
      this.fdcLengthFactor.StandardCheckBox = false;
      this.fdcLengthFactor.TabIndex = 9;
      this.fdcLengthFactor.TabStop = false;
      this.fdcLengthFactor.UnitsContextMenu = true;
      // 
      // fdcEquivalentCrossSlope
      // 
      this.fdcEquivalentCrossSlope.FieldDefinition = null;
      this.fdcEquivalentCrossSlope.FieldDefinitionName = null;
      this.fdcEquivalentCrossSlope.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcEquivalentCrossSlope.HighReadOnlyColor = false;
      this.fdcEquivalentCrossSlope.InputBackColor = System.Drawing.Color.Empty;
      this.fdcEquivalentCrossSlope.Location = new System.Drawing.Point(8, 200);
      this.fdcEquivalentCrossSlope.Name = "fdcEquivalentCrossSlope";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcEquivalentCrossSlope, false);
      this.fdcEquivalentCrossSlope.Size = new System.Drawing.Size(352, 22);
      this.fdcEquivalentCrossSlope.StandardCheckBox = false;
      this.fdcEquivalentCrossSlope.TabIndex = 8;
      this.fdcEquivalentCrossSlope.TabStop = false;
      this.fdcEquivalentCrossSlope.UnitsContextMenu = true;
      // 
      // fdcVelocity
      // 
      this.fdcVelocity.FieldDefinition = null;
      this.fdcVelocity.FieldDefinitionName = null;
      this.fdcVelocity.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcVelocity.HighReadOnlyColor = false;
      this.fdcVelocity.InputBackColor = System.Drawing.Color.Empty;
      this.fdcVelocity.Location = new System.Drawing.Point(8, 176);
      this.fdcVelocity.Name = "fdcVelocity";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocity, false);
      this.fdcVelocity.Size = new System.Drawing.Size(352, 22);
      this.fdcVelocity.StandardCheckBox = false;
      this.fdcVelocity.TabIndex = 7;
      this.fdcVelocity.TabStop = false;
      this.fdcVelocity.UnitsContextMenu = true;
      // 
      // fdcTotalDepression
      // 
      this.fdcTotalDepression.FieldDefinition = null;
      this.fdcTotalDepression.FieldDefinitionName = null;
      this.fdcTotalDepression.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcTotalDepression.HighReadOnlyColor = false;
      this.fdcTotalDepression.InputBackColor = System.Drawing.Color.Empty;
      this.fdcTotalDepression.Location = new System.Drawing.Point(8, 152);
      this.fdcTotalDepression.Name = "fdcTotalDepression";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcTotalDepression, false);
      this.fdcTotalDepression.Size = new System.Drawing.Size(352, 22);
      this.fdcTotalDepression.StandardCheckBox = false;
      this.fdcTotalDepression.TabIndex = 6;
      this.fdcTotalDepression.TabStop = false;
      this.fdcTotalDepression.UnitsContextMenu = true;
      // 
      // fdcGutterDepression
      // 
      this.fdcGutterDepression.FieldDefinition = null;
      this.fdcGutterDepression.FieldDefinitionName = null;
      this.fdcGutterDepression.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcGutterDepression.HighReadOnlyColor = false;
      this.fdcGutterDepression.InputBackColor = System.Drawing.Color.Empty;
      this.fdcGutterDepression.Location = new System.Drawing.Point(8, 128);
      this.fdcGutterDepression.Name = "fdcGutterDepression";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcGutterDepression, false);
      this.fdcGutterDepression.Size = new System.Drawing.Size(352, 22);
      this.fdcGutterDepression.StandardCheckBox = false;
      this.fdcGutterDepression.TabIndex = 5;
      this.fdcGutterDepression.TabStop = false;
      this.fdcGutterDepression.UnitsContextMenu = true;
      // 
      // fdcFlowArea
      // 
      this.fdcFlowArea.FieldDefinition = null;
      this.fdcFlowArea.FieldDefinitionName = null;
      this.fdcFlowArea.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcFlowArea.HighReadOnlyColor = false;
      this.fdcFlowArea.InputBackColor = System.Drawing.Color.Empty;
      this.fdcFlowArea.Location = new System.Drawing.Point(8, 104);
      this.fdcFlowArea.Name = "fdcFlowArea";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowArea, false);
      this.fdcFlowArea.Size = new System.Drawing.Size(352, 22);
      this.fdcFlowArea.StandardCheckBox = false;
      this.fdcFlowArea.TabIndex = 4;
      this.fdcFlowArea.TabStop = false;
      this.fdcFlowArea.UnitsContextMenu = true;
      // 
      // fdcDepth
      // 
      this.fdcDepth.FieldDefinition = null;
      this.fdcDepth.FieldDefinitionName = null;
      this.fdcDepth.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcDepth.HighReadOnlyColor = false;
      this.fdcDepth.InputBackColor = System.Drawing.Color.Empty;
      this.fdcDepth.Location = new System.Drawing.Point(8, 80);
      this.fdcDepth.Name = "fdcDepth";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcDepth, false);
      this.fdcDepth.Size = new System.Drawing.Size(352, 22);
      this.fdcDepth.StandardCheckBox = false;
      this.fdcDepth.TabIndex = 3;
      this.fdcDepth.TabStop = false;
      this.fdcDepth.UnitsContextMenu = true;
      // 
      // fdcInterceptedFlow
      // 
      this.fdcInterceptedFlow.FieldDefinition = null;
      this.fdcInterceptedFlow.FieldDefinitionName = null;
      this.fdcInterceptedFlow.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcInterceptedFlow.ForeColor = System.Drawing.SystemColors.ControlText;
      this.fdcInterceptedFlow.HighReadOnlyColor = false;
      this.fdcInterceptedFlow.InputBackColor = System.Drawing.Color.Empty;
      this.fdcInterceptedFlow.Location = new System.Drawing.Point(8, 8);
      this.fdcInterceptedFlow.Name = "fdcInterceptedFlow";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcInterceptedFlow, false);
      this.fdcInterceptedFlow.Size = new System.Drawing.Size(352, 22);
      this.fdcInterceptedFlow.StandardCheckBox = false;
      this.fdcInterceptedFlow.TabIndex = 0;
      this.fdcInterceptedFlow.TabStop = false;
      this.fdcInterceptedFlow.UnitsContextMenu = true;
      // 
      // fdcBypassFlow
      // 
      this.fdcBypassFlow.FieldDefinition = null;
      this.fdcBypassFlow.FieldDefinitionName = null;
      this.fdcBypassFlow.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcBypassFlow.ForeColor = System.Drawing.SystemColors.ControlText;
      this.fdcBypassFlow.HighReadOnlyColor = false;
      this.fdcBypassFlow.InputBackColor = System.Drawing.Color.Empty;
      this.fdcBypassFlow.Location = new System.Drawing.Point(8, 32);
      this.fdcBypassFlow.Name = "fdcBypassFlow";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcBypassFlow, false);
      this.fdcBypassFlow.Size = new System.Drawing.Size(352, 22);
      this.fdcBypassFlow.StandardCheckBox = false;
      this.fdcBypassFlow.TabIndex = 1;
      this.fdcBypassFlow.TabStop = false;
      this.fdcBypassFlow.UnitsContextMenu = true;
      // 
      // fdcSpread
      // 
      this.fdcSpread.FieldDefinition = null;
      this.fdcSpread.FieldDefinitionName = null;
      this.fdcSpread.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcSpread.HighReadOnlyColor = false;
      this.fdcSpread.InputBackColor = System.Drawing.Color.Empty;
      this.fdcSpread.Location = new System.Drawing.Point(8, 56);
      this.fdcSpread.Name = "fdcSpread";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcSpread, false);
      this.fdcSpread.Size = new System.Drawing.Size(352, 22);
      this.fdcSpread.StandardCheckBox = false;
      this.fdcSpread.TabIndex = 2;
      this.fdcSpread.TabStop = false;
      this.fdcSpread.UnitsContextMenu = true;
      // 
      // fdcManningsCoefficient
      // 
      this.fdcManningsCoefficient.FieldDefinition = null;
      this.fdcManningsCoefficient.FieldDefinitionName = null;
      this.fdcManningsCoefficient.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcManningsCoefficient.ForeColor = System.Drawing.SystemColors.ControlText;
      this.fdcManningsCoefficient.HighReadOnlyColor = false;
      this.fdcManningsCoefficient.InputBackColor = System.Drawing.Color.Empty;
      this.fdcManningsCoefficient.Location = new System.Drawing.Point(8, 128);
      this.fdcManningsCoefficient.Name = "fdcManningsCoefficient";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcManningsCoefficient, false);
      this.fdcManningsCoefficient.Size = new System.Drawing.Size(344, 22);
      this.fdcManningsCoefficient.StandardCheckBox = false;
      this.fdcManningsCoefficient.TabIndex = 5;
      this.fdcManningsCoefficient.UnitsContextMenu = true;
      // 
      // fdcRoadCrossSlope
      // 
      this.fdcRoadCrossSlope.FieldDefinition = null;
      this.fdcRoadCrossSlope.FieldDefinitionName = null;
      this.fdcRoadCrossSlope.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcRoadCrossSlope.ForeColor = System.Drawing.SystemColors.ControlText;
      this.fdcRoadCrossSlope.HighReadOnlyColor = false;
      this.fdcRoadCrossSlope.InputBackColor = System.Drawing.Color.Empty;
      this.fdcRoadCrossSlope.Location = new System.Drawing.Point(8, 104);
      this.fdcRoadCrossSlope.Name = "fdcRoadCrossSlope";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcRoadCrossSlope, false);
      this.fdcRoadCrossSlope.Size = new System.Drawing.Size(344, 22);
      this.fdcRoadCrossSlope.StandardCheckBox = false;
      this.fdcRoadCrossSlope.TabIndex = 4;
      this.fdcRoadCrossSlope.UnitsContextMenu = true;
      // 
      // fdcGutterCrossSlope
      // 
      this.fdcGutterCrossSlope.FieldDefinition = null;
      this.fdcGutterCrossSlope.FieldDefinitionName = null;
      this.fdcGutterCrossSlope.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcGutterCrossSlope.ForeColor = System.Drawing.SystemColors.ControlText;
      this.fdcGutterCrossSlope.HighReadOnlyColor = false;
      this.fdcGutterCrossSlope.InputBackColor = System.Drawing.Color.Empty;
      this.fdcGutterCrossSlope.Location = new System.Drawing.Point(8, 80);
      this.fdcGutterCrossSlope.Name = "fdcGutterCrossSlope";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcGutterCrossSlope, false);
      this.fdcGutterCrossSlope.Size = new System.Drawing.Size(344, 22);
      this.fdcGutterCrossSlope.StandardCheckBox = false;
      this.fdcGutterCrossSlope.TabIndex = 3;
      this.fdcGutterCrossSlope.UnitsContextMenu = true;
      // 
      // fdcGutterWidth
      // 
      this.fdcGutterWidth.FieldDefinition = null;
      this.fdcGutterWidth.FieldDefinitionName = null;
      this.fdcGutterWidth.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcGutterWidth.ForeColor = System.Drawing.SystemColors.ControlText;
      this.fdcGutterWidth.HighReadOnlyColor = false;
      this.fdcGutterWidth.InputBackColor = System.Drawing.Color.Empty;
      this.fdcGutterWidth.Location = new System.Drawing.Point(8, 56);
      this.fdcGutterWidth.Name = "fdcGutterWidth";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcGutterWidth, false);
      this.fdcGutterWidth.Size = new System.Drawing.Size(344, 22);
      this.fdcGutterWidth.StandardCheckBox = false;
      this.fdcGutterWidth.TabIndex = 2;
      this.fdcGutterWidth.UnitsContextMenu = true;
      // 
      // fdcSlope
      // 
      this.fdcSlope.FieldDefinition = null;
      this.fdcSlope.FieldDefinitionName = null;
      this.fdcSlope.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcSlope.ForeColor = System.Drawing.SystemColors.ControlText;
      this.fdcSlope.HighReadOnlyColor = false;
      this.fdcSlope.InputBackColor = System.Drawing.Color.Empty;
      this.fdcSlope.Location = new System.Drawing.Point(8, 32);
      this.fdcSlope.Name = "fdcSlope";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcSlope, false);
      this.fdcSlope.Size = new System.Drawing.Size(344, 22);
      this.fdcSlope.StandardCheckBox = false;
      this.fdcSlope.TabIndex = 1;
      this.fdcSlope.UnitsContextMenu = true;
      // 
      // fdcDischarge
      // 
      this.fdcDischarge.FieldDefinition = null;
      this.fdcDischarge.FieldDefinitionName = null;
      this.fdcDischarge.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcDischarge.ForeColor = System.Drawing.SystemColors.ControlText;
      this.fdcDischarge.HighReadOnlyColor = false;
      this.fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
      this.fdcDischarge.Location = new System.Drawing.Point(8, 8);
      this.fdcDischarge.Name = "fdcDischarge";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischarge, false);
      this.fdcDischarge.Size = new System.Drawing.Size(344, 22);
      this.fdcDischarge.StandardCheckBox = false;
      this.fdcDischarge.TabIndex = 0;
      this.fdcDischarge.UnitsContextMenu = true;
      // 
      // fdcLocalDepressionWidth
      // 
      this.fdcLocalDepressionWidth.FieldDefinition = null;
      this.fdcLocalDepressionWidth.FieldDefinitionName = null;
      this.fdcLocalDepressionWidth.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcLocalDepressionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
      this.fdcLocalDepressionWidth.HighReadOnlyColor = false;
      this.fdcLocalDepressionWidth.InputBackColor = System.Drawing.Color.Empty;
      this.fdcLocalDepressionWidth.Location = new System.Drawing.Point(8, 80);
      this.fdcLocalDepressionWidth.Name = "fdcLocalDepressionWidth";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcLocalDepressionWidth, false);
      this.fdcLocalDepressionWidth.Size = new System.Drawing.Size(344, 22);
      this.fdcLocalDepressionWidth.StandardCheckBox = false;
      this.fdcLocalDepressionWidth.TabIndex = 3;
      this.fdcLocalDepressionWidth.UnitsContextMenu = true;
      // 
      // fdcLocalDepression
      // 
      this.fdcLocalDepression.FieldDefinition = null;
      this.fdcLocalDepression.FieldDefinitionName = null;
      this.fdcLocalDepression.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcLocalDepression.ForeColor = System.Drawing.SystemColors.ControlText;
      this.fdcLocalDepression.HighReadOnlyColor = false;
      this.fdcLocalDepression.InputBackColor = System.Drawing.Color.Empty;
      this.fdcLocalDepression.Location = new System.Drawing.Point(8, 56);
      this.fdcLocalDepression.Name = "fdcLocalDepression";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcLocalDepression, false);
      this.fdcLocalDepression.Size = new System.Drawing.Size(344, 22);
      this.fdcLocalDepression.StandardCheckBox = false;
      this.fdcLocalDepression.TabIndex = 2;
      this.fdcLocalDepression.UnitsContextMenu = true;
      // 
      // fdcCurbOpeningLength
      // 
      this.fdcCurbOpeningLength.FieldDefinition = null;
      this.fdcCurbOpeningLength.FieldDefinitionName = null;
      this.fdcCurbOpeningLength.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcCurbOpeningLength.ForeColor = System.Drawing.SystemColors.ControlText;
      this.fdcCurbOpeningLength.HighReadOnlyColor = true;
      this.fdcCurbOpeningLength.InputBackColor = System.Drawing.Color.Empty;
      this.fdcCurbOpeningLength.Location = new System.Drawing.Point(8, 32);
      this.fdcCurbOpeningLength.Name = "fdcCurbOpeningLength";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcCurbOpeningLength, false);
      this.fdcCurbOpeningLength.Size = new System.Drawing.Size(344, 22);
      this.fdcCurbOpeningLength.StandardCheckBox = false;
      this.fdcCurbOpeningLength.TabIndex = 1;
      this.fdcCurbOpeningLength.UnitsContextMenu = true;
      // 
      // fdcEfficiency
      // 
      this.fdcEfficiency.FieldDefinition = null;
      this.fdcEfficiency.FieldDefinitionName = null;
      this.fdcEfficiency.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcEfficiency.ForeColor = System.Drawing.SystemColors.ControlText;
      this.fdcEfficiency.HighReadOnlyColor = true;
      this.fdcEfficiency.InputBackColor = System.Drawing.Color.Empty;
      this.fdcEfficiency.Location = new System.Drawing.Point(8, 8);
      this.fdcEfficiency.Name = "fdcEfficiency";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcEfficiency, false);
      this.fdcEfficiency.Size = new System.Drawing.Size(344, 22);
      this.fdcEfficiency.StandardCheckBox = false;
      this.fdcEfficiency.TabIndex = 0;
      this.fdcEfficiency.UnitsContextMenu = true;
      // 
      // tabControlExtWorksheet
      // 
      this.tabControlExtWorksheet.Controls.Add(this.tabPageExtCalculations);
      this.tabControlExtWorksheet.Controls.Add(this.tabPageExtMessages);
      this.tabControlExtWorksheet.HotTrack = true;
      this.tabControlExtWorksheet.Location = new System.Drawing.Point(0, 8);
      this.tabControlExtWorksheet.Name = "tabControlExtWorksheet";
      this.tabControlExtWorksheet.SelectedIndex = 0;
      this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtWorksheet, false);
      this.tabControlExtWorksheet.Size = new System.Drawing.Size(728, 376);
      this.tabControlExtWorksheet.TabIndex = 4;
      this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
      // 
      // tabPageExtCalculations
      // 
      this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
      this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
      this.tabPageExtCalculations.Controls.Add(this.panel1);
      this.tabPageExtCalculations.Controls.Add(this.tabControlExtCurbInlet);
      this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 22);
      this.tabPageExtCalculations.Name = "tabPageExtCalculations";
      this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
      this.tabPageExtCalculations.Size = new System.Drawing.Size(720, 350);
      this.tabPageExtCalculations.TabIndex = 0;
      this.tabPageExtCalculations.Text = "Calculations";
      // 
      // fdcSolveFor
      // 
      this.fdcSolveFor.FieldDefinition = null;
      this.fdcSolveFor.FieldDefinitionName = null;
      this.fdcSolveFor.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcSolveFor.HighReadOnlyColor = true;
      this.fdcSolveFor.InputBackColor = System.Drawing.Color.Empty;
      this.fdcSolveFor.Location = new System.Drawing.Point(8, 12);
      this.fdcSolveFor.Name = "fdcSolveFor";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcSolveFor, false);
      this.fdcSolveFor.Size = new System.Drawing.Size(272, 22);
      this.fdcSolveFor.StandardCheckBox = false;
      this.fdcSolveFor.TabIndex = 1;
      this.fdcSolveFor.UnitsContextMenu = true;
      // 
      // tabControlExtCurbInlet
      // 
      this.tabControlExtCurbInlet.Controls.Add(this.tabPageExtCurb);
      this.tabControlExtCurbInlet.Controls.Add(this.tabPageExtGutter);
      this.tabControlExtCurbInlet.HotTrack = true;
      this.tabControlExtCurbInlet.Location = new System.Drawing.Point(0, 42);
      this.tabControlExtCurbInlet.Name = "tabControlExtCurbInlet";
      this.tabControlExtCurbInlet.SelectedIndex = 0;
      this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtCurbInlet, false);
      this.tabControlExtCurbInlet.Size = new System.Drawing.Size(360, 304);
      this.tabControlExtCurbInlet.TabIndex = 5;
      // 
      // tabPageExtCurb
      // 
      this.tabPageExtCurb.Controls.Add(this.panel3);
      this.tabPageExtCurb.Location = new System.Drawing.Point(4, 22);
      this.tabPageExtCurb.Name = "tabPageExtCurb";
      this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCurb, false);
      this.tabPageExtCurb.Size = new System.Drawing.Size(352, 278);
      this.tabPageExtCurb.TabIndex = 1;
      this.tabPageExtCurb.Text = "Curb";
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.fdcLocalDepressionWidth);
      this.panel3.Controls.Add(this.fdcLocalDepression);
      this.panel3.Controls.Add(this.fdcCurbOpeningLength);
      this.panel3.Controls.Add(this.fdcEfficiency);
      this.panel3.Location = new System.Drawing.Point(0, 0);
      this.panel3.Name = "panel3";
      this.helpProviderSyrofenForm.SetShowHelp(this.panel3, false);
      this.panel3.Size = new System.Drawing.Size(352, 272);
      this.panel3.TabIndex = 0;
      // 
      // tabPageExtGutter
      // 
      this.tabPageExtGutter.Controls.Add(this.panel2);
      this.tabPageExtGutter.Location = new System.Drawing.Point(4, 22);
      this.tabPageExtGutter.Name = "tabPageExtGutter";
      this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGutter, false);
      this.tabPageExtGutter.Size = new System.Drawing.Size(352, 278);
      this.tabPageExtGutter.TabIndex = 0;
      this.tabPageExtGutter.Text = "Gutter";
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.fdcGutterWidth);
      this.panel2.Controls.Add(this.fdcSlope);
      this.panel2.Controls.Add(this.fdcDischarge);
      this.panel2.Controls.Add(this.fdcManningsCoefficient);
      this.panel2.Controls.Add(this.fdcRoadCrossSlope);
      this.panel2.Controls.Add(this.fdcGutterCrossSlope);
      this.panel2.Location = new System.Drawing.Point(0, 0);
      this.panel2.Name = "panel2";
      this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
      this.panel2.Size = new System.Drawing.Size(344, 272);
      this.panel2.TabIndex = 0;
      // 
      // tabPageExtMessages
      // 
      this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
      this.tabPageExtMessages.Location = new System.Drawing.Point(4, 22);
      this.tabPageExtMessages.Name = "tabPageExtMessages";
      this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
      this.tabPageExtMessages.Size = new System.Drawing.Size(720, 350);
      this.tabPageExtMessages.TabIndex = 1;
      this.tabPageExtMessages.Text = "Messages";
      // 
      // worksheetMessagesControl
      // 
      this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
      this.worksheetMessagesControl.Name = "worksheetMessagesControl";
      this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
      this.worksheetMessagesControl.Size = new System.Drawing.Size(704, 328);
      this.worksheetMessagesControl.TabIndex = 0;
      // 
      // solveButtonControl
      // 
      this.solveButtonControl.Location = new System.Drawing.Point(256, 12);
      this.solveButtonControl.Name = "solveButtonControl";
      this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
      this.solveButtonControl.TabIndex = 6;
      // 
      // CurbInletOnGradeWorksheetForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(730, 400);
      this.Controls.Add(this.tabControlExtWorksheet);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.Name = "CurbInletOnGradeWorksheetForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, false);
      this.Text = "CurbInletOnGradeWorksheetForm";
      this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
      this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
      this.statusBarAdvWorksheet.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.tabControlExtWorksheet.ResumeLayout(false);
      this.tabPageExtCalculations.ResumeLayout(false);
      this.tabControlExtCurbInlet.ResumeLayout(false);
      this.tabPageExtCurb.ResumeLayout(false);
      this.panel3.ResumeLayout(false);
      this.tabPageExtGutter.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.tabPageExtMessages.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

  }
}
