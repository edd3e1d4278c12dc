/*
 * Drives a Windows Forms worksheet for a ditch inlet on grade, with a ditch tab and a grate tab of
 * inputs, a results panel, and a messages tab. Each FieldDefinitionControl is bound by field name
 * to the element editor model that the form model exposes, and RefreshBoundControls redraws them
 * all from it. The tab change, the options dialog and both rating setup dialogs first call
 * HandleSolveWorksheet, which re-solves and then sets the messages tab image from whether
 * calculation messages exist. The rating setup dialogs are handed a fresh editor model that is
 * seeded with the current element's input values and setup collections. CopyWorksheetData puts a
 * plain-text snapshot of every field on the clipboard.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Syrofen.Support.Support;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting.Inlets;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Inlets;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Summary description for DitchInletOnGradeWorksheetForm.
	/// </summary>
	public class DitchInletOnGradeWorksheetForm : WorksheetForm
	{
        /// <summary>
        /// Right-hand panel on the Calculations tab that holds the eighteen result controls, from
        /// intercepted flow down to depth, stacked 24 pixels apart.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Each FieldDefinitionControl stays unbound (FieldDefinition null) until
        /// InitializeBindings looks up its field definition by name on the element editor model.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcActiveGrateLength;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGrateFlowRatio;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSideFlowFactor;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFrontalFlowFactor;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSplashOverVelocity;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTopWidth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWettedPerimeter;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcInterceptedFlow;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcBypassFlow;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcManningsCoefficient;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcBottomWidth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRightSideSlope;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSlope;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcClogging;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGrateType;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGrateLength;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGrateWidth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcEfficiency;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLeftSideSlope;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCriticalDepth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCriticalSlope;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFroudeNumber;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowType;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSpecificEnergy;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocityHead;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDepth;
        /// <summary>
        /// Holds the constructor's model cast to DitchInletOnGradeEditorFormModel; the private
        /// properties further down cast FormModel again on every access instead of reading this
        /// field.
        /// </summary>
        Syrofen.FlowMaster.Application.Inlets.DitchInletOnGradeEditorFormModel m_DitchInletOnGradeWorksheetFormModel;
        /// <summary>
        /// Outer tab control: index 0 is Calculations and index 1 is Messages, the order in which
        /// InitializeComponent adds them, and tabControlExtWorksheet_SelectedIndexChanged depends
        /// on that order.
        /// </summary>
        private System.Windows.Forms.TabControl tabControlExtWorksheet;
        private System.Windows.Forms.TabPage tabPageExtCalculations;
        private System.Windows.Forms.TabPage tabPageExtMessages;
        private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
        /// <summary>
        /// Inner tab control on the Calculations page that splits the inputs into a Ditch page
        /// (panel2) and a Grate page (panel3).
        /// </summary>
        private System.Windows.Forms.TabControl tabControlExtDitchInlet;
        private System.Windows.Forms.TabPage tabPageExtDitch;
        private System.Windows.Forms.TabPage tabPageExtGrate;
        private System.Windows.Forms.Panel panel2;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
        private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
        private Syrofen.FlowMaster.Forms.Components.CustomToolBarButton customToolBarButtonOptions;
        private System.Windows.Forms.Panel panel3;

		/// <summary>
		/// Designer component container; nothing in InitializeComponent adds to it, so it stays
		/// null and Dispose only disposes it when it is non-null.
		/// </summary>
		private System.ComponentModel.Container components = null;

        #region Constructors

        /// <summary>
        /// Builds the controls, sets up help, keeps the form model and element id, sets the icons,
        /// and sets the feature type to inlets.
        /// </summary>
        public DitchInletOnGradeWorksheetForm(SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel)
            : base(amodel, aIdentifier, nodeModel)
        {
            // Must run first, because the help provider calls and InitializeIcons below touch
            // controls and tab pages that only exist once this has created them.
            InitializeComponent();

            // The help file comes from the container model, so the model passed in must be an
            // SyrofenContainerControlModel.
            InitializeHelp(amodel.HelpFile);

            // Registers this form with the help provider under a fixed keyword string.
            helpProviderSyrofenForm.SetHelpKeyword(this, "25105");

            // A direct cast, so passing any model that is not a DitchInletOnGradeEditorFormModel
            // throws InvalidCastException here.
            m_DitchInletOnGradeWorksheetFormModel = (DitchInletOnGradeEditorFormModel)amodel;
            m_ElementID = DitchInletOnGradeElementEditorModel.ElementId;

            // Sets the window icon and the messages tab's starting image; needs
            // tabControlExtWorksheet and tabPageExtMessages from InitializeComponent.
            InitializeIcons();

            FeatureType = OtherCompanyNameFeatureType.Inlets;
        }

        #endregion --Constructors

        /// <summary>
        /// Builds one clipboard text block from the current field values. Each field line reads
        /// "label value unit", and blank lines split the block into groups: ditch inputs, grate
        /// inputs, calculated results, then messages and notes.
        /// </summary>
        public override void CopyWorksheetData()
        {
            // Pattern repeated for every field below: the control's FormLabel, a space,
            // Value.ToString(), a space, then the display unit from GetFieldDefinitionDisplayUnit.
            // Value must be non-null or ToString throws.
            string manningsCoeff = fdcManningsCoefficient.FieldDefinition.FormLabel + " " + fdcManningsCoefficient.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcManningsCoefficient.FieldDefinition);
            string slope = fdcSlope.FieldDefinition.FormLabel + " " + fdcSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSlope.FieldDefinition);
            string leftSide = fdcLeftSideSlope.FieldDefinition.FormLabel + " " + fdcLeftSideSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcLeftSideSlope.FieldDefinition);
            string rightSide = fdcRightSideSlope.FieldDefinition.FormLabel + " " + fdcRightSideSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcRightSideSlope.FieldDefinition);
            string bottomWidth = fdcBottomWidth.FieldDefinition.FormLabel + " " + fdcBottomWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcBottomWidth.FieldDefinition);
            string discharge = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);
            string efficiency = fdcEfficiency.FieldDefinition.FormLabel + " " + fdcEfficiency.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcEfficiency.FieldDefinition);
            string grateWidth = fdcGrateWidth.FieldDefinition.FormLabel + " " + fdcGrateWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGrateWidth.FieldDefinition);
            string grateLength = fdcGrateLength.FieldDefinition.FormLabel + " " + fdcGrateLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGrateLength.FieldDefinition);
            // The grate type value is stored as an enumeration number, so it goes through
            // GetGrateTypeString; for example a value of 2 is written as "Curved Vane", and an
            // unmatched value leaves an empty text between the label and unit.
            string grateType = fdcGrateType.FieldDefinition.FormLabel + " " + GetGrateTypeString(fdcGrateType.FieldDefinition.Value.ToString()) + " " + GetFieldDefinitionDisplayUnit(fdcGrateType.FieldDefinition);
            string clogging = fdcClogging.FieldDefinition.FormLabel + " " + fdcClogging.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcClogging.FieldDefinition);
            string interceptedFlow = fdcInterceptedFlow.FieldDefinition.FormLabel + " " + fdcInterceptedFlow.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcInterceptedFlow.FieldDefinition);
            string bypassFlow = fdcBypassFlow.FieldDefinition.FormLabel + " " + fdcBypassFlow.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcBypassFlow.FieldDefinition);
            string flowArea = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition);
            string wettedPerimeter = fdcWettedPerimeter.FieldDefinition.FormLabel + " " + fdcWettedPerimeter.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcWettedPerimeter.FieldDefinition);
            string topWidth = fdcTopWidth.FieldDefinition.FormLabel + " " + fdcTopWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcTopWidth.FieldDefinition);
            string velocity = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);
            string splashOverVelocity = fdcSplashOverVelocity.FieldDefinition.FormLabel + " " + fdcSplashOverVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSplashOverVelocity.FieldDefinition);
            string frontalFlowFactor = fdcFrontalFlowFactor.FieldDefinition.FormLabel + " " + fdcFrontalFlowFactor.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFrontalFlowFactor.FieldDefinition);
            string sideFlowFactor = fdcSideFlowFactor.FieldDefinition.FormLabel + " " + fdcSideFlowFactor.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSideFlowFactor.FieldDefinition);
            string grateFlowRatio = fdcGrateFlowRatio.FieldDefinition.FormLabel + " " + fdcGrateFlowRatio.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGrateFlowRatio.FieldDefinition);
            string activeGrateLength = fdcActiveGrateLength.FieldDefinition.FormLabel + " " + fdcActiveGrateLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcActiveGrateLength.FieldDefinition);
            string criticalDepth = fdcCriticalDepth.FieldDefinition.FormLabel + " " + fdcCriticalDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcCriticalDepth.FieldDefinition);
            string criticalSlope = fdcCriticalSlope.FieldDefinition.FormLabel + " " + fdcCriticalSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcCriticalSlope.FieldDefinition);
            string froudeNumber = fdcFroudeNumber.FieldDefinition.FormLabel + " " + fdcFroudeNumber.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFroudeNumber.FieldDefinition);
            string flowType = fdcFlowType.FieldDefinition.FormLabel + " " + fdcFlowType.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFlowType.FieldDefinition);
            string specificEnergy = fdcSpecificEnergy.FieldDefinition.FormLabel + " " + fdcSpecificEnergy.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSpecificEnergy.FieldDefinition);
            string velocityHead = fdcVelocityHead.FieldDefinition.FormLabel + " " + fdcVelocityHead.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcVelocityHead.FieldDefinition);
            string depth = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDepth.FieldDefinition);
            // Messages and notes come from the messages control and get no unit suffix, only label
            // and text.
            string messages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
            string notes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

            // Groups are split by a doubled NewLine after discharge, after clogging and after
            // depth, so the pasted text has three blank lines before messages and notes.
            Clipboard.SetDataObject(

            manningsCoeff + NewLine + slope + NewLine + leftSide + NewLine + rightSide + NewLine + bottomWidth + NewLine + discharge + NewLine + NewLine + efficiency + NewLine +
            grateWidth + NewLine + grateLength + NewLine + grateType + NewLine + clogging + NewLine + NewLine +
            interceptedFlow + NewLine + bypassFlow + NewLine + flowArea + NewLine + wettedPerimeter + NewLine + topWidth + NewLine + velocity + NewLine + splashOverVelocity + NewLine + frontalFlowFactor +
            NewLine + sideFlowFactor + NewLine + grateFlowRatio + NewLine + activeGrateLength + NewLine + criticalDepth + NewLine + criticalSlope + NewLine + froudeNumber + NewLine + flowType +
            NewLine + specificEnergy + NewLine + velocityHead + NewLine + depth + NewLine + NewLine + messages + NewLine + notes

            );
        }

        /// <summary>
        /// Opens the modal rating table setup only when the worksheet solves; otherwise it returns
        /// without showing anything.
        /// </summary>
        public override void OpenRatingTableSetupForm()
        {
            // HandleSolveWorksheet also refreshes the messages tab image, so the image is up to
            // date even when solving fails and the dialog is skipped.
            if (HandleSolveWorksheet())
            {

                // Twelve current element values, in this order: five ditch inputs, discharge plus
                // five grate inputs, then the grate flow option. The setup form receives them as
                // its preloaded rating elements.
                ArrayList preLoadedRatingElements = new ArrayList();

                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.RoughnessCoefficient);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.Slope);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.LeftSideSlope);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.RightSideSlope);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.BottomWidth);

                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.Discharge);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.Efficiency);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.GrateWidth);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.GrateLength);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.GrateType);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.Clogging);

                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.GrateFlowOption);

                // The dialog gets a fresh editor model, so edits made in it go to that copy and
                // not to the live worksheet model.
                var editorModel = (DitchInletOnGradeElementEditorModel)DitchInletOnGradeElementEditorModel.NewElementEditorModel();

                // The rating table editor model gets the current model's selectable field ids and
                // the current solve-for value, so the table solves for the same variable as the
                // worksheet.
                editorModel.RatingTableElementEditorModel = new DitchInletOnGradeRatingTableElementEditorModel(DitchInletOnGradeElementEditorModel.GetRatingElementSelectableFieldIDs(), "DitchInletOnGradeRatingTableElementEditorModel", 0, DitchInletOnGradeElementEditorModel.CurrentElement.WorksheetSolveFor, editorModel);
                // Copies the position from the current element editor model onto the new one.
                editorModel.Position = DitchInletOnGradeElementEditorModel.Position;

                // Seeds the dialog with the current element's existing rating table setup
                // collection.
                editorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(DitchInletOnGradeElementEditorModel.CurrentElement.RatingTableSetupCollection);

                // Shown modally with this form as owner, so the worksheet cannot be used until the
                // dialog closes.
                RatingTableSetupForm setupForm = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(), editorModel, preLoadedRatingElements
    , MdiParent, ProjectExplorerTreeNodeModel);

                setupForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Same flow as OpenRatingTableSetupForm, except that it builds a rating curve editor model
        /// and shows RatingCurveSetupForm.
        /// </summary>
        public override void OpenRatingCurveSetupForm()
        {
            if (HandleSolveWorksheet())
            {
                // Field ids passed to the curve editor model: the current solve-for value cast to
                // int, followed by the constant 35.
                ArrayList fieldIds = new ArrayList();
                fieldIds.Add((int)DitchInletOnGradeElementEditorModel.CurrentElement.WorksheetSolveFor);
                fieldIds.Add(35);

                ArrayList preLoadedRatingElements = new ArrayList();

                // The same twelve preloaded values, in the same order, as the rating table setup.
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.RoughnessCoefficient);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.Slope);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.LeftSideSlope);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.RightSideSlope);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.BottomWidth);

                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.Discharge);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.Efficiency);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.GrateWidth);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.GrateLength);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.GrateType);
                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.Clogging);

                preLoadedRatingElements.Add(DitchInletOnGradeElementEditorModel.CurrentElement.GrateFlowOption);


                var editorModel = (DitchInletOnGradeElementEditorModel)DitchInletOnGradeElementEditorModel.NewElementEditorModel();

                // The new editor model needs its own RatingCurveElementManager before the curve
                // editor model is built, because that constructor receives it.
                editorModel.DitchInletOnGradeRatingCurveElementManager = new RatingCurveElementManager();
                // The new editor model supplies the selectable field ids, presentation manager,
                // event channel and undo manager. The solve-for value and selected friction method
                // come from the current element.
                editorModel.RatingCurveEditorModel = new DitchInletOnGradeRatingCurveElementEditorModel(editorModel, fieldIds, editorModel.GetRatingElementSelectableFieldIDs(), "DitchInletOnGradeRatingCurveElementEditorModel", 0, editorModel.DitchInletOnGradeRatingCurveElementManager, editorModel.NumericPresentationManager,editorModel.EventChannel, editorModel.UndoManager, DitchInletOnGradeElementEditorModel.CurrentElement.WorksheetSolveFor, DitchInletOnGradeElementEditorModel.CurrentElement.SelectedFrictionMethod);
                editorModel.Position = DitchInletOnGradeElementEditorModel.Position;

                // Seeds the dialog with the current element's rating curve setup collection.
                editorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(DitchInletOnGradeElementEditorModel.CurrentElement.RatingCurveSetupCollection);

                RatingCurveSetupForm setupForm = new RatingCurveSetupForm(m_formModel.NewFlowMasterFormModel(), editorModel, preLoadedRatingElements
    , MdiParent, ProjectExplorerTreeNodeModel);

                setupForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// The detailed report editor model type for this worksheet.
        /// </summary>
        protected override Type DetailedReportEditorModelType
        {
            get { return typeof(DitchInletOnGradeDetailedReportEditorModel); }
        }

        /// <summary>
        /// The cross-section type for this worksheet.
        /// </summary>
        protected override Type CrossSectionType
        {
            get { return typeof(DitchInletOnGradeCrossSection); }
        }

        #region Initialization

        /// <summary>
        /// Initializes the toolbar button and the solve button.
        /// </summary>
        protected override void InitializeVisually()
        {
            // Text and tooltip both use the "options" text resource. The image is the "options"
            // icon from the graphic resource manager, converted to a bitmap.
            customToolBarButtonOptions.ButtonText = TextManager.Current["options"];
            customToolBarButtonOptions.ButtonImage = ((Icon)GraphicResourceManager.Current["options"]).ToBitmap();
            customToolBarButtonOptions.ToolTipText = TextManager.Current["options"];
            // Called only after text, image and tooltip are set, so the lazy visual setup sees the
            // final values.
            customToolBarButtonOptions.LazyInitializeVisually();

            solveButtonControl.LazyInitializeVisually();

            // The base implementation runs after this form's own buttons are set up.
            base.InitializeVisually();
        }

        /// <summary>
        /// Associates the form objects to the Model
        /// </summary>
        protected override void InitializeBindings()
        {
            // Processes pending window messages before the wait cursor is set and the controls are
            // bound.
            System.Windows.Forms.Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;

            // Every binding looks up a field definition by a literal name, so each string must
            // match a field name on the element editor model.
            fdcSolveFor.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");

            fdcManningsCoefficient.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
            fdcSlope.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("Slope");
            fdcLeftSideSlope.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("LeftSideSlope");
            fdcRightSideSlope.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("RightSideSlope");
            fdcBottomWidth.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("BottomWidth");

            fdcDischarge.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("Discharge");
            fdcEfficiency.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("Efficiency");
            fdcGrateWidth.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("GrateWidth");
            fdcGrateLength.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("GrateLength");
            fdcGrateType.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("GrateType");
            fdcClogging.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("Clogging");

            fdcInterceptedFlow.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("InterceptedFlow");
            fdcBypassFlow.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("BypassFlow");
            fdcFlowArea.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("FlowArea");
            fdcWettedPerimeter.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("WettedPerimeter");
            fdcTopWidth.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("TopWidth");
            fdcVelocity.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("Velocity");
            fdcSplashOverVelocity.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("SplashOverVelocity");
            fdcFrontalFlowFactor.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("FrontalFlowFactor");
            fdcSideFlowFactor.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("SideFlowFactor");
            fdcGrateFlowRatio.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("GrateFlowRatio");
            fdcActiveGrateLength.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("ActiveGrateLength");
            fdcCriticalDepth.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("CriticalDepth");
            fdcCriticalSlope.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("CriticalSlope");
            fdcFroudeNumber.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("FroudeNumber");
            fdcFlowType.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("FlowType");
            fdcSpecificEnergy.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("SpecificEnergy");
            fdcVelocityHead.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("VelocityHead");
            fdcDepth.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth");

            // The cursor goes back to default before the two message control bindings and the
            // combo width change, not after them.
            Cursor.Current = Cursors.Default;

            worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("Notes");
            // Right after this, the solve-for control's input is cast to ComboBox and widened to
            // 175; the cast throws if that input control is not a ComboBox.
            worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("Messages");

            ((ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;

        }

        /// <summary>
        /// Refreshes the bound form controls
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            // Errors from refreshing the solve-for control are caught and ignored, so the
            // remaining controls still refresh.
            try
            {
                fdcSolveFor.RefreshControls();
            }
            catch
            {
            }

            // Ditch inputs refresh in the same order as they were bound.
            fdcManningsCoefficient.RefreshControls();
            fdcSlope.RefreshControls();
            fdcLeftSideSlope.RefreshControls();
            fdcRightSideSlope.RefreshControls();
            fdcBottomWidth.RefreshControls();

            fdcDischarge.RefreshControls();
            fdcEfficiency.RefreshControls();
            fdcGrateWidth.RefreshControls();
            fdcGrateLength.RefreshControls();
            // The grate type refresh is also wrapped, so an exception here does not stop clogging
            // and the results from refreshing.
            try
            {
                fdcGrateType.RefreshControls();
            }
            catch
            {
            }
            fdcClogging.RefreshControls();

            // Calculated results, top to bottom as laid out in panel1.
            fdcInterceptedFlow.RefreshControls();
            fdcBypassFlow.RefreshControls();
            fdcFlowArea.RefreshControls();
            fdcWettedPerimeter.RefreshControls();
            fdcTopWidth.RefreshControls();
            fdcVelocity.RefreshControls();
            fdcSplashOverVelocity.RefreshControls();
            fdcFrontalFlowFactor.RefreshControls();
            fdcSideFlowFactor.RefreshControls();
            fdcGrateFlowRatio.RefreshControls();
            fdcActiveGrateLength.RefreshControls();
            fdcCriticalDepth.RefreshControls();
            fdcCriticalSlope.RefreshControls();
            fdcFroudeNumber.RefreshControls();
            fdcFlowType.RefreshControls();
            fdcSpecificEnergy.RefreshControls();
            fdcVelocityHead.RefreshControls();
            fdcDepth.RefreshControls();

            // The notes and messages controls on the Messages tab refresh last.
            worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
            worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();

        }

        /// <summary>
        /// Hooks the grate type drop-down and the options button, then lets the base hook its own
        /// events.
        /// </summary>
        protected override void InitializeEvents()
        {
            // Cast assumes the grate type input control is a ComboBox; it throws otherwise.
            var cb = (ComboBox)fdcGrateType.ActiveInputControl;
            cb.DropDown += new EventHandler(cbGrateType_DropDown);


            // The handler goes on the button's inner label, so only clicks that land on that label
            // open the options dialog.
            customToolBarButtonOptions.label.Click += new EventHandler(customToolBarButtonOptions_Click);

            base.InitializeEvents();
        }

        protected override void DisposeEvents()
        {
            // The base unhooks its events first; then the options click handler is removed. A new
            // delegate instance removes the old one because delegates compare equal by target and
            // method.
            base.DisposeEvents();

            //
            // Remove Events
            //

            customToolBarButtonOptions.label.Click -= new EventHandler(customToolBarButtonOptions_Click);
        }

        #endregion --Initialization


        #region --Standard Stuff--

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only on an explicit Dispose call, not from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Base disposal always runs, whether or not disposing is true.
            base.Dispose(disposing);
        }


        /// <summary>
        /// Wraps the base solve so the messages tab image reflects the latest calculation messages,
        /// and returns the base result unchanged.
        /// </summary>
        protected override bool HandleSolveWorksheet()
        {
            // The solve happens first, so the message check below sees this run's messages.
            var bRet = base.HandleSolveWorksheet();

            // Casts FormModel to FlowMasterFormModel to read the current element's messages. Only
            // an exact empty string selects image 36; any text, or a null value, selects 35.
            if (((FlowMasterFormModel)FormModel).ElementEditorModel.CurrentElement.CalculationMessages == "")
                tabPageExtMessages.ImageIndex = 36;
            else
                tabPageExtMessages.ImageIndex = 35;

            return bRet;
        }

        
        #endregion --Standard Stuff--

        /// <summary>
        /// Sets the form icon from the "worksheetinlet" graphic resource and gives the outer tab
        /// control the toolbar menu image list.
        /// </summary>
        private void InitializeIcons()
        {
            Icon = (Icon)GraphicResourceManager.Current["worksheetinlet"];
            tabControlExtWorksheet.ImageList = Images.ToolbarMenuImages.Images;
            // Starts the messages tab on image index 36, the same image HandleSolveWorksheet shows
            // when there are no messages.
            tabPageExtMessages.ImageIndex = 36;
        }

        /// <summary>
        /// Each time the grate type list opens, its drop-down width is set to 165 pixels,
        /// independent of the combo's own width.
        /// </summary>
        void cbGrateType_DropDown(object sender, EventArgs e)
        {
            var cb = (ComboBox)fdcGrateType.ActiveInputControl;
            cb.DropDownWidth = 165;
        }

        /// <summary>
        /// Shows the options dialog bound to the GrateFlowOption field, then re-solves.
        /// </summary>
        void LaunchOptionsDlg()
        {
            // The second constructor argument is passed as null, and the dialog edits only the
            // GrateFlowOption field definition.
            CombinationInletOptionsForm optionsForm = new CombinationInletOptionsForm(FormModel, null, 
                DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("GrateFlowOption"));

            // Modal and owned by this form; the result of ShowDialog is not checked.
            optionsForm.ShowDialog(this);

            // Re-solves however the dialog was closed, so the results and messages tab image
            // update to the option now stored.
            HandleSolveWorksheet();
        }

        /// <summary>
        /// Turns the string form of the grate type enumeration number into a display label for the
        /// clipboard text.
        /// </summary>
        string GetGrateTypeString(string aGrateTypeEnum)
        {
            switch (aGrateTypeEnum)
            {
                // Each case matches the exact digit text, "0" through "6"; the input is compared
                // as a string, not parsed.
                case "0":
                    return "P-50 mm (P-1-7/8\")";

                case "1":
                    return "P-30 mm (P-1-7/8\")";

                case "2":
                    return "Curved Vane";

                case "3":
                    return "45° Tilt Bar";

                case "4":
                    return "30° Tilt Bar";

                case "5":
                    return "P-50 mm x 100 mm (P-1-7/8\"-4\")";

                case "6":

                    return "Reticuline";

                // Any other text, including an empty string, maps to an empty label.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Re-solves whenever the outer tab selection moves to any page other than index 1
        /// (Messages).
        /// </summary>
        private void tabControlExtWorksheet_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching to Messages does not re-solve; it shows the messages from the last solve.
            if (tabControlExtWorksheet.SelectedIndex != 1)
                HandleSolveWorksheet();
        }

        /// <summary>
        /// Click handler hooked on the options button's label in InitializeEvents.
        /// </summary>
        private void customToolBarButtonOptions_Click(object sender, EventArgs e)
        {
            LaunchOptionsDlg();
        }

        /// <summary>
        /// Casts FormModel on each access; throws InvalidCastException if the form model is not a
        /// DitchInletOnGradeEditorFormModel.
        /// </summary>
        private DitchInletOnGradeEditorFormModel DitchInletOnGradeEditorFormModel
        {
            get
            {
                return (DitchInletOnGradeEditorFormModel)FormModel;
            }
        }

        /// <summary>
        /// Reached through the cast above; every binding, refresh and rating setup in this form
        /// reads fields through it.
        /// </summary>
        private DitchInletOnGradeElementEditorModel DitchInletOnGradeElementEditorModel
        {
            get
            {
                return DitchInletOnGradeEditorFormModel.DitchInletOnGradeElementEditorModel;
            }
        }

		#region Windows Form Designer generated code

        /// <summary>
        /// Builds the fixed 722 by 600 layout. The outer tab control fills the form above a
        /// 22-pixel status bar at y 578. The Calculations page holds the solve-for row, the solve
        /// button, the options button, the inner Ditch and Grate tabs on the left, and panel1 with
        /// the results on the right. The result controls have TabStop false, so keyboard tabbing
        /// skips them. The form is single fixed border with no maximize box.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcVelocityHead = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSpecificEnergy = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFlowType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFroudeNumber = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcCriticalSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcCriticalDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcActiveGrateLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGrateFlowRatio = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSideFlowFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFrontalFlowFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSplashOverVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcTopWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcWettedPerimeter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcInterceptedFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcBypassFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcLeftSideSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcManningsCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcBottomWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcRightSideSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcClogging = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGrateType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGrateLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGrateWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcEfficiency = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
            this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
            this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
            this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlExtDitchInlet = new System.Windows.Forms.TabControl();
            this.tabPageExtDitch = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabPageExtGrate = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tabPageExtMessages = new System.Windows.Forms.TabPage();
            this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
            this.customToolBarButtonOptions = new Syrofen.FlowMaster.Forms.Components.CustomToolBarButton();
            this.statusBarAdvWorksheet.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabControlExtWorksheet.SuspendLayout();
            this.tabPageExtCalculations.SuspendLayout();
            this.tabControlExtDitchInlet.SuspendLayout();
            this.tabPageExtDitch.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabPageExtGrate.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabPageExtMessages.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBarAdvWorksheet
            // 
            this.statusBarAdvWorksheet.DockPadding.All = 3;
            this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 578);
            this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
            this.statusBarAdvWorksheet.Size = new System.Drawing.Size(722, 22);
            // 
            // statusBarAdvPanelWorksheet
            // 
            this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.fdcDepth);
            this.panel1.Controls.Add(this.fdcVelocityHead);
            this.panel1.Controls.Add(this.fdcSpecificEnergy);
            this.panel1.Controls.Add(this.fdcFlowType);
            this.panel1.Controls.Add(this.fdcFroudeNumber);
            this.panel1.Controls.Add(this.fdcCriticalSlope);
            this.panel1.Controls.Add(this.fdcCriticalDepth);
            this.panel1.Controls.Add(this.fdcActiveGrateLength);
            this.panel1.Controls.Add(this.fdcGrateFlowRatio);
            this.panel1.Controls.Add(this.fdcSideFlowFactor);
            this.panel1.Controls.Add(this.fdcFrontalFlowFactor);
            this.panel1.Controls.Add(this.fdcSplashOverVelocity);
            this.panel1.Controls.Add(this.fdcVelocity);
            this.panel1.Controls.Add(this.fdcTopWidth);
            this.panel1.Controls.Add(this.fdcWettedPerimeter);
            this.panel1.Controls.Add(this.fdcInterceptedFlow);
            this.panel1.Controls.Add(this.fdcBypassFlow);
            this.panel1.Controls.Add(this.fdcFlowArea);
            this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.panel1.Location = new System.Drawing.Point(368, 62);
            this.panel1.Name = "panel1";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
            this.panel1.Size = new System.Drawing.Size(352, 448);
            this.panel1.TabIndex = 3;
            // 
            // fdcDepth
            // 
            this.fdcDepth.FieldDefinition = null;
            this.fdcDepth.FieldDefinitionName = null;
            this.fdcDepth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDepth.HighReadOnlyColor = false;
            this.fdcDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDepth.Location = new System.Drawing.Point(8, 416);
            this.fdcDepth.Name = "fdcDepth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDepth, false);
            this.fdcDepth.Size = new System.Drawing.Size(336, 22);
            this.fdcDepth.StandardCheckBox = false;
            this.fdcDepth.TabIndex = 17;
            this.fdcDepth.TabStop = false;
            this.fdcDepth.UnitsContextMenu = true;
            // 
            // fdcVelocityHead
            // 
            this.fdcVelocityHead.FieldDefinition = null;
            this.fdcVelocityHead.FieldDefinitionName = null;
            this.fdcVelocityHead.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcVelocityHead.HighReadOnlyColor = false;
            this.fdcVelocityHead.InputBackColor = System.Drawing.Color.Empty;
            this.fdcVelocityHead.Location = new System.Drawing.Point(8, 392);
            this.fdcVelocityHead.Name = "fdcVelocityHead";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocityHead, false);
            this.fdcVelocityHead.Size = new System.Drawing.Size(336, 22);
            this.fdcVelocityHead.StandardCheckBox = false;
            this.fdcVelocityHead.TabIndex = 16;
            this.fdcVelocityHead.TabStop = false;
            this.fdcVelocityHead.UnitsContextMenu = true;
            // 
            // fdcSpecificEnergy
            // 
            this.fdcSpecificEnergy.FieldDefinition = null;
            this.fdcSpecificEnergy.FieldDefinitionName = null;
            this.fdcSpecificEnergy.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcSpecificEnergy.HighReadOnlyColor = false;
            this.fdcSpecificEnergy.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSpecificEnergy.Location = new System.Drawing.Point(8, 368);
            this.fdcSpecificEnergy.Name = "fdcSpecificEnergy";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSpecificEnergy, false);
            this.fdcSpecificEnergy.Size = new System.Drawing.Size(336, 22);
            this.fdcSpecificEnergy.StandardCheckBox = false;
            this.fdcSpecificEnergy.TabIndex = 15;
            this.fdcSpecificEnergy.TabStop = false;
            this.fdcSpecificEnergy.UnitsContextMenu = true;
            // 
            // fdcFlowType
            // 
            this.fdcFlowType.FieldDefinition = null;
            this.fdcFlowType.FieldDefinitionName = null;
            this.fdcFlowType.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcFlowType.HighReadOnlyColor = false;
            this.fdcFlowType.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFlowType.Location = new System.Drawing.Point(8, 344);
            this.fdcFlowType.Name = "fdcFlowType";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowType, false);
            this.fdcFlowType.Size = new System.Drawing.Size(336, 22);
            this.fdcFlowType.StandardCheckBox = false;
            this.fdcFlowType.TabIndex = 14;
            this.fdcFlowType.TabStop = false;
            this.fdcFlowType.UnitsContextMenu = true;
            // 
            // fdcFroudeNumber
            // 
            this.fdcFroudeNumber.FieldDefinition = null;
            this.fdcFroudeNumber.FieldDefinitionName = null;
            this.fdcFroudeNumber.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcFroudeNumber.HighReadOnlyColor = false;
            this.fdcFroudeNumber.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFroudeNumber.Location = new System.Drawing.Point(8, 320);
            this.fdcFroudeNumber.Name = "fdcFroudeNumber";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFroudeNumber, false);
            this.fdcFroudeNumber.Size = new System.Drawing.Size(336, 22);
            this.fdcFroudeNumber.StandardCheckBox = false;
            this.fdcFroudeNumber.TabIndex = 13;
            this.fdcFroudeNumber.TabStop = false;
            this.fdcFroudeNumber.UnitsContextMenu = true;
            // 
            // fdcCriticalSlope
            // 
            this.fdcCriticalSlope.FieldDefinition = null;
            this.fdcCriticalSlope.FieldDefinitionName = null;
            this.fdcCriticalSlope.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcCriticalSlope.HighReadOnlyColor = false;
            this.fdcCriticalSlope.InputBackColor = System.Drawing.Color.Empty;
            this.fdcCriticalSlope.Location = new System.Drawing.Point(8, 296);
            this.fdcCriticalSlope.Name = "fdcCriticalSlope";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcCriticalSlope, false);
            this.fdcCriticalSlope.Size = new System.Drawing.Size(336, 22);
            this.fdcCriticalSlope.StandardCheckBox = false;
            this.fdcCriticalSlope.TabIndex = 12;
            this.fdcCriticalSlope.TabStop = false;
            this.fdcCriticalSlope.UnitsContextMenu = true;
            // 
            // fdcCriticalDepth
            // 
            this.fdcCriticalDepth.FieldDefinition = null;
            this.fdcCriticalDepth.FieldDefinitionName = null;
            this.fdcCriticalDepth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcCriticalDepth.HighReadOnlyColor = false;
            this.fdcCriticalDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcCriticalDepth.Location = new System.Drawing.Point(8, 272);
            this.fdcCriticalDepth.Name = "fdcCriticalDepth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcCriticalDepth, false);
            this.fdcCriticalDepth.Size = new System.Drawing.Size(336, 22);
            this.fdcCriticalDepth.StandardCheckBox = false;
            this.fdcCriticalDepth.TabIndex = 11;
            this.fdcCriticalDepth.TabStop = false;
            this.fdcCriticalDepth.UnitsContextMenu = true;
            // 
            // fdcActiveGrateLength
            // 
            this.fdcActiveGrateLength.FieldDefinition = null;
            this.fdcActiveGrateLength.FieldDefinitionName = null;
            this.fdcActiveGrateLength.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcActiveGrateLength.HighReadOnlyColor = false;
            this.fdcActiveGrateLength.InputBackColor = System.Drawing.Color.Empty;
            this.fdcActiveGrateLength.Location = new System.Drawing.Point(8, 248);
            this.fdcActiveGrateLength.Name = "fdcActiveGrateLength";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcActiveGrateLength, false);
            this.fdcActiveGrateLength.Size = new System.Drawing.Size(336, 22);
            this.fdcActiveGrateLength.StandardCheckBox = false;
            this.fdcActiveGrateLength.TabIndex = 10;
            this.fdcActiveGrateLength.TabStop = false;
            this.fdcActiveGrateLength.UnitsContextMenu = true;
            // 
            // fdcGrateFlowRatio
            // 
            this.fdcGrateFlowRatio.FieldDefinition = null;
            this.fdcGrateFlowRatio.FieldDefinitionName = null;
            this.fdcGrateFlowRatio.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcGrateFlowRatio.HighReadOnlyColor = false;
            this.fdcGrateFlowRatio.InputBackColor = System.Drawing.Color.Empty;
            this.fdcGrateFlowRatio.Location = new System.Drawing.Point(8, 224);
            this.fdcGrateFlowRatio.Name = "fdcGrateFlowRatio";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateFlowRatio, false);
            this.fdcGrateFlowRatio.Size = new System.Drawing.Size(336, 22);
            this.fdcGrateFlowRatio.StandardCheckBox = false;
            this.fdcGrateFlowRatio.TabIndex = 9;
            this.fdcGrateFlowRatio.TabStop = false;
            this.fdcGrateFlowRatio.UnitsContextMenu = true;
            // 
            // fdcSideFlowFactor
            // 
            this.fdcSideFlowFactor.FieldDefinition = null;
            this.fdcSideFlowFactor.FieldDefinitionName = null;
            this.fdcSideFlowFactor.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcSideFlowFactor.HighReadOnlyColor = false;
            this.fdcSideFlowFactor.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSideFlowFactor.Location = new System.Drawing.Point(8, 200);
            this.fdcSideFlowFactor.Name = "fdcSideFlowFactor";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSideFlowFactor, false);
            this.fdcSideFlowFactor.Size = new System.Drawing.Size(336, 22);
            this.fdcSideFlowFactor.StandardCheckBox = false;
            this.fdcSideFlowFactor.TabIndex = 8;
            this.fdcSideFlowFactor.TabStop = false;
            this.fdcSideFlowFactor.UnitsContextMenu = true;
            // 
            // fdcFrontalFlowFactor
            // 
            this.fdcFrontalFlowFactor.FieldDefinition = null;
            this.fdcFrontalFlowFactor.FieldDefinitionName = null;
            this.fdcFrontalFlowFactor.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcFrontalFlowFactor.HighReadOnlyColor = false;
            this.fdcFrontalFlowFactor.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFrontalFlowFactor.Location = new System.Drawing.Point(8, 176);
            this.fdcFrontalFlowFactor.Name = "fdcFrontalFlowFactor";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFrontalFlowFactor, false);
            this.fdcFrontalFlowFactor.Size = new System.Drawing.Size(336, 22);
            this.fdcFrontalFlowFactor.StandardCheckBox = false;
            this.fdcFrontalFlowFactor.TabIndex = 7;
            this.fdcFrontalFlowFactor.TabStop = false;
            this.fdcFrontalFlowFactor.UnitsContextMenu = true;
            // 
            // fdcSplashOverVelocity
            // 
            this.fdcSplashOverVelocity.FieldDefinition = null;
            this.fdcSplashOverVelocity.FieldDefinitionName = null;
            this.fdcSplashOverVelocity.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcSplashOverVelocity.HighReadOnlyColor = false;
            this.fdcSplashOverVelocity.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSplashOverVelocity.Location = new System.Drawing.Point(8, 152);
            this.fdcSplashOverVelocity.Name = "fdcSplashOverVelocity";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSplashOverVelocity, false);
            this.fdcSplashOverVelocity.Size = new System.Drawing.Size(336, 22);
            this.fdcSplashOverVelocity.StandardCheckBox = false;
            this.fdcSplashOverVelocity.TabIndex = 6;
            this.fdcSplashOverVelocity.TabStop = false;
            this.fdcSplashOverVelocity.UnitsContextMenu = true;
            // 
            // fdcVelocity
            // 
            this.fdcVelocity.FieldDefinition = null;
            this.fdcVelocity.FieldDefinitionName = null;
            this.fdcVelocity.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcVelocity.HighReadOnlyColor = false;
            this.fdcVelocity.InputBackColor = System.Drawing.Color.Empty;
            this.fdcVelocity.Location = new System.Drawing.Point(8, 128);
            this.fdcVelocity.Name = "fdcVelocity";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocity, false);
            this.fdcVelocity.Size = new System.Drawing.Size(336, 22);
            this.fdcVelocity.StandardCheckBox = false;
            this.fdcVelocity.TabIndex = 5;
            this.fdcVelocity.TabStop = false;
            this.fdcVelocity.UnitsContextMenu = true;
            // 
            // fdcTopWidth
            // 
            this.fdcTopWidth.FieldDefinition = null;
            this.fdcTopWidth.FieldDefinitionName = null;
            this.fdcTopWidth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcTopWidth.HighReadOnlyColor = false;
            this.fdcTopWidth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcTopWidth.Location = new System.Drawing.Point(8, 104);
            this.fdcTopWidth.Name = "fdcTopWidth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcTopWidth, false);
            this.fdcTopWidth.Size = new System.Drawing.Size(336, 22);
            this.fdcTopWidth.StandardCheckBox = false;
            this.fdcTopWidth.TabIndex = 4;
            this.fdcTopWidth.TabStop = false;
            this.fdcTopWidth.UnitsContextMenu = true;
            // 
            // fdcWettedPerimeter
            // 
            this.fdcWettedPerimeter.FieldDefinition = null;
            this.fdcWettedPerimeter.FieldDefinitionName = null;
            this.fdcWettedPerimeter.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcWettedPerimeter.HighReadOnlyColor = false;
            this.fdcWettedPerimeter.InputBackColor = System.Drawing.Color.Empty;
            this.fdcWettedPerimeter.Location = new System.Drawing.Point(8, 80);
            this.fdcWettedPerimeter.Name = "fdcWettedPerimeter";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcWettedPerimeter, false);
            this.fdcWettedPerimeter.Size = new System.Drawing.Size(336, 22);
            this.fdcWettedPerimeter.StandardCheckBox = false;
            this.fdcWettedPerimeter.TabIndex = 3;
            this.fdcWettedPerimeter.TabStop = false;
            this.fdcWettedPerimeter.UnitsContextMenu = true;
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
            this.fdcInterceptedFlow.Size = new System.Drawing.Size(336, 22);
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
            this.fdcBypassFlow.Size = new System.Drawing.Size(336, 22);
            this.fdcBypassFlow.StandardCheckBox = false;
            this.fdcBypassFlow.TabIndex = 1;
            this.fdcBypassFlow.TabStop = false;
            this.fdcBypassFlow.UnitsContextMenu = true;
            // 
            // fdcFlowArea
            // 
            this.fdcFlowArea.FieldDefinition = null;
            this.fdcFlowArea.FieldDefinitionName = null;
            this.fdcFlowArea.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcFlowArea.HighReadOnlyColor = false;
            this.fdcFlowArea.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFlowArea.Location = new System.Drawing.Point(8, 56);
            this.fdcFlowArea.Name = "fdcFlowArea";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowArea, false);
            this.fdcFlowArea.Size = new System.Drawing.Size(336, 22);
            this.fdcFlowArea.StandardCheckBox = false;
            this.fdcFlowArea.TabIndex = 2;
            this.fdcFlowArea.TabStop = false;
            this.fdcFlowArea.UnitsContextMenu = true;
            // 
            // fdcLeftSideSlope
            // 
            this.fdcLeftSideSlope.FieldDefinition = null;
            this.fdcLeftSideSlope.FieldDefinitionName = null;
            this.fdcLeftSideSlope.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcLeftSideSlope.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcLeftSideSlope.HighReadOnlyColor = false;
            this.fdcLeftSideSlope.InputBackColor = System.Drawing.Color.Empty;
            this.fdcLeftSideSlope.Location = new System.Drawing.Point(8, 56);
            this.fdcLeftSideSlope.Name = "fdcLeftSideSlope";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcLeftSideSlope, false);
            this.fdcLeftSideSlope.Size = new System.Drawing.Size(344, 22);
            this.fdcLeftSideSlope.StandardCheckBox = false;
            this.fdcLeftSideSlope.TabIndex = 2;
            this.fdcLeftSideSlope.UnitsContextMenu = true;
            // 
            // fdcManningsCoefficient
            // 
            this.fdcManningsCoefficient.FieldDefinition = null;
            this.fdcManningsCoefficient.FieldDefinitionName = null;
            this.fdcManningsCoefficient.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcManningsCoefficient.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcManningsCoefficient.HighReadOnlyColor = false;
            this.fdcManningsCoefficient.InputBackColor = System.Drawing.Color.Empty;
            this.fdcManningsCoefficient.Location = new System.Drawing.Point(8, 8);
            this.fdcManningsCoefficient.Name = "fdcManningsCoefficient";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcManningsCoefficient, false);
            this.fdcManningsCoefficient.Size = new System.Drawing.Size(344, 22);
            this.fdcManningsCoefficient.StandardCheckBox = false;
            this.fdcManningsCoefficient.TabIndex = 0;
            this.fdcManningsCoefficient.UnitsContextMenu = true;
            // 
            // fdcDischarge
            // 
            this.fdcDischarge.FieldDefinition = null;
            this.fdcDischarge.FieldDefinitionName = null;
            this.fdcDischarge.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDischarge.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcDischarge.HighReadOnlyColor = false;
            this.fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDischarge.Location = new System.Drawing.Point(8, 128);
            this.fdcDischarge.Name = "fdcDischarge";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischarge, false);
            this.fdcDischarge.Size = new System.Drawing.Size(344, 22);
            this.fdcDischarge.StandardCheckBox = false;
            this.fdcDischarge.TabIndex = 5;
            this.fdcDischarge.UnitsContextMenu = true;
            // 
            // fdcBottomWidth
            // 
            this.fdcBottomWidth.FieldDefinition = null;
            this.fdcBottomWidth.FieldDefinitionName = null;
            this.fdcBottomWidth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcBottomWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcBottomWidth.HighReadOnlyColor = false;
            this.fdcBottomWidth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcBottomWidth.Location = new System.Drawing.Point(8, 104);
            this.fdcBottomWidth.Name = "fdcBottomWidth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcBottomWidth, false);
            this.fdcBottomWidth.Size = new System.Drawing.Size(344, 22);
            this.fdcBottomWidth.StandardCheckBox = false;
            this.fdcBottomWidth.TabIndex = 4;
            this.fdcBottomWidth.UnitsContextMenu = true;
            // 
            // fdcRightSideSlope
            // 
            this.fdcRightSideSlope.FieldDefinition = null;
            this.fdcRightSideSlope.FieldDefinitionName = null;
            this.fdcRightSideSlope.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcRightSideSlope.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcRightSideSlope.HighReadOnlyColor = false;
            this.fdcRightSideSlope.InputBackColor = System.Drawing.Color.Empty;
            this.fdcRightSideSlope.Location = new System.Drawing.Point(8, 80);
            this.fdcRightSideSlope.Name = "fdcRightSideSlope";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcRightSideSlope, false);
            this.fdcRightSideSlope.Size = new System.Drawing.Size(344, 22);
            this.fdcRightSideSlope.StandardCheckBox = false;
            this.fdcRightSideSlope.TabIndex = 3;
            this.fdcRightSideSlope.UnitsContextMenu = true;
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
            // fdcClogging
            // 
            this.fdcClogging.FieldDefinition = null;
            this.fdcClogging.FieldDefinitionName = null;
            this.fdcClogging.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcClogging.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcClogging.HighReadOnlyColor = false;
            this.fdcClogging.InputBackColor = System.Drawing.Color.Empty;
            this.fdcClogging.Location = new System.Drawing.Point(8, 104);
            this.fdcClogging.Name = "fdcClogging";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcClogging, false);
            this.fdcClogging.Size = new System.Drawing.Size(344, 22);
            this.fdcClogging.StandardCheckBox = false;
            this.fdcClogging.TabIndex = 4;
            this.fdcClogging.UnitsContextMenu = true;
            // 
            // fdcGrateType
            // 
            this.fdcGrateType.FieldDefinition = null;
            this.fdcGrateType.FieldDefinitionName = null;
            this.fdcGrateType.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcGrateType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcGrateType.HighReadOnlyColor = false;
            this.fdcGrateType.InputBackColor = System.Drawing.Color.Empty;
            this.fdcGrateType.Location = new System.Drawing.Point(8, 80);
            this.fdcGrateType.Name = "fdcGrateType";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateType, false);
            this.fdcGrateType.Size = new System.Drawing.Size(344, 22);
            this.fdcGrateType.StandardCheckBox = false;
            this.fdcGrateType.TabIndex = 3;
            this.fdcGrateType.UnitsContextMenu = true;
            // 
            // fdcGrateLength
            // 
            this.fdcGrateLength.FieldDefinition = null;
            this.fdcGrateLength.FieldDefinitionName = null;
            this.fdcGrateLength.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcGrateLength.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcGrateLength.HighReadOnlyColor = true;
            this.fdcGrateLength.InputBackColor = System.Drawing.Color.Empty;
            this.fdcGrateLength.Location = new System.Drawing.Point(8, 56);
            this.fdcGrateLength.Name = "fdcGrateLength";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateLength, false);
            this.fdcGrateLength.Size = new System.Drawing.Size(344, 22);
            this.fdcGrateLength.StandardCheckBox = false;
            this.fdcGrateLength.TabIndex = 2;
            this.fdcGrateLength.UnitsContextMenu = true;
            // 
            // fdcGrateWidth
            // 
            this.fdcGrateWidth.FieldDefinition = null;
            this.fdcGrateWidth.FieldDefinitionName = null;
            this.fdcGrateWidth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcGrateWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcGrateWidth.HighReadOnlyColor = false;
            this.fdcGrateWidth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcGrateWidth.Location = new System.Drawing.Point(8, 32);
            this.fdcGrateWidth.Name = "fdcGrateWidth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateWidth, false);
            this.fdcGrateWidth.Size = new System.Drawing.Size(344, 22);
            this.fdcGrateWidth.StandardCheckBox = false;
            this.fdcGrateWidth.TabIndex = 1;
            this.fdcGrateWidth.UnitsContextMenu = true;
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
            this.tabControlExtWorksheet.Size = new System.Drawing.Size(720, 568);
            this.tabControlExtWorksheet.TabIndex = 4;
            this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
            // 
            // tabPageExtCalculations
            // 
            this.tabPageExtCalculations.Controls.Add(this.customToolBarButtonOptions);
            this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
            this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
            this.tabPageExtCalculations.Controls.Add(this.panel1);
            this.tabPageExtCalculations.Controls.Add(this.tabControlExtDitchInlet);
            this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtCalculations.Name = "tabPageExtCalculations";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
            this.tabPageExtCalculations.Size = new System.Drawing.Size(712, 542);
            this.tabPageExtCalculations.TabIndex = 0;
            this.tabPageExtCalculations.Text = "Calculations";
            // 
            // solveButtonControl
            // 
            this.solveButtonControl.Location = new System.Drawing.Point(256, 12);
            this.solveButtonControl.Name = "solveButtonControl";
            this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
            this.solveButtonControl.TabIndex = 6;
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
            // tabControlExtDitchInlet
            // 
            this.tabControlExtDitchInlet.Controls.Add(this.tabPageExtDitch);
            this.tabControlExtDitchInlet.Controls.Add(this.tabPageExtGrate);
            this.tabControlExtDitchInlet.HotTrack = true;
            this.tabControlExtDitchInlet.Location = new System.Drawing.Point(0, 42);
            this.tabControlExtDitchInlet.Name = "tabControlExtDitchInlet";
            this.tabControlExtDitchInlet.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtDitchInlet, false);
            this.tabControlExtDitchInlet.Size = new System.Drawing.Size(368, 472);
            this.tabControlExtDitchInlet.TabIndex = 5;
            // 
            // tabPageExtDitch
            // 
            this.tabPageExtDitch.Controls.Add(this.panel2);
            this.tabPageExtDitch.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtDitch.Name = "tabPageExtDitch";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtDitch, false);
            this.tabPageExtDitch.Size = new System.Drawing.Size(360, 446);
            this.tabPageExtDitch.TabIndex = 0;
            this.tabPageExtDitch.Text = "Ditch";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.fdcLeftSideSlope);
            this.panel2.Controls.Add(this.fdcManningsCoefficient);
            this.panel2.Controls.Add(this.fdcDischarge);
            this.panel2.Controls.Add(this.fdcBottomWidth);
            this.panel2.Controls.Add(this.fdcRightSideSlope);
            this.panel2.Controls.Add(this.fdcSlope);
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
            this.panel2.Size = new System.Drawing.Size(360, 440);
            this.panel2.TabIndex = 0;
            // 
            // tabPageExtGrate
            // 
            this.tabPageExtGrate.Controls.Add(this.panel3);
            this.tabPageExtGrate.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtGrate.Name = "tabPageExtGrate";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGrate, false);
            this.tabPageExtGrate.Size = new System.Drawing.Size(360, 446);
            this.tabPageExtGrate.TabIndex = 1;
            this.tabPageExtGrate.Text = "Grate";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.fdcClogging);
            this.panel3.Controls.Add(this.fdcGrateType);
            this.panel3.Controls.Add(this.fdcGrateLength);
            this.panel3.Controls.Add(this.fdcGrateWidth);
            this.panel3.Controls.Add(this.fdcEfficiency);
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel3, false);
            this.panel3.Size = new System.Drawing.Size(360, 440);
            this.panel3.TabIndex = 0;
            // 
            // tabPageExtMessages
            // 
            this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
            this.tabPageExtMessages.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtMessages.Name = "tabPageExtMessages";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
            this.tabPageExtMessages.Size = new System.Drawing.Size(712, 542);
            this.tabPageExtMessages.TabIndex = 1;
            this.tabPageExtMessages.Text = "Messages";
            // 
            // worksheetMessagesControl
            // 
            this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
            this.worksheetMessagesControl.Name = "worksheetMessagesControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
            this.worksheetMessagesControl.Size = new System.Drawing.Size(704, 496);
            this.worksheetMessagesControl.TabIndex = 0;
            // 
            // customToolBarButtonOptions
            // 
            this.customToolBarButtonOptions.ButtonImage = null;
            this.customToolBarButtonOptions.ButtonText = "";
            this.customToolBarButtonOptions.Location = new System.Drawing.Point(16, 516);
            this.customToolBarButtonOptions.Name = "customToolBarButtonOptions";
            this.customToolBarButtonOptions.Size = new System.Drawing.Size(64, 24);
            this.customToolBarButtonOptions.TabIndex = 10;
            this.customToolBarButtonOptions.ToolTipText = "";
            // 
            // DitchInletOnGradeWorksheetForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(722, 600);
            this.Controls.Add(this.tabControlExtWorksheet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "DitchInletOnGradeWorksheetForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "DitchInletOnGradeWorksheetForm";
            this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
            this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
            this.statusBarAdvWorksheet.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tabControlExtWorksheet.ResumeLayout(false);
            this.tabPageExtCalculations.ResumeLayout(false);
            this.tabControlExtDitchInlet.ResumeLayout(false);
            this.tabPageExtDitch.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tabPageExtGrate.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.tabPageExtMessages.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
