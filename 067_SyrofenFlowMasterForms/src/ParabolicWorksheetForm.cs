/*
 * Shows a parabolic-channel worksheet whose field controls are bound by name to field definitions
 * of the current element editor model, which every member reaches through FormModel.
 * InitializeBindings attaches those definitions; CopyWorksheetData and GVFClipboardData
 * dereference them, and the designer leaves each one null, so both rely on binding having run
 * first. HandleSolveWorksheet is the single solve path, reached from tab changes, the rating table
 * and rating curve dialogs and the profile-points view, and it sets the status bar and refreshes
 * every bound control. Changing the friction method rebinds the roughness control and shows or
 * hides the Darcy-Weisbach rows, through the same rule used at binding time.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Application.Channels;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Channels;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Application;

namespace Syrofen.FlowMaster.Forms
{
	public partial class ParabolicWorksheetForm : WorksheetChannelForm
	{
		#region Class Members
      /// <summary>
      /// Holds the constructor's model after the cast; the private properties further down reach
      /// the editor model through FormModel instead of this field.
      /// </summary>
      private ParabolicWorksheetEditorFormModel m_ParabolicWorksheetFormModel;
      /// <summary>
      /// panel1 holds the uniform-flow results on the right of the Uniform Flow tab, and panel2
      /// holds the inputs on the left.
      /// </summary>
      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.Panel panel2;
      /// <summary>
      /// Uniform-flow result controls; the designer gives these TabStop = false, so keyboard
      /// tabbing passes over them.
      /// </summary>
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWettedPerimeter;
      /// <summary>
      /// fdcRoughness is rebound at run time between the RoughnessCoefficient and RoughnessHeight
      /// definitions, depending on the selected friction method.
      /// </summary>
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRoughness;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSlope;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDepth;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTopWidth;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCriticalDepth;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCriticalSlope;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocityHead;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSpecificEnergy;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFroudeNumber;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowType;
      /// <summary>
      /// fdcFrictionFactor, fdcReynoldsNumber and fdcKinematicViscosity start hidden in the
      /// designer and become visible only for the two Darcy-Weisbach friction methods.
      /// </summary>
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFrictionFactor;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcReynoldsNumber;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcKinematicViscosity;
      /// <summary>
      /// panel3 holds the gradually varied flow inputs and panel4 its results; they sit at the same
      /// coordinates as panel2 and panel1, but on the second tab page.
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
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcConstructedDepth;
      private System.Windows.Forms.TabControl tabControlExtWorksheet;
      private System.Windows.Forms.TabPage tabPageExtUF;
      private System.Windows.Forms.TabPage tabPageExtGVF;
      private System.Windows.Forms.TabPage tabPageExtMessages;
      private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFNormalDepth;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFCriticalDepth;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFChannelSlope;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFCriticalSlope;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFrictionMethod;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFBackwater;
      /// <summary>
      /// Two separate solve buttons, one per calculation tab; both are lazily initialized in
      /// InitializeVisually.
      /// </summary>
      private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
      private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveGVFButtonControl;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHydraulicRadius;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcConstructedTopWidth;
		#endregion

		#region Constructor
      /// <summary>
      /// InitializeComponent must run first, because InitializeIcons reads tabControlExtWorksheet
      /// and tabPageExtMessages, which only exist after it.
      /// </summary>
      public ParabolicWorksheetForm( SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel )
			: base( amodel, aIdentifier, nodeModel )
      {
         this.InitializeComponent();
         // This cast throws InvalidCastException if the caller passes any model other than a
         // ParabolicWorksheetEditorFormModel.
         m_ParabolicWorksheetFormModel = (ParabolicWorksheetEditorFormModel)amodel;
			m_ElementID = ParabolicElementEditorModel.ElementId;
			InitializeIcons();

         // HandleSolveWorksheet passes this feature type to CheckAvailableFeatureTypes before
         // every solve.
         FeatureType = OtherCompanyNameFeatureType.OpenChannels;
      }
		#endregion

		#region Constructor (for Visual Studio support only)
		/// <summary>
		/// Neither InitializeComponent nor the base model constructor runs here, so every control
		/// field and the model stay null.
		/// </summary>
		public ParabolicWorksheetForm()
      {
      }
		#endregion

		#region Public Methods

		/// <summary>
		/// Each value line is built as "label value unit" from the control's current field
		/// definition. Roughness therefore copies whichever definition fdcRoughness is bound to at
		/// that moment. The text layout is: the input column, a blank line, the result column, a
		/// blank line, the GVF block, a blank line, then messages and notes. Messages and notes
		/// carry no unit.
		/// </summary>
		public override void CopyWorksheetData()
		{

			// Uniform: first column.
			string roughnessVal = fdcRoughness.FieldDefinition.FormLabel +" "+ fdcRoughness.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcRoughness.FieldDefinition);
			string slopeVal = fdcSlope.FieldDefinition.FormLabel +" "+ fdcSlope.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcSlope.FieldDefinition);
			string constructedDepthVal = fdcConstructedDepth.FieldDefinition.FormLabel +" "+ fdcConstructedDepth.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcConstructedDepth.FieldDefinition);
			string depthVal = fdcDepth.FieldDefinition.FormLabel +" "+ fdcDepth.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcDepth.FieldDefinition);
			string constructedTopWidthVal = fdcConstructedTopWidth.FieldDefinition.FormLabel +" "+ fdcConstructedTopWidth.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcConstructedTopWidth.FieldDefinition);
			string dischargeVal = fdcDischarge.FieldDefinition.FormLabel +" "+ fdcDischarge.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);
			string kinematicViscosityVal = fdcKinematicViscosity.FieldDefinition.FormLabel +" "+ fdcKinematicViscosity.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcKinematicViscosity.FieldDefinition);

			// Uniform: second column.
			string flowAreaVal = fdcFlowArea.FieldDefinition.FormLabel +" "+ fdcFlowArea.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition);
			string wettedPerimeterVal = fdcWettedPerimeter.FieldDefinition.FormLabel +" "+ fdcWettedPerimeter.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcWettedPerimeter.FieldDefinition);
			string hydraulicRadiusVal = fdcHydraulicRadius.FieldDefinition.FormLabel +" "+ fdcHydraulicRadius.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcHydraulicRadius.FieldDefinition);
			string topWidthVal = fdcTopWidth.FieldDefinition.FormLabel +" "+ fdcTopWidth.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcTopWidth.FieldDefinition);
			string criticalDepthVal = fdcCriticalDepth.FieldDefinition.FormLabel +" "+ fdcCriticalDepth.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcCriticalDepth.FieldDefinition);
			string criticalSlopeVal = fdcCriticalSlope.FieldDefinition.FormLabel +" "+ fdcCriticalSlope.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcCriticalSlope.FieldDefinition);
			string velocityVal = fdcVelocity.FieldDefinition.FormLabel +" "+fdcVelocity.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);
			string velocityHeadVal = fdcVelocityHead.FieldDefinition.FormLabel +" "+ fdcVelocityHead.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcVelocityHead.FieldDefinition);
			string specificEnergyVal = fdcSpecificEnergy.FieldDefinition.FormLabel +" "+ fdcSpecificEnergy.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcSpecificEnergy.FieldDefinition);
			string froudeNumberVal = fdcFroudeNumber.FieldDefinition.FormLabel +" "+ fdcFroudeNumber.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcFroudeNumber.FieldDefinition);
			string flowTypeVal = fdcFlowType.FieldDefinition.FormLabel +" "+ fdcFlowType.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcFlowType.FieldDefinition);
			string frictionFactorVal = fdcFrictionFactor.FieldDefinition.FormLabel +" "+ fdcFrictionFactor.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcFrictionFactor.FieldDefinition);
			string reynoldsNumberVal = fdcReynoldsNumber.FieldDefinition.FormLabel +" "+ fdcReynoldsNumber.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcReynoldsNumber.FieldDefinition);

			// Messages.
			string messagesVal = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel +" "+ worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
			string notesVal = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel +" "+ worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

			// The friction method is read from the current element rather than from
			// fdcFrictionMethod, and it decides whether the three Darcy-Weisbach rows are added.
			SelectedFrictionMethod frictionMethod = ParabolicElementEditorModel.CurrentElement.SelectedFrictionMethod;

			// Builds lines of text containing uniform flow data
			// to be passed to the clipboard.
			string uniformColumnOne = roughnessVal + NewLine + slopeVal + NewLine + constructedDepthVal + NewLine + depthVal + NewLine + constructedTopWidthVal + NewLine + dischargeVal + NewLine;
			// With a non-Darcy method, column one has 6 lines and column two 11. With either
			// Darcy-Weisbach variant, the branch below raises these to 7 and 13.
			string uniformColumnTwo = flowAreaVal + NewLine + wettedPerimeterVal + NewLine + hydraulicRadiusVal + NewLine + topWidthVal + NewLine + criticalDepthVal + NewLine + criticalSlopeVal + NewLine + velocityVal + NewLine + velocityHeadVal + NewLine + specificEnergyVal + NewLine + froudeNumberVal + NewLine + flowTypeVal + NewLine;

			// Checks what the friction method is.
			if ( frictionMethod == FlowMaster.Domain.SelectedFrictionMethod.DarcyWeisbachSwameeJain || frictionMethod == FlowMaster.Domain.SelectedFrictionMethod.DarcyWeisbachColebrookWhite )
			{
				// The hidden rows are only copied when they are shown, so the clipboard matches
				// what the user sees on the form.
				uniformColumnOne += kinematicViscosityVal + NewLine;
				uniformColumnTwo += frictionFactorVal +NewLine;
				uniformColumnTwo += reynoldsNumberVal + NewLine;
			}


			// Sends data to the clipboard
			System.Windows.Forms.Clipboard.SetDataObject( 
				uniformColumnOne + NewLine + 
				uniformColumnTwo + NewLine +
				GVFClipboardData + NewLine + NewLine +
				messagesVal + NewLine +
				notesVal);
		}

		/// <summary>
		/// The dialog opens only after a solve that HandleSolveWorksheet reports as successful; a
		/// failed solve returns without any dialog.
		/// </summary>
		public override void OpenRatingTableSetupForm()
		{
			if ( HandleSolveWorksheet() )
			{
				// Seven positional arguments in a fixed order: roughness coefficient, slope,
				// constructed depth, depth, constructed top width, discharge, kinematic viscosity.
				// Whatever reads solveArgs depends on this order, so new items must be appended,
				// not inserted.
				ArrayList solveArgs = new ArrayList();
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.RoughnessCoefficient );
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.ChannelSlope );
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.ConstructedDepth );
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.Depth );
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.ConstructedTopWidth );
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.Discharge );
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.KinematicViscosity );
				
				// Use NewElementEditorModel() so that the new element editor model has the same parent (ElementManager) as current element.
				ParabolicElementEditorModel elementEditorModel = (ParabolicElementEditorModel)ParabolicElementEditorModel.NewElementEditorModel();
 				// The rating-table editor model is built around the new editor model's element and
 				// its solve-for selection, with the selectable field ids taken from that same
 				// model.
 				elementEditorModel.RatingTableElementEditorModel = new ParabolicRatingTableElementEditorModel(
					elementEditorModel.GetRatingElementSelectableFieldIDs(),
					"ParabolicRatingTableElementEditorModel", 
					0, 
					elementEditorModel.CurrentElement.WorksheetSolveFor, 
					elementEditorModel );
				// Copies the current position into the new editor model, so it works from the same
				// place as this worksheet.
				elementEditorModel.Position = ParabolicElementEditorModel.Position;
				// Loads the current element's saved rating-table setup rows into the new model, so
				// the dialog starts from the user's previous setup.
				elementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements( ParabolicElementEditorModel.CurrentElement.RatingTableSetupCollection );

				RatingTableSetupForm ratingTableSetupForm = new RatingTableSetupForm(
              m_formModel.NewFlowMasterFormModel(), 
					elementEditorModel, 
					solveArgs, 
					MdiParent,
					ProjectExplorerTreeNodeModel);
				// Modal with this form as owner; the method does not return until the dialog
				// closes.
				ratingTableSetupForm.ShowDialog( this );
			}
		}

		/// <summary>
		/// Uses the same solve guard as the rating table. It differs in that the solve-for
		/// selection goes into an allowables list and a friction method is added to the arguments.
		/// </summary>
		public override void OpenRatingCurveSetupForm()
		{
			if ( HandleSolveWorksheet() )
			{
				// Holds exactly one entry: the current solve-for choice as an int.
				ArrayList allowables = new ArrayList();
				allowables.Add( ((int)(ParabolicElementEditorModel.CurrentElement.WorksheetSolveFor)) );
				
				// Eight positional arguments: the same seven as the rating table, in the same
				// order, with the friction method as the eighth.
				ArrayList solveArgs = new ArrayList();
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.RoughnessCoefficient );
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.ChannelSlope );
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.ConstructedDepth );
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.Depth );
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.ConstructedTopWidth );
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.Discharge );
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.KinematicViscosity );
				solveArgs.Add( ParabolicElementEditorModel.CurrentElement.SelectedFrictionMethod );
				
				// Use NewElementEditorModel() so that the new element editor model has the same parent (ElementManager) as current element.
				ParabolicElementEditorModel elementEditorModel = (ParabolicElementEditorModel)ParabolicElementEditorModel.NewElementEditorModel();
				// Each opening gets a fresh rating-curve element manager, so curve elements from
				// an earlier dialog are not carried into this one.
				elementEditorModel.ParabolicRatingCurveElementManager = new RatingCurveElementManager();
				elementEditorModel.RatingCurveEditorModel = new ParabolicRatingCurveElementEditorModel(
					elementEditorModel,
					allowables,
					elementEditorModel.GetRatingElementSelectableFieldIDs(),
					"ParabolicRatingCurveElementEditorModel",
					0,
					elementEditorModel.ParabolicRatingCurveElementManager,
					elementEditorModel.NumericPresentationManager,
					elementEditorModel.EventChannel,
					elementEditorModel.UndoManager,
					elementEditorModel.CurrentElement.WorksheetSolveFor,
					elementEditorModel.CurrentElement.SelectedFrictionMethod );
				elementEditorModel.Position = ParabolicElementEditorModel.Position;
				// Copies the current element's saved rating-curve setup rows into the new model
				// before the dialog is shown.
				elementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements( ParabolicElementEditorModel.CurrentElement.RatingCurveSetupCollection );

				RatingCurveSetupForm ratingCurveSetupForm = new RatingCurveSetupForm(
              m_formModel.NewFlowMasterFormModel(),
					elementEditorModel, 
					solveArgs, 
					MdiParent,
					ProjectExplorerTreeNodeModel);
				// Shown modally with this form as owner, like the rating table dialog.
				ratingCurveSetupForm.ShowDialog( this );
			}
		}

		/// <summary>
		/// Opens the form to display a chart of the ProfilePoints elements.
		/// </summary>
		public override void OpenGVFProfileForm()
		{
			// The profile drawing gets its own editor model, built from the current model's name,
			// type, managers, event channel, undo manager, project and application model. Unlike
			// the other open methods, this one does not solve before opening.
			ParabolicElementEditorModel profileFormElementEditorModel = 
				new ParabolicElementEditorModel(
				ParabolicElementEditorModel.Name, 
				ParabolicElementEditorModel.ElementTypeID, 
				ParabolicElementEditorModel.ElementManager, 
				ParabolicElementEditorModel.NumericPresentationManager, 
				ParabolicElementEditorModel.EventChannel, 
				ParabolicElementEditorModel.UndoManager, 
				ParabolicElementEditorModel.FlowMasterProject, 
				ParabolicElementEditorModel.ApplicationModel);

         // Copies the position so the new editor model works from the same place as the worksheet.
         profileFormElementEditorModel.Position = ParabolicElementEditorModel.Position;

			IDrawing drawing = new ParabolicGVFProfile( profileFormElementEditorModel );
			drawing.SetDrawingPane( 20, 150, 20, 150, 400, 400 );

			// The profile form is modeless and becomes a child of the same MDI parent, so this
			// method returns as soon as the form is shown.
			GVFProfileForm drawingForm = new GVFProfileForm( m_formModel.NewFlowMasterFormModel(), drawing, ProjectExplorerTreeNodeModel);
			drawingForm.MdiParent = MdiParent;
			drawingForm.Show();

		}

		/// <summary>
		/// Opens the form that allows the user to view the profile points which compose the GVF profile in tabular form.
		/// </summary>
		public override void OpenGVFProfilePointsForm()
		{

			// Solves first so the station collection reflects the current inputs before the table
			// is filled.
			if ( HandleSolveWorksheet() )
			{
				try
				{
					// Get the GVF Element from the ElementEditModel
					ParabolicWorksheetElement element = ParabolicElementEditorModel.CurrentElement;
					
					ArrayList ProfilePointCollection = element.ProfilePoints;
					// Fills the chart editor model's table from the element's GVF station
					// collection. The chart form then receives the worksheet's own editor model
					// and chart model, not copies.
					ParabolicElementEditorModel.GVFProfileChartEditorModel.PopulateTable( element.GVFProfileStationCollection );
                    
					GVFProfileChartForm form = new GVFProfileChartForm(
						m_formModel.NewFlowMasterFormModel(), 
						ParabolicElementEditorModel, 
						ParabolicElementEditorModel.GVFProfileChartEditorModel,
						ProjectExplorerTreeNodeModel);
					// Modeless MDI child under the same parent as this worksheet.
					form.MdiParent = MdiParent;
					form.Show();
				}
				catch( Exception )
				{
				}
			}
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// Tells the base worksheet form which report editor model type to use for the parabolic
		/// channel.
		/// </summary>
		protected override Type DetailedReportEditorModelType
		{
			get{ return typeof(ParabolicDetailedReportEditorModel); }
		}

		/// <summary>
		/// Tells the base worksheet form which cross-section type to use for the parabolic channel.
		/// </summary>
		protected override Type CrossSectionType
		{
			get{ return typeof(ParabolicCrossSection); }
		}

		#endregion
		
		#region Private Methods

		/// <summary>
		/// Binds every control to a field definition looked up by name. Each string must match a
		/// field name in the editor model exactly. The depth control is bound to "NormalDepth", not
		/// "Depth". Pending window messages are processed before the wait cursor is set.
		/// </summary>
		protected override void InitializeBindings()
		{
            System.Windows.Forms.Application.DoEvents();
		    Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

         // The three combo-based selectors are bound first, along with the other controls, before
         // the friction-method branch reads fdcFrictionMethod's value.
         fdcSolveFor.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "WorksheetSolveFor" );
         fdcFrictionMethod.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "SelectedFrictionMethod" );

         fdcRoughness.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "RoughnessCoefficient" );
         fdcSlope.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "ChannelSlope" );
         fdcConstructedDepth.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "ConstructedDepth" );
         fdcDepth.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "NormalDepth" );
         fdcConstructedTopWidth.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "ConstructedTopWidth" );
         fdcTopWidth.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "TopWidth" );
         fdcDischarge.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "Discharge" );

         fdcFlowArea.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "FlowArea" );
         fdcWettedPerimeter.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "WettedPerimeter" );
         fdcHydraulicRadius.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "HydraulicRadius" );
         fdcCriticalDepth.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "CriticalDepth" );
         fdcCriticalSlope.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "CriticalSlope" );
         fdcVelocity.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "Velocity" );
         fdcVelocityHead.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "VelocityHead" );
         fdcSpecificEnergy.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "SpecificEnergy" );
         fdcFroudeNumber.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "FroudeNumber" );
         fdcFlowType.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "FlowType" );
         fdcKinematicViscosity.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "KinematicViscosity" );
         fdcFrictionFactor.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "FrictionFactor" );
         fdcReynoldsNumber.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "ReynoldsNumber" );

         // GVF inputs and results are bound here too, although their controls live on the second
         // tab page.
         fdcGVFBackwater.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "SelectedGVFBackwater" );
         fdcDownstreamDepth.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "DownstreamDepth" );
         fdcUpstreamDepth.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "UpstreamDepth" );
         fdcLength.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "Length" );
         fdcNumberOfSteps.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "NumberOfSteps" );
         fdcProfileDescription.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "ProfileDescription" );
         fdcProfileHeadloss.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "ProfileHeadloss" );
         fdcDownstreamVelocity.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "DownstreamVelocity" );
         fdcUpstreamVelocity.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "UpstreamVelocity" );
         fdcGVFNormalDepth.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "GVFNormalDepth" );
         fdcGVFCriticalDepth.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "GVFCriticalDepth" );
         fdcGVFChannelSlope.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "GVFChannelSlope" );
         fdcGVFCriticalSlope.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "GVFCriticalSlope" );

			// Same rule as HandleFrictionMethodSet, applied once at binding time so the initial
			// layout matches the stored friction method. Either Darcy-Weisbach variant binds
			// RoughnessHeight and shows three rows; any other value binds RoughnessCoefficient and
			// hides them.
			if ( (SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachSwameeJain ||
				(SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachColebrookWhite )
			{
				fdcRoughness.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "RoughnessHeight" );
				fdcKinematicViscosity.Visible = true;
				fdcFrictionFactor.Visible = true;
				fdcReynoldsNumber.Visible = true;
			}
			else
			{
				fdcRoughness.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "RoughnessCoefficient" );
				fdcKinematicViscosity.Visible = false;
				fdcFrictionFactor.Visible = false;
				fdcReynoldsNumber.Visible = false;
			}

			// Messages Tab.
         worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "Notes" );
			// The messages control has two inner field controls, bound to the "Notes" and
			// "Messages" definitions.
			worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "Messages" );

		    // The cursor is reset before the combo widths are set. The ComboBox casts below
		    // require that each selector's active input control is a ComboBox, or they throw.
		    Cursor.Current = System.Windows.Forms.Cursors.Default;

         ((ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;
         ((ComboBox)fdcFrictionMethod.ActiveInputControl).Width = 175;
         ((ComboBox)fdcGVFBackwater.ActiveInputControl).Width = 175;
		}

      /// <summary>
      /// Both parameters are ignored, which is why HandleSolveWorksheet can call it with nulls.
      /// fdcSolveFor and fdcRoughness refresh inside their own try blocks, so a failure there does
      /// not stop the other controls. A failure in any later control propagates to the caller.
      /// </summary>
      protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			// fdcRoughness may just have been rebound by a friction-method change when this runs.
			try {fdcSolveFor.RefreshControls();} catch {}
			try {fdcRoughness.RefreshControls();} catch {}
			fdcSlope.RefreshControls();
			fdcConstructedDepth.RefreshControls();
			fdcDepth.RefreshControls();
			fdcConstructedTopWidth.RefreshControls();
			fdcTopWidth.RefreshControls();
			fdcDischarge.RefreshControls();

			fdcFlowArea.RefreshControls();
			fdcWettedPerimeter.RefreshControls();
			fdcHydraulicRadius.RefreshControls();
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

			// Notes and messages refresh last, so they show the calculation messages produced by
			// the latest solve.
			worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
		}

		#region Event Wiring

		/// <summary>
		/// Subscribes to the friction-method field's ValueSet before the base subscriptions, so
		/// roughness rebinding happens as soon as the method changes. The cast requires that field
		/// definition to be a DomainFieldDefinition.
		/// </summary>
		protected override void InitializeEvents()
		{
			((DomainFieldDefinition)ParabolicElementEditorModel.FieldDefinitionNamed( "SelectedFrictionMethod" )).ValueSet += new EventHandler(HandleFrictionMethodSet);

			base.InitializeEvents();
		}

      /// <summary> 
      /// Clean up any resources being used. 
      /// </summary> 
      protected override void DisposeEvents() 
      { 
			((DomainFieldDefinition)ParabolicElementEditorModel.FieldDefinitionNamed( "SelectedFrictionMethod" )).ValueSet -= new EventHandler(HandleFrictionMethodSet);

			// Base cleanup runs after this form removes its own handler. Removing a newly created
			// delegate works because delegate equality compares target and method.
			base.DisposeEvents(); 
      }
		#endregion
		
		/// <summary>
		/// Both solve buttons get their deferred visual setup before the base form's visual
		/// initialization.
		/// </summary>
		protected override void InitializeVisually()
		{
			solveButtonControl.LazyInitializeVisually();
			solveGVFButtonControl.LazyInitializeVisually();
			base.InitializeVisually();
		}

		private void InitializeIcons()
		{
			// The form icon and tab images come from shared resources. The Messages tab starts
			// with the Message image, which HandleSolveWorksheet later switches between Message
			// and Exclude.
			Icon = (Icon)GraphicResourceManager.Current["worksheetparabolic"];
			tabControlExtWorksheet.ImageList = Images.ToolbarMenuImages.Images;

			tabPageExtMessages.ImageIndex = Images.ToolbarMenuImages.Message;
		}

		/// <summary>
		/// Returns true when the solve succeeded or when the failure is tolerated. Registration and
		/// feature checks come first, and either failing returns false without solving or touching
		/// the status bar. The status bar gets text and an icon on every path past those checks,
		/// and bound controls are refreshed so computed values show.
		/// </summary>
		protected override bool HandleSolveWorksheet()
		{
			if(!IsRegistrationValid())
			{
				return false;
			}
			if(!CheckAvailableFeatureTypes(this.FeatureType, IsOtherCompany))
			{
				return false;
			}

			bool result = false;
         try
         {
            Cursor.Current = Cursors.WaitCursor;
            // The solve runs on the editor model. Any exception skips the Messages-icon update and
            // lands in the catch below.
            ParabolicElementEditorModel.Solve();

				// This reads the element through FormModel's ElementEditorModel. An empty
				// CalculationMessages keeps the plain Message icon; any text switches the Messages
				// tab to Exclude.
				if ( ((FlowMasterFormModel)FormModel).ElementEditorModel.CurrentElement.CalculationMessages == "" ) tabPageExtMessages.ImageIndex = Images.ToolbarMenuImages.Message; else tabPageExtMessages.ImageIndex = Images.ToolbarMenuImages.Exclude;
				result = true;
         }
         catch(Exception e)
         {
				// Only on the Uniform Flow tab, index 0, do the four GVF input exceptions count as
				// success, because uniform results do not depend on those GVF inputs. On any other
				// tab every exception leaves result false. The exception class is matched by name,
				// so renaming one of those classes silently turns it into a failure.
				if ( tabControlExtWorksheet.SelectedIndex == 0 )
				{
					switch( e.GetType().Name )
					{
						case "InvalidDownstreamDepthException":
						case "InvalidUpstreamDepthException":
						case "InvalidLengthException":
						case "InvalidNumberOfStepsException":
							result = true;
							break;

						default:
						{
							result = false;
							break;
						}
					}
				}

				// An out-of-range argument is reported as non-convergence rather than with its own
				// message. For a tolerated GVF exception, the status text set here is overwritten
				// further down.
				if( e is ArgumentOutOfRangeException )
				{
					statusBarAdvPanelWorksheet.Text = "Model not converging.";
				}
				else
				{
					statusBarAdvPanelWorksheet.Text = e.Message;
				}
         }
			finally
			{
				// Restores the cursor whether or not the solve threw.
				Cursor.Current = Cursors.Default;
			}
			
			if (result)
			{
				// Example: a constructed depth of 1.0 with a solved depth of 1.2 shows the warning
				// text and the information icon. The method still returns true, so the rating
				// dialogs and profile view open anyway.
				if (ParabolicElementEditorModel.CurrentElement.ConstructedDepth < ParabolicElementEditorModel.CurrentElement.Depth)
				{
						statusBarAdvPanelWorksheet.Text = TextManager.Current[ "fmDepthShouldBeLessThanConstructedDepth" ];					    
                        statusBarAdvPanelWorksheet.Image = ((Icon)GraphicResourceManager.Current["information"]).ToBitmap();
				        // Re-bind again for internal properties to fill green box properly
                        RefreshBoundControls(null, null);
                        // Returns early, which skips the success text and the refresh at the end;
                        // the refresh just above covers that case.
                        return result;
				}
				else
				{
				    statusBarAdvPanelWorksheet.Image = ((Icon)GraphicResourceManager.Current["success"]).ToBitmap();
				    statusBarAdvPanelWorksheet.Text = "Calculation Successful.";
				}
			}
			else
			{
				// On failure only the icon changes; the status text stays whatever the catch block
				// set.
				statusBarAdvPanelWorksheet.Image = ((Icon)GraphicResourceManager.Current["error"]).ToBitmap();
			}
			// Re-bind again for internal properties to fill green box properly
			RefreshBoundControls(null, null);
			return result;
		}

		/// <summary>
		/// Fires when the friction-method field's value is set and applies the same roughness and
		/// visibility rule as InitializeBindings. Afterwards the event is passed to the base form's
		/// HandleValueSet.
		/// </summary>
		private void HandleFrictionMethodSet(object sender, EventArgs e)
		{
			if ( (SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachSwameeJain ||
				(SelectedFrictionMethod)fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachColebrookWhite )
			{
				fdcRoughness.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "RoughnessHeight" );
				fdcKinematicViscosity.Visible = true;
				fdcFrictionFactor.Visible = true;
				fdcReynoldsNumber.Visible = true;
			}
			else
			{
				fdcRoughness.FieldDefinition = ParabolicElementEditorModel.FieldDefinitionNamed( "RoughnessCoefficient" );
				fdcKinematicViscosity.Visible = false;
				fdcFrictionFactor.Visible = false;
				fdcReynoldsNumber.Visible = false;
			}
			this.HandleValueSet( sender, e );
		}


		private void tabControlExtWorksheet_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Every tab except Messages triggers a solve, and the result is ignored. The index is
			// looked up with IndexOf rather than fixed, so reordering the tabs keeps the rule.
			// Selecting the GVF tab at index 1 solves; selecting Messages at index 2 does not.
			if ( tabControlExtWorksheet.SelectedIndex != tabControlExtWorksheet.TabPages.IndexOf(tabPageExtMessages) ) this.HandleSolveWorksheet();
		}

		#endregion

		#region Private Properties

      /// <summary>
      /// Each access casts FormModel again, so it throws if the form model is not a
      /// ParabolicWorksheetEditorFormModel.
      /// </summary>
      private ParabolicWorksheetEditorFormModel ParabolicWorksheetFormModel
      {
         get { return (ParabolicWorksheetEditorFormModel)FormModel; }
      }

      /// <summary>
      /// The editor model behind all bindings, solves and dialogs on this form.
      /// </summary>
      private ParabolicElementEditorModel ParabolicElementEditorModel
		{
         get { return ParabolicWorksheetFormModel.ParabolicElementEditorModel; }
		}

		/// <summary>
		/// Twelve "label value unit" lines: four GVF inputs, a blank line, then eight results.
		/// There is no trailing newline, so CopyWorksheetData adds the separator after this block.
		/// </summary>
		private string GVFClipboardData
		{
			get
			{
				return 	fdcDownstreamDepth.FieldDefinition.FormLabel +" "+ fdcDownstreamDepth.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit(fdcDownstreamDepth.FieldDefinition) + NewLine +
					fdcUpstreamDepth.FieldDefinition.FormLabel +" "+ fdcUpstreamDepth.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit( fdcUpstreamDepth.FieldDefinition) + NewLine +
					fdcLength.FieldDefinition.FormLabel +" "+ fdcLength.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit( fdcLength.FieldDefinition) + NewLine +
					fdcNumberOfSteps.FieldDefinition.FormLabel +" "+ fdcNumberOfSteps.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit( fdcNumberOfSteps.FieldDefinition) + NewLine + NewLine +
					fdcProfileDescription.FieldDefinition.FormLabel +" "+ fdcProfileDescription.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit( fdcProfileDescription.FieldDefinition) + NewLine + 
					fdcProfileHeadloss.FieldDefinition.FormLabel +" "+ fdcProfileHeadloss.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit( fdcProfileHeadloss.FieldDefinition) + NewLine + 
					fdcDownstreamVelocity.FieldDefinition.FormLabel +" "+ fdcDownstreamVelocity.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit( fdcDownstreamVelocity.FieldDefinition) + NewLine + 
					fdcUpstreamVelocity.FieldDefinition.FormLabel +" "+ fdcUpstreamVelocity.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit( fdcUpstreamVelocity.FieldDefinition) + NewLine + 
					fdcGVFNormalDepth.FieldDefinition.FormLabel +" "+ fdcGVFNormalDepth.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit( fdcGVFNormalDepth.FieldDefinition) + NewLine + 
					fdcGVFCriticalDepth.FieldDefinition.FormLabel +" "+ fdcGVFCriticalDepth.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit( fdcGVFCriticalDepth.FieldDefinition) + NewLine + 
					fdcGVFChannelSlope.FieldDefinition.FormLabel +" "+ fdcGVFChannelSlope.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit( fdcGVFChannelSlope.FieldDefinition) + NewLine + 
					fdcGVFCriticalSlope.FieldDefinition.FormLabel +" "+ fdcGVFCriticalSlope.FieldDefinition.Value.ToString() +" "+ GetFieldDefinitionDisplayUnit( fdcGVFCriticalSlope.FieldDefinition);
			}

		}

		#endregion

      /// <summary>
      /// InitializeComponent attaches this to fdcDischarge's Load event; the body is empty, so
      /// loading that control runs no form-specific code.
      /// </summary>
      private void fdcDischarge_Load(object sender, EventArgs e)
      {
      }
	}
}
