/*
 * Provides the V-notch weir worksheet window: it lays out the input and result controls, binds
 * each one by field name to the element editor model reached through the form model, and refreshes
 * them when the base class calls back. The solve-for selector, six inputs and six results sit on
 * the Calculations tab, and notes and messages sit on the Messages tab. Leaving for any tab other
 * than Messages, and opening either rating setup dialog, first goes through HandleSolveWorksheet.
 * The rating dialogs work on a fresh element editor model seeded with this worksheet's position
 * and saved setup collection, so the worksheet's own element is not handed to them.
 */
#region Namespaces

using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;

using Syrofen.Support.Support;

using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.Weirs;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Weirs;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Forms.Components;

#endregion

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Worksheet form for a V-notch weir; it fills in the hooks that the base WorksheetForm
	/// overrides, so the shared worksheet code uses the V-notch model, report and cross-section
	/// types.
	/// </summary>
	public class VNotchWeirWorksheetForm : WorksheetForm
	{
		#region Constructors

		/// <summary>
		/// InitializeComponent runs first because InitializeIcons touches tabControlExtWorksheet
		/// and tabPageExtMessages, which are null until it creates them. The base constructor has
		/// already stored the form model, so the VNotchWeirElementEditorModel property can be read
		/// here. amodel must be a VNotchWeirWorksheetEditorFormModel, or the cast throws
		/// InvalidCastException.
		/// </summary>
		public VNotchWeirWorksheetForm(SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel) 
            : base(amodel, aIdentifier, nodeModel)
        {
            InitializeComponent();
            m_VNotchWeirWorksheetFormModel = (VNotchWeirWorksheetEditorFormModel)amodel;
            m_ElementID = VNotchWeirElementEditorModel.ElementId;

            InitializeIcons();

            FeatureType = OtherCompanyNameFeatureType.WeirsAndOrifices;
        }

        #endregion
      
        #region Overridden Methods
        
        public override void CopyWorksheetData()
        {
            // Each line is the control's form label, its current value and its display unit,
            // joined by single spaces. For example, a label "Angle", a value of 90 and a unit
            // "degrees" give "Angle 90 degrees". ToString is called on each Value directly, so
            // every value must be non-null.
            string discharge = this.fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(this.fdcDischarge.FieldDefinition);
            string headwaterElevation = this.fdcHeadwaterElevation.FieldDefinition.FormLabel + " " + fdcHeadwaterElevation.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(this.fdcHeadwaterElevation.FieldDefinition);
            string crestElevation = this.fdcCrestElevation.FieldDefinition.FormLabel + " " + fdcCrestElevation.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(this.fdcCrestElevation.FieldDefinition);
            string tailwaterElevation = this.fdcTailwaterElevation.FieldDefinition.FormLabel + " " + fdcTailwaterElevation.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(this.fdcTailwaterElevation.FieldDefinition);
            string vNotchWeirCoefficient = this.fdcVNotchWeirCoefficient.FieldDefinition.FormLabel + " " + fdcVNotchWeirCoefficient.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(this.fdcVNotchWeirCoefficient.FieldDefinition);
            string angle = this.fdcAngle.FieldDefinition.FormLabel + " " + fdcAngle.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(this.fdcAngle.FieldDefinition);
            
            string headwaterHeightAboveCrest = this.fdcHeadwaterHeightAboveCrest.FieldDefinition.FormLabel + " " + fdcHeadwaterHeightAboveCrest.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(this.fdcHeadwaterHeightAboveCrest.FieldDefinition);
            string tailwaterHeightAboveCrest = this.fdcTailwaterHeightAboveCrest.FieldDefinition.FormLabel + " " + fdcTailwaterHeightAboveCrest.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(this.fdcTailwaterHeightAboveCrest.FieldDefinition);
            string flowArea = this.fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(this.fdcFlowArea.FieldDefinition);
            string velocity = this.fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(this.fdcVelocity.FieldDefinition);
            string wettedPerimeter = this.fdcWettedPerimeter.FieldDefinition.FormLabel + " " + fdcWettedPerimeter.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(this.fdcWettedPerimeter.FieldDefinition);
            string topWidth = this.fdcTopWidth.FieldDefinition.FormLabel + " " + fdcTopWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(this.fdcTopWidth.FieldDefinition);

            // Messages and notes carry no unit, so their lines are only the label and the value.
            string messages =
                this.worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + this.worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
            string notes =
                this.worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + this.worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

            // The text is placed on the clipboard in three blocks separated by blank lines: the
            // six inputs in on-screen order, then the six results, then messages and notes.
            Clipboard.SetDataObject(
                discharge + NewLine +
                headwaterElevation + NewLine +
                crestElevation + NewLine +
                tailwaterElevation + NewLine +
                vNotchWeirCoefficient + NewLine +
                angle + NewLine + NewLine +

                headwaterHeightAboveCrest + NewLine +
                tailwaterHeightAboveCrest + NewLine +
                flowArea + NewLine +
                velocity + NewLine +
                wettedPerimeter + NewLine +
                topWidth + NewLine +

                NewLine +
                messages + NewLine +
                notes
                );
        }

        public override void OpenRatingTableSetupForm()
        {
            // The dialog is built and shown only when HandleSolveWorksheet returns true; otherwise
            // the method does nothing.
            if (HandleSolveWorksheet())
            {
                // These are the current element's six input values. They are passed to the dialog
                // as the fields the table can be built from.
                ArrayList solveForFieldIDs = new ArrayList();
                solveForFieldIDs.Add(VNotchWeirElementEditorModel.CurrentElement.Discharge);
                solveForFieldIDs.Add(VNotchWeirElementEditorModel.CurrentElement.HeadwaterElevation);
                solveForFieldIDs.Add(VNotchWeirElementEditorModel.CurrentElement.CrestElevation);
                solveForFieldIDs.Add(VNotchWeirElementEditorModel.CurrentElement.TailwaterElevation);
                solveForFieldIDs.Add(VNotchWeirElementEditorModel.CurrentElement.VNotchWeirCoefficient);
                solveForFieldIDs.Add(VNotchWeirElementEditorModel.CurrentElement.Angle);

                //Create worksheet element to be used.
                VNotchWeirElementEditorModel ratingTableWorksheetElement = 
                    (VNotchWeirElementEditorModel)VNotchWeirElementEditorModel.NewElementEditorModel();

                //Create new main rating table element.
                ratingTableWorksheetElement.RatingTableElementEditorModel =
                    new VNotchWeirRatingTableElementEditorModel(VNotchWeirElementEditorModel.GetRatingElementSelectableFieldIDs(),
                    "VNotchWeirRatingTableElementEditorModel", 0, VNotchWeirElementEditorModel.CurrentElement.WorksheetSolveFor, ratingTableWorksheetElement);
                // The new element takes the worksheet's position and, next, a copy of its saved
                // table setup, so the dialog opens with the last setup rather than an empty one.
                ratingTableWorksheetElement.Position = VNotchWeirElementEditorModel.Position;
                ratingTableWorksheetElement.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements( VNotchWeirElementEditorModel.CurrentElement.RatingTableSetupCollection);

                RatingTableSetupForm ratingTableSetupForm = new RatingTableSetupForm(
                    m_formModel.NewFlowMasterFormModel(), ratingTableWorksheetElement, solveForFieldIDs, this.MdiParent, ProjectExplorerTreeNodeModel);
                // The dialog is modal and owned by this form, so the method returns only after it
                // closes.
                ratingTableSetupForm.ShowDialog(this);
            }
        }

        public override void OpenRatingCurveSetupForm()
        {
            if (HandleSolveWorksheet())
            {
                // The curve setup takes two lists. solveForFieldIDs goes into the curve editor
                // model, and calculationFieldIDs, the six input values, goes to the dialog.
                ArrayList solveForFieldIDs = new ArrayList();
                solveForFieldIDs.Add((int)VNotchWeirElementEditorModel.CurrentElement.WorksheetSolveFor);
                solveForFieldIDs.Add(61);

                ArrayList calculationFieldIDs = new ArrayList();
                calculationFieldIDs.Add(VNotchWeirElementEditorModel.CurrentElement.Discharge);
                calculationFieldIDs.Add(VNotchWeirElementEditorModel.CurrentElement.HeadwaterElevation);
                calculationFieldIDs.Add(VNotchWeirElementEditorModel.CurrentElement.CrestElevation);
                calculationFieldIDs.Add(VNotchWeirElementEditorModel.CurrentElement.TailwaterElevation);
                calculationFieldIDs.Add(VNotchWeirElementEditorModel.CurrentElement.VNotchWeirCoefficient);
                calculationFieldIDs.Add(VNotchWeirElementEditorModel.CurrentElement.Angle);

                //Create worksheet element to be used.
                VNotchWeirElementEditorModel ratingCurveWorksheetElement = 
                    (VNotchWeirElementEditorModel)VNotchWeirElementEditorModel.NewElementEditorModel();
                // The curve model is given the new element's own curve manager, numeric
                // presentation manager, event channel and undo manager. Edits in the dialog go
                // through those managers, not through the worksheet's. Only the solve-for and
                // friction method are taken from the worksheet's current element.
                ratingCurveWorksheetElement.VNotchWeirRatingCurveElementManager = new RatingCurveElementManager();
                ratingCurveWorksheetElement.RatingCurveEditorModel =
                    new VNotchWeirRatingCurveElementEditorModel(ratingCurveWorksheetElement, solveForFieldIDs, ratingCurveWorksheetElement.GetRatingElementSelectableFieldIDs(), "VNotchWeirRatingCurveElementEditorModel",                    0, ratingCurveWorksheetElement.VNotchWeirRatingCurveElementManager, ratingCurveWorksheetElement.NumericPresentationManager, ratingCurveWorksheetElement.EventChannel, ratingCurveWorksheetElement.UndoManager,
                    this.VNotchWeirElementEditorModel.CurrentElement.WorksheetSolveFor, this.VNotchWeirElementEditorModel.CurrentElement.SelectedFrictionMethod);
                ratingCurveWorksheetElement.Position = VNotchWeirElementEditorModel.Position;
                ratingCurveWorksheetElement.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements( VNotchWeirElementEditorModel.CurrentElement.RatingCurveSetupCollection );
                
                // Unlike the table dialog, which is held in a local variable, this dialog is kept
                // in the ratingCurveSetupForm field, which then refers to the most recently opened
                // curve dialog.
                ratingCurveSetupForm = new RatingCurveSetupForm(
                    m_formModel.NewFlowMasterFormModel(), 
                    ratingCurveWorksheetElement, 
                    calculationFieldIDs, 
                    this.MdiParent,
                    ProjectExplorerTreeNodeModel); 
                ratingCurveSetupForm.ShowDialog(this);
            }
        }

        #endregion Overridden Methods

        #region Properties

        /// <summary>
        /// Reaches through the worksheet's element to the setup model of its rating table model, so
        /// RatingTableElementEditorModel must be set before this is read.
        /// </summary>
        public RatingTableSetupElementEditorModel RatingTableSetupElementEditorModel
        {
            get { return VNotchWeirElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel; }
        }

        #endregion Properties

        #region Overridden Properties

        protected override Type DetailedReportEditorModelType
        {
            get { return typeof(VNotchWeirDetailedReportEditorModel); }
        }

        protected override Type CrossSectionType
        {
            get { return typeof(VNotchWeirCrossSection); }
        }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// The solve button is set up before the base class runs its own visual setup.
        /// </summary>
        protected override void InitializeVisually()
        {
            this.solveButtonControl.LazyInitializeVisually();
            base.InitializeVisually();
        }
        protected override void InitializeBindings()
        {
            // DoEvents lets queued window messages, such as pending paints, be handled before the
            // wait cursor is shown and the binding work begins.
            System.Windows.Forms.Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;
            // Each control is bound by looking up a field definition by name. The names must match
            // the element model's field names, and each result must cast to
            // IBindingFieldDefinition.
            fdcSolveFor.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
            fdcDischarge.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("Discharge");
            fdcHeadwaterElevation.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("HeadwaterElevation");
            fdcCrestElevation.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("CrestElevation");
            fdcTailwaterElevation.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("TailwaterElevation");
            fdcVNotchWeirCoefficient.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("VNotchWeirCoefficient");
            fdcAngle.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("Angle");
            fdcHeadwaterHeightAboveCrest.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("HeadwaterHeightAboveCrest");
            fdcTailwaterHeightAboveCrest.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("TailwaterHeightAboveCrest");
            fdcFlowArea.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("FlowArea");
            fdcVelocity.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("Velocity");
            fdcWettedPerimeter.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("WettedPerimeter");
            fdcTopWidth.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("TopWidth");
            
            Cursor.Current = Cursors.Default;

            //Worksheet Messages tab.
            worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("Notes");
            // The last line needs the solve-for control's active input to be a ComboBox, so the
            // bindings must already be in place when it runs; any other control type makes the
            // cast throw.
            worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = (IBindingFieldDefinition)VNotchWeirElementEditorModel.FieldDefinitionNamed("Messages");
            ((ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;
        }

        /// <summary>
        /// Refreshes every control bound in InitializeBindings, in the same order: solve-for, then
        /// inputs, results, notes and messages.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            // annoying: something sometimes sets item not string icon to a non-string object, thus problems cropping up later, hence:
            try
            {
                this.fdcSolveFor.RefreshControls();
            }
            catch
            {
            }
            
            // Only the solve-for refresh is guarded. An exception from any of the refreshes below
            // propagates to the caller and skips the remaining controls.
            this.fdcDischarge.RefreshControls();
            this.fdcHeadwaterElevation.RefreshControls();
            this.fdcCrestElevation.RefreshControls();
            this.fdcTailwaterElevation.RefreshControls();
            this.fdcVNotchWeirCoefficient.RefreshControls();
            this.fdcAngle.RefreshControls();

            this.fdcHeadwaterHeightAboveCrest.RefreshControls();
            this.fdcTailwaterHeightAboveCrest.RefreshControls();
            this.fdcFlowArea.RefreshControls();
            this.fdcVelocity.RefreshControls();
            this.fdcWettedPerimeter.RefreshControls();
            this.fdcTopWidth.RefreshControls();

            this.worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
            this.worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit dispose; the base Dispose runs
            // in both cases.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


        #endregion

        #region Event Handlers

        private void InitializeIcons()
        {
            // The window icon is looked up by resource key. The tab control then uses the shared
            // toolbar image list, so the Messages tab's ImageIndex refers to an entry in that
            // list.
            this.Icon = (System.Drawing.Icon)GraphicResourceManager.Current["worksheetweir"];
            this.tabControlExtWorksheet.ImageList = Syrofen.FlowMaster.Images.ToolbarMenuImages.Images;
            this.tabPageExtMessages.ImageIndex = 36;
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Casts the base FormModel on every read instead of using the field set in the
        /// constructor.
        /// </summary>
        private VNotchWeirWorksheetEditorFormModel VNotchWeirWorksheetFormModel
        {
            get { return (VNotchWeirWorksheetEditorFormModel)FormModel; }
        }

        /// <summary>
        /// Every binding, copy and rating-dialog path in this form reaches the element editor model
        /// through this property.
        /// </summary>
        private VNotchWeirElementEditorModel VNotchWeirElementEditorModel
        {
            get { return this.VNotchWeirWorksheetFormModel.VNotchWeirElementEditorModel; }
        }
        #endregion

        #region Component Designer generated code
        //Required designer variable.
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Set in the constructor from the form model passed to the base; the properties above read
        /// FormModel instead.
        /// </summary>
        private VNotchWeirWorksheetEditorFormModel m_VNotchWeirWorksheetFormModel;
        private System.Windows.Forms.Panel panel2;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
        private System.Windows.Forms.Panel panel1;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTopWidth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTailwaterElevation;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCrestElevation;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcAngle;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHeadwaterElevation;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWettedPerimeter;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTailwaterHeightAboveCrest;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHeadwaterHeightAboveCrest;
        /// <summary>
        /// Holds the most recent rating curve dialog opened by OpenRatingCurveSetupForm; it stays
        /// null until that method has shown one.
        /// </summary>
        private RatingCurveSetupForm ratingCurveSetupForm;
        private System.Windows.Forms.TabControl tabControlExtWorksheet;
        private System.Windows.Forms.TabPage tabPageExtCalculations;
        private System.Windows.Forms.TabPage tabPageExtMessages;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVNotchWeirCoefficient;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
        private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
        private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;

        #endregion

        private void tabControlExtWorksheet_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Messages is the second page added to the tab control, so it sits at index 1. Moving
            // to any other page triggers a solve, while moving to Messages does not.
            if (tabControlExtWorksheet.SelectedIndex != 1)
                HandleSolveWorksheet();
        }

        /// <summary>
        /// Builds the layout: panel2 at x 0 holds the six inputs and panel1 at x 320 holds the six
        /// results. In each panel the rows sit at y = 8 + 24 × TabIndex, so TabIndex 3 gives y 80.
        /// The result controls have TabStop false, so tabbing skips them. The solve-for selector
        /// and solve button sit above both panels.
        /// </summary>
        private void InitializeComponent() {
            panel2 = new System.Windows.Forms.Panel();
            fdcVNotchWeirCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            fdcTailwaterElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            fdcCrestElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            fdcAngle = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            fdcHeadwaterElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            panel1 = new System.Windows.Forms.Panel();
            fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            fdcWettedPerimeter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            fdcFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            fdcTopWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            fdcTailwaterHeightAboveCrest = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            fdcHeadwaterHeightAboveCrest = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            tabControlExtWorksheet = new System.Windows.Forms.TabControl();
            tabPageExtCalculations = new System.Windows.Forms.TabPage();
            fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            tabPageExtMessages = new System.Windows.Forms.TabPage();
            worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
            solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
            statusBarAdvWorksheet.SuspendLayout();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            tabControlExtWorksheet.SuspendLayout();
            tabPageExtCalculations.SuspendLayout();
            tabPageExtMessages.SuspendLayout();
            SuspendLayout();
            // 
            // statusBarAdvWorksheet
            // 
            statusBarAdvWorksheet.DockPadding.All = 3;
            statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 242);
            statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
            helpProviderSyrofenForm.SetShowHelp(statusBarAdvWorksheet, false);
            statusBarAdvWorksheet.Size = new System.Drawing.Size(698, 22);
            // 
            // statusBarAdvPanelWorksheet
            // 
            statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
            // 
            // panel2
            // 
            panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            panel2.Controls.Add(fdcVNotchWeirCoefficient);
            panel2.Controls.Add(fdcDischarge);
            panel2.Controls.Add(fdcTailwaterElevation);
            panel2.Controls.Add(fdcCrestElevation);
            panel2.Controls.Add(fdcAngle);
            panel2.Controls.Add(fdcHeadwaterElevation);
            panel2.Font = new System.Drawing.Font("Arial", 8.25F);
            panel2.Location = new System.Drawing.Point(0, 45);
            panel2.Name = "panel2";
            helpProviderSyrofenForm.SetShowHelp(panel2, false);
            panel2.Size = new System.Drawing.Size(320, 160);
            panel2.TabIndex = 2;
            // 
            // fdcVNotchWeirCoefficient
            // 
            fdcVNotchWeirCoefficient.FieldDefinition = null;
            fdcVNotchWeirCoefficient.FieldDefinitionName = null;
            fdcVNotchWeirCoefficient.Font = new System.Drawing.Font("Arial", 8.25F);
            fdcVNotchWeirCoefficient.HighReadOnlyColor = true;
            fdcVNotchWeirCoefficient.InputBackColor = System.Drawing.Color.Empty;
            fdcVNotchWeirCoefficient.Location = new System.Drawing.Point(8, 104);
            fdcVNotchWeirCoefficient.Name = "fdcVNotchWeirCoefficient";
            helpProviderSyrofenForm.SetShowHelp(fdcVNotchWeirCoefficient, false);
            fdcVNotchWeirCoefficient.Size = new System.Drawing.Size(344, 22);
            fdcVNotchWeirCoefficient.StandardCheckBox = false;
            fdcVNotchWeirCoefficient.TabIndex = 4;
            fdcVNotchWeirCoefficient.UnitsContextMenu = true;
            // 
            // fdcDischarge
            // 
            fdcDischarge.FieldDefinition = null;
            fdcDischarge.FieldDefinitionName = null;
            fdcDischarge.Font = new System.Drawing.Font("Arial", 8.25F);
            fdcDischarge.HighReadOnlyColor = true;
            fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
            fdcDischarge.Location = new System.Drawing.Point(8, 8);
            fdcDischarge.Name = "fdcDischarge";
            helpProviderSyrofenForm.SetShowHelp(fdcDischarge, false);
            fdcDischarge.Size = new System.Drawing.Size(344, 22);
            fdcDischarge.StandardCheckBox = false;
            fdcDischarge.TabIndex = 0;
            fdcDischarge.UnitsContextMenu = true;
            // 
            // fdcTailwaterElevation
            // 
            fdcTailwaterElevation.FieldDefinition = null;
            fdcTailwaterElevation.FieldDefinitionName = null;
            fdcTailwaterElevation.Font = new System.Drawing.Font("Arial", 8.25F);
            fdcTailwaterElevation.HighReadOnlyColor = true;
            fdcTailwaterElevation.InputBackColor = System.Drawing.Color.Empty;
            fdcTailwaterElevation.Location = new System.Drawing.Point(8, 80);
            fdcTailwaterElevation.Name = "fdcTailwaterElevation";
            helpProviderSyrofenForm.SetShowHelp(fdcTailwaterElevation, false);
            fdcTailwaterElevation.Size = new System.Drawing.Size(344, 22);
            fdcTailwaterElevation.StandardCheckBox = false;
            fdcTailwaterElevation.TabIndex = 3;
            fdcTailwaterElevation.UnitsContextMenu = true;
            // 
            // fdcCrestElevation
            // 
            fdcCrestElevation.FieldDefinition = null;
            fdcCrestElevation.FieldDefinitionName = null;
            fdcCrestElevation.Font = new System.Drawing.Font("Arial", 8.25F);
            fdcCrestElevation.HighReadOnlyColor = true;
            fdcCrestElevation.InputBackColor = System.Drawing.Color.Empty;
            fdcCrestElevation.Location = new System.Drawing.Point(8, 56);
            fdcCrestElevation.Name = "fdcCrestElevation";
            helpProviderSyrofenForm.SetShowHelp(fdcCrestElevation, false);
            fdcCrestElevation.Size = new System.Drawing.Size(344, 22);
            fdcCrestElevation.StandardCheckBox = false;
            fdcCrestElevation.TabIndex = 2;
            fdcCrestElevation.UnitsContextMenu = true;
            // 
            // fdcAngle
            // 
            fdcAngle.FieldDefinition = null;
            fdcAngle.FieldDefinitionName = null;
            fdcAngle.Font = new System.Drawing.Font("Arial", 8.25F);
            fdcAngle.HighReadOnlyColor = true;
            fdcAngle.InputBackColor = System.Drawing.Color.Empty;
            fdcAngle.Location = new System.Drawing.Point(8, 128);
            fdcAngle.Name = "fdcAngle";
            helpProviderSyrofenForm.SetShowHelp(fdcAngle, false);
            fdcAngle.Size = new System.Drawing.Size(344, 22);
            fdcAngle.StandardCheckBox = false;
            fdcAngle.TabIndex = 5;
            fdcAngle.UnitsContextMenu = true;
            // 
            // fdcHeadwaterElevation
            // 
            fdcHeadwaterElevation.FieldDefinition = null;
            fdcHeadwaterElevation.FieldDefinitionName = null;
            fdcHeadwaterElevation.Font = new System.Drawing.Font("Arial", 8.25F);
            fdcHeadwaterElevation.HighReadOnlyColor = true;
            fdcHeadwaterElevation.InputBackColor = System.Drawing.Color.Empty;
            fdcHeadwaterElevation.Location = new System.Drawing.Point(8, 32);
            fdcHeadwaterElevation.Name = "fdcHeadwaterElevation";
            helpProviderSyrofenForm.SetShowHelp(fdcHeadwaterElevation, false);
            fdcHeadwaterElevation.Size = new System.Drawing.Size(344, 22);
            fdcHeadwaterElevation.StandardCheckBox = false;
            fdcHeadwaterElevation.TabIndex = 1;
            fdcHeadwaterElevation.UnitsContextMenu = true;
            // 
            // panel1
            // 
            panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            panel1.Controls.Add(fdcVelocity);
            panel1.Controls.Add(fdcWettedPerimeter);
            panel1.Controls.Add(fdcFlowArea);
            panel1.Controls.Add(fdcTopWidth);
            panel1.Controls.Add(fdcTailwaterHeightAboveCrest);
            panel1.Controls.Add(fdcHeadwaterHeightAboveCrest);
            panel1.Font = new System.Drawing.Font("Arial", 8.25F);
            panel1.Location = new System.Drawing.Point(320, 45);
            panel1.Name = "panel1";
            helpProviderSyrofenForm.SetShowHelp(panel1, false);
            panel1.Size = new System.Drawing.Size(368, 160);
            panel1.TabIndex = 3;
            // 
            // fdcVelocity
            // 
            fdcVelocity.FieldDefinition = null;
            fdcVelocity.FieldDefinitionName = null;
            fdcVelocity.Font = new System.Drawing.Font("Arial", 8.25F);
            fdcVelocity.HighReadOnlyColor = false;
            fdcVelocity.InputBackColor = System.Drawing.Color.Empty;
            fdcVelocity.Location = new System.Drawing.Point(8, 80);
            fdcVelocity.Name = "fdcVelocity";
            helpProviderSyrofenForm.SetShowHelp(fdcVelocity, false);
            fdcVelocity.Size = new System.Drawing.Size(384, 22);
            fdcVelocity.StandardCheckBox = false;
            fdcVelocity.TabIndex = 3;
            fdcVelocity.TabStop = false;
            fdcVelocity.UnitsContextMenu = true;
            // 
            // fdcWettedPerimeter
            // 
            fdcWettedPerimeter.FieldDefinition = null;
            fdcWettedPerimeter.FieldDefinitionName = null;
            fdcWettedPerimeter.Font = new System.Drawing.Font("Arial", 8.25F);
            fdcWettedPerimeter.HighReadOnlyColor = false;
            fdcWettedPerimeter.InputBackColor = System.Drawing.Color.Empty;
            fdcWettedPerimeter.Location = new System.Drawing.Point(8, 104);
            fdcWettedPerimeter.Name = "fdcWettedPerimeter";
            helpProviderSyrofenForm.SetShowHelp(fdcWettedPerimeter, false);
            fdcWettedPerimeter.Size = new System.Drawing.Size(384, 22);
            fdcWettedPerimeter.StandardCheckBox = false;
            fdcWettedPerimeter.TabIndex = 4;
            fdcWettedPerimeter.TabStop = false;
            fdcWettedPerimeter.UnitsContextMenu = true;
            // 
            // fdcFlowArea
            // 
            fdcFlowArea.FieldDefinition = null;
            fdcFlowArea.FieldDefinitionName = null;
            fdcFlowArea.Font = new System.Drawing.Font("Arial", 8.25F);
            fdcFlowArea.HighReadOnlyColor = false;
            fdcFlowArea.InputBackColor = System.Drawing.Color.Empty;
            fdcFlowArea.Location = new System.Drawing.Point(8, 56);
            fdcFlowArea.Name = "fdcFlowArea";
            helpProviderSyrofenForm.SetShowHelp(fdcFlowArea, false);
            fdcFlowArea.Size = new System.Drawing.Size(384, 22);
            fdcFlowArea.StandardCheckBox = false;
            fdcFlowArea.TabIndex = 2;
            fdcFlowArea.TabStop = false;
            fdcFlowArea.UnitsContextMenu = true;
            // 
            // fdcTopWidth
            // 
            fdcTopWidth.FieldDefinition = null;
            fdcTopWidth.FieldDefinitionName = null;
            fdcTopWidth.Font = new System.Drawing.Font("Arial", 8.25F);
            fdcTopWidth.HighReadOnlyColor = false;
            fdcTopWidth.InputBackColor = System.Drawing.Color.Empty;
            fdcTopWidth.Location = new System.Drawing.Point(8, 128);
            fdcTopWidth.Name = "fdcTopWidth";
            helpProviderSyrofenForm.SetShowHelp(fdcTopWidth, false);
            fdcTopWidth.Size = new System.Drawing.Size(384, 22);
            fdcTopWidth.StandardCheckBox = false;
            fdcTopWidth.TabIndex = 5;
            fdcTopWidth.TabStop = false;
            fdcTopWidth.UnitsContextMenu = true;
            // 
            // fdcTailwaterHeightAboveCrest
            // 
            fdcTailwaterHeightAboveCrest.FieldDefinition = null;
            fdcTailwaterHeightAboveCrest.FieldDefinitionName = null;
            fdcTailwaterHeightAboveCrest.Font = new System.Drawing.Font("Arial", 8.25F);
            fdcTailwaterHeightAboveCrest.HighReadOnlyColor = false;
            fdcTailwaterHeightAboveCrest.InputBackColor = System.Drawing.Color.Empty;
            fdcTailwaterHeightAboveCrest.Location = new System.Drawing.Point(8, 32);
            fdcTailwaterHeightAboveCrest.Name = "fdcTailwaterHeightAboveCrest";
            helpProviderSyrofenForm.SetShowHelp(fdcTailwaterHeightAboveCrest, false);
            fdcTailwaterHeightAboveCrest.Size = new System.Drawing.Size(384, 22);
            fdcTailwaterHeightAboveCrest.StandardCheckBox = false;
            fdcTailwaterHeightAboveCrest.TabIndex = 1;
            fdcTailwaterHeightAboveCrest.TabStop = false;
            fdcTailwaterHeightAboveCrest.UnitsContextMenu = true;
            // 
            // fdcHeadwaterHeightAboveCrest
            // 
            fdcHeadwaterHeightAboveCrest.FieldDefinition = null;
            fdcHeadwaterHeightAboveCrest.FieldDefinitionName = null;
            fdcHeadwaterHeightAboveCrest.Font = new System.Drawing.Font("Arial", 8.25F);
            fdcHeadwaterHeightAboveCrest.ForeColor = System.Drawing.SystemColors.ControlText;
            fdcHeadwaterHeightAboveCrest.HighReadOnlyColor = false;
            fdcHeadwaterHeightAboveCrest.InputBackColor = System.Drawing.Color.Empty;
            fdcHeadwaterHeightAboveCrest.Location = new System.Drawing.Point(8, 8);
            fdcHeadwaterHeightAboveCrest.Name = "fdcHeadwaterHeightAboveCrest";
            helpProviderSyrofenForm.SetShowHelp(fdcHeadwaterHeightAboveCrest, false);
            fdcHeadwaterHeightAboveCrest.Size = new System.Drawing.Size(384, 22);
            fdcHeadwaterHeightAboveCrest.StandardCheckBox = false;
            fdcHeadwaterHeightAboveCrest.TabIndex = 0;
            fdcHeadwaterHeightAboveCrest.TabStop = false;
            fdcHeadwaterHeightAboveCrest.UnitsContextMenu = true;
            // 
            // tabControlExtWorksheet
            // 
            tabControlExtWorksheet.Controls.Add(tabPageExtCalculations);
            tabControlExtWorksheet.Controls.Add(tabPageExtMessages);
            tabControlExtWorksheet.HotTrack = true;
            tabControlExtWorksheet.Location = new System.Drawing.Point(0, 8);
            tabControlExtWorksheet.Name = "tabControlExtWorksheet";
            tabControlExtWorksheet.SelectedIndex = 0;
            helpProviderSyrofenForm.SetShowHelp(tabControlExtWorksheet, false);
            tabControlExtWorksheet.Size = new System.Drawing.Size(696, 232);
            tabControlExtWorksheet.TabIndex = 4;
            tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(tabControlExtWorksheet_SelectedIndexChanged);
            // 
            // tabPageExtCalculations
            // 
            tabPageExtCalculations.Controls.Add(solveButtonControl);
            tabPageExtCalculations.Controls.Add(fdcSolveFor);
            tabPageExtCalculations.Controls.Add(panel2);
            tabPageExtCalculations.Controls.Add(panel1);
            tabPageExtCalculations.Location = new System.Drawing.Point(4, 23);
            tabPageExtCalculations.Name = "tabPageExtCalculations";
            helpProviderSyrofenForm.SetShowHelp(tabPageExtCalculations, false);
            tabPageExtCalculations.Size = new System.Drawing.Size(688, 205);
            tabPageExtCalculations.TabIndex = 0;
            tabPageExtCalculations.Text = "Calculations";
            // 
            // fdcSolveFor
            // 
            fdcSolveFor.FieldDefinition = null;
            fdcSolveFor.FieldDefinitionName = null;
            fdcSolveFor.Font = new System.Drawing.Font("Arial", 8.25F);
            fdcSolveFor.HighReadOnlyColor = true;
            fdcSolveFor.InputBackColor = System.Drawing.Color.Empty;
            fdcSolveFor.Location = new System.Drawing.Point(8, 12);
            fdcSolveFor.Name = "fdcSolveFor";
            helpProviderSyrofenForm.SetShowHelp(fdcSolveFor, false);
            fdcSolveFor.Size = new System.Drawing.Size(272, 22);
            fdcSolveFor.StandardCheckBox = false;
            fdcSolveFor.TabIndex = 1;
            fdcSolveFor.UnitsContextMenu = true;
            // 
            // tabPageExtMessages
            // 
            tabPageExtMessages.Controls.Add(worksheetMessagesControl);
            tabPageExtMessages.Location = new System.Drawing.Point(4, 23);
            tabPageExtMessages.Name = "tabPageExtMessages";
            helpProviderSyrofenForm.SetShowHelp(tabPageExtMessages, false);
            tabPageExtMessages.Size = new System.Drawing.Size(688, 205);
            tabPageExtMessages.TabIndex = 1;
            tabPageExtMessages.Text = "Messages";
            // 
            // worksheetMessagesControl
            // 
            worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
            worksheetMessagesControl.Name = "worksheetMessagesControl";
            helpProviderSyrofenForm.SetShowHelp(worksheetMessagesControl, false);
            worksheetMessagesControl.Size = new System.Drawing.Size(680, 184);
            worksheetMessagesControl.TabIndex = 0;
            // 
            // solveButtonControl
            // 
            solveButtonControl.Location = new System.Drawing.Point(256, 12);
            solveButtonControl.Name = "solveButtonControl";
            solveButtonControl.Size = new System.Drawing.Size(24, 22);
            solveButtonControl.TabIndex = 4;
            // 
            // VNotchWeirWorksheetForm
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(698, 264);
            Controls.Add(tabControlExtWorksheet);
            Font = new System.Drawing.Font("Arial", 8.25F);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "VNotchWeirWorksheetForm";
            helpProviderSyrofenForm.SetShowHelp(this, false);
            Text = "VNotchWeirWorksheetForm";
            Controls.SetChildIndex(tabControlExtWorksheet, 0);
            Controls.SetChildIndex(statusBarAdvWorksheet, 0);
            statusBarAdvWorksheet.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel1.ResumeLayout(false);
            tabControlExtWorksheet.ResumeLayout(false);
            tabPageExtCalculations.ResumeLayout(false);
            tabPageExtMessages.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
