/*
 * Runs a worksheet window for a slot inlet on grade. It binds 22 field-definition controls, plus
 * the notes and messages controls, to named fields of an element editor model reached through the
 * form model, and refreshes them on request. Gutter and slot inputs sit on two inner tabs and
 * results on a side panel, while notes and calculation messages sit on a second top-level tab
 * whose icon follows each solve. The ten input values feed two setup dialogs, for a rating table
 * and a rating curve; each opens only after a successful solve and works on a newly created
 * element editor model. A copy command writes every label, value and unit to the clipboard as
 * plain text.
 */
using Syrofen.FlowMaster.Images;

namespace Syrofen.FlowMaster.Forms
{
   #region Using Directives

   using System;
   using System.Collections;
   using System.ComponentModel;
   using System.Drawing;
   using System.Drawing.Printing;
   using System.Windows.Forms;
   using System.Security.Permissions;

   using Syrofen.Domain;
   using Syrofen.Domain.ModelingObjects;

   using Syrofen.Framework.Adapting;
   using Syrofen.Framework.Application;
   using Syrofen.Framework.Windows.Forms;
   using Syrofen.Framework.Windows.Forms.Components;
   using Syrofen.Framework.Windows.Forms.XtraReports;
   using Syrofen.Framework.Windows.Forms.Grid;
   using Syrofen.FlowMaster.Adapting;
   using Syrofen.FlowMaster.Adapting.Inlets;
   using Syrofen.FlowMaster.Forms.Components;
   using Syrofen.Domain.LibraryObjects;

   using Syrofen.FlowMaster.Domain;
   using Syrofen.FlowMaster.Domain.Inlets;
   using Syrofen.FlowMaster.Domain.RatingElements;
   using Syrofen.FlowMaster.Adapting.RatingElements;
   using Syrofen.FlowMaster.Application;
   using Syrofen.FlowMaster.Application.Inlets;

   #endregion

   /// <summary>
   /// Specializes WorksheetForm through overrides: the solve hook, binding and refresh hooks,
   /// visual initialization, report and cross-section types, copy, and the two rating dialogs. The
   /// status bar and help provider used in InitializeComponent are inherited from the base.
   /// </summary>
   public class SlotInletOnGradeWorksheetForm : WorksheetForm
   {
      #region Private Member Variables

      /// <summary>
      /// Gutter-tab inputs run from here to fdcDischarge. Their FieldDefinition stays null until
      /// InitializeBindings, so CopyWorksheetData needs binding done first, since it reads
      /// FormLabel off each one.
      /// </summary>
      private FieldDefinitionControl fdcManningsCoefficient;
      private FieldDefinitionControl fdcRoadCrossSlope;
      private FieldDefinitionControl fdcGutterCrossSlope;
      private FieldDefinitionControl fdcGutterWidth;
      private FieldDefinitionControl fdcSlope;
      private FieldDefinitionControl fdcDischarge;
      /// <summary>
      /// Slot-tab inputs, bound by field name in InitializeBindings like the gutter ones.
      /// </summary>
      private FieldDefinitionControl fdcLocalDepressionWidth;
      private FieldDefinitionControl fdcLocalDepression;
      private FieldDefinitionControl fdcSlotLength;
      private FieldDefinitionControl fdcEfficiency;
      /// <summary>
      /// Holds the eleven result controls to the right of the inner tab control on the Calculations
      /// page.
      /// </summary>
      private Panel panel1;
      private FieldDefinitionControl fdcLengthFactor;
      private FieldDefinitionControl fdcEquivalentCrossSlope;
      private FieldDefinitionControl fdcVelocity;
      private FieldDefinitionControl fdcTotalDepression;
      private FieldDefinitionControl fdcGutterDepression;
      private FieldDefinitionControl fdcFlowArea;
      private FieldDefinitionControl fdcDepth;
      private FieldDefinitionControl fdcInterceptedFlow;
      private FieldDefinitionControl fdcBypassFlow;
      private FieldDefinitionControl fdcSpread;
      private FieldDefinitionControl fdcTotalInterceptionLength;
      /// <summary>
      /// Set once in the constructor from the model argument. The other methods reach the form
      /// model through the SlotInletOnGradeEditorFormModel property, which casts FormModel, rather
      /// than through this field.
      /// </summary>
      private SlotInletOnGradeEditorFormModel m_SlotInletOnGradeWorksheetFormModel;
      private TabControl tabControlExtWorksheet;
      private TabPage tabPageExtCalculations;
      private TabPage tabPageExtMessages;
      /// <summary>
      /// Hosts the notes and messages field controls shown on the Messages tab.
      /// </summary>
      private WorksheetMessagesControl worksheetMessagesControl;
      private TabControl tabControlExtSlotInlet;
      private TabPage tabPageExtGutter;
      private TabPage tabPageExtSlot;
      private Panel panel2;
      /// <summary>
      /// Bound to the WorksheetSolveFor field; its combo box is resized after binding.
      /// </summary>
      private FieldDefinitionControl fdcSolveFor;
      /// <summary>
      /// Its deferred visual setup runs in InitializeVisually before the base form's own.
      /// </summary>
      private SolveButtonControl solveButtonControl;
      private Panel panel3;

      /// <summary>
      /// Designer container, disposed in Dispose only when it is not null.
      /// </summary>
      private System.ComponentModel.Container components = null;

      #endregion

      #region	Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="SlotInletOnGradeWorksheetForm"/> class.
      /// </summary>
      public SlotInletOnGradeWorksheetForm(SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel)
         : base(amodel, aIdentifier, nodeModel)
      {
         // InitializeIcons sets images on tabControlExtWorksheet and tabPageExtMessages, which are
         // created here, so this call has to come first.
         InitializeComponent();

         // Hard cast: a model of any other type throws InvalidCastException here, so callers must
         // pass a SlotInletOnGradeEditorFormModel.
         m_SlotInletOnGradeWorksheetFormModel = (SlotInletOnGradeEditorFormModel)amodel;

         //Define and add this forms element editor model view!
         m_ElementID = SlotInletOnGradeElementEditorModel.ElementId;
         // Sets the window icon and the starting Messages tab image.
         InitializeIcons();

         // The feature type is set last, after the controls and icons exist.
         FeatureType = OtherCompanyNameFeatureType.Inlets;
      }

      #endregion

      #region Copy Worksheet Data

      /// <summary>
      /// Each field becomes its form label, a space, its value, a space and its display unit. Blank
      /// lines separate the gutter inputs, the slot inputs, the results, and the messages-and-notes
      /// pair.
      /// </summary>
      public override void CopyWorksheetData()
      {
         //Gutter
         String strDischargeCopyData = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value + " " +
                                       GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);
         String strSlopeCopyData = fdcSlope.FieldDefinition.FormLabel + " " + fdcSlope.FieldDefinition.Value + " " +
                                   GetFieldDefinitionDisplayUnit(fdcSlope.FieldDefinition);
         String strGutterWidthCopyData = fdcGutterWidth.FieldDefinition.FormLabel + " " + fdcGutterWidth.FieldDefinition.Value + " " +
                                         GetFieldDefinitionDisplayUnit(fdcGutterWidth.FieldDefinition);
         String strGutterCrossSlopeCopyData = fdcGutterCrossSlope.FieldDefinition.FormLabel + " " + fdcGutterCrossSlope.FieldDefinition.Value + " " +
                                              GetFieldDefinitionDisplayUnit(fdcGutterCrossSlope.FieldDefinition);
         String strRoadCrossSlopeCopyData = fdcRoadCrossSlope.FieldDefinition.FormLabel + " " + fdcRoadCrossSlope.FieldDefinition.Value + " " +
                                            GetFieldDefinitionDisplayUnit(fdcRoadCrossSlope.FieldDefinition);
         String strManningsCoefficientCopyData = fdcManningsCoefficient.FieldDefinition.FormLabel + " " + fdcManningsCoefficient.FieldDefinition.Value + " " +
                                                 GetFieldDefinitionDisplayUnit(fdcManningsCoefficient.FieldDefinition);

         //Slot
         String strEfficiencyCopyData = fdcEfficiency.FieldDefinition.FormLabel + " " + fdcEfficiency.FieldDefinition.Value + " " +
                                        GetFieldDefinitionDisplayUnit(fdcEfficiency.FieldDefinition);
         String strSlotLengthCopyData = fdcSlotLength.FieldDefinition.FormLabel + " " + fdcSlotLength.FieldDefinition.Value + " " +
                                        GetFieldDefinitionDisplayUnit(fdcSlotLength.FieldDefinition);
         String strLocalDepressionCopyData = fdcLocalDepression.FieldDefinition.FormLabel + " " + fdcLocalDepression.FieldDefinition.Value + " " +
                                             GetFieldDefinitionDisplayUnit(fdcLocalDepression.FieldDefinition);
         String strLocalDepressionWidthCopyData = fdcLocalDepressionWidth.FieldDefinition.FormLabel + " " + fdcLocalDepressionWidth.FieldDefinition.Value + " " +
                                                  GetFieldDefinitionDisplayUnit(fdcLocalDepressionWidth.FieldDefinition);

         //Output
         String strInterceptedFlowCopyData = fdcInterceptedFlow.FieldDefinition.FormLabel + " " + fdcInterceptedFlow.FieldDefinition.Value + " " +
                                             GetFieldDefinitionDisplayUnit(fdcInterceptedFlow.FieldDefinition);
         String strBypassFlowCopyData = fdcBypassFlow.FieldDefinition.FormLabel + " " + fdcBypassFlow.FieldDefinition.Value + " " +
                                        GetFieldDefinitionDisplayUnit(fdcBypassFlow.FieldDefinition);
         String strSpreadCopyData = fdcSpread.FieldDefinition.FormLabel + " " + fdcSpread.FieldDefinition.Value + " " +
                                    GetFieldDefinitionDisplayUnit(fdcSpread.FieldDefinition);
         String strDepthCopyData = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value + " " +
                                   GetFieldDefinitionDisplayUnit(fdcDepth.FieldDefinition);
         String strFlowAreaCopyData = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value + " " +
                                      GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition);
         String strGutterDepressionCopyData = fdcGutterDepression.FieldDefinition.FormLabel + " " + fdcGutterDepression.FieldDefinition.Value + " " +
                                              GetFieldDefinitionDisplayUnit(fdcGutterDepression.FieldDefinition);
         String strTotalDepressionCopyData = fdcTotalDepression.FieldDefinition.FormLabel + " " + fdcTotalDepression.FieldDefinition.Value + " " +
                                             GetFieldDefinitionDisplayUnit(fdcTotalDepression.FieldDefinition);
         String strVelocityCopyData = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value + " " +
                                      GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);
         String strEquivalentCrossSlopeCopyData = fdcEquivalentCrossSlope.FieldDefinition.FormLabel + " " + fdcEquivalentCrossSlope.FieldDefinition.Value + " " +
                                                  GetFieldDefinitionDisplayUnit(fdcEquivalentCrossSlope.FieldDefinition);
         String strLengthFactorCopyData = fdcLengthFactor.FieldDefinition.FormLabel + " " + fdcLengthFactor.FieldDefinition.Value + " " +
                                          GetFieldDefinitionDisplayUnit(fdcLengthFactor.FieldDefinition);
         String strTotalInterceptionLengthCopyData = fdcTotalInterceptionLength.FieldDefinition.FormLabel + " " + fdcTotalInterceptionLength.FieldDefinition.Value + " " +
                                                     GetFieldDefinitionDisplayUnit(fdcTotalInterceptionLength.FieldDefinition);

         //Notes and Messages
         String strMessages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " +
                              worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value;

         // Like the messages line above, notes get only label and value, with no display unit.
         String strNotes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " +
                           worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value;

         // Gives 26 lines with no trailing line break: six gutter lines, a blank, four slot lines,
         // a blank, eleven result lines, a blank, then messages and notes. NewLine comes from the
         // base form. With one argument, SetDataObject places the text so it is cleared when the
         // application exits, and like any WinForms clipboard call it needs an STA thread.
         Clipboard.SetDataObject(strDischargeCopyData + NewLine + strSlopeCopyData + NewLine + strGutterWidthCopyData +
                                 NewLine + strGutterCrossSlopeCopyData + NewLine + strRoadCrossSlopeCopyData + NewLine + strManningsCoefficientCopyData +
                                 NewLine + NewLine + strEfficiencyCopyData + NewLine + strSlotLengthCopyData + NewLine + strLocalDepressionCopyData +
                                 NewLine + strLocalDepressionWidthCopyData + NewLine + NewLine + strInterceptedFlowCopyData + NewLine + strBypassFlowCopyData +
                                 NewLine + strSpreadCopyData + NewLine + strDepthCopyData + NewLine + strFlowAreaCopyData + NewLine + strGutterDepressionCopyData +
                                 NewLine + strTotalDepressionCopyData + NewLine + strVelocityCopyData + NewLine + strEquivalentCrossSlopeCopyData + NewLine +
                                 strLengthFactorCopyData + NewLine + strTotalInterceptionLengthCopyData +
                                 NewLine + NewLine + strMessages + NewLine + strNotes);
      }

      #endregion Copy Worksheet Data

      #region Adaptive Feature: Open Rating Table Setup Form

      /// <summary>
      /// Shows the rating table setup dialog only after a successful solve. The dialog gets a newly
      /// created element editor model seeded with the current element's setup rows, solve target
      /// and Position.
      /// </summary>
      public override void OpenRatingTableSetupForm()
      {
         // This calls the local override, so the messages tab icon updates whether or not the
         // solve succeeds. On false nothing else happens and no dialog appears.
         if (HandleSolveWorksheet() == true)
         {
            // Collects the ten inputs of the current element in the same order as the tab indexes
            // on the Gutter and Slot tabs. Each entry casts CurrentElement again, which throws if
            // it is not a SlotInletOnGradeWorksheetElement.
            ArrayList SelectedFieldIDs = new ArrayList();
            SelectedFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).Discharge);
            SelectedFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).Slope);
            SelectedFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).GutterWidth);
            SelectedFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).GutterCrossSlope);
            SelectedFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).RoadCrossSlope);
            SelectedFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).RoughnessCoefficient);
            SelectedFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).Efficiency);
            SelectedFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).SlotLength);
            SelectedFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).LocalDepression);
            SelectedFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).LocalDepressionWidth);

            // The returned model is cast to the slot inlet editor model, so any other returned
            // type throws here.
            Syrofen.FlowMaster.Adapting.Inlets.SlotInletOnGradeElementEditorModel NewSlotInletOnGradeElementEditorModel =
               (Syrofen.FlowMaster.Adapting.Inlets.SlotInletOnGradeElementEditorModel)SlotInletOnGradeElementEditorModel.NewElementEditorModel();
            // Selectable field IDs come from the worksheet's own editor model, and the solve
            // target from its current element's WorksheetSolveFor, so the table starts from the
            // same solve target.
            NewSlotInletOnGradeElementEditorModel.RatingTableElementEditorModel = new Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements.SlotInletOnGradeRatingTableElementEditorModel(
               SlotInletOnGradeElementEditorModel.GetRatingElementSelectableFieldIDs(), "SlotInletOnGradeRatingTableElementEditorModel", 0, ((Syrofen.FlowMaster.Domain.Inlets.SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).WorksheetSolveFor, NewSlotInletOnGradeElementEditorModel);
            // Carries the worksheet editor model's Position over to the new one.
            NewSlotInletOnGradeElementEditorModel.Position = SlotInletOnGradeElementEditorModel.Position;

            // Seeds the setup editor model with the current element's RatingTableSetupCollection
            // before the dialog is built.
            NewSlotInletOnGradeElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(((Syrofen.FlowMaster.Domain.Inlets.SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).RatingTableSetupCollection);
            // The dialog gets its own form model from NewFlowMasterFormModel, the same MDI parent
            // and the project explorer node. Here SelectedFieldIDs are the ten inputs.
            RatingTableSetupForm RatingTableSetupFormTemp = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(), NewSlotInletOnGradeElementEditorModel, SelectedFieldIDs, MdiParent, ProjectExplorerTreeNodeModel);
            // Blocks until the dialog closes; its result is not read.
            RatingTableSetupFormTemp.ShowDialog(this);
         }
      }

      #endregion Open Rating Table Setup Form

      #region Adaptive Feature: Open Rating Curve Setup Form

      /// <summary>
      /// Same solve gate and flow as the rating table path. Here, though, the dialog gets the ten
      /// inputs as boundary IDs, while the rating curve model gets a short list headed by the solve
      /// target.
      /// </summary>
      public override void OpenRatingCurveSetupForm()
      {
         if (HandleSolveWorksheet() == true)
         {
            //I thought I would like the dependent field ID on top of the list.
            ArrayList SelectedFieldIDs = new ArrayList();
            // WorksheetSolveFor is cast to int so the list holds plain integers, the same kind as
            // the fixed ID added next.
            SelectedFieldIDs.Add((int)((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).WorksheetSolveFor);
            // Fixed field ID, added second so the solve target stays at index 0.
            SelectedFieldIDs.Add(35);
            
            // Same ten inputs, in the same order, as in the rating table path.
            ArrayList BoundaryFieldIDs = new ArrayList();
            BoundaryFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).Discharge);
            BoundaryFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).Slope);
            BoundaryFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).GutterWidth);
            BoundaryFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).GutterCrossSlope);
            BoundaryFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).RoadCrossSlope);
            BoundaryFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).RoughnessCoefficient);
            BoundaryFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).Efficiency);
            BoundaryFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).SlotLength);
            BoundaryFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).LocalDepression);
            BoundaryFieldIDs.Add(((SlotInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement).LocalDepressionWidth);

            Syrofen.FlowMaster.Adapting.Inlets.SlotInletOnGradeElementEditorModel NewSlotInletOnGradeElementEditorModel =
               (Syrofen.FlowMaster.Adapting.Inlets.SlotInletOnGradeElementEditorModel)SlotInletOnGradeElementEditorModel.NewElementEditorModel();

            // Create a new ElementManager, so the rating table worksheet edits don't populate the main worksheet.
            NewSlotInletOnGradeElementEditorModel.SlotInletOnGradeRatingCurveElementManager = new RatingCurveElementManager();
            // Unlike the table path, the selectable field IDs, manager, numeric presentation
            // manager, event channel and undo manager all come from the new editor model. The
            // solve target and friction method come from the worksheet's current element.
            NewSlotInletOnGradeElementEditorModel.RatingCurveEditorModel = new Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements.SlotInletOnGradeRatingCurveElementEditorModel(
               NewSlotInletOnGradeElementEditorModel, SelectedFieldIDs, NewSlotInletOnGradeElementEditorModel.GetRatingElementSelectableFieldIDs(), "SlotInletOnGradeRatingCurveElementEditorModel", 0,
               NewSlotInletOnGradeElementEditorModel.SlotInletOnGradeRatingCurveElementManager, NewSlotInletOnGradeElementEditorModel.NumericPresentationManager,
               NewSlotInletOnGradeElementEditorModel.EventChannel, NewSlotInletOnGradeElementEditorModel.UndoManager,
               ((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement.WorksheetSolveFor, ((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement.SelectedFrictionMethod);
            // Copies Position across, as the rating table path does.
            NewSlotInletOnGradeElementEditorModel.Position = SlotInletOnGradeElementEditorModel.Position;

            // The setup collection is read from CurrentElement as FlowMasterElementEditorModel
            // exposes it, without the slot-inlet element cast used for the inputs.
            NewSlotInletOnGradeElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(((FlowMasterElementEditorModel)SlotInletOnGradeElementEditorModel).CurrentElement.RatingCurveSetupCollection);
            // The dialog receives the boundary list; the selected list already went to the rating
            // curve model above.
            RatingCurveSetupForm RatingCurveSetupFormTemp = new RatingCurveSetupForm(m_formModel.NewFlowMasterFormModel(), NewSlotInletOnGradeElementEditorModel, BoundaryFieldIDs, MdiParent, ProjectExplorerTreeNodeModel);
            RatingCurveSetupFormTemp.ShowDialog(this);
         }
      }

      #endregion Open Rating Curve Setup Form


      #region	Override Properties

      /// <summary>
      /// Tells the base form which detailed report editor model belongs to this worksheet, as a
      /// Type rather than an instance.
      /// </summary>
      protected override Type DetailedReportEditorModelType
      {
         get
         {
            return typeof(Syrofen.FlowMaster.Adapting.Reporting.SlotInletOnGradeDetailedReportEditorModel);
         }
      }

      /// <summary>
      /// Cross-section drawing type for this worksheet, supplied as a Type in the same way.
      /// </summary>
      protected override Type CrossSectionType
      {
         get
         {
            return typeof(Syrofen.FlowMaster.Forms.Drawing.SlotInletOnGradeCrossSection);
         }
      }

      #endregion

      #region	Override Procedures

      /// <summary>
      /// The solve button's deferred initialization runs before the base form's visual setup.
      /// </summary>
      protected override void InitializeVisually()
      {
         solveButtonControl.LazyInitializeVisually();

         base.InitializeVisually();
      }

      /// <summary>
      /// Initializes all UI bindings
      /// </summary>
      protected override void InitializeBindings()
      {
         // Pumps pending window messages before the wait cursor is shown, so queued event handlers
         // can run at this point.
         Application.DoEvents();
         Cursor.Current = Cursors.WaitCursor;

         // Setup Field Definition Bindings

         //Worksheet Solve For Tab
         fdcSolveFor.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");

         //Gutter Tab
         fdcDischarge.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("Discharge");
         // These name strings must match the element editor model's field names. The same
         // control-to-field pairs recur in RefreshBoundControls and CopyWorksheetData, so a change
         // here usually needs matching changes there.
         fdcSlope.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("Slope");
         fdcGutterWidth.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("GutterWidth");
         fdcGutterCrossSlope.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("GutterCrossSlope");
         fdcRoadCrossSlope.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("RoadCrossSlope");
         // The Manning's control is bound to the field named RoughnessCoefficient, the same
         // property the rating dialogs read.
         fdcManningsCoefficient.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");

         //Slot Tab
         fdcEfficiency.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("Efficiency");
         fdcSlotLength.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("SlotLength");
         fdcLocalDepression.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("LocalDepression");
         fdcLocalDepressionWidth.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("LocalDepressionWidth");

         //Output
         fdcInterceptedFlow.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("InterceptedFlow");
         fdcBypassFlow.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("BypassFlow");
         fdcSpread.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("Spread");
         fdcDepth.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth");
         fdcFlowArea.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("FlowArea");
         fdcGutterDepression.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("GutterDepression");
         fdcTotalDepression.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("TotalDepression");
         fdcVelocity.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("Velocity");
         fdcEquivalentCrossSlope.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("EquivalentCrossSlope");
         fdcLengthFactor.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("LengthFactor");
         fdcTotalInterceptionLength.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("TotalInterceptionLength");

         // The wait cursor covers only the solve-for and worksheet field bindings; notes and
         // messages are bound after it is reset.
         Cursor.Current = Cursors.Default;

         worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("Notes");
         // The width line after this reads ActiveInputControl once fdcSolveFor is bound and casts
         // it to ComboBox, which throws if the bound field supplies another kind of input control.
         worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("Messages");

         // Solve For combo box has special sizing.
         ((ComboBox) fdcSolveFor.ActiveInputControl).Width = 175;
      }

      /// <summary>
      /// Refreshes every bound control from its field definition. The sender and EventArgs
      /// signature lets it serve as an EventHandler.
      /// </summary>
      protected override void RefreshBoundControls(object aoSender, EventArgs aea)
      {
         // An exception while refreshing the solve-for control is swallowed so the remaining
         // controls still refresh. The later calls are not guarded, so an exception in one stops
         // the rest.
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

         fdcEfficiency.RefreshControls();
         fdcSlotLength.RefreshControls();
         fdcLocalDepression.RefreshControls();
         fdcLocalDepressionWidth.RefreshControls();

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

         // Notes and messages are refreshed last, after all worksheet fields.
         worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
         worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
      }

      /// <summary>
      /// Releases the resources used by the form.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // Components are released only on an explicit dispose, not on the finalizer path;
         // base.Dispose runs in both cases.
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
      /// Solves through the base form, then sets the Messages tab icon from the current element's
      /// calculation messages, and returns the base result unchanged.
      /// </summary>
      protected override bool HandleSolveWorksheet()
      {
         bool bHandleSolveWorksheet = base.HandleSolveWorksheet();

         // Only an exact empty string picks the empty icon; a null messages value does not equal
         // string.Empty and shows the full icon.
         if (((FlowMasterFormModel)FormModel).ElementEditorModel.CurrentElement.CalculationMessages == string.Empty)
            tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTabEmpty;
         else
            tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTab;

         return bHandleSolveWorksheet;
      }
      #endregion

      #region	Member Procedures

      /// <summary>
      /// Typed view of the inherited FormModel; throws InvalidCastException if the form model is of
      /// another type.
      /// </summary>
      private SlotInletOnGradeEditorFormModel SlotInletOnGradeEditorFormModel
      {
         get
         {
            return (SlotInletOnGradeEditorFormModel)FormModel;
         }
      }

      /// <summary>
      /// The element editor model behind every binding lookup and both rating dialogs, read fresh
      /// from the form model on each access.
      /// </summary>
      private Syrofen.FlowMaster.Adapting.Inlets.SlotInletOnGradeElementEditorModel SlotInletOnGradeElementEditorModel
      {
         get
         {
            return SlotInletOnGradeEditorFormModel.SlotInletOnGradeElementEditorModel;
         }
      }

      /// <summary>
      /// Use this method to set icons on your form.
      /// </summary>
      private void InitializeIcons()
      {
         // The icon comes from a shared graphic resource manager by key; the cast throws if the
         // stored object is not an Icon.
         this.Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["worksheetinlet"];

         //Tab Controls:
         tabControlExtWorksheet.ImageList = Syrofen.FlowMaster.Images.ToolbarMenuImages.Images;
         // Starts on the empty-messages image; HandleSolveWorksheet switches it after each solve.
         tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTabEmpty;
      }

      private void tabPageExtCalculations_Click(object sender, System.EventArgs e)
      {
      }

      /// <summary>
      /// Changing tabs solves again unless the new tab is index 1, the Messages page. Returning to
      /// Calculations re-solves, while opening Messages shows the result of the last solve.
      /// </summary>
      private void tabControlExtWorksheet_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if (!(tabControlExtWorksheet.SelectedIndex == 1))
            HandleSolveWorksheet();
      }

      #endregion

      /// <summary>
      /// Builds the layout: gutter inputs on panel2 and slot inputs on panel3 inside their tabs,
      /// the eleven results on panel1 with TabStop off, and the messages control on its own page.
      /// Every FieldDefinition starts null, and layout is suspended on each container until setup
      /// ends.
      /// </summary>
      private void InitializeComponent()
      {
         this.fdcManningsCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcRoadCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcGutterCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcGutterWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcLocalDepressionWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcLocalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcSlotLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fdcEfficiency = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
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
         this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
         this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
         this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.tabControlExtSlotInlet = new System.Windows.Forms.TabControl();
         this.tabPageExtGutter = new System.Windows.Forms.TabPage();
         this.panel2 = new System.Windows.Forms.Panel();
         this.tabPageExtSlot = new System.Windows.Forms.TabPage();
         this.panel3 = new System.Windows.Forms.Panel();
         this.tabPageExtMessages = new System.Windows.Forms.TabPage();
         this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
         this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
         this.statusBarAdvWorksheet.SuspendLayout();
         this.panel1.SuspendLayout();
         this.tabControlExtWorksheet.SuspendLayout();
         this.tabPageExtCalculations.SuspendLayout();
         this.tabControlExtSlotInlet.SuspendLayout();
         this.tabPageExtGutter.SuspendLayout();
         this.panel2.SuspendLayout();
         this.tabPageExtSlot.SuspendLayout();
         this.panel3.SuspendLayout();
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
         this.statusBarAdvWorksheet.TabIndex = 4;
         // 
         // statusBarAdvPanelWorksheet
         // 
         this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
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
         // fdcSlotLength
         // 
         this.fdcSlotLength.FieldDefinition = null;
         this.fdcSlotLength.FieldDefinitionName = null;
         this.fdcSlotLength.Font = new System.Drawing.Font("Arial", 8.25F);
         this.fdcSlotLength.ForeColor = System.Drawing.SystemColors.ControlText;
         this.fdcSlotLength.HighReadOnlyColor = true;
         this.fdcSlotLength.InputBackColor = System.Drawing.Color.Empty;
         this.fdcSlotLength.Location = new System.Drawing.Point(8, 32);
         this.fdcSlotLength.Name = "fdcSlotLength";
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcSlotLength, false);
         this.fdcSlotLength.Size = new System.Drawing.Size(344, 22);
         this.fdcSlotLength.StandardCheckBox = false;
         this.fdcSlotLength.TabIndex = 1;
         this.fdcSlotLength.UnitsContextMenu = true;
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
         this.panel1.Size = new System.Drawing.Size(352, 284);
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
         this.fdcTotalInterceptionLength.Size = new System.Drawing.Size(376, 22);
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
         this.fdcLengthFactor.Size = new System.Drawing.Size(376, 22);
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
         this.fdcEquivalentCrossSlope.Size = new System.Drawing.Size(376, 22);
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
         this.fdcVelocity.Size = new System.Drawing.Size(376, 22);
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
         this.fdcTotalDepression.Size = new System.Drawing.Size(376, 22);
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
         this.fdcGutterDepression.Size = new System.Drawing.Size(376, 22);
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
         this.fdcFlowArea.Size = new System.Drawing.Size(376, 22);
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
         this.fdcDepth.Size = new System.Drawing.Size(376, 22);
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
         this.fdcInterceptedFlow.Size = new System.Drawing.Size(376, 22);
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
         this.fdcBypassFlow.Size = new System.Drawing.Size(376, 22);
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
         this.fdcSpread.Size = new System.Drawing.Size(376, 22);
         this.fdcSpread.StandardCheckBox = false;
         this.fdcSpread.TabIndex = 2;
         this.fdcSpread.TabStop = false;
         this.fdcSpread.UnitsContextMenu = true;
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
         this.tabControlExtWorksheet.TabIndex = 5;
         this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
         // 
         // tabPageExtCalculations
         // 
         this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
         this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
         this.tabPageExtCalculations.Controls.Add(this.panel1);
         this.tabPageExtCalculations.Controls.Add(this.tabControlExtSlotInlet);
         this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 23);
         this.tabPageExtCalculations.Name = "tabPageExtCalculations";
         this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
         this.tabPageExtCalculations.Size = new System.Drawing.Size(720, 349);
         this.tabPageExtCalculations.TabIndex = 0;
         this.tabPageExtCalculations.Text = "Calculations";
         this.tabPageExtCalculations.Click += new System.EventHandler(this.tabPageExtCalculations_Click);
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
         // tabControlExtSlotInlet
         // 
         this.tabControlExtSlotInlet.Controls.Add(this.tabPageExtGutter);
         this.tabControlExtSlotInlet.Controls.Add(this.tabPageExtSlot);
         this.tabControlExtSlotInlet.HotTrack = true;
         this.tabControlExtSlotInlet.Location = new System.Drawing.Point(0, 42);
         this.tabControlExtSlotInlet.Name = "tabControlExtSlotInlet";
         this.tabControlExtSlotInlet.SelectedIndex = 0;
         this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtSlotInlet, false);
         this.tabControlExtSlotInlet.Size = new System.Drawing.Size(360, 304);
         this.tabControlExtSlotInlet.TabIndex = 6;
         // 
         // tabPageExtGutter
         // 
         this.tabPageExtGutter.Controls.Add(this.panel2);
         this.tabPageExtGutter.Location = new System.Drawing.Point(4, 23);
         this.tabPageExtGutter.Name = "tabPageExtGutter";
         this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGutter, false);
         this.tabPageExtGutter.Size = new System.Drawing.Size(352, 277);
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
         this.panel2.Size = new System.Drawing.Size(352, 272);
         this.panel2.TabIndex = 0;
         // 
         // tabPageExtSlot
         // 
         this.tabPageExtSlot.Controls.Add(this.panel3);
         this.tabPageExtSlot.Location = new System.Drawing.Point(4, 22);
         this.tabPageExtSlot.Name = "tabPageExtSlot";
         this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtSlot, false);
         this.tabPageExtSlot.Size = new System.Drawing.Size(352, 278);
         this.tabPageExtSlot.TabIndex = 1;
         this.tabPageExtSlot.Text = "Slot";
         // 
         // panel3
         // 
         this.panel3.Controls.Add(this.fdcLocalDepressionWidth);
         this.panel3.Controls.Add(this.fdcLocalDepression);
         this.panel3.Controls.Add(this.fdcSlotLength);
         this.panel3.Controls.Add(this.fdcEfficiency);
         this.panel3.Location = new System.Drawing.Point(0, 0);
         this.panel3.Name = "panel3";
         this.helpProviderSyrofenForm.SetShowHelp(this.panel3, false);
         this.panel3.Size = new System.Drawing.Size(352, 272);
         this.panel3.TabIndex = 0;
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
         this.solveButtonControl.Location = new System.Drawing.Point(256, 10);
         this.solveButtonControl.Name = "solveButtonControl";
         this.solveButtonControl.Size = new System.Drawing.Size(24, 24);
         this.solveButtonControl.TabIndex = 7;
         // 
         // SlotInletOnGradeWorksheetForm
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.ClientSize = new System.Drawing.Size(730, 400);
         this.Controls.Add(this.tabControlExtWorksheet);
         this.Font = new System.Drawing.Font("Arial", 8.25F);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
         this.MaximizeBox = false;
         this.Name = "SlotInletOnGradeWorksheetForm";
         this.helpProviderSyrofenForm.SetShowHelp(this, false);
         this.Text = "SlotInletOnGradeWorksheetForm";
         this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
         this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
         this.statusBarAdvWorksheet.ResumeLayout(false);
         this.panel1.ResumeLayout(false);
         this.tabControlExtWorksheet.ResumeLayout(false);
         this.tabPageExtCalculations.ResumeLayout(false);
         this.tabControlExtSlotInlet.ResumeLayout(false);
         this.tabPageExtGutter.ResumeLayout(false);
         this.panel2.ResumeLayout(false);
         this.tabPageExtSlot.ResumeLayout(false);
         this.panel3.ResumeLayout(false);
         this.tabPageExtMessages.ResumeLayout(false);
         this.ResumeLayout(false);
      }
   }
}
