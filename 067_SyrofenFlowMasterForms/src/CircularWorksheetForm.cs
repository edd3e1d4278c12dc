/*
 * Drives a worksheet window for flow in a circular pipe, with tabs for uniform flow, gradually
 * varied flow and messages. The constructor builds the controls and keeps the form model. The
 * InitializeVisually, InitializeBindings and InitializeEvents overrides bind each
 * FieldDefinitionControl to a named field of the circular element editor model and listen for
 * changes of the friction method. HandleSolveWorksheet is the central step: it checks registration
 * and feature availability, runs Solve, updates the status bar and messages tab icon, then
 * refreshes every bound control. The rating table, rating curve and profile-points commands solve
 * first and open their window only when that returns true; CopyWorksheetData puts label, value and
 * unit lines on the clipboard.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Pipes;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Framework.Manager;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.Framework.Adapting;
using Syrofen.FlowMaster.Application;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.FlowMaster.Application.Pipes;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Images;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Open Channel Circular Worksheet Form
	/// </summary>
	public class CircularWorksheetForm : WorksheetChannelForm
	{
		#region Class Member Variables

			/// <summary>
			/// Typed reference to the form model given to the constructor; the rest of the class
			/// reads the model through the CircularWorksheetFormModel property, which casts
			/// FormModel on each access.
			/// </summary>
			private CircularWorksheetEditorFormModel m_CircularWorksheetFormModel;
			/// <summary>
			/// The rating curve setup dialog most recently opened by OpenRatingCurveSetupForm; each
			/// call replaces it with a new instance.
			/// </summary>
			private RatingCurveSetupForm ratingCurveSetupForm;

		#endregion	

		#region Windows Form Designer generated code
		
		/// <summary>
		/// Output panel of the uniform-flow tab. fdcFrictionFactor and fdcReynoldsNumber here start
		/// hidden and are shown only while a Darcy-Weisbach friction method is selected.
		/// </summary>
		private System.Windows.Forms.Panel panelUFOutputs;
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
		private FieldDefinitionControl fdcPercentFull;
		private FieldDefinitionControl fdcMaximumDischarge;
		private FieldDefinitionControl fdcDischargeFull;
		private FieldDefinitionControl fdcSlopeFull;
		/// <summary>
		/// Input panel of the uniform-flow tab. fdcRoughness is rebound between the RoughnessHeight
		/// and RoughnessCoefficient fields as the friction method changes, and
		/// fdcKinematicViscosity is visible only in the Darcy-Weisbach modes.
		/// </summary>
		private System.Windows.Forms.Panel panelUFInputs;
		private FieldDefinitionControl fdcDischarge;
		private FieldDefinitionControl fdcDiameter;
		private FieldDefinitionControl fdcDepth;
		private FieldDefinitionControl fdcRoughness;
		private FieldDefinitionControl fdcSlope;
		private FieldDefinitionControl fdcKinematicViscosity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcNumberOfSteps;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLength;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcUpstreamDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDownstreamDepth;
		/// <summary>
		/// Inputs of the gradually varied flow tab; invalid values here raise exceptions that
		/// HandleSolveWorksheet tolerates while the uniform-flow tab is selected.
		/// </summary>
		private System.Windows.Forms.Panel panelGVFInputs;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDownstreamVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcUpstreamVelocity;
		private System.Windows.Forms.Panel panelGVFOutput;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcProfileDescription;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcNormalDepthConjugate;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcProfileHeadloss;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcAverageEndDepthOverRise;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcNormalDepthOverRise;
		/// <summary>
		/// Pages are added in the order uniform flow, gradually varied flow, messages, so
		/// SelectedIndex 0, 1 and 2 name those tabs; HandleSolveWorksheet and the selection handler
		/// test these indices.
		/// </summary>
		private System.Windows.Forms.TabControl tabControlExtWorksheet;
		private System.Windows.Forms.TabPage tabPageExtUF;
		private System.Windows.Forms.TabPage tabPageExtGVF;
		private TabPage tabPageExtMessages;
		/// <summary>
		/// Hosts the Notes and Messages field controls that InitializeBindings binds and
		/// CopyWorksheetData reads.
		/// </summary>
		private WorksheetMessagesControl worksheetMessagesControl;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFCriticalDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFNormalDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFCriticalSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFChannelSlope;
		private FieldDefinitionControl fdcSolveFor;
		private FieldDefinitionControl fdcFrictionMethod;
		private FieldDefinitionControl fdcGVFBackwater;
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveGVFButtonControl;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHydraulicRadius;

		#endregion

		#region Class Member Variables

			/// <summary>
			/// Required designer variable.
			/// </summary>
			private System.ComponentModel.Container components = null;
		
		#endregion

		#region Constructors, Destructors, and Cleanup
			
			/// <summary>
			/// Worksheet for Open Channel Circular Element Editor Model 
			/// </summary>
			/// <param name="amodel">Model object containing user selections for this form</param>
			/// <param name="aIdentifier">Identifier for this type of form.  
			/// Defined by static method IdentifierString in the factory classes</param> 
			/// <param name="nodeModel">Tree node containing this element.</param> 
			public CircularWorksheetForm( SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel ) : base( amodel, aIdentifier, nodeModel )
			{
				// Must run first: InitializeIcons and every later binding step touch controls that
				// only exist after this call.
				InitializeComponent();
				// The cast throws InvalidCastException if the caller passes any other kind of form
				// model.
				m_CircularWorksheetFormModel = (CircularWorksheetEditorFormModel)amodel;
				// Records the circular element id in the inherited m_ElementID field.
				m_ElementID = CircularElementEditorModel.ElementId;

				// Placed after InitializeComponent because it assigns images to
				// tabControlExtWorksheet and tabPageExtMessages.
				InitializeIcons();

				// HandleSolveWorksheet passes this feature type to CheckAvailableFeatureTypes
				// before every solve.
				FeatureType = OtherCompanyNameFeatureType.Pipes;
			}


			/// <summary>
			/// Required default constructor.
			/// </summary>
			/// <remarks>
			/// Will never be called at run time.
			/// </remarks>
			public CircularWorksheetForm( )
			{
			}
		
		#endregion

		#region Implementation

		/// <summary>
		/// Builds the clipboard text from the values currently held by the bound field definitions,
		/// without solving first. Each line has the form label, value and display unit joined by
		/// spaces; for example a label "Diameter", value 1.5 and unit "ft" give "Diameter 1.5 ft".
		/// The roughness line reflects whichever field fdcRoughness is bound to at the time.
		/// </summary>
		public override void CopyWorksheetData()
		{
			string rC = fdcRoughness.FieldDefinition.FormLabel + " " + fdcRoughness.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcRoughness.FieldDefinition);
			string slopeC = fdcSlope.FieldDefinition.FormLabel + " " + fdcSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSlope.FieldDefinition);
			string depthC = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDepth.FieldDefinition);
			string diameterC = fdcDiameter.FieldDefinition.FormLabel + " " + fdcDiameter.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDiameter.FieldDefinition);
			string dischargeC = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);
			string kinematicViscosityC = fdcKinematicViscosity.FieldDefinition.FormLabel + " " + fdcKinematicViscosity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcKinematicViscosity.FieldDefinition);
			string flowAreaC = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition);
			string wettedPerimeterC = fdcWettedPerimeter.FieldDefinition.FormLabel + " " + fdcWettedPerimeter.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcWettedPerimeter.FieldDefinition);
			string hydraulicRadiusC = fdcHydraulicRadius.FieldDefinition.FormLabel + " " + fdcHydraulicRadius.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcHydraulicRadius.FieldDefinition);
			string topWidthC = fdcTopWidth.FieldDefinition.FormLabel + " " + fdcTopWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcTopWidth.FieldDefinition);
			string criticalDepthC = fdcCriticalDepth.FieldDefinition.FormLabel + " " + fdcCriticalDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcCriticalDepth.FieldDefinition);
			string percentFullC = fdcPercentFull.FieldDefinition.FormLabel + " " + fdcPercentFull.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcPercentFull.FieldDefinition);
			string criticalSlopeC = fdcCriticalSlope.FieldDefinition.FormLabel + " " + fdcCriticalSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcCriticalSlope.FieldDefinition);
			string velocityC = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);
			string velocityHeadC = fdcVelocityHead.FieldDefinition.FormLabel + " " + fdcVelocityHead.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcVelocityHead.FieldDefinition);
			string specificEnergyC = fdcSpecificEnergy.FieldDefinition.FormLabel + " " + fdcSpecificEnergy.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSpecificEnergy.FieldDefinition);
			string froudeNumberC = fdcFroudeNumber.FieldDefinition.FormLabel + " " + fdcFroudeNumber.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFroudeNumber.FieldDefinition);
			string maximumDischargeC = fdcMaximumDischarge.FieldDefinition.FormLabel + " " + fdcMaximumDischarge.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcMaximumDischarge.FieldDefinition);
			string dischargeFullC = fdcDischargeFull.FieldDefinition.FormLabel + " " + fdcDischargeFull.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDischargeFull.FieldDefinition);
			string slopeFullC = fdcSlopeFull.FieldDefinition.FormLabel + " " + fdcSlopeFull.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSlopeFull.FieldDefinition);
			string flowTypeC = fdcFlowType.FieldDefinition.FormLabel + " " + fdcFlowType.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFlowType.FieldDefinition);
			string frictionFactorC = fdcFrictionFactor.FieldDefinition.FormLabel + " " + fdcFrictionFactor.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFrictionFactor.FieldDefinition);
			string reynoldsNumberC = fdcReynoldsNumber.FieldDefinition.FormLabel + " " + fdcReynoldsNumber.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcReynoldsNumber.FieldDefinition);
			// The messages and notes lines carry only label and value, with no unit part.
			string messagesC = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
			string notesC = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

			// The friction method is read from the current element, not from the combo box, to
			// decide which extra lines to include.
			SelectedFrictionMethod frictionMethod = CircularElementEditorModel.CurrentElement.SelectedFrictionMethod;

			// Five input lines in a fixed order, each ending in NewLine.
			string inputsColumn1 = rC + NewLine +
					  slopeC + NewLine +
					  depthC + NewLine +
					  diameterC + NewLine +
					  dischargeC + NewLine;

			// Fifteen output lines; friction factor and Reynolds number are added after these only
			// in the Darcy-Weisbach modes.
			string outputsColumn1 = flowAreaC + NewLine +
							wettedPerimeterC + NewLine +
							hydraulicRadiusC + NewLine +
							topWidthC + NewLine +
							criticalDepthC + NewLine +
							percentFullC + NewLine +
							criticalSlopeC + NewLine +
							velocityC + NewLine +
							velocityHeadC + NewLine +
							specificEnergyC + NewLine +
							froudeNumberC + NewLine +
							maximumDischargeC + NewLine +
							dischargeFullC + NewLine +
							slopeFullC + NewLine +
							flowTypeC + NewLine;

			// Matches the visibility rule in InitializeBindings and HandleFrictionMethodSet:
			// viscosity follows discharge in the inputs, and friction factor then Reynolds number
			// follow flow type in the outputs.
			if (frictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite || frictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
			{
				inputsColumn1 = inputsColumn1 + kinematicViscosityC + NewLine;
				outputsColumn1 = outputsColumn1 + frictionFactorC + NewLine;
				outputsColumn1 = outputsColumn1 + reynoldsNumberC + NewLine;
			}

			// Final layout is inputs, blank line, outputs, blank line, the GVF block, two blank
			// lines, messages and notes. The one-argument SetDataObject does not keep the data on
			// the clipboard after the application exits.
			Clipboard.SetDataObject(
				inputsColumn1 + NewLine +
				outputsColumn1 + NewLine +
				GVFClipboardData + NewLine + NewLine +
				messagesC + NewLine +
				notesC
				 );
		}
		/// <summary>
		/// Solves first so the values handed to the rating table are current; if
		/// HandleSolveWorksheet returns false, no form opens.
		/// </summary>
		public override void OpenRatingTableSetupForm()
		{
			if (HandleSolveWorksheet())
			{
				// Six values from the current element, in the same order that
				// OpenRatingCurveSetupForm uses: roughness coefficient, channel slope, normal
				// depth, diameter, discharge, kinematic viscosity.
				ArrayList alPointsToGet = new ArrayList();

				alPointsToGet.Add(CircularElementEditorModel.CurrentElement.RoughnessCoefficient);
				alPointsToGet.Add(CircularElementEditorModel.CurrentElement.ChannelSlope);
				alPointsToGet.Add(CircularElementEditorModel.CurrentElement.NormalDepth);
				alPointsToGet.Add(CircularElementEditorModel.CurrentElement.Diameter);
				alPointsToGet.Add(CircularElementEditorModel.CurrentElement.Discharge);
				alPointsToGet.Add(CircularElementEditorModel.CurrentElement.KinematicViscosity);

				//create a copy of the element editor model for the rating table
				CircularElementEditorModel ratingtableFormElementEditorModel = (CircularElementEditorModel)CircularElementEditorModel.NewElementEditorModel();
				// The rating table model is attached to the fresh editor model and given the
				// current solve-for value, so the table is set up around the variable the
				// worksheet solves for.
				ratingtableFormElementEditorModel.RatingTableElementEditorModel = new CircularRatingTableElementEditorModel(CircularElementEditorModel.GetRatingElementSelectableFieldIDs(), "CircularRatingTableElementEditorModel", 0, 
																			   CircularElementEditorModel.CurrentElement.WorksheetSolveFor, ratingtableFormElementEditorModel);
				// Copies the editor model's position to the new model.
				ratingtableFormElementEditorModel.Position = CircularElementEditorModel.Position;
				// Loads the current element's saved rating table setup rows into the new model, so
				// earlier setup is shown again.
				ratingtableFormElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(CircularElementEditorModel.CurrentElement.RatingTableSetupCollection);

				//create and open a new form passing the new element editor model and set the return form to the worksheet
				RatingTableSetupForm form = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(), ratingtableFormElementEditorModel, alPointsToGet, MdiParent, ProjectExplorerTreeNodeModel);
				// Modal: this method does not return until the setup dialog closes.
				form.ShowDialog(this);

			}
		}

		/// <summary>
		/// Like OpenRatingTableSetupForm, solves first and opens nothing on failure; in addition it
		/// builds a list of field ids for the curve that depends on the solve-for value.
		/// </summary>
		public override void OpenRatingCurveSetupForm()
		{
			if (HandleSolveWorksheet())
			{
				// The first one or two ids depend on which value is being solved for; four fixed
				// ids are then appended. With Discharge as solve-for, the list is 3, 41, 61, 22,
				// 65, 60.
				ArrayList alIdsToGet = new ArrayList();

				if (CircularElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient)
				{
					alIdsToGet.Add(41);
					alIdsToGet.Add(15);
					
				}
				else if (CircularElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.Discharge)
				{
					alIdsToGet.Add(3);
					alIdsToGet.Add(41);

				}
				else if (CircularElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.ChannelSlope)
				{
					alIdsToGet.Add(41);
					alIdsToGet.Add(14);

				}
				else if (CircularElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
				{
					alIdsToGet.Add(51);
					alIdsToGet.Add(41);
				}
				else
				{
					// For any other solve-for value, the enum's underlying integer is used as the
					// single leading id, so the list has five entries instead of six.
					alIdsToGet.Add((int)CircularElementEditorModel.CurrentElement.WorksheetSolveFor);
				}
				
				alIdsToGet.Add(61);
				alIdsToGet.Add(22);
				alIdsToGet.Add(65);
				alIdsToGet.Add(60);

				// Same six values, in the same order, as in OpenRatingTableSetupForm.
				ArrayList alPointsToGet = new ArrayList();

				alPointsToGet.Add(CircularElementEditorModel.CurrentElement.RoughnessCoefficient);
				alPointsToGet.Add(CircularElementEditorModel.CurrentElement.ChannelSlope);
				alPointsToGet.Add(CircularElementEditorModel.CurrentElement.NormalDepth);
				alPointsToGet.Add(CircularElementEditorModel.CurrentElement.Diameter);
				alPointsToGet.Add(CircularElementEditorModel.CurrentElement.Discharge);
				alPointsToGet.Add(CircularElementEditorModel.CurrentElement.KinematicViscosity);

				//create a copy of the element editor model for the rating curve
				CircularElementEditorModel ratingCurveSetupFormElementEditorModel = (CircularElementEditorModel)CircularElementEditorModel.NewElementEditorModel();

				// The copy gets its own new RatingCurveElementManager, which is also passed to the
				// rating curve model below.
				ratingCurveSetupFormElementEditorModel.CircularRatingCurveElementManager = new RatingCurveElementManager();

				// The rating curve model receives the id list, the copy's presentation, event and
				// undo managers, and the current element's solve-for value and friction method.
				ratingCurveSetupFormElementEditorModel.RatingCurveEditorModel = new CircularRatingCurveElementEditorModel(ratingCurveSetupFormElementEditorModel, alIdsToGet, ratingCurveSetupFormElementEditorModel.GetRatingElementSelectableFieldIDs(), "CircularRatingCurveElementEditorModel", 0, ratingCurveSetupFormElementEditorModel.CircularRatingCurveElementManager, ratingCurveSetupFormElementEditorModel.NumericPresentationManager, ratingCurveSetupFormElementEditorModel.EventChannel, ratingCurveSetupFormElementEditorModel.UndoManager, CircularElementEditorModel.CurrentElement.WorksheetSolveFor, CircularElementEditorModel.CurrentElement.SelectedFrictionMethod);
				ratingCurveSetupFormElementEditorModel.Position = CircularElementEditorModel.Position;
				// Loads the current element's saved rating curve setup into the new model, so
				// earlier setup is shown again.
				ratingCurveSetupFormElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(CircularElementEditorModel.CurrentElement.RatingCurveSetupCollection);

				//create and open a new form passing the new element editor model and set the return form to the worksheet
				ratingCurveSetupForm = new RatingCurveSetupForm(m_formModel.NewFlowMasterFormModel(), ratingCurveSetupFormElementEditorModel, alPointsToGet, MdiParent, ProjectExplorerTreeNodeModel);
				// The dialog is kept in the field and shown modally; this call blocks until it
				// closes.
				ratingCurveSetupForm.ShowDialog(this);

			}
		}

		/// <summary>
		/// Unlike the other open commands, this one does not call HandleSolveWorksheet first. It
		/// builds a new editor model from the current one's name, type id, element manager,
		/// presentation, event and undo managers, project and application model, and the profile
		/// drawing works from that model.
		/// </summary>
		public override void OpenGVFProfileForm()
		{
			var ratingCurveSetupFormElementEditorModel = new CircularElementEditorModel(
				CircularElementEditorModel.Name, 
				CircularElementEditorModel.ElementTypeID,
				CircularElementEditorModel.ElementManager,
				CircularElementEditorModel.NumericPresentationManager, 
				CircularElementEditorModel.EventChannel,
				CircularElementEditorModel.UndoManager,
				CircularElementEditorModel.FlowMasterProject, 
				CircularElementEditorModel.ApplicationModel);

			ratingCurveSetupFormElementEditorModel.Position = CircularElementEditorModel.Position;

			//create drawing and set drawing pane size
			IDrawing drawing = new CircularGVFProfile(ratingCurveSetupFormElementEditorModel);
			drawing.SetDrawingPane(20, 150, 20, 150, 400, 400);

			//create and open a new form passing the new element editor model and set the return form to the worksheet
			GVFProfileForm form = new GVFProfileForm(m_formModel.NewFlowMasterFormModel(), drawing, ProjectExplorerTreeNodeModel);
			// Setting MdiParent makes the profile window a child of the same MDI container as the
			// worksheet; Show returns at once.
			form.MdiParent = MdiParent;
			form.Show();
		}

		/// <summary>
		/// After a successful solve, fills the worksheet's own profile chart model from the current
		/// element's station collection, then opens a chart window that shares that model rather
		/// than a copy.
		/// </summary>
		public override void OpenGVFProfilePointsForm()
		{
			if (HandleSolveWorksheet())
			{
				try
				{
					CircularWorksheetElement worksheetElement = CircularElementEditorModel.CurrentElement;

					ArrayList alPoints = worksheetElement.ProfilePoints;
					CircularElementEditorModel.GVFProfileChartEditorModel.PopulateTable(worksheetElement.GVFProfileStationCollection);

					GVFProfileChartForm form = new GVFProfileChartForm(m_formModel.NewFlowMasterFormModel(), CircularElementEditorModel, CircularElementEditorModel.GVFProfileChartEditorModel, ProjectExplorerTreeNodeModel);
					form.MdiParent = MdiParent;
					form.Show();

				}
				catch (System.Exception)
				{
				}
			}
		}

		/// <summary>
		/// Supplies the circular report editor model type for the inherited detailed-report
		/// handling.
		/// </summary>
		protected override Type DetailedReportEditorModelType
		{
			get { return typeof (CircularDetailedReportEditorModel); }
		}

		/// <summary>
		/// Supplies the circular cross-section type for the inherited cross-section handling.
		/// </summary>
		protected override Type CrossSectionType
		{
			get { return typeof (CircularCrossSection); }
		}

		#endregion

		#region Accessors, Mutators, and Dependant Properties

		/// <summary>
		/// Casts the editor model's rating table model; the cast throws InvalidCastException if
		/// that model is of another type.
		/// </summary>
		public RatingTableSetupElementEditorModel RatingTableSetupElementEditorModel
		{
			get { return ((CircularRatingTableElementEditorModel)CircularElementEditorModel.RatingTableElementEditorModel).RatingTableSetupElementEditorModel; }
		}

		#endregion

		protected override void InitializeVisually()
		{	
			// SolveElementControl init must occur here, before to InitializeVisually
			solveButtonControl.LazyInitializeVisually();
			// Both the uniform-flow and GVF solve buttons get the same lazy initialization before
			// the base call.
			solveGVFButtonControl.LazyInitializeVisually();

			base.InitializeVisually();
		}

		protected override void InitializeBindings()
		{
			// Processes pending window messages before the wait cursor is shown for the binding
			// pass.
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current  = Cursors.WaitCursor;
			#region Simple Bindings

			#region UF Inputs
			// Each control is bound by field name; these two selectors drive which value is solved
			// for and which friction method is used.
			this.fdcSolveFor.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
			this.fdcFrictionMethod.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("SelectedFrictionMethod");

			// Bound to RoughnessCoefficient here, and rebound below once the friction method is
			// known.
			this.fdcRoughness.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
			this.fdcSlope.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("ChannelSlope");
			this.fdcDepth.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("NormalDepth");
			this.fdcDiameter.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("Diameter");
			this.fdcDischarge.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("Discharge");
			this.fdcFlowArea.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("FlowArea");
			this.fdcWettedPerimeter.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("WettedPerimeter");
			this.fdcHydraulicRadius.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("HydraulicRadius");
			this.fdcTopWidth.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("TopWidth");
			this.fdcCriticalDepth.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("CriticalDepth");
			this.fdcPercentFull.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("PercentFull");
			this.fdcCriticalSlope.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("CriticalSlope");
			this.fdcVelocity.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("Velocity");
			this.fdcVelocityHead.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("VelocityHead");
			this.fdcSpecificEnergy.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("SpecificEnergy");
			this.fdcFroudeNumber.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("FroudeNumber");
			this.fdcMaximumDischarge.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("MaximumDischarge");
			this.fdcDischargeFull.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("DischargeFull");
			this.fdcSlopeFull.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("SlopeFull");
			this.fdcFlowType.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("FlowType");
			this.fdcKinematicViscosity.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("KinematicViscosity");
			this.fdcFrictionFactor.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("FrictionFactor");
			this.fdcReynoldsNumber.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("ReynoldsNumber");
			#endregion

			#region GVF Inputs
			// GVF bindings; the backwater selector sits on the GVF tab but is refreshed together
			// with the uniform-flow selectors.
			this.fdcGVFBackwater.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("SelectedGVFBackwater");
			this.fdcDownstreamDepth.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("DownstreamDepth");
			this.fdcUpstreamDepth.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("UpstreamDepth");
			this.fdcLength.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("Length");
			this.fdcNumberOfSteps.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("NumberOfSteps");
			this.fdcProfileDescription.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("ProfileDescription");
			this.fdcProfileHeadloss.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("ProfileHeadloss");
			this.fdcAverageEndDepthOverRise.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("AverageEndDepthOverRise");
			this.fdcNormalDepthOverRise.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("NormalDepthOverRise");
			this.fdcDownstreamVelocity.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("DownstreamVelocity");
			this.fdcUpstreamVelocity.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("UpstreamVelocity");
			this.fdcGVFNormalDepth.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("GVFNormalDepth");
			this.fdcNormalDepthConjugate.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("NormalDepthConjugate");
			this.fdcGVFCriticalDepth.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("GVFCriticalDepth");
			this.fdcGVFChannelSlope.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("GVFChannelSlope");
			this.fdcGVFCriticalSlope.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("GVFCriticalSlope");
			#endregion

			// Sets the initial state to match the stored friction method. This block must match
			// HandleFrictionMethodSet, which repeats it on every change; for example, with
			// Swamee-Jain selected, roughness binds to RoughnessHeight and viscosity, friction
			// factor and Reynolds number are shown.
			if (((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachColebrookWhite) 
				||((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachSwameeJain))
			{
				this.fdcRoughness.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("RoughnessHeight");
				this.fdcKinematicViscosity.Visible = true;
				this.fdcFrictionFactor.Visible = true;
				this.fdcReynoldsNumber.Visible = true;
			}
			else
			{
				this.fdcRoughness.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
				this.fdcKinematicViscosity.Visible = false;
				this.fdcFrictionFactor.Visible = false;
				this.fdcReynoldsNumber.Visible = false;
			}

			// Notes and messages are fields of the same editor model and are bound through the
			// messages control.
			worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("Notes");
			worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("Messages");	
	

			#endregion

			// Restores the cursor before the combo boxes are resized.
			Cursor.Current = Cursors.Default;

			//this is to resize the combo boxes to fit
			((ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;
			((ComboBox)fdcFrictionMethod.ActiveInputControl).Width = 175;
			((ComboBox)fdcGVFBackwater.ActiveInputControl).Width = 175;
		}

		/// <summary>
		/// Pushes model values back into every bound control. The three selector refreshes are each
		/// wrapped so that a failure in one does not stop the rest; the other refreshes are
		/// unguarded, so an exception there stops the remaining refreshes and reaches the caller.
		/// </summary>
		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			#region Simple Bindings

			#region UF Inputs
			
			try{
				fdcSolveFor.RefreshControls();
			}
			catch{}

			try{
				fdcFrictionMethod.RefreshControls();
			}
			catch{}

			try{
				fdcGVFBackwater.RefreshControls();
			}
			catch{}

			// fdcRoughness refreshes whichever field it is currently bound to, RoughnessHeight or
			// RoughnessCoefficient.
			fdcRoughness.RefreshControls();
			fdcSlope.RefreshControls();
			fdcDepth.RefreshControls();
			fdcDiameter.RefreshControls();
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
			fdcMaximumDischarge.RefreshControls();
			fdcDischargeFull.RefreshControls();
			fdcSlopeFull.RefreshControls();
			fdcFlowType.RefreshControls();
			fdcKinematicViscosity.RefreshControls();
			fdcFrictionFactor.RefreshControls();
			fdcReynoldsNumber.RefreshControls();
			#endregion

			#region GVF Inputs
			// GVF controls are refreshed on every call, whichever tab is visible.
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
			fdcNormalDepthConjugate.RefreshControls();
			fdcGVFChannelSlope.RefreshControls();
			fdcGVFCriticalSlope.RefreshControls();
			#endregion

			// Notes and messages refresh last, after all value controls.
			worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();

			#endregion
		}

		/// <summary>
		/// Subscribes to the friction method field's ValueSet event, so that a change rebinds the
		/// roughness control and toggles the Darcy-Weisbach controls.
		/// </summary>
		protected override void InitializeEvents()
		{
			((DomainFieldDefinition)(CircularElementEditorModel.FieldDefinitionNamed("SelectedFrictionMethod"))).ValueSet += new EventHandler(HandleFrictionMethodSet);

			base.InitializeEvents();
		}

		/// <summary>
		/// Removal works because a new EventHandler for the same target and method compares equal
		/// to the one added in InitializeEvents.
		/// </summary>
		protected override void DisposeEvents()
		{
			((DomainFieldDefinition)(CircularElementEditorModel.FieldDefinitionNamed("SelectedFrictionMethod"))).ValueSet -= new EventHandler(HandleFrictionMethodSet);

			base.DisposeEvents();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on explicit disposal, not during
			// finalization.
			if( disposing )
			{	
				if(components != null)
				{
					components.Dispose();
				}

			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Sets the window icon from the graphic resource manager; the cast throws if the
		/// "worksheetcircular" resource is not an Icon.
		/// </summary>
		private void InitializeIcons()
		{
			this.Icon						= (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["worksheetcircular"];
			tabControlExtWorksheet.ImageList = ToolbarMenuImages.Images;

			// The messages tab starts with the empty-messages image; HandleSolveWorksheet switches
			// it after each successful solve.
			tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTabEmpty;
		}

		/// <summary>
		/// Solves whenever the user switches to the uniform-flow or GVF tab; the result is ignored
		/// here, and the status bar shows the outcome.
		/// </summary>
		private void tabControlExtWorksheet_SelectedIndexChanged(object sender, EventArgs e)
		{
			//if not messages, make sure the worksheet is updated when showing
			if (tabControlExtWorksheet.SelectedIndex != 2)
			{
				HandleSolveWorksheet();
			}
		}

		/// <summary>
		/// Returns false at once, without touching the status bar or controls, when registration or
		/// the feature check fails. Otherwise it solves, sets the status image and text, refreshes
		/// all bound controls, and returns whether the calculation counts as successful.
		/// </summary>
		protected override bool HandleSolveWorksheet()
		{
			if (!IsRegistrationValid())
			{
				return false;
			}

			if (!CheckAvailableFeatureTypes(FeatureType, IsOtherCompany))
			{
				return false;
			}

			bool bSuccess = false;
			try
			{

				Cursor.Current = Cursors.WaitCursor;
				// Runs the calculation on the circular editor model; any exception is handled by
				// the catch below.
				CircularElementEditorModel.Solve();

				// The messages tab icon depends on whether CalculationMessages is empty, read
				// through the form model's element editor model.
				if ((((FlowMasterFormModel)FormModel).ElementEditorModel.CurrentElement.CalculationMessages == ""))
					tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTabEmpty;
				else
					tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTab;
				
				// Reached only when Solve and the icon update both complete without an exception.
				bSuccess = true;
			}
			catch (Exception exc)
			{
				//for datachange, return true
				if (tabControlExtWorksheet.SelectedIndex == 0)
				{
					switch (exc.GetType().Name)
					{
						case "InvalidDownstreamDepthException":
						case "InvalidUpstreamDepthException":
						case "InvalidLengthException":
						case "InvalidNumberOfStepsException":
							bSuccess = true;
							break;
					}
				}

				// ArgumentOutOfRangeException gets a fixed "Model not converging." text; any other
				// exception shows its own message.
				if (exc is System.ArgumentOutOfRangeException)
					statusBarAdvPanelWorksheet.Text = "Model not converging.";
				else
					statusBarAdvPanelWorksheet.Text = exc.Message;
			}
			finally
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			//set status bar
			if (bSuccess)
			{
				// On success the text is overwritten with "Calculation Successful.", including
				// after a tolerated GVF exception.
				statusBarAdvPanelWorksheet.Image = ((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["success"]).ToBitmap();
				statusBarAdvPanelWorksheet.Text = "Calculation Successful.";
			}
			else
				statusBarAdvPanelWorksheet.Image = ((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["error"]).ToBitmap();
			
			// Controls are refreshed on both success and failure, so they always show whatever
			// values the model now holds.
			RefreshBoundControls(null, null);
			return bSuccess;
		}

		/// <summary>
		/// Runs whenever the friction method field is set. It applies the same rebinding and
		/// visibility rule as InitializeBindings, then passes the event to the inherited
		/// HandleValueSet.
		/// </summary>
		void HandleFrictionMethodSet(object sender, EventArgs e)
		{
			if (((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachColebrookWhite)
				|| ((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachSwameeJain))
			{
				this.fdcRoughness.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("RoughnessHeight");
				this.fdcKinematicViscosity.Visible = true;
				this.fdcFrictionFactor.Visible = true;
				this.fdcReynoldsNumber.Visible = true;
			}
			else
			{
				this.fdcRoughness.FieldDefinition = CircularElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
				this.fdcKinematicViscosity.Visible = false;
				this.fdcFrictionFactor.Visible = false;
				this.fdcReynoldsNumber.Visible = false;
			}

			// Called after rebinding, so the inherited handling runs with the roughness control
			// already bound to the field that matches the new method.
			HandleValueSet(sender, e);
		}

		/// <summary>
		/// Casts FormModel on each access; it throws InvalidCastException if the form model is not
		/// a CircularWorksheetEditorFormModel.
		/// </summary>
		CircularWorksheetEditorFormModel CircularWorksheetFormModel
		{
			get { return (CircularWorksheetEditorFormModel) FormModel; }
		}
		/// <summary>
		/// Every model access in this class goes through this property, which reads the editor
		/// model from the form model on each call.
		/// </summary>
		CircularElementEditorModel CircularElementEditorModel
		{
			get { return CircularWorksheetFormModel.CircularElementEditorModel; }
		}
		/// <summary>
		/// Builds fifteen label, value and unit lines for the GVF tab, with a blank line after
		/// number of steps that separates its inputs from its results. There is no trailing
		/// newline; CopyWorksheetData adds two before the messages.
		/// </summary>
		string GVFClipboardData
		{
			get
			{
				string downstreamDepthC = fdcDownstreamDepth.FieldDefinition.FormLabel + " " + fdcDownstreamDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDownstreamDepth.FieldDefinition);
				string upstreamDepthC = fdcUpstreamDepth.FieldDefinition.FormLabel + " " + fdcUpstreamDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcUpstreamDepth.FieldDefinition);
				string lengthC = fdcLength.FieldDefinition.FormLabel + " " + fdcLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcLength.FieldDefinition);
				string numberOfStepsC = fdcNumberOfSteps.FieldDefinition.FormLabel + " " + fdcNumberOfSteps.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcNumberOfSteps.FieldDefinition);
				string descriptionC = fdcProfileDescription.FieldDefinition.FormLabel + " " + fdcProfileDescription.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcProfileDescription.FieldDefinition);
				string profileHeadlossC = fdcProfileHeadloss.FieldDefinition.FormLabel + " " + fdcProfileHeadloss.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcProfileHeadloss.FieldDefinition);
				string averageEndDepthOverRiseC = fdcAverageEndDepthOverRise.FieldDefinition.FormLabel + " " + fdcAverageEndDepthOverRise.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcAverageEndDepthOverRise.FieldDefinition);
				string normalDepthOverRiseC = fdcNormalDepthOverRise.FieldDefinition.FormLabel + " " + fdcNormalDepthOverRise.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcNormalDepthOverRise.FieldDefinition);
				string downstreamVelocityC = fdcDownstreamVelocity.FieldDefinition.FormLabel + " " + fdcDownstreamVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDownstreamVelocity.FieldDefinition);
				string upstreamVelocityC = fdcUpstreamVelocity.FieldDefinition.FormLabel + " " + fdcUpstreamVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcUpstreamVelocity.FieldDefinition);
				string normalDepthC = fdcGVFNormalDepth.FieldDefinition.FormLabel + " " + fdcGVFNormalDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGVFNormalDepth.FieldDefinition);
				string criticalDepthC = fdcGVFCriticalDepth.FieldDefinition.FormLabel + " " + fdcGVFCriticalDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGVFCriticalDepth.FieldDefinition);
				string normalDepthConjugateC = fdcNormalDepthConjugate.FieldDefinition.FormLabel + " " + fdcNormalDepthConjugate.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcNormalDepthConjugate.FieldDefinition);
				string channelSlopeC = fdcGVFChannelSlope.FieldDefinition.FormLabel + " " + fdcGVFChannelSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGVFChannelSlope.FieldDefinition);
				string criticalSlopeC = fdcGVFCriticalSlope.FieldDefinition.FormLabel + " " + fdcGVFCriticalSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGVFCriticalSlope.FieldDefinition);

				// The output order differs from the panel layout: normal depth conjugate comes
				// before critical depth here.
				return
					downstreamDepthC + NewLine +
					upstreamDepthC + NewLine +
					lengthC + NewLine +
					numberOfStepsC + NewLine + NewLine +
					descriptionC + NewLine +
					profileHeadlossC + NewLine +
					averageEndDepthOverRiseC + NewLine +
					normalDepthOverRiseC + NewLine +
					downstreamVelocityC + NewLine +
					upstreamVelocityC + NewLine +
					normalDepthC + NewLine +
					normalDepthConjugateC + NewLine +
					criticalDepthC + NewLine +
					channelSlopeC + NewLine +
					criticalSlopeC;
			}
		}

		#region Designer
		/// <summary>
		/// Creates and lays out all tab pages, panels and field controls. Every FieldDefinition
		/// starts null until InitializeBindings assigns it, and the status bar and help provider
		/// being configured belong to the base form.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelUFOutputs = new System.Windows.Forms.Panel();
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
			this.fdcPercentFull = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcMaximumDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDischargeFull = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSlopeFull = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panelUFInputs = new System.Windows.Forms.Panel();
			this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDiameter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcRoughness = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcKinematicViscosity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panelGVFOutput = new System.Windows.Forms.Panel();
			this.fdcGVFCriticalSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGVFChannelSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcNormalDepthConjugate = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcProfileDescription = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcUpstreamVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcNormalDepthOverRise = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcAverageEndDepthOverRise = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcProfileHeadloss = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGVFCriticalDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGVFNormalDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDownstreamVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panelGVFInputs = new System.Windows.Forms.Panel();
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
			this.panelUFOutputs.SuspendLayout();
			this.panelUFInputs.SuspendLayout();
			this.panelGVFOutput.SuspendLayout();
			this.panelGVFInputs.SuspendLayout();
			this.tabControlExtWorksheet.SuspendLayout();
			this.tabPageExtUF.SuspendLayout();
			this.tabPageExtGVF.SuspendLayout();
			this.tabPageExtMessages.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBarAdvWorksheet
			// 
			this.statusBarAdvWorksheet.DockPadding.All = 3;
			this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 506);
			this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
			this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
			this.statusBarAdvWorksheet.Size = new System.Drawing.Size(698, 22);
			// 
			// statusBarAdvPanelWorksheet
			// 
			this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
			// 
			// panelUFOutputs
			// 
			this.panelUFOutputs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelUFOutputs.Controls.Add(this.fdcHydraulicRadius);
			this.panelUFOutputs.Controls.Add(this.fdcFlowType);
			this.panelUFOutputs.Controls.Add(this.fdcFroudeNumber);
			this.panelUFOutputs.Controls.Add(this.fdcSpecificEnergy);
			this.panelUFOutputs.Controls.Add(this.fdcVelocityHead);
			this.panelUFOutputs.Controls.Add(this.fdcVelocity);
			this.panelUFOutputs.Controls.Add(this.fdcCriticalSlope);
			this.panelUFOutputs.Controls.Add(this.fdcCriticalDepth);
			this.panelUFOutputs.Controls.Add(this.fdcTopWidth);
			this.panelUFOutputs.Controls.Add(this.fdcWettedPerimeter);
			this.panelUFOutputs.Controls.Add(this.fdcFlowArea);
			this.panelUFOutputs.Controls.Add(this.fdcFrictionFactor);
			this.panelUFOutputs.Controls.Add(this.fdcReynoldsNumber);
			this.panelUFOutputs.Controls.Add(this.fdcPercentFull);
			this.panelUFOutputs.Controls.Add(this.fdcMaximumDischarge);
			this.panelUFOutputs.Controls.Add(this.fdcDischargeFull);
			this.panelUFOutputs.Controls.Add(this.fdcSlopeFull);
			this.panelUFOutputs.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panelUFOutputs.Location = new System.Drawing.Point(328, 45);
			this.panelUFOutputs.Name = "panelUFOutputs";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelUFOutputs, false);
			this.panelUFOutputs.Size = new System.Drawing.Size(360, 424);
			this.panelUFOutputs.TabIndex = 5;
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
			this.fdcFlowType.Size = new System.Drawing.Size(376, 22);
			this.fdcFlowType.StandardCheckBox = false;
			this.fdcFlowType.TabIndex = 13;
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
			this.fdcFroudeNumber.Location = new System.Drawing.Point(8, 248);
			this.fdcFroudeNumber.Name = "fdcFroudeNumber";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcFroudeNumber, false);
			this.fdcFroudeNumber.Size = new System.Drawing.Size(376, 22);
			this.fdcFroudeNumber.StandardCheckBox = false;
			this.fdcFroudeNumber.TabIndex = 9;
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
			this.fdcSpecificEnergy.Location = new System.Drawing.Point(8, 224);
			this.fdcSpecificEnergy.Name = "fdcSpecificEnergy";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcSpecificEnergy, false);
			this.fdcSpecificEnergy.Size = new System.Drawing.Size(376, 22);
			this.fdcSpecificEnergy.StandardCheckBox = false;
			this.fdcSpecificEnergy.TabIndex = 8;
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
			this.fdcVelocityHead.Location = new System.Drawing.Point(8, 200);
			this.fdcVelocityHead.Name = "fdcVelocityHead";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocityHead, false);
			this.fdcVelocityHead.Size = new System.Drawing.Size(376, 22);
			this.fdcVelocityHead.StandardCheckBox = false;
			this.fdcVelocityHead.TabIndex = 7;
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
			this.fdcVelocity.Location = new System.Drawing.Point(8, 176);
			this.fdcVelocity.Name = "fdcVelocity";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocity, false);
			this.fdcVelocity.Size = new System.Drawing.Size(376, 22);
			this.fdcVelocity.StandardCheckBox = false;
			this.fdcVelocity.TabIndex = 6;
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
			this.fdcCriticalSlope.Location = new System.Drawing.Point(8, 152);
			this.fdcCriticalSlope.Name = "fdcCriticalSlope";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcCriticalSlope, false);
			this.fdcCriticalSlope.Size = new System.Drawing.Size(376, 22);
			this.fdcCriticalSlope.StandardCheckBox = false;
			this.fdcCriticalSlope.TabIndex = 5;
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
			this.fdcCriticalDepth.Size = new System.Drawing.Size(376, 22);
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
			this.fdcFlowArea.Size = new System.Drawing.Size(376, 22);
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
			this.fdcFrictionFactor.Location = new System.Drawing.Point(8, 368);
			this.fdcFrictionFactor.Name = "fdcFrictionFactor";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcFrictionFactor, false);
			this.fdcFrictionFactor.Size = new System.Drawing.Size(376, 22);
			this.fdcFrictionFactor.StandardCheckBox = false;
			this.fdcFrictionFactor.TabIndex = 14;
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
			this.fdcReynoldsNumber.Location = new System.Drawing.Point(8, 392);
			this.fdcReynoldsNumber.Name = "fdcReynoldsNumber";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcReynoldsNumber, false);
			this.fdcReynoldsNumber.Size = new System.Drawing.Size(376, 22);
			this.fdcReynoldsNumber.StandardCheckBox = false;
			this.fdcReynoldsNumber.TabIndex = 15;
			this.fdcReynoldsNumber.TabStop = false;
			this.fdcReynoldsNumber.UnitsContextMenu = true;
			this.fdcReynoldsNumber.Visible = false;
			// 
			// fdcPercentFull
			// 
			this.fdcPercentFull.FieldDefinition = null;
			this.fdcPercentFull.FieldDefinitionName = null;
			this.fdcPercentFull.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcPercentFull.HighReadOnlyColor = false;
			this.fdcPercentFull.InputBackColor = System.Drawing.Color.Empty;
			this.fdcPercentFull.Location = new System.Drawing.Point(8, 128);
			this.fdcPercentFull.Name = "fdcPercentFull";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcPercentFull, false);
			this.fdcPercentFull.Size = new System.Drawing.Size(376, 22);
			this.fdcPercentFull.StandardCheckBox = false;
			this.fdcPercentFull.TabIndex = 4;
			this.fdcPercentFull.TabStop = false;
			this.fdcPercentFull.UnitsContextMenu = true;
			// 
			// fdcMaximumDischarge
			// 
			this.fdcMaximumDischarge.FieldDefinition = null;
			this.fdcMaximumDischarge.FieldDefinitionName = null;
			this.fdcMaximumDischarge.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcMaximumDischarge.HighReadOnlyColor = false;
			this.fdcMaximumDischarge.InputBackColor = System.Drawing.Color.Empty;
			this.fdcMaximumDischarge.Location = new System.Drawing.Point(8, 272);
			this.fdcMaximumDischarge.Name = "fdcMaximumDischarge";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcMaximumDischarge, false);
			this.fdcMaximumDischarge.Size = new System.Drawing.Size(376, 22);
			this.fdcMaximumDischarge.StandardCheckBox = false;
			this.fdcMaximumDischarge.TabIndex = 10;
			this.fdcMaximumDischarge.TabStop = false;
			this.fdcMaximumDischarge.UnitsContextMenu = true;
			// 
			// fdcDischargeFull
			// 
			this.fdcDischargeFull.FieldDefinition = null;
			this.fdcDischargeFull.FieldDefinitionName = null;
			this.fdcDischargeFull.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcDischargeFull.HighReadOnlyColor = false;
			this.fdcDischargeFull.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDischargeFull.Location = new System.Drawing.Point(8, 296);
			this.fdcDischargeFull.Name = "fdcDischargeFull";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischargeFull, false);
			this.fdcDischargeFull.Size = new System.Drawing.Size(376, 22);
			this.fdcDischargeFull.StandardCheckBox = false;
			this.fdcDischargeFull.TabIndex = 11;
			this.fdcDischargeFull.TabStop = false;
			this.fdcDischargeFull.UnitsContextMenu = true;
			// 
			// fdcSlopeFull
			// 
			this.fdcSlopeFull.FieldDefinition = null;
			this.fdcSlopeFull.FieldDefinitionName = null;
			this.fdcSlopeFull.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcSlopeFull.HighReadOnlyColor = false;
			this.fdcSlopeFull.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSlopeFull.Location = new System.Drawing.Point(8, 320);
			this.fdcSlopeFull.Name = "fdcSlopeFull";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcSlopeFull, false);
			this.fdcSlopeFull.Size = new System.Drawing.Size(376, 22);
			this.fdcSlopeFull.StandardCheckBox = false;
			this.fdcSlopeFull.TabIndex = 12;
			this.fdcSlopeFull.TabStop = false;
			this.fdcSlopeFull.UnitsContextMenu = true;
			// 
			// panelUFInputs
			// 
			this.panelUFInputs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelUFInputs.Controls.Add(this.fdcDischarge);
			this.panelUFInputs.Controls.Add(this.fdcDiameter);
			this.panelUFInputs.Controls.Add(this.fdcDepth);
			this.panelUFInputs.Controls.Add(this.fdcRoughness);
			this.panelUFInputs.Controls.Add(this.fdcSlope);
			this.panelUFInputs.Controls.Add(this.fdcKinematicViscosity);
			this.panelUFInputs.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panelUFInputs.Location = new System.Drawing.Point(0, 45);
			this.panelUFInputs.Name = "panelUFInputs";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelUFInputs, false);
			this.panelUFInputs.Size = new System.Drawing.Size(328, 424);
			this.panelUFInputs.TabIndex = 4;
			// 
			// fdcDischarge
			// 
			this.fdcDischarge.FieldDefinition = null;
			this.fdcDischarge.FieldDefinitionName = null;
			this.fdcDischarge.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcDischarge.HighReadOnlyColor = true;
			this.fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDischarge.Location = new System.Drawing.Point(8, 104);
			this.fdcDischarge.Name = "fdcDischarge";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischarge, false);
			this.fdcDischarge.Size = new System.Drawing.Size(344, 22);
			this.fdcDischarge.StandardCheckBox = false;
			this.fdcDischarge.TabIndex = 4;
			this.fdcDischarge.UnitsContextMenu = true;
			// 
			// fdcDiameter
			// 
			this.fdcDiameter.FieldDefinition = null;
			this.fdcDiameter.FieldDefinitionName = null;
			this.fdcDiameter.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcDiameter.HighReadOnlyColor = true;
			this.fdcDiameter.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDiameter.Location = new System.Drawing.Point(8, 80);
			this.fdcDiameter.Name = "fdcDiameter";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcDiameter, false);
			this.fdcDiameter.Size = new System.Drawing.Size(344, 22);
			this.fdcDiameter.StandardCheckBox = false;
			this.fdcDiameter.TabIndex = 3;
			this.fdcDiameter.UnitsContextMenu = true;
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
			this.fdcKinematicViscosity.Location = new System.Drawing.Point(8, 128);
			this.fdcKinematicViscosity.Name = "fdcKinematicViscosity";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcKinematicViscosity, false);
			this.fdcKinematicViscosity.Size = new System.Drawing.Size(344, 22);
			this.fdcKinematicViscosity.StandardCheckBox = false;
			this.fdcKinematicViscosity.TabIndex = 5;
			this.fdcKinematicViscosity.UnitsContextMenu = true;
			this.fdcKinematicViscosity.Visible = false;
			// 
			// panelGVFOutput
			// 
			this.panelGVFOutput.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelGVFOutput.Controls.Add(this.fdcGVFCriticalSlope);
			this.panelGVFOutput.Controls.Add(this.fdcGVFChannelSlope);
			this.panelGVFOutput.Controls.Add(this.fdcNormalDepthConjugate);
			this.panelGVFOutput.Controls.Add(this.fdcProfileDescription);
			this.panelGVFOutput.Controls.Add(this.fdcUpstreamVelocity);
			this.panelGVFOutput.Controls.Add(this.fdcNormalDepthOverRise);
			this.panelGVFOutput.Controls.Add(this.fdcAverageEndDepthOverRise);
			this.panelGVFOutput.Controls.Add(this.fdcProfileHeadloss);
			this.panelGVFOutput.Controls.Add(this.fdcGVFCriticalDepth);
			this.panelGVFOutput.Controls.Add(this.fdcGVFNormalDepth);
			this.panelGVFOutput.Controls.Add(this.fdcDownstreamVelocity);
			this.panelGVFOutput.Location = new System.Drawing.Point(328, 45);
			this.panelGVFOutput.Name = "panelGVFOutput";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelGVFOutput, false);
			this.panelGVFOutput.Size = new System.Drawing.Size(360, 424);
			this.panelGVFOutput.TabIndex = 5;
			// 
			// fdcGVFCriticalSlope
			// 
			this.fdcGVFCriticalSlope.FieldDefinition = null;
			this.fdcGVFCriticalSlope.FieldDefinitionName = null;
			this.fdcGVFCriticalSlope.HighReadOnlyColor = false;
			this.fdcGVFCriticalSlope.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGVFCriticalSlope.Location = new System.Drawing.Point(8, 248);
			this.fdcGVFCriticalSlope.Name = "fdcGVFCriticalSlope";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFCriticalSlope, false);
			this.fdcGVFCriticalSlope.Size = new System.Drawing.Size(376, 22);
			this.fdcGVFCriticalSlope.StandardCheckBox = false;
			this.fdcGVFCriticalSlope.TabIndex = 10;
			this.fdcGVFCriticalSlope.TabStop = false;
			this.fdcGVFCriticalSlope.UnitsContextMenu = true;
			// 
			// fdcGVFChannelSlope
			// 
			this.fdcGVFChannelSlope.FieldDefinition = null;
			this.fdcGVFChannelSlope.FieldDefinitionName = null;
			this.fdcGVFChannelSlope.HighReadOnlyColor = false;
			this.fdcGVFChannelSlope.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGVFChannelSlope.Location = new System.Drawing.Point(8, 224);
			this.fdcGVFChannelSlope.Name = "fdcGVFChannelSlope";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFChannelSlope, false);
			this.fdcGVFChannelSlope.Size = new System.Drawing.Size(376, 22);
			this.fdcGVFChannelSlope.StandardCheckBox = false;
			this.fdcGVFChannelSlope.TabIndex = 9;
			this.fdcGVFChannelSlope.TabStop = false;
			this.fdcGVFChannelSlope.UnitsContextMenu = true;
			// 
			// fdcNormalDepthConjugate
			// 
			this.fdcNormalDepthConjugate.FieldDefinition = null;
			this.fdcNormalDepthConjugate.FieldDefinitionName = null;
			this.fdcNormalDepthConjugate.HighReadOnlyColor = false;
			this.fdcNormalDepthConjugate.InputBackColor = System.Drawing.Color.Empty;
			this.fdcNormalDepthConjugate.Location = new System.Drawing.Point(8, 176);
			this.fdcNormalDepthConjugate.Name = "fdcNormalDepthConjugate";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcNormalDepthConjugate, false);
			this.fdcNormalDepthConjugate.Size = new System.Drawing.Size(376, 22);
			this.fdcNormalDepthConjugate.StandardCheckBox = false;
			this.fdcNormalDepthConjugate.TabIndex = 2;
			this.fdcNormalDepthConjugate.TabStop = false;
			this.fdcNormalDepthConjugate.UnitsContextMenu = true;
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
			this.fdcProfileDescription.Size = new System.Drawing.Size(376, 22);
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
			this.fdcUpstreamVelocity.Location = new System.Drawing.Point(8, 128);
			this.fdcUpstreamVelocity.Name = "fdcUpstreamVelocity";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcUpstreamVelocity, false);
			this.fdcUpstreamVelocity.Size = new System.Drawing.Size(376, 22);
			this.fdcUpstreamVelocity.StandardCheckBox = false;
			this.fdcUpstreamVelocity.TabIndex = 6;
			this.fdcUpstreamVelocity.TabStop = false;
			this.fdcUpstreamVelocity.UnitsContextMenu = true;
			// 
			// fdcNormalDepthOverRise
			// 
			this.fdcNormalDepthOverRise.FieldDefinition = null;
			this.fdcNormalDepthOverRise.FieldDefinitionName = null;
			this.fdcNormalDepthOverRise.HighReadOnlyColor = false;
			this.fdcNormalDepthOverRise.InputBackColor = System.Drawing.Color.Empty;
			this.fdcNormalDepthOverRise.Location = new System.Drawing.Point(8, 80);
			this.fdcNormalDepthOverRise.Name = "fdcNormalDepthOverRise";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcNormalDepthOverRise, false);
			this.fdcNormalDepthOverRise.Size = new System.Drawing.Size(376, 22);
			this.fdcNormalDepthOverRise.StandardCheckBox = false;
			this.fdcNormalDepthOverRise.TabIndex = 4;
			this.fdcNormalDepthOverRise.TabStop = false;
			this.fdcNormalDepthOverRise.UnitsContextMenu = true;
			// 
			// fdcAverageEndDepthOverRise
			// 
			this.fdcAverageEndDepthOverRise.FieldDefinition = null;
			this.fdcAverageEndDepthOverRise.FieldDefinitionName = null;
			this.fdcAverageEndDepthOverRise.HighReadOnlyColor = false;
			this.fdcAverageEndDepthOverRise.InputBackColor = System.Drawing.Color.Empty;
			this.fdcAverageEndDepthOverRise.Location = new System.Drawing.Point(8, 56);
			this.fdcAverageEndDepthOverRise.Name = "fdcAverageEndDepthOverRise";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcAverageEndDepthOverRise, false);
			this.fdcAverageEndDepthOverRise.Size = new System.Drawing.Size(376, 22);
			this.fdcAverageEndDepthOverRise.StandardCheckBox = false;
			this.fdcAverageEndDepthOverRise.TabIndex = 3;
			this.fdcAverageEndDepthOverRise.TabStop = false;
			this.fdcAverageEndDepthOverRise.UnitsContextMenu = true;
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
			this.fdcProfileHeadloss.Size = new System.Drawing.Size(376, 22);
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
			this.fdcGVFCriticalDepth.Location = new System.Drawing.Point(8, 200);
			this.fdcGVFCriticalDepth.Name = "fdcGVFCriticalDepth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFCriticalDepth, false);
			this.fdcGVFCriticalDepth.Size = new System.Drawing.Size(376, 22);
			this.fdcGVFCriticalDepth.StandardCheckBox = false;
			this.fdcGVFCriticalDepth.TabIndex = 8;
			this.fdcGVFCriticalDepth.TabStop = false;
			this.fdcGVFCriticalDepth.UnitsContextMenu = true;
			// 
			// fdcGVFNormalDepth
			// 
			this.fdcGVFNormalDepth.FieldDefinition = null;
			this.fdcGVFNormalDepth.FieldDefinitionName = null;
			this.fdcGVFNormalDepth.HighReadOnlyColor = false;
			this.fdcGVFNormalDepth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGVFNormalDepth.Location = new System.Drawing.Point(8, 152);
			this.fdcGVFNormalDepth.Name = "fdcGVFNormalDepth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFNormalDepth, false);
			this.fdcGVFNormalDepth.Size = new System.Drawing.Size(376, 22);
			this.fdcGVFNormalDepth.StandardCheckBox = false;
			this.fdcGVFNormalDepth.TabIndex = 7;
			this.fdcGVFNormalDepth.TabStop = false;
			this.fdcGVFNormalDepth.UnitsContextMenu = true;
			// 
			// fdcDownstreamVelocity
			// 
			this.fdcDownstreamVelocity.FieldDefinition = null;
			this.fdcDownstreamVelocity.FieldDefinitionName = null;
			this.fdcDownstreamVelocity.HighReadOnlyColor = false;
			this.fdcDownstreamVelocity.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDownstreamVelocity.Location = new System.Drawing.Point(8, 104);
			this.fdcDownstreamVelocity.Name = "fdcDownstreamVelocity";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcDownstreamVelocity, false);
			this.fdcDownstreamVelocity.Size = new System.Drawing.Size(376, 22);
			this.fdcDownstreamVelocity.StandardCheckBox = false;
			this.fdcDownstreamVelocity.TabIndex = 5;
			this.fdcDownstreamVelocity.TabStop = false;
			this.fdcDownstreamVelocity.UnitsContextMenu = true;
			// 
			// panelGVFInputs
			// 
			this.panelGVFInputs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelGVFInputs.Controls.Add(this.fdcLength);
			this.panelGVFInputs.Controls.Add(this.fdcNumberOfSteps);
			this.panelGVFInputs.Controls.Add(this.fdcUpstreamDepth);
			this.panelGVFInputs.Controls.Add(this.fdcDownstreamDepth);
			this.panelGVFInputs.Location = new System.Drawing.Point(0, 45);
			this.panelGVFInputs.Name = "panelGVFInputs";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelGVFInputs, false);
			this.panelGVFInputs.Size = new System.Drawing.Size(328, 424);
			this.panelGVFInputs.TabIndex = 4;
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
			this.tabControlExtWorksheet.Size = new System.Drawing.Size(696, 496);
			this.tabControlExtWorksheet.TabIndex = 1;
			this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
			// 
			// tabPageExtUF
			// 
			this.tabPageExtUF.Controls.Add(this.solveButtonControl);
			this.tabPageExtUF.Controls.Add(this.fdcFrictionMethod);
			this.tabPageExtUF.Controls.Add(this.fdcSolveFor);
			this.tabPageExtUF.Controls.Add(this.panelUFInputs);
			this.tabPageExtUF.Controls.Add(this.panelUFOutputs);
			this.tabPageExtUF.Location = new System.Drawing.Point(4, 23);
			this.tabPageExtUF.Name = "tabPageExtUF";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtUF, false);
			this.tabPageExtUF.Size = new System.Drawing.Size(688, 469);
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
			this.fdcFrictionMethod.TabIndex = 2;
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
			this.fdcSolveFor.TabIndex = 1;
			this.fdcSolveFor.UnitsContextMenu = true;
			// 
			// tabPageExtGVF
			// 
			this.tabPageExtGVF.Controls.Add(this.solveGVFButtonControl);
			this.tabPageExtGVF.Controls.Add(this.panelGVFInputs);
			this.tabPageExtGVF.Controls.Add(this.panelGVFOutput);
			this.tabPageExtGVF.Controls.Add(this.fdcGVFBackwater);
			this.tabPageExtGVF.Location = new System.Drawing.Point(4, 23);
			this.tabPageExtGVF.Name = "tabPageExtGVF";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGVF, false);
			this.tabPageExtGVF.Size = new System.Drawing.Size(688, 469);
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
			this.tabPageExtMessages.Location = new System.Drawing.Point(4, 23);
			this.tabPageExtMessages.Name = "tabPageExtMessages";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
			this.tabPageExtMessages.Size = new System.Drawing.Size(688, 469);
			this.tabPageExtMessages.TabIndex = 2;
			this.tabPageExtMessages.Text = "Messages";
			// 
			// worksheetMessagesControl
			// 
			this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
			this.worksheetMessagesControl.Name = "worksheetMessagesControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
			this.worksheetMessagesControl.Size = new System.Drawing.Size(680, 440);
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
			this.fdcHydraulicRadius.Size = new System.Drawing.Size(376, 22);
			this.fdcHydraulicRadius.StandardCheckBox = false;
			this.fdcHydraulicRadius.TabIndex = 16;
			this.fdcHydraulicRadius.TabStop = false;
			this.fdcHydraulicRadius.UnitsContextMenu = true;
			// 
			// CircularWorksheetForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(698, 528);
			this.Controls.Add(this.tabControlExtWorksheet);
			this.Font = new System.Drawing.Font("Arial", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "CircularWorksheetForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Text = "Circular Pipe";
			this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
			this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
			this.panelUFOutputs.ResumeLayout(false);
			this.panelUFInputs.ResumeLayout(false);
			this.panelGVFOutput.ResumeLayout(false);
			this.panelGVFInputs.ResumeLayout(false);
			this.tabControlExtWorksheet.ResumeLayout(false);
			this.tabPageExtUF.ResumeLayout(false);
			this.tabPageExtGVF.ResumeLayout(false);
			this.tabPageExtMessages.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
