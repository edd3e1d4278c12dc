/*
 * Shows one worksheet for a generic weir element. Its field controls are bound to named field
 * definitions on the element editor model, which is reached through the inherited form model. The
 * controls are refreshed when the base form asks, and their values can be copied to the clipboard
 * as text. Five input fields sit on the left panel and five computed fields on the right, with a
 * solve-for selector and solve button above them, and notes and messages on a second tab. The
 * inherited HandleSolveWorksheet runs when a tab other than Messages is selected, and before
 * either setup dialog opens; a dialog opens only if that call returns true. Each dialog gets a new
 * element editor model seeded with the current element's position and setup collection.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.FlowMaster.Adapting.Weirs;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Application.Weirs;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.Framework.Manager;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Summary description for GenericWeirWorksheetForm.
	/// </summary>
	public class GenericWeirWorksheetForm : WorksheetForm
	{
		#region Fields (24) 

        /// <summary>
        /// Set in the constructor from the model passed in; the GenericWeirWorksheetFormModel
        /// property reads the inherited FormModel instead of this field.
        /// </summary>
        private GenericWeirWorksheetEditorFormModel m_GenericWeirWorksheetFormModel;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// fdcVelocity through fdcHeadwaterHeightAboveCrest sit in panel1 on the right and are
        /// bound in InitializeBindings to the computed fields; each has TabStop false, so the Tab
        /// key skips them.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWettedPerimeter;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTopWidth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHeadwaterHeightAboveCrest;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// fdcWeirCoefficient through fdcHeadwaterElevation sit in panel2 on the left and hold the
        /// input fields; their TabIndex values run Discharge 0, headwater elevation 1, crest
        /// elevation 2, coefficient 3, crest length 4.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWeirCoefficient;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCrestElevation;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCrestLength;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHeadwaterElevation;
        /// <summary>
        /// Holds the most recent rating curve dialog and is replaced on each call of
        /// OpenRatingCurveSetupForm; the rating table dialog is only a local variable.
        /// </summary>
        private RatingCurveSetupForm ratingCurveSetupForm;
        /// <summary>
        /// Page order matters: Calculations is added first and Messages second, so SelectedIndex 1
        /// means Messages in tabControlExtWorksheet_SelectedIndexChanged.
        /// </summary>
        private System.Windows.Forms.TabControl tabControlExtWorksheet;
        private System.Windows.Forms.TabPage tabPageExtCalculations;
        private System.Windows.Forms.TabPage tabPageExtMessages;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Exposes the Notes and Messages field controls, which are bound, refreshed and copied to
        /// the clipboard along with the other fields.
        /// </summary>
        private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
        /// <summary>
        /// Bound to the "WorksheetSolveFor" field; InitializeBindings casts its active input
        /// control to ComboBox to set the width.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
        /// <summary>
        /// Its visuals are set up lazily from InitializeVisually, not by the designer code.
        /// </summary>
        private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;

		#endregion Fields 

		#region Constructors (1) 

        /// <summary>
        /// amodel must be a GenericWeirWorksheetEditorFormModel, or the cast a few lines below
        /// throws InvalidCastException after the controls are already built.
        /// </summary>
        public GenericWeirWorksheetForm(SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel)
            : base(amodel, aIdentifier, nodeModel)
        {
            // Must come first, because InitializeIcons below sets properties on the tab control
            // and Messages page that this call creates.
            InitializeComponent();

            //Add Help Support
            InitializeHelp( amodel.HelpFile );
            // The keyword is attached after InitializeHelp has loaded the model's help file.
            helpProviderSyrofenForm.SetHelpKeyword( this, "25060" );

            m_GenericWeirWorksheetFormModel = (GenericWeirWorksheetEditorFormModel) amodel;
            // Read through the GenericWeirElementEditorModel property, which goes through the
            // inherited FormModel and not through the field assigned just above.
            m_ElementID = GenericWeirElementEditorModel.ElementId;
            InitializeIcons();

            // Files the worksheet under the weirs-and-orifices feature type.
            FeatureType = OtherCompanyNameFeatureType.WeirsAndOrifices;
        }
        #endregion Constructors 

        #region Event Handlers (1) 

		#endregion Event Handlers 

		#region Overrides (10) 

        /// <summary>
        /// Copies relevant user interface data to the Windows Clipboard in tab delimted text format.
        /// Intended for exporting data to other Windows applications, ie Microsoft Excel
        /// </summary>
        public override void CopyWorksheetData()
        {
            // Each line is the field's label, a space, the raw Value.ToString(), a space and the
            // display unit; a label "Discharge", value 2.5 and unit "cfs" would give "Discharge
            // 2.5 cfs".
            string strDischarge = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString()+ " " + this.GetFieldDefinitionDisplayUnit( fdcDischarge.FieldDefinition );
            string strHeadwaterElevation = fdcHeadwaterElevation.FieldDefinition.FormLabel + " " + fdcHeadwaterElevation.FieldDefinition.Value.ToString()+ " " + this.GetFieldDefinitionDisplayUnit( fdcHeadwaterElevation.FieldDefinition );
            string strCrestElevation = fdcCrestElevation.FieldDefinition.FormLabel + " " + fdcCrestElevation.FieldDefinition.Value.ToString() + " " + this.GetFieldDefinitionDisplayUnit( fdcCrestElevation.FieldDefinition );
            string strWeirCoefficient = fdcWeirCoefficient.FieldDefinition.FormLabel + " " + fdcWeirCoefficient.FieldDefinition.Value.ToString() + " " + this.GetFieldDefinitionDisplayUnit( fdcWeirCoefficient.FieldDefinition );
            string strCrestLength = fdcCrestLength.FieldDefinition.FormLabel + " " + fdcCrestLength.FieldDefinition.Value.ToString()+ " " + this.GetFieldDefinitionDisplayUnit( fdcCrestLength.FieldDefinition );
            string strHeadAboveCrest = fdcHeadwaterHeightAboveCrest.FieldDefinition.FormLabel + " " + fdcHeadwaterHeightAboveCrest.FieldDefinition.Value.ToString()+ " " + this.GetFieldDefinitionDisplayUnit( fdcHeadwaterHeightAboveCrest.FieldDefinition );
            string strFlowArea = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value.ToString() + " " + this.GetFieldDefinitionDisplayUnit( fdcFlowArea.FieldDefinition );
            string strVelocity = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value.ToString()+ " " + this.GetFieldDefinitionDisplayUnit( fdcVelocity.FieldDefinition );
            string strWettedPerimeter = fdcWettedPerimeter.FieldDefinition.FormLabel + " " + fdcWettedPerimeter.FieldDefinition.Value.ToString()+ " " + this.GetFieldDefinitionDisplayUnit( fdcWettedPerimeter.FieldDefinition );
            string strTopWidth = fdcTopWidth.FieldDefinition.FormLabel + " " + fdcTopWidth.FieldDefinition.Value.ToString() + " " + this.GetFieldDefinitionDisplayUnit( fdcTopWidth.FieldDefinition );
            // Messages and notes carry no unit part, only label and value.
            string strMessages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
            string strNotes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

            // Double NewLine breaks the text into three blocks: the five inputs, the five computed
            // results, then messages and notes.
            Clipboard.SetDataObject(strDischarge + NewLine +
                strHeadwaterElevation + NewLine +
                strCrestElevation + NewLine + strWeirCoefficient + NewLine +
                strCrestLength + NewLine + NewLine +
                strHeadAboveCrest + NewLine +
                strFlowArea + NewLine + strVelocity + NewLine + strWettedPerimeter + NewLine +
                strTopWidth + NewLine + NewLine + strMessages + NewLine + strNotes);

        } // public override void CopyWorksheetData()
        
        /// <summary>
        /// Solves first, then opens a modal rating table setup dialog on a new element editor model
        /// prepared from the current element.
        /// </summary>
        public override void OpenRatingTableSetupForm()
        {
            // Nothing opens when the solve reports failure.
            if( HandleSolveWorksheet() )
            {
                //
                // Create the list of all solve for options.
                //
                ArrayList alstSolveForOptions = new ArrayList();

                // The five input-field values of the current element form the solve-for option
                // list handed to the dialog.
                alstSolveForOptions.Add( GenericWeirElementEditorModel.CurrentElement.Discharge );
                alstSolveForOptions.Add( GenericWeirElementEditorModel.CurrentElement.HeadwaterElevation );
                alstSolveForOptions.Add( GenericWeirElementEditorModel.CurrentElement.CrestElevation );
                alstSolveForOptions.Add( GenericWeirElementEditorModel.CurrentElement.WeirCoefficient );
                alstSolveForOptions.Add( GenericWeirElementEditorModel.CurrentElement.CrestLength );

                //Create the Generic Weir element
                GenericWeirElementEditorModel modelGenericWeir = 
                    (GenericWeirElementEditorModel) GenericWeirElementEditorModel.NewElementEditorModel();
                // The table model receives the current model's selectable field IDs and current
                // solve-for choice, and takes the new model as its owner.
                modelGenericWeir.RatingTableElementEditorModel =
                    new GenericWeirRatingTableElementEditorModel(GenericWeirElementEditorModel.GetRatingElementSelectableFieldIDs(),
                                                                 "GenericWeirRatingTableElementEditorModel", 0, GenericWeirElementEditorModel.CurrentElement.WorksheetSolveFor,
                                                                 modelGenericWeir);
                // Copies the current position so the new model lines up with the current one.
                modelGenericWeir.Position = GenericWeirElementEditorModel.Position;
                // Seeds the new setup model with the current element's rating table setup
                // collection.
                modelGenericWeir.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.
                    AssignElements(GenericWeirElementEditorModel.CurrentElement.RatingTableSetupCollection);

                // Uses a new form model from NewFlowMasterFormModel; ShowDialog blocks until the
                // dialog closes, with this form as owner.
                RatingTableSetupForm ratingTableSetupForm = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(),
                                                                                     modelGenericWeir, alstSolveForOptions, MdiParent, this.ProjectExplorerTreeNodeModel);
                ratingTableSetupForm.ShowDialog( this );
            }
        } // public override void OpenRatingTableSetupForm()
        
        /// <summary>
        /// Same flow as the table version, but builds two option lists and keeps the dialog in the
        /// ratingCurveSetupForm field.
        /// </summary>
        public override void OpenRatingCurveSetupForm()
        {
            if( this.HandleSolveWorksheet() )
            {
                // Create the list of all solve for options involved in the Generic Weir element.
                ArrayList alstSolveForOptions = new ArrayList();
                // Holds the current solve-for as an int plus HeadwaterElevation; if the current
                // choice is already HeadwaterElevation, the same value appears twice.
                alstSolveForOptions.Add( (int) GenericWeirElementEditorModel.CurrentElement.WorksheetSolveFor );
                alstSolveForOptions.Add( (int) WorksheetSolveFor.HeadwaterElevation );
                
                //
                // Create the list of all independent options involved in the Generic Weir element.
                //
                ArrayList alstIndependentOptions = new ArrayList();
                
                // Matches the five values the table dialog uses as solve-for options; here they
                // are passed as independent options.
                alstIndependentOptions.Add( GenericWeirElementEditorModel.CurrentElement.Discharge );
                alstIndependentOptions.Add( GenericWeirElementEditorModel.CurrentElement.HeadwaterElevation );
                alstIndependentOptions.Add( GenericWeirElementEditorModel.CurrentElement.CrestElevation );
                alstIndependentOptions.Add( GenericWeirElementEditorModel.CurrentElement.WeirCoefficient );
                alstIndependentOptions.Add( GenericWeirElementEditorModel.CurrentElement.CrestLength );

                //Create the Generic Weir element
                GenericWeirElementEditorModel modelGenericWeir =
                    (GenericWeirElementEditorModel) GenericWeirElementEditorModel.NewElementEditorModel();
                

                // Must be assigned before the curve editor model is built, because that
                // constructor is handed modelGenericWeir.GenericWeirRatingCurveElementManager and
                // would otherwise get the earlier value.
                modelGenericWeir.GenericWeirRatingCurveElementManager = new RatingCurveElementManager();
                // Numeric presentation, event channel and undo manager come from the new model,
                // while the solve-for and friction method come from the current element.
                modelGenericWeir.RatingCurveEditorModel =
                    new GenericWeirRatingCurveElementEditorModel(modelGenericWeir, alstSolveForOptions,
                                                                 modelGenericWeir.GetRatingElementSelectableFieldIDs(), 
                                                                 "GenericWeirRatingCurveElementEditorModel", 0,
                                                                 modelGenericWeir.GenericWeirRatingCurveElementManager, 
                                                                 modelGenericWeir.NumericPresentationManager,
                                                                 modelGenericWeir.EventChannel, modelGenericWeir.UndoManager, 
                                                                 GenericWeirElementEditorModel.CurrentElement.WorksheetSolveFor, 
                                                                 GenericWeirElementEditorModel.CurrentElement.SelectedFrictionMethod );

                // Position and setup collection are copied from the current element, as in the
                // table dialog.
                modelGenericWeir.Position = GenericWeirElementEditorModel.Position;
                modelGenericWeir.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.
                    AssignElements(GenericWeirElementEditorModel.CurrentElement.RatingCurveSetupCollection);
        
                // Replaces any earlier dialog held in the field before showing the new one
                // modally.
                ratingCurveSetupForm = new RatingCurveSetupForm( m_formModel.NewFlowMasterFormModel(), modelGenericWeir, alstIndependentOptions,
                                                                 MdiParent, this.ProjectExplorerTreeNodeModel );
                ratingCurveSetupForm.ShowDialog( this ); 
            }
        } // public override void OpenRatingCurveSetupForm()
        
		#endregion Overrides 

		#region Properties (3) 

        /// <summary>
        /// Casts the current element editor model's rating table model to
        /// GenericWeirRatingTableElementEditorModel. The cast throws if that model is another type,
        /// and a null model throws NullReferenceException on the member access.
        /// </summary>
        public RatingTableSetupElementEditorModel RatingTableSetupElementEditorModel
        {
            get 
            {
                return ( ( GenericWeirRatingTableElementEditorModel ) 
                    this.GenericWeirElementEditorModel.RatingTableElementEditorModel ).RatingTableSetupElementEditorModel; 
            }
        } // public RatingTableSetupElementEditorModel RatingTableSetupElementEditorModel

        /// <summary>
        /// Returns a Type for the detailed report editor model, not an instance.
        /// </summary>
        protected override Type DetailedReportEditorModelType
        {
            get { return typeof( GenericWeirDetailedReportEditorModel ); }
        } // protected override Type DetailedReportEditorModelType

        /// <summary>
        /// Returns a Type for the cross-section drawing, not an instance.
        /// </summary>
        protected override Type CrossSectionType
        {
            get { return typeof( GenericWeirCrossSection ); }
        } // protected override Type CrossSectionType

		#endregion Properties 

		#region Methods (22) 

        /// <summary>
        /// components stays null unless designer code creates it, hence the null check;
        /// base.Dispose runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        } // protected override void Dispose(bool disposing)

        /// <summary>
        /// The solve button's lazy visual setup runs before the base form's own visual
        /// initialization.
        /// </summary>
        protected override void InitializeVisually()
        {
            this.solveButtonControl.LazyInitializeVisually();
            base.InitializeVisually();

        } // protected override void InitializeVisually()

        /// <summary>
        /// Binds every field control by name to the element editor model; each name must match a
        /// field definition there. Each result is cast to IBindingFieldDefinition. The solve-for
        /// input control must be a ComboBox by the end, since it is cast to set a width of 175.
        /// </summary>
        protected override void InitializeBindings()
        {
            #region StartWaitCursor
            //Application.DoEvents will enable UI updated in time, and this operation is really necessary (open worksheet take too long)
            System.Windows.Forms.Application.DoEvents();
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            #endregion

            // SolveFor Field
            this.fdcSolveFor.FieldDefinition = (IBindingFieldDefinition) GenericWeirElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
            
            #region ONLININE WORKSHEET
            // Independent Fields
            this.fdcDischarge.FieldDefinition = (IBindingFieldDefinition) GenericWeirElementEditorModel.FieldDefinitionNamed("Discharge");
            // Same pattern for each input: a mismatched name or a definition not implementing
            // IBindingFieldDefinition breaks binding for the rest of the method.
            this.fdcHeadwaterElevation.FieldDefinition = (IBindingFieldDefinition) GenericWeirElementEditorModel.FieldDefinitionNamed("HeadwaterElevation");
            this.fdcCrestElevation.FieldDefinition = (IBindingFieldDefinition) GenericWeirElementEditorModel.FieldDefinitionNamed("CrestElevation");
            this.fdcWeirCoefficient.FieldDefinition = (IBindingFieldDefinition) GenericWeirElementEditorModel.FieldDefinitionNamed("WeirCoefficient");
            this.fdcCrestLength.FieldDefinition = (IBindingFieldDefinition) GenericWeirElementEditorModel.FieldDefinitionNamed("CrestLength");  
            
            // Dependent Fields
            this.fdcHeadwaterHeightAboveCrest.FieldDefinition = (IBindingFieldDefinition) GenericWeirElementEditorModel.FieldDefinitionNamed("HeadwaterHeightAboveCrest");
            // Computed fields are bound the same way, in the same order as they are refreshed.
            this.fdcFlowArea.FieldDefinition = (IBindingFieldDefinition) GenericWeirElementEditorModel.FieldDefinitionNamed("FlowArea");
            this.fdcVelocity.FieldDefinition = (IBindingFieldDefinition) GenericWeirElementEditorModel.FieldDefinitionNamed("Velocity");
            this.fdcWettedPerimeter.FieldDefinition = (IBindingFieldDefinition) GenericWeirElementEditorModel.FieldDefinitionNamed("WettedPerimeter");
            this.fdcTopWidth.FieldDefinition = (IBindingFieldDefinition) GenericWeirElementEditorModel.FieldDefinitionNamed("TopWidth"); 
            #endregion

            #region StopWaitCursor
            // The wait cursor is restored before notes and messages are bound, so those two
            // bindings run under the default cursor.
            Cursor.Current = System.Windows.Forms.Cursors.Default;
            #endregion

            // Messages and Notes
            this.worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = (IBindingFieldDefinition) GenericWeirElementEditorModel.FieldDefinitionNamed("Notes");
            this.worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = (IBindingFieldDefinition) GenericWeirElementEditorModel.FieldDefinitionNamed("Messages");

            #region Adjust Combobox width
            ((ComboBox) this.fdcSolveFor.ActiveInputControl).Width = 175;
            #endregion
        } // protected override void InitializeBindings()
        
        /// <summary>
        /// Called with event-handler arguments that it does not read; it refreshes every bound
        /// control from its field definition.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
        {
            try
            {
                // Only this refresh is wrapped: an exception here is dropped so the rest still
                // refresh, while an exception from any later refresh stops the sequence and
                // propagates.
                this.fdcSolveFor.RefreshControls();
            }
            catch
            {}

            // Inputs, then computed fields, then notes and messages, matching the binding order.
            this.fdcDischarge.RefreshControls();
            this.fdcHeadwaterElevation.RefreshControls();
            this.fdcCrestElevation.RefreshControls();
            this.fdcWeirCoefficient.RefreshControls();
            this.fdcCrestLength.RefreshControls();
            this.fdcHeadwaterHeightAboveCrest.RefreshControls();
            this.fdcFlowArea.RefreshControls();
            this.fdcVelocity.RefreshControls();
            this.fdcWettedPerimeter.RefreshControls();
            this.fdcTopWidth.RefreshControls();
            this.worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
            this.worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
        } // protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
        
        /// <summary>
        /// Called from the constructor after InitializeComponent, because it sets properties on tab
        /// controls that must already exist.
        /// </summary>
        private void InitializeIcons()
        {
            // The form icon is looked up by resource key from the shared graphic resource manager.
            this.Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "worksheetweir" ]; 
            tabControlExtWorksheet.ImageList = Syrofen.FlowMaster.Images.ToolbarMenuImages.Images;
            // Only the Messages page gets an image index; the Calculations page keeps none.
            tabPageExtMessages.ImageIndex = 36;
        } // private void InitializeIcons()
        

        private void tabPageExtCalculations_Click(object sender, System.EventArgs e)
        {
        } // private void tabPageExtCalculations_Click(object sender, System.EventArgs e)
        
        
        /// <summary>
        /// Raised when the selected tab index is changed on tabControlExtWorksheet.  This event
        /// fires each time a tab is clicked.
        /// </summary>
        /// <param name="sender">The object firing the event.</param>
        /// <param name="e">Event arguments.</param>
        private void tabControlExtWorksheet_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Any change to a page other than Messages (index 1) triggers a solve, so returning to
            // Calculations recomputes; the result of HandleSolveWorksheet is ignored here.
            if( tabControlExtWorksheet.SelectedIndex != 1 )
            {
                // Not on Message Tab
                HandleSolveWorksheet();
            }
        } // private void tabControlExtWorksheet_SelectedIndexChanged(object sender, System.EventArgs e)

        #region Properities
        /// <summary>
        /// Casts the inherited FormModel on every access, so a form model of another type throws
        /// InvalidCastException here.
        /// </summary>
        private GenericWeirWorksheetEditorFormModel GenericWeirWorksheetFormModel
        {
            get { return (GenericWeirWorksheetEditorFormModel) FormModel; }
        }
        
        /// <summary>
        /// Every binding, refresh and dialog setup in this form goes through this property, which
        /// repeats the cast each time.
        /// </summary>
        private GenericWeirElementEditorModel GenericWeirElementEditorModel
        {
            get { return GenericWeirWorksheetFormModel.GenericWeirElementEditorModel; }
        } 
        #endregion Properities
		#endregion Methods 
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcWettedPerimeter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcTopWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcHeadwaterHeightAboveCrest = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.fdcWeirCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcCrestElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcCrestLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcHeadwaterElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
            this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
            this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
            this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageExtMessages = new System.Windows.Forms.TabPage();
            this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
            this.statusBarAdvWorksheet.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControlExtWorksheet.SuspendLayout();
            this.tabPageExtCalculations.SuspendLayout();
            this.tabPageExtMessages.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBarAdvWorksheet
            // 
            this.statusBarAdvWorksheet.DockPadding.All = 3;
            this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 218);
            this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
            this.statusBarAdvWorksheet.Size = new System.Drawing.Size(698, 22);
            this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.fdcVelocity);
            this.panel1.Controls.Add(this.fdcWettedPerimeter);
            this.panel1.Controls.Add(this.fdcFlowArea);
            this.panel1.Controls.Add(this.fdcTopWidth);
            this.panel1.Controls.Add(this.fdcHeadwaterHeightAboveCrest);
            this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.panel1.Location = new System.Drawing.Point(320, 45);
            this.panel1.Name = "panel1";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
            this.panel1.Size = new System.Drawing.Size(368, 136);
            this.panel1.TabIndex = 3;
            // 
            // fdcVelocity
            // 
            this.fdcVelocity.FieldDefinition = null;
            this.fdcVelocity.FieldDefinitionName = null;
            this.fdcVelocity.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcVelocity.HighReadOnlyColor = false;
            this.fdcVelocity.InputBackColor = System.Drawing.Color.Empty;
            this.fdcVelocity.Location = new System.Drawing.Point(8, 56);
            this.fdcVelocity.Name = "fdcVelocity";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocity, false);
            this.fdcVelocity.Size = new System.Drawing.Size(384, 22);
            this.fdcVelocity.StandardCheckBox = false;
            this.fdcVelocity.TabIndex = 2;
            this.fdcVelocity.TabStop = false;
            this.fdcVelocity.UnitsContextMenu = true;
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
            this.fdcWettedPerimeter.Size = new System.Drawing.Size(384, 22);
            this.fdcWettedPerimeter.StandardCheckBox = false;
            this.fdcWettedPerimeter.TabIndex = 3;
            this.fdcWettedPerimeter.TabStop = false;
            this.fdcWettedPerimeter.UnitsContextMenu = true;
            // 
            // fdcFlowArea
            // 
            this.fdcFlowArea.FieldDefinition = null;
            this.fdcFlowArea.FieldDefinitionName = null;
            this.fdcFlowArea.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcFlowArea.HighReadOnlyColor = false;
            this.fdcFlowArea.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFlowArea.Location = new System.Drawing.Point(8, 32);
            this.fdcFlowArea.Name = "fdcFlowArea";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowArea, false);
            this.fdcFlowArea.Size = new System.Drawing.Size(384, 22);
            this.fdcFlowArea.StandardCheckBox = false;
            this.fdcFlowArea.TabIndex = 1;
            this.fdcFlowArea.TabStop = false;
            this.fdcFlowArea.UnitsContextMenu = true;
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
            this.fdcTopWidth.Size = new System.Drawing.Size(384, 22);
            this.fdcTopWidth.StandardCheckBox = false;
            this.fdcTopWidth.TabIndex = 4;
            this.fdcTopWidth.TabStop = false;
            this.fdcTopWidth.UnitsContextMenu = true;
            // 
            // fdcHeadwaterHeightAboveCrest
            // 
            this.fdcHeadwaterHeightAboveCrest.FieldDefinition = null;
            this.fdcHeadwaterHeightAboveCrest.FieldDefinitionName = null;
            this.fdcHeadwaterHeightAboveCrest.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcHeadwaterHeightAboveCrest.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcHeadwaterHeightAboveCrest.HighReadOnlyColor = false;
            this.fdcHeadwaterHeightAboveCrest.InputBackColor = System.Drawing.Color.Empty;
            this.fdcHeadwaterHeightAboveCrest.Location = new System.Drawing.Point(8, 8);
            this.fdcHeadwaterHeightAboveCrest.Name = "fdcHeadwaterHeightAboveCrest";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcHeadwaterHeightAboveCrest, false);
            this.fdcHeadwaterHeightAboveCrest.Size = new System.Drawing.Size(384, 22);
            this.fdcHeadwaterHeightAboveCrest.StandardCheckBox = false;
            this.fdcHeadwaterHeightAboveCrest.TabIndex = 0;
            this.fdcHeadwaterHeightAboveCrest.TabStop = false;
            this.fdcHeadwaterHeightAboveCrest.UnitsContextMenu = true;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.fdcWeirCoefficient);
            this.panel2.Controls.Add(this.fdcDischarge);
            this.panel2.Controls.Add(this.fdcCrestElevation);
            this.panel2.Controls.Add(this.fdcCrestLength);
            this.panel2.Controls.Add(this.fdcHeadwaterElevation);
            this.panel2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.panel2.Location = new System.Drawing.Point(0, 45);
            this.panel2.Name = "panel2";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
            this.panel2.Size = new System.Drawing.Size(320, 136);
            this.panel2.TabIndex = 2;
            // 
            // fdcWeirCoefficient
            // 
            this.fdcWeirCoefficient.FieldDefinition = null;
            this.fdcWeirCoefficient.FieldDefinitionName = null;
            this.fdcWeirCoefficient.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcWeirCoefficient.HighReadOnlyColor = true;
            this.fdcWeirCoefficient.InputBackColor = System.Drawing.Color.Empty;
            this.fdcWeirCoefficient.Location = new System.Drawing.Point(8, 80);
            this.fdcWeirCoefficient.Name = "fdcWeirCoefficient";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcWeirCoefficient, false);
            this.fdcWeirCoefficient.Size = new System.Drawing.Size(344, 22);
            this.fdcWeirCoefficient.StandardCheckBox = false;
            this.fdcWeirCoefficient.TabIndex = 3;
            this.fdcWeirCoefficient.UnitsContextMenu = true;
            // 
            // fdcDischarge
            // 
            this.fdcDischarge.FieldDefinition = null;
            this.fdcDischarge.FieldDefinitionName = null;
            this.fdcDischarge.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDischarge.HighReadOnlyColor = true;
            this.fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDischarge.Location = new System.Drawing.Point(8, 8);
            this.fdcDischarge.Name = "fdcDischarge";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischarge, false);
            this.fdcDischarge.Size = new System.Drawing.Size(344, 22);
            this.fdcDischarge.StandardCheckBox = false;
            this.fdcDischarge.TabIndex = 0;
            this.fdcDischarge.UnitsContextMenu = true;
            // 
            // fdcCrestElevation
            // 
            this.fdcCrestElevation.FieldDefinition = null;
            this.fdcCrestElevation.FieldDefinitionName = null;
            this.fdcCrestElevation.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcCrestElevation.HighReadOnlyColor = true;
            this.fdcCrestElevation.InputBackColor = System.Drawing.Color.Empty;
            this.fdcCrestElevation.Location = new System.Drawing.Point(8, 56);
            this.fdcCrestElevation.Name = "fdcCrestElevation";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcCrestElevation, false);
            this.fdcCrestElevation.Size = new System.Drawing.Size(344, 22);
            this.fdcCrestElevation.StandardCheckBox = false;
            this.fdcCrestElevation.TabIndex = 2;
            this.fdcCrestElevation.UnitsContextMenu = true;
            // 
            // fdcCrestLength
            // 
            this.fdcCrestLength.FieldDefinition = null;
            this.fdcCrestLength.FieldDefinitionName = null;
            this.fdcCrestLength.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcCrestLength.HighReadOnlyColor = true;
            this.fdcCrestLength.InputBackColor = System.Drawing.Color.Empty;
            this.fdcCrestLength.Location = new System.Drawing.Point(8, 104);
            this.fdcCrestLength.Name = "fdcCrestLength";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcCrestLength, false);
            this.fdcCrestLength.Size = new System.Drawing.Size(344, 22);
            this.fdcCrestLength.StandardCheckBox = false;
            this.fdcCrestLength.TabIndex = 4;
            this.fdcCrestLength.UnitsContextMenu = true;
            // 
            // fdcHeadwaterElevation
            // 
            this.fdcHeadwaterElevation.FieldDefinition = null;
            this.fdcHeadwaterElevation.FieldDefinitionName = null;
            this.fdcHeadwaterElevation.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcHeadwaterElevation.HighReadOnlyColor = true;
            this.fdcHeadwaterElevation.InputBackColor = System.Drawing.Color.Empty;
            this.fdcHeadwaterElevation.Location = new System.Drawing.Point(8, 32);
            this.fdcHeadwaterElevation.Name = "fdcHeadwaterElevation";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcHeadwaterElevation, false);
            this.fdcHeadwaterElevation.Size = new System.Drawing.Size(344, 22);
            this.fdcHeadwaterElevation.StandardCheckBox = false;
            this.fdcHeadwaterElevation.TabIndex = 1;
            this.fdcHeadwaterElevation.UnitsContextMenu = true;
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
            this.tabControlExtWorksheet.Size = new System.Drawing.Size(696, 208);
            this.tabControlExtWorksheet.TabIndex = 4;
            this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
            // 
            // tabPageExtCalculations
            // 
            this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
            this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
            this.tabPageExtCalculations.Controls.Add(this.panel1);
            this.tabPageExtCalculations.Controls.Add(this.panel2);
            this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtCalculations.Name = "tabPageExtCalculations";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
            this.tabPageExtCalculations.Size = new System.Drawing.Size(688, 182);
            this.tabPageExtCalculations.TabIndex = 0;
            this.tabPageExtCalculations.Text = "Calculations";
            this.tabPageExtCalculations.Click += new System.EventHandler(this.tabPageExtCalculations_Click);
            // 
            // solveButtonControl
            // 
            this.solveButtonControl.Location = new System.Drawing.Point(256, 12);
            this.solveButtonControl.Name = "solveButtonControl";
            this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
            this.solveButtonControl.TabIndex = 4;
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
            // tabPageExtMessages
            // 
            this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
            this.tabPageExtMessages.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtMessages.Name = "tabPageExtMessages";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
            this.tabPageExtMessages.Size = new System.Drawing.Size(688, 182);
            this.tabPageExtMessages.TabIndex = 1;
            this.tabPageExtMessages.Text = "Messages";
            // 
            // worksheetMessagesControl
            // 
            this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
            this.worksheetMessagesControl.Name = "worksheetMessagesControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
            this.worksheetMessagesControl.Size = new System.Drawing.Size(680, 160);
            this.worksheetMessagesControl.TabIndex = 0;
            // 
            // GenericWeirWorksheetForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(698, 240);
            this.Controls.Add(this.tabControlExtWorksheet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "GenericWeirWorksheetForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "GenericWeirWorksheetForm";
            this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
            this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
            this.statusBarAdvWorksheet.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tabControlExtWorksheet.ResumeLayout(false);
            this.tabPageExtCalculations.ResumeLayout(false);
            this.tabPageExtMessages.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        
		#endregion
    }
}
