/*
 * A Windows Forms worksheet for a trapezoidal channel, with three tabs for uniform-flow inputs and
 * results, gradually varied flow (GVF) inputs and results, and messages. The form talks to the
 * model only through TrapezoidalElementEditorModel, reached via the form model. Each field control
 * is bound by name to one of its field definitions, and the solver runs on demand through
 * HandleSolveWorksheet. A solve refreshes every bound control and sets the status bar. The rating
 * table, rating curve and GVF forms each get a fresh editor model, seeded from the current
 * element's solve mode, friction method and Position. When the friction method changes, both at
 * binding time and on the model's ValueSet event, the roughness control is rebound and the
 * Darcy-Weisbach-only fields are shown or hidden.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

using Syrofen.FlowMaster.Adapting.Channels;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Images;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Channels;


namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// The form's layout is built in InitializeComponent. Its controls are bound to model fields in
	/// InitializeBindings, and its event hookup is done in InitializeEvents and DisposeEvents,
	/// which the base class calls.
	/// </summary>
	public class TrapezoidalWorksheetForm : WorksheetChannelForm
	{
        #region Fields

        /// <summary>
        /// Holds the uniform-flow result controls. It shares location (328, 45) with panel4, which
        /// sits on the GVF tab.
        /// </summary>
        private Panel panel1;
        /// <summary>
        /// Holds the uniform-flow input controls, from roughness through kinematic viscosity.
        /// </summary>
        private Panel panel2;


        /// <summary>
        /// Every FieldDefinitionControl gets a null FieldDefinition from the designer and stays
        /// unusable until InitializeBindings assigns one by name. CopyWorksheetData,
        /// GVFClipboardData and RefreshBoundControls all read these controls, so they depend on
        /// binding having run first.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWettedPerimeter;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRoughness;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSlope;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDepth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcBottomWidth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTopWidth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCriticalDepth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCriticalSlope;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocityHead;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSpecificEnergy;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFroudeNumber;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowType;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFrictionFactor;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcReynoldsNumber;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcKinematicViscosity;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLeftSideSlope;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRightSideSlope;
        /// <summary>
        /// Holds the four GVF input controls: downstream depth, upstream depth, length and number
        /// of steps.
        /// </summary>
        private Panel panel3;
        /// <summary>
        /// Holds the GVF result controls, which are read-only in tab order because TabStop is
        /// false.
        /// </summary>
        private Panel panel4;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcProfileDescription;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcUpstreamVelocity;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcProfileHeadloss;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDownstreamVelocity;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLength;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcNumberOfSteps;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcUpstreamDepth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDownstreamDepth;

        /// <summary>
        /// Kept in a field, unlike the local rating table dialog, so the last rating curve setup
        /// form stays referenced after its modal ShowDialog returns.
        /// </summary>
        private RatingCurveSetupForm ratingCurveSetupForm;
        /// <summary>
        /// Set from the constructor's model argument with a hard cast. A model of any other type
        /// throws InvalidCastException before the form finishes constructing.
        /// </summary>
        private TrapezoidalWorksheetEditorFormModel m_TrapezoidalWorksheetFormModel;

        /// <summary>
        /// Tab order matters to the code: this page is index 0. HandleSolveWorksheet checks for
        /// index 0 to tolerate the GVF input exceptions.
        /// </summary>
        private System.Windows.Forms.TabPage tabPageExtUF;
        private System.Windows.Forms.TabPage tabPageExtGVF;
        /// <summary>
        /// Index 2 in the tab control. Selecting it is the only tab change that does not trigger a
        /// solve, and its ImageIndex signals whether the last solve left calculation messages.
        /// </summary>
        private System.Windows.Forms.TabPage tabPageExtMessages;
        private System.Windows.Forms.TabControl tabControlExtWorksheet;
        /// <summary>
        /// Supplies the Notes and Messages field controls. These are bound in InitializeBindings
        /// and appended at the end of the clipboard text.
        /// </summary>
        private WorksheetMessagesControl worksheetMessagesControl;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFNormalDepth;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFChannelSlope;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFCriticalSlope;
        /// <summary>
        /// Bound to the WorksheetSolveFor field. Its combo box is widened to 175 pixels after
        /// binding.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
        /// <summary>
        /// Bound to SelectedFrictionMethod. Its value decides which roughness field fdcRoughness
        /// shows and whether the viscosity, friction factor and Reynolds controls are visible.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFrictionMethod;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFBackwater;
        /// <summary>
        /// The uniform-flow and GVF solve buttons are lazily initialized in InitializeVisually,
        /// before the base visual setup.
        /// </summary>
        private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
        private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveGVFButtonControl;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHydraulicRadius;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFCriticalDepth;

        #endregion

        #region Constructors

        /// <summary>
        /// The model argument is expected to be a TrapezoidalWorksheetEditorFormModel.
        /// </summary>
        public TrapezoidalWorksheetForm( SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel ) :
            base( amodel, aIdentifier, nodeModel )
        {
            // Must run before InitializeIcons, which touches tabControlExtWorksheet and
            // tabPageExtMessages. Those are null until the designer code creates them.
            InitializeComponent();
            m_TrapezoidalWorksheetFormModel = (TrapezoidalWorksheetEditorFormModel) amodel;
            // The element ID is taken from the editor model reached through the base's form model,
            // so the base constructor must already have stored that model.
            m_ElementID = TrapezoidalElementEditorModel.ElementId;
            // Sets the window icon and the tab image list, and starts the Messages tab on image
            // index 36. This is the same index a solve with no calculation messages restores.
            InitializeIcons();
            // HandleSolveWorksheet passes this feature type to CheckAvailableFeatureTypes. A solve
            // is refused when that check fails.
            FeatureType = OtherCompanyNameFeatureType.OpenChannels;
        }

		/// <summary>
		/// Builds no controls and binds no model. Only the implicit base parameterless constructor
		/// runs, so every control field stays null.
		/// </summary>
		public TrapezoidalWorksheetForm()
		{            
		}

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Places a plain-text snapshot of the worksheet on the clipboard. Each line follows the
        /// pattern "label value unit"; for example, a field labelled "Bottom Width" with value 3
        /// and display unit "m" gives "Bottom Width 3 m". Inputs come first, then results, then the
        /// GVF block, then messages and notes, with blank lines between the blocks. Values are read
        /// from the bound field definitions, not from the text boxes, so they reflect the model's
        /// current values.
        /// </summary>
        public override void CopyWorksheetData()
        {
            // fdcRoughness may be bound to either RoughnessCoefficient or RoughnessHeight,
            // depending on the friction method. This line copies whichever one is bound at the
            // time.
            string sRoughness = fdcRoughness.FieldDefinition.FormLabel + " " + fdcRoughness.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcRoughness.FieldDefinition);
            string sSlope = fdcSlope.FieldDefinition.FormLabel + " " + fdcSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSlope.FieldDefinition);
            string sDepth = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDepth.FieldDefinition);
            string sLeftSideSlope = fdcLeftSideSlope.FieldDefinition.FormLabel + " " + fdcLeftSideSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcLeftSideSlope.FieldDefinition);
            string sRightSideSlope = fdcRightSideSlope.FieldDefinition.FormLabel + " " + fdcRightSideSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcRightSideSlope.FieldDefinition);
            string sBottomWidth = fdcBottomWidth.FieldDefinition.FormLabel + " " + fdcBottomWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcBottomWidth.FieldDefinition);
            string sDischarge = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);
            // Built for every friction method but included only in the Darcy-Weisbach branch
            // below. The same applies to the friction factor and Reynolds lines.
            string sKinematicViscosity = fdcKinematicViscosity.FieldDefinition.FormLabel + " " + fdcKinematicViscosity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcKinematicViscosity.FieldDefinition);
            string sFlowArea = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition);
            string sWettedPerimeter = fdcWettedPerimeter.FieldDefinition.FormLabel + " " + fdcWettedPerimeter.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcWettedPerimeter.FieldDefinition);
            string sHydraulicRadius = fdcHydraulicRadius.FieldDefinition.FormLabel + " " + fdcHydraulicRadius.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcHydraulicRadius.FieldDefinition);
            string sTopWidth = fdcTopWidth.FieldDefinition.FormLabel + " " + fdcTopWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcTopWidth.FieldDefinition);
            string sCriticalDepth = fdcCriticalDepth.FieldDefinition.FormLabel + " " + fdcCriticalDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcCriticalDepth.FieldDefinition);
            string sCriticalSlope = fdcCriticalSlope.FieldDefinition.FormLabel + " " + fdcCriticalSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcCriticalSlope.FieldDefinition);
            string sVelocity = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);
            string sVelocityHead = fdcVelocityHead.FieldDefinition.FormLabel + " " + fdcVelocityHead.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcVelocityHead.FieldDefinition);
            string sSpecificEnergy = fdcSpecificEnergy.FieldDefinition.FormLabel + " " + fdcSpecificEnergy.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSpecificEnergy.FieldDefinition);
            string sFroudeNumber = fdcFroudeNumber.FieldDefinition.FormLabel + " " + fdcFroudeNumber.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFroudeNumber.FieldDefinition);
            string sFlowType = fdcFlowType.FieldDefinition.FormLabel + " " + fdcFlowType.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFlowType.FieldDefinition);
            string sFrictionFactor = fdcFrictionFactor.FieldDefinition.FormLabel + " " + fdcFrictionFactor.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFrictionFactor.FieldDefinition);
            string sReynoldsNumber = fdcReynoldsNumber.FieldDefinition.FormLabel + " " + fdcReynoldsNumber.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcReynoldsNumber.FieldDefinition);
            // Messages and notes get no unit suffix, only "label value".
            string sMessages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
            string sNotes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();


            // The Darcy-Weisbach test reads the friction method from the current element, whereas
            // the form's visibility logic reads it from fdcFrictionMethod's field definition.
            SelectedFrictionMethod eSelectedFrictionMethod = TrapezoidalElementEditorModel.CurrentElement.SelectedFrictionMethod;

            // The input block has seven lines, each ending in NewLine.
            string left = sRoughness + NewLine + sSlope + NewLine + sDepth + NewLine + sLeftSideSlope + NewLine + sRightSideSlope + NewLine + sBottomWidth + NewLine + sDischarge + NewLine;
            // The result block has eleven lines, from flow area down to flow type.
            string right = sFlowArea + NewLine + sWettedPerimeter + NewLine + sHydraulicRadius + NewLine + sTopWidth + NewLine + sCriticalDepth + NewLine + sCriticalSlope + NewLine + sVelocity + NewLine + sVelocityHead + NewLine + sSpecificEnergy + NewLine + sFroudeNumber + NewLine + sFlowType + NewLine;
            
            // Only the two Darcy-Weisbach methods add an eighth input line and a twelfth and
            // thirteenth result line. Every other method leaves the blocks as built above.
            if (eSelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite || eSelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
            {
                left += sKinematicViscosity + NewLine;

                right += sFrictionFactor + NewLine;
                right += sReynoldsNumber + NewLine;
            }

            // The final layout is the inputs, a blank line, the results, a blank line, the GVF
            // block, two line breaks, then the messages and notes lines. Clipboard.SetDataObject
            // requires the calling thread to be a single-threaded apartment, which the form's UI
            // thread provides.
            Clipboard.SetDataObject(left + NewLine + right + NewLine +
                                     GVFClipboardData + NewLine + NewLine +
                                     sMessages + NewLine + sNotes);
        }

        /// <summary>
        /// Opens the rating table setup dialog only after a successful solve. If
        /// HandleSolveWorksheet returns false, nothing is opened and the status bar already shows
        /// why.
        /// </summary>
        public override void OpenRatingTableSetupForm()
        {
            if (HandleSolveWorksheet())
            {
                // Eight current-element fields are passed in a fixed order. They are the variables
                // the rating table dialog can offer for selection, and the same list is built for
                // the rating curve dialog.
                ArrayList oFieldSelectionCollection = new ArrayList();

                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.BottomWidth);
                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.ChannelSlope);
                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.Depth);
                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.KinematicViscosity);
                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.Discharge);
                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.RoughnessCoefficient);
                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.LeftSideSlope);
                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.RightSideSlope);

                // NewElementEditorModel is cast with "as". If it returned some other model type,
                // the result would be null and the next line would throw NullReferenceException.
                TrapezoidalElementEditorModel oRatingTableAndCurveElementEditorModel = TrapezoidalElementEditorModel.NewElementEditorModel() as TrapezoidalElementEditorModel;
                // The rating table model gets the selectable field IDs from the worksheet's editor
                // model and the current element's solve-for mode. It is linked back to the new
                // editor model, which becomes its parent.
                oRatingTableAndCurveElementEditorModel.RatingTableElementEditorModel = new TrapezoidalRatingTableElementEditorModel(
                    TrapezoidalElementEditorModel.GetRatingElementSelectableFieldIDs(),
                    "TrapezoidalRatingTableElementEditorModel",
                    0,
                    TrapezoidalElementEditorModel.CurrentElement.WorksheetSolveFor, 
                    oRatingTableAndCurveElementEditorModel);
                // The new model takes the worksheet model's Position, so it refers to the same
                // place that CurrentElement comes from.
                oRatingTableAndCurveElementEditorModel.Position = TrapezoidalElementEditorModel.Position;
                
                // Seeds the dialog with the element's existing rating table setup collection, so
                // earlier setup choices reappear.
                oRatingTableAndCurveElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(TrapezoidalElementEditorModel.CurrentElement.RatingTableSetupCollection);

                // The dialog gets its own new form model, plus the worksheet's MDI parent and
                // project-explorer node.
                RatingTableSetupForm oRatingTableSetupForm = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(),
                                                                                        oRatingTableAndCurveElementEditorModel,
                                                                                        oFieldSelectionCollection,
                                                                                        MdiParent,ProjectExplorerTreeNodeModel);

                // Modal, owned by this worksheet. Control returns here only after the dialog
                // closes.
                oRatingTableSetupForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Same flow as the rating table dialog, but it first builds a list of locked field IDs and
        /// a rating-curve model that also carries the friction method.
        /// </summary>
        public override void OpenRatingCurveSetupForm()
        {
            if (HandleSolveWorksheet())
            {
                // Holds integer field IDs passed to the curve model. With SlopeDepth this list has
                // seven entries; with any other mode it has five.
                ArrayList oLockedFieldDefinitions = new ArrayList();

                // The two extra fixed IDs are added only when solving for slope and depth
                // together.
                if (TrapezoidalElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.SlopeDepth)
                {
                    oLockedFieldDefinitions.Add(37);
                    oLockedFieldDefinitions.Add(48);
                }

                // The solve-for enum goes in as its integer value, next to the fixed IDs, so the
                // field being solved for is in the locked list.
                oLockedFieldDefinitions.Add((int)TrapezoidalElementEditorModel.CurrentElement.WorksheetSolveFor);
                oLockedFieldDefinitions.Add(61);
                oLockedFieldDefinitions.Add(22);
                oLockedFieldDefinitions.Add(65);
                oLockedFieldDefinitions.Add(60);
                
                // The same eight fields in the same order as the rating table dialog.
                ArrayList oFieldSelectionCollection = new ArrayList();

                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.BottomWidth);
                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.ChannelSlope);
                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.Depth);
                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.KinematicViscosity);
                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.Discharge);
                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.RoughnessCoefficient);
                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.LeftSideSlope);
                oFieldSelectionCollection.Add(TrapezoidalElementEditorModel.CurrentElement.RightSideSlope);

                TrapezoidalElementEditorModel oRatingTableAndCurveElementEditorModel = TrapezoidalElementEditorModel.NewElementEditorModel() as TrapezoidalElementEditorModel;
                // Each dialog gets a fresh RatingCurveElementManager, so curve elements are not
                // shared between openings.
                oRatingTableAndCurveElementEditorModel.TrapezoidalRatingCurveElementManager = new RatingCurveElementManager();
                // The curve model takes its manager, numeric presentation, event channel and undo
                // manager from the new editor model. Solve-for mode and friction method come from
                // the worksheet's current element.
                oRatingTableAndCurveElementEditorModel.RatingCurveEditorModel = new TrapezoidalRatingCurveElementEditorModel(oRatingTableAndCurveElementEditorModel,
                                                         oLockedFieldDefinitions,
                                                         oRatingTableAndCurveElementEditorModel.GetRatingElementSelectableFieldIDs(),
                                                         "TrapezoidalRatingCurveElementEditorModel",
                                                         0,
                                                         oRatingTableAndCurveElementEditorModel.TrapezoidalRatingCurveElementManager,
                                                         oRatingTableAndCurveElementEditorModel.NumericPresentationManager,
                                                         oRatingTableAndCurveElementEditorModel.EventChannel,
                                                         oRatingTableAndCurveElementEditorModel.UndoManager,
                                                         TrapezoidalElementEditorModel.CurrentElement.WorksheetSolveFor,
                                                         TrapezoidalElementEditorModel.CurrentElement.SelectedFrictionMethod);
                oRatingTableAndCurveElementEditorModel.Position = TrapezoidalElementEditorModel.Position;
                

                // Seeds the dialog with the element's existing rating curve setup collection.
                oRatingTableAndCurveElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(TrapezoidalElementEditorModel.CurrentElement.RatingCurveSetupCollection);

                // Stored in the ratingCurveSetupForm field rather than in a local variable.
                ratingCurveSetupForm = new RatingCurveSetupForm(m_formModel.NewFlowMasterFormModel(),
                                                                oRatingTableAndCurveElementEditorModel,
                                                                oFieldSelectionCollection,
                                                                MdiParent,ProjectExplorerTreeNodeModel);

                // Blocks until the curve setup dialog is closed.
                ratingCurveSetupForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Unlike the other Open methods, this one does not solve first. The profile drawing works
        /// from whatever the model currently holds.
        /// </summary>
        public override void OpenGVFProfileForm()
        {
            // Builds a new editor model that shares the worksheet model's element manager, event
            // channel, undo manager, project and application model. This gives the drawing its own
            // model over the same underlying data.
            TrapezoidalElementEditorModel oTrapezoidalElementEditorModel = new TrapezoidalElementEditorModel(
                TrapezoidalElementEditorModel.Name, TrapezoidalElementEditorModel.ElementTypeID, TrapezoidalElementEditorModel.ElementManager, TrapezoidalElementEditorModel.NumericPresentationManager, TrapezoidalElementEditorModel.EventChannel, TrapezoidalElementEditorModel.UndoManager, TrapezoidalElementEditorModel.FlowMasterProject, TrapezoidalElementEditorModel.ApplicationModel);
            // Points the new model at the same Position as the worksheet's model.
            oTrapezoidalElementEditorModel.Position = TrapezoidalElementEditorModel.Position;

            Syrofen.FlowMaster.Forms.Drawing.IDrawing drawing = new TrapezoidalGVFProfile(oTrapezoidalElementEditorModel);
            drawing.SetDrawingPane(20, 150, 20, 150, 400, 400);
            // The profile form gets its own new form model and wraps the drawing object.
            GVFProfileForm GVFForm = new GVFProfileForm(m_formModel.NewFlowMasterFormModel(), drawing, ProjectExplorerTreeNodeModel);
            // MdiParent must be set before Show so the form opens as a child window of the main
            // frame. It is not modal, so this method returns right away.
            GVFForm.MdiParent = MdiParent;
            GVFForm.Show();
        }
        
        /// <summary>
        /// Solves, fills the GVF chart table from the element's profile stations, then opens the
        /// chart form as a non-modal MDI child.
        /// </summary>
        public override void OpenGVFProfilePointsForm()
		{
            if (HandleSolveWorksheet())
			{
				// Any exception from filling the table or creating the form is discarded. In that
				// case no chart form appears and the status bar keeps the solve result.
				try
				{
					// The table is filled from GVFProfileStationCollection before the chart form
					// is built over the same chart editor model.
					TrapezoidalElementEditorModel.GVFProfileChartEditorModel.PopulateTable((TrapezoidalElementEditorModel.CurrentElement.GVFProfileStationCollection));					
					// The chart form gets the worksheet's own editor model, not a copy, so it
					// reads the live element.
					GVFProfileChartForm GVFForm = new GVFProfileChartForm(m_formModel.NewFlowMasterFormModel(), TrapezoidalElementEditorModel, TrapezoidalElementEditorModel.GVFProfileChartEditorModel, ProjectExplorerTreeNodeModel);
					GVFForm.MdiParent = MdiParent;
					GVFForm.Show();
				}

				catch (Exception)
				{
				}
			}
		}

        #endregion

        #region Overridden Propterties

        /// <summary>
        /// The base class reads this override to know which report editor model type to use for the
        /// detailed report of a trapezoidal worksheet.
        /// </summary>
        protected override Type DetailedReportEditorModelType
        {
            get
            {
                return typeof (TrapezoidalDetailedReportEditorModel);
            }
        }

        /// <summary>
        /// The base class reads this override to know which cross-section type to use for this
        /// channel shape.
        /// </summary>
        protected override Type CrossSectionType
        {
            get
            {
                return typeof (TrapezoidalCrossSection);
            }
        }

        #endregion

        #region Protected/Methods

        /// <summary>
        /// Both solve buttons are lazily initialized before the base performs its own visual setup.
        /// </summary>
        protected override void InitializeVisually()
        {
            solveButtonControl.LazyInitializeVisually();
            solveGVFButtonControl.LazyInitializeVisually();
            base.InitializeVisually();
        }


        /// <summary>
        /// Binds every field control to its named field definition on the editor model. Then it
        /// applies the friction-method rule, binds notes and messages, and widens the three combo
        /// boxes. A wait cursor covers the binding pass.
        /// </summary>
        protected override void InitializeBindings()
        {
            // Processes window messages already queued before the wait cursor is set and the long
            // run of bindings starts.
            System.Windows.Forms.Application.DoEvents();

            Cursor.Current = Cursors.WaitCursor;

            // Solve-for and friction method are bound first, because the friction check further
            // down reads fdcFrictionMethod's value.
            fdcSolveFor.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
            fdcFrictionMethod.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("SelectedFrictionMethod");

            // A first binding to RoughnessCoefficient. The friction check below may replace it
            // with RoughnessHeight.
            fdcRoughness.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
            fdcSlope.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("ChannelSlope");
            // The depth control is bound to the field named NormalDepth.
            fdcDepth.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("NormalDepth");
            fdcLeftSideSlope.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("LeftSideSlope");
            fdcRightSideSlope.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("RightSideSlope");
            fdcBottomWidth.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("BottomWidth");
            fdcDischarge.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("Discharge");
            fdcFlowArea.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("FlowArea");
            fdcWettedPerimeter.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("WettedPerimeter");
            fdcHydraulicRadius.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("HydraulicRadius");
            fdcTopWidth.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("TopWidth");
            fdcCriticalDepth.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("CriticalDepth");
            fdcCriticalSlope.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("CriticalSlope");
            fdcVelocity.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("Velocity");
            fdcVelocityHead.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("VelocityHead");
            fdcSpecificEnergy.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("SpecificEnergy");
            fdcFroudeNumber.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("FroudeNumber");
            fdcFlowType.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("FlowType");
            fdcKinematicViscosity.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("KinematicViscosity");
            fdcFrictionFactor.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("FrictionFactor");
            fdcReynoldsNumber.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("ReynoldsNumber");

            // From here on, the GVF tab's controls are bound: the backwater selector, the four
            // inputs and the eight results.
            fdcGVFBackwater.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("SelectedGVFBackwater");
            fdcDownstreamDepth.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("DownstreamDepth");
            fdcUpstreamDepth.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("UpstreamDepth");
            fdcLength.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("Length");
            fdcNumberOfSteps.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("NumberOfSteps");
            fdcProfileDescription.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("ProfileDescription");
            fdcProfileHeadloss.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("ProfileHeadloss");
            fdcDownstreamVelocity.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("DownstreamVelocity");
            fdcUpstreamVelocity.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("UpstreamVelocity");
            fdcGVFNormalDepth.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("GVFNormalDepth");
            fdcGVFCriticalDepth.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("GVFCriticalDepth");
            fdcGVFChannelSlope.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("GVFChannelSlope");
            fdcGVFCriticalSlope.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("GVFCriticalSlope");

            // Same rule as HandleFrictionMethodSet. For the two Darcy-Weisbach methods, roughness
            // shows RoughnessHeight and the viscosity, friction factor and Reynolds controls
            // appear. For any other method, roughness shows RoughnessCoefficient and those three
            // are hidden. The value is cast directly, so the field must hold a
            // SelectedFrictionMethod.
            if (((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value) == SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
                ((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value) == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
            {
                fdcRoughness.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("RoughnessHeight");
                fdcKinematicViscosity.Visible = true;
                fdcFrictionFactor.Visible = true;
                fdcReynoldsNumber.Visible = true;
            }
            else
            {
                fdcRoughness.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
                fdcKinematicViscosity.Visible = false;
                fdcFrictionFactor.Visible = false;
                fdcReynoldsNumber.Visible = false;
            }


            //messages
            worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("Notes");
            // The Messages field shows the text the solver leaves behind, and it appears on the
            // Messages tab.
            worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("Messages");

            // The cursor is restored before the combo widths are set. The width changes need no
            // wait cursor.
            Cursor.Current = Cursors.Default;

            ((ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;
            ((ComboBox)fdcFrictionMethod.ActiveInputControl).Width = 175;
            ((ComboBox)fdcGVFBackwater.ActiveInputControl).Width = 175;

        }

        /// <summary>
        /// Pulls fresh values from the model into every bound control. HandleSolveWorksheet calls
        /// it with null arguments after each solve attempt, so neither the sender nor the EventArgs
        /// is read.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            // Each of the three combo-box refreshes is wrapped on its own, so an exception in one
            // does not stop the others or the refreshes below.
            try
            {
                fdcSolveFor.RefreshControls();
            }
            catch { }

            try
            {
                fdcFrictionMethod.RefreshControls();
            }
            catch { }

            try
            {
                fdcGVFBackwater.RefreshControls();
            }
            catch { }

            // The remaining refreshes are not guarded. An exception from one of them ends the
            // method, and the controls after it keep their old display.
            fdcRoughness.RefreshControls();
            fdcSlope.RefreshControls();
            fdcDepth.RefreshControls();
            fdcLeftSideSlope.RefreshControls();
            fdcRightSideSlope.RefreshControls();
            fdcBottomWidth.RefreshControls();
            fdcDischarge.RefreshControls();
            fdcFlowArea.RefreshControls();
            fdcWettedPerimeter.RefreshControls();
            fdcHydraulicRadius.RefreshControls();
            fdcTopWidth.RefreshControls();
            fdcCriticalDepth.RefreshControls();
            fdcCriticalSlope.RefreshControls();
            fdcVelocity.RefreshControls();
            fdcVelocityHead.RefreshControls();
            fdcSpecificEnergy.RefreshControls();
            fdcFroudeNumber.RefreshControls();
            fdcFlowType.RefreshControls();
            fdcKinematicViscosity.RefreshControls();
            fdcFrictionFactor.RefreshControls();
            fdcReynoldsNumber.RefreshControls();

            // GVF input and result controls.
            fdcDownstreamDepth.RefreshControls();
            fdcUpstreamDepth.RefreshControls();
            fdcLength.RefreshControls();
            fdcNumberOfSteps.RefreshControls();
            fdcProfileDescription.RefreshControls();
            fdcProfileHeadloss.RefreshControls();
            fdcDownstreamVelocity.RefreshControls();
            fdcUpstreamVelocity.RefreshControls();
            fdcGVFNormalDepth.RefreshControls();
            fdcGVFCriticalDepth.RefreshControls();
            fdcGVFChannelSlope.RefreshControls();
            fdcGVFCriticalSlope.RefreshControls();

            // The notes and messages controls are refreshed last.
            worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
            worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
        }

        /// <summary>
        /// Subscribes to the friction method field's ValueSet event, so a change made through any
        /// control rebinds roughness and updates visibility.
        /// </summary>
        protected override void InitializeEvents()
        {
            // Subscribed before base.InitializeEvents runs.
            TrapezoidalElementEditorModel.FieldDefinitionNamed("SelectedFrictionMethod").ValueSet += new EventHandler(HandleFrictionMethodSet);
            
            base.InitializeEvents();
        }

        protected override void DisposeEvents()
        {
            // A new delegate over the same instance method compares equal to the one added in
            // InitializeEvents, so this removes that subscription.
            TrapezoidalElementEditorModel.FieldDefinitionNamed("SelectedFrictionMethod").ValueSet -= new EventHandler(HandleFrictionMethodSet);

            base.DisposeEvents();
        }


        /// <summary>
        /// Called from the constructor after InitializeComponent, because it sets properties on
        /// controls that the designer code creates.
        /// </summary>
        private void InitializeIcons()
        {
            // Looks up the window icon by resource key and casts it to Icon. The resource must
            // exist and be an Icon.
            base.Icon = (Icon) GraphicResourceManager.Current[ "worksheettrapezoidal" ];
            tabControlExtWorksheet.ImageList = ToolbarMenuImages.Images;
            // Starts the Messages tab on image 36, the same image set after a solve that leaves no
            // calculation messages.
            tabPageExtMessages.ImageIndex = 36;
        }

        /// <summary>
        /// Runs the solver and reports the outcome. It returns true on success, and also when a
        /// GVF-input exception arises while the Uniform Flow tab is showing. It returns false on
        /// any other exception. The two early exits return false without touching the status bar or
        /// refreshing controls. Every path past them refreshes all bound controls before returning.
        /// </summary>
        protected override bool HandleSolveWorksheet()
        {
            // An invalid registration stops the solve before anything else happens.
            if ( !IsRegistrationValid() )
            {
                return false;
            }

            // Solving requires the form's feature type to be available. The second argument comes
            // from the base class.
            if ( !CheckAvailableFeatureTypes(FeatureType, IsOtherCompany) )
            {
                return false;
            }

            bool lbReturnVal = false;

            try
            {
                // Set inside the try block so the finally below always restores it, even when
                // Solve throws.
                Cursor.Current = Cursors.WaitCursor;

                // Solve updates the element in place. Its results are read back through
                // RefreshBoundControls at the end.
                TrapezoidalElementEditorModel.Solve();

                // The messages are read through the form model's ElementEditorModel. Only an empty
                // string gives image 36; any other value, null included, gives 35.
                if (((FlowMasterFormModel)FormModel).ElementEditorModel.CurrentElement.CalculationMessages == ""  )
                    tabPageExtMessages.ImageIndex = 36;
                else    
                    tabPageExtMessages.ImageIndex = 35;

                // Reached only when Solve returned without throwing.
                lbReturnVal = true;
            }
            catch (Exception ex)
            {
                // This tolerance applies only on tab 0. On the GVF tab, the same exceptions mark
                // the solve as failed.
                if (tabControlExtWorksheet.SelectedIndex == 0)
                {
                    // The match uses the exception's short type name, so any exception type with
                    // one of these four names counts, whatever its namespace. The status text set
                    // below for these cases is then replaced by the success text.
                    switch (ex.GetType().Name)
                    {
						case "InvalidDownstreamDepthException":
						case "InvalidUpstreamDepthException":
						case "InvalidLengthException":
						case "InvalidNumberOfStepsException":
                            lbReturnVal = true;
                            break;
                    }
                }

                // An ArgumentOutOfRangeException from Solve is reported as non-convergence instead
                // of its own message.
                if ((ex as ArgumentOutOfRangeException) != null)
                {
                    statusBarAdvPanelWorksheet.Text = "Model not converging.";
                }
                else
                {
                    statusBarAdvPanelWorksheet.Text = ex.Message;
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // The success icon and text win over any text the catch block set. This happens for
            // the four tolerated GVF exceptions.
            if (lbReturnVal)
            {
                statusBarAdvPanelWorksheet.Image = ((Icon)GraphicResourceManager.Current[ "success" ]).ToBitmap();
                statusBarAdvPanelWorksheet.Text = "Calculation Successful.";
            }
            else
            {
                // On failure, the text set in the catch block stays, with the error icon beside
                // it.
                statusBarAdvPanelWorksheet.Image = ((Icon)GraphicResourceManager.Current[ "error" ]).ToBitmap();
            }

            // Refreshes after both success and failure, so the controls show whatever state Solve
            // left behind.
            RefreshBoundControls(null, null);
            return lbReturnVal;
        }

        /// <summary>
        /// Handles ValueSet on the friction method field. It repeats the rebinding rule from
        /// InitializeBindings, then passes the event on to HandleValueSet.
        /// </summary>
        private void HandleFrictionMethodSet(object sender, EventArgs e)
        {
            // The field's Value is cast directly to SelectedFrictionMethod, the same cast
            // InitializeBindings relies on.
            if (((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value) == SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
                ((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value) == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
            {
                fdcRoughness.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("RoughnessHeight");
                fdcKinematicViscosity.Visible = true;
                fdcFrictionFactor.Visible = true;
                fdcReynoldsNumber.Visible = true;
            }
            else
            {
                fdcRoughness.FieldDefinition = TrapezoidalElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
                fdcKinematicViscosity.Visible = false;
                fdcFrictionFactor.Visible = false;
                fdcReynoldsNumber.Visible = false;
            }
            // Passed on after the controls are adjusted, so any processing that HandleValueSet
            // does sees the new roughness binding.
            HandleValueSet( sender, e );
        }
        #endregion

        /// <summary>
        /// Switching to Uniform Flow (index 0) or Gradually Varied Flow (index 1) starts a solve
        /// and updates the status bar. Switching to Messages (index 2) does not.
        /// </summary>
        private void tabControlExtWorksheet_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( tabControlExtWorksheet.SelectedIndex != 2 )
            {
                HandleSolveWorksheet();
            }
        }

        #region Private Properties

        /// <summary>
        /// Casts base.FormModel on every read. A form model of another type throws
        /// InvalidCastException here.
        /// </summary>
        private TrapezoidalWorksheetEditorFormModel TrapezoidalWorksheetFormModel
        {
            get
            {
                return (TrapezoidalWorksheetEditorFormModel) base.FormModel;
            }
        }

        /// <summary>
        /// Every binding, solve and dialog in this form reaches the model through this property. It
        /// returns whatever editor model the form model holds at the moment of the call.
        /// </summary>
        private TrapezoidalElementEditorModel TrapezoidalElementEditorModel
        {
            get
            {
                return TrapezoidalWorksheetFormModel.TrapezoidalElementEditorModel;
            }
        }

        /// <summary>
        /// Builds the GVF block for CopyWorksheetData with twelve "label value unit" lines. A blank
        /// line separates the four inputs from the eight results. It ends without a trailing
        /// NewLine, which the caller supplies.
        /// </summary>
        private string GVFClipboardData
        {
            get
            {
                string sDownstreamDepth = fdcDownstreamDepth.FieldDefinition.FormLabel + " " + fdcDownstreamDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDownstreamDepth.FieldDefinition);
                string sUpstreamDepth = fdcUpstreamDepth.FieldDefinition.FormLabel + " " + fdcUpstreamDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcUpstreamDepth.FieldDefinition);
                string sLength = fdcLength.FieldDefinition.FormLabel + " " + fdcLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcLength.FieldDefinition);
                string sNumberOfSteps = fdcNumberOfSteps.FieldDefinition.FormLabel + " " + fdcNumberOfSteps.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcNumberOfSteps.FieldDefinition);
                // The profile description gets a unit suffix too, the same as the numeric fields.
                string sProfileDescription = fdcProfileDescription.FieldDefinition.FormLabel + " " + fdcProfileDescription.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcProfileDescription.FieldDefinition);
                string sProfileHeadloss = fdcProfileHeadloss.FieldDefinition.FormLabel + " " + fdcProfileHeadloss.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcProfileHeadloss.FieldDefinition);
                string sDownstreamVelocity = fdcDownstreamVelocity.FieldDefinition.FormLabel + " " + fdcDownstreamVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDownstreamVelocity.FieldDefinition);
                string sUpstreamVelocity = fdcUpstreamVelocity.FieldDefinition.FormLabel + " " + fdcUpstreamVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcUpstreamVelocity.FieldDefinition);
                string sGVFNormalDepth = fdcGVFNormalDepth.FieldDefinition.FormLabel + " " + fdcGVFNormalDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGVFNormalDepth.FieldDefinition);
                string sGVFCriticalDepth = fdcGVFCriticalDepth.FieldDefinition.FormLabel + " " + fdcGVFCriticalDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGVFCriticalDepth.FieldDefinition);
                string sGVFChannelSlope = fdcGVFChannelSlope.FieldDefinition.FormLabel + " " + fdcGVFChannelSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGVFChannelSlope.FieldDefinition);
                string sGVFCriticalSlope = fdcGVFCriticalSlope.FieldDefinition.FormLabel + " " + fdcGVFCriticalSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGVFCriticalSlope.FieldDefinition);

                // The only blank line falls after the number of steps. The velocity lines and the
                // GVF depth and slope lines run on without a gap.
                return sDownstreamDepth + NewLine + sUpstreamDepth + NewLine + sLength + NewLine + sNumberOfSteps + NewLine
                    + NewLine + sProfileDescription + NewLine + sProfileHeadloss + NewLine + sDownstreamVelocity + NewLine + sUpstreamVelocity + NewLine
                    + sGVFNormalDepth + NewLine + sGVFCriticalDepth + NewLine + sGVFChannelSlope + NewLine + sGVFCriticalSlope;
            }
        }

        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Creates the tab control with its three pages and four panels. On the Uniform Flow page,
        /// panel2 holds the inputs on the left and panel1 the results on the right. The GVF page
        /// uses panel3 and panel4 in the same two positions. Every field control starts unbound,
        /// and the viscosity, friction factor and Reynolds controls start hidden until
        /// InitializeBindings applies the friction method. The status bar controls come from the
        /// base class and are only positioned here. The tab change handler is wired here, not in
        /// InitializeEvents.
        /// </summary>
        private void InitializeComponent() {
            this.panel1 = new System.Windows.Forms.Panel();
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
            this.panel2 = new System.Windows.Forms.Panel();
            this.fdcRightSideSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcLeftSideSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcBottomWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcRoughness = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcKinematicViscosity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panel4 = new System.Windows.Forms.Panel();
            this.fdcGVFCriticalSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGVFChannelSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGVFCriticalDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGVFNormalDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcProfileDescription = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcUpstreamVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcProfileHeadloss = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDownstreamVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.fdcLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcNumberOfSteps = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcUpstreamDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDownstreamDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
            this.tabPageExtUF = new System.Windows.Forms.TabPage();
            this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
            this.fdcFrictionMethod = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageExtGVF = new System.Windows.Forms.TabPage();
            this.solveGVFButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
            this.fdcGVFBackwater = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageExtMessages = new System.Windows.Forms.TabPage();
            this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
            this.fdcHydraulicRadius = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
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
            this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 410);
            this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
            this.statusBarAdvWorksheet.Size = new System.Drawing.Size(666, 22);
            this.statusBarAdvWorksheet.TabIndex = 1;
            // 
            // statusBarAdvPanelWorksheet
            // 
            this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
            this.statusBarAdvPanelWorksheet.Size = new System.Drawing.Size(608, 14);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.fdcHydraulicRadius);
            this.panel1.Controls.Add(this.fdcFlowType);
            this.panel1.Controls.Add(this.fdcFroudeNumber);
            this.panel1.Controls.Add(this.fdcSpecificEnergy);
            this.panel1.Controls.Add(this.fdcVelocityHead);
            this.panel1.Controls.Add(this.fdcVelocity);
            this.panel1.Controls.Add(this.fdcCriticalSlope);
            this.panel1.Controls.Add(this.fdcCriticalDepth);
            this.panel1.Controls.Add(this.fdcTopWidth);
            this.panel1.Controls.Add(this.fdcWettedPerimeter);
            this.panel1.Controls.Add(this.fdcFlowArea);
            this.panel1.Controls.Add(this.fdcFrictionFactor);
            this.panel1.Controls.Add(this.fdcReynoldsNumber);
            this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.panel1.Location = new System.Drawing.Point(328, 45);
            this.panel1.Name = "panel1";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
            this.panel1.Size = new System.Drawing.Size(328, 328);
            this.panel1.TabIndex = 5;
            // 
            // fdcFlowType
            // 
            this.fdcFlowType.FieldDefinition = null;
            this.fdcFlowType.FieldDefinitionName = null;
            this.fdcFlowType.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcFlowType.HighReadOnlyColor = false;
            this.fdcFlowType.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFlowType.Location = new System.Drawing.Point(8, 248);
            this.fdcFlowType.Name = "fdcFlowType";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowType, false);
            this.fdcFlowType.Size = new System.Drawing.Size(344, 22);
            this.fdcFlowType.StandardCheckBox = false;
            this.fdcFlowType.TabIndex = 9;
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
            this.fdcFroudeNumber.Location = new System.Drawing.Point(8, 224);
            this.fdcFroudeNumber.Name = "fdcFroudeNumber";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFroudeNumber, false);
            this.fdcFroudeNumber.Size = new System.Drawing.Size(344, 22);
            this.fdcFroudeNumber.StandardCheckBox = false;
            this.fdcFroudeNumber.TabIndex = 8;
            this.fdcFroudeNumber.TabStop = false;
            this.fdcFroudeNumber.UnitsContextMenu = true;
            // 
            // fdcSpecificEnergy
            // 
            this.fdcSpecificEnergy.FieldDefinition = null;
            this.fdcSpecificEnergy.FieldDefinitionName = null;
            this.fdcSpecificEnergy.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcSpecificEnergy.HighReadOnlyColor = false;
            this.fdcSpecificEnergy.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSpecificEnergy.Location = new System.Drawing.Point(8, 200);
            this.fdcSpecificEnergy.Name = "fdcSpecificEnergy";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSpecificEnergy, false);
            this.fdcSpecificEnergy.Size = new System.Drawing.Size(344, 22);
            this.fdcSpecificEnergy.StandardCheckBox = false;
            this.fdcSpecificEnergy.TabIndex = 7;
            this.fdcSpecificEnergy.TabStop = false;
            this.fdcSpecificEnergy.UnitsContextMenu = true;
            // 
            // fdcVelocityHead
            // 
            this.fdcVelocityHead.FieldDefinition = null;
            this.fdcVelocityHead.FieldDefinitionName = null;
            this.fdcVelocityHead.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcVelocityHead.HighReadOnlyColor = false;
            this.fdcVelocityHead.InputBackColor = System.Drawing.Color.Empty;
            this.fdcVelocityHead.Location = new System.Drawing.Point(8, 176);
            this.fdcVelocityHead.Name = "fdcVelocityHead";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocityHead, false);
            this.fdcVelocityHead.Size = new System.Drawing.Size(344, 22);
            this.fdcVelocityHead.StandardCheckBox = false;
            this.fdcVelocityHead.TabIndex = 6;
            this.fdcVelocityHead.TabStop = false;
            this.fdcVelocityHead.UnitsContextMenu = true;
            // 
            // fdcVelocity
            // 
            this.fdcVelocity.FieldDefinition = null;
            this.fdcVelocity.FieldDefinitionName = null;
            this.fdcVelocity.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcVelocity.HighReadOnlyColor = false;
            this.fdcVelocity.InputBackColor = System.Drawing.Color.Empty;
            this.fdcVelocity.Location = new System.Drawing.Point(8, 152);
            this.fdcVelocity.Name = "fdcVelocity";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocity, false);
            this.fdcVelocity.Size = new System.Drawing.Size(344, 22);
            this.fdcVelocity.StandardCheckBox = false;
            this.fdcVelocity.TabIndex = 5;
            this.fdcVelocity.TabStop = false;
            this.fdcVelocity.UnitsContextMenu = true;
            // 
            // fdcCriticalSlope
            // 
            this.fdcCriticalSlope.FieldDefinition = null;
            this.fdcCriticalSlope.FieldDefinitionName = null;
            this.fdcCriticalSlope.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcCriticalSlope.HighReadOnlyColor = false;
            this.fdcCriticalSlope.InputBackColor = System.Drawing.Color.Empty;
            this.fdcCriticalSlope.Location = new System.Drawing.Point(8, 128);
            this.fdcCriticalSlope.Name = "fdcCriticalSlope";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcCriticalSlope, false);
            this.fdcCriticalSlope.Size = new System.Drawing.Size(344, 22);
            this.fdcCriticalSlope.StandardCheckBox = false;
            this.fdcCriticalSlope.TabIndex = 4;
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
            this.fdcCriticalDepth.Location = new System.Drawing.Point(8, 104);
            this.fdcCriticalDepth.Name = "fdcCriticalDepth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcCriticalDepth, false);
            this.fdcCriticalDepth.Size = new System.Drawing.Size(344, 22);
            this.fdcCriticalDepth.StandardCheckBox = false;
            this.fdcCriticalDepth.TabIndex = 3;
            this.fdcCriticalDepth.TabStop = false;
            this.fdcCriticalDepth.UnitsContextMenu = true;
            // 
            // fdcTopWidth
            // 
            this.fdcTopWidth.FieldDefinition = null;
            this.fdcTopWidth.FieldDefinitionName = null;
            this.fdcTopWidth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcTopWidth.HighReadOnlyColor = false;
            this.fdcTopWidth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcTopWidth.Location = new System.Drawing.Point(8, 80);
            this.fdcTopWidth.Name = "fdcTopWidth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcTopWidth, false);
            this.fdcTopWidth.Size = new System.Drawing.Size(344, 22);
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
            this.fdcWettedPerimeter.Size = new System.Drawing.Size(344, 22);
            this.fdcWettedPerimeter.StandardCheckBox = false;
            this.fdcWettedPerimeter.TabIndex = 1;
            this.fdcWettedPerimeter.TabStop = false;
            this.fdcWettedPerimeter.UnitsContextMenu = true;
            // 
            // fdcFlowArea
            // 
            this.fdcFlowArea.FieldDefinition = null;
            this.fdcFlowArea.FieldDefinitionName = null;
            this.fdcFlowArea.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcFlowArea.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcFlowArea.HighReadOnlyColor = false;
            this.fdcFlowArea.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFlowArea.Location = new System.Drawing.Point(8, 8);
            this.fdcFlowArea.Name = "fdcFlowArea";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowArea, false);
            this.fdcFlowArea.Size = new System.Drawing.Size(344, 22);
            this.fdcFlowArea.StandardCheckBox = false;
            this.fdcFlowArea.TabIndex = 0;
            this.fdcFlowArea.TabStop = false;
            this.fdcFlowArea.UnitsContextMenu = true;
            // 
            // fdcFrictionFactor
            // 
            this.fdcFrictionFactor.FieldDefinition = null;
            this.fdcFrictionFactor.FieldDefinitionName = null;
            this.fdcFrictionFactor.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcFrictionFactor.HighReadOnlyColor = false;
            this.fdcFrictionFactor.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFrictionFactor.Location = new System.Drawing.Point(8, 272);
            this.fdcFrictionFactor.Name = "fdcFrictionFactor";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFrictionFactor, false);
            this.fdcFrictionFactor.Size = new System.Drawing.Size(344, 22);
            this.fdcFrictionFactor.StandardCheckBox = false;
            this.fdcFrictionFactor.TabIndex = 10;
            this.fdcFrictionFactor.TabStop = false;
            this.fdcFrictionFactor.UnitsContextMenu = true;
            this.fdcFrictionFactor.Visible = false;
            // 
            // fdcReynoldsNumber
            // 
            this.fdcReynoldsNumber.FieldDefinition = null;
            this.fdcReynoldsNumber.FieldDefinitionName = null;
            this.fdcReynoldsNumber.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcReynoldsNumber.HighReadOnlyColor = false;
            this.fdcReynoldsNumber.InputBackColor = System.Drawing.Color.Empty;
            this.fdcReynoldsNumber.Location = new System.Drawing.Point(8, 296);
            this.fdcReynoldsNumber.Name = "fdcReynoldsNumber";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcReynoldsNumber, false);
            this.fdcReynoldsNumber.Size = new System.Drawing.Size(344, 22);
            this.fdcReynoldsNumber.StandardCheckBox = false;
            this.fdcReynoldsNumber.TabIndex = 11;
            this.fdcReynoldsNumber.TabStop = false;
            this.fdcReynoldsNumber.UnitsContextMenu = true;
            this.fdcReynoldsNumber.Visible = false;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.fdcRightSideSlope);
            this.panel2.Controls.Add(this.fdcLeftSideSlope);
            this.panel2.Controls.Add(this.fdcDischarge);
            this.panel2.Controls.Add(this.fdcBottomWidth);
            this.panel2.Controls.Add(this.fdcDepth);
            this.panel2.Controls.Add(this.fdcRoughness);
            this.panel2.Controls.Add(this.fdcSlope);
            this.panel2.Controls.Add(this.fdcKinematicViscosity);
            this.panel2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.panel2.Location = new System.Drawing.Point(0, 45);
            this.panel2.Name = "panel2";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
            this.panel2.Size = new System.Drawing.Size(328, 328);
            this.panel2.TabIndex = 4;
            // 
            // fdcRightSideSlope
            // 
            this.fdcRightSideSlope.FieldDefinition = null;
            this.fdcRightSideSlope.FieldDefinitionName = null;
            this.fdcRightSideSlope.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcRightSideSlope.HighReadOnlyColor = true;
            this.fdcRightSideSlope.InputBackColor = System.Drawing.Color.Empty;
            this.fdcRightSideSlope.Location = new System.Drawing.Point(8, 104);
            this.fdcRightSideSlope.Name = "fdcRightSideSlope";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcRightSideSlope, false);
            this.fdcRightSideSlope.Size = new System.Drawing.Size(344, 22);
            this.fdcRightSideSlope.StandardCheckBox = false;
            this.fdcRightSideSlope.TabIndex = 4;
            this.fdcRightSideSlope.UnitsContextMenu = true;
            // 
            // fdcLeftSideSlope
            // 
            this.fdcLeftSideSlope.FieldDefinition = null;
            this.fdcLeftSideSlope.FieldDefinitionName = null;
            this.fdcLeftSideSlope.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcLeftSideSlope.HighReadOnlyColor = true;
            this.fdcLeftSideSlope.InputBackColor = System.Drawing.Color.Empty;
            this.fdcLeftSideSlope.Location = new System.Drawing.Point(8, 80);
            this.fdcLeftSideSlope.Name = "fdcLeftSideSlope";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcLeftSideSlope, false);
            this.fdcLeftSideSlope.Size = new System.Drawing.Size(344, 22);
            this.fdcLeftSideSlope.StandardCheckBox = false;
            this.fdcLeftSideSlope.TabIndex = 3;
            this.fdcLeftSideSlope.UnitsContextMenu = true;
            // 
            // fdcDischarge
            // 
            this.fdcDischarge.FieldDefinition = null;
            this.fdcDischarge.FieldDefinitionName = null;
            this.fdcDischarge.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDischarge.HighReadOnlyColor = true;
            this.fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDischarge.Location = new System.Drawing.Point(8, 152);
            this.fdcDischarge.Name = "fdcDischarge";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischarge, false);
            this.fdcDischarge.Size = new System.Drawing.Size(344, 22);
            this.fdcDischarge.StandardCheckBox = false;
            this.fdcDischarge.TabIndex = 6;
            this.fdcDischarge.UnitsContextMenu = true;
            // 
            // fdcBottomWidth
            // 
            this.fdcBottomWidth.FieldDefinition = null;
            this.fdcBottomWidth.FieldDefinitionName = null;
            this.fdcBottomWidth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcBottomWidth.HighReadOnlyColor = true;
            this.fdcBottomWidth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcBottomWidth.Location = new System.Drawing.Point(8, 128);
            this.fdcBottomWidth.Name = "fdcBottomWidth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcBottomWidth, false);
            this.fdcBottomWidth.Size = new System.Drawing.Size(344, 22);
            this.fdcBottomWidth.StandardCheckBox = false;
            this.fdcBottomWidth.TabIndex = 5;
            this.fdcBottomWidth.UnitsContextMenu = true;
            // 
            // fdcDepth
            // 
            this.fdcDepth.FieldDefinition = null;
            this.fdcDepth.FieldDefinitionName = null;
            this.fdcDepth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDepth.HighReadOnlyColor = true;
            this.fdcDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDepth.Location = new System.Drawing.Point(8, 56);
            this.fdcDepth.Name = "fdcDepth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDepth, false);
            this.fdcDepth.Size = new System.Drawing.Size(344, 22);
            this.fdcDepth.StandardCheckBox = false;
            this.fdcDepth.TabIndex = 2;
            this.fdcDepth.UnitsContextMenu = true;
            // 
            // fdcRoughness
            // 
            this.fdcRoughness.FieldDefinition = null;
            this.fdcRoughness.FieldDefinitionName = null;
            this.fdcRoughness.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcRoughness.HighReadOnlyColor = true;
            this.fdcRoughness.InputBackColor = System.Drawing.Color.Empty;
            this.fdcRoughness.Location = new System.Drawing.Point(8, 8);
            this.fdcRoughness.Name = "fdcRoughness";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcRoughness, false);
            this.fdcRoughness.Size = new System.Drawing.Size(344, 22);
            this.fdcRoughness.StandardCheckBox = false;
            this.fdcRoughness.TabIndex = 0;
            this.fdcRoughness.UnitsContextMenu = true;
            // 
            // fdcSlope
            // 
            this.fdcSlope.FieldDefinition = null;
            this.fdcSlope.FieldDefinitionName = null;
            this.fdcSlope.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcSlope.HighReadOnlyColor = true;
            this.fdcSlope.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSlope.Location = new System.Drawing.Point(8, 32);
            this.fdcSlope.Name = "fdcSlope";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSlope, false);
            this.fdcSlope.Size = new System.Drawing.Size(344, 22);
            this.fdcSlope.StandardCheckBox = false;
            this.fdcSlope.TabIndex = 1;
            this.fdcSlope.UnitsContextMenu = true;
            // 
            // fdcKinematicViscosity
            // 
            this.fdcKinematicViscosity.FieldDefinition = null;
            this.fdcKinematicViscosity.FieldDefinitionName = null;
            this.fdcKinematicViscosity.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcKinematicViscosity.HighReadOnlyColor = true;
            this.fdcKinematicViscosity.InputBackColor = System.Drawing.Color.Empty;
            this.fdcKinematicViscosity.Location = new System.Drawing.Point(8, 176);
            this.fdcKinematicViscosity.Name = "fdcKinematicViscosity";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcKinematicViscosity, false);
            this.fdcKinematicViscosity.Size = new System.Drawing.Size(344, 22);
            this.fdcKinematicViscosity.StandardCheckBox = false;
            this.fdcKinematicViscosity.TabIndex = 7;
            this.fdcKinematicViscosity.UnitsContextMenu = true;
            this.fdcKinematicViscosity.Visible = false;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel4.Controls.Add(this.fdcGVFCriticalSlope);
            this.panel4.Controls.Add(this.fdcGVFChannelSlope);
            this.panel4.Controls.Add(this.fdcGVFCriticalDepth);
            this.panel4.Controls.Add(this.fdcGVFNormalDepth);
            this.panel4.Controls.Add(this.fdcProfileDescription);
            this.panel4.Controls.Add(this.fdcUpstreamVelocity);
            this.panel4.Controls.Add(this.fdcProfileHeadloss);
            this.panel4.Controls.Add(this.fdcDownstreamVelocity);
            this.panel4.Location = new System.Drawing.Point(328, 45);
            this.panel4.Name = "panel4";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel4, false);
            this.panel4.Size = new System.Drawing.Size(328, 328);
            this.panel4.TabIndex = 5;
            // 
            // fdcGVFCriticalSlope
            // 
            this.fdcGVFCriticalSlope.FieldDefinition = null;
            this.fdcGVFCriticalSlope.FieldDefinitionName = null;
            this.fdcGVFCriticalSlope.HighReadOnlyColor = false;
            this.fdcGVFCriticalSlope.InputBackColor = System.Drawing.Color.Empty;
            this.fdcGVFCriticalSlope.Location = new System.Drawing.Point(8, 176);
            this.fdcGVFCriticalSlope.Name = "fdcGVFCriticalSlope";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFCriticalSlope, false);
            this.fdcGVFCriticalSlope.Size = new System.Drawing.Size(344, 22);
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
            this.fdcGVFChannelSlope.Location = new System.Drawing.Point(8, 152);
            this.fdcGVFChannelSlope.Name = "fdcGVFChannelSlope";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFChannelSlope, false);
            this.fdcGVFChannelSlope.Size = new System.Drawing.Size(344, 22);
            this.fdcGVFChannelSlope.StandardCheckBox = false;
            this.fdcGVFChannelSlope.TabIndex = 8;
            this.fdcGVFChannelSlope.TabStop = false;
            this.fdcGVFChannelSlope.UnitsContextMenu = true;
            // 
            // fdcGVFCriticalDepth
            // 
            this.fdcGVFCriticalDepth.FieldDefinition = null;
            this.fdcGVFCriticalDepth.FieldDefinitionName = null;
            this.fdcGVFCriticalDepth.HighReadOnlyColor = false;
            this.fdcGVFCriticalDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcGVFCriticalDepth.Location = new System.Drawing.Point(8, 128);
            this.fdcGVFCriticalDepth.Name = "fdcGVFCriticalDepth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFCriticalDepth, false);
            this.fdcGVFCriticalDepth.Size = new System.Drawing.Size(344, 22);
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
            this.fdcGVFNormalDepth.Location = new System.Drawing.Point(8, 104);
            this.fdcGVFNormalDepth.Name = "fdcGVFNormalDepth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFNormalDepth, false);
            this.fdcGVFNormalDepth.Size = new System.Drawing.Size(344, 22);
            this.fdcGVFNormalDepth.StandardCheckBox = false;
            this.fdcGVFNormalDepth.TabIndex = 6;
            this.fdcGVFNormalDepth.TabStop = false;
            this.fdcGVFNormalDepth.UnitsContextMenu = true;
            // 
            // fdcProfileDescription
            // 
            this.fdcProfileDescription.FieldDefinition = null;
            this.fdcProfileDescription.FieldDefinitionName = null;
            this.fdcProfileDescription.HighReadOnlyColor = false;
            this.fdcProfileDescription.InputBackColor = System.Drawing.Color.Empty;
            this.fdcProfileDescription.Location = new System.Drawing.Point(8, 8);
            this.fdcProfileDescription.Name = "fdcProfileDescription";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcProfileDescription, false);
            this.fdcProfileDescription.Size = new System.Drawing.Size(344, 22);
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
            this.fdcUpstreamVelocity.Location = new System.Drawing.Point(8, 80);
            this.fdcUpstreamVelocity.Name = "fdcUpstreamVelocity";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcUpstreamVelocity, false);
            this.fdcUpstreamVelocity.Size = new System.Drawing.Size(344, 22);
            this.fdcUpstreamVelocity.StandardCheckBox = false;
            this.fdcUpstreamVelocity.TabIndex = 5;
            this.fdcUpstreamVelocity.TabStop = false;
            this.fdcUpstreamVelocity.UnitsContextMenu = true;
            // 
            // fdcProfileHeadloss
            // 
            this.fdcProfileHeadloss.FieldDefinition = null;
            this.fdcProfileHeadloss.FieldDefinitionName = null;
            this.fdcProfileHeadloss.HighReadOnlyColor = false;
            this.fdcProfileHeadloss.InputBackColor = System.Drawing.Color.Empty;
            this.fdcProfileHeadloss.Location = new System.Drawing.Point(8, 32);
            this.fdcProfileHeadloss.Name = "fdcProfileHeadloss";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcProfileHeadloss, false);
            this.fdcProfileHeadloss.Size = new System.Drawing.Size(344, 22);
            this.fdcProfileHeadloss.StandardCheckBox = false;
            this.fdcProfileHeadloss.TabIndex = 1;
            this.fdcProfileHeadloss.TabStop = false;
            this.fdcProfileHeadloss.UnitsContextMenu = true;
            // 
            // fdcDownstreamVelocity
            // 
            this.fdcDownstreamVelocity.FieldDefinition = null;
            this.fdcDownstreamVelocity.FieldDefinitionName = null;
            this.fdcDownstreamVelocity.HighReadOnlyColor = false;
            this.fdcDownstreamVelocity.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDownstreamVelocity.Location = new System.Drawing.Point(8, 56);
            this.fdcDownstreamVelocity.Name = "fdcDownstreamVelocity";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDownstreamVelocity, false);
            this.fdcDownstreamVelocity.Size = new System.Drawing.Size(344, 22);
            this.fdcDownstreamVelocity.StandardCheckBox = false;
            this.fdcDownstreamVelocity.TabIndex = 4;
            this.fdcDownstreamVelocity.TabStop = false;
            this.fdcDownstreamVelocity.UnitsContextMenu = true;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Controls.Add(this.fdcLength);
            this.panel3.Controls.Add(this.fdcNumberOfSteps);
            this.panel3.Controls.Add(this.fdcUpstreamDepth);
            this.panel3.Controls.Add(this.fdcDownstreamDepth);
            this.panel3.Location = new System.Drawing.Point(0, 45);
            this.panel3.Name = "panel3";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel3, false);
            this.panel3.Size = new System.Drawing.Size(328, 328);
            this.panel3.TabIndex = 0;
            // 
            // fdcLength
            // 
            this.fdcLength.FieldDefinition = null;
            this.fdcLength.FieldDefinitionName = null;
            this.fdcLength.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcLength.HighReadOnlyColor = true;
            this.fdcLength.InputBackColor = System.Drawing.Color.Empty;
            this.fdcLength.Location = new System.Drawing.Point(8, 56);
            this.fdcLength.Name = "fdcLength";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcLength, false);
            this.fdcLength.Size = new System.Drawing.Size(344, 22);
            this.fdcLength.StandardCheckBox = false;
            this.fdcLength.TabIndex = 2;
            this.fdcLength.UnitsContextMenu = true;
            // 
            // fdcNumberOfSteps
            // 
            this.fdcNumberOfSteps.FieldDefinition = null;
            this.fdcNumberOfSteps.FieldDefinitionName = null;
            this.fdcNumberOfSteps.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcNumberOfSteps.HighReadOnlyColor = true;
            this.fdcNumberOfSteps.InputBackColor = System.Drawing.Color.Empty;
            this.fdcNumberOfSteps.Location = new System.Drawing.Point(8, 80);
            this.fdcNumberOfSteps.Name = "fdcNumberOfSteps";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcNumberOfSteps, false);
            this.fdcNumberOfSteps.Size = new System.Drawing.Size(344, 22);
            this.fdcNumberOfSteps.StandardCheckBox = false;
            this.fdcNumberOfSteps.TabIndex = 3;
            this.fdcNumberOfSteps.UnitsContextMenu = true;
            // 
            // fdcUpstreamDepth
            // 
            this.fdcUpstreamDepth.FieldDefinition = null;
            this.fdcUpstreamDepth.FieldDefinitionName = null;
            this.fdcUpstreamDepth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcUpstreamDepth.HighReadOnlyColor = true;
            this.fdcUpstreamDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcUpstreamDepth.Location = new System.Drawing.Point(8, 32);
            this.fdcUpstreamDepth.Name = "fdcUpstreamDepth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcUpstreamDepth, false);
            this.fdcUpstreamDepth.Size = new System.Drawing.Size(344, 22);
            this.fdcUpstreamDepth.StandardCheckBox = false;
            this.fdcUpstreamDepth.TabIndex = 1;
            this.fdcUpstreamDepth.UnitsContextMenu = true;
            // 
            // fdcDownstreamDepth
            // 
            this.fdcDownstreamDepth.FieldDefinition = null;
            this.fdcDownstreamDepth.FieldDefinitionName = null;
            this.fdcDownstreamDepth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDownstreamDepth.HighReadOnlyColor = true;
            this.fdcDownstreamDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDownstreamDepth.Location = new System.Drawing.Point(8, 8);
            this.fdcDownstreamDepth.Name = "fdcDownstreamDepth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDownstreamDepth, false);
            this.fdcDownstreamDepth.Size = new System.Drawing.Size(344, 22);
            this.fdcDownstreamDepth.StandardCheckBox = false;
            this.fdcDownstreamDepth.TabIndex = 0;
            this.fdcDownstreamDepth.UnitsContextMenu = true;
            // 
            // tabControlExtWorksheet
            // 
            this.tabControlExtWorksheet.Controls.Add(this.tabPageExtUF);
            this.tabControlExtWorksheet.Controls.Add(this.tabPageExtGVF);
            this.tabControlExtWorksheet.Controls.Add(this.tabPageExtMessages);
            this.tabControlExtWorksheet.HotTrack = true;
            this.tabControlExtWorksheet.Location = new System.Drawing.Point(0, 8);
            this.tabControlExtWorksheet.Name = "tabControlExtWorksheet";
            this.tabControlExtWorksheet.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtWorksheet, false);
            this.tabControlExtWorksheet.Size = new System.Drawing.Size(664, 400);
            this.tabControlExtWorksheet.TabIndex = 2;
            this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
            // 
            // tabPageExtUF
            // 
            this.tabPageExtUF.Controls.Add(this.solveButtonControl);
            this.tabPageExtUF.Controls.Add(this.fdcFrictionMethod);
            this.tabPageExtUF.Controls.Add(this.panel1);
            this.tabPageExtUF.Controls.Add(this.panel2);
            this.tabPageExtUF.Controls.Add(this.fdcSolveFor);
            this.tabPageExtUF.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtUF.Name = "tabPageExtUF";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtUF, false);
            this.tabPageExtUF.Size = new System.Drawing.Size(656, 374);
            this.tabPageExtUF.TabIndex = 0;
            this.tabPageExtUF.Text = "Uniform Flow";
            // 
            // solveButtonControl
            // 
            this.solveButtonControl.Location = new System.Drawing.Point(256, 12);
            this.solveButtonControl.Name = "solveButtonControl";
            this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
            this.solveButtonControl.TabIndex = 6;
            // 
            // fdcFrictionMethod
            // 
            this.fdcFrictionMethod.FieldDefinition = null;
            this.fdcFrictionMethod.FieldDefinitionName = null;
            this.fdcFrictionMethod.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcFrictionMethod.HighReadOnlyColor = true;
            this.fdcFrictionMethod.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFrictionMethod.Location = new System.Drawing.Point(336, 12);
            this.fdcFrictionMethod.Name = "fdcFrictionMethod";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFrictionMethod, false);
            this.fdcFrictionMethod.Size = new System.Drawing.Size(304, 22);
            this.fdcFrictionMethod.StandardCheckBox = false;
            this.fdcFrictionMethod.TabIndex = 1;
            this.fdcFrictionMethod.UnitsContextMenu = true;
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
            this.fdcSolveFor.TabIndex = 0;
            this.fdcSolveFor.UnitsContextMenu = true;
            // 
            // tabPageExtGVF
            // 
            this.tabPageExtGVF.Controls.Add(this.solveGVFButtonControl);
            this.tabPageExtGVF.Controls.Add(this.panel3);
            this.tabPageExtGVF.Controls.Add(this.panel4);
            this.tabPageExtGVF.Controls.Add(this.fdcGVFBackwater);
            this.tabPageExtGVF.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtGVF.Name = "tabPageExtGVF";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGVF, false);
            this.tabPageExtGVF.Size = new System.Drawing.Size(656, 374);
            this.tabPageExtGVF.TabIndex = 1;
            this.tabPageExtGVF.Text = "Gradually Varied Flow";
            // 
            // solveGVFButtonControl
            // 
            this.solveGVFButtonControl.Location = new System.Drawing.Point(256, 12);
            this.solveGVFButtonControl.Name = "solveGVFButtonControl";
            this.solveGVFButtonControl.Size = new System.Drawing.Size(24, 22);
            this.solveGVFButtonControl.TabIndex = 6;
            // 
            // fdcGVFBackwater
            // 
            this.fdcGVFBackwater.FieldDefinition = null;
            this.fdcGVFBackwater.FieldDefinitionName = null;
            this.fdcGVFBackwater.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcGVFBackwater.HighReadOnlyColor = true;
            this.fdcGVFBackwater.InputBackColor = System.Drawing.Color.Empty;
            this.fdcGVFBackwater.Location = new System.Drawing.Point(8, 12);
            this.fdcGVFBackwater.Name = "fdcGVFBackwater";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFBackwater, false);
            this.fdcGVFBackwater.Size = new System.Drawing.Size(272, 22);
            this.fdcGVFBackwater.StandardCheckBox = false;
            this.fdcGVFBackwater.TabIndex = 0;
            this.fdcGVFBackwater.UnitsContextMenu = true;
            // 
            // tabPageExtMessages
            // 
            this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
            this.tabPageExtMessages.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtMessages.Name = "tabPageExtMessages";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
            this.tabPageExtMessages.Size = new System.Drawing.Size(656, 374);
            this.tabPageExtMessages.TabIndex = 2;
            this.tabPageExtMessages.Text = "Messages";
            // 
            // worksheetMessagesControl
            // 
            this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
            this.worksheetMessagesControl.Name = "worksheetMessagesControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
            this.worksheetMessagesControl.Size = new System.Drawing.Size(640, 344);
            this.worksheetMessagesControl.TabIndex = 0;
            // 
            // fdcHydraulicRadius
            // 
            this.fdcHydraulicRadius.FieldDefinition = null;
            this.fdcHydraulicRadius.FieldDefinitionName = null;
            this.fdcHydraulicRadius.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcHydraulicRadius.HighReadOnlyColor = false;
            this.fdcHydraulicRadius.InputBackColor = System.Drawing.Color.Empty;
            this.fdcHydraulicRadius.Location = new System.Drawing.Point(8, 56);
            this.fdcHydraulicRadius.Name = "fdcHydraulicRadius";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcHydraulicRadius, false);
            this.fdcHydraulicRadius.Size = new System.Drawing.Size(344, 22);
            this.fdcHydraulicRadius.StandardCheckBox = false;
            this.fdcHydraulicRadius.TabIndex = 12;
            this.fdcHydraulicRadius.TabStop = false;
            this.fdcHydraulicRadius.UnitsContextMenu = true;
            // 
            // TrapezoidalWorksheetForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(666, 432);
            this.Controls.Add(this.tabControlExtWorksheet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "TrapezoidalWorksheetForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "Trapezoidal Channel Worksheet";
            this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
            this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.tabControlExtWorksheet.ResumeLayout(false);
            this.tabPageExtUF.ResumeLayout(false);
            this.tabPageExtGVF.ResumeLayout(false);
            this.tabPageExtMessages.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

	}
}
