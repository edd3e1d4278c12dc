/*
 * A Windows Forms worksheet for rectangular open channels that binds field controls to the
 * rectangular element editor model reached through the form model, solves that element on demand,
 * and opens rating table, rating curve and gradually varied flow windows seeded from the current
 * element. InitializeBindings attaches each control to a field definition looked up by name.
 * HandleSolveWorksheet runs Solve, sets the status bar and Messages tab icon, then refreshes every
 * bound control. The friction method choice decides which roughness field is bound and whether the
 * viscosity, friction factor and Reynolds rows show, both at binding time and through the ValueSet
 * handler registered in InitializeEvents.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Channels;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Channels;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Images;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Summary description for Form_RectangularWorksheetForm.
	/// </summary>
	public class RectangularWorksheetForm : WorksheetChannelForm
	{
		/// <summary>
		/// Hosts the uniform-flow input rows (roughness, slope, depth, bottom width, discharge,
		/// kinematic viscosity) on the Uniform Flow tab.
		/// </summary>
		private	System.Windows.Forms.Panel panel2;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcBottomWidth;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDepth;
		/// <summary>
		/// Bound to either the RoughnessHeight or the RoughnessCoefficient field depending on the
		/// friction method, so its field definition changes at run time in InitializeBindings and
		/// HandleFrictionMethodSet.
		/// </summary>
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRoughness;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSlope;
		/// <summary>
		/// Starts hidden in the designer and is shown only while one of the two Darcy-Weisbach
		/// friction methods is selected, together with the friction factor and Reynolds number
		/// rows.
		/// </summary>
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcKinematicViscosity;
		/// <summary>
		/// Hosts the uniform-flow result rows on the Uniform Flow tab, including the two
		/// Darcy-Weisbach-only rows at the bottom.
		/// </summary>
		private	System.Windows.Forms.Panel panel1;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowType;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFroudeNumber;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSpecificEnergy;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocityHead;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCriticalSlope;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCriticalDepth;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTopWidth;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWettedPerimeter;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFrictionFactor;
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcReynoldsNumber;
		/// <summary>
		/// Selects which field the solve computes; its value is also passed to the rating table and
		/// rating curve editor models.
		/// </summary>
		private	Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
		/// <summary>
		/// The gradually varied flow tab uses panel3 for its inputs (depths, length, steps) and
		/// panel4 for its results.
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
		/// Holds three pages in order: Uniform Flow at index 0, Gradually Varied Flow at index 1
		/// and Messages at index 2; HandleSolveWorksheet and the SelectedIndexChanged handler
		/// depend on these indices.
		/// </summary>
		private System.Windows.Forms.TabControl tabControlExtWorksheet;
		private System.Windows.Forms.TabPage tabPageExtUF;
		private System.Windows.Forms.TabPage tabPageExtGVF;
		private System.Windows.Forms.TabPage tabPageExtMessages;
		/// <summary>
		/// Carries the Notes and Messages field controls, which are bound, refreshed and copied
		/// like the other rows.
		/// </summary>
		private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFChannelSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFNormalDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFCriticalDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFCriticalSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFBackwater;
		/// <summary>
		/// Both solve buttons get their visual setup lazily in InitializeVisually rather than in
		/// the designer code.
		/// </summary>
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveGVFButtonControl;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFrictionMethod;

		/// <summary>
		/// Typed copy of the model passed to the constructor; the other members reach the model
		/// through the FormModel cast in the properties below instead of this field.
		/// </summary>
		private Syrofen.FlowMaster.Application.Channels.RectangularWorksheetEditorFormModel m_RectangularWorksheetFormModel;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHydraulicRadius;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The cast of amodel requires a RectangularWorksheetEditorFormModel and throws
		/// InvalidCastException for any other form model type.
		/// </summary>
		public RectangularWorksheetForm( SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel ) : base( amodel, aIdentifier, nodeModel )
		{
			// Must run before InitializeIcons, which sets properties on the tab control and the
			// Messages page created here.
			InitializeComponent();

			m_RectangularWorksheetFormModel = (Syrofen.FlowMaster.Application.Channels.RectangularWorksheetEditorFormModel)amodel;
			m_ElementID = RectangularElementEditorModel.ElementId;

			InitializeIcons();
			// This feature type is what CheckAvailableFeatureTypes tests before every solve in
			// HandleSolveWorksheet.
			FeatureType = OtherCompanyNameFeatureType.OpenChannels;
		}


		/// <summary>
		/// Creates no controls and no model link; every member that reads a control or the form
		/// model relies on the other constructor having run.
		/// </summary>
		public RectangularWorksheetForm()
		{
		}

		/// <summary>
		/// Builds each row as label, space, value, space, display unit from the control's bound
		/// field definition, groups the rows into an input block, a result block, the GVF block,
		/// then messages and notes, and replaces the clipboard contents with the combined text.
		/// </summary>
		public override void CopyWorksheetData()
		{
			string saRoughness			= fdcRoughness.FieldDefinition.FormLabel			+ " " + fdcRoughness.FieldDefinition.Value.ToString()			+ " " + GetFieldDefinitionDisplayUnit( fdcRoughness.FieldDefinition );	
			string saSlope				= fdcSlope.FieldDefinition.FormLabel				+ " " + fdcSlope.FieldDefinition.Value.ToString()				+ " " + GetFieldDefinitionDisplayUnit( fdcSlope.FieldDefinition );				
			string saDepth				= fdcDepth.FieldDefinition.FormLabel				+ " " + fdcDepth.FieldDefinition.Value.ToString()				+ " " + GetFieldDefinitionDisplayUnit( fdcDepth.FieldDefinition );				
			string saBottomWidth		= fdcBottomWidth.FieldDefinition.FormLabel			+ " " + fdcBottomWidth.FieldDefinition.Value.ToString()			+ " " + GetFieldDefinitionDisplayUnit( fdcBottomWidth.FieldDefinition );		
			string saDischarge			= fdcDischarge.FieldDefinition.FormLabel			+ " " + fdcDischarge.FieldDefinition.Value.ToString()			+ " " + GetFieldDefinitionDisplayUnit( fdcDischarge.FieldDefinition );		
			string saKinematicViscosity = fdcKinematicViscosity.FieldDefinition.FormLabel	+ " " + fdcKinematicViscosity.FieldDefinition.Value.ToString()	+ " " + GetFieldDefinitionDisplayUnit( fdcKinematicViscosity.FieldDefinition );
			string saFlowArea			= fdcFlowArea.FieldDefinition.FormLabel				+ " " + fdcFlowArea.FieldDefinition.Value.ToString()			+ " " + GetFieldDefinitionDisplayUnit( fdcFlowArea.FieldDefinition );			
			string saWettedPerimeter	= fdcWettedPerimeter.FieldDefinition.FormLabel		+ " " + fdcWettedPerimeter.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcWettedPerimeter.FieldDefinition );	
			string saHydraulicRadius	= fdcHydraulicRadius.FieldDefinition.FormLabel		+ " " + fdcHydraulicRadius.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcHydraulicRadius.FieldDefinition );	
			string saTopWidth			= fdcTopWidth.FieldDefinition.FormLabel				+ " " + fdcTopWidth.FieldDefinition.Value.ToString()			+ " " + GetFieldDefinitionDisplayUnit( fdcTopWidth.FieldDefinition );			
			string saCriticalDepth		= fdcCriticalDepth.FieldDefinition.FormLabel		+ " " + fdcCriticalDepth.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcCriticalDepth.FieldDefinition );	
			string saCriticalSlope		= fdcCriticalSlope.FieldDefinition.FormLabel		+ " " + fdcCriticalSlope.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcCriticalSlope.FieldDefinition );	
			string saVelocity			= fdcVelocity.FieldDefinition.FormLabel				+ " " + fdcVelocity.FieldDefinition.Value.ToString()			+ " " + GetFieldDefinitionDisplayUnit( fdcVelocity.FieldDefinition );			
			string saVelocityHead		= fdcVelocityHead.FieldDefinition.FormLabel			+ " " + fdcVelocityHead.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcVelocityHead.FieldDefinition );		
			string saSpecificEnergy		= fdcSpecificEnergy.FieldDefinition.FormLabel		+ " " + fdcSpecificEnergy.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcSpecificEnergy.FieldDefinition );	
			string saFroudeNumber		= fdcFroudeNumber.FieldDefinition.FormLabel			+ " " + fdcFroudeNumber.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcFroudeNumber.FieldDefinition );		
			string saFlowType			= fdcFlowType.FieldDefinition.FormLabel				+ " " + fdcFlowType.FieldDefinition.Value.ToString()			+ " " + GetFieldDefinitionDisplayUnit( fdcFlowType.FieldDefinition );			
			string saFrictionFactor		= fdcFrictionFactor.FieldDefinition.FormLabel		+ " " + fdcFrictionFactor.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcFrictionFactor.FieldDefinition );	
			string saReynoldsNumber		= fdcReynoldsNumber.FieldDefinition.FormLabel		+ " " + fdcReynoldsNumber.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcReynoldsNumber.FieldDefinition );	
			// Messages and notes lines carry only label and value, with no unit appended.
			string saMessages			= worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
		
			string saNotes				= worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();
			
			// The friction method is read from the current element, not from the combo control,
			// and decides whether the three Darcy-Weisbach rows are copied.
			SelectedFrictionMethod selectedFrictionMethod = RectangularElementEditorModel.CurrentElement.SelectedFrictionMethod;

			string leftPaneData = saRoughness + NewLine + saSlope + NewLine + saDepth + NewLine + saBottomWidth + NewLine + saDischarge + NewLine;

			string rightPaneData = saFlowArea + NewLine + saWettedPerimeter + NewLine + saHydraulicRadius + NewLine + saTopWidth + NewLine + saCriticalDepth + NewLine 
				+ saCriticalSlope + NewLine + saVelocity + NewLine + saVelocityHead + NewLine + saSpecificEnergy + NewLine + saFroudeNumber + NewLine + saFlowType + NewLine;

			// For the two Darcy-Weisbach methods, viscosity is appended to the end of the input
			// block and friction factor and Reynolds number to the end of the result block,
			// matching the rows that are visible on screen.
			if ( selectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain || selectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite )
			{
				leftPaneData += saKinematicViscosity + NewLine;
				rightPaneData += saFrictionFactor + NewLine;
				rightPaneData += saReynoldsNumber + NewLine;
			}

			string gvfPaneData = GVFClipboardData;

			// The input and result blocks already end in NewLine, so one more NewLine leaves a
			// blank line after each; the GVF block has no trailing NewLine, so two are added to
			// leave the same single blank line before the messages.
			Clipboard.SetDataObject( leftPaneData + NewLine + rightPaneData + NewLine + gvfPaneData + NewLine + NewLine + saMessages + NewLine + saNotes );
		}
		

		/// <summary>
		/// Solves first and returns without a dialog when the solve fails, so the rating table
		/// always starts from a solved worksheet.
		/// </summary>
		public override void OpenRatingTableSetupForm()
		{
			// Need to check to make sure it's functional!
			if (! HandleSolveWorksheet() )
			{
				return;
			}

			// Seeds the dialog with six current values in a fixed order: roughness coefficient,
			// channel slope, depth, bottom width, discharge, kinematic viscosity;
			// OpenRatingCurveSetupForm uses the same list.
			ArrayList initialElements					= new ArrayList();
		
			initialElements.Add(RectangularElementEditorModel.CurrentElement.RoughnessCoefficient);
			initialElements.Add(RectangularElementEditorModel.CurrentElement.ChannelSlope);
			initialElements.Add(RectangularElementEditorModel.CurrentElement.Depth);
			initialElements.Add(RectangularElementEditorModel.CurrentElement.BottomWidth);
			initialElements.Add(RectangularElementEditorModel.CurrentElement.Discharge);
			initialElements.Add(RectangularElementEditorModel.CurrentElement.KinematicViscosity);

			// A fresh editor model is created for the dialog, and a rating table editor model
			// built from the worksheet's selectable field ids and current solve-for field is
			// attached to it.
			RectangularElementEditorModel ratingTableRectangularElementEditorModel = (RectangularElementEditorModel) RectangularElementEditorModel.NewElementEditorModel();
			ratingTableRectangularElementEditorModel.RatingTableElementEditorModel = new RectangularRatingTableElementEditorModel( RectangularElementEditorModel.GetRatingElementSelectableFieldIDs(),
				"RectangularRatingTableElementEditorModel", 
				0, 
				RectangularElementEditorModel.CurrentElement.WorksheetSolveFor, 
				ratingTableRectangularElementEditorModel );

			ratingTableRectangularElementEditorModel.Position = RectangularElementEditorModel.Position;

			// Hands the current element's saved rating table setup to the new model so the dialog
			// opens with the existing setup rows.
			ratingTableRectangularElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(this.RectangularElementEditorModel.CurrentElement.RatingTableSetupCollection);

			RatingTableSetupForm ratingTableSetupForm = new RatingTableSetupForm( m_formModel.NewFlowMasterFormModel(),
				ratingTableRectangularElementEditorModel, 
				initialElements, 
				this.MdiParent, ProjectExplorerTreeNodeModel);

			// Modal with this form as owner; the method returns only after the dialog closes.
			ratingTableSetupForm.ShowDialog(this);
		}

		/// <summary>
		/// Uses the same solve guard and the same six seed values as the rating table opener, but
		/// attaches a rating curve editor model instead.
		/// </summary>
		public override void OpenRatingCurveSetupForm()
		{
			// Need to check to make sure it's functional!
			if (! HandleSolveWorksheet() )
			{
				return;
			}

			// The field id list starts with the numeric value of the current solve-for field,
			// followed by four fixed ids in this order.
			ArrayList fieldIDs = new ArrayList();
			fieldIDs.Add((int)RectangularElementEditorModel.CurrentElement.WorksheetSolveFor);
			fieldIDs.Add(61);
			fieldIDs.Add(22);
			fieldIDs.Add(65);
			fieldIDs.Add(60);

			ArrayList initialElements					= new ArrayList();
		
			initialElements.Add(RectangularElementEditorModel.CurrentElement.RoughnessCoefficient);
			initialElements.Add(RectangularElementEditorModel.CurrentElement.ChannelSlope);
			initialElements.Add(RectangularElementEditorModel.CurrentElement.Depth);
			initialElements.Add(RectangularElementEditorModel.CurrentElement.BottomWidth);
			initialElements.Add(RectangularElementEditorModel.CurrentElement.Discharge);
			initialElements.Add(RectangularElementEditorModel.CurrentElement.KinematicViscosity);

			RectangularElementEditorModel rectangularElementEditorModel			= (RectangularElementEditorModel)RectangularElementEditorModel.NewElementEditorModel();
			// A new RatingCurveElementManager is created here and given both to the new editor
			// model and to the rating curve editor model built below.
			rectangularElementEditorModel.RectangularRatingCurveElementManager	= new RatingCurveElementManager();

			// The presentation, event and undo managers come from the new editor model, while the
			// solve-for field and friction method come from the worksheet's current element.
			rectangularElementEditorModel.RatingCurveEditorModel = new RectangularRatingCurveElementEditorModel( rectangularElementEditorModel,
															fieldIDs,
															rectangularElementEditorModel.GetRatingElementSelectableFieldIDs(),
															"RectangularRatingCurveElementEditorModel", 
															0, 
															rectangularElementEditorModel.RectangularRatingCurveElementManager,
															rectangularElementEditorModel.NumericPresentationManager,
															rectangularElementEditorModel.EventChannel,
															rectangularElementEditorModel.UndoManager,
															this.RectangularElementEditorModel.CurrentElement.WorksheetSolveFor,
															this.RectangularElementEditorModel.CurrentElement.SelectedFrictionMethod );

			rectangularElementEditorModel.Position = this.RectangularElementEditorModel.Position;

			// Hands the current element's saved rating curve setup to the new model so the dialog
			// opens with it.
			rectangularElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(this.RectangularElementEditorModel.CurrentElement.RatingCurveSetupCollection);

			RatingCurveSetupForm ratingCurveSetupForm = new RatingCurveSetupForm( m_formModel.NewFlowMasterFormModel(),
				rectangularElementEditorModel, 
				initialElements, 
				this.MdiParent, ProjectExplorerTreeNodeModel);

			ratingCurveSetupForm.ShowDialog(this);		
		}
		
		/// <summary>
		/// Unlike the other openers this one does not solve first; it builds a new editor model
		/// from the worksheet model's name, type id, managers, project and application model, wraps
		/// it in a rectangular GVF profile drawing and opens a non-modal profile window.
		/// </summary>
		public override void OpenGVFProfileForm()
		{
			RectangularElementEditorModel profileRectangularElementEditorModel = new RectangularElementEditorModel(	RectangularElementEditorModel.Name,
				RectangularElementEditorModel.ElementTypeID,
				RectangularElementEditorModel.ElementManager,
				RectangularElementEditorModel.NumericPresentationManager,
				RectangularElementEditorModel.EventChannel,
				RectangularElementEditorModel.UndoManager,
				RectangularElementEditorModel.FlowMasterProject,
				RectangularElementEditorModel.ApplicationModel );

			profileRectangularElementEditorModel.Position = this.RectangularElementEditorModel.Position; 

			IDrawing gvfProfileWaterSurfaceProfile = new Syrofen.FlowMaster.Forms.Drawing.RectangularGVFProfile( profileRectangularElementEditorModel );

			// Any exception while reading the new model's profile points and depths is only
			// written to debug output, and the method goes on to open the window.
			try
			{
				ArrayList profilePoints = profileRectangularElementEditorModel.CurrentElement.ProfilePoints;
				double startingDepth	= profileRectangularElementEditorModel.CurrentElement.UpstreamDepth;
				double endingDepth		= profileRectangularElementEditorModel.CurrentElement.DownstreamDepth;
			}
			catch ( Exception error )
			{
				Debug.WriteLine( "An error has occured." + error.ToString() );
			}

			gvfProfileWaterSurfaceProfile.SetDrawingPane(20, 150, 20, 150, 400, 400);
			GVFProfileForm profileForm = new GVFProfileForm(m_formModel.NewFlowMasterFormModel(), gvfProfileWaterSurfaceProfile, ProjectExplorerTreeNodeModel);
			// Sharing the MdiParent makes the profile window a sibling child of the worksheet;
			// Show returns at once instead of waiting as ShowDialog does.
			profileForm.MdiParent = this.MdiParent;
			profileForm.Show();
		}


		// This method opens the GVF Profiles Points Form.
		public override void OpenGVFProfilePointsForm()
		{
			// Need to check to make sure it's functional!
			if (! HandleSolveWorksheet() )
			{
				return;
			}
				
			// Reached only after a successful solve: fills the GVF chart editor model's table from
			// the current element's station collection, then opens a non-modal chart window as an
			// MDI sibling; an exception anywhere in this block is written to debug output only and
			// no window appears.
			try
			{
				RectangularWorksheetElement rectangularWorksheetElement = RectangularElementEditorModel.CurrentElement;
				ArrayList profilePoints = rectangularWorksheetElement.ProfilePoints;
				ArrayList profilePoints2 = rectangularWorksheetElement.ProfilePoints;

				double dStartingDepth	= rectangularWorksheetElement.UpstreamDepth;
				double dEndingDepth		= rectangularWorksheetElement.DownstreamDepth;

				// The table is filled before the chart form is constructed, so the form is created
				// over the current stations.
				RectangularElementEditorModel.GVFProfileChartEditorModel.PopulateTable(rectangularWorksheetElement.GVFProfileStationCollection);
				
				GVFProfileChartForm gvfProfileChartForm = new GVFProfileChartForm(m_formModel.NewFlowMasterFormModel(), RectangularElementEditorModel, RectangularElementEditorModel.GVFProfileChartEditorModel,
					ProjectExplorerTreeNodeModel);
				gvfProfileChartForm.MdiParent = this.MdiParent;
				gvfProfileChartForm.Show();
			}
			catch ( Exception error )
			{
				Debug.WriteLine( "An error has occured."  + error.ToString());
			}
		}

		/// <summary>
		/// Pumps pending window messages and shows a wait cursor, then binds every control to the
		/// field definition with the given name; each result is cast to IBindingFieldDefinition, so
		/// a name the model doesn't supply or a non-binding definition fails here.
		/// </summary>
		protected override void InitializeBindings()
		{
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;

			fdcSolveFor.FieldDefinition				= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "WorksheetSolveFor" );
			fdcFrictionMethod.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "SelectedFrictionMethod" );
			fdcSlope.FieldDefinition				= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "ChannelSlope" );
			// The depth control is bound to the NormalDepth field, not to a field named Depth.
			fdcDepth.FieldDefinition				= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "NormalDepth" );
			fdcBottomWidth.FieldDefinition			= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "BottomWidth" );
			fdcDischarge.FieldDefinition			= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "Discharge" );
			fdcFlowArea.FieldDefinition				= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "FlowArea" );
			fdcWettedPerimeter.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "WettedPerimeter" );
			fdcHydraulicRadius.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "HydraulicRadius" );
			fdcTopWidth.FieldDefinition				= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "TopWidth" );
			fdcCriticalDepth.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "CriticalDepth" );
			fdcCriticalSlope.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "CriticalSlope" );
			fdcVelocity.FieldDefinition				= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "Velocity" );
			fdcVelocityHead.FieldDefinition			= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "VelocityHead" );
			fdcSpecificEnergy.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "SpecificEnergy" );
			fdcFroudeNumber.FieldDefinition			= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "FroudeNumber" );
			fdcFlowType.FieldDefinition				= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "FlowType" );
			fdcKinematicViscosity.FieldDefinition	= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "KinematicViscosity" );
			fdcFrictionFactor.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "FrictionFactor" );
			fdcReynoldsNumber.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "ReynoldsNumber" );
			fdcGVFBackwater.FieldDefinition			= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "SelectedGVFBackwater" );
			fdcDownstreamDepth.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "DownstreamDepth" );
			fdcUpstreamDepth.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "UpstreamDepth" );
			fdcLength.FieldDefinition				= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "Length" );
			fdcNumberOfSteps.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "NumberOfSteps" );
			fdcProfileDescription.FieldDefinition	= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "ProfileDescription" );
			fdcProfileHeadloss.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "ProfileHeadloss" );
			fdcDownstreamVelocity.FieldDefinition	= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "DownstreamVelocity" );
			fdcUpstreamVelocity.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "UpstreamVelocity" );
			fdcGVFNormalDepth.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "GVFNormalDepth" );
			fdcGVFCriticalDepth.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "GVFCriticalDepth" );
			fdcGVFChannelSlope.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "GVFChannelSlope" );
			fdcGVFCriticalSlope.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "GVFCriticalSlope" );

			// The same branch appears in HandleFrictionMethodSet; both must stay in step so the
			// initial layout matches the layout after the user changes the method.
			if ( (SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachSwameeJain || (SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachColebrookWhite )
			{
				fdcRoughness.FieldDefinition = (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "RoughnessHeight" );
				fdcKinematicViscosity.Visible	= true;
				fdcFrictionFactor.Visible		= true;
				fdcReynoldsNumber.Visible		= true;
			}
			else
			{
				fdcRoughness.FieldDefinition = (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "RoughnessCoefficient" );
				fdcKinematicViscosity.Visible	= false;
				fdcFrictionFactor.Visible		= false;
				fdcReynoldsNumber.Visible		= false;
			}

			// Notes and Messages fields are bound through the messages control's own two field
			// controls.
			worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition		= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "Notes" );
			worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition	= (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "Messages" );

			Cursor.Current = Cursors.Default;

			((ComboBox)fdcSolveFor.ActiveInputControl).Width		= 175;
			((ComboBox)fdcFrictionMethod.ActiveInputControl).Width	= 175;
			((ComboBox)fdcGVFBackwater.ActiveInputControl).Width	= 175;
		}

		/// <summary>
		/// Pushes model values back into every control after a solve or refresh event. Each of the
		/// three combo-backed controls is refreshed inside its own catch, so a failure in one
		/// doesn't stop the others; the remaining refreshes are unguarded, so an exception there
		/// skips the rest and reaches the caller.
		/// </summary>
		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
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

			fdcRoughness.RefreshControls();
			fdcSlope.RefreshControls();
			fdcDepth.RefreshControls();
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
			// Notes and Messages are refreshed last, after all numeric rows.
			worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
		}

		/// <summary>
		/// Subscribes to ValueSet on the SelectedFrictionMethod definition so a method change
		/// rebinds roughness and toggles rows; the definition must be a DomainFieldDefinition or
		/// the cast throws.
		/// </summary>
		protected override void InitializeEvents()
		{
			((DomainFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "SelectedFrictionMethod" )).ValueSet += new EventHandler( HandleFrictionMethodSet );
			base.InitializeEvents();
		}

		/// <summary>
		/// Removing with a new delegate works because delegates with the same target and method
		/// compare equal, so this detaches the handler added in InitializeEvents.
		/// </summary>
		protected override void DisposeEvents()
		{
			((DomainFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "SelectedFrictionMethod" )).ValueSet -= new EventHandler( HandleFrictionMethodSet );
			base.DisposeEvents();
		}

		/// <summary>
		/// The solve buttons are set up before the base class does its own visual setup.
		/// </summary>
		protected override void InitializeVisually()
		{
			solveButtonControl.LazyInitializeVisually();
			solveGVFButtonControl.LazyInitializeVisually();
			base.InitializeVisually();
		}

		/// <summary>
		/// The Messages tab starts at image index 36, the same index HandleSolveWorksheet sets when
		/// a solve leaves no calculation messages.
		/// </summary>
		private void InitializeIcons()
		{
			this.Icon = (System.Drawing.Icon)GraphicResourceManager.Current["worksheetrectangular"];
			tabControlExtWorksheet.ImageList = ToolbarMenuImages.Images;
			tabPageExtMessages.ImageIndex = 36;
		}

		/// <summary>
		/// Returns false without solving, without touching the status bar and without refreshing
		/// when the registration or feature check fails. Otherwise it runs Solve under a wait
		/// cursor, sets the status bar and Messages tab icon, refreshes all controls and returns
		/// whether the solve counts as successful.
		/// </summary>
		protected override bool HandleSolveWorksheet()
		{
			if (! IsRegistrationValid() )
			{
				return false;
			}

			if (! CheckAvailableFeatureTypes( FeatureType, IsOtherCompany ) )
			{
				return false;
			}

			bool solved = false;

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				RectangularElementEditorModel.Solve();

				// Calculation messages are read through the generic form model's editor model; a
				// null string takes the second branch like a non-empty one, giving index 35.
				if ( ((FlowMasterFormModel)FormModel).ElementEditorModel.CurrentElement.CalculationMessages == "" )
				{
					tabPageExtMessages.ImageIndex = 36;
				}
				else
				{
					tabPageExtMessages.ImageIndex = 35;
				}

				solved = true;
			}
			catch ( Exception error )
			{
				// On the Uniform Flow tab, the four GVF input exceptions, matched by type name,
				// count as success, so bad GVF inputs don't mark a uniform-flow solve as failed;
				// for example an InvalidLengthException there ends with the success icon and text.
				if ( tabControlExtWorksheet.SelectedIndex == 0 )
				{
					switch ( error.GetType().Name )
					{
						case "InvalidDownstreamDepthException":
						case "InvalidUpstreamDepthException":
						case "InvalidLengthException":
						case "InvalidNumberOfStepsException":
							solved = true;
							break;
					}
				}

				// An ArgumentOutOfRangeException is reported as non-convergence; any other
				// exception shows its own message.
				if ( error is ArgumentOutOfRangeException )
				{
					statusBarAdvPanelWorksheet.Text = "Model not converging.";
				}
				else
				{
					statusBarAdvPanelWorksheet.Text = error.Message;
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			// When solved is true the success text overwrites any message written in the catch; on
			// failure that message stays beside the error icon.
			if ( solved )
			{
				statusBarAdvPanelWorksheet.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["success"]).ToBitmap();
				statusBarAdvPanelWorksheet.Text = "Calculation Successful.";
			}
			else
			{
				statusBarAdvPanelWorksheet.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["error"]).ToBitmap();
			}

			// Refresh runs after every solve attempt, successful or not, so the controls show
			// whatever values the model now holds; the return value gates the rating and GVF point
			// openers.
			RefreshBoundControls( null, null );
			return solved;
		}

		/// <summary>
		/// Uses the same branch as InitializeBindings, reading the value through the friction
		/// method control, whose field definition is the one this handler is attached to, then
		/// forwards to HandleValueSet so the usual value-set handling still runs.
		/// </summary>
		private void HandleFrictionMethodSet( object sender, EventArgs e )
		{
			if ( (SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachSwameeJain || (SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachColebrookWhite )
			{
				fdcRoughness.FieldDefinition = (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "RoughnessHeight" );
				fdcKinematicViscosity.Visible	= true;
				fdcFrictionFactor.Visible		= true;
				fdcReynoldsNumber.Visible		= true;
			}
			else
			{
				fdcRoughness.FieldDefinition = (IBindingFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed( "RoughnessCoefficient" );
				fdcKinematicViscosity.Visible	= false;
				fdcFrictionFactor.Visible		= false;
				fdcReynoldsNumber.Visible		= false;
			}

			HandleValueSet( sender, e );
		}

		/// <summary>
		/// Any tab except Messages (index 2) triggers a solve, so switching between Uniform Flow
		/// and Gradually Varied Flow recomputes while Messages shows the last results; the solve
		/// result is ignored here.
		/// </summary>
		private void tabControlExtWorksheet_SelectedIndexChanged( object sender, EventArgs e )
		{
			if ( tabControlExtWorksheet.SelectedIndex != 2 )
			{
				HandleSolveWorksheet();
			}
		}

		#region Properties

		/// <summary>
		/// Twelve rows: four GVF inputs, a blank line, then eight GVF results; the text has no
		/// trailing NewLine because CopyWorksheetData adds the separators.
		/// </summary>
		private string GVFClipboardData
		{
			get
			{
				string saDownstreamDepth		= fdcDownstreamDepth.FieldDefinition.FormLabel		+ " " + fdcDownstreamDepth.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcDownstreamDepth.FieldDefinition );
				string saUpstreamDepth			= fdcUpstreamDepth.FieldDefinition.FormLabel		+ " " + fdcUpstreamDepth.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcUpstreamDepth.FieldDefinition );
				string saLength					= fdcLength.FieldDefinition.FormLabel				+ " " + fdcLength.FieldDefinition.Value.ToString()				+ " " + GetFieldDefinitionDisplayUnit( fdcLength.FieldDefinition );
				string saNumberOfSteps			= fdcNumberOfSteps.FieldDefinition.FormLabel		+ " " + fdcNumberOfSteps.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcNumberOfSteps.FieldDefinition );
				string saProfileDescription		= fdcProfileDescription.FieldDefinition.FormLabel	+ " " + fdcProfileDescription.FieldDefinition.Value.ToString()	+ " " + GetFieldDefinitionDisplayUnit( fdcProfileDescription.FieldDefinition );
				string saProfileHeadloss		= fdcProfileHeadloss.FieldDefinition.FormLabel		+ " " + fdcProfileHeadloss.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcProfileHeadloss.FieldDefinition );
				string saDownstreamVelocity		= fdcDownstreamVelocity.FieldDefinition.FormLabel	+ " " + fdcDownstreamVelocity.FieldDefinition.Value.ToString()	+ " " + GetFieldDefinitionDisplayUnit( fdcDownstreamVelocity.FieldDefinition );
				string saUpstreamVelocity		= fdcUpstreamVelocity.FieldDefinition.FormLabel		+ " " + fdcUpstreamVelocity.FieldDefinition.Value.ToString()	+ " " + GetFieldDefinitionDisplayUnit( fdcUpstreamVelocity.FieldDefinition );
				string saGVFNormalDepth			= fdcGVFNormalDepth.FieldDefinition.FormLabel		+ " " + fdcGVFNormalDepth.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcGVFNormalDepth.FieldDefinition );
				string saGVFCriticalDepth		= fdcGVFCriticalDepth.FieldDefinition.FormLabel		+ " " + fdcGVFCriticalDepth.FieldDefinition.Value.ToString()	+ " " + GetFieldDefinitionDisplayUnit( fdcGVFCriticalDepth.FieldDefinition );
				string saGVFChannelSlope		= fdcGVFChannelSlope.FieldDefinition.FormLabel		+ " " + fdcGVFChannelSlope.FieldDefinition.Value.ToString()		+ " " + GetFieldDefinitionDisplayUnit( fdcGVFChannelSlope.FieldDefinition );
				string saGVFCriticalSlope		= fdcGVFCriticalSlope.FieldDefinition.FormLabel		+ " " + fdcGVFCriticalSlope.FieldDefinition.Value.ToString()	+ " " + GetFieldDefinitionDisplayUnit( fdcGVFCriticalSlope.FieldDefinition );

				return saDownstreamDepth + NewLine + saUpstreamDepth + NewLine + saLength + NewLine + saNumberOfSteps + NewLine + NewLine
					+ saProfileDescription + NewLine + saProfileHeadloss + NewLine + saDownstreamVelocity + NewLine + saUpstreamVelocity + NewLine
					+ saGVFNormalDepth + NewLine + saGVFCriticalDepth + NewLine + saGVFChannelSlope + NewLine + saGVFCriticalSlope;
			}
		}

		/// <summary>
		/// Casts the editor model's rating table editor model to the rectangular type, so it throws
		/// InvalidCastException if another type is attached.
		/// </summary>
		public RatingTableSetupElementEditorModel RatingTableSetupElementEditorModel
		{
			get
			{
				return ((RectangularRatingTableElementEditorModel)RectangularElementEditorModel.RatingTableElementEditorModel).RatingTableSetupElementEditorModel;
			}			   
		}
	
		/// <summary>
		/// This private property and the public RectangularFormModel below perform the same cast of
		/// FormModel; both throw InvalidCastException for any other form model type.
		/// </summary>
		private RectangularWorksheetEditorFormModel RectangularWorksheetFormModel
		{
			get
			{	
				return (RectangularWorksheetEditorFormModel)FormModel;
			}
		}

		public RectangularWorksheetEditorFormModel RectangularFormModel
		{
			get
			{
				return (RectangularWorksheetEditorFormModel) FormModel;
			}
		}
			
		/// <summary>
		/// Every model access in the form goes through this property; it is evaluated on each call,
		/// so it always follows the current FormModel.
		/// </summary>
		private RectangularElementEditorModel RectangularElementEditorModel
		{
			get	
			{
				return RectangularWorksheetFormModel.RectangularElementEditorModel;
			}
		}


		/// <summary>
		/// Supplies the base class with the report editor model type for the rectangular shape;
		/// CrossSectionType below does the same for the cross-section drawing.
		/// </summary>
		protected override System.Type DetailedReportEditorModelType
		{
			get
			{
				return typeof(RectangularDetailedReportEditorModel);
			}
		}

		protected override System.Type CrossSectionType
		{
			get
			{
				return typeof(Syrofen.FlowMaster.Forms.Drawing.RectangularCrossSection);
			}
		}

		#endregion


		#region Windows Form Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the components container only on an explicit dispose, then always defers to
			// the base class for the rest of the cleanup.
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
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private	void InitializeComponent()
		{
			this.panel4 = new System.Windows.Forms.Panel();
			this.fdcGVFCriticalSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGVFCriticalDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGVFNormalDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcProfileDescription = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcUpstreamVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcProfileHeadloss = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGVFChannelSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDownstreamVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panel3 = new System.Windows.Forms.Panel();
			this.fdcLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcNumberOfSteps = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcUpstreamDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDownstreamDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panel2 = new System.Windows.Forms.Panel();
			this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcBottomWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcRoughness = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcKinematicViscosity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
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
			this.panel4.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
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
			// panel4
			// 
			this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel4.Controls.Add(this.fdcGVFCriticalSlope);
			this.panel4.Controls.Add(this.fdcGVFCriticalDepth);
			this.panel4.Controls.Add(this.fdcGVFNormalDepth);
			this.panel4.Controls.Add(this.fdcProfileDescription);
			this.panel4.Controls.Add(this.fdcUpstreamVelocity);
			this.panel4.Controls.Add(this.fdcProfileHeadloss);
			this.panel4.Controls.Add(this.fdcGVFChannelSlope);
			this.panel4.Controls.Add(this.fdcDownstreamVelocity);
			this.panel4.Location = new System.Drawing.Point(328, 45);
			this.panel4.Name = "panel4";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel4, false);
			this.panel4.Size = new System.Drawing.Size(360, 328);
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
			this.fdcGVFCriticalSlope.Size = new System.Drawing.Size(352, 24);
			this.fdcGVFCriticalSlope.StandardCheckBox = false;
			this.fdcGVFCriticalSlope.TabIndex = 9;
			this.fdcGVFCriticalSlope.TabStop = false;
			this.fdcGVFCriticalSlope.UnitsContextMenu = true;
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
			this.fdcGVFCriticalDepth.Size = new System.Drawing.Size(352, 24);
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
			this.fdcGVFNormalDepth.Location = new System.Drawing.Point(8, 104);
			this.fdcGVFNormalDepth.Name = "fdcGVFNormalDepth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFNormalDepth, false);
			this.fdcGVFNormalDepth.Size = new System.Drawing.Size(352, 24);
			this.fdcGVFNormalDepth.StandardCheckBox = false;
			this.fdcGVFNormalDepth.TabIndex = 7;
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
			this.fdcProfileDescription.Size = new System.Drawing.Size(352, 24);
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
			this.fdcUpstreamVelocity.Size = new System.Drawing.Size(352, 24);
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
			this.fdcProfileHeadloss.Size = new System.Drawing.Size(352, 24);
			this.fdcProfileHeadloss.StandardCheckBox = false;
			this.fdcProfileHeadloss.TabIndex = 1;
			this.fdcProfileHeadloss.TabStop = false;
			this.fdcProfileHeadloss.UnitsContextMenu = true;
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
			this.fdcGVFChannelSlope.Size = new System.Drawing.Size(352, 24);
			this.fdcGVFChannelSlope.StandardCheckBox = false;
			this.fdcGVFChannelSlope.TabIndex = 6;
			this.fdcGVFChannelSlope.TabStop = false;
			this.fdcGVFChannelSlope.UnitsContextMenu = true;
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
			this.fdcDownstreamVelocity.Size = new System.Drawing.Size(352, 24);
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
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.Control;
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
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
			// fdcBottomWidth
			// 
			this.fdcBottomWidth.FieldDefinition = null;
			this.fdcBottomWidth.FieldDefinitionName = null;
			this.fdcBottomWidth.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcBottomWidth.HighReadOnlyColor = true;
			this.fdcBottomWidth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcBottomWidth.Location = new System.Drawing.Point(8, 80);
			this.fdcBottomWidth.Name = "fdcBottomWidth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcBottomWidth, false);
			this.fdcBottomWidth.Size = new System.Drawing.Size(344, 22);
			this.fdcBottomWidth.StandardCheckBox = false;
			this.fdcBottomWidth.TabIndex = 3;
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
			this.fdcKinematicViscosity.Location = new System.Drawing.Point(8, 128);
			this.fdcKinematicViscosity.Name = "fdcKinematicViscosity";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcKinematicViscosity, false);
			this.fdcKinematicViscosity.Size = new System.Drawing.Size(344, 22);
			this.fdcKinematicViscosity.StandardCheckBox = false;
			this.fdcKinematicViscosity.TabIndex = 5;
			this.fdcKinematicViscosity.UnitsContextMenu = true;
			this.fdcKinematicViscosity.Visible = false;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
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
			this.panel1.Size = new System.Drawing.Size(336, 328);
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
			this.fdcFlowType.Size = new System.Drawing.Size(352, 22);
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
			this.fdcFroudeNumber.Size = new System.Drawing.Size(352, 22);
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
			this.fdcSpecificEnergy.Size = new System.Drawing.Size(352, 22);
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
			this.fdcVelocityHead.Size = new System.Drawing.Size(352, 22);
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
			this.fdcVelocity.Size = new System.Drawing.Size(352, 22);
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
			this.fdcCriticalSlope.Size = new System.Drawing.Size(352, 22);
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
			this.fdcCriticalDepth.Size = new System.Drawing.Size(352, 22);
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
			this.fdcTopWidth.Size = new System.Drawing.Size(352, 22);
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
			this.fdcWettedPerimeter.Size = new System.Drawing.Size(352, 22);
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
			this.fdcFlowArea.Size = new System.Drawing.Size(352, 22);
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
			this.fdcFrictionFactor.Size = new System.Drawing.Size(352, 22);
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
			this.fdcReynoldsNumber.Size = new System.Drawing.Size(352, 22);
			this.fdcReynoldsNumber.StandardCheckBox = false;
			this.fdcReynoldsNumber.TabIndex = 11;
			this.fdcReynoldsNumber.TabStop = false;
			this.fdcReynoldsNumber.UnitsContextMenu = true;
			this.fdcReynoldsNumber.Visible = false;
			// 
			// tabControlExtWorksheet
			// 
			this.tabControlExtWorksheet.Controls.Add(this.tabPageExtUF);
			this.tabControlExtWorksheet.Controls.Add(this.tabPageExtGVF);
			this.tabControlExtWorksheet.Controls.Add(this.tabPageExtMessages);
			this.tabControlExtWorksheet.Font = new System.Drawing.Font("Arial", 8.25F);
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
			this.tabPageExtUF.Controls.Add(this.panel2);
			this.tabPageExtUF.Controls.Add(this.panel1);
			this.tabPageExtUF.Controls.Add(this.fdcSolveFor);
			this.tabPageExtUF.Location = new System.Drawing.Point(4, 23);
			this.tabPageExtUF.Name = "tabPageExtUF";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtUF, false);
			this.tabPageExtUF.Size = new System.Drawing.Size(656, 373);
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
			this.fdcFrictionMethod.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcFrictionMethod.HighReadOnlyColor = false;
			this.fdcFrictionMethod.InputBackColor = System.Drawing.Color.Empty;
			this.fdcFrictionMethod.Location = new System.Drawing.Point(336, 12);
			this.fdcFrictionMethod.Name = "fdcFrictionMethod";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcFrictionMethod, false);
			this.fdcFrictionMethod.Size = new System.Drawing.Size(304, 22);
			this.fdcFrictionMethod.StandardCheckBox = false;
			this.fdcFrictionMethod.TabIndex = 1;
			this.fdcFrictionMethod.TabStop = false;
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
			this.tabPageExtMessages.TabIndex = 2;
			this.tabPageExtMessages.Text = "Messages";
			// 
			// worksheetMessagesControl
			// 
			this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
			this.worksheetMessagesControl.Name = "worksheetMessagesControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
			this.worksheetMessagesControl.Size = new System.Drawing.Size(640, 352);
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
			this.fdcHydraulicRadius.Size = new System.Drawing.Size(352, 22);
			this.fdcHydraulicRadius.StandardCheckBox = false;
			this.fdcHydraulicRadius.TabIndex = 12;
			this.fdcHydraulicRadius.TabStop = false;
			this.fdcHydraulicRadius.UnitsContextMenu = true;
			// 
			// RectangularWorksheetForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(666, 432);
			this.Controls.Add(this.tabControlExtWorksheet);
			this.Font = new System.Drawing.Font("Arial", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "RectangularWorksheetForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Text = "Rectangular Channel Worksheet";
			this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
			this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
			this.panel4.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.tabControlExtWorksheet.ResumeLayout(false);
			this.tabPageExtUF.ResumeLayout(false);
			this.tabPageExtGVF.ResumeLayout(false);
			this.tabPageExtMessages.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
