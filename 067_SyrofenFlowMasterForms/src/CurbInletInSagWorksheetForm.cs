/*
 * Drives the curb-inlet-in-sag worksheet window, which places field definition controls on a
 * Gutter tab and a Curb tab, puts read-only results in a side panel, and shows messages and notes
 * on a separate tab. The constructor builds the designer layout, attaches help and icons, and
 * keeps the element id. InitializeBindings then looks up each control's FieldDefinition by name
 * from the element editor model, and RefreshBoundControls redraws every bound control.
 * HandleSolveWorksheet wraps the base solve and swaps the Messages tab icon, and the rating table
 * and rating curve dialogs open only when that solve returns true. CopyWorksheetData puts the
 * worksheet on the clipboard as plain text.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support.Support;

using Syrofen.Framework.Application;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;

using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Inlets;
using Syrofen.FlowMaster.Adapting.Inlets;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.FlowMaster.Domain.RatingElements;

using Syrofen.FlowMaster.Images;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// The outer tab control holds Calculations at index 0 and Messages at index 1, and
	/// Calculations nests a second tab control with Gutter and Curb pages.
	/// </summary>
	public class CurbInletInSagWorksheetForm : WorksheetForm
	{
        #region Class Member Variable Declarations

        /// <summary>
        /// Holds the constructor's model argument cast to the curb-inlet form model, so passing any
        /// other model type throws InvalidCastException during construction.
        /// </summary>
        private CurbInletInSagEditorFormModel m_CurbInletInSagWorksheetFormModel;
        /// <summary>
        /// Input controls for the Gutter and Curb pages; each starts with a null FieldDefinition
        /// and is bound by name in InitializeBindings.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRoadCrossSlope;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGutterCrossSlope;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGutterWidth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLocalDepression;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLocalDepressionWidth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcOpeningHeight;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCurbThroatType;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Result controls in panel1, with TabStop off so keyboard tabbing skips them.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTotalDepression;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGutterDepression;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDepth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSpread;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcThroatInclineAngle;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCurbOpeningLength;
        /// <summary>
        /// The SelectedIndexChanged handler relies on the Messages page staying at index 1 of this
        /// control.
        /// </summary>
        private TabControl tabControlExtWorksheet;
        private TabPage tabPageExtCalculations;
        private TabPage tabPageExtMessages;
        /// <summary>
        /// Hosts the Notes and Messages field controls, which are bound and refreshed alongside the
        /// worksheet fields.
        /// </summary>
        private WorksheetMessagesControl worksheetMessagesControl;
        private TabControl tabControlExtCurbInlet;
        private TabPage tabPageExtGutter;
        private TabPage tabPageExtCurb;
        private Panel panel2;
        private Panel panel3;
        /// <summary>
        /// Bound to the WorksheetSolveFor field, which picks the value the solve computes.
        /// </summary>
        private FieldDefinitionControl fdcSolveFor;
        private SolveButtonControl solveButtonControl;

        /// <summary>
        /// Dispose disposes this container only when it is non-null.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region Class Constructors

        /// <summary>
        /// InitializeComponent must run first, because InitializeIcons writes to
        /// tabControlExtWorksheet and tabPageExtMessages, which it creates.
        /// </summary>
        public CurbInletInSagWorksheetForm( SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel ) : base( amodel, aIdentifier, nodeModel )
		{
            InitializeComponent();

			// Help comes from the model's help file, and the form opens keyword "25090".
			InitializeHelp( amodel.HelpFile );
            helpProviderSyrofenForm.SetHelpKeyword( this, "25090" );
			
            m_CurbInletInSagWorksheetFormModel = ( CurbInletInSagEditorFormModel )amodel;
            // Sets the inherited m_ElementID from the element editor model's ElementId.
            m_ElementID = CurbInletInSagElementEditorModel.ElementId;
            
            //
            // Visual Studio supports the set up of various components 
            // (Images, Cursors, etc). FlowMaster uses IDE for most of the 
            // dynamic assignments. However, we need to do some work here to 
            // manage icons dynamically.
            //
            InitializeIcons();

            // Tags this worksheet with the Inlets feature type.
            FeatureType = OtherCompanyNameFeatureType.Inlets;
        } 

        #endregion

        #region WorksheetForm Overrides

        /// <summary>
        /// Builds one "label value unit" line per field, so a field labelled "Spread" with value 3
        /// and unit "ft" gives "Spread 3 ft". The lines are grouped gutter inputs, curb inputs,
        /// results, then messages and notes, with a blank line between groups.
        /// </summary>
        public override void CopyWorksheetData()
        {
            string sDischarge = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcDischarge.FieldDefinition );
            string sSpread = fdcSpread.FieldDefinition.FormLabel + " " + fdcSpread.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcSpread.FieldDefinition );
            string sGutterWidth = fdcGutterWidth.FieldDefinition.FormLabel + " " + fdcGutterWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcGutterWidth.FieldDefinition );
            string sGutterCrossSlope = fdcGutterCrossSlope.FieldDefinition.FormLabel + " " + fdcGutterCrossSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcGutterCrossSlope.FieldDefinition );
            string sRoadCrossSlope = fdcRoadCrossSlope.FieldDefinition.FormLabel + " " + fdcRoadCrossSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcRoadCrossSlope.FieldDefinition );
            string sCurbOpeningLength = fdcCurbOpeningLength.FieldDefinition.FormLabel + " " + fdcCurbOpeningLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcCurbOpeningLength.FieldDefinition );
            string sOpeningHeight = fdcOpeningHeight.FieldDefinition.FormLabel + " " + fdcOpeningHeight.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcOpeningHeight.FieldDefinition );
            // The throat type value is mapped through GetCurbThroatTypeString, so a stored 1 is
            // copied as "Inclined", and a value outside 0 to 2 leaves empty text between the label
            // and unit.
            string sCurbThroatType = fdcCurbThroatType.FieldDefinition.FormLabel + " " + GetCurbThroatTypeString( fdcCurbThroatType.FieldDefinition.Value.ToString() ) + " " + GetFieldDefinitionDisplayUnit( fdcCurbThroatType.FieldDefinition );
            string sLocalDepression = fdcLocalDepression.FieldDefinition.FormLabel + " " + fdcLocalDepression.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcLocalDepression.FieldDefinition );
            string sLocalDepressionWidth = fdcLocalDepressionWidth.FieldDefinition.FormLabel + " " + fdcLocalDepressionWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcLocalDepressionWidth.FieldDefinition );
            string sThroatInclineAngle = fdcThroatInclineAngle.FieldDefinition.FormLabel + " " + fdcThroatInclineAngle.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcThroatInclineAngle.FieldDefinition );
            string sDepth = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcDepth.FieldDefinition );
            string sGutterDepression = fdcGutterDepression.FieldDefinition.FormLabel + " " + fdcGutterDepression.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcGutterDepression.FieldDefinition );
            string sTotalDepression = fdcTotalDepression.FieldDefinition.FormLabel + " " + fdcTotalDepression.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcTotalDepression.FieldDefinition );

            // Messages and notes carry no unit, so only label and value are joined.
            string sMessages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
            string sNotes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

            // Replaces the clipboard contents with the assembled text, using the inherited NewLine
            // between lines.
            Clipboard.SetDataObject( sDischarge + NewLine + sSpread + NewLine + sGutterWidth + NewLine + sGutterCrossSlope + NewLine + sRoadCrossSlope + NewLine + NewLine +
                sCurbOpeningLength + NewLine + sOpeningHeight + NewLine + sCurbThroatType + NewLine + sLocalDepression + NewLine + sLocalDepressionWidth + NewLine + sThroatInclineAngle + NewLine + NewLine +
                sDepth + NewLine + sGutterDepression + NewLine + sTotalDepression + NewLine + NewLine + sMessages + NewLine + sNotes );
        }

        /// <summary>
        /// Solves first and does nothing if the solve returns false, so the setup dialog always
        /// starts from a freshly solved worksheet. The eleven gutter and curb inputs become the
        /// selectable fields, while depth and the depressions are left out.
        /// </summary>
        public override void OpenRatingTableSetupForm()
        {
            if ( HandleSolveWorksheet() )
            {
                ArrayList alSelectableFieldIDs = new ArrayList();
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.Discharge );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.Spread );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.GutterWidth );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.GutterCrossSlope );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.RoadCrossSlope );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.CurbOpeningLength );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.OpeningHeight );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.CurbThroatType );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.LocalDepression );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.LocalDepressionWidth );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.ThroatInclineAngle );

                // The dialog works on a new element editor model rather than the current one,
                // seeded below with the current position and rating-table setup collection.
                CurbInletInSagElementEditorModel aTempElementEditorModel = ( CurbInletInSagElementEditorModel )CurbInletInSagElementEditorModel.NewElementEditorModel();

                // The table editor model takes the current model's selectable field ids, the
                // current solve-for value, and the temporary model as its owner.
                aTempElementEditorModel.RatingTableElementEditorModel = new CurbInletInSagRatingTableElementEditorModel( CurbInletInSagElementEditorModel.GetRatingElementSelectableFieldIDs(), "CurbInletInSagRatingTableElementEditorModel", 0, CurbInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor, aTempElementEditorModel );
                aTempElementEditorModel.Position = CurbInletInSagElementEditorModel.Position;
                // Copies the current rating-table setup collection into the temporary model's
                // setup so the dialog opens with the existing setup.
                aTempElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements( CurbInletInSagElementEditorModel.CurrentElement.RatingTableSetupCollection );

                RatingTableSetupForm frmCurbInletInSagRatingTableSetupForm = new RatingTableSetupForm( m_formModel.NewFlowMasterFormModel(), aTempElementEditorModel, alSelectableFieldIDs, MdiParent, ProjectExplorerTreeNodeModel );

                // Modal with this form as owner, so the worksheet is blocked until the dialog
                // closes.
                frmCurbInletInSagRatingTableSetupForm.ShowDialog( this );
            }
        }

        /// <summary>
        /// Like OpenRatingTableSetupForm, this runs only after a solve returns true. The current
        /// solve-for field and Depth are passed as fixed field ids, cast to int, and the same
        /// eleven inputs as the table dialog are offered as selectable.
        /// </summary>
        public override void OpenRatingCurveSetupForm()
        {
            if ( HandleSolveWorksheet() )
            {
                ArrayList calFixedFieldIDs = new ArrayList();
                calFixedFieldIDs.Add( ( int )CurbInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor );
                calFixedFieldIDs.Add( ( int )WorksheetSolveFor.Depth );

                ArrayList alSelectableFieldIDs = new ArrayList();
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.Discharge );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.Spread );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.GutterWidth );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.GutterCrossSlope );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.RoadCrossSlope );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.CurbOpeningLength );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.OpeningHeight );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.CurbThroatType );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.LocalDepression );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.LocalDepressionWidth );
                alSelectableFieldIDs.Add( CurbInletInSagElementEditorModel.CurrentElement.ThroatInclineAngle );

                CurbInletInSagElementEditorModel aTempElementEditorModel = ( CurbInletInSagElementEditorModel )CurbInletInSagElementEditorModel.NewElementEditorModel();
                // The manager must exist before the curve editor model is built, because that
                // constructor receives it.
                aTempElementEditorModel.CurbInletInSagRatingCurveElementManager = new RatingCurveElementManager();

                // Wires the curve model to the temporary model's numeric presentation, event
                // channel and undo manager, plus the current solve-for and friction method.
                aTempElementEditorModel.RatingCurveEditorModel = new CurbInletInSagRatingCurveElementEditorModel( aTempElementEditorModel, calFixedFieldIDs, 
                    aTempElementEditorModel.GetRatingElementSelectableFieldIDs(), "CurbInletInSagRatingCurveElementEditorModel", 0, aTempElementEditorModel.CurbInletInSagRatingCurveElementManager, 
                    aTempElementEditorModel.NumericPresentationManager, aTempElementEditorModel.EventChannel, aTempElementEditorModel.UndoManager, 
                    CurbInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor, CurbInletInSagElementEditorModel.CurrentElement.SelectedFrictionMethod );
                
                aTempElementEditorModel.Position = CurbInletInSagElementEditorModel.Position;
                // Copies the current rating-curve setup collection into the new curve model after
                // the position is set.
                aTempElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements( CurbInletInSagElementEditorModel.CurrentElement.RatingCurveSetupCollection );

                RatingCurveSetupForm frmCurbInletInSagRatingCurveSetupForm = new RatingCurveSetupForm( m_formModel.NewFlowMasterFormModel(), aTempElementEditorModel, alSelectableFieldIDs, MdiParent, ProjectExplorerTreeNodeModel );

                frmCurbInletInSagRatingCurveSetupForm.ShowDialog( this );
            }
        }
        
        /// <summary>
        /// Detailed report editor model type for this worksheet.
        /// </summary>
        protected override Type DetailedReportEditorModelType { get { return typeof( CurbInletInSagDetailedReportEditorModel ); } }

        /// <summary>
        /// Cross-section drawing type for this worksheet.
        /// </summary>
        protected override Type CrossSectionType { get { return typeof( Drawing.CurbInletInSagCrossSection ); } }

        /// <summary>
        /// The solve button is set up lazily here, before the base form's visual setup runs.
        /// </summary>
        protected override void InitializeVisually()
        {
            solveButtonControl.LazyInitializeVisually();

            base.InitializeVisually();
        }

        /// <summary>
        /// DoEvents lets pending paint messages run, and a wait cursor shows while the fields are
        /// looked up. Each name string must match a field in the element editor model. At the end
        /// the solve-for input is cast to ComboBox and widened to 175 pixels, which throws if that
        /// input is any other control.
        /// </summary>
        protected override void InitializeBindings()
        {
            // Give the UI time to draw out btns on the form before calling bindings.
            System.Windows.Forms.Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;

            fdcSolveFor.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "WorksheetSolveFor" );
            fdcDischarge.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "Discharge" );
            fdcSpread.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "Spread" );
            fdcGutterWidth.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "GutterWidth" );
            fdcGutterCrossSlope.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "GutterCrossSlope" );
            fdcRoadCrossSlope.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "RoadCrossSlope" );
            fdcCurbOpeningLength.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "CurbOpeningLength" );
            fdcOpeningHeight.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "OpeningHeight" );
            fdcCurbThroatType.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "CurbThroatType" );
            fdcLocalDepression.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "LocalDepression" );
            fdcLocalDepressionWidth.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "LocalDepressionWidth" );
            fdcThroatInclineAngle.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "ThroatInclineAngle" );
            fdcDepth.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "Depth" );
            fdcGutterDepression.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "GutterDepression" );
            fdcTotalDepression.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "TotalDepression" );

            // The cursor is reset before the Notes and Messages bindings, so those two lookups run
            // under the default cursor.
            Cursor.Current = Cursors.Default;

            worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "Notes" );
            worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = CurbInletInSagElementEditorModel.FieldDefinitionNamed( "Messages" );

            ( ( ComboBox )fdcSolveFor.ActiveInputControl ).Width = 175;
        }

        /// <summary>
        /// Redraws every bound control from its field. The solve-for and throat-type refreshes are
        /// wrapped in empty catches, so an exception there is dropped and the remaining controls
        /// still refresh.
        /// </summary>
        protected override void RefreshBoundControls( object aoSender, EventArgs aea )
        {
            try { fdcSolveFor.RefreshControls(); } catch { }
            fdcDischarge.RefreshControls();
            fdcSpread.RefreshControls();
            fdcGutterWidth.RefreshControls();
            fdcGutterCrossSlope.RefreshControls();
            fdcRoadCrossSlope.RefreshControls();
            fdcCurbOpeningLength.RefreshControls();
            fdcOpeningHeight.RefreshControls();
            try { fdcCurbThroatType.RefreshControls(); } catch { }
            fdcLocalDepression.RefreshControls();
            fdcLocalDepressionWidth.RefreshControls();
            fdcThroatInclineAngle.RefreshControls();
            fdcDepth.RefreshControls();
            fdcGutterDepression.RefreshControls();
            fdcTotalDepression.RefreshControls();
            worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
            worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
        }

        /// <summary>
        /// Disposes the components container, then hands the rest of the cleanup to the base form.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }
            }
           
            base.Dispose( disposing );
        }

        /// <summary>
        /// Returns the base solve result unchanged, and updates the icon even when the solve fails.
        /// The Messages tab shows the empty icon only when CalculationMessages equals the empty
        /// string. Any other value, null included, selects the messages icon.
        /// </summary>
        protected override bool HandleSolveWorksheet()
        {
            bool bResult = base.HandleSolveWorksheet();

            // Reads the messages from the form model's current element, cast to
            // FlowMasterFormModel.
            if ( ( ( FlowMasterFormModel )FormModel ).ElementEditorModel.CurrentElement.CalculationMessages == "" )
                tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTabEmpty;
            else
                tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTab;

            return bResult;
        }

        #endregion

        #region Private Methods

		/// <summary>
		/// The image list must be assigned before ImageIndex is set, since the index selects from
		/// that list. The tab starts with the empty-messages icon until a solve runs.
		/// </summary>
		private void InitializeIcons()
		{
            Icon = ( Icon )GraphicResourceManager.Current[ "worksheetinlet" ];
            tabControlExtWorksheet.ImageList = Images.ToolbarMenuImages.Images;
            tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTabEmpty;
		}

        /// <summary>
        /// Maps the throat type's string form to a display word. "0" gives Horizontal, "1" Inclined
        /// and "2" Vertical, and anything else gives an empty string.
        /// </summary>
        private string GetCurbThroatTypeString( string aCurbThroatTypeEnum )
        {
            switch ( aCurbThroatTypeEnum )
            {
                case "0" :
                    return "Horizontal";                  
                case "1" :
                    return "Inclined";
                case "2" :
                    return "Vertical";
                default:
                    return "";
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Selecting any tab other than Messages triggers a solve, so returning to Calculations
        /// shows current results. Opening Messages shows the messages from the last solve.
        /// </summary>
        private void tabControlExtWorksheet_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( tabControlExtWorksheet.SelectedIndex != 1 )//Messages
                HandleSolveWorksheet();
        }

        /// <summary>
        /// Casts FormModel on every access, so a form model of the wrong type throws here.
        /// </summary>
        private CurbInletInSagEditorFormModel CurbInletInSagEditorFormModel
        {
            get { return ( CurbInletInSagEditorFormModel )FormModel; }
        }

        /// <summary>
        /// Reaches the element editor model through the form model, and InitializeBindings looks up
        /// its fields by name through this property.
        /// </summary>
        private CurbInletInSagElementEditorModel CurbInletInSagElementEditorModel
        {
            get { return CurbInletInSagEditorFormModel.CurbInletInSagElementEditorModel; }
        }        

        /// <summary>
        /// Designer layout. Every field control starts with a null FieldDefinition until
        /// InitializeBindings runs. Spread, curb opening length, throat incline angle and solve-for
        /// set HighReadOnlyColor. The status bar and help provider are inherited from the base
        /// form, and layout stays suspended until every control is added.
        /// </summary>
        private void InitializeComponent()
        {
            this.fdcRoadCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGutterCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGutterWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSpread = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcLocalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcLocalDepressionWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcThroatInclineAngle = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcOpeningHeight = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcCurbOpeningLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcCurbThroatType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.fdcTotalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGutterDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
            this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
            this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlExtCurbInlet = new System.Windows.Forms.TabControl();
            this.tabPageExtGutter = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabPageExtCurb = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tabPageExtMessages = new System.Windows.Forms.TabPage();
            this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
            this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
            this.statusBarAdvWorksheet.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabControlExtWorksheet.SuspendLayout();
            this.tabPageExtCalculations.SuspendLayout();
            this.tabControlExtCurbInlet.SuspendLayout();
            this.tabPageExtGutter.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabPageExtCurb.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabPageExtMessages.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBarAdvWorksheet
            // 
            this.statusBarAdvWorksheet.DockPadding.All = 3;
            this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 258);
            this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
            this.statusBarAdvWorksheet.Size = new System.Drawing.Size(674, 22);
            // 
            // statusBarAdvPanelWorksheet
            // 
            this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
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
            // fdcLocalDepression
            // 
            this.fdcLocalDepression.FieldDefinition = null;
            this.fdcLocalDepression.FieldDefinitionName = null;
            this.fdcLocalDepression.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcLocalDepression.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcLocalDepression.HighReadOnlyColor = false;
            this.fdcLocalDepression.InputBackColor = System.Drawing.Color.Empty;
            this.fdcLocalDepression.Location = new System.Drawing.Point(8, 80);
            this.fdcLocalDepression.Name = "fdcLocalDepression";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcLocalDepression, false);
            this.fdcLocalDepression.Size = new System.Drawing.Size(344, 22);
            this.fdcLocalDepression.StandardCheckBox = false;
            this.fdcLocalDepression.TabIndex = 3;
            this.fdcLocalDepression.UnitsContextMenu = true;
            // 
            // fdcLocalDepressionWidth
            // 
            this.fdcLocalDepressionWidth.FieldDefinition = null;
            this.fdcLocalDepressionWidth.FieldDefinitionName = null;
            this.fdcLocalDepressionWidth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcLocalDepressionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcLocalDepressionWidth.HighReadOnlyColor = false;
            this.fdcLocalDepressionWidth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcLocalDepressionWidth.Location = new System.Drawing.Point(8, 104);
            this.fdcLocalDepressionWidth.Name = "fdcLocalDepressionWidth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcLocalDepressionWidth, false);
            this.fdcLocalDepressionWidth.Size = new System.Drawing.Size(344, 22);
            this.fdcLocalDepressionWidth.StandardCheckBox = false;
            this.fdcLocalDepressionWidth.TabIndex = 4;
            this.fdcLocalDepressionWidth.UnitsContextMenu = true;
            // 
            // fdcThroatInclineAngle
            // 
            this.fdcThroatInclineAngle.FieldDefinition = null;
            this.fdcThroatInclineAngle.FieldDefinitionName = null;
            this.fdcThroatInclineAngle.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcThroatInclineAngle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcThroatInclineAngle.HighReadOnlyColor = true;
            this.fdcThroatInclineAngle.InputBackColor = System.Drawing.Color.Empty;
            this.fdcThroatInclineAngle.Location = new System.Drawing.Point(8, 128);
            this.fdcThroatInclineAngle.Name = "fdcThroatInclineAngle";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcThroatInclineAngle, false);
            this.fdcThroatInclineAngle.Size = new System.Drawing.Size(344, 22);
            this.fdcThroatInclineAngle.StandardCheckBox = false;
            this.fdcThroatInclineAngle.TabIndex = 5;
            this.fdcThroatInclineAngle.UnitsContextMenu = true;
            // 
            // fdcOpeningHeight
            // 
            this.fdcOpeningHeight.FieldDefinition = null;
            this.fdcOpeningHeight.FieldDefinitionName = null;
            this.fdcOpeningHeight.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcOpeningHeight.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcOpeningHeight.HighReadOnlyColor = false;
            this.fdcOpeningHeight.InputBackColor = System.Drawing.Color.Empty;
            this.fdcOpeningHeight.Location = new System.Drawing.Point(8, 32);
            this.fdcOpeningHeight.Name = "fdcOpeningHeight";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcOpeningHeight, false);
            this.fdcOpeningHeight.Size = new System.Drawing.Size(344, 22);
            this.fdcOpeningHeight.StandardCheckBox = false;
            this.fdcOpeningHeight.TabIndex = 1;
            this.fdcOpeningHeight.UnitsContextMenu = true;
            // 
            // fdcCurbOpeningLength
            // 
            this.fdcCurbOpeningLength.FieldDefinition = null;
            this.fdcCurbOpeningLength.FieldDefinitionName = null;
            this.fdcCurbOpeningLength.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcCurbOpeningLength.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcCurbOpeningLength.HighReadOnlyColor = true;
            this.fdcCurbOpeningLength.InputBackColor = System.Drawing.Color.Empty;
            this.fdcCurbOpeningLength.Location = new System.Drawing.Point(8, 8);
            this.fdcCurbOpeningLength.Name = "fdcCurbOpeningLength";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcCurbOpeningLength, false);
            this.fdcCurbOpeningLength.Size = new System.Drawing.Size(344, 22);
            this.fdcCurbOpeningLength.StandardCheckBox = false;
            this.fdcCurbOpeningLength.TabIndex = 0;
            this.fdcCurbOpeningLength.UnitsContextMenu = true;
            // 
            // fdcCurbThroatType
            // 
            this.fdcCurbThroatType.FieldDefinition = null;
            this.fdcCurbThroatType.FieldDefinitionName = null;
            this.fdcCurbThroatType.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcCurbThroatType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcCurbThroatType.HighReadOnlyColor = false;
            this.fdcCurbThroatType.InputBackColor = System.Drawing.Color.Empty;
            this.fdcCurbThroatType.Location = new System.Drawing.Point(8, 56);
            this.fdcCurbThroatType.Name = "fdcCurbThroatType";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcCurbThroatType, false);
            this.fdcCurbThroatType.Size = new System.Drawing.Size(344, 22);
            this.fdcCurbThroatType.StandardCheckBox = false;
            this.fdcCurbThroatType.TabIndex = 2;
            this.fdcCurbThroatType.UnitsContextMenu = true;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.fdcTotalDepression);
            this.panel1.Controls.Add(this.fdcGutterDepression);
            this.panel1.Controls.Add(this.fdcDepth);
            this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.panel1.Location = new System.Drawing.Point(328, 62);
            this.panel1.Name = "panel1";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
            this.panel1.Size = new System.Drawing.Size(360, 162);
            this.panel1.TabIndex = 3;
            // 
            // fdcTotalDepression
            // 
            this.fdcTotalDepression.FieldDefinition = null;
            this.fdcTotalDepression.FieldDefinitionName = null;
            this.fdcTotalDepression.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcTotalDepression.HighReadOnlyColor = false;
            this.fdcTotalDepression.InputBackColor = System.Drawing.Color.Empty;
            this.fdcTotalDepression.Location = new System.Drawing.Point(8, 56);
            this.fdcTotalDepression.Name = "fdcTotalDepression";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcTotalDepression, false);
            this.fdcTotalDepression.Size = new System.Drawing.Size(328, 22);
            this.fdcTotalDepression.StandardCheckBox = false;
            this.fdcTotalDepression.TabIndex = 2;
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
            this.fdcGutterDepression.Location = new System.Drawing.Point(8, 32);
            this.fdcGutterDepression.Name = "fdcGutterDepression";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGutterDepression, false);
            this.fdcGutterDepression.Size = new System.Drawing.Size(328, 22);
            this.fdcGutterDepression.StandardCheckBox = false;
            this.fdcGutterDepression.TabIndex = 1;
            this.fdcGutterDepression.TabStop = false;
            this.fdcGutterDepression.UnitsContextMenu = true;
            // 
            // fdcDepth
            // 
            this.fdcDepth.FieldDefinition = null;
            this.fdcDepth.FieldDefinitionName = null;
            this.fdcDepth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDepth.HighReadOnlyColor = false;
            this.fdcDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDepth.Location = new System.Drawing.Point(8, 8);
            this.fdcDepth.Name = "fdcDepth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDepth, false);
            this.fdcDepth.Size = new System.Drawing.Size(328, 22);
            this.fdcDepth.StandardCheckBox = false;
            this.fdcDepth.TabIndex = 0;
            this.fdcDepth.TabStop = false;
            this.fdcDepth.UnitsContextMenu = true;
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
            this.tabControlExtWorksheet.Size = new System.Drawing.Size(672, 256);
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
            this.tabPageExtCalculations.Size = new System.Drawing.Size(664, 230);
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
            this.tabControlExtCurbInlet.Controls.Add(this.tabPageExtGutter);
            this.tabControlExtCurbInlet.Controls.Add(this.tabPageExtCurb);
            this.tabControlExtCurbInlet.HotTrack = true;
            this.tabControlExtCurbInlet.Location = new System.Drawing.Point(0, 42);
            this.tabControlExtCurbInlet.Name = "tabControlExtCurbInlet";
            this.tabControlExtCurbInlet.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtCurbInlet, false);
            this.tabControlExtCurbInlet.Size = new System.Drawing.Size(328, 184);
            this.tabControlExtCurbInlet.TabIndex = 2;
            // 
            // tabPageExtGutter
            // 
            this.tabPageExtGutter.Controls.Add(this.panel2);
            this.tabPageExtGutter.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtGutter.Name = "tabPageExtGutter";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGutter, false);
            this.tabPageExtGutter.Size = new System.Drawing.Size(320, 158);
            this.tabPageExtGutter.TabIndex = 0;
            this.tabPageExtGutter.Text = "Gutter";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.fdcDischarge);
            this.panel2.Controls.Add(this.fdcRoadCrossSlope);
            this.panel2.Controls.Add(this.fdcGutterCrossSlope);
            this.panel2.Controls.Add(this.fdcGutterWidth);
            this.panel2.Controls.Add(this.fdcSpread);
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
            this.panel2.Size = new System.Drawing.Size(320, 152);
            this.panel2.TabIndex = 0;
            // 
            // tabPageExtCurb
            // 
            this.tabPageExtCurb.Controls.Add(this.panel3);
            this.tabPageExtCurb.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtCurb.Name = "tabPageExtCurb";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCurb, false);
            this.tabPageExtCurb.Size = new System.Drawing.Size(320, 158);
            this.tabPageExtCurb.TabIndex = 1;
            this.tabPageExtCurb.Text = "Curb";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.fdcLocalDepression);
            this.panel3.Controls.Add(this.fdcLocalDepressionWidth);
            this.panel3.Controls.Add(this.fdcThroatInclineAngle);
            this.panel3.Controls.Add(this.fdcOpeningHeight);
            this.panel3.Controls.Add(this.fdcCurbOpeningLength);
            this.panel3.Controls.Add(this.fdcCurbThroatType);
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
            this.tabPageExtMessages.Size = new System.Drawing.Size(664, 230);
            this.tabPageExtMessages.TabIndex = 1;
            this.tabPageExtMessages.Text = "Messages";
            // 
            // worksheetMessagesControl
            // 
            this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
            this.worksheetMessagesControl.Name = "worksheetMessagesControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
            this.worksheetMessagesControl.Size = new System.Drawing.Size(632, 208);
            this.worksheetMessagesControl.TabIndex = 0;
            // 
            // solveButtonControl
            // 
            this.solveButtonControl.Location = new System.Drawing.Point(256, 10);
            this.solveButtonControl.Name = "solveButtonControl";
            this.solveButtonControl.Size = new System.Drawing.Size(24, 24);
            this.solveButtonControl.TabIndex = 4;
            // 
            // CurbInletInSagWorksheetForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(674, 280);
            this.Controls.Add(this.tabControlExtWorksheet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "CurbInletInSagWorksheetForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "CurbInletInSagWorksheetForm";
            this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
            this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
            this.statusBarAdvWorksheet.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tabControlExtWorksheet.ResumeLayout(false);
            this.tabPageExtCalculations.ResumeLayout(false);
            this.tabControlExtCurbInlet.ResumeLayout(false);
            this.tabPageExtGutter.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tabPageExtCurb.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.tabPageExtMessages.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
