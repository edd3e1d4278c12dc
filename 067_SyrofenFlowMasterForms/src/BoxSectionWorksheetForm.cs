/*
 * Runs a box-section channel worksheet: named field definitions of a BoxElementEditorModel are
 * bound to FieldDefinitionControls on three tabs, for uniform flow, gradually varied flow (GVF)
 * and messages. The constructor must call InitializeComponent before anything else, because every
 * later step reads control fields that it creates. Edits reach the model through the bound field
 * definitions, and HandleSolveWorksheet then runs the model's Solve, sets the status bar and
 * refreshes every control from the model. A ValueSet handler on the friction method switches the
 * roughness binding and shows or hides the Darcy-Weisbach controls. Other entry points copy the
 * worksheet as text to the clipboard, or open rating-curve, rating-table and GVF forms on
 * temporary editor models built from the current element.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Pipes;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Pipes;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Images;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Forms;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Worksheet form for a box cross section, layered on WorksheetChannelForm, which supplies
	/// FormModel, the status bar, HandleValueSet and the initialize/dispose hooks overridden here.
	/// </summary>
	public class BoxSectionWorksheetForm : WorksheetChannelForm
	{
        /// <summary>
        /// Casts the base FormModel on every access, so it throws InvalidCastException if the form
        /// was built with any other form model type.
        /// </summary>
        private BoxWorksheetEditorFormModel BoxWorksheetFormModel
        {
            get { return (BoxWorksheetEditorFormModel)FormModel; }
        }

        /// <summary>
        /// Reached through the cast above. Every binding, solve and rating setup in this form works
        /// on this one editor model and its CurrentElement.
        /// </summary>
        private BoxElementEditorModel BoxElementEditorModel
        {
            get { return BoxWorksheetFormModel.BoxElementEditorModel; }
        }

        /// <summary>
        /// Tells the base class which editor model type to use for detailed reports on this
        /// worksheet.
        /// </summary>
        protected override Type DetailedReportEditorModelType
        {
            get { return typeof( BoxDetailedReportEditorModel ); }
        }

        /// <summary>
        /// Tells the base class which cross-section type this worksheet works with.
        /// </summary>
        protected override Type CrossSectionType
        {
            get { return typeof( BoxCrossSection ); }
        }

        /// <summary>
        /// Builds the GVF part of the clipboard text as one "label value unit" line per field. For
        /// example, a label of Length, a value of 100 and a unit of ft give "Length 100 ft". Each
        /// field's Value must be non-null, since ToString is called on it directly.
        /// </summary>
        private string GVFClipboardData
        {
            get
            {
                string downstreamDepthValue = fdcDownstreamDepth.FieldDefinition.FormLabel + " "
                    + fdcDownstreamDepth.FieldDefinition.Value.ToString() + " "
                    + GetFieldDefinitionDisplayUnit( fdcDownstreamDepth.FieldDefinition );
                string upstreamDepthValue = fdcUpstreamDepth.FieldDefinition.FormLabel + " "
                    + fdcUpstreamDepth.FieldDefinition.Value.ToString() + " "
                    + GetFieldDefinitionDisplayUnit( fdcUpstreamDepth.FieldDefinition );
                string lengthValue = fdcLength.FieldDefinition.FormLabel + " "
                    + fdcLength.FieldDefinition.Value.ToString() + " "
                    + GetFieldDefinitionDisplayUnit( fdcLength.FieldDefinition );
                string numberOfStepsValue = fdcNumberOfSteps.FieldDefinition.FormLabel + " "
                    + fdcNumberOfSteps.FieldDefinition.Value.ToString() + " "
                    + GetFieldDefinitionDisplayUnit( fdcNumberOfSteps.FieldDefinition );
                string profileDescriptionValue = fdcProfileDescription.FieldDefinition.FormLabel + " "
                    + fdcProfileDescription.FieldDefinition.Value.ToString() + " "
                    + GetFieldDefinitionDisplayUnit( fdcProfileDescription.FieldDefinition );
                string profileHeadlossValue = fdcProfileHeadloss.FieldDefinition.FormLabel + " "
                    + fdcProfileHeadloss.FieldDefinition.Value.ToString() + " "
                    + GetFieldDefinitionDisplayUnit( fdcProfileHeadloss.FieldDefinition );
                string averageEndDepthOverRiseValue = fdcAverageEndDepthOverRise.FieldDefinition.FormLabel + " "
                    + fdcAverageEndDepthOverRise.FieldDefinition.Value.ToString() + " "
                    + GetFieldDefinitionDisplayUnit( fdcAverageEndDepthOverRise.FieldDefinition );
                string normalDepthOverRiseValue = fdcNormalDepthOverRise.FieldDefinition.FormLabel + " "
                    + fdcNormalDepthOverRise.FieldDefinition.Value.ToString() + " "
                    + GetFieldDefinitionDisplayUnit( fdcNormalDepthOverRise.FieldDefinition );
                string downstreamVelocityValue = fdcDownstreamVelocity.FieldDefinition.FormLabel + " "
                    + fdcDownstreamVelocity.FieldDefinition.Value.ToString() + " "
                    + GetFieldDefinitionDisplayUnit( fdcDownstreamVelocity.FieldDefinition );
                string upstreamVelocityValue = fdcUpstreamVelocity.FieldDefinition.FormLabel + " "
                    + fdcUpstreamVelocity.FieldDefinition.Value.ToString() + " "
                    + GetFieldDefinitionDisplayUnit( fdcUpstreamVelocity.FieldDefinition );
                string gvfNormalDepthValue = fdcGVFNormalDepth.FieldDefinition.FormLabel + " "
                    + fdcGVFNormalDepth.FieldDefinition.Value.ToString() + " "
                    + GetFieldDefinitionDisplayUnit( fdcGVFNormalDepth.FieldDefinition );
                string gvfCriticalDepthValue = fdcGVFCriticalDepth.FieldDefinition.FormLabel + " "
                    + fdcGVFCriticalDepth.FieldDefinition.Value.ToString() + " "
                    + GetFieldDefinitionDisplayUnit( fdcGVFCriticalDepth.FieldDefinition );
                string gvfChannelSlopeValue = fdcGVFChannelSlope.FieldDefinition.FormLabel + " "
                    + fdcGVFChannelSlope.FieldDefinition.Value.ToString() + " "
                    + GetFieldDefinitionDisplayUnit( fdcGVFChannelSlope.FieldDefinition );
                string gvfCriticalSlopeValue = fdcGVFCriticalSlope.FieldDefinition.FormLabel + " "
                    + fdcGVFCriticalSlope.FieldDefinition.Value.ToString() + " "
                    + GetFieldDefinitionDisplayUnit( fdcGVFCriticalSlope.FieldDefinition );

                // Puts the four GVF inputs first, then a blank line from the doubled NewLine, then
                // the ten GVF results. The last line has no trailing newline, so the caller
                // supplies the separators that follow.
                return downstreamDepthValue + NewLine
                    + upstreamDepthValue + NewLine
                    + lengthValue + NewLine
                    + numberOfStepsValue + NewLine + NewLine
                    + profileDescriptionValue + NewLine
                    + profileHeadlossValue + NewLine
                    + averageEndDepthOverRiseValue + NewLine
                    + normalDepthOverRiseValue + NewLine
                    + downstreamVelocityValue + NewLine
                    + upstreamVelocityValue + NewLine
                    + gvfNormalDepthValue + NewLine
                    + gvfCriticalDepthValue + NewLine
                    + gvfChannelSlopeValue + NewLine
                    + gvfCriticalSlopeValue;
            }
        }
        
		/// <summary>
		/// Holds the uniform-flow inputs, at the left of the Uniform Flow tab.
		/// </summary>
		private Panel panel2;
        /// <summary>
        /// The input and result fields below are bound by name in InitializeBindings. Until then
        /// their FieldDefinition is null, as the designer code leaves it.
        /// </summary>
        private FieldDefinitionControl fdcDischarge;
        private FieldDefinitionControl fdcBottomWidth;
		private FieldDefinitionControl fdcDepth;
		/// <summary>
		/// Bound to RoughnessHeight or to RoughnessCoefficient depending on the friction method, so
		/// its label and value change when the user switches methods.
		/// </summary>
		private FieldDefinitionControl fdcRoughness;
		private FieldDefinitionControl fdcSlope;
		/// <summary>
		/// Hidden by default and shown only for the two Darcy-Weisbach friction methods. The same
		/// applies to fdcFrictionFactor and fdcReynoldsNumber.
		/// </summary>
		private FieldDefinitionControl fdcKinematicViscosity;
		/// <summary>
		/// Holds the uniform-flow results. It sits at the same location as panel4, but on the other
		/// tab.
		/// </summary>
		private Panel panel1;
		private FieldDefinitionControl fdcFlowType;
		private FieldDefinitionControl fdcFroudeNumber;
		private FieldDefinitionControl fdcSpecificEnergy;
		private FieldDefinitionControl fdcVelocityHead;
		private FieldDefinitionControl fdcVelocity;
		private FieldDefinitionControl fdcCriticalSlope;
		private FieldDefinitionControl fdcCriticalDepth;
		private FieldDefinitionControl fdcTopWidth;
		private FieldDefinitionControl fdcWettedPerimeter;
		private FieldDefinitionControl fdcFlowArea;
		private FieldDefinitionControl fdcFrictionFactor;
		private FieldDefinitionControl fdcReynoldsNumber;
	    private FieldDefinitionControl fdcHeight;
		/// <summary>
		/// Holds the GVF results on the Gradually Varied Flow tab.
		/// </summary>
		private Panel panel4;
		private FieldDefinitionControl fdcProfileDescription;
		private FieldDefinitionControl fdcUpstreamVelocity;
		private FieldDefinitionControl fdcNormalDepthOverRise;
		private FieldDefinitionControl fdcAverageEndDepthOverRise;
		private FieldDefinitionControl fdcProfileHeadloss;
        private FieldDefinitionControl fdcDownstreamVelocity;
		/// <summary>
		/// Holds the four GVF inputs: downstream depth, upstream depth, length and number of steps.
		/// </summary>
		private Panel panel3;
        private FieldDefinitionControl fdcLength;
        private FieldDefinitionControl fdcNumberOfSteps;
		private FieldDefinitionControl fdcUpstreamDepth;
        private FieldDefinitionControl fdcDownstreamDepth;
		/// <summary>
		/// Disposed in Dispose only when it is non-null.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private FieldDefinitionControl fdcPercentFull;
        private FieldDefinitionControl fdcDischargeFull;
        private FieldDefinitionControl fdcSlopeFull;
        /// <summary>
        /// Tab indexes are fixed by the order the designer adds the pages: 0 is Uniform Flow, 1 is
        /// Gradually Varied Flow and 2 is Messages. HandleSolveWorksheet and the tab-change handler
        /// both depend on these indexes.
        /// </summary>
        private TabControl tabControlExtWorksheet;
        private TabPage tabPageExtUF;
        private TabPage tabPageExtGVF;
        private TabPage tabPageExtMessages;
        private WorksheetMessagesControl worksheetMessagesControl;
        private FieldDefinitionControl fdcGVFCriticalDepth;
        private FieldDefinitionControl fdcGVFNormalDepth;
        private FieldDefinitionControl fdcGVFCriticalSlope;
        private FieldDefinitionControl fdcSolveFor;
        private FieldDefinitionControl fdcFrictionMethod;
        private FieldDefinitionControl fdcGVFBackwater;
        private SolveButtonControl solveButtonControl;
        private SolveButtonControl solveGVFButtonControl;
        private FieldDefinitionControl fdcHydraulicRadius;
        private FieldDefinitionControl fdcGVFChannelSlope;

        /// <summary>
        /// Creates the controls before anything else, because the element id read below and
        /// InitializeIcons both depend on state that is ready only after construction.
        /// </summary>
        public BoxSectionWorksheetForm( SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel )
            : base( amodel, aIdentifier, nodeModel )
		{
			InitializeComponent();

            // Copies the edited element's id into the base-class field m_ElementID.
            m_ElementID = BoxElementEditorModel.ElementId;
			InitializeIcons();

		    // CheckAvailableFeatureTypes in HandleSolveWorksheet checks this feature type before
		    // each solve.
		    FeatureType = OtherCompanyNameFeatureType.Pipes;
		}

        /// <summary>
        /// Parameterless constructor that skips InitializeComponent, so every control field stays
        /// null on an instance built this way.
        /// </summary>
        public BoxSectionWorksheetForm() {}
        
        /// <summary>
        /// Copies one text block to the clipboard: uniform-flow inputs, a blank line, uniform-flow
        /// results, a blank line, the GVF block, two blank lines, and then the messages and notes.
        /// Each uniform block ends with its own newline, so the extra sNewLine between blocks is
        /// what makes the blank line.
        /// </summary>
        public override void CopyWorksheetData()
        {
            string sNewLine = NewLine;

            // Create Uniform Flow clipboard output
            String roughnessValue = fdcRoughness.FieldDefinition.FormLabel + " "
                + fdcRoughness.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcRoughness.FieldDefinition );
            String slopeValue = fdcSlope.FieldDefinition.FormLabel + " "
                + fdcSlope.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcSlope.FieldDefinition );
            String normalDepthValue = fdcDepth.FieldDefinition.FormLabel + " "
                + fdcDepth.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcDepth.FieldDefinition );
            String heightValue = fdcHeight.FieldDefinition.FormLabel + " "
                + fdcHeight.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcHeight.FieldDefinition );
            String bottomWidthValue = fdcBottomWidth.FieldDefinition.FormLabel + " "
                + fdcBottomWidth.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcBottomWidth.FieldDefinition );
            String flowValue = fdcDischarge.FieldDefinition.FormLabel + " "
                + fdcDischarge.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcDischarge.FieldDefinition );
            String viscocityValue = fdcKinematicViscosity.FieldDefinition.FormLabel + " "
                + fdcKinematicViscosity.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcKinematicViscosity.FieldDefinition );
            String areaValue = fdcFlowArea.FieldDefinition.FormLabel + " "
                + fdcFlowArea.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcFlowArea.FieldDefinition );
            String wettedPerimeterValue = fdcWettedPerimeter.FieldDefinition.FormLabel + " "
                + fdcWettedPerimeter.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcWettedPerimeter.FieldDefinition );
            String hydraulicRadiusValue = fdcHydraulicRadius.FieldDefinition.FormLabel + " "
                + fdcHydraulicRadius.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcHydraulicRadius.FieldDefinition );
            String topWidthValue = fdcTopWidth.FieldDefinition.FormLabel + " "
                + fdcTopWidth.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcTopWidth.FieldDefinition );
            String criticalDepthValue = fdcCriticalDepth.FieldDefinition.FormLabel + " "
                + fdcCriticalDepth.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcCriticalDepth.FieldDefinition );
            String percentFullValue = fdcPercentFull.FieldDefinition.FormLabel + " "
                + fdcPercentFull.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcPercentFull.FieldDefinition );
            String criticalSlopeValue = fdcCriticalSlope.FieldDefinition.FormLabel + " "
                + fdcCriticalSlope.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcCriticalSlope.FieldDefinition );
            String velocityValue = fdcVelocity.FieldDefinition.FormLabel + " "
                + fdcVelocity.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcVelocity.FieldDefinition );
            String velocityHeadValue = fdcVelocityHead.FieldDefinition.FormLabel + " "
                + fdcVelocityHead.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcVelocityHead.FieldDefinition );
            String specificEnergyValue = fdcSpecificEnergy.FieldDefinition.FormLabel + " "
                + fdcSpecificEnergy.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcSpecificEnergy.FieldDefinition );
            String froudeNumberValue = fdcFroudeNumber.FieldDefinition.FormLabel + " "
                + fdcFroudeNumber.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcFroudeNumber.FieldDefinition );
            String dischargeFullValue = fdcDischargeFull.FieldDefinition.FormLabel + " "
                + fdcDischargeFull.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcDischargeFull.FieldDefinition );
            String slopeFullValue = fdcSlopeFull.FieldDefinition.FormLabel + " "
                + fdcSlopeFull.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcSlopeFull.FieldDefinition );
            String flowTypeValue = fdcFlowType.FieldDefinition.FormLabel + " "
                + fdcFlowType.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcFlowType.FieldDefinition );
            String frictionFactorValue = fdcFrictionFactor.FieldDefinition.FormLabel + " "
                + fdcFrictionFactor.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcFrictionFactor.FieldDefinition );
            String reynoldsNumberValue = fdcReynoldsNumber.FieldDefinition.FormLabel + " "
                + fdcReynoldsNumber.FieldDefinition.Value.ToString() + " "
                + GetFieldDefinitionDisplayUnit( fdcReynoldsNumber.FieldDefinition );
            // Messages and notes carry a label and a value but no unit.
            String messagesValue = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " "
                + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
            String notesValue = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " "
                + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

            // Reads the friction method from the current element, not from the control. The result
            // decides which Darcy-Weisbach lines are appended below.
            SelectedFrictionMethod frictionMethod = BoxElementEditorModel.CurrentElement.SelectedFrictionMethod;

            // The roughness label and value come from whichever field fdcRoughness is bound to at
            // the time, either roughness height or roughness coefficient.
            String uniformFlowData = roughnessValue + sNewLine
                + slopeValue + sNewLine
                + normalDepthValue + sNewLine
                + heightValue + sNewLine
                + bottomWidthValue + sNewLine
                + flowValue + sNewLine;

            String outputFlowValue = areaValue + sNewLine
                + wettedPerimeterValue + sNewLine
                + hydraulicRadiusValue + sNewLine
                + topWidthValue + sNewLine
                + criticalDepthValue + sNewLine
                + percentFullValue + sNewLine
                + criticalSlopeValue + sNewLine
                + velocityValue + sNewLine
                + velocityHeadValue + sNewLine
                + specificEnergyValue + sNewLine
                + froudeNumberValue + sNewLine
                + dischargeFullValue + sNewLine
                + slopeFullValue + sNewLine
                + flowTypeValue + sNewLine;

            // For either Darcy-Weisbach method, the viscosity line goes at the end of the inputs,
            // and friction factor and Reynolds number go at the end of the results. For any other
            // method these three lines are left out. This matches the controls that
            // InitializeBindings and HandleFrictionMethodSet show.
            if ( frictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain ||
                frictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite )
            {
                uniformFlowData += viscocityValue + sNewLine;
                outputFlowValue += frictionFactorValue + sNewLine;
                outputFlowValue += reynoldsNumberValue + sNewLine;
            }

            // Send Uniform Flow and GVF Profile Clipboard data along with Uniform Flow Messages and Notes to Clipboard
            Clipboard.SetDataObject( uniformFlowData + sNewLine + outputFlowValue + sNewLine + GVFClipboardData + sNewLine + sNewLine + messagesValue + sNewLine + notesValue );
        }

        /// <summary>
        /// Solves first and returns without opening anything if the solve fails. It then opens the
        /// rating-curve setup dialog on a temporary editor model, so the setup works on a separate
        /// model built from this worksheet's element.
        /// </summary>
        public override void OpenRatingCurveSetupForm()
        {
            if( HandleSolveWorksheet() == false )
            {
                return;
            }

            ArrayList requiredNonResultFieldIDs = new ArrayList();

            // Chooses the field ids that must appear in the rating curve but are not its result,
            // based on the solve-for value. For example, solving for NormalDepth requires Depth
            // and CriticalSlope. Solving for ChannelSlope or Height requires that field plus
            // Depth. Any other solve-for value requires only itself.
            if( BoxElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.NormalDepth )
            {
                requiredNonResultFieldIDs.Add( (int)WorksheetSolveFor.Depth );
                requiredNonResultFieldIDs.Add( (int)WorksheetSolveFor.CriticalSlope );
            }
            else if( BoxElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.ChannelSlope )
            {
                requiredNonResultFieldIDs.Add( (int)WorksheetSolveFor.ChannelSlope );
                requiredNonResultFieldIDs.Add( (int)WorksheetSolveFor.Depth );
            }
            else if( BoxElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.Height )
            {
                requiredNonResultFieldIDs.Add( (int)WorksheetSolveFor.Height );
                requiredNonResultFieldIDs.Add( (int)WorksheetSolveFor.Depth );
            }
            else
            {
                // WorksheetSolveFor values double as field ids here, through the int cast.
                requiredNonResultFieldIDs.Add( (int)BoxElementEditorModel.CurrentElement.WorksheetSolveFor );
            }

            // create a temporary pipe and populate it with data from this pipe
            ArrayList frictionDataCollection = new ArrayList();
            // A positional list: friction method, roughness coefficient, slope, depth, height,
            // bottom width, discharge and viscosity. The rating-table version has the same order
            // but no leading friction method.
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.SelectedFrictionMethod );
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.RoughnessCoefficient );
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.ChannelSlope );
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.Depth );
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.Height );
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.BottomWidth );
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.Discharge );
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.KinematicViscosity );

            // The temporary model gets its own new RatingCurveElementManager. It then gets a curve
            // editor model built from its own presentation manager, event channel and undo
            // manager, with this worksheet's solve-for value and friction method.
            BoxElementEditorModel tempBoxElementEditorModel =
                (BoxElementEditorModel)BoxElementEditorModel.NewElementEditorModel();
            tempBoxElementEditorModel.BoxRatingCurveElementManager = new RatingCurveElementManager();
            tempBoxElementEditorModel.RatingCurveEditorModel =
                new BoxRatingCurveElementEditorModel( tempBoxElementEditorModel, requiredNonResultFieldIDs,
                    tempBoxElementEditorModel.GetRatingElementSelectableFieldIDs(), "BoxRatingCurveElementEditorModel",
                    0, tempBoxElementEditorModel.BoxRatingCurveElementManager,
                    tempBoxElementEditorModel.NumericPresentationManager,
                    tempBoxElementEditorModel.EventChannel, tempBoxElementEditorModel.UndoManager,
                    BoxElementEditorModel.CurrentElement.WorksheetSolveFor,
                    BoxElementEditorModel.CurrentElement.SelectedFrictionMethod );
            // Copies the position and the element's rating-curve setup collection into the
            // temporary model before the dialog opens.
            tempBoxElementEditorModel.Position = BoxElementEditorModel.Position;
            tempBoxElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(
                BoxElementEditorModel.CurrentElement.RatingCurveSetupCollection );

            RatingCurveSetupForm frm = new RatingCurveSetupForm( m_formModel.NewFlowMasterFormModel(),
                tempBoxElementEditorModel, frictionDataCollection, MdiParent, ProjectExplorerTreeNodeModel );
            // Modal dialog owned by this form, so this call blocks until the dialog is closed.
            frm.ShowDialog( this );
        }

        /// <summary>
        /// Works like OpenRatingCurveSetupForm. The differences are that no required-field list is
        /// built, the friction data has seven entries without the friction method, and the table
        /// editor model receives the selectable ids of the worksheet's own editor model.
        /// </summary>
        public override void OpenRatingTableSetupForm()
        {
            if( HandleSolveWorksheet() == false )
            {
                return;
            }

            // create a temporary pipe and populate it with data from this pipe
            ArrayList frictionDataCollection = new ArrayList();
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.RoughnessCoefficient );
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.ChannelSlope );
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.Depth );
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.Height );
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.BottomWidth );
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.Discharge );
            frictionDataCollection.Add( BoxElementEditorModel.CurrentElement.KinematicViscosity );

            BoxElementEditorModel tempBoxElementEditorModel =
                (BoxElementEditorModel)BoxElementEditorModel.NewElementEditorModel();
            tempBoxElementEditorModel.RatingTableElementEditorModel = new BoxRatingTableElementEditorModel(
                    BoxElementEditorModel.GetRatingElementSelectableFieldIDs(), "BoxRatingTableElementEditorModel",
                    0,
                    BoxElementEditorModel.CurrentElement.WorksheetSolveFor, tempBoxElementEditorModel );
            tempBoxElementEditorModel.Position = BoxElementEditorModel.Position;
            tempBoxElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(
                BoxElementEditorModel.CurrentElement.RatingTableSetupCollection );

            RatingTableSetupForm frm = new RatingTableSetupForm( m_formModel.NewFlowMasterFormModel(),
                tempBoxElementEditorModel, frictionDataCollection, MdiParent, ProjectExplorerTreeNodeModel );
            frm.ShowDialog( this );
        }

        /// <summary>
        /// Disposes the designer container when disposing is true, then always passes disposing on
        /// to the base.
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
        /// Initializes both solve buttons before the base class does its own visual setup.
        /// </summary>
        protected override void InitializeVisually()
        {
            solveButtonControl.LazyInitializeVisually();
            solveGVFButtonControl.LazyInitializeVisually();
            base.InitializeVisually();
        }

        /// <summary>
        /// Binds each control to the model's field definition by exact name, so a name that doesn't
        /// match a model field leaves that control unbound. The wait cursor covers the whole
        /// binding run and is reset before the combo widths are set.
        /// </summary>
        protected override void InitializeBindings()
        {
            // Processes pending window messages before the wait cursor is set and the bindings
            // start.
            System.Windows.Forms.Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;

            // Initialize forms field definition controls
            fdcSolveFor.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "WorksheetSolveFor" );
            fdcFrictionMethod.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "SelectedFrictionMethod"
                );
            fdcRoughness.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "RoughnessCoefficient" );
            fdcSlope.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "ChannelSlope" );
            // The depth control is bound to NormalDepth, not to a field named Depth.
            fdcDepth.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "NormalDepth" );
            fdcHeight.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "Height" );
            fdcBottomWidth.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "BottomWidth" );
            fdcDischarge.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "Discharge" );
            fdcFlowArea.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "FlowArea" );
            fdcWettedPerimeter.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "WettedPerimeter" );
            fdcHydraulicRadius.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "HydraulicRadius" );
            fdcTopWidth.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "TopWidth" );
            fdcCriticalDepth.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "CriticalDepth" );
            fdcPercentFull.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "PercentFull" );
            fdcCriticalSlope.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "CriticalSlope" );
            fdcVelocity.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "Velocity" );
            fdcVelocityHead.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "VelocityHead" );
            fdcSpecificEnergy.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "SpecificEnergy" );
            fdcFroudeNumber.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "FroudeNumber" );
            fdcDischargeFull.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "DischargeFull" );
            fdcSlopeFull.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "SlopeFull" );
            fdcFlowType.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "FlowType" );
            fdcKinematicViscosity.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "KinematicViscosity" );
            fdcFrictionFactor.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "FrictionFactor" );
            fdcReynoldsNumber.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "ReynoldsNumber" );
			
            // GVF
            fdcGVFBackwater.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "SelectedGVFBackwater" );
            fdcDownstreamDepth.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "DownstreamDepth" );
            fdcUpstreamDepth.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "UpstreamDepth" );
            fdcLength.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "Length" );
            fdcNumberOfSteps.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "NumberOfSteps" );
            fdcProfileDescription.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "ProfileDescription" );
            fdcProfileHeadloss.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "ProfileHeadloss" );
            fdcAverageEndDepthOverRise.FieldDefinition =
                BoxElementEditorModel.FieldDefinitionNamed( "AverageEndDepthOverRise" );
            fdcNormalDepthOverRise.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "NormalDepthOverRise" );
            fdcDownstreamVelocity.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "DownstreamVelocity" );
            fdcUpstreamVelocity.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "UpstreamVelocity" );
            fdcGVFNormalDepth.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "GVFNormalDepth" );
            fdcGVFCriticalDepth.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "GVFCriticalDepth" );
            fdcGVFChannelSlope.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "GVFChannelSlope" );
            fdcGVFCriticalSlope.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "GVFCriticalSlope" );

            // setup roughness and viscocity controls
            if( (SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value ==
                SelectedFrictionMethod.DarcyWeisbachSwameeJain
                ||
                (SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value ==
                SelectedFrictionMethod.DarcyWeisbachColebrookWhite )
            {
                fdcRoughness.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "RoughnessHeight" );
                fdcKinematicViscosity.Visible = true;
                fdcFrictionFactor.Visible = true;
                fdcReynoldsNumber.Visible = true;
            }
            else
            {
                fdcRoughness.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "RoughnessCoefficient" );
                fdcKinematicViscosity.Visible = false;
                fdcFrictionFactor.Visible = false;
                fdcReynoldsNumber.Visible = false;
            }

            // Initialize messages and noted controls
            worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition =
                BoxElementEditorModel.FieldDefinitionNamed( "Notes" );
            worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition =
                BoxElementEditorModel.FieldDefinitionNamed( "Messages" );

            Cursor.Current = Cursors.Default;
            // for more width
            ( (ComboBox)fdcSolveFor.ActiveInputControl ).Width = 175;
            ( (ComboBox)fdcFrictionMethod.ActiveInputControl ).Width = 175;
            ( (ComboBox)fdcGVFBackwater.ActiveInputControl ).Width = 175;
        }

        /// <summary>
        /// Reloads every bound control from its field definition. HandleSolveWorksheet calls it
        /// with null arguments after each solve attempt, and the arguments are not used.
        /// </summary>
        protected override void RefreshBoundControls( object aoSender, EventArgs aea )
        {
            // An exception from any of the three selector refreshes is caught and dropped, so the
            // remaining controls still refresh.
            try
            {
                fdcSolveFor.RefreshControls();
            }
            catch
            {
            }

            try
            {
                fdcFrictionMethod.RefreshControls();
            }
            catch
            {
            }

            try
            {
                fdcGVFBackwater.RefreshControls();
            }
            catch
            {
            }

            // These refreshes have no guard, so an exception from any one stops the refreshes
            // after it and passes to the caller.
            fdcRoughness.RefreshControls();
            fdcSlope.RefreshControls();
            fdcDepth.RefreshControls();
            fdcHeight.RefreshControls();
            fdcBottomWidth.RefreshControls();
            fdcDischarge.RefreshControls();
            fdcFlowArea.RefreshControls();
            fdcWettedPerimeter.RefreshControls();
            fdcHydraulicRadius.RefreshControls();
            fdcTopWidth.RefreshControls();
            fdcCriticalDepth.RefreshControls();
            fdcPercentFull.RefreshControls();
            fdcCriticalSlope.RefreshControls();
            fdcVelocity.RefreshControls();
            fdcVelocityHead.RefreshControls();
            fdcSpecificEnergy.RefreshControls();
            fdcFroudeNumber.RefreshControls();
            fdcDischargeFull.RefreshControls();
            fdcSlopeFull.RefreshControls();
            fdcFlowType.RefreshControls();
            fdcKinematicViscosity.RefreshControls();
            fdcFrictionFactor.RefreshControls();
            fdcReynoldsNumber.RefreshControls();
            fdcDownstreamDepth.RefreshControls();
            fdcUpstreamDepth.RefreshControls();
            fdcLength.RefreshControls();
            fdcNumberOfSteps.RefreshControls();
            fdcProfileDescription.RefreshControls();
            fdcProfileHeadloss.RefreshControls();
            fdcAverageEndDepthOverRise.RefreshControls();
            fdcNormalDepthOverRise.RefreshControls();
            fdcDownstreamVelocity.RefreshControls();
            fdcUpstreamVelocity.RefreshControls();
            fdcGVFNormalDepth.RefreshControls();
            fdcGVFCriticalDepth.RefreshControls();
            fdcGVFChannelSlope.RefreshControls();
            fdcGVFCriticalSlope.RefreshControls();
            worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
            worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
        }

        /// <summary>
        /// Opens a GVF profile drawing in a non-modal MDI child window. It does not solve first.
        /// The drawing uses a new editor model built from the current model's name, type, managers,
        /// project and application model, with the same position.
        /// </summary>
        public override void OpenGVFProfileForm()
        {
            BoxElementEditorModel tempBoxElementEditorModel = new BoxElementEditorModel( BoxElementEditorModel.Name,
                BoxElementEditorModel.ElementTypeID,
                BoxElementEditorModel.ElementManager,
                BoxElementEditorModel.NumericPresentationManager,
                BoxElementEditorModel.EventChannel,
                BoxElementEditorModel.UndoManager,
                BoxElementEditorModel.FlowMasterProject,
                BoxElementEditorModel.ApplicationModel );
            tempBoxElementEditorModel.Position = BoxElementEditorModel.Position;

            IDrawing drawingTemp = new BoxGVFProfile( tempBoxElementEditorModel );
            drawingTemp.SetDrawingPane( 20, 150, 20, 150, 400, 400 );

            GVFProfileForm frm = new GVFProfileForm( m_formModel.NewFlowMasterFormModel(), drawingTemp, ProjectExplorerTreeNodeModel );
            frm.MdiParent = MdiParent;
            frm.Show();
        }

        /// <summary>
        /// Opens the profile-points chart only after a successful solve. The chart model's table is
        /// filled from the element's GVF station collection before the form is built. An exception
        /// in this step is caught, and then no form opens and nothing is reported.
        /// </summary>
        public override void OpenGVFProfilePointsForm()
        {
            if( HandleSolveWorksheet() )
            {
                try
                {
                    BoxWorksheetElement What = BoxElementEditorModel.CurrentElement;
                    ArrayList profilePointsAL = What.ProfilePoints;
                    BoxElementEditorModel.GVFProfileChartEditorModel.PopulateTable(
                        What.GVFProfileStationCollection );
                    GVFProfileChartForm frm = new GVFProfileChartForm( m_formModel.NewFlowMasterFormModel(),BoxElementEditorModel,
                        BoxElementEditorModel.GVFProfileChartEditorModel, ProjectExplorerTreeNodeModel );
                    frm.MdiParent = MdiParent;
                    frm.Show();
                }
                catch( Exception )
                {
                }
            }
        }

        /// <summary>
        /// Subscribes to value changes of the friction method field so the roughness binding
        /// follows the user's choice. DisposeEvents must remove the same handler from the same
        /// field definition.
        /// </summary>
        protected override void InitializeEvents()
        {
            ( (DomainFieldDefinition)BoxElementEditorModel.FieldDefinitionNamed( "SelectedFrictionMethod" ) ).ValueSet += HandleFrictionMethodSet;

            base.InitializeEvents();
        }

        /// <summary>
        /// Unsubscribes the handler added in InitializeEvents before the base class removes its own
        /// handlers.
        /// </summary>
        protected override void DisposeEvents()
        {
            ( (DomainFieldDefinition)BoxElementEditorModel.FieldDefinitionNamed( "SelectedFrictionMethod" ) ).ValueSet -= HandleFrictionMethodSet;

            base.DisposeEvents();
        }

        /// <summary>
        /// Returns true when the worksheet counts as solved. If the registration check or the
        /// feature-type check fails, it returns false early and leaves the status bar and the
        /// controls unchanged. In every other case it updates the status bar and refreshes all
        /// controls before it returns.
        /// </summary>
        protected override bool HandleSolveWorksheet()
        {
            if( IsRegistrationValid() == false )
            {
                return false;
            }

            if( CheckAvailableFeatureTypes( FeatureType, IsOtherCompany ) == false )
            {
                return false;
            }

            // Set to true only after Solve returns, or in the catch block for the tolerated
            // GVF-input errors.
            bool isCalculationSuccessful = false;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                BoxElementEditorModel.Solve();
                // Shows the empty-messages icon on the Messages tab only when the solved element's
                // messages equal the empty string. Any other value shows the plain messages icon.
                if ( ( (FlowMasterFormModel)FormModel ).ElementEditorModel.CurrentElement.CalculationMessages == "" )
                    tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTabEmpty;
                else
                    tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTab;
                isCalculationSuccessful = true;
            }
            catch( Exception ex )
            {
                // On the Uniform Flow tab, an exception whose type name is one of the four
                // GVF-input names counts as success. For example, an InvalidLengthException on tab
                // 0 ends with "Calculation Successful." and the success icon. On the GVF tab, the
                // same exception leaves its message and the error icon.
                if( tabControlExtWorksheet.SelectedIndex == 0 )
                {
                    switch( ex.GetType().Name )
                    {
                        case "InvalidDownstreamDepthException":
                        case "InvalidUpstreamDepthException":
                        case "InvalidLengthException":
                        case "InvalidNumberOfStepsException":
                            isCalculationSuccessful = true;
                            break;
                    }
                }
                // This text is overwritten by "Calculation Successful." below when the exception
                // was one of the tolerated GVF-input errors.
                if( ex is System.ArgumentOutOfRangeException )
                    statusBarAdvPanelWorksheet.Text = "Model not converging.";
                else
                    statusBarAdvPanelWorksheet.Text = ex.Message;
            }
            finally
            {
                // Restores the default cursor whether or not Solve threw.
                Cursor.Current = Cursors.Default;
            }

            if( isCalculationSuccessful )
            {
                statusBarAdvPanelWorksheet.Image =
                    ( (Icon)GraphicResourceManager.Current[ "success" ] ).ToBitmap();
                statusBarAdvPanelWorksheet.Text = "Calculation Successful.";
            }
            else
            {
                statusBarAdvPanelWorksheet.Image = ( (Icon)GraphicResourceManager.Current[ "error" ] ).ToBitmap();
            }

            // Refreshes the controls after both success and failure, so the controls show the
            // model's state after the solve attempt.
            RefreshBoundControls( null, null );

            return isCalculationSuccessful;
        }

        /// <summary>
        /// Sets the window icon and the tab image list, and starts the Messages tab on its empty
        /// icon until a solve sets it.
        /// </summary>
        private void InitializeIcons()
        {
            Icon = (Icon)GraphicResourceManager.Current[ "worksheetbox" ];

            tabControlExtWorksheet.ImageList = ToolbarMenuImages.Images;
            tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTabEmpty;
        }

        /// <summary>
        /// Selecting tab 0 or tab 1 solves at once so that tab shows current results. Selecting tab
        /// 2, the Messages tab, does not solve.
        /// </summary>
        private void tabControlExtWorksheet_SelectedIndexChanged( object sender, EventArgs e )
        {
            // Don't force solve and calculation on Messages tab
            if( tabControlExtWorksheet.SelectedIndex != 2 )
            {
                HandleSolveWorksheet();
            }
        }

        /// <summary>
        /// Runs on each ValueSet of the friction method field. It switches fdcRoughness between
        /// RoughnessHeight for the Darcy-Weisbach methods and RoughnessCoefficient for the others,
        /// and shows or hides the three Darcy-Weisbach controls. It then passes the event to the
        /// base HandleValueSet. It needs fdcFrictionMethod to be bound already.
        /// </summary>
        private void HandleFrictionMethodSet( object sender, EventArgs e )
        {
            // setup roughness and viscocity controls
            if( (SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value ==
                SelectedFrictionMethod.DarcyWeisbachSwameeJain
                ||
                (SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value ==
                SelectedFrictionMethod.DarcyWeisbachColebrookWhite )
            {
                fdcRoughness.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "RoughnessHeight" );
                fdcKinematicViscosity.Visible = true;
                fdcFrictionFactor.Visible = true;
                fdcReynoldsNumber.Visible = true;
            }
            else
            {
                fdcRoughness.FieldDefinition = BoxElementEditorModel.FieldDefinitionNamed( "RoughnessCoefficient" );
                fdcKinematicViscosity.Visible = false;
                fdcFrictionFactor.Visible = false;
                fdcReynoldsNumber.Visible = false;
            }

            HandleValueSet( sender, e );
        }
        /// <summary>
        /// Handler for fdcFlowType.Load, wired in InitializeComponent. It has no body.
        /// </summary>
        private void fdcFlowType_Load( object sender , EventArgs e )
        {

        }

        private void PopulateComboBoxGVFBackwater()
        {
        }

        #region Windows Form Designer generated code

        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel2 = new System.Windows.Forms.Panel();
            this.fdcHeight = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcBottomWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcRoughness = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcKinematicViscosity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.fdcHydraulicRadius = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSlopeFull = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDischargeFull = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcPercentFull = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFlowType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFroudeNumber = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSpecificEnergy = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcVelocityHead = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcCriticalSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcCriticalDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcTopWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcWettedPerimeter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFrictionFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcReynoldsNumber = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panel4 = new System.Windows.Forms.Panel();
            this.fdcGVFCriticalSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGVFChannelSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcProfileDescription = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcUpstreamVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcNormalDepthOverRise = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcAverageEndDepthOverRise = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcProfileHeadloss = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGVFCriticalDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGVFNormalDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDownstreamVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.fdcLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcNumberOfSteps = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcUpstreamDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDownstreamDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
            this.tabPageExtUF = new System.Windows.Forms.TabPage();
            this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
            this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFrictionMethod = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageExtGVF = new System.Windows.Forms.TabPage();
            this.solveGVFButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
            this.fdcGVFBackwater = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageExtMessages = new System.Windows.Forms.TabPage();
            this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabControlExtWorksheet.SuspendLayout();
            this.tabPageExtUF.SuspendLayout();
            this.tabPageExtGVF.SuspendLayout();
            this.tabPageExtMessages.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBarAdvWorksheet
            // 
            this.statusBarAdvWorksheet.DockPadding.All = 3;
            this.statusBarAdvWorksheet.Location = new System.Drawing.Point( 0 , 482 );
            this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
            this.helpProviderSyrofenForm.SetShowHelp( this.statusBarAdvWorksheet , false );
            this.statusBarAdvWorksheet.Size = new System.Drawing.Size( 698 , 22 );
            // 
            // statusBarAdvPanelWorksheet
            // 
            this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add( this.fdcHeight );
            this.panel2.Controls.Add( this.fdcDischarge );
            this.panel2.Controls.Add( this.fdcBottomWidth );
            this.panel2.Controls.Add( this.fdcDepth );
            this.panel2.Controls.Add( this.fdcRoughness );
            this.panel2.Controls.Add( this.fdcSlope );
            this.panel2.Controls.Add( this.fdcKinematicViscosity );
            this.panel2.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.panel2.Location = new System.Drawing.Point( 0 , 45 );
            this.panel2.Name = "panel2";
            this.helpProviderSyrofenForm.SetShowHelp( this.panel2 , false );
            this.panel2.Size = new System.Drawing.Size( 328 , 400 );
            this.panel2.TabIndex = 4;
            // 
            // fdcHeight
            // 
            this.fdcHeight.FieldDefinition = null;
            this.fdcHeight.FieldDefinitionName = null;
            this.fdcHeight.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcHeight.HighReadOnlyColor = true;
            this.fdcHeight.InputBackColor = System.Drawing.Color.Empty;
            this.fdcHeight.Location = new System.Drawing.Point( 8 , 80 );
            this.fdcHeight.Name = "fdcHeight";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcHeight , false );
            this.fdcHeight.Size = new System.Drawing.Size( 344 , 22 );
            this.fdcHeight.StandardCheckBox = false;
            this.fdcHeight.TabIndex = 3;
            this.fdcHeight.UnitsContextMenu = true;
            // 
            // fdcDischarge
            // 
            this.fdcDischarge.FieldDefinition = null;
            this.fdcDischarge.FieldDefinitionName = null;
            this.fdcDischarge.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcDischarge.HighReadOnlyColor = true;
            this.fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDischarge.Location = new System.Drawing.Point( 8 , 128 );
            this.fdcDischarge.Name = "fdcDischarge";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcDischarge , false );
            this.fdcDischarge.Size = new System.Drawing.Size( 344 , 22 );
            this.fdcDischarge.StandardCheckBox = false;
            this.fdcDischarge.TabIndex = 5;
            this.fdcDischarge.UnitsContextMenu = true;
            // 
            // fdcBottomWidth
            // 
            this.fdcBottomWidth.FieldDefinition = null;
            this.fdcBottomWidth.FieldDefinitionName = null;
            this.fdcBottomWidth.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcBottomWidth.HighReadOnlyColor = true;
            this.fdcBottomWidth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcBottomWidth.Location = new System.Drawing.Point( 8 , 104 );
            this.fdcBottomWidth.Name = "fdcBottomWidth";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcBottomWidth , false );
            this.fdcBottomWidth.Size = new System.Drawing.Size( 344 , 22 );
            this.fdcBottomWidth.StandardCheckBox = false;
            this.fdcBottomWidth.TabIndex = 4;
            this.fdcBottomWidth.UnitsContextMenu = true;
            // 
            // fdcDepth
            // 
            this.fdcDepth.FieldDefinition = null;
            this.fdcDepth.FieldDefinitionName = null;
            this.fdcDepth.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcDepth.HighReadOnlyColor = true;
            this.fdcDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDepth.Location = new System.Drawing.Point( 8 , 56 );
            this.fdcDepth.Name = "fdcDepth";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcDepth , false );
            this.fdcDepth.Size = new System.Drawing.Size( 344 , 22 );
            this.fdcDepth.StandardCheckBox = false;
            this.fdcDepth.TabIndex = 2;
            this.fdcDepth.UnitsContextMenu = true;
            // 
            // fdcRoughness
            // 
            this.fdcRoughness.FieldDefinition = null;
            this.fdcRoughness.FieldDefinitionName = null;
            this.fdcRoughness.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcRoughness.HighReadOnlyColor = true;
            this.fdcRoughness.InputBackColor = System.Drawing.Color.Empty;
            this.fdcRoughness.Location = new System.Drawing.Point( 8 , 8 );
            this.fdcRoughness.Name = "fdcRoughness";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcRoughness , false );
            this.fdcRoughness.Size = new System.Drawing.Size( 344 , 22 );
            this.fdcRoughness.StandardCheckBox = false;
            this.fdcRoughness.TabIndex = 0;
            this.fdcRoughness.UnitsContextMenu = true;
            // 
            // fdcSlope
            // 
            this.fdcSlope.FieldDefinition = null;
            this.fdcSlope.FieldDefinitionName = null;
            this.fdcSlope.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcSlope.HighReadOnlyColor = true;
            this.fdcSlope.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSlope.Location = new System.Drawing.Point( 8 , 32 );
            this.fdcSlope.Name = "fdcSlope";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcSlope , false );
            this.fdcSlope.Size = new System.Drawing.Size( 344 , 22 );
            this.fdcSlope.StandardCheckBox = false;
            this.fdcSlope.TabIndex = 1;
            this.fdcSlope.UnitsContextMenu = true;
            // 
            // fdcKinematicViscosity
            // 
            this.fdcKinematicViscosity.FieldDefinition = null;
            this.fdcKinematicViscosity.FieldDefinitionName = null;
            this.fdcKinematicViscosity.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcKinematicViscosity.HighReadOnlyColor = true;
            this.fdcKinematicViscosity.InputBackColor = System.Drawing.Color.Empty;
            this.fdcKinematicViscosity.Location = new System.Drawing.Point( 8 , 152 );
            this.fdcKinematicViscosity.Name = "fdcKinematicViscosity";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcKinematicViscosity , false );
            this.fdcKinematicViscosity.Size = new System.Drawing.Size( 344 , 22 );
            this.fdcKinematicViscosity.StandardCheckBox = false;
            this.fdcKinematicViscosity.TabIndex = 6;
            this.fdcKinematicViscosity.UnitsContextMenu = true;
            this.fdcKinematicViscosity.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add( this.fdcHydraulicRadius );
            this.panel1.Controls.Add( this.fdcSlopeFull );
            this.panel1.Controls.Add( this.fdcDischargeFull );
            this.panel1.Controls.Add( this.fdcPercentFull );
            this.panel1.Controls.Add( this.fdcFlowType );
            this.panel1.Controls.Add( this.fdcFroudeNumber );
            this.panel1.Controls.Add( this.fdcSpecificEnergy );
            this.panel1.Controls.Add( this.fdcVelocityHead );
            this.panel1.Controls.Add( this.fdcVelocity );
            this.panel1.Controls.Add( this.fdcCriticalSlope );
            this.panel1.Controls.Add( this.fdcCriticalDepth );
            this.panel1.Controls.Add( this.fdcTopWidth );
            this.panel1.Controls.Add( this.fdcWettedPerimeter );
            this.panel1.Controls.Add( this.fdcFlowArea );
            this.panel1.Controls.Add( this.fdcFrictionFactor );
            this.panel1.Controls.Add( this.fdcReynoldsNumber );
            this.panel1.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.panel1.Location = new System.Drawing.Point( 328 , 45 );
            this.panel1.Name = "panel1";
            this.helpProviderSyrofenForm.SetShowHelp( this.panel1 , false );
            this.panel1.Size = new System.Drawing.Size( 360 , 400 );
            this.panel1.TabIndex = 5;
            // 
            // fdcHydraulicRadius
            // 
            this.fdcHydraulicRadius.FieldDefinition = null;
            this.fdcHydraulicRadius.FieldDefinitionName = null;
            this.fdcHydraulicRadius.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcHydraulicRadius.HighReadOnlyColor = false;
            this.fdcHydraulicRadius.InputBackColor = System.Drawing.Color.Empty;
            this.fdcHydraulicRadius.Location = new System.Drawing.Point( 8 , 56 );
            this.fdcHydraulicRadius.Name = "fdcHydraulicRadius";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcHydraulicRadius , false );
            this.fdcHydraulicRadius.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcHydraulicRadius.StandardCheckBox = false;
            this.fdcHydraulicRadius.TabIndex = 15;
            this.fdcHydraulicRadius.TabStop = false;
            this.fdcHydraulicRadius.UnitsContextMenu = true;
            // 
            // fdcSlopeFull
            // 
            this.fdcSlopeFull.FieldDefinition = null;
            this.fdcSlopeFull.FieldDefinitionName = null;
            this.fdcSlopeFull.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcSlopeFull.HighReadOnlyColor = false;
            this.fdcSlopeFull.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSlopeFull.Location = new System.Drawing.Point( 8 , 296 );
            this.fdcSlopeFull.Name = "fdcSlopeFull";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcSlopeFull , false );
            this.fdcSlopeFull.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcSlopeFull.StandardCheckBox = false;
            this.fdcSlopeFull.TabIndex = 11;
            this.fdcSlopeFull.TabStop = false;
            this.fdcSlopeFull.UnitsContextMenu = true;
            // 
            // fdcDischargeFull
            // 
            this.fdcDischargeFull.FieldDefinition = null;
            this.fdcDischargeFull.FieldDefinitionName = null;
            this.fdcDischargeFull.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcDischargeFull.HighReadOnlyColor = false;
            this.fdcDischargeFull.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDischargeFull.Location = new System.Drawing.Point( 8 , 272 );
            this.fdcDischargeFull.Name = "fdcDischargeFull";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcDischargeFull , false );
            this.fdcDischargeFull.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcDischargeFull.StandardCheckBox = false;
            this.fdcDischargeFull.TabIndex = 10;
            this.fdcDischargeFull.TabStop = false;
            this.fdcDischargeFull.UnitsContextMenu = true;
            // 
            // fdcPercentFull
            // 
            this.fdcPercentFull.FieldDefinition = null;
            this.fdcPercentFull.FieldDefinitionName = null;
            this.fdcPercentFull.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcPercentFull.HighReadOnlyColor = false;
            this.fdcPercentFull.InputBackColor = System.Drawing.Color.Empty;
            this.fdcPercentFull.Location = new System.Drawing.Point( 8 , 128 );
            this.fdcPercentFull.Name = "fdcPercentFull";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcPercentFull , false );
            this.fdcPercentFull.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcPercentFull.StandardCheckBox = false;
            this.fdcPercentFull.TabIndex = 4;
            this.fdcPercentFull.TabStop = false;
            this.fdcPercentFull.UnitsContextMenu = true;
            // 
            // fdcFlowType
            // 
            this.fdcFlowType.FieldDefinition = null;
            this.fdcFlowType.FieldDefinitionName = null;
            this.fdcFlowType.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcFlowType.HighReadOnlyColor = false;
            this.fdcFlowType.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFlowType.Location = new System.Drawing.Point( 8 , 320 );
            this.fdcFlowType.Name = "fdcFlowType";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcFlowType , false );
            this.fdcFlowType.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcFlowType.StandardCheckBox = false;
            this.fdcFlowType.TabIndex = 12;
            this.fdcFlowType.TabStop = false;
            this.fdcFlowType.UnitsContextMenu = true;
            this.fdcFlowType.Load += new System.EventHandler( this.fdcFlowType_Load );
            // 
            // fdcFroudeNumber
            // 
            this.fdcFroudeNumber.FieldDefinition = null;
            this.fdcFroudeNumber.FieldDefinitionName = null;
            this.fdcFroudeNumber.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcFroudeNumber.HighReadOnlyColor = false;
            this.fdcFroudeNumber.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFroudeNumber.Location = new System.Drawing.Point( 8 , 248 );
            this.fdcFroudeNumber.Name = "fdcFroudeNumber";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcFroudeNumber , false );
            this.fdcFroudeNumber.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcFroudeNumber.StandardCheckBox = false;
            this.fdcFroudeNumber.TabIndex = 9;
            this.fdcFroudeNumber.TabStop = false;
            this.fdcFroudeNumber.UnitsContextMenu = true;
            // 
            // fdcSpecificEnergy
            // 
            this.fdcSpecificEnergy.FieldDefinition = null;
            this.fdcSpecificEnergy.FieldDefinitionName = null;
            this.fdcSpecificEnergy.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcSpecificEnergy.HighReadOnlyColor = false;
            this.fdcSpecificEnergy.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSpecificEnergy.Location = new System.Drawing.Point( 8 , 224 );
            this.fdcSpecificEnergy.Name = "fdcSpecificEnergy";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcSpecificEnergy , false );
            this.fdcSpecificEnergy.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcSpecificEnergy.StandardCheckBox = false;
            this.fdcSpecificEnergy.TabIndex = 8;
            this.fdcSpecificEnergy.TabStop = false;
            this.fdcSpecificEnergy.UnitsContextMenu = true;
            // 
            // fdcVelocityHead
            // 
            this.fdcVelocityHead.FieldDefinition = null;
            this.fdcVelocityHead.FieldDefinitionName = null;
            this.fdcVelocityHead.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcVelocityHead.HighReadOnlyColor = false;
            this.fdcVelocityHead.InputBackColor = System.Drawing.Color.Empty;
            this.fdcVelocityHead.Location = new System.Drawing.Point( 8 , 200 );
            this.fdcVelocityHead.Name = "fdcVelocityHead";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcVelocityHead , false );
            this.fdcVelocityHead.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcVelocityHead.StandardCheckBox = false;
            this.fdcVelocityHead.TabIndex = 7;
            this.fdcVelocityHead.TabStop = false;
            this.fdcVelocityHead.UnitsContextMenu = true;
            // 
            // fdcVelocity
            // 
            this.fdcVelocity.FieldDefinition = null;
            this.fdcVelocity.FieldDefinitionName = null;
            this.fdcVelocity.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcVelocity.HighReadOnlyColor = false;
            this.fdcVelocity.InputBackColor = System.Drawing.Color.Empty;
            this.fdcVelocity.Location = new System.Drawing.Point( 8 , 176 );
            this.fdcVelocity.Name = "fdcVelocity";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcVelocity , false );
            this.fdcVelocity.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcVelocity.StandardCheckBox = false;
            this.fdcVelocity.TabIndex = 6;
            this.fdcVelocity.TabStop = false;
            this.fdcVelocity.UnitsContextMenu = true;
            // 
            // fdcCriticalSlope
            // 
            this.fdcCriticalSlope.FieldDefinition = null;
            this.fdcCriticalSlope.FieldDefinitionName = null;
            this.fdcCriticalSlope.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcCriticalSlope.HighReadOnlyColor = false;
            this.fdcCriticalSlope.InputBackColor = System.Drawing.Color.Empty;
            this.fdcCriticalSlope.Location = new System.Drawing.Point( 8 , 152 );
            this.fdcCriticalSlope.Name = "fdcCriticalSlope";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcCriticalSlope , false );
            this.fdcCriticalSlope.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcCriticalSlope.StandardCheckBox = false;
            this.fdcCriticalSlope.TabIndex = 5;
            this.fdcCriticalSlope.TabStop = false;
            this.fdcCriticalSlope.UnitsContextMenu = true;
            // 
            // fdcCriticalDepth
            // 
            this.fdcCriticalDepth.FieldDefinition = null;
            this.fdcCriticalDepth.FieldDefinitionName = null;
            this.fdcCriticalDepth.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcCriticalDepth.HighReadOnlyColor = false;
            this.fdcCriticalDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcCriticalDepth.Location = new System.Drawing.Point( 8 , 104 );
            this.fdcCriticalDepth.Name = "fdcCriticalDepth";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcCriticalDepth , false );
            this.fdcCriticalDepth.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcCriticalDepth.StandardCheckBox = false;
            this.fdcCriticalDepth.TabIndex = 3;
            this.fdcCriticalDepth.TabStop = false;
            this.fdcCriticalDepth.UnitsContextMenu = true;
            // 
            // fdcTopWidth
            // 
            this.fdcTopWidth.FieldDefinition = null;
            this.fdcTopWidth.FieldDefinitionName = null;
            this.fdcTopWidth.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcTopWidth.HighReadOnlyColor = false;
            this.fdcTopWidth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcTopWidth.Location = new System.Drawing.Point( 8 , 80 );
            this.fdcTopWidth.Name = "fdcTopWidth";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcTopWidth , false );
            this.fdcTopWidth.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcTopWidth.StandardCheckBox = false;
            this.fdcTopWidth.TabIndex = 2;
            this.fdcTopWidth.TabStop = false;
            this.fdcTopWidth.UnitsContextMenu = true;
            // 
            // fdcWettedPerimeter
            // 
            this.fdcWettedPerimeter.FieldDefinition = null;
            this.fdcWettedPerimeter.FieldDefinitionName = null;
            this.fdcWettedPerimeter.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcWettedPerimeter.HighReadOnlyColor = false;
            this.fdcWettedPerimeter.InputBackColor = System.Drawing.Color.Empty;
            this.fdcWettedPerimeter.Location = new System.Drawing.Point( 8 , 32 );
            this.fdcWettedPerimeter.Name = "fdcWettedPerimeter";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcWettedPerimeter , false );
            this.fdcWettedPerimeter.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcWettedPerimeter.StandardCheckBox = false;
            this.fdcWettedPerimeter.TabIndex = 1;
            this.fdcWettedPerimeter.TabStop = false;
            this.fdcWettedPerimeter.UnitsContextMenu = true;
            // 
            // fdcFlowArea
            // 
            this.fdcFlowArea.FieldDefinition = null;
            this.fdcFlowArea.FieldDefinitionName = null;
            this.fdcFlowArea.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcFlowArea.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcFlowArea.HighReadOnlyColor = false;
            this.fdcFlowArea.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFlowArea.Location = new System.Drawing.Point( 8 , 8 );
            this.fdcFlowArea.Name = "fdcFlowArea";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcFlowArea , false );
            this.fdcFlowArea.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcFlowArea.StandardCheckBox = false;
            this.fdcFlowArea.TabIndex = 0;
            this.fdcFlowArea.TabStop = false;
            this.fdcFlowArea.UnitsContextMenu = true;
            // 
            // fdcFrictionFactor
            // 
            this.fdcFrictionFactor.FieldDefinition = null;
            this.fdcFrictionFactor.FieldDefinitionName = null;
            this.fdcFrictionFactor.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcFrictionFactor.HighReadOnlyColor = false;
            this.fdcFrictionFactor.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFrictionFactor.Location = new System.Drawing.Point( 8 , 344 );
            this.fdcFrictionFactor.Name = "fdcFrictionFactor";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcFrictionFactor , false );
            this.fdcFrictionFactor.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcFrictionFactor.StandardCheckBox = false;
            this.fdcFrictionFactor.TabIndex = 13;
            this.fdcFrictionFactor.TabStop = false;
            this.fdcFrictionFactor.UnitsContextMenu = true;
            this.fdcFrictionFactor.Visible = false;
            // 
            // fdcReynoldsNumber
            // 
            this.fdcReynoldsNumber.FieldDefinition = null;
            this.fdcReynoldsNumber.FieldDefinitionName = null;
            this.fdcReynoldsNumber.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcReynoldsNumber.HighReadOnlyColor = false;
            this.fdcReynoldsNumber.InputBackColor = System.Drawing.Color.Empty;
            this.fdcReynoldsNumber.Location = new System.Drawing.Point( 8 , 368 );
            this.fdcReynoldsNumber.Name = "fdcReynoldsNumber";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcReynoldsNumber , false );
            this.fdcReynoldsNumber.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcReynoldsNumber.StandardCheckBox = false;
            this.fdcReynoldsNumber.TabIndex = 14;
            this.fdcReynoldsNumber.TabStop = false;
            this.fdcReynoldsNumber.UnitsContextMenu = true;
            this.fdcReynoldsNumber.Visible = false;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel4.Controls.Add( this.fdcGVFCriticalSlope );
            this.panel4.Controls.Add( this.fdcGVFChannelSlope );
            this.panel4.Controls.Add( this.fdcProfileDescription );
            this.panel4.Controls.Add( this.fdcUpstreamVelocity );
            this.panel4.Controls.Add( this.fdcNormalDepthOverRise );
            this.panel4.Controls.Add( this.fdcAverageEndDepthOverRise );
            this.panel4.Controls.Add( this.fdcProfileHeadloss );
            this.panel4.Controls.Add( this.fdcGVFCriticalDepth );
            this.panel4.Controls.Add( this.fdcGVFNormalDepth );
            this.panel4.Controls.Add( this.fdcDownstreamVelocity );
            this.panel4.Location = new System.Drawing.Point( 328 , 45 );
            this.panel4.Name = "panel4";
            this.helpProviderSyrofenForm.SetShowHelp( this.panel4 , false );
            this.panel4.Size = new System.Drawing.Size( 360 , 400 );
            this.panel4.TabIndex = 5;
            // 
            // fdcGVFCriticalSlope
            // 
            this.fdcGVFCriticalSlope.FieldDefinition = null;
            this.fdcGVFCriticalSlope.FieldDefinitionName = null;
            this.fdcGVFCriticalSlope.HighReadOnlyColor = false;
            this.fdcGVFCriticalSlope.InputBackColor = System.Drawing.Color.Empty;
            this.fdcGVFCriticalSlope.Location = new System.Drawing.Point( 8 , 224 );
            this.fdcGVFCriticalSlope.Name = "fdcGVFCriticalSlope";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcGVFCriticalSlope , false );
            this.fdcGVFCriticalSlope.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcGVFCriticalSlope.StandardCheckBox = false;
            this.fdcGVFCriticalSlope.TabIndex = 9;
            this.fdcGVFCriticalSlope.TabStop = false;
            this.fdcGVFCriticalSlope.UnitsContextMenu = true;
            // 
            // fdcGVFChannelSlope
            // 
            this.fdcGVFChannelSlope.FieldDefinition = null;
            this.fdcGVFChannelSlope.FieldDefinitionName = null;
            this.fdcGVFChannelSlope.HighReadOnlyColor = false;
            this.fdcGVFChannelSlope.InputBackColor = System.Drawing.Color.Empty;
            this.fdcGVFChannelSlope.Location = new System.Drawing.Point( 8 , 200 );
            this.fdcGVFChannelSlope.Name = "fdcGVFChannelSlope";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcGVFChannelSlope , false );
            this.fdcGVFChannelSlope.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcGVFChannelSlope.StandardCheckBox = false;
            this.fdcGVFChannelSlope.TabIndex = 8;
            this.fdcGVFChannelSlope.TabStop = false;
            this.fdcGVFChannelSlope.UnitsContextMenu = true;
            // 
            // fdcProfileDescription
            // 
            this.fdcProfileDescription.FieldDefinition = null;
            this.fdcProfileDescription.FieldDefinitionName = null;
            this.fdcProfileDescription.HighReadOnlyColor = false;
            this.fdcProfileDescription.InputBackColor = System.Drawing.Color.Empty;
            this.fdcProfileDescription.Location = new System.Drawing.Point( 8 , 8 );
            this.fdcProfileDescription.Name = "fdcProfileDescription";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcProfileDescription , false );
            this.fdcProfileDescription.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcProfileDescription.StandardCheckBox = false;
            this.fdcProfileDescription.TabIndex = 0;
            this.fdcProfileDescription.TabStop = false;
            this.fdcProfileDescription.UnitsContextMenu = true;
            // 
            // fdcUpstreamVelocity
            // 
            this.fdcUpstreamVelocity.FieldDefinition = null;
            this.fdcUpstreamVelocity.FieldDefinitionName = null;
            this.fdcUpstreamVelocity.HighReadOnlyColor = false;
            this.fdcUpstreamVelocity.InputBackColor = System.Drawing.Color.Empty;
            this.fdcUpstreamVelocity.Location = new System.Drawing.Point( 8 , 128 );
            this.fdcUpstreamVelocity.Name = "fdcUpstreamVelocity";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcUpstreamVelocity , false );
            this.fdcUpstreamVelocity.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcUpstreamVelocity.StandardCheckBox = false;
            this.fdcUpstreamVelocity.TabIndex = 5;
            this.fdcUpstreamVelocity.TabStop = false;
            this.fdcUpstreamVelocity.UnitsContextMenu = true;
            // 
            // fdcNormalDepthOverRise
            // 
            this.fdcNormalDepthOverRise.FieldDefinition = null;
            this.fdcNormalDepthOverRise.FieldDefinitionName = null;
            this.fdcNormalDepthOverRise.HighReadOnlyColor = false;
            this.fdcNormalDepthOverRise.InputBackColor = System.Drawing.Color.Empty;
            this.fdcNormalDepthOverRise.Location = new System.Drawing.Point( 8 , 80 );
            this.fdcNormalDepthOverRise.Name = "fdcNormalDepthOverRise";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcNormalDepthOverRise , false );
            this.fdcNormalDepthOverRise.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcNormalDepthOverRise.StandardCheckBox = false;
            this.fdcNormalDepthOverRise.TabIndex = 3;
            this.fdcNormalDepthOverRise.TabStop = false;
            this.fdcNormalDepthOverRise.UnitsContextMenu = true;
            // 
            // fdcAverageEndDepthOverRise
            // 
            this.fdcAverageEndDepthOverRise.FieldDefinition = null;
            this.fdcAverageEndDepthOverRise.FieldDefinitionName = null;
            this.fdcAverageEndDepthOverRise.HighReadOnlyColor = false;
            this.fdcAverageEndDepthOverRise.InputBackColor = System.Drawing.Color.Empty;
            this.fdcAverageEndDepthOverRise.Location = new System.Drawing.Point( 8 , 56 );
            this.fdcAverageEndDepthOverRise.Name = "fdcAverageEndDepthOverRise";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcAverageEndDepthOverRise , false );
            this.fdcAverageEndDepthOverRise.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcAverageEndDepthOverRise.StandardCheckBox = false;
            this.fdcAverageEndDepthOverRise.TabIndex = 2;
            this.fdcAverageEndDepthOverRise.TabStop = false;
            this.fdcAverageEndDepthOverRise.UnitsContextMenu = true;
            // 
            // fdcProfileHeadloss
            // 
            this.fdcProfileHeadloss.FieldDefinition = null;
            this.fdcProfileHeadloss.FieldDefinitionName = null;
            this.fdcProfileHeadloss.HighReadOnlyColor = false;
            this.fdcProfileHeadloss.InputBackColor = System.Drawing.Color.Empty;
            this.fdcProfileHeadloss.Location = new System.Drawing.Point( 8 , 32 );
            this.fdcProfileHeadloss.Name = "fdcProfileHeadloss";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcProfileHeadloss , false );
            this.fdcProfileHeadloss.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcProfileHeadloss.StandardCheckBox = false;
            this.fdcProfileHeadloss.TabIndex = 1;
            this.fdcProfileHeadloss.TabStop = false;
            this.fdcProfileHeadloss.UnitsContextMenu = true;
            // 
            // fdcGVFCriticalDepth
            // 
            this.fdcGVFCriticalDepth.FieldDefinition = null;
            this.fdcGVFCriticalDepth.FieldDefinitionName = null;
            this.fdcGVFCriticalDepth.HighReadOnlyColor = false;
            this.fdcGVFCriticalDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcGVFCriticalDepth.Location = new System.Drawing.Point( 8 , 176 );
            this.fdcGVFCriticalDepth.Name = "fdcGVFCriticalDepth";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcGVFCriticalDepth , false );
            this.fdcGVFCriticalDepth.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcGVFCriticalDepth.StandardCheckBox = false;
            this.fdcGVFCriticalDepth.TabIndex = 7;
            this.fdcGVFCriticalDepth.TabStop = false;
            this.fdcGVFCriticalDepth.UnitsContextMenu = true;
            // 
            // fdcGVFNormalDepth
            // 
            this.fdcGVFNormalDepth.FieldDefinition = null;
            this.fdcGVFNormalDepth.FieldDefinitionName = null;
            this.fdcGVFNormalDepth.HighReadOnlyColor = false;
            this.fdcGVFNormalDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcGVFNormalDepth.Location = new System.Drawing.Point( 8 , 152 );
            this.fdcGVFNormalDepth.Name = "fdcGVFNormalDepth";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcGVFNormalDepth , false );
            this.fdcGVFNormalDepth.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcGVFNormalDepth.StandardCheckBox = false;
            this.fdcGVFNormalDepth.TabIndex = 6;
            this.fdcGVFNormalDepth.TabStop = false;
            this.fdcGVFNormalDepth.UnitsContextMenu = true;
            // 
            // fdcDownstreamVelocity
            // 
            this.fdcDownstreamVelocity.FieldDefinition = null;
            this.fdcDownstreamVelocity.FieldDefinitionName = null;
            this.fdcDownstreamVelocity.HighReadOnlyColor = false;
            this.fdcDownstreamVelocity.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDownstreamVelocity.Location = new System.Drawing.Point( 8 , 104 );
            this.fdcDownstreamVelocity.Name = "fdcDownstreamVelocity";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcDownstreamVelocity , false );
            this.fdcDownstreamVelocity.Size = new System.Drawing.Size( 376 , 22 );
            this.fdcDownstreamVelocity.StandardCheckBox = false;
            this.fdcDownstreamVelocity.TabIndex = 4;
            this.fdcDownstreamVelocity.TabStop = false;
            this.fdcDownstreamVelocity.UnitsContextMenu = true;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Controls.Add( this.fdcLength );
            this.panel3.Controls.Add( this.fdcNumberOfSteps );
            this.panel3.Controls.Add( this.fdcUpstreamDepth );
            this.panel3.Controls.Add( this.fdcDownstreamDepth );
            this.panel3.Location = new System.Drawing.Point( 0 , 45 );
            this.panel3.Name = "panel3";
            this.helpProviderSyrofenForm.SetShowHelp( this.panel3 , false );
            this.panel3.Size = new System.Drawing.Size( 328 , 400 );
            this.panel3.TabIndex = 4;
            // 
            // fdcLength
            // 
            this.fdcLength.FieldDefinition = null;
            this.fdcLength.FieldDefinitionName = null;
            this.fdcLength.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcLength.HighReadOnlyColor = true;
            this.fdcLength.InputBackColor = System.Drawing.Color.Empty;
            this.fdcLength.Location = new System.Drawing.Point( 8 , 56 );
            this.fdcLength.Name = "fdcLength";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcLength , false );
            this.fdcLength.Size = new System.Drawing.Size( 344 , 22 );
            this.fdcLength.StandardCheckBox = false;
            this.fdcLength.TabIndex = 2;
            this.fdcLength.UnitsContextMenu = true;
            // 
            // fdcNumberOfSteps
            // 
            this.fdcNumberOfSteps.FieldDefinition = null;
            this.fdcNumberOfSteps.FieldDefinitionName = null;
            this.fdcNumberOfSteps.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcNumberOfSteps.HighReadOnlyColor = true;
            this.fdcNumberOfSteps.InputBackColor = System.Drawing.Color.Empty;
            this.fdcNumberOfSteps.Location = new System.Drawing.Point( 8 , 80 );
            this.fdcNumberOfSteps.Name = "fdcNumberOfSteps";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcNumberOfSteps , false );
            this.fdcNumberOfSteps.Size = new System.Drawing.Size( 344 , 22 );
            this.fdcNumberOfSteps.StandardCheckBox = false;
            this.fdcNumberOfSteps.TabIndex = 3;
            this.fdcNumberOfSteps.UnitsContextMenu = true;
            // 
            // fdcUpstreamDepth
            // 
            this.fdcUpstreamDepth.FieldDefinition = null;
            this.fdcUpstreamDepth.FieldDefinitionName = null;
            this.fdcUpstreamDepth.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcUpstreamDepth.HighReadOnlyColor = true;
            this.fdcUpstreamDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcUpstreamDepth.Location = new System.Drawing.Point( 8 , 32 );
            this.fdcUpstreamDepth.Name = "fdcUpstreamDepth";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcUpstreamDepth , false );
            this.fdcUpstreamDepth.Size = new System.Drawing.Size( 344 , 22 );
            this.fdcUpstreamDepth.StandardCheckBox = false;
            this.fdcUpstreamDepth.TabIndex = 1;
            this.fdcUpstreamDepth.UnitsContextMenu = true;
            // 
            // fdcDownstreamDepth
            // 
            this.fdcDownstreamDepth.FieldDefinition = null;
            this.fdcDownstreamDepth.FieldDefinitionName = null;
            this.fdcDownstreamDepth.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcDownstreamDepth.HighReadOnlyColor = true;
            this.fdcDownstreamDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDownstreamDepth.Location = new System.Drawing.Point( 8 , 8 );
            this.fdcDownstreamDepth.Name = "fdcDownstreamDepth";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcDownstreamDepth , false );
            this.fdcDownstreamDepth.Size = new System.Drawing.Size( 344 , 22 );
            this.fdcDownstreamDepth.StandardCheckBox = false;
            this.fdcDownstreamDepth.TabIndex = 0;
            this.fdcDownstreamDepth.UnitsContextMenu = true;
            // 
            // tabControlExtWorksheet
            // 
            this.tabControlExtWorksheet.Controls.Add( this.tabPageExtUF );
            this.tabControlExtWorksheet.Controls.Add( this.tabPageExtGVF );
            this.tabControlExtWorksheet.Controls.Add( this.tabPageExtMessages );
            this.tabControlExtWorksheet.HotTrack = true;
            this.tabControlExtWorksheet.Location = new System.Drawing.Point( 0 , 8 );
            this.tabControlExtWorksheet.Name = "tabControlExtWorksheet";
            this.tabControlExtWorksheet.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp( this.tabControlExtWorksheet , false );
            this.tabControlExtWorksheet.Size = new System.Drawing.Size( 696 , 472 );
            this.tabControlExtWorksheet.TabIndex = 1;
            this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler( this.tabControlExtWorksheet_SelectedIndexChanged );
            // 
            // tabPageExtUF
            // 
            this.tabPageExtUF.Controls.Add( this.solveButtonControl );
            this.tabPageExtUF.Controls.Add( this.fdcSolveFor );
            this.tabPageExtUF.Controls.Add( this.fdcFrictionMethod );
            this.tabPageExtUF.Controls.Add( this.panel1 );
            this.tabPageExtUF.Controls.Add( this.panel2 );
            this.tabPageExtUF.Location = new System.Drawing.Point( 4 , 22 );
            this.tabPageExtUF.Name = "tabPageExtUF";
            this.helpProviderSyrofenForm.SetShowHelp( this.tabPageExtUF , false );
            this.tabPageExtUF.Size = new System.Drawing.Size( 688 , 446 );
            this.tabPageExtUF.TabIndex = 0;
            this.tabPageExtUF.Text = "Uniform Flow";
            // 
            // solveButtonControl
            // 
            this.solveButtonControl.Location = new System.Drawing.Point( 256 , 12 );
            this.solveButtonControl.Name = "solveButtonControl";
            this.solveButtonControl.Size = new System.Drawing.Size( 24 , 22 );
            this.solveButtonControl.TabIndex = 6;
            // 
            // fdcSolveFor
            // 
            this.fdcSolveFor.FieldDefinition = null;
            this.fdcSolveFor.FieldDefinitionName = null;
            this.fdcSolveFor.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcSolveFor.HighReadOnlyColor = true;
            this.fdcSolveFor.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSolveFor.Location = new System.Drawing.Point( 8 , 12 );
            this.fdcSolveFor.Name = "fdcSolveFor";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcSolveFor , false );
            this.fdcSolveFor.Size = new System.Drawing.Size( 272 , 22 );
            this.fdcSolveFor.StandardCheckBox = false;
            this.fdcSolveFor.TabIndex = 1;
            this.fdcSolveFor.UnitsContextMenu = true;
            // 
            // fdcFrictionMethod
            // 
            this.fdcFrictionMethod.FieldDefinition = null;
            this.fdcFrictionMethod.FieldDefinitionName = null;
            this.fdcFrictionMethod.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcFrictionMethod.HighReadOnlyColor = true;
            this.fdcFrictionMethod.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFrictionMethod.Location = new System.Drawing.Point( 328 , 12 );
            this.fdcFrictionMethod.Name = "fdcFrictionMethod";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcFrictionMethod , false );
            this.fdcFrictionMethod.Size = new System.Drawing.Size( 304 , 22 );
            this.fdcFrictionMethod.StandardCheckBox = false;
            this.fdcFrictionMethod.TabIndex = 2;
            this.fdcFrictionMethod.UnitsContextMenu = true;
            // 
            // tabPageExtGVF
            // 
            this.tabPageExtGVF.Controls.Add( this.solveGVFButtonControl );
            this.tabPageExtGVF.Controls.Add( this.panel3 );
            this.tabPageExtGVF.Controls.Add( this.panel4 );
            this.tabPageExtGVF.Controls.Add( this.fdcGVFBackwater );
            this.tabPageExtGVF.Location = new System.Drawing.Point( 4 , 22 );
            this.tabPageExtGVF.Name = "tabPageExtGVF";
            this.helpProviderSyrofenForm.SetShowHelp( this.tabPageExtGVF , false );
            this.tabPageExtGVF.Size = new System.Drawing.Size( 688 , 446 );
            this.tabPageExtGVF.TabIndex = 1;
            this.tabPageExtGVF.Text = "Gradually Varied Flow";
            // 
            // solveGVFButtonControl
            // 
            this.solveGVFButtonControl.Location = new System.Drawing.Point( 256 , 12 );
            this.solveGVFButtonControl.Name = "solveGVFButtonControl";
            this.solveGVFButtonControl.Size = new System.Drawing.Size( 24 , 22 );
            this.solveGVFButtonControl.TabIndex = 6;
            // 
            // fdcGVFBackwater
            // 
            this.fdcGVFBackwater.FieldDefinition = null;
            this.fdcGVFBackwater.FieldDefinitionName = null;
            this.fdcGVFBackwater.Font = new System.Drawing.Font( "Arial" , 8.25F );
            this.fdcGVFBackwater.HighReadOnlyColor = true;
            this.fdcGVFBackwater.InputBackColor = System.Drawing.Color.Empty;
            this.fdcGVFBackwater.Location = new System.Drawing.Point( 8 , 12 );
            this.fdcGVFBackwater.Name = "fdcGVFBackwater";
            this.helpProviderSyrofenForm.SetShowHelp( this.fdcGVFBackwater , false );
            this.fdcGVFBackwater.Size = new System.Drawing.Size( 272 , 22 );
            this.fdcGVFBackwater.StandardCheckBox = false;
            this.fdcGVFBackwater.TabIndex = 0;
            this.fdcGVFBackwater.UnitsContextMenu = true;
            // 
            // tabPageExtMessages
            // 
            this.tabPageExtMessages.Controls.Add( this.worksheetMessagesControl );
            this.tabPageExtMessages.Location = new System.Drawing.Point( 4 , 22 );
            this.tabPageExtMessages.Name = "tabPageExtMessages";
            this.helpProviderSyrofenForm.SetShowHelp( this.tabPageExtMessages , false );
            this.tabPageExtMessages.Size = new System.Drawing.Size( 688 , 446 );
            this.tabPageExtMessages.TabIndex = 2;
            this.tabPageExtMessages.Text = "Messages";
            // 
            // worksheetMessagesControl
            // 
            this.worksheetMessagesControl.Location = new System.Drawing.Point( 8 , 8 );
            this.worksheetMessagesControl.Name = "worksheetMessagesControl";
            this.helpProviderSyrofenForm.SetShowHelp( this.worksheetMessagesControl , false );
            this.worksheetMessagesControl.Size = new System.Drawing.Size( 680 , 416 );
            this.worksheetMessagesControl.TabIndex = 0;
            // 
            // BoxSectionWorksheetForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size( 5 , 13 );
            this.ClientSize = new System.Drawing.Size( 698 , 504 );
            this.Controls.Add( this.tabControlExtWorksheet );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "BoxSectionWorksheetForm";
            this.helpProviderSyrofenForm.SetShowHelp( this , false );
            this.Text = "BoxSectionWorksheetForm";
            this.Controls.SetChildIndex( this.statusBarAdvWorksheet , 0 );
            this.Controls.SetChildIndex( this.tabControlExtWorksheet , 0 );
            this.panel2.ResumeLayout( false );
            this.panel1.ResumeLayout( false );
            this.panel4.ResumeLayout( false );
            this.panel3.ResumeLayout( false );
            this.tabControlExtWorksheet.ResumeLayout( false );
            this.tabPageExtUF.ResumeLayout( false );
            this.tabPageExtGVF.ResumeLayout( false );
            this.tabPageExtMessages.ResumeLayout( false );
            this.ResumeLayout( false );

        }
		#endregion
    }
}
