/*
 * Shows and edits a ditch inlet in a sag worksheet as a Windows form. Field controls on the Ditch
 * and Grate input tabs and on a results panel are bound by name to field definitions of the
 * ditch-inlet element editor model, which is reached through the form model. The overrides here
 * plug into the WorksheetForm base for binding, events, refresh, visuals and solving. After each
 * solve, the Messages tab icon shows whether calculation messages exist. The rating table and
 * rating curve setup dialogs solve first, then start from a new element editor model seeded with
 * the current element's values; CopyWorksheetData puts the bound values on the clipboard as
 * labeled text.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.FlowMaster.Forms.Components;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.FlowMaster.Images;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Application.Inlets;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Domain.RatingElements;

namespace Syrofen.FlowMaster.Forms
{
    /// <summary>
    /// Worksheet window for one ditch inlet element; the base form owns the status bar, help
    /// provider and solve handling this class builds on.
    /// </summary>
    public class DitchInletInSagWorksheetForm : WorksheetForm
    {
        #region Class Member Variables

        //
        // FieldDefinitionControls (Name by FieldDefName + FormLabel)
        //
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLeftSideSlope;
        /// <summary>
        /// Input controls for the ditch and the grate; each one gets its field definition in
        /// InitializeBindings and stays unbound (null) until then.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSpread;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcBottomWidth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRightSideSlope;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcClogging;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGrateType;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGrateLength;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGrateWidth;
        private System.Windows.Forms.Panel panel1;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcOpenGrateArea;
        /// <summary>
        /// Depth, wetted perimeter, top width, open grate area and active grate weir length sit in
        /// panel1 beside the input tabs, with TabStop turned off so tabbing skips them.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDepth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTopWidth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWettedPerimeter;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcActiveGrateWeirLength;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLocalDepression;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLocalDepressionWidth;

        private DitchInletInSagEditorFormModel m_DitchInletInSagWorksheetFormModel;

        #endregion


        #region Autos

        /// <summary>
        /// Outer tab control: page 0 is Calculations and page 1 is Messages, which
        /// tabControlExtWorksheet_SelectedIndexChanged relies on.
        /// </summary>
        private System.Windows.Forms.TabControl tabControlExtWorksheet;
        private System.Windows.Forms.TabPage tabPageExtCalculations;
        private System.Windows.Forms.TabPage tabPageExtMessages;
        private WorksheetMessagesControl worksheetMessagesControl;
        private System.Windows.Forms.TabControl tabControlExtDitchInlet;
        private System.Windows.Forms.TabPage tabPageExtDitch;
        private System.Windows.Forms.TabPage tabPageExtGrate;
        private System.Windows.Forms.Panel panel2;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
        private SolveButtonControl solveButtonControl;
        private System.Windows.Forms.Panel panel3;

        private System.ComponentModel.Container components = null;

        #endregion


        #region Class Constructors
        /// <summary>
        /// The cast of amodel throws InvalidCastException if a form model of any other type is
        /// passed.
        /// </summary>
        public DitchInletInSagWorksheetForm(
            SyrofenFormModel amodel,
            Int32 aIdentifier,
            ITreeNodeModel nodeModel)
            : base(amodel, aIdentifier, nodeModel)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Initialize Help
            //
            InitializeHelp(amodel.HelpFile);

            // The help keyword is set on the form itself; InitializeComponent turns ShowHelp off
            // for every child control.
            helpProviderSyrofenForm.SetHelpKeyword(this, "25100");

            //
            // Class Members
            //
            // Model
            m_DitchInletInSagWorksheetFormModel = (DitchInletInSagEditorFormModel)amodel;
            // Element ID
            m_ElementID = DitchInletInSagElementEditorModel.ElementId;


            // Must run after InitializeComponent, because it sets the image list and icon on tab
            // controls created there.
            InitializeIcons();


            FeatureType = OtherCompanyNameFeatureType.Inlets;
        }
        #endregion


        #region Copy Window Private, Protected and Public Methods

        /// <summary>
        /// Builds one "Label Value Unit" line per bound field and puts all the lines on the
        /// clipboard. For example, a field labeled "Depth" with value 0.3 and display unit "ft"
        /// becomes "Depth 0.3 ft". Values come from ToString on the field definitions, so they are
        /// copied as stored, not as the controls display them.
        /// </summary>
        public override void CopyWorksheetData()
        {

            // 
            // TAB - Results
            //                                        
            string discharge = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);
            string spread = fdcSpread.FieldDefinition.FormLabel + " " + fdcSpread.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSpread.FieldDefinition);
            string leftSideSlope = fdcLeftSideSlope.FieldDefinition.FormLabel + " " + fdcLeftSideSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcLeftSideSlope.FieldDefinition);

            string rightSideSlope = fdcRightSideSlope.FieldDefinition.FormLabel + " " + fdcRightSideSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcRightSideSlope.FieldDefinition);
            string bottomWidth = fdcBottomWidth.FieldDefinition.FormLabel + " " + fdcBottomWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcBottomWidth.FieldDefinition);

            string grateWidth = fdcGrateWidth.FieldDefinition.FormLabel + " " + fdcGrateWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGrateWidth.FieldDefinition);
            string grateLength = fdcGrateLength.FieldDefinition.FormLabel + " " + fdcGrateLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGrateLength.FieldDefinition);

            string localDepression = fdcLocalDepression.FieldDefinition.FormLabel + " " + fdcLocalDepression.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcLocalDepression.FieldDefinition);
            string localDepressionWidth = fdcLocalDepressionWidth.FieldDefinition.FormLabel + " " + fdcLocalDepressionWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcLocalDepressionWidth.FieldDefinition);
            // The grate type is stored as a code, so it goes through GetGrateTypeString; a value
            // of 2 is copied as "Curved Vane".
            string grateType = fdcGrateType.FieldDefinition.FormLabel + " " + GetGrateTypeString(fdcGrateType.FieldDefinition.Value.ToString()) + " " + GetFieldDefinitionDisplayUnit(fdcGrateType.FieldDefinition);
            string clogging = fdcClogging.FieldDefinition.FormLabel + " " + fdcClogging.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcClogging.FieldDefinition);

            string depth = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDepth.FieldDefinition);
            string wettedPerimeter = fdcWettedPerimeter.FieldDefinition.FormLabel + " " + fdcWettedPerimeter.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcWettedPerimeter.FieldDefinition);
            string topWidth = fdcTopWidth.FieldDefinition.FormLabel + " " + fdcTopWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcTopWidth.FieldDefinition);
            string openGrateArea = fdcOpenGrateArea.FieldDefinition.FormLabel + " " + fdcOpenGrateArea.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcOpenGrateArea.FieldDefinition);
            string activeGrateWeirLength = fdcActiveGrateWeirLength.FieldDefinition.FormLabel + " " + fdcActiveGrateWeirLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcActiveGrateWeirLength.FieldDefinition);

            // Messages and notes carry only label and text, with no unit.
            string messages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
            string notes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

            // The blank lines split the text into groups: ditch inputs, grate inputs, computed
            // results, then messages and notes.
            Clipboard.SetDataObject(
                discharge + NewLine +
                spread + NewLine +
                leftSideSlope + NewLine +
                rightSideSlope + NewLine +
                bottomWidth + NewLine + NewLine +
                grateWidth + NewLine +
                grateLength + NewLine +
                localDepression + NewLine +
                localDepressionWidth + NewLine +
                grateType + NewLine +
                clogging + NewLine + NewLine +
                depth + NewLine +
                wettedPerimeter + NewLine +
                topWidth + NewLine +
                openGrateArea + NewLine +
                activeGrateWeirLength + NewLine + NewLine +
                messages + NewLine +
                notes);
        }


        #endregion


        #region Child Form Invokers

        /// <summary>
        /// Opens the rating table setup dialog only after the worksheet solves. The dialog works on
        /// a new element editor model, so its rating runs start from the current element's values
        /// and saved setups.
        /// </summary>
        public override void OpenRatingTableSetupForm()
        {
            // IMPORTANT: We need to solve the worksheet BEFORE opening the rating table setup form. This is because
            //            the rating table setup form copies the values from the current element's property values.
            if (HandleSolveWorksheet() == false)
            {
                // Do not open form if problems with current worksheet inputs.
                return;
            }

            // Eleven current element values in a fixed order: discharge, spread, both side slopes,
            // bottom width, grate width and length, local depression and its width, grate type,
            // then clogging. OpenRatingCurveSetupForm passes the same list in the same order.
            ArrayList WorksheetIDs = new ArrayList();
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.Discharge);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.Spread);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.LeftSideSlope);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.RightSideSlope);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.BottomWidth);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.GrateWidth);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.GrateLength);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.LocalDepression);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.LocalDepressionWidth);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.GrateType);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.Clogging);

            // The cast assumes NewElementEditorModel returns the ditch-inlet editor model type;
            // any other type throws here.
            Syrofen.FlowMaster.Adapting.Inlets.DitchInletInSagElementEditorModel newElementEditorModel
                = (Syrofen.FlowMaster.Adapting.Inlets.DitchInletInSagElementEditorModel)this.DitchInletInSagElementEditorModel.NewElementEditorModel();

            // In case this method was called before, the new model could still have the results of that rating table from that last time.
            // Let's stop that from happening, just to be safe.
            newElementEditorModel.RatingTableElementEditorModel =
                new DitchInletInSagRatingTableElementEditorModel(
                    DitchInletInSagElementEditorModel.GetRatingElementSelectableFieldIDs(),
                    "DitchInletInSagRatingTableElementEditorModel",
                    0,
                    DitchInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor,
                    newElementEditorModel);

            // Position and the current element's rating table setup collection are copied over, so
            // the dialog opens on the same element with its saved setups.
            newElementEditorModel.Position = DitchInletInSagElementEditorModel.Position;
            newElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(DitchInletInSagElementEditorModel.CurrentElement.RatingTableSetupCollection);

            // ShowDialog is modal and owned by this form, so this method returns only after the
            // dialog closes.
            RatingTableSetupForm frm = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(), newElementEditorModel, 
                WorksheetIDs, MdiParent, this.ProjectExplorerTreeNodeModel);
            frm.ShowDialog(this);

        }

        /// <summary>
        /// Same flow as OpenRatingTableSetupForm, but for the rating curve: solve first, then give
        /// the dialog a new element editor model with a fresh curve editor model and the current
        /// values.
        /// </summary>
        public override void OpenRatingCurveSetupForm()
        {
            // IMPORTANT: We need to solve the worksheet BEFORE opening the rating curve setup form. This is because
            //            the rating curve setup form copies the values from the current element's property values.
            if (HandleSolveWorksheet() == false)
            {
                // Do not open form if problems with current worksheet inputs.
                return;
            }
            // The element's solve-for value, cast to Int32, followed by the constant 13; the curve
            // editor model receives this list as its worksheet IDs.
            ArrayList worksheetIDCollection = new ArrayList();
            worksheetIDCollection.Add((Int32)DitchInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor);
            worksheetIDCollection.Add(13);

            ArrayList WorksheetIDs = new ArrayList();
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.Discharge);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.Spread);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.LeftSideSlope);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.RightSideSlope);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.BottomWidth);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.GrateWidth);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.GrateLength);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.LocalDepression);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.LocalDepressionWidth);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.GrateType);
            WorksheetIDs.Add(DitchInletInSagElementEditorModel.CurrentElement.Clogging);

            Syrofen.FlowMaster.Adapting.Inlets.DitchInletInSagElementEditorModel newElementEditorModel
                = (Syrofen.FlowMaster.Adapting.Inlets.DitchInletInSagElementEditorModel)this.DitchInletInSagElementEditorModel.NewElementEditorModel();

            // In case this method was called before, the new model could still have the results of that rating curve from that last time.
            // Let's stop that from happening, just to be safe.
            newElementEditorModel.DitchInletInSagRatingCurveElementManager = new RatingCurveElementManager();
            // The curve editor model is built from the new model's own numeric presentation
            // manager, event channel and undo manager. It also gets the rating curve manager just
            // assigned, plus the current element's solve-for and friction method.
            newElementEditorModel.RatingCurveEditorModel = new DitchInletInSagRatingCurveElementEditorModel(
                newElementEditorModel,
                worksheetIDCollection, 
                newElementEditorModel.GetRatingElementSelectableFieldIDs(),
                "DitchInletInSagRatingCurveElementEditorModel", 
                0, 
                newElementEditorModel.DitchInletInSagRatingCurveElementManager, 
                newElementEditorModel.NumericPresentationManager, 
                newElementEditorModel.EventChannel, 
                newElementEditorModel.UndoManager, 
                DitchInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor, 
                DitchInletInSagElementEditorModel.CurrentElement.SelectedFrictionMethod);

            newElementEditorModel.Position = DitchInletInSagElementEditorModel.Position;
            newElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(DitchInletInSagElementEditorModel.CurrentElement.RatingCurveSetupCollection);

            RatingCurveSetupForm frm = new RatingCurveSetupForm(m_formModel.NewFlowMasterFormModel(), newElementEditorModel,
                WorksheetIDs, MdiParent, this.ProjectExplorerTreeNodeModel);
            frm.ShowDialog(this);
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Tells the base form which editor model type to use for the detailed report of this
        /// worksheet.
        /// </summary>
        protected override System.Type DetailedReportEditorModelType
        {
            get { return typeof(DitchInletInSagDetailedReportEditorModel); }
        }

        /// <summary>
        /// Tells the base form which cross-section type to use for drawing this worksheet.
        /// </summary>
        protected override Type CrossSectionType
        {
            get { return typeof(DitchInletInSagCrossSection); }
        }

        #endregion


        /// <summary>
        /// The solve button's visuals are set up lazily here, before the base visual initialization
        /// runs.
        /// </summary>
        protected override void InitializeVisually()
        {
            this.solveButtonControl.LazyInitializeVisually();
            base.InitializeVisually();
        }

        #region Binding Helpers

        /// <summary>
        /// Attaches each control to the editor model field definition with the matching name. A
        /// name that does not match a field of the editor model leaves that control without a
        /// working definition.
        /// </summary>
        protected override void InitializeBindings()
        {
            // DoEvents handles pending window messages before the wait cursor is shown and the
            // binding begins.
            System.Windows.Forms.Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;

            //
            // Binding
            //
            fdcSolveFor.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
            // The order of these assignments does not matter; each control reads only its own
            // field definition.
            fdcDischarge.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("Discharge");
            fdcSpread.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("Spread");
            fdcLeftSideSlope.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("LeftSideSlope");
            fdcRightSideSlope.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("RightSideSlope");
            fdcBottomWidth.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("BottomWidth");
            fdcGrateWidth.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("GrateWidth");
            fdcGrateLength.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("GrateLength");
            fdcLocalDepression.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("LocalDepression");
            fdcLocalDepressionWidth.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("LocalDepressionWidth");
            fdcGrateType.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("GrateType");
            fdcClogging.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("Clogging");
            fdcDepth.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("Depth");
            fdcWettedPerimeter.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("WettedPerimeter");
            fdcTopWidth.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("TopWidth");
            fdcOpenGrateArea.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("OpenGrateArea");
            fdcActiveGrateWeirLength.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("ActiveGrateWeirLength");

            Cursor.Current = Cursors.Default;

            // Notes and messages live on the Messages tab inside worksheetMessagesControl and are
            // bound through its two field controls.
            worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("Notes");
            worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = DitchInletInSagElementEditorModel.FieldDefinitionNamed("Messages");

            ((ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;
        }

        /// <summary>
        /// Reloads every bound control from its field definition, so values the model changed, such
        /// as solve results, show up on screen.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
        {
            //
            // Fields
            //
            try { fdcSolveFor.RefreshControls(); }
            catch { } // because combo cboSolveFor behaves differently.

            fdcDischarge.RefreshControls();
            fdcSpread.RefreshControls();
            fdcLeftSideSlope.RefreshControls();
            fdcRightSideSlope.RefreshControls();
            fdcBottomWidth.RefreshControls();
            fdcGrateWidth.RefreshControls();
            fdcGrateLength.RefreshControls();
            fdcLocalDepression.RefreshControls();
            fdcLocalDepressionWidth.RefreshControls();
            try { fdcGrateType.RefreshControls(); }
            catch { } // because combo cboGrateType behaves differently.
            
            fdcClogging.RefreshControls();
            fdcDepth.RefreshControls();
            fdcWettedPerimeter.RefreshControls();
            fdcTopWidth.RefreshControls();
            fdcOpenGrateArea.RefreshControls();
            fdcActiveGrateWeirLength.RefreshControls();
            worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
            worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
        }

        #endregion

        #region Events

        /// <summary>
        /// Hooks the grate type combo's DropDown event before the base wires up the shared events.
        /// </summary>
        protected override void InitializeEvents()
        {
            // The cast assumes the grate type field renders as a ComboBox; that holds only once
            // binding has given the control its field definition.
            ComboBox cboGrateType = (ComboBox)fdcGrateType.ActiveInputControl;
            cboGrateType.DropDown += new EventHandler(cbGrateType_DropDown);

            base.InitializeEvents();
        }


        /// <summary>
        /// Only delegates to the base; this class adds nothing of its own to release here.
        /// </summary>
        protected override void DisposeEvents()
        {
            // Do NOT forget to call the base.

            base.DisposeEvents();
        }

        #endregion


        #region Cleaning up Window Resources

        /// <summary>
        /// Designer container cleanup runs only on an explicit dispose; the base then releases
        /// everything else.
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
        #endregion


        /// <summary>
        /// Solves through the base, then sets the Messages tab icon from the outcome and returns
        /// the base result unchanged.
        /// </summary>
        protected override bool HandleSolveWorksheet()
        {
            bool lReturn = base.HandleSolveWorksheet();

            // With no calculation messages the tab shows image 36, the same image InitializeIcons
            // sets at start; any message text switches it to image 35.
            if (((FlowMasterFormModel)FormModel).ElementEditorModel.CurrentElement.CalculationMessages == "")
                tabPageExtMessages.ImageIndex = 36;
            else
                tabPageExtMessages.ImageIndex = 35;

            return lReturn;
        }


        /// <summary>
        /// Loads the "worksheetinlet" icon from the graphic resource manager and gives the outer
        /// tabs the toolbar image list, so the Messages tab's image index refers to that list.
        /// </summary>
        private void InitializeIcons()
        {
            Icon = (Icon)GraphicResourceManager.Current["worksheetinlet"];

            tabControlExtWorksheet.ImageList = ToolbarMenuImages.Images;
            tabPageExtMessages.ImageIndex = 36;
        }


        /// <summary>
        /// Runs each time the grate type list opens; widening only the drop-down to 165 lets longer
        /// grate names show while the combo itself keeps its width.
        /// </summary>
        private void cbGrateType_DropDown(object sender, EventArgs e)
        {
            ComboBox cbGrateType = (ComboBox)fdcGrateType.ActiveInputControl;

            cbGrateType.DropDownWidth = 165;
        }

        /// <summary>
        /// Turns a stored grate type code into its display name; "0" through "6" each have a name.
        /// For example, "5" gives "P-50 mm x 100 mm (P-1-7/8\"-4\")". Any other code gives an empty
        /// name.
        /// </summary>
        private string GetGrateTypeString(string aGrateTypeEnum)
        {
            switch (aGrateTypeEnum)
            {
                case "0": return "P-50 mm (P-1-7/8\")";
                case "1": return "P-30 mm (P-1-7/8\")";
                case "2": return "Curved Vane";
                case "3": return "45° Tilt Bar";
                case "4": return "30° Tilt Bar";
                case "5": return "P-50 mm x 100 mm (P-1-7/8\"-4\")";
                case "6": return "Reticuline";
                default: return "";
            }
        }

        /// <summary>
        /// Index 1 is the Messages page, so selecting it does not solve. With only two pages, a
        /// solve runs each time Calculations is selected again.
        /// </summary>
        private void tabControlExtWorksheet_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlExtWorksheet.SelectedIndex != 1)
                HandleSolveWorksheet();
        }

        /// <summary>
        /// Typed view of the base FormModel; the cast throws if the form was built with another
        /// model type.
        /// </summary>
        private DitchInletInSagEditorFormModel DitchInletInSagEditorFormModel
        {
            get
            {
                return (DitchInletInSagEditorFormModel)FormModel;
            }
        }

        /// <summary>
        /// The ditch-inlet element editor model that every binding, copy and dialog in this form
        /// reads through.
        /// </summary>
        private DitchInletInSagElementEditorModel DitchInletInSagElementEditorModel
        {
            get
            {
                return DitchInletInSagEditorFormModel.DitchInletInSagElementEditorModel;
            }
        }


        /// <summary>
        /// Designer layout. Ditch inputs go in panel2 and grate inputs in panel3, each on its own
        /// inner tab, and the results go in panel1. Rows are 24 pixels apart starting at y = 8, and
        /// each panel's tab index follows its top-to-bottom order. The status bar sits at y = 258
        /// and is 22 high, filling the 280-pixel client height. A fixed border and no maximize box
        /// keep that layout from being resized.
        /// </summary>
        private void InitializeComponent()
        {
            this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcLeftSideSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSpread = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcBottomWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcRightSideSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcLocalDepressionWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcLocalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcClogging = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGrateType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGrateLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGrateWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.fdcActiveGrateWeirLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcOpenGrateArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcTopWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcWettedPerimeter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
            this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
            this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlExtDitchInlet = new System.Windows.Forms.TabControl();
            this.tabPageExtDitch = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabPageExtGrate = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tabPageExtMessages = new System.Windows.Forms.TabPage();
            this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
            this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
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
            this.statusBarAdvWorksheet.DockPadding.All = 3;
            this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 258);
            this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
            this.statusBarAdvWorksheet.Size = new System.Drawing.Size(698, 22);
            this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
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
            // fdcSpread
            // 
            this.fdcSpread.FieldDefinition = null;
            this.fdcSpread.FieldDefinitionName = null;
            this.fdcSpread.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcSpread.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcSpread.HighReadOnlyColor = true;
            this.fdcSpread.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSpread.Location = new System.Drawing.Point(8, 32);
            this.fdcSpread.Name = "fdcSpread";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSpread, false);
            this.fdcSpread.Size = new System.Drawing.Size(344, 22);
            this.fdcSpread.StandardCheckBox = false;
            this.fdcSpread.TabIndex = 1;
            this.fdcSpread.UnitsContextMenu = true;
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
            // fdcClogging
            // 
            this.fdcClogging.FieldDefinition = null;
            this.fdcClogging.FieldDefinitionName = null;
            this.fdcClogging.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcClogging.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcClogging.HighReadOnlyColor = false;
            this.fdcClogging.InputBackColor = System.Drawing.Color.Empty;
            this.fdcClogging.Location = new System.Drawing.Point(8, 128);
            this.fdcClogging.Name = "fdcClogging";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcClogging, false);
            this.fdcClogging.Size = new System.Drawing.Size(344, 22);
            this.fdcClogging.StandardCheckBox = false;
            this.fdcClogging.TabIndex = 5;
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
            this.fdcGrateType.Location = new System.Drawing.Point(8, 104);
            this.fdcGrateType.Name = "fdcGrateType";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateType, false);
            this.fdcGrateType.Size = new System.Drawing.Size(344, 22);
            this.fdcGrateType.StandardCheckBox = false;
            this.fdcGrateType.TabIndex = 4;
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
            this.fdcGrateLength.Location = new System.Drawing.Point(8, 32);
            this.fdcGrateLength.Name = "fdcGrateLength";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateLength, false);
            this.fdcGrateLength.Size = new System.Drawing.Size(344, 22);
            this.fdcGrateLength.StandardCheckBox = false;
            this.fdcGrateLength.TabIndex = 1;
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
            this.fdcGrateWidth.Location = new System.Drawing.Point(8, 8);
            this.fdcGrateWidth.Name = "fdcGrateWidth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateWidth, false);
            this.fdcGrateWidth.Size = new System.Drawing.Size(344, 22);
            this.fdcGrateWidth.StandardCheckBox = false;
            this.fdcGrateWidth.TabIndex = 0;
            this.fdcGrateWidth.UnitsContextMenu = true;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.fdcActiveGrateWeirLength);
            this.panel1.Controls.Add(this.fdcOpenGrateArea);
            this.panel1.Controls.Add(this.fdcDepth);
            this.panel1.Controls.Add(this.fdcTopWidth);
            this.panel1.Controls.Add(this.fdcWettedPerimeter);
            this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.panel1.Location = new System.Drawing.Point(328, 62);
            this.panel1.Name = "panel1";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
            this.panel1.Size = new System.Drawing.Size(360, 160);
            this.panel1.TabIndex = 3;
            // 
            // fdcActiveGrateWeirLength
            // 
            this.fdcActiveGrateWeirLength.FieldDefinition = null;
            this.fdcActiveGrateWeirLength.FieldDefinitionName = null;
            this.fdcActiveGrateWeirLength.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcActiveGrateWeirLength.HighReadOnlyColor = false;
            this.fdcActiveGrateWeirLength.InputBackColor = System.Drawing.Color.Empty;
            this.fdcActiveGrateWeirLength.Location = new System.Drawing.Point(8, 104);
            this.fdcActiveGrateWeirLength.Name = "fdcActiveGrateWeirLength";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcActiveGrateWeirLength, false);
            this.fdcActiveGrateWeirLength.Size = new System.Drawing.Size(376, 22);
            this.fdcActiveGrateWeirLength.StandardCheckBox = false;
            this.fdcActiveGrateWeirLength.TabIndex = 4;
            this.fdcActiveGrateWeirLength.TabStop = false;
            this.fdcActiveGrateWeirLength.UnitsContextMenu = true;
            // 
            // fdcOpenGrateArea
            // 
            this.fdcOpenGrateArea.FieldDefinition = null;
            this.fdcOpenGrateArea.FieldDefinitionName = null;
            this.fdcOpenGrateArea.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcOpenGrateArea.HighReadOnlyColor = false;
            this.fdcOpenGrateArea.InputBackColor = System.Drawing.Color.Empty;
            this.fdcOpenGrateArea.Location = new System.Drawing.Point(8, 80);
            this.fdcOpenGrateArea.Name = "fdcOpenGrateArea";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcOpenGrateArea, false);
            this.fdcOpenGrateArea.Size = new System.Drawing.Size(376, 22);
            this.fdcOpenGrateArea.StandardCheckBox = false;
            this.fdcOpenGrateArea.TabIndex = 3;
            this.fdcOpenGrateArea.TabStop = false;
            this.fdcOpenGrateArea.UnitsContextMenu = true;
            // 
            // fdcDepth
            // 
            this.fdcDepth.FieldDefinition = null;
            this.fdcDepth.FieldDefinitionName = null;
            this.fdcDepth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDepth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcDepth.HighReadOnlyColor = false;
            this.fdcDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDepth.Location = new System.Drawing.Point(8, 8);
            this.fdcDepth.Name = "fdcDepth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDepth, false);
            this.fdcDepth.Size = new System.Drawing.Size(376, 22);
            this.fdcDepth.StandardCheckBox = false;
            this.fdcDepth.TabIndex = 0;
            this.fdcDepth.TabStop = false;
            this.fdcDepth.UnitsContextMenu = true;
            // 
            // fdcTopWidth
            // 
            this.fdcTopWidth.FieldDefinition = null;
            this.fdcTopWidth.FieldDefinitionName = null;
            this.fdcTopWidth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcTopWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcTopWidth.HighReadOnlyColor = false;
            this.fdcTopWidth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcTopWidth.Location = new System.Drawing.Point(8, 56);
            this.fdcTopWidth.Name = "fdcTopWidth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcTopWidth, false);
            this.fdcTopWidth.Size = new System.Drawing.Size(376, 22);
            this.fdcTopWidth.StandardCheckBox = false;
            this.fdcTopWidth.TabIndex = 2;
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
            this.fdcWettedPerimeter.Location = new System.Drawing.Point(8, 32);
            this.fdcWettedPerimeter.Name = "fdcWettedPerimeter";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcWettedPerimeter, false);
            this.fdcWettedPerimeter.Size = new System.Drawing.Size(376, 22);
            this.fdcWettedPerimeter.StandardCheckBox = false;
            this.fdcWettedPerimeter.TabIndex = 1;
            this.fdcWettedPerimeter.TabStop = false;
            this.fdcWettedPerimeter.UnitsContextMenu = true;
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
            this.tabControlExtWorksheet.Size = new System.Drawing.Size(696, 256);
            this.tabControlExtWorksheet.TabIndex = 4;
            this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
            // 
            // tabPageExtCalculations
            // 
            this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
            this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
            this.tabPageExtCalculations.Controls.Add(this.panel1);
            this.tabPageExtCalculations.Controls.Add(this.tabControlExtDitchInlet);
            this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtCalculations.Name = "tabPageExtCalculations";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
            this.tabPageExtCalculations.Size = new System.Drawing.Size(688, 230);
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
            // tabControlExtDitchInlet
            // 
            this.tabControlExtDitchInlet.Controls.Add(this.tabPageExtDitch);
            this.tabControlExtDitchInlet.Controls.Add(this.tabPageExtGrate);
            this.tabControlExtDitchInlet.HotTrack = true;
            this.tabControlExtDitchInlet.Location = new System.Drawing.Point(0, 42);
            this.tabControlExtDitchInlet.Name = "tabControlExtDitchInlet";
            this.tabControlExtDitchInlet.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtDitchInlet, false);
            this.tabControlExtDitchInlet.Size = new System.Drawing.Size(328, 184);
            this.tabControlExtDitchInlet.TabIndex = 5;
            // 
            // tabPageExtDitch
            // 
            this.tabPageExtDitch.Controls.Add(this.panel2);
            this.tabPageExtDitch.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtDitch.Name = "tabPageExtDitch";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtDitch, false);
            this.tabPageExtDitch.Size = new System.Drawing.Size(320, 158);
            this.tabPageExtDitch.TabIndex = 0;
            this.tabPageExtDitch.Text = "Ditch";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.fdcSpread);
            this.panel2.Controls.Add(this.fdcBottomWidth);
            this.panel2.Controls.Add(this.fdcRightSideSlope);
            this.panel2.Controls.Add(this.fdcDischarge);
            this.panel2.Controls.Add(this.fdcLeftSideSlope);
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
            this.panel2.Size = new System.Drawing.Size(320, 152);
            this.panel2.TabIndex = 0;
            // 
            // tabPageExtGrate
            // 
            this.tabPageExtGrate.Controls.Add(this.panel3);
            this.tabPageExtGrate.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtGrate.Name = "tabPageExtGrate";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGrate, false);
            this.tabPageExtGrate.Size = new System.Drawing.Size(320, 158);
            this.tabPageExtGrate.TabIndex = 1;
            this.tabPageExtGrate.Text = "Grate";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.fdcLocalDepressionWidth);
            this.panel3.Controls.Add(this.fdcLocalDepression);
            this.panel3.Controls.Add(this.fdcClogging);
            this.panel3.Controls.Add(this.fdcGrateType);
            this.panel3.Controls.Add(this.fdcGrateLength);
            this.panel3.Controls.Add(this.fdcGrateWidth);
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel3, false);
            this.panel3.Size = new System.Drawing.Size(320, 152);
            this.panel3.TabIndex = 0;
            // 
            // tabPageExtMessages
            // 
            this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
            this.tabPageExtMessages.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtMessages.Name = "tabPageExtMessages";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
            this.tabPageExtMessages.Size = new System.Drawing.Size(688, 230);
            this.tabPageExtMessages.TabIndex = 1;
            this.tabPageExtMessages.Text = "Messages";
            // 
            // worksheetMessagesControl
            // 
            this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
            this.worksheetMessagesControl.Name = "worksheetMessagesControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
            this.worksheetMessagesControl.Size = new System.Drawing.Size(680, 208);
            this.worksheetMessagesControl.TabIndex = 0;
            // 
            // solveButtonControl
            // 
            this.solveButtonControl.Location = new System.Drawing.Point(256, 12);
            this.solveButtonControl.Name = "solveButtonControl";
            this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
            this.solveButtonControl.TabIndex = 6;
            // 
            // DitchInletInSagWorksheetForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(698, 280);
            this.Controls.Add(this.tabControlExtWorksheet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "DitchInletInSagWorksheetForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "DitchInletInSagWorksheetForm";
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
    }
}
