/*
 * Provides the worksheet window for a triangular open-channel element, with Uniform Flow,
 * Gradually Varied Flow and Messages tabs. Every field control starts with a null FieldDefinition
 * from InitializeComponent, and InitializeBindings then binds each one to a named field of
 * TriangularElementEditorModel, which is reached by casting FormModel. HandleSolveWorksheet runs
 * the model's Solve, sets the status bar and Messages tab icon, and refreshes every bound control.
 * The rating table, rating curve and profile-points windows are opened only after that solve
 * succeeds, while the GVF profile drawing opens without solving. The friction method decides which
 * roughness field is bound and whether three Darcy-Weisbach controls are visible, both at binding
 * time and through a ValueSet handler.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Channels;
using Syrofen.FlowMaster.Adapting.Channels;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Domain;

using Syrofen.FlowMaster.Forms.Components;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Worksheet form for a triangular channel, built on WorksheetChannelForm, which supplies the
	/// status bar, help provider and base event and visual hooks used here.
	/// </summary>
	public class TriangularWorksheetForm : WorksheetChannelForm
	{
		/// <summary>
		/// panel3 holds the four GVF inputs and panel4 holds the eight GVF results, both on the
		/// Gradually Varied Flow tab.
		/// </summary>
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcProfileDescription;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcUpstreamVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcProfileHeadloss;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDownstreamVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLength;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcNumberOfSteps;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcUpstreamDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDownstreamDepth;

		/// <summary>
		/// Set once in the constructor; the rest of the class reaches the form model through the
		/// TriangularWorksheetFormModel property instead.
		/// </summary>
		private TriangularWorksheetEditorFormModel m_TriangularWorksheetFormModel;
		/// <summary>
		/// Keeps the most recent rating-curve dialog; each call to OpenRatingCurveSetupForm
		/// replaces it.
		/// </summary>
		private RatingCurveSetupForm ratingCurveSetupForm;

		/// <summary>
		/// Tab pages are added in the order Uniform Flow, Gradually Varied Flow, Messages, so
		/// SelectedIndex 0, 1 and 2 mean those pages in the checks below.
		/// </summary>
		private System.Windows.Forms.TabControl tabControlExtWorksheet;
		private System.Windows.Forms.TabPage tabPageExtUF;
		private System.Windows.Forms.TabPage tabPageExtGVF;
		private System.Windows.Forms.TabPage tabPageExtMessages;
		/// <summary>
		/// panel1 holds the uniform-flow results, including the Darcy-Weisbach-only friction factor
		/// and Reynolds number, which start hidden.
		/// </summary>
		private System.Windows.Forms.Panel panel1;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowType;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFroudeNumber;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSpecificEnergy;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocityHead;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCriticalSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCriticalDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTopWidth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWettedPerimeter;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFrictionFactor;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcReynoldsNumber;
		/// <summary>
		/// panel2 holds the uniform-flow inputs, including kinematic viscosity, which starts hidden
		/// until a Darcy-Weisbach method is chosen.
		/// </summary>
		private System.Windows.Forms.Panel panel2;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRightSideSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLeftSideSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRoughness;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcKinematicViscosity;
		/// <summary>
		/// Supplies the Notes and Messages field controls that InitializeBindings binds and
		/// CopyWorksheetData reads.
		/// </summary>
		private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFNormalDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFCriticalDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFChannelSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFrictionMethod;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFBackwater;
		/// <summary>
		/// The two solve buttons get their visuals lazily in InitializeVisually, not in
		/// InitializeComponent.
		/// </summary>
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveGVFButtonControl;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHydraulicRadius;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFCriticalSlope;

		//*******************************************************************
		// Constructors
		//*******************************************************************

		public TriangularWorksheetForm( SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel ) : base( amodel, aIdentifier, nodeModel )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The cast throws InvalidCastException if the supplied model is not a
			// TriangularWorksheetEditorFormModel.
			m_TriangularWorksheetFormModel = ( TriangularWorksheetEditorFormModel ) amodel;
			m_ElementID = TriangularElementEditorModel.ElementId;

			// Must stay after InitializeComponent, because it sets the image list and icon index
			// on tab controls created there.
			InitializeIcons();
			// HandleSolveWorksheet passes this feature type to CheckAvailableFeatureTypes before
			// every solve.
			FeatureType = OtherCompanyNameFeatureType.OpenChannels;
		}

		public TriangularWorksheetForm()
		{

		}

		/// <summary>
		/// Builds clipboard text with one line per control, in the form "label value unit". The
		/// roughness line takes its label from whichever field fdcRoughness is bound to, so it
		/// follows the friction method.
		/// </summary>
		public override void CopyWorksheetData()
		{
			//Assign the selected strings to strings so the clipboard doesn't
			//conflict across forms
			string sRoughness = fdcRoughness.FieldDefinition.FormLabel + " " + fdcRoughness.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcRoughness.FieldDefinition );
			string sSlope = fdcSlope.FieldDefinition.FormLabel + " " + fdcSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcSlope.FieldDefinition );
			string sDepth = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcDepth.FieldDefinition );
			string sLeftSideSlope = fdcLeftSideSlope.FieldDefinition.FormLabel + " " + fdcLeftSideSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcLeftSideSlope.FieldDefinition );
			string sRightSideSlope = fdcRightSideSlope.FieldDefinition.FormLabel + " " + fdcRightSideSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcRightSideSlope.FieldDefinition );
			string sDischarge = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcDischarge.FieldDefinition );
			string sKinematicViscosity = fdcKinematicViscosity.FieldDefinition.FormLabel + " " + fdcKinematicViscosity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcKinematicViscosity.FieldDefinition );

			string sFlowArea = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcFlowArea.FieldDefinition );
			string sWettedPerimeter = fdcWettedPerimeter.FieldDefinition.FormLabel + " " + fdcWettedPerimeter.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcWettedPerimeter.FieldDefinition );
			string sHydraulicRadius = fdcHydraulicRadius.FieldDefinition.FormLabel + " " + fdcHydraulicRadius.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcHydraulicRadius.FieldDefinition );
			string sTopWidth = fdcTopWidth.FieldDefinition.FormLabel + " " + fdcTopWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcTopWidth.FieldDefinition );
			string sCriticalDepth = fdcCriticalDepth.FieldDefinition.FormLabel + " " + fdcCriticalDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcCriticalDepth.FieldDefinition );
			string sCriticalSlope = fdcCriticalSlope.FieldDefinition.FormLabel + " " + fdcCriticalSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcCriticalSlope.FieldDefinition );
			string sVelocity = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcVelocity.FieldDefinition );
			string sVelocityHead = fdcVelocityHead.FieldDefinition.FormLabel + " " + fdcVelocityHead.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcVelocityHead.FieldDefinition );
			string sSpecificEnergy = fdcSpecificEnergy.FieldDefinition.FormLabel + " " + fdcSpecificEnergy.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcSpecificEnergy.FieldDefinition );
			string sFroudeNumber = fdcFroudeNumber.FieldDefinition.FormLabel + " " + fdcFroudeNumber.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcFroudeNumber.FieldDefinition );
			string sFlowType = fdcFlowType.FieldDefinition.FormLabel + " " + fdcFlowType.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcFlowType.FieldDefinition );
			string sFrictionFactor = fdcFrictionFactor.FieldDefinition.FormLabel + " " + fdcFrictionFactor.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcFrictionFactor.FieldDefinition );
			string sReynoldsNumber = fdcReynoldsNumber.FieldDefinition.FormLabel + " " + fdcReynoldsNumber.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcReynoldsNumber.FieldDefinition );
			// The messages and notes lines carry no unit part, only the label and value.
			string sMessages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
			string sNotes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

			// The Darcy-Weisbach test reads the friction method from the current element, not from
			// the fdcFrictionMethod control.
			SelectedFrictionMethod frictionMethod = TriangularElementEditorModel.CurrentElement.SelectedFrictionMethod;
			// Every entry ends in NewLine, so each block already closes its last line. For
			// example, with Manning the inputs block is six lines: roughness, slope, depth, left
			// and right side slopes, and discharge.
			string clipboardData = sRoughness + NewLine + sSlope + NewLine + sDepth + NewLine + sLeftSideSlope + NewLine + sRightSideSlope + NewLine + sDischarge + NewLine;
			string clipboardData2 = sFlowArea + NewLine + sWettedPerimeter + NewLine + sHydraulicRadius + NewLine + sTopWidth + NewLine
				+ sCriticalDepth + NewLine + sCriticalSlope + NewLine + sVelocity + NewLine + sVelocityHead + NewLine
				+ sSpecificEnergy + NewLine + sFroudeNumber + NewLine + sFlowType + NewLine;
			
			// For either Darcy-Weisbach method, kinematic viscosity is added as a seventh input,
			// and friction factor and Reynolds number are added after flow type in the results.
			// This matches the controls that are visible for those methods.
			if (frictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain || frictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite)
			{
				clipboardData += sKinematicViscosity + NewLine;
				clipboardData2 += sFrictionFactor + NewLine;
				clipboardData2 += sReynoldsNumber + NewLine;
			}
			// Because each block already ends with NewLine, each extra NewLine here leaves a blank
			// line. The layout is inputs, a blank line, results, a blank line, the GVF block, one
			// blank line, then messages and notes with no trailing newline.
			Clipboard.SetDataObject( clipboardData + NewLine + clipboardData2 + NewLine + GVFClipboardData + NewLine + NewLine + sMessages + NewLine + sNotes );

		}

		/// <summary>
		/// Solves first and opens the modal rating-table setup only if the solve succeeded; on
		/// failure the status bar keeps the error.
		/// </summary>
		public override void OpenRatingTableSetupForm()
		{
			if (HandleSolveWorksheet())
			{
				// Holds the current element's values for seven quantities in a fixed order:
				// roughness coefficient, slope, depth, left and right side slopes, discharge and
				// viscosity. OpenRatingCurveSetupForm builds the same list.
				ArrayList solveForIds = new ArrayList();
				solveForIds.Add(TriangularElementEditorModel.CurrentElement.RoughnessCoefficient);
				solveForIds.Add(TriangularElementEditorModel.CurrentElement.ChannelSlope);
				solveForIds.Add(TriangularElementEditorModel.CurrentElement.Depth);
				solveForIds.Add(TriangularElementEditorModel.CurrentElement.LeftSideSlope);
				solveForIds.Add(TriangularElementEditorModel.CurrentElement.RightSideSlope);
				solveForIds.Add(TriangularElementEditorModel.CurrentElement.Discharge);
				solveForIds.Add(TriangularElementEditorModel.CurrentElement.KinematicViscosity);

				// A fresh editor model from NewElementEditorModel carries the table setup. It
				// takes this worksheet's solve-for choice and position, and below it is loaded
				// with the element's saved rating-table setup collection.
				TriangularElementEditorModel ratingTableEditorModel = ( TriangularElementEditorModel ) TriangularElementEditorModel.NewElementEditorModel();
		
				ratingTableEditorModel.RatingTableElementEditorModel = new TriangularRatingTableElementEditorModel(TriangularElementEditorModel.GetRatingElementSelectableFieldIDs(),"TriangularRatingTableElementEditorModel",0,TriangularElementEditorModel.CurrentElement.WorksheetSolveFor, ratingTableEditorModel);
				ratingTableEditorModel.Position = TriangularElementEditorModel.Position;
				ratingTableEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(TriangularElementEditorModel.CurrentElement.RatingTableSetupCollection);

                RatingTableSetupForm ratingTableSetupForm = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(), ratingTableEditorModel, solveForIds, this.MdiParent, ProjectExplorerTreeNodeModel);
				// ShowDialog with this form as owner blocks here until the setup dialog closes.
				ratingTableSetupForm.ShowDialog( this );
			}
		}

		/// <summary>
		/// Solves first, then builds a locked-variable list and a separate editor model for the
		/// rating-curve dialog, and shows it modally.
		/// </summary>
		public override void OpenRatingCurveSetupForm()
		{
			if (HandleSolveWorksheet())
			{
				ArrayList lockedVariables = new ArrayList();
				// Only when solving for Discharge, the fixed IDs 37 and 48 are placed at the front
				// of the locked list.
				if (TriangularElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.Discharge)
				{
					lockedVariables.Add(37);
					lockedVariables.Add(48);
				}

				// The solve-for value itself is locked, followed by four fixed IDs. Solving for
				// Discharge gives the list 37, 48, (int)Discharge, 61, 22, 65, 60; any other
				// target gives five entries.
				lockedVariables.Add( ( int ) TriangularElementEditorModel.CurrentElement.WorksheetSolveFor );
				lockedVariables.Add(61);
				lockedVariables.Add(22);
				lockedVariables.Add(65);
				lockedVariables.Add(60);

				ArrayList solveForIds = new ArrayList();
				solveForIds.Add(TriangularElementEditorModel.CurrentElement.RoughnessCoefficient);
				solveForIds.Add(TriangularElementEditorModel.CurrentElement.ChannelSlope);
				solveForIds.Add(TriangularElementEditorModel.CurrentElement.Depth);
				solveForIds.Add(TriangularElementEditorModel.CurrentElement.LeftSideSlope);
				solveForIds.Add(TriangularElementEditorModel.CurrentElement.RightSideSlope);
				solveForIds.Add(TriangularElementEditorModel.CurrentElement.Discharge);
				solveForIds.Add(TriangularElementEditorModel.CurrentElement.KinematicViscosity);

				TriangularElementEditorModel ratingCurveEditorModel = (TriangularElementEditorModel)TriangularElementEditorModel.NewElementEditorModel();
				// Must be assigned before the curve editor model is built, because the constructor
				// below reads this same property as its element manager.
				ratingCurveEditorModel.TriangularRatingCurveElementManager = new RatingCurveElementManager();

				// The curve model uses the new model's own presentation manager, event channel and
				// undo manager, but takes its solve-for target and friction method from this
				// worksheet's current element.
				ratingCurveEditorModel.RatingCurveEditorModel = 
					new TriangularRatingCurveElementEditorModel( ratingCurveEditorModel, lockedVariables, 
					ratingCurveEditorModel.GetRatingElementSelectableFieldIDs(), "TriangularRatingCurveElementEditorModel",0, ratingCurveEditorModel.TriangularRatingCurveElementManager, ratingCurveEditorModel.NumericPresentationManager, ratingCurveEditorModel.EventChannel, ratingCurveEditorModel.UndoManager, TriangularElementEditorModel.CurrentElement.WorksheetSolveFor, TriangularElementEditorModel.CurrentElement.SelectedFrictionMethod );

				ratingCurveEditorModel.Position = TriangularElementEditorModel.Position;

				//Read the rating curves data from the worksheet
				ratingCurveEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(TriangularElementEditorModel.CurrentElement.RatingCurveSetupCollection);

				// The created dialog is also kept in ratingCurveSetupForm; ShowDialog then blocks
				// until it closes.
				this.ratingCurveSetupForm = new RatingCurveSetupForm( m_formModel.NewFlowMasterFormModel(), ratingCurveEditorModel, solveForIds, this.MdiParent, ProjectExplorerTreeNodeModel);
				this.ratingCurveSetupForm.ShowDialog( this );
			}

		}

		/// <summary>
		/// Unlike the other Open methods, this one does not solve first. It builds a new
		/// TriangularElementEditorModel from this model's name, type ID, managers, project and
		/// application model, and copies its position.
		/// </summary>
		public override void OpenGVFProfileForm()
		{
			TriangularElementEditorModel gvfProfileModel = new TriangularElementEditorModel
				( TriangularElementEditorModel.Name, TriangularElementEditorModel.ElementTypeID,TriangularElementEditorModel.ElementManager, TriangularElementEditorModel.NumericPresentationManager, TriangularElementEditorModel.EventChannel, TriangularElementEditorModel.UndoManager, TriangularElementEditorModel.FlowMasterProject, TriangularElementEditorModel.ApplicationModel);
			gvfProfileModel.Position = TriangularElementEditorModel.Position;

			IDrawing gvfProfileCrossSection = new TriangularGVFProfile( gvfProfileModel );
			gvfProfileCrossSection.SetDrawingPane( 20, 150, 20, 150, 400, 400 );
			GVFProfileForm gvfProfileForm = new GVFProfileForm(m_formModel.NewFlowMasterFormModel(), gvfProfileCrossSection, ProjectExplorerTreeNodeModel);
			gvfProfileForm.MdiParent = MdiParent;
			// Show keeps the profile window modeless, as an MDI child of this form's parent.
			gvfProfileForm.Show();
		}

		/// <summary>
		/// Solves first, then fills the chart model's table from the element's GVF station
		/// collection and opens the chart as a modeless MDI child.
		/// </summary>
		public override void OpenGVFProfilePointsForm()
		{
			if ( HandleSolveWorksheet() )
			{

				try
				{
					TriangularWorksheetElement triangularElt = TriangularElementEditorModel.CurrentElement;
					ArrayList profilePoints = triangularElt.ProfilePoints;
					// The table is filled before the chart form is constructed, so the form
					// receives an already populated GVFProfileChartEditorModel.
					TriangularElementEditorModel.GVFProfileChartEditorModel.PopulateTable(triangularElt.GVFProfileStationCollection);

					GVFProfileChartForm gvfProfileChartForm = new GVFProfileChartForm(m_formModel.NewFlowMasterFormModel(), TriangularElementEditorModel, TriangularElementEditorModel.GVFProfileChartEditorModel, ProjectExplorerTreeNodeModel);
					gvfProfileChartForm.MdiParent = MdiParent;
					gvfProfileChartForm.Show();
				}
				catch( Exception )
				{
				}
			}
		}

		//*******************************************************************
		// Overridden Properties
		//*******************************************************************

		protected override Type DetailedReportEditorModelType
		{
			// The base class takes the report editor model type from here.
			get { return typeof(TriangularDetailedReportEditorModel); }
		}

		protected override Type CrossSectionType
		{
			get { return typeof(TriangularCrossSection); }
		}

		//*******************************************************************
		// Overridden Functions
		//*******************************************************************

		protected override void InitializeBindings()
		{
			// Pending window messages are processed before the wait cursor is set and the many
			// field lookups below begin.
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;

			//Input Values
			fdcSolveFor.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "WorksheetSolveFor" );
			// The friction method is bound before the branch below, which reads
			// fdcFrictionMethod's value to choose the roughness field.
			fdcFrictionMethod.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "SelectedFrictionMethod" );
			// This roughness binding is provisional; the friction-method branch below rebinds it
			// to either RoughnessHeight or RoughnessCoefficient.
			fdcRoughness.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "RoughnessCoefficient" );
			fdcSlope.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "ChannelSlope" );
			// The depth control is bound to the "NormalDepth" field, so its label and value, not a
			// field named "Depth", appear in copies.
			fdcDepth.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "NormalDepth" );
			fdcLeftSideSlope.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "LeftSideSlope" );
			fdcRightSideSlope.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "RightSideSlope" );
			fdcDischarge.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "Discharge" );

			//Output Values
			fdcFlowArea.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "FlowArea" );
			fdcWettedPerimeter.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "WettedPerimeter" );
			fdcHydraulicRadius.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "HydraulicRadius" );
			fdcTopWidth.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "TopWidth" );
			fdcCriticalDepth.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "CriticalDepth" );
			fdcCriticalSlope.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "CriticalSlope" );
			fdcVelocity.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "Velocity" );
			fdcVelocityHead.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "VelocityHead" );
			fdcSpecificEnergy.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "SpecificEnergy" );
			fdcFroudeNumber.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "FroudeNumber" );
			fdcFlowType.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "FlowType" );
			fdcKinematicViscosity.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "KinematicViscosity" );
			fdcFrictionFactor.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "FrictionFactor" );
			fdcReynoldsNumber.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "ReynoldsNumber" );

			//GVF Input Values
			fdcGVFBackwater.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "SelectedGVFBackwater" );
			fdcDownstreamDepth.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "DownstreamDepth" );
			fdcUpstreamDepth.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "UpstreamDepth" );
			fdcLength.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "Length" );
			fdcNumberOfSteps.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "NumberOfSteps" );

			//GVF Output Values
			fdcProfileDescription.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "ProfileDescription" );
			fdcProfileHeadloss.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "ProfileHeadloss" );
			fdcDownstreamVelocity.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "DownstreamVelocity" );
			fdcUpstreamVelocity.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "UpstreamVelocity" );
			fdcGVFNormalDepth.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "GVFNormalDepth" );
			fdcGVFCriticalDepth.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "GVFCriticalDepth" );
			fdcGVFChannelSlope.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "GVFChannelSlope" );
			fdcGVFCriticalSlope.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed("GVFCriticalSlope");

			// This is the same test and binding as HandleFrictionMethodSet, which repeats it on
			// later changes; the two must stay in step.
			if (((SelectedFrictionMethod) fdcFrictionMethod.FieldDefinition.Value) == SelectedFrictionMethod.DarcyWeisbachSwameeJain ||
				((SelectedFrictionMethod) fdcFrictionMethod.FieldDefinition.Value) == SelectedFrictionMethod.DarcyWeisbachColebrookWhite)
			{
				// Darcy-Weisbach methods use roughness height instead of a roughness coefficient,
				// and show the viscosity input and the friction factor and Reynolds number
				// results.
				fdcRoughness.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed("RoughnessHeight");
				fdcKinematicViscosity.Visible = true;
				fdcFrictionFactor.Visible = true;
				fdcReynoldsNumber.Visible = true;
			}

			else
			{
				fdcRoughness.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
				fdcKinematicViscosity.Visible = false;
				fdcFrictionFactor.Visible = false;
				fdcReynoldsNumber.Visible = false;
			}


			// Notes and Messages live inside worksheetMessagesControl, so they are bound through
			// its two nested field controls.
			worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "Notes" );
			worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed( "Messages" );

			// The cursor is restored before the ComboBox casts that follow. Each cast throws
			// InvalidCastException if that control's active input is not a ComboBox.
			Cursor.Current = Cursors.Default;

			( ( ComboBox ) fdcSolveFor.ActiveInputControl ).Width = 175;
			( ( ComboBox ) fdcFrictionMethod.ActiveInputControl ).Width = 175;
			( ( ComboBox ) fdcGVFBackwater.ActiveInputControl ).Width = 175;
		}

		/// <summary>
		/// Re-reads every bound control from its field. HandleSolveWorksheet calls this with null
		/// arguments after each solve attempt.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea )
		{
			// Each of the three selector refreshes has its own try, so a failure in one still lets
			// the others and the remaining refreshes run.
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
			// From here the refreshes are unguarded, so an exception in one stops all the controls
			// after it, including the hidden Darcy-only controls.
			fdcRoughness.RefreshControls();
			fdcSlope.RefreshControls();
			fdcDepth.RefreshControls();
			fdcLeftSideSlope.RefreshControls();
			fdcRightSideSlope.RefreshControls();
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
			
			worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
		}

		/// <summary>
		/// Subscribes before base.InitializeEvents, so later changes to the friction method rebind
		/// roughness and toggle the Darcy-only controls.
		/// </summary>
		protected override void InitializeEvents()
		{
			((DomainFieldDefinition)TriangularElementEditorModel.FieldDefinitionNamed("SelectedFrictionMethod")).ValueSet += new EventHandler(HandleFrictionMethodSet);
			base.InitializeEvents();
		}

		protected override void DisposeEvents()
		{
			((DomainFieldDefinition)TriangularElementEditorModel.FieldDefinitionNamed("SelectedFrictionMethod")).ValueSet -= new EventHandler(HandleFrictionMethodSet);
			base.DisposeEvents();
		}

		protected override void InitializeVisually()
		{
			// The solve buttons are set up before the base visual setup runs.
			solveButtonControl.LazyInitializeVisually();
			solveGVFButtonControl.LazyInitializeVisually();
			base.InitializeVisually();
		}
		//*******************************************************************
		// Private Functions
		//*******************************************************************

		private void InitializeIcons()
		{
			// The window icon is looked up by resource key and cast to Icon.
			this.Icon = (System.Drawing.Icon)GraphicResourceManager.Current["worksheettriangular"];

			tabControlExtWorksheet.ImageList = Syrofen.FlowMaster.Images.ToolbarMenuImages.Images;
			// Index 36 is the same image HandleSolveWorksheet sets after a solve with no
			// calculation messages.
			tabPageExtMessages.ImageIndex = 36;

		}


		private void tabControlExtWorksheet_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Switching to the Uniform Flow or GVF tab triggers a solve whose result is ignored;
			// selecting the Messages tab does not.
			if (tabControlExtWorksheet.SelectedIndex != 2)
			{
				HandleSolveWorksheet();
			}
		}


		/// <summary>
		/// Returns true only when the solve completes, or when one of four GVF input errors occurs
		/// while the Uniform Flow tab is selected. Callers use the result to decide whether to open
		/// dependent windows.
		/// </summary>
		protected override bool HandleSolveWorksheet()
		{
			// These early returns leave the status bar untouched and skip the control refresh.
			if ( ! IsRegistrationValid() )
			{
				return false;
			}

			if (!CheckAvailableFeatureTypes(FeatureType, IsOtherCompany))
			{
				return false;
			}

			//Solve
			bool bSolveOK = false;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				TriangularElementEditorModel.Solve();

				// The icon depends on the messages of the element held by the form model's
				// ElementEditorModel, not of TriangularElementEditorModel.
				if ( ((FlowMasterFormModel) this.FormModel).ElementEditorModel.CurrentElement.CalculationMessages == "" )
					tabPageExtMessages.ImageIndex = 36;  // envelope
				else
					tabPageExtMessages.ImageIndex = 35;  //redX

				bSolveOK = true;
			}
			catch( Exception ex )
			{
				// Matching is done by the exception's type name string, so any exception class
				// with one of these names matches, whatever its namespace.
				switch(ex.GetType().Name)
				{
					case "InvalidDownstreamDepthException":
					case "InvalidUpstreamDepthException":
					case "InvalidLengthException":
					case "InvalidNumberOfStepsException":
						// With the Uniform Flow tab (index 0) selected, these four GVF input
						// errors still count as success; on any other tab they fail.
						if(tabControlExtWorksheet.SelectedIndex == 0)
							bSolveOK = true;
						break;
				}
                // The error text is written first. If bSolveOK was set above, the success branch
                // below then replaces it with "Calculation Successful.".
                if (ex is ArgumentOutOfRangeException)
                    statusBarAdvPanelWorksheet.Text = "Model not converging.";
                else
				    statusBarAdvPanelWorksheet.Text = ex.Message;
			}
			finally
			{
				// The cursor is restored whether the solve succeeded or threw.
				Cursor.Current = Cursors.Default;
			}

			if( bSolveOK )
			{
				this.statusBarAdvPanelWorksheet.Image = ( ( Icon ) GraphicResourceManager.Current[ "success" ] ).ToBitmap();
				statusBarAdvPanelWorksheet.Text = "Calculation Successful.";
			}
			else
			{
				this.statusBarAdvPanelWorksheet.Image = ( ( Icon ) GraphicResourceManager.Current[ "error" ] ).ToBitmap();
			}
			// The refresh runs on both outcomes, so controls show whatever values the model holds
			// after a partial or failed solve.
			RefreshBoundControls( null, null );
			return bSolveOK;
			
		}

		/// <summary>
		/// Runs on ValueSet of the friction-method field, repeats the binding choice from
		/// InitializeBindings, and then passes the same sender and arguments to HandleValueSet.
		/// </summary>
		private void HandleFrictionMethodSet(object sender, EventArgs e)
		{
			if (((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value) == SelectedFrictionMethod.DarcyWeisbachSwameeJain ||
				((SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value) == SelectedFrictionMethod.DarcyWeisbachColebrookWhite)
			{
				fdcRoughness.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed("RoughnessHeight");
				fdcKinematicViscosity.Visible = true;
				fdcFrictionFactor.Visible = true;
				fdcReynoldsNumber.Visible = true;
			}
			else
			{
				fdcRoughness.FieldDefinition = TriangularElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
				fdcKinematicViscosity.Visible = false;
				fdcFrictionFactor.Visible = false;
				fdcReynoldsNumber.Visible = false;
			}
			HandleValueSet(sender, e);
		}

		/// <summary>
		/// Builds the GVF block: four input lines, a blank line, then eight result lines, with no
		/// trailing newline; CopyWorksheetData adds the separators around it.
		/// </summary>
		private string GVFClipboardData
		{
			get
			{
				string sDownstreamDepth =		fdcDownstreamDepth.FieldDefinition.FormLabel + " " + fdcDownstreamDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcDownstreamDepth.FieldDefinition );
				string sUpstreamDepth =			fdcUpstreamDepth.FieldDefinition.FormLabel + " " + fdcUpstreamDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcUpstreamDepth.FieldDefinition );
				string sLength =				fdcLength.FieldDefinition.FormLabel + " " + fdcLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcLength.FieldDefinition );
				string sNumberOfSteps =			fdcNumberOfSteps.FieldDefinition.FormLabel + " " + fdcNumberOfSteps.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcNumberOfSteps.FieldDefinition );
				
				string sProfileDescription =	fdcProfileDescription.FieldDefinition.FormLabel + " " + fdcProfileDescription.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcProfileDescription.FieldDefinition );
				string sProfileHeadloss =		fdcProfileHeadloss.FieldDefinition.FormLabel + " " + fdcProfileHeadloss.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcProfileHeadloss.FieldDefinition );
				string sDownstreamVelocity =	fdcDownstreamVelocity.FieldDefinition.FormLabel + " " + fdcDownstreamVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcDownstreamVelocity.FieldDefinition );
				string sUpstreamVelocity =		fdcUpstreamVelocity.FieldDefinition.FormLabel + " " + fdcUpstreamVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcUpstreamVelocity.FieldDefinition );

				string sgvfNormalDepth =		fdcGVFNormalDepth.FieldDefinition.FormLabel + " " + fdcGVFNormalDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcGVFNormalDepth.FieldDefinition );
				string sgvfCriticalDepth =		fdcGVFCriticalDepth.FieldDefinition.FormLabel + " " + fdcGVFCriticalDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcGVFCriticalDepth.FieldDefinition );
				string sgvfChannelSlope =		fdcGVFChannelSlope.FieldDefinition.FormLabel + " " + fdcGVFChannelSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcGVFChannelSlope.FieldDefinition );
				string sgvfCriticalSlope =		fdcGVFCriticalSlope.FieldDefinition.FormLabel + " " + fdcGVFCriticalSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit( fdcGVFCriticalSlope.FieldDefinition );


				return sDownstreamDepth + NewLine + sUpstreamDepth + NewLine + sLength + NewLine + sNumberOfSteps + NewLine + NewLine + sProfileDescription + NewLine + sProfileHeadloss + NewLine + sDownstreamVelocity + NewLine + sUpstreamVelocity + NewLine + sgvfNormalDepth+ NewLine + sgvfCriticalDepth + NewLine +  sgvfChannelSlope + NewLine + sgvfCriticalSlope;

			}

		}

		private TriangularWorksheetEditorFormModel TriangularWorksheetFormModel
		{
			// Casts FormModel on every access, so a form model of any other type throws
			// InvalidCastException here.
			get { return ( TriangularWorksheetEditorFormModel ) FormModel; }
		}

		private TriangularElementEditorModel TriangularElementEditorModel
		{
			// Every binding, solve and Open method reaches the element editor model through this
			// chain from FormModel.
			get { return TriangularWorksheetFormModel.TriangularElementEditorModel; }
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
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
            this.fdcFrictionMethod = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.fdcHydraulicRadius = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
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
            this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcLeftSideSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcRoughness = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcKinematicViscosity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
            this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageExtGVF = new System.Windows.Forms.TabPage();
            this.solveGVFButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
            this.fdcGVFBackwater = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageExtMessages = new System.Windows.Forms.TabPage();
            this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabControlExtWorksheet.SuspendLayout();
            this.tabPageExtUF.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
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
            this.tabControlExtWorksheet.Size = new System.Drawing.Size(664, 400);
            this.tabControlExtWorksheet.TabIndex = 2;
            this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
            // 
            // tabPageExtUF
            // 
            this.tabPageExtUF.Controls.Add(this.fdcFrictionMethod);
            this.tabPageExtUF.Controls.Add(this.panel1);
            this.tabPageExtUF.Controls.Add(this.panel2);
            this.tabPageExtUF.Controls.Add(this.solveButtonControl);
            this.tabPageExtUF.Controls.Add(this.fdcSolveFor);
            this.tabPageExtUF.Location = new System.Drawing.Point(4, 23);
            this.tabPageExtUF.Name = "tabPageExtUF";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtUF, false);
            this.tabPageExtUF.Size = new System.Drawing.Size(656, 373);
            this.tabPageExtUF.TabIndex = 0;
            this.tabPageExtUF.Text = "Uniform Flow";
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
            this.panel1.TabIndex = 11;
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
            this.panel2.Controls.Add(this.fdcDischarge);
            this.panel2.Controls.Add(this.fdcLeftSideSlope);
            this.panel2.Controls.Add(this.fdcDepth);
            this.panel2.Controls.Add(this.fdcRoughness);
            this.panel2.Controls.Add(this.fdcSlope);
            this.panel2.Controls.Add(this.fdcKinematicViscosity);
            this.panel2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.panel2.Location = new System.Drawing.Point(0, 45);
            this.panel2.Name = "panel2";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
            this.panel2.Size = new System.Drawing.Size(328, 328);
            this.panel2.TabIndex = 10;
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
            // solveButtonControl
            // 
            this.solveButtonControl.Location = new System.Drawing.Point(256, 12);
            this.solveButtonControl.Name = "solveButtonControl";
            this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
            this.solveButtonControl.TabIndex = 7;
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
            this.tabPageExtGVF.Controls.Add(this.panel4);
            this.tabPageExtGVF.Controls.Add(this.panel3);
            this.tabPageExtGVF.Controls.Add(this.fdcGVFBackwater);
            this.tabPageExtGVF.Location = new System.Drawing.Point(4, 23);
            this.tabPageExtGVF.Name = "tabPageExtGVF";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGVF, false);
            this.tabPageExtGVF.Size = new System.Drawing.Size(656, 373);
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
            this.tabPageExtMessages.Size = new System.Drawing.Size(656, 373);
            this.tabPageExtMessages.TabIndex = 3;
            this.tabPageExtMessages.Text = "Messages";
            // 
            // worksheetMessagesControl
            // 
            this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
            this.worksheetMessagesControl.Name = "worksheetMessagesControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
            this.worksheetMessagesControl.Size = new System.Drawing.Size(648, 352);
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
            // TriangularWorksheetForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(666, 432);
            this.Controls.Add(this.tabControlExtWorksheet);
            this.Font = new System.Drawing.Font("Arial", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.Name = "TriangularWorksheetForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "TriangularWorksheetForm";
            this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
            this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.tabControlExtWorksheet.ResumeLayout(false);
            this.tabPageExtUF.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tabPageExtGVF.ResumeLayout(false);
            this.tabPageExtMessages.ResumeLayout(false);
            this.ResumeLayout(false);

		}
	}
}
