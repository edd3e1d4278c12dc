/*
 * Shows an elliptical-section channel worksheet as a three-tab form (Uniform Flow, Gradually
 * Varied Flow, Messages) whose field controls are bound by name to field definitions of the
 * ellipse element editor model reached through the form model. HandleSolveWorksheet is the central
 * step: it solves the model, sets the status bar and messages-tab icon, and then refreshes every
 * bound control. It runs when the user switches to either calculation tab and before the profile
 * points, rating curve and rating table forms open. The selected friction method is shared state:
 * binding and its change handler both rebind the roughness control and show or hide the viscosity,
 * friction factor and Reynolds number controls, and copying to the clipboard adds those lines only
 * for the two Darcy-Weisbach methods. The child forms receive their own editor models, created
 * from the worksheet's model and given its Position.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Adapting.Pipes;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Application.Pipes;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Worksheet form for an elliptical section; it holds no calculation state of its own, since
	/// every value is read from or written to the editor model behind FormModel.
	/// </summary>
	public class EllipseSectionWorksheetForm : WorksheetChannelForm
	{		
		#region Windows Form Designer generated code
		/// <summary>
		/// Bordered panel on the Uniform Flow tab holding the input controls: roughness, slope,
		/// depth, rise, span, discharge and the initially hidden kinematic viscosity.
		/// </summary>
		private Panel panel2;
		private FieldDefinitionControl fdcDischarge;
		private FieldDefinitionControl fdcDepth;
		private FieldDefinitionControl fdcRoughness;
		private FieldDefinitionControl fdcSlope;
		private FieldDefinitionControl fdcKinematicViscosity;
		/// <summary>
		/// Bordered panel on the Uniform Flow tab holding the result controls; friction factor and
		/// Reynolds number start hidden and are shown only for Darcy-Weisbach methods.
		/// </summary>
		private Panel panel1;
		private FieldDefinitionControl fdcSlopeFull;
		private FieldDefinitionControl fdcDischargeFull;
		private FieldDefinitionControl fdcPercentFull;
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
		/// <summary>
		/// Bordered panel on the Gradually Varied Flow tab holding the profile results, at the same
		/// position as panel1 on the other tab.
		/// </summary>
		private Panel panel4;
		private FieldDefinitionControl fdcProfileDescription;
		private FieldDefinitionControl fdcUpstreamVelocity;
		private FieldDefinitionControl fdcNormalDepthOverRise;
		private FieldDefinitionControl fdcAverageEndDepthOverRise;
		private FieldDefinitionControl fdcProfileHeadloss;
		private FieldDefinitionControl fdcDownstreamVelocity;
		/// <summary>
		/// Bordered panel on the Gradually Varied Flow tab holding the four profile inputs:
		/// downstream depth, upstream depth, length and number of steps.
		/// </summary>
		private Panel panel3;
		private FieldDefinitionControl fdcLength;
		private FieldDefinitionControl fdcNumberOfSteps;
		private FieldDefinitionControl fdcUpstreamDepth;
		private FieldDefinitionControl fdcDownstreamDepth;
		private FieldDefinitionControl fdcRise;
		private FieldDefinitionControl fdcSpan;
		private FieldDefinitionControl fdcMaxDischarge;
		/// <summary>
		/// Released in Dispose only when it is not null.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Pages are added in the order Uniform Flow, Gradually Varied Flow, Messages, so
		/// SelectedIndex 0, 1 and 2 name those pages; HandleSolveWorksheet and the tab-change
		/// handler rely on these indexes.
		/// </summary>
		private TabControl tabControlExtWorksheet;
		private TabPage tabPageExtUF;
		private TabPage tabPageExtGVF;
		private TabPage tabPageExtMessages;
		/// <summary>
		/// Hosts the Notes and Messages field controls; InitializeBindings binds them, and
		/// CopyWorksheetData appends their text last.
		/// </summary>
		private WorksheetMessagesControl worksheetMessagesControl;
		private FieldDefinitionControl fdcGVFCriticalDepth;
		private FieldDefinitionControl fdcGVFNormalDepth;
		private FieldDefinitionControl fdcGVFCriticalSlope;
		private FieldDefinitionControl fdcGVFChannelSlope;
		private FieldDefinitionControl fdcNormalDepthConjugate;
		private FieldDefinitionControl fdcFrictionMethod;
		private FieldDefinitionControl fdcSolveFor;
		private FieldDefinitionControl fdcGVFBackwater;
		/// <summary>
		/// One solve button per calculation tab; InitializeVisually initializes both lazily before
		/// the base form's visual setup.
		/// </summary>
		private SolveButtonControl solveButtonControl;
		private SolveButtonControl solveGVFButtonControl;
		private FieldDefinitionControl fdcHydraulicRadius;

		/// <summary>
		/// InitializeComponent must run first, because InitializeIcons uses tabControlExtWorksheet
		/// and tabPageExtMessages, which are null until it creates them.
		/// </summary>
		public EllipseSectionWorksheetForm( SyrofenFormModel amodel,
			int aIdentifier,
			ITreeNodeModel nodeModel )
			: base( amodel, aIdentifier, nodeModel )
		{
			InitializeComponent();

            this.m_ElementID = EllipseElementEditorModel.ElementId;
			this.InitializeIcons();

			// HandleSolveWorksheet passes this value to CheckAvailableFeatureTypes, so it decides
			// whether solving is allowed at all.
			FeatureType = OtherCompanyNameFeatureType.Pipes;
		}

		/// <summary>
		/// Creates the form through the base constructor alone; InitializeComponent and
		/// InitializeIcons are not called, so the controls stay null.
		/// </summary>
		public EllipseSectionWorksheetForm() : base()
		{
		}
		#endregion
		#region Method and Property Overrides		
		/// <summary>
		/// Builds plain text from the bound controls and places it on the clipboard. Each line is
		/// the field's form label, its value's ToString and its display unit, joined by single
		/// spaces; for example, a field labelled Rise with value 2 and unit ft becomes the line
		/// "Rise 2 ft". The solve-for and friction method selectors are not copied.
		/// </summary>
		public override void CopyWorksheetData( )
		{
			string Roughness, ChannelSlope, Depth, Rise, Span, Discharge, KinematicViscosity;
			string FlowArea, WettedPerimeter, HydraulicRadius, TopWidth, CriticalDepth, PercentFull, CriticalSlope;
			string Velocity, VelocityHead, SpecificEnergy, FroudeNumber, DischargeFull, SlopeFull, MaxDischarge, FlowType;
			string FrictionFactor, ReynoldsNumber;
			string Messages, Notes;

			// fdcRoughness is bound to either RoughnessHeight or RoughnessCoefficient depending on
			// the friction method, so the copied label and unit follow whichever definition it
			// holds now.
			Roughness = fdcRoughness.FieldDefinition.FormLabel + " " + fdcRoughness.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcRoughness.FieldDefinition);
			ChannelSlope = fdcSlope.FieldDefinition.FormLabel + " " + fdcSlope.FieldDefinition.Value.ToString() + " " + 
						GetFieldDefinitionDisplayUnit(fdcSlope.FieldDefinition);
			Depth = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcDepth.FieldDefinition);
			Rise = fdcRise.FieldDefinition.FormLabel + " " + fdcRise.FieldDefinition.Value.ToString() + " " + 
						GetFieldDefinitionDisplayUnit(fdcRise.FieldDefinition);
			Span = fdcSpan.FieldDefinition.FormLabel + " " + fdcSpan.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcSpan.FieldDefinition);
			Discharge = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);

			KinematicViscosity = fdcKinematicViscosity.FieldDefinition.FormLabel + " " + fdcKinematicViscosity.FieldDefinition.Value.ToString() + " " + 
						GetFieldDefinitionDisplayUnit(fdcKinematicViscosity.FieldDefinition);

			FlowArea = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value.ToString() + " " + 
						GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition);
			WettedPerimeter = fdcWettedPerimeter.FieldDefinition.FormLabel + " " + fdcWettedPerimeter.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcWettedPerimeter.FieldDefinition);
			HydraulicRadius = fdcHydraulicRadius.FieldDefinition.FormLabel + " " + fdcHydraulicRadius.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcHydraulicRadius.FieldDefinition);
			TopWidth = fdcTopWidth.FieldDefinition.FormLabel + " " + fdcTopWidth.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcTopWidth.FieldDefinition);
			CriticalDepth = fdcCriticalDepth.FieldDefinition.FormLabel + " " + fdcCriticalDepth.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcCriticalDepth.FieldDefinition);
			PercentFull = fdcPercentFull.FieldDefinition.FormLabel + " " + fdcPercentFull.FieldDefinition.Value.ToString() + " " + 
						GetFieldDefinitionDisplayUnit(fdcPercentFull.FieldDefinition);
			CriticalSlope = fdcCriticalSlope.FieldDefinition.FormLabel + " " + fdcCriticalSlope.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcCriticalSlope.FieldDefinition);
			Velocity = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);
			VelocityHead = fdcVelocityHead.FieldDefinition.FormLabel + " " + fdcVelocityHead.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcVelocityHead.FieldDefinition);
			SpecificEnergy = fdcSpecificEnergy.FieldDefinition.FormLabel + " " + fdcSpecificEnergy.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcSpecificEnergy.FieldDefinition);
			FroudeNumber = fdcFroudeNumber.FieldDefinition.FormLabel + " " + fdcFroudeNumber.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcFroudeNumber.FieldDefinition);
			DischargeFull = fdcDischargeFull.FieldDefinition.FormLabel + " " + fdcDischargeFull.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcDischargeFull.FieldDefinition);
			SlopeFull = fdcSlopeFull.FieldDefinition.FormLabel + " " + fdcSlopeFull.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcSlopeFull.FieldDefinition);
			MaxDischarge = fdcMaxDischarge.FieldDefinition.FormLabel + " " + fdcMaxDischarge.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcMaxDischarge.FieldDefinition);
			FlowType = fdcFlowType.FieldDefinition.FormLabel + " " + fdcFlowType.FieldDefinition.Value.ToString() + " " + 
						GetFieldDefinitionDisplayUnit(fdcFlowType.FieldDefinition);
			FrictionFactor = fdcFrictionFactor.FieldDefinition.FormLabel + " " + fdcFrictionFactor.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcFrictionFactor.FieldDefinition);
			ReynoldsNumber = fdcReynoldsNumber.FieldDefinition.FormLabel + " " + fdcReynoldsNumber.FieldDefinition.Value.ToString() + " " +
						GetFieldDefinitionDisplayUnit(fdcReynoldsNumber.FieldDefinition);

			// Messages and Notes get only label and value, with no unit suffix.
			Messages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + 
						worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
			
			Notes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + 
				worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

			// The method is read from the current element rather than from fdcFrictionMethod; both
			// are expected to agree after binding.
			SelectedFrictionMethod selMethod = ((EllipseWorksheetElement)EllipseElementEditorModel.CurrentElement).SelectedFrictionMethod;

			// Input block in on-screen order, each line ending in NewLine so the next block starts
			// on a fresh line.
			string uFlowData = 
						Roughness + NewLine +
						ChannelSlope + NewLine +
						Depth + NewLine +
						Rise + NewLine +
						Span + NewLine +
						Discharge + NewLine;

			// Result block; HydraulicRadius is placed third here, although its control sits lower
			// in panel1's tab order.
			string uFlowOtherData =
						FlowArea + NewLine +
						WettedPerimeter + NewLine +
						HydraulicRadius + NewLine +
						TopWidth + NewLine +
						CriticalDepth + NewLine +
						PercentFull + NewLine +
						CriticalSlope + NewLine +
						Velocity + NewLine +
						VelocityHead + NewLine +
						SpecificEnergy + NewLine +
						FroudeNumber + NewLine +
						DischargeFull + NewLine +
						SlopeFull + NewLine +
						MaxDischarge + NewLine +
						FlowType + NewLine;

			// Matches the visibility rule in InitializeBindings and HandleFrictionMethodSet: the
			// three extra lines appear only when their controls are shown. Viscosity is appended
			// after Discharge in the inputs, and friction factor and Reynolds number after
			// FlowType in the results.
			if (selMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
				selMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain )
			{
				uFlowData += KinematicViscosity + NewLine;

				uFlowOtherData += FrictionFactor + NewLine;

				uFlowOtherData += ReynoldsNumber + NewLine;
			}


			// Final layout: inputs, a blank line, results, a blank line, the GVF block, a blank
			// line, Messages, and Notes. The blank line after the GVF block needs two NewLines
			// because GVFClipboardData has no trailing newline. SetDataObject replaces whatever
			// the clipboard held.
			System.Windows.Forms.Clipboard.SetDataObject(uFlowData + 
														NewLine +
														uFlowOtherData + 
														NewLine +
														GVFClipboardData + 
														NewLine + 
														NewLine + 
														Messages +
														NewLine +
														Notes);
		}
		/// <summary>
		/// Opens a drawing of the gradually varied flow profile without solving first, unlike the
		/// other Open methods.
		/// </summary>
		public override void OpenGVFProfileForm()
		{
			IDrawing profile;
			EllipseElementEditorModel eem;

			// A separate editor model is built from the worksheet model's name, type ID, managers,
			// event channel, undo manager, project and application model, so the drawing does not
			// hold the worksheet's own editor model instance.
			eem = new EllipseElementEditorModel( this.EllipseWorksheetFormModel.EllipseElementEditorModel.Name,
													this.EllipseWorksheetFormModel.EllipseElementEditorModel.ElementTypeID, 
													EllipseWorksheetFormModel.EllipseElementEditorModel.ElementManager, 
													EllipseWorksheetFormModel.EllipseElementEditorModel.NumericPresentationManager, 
													EllipseWorksheetFormModel.EllipseElementEditorModel.EventChannel, 
													EllipseWorksheetFormModel.EllipseElementEditorModel.UndoManager, 
													EllipseWorksheetFormModel.EllipseElementEditorModel.FlowMasterProject, 
													EllipseWorksheetFormModel.EllipseElementEditorModel.ApplicationModel );
			// Copying Position gives the new model the same position as the worksheet's model;
			// without it the new model keeps its default position.
			eem.Position = EllipseElementEditorModel.Position;
			
			profile = new EllipseGVFProfile( eem );
			profile.SetDrawingPane( 20, 150, 20, 150, 400, 400 );				

			// Shown modelessly as a sibling MDI child, so the worksheet stays usable while the
			// drawing is open.
			GVFProfileForm GVFProfileForm = new GVFProfileForm(m_formModel.NewFlowMasterFormModel(), profile, ProjectExplorerTreeNodeModel );
			GVFProfileForm.MdiParent = this.MdiParent;
			GVFProfileForm.Show();
		}

		/// <summary>
		/// Solves first and opens the profile points chart only when the solve succeeds; any
		/// exception inside the try block is caught, and the chart form is then not shown.
		/// </summary>
		public override void OpenGVFProfilePointsForm()
		{
			ArrayList			listPoints;
            if (HandleSolveWorksheet())
            {
                try
                {
                    EllipseWorksheetElement wsElement = (EllipseWorksheetElement)EllipseElementEditorModel.CurrentElement;
                    listPoints = wsElement.ProfilePoints;

                    // Fills the chart editor model's table from the just-solved element's station
                    // collection before the chart form is constructed around that same chart
                    // editor model.
                    EllipseElementEditorModel.GVFProfileChartEditorModel.PopulateTable(wsElement.GVFProfileStationCollection);

                    GVFProfileChartForm profilePointsForm = new GVFProfileChartForm(m_formModel.NewFlowMasterFormModel(), EllipseElementEditorModel, EllipseElementEditorModel.GVFProfileChartEditorModel, ProjectExplorerTreeNodeModel);
                    profilePointsForm.MdiParent = this.MdiParent;
                    profilePointsForm.Show();
                }
                catch (Exception)
                {
                }
            }
		}

		/// <summary>
		/// Returns without opening anything when the solve fails; otherwise it prepares a new
		/// editor model, two value lists, and a modal setup dialog.
		/// </summary>
		public override void OpenRatingCurveSetupForm ()
		{
			if (!HandleSolveWorksheet())
			{
				return;
			}

			EllipseElementEditorModel eem;
			RatingCurveSetupForm ratingCurveSetupForm;
			ArrayList varCollection;
			ArrayList varCollection2;

			// varCollection2 lists the solve-for variables as ints. TimeToEmptyType expands to
			// Depth and TimeToEmptyType, MinimumDepth to BottomWidth and Depth, and
			// MinimumDiameter to Diameter and Depth. Any other value X gives the single entry
			// (int)X.
			varCollection2 = new ArrayList();
			if (this.EllipseElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.TimeToEmptyType)
			{
				varCollection2.Add((int)WorksheetSolveFor.Depth);
				varCollection2.Add((int)WorksheetSolveFor.TimeToEmptyType);
			}
			else if (this.EllipseElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.MinimumDepth)
			{
				varCollection2.Add((int)WorksheetSolveFor.BottomWidth);
				varCollection2.Add((int)WorksheetSolveFor.Depth);
			}
			else if (this.EllipseElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.MinimumDiameter)
			{
				varCollection2.Add((int)WorksheetSolveFor.Diameter);
				varCollection2.Add((int)WorksheetSolveFor.Depth);
			}
			else
			{
				varCollection2.Add((int)EllipseElementEditorModel.CurrentElement.WorksheetSolveFor);
			}

			// Eight current element values in a fixed order. Index 6 is the friction method here,
			// whereas the rating table list puts kinematic viscosity at index 6 because it omits
			// the friction method.
			varCollection = new ArrayList();
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.RoughnessCoefficient);
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.ChannelSlope);
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.Depth);
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.Rise);
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.Span);
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.Discharge);
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.SelectedFrictionMethod);
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.KinematicViscosity);

			// The cast throws InvalidCastException if NewElementEditorModel returns a different
			// editor model type.
			eem = (EllipseElementEditorModel) this.EllipseElementEditorModel.NewElementEditorModel();
			// Assigned before the rating curve model is constructed, because the constructor call
			// below passes eem.EllipseRatingCurveElementManager; otherwise it would receive
			// whatever value that property held before.
			eem.EllipseRatingCurveElementManager = new RatingCurveElementManager();

			// The rating curve model receives the solve-for list, eem's selectable field IDs, its
			// name, 0, eem's managers, and the worksheet's current solve-for and friction method.
			eem.RatingCurveEditorModel = new EllipseRatingCurveElementEditorModel(
				eem,
				varCollection2, 
				eem.GetRatingElementSelectableFieldIDs(),
				"EllipseRatingCurveElementEditorModel",
				0,
				eem.EllipseRatingCurveElementManager,
				eem.NumericPresentationManager,
				eem.EventChannel,
				eem.UndoManager,
				this.EllipseElementEditorModel.CurrentElement.WorksheetSolveFor,
				this.EllipseElementEditorModel.CurrentElement.SelectedFrictionMethod );
            // Same Position copy as in OpenGVFProfileForm, done before the setup elements are
            // assigned.
            eem.Position = EllipseElementEditorModel.Position;

			// Seeds the setup model with the element's saved rating curve setup collection, so the
			// dialog opens with the existing rows.
			eem.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(
				EllipseElementEditorModel.CurrentElement.RatingCurveSetupCollection);

			ratingCurveSetupForm = new RatingCurveSetupForm(
				m_formModel.NewFlowMasterFormModel(),
				eem, 
				varCollection, 
				this.MdiParent,
				ProjectExplorerTreeNodeModel);
			// Modal with this form as owner, so the call returns only after the dialog closes; the
			// MDI parent is passed separately to the constructor.
			ratingCurveSetupForm.ShowDialog(this);
		}

		/// <summary>
		/// Same flow as OpenRatingCurveSetupForm, but no separate element manager is assigned here.
		/// The selectable field IDs come from the worksheet's editor model rather than from eem.
		/// </summary>
		public override void OpenRatingTableSetupForm ()
		{
			if (!HandleSolveWorksheet())
			{
				return;
			}
			
			RatingTableSetupForm ratingTableSetupForm;
			EllipseElementEditorModel eem;	
			ArrayList varCollection;

			// Seven values: the rating curve list minus SelectedFrictionMethod, so
			// KinematicViscosity moves from index 7 to index 6.
			varCollection = new ArrayList();
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.RoughnessCoefficient);
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.ChannelSlope);
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.Depth);
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.Rise);
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.Span);
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.Discharge);
			varCollection.Add(this.EllipseElementEditorModel.CurrentElement.KinematicViscosity);

			eem = (EllipseElementEditorModel) this.EllipseElementEditorModel.NewElementEditorModel();  

				eem.RatingTableElementEditorModel = new EllipseRatingTableElementEditorModel(
				this.EllipseElementEditorModel.GetRatingElementSelectableFieldIDs(), 
				"EllipseRatingTableElementEditorModel",
				0,
				this.EllipseElementEditorModel.CurrentElement.WorksheetSolveFor,
				eem);	
            eem.Position = EllipseElementEditorModel.Position;

			eem.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(
				EllipseElementEditorModel.CurrentElement.RatingTableSetupCollection);

			ratingTableSetupForm = new RatingTableSetupForm(
				m_formModel.NewFlowMasterFormModel(),
				eem, 
				varCollection, 
				this.MdiParent,
				ProjectExplorerTreeNodeModel);
			// Modal, blocking until the table setup dialog closes.
			ratingTableSetupForm.ShowDialog(this);
		}

		/// <summary>
		/// Ellipse-specific detailed report editor model type, returned as a Type rather than an
		/// instance.
		/// </summary>
		protected override Type DetailedReportEditorModelType
		{
			get
			{
				return typeof( EllipseDetailedReportEditorModel );
			}
		}

		/// <summary>
		/// Ellipse-specific cross section type, returned as a Type rather than an instance.
		/// </summary>
		protected override Type CrossSectionType
		{
			get
			{
				return typeof( EllipseCrossSection );
			}
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose (disposing is true);
			// base.Dispose runs in both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region ISyrofenForm Implementation
		/// <summary>
		/// Both solve buttons are initialized before the base visual setup runs.
		/// </summary>
		protected override void InitializeVisually()
		{
            solveButtonControl.LazyInitializeVisually();
            solveGVFButtonControl.LazyInitializeVisually();
			base.InitializeVisually();
		}

		/// <summary>
		/// Binds every control to the editor model's field definition of the given string name, so
		/// each name must match a field of that model exactly. The friction method is bound before
		/// the roughness rebinding, because the branch below reads its value.
		/// </summary>
		protected override void InitializeBindings()
		{
			// Lets pending window messages run before the wait cursor is set for the binding work.
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;
			
			fdcSolveFor.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
			fdcFrictionMethod.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("SelectedFrictionMethod"); 

			// This first binding is always replaced by one of the two branches below; it only
			// fixes the initial value.
			fdcRoughness.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient"); 
			fdcSlope.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("ChannelSlope");
			// The depth control is bound to NormalDepth, although CopyWorksheetData calls its text
			// Depth.
			fdcDepth.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("NormalDepth");
			fdcRise.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("Rise");
			fdcSpan.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("Span");
			fdcDischarge.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("Discharge");
			fdcFlowArea.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("FlowArea");
			fdcWettedPerimeter.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("WettedPerimeter");
			fdcHydraulicRadius.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("HydraulicRadius");
			fdcTopWidth.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("TopWidth");
			fdcCriticalDepth.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("CriticalDepth");
			fdcPercentFull.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("PercentFull");
			fdcCriticalSlope.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("CriticalSlope");
			fdcVelocity.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("Velocity");
			fdcVelocityHead.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("VelocityHead");
			fdcSpecificEnergy.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("SpecificEnergy");
			fdcFroudeNumber.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("FroudeNumber");
			fdcDischargeFull.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("DischargeFull");
			fdcSlopeFull.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("SlopeFull");
			fdcFlowType.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("FlowType");
			
			fdcKinematicViscosity.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("KinematicViscosity"); 
			fdcFrictionFactor.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("FrictionFactor");
			fdcReynoldsNumber.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("ReynoldsNumber");

			fdcMaxDischarge.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("MaxDischarge");

			// BackWater FieldDefinitions
			fdcGVFBackwater.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("SelectedGVFBackwater");
			fdcDownstreamDepth.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("DownstreamDepth");
			fdcUpstreamDepth.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("UpstreamDepth");
			fdcLength.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("Length");
			fdcNumberOfSteps.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("NumberOfSteps");
			fdcProfileDescription.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed( "ProfileDescription");
			fdcProfileHeadloss.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("ProfileHeadloss");
			fdcAverageEndDepthOverRise.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("AverageEndDepthOverRise");
			fdcNormalDepthOverRise.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("NormalDepthOverRise");
			fdcDownstreamVelocity.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("DownstreamVelocity");
			fdcUpstreamVelocity.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("UpstreamVelocity");
			fdcGVFNormalDepth.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("GVFNormalDepth");
			fdcNormalDepthConjugate.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("GVFNormalDepthConjugate");
			fdcGVFCriticalDepth.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("GVFCriticalDepth");
			fdcGVFChannelSlope.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("GVFChannelSlope");
			fdcGVFCriticalSlope.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("GVFCriticalSlope");


			// Same rule as HandleFrictionMethodSet, so keep the two in step. For example, with
			// DarcyWeisbachSwameeJain, roughness binds to RoughnessHeight and the three Darcy-only
			// controls become visible. Any other method binds RoughnessCoefficient and hides them.
			if(((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value) == SelectedFrictionMethod.DarcyWeisbachColebrookWhite 
               || ((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value) == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
			{
				fdcRoughness.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("RoughnessHeight");
				fdcKinematicViscosity.Visible = true;
				fdcFrictionFactor.Visible = true;
				fdcReynoldsNumber.Visible = true;
			}
			else
			{
				fdcRoughness.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
				fdcKinematicViscosity.Visible = false;
				fdcFrictionFactor.Visible = false;
				fdcReynoldsNumber.Visible = false;
			}

			// The Notes and Messages controls live inside worksheetMessagesControl but bind to
			// this form's editor model.
			this.worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("Notes");
			this.worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("Messages");
			
			// The cursor is reset before the three selector inputs are widened to 175 pixels. The
			// casts throw InvalidCastException if the ActiveInputControl of any of them is not a
			// ComboBox.
			Cursor.Current = Cursors.Default;

			((ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;
			((ComboBox)fdcFrictionMethod.ActiveInputControl).Width = 175;
			((ComboBox)fdcGVFBackwater.ActiveInputControl).Width = 175;
		}

		/// <summary>
		/// Re-reads every bound control from its field definition. Exceptions from the three
		/// selector controls are swallowed so the rest still refresh, but an exception from any
		/// other control propagates. It is called with null arguments after every solve.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			try
			{
				fdcSolveFor.RefreshControls();
			}
			catch {}

			try
			{
				fdcFrictionMethod.RefreshControls();
			}
			catch {}

			try
			{
				fdcGVFBackwater.RefreshControls();
			}
			catch {}

			// Refreshes whichever roughness definition is currently bound, height or coefficient.
			fdcRoughness.RefreshControls();
			fdcSlope.RefreshControls();
			fdcDepth.RefreshControls();
			fdcRise.RefreshControls();
			fdcSpan.RefreshControls();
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
	
			// MaxDischarge is refreshed after the Darcy-only controls, which are refreshed even
			// while hidden.
			fdcMaxDischarge.RefreshControls();


			// BackWater FieldDefinitions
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
			fdcNormalDepthConjugate.RefreshControls();
			fdcGVFCriticalDepth.RefreshControls();
			fdcGVFChannelSlope.RefreshControls();
			fdcGVFCriticalSlope.RefreshControls();

			// Notes and Messages are refreshed last so the Messages tab shows the latest
			// calculation messages.
			this.worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			this.worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
       }

		/// <summary>
		/// Hooks the friction method definition's ValueSet, so every change to it rebinds roughness
		/// and toggles the Darcy-only controls; the cast requires a DomainFieldDefinition.
		/// </summary>
		protected override void InitializeEvents()
		{
			((DomainFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("SelectedFrictionMethod")).ValueSet += new EventHandler(HandleFrictionMethodSet);

			base.InitializeEvents();
		}

		/// <summary>
		/// Removing a newly created delegate works because delegates with the same target and
		/// method compare equal, so this undoes the subscription made in InitializeEvents.
		/// </summary>
		protected override void DisposeEvents()
		{
			((DomainFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("SelectedFrictionMethod")).ValueSet -= new EventHandler(HandleFrictionMethodSet);

			base.DisposeEvents();
		}
		#endregion ISyrofenForm Implementation

		/// <summary>
		/// Uses the tab control and messages page, so it must run after InitializeComponent.
		/// </summary>
		private void InitializeIcons()
		{
			this.Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["worksheetelliptical"];
			this.tabControlExtWorksheet.ImageList = Syrofen.FlowMaster.Images.ToolbarMenuImages.Images;
			// Starts with the same image index that HandleSolveWorksheet sets when there are no
			// calculation messages.
			this.tabPageExtMessages.ImageIndex = 36;

		}
		private void tabControlExtWorksheet_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 2 is the Messages page, so switching to it does not solve, while switching to
			// either calculation tab does; the result is ignored here.
			if (tabControlExtWorksheet.SelectedIndex != 2)
				HandleSolveWorksheet();
		}

		/// <summary>
		/// Returns false without solving or changing the status bar when registration or the
		/// feature check fails. Otherwise it solves under a wait cursor, sets the status bar and
		/// messages icon, refreshes all controls, and returns whether the work counts as
		/// successful.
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
	
			bool WorkSuccessful = false;

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				EllipseElementEditorModel.Solve();

				// An exact comparison with the empty string: only an empty message string selects
				// image 36, and any other value, including null, selects 35.
				if( ((FlowMasterFormModel)this.FormModel).ElementEditorModel.CurrentElement.CalculationMessages == "")
					tabPageExtMessages.ImageIndex = 36;
				else
					tabPageExtMessages.ImageIndex = 35;

				WorkSuccessful = true;
			}

			catch (Exception e)
			{
				// On the Uniform Flow tab, failures named for the four profile inputs still count
				// as success. For example, an InvalidLengthException on tab 0 first sets its
				// message, but the success icon and "Calculation Successful." then overwrite it.
				// On tab 1 the same exception leaves the error icon and the message.
				if (tabControlExtWorksheet.SelectedIndex == 0)
				{
					switch (e.GetType().Name)
					{
						case "InvalidDownstreamDepthException":
						case "InvalidUpstreamDepthException":
						case "InvalidLengthException":
						case "InvalidNumberOfStepsException":
							WorkSuccessful = true;
							break;
					}
				}

				// The is test also matches subclasses of ArgumentOutOfRangeException, which all
				// get the fixed non-convergence text instead of their own message.
				if (e is ArgumentOutOfRangeException)
					this.statusBarAdvPanelWorksheet.Text = "Model not converging.";
				else
					this.statusBarAdvPanelWorksheet.Text = e.Message;

			}
			finally 
			{
				// Restores the cursor whether Solve returned or threw.
				Cursor.Current = Cursors.Default;
			}

			if (WorkSuccessful)
			{
				this.statusBarAdvPanelWorksheet.Image =((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["success"]).ToBitmap();
				this.statusBarAdvPanelWorksheet.Text = "Calculation Successful.";
			}
			else
				this.statusBarAdvPanelWorksheet.Image =((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["error"]).ToBitmap();

			// Refreshes after every attempt, successful or not, so the controls show the model's
			// current values.
			this.RefreshBoundControls(null, null);

			return WorkSuccessful;
		}

		/// <summary>
		/// Reads the new method from the bound control's field definition, applies the same
		/// roughness and visibility rule as InitializeBindings, and then forwards to
		/// HandleValueSet.
		/// </summary>
		private void HandleFrictionMethodSet(object sender, EventArgs e)
		{
			if(((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value) == SelectedFrictionMethod.DarcyWeisbachColebrookWhite || 
				((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value) == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
			{
				fdcRoughness.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("RoughnessHeight");
				fdcKinematicViscosity.Visible = true;
				fdcFrictionFactor.Visible = true;
				fdcReynoldsNumber.Visible = true;
			}
			else
			{
				fdcRoughness.FieldDefinition = (IBindingFieldDefinition)EllipseElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
				fdcKinematicViscosity.Visible = false;
				fdcFrictionFactor.Visible = false;
				fdcReynoldsNumber.Visible = false;
			}

			this.HandleValueSet(sender, e);
		}

		private void fdcFlowType_Load(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Casts FormModel on every access; it throws InvalidCastException if the form model is not
		/// an EllipseWorksheetEditorFormModel.
		/// </summary>
		private EllipseWorksheetEditorFormModel EllipseWorksheetFormModel
		{
			get
			{
				return (EllipseWorksheetEditorFormModel)this.FormModel;
			}
		}
		
		/// <summary>
		/// Every model access in this form goes through this property, so all reads and writes use
		/// the form model's current editor model.
		/// </summary>
		private EllipseElementEditorModel EllipseElementEditorModel
		{
			get
			{
				return EllipseWorksheetFormModel.EllipseElementEditorModel;
			}
		}

		/// <summary>
		/// Same "label value unit" lines for the profile: the four inputs, a blank line, then the
		/// results. There is no trailing newline; CopyWorksheetData adds the separators. The
		/// backwater selector and the normal depth conjugate are not included.
		/// </summary>
		private string GVFClipboardData
		{
			get
			{
				string DownstreamDepth, UpstreamDepth, Length,NumberOfSteps, ProfileDescription, ProfileHeadloss, AverageEndDepthOverRise, NormalDepthOverRise, DownstreamVelocity, UpstreamVelocity, GVFNormalDepth, GVFCriticalDepth, GVFChannelSlope, GVFCriticalSlope;

				DownstreamDepth = this.fdcDownstreamDepth.FieldDefinition.FormLabel + " " + fdcDownstreamDepth.FieldDefinition.Value.ToString() + " " +
					GetFieldDefinitionDisplayUnit(fdcDownstreamDepth.FieldDefinition);
				UpstreamDepth = fdcUpstreamDepth.FieldDefinition.FormLabel + " " + fdcUpstreamDepth.FieldDefinition.Value.ToString() + " " +
					GetFieldDefinitionDisplayUnit(fdcUpstreamDepth.FieldDefinition);
				Length = fdcLength.FieldDefinition.FormLabel + " " + fdcLength.FieldDefinition.Value.ToString() + " " +
					GetFieldDefinitionDisplayUnit(fdcLength.FieldDefinition);
				NumberOfSteps = fdcNumberOfSteps.FieldDefinition.FormLabel + " " + fdcNumberOfSteps.FieldDefinition.Value.ToString() + " " +
					GetFieldDefinitionDisplayUnit(fdcNumberOfSteps.FieldDefinition);
				ProfileDescription = fdcProfileDescription.FieldDefinition.FormLabel + " " + fdcProfileDescription.FieldDefinition.Value.ToString() + " " +
					GetFieldDefinitionDisplayUnit(fdcProfileDescription.FieldDefinition);
				ProfileHeadloss = fdcProfileHeadloss.FieldDefinition.FormLabel + " " + fdcProfileHeadloss.FieldDefinition.Value.ToString() + " " +
					GetFieldDefinitionDisplayUnit(fdcProfileHeadloss.FieldDefinition);
				AverageEndDepthOverRise = fdcAverageEndDepthOverRise.FieldDefinition.FormLabel + " " + fdcAverageEndDepthOverRise.FieldDefinition.Value.ToString() + " " +
					GetFieldDefinitionDisplayUnit(fdcAverageEndDepthOverRise.FieldDefinition);
				NormalDepthOverRise = fdcNormalDepthOverRise.FieldDefinition.FormLabel + " " + fdcNormalDepthOverRise.FieldDefinition.Value.ToString() + " " +
					GetFieldDefinitionDisplayUnit(fdcNormalDepthOverRise.FieldDefinition);
				DownstreamVelocity = fdcDownstreamVelocity.FieldDefinition.FormLabel + " " + fdcDownstreamVelocity.FieldDefinition.Value.ToString() + " " +
					GetFieldDefinitionDisplayUnit(fdcDownstreamVelocity.FieldDefinition);
				UpstreamVelocity = fdcUpstreamVelocity.FieldDefinition.FormLabel + " " + fdcUpstreamVelocity.FieldDefinition.Value.ToString() + " " +
					GetFieldDefinitionDisplayUnit(fdcUpstreamVelocity.FieldDefinition);
				GVFNormalDepth = fdcGVFNormalDepth.FieldDefinition.FormLabel + " " + fdcGVFNormalDepth.FieldDefinition.Value.ToString() + " " +
					GetFieldDefinitionDisplayUnit(fdcGVFNormalDepth.FieldDefinition);
				GVFCriticalDepth = fdcGVFCriticalDepth.FieldDefinition.FormLabel + " " + fdcGVFCriticalDepth.FieldDefinition.Value.ToString() + " " +
					GetFieldDefinitionDisplayUnit(fdcGVFCriticalDepth.FieldDefinition);
				GVFChannelSlope = fdcGVFChannelSlope.FieldDefinition.FormLabel + " " + fdcGVFChannelSlope.FieldDefinition.Value.ToString() + " " +
					GetFieldDefinitionDisplayUnit(fdcGVFChannelSlope.FieldDefinition);
				GVFCriticalSlope = fdcGVFCriticalSlope.FieldDefinition.FormLabel + " " + fdcGVFCriticalSlope.FieldDefinition.Value.ToString() + " " +
					GetFieldDefinitionDisplayUnit(fdcGVFCriticalSlope.FieldDefinition);

				return DownstreamDepth + NewLine + 
							UpstreamDepth + NewLine +
							Length + NewLine +
							NumberOfSteps + NewLine +
							NewLine +
							ProfileDescription + NewLine +
							ProfileHeadloss + NewLine +
							AverageEndDepthOverRise + NewLine +
							NormalDepthOverRise + NewLine +
							DownstreamVelocity + NewLine +
							UpstreamVelocity + NewLine +
							GVFNormalDepth + NewLine +
							GVFCriticalDepth + NewLine +
							GVFChannelSlope + NewLine +
							GVFCriticalSlope;

			}
		}
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel2 = new System.Windows.Forms.Panel();
            this.fdcRise = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSpan = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcRoughness = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcKinematicViscosity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.fdcMaxDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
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
            this.fdcNormalDepthConjugate = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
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
            this.fdcFrictionMethod = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageExtGVF = new System.Windows.Forms.TabPage();
            this.solveGVFButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
            this.fdcGVFBackwater = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageExtMessages = new System.Windows.Forms.TabPage();
            this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
            this.fdcHydraulicRadius = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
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
            this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 506);
            this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
            this.statusBarAdvWorksheet.Size = new System.Drawing.Size(698, 22);
            // 
            // statusBarAdvPanelWorksheet
            // 
            this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.fdcRise);
            this.panel2.Controls.Add(this.fdcDischarge);
            this.panel2.Controls.Add(this.fdcSpan);
            this.panel2.Controls.Add(this.fdcDepth);
            this.panel2.Controls.Add(this.fdcRoughness);
            this.panel2.Controls.Add(this.fdcSlope);
            this.panel2.Controls.Add(this.fdcKinematicViscosity);
            this.panel2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.panel2.Location = new System.Drawing.Point(0, 45);
            this.panel2.Name = "panel2";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
            this.panel2.Size = new System.Drawing.Size(328, 424);
            this.panel2.TabIndex = 4;
            // 
            // fdcRise
            // 
            this.fdcRise.FieldDefinition = null;
            this.fdcRise.FieldDefinitionName = null;
            this.fdcRise.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcRise.HighReadOnlyColor = true;
            this.fdcRise.InputBackColor = System.Drawing.Color.Empty;
            this.fdcRise.Location = new System.Drawing.Point(8, 80);
            this.fdcRise.Name = "fdcRise";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcRise, false);
            this.fdcRise.Size = new System.Drawing.Size(344, 22);
            this.fdcRise.StandardCheckBox = false;
            this.fdcRise.TabIndex = 3;
            this.fdcRise.UnitsContextMenu = true;
            // 
            // fdcDischarge
            // 
            this.fdcDischarge.FieldDefinition = null;
            this.fdcDischarge.FieldDefinitionName = null;
            this.fdcDischarge.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDischarge.HighReadOnlyColor = true;
            this.fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDischarge.Location = new System.Drawing.Point(8, 128);
            this.fdcDischarge.Name = "fdcDischarge";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischarge, false);
            this.fdcDischarge.Size = new System.Drawing.Size(344, 22);
            this.fdcDischarge.StandardCheckBox = false;
            this.fdcDischarge.TabIndex = 5;
            this.fdcDischarge.UnitsContextMenu = true;
            // 
            // fdcSpan
            // 
            this.fdcSpan.FieldDefinition = null;
            this.fdcSpan.FieldDefinitionName = null;
            this.fdcSpan.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcSpan.HighReadOnlyColor = true;
            this.fdcSpan.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSpan.Location = new System.Drawing.Point(8, 104);
            this.fdcSpan.Name = "fdcSpan";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSpan, false);
            this.fdcSpan.Size = new System.Drawing.Size(344, 22);
            this.fdcSpan.StandardCheckBox = false;
            this.fdcSpan.TabIndex = 4;
            this.fdcSpan.UnitsContextMenu = true;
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
            this.fdcKinematicViscosity.Location = new System.Drawing.Point(8, 152);
            this.fdcKinematicViscosity.Name = "fdcKinematicViscosity";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcKinematicViscosity, false);
            this.fdcKinematicViscosity.Size = new System.Drawing.Size(344, 22);
            this.fdcKinematicViscosity.StandardCheckBox = false;
            this.fdcKinematicViscosity.TabIndex = 6;
            this.fdcKinematicViscosity.UnitsContextMenu = true;
            this.fdcKinematicViscosity.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.fdcHydraulicRadius);
            this.panel1.Controls.Add(this.fdcMaxDischarge);
            this.panel1.Controls.Add(this.fdcSlopeFull);
            this.panel1.Controls.Add(this.fdcDischargeFull);
            this.panel1.Controls.Add(this.fdcPercentFull);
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
            this.panel1.Size = new System.Drawing.Size(360, 424);
            this.panel1.TabIndex = 5;
            // 
            // fdcMaxDischarge
            // 
            this.fdcMaxDischarge.FieldDefinition = null;
            this.fdcMaxDischarge.FieldDefinitionName = null;
            this.fdcMaxDischarge.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcMaxDischarge.HighReadOnlyColor = false;
            this.fdcMaxDischarge.InputBackColor = System.Drawing.Color.Empty;
            this.fdcMaxDischarge.Location = new System.Drawing.Point(8, 320);
            this.fdcMaxDischarge.Name = "fdcMaxDischarge";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcMaxDischarge, false);
            this.fdcMaxDischarge.Size = new System.Drawing.Size(376, 22);
            this.fdcMaxDischarge.StandardCheckBox = false;
            this.fdcMaxDischarge.TabIndex = 12;
            this.fdcMaxDischarge.TabStop = false;
            this.fdcMaxDischarge.UnitsContextMenu = true;
            // 
            // fdcSlopeFull
            // 
            this.fdcSlopeFull.FieldDefinition = null;
            this.fdcSlopeFull.FieldDefinitionName = null;
            this.fdcSlopeFull.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcSlopeFull.HighReadOnlyColor = false;
            this.fdcSlopeFull.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSlopeFull.Location = new System.Drawing.Point(8, 296);
            this.fdcSlopeFull.Name = "fdcSlopeFull";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSlopeFull, false);
            this.fdcSlopeFull.Size = new System.Drawing.Size(376, 22);
            this.fdcSlopeFull.StandardCheckBox = false;
            this.fdcSlopeFull.TabIndex = 11;
            this.fdcSlopeFull.TabStop = false;
            this.fdcSlopeFull.UnitsContextMenu = true;
            // 
            // fdcDischargeFull
            // 
            this.fdcDischargeFull.FieldDefinition = null;
            this.fdcDischargeFull.FieldDefinitionName = null;
            this.fdcDischargeFull.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDischargeFull.HighReadOnlyColor = false;
            this.fdcDischargeFull.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDischargeFull.Location = new System.Drawing.Point(8, 272);
            this.fdcDischargeFull.Name = "fdcDischargeFull";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischargeFull, false);
            this.fdcDischargeFull.Size = new System.Drawing.Size(376, 22);
            this.fdcDischargeFull.StandardCheckBox = false;
            this.fdcDischargeFull.TabIndex = 10;
            this.fdcDischargeFull.TabStop = false;
            this.fdcDischargeFull.UnitsContextMenu = true;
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
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel4.Controls.Add(this.fdcNormalDepthConjugate);
            this.panel4.Controls.Add(this.fdcGVFCriticalSlope);
            this.panel4.Controls.Add(this.fdcGVFChannelSlope);
            this.panel4.Controls.Add(this.fdcProfileDescription);
            this.panel4.Controls.Add(this.fdcUpstreamVelocity);
            this.panel4.Controls.Add(this.fdcNormalDepthOverRise);
            this.panel4.Controls.Add(this.fdcAverageEndDepthOverRise);
            this.panel4.Controls.Add(this.fdcProfileHeadloss);
            this.panel4.Controls.Add(this.fdcGVFCriticalDepth);
            this.panel4.Controls.Add(this.fdcGVFNormalDepth);
            this.panel4.Controls.Add(this.fdcDownstreamVelocity);
            this.panel4.Location = new System.Drawing.Point(328, 45);
            this.panel4.Name = "panel4";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel4, false);
            this.panel4.Size = new System.Drawing.Size(360, 424);
            this.panel4.TabIndex = 5;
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
            this.fdcNormalDepthConjugate.TabIndex = 10;
            this.fdcNormalDepthConjugate.TabStop = false;
            this.fdcNormalDepthConjugate.UnitsContextMenu = true;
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
            this.fdcGVFChannelSlope.Location = new System.Drawing.Point(8, 224);
            this.fdcGVFChannelSlope.Name = "fdcGVFChannelSlope";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFChannelSlope, false);
            this.fdcGVFChannelSlope.Size = new System.Drawing.Size(376, 22);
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
            this.fdcNormalDepthOverRise.Location = new System.Drawing.Point(8, 80);
            this.fdcNormalDepthOverRise.Name = "fdcNormalDepthOverRise";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcNormalDepthOverRise, false);
            this.fdcNormalDepthOverRise.Size = new System.Drawing.Size(376, 22);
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
            this.fdcAverageEndDepthOverRise.Location = new System.Drawing.Point(8, 56);
            this.fdcAverageEndDepthOverRise.Name = "fdcAverageEndDepthOverRise";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcAverageEndDepthOverRise, false);
            this.fdcAverageEndDepthOverRise.Size = new System.Drawing.Size(376, 22);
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
            this.fdcGVFNormalDepth.Location = new System.Drawing.Point(8, 152);
            this.fdcGVFNormalDepth.Name = "fdcGVFNormalDepth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFNormalDepth, false);
            this.fdcGVFNormalDepth.Size = new System.Drawing.Size(376, 22);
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
            this.fdcDownstreamVelocity.Location = new System.Drawing.Point(8, 104);
            this.fdcDownstreamVelocity.Name = "fdcDownstreamVelocity";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDownstreamVelocity, false);
            this.fdcDownstreamVelocity.Size = new System.Drawing.Size(376, 22);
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
            this.panel3.Size = new System.Drawing.Size(328, 424);
            this.panel3.TabIndex = 4;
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
            this.tabPageExtUF.Controls.Add(this.panel2);
            this.tabPageExtUF.Controls.Add(this.panel1);
            this.tabPageExtUF.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtUF.Name = "tabPageExtUF";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtUF, false);
            this.tabPageExtUF.Size = new System.Drawing.Size(688, 470);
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
            this.tabPageExtGVF.Controls.Add(this.panel3);
            this.tabPageExtGVF.Controls.Add(this.panel4);
            this.tabPageExtGVF.Controls.Add(this.fdcGVFBackwater);
            this.tabPageExtGVF.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtGVF.Name = "tabPageExtGVF";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGVF, false);
            this.tabPageExtGVF.Size = new System.Drawing.Size(688, 470);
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
            this.tabPageExtMessages.Size = new System.Drawing.Size(688, 470);
            this.tabPageExtMessages.TabIndex = 3;
            this.tabPageExtMessages.Text = "Messages";
            // 
            // worksheetMessagesControl
            // 
            this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
            this.worksheetMessagesControl.Name = "worksheetMessagesControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
            this.worksheetMessagesControl.Size = new System.Drawing.Size(680, 448);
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
            // EllipseSectionWorksheetForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(698, 528);
            this.Controls.Add(this.tabControlExtWorksheet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "EllipseSectionWorksheetForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "EllipseSectionWorksheetForm";
            this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
            this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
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
