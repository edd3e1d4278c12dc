/*
 * Shows a worksheet window for a grate inlet on a grade, with input fields on Gutter and Grate
 * tabs, computed results in a side panel, and a Messages tab holding notes and calculation
 * messages. Every field control is bound by name to a field definition of the element editor
 * model, which is reached by casting the form model. The class overrides WorksheetForm hooks for
 * visuals, bindings, events, refresh and solving. InitializeComponent has to build the controls
 * before the constructor sets icons on them. The rating table and rating curve dialogs open only
 * after a successful solve, and the options dialog re-solves when it closes.
 */
namespace Syrofen.FlowMaster.Forms
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.CompilerServices;

	using Syrofen.Framework;
	using Syrofen.Framework.Application;
	using Syrofen.Support.Support;
	using Syrofen.Framework.Adapting;
	using Syrofen.FlowMaster.Forms.Components;
	using Syrofen.FlowMaster.Application;
	using Syrofen.FlowMaster.Adapting;
	using Syrofen.FlowMaster.Images;
	using Syrofen.Framework.Windows.Forms;
	using Syrofen.Framework.Windows.Forms.Components;
	using Syrofen.Framework.Windows.Forms.Grid;
	using Syrofen.Domain;
	using Syrofen.Domain.LibraryObjects;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.FlowMaster.Adapting.Inlets;
	using Syrofen.FlowMaster.Forms.Drawing;
	using Syrofen.FlowMaster.Application.Inlets;
	using Syrofen.FlowMaster.Domain.Inlets;
	using Syrofen.FlowMaster.Adapting.Reporting;
	using Syrofen.FlowMaster.Domain.RatingElements;
	using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
	using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;


	/// <summary>
	/// Holds no solver logic of its own; every value it shows or copies is read from field
	/// definitions of the element editor model.
	/// </summary>
	public class GrateInletOnGradeWorksheetForm : WorksheetForm
	{
		/// <summary>
		/// Bordered results panel on the right of the Calculations tab, holding the thirteen
		/// computed-value controls.
		/// </summary>
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Gutter-tab inputs run from here through fdcRoadCrossSlope, plus fdcManningsCoefficient;
		/// InitializeBindings binds each one to the field definition of the same name.
		/// </summary>
		private FieldDefinitionControl fdcDischarge;
		private FieldDefinitionControl fdcSlope;
		private FieldDefinitionControl fdcGutterWidth;
		private FieldDefinitionControl fdcGutterCrossSlope;
		private FieldDefinitionControl fdcRoadCrossSlope;
		/// <summary>
		/// Computed result; this and the other result controls sit in panel1 and have TabStop off,
		/// so keyboard tabbing skips them.
		/// </summary>
		private FieldDefinitionControl fdcInterceptedFlow;
		private FieldDefinitionControl fdcBypassFlow;
		private FieldDefinitionControl fdcSpread;
		/// <summary>
		/// Grate-tab inputs run from here through fdcClogging, all placed in panel3.
		/// </summary>
		private FieldDefinitionControl fdcEfficiency;
		private FieldDefinitionControl fdcGrateWidth;
		private FieldDefinitionControl fdcGrateLength;
		/// <summary>
		/// Its value is turned into a display label by GetGrateTypeString when copied, and its
		/// combo box list is widened each time it drops down.
		/// </summary>
		private FieldDefinitionControl fdcGrateType;
		private FieldDefinitionControl fdcClogging;
		private FieldDefinitionControl fdcDepth;
		private FieldDefinitionControl fdcFlowArea;
		private FieldDefinitionControl fdcGutterDepression;
		private FieldDefinitionControl fdcTotalDepression;
		private FieldDefinitionControl fdcVelocity;
		private FieldDefinitionControl fdcSplashOverVelocity;
		private FieldDefinitionControl fdcFrontalFlowFactor;
		private FieldDefinitionControl fdcSideFlowFactor;
		private FieldDefinitionControl fdcGrateFlowRatio;
		private FieldDefinitionControl fdcActiveGrateLength;
		/// <summary>
		/// Sits on the Gutter tab but is bound to the field definition named RoughnessCoefficient,
		/// not one named after Manning.
		/// </summary>
		private FieldDefinitionControl fdcManningsCoefficient;
		/// <summary>
		/// Set once in the constructor by casting the model passed in.
		/// </summary>
		GrateInletOnGradeEditorFormModel m_GrateInletOnGradeWorksheetFormModel;
		/// <summary>
		/// Outer tabs, where index 0 is Calculations and index 1 is Messages; the selection handler
		/// depends on that order.
		/// </summary>
		private System.Windows.Forms.TabControl tabControlExtWorksheet;
		private System.Windows.Forms.TabPage tabPageExtCalculations;
		/// <summary>
		/// Its ImageIndex shows whether the last solve left calculation messages: 36 when the text
		/// was empty, 35 otherwise.
		/// </summary>
		private System.Windows.Forms.TabPage tabPageExtMessages;
		private WorksheetMessagesControl worksheetMessagesControl;
		/// <summary>
		/// Inner tabs that split the inputs into Gutter and Grate pages.
		/// </summary>
		private System.Windows.Forms.TabControl tabControlExtGrateInlet;
		private System.Windows.Forms.TabPage tabPageExtGutter;
		private System.Windows.Forms.TabPage tabPageExtGrate;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Chooses which quantity the worksheet solves for; its refresh is wrapped so that an
		/// exception there does not stop the other refreshes.
		/// </summary>
		private FieldDefinitionControl fdcSolveFor;
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
		/// <summary>
		/// The Click handler is attached to this button's inner label in InitializeEvents and
		/// detached in DisposeEvents.
		/// </summary>
		private Syrofen.FlowMaster.Forms.Components.CustomToolBarButton customToolBarButtonOptions;
		private System.Windows.Forms.Panel panel3;
		/// <summary>
		/// Designer container that stays null unless components are added to it, which is why
		/// Dispose checks it first.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Constructors

		/// <summary>
		/// Casting amodel throws InvalidCastException for any other model type. InitializeComponent
		/// runs first because InitializeIcons sets properties on the tab control and the messages
		/// page that it creates.
		/// </summary>
		public GrateInletOnGradeWorksheetForm(SyrofenFormModel amodel,
											  int aIdentifier,
											  ITreeNodeModel nodeModel) : base(amodel, aIdentifier, nodeModel)
		{
			InitializeComponent();

			InitializeHelp(amodel.HelpFile);
			helpProviderSyrofenForm.SetHelpKeyword(this, "25085");
			m_GrateInletOnGradeWorksheetFormModel = (GrateInletOnGradeEditorFormModel) amodel;
			// Reads through the GrateInletOnGradeElementEditorModel property, which casts
			// FormModel, so FormModel must already hold a GrateInletOnGradeEditorFormModel here.
			m_ElementID = GrateInletOnGradeElementEditorModel.ElementId;
			InitializeIcons();
			FeatureType = OtherCompanyNameFeatureType.Inlets;
		}

		#endregion


		#region Methods

		/// <summary>
		/// Puts a plain-text summary on the clipboard, one line per field built as label, value and
		/// unit joined by single spaces. For example, a field labelled Discharge with value 2.5 and
		/// unit cfs gives "Discharge 2.5 cfs". Values come from Value.ToString(), so a null Value
		/// throws NullReferenceException before anything is copied.
		/// </summary>
		public override void CopyWorksheetData()
		{
			string aDischarge = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition); //$NON-NLS-1$
			string aSlope =  fdcSlope.FieldDefinition.FormLabel + " " + fdcSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSlope.FieldDefinition); //$NON-NLS-1$
			string aGutterWidth = fdcGutterWidth.FieldDefinition.FormLabel + " " + fdcGutterWidth.FieldDefinition.Value.ToString()	+ " " + GetFieldDefinitionDisplayUnit(fdcGutterWidth.FieldDefinition); //$NON-NLS-1$
			string aGutterCrossSlope = fdcGutterCrossSlope.FieldDefinition.FormLabel + " " + fdcGutterCrossSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGutterCrossSlope.FieldDefinition); //$NON-NLS-1$
			string aRoadCrossSlope = fdcRoadCrossSlope.FieldDefinition.FormLabel + " " + fdcRoadCrossSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcRoadCrossSlope.FieldDefinition); //$NON-NLS-1$
			string aManningsCoefficient = fdcManningsCoefficient.FieldDefinition.FormLabel + " " + fdcManningsCoefficient.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcManningsCoefficient.FieldDefinition); //$NON-NLS-1$
			string aEfficiency = fdcEfficiency.FieldDefinition.FormLabel + " " + fdcEfficiency.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcEfficiency.FieldDefinition); //$NON-NLS-1$
			string aGrateWidth = fdcGrateWidth.FieldDefinition.FormLabel + " " + fdcGrateWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGrateWidth.FieldDefinition); //$NON-NLS-1$
			string aGrateLength = fdcGrateLength.FieldDefinition.FormLabel + " " + fdcGrateLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGrateLength.FieldDefinition); //$NON-NLS-1$
			// Grate type text goes through GetGrateTypeString, so "2" is written as "Curved Vane";
			// a value outside "0" to "6" gives an empty label and two spaces between label and
			// unit.
			string aGrateType = fdcGrateType.FieldDefinition.FormLabel + " " + GetGrateTypeString(fdcGrateType.FieldDefinition.Value.ToString()) + " " + GetFieldDefinitionDisplayUnit(fdcGrateType.FieldDefinition); //$NON-NLS-1$
			string aClogging = fdcClogging.FieldDefinition.FormLabel + " " + fdcClogging.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcClogging.FieldDefinition); //$NON-NLS-1$
			string aInterceptedFlow = fdcInterceptedFlow.FieldDefinition.FormLabel + " " + fdcInterceptedFlow.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcInterceptedFlow.FieldDefinition); //$NON-NLS-1$
			string aBypassFlow = fdcBypassFlow.FieldDefinition.FormLabel + " " + fdcBypassFlow.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcBypassFlow.FieldDefinition); //$NON-NLS-1$
			string aSpread = fdcSpread.FieldDefinition.FormLabel + " " + fdcSpread.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSpread.FieldDefinition); //$NON-NLS-1$
			string aDepth = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDepth.FieldDefinition); //$NON-NLS-1$
			string aFlowArea = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition); //$NON-NLS-1$
			string aGutterDepression = fdcGutterDepression.FieldDefinition.FormLabel + " " + fdcGutterDepression.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGutterDepression.FieldDefinition); //$NON-NLS-1$
			string aTotalDepression = fdcTotalDepression.FieldDefinition.FormLabel + " " + fdcTotalDepression.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcTotalDepression.FieldDefinition); //$NON-NLS-1$
			string aVelocity = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition); //$NON-NLS-1$
			string aSplashOverVelocity = fdcSplashOverVelocity.FieldDefinition.FormLabel + " " + fdcSplashOverVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSplashOverVelocity.FieldDefinition); //$NON-NLS-1$
			string aFrontalFlowFactor = fdcFrontalFlowFactor.FieldDefinition.FormLabel + " " + fdcFrontalFlowFactor.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFrontalFlowFactor.FieldDefinition); //$NON-NLS-1$
			string aSideFlowFactor = fdcSideFlowFactor.FieldDefinition.FormLabel + " " + fdcSideFlowFactor.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSideFlowFactor.FieldDefinition); //$NON-NLS-1$
			string aGrateFlowRatio = fdcGrateFlowRatio.FieldDefinition.FormLabel + " " + fdcGrateFlowRatio.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGrateFlowRatio.FieldDefinition); //$NON-NLS-1$
			string aActiveGrateLength = fdcActiveGrateLength.FieldDefinition.FormLabel + " " + fdcActiveGrateLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcActiveGrateLength.FieldDefinition); //$NON-NLS-1$
			// Message and note lines carry only label and value, with no unit part.
			string aMessages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString(); //$NON-NLS-1$
			string aNotes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString(); //$NON-NLS-1$
			
			// Doubled NewLine values leave blank lines that split the text into four groups:
			// gutter inputs, grate inputs, results, then messages and notes.
			Clipboard.SetDataObject(aDischarge + NewLine +
									aSlope + NewLine +
									aGutterWidth + NewLine +
									aGutterCrossSlope + NewLine +
									aRoadCrossSlope + NewLine +
									aManningsCoefficient  + NewLine + NewLine +
									aEfficiency + NewLine +
									aGrateWidth + NewLine +
									aGrateLength + NewLine +
									aGrateType + NewLine +
									aClogging + NewLine + NewLine +
									aInterceptedFlow + NewLine +
									aBypassFlow + NewLine +
									aSpread + NewLine +
									aDepth + NewLine +
									aFlowArea + NewLine +
									aGutterDepression + NewLine +
									aTotalDepression + NewLine +
									aVelocity + NewLine +
									aSplashOverVelocity + NewLine +
									aFrontalFlowFactor + NewLine +
									aSideFlowFactor + NewLine +
									aGrateFlowRatio + NewLine +
									aActiveGrateLength + NewLine + NewLine +
									aMessages + NewLine +
									aNotes);
		}

		/// <summary>
		/// Returns without opening anything if the solve reports failure. The dialog gets a fresh
		/// element editor model rather than the current one; only the position and the current
		/// element's rating table setup collection are carried over into it.
		/// </summary>
		public override void OpenRatingTableSetupForm()
		{
			if (HandleSolveWorksheet())
			{
				// The twelve current input values (gutter inputs, grate inputs, then the grate
				// flow option) are handed to the setup form as the worksheet inputs.
				ArrayList aWorksheetInputFieldIDs = new ArrayList();
				
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.Discharge);
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.Slope );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.GutterWidth );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.GutterCrossSlope );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.RoadCrossSlope );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.RoughnessCoefficient );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.Efficiency );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.GrateWidth );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.GrateLength );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.GrateType );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.Clogging );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.GrateFlowOption );
											
				GrateInletOnGradeElementEditorModel aGrateInletOnGradeElementEditorModel = ( GrateInletOnGradeElementEditorModel ) GrateInletOnGradeElementEditorModel.NewElementEditorModel();

				// Built from the current model's selectable field IDs and solve-for choice, with
				// the new model as its last argument; it has to be assigned before its setup
				// editor model is read below.
				aGrateInletOnGradeElementEditorModel.RatingTableElementEditorModel = new GrateInletOnGradeRatingTableElementEditorModel( GrateInletOnGradeElementEditorModel.GetRatingElementSelectableFieldIDs(),
																																		"GrateInletOnGradeRatingTableElementEditorModel",
																																		0,
																																		GrateInletOnGradeElementEditorModel.CurrentElement.WorksheetSolveFor,
																																		aGrateInletOnGradeElementEditorModel );
			
				aGrateInletOnGradeElementEditorModel.Position = GrateInletOnGradeElementEditorModel.Position;

				aGrateInletOnGradeElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements( GrateInletOnGradeElementEditorModel.CurrentElement.RatingTableSetupCollection );

				RatingTableSetupForm aRatingTableSetupForm = new RatingTableSetupForm( m_formModel.NewFlowMasterFormModel(), 
																					   aGrateInletOnGradeElementEditorModel, 
																					   aWorksheetInputFieldIDs, MdiParent, 
																					   ProjectExplorerTreeNodeModel);

				// Shown modally with this form as owner, so the worksheet waits until the dialog
				// closes.
				aRatingTableSetupForm.ShowDialog(this );
			}
		}

		/// <summary>
		/// Follows the rating table path, except that it builds a rating curve editor model from
		/// worksheet constants and from the new model's own curve manager, presentation manager,
		/// event channel and undo manager.
		/// </summary>
		public override void OpenRatingCurveSetupForm()
		{
			// set up rating curve's worksheet constants
			if (HandleSolveWorksheet())
			{
				// The constants list holds the solve-for choice as an int, then the fixed value
				// 35, in that order.
				ArrayList aWorksheetConstants = new ArrayList();		
				aWorksheetConstants.Add( ( int ) GrateInletOnGradeElementEditorModel.CurrentElement.WorksheetSolveFor );
				aWorksheetConstants.Add( 35 );
				
				ArrayList aWorksheetInputFieldIDs = new ArrayList();
				
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.Discharge);
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.Slope );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.GutterWidth );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.GutterCrossSlope );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.RoadCrossSlope );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.RoughnessCoefficient );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.Efficiency );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.GrateWidth );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.GrateLength );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.GrateType );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.Clogging );
				aWorksheetInputFieldIDs.Add( GrateInletOnGradeElementEditorModel.CurrentElement.GrateFlowOption );

				GrateInletOnGradeElementEditorModel aGrateInletOnGradeElementEditorModel = ( GrateInletOnGradeElementEditorModel ) GrateInletOnGradeElementEditorModel.NewElementEditorModel();
				
				// Assigned first because the curve editor model constructor below reads the
				// manager back through this property of the new model.
				aGrateInletOnGradeElementEditorModel.GrateInletOnGradeRatingCurveElementManager = new RatingCurveElementManager();
				
				aGrateInletOnGradeElementEditorModel.RatingCurveEditorModel = new GrateInletOnGradeRatingCurveElementEditorModel( aGrateInletOnGradeElementEditorModel,
																																 aWorksheetConstants,
																																 aGrateInletOnGradeElementEditorModel.GetRatingElementSelectableFieldIDs(),
																																 "GrateInletOnGradeRatingCurveElementEditorModel",
																																 0,
																																 aGrateInletOnGradeElementEditorModel.GrateInletOnGradeRatingCurveElementManager,
																																 aGrateInletOnGradeElementEditorModel.NumericPresentationManager,
																																 aGrateInletOnGradeElementEditorModel.EventChannel,
																																 aGrateInletOnGradeElementEditorModel.UndoManager,
																																 GrateInletOnGradeElementEditorModel.CurrentElement.WorksheetSolveFor,
																																 GrateInletOnGradeElementEditorModel.CurrentElement.SelectedFrictionMethod );
				
				aGrateInletOnGradeElementEditorModel.Position = GrateInletOnGradeElementEditorModel.Position;
				
				// The current element's curve setup collection is assigned into the new model, so
				// the dialog starts from the stored setup.
				aGrateInletOnGradeElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements( GrateInletOnGradeElementEditorModel.CurrentElement.RatingCurveSetupCollection );
				
				RatingCurveSetupForm aRatingCurveSetupFormForm = new RatingCurveSetupForm( m_formModel.NewFlowMasterFormModel(),
																						   aGrateInletOnGradeElementEditorModel,
																						   aWorksheetInputFieldIDs,
																						   MdiParent,
																						   ProjectExplorerTreeNodeModel);

				aRatingCurveSetupFormForm.ShowDialog(this );
			}		
		}

		#endregion


		#region Properties

		/// <summary>
		/// Returned to the base form as the detailed report editor model type for this worksheet.
		/// </summary>
		protected override Type DetailedReportEditorModelType
		{
			get{ return typeof(GrateInletOnGradeDetailedReportEditorModel);}
		}

		/// <summary>
		/// Returned to the base form as the cross-section type drawn for this worksheet.
		/// </summary>
		protected override Type CrossSectionType
		{
			get{ return typeof(GrateInletOnGradeCrossSection);}	
		}

		/// <summary>
		/// Casts FormModel on every read, throwing InvalidCastException if the form model is of
		/// another type.
		/// </summary>
		private GrateInletOnGradeEditorFormModel GrateInletOnGradeEditorFormModel
		{
			get { return (GrateInletOnGradeEditorFormModel) FormModel; }
		}

		/// <summary>
		/// Every read goes through the cast above, so it follows whatever FormModel currently
		/// holds.
		/// </summary>
		private GrateInletOnGradeElementEditorModel GrateInletOnGradeElementEditorModel
		{
			get { return GrateInletOnGradeEditorFormModel.GrateInletOnGradeElementEditorModel; }
		}
		
		#endregion


		#region Overridable methods
	

		/// <summary>
		/// The options button gets its text, tooltip and image (an icon resource converted to a
		/// bitmap) before its LazyInitializeVisually call, and the base runs last.
		/// </summary>
		protected override void InitializeVisually()
		{
			solveButtonControl.LazyInitializeVisually();

			customToolBarButtonOptions.ButtonText = TextManager.Current["options"]; 
			customToolBarButtonOptions.ButtonImage = (( System.Drawing.Icon) GraphicResourceManager.Current["options"]).ToBitmap();
			customToolBarButtonOptions.ToolTipText = TextManager.Current["options"];
			customToolBarButtonOptions.LazyInitializeVisually();
			
			base.InitializeVisually();
		}


		/// <summary>
		/// DoEvents lets pending messages be processed before the wait cursor is set, and the
		/// cursor returns to default once the main bindings are made. Each name passed to
		/// FieldDefinitionNamed must match a field definition of the element editor model, and the
		/// result is cast to IBindingFieldDefinition.
		/// </summary>
		protected override void InitializeBindings()
		{
			Application.DoEvents();	// for the hourglass cursor to be displayed	
			Cursor.Current = Cursors.WaitCursor;
			fdcSolveFor.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
			fdcDischarge.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("Discharge");
			fdcSlope.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("Slope");
			fdcGutterWidth.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("GutterWidth");
			fdcGutterCrossSlope.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("GutterCrossSlope");
			fdcRoadCrossSlope.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("RoadCrossSlope");
			fdcManningsCoefficient.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
			fdcEfficiency.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("Efficiency");
			fdcGrateWidth.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("GrateWidth");
			fdcGrateLength.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("GrateLength");
			fdcGrateType.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("GrateType");
			fdcClogging.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("Clogging");
			fdcInterceptedFlow.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("InterceptedFlow");
			fdcBypassFlow.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("BypassFlow");
			fdcSpread.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("Spread");
			fdcDepth.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth");
			fdcFlowArea.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("FlowArea");
			fdcGutterDepression.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("GutterDepression");
			fdcTotalDepression.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("TotalDepression");
			fdcVelocity.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("Velocity");
			fdcSplashOverVelocity.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("SplashOverVelocity");
			fdcFrontalFlowFactor.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("FrontalFlowFactor");
			fdcSideFlowFactor.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("SideFlowFactor");
			fdcGrateFlowRatio.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("GrateFlowRatio");
			fdcActiveGrateLength.FieldDefinition=(IBindingFieldDefinition) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("ActiveGrateLength");
			Cursor.Current = Cursors.Default;
			
			// Notes and messages are bound after the cursor is reset; copying and refreshing read
			// these same two controls.
			worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = ( IBindingFieldDefinition ) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed( "Notes" );
			worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = ( IBindingFieldDefinition ) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed( "Messages" );
			  
				//size the control
			((ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;
		}


		/// <summary>
		/// Redraws every bound control from its field definition, including the notes and messages
		/// controls. Only the solve-for and grate-type refreshes are wrapped in try/catch, so an
		/// exception there is swallowed and the rest still run. An exception from any other control
		/// ends the method.
		/// </summary>
		protected override void RefreshBoundControls(Object aoSender, EventArgs aea)
		{	
			try{fdcSolveFor.RefreshControls();}catch{}  // readonly
			fdcDischarge.RefreshControls();
			fdcSlope.RefreshControls();
			fdcGutterWidth.RefreshControls();
			fdcGutterCrossSlope.RefreshControls();
			fdcRoadCrossSlope.RefreshControls();
			fdcManningsCoefficient.RefreshControls();
			fdcEfficiency.RefreshControls();
			fdcGrateWidth.RefreshControls();
			fdcGrateLength.RefreshControls();
			try{fdcGrateType.RefreshControls();}catch{}  // readonly
			fdcClogging.RefreshControls();
			fdcInterceptedFlow.RefreshControls();
			fdcBypassFlow.RefreshControls();
			fdcSpread.RefreshControls();
			fdcDepth.RefreshControls();
			fdcFlowArea.RefreshControls();
			fdcGutterDepression.RefreshControls();
			fdcTotalDepression.RefreshControls();
			fdcVelocity.RefreshControls();
			fdcSplashOverVelocity.RefreshControls();
			fdcFrontalFlowFactor.RefreshControls();
			fdcSideFlowFactor.RefreshControls();
			fdcGrateFlowRatio.RefreshControls();
			fdcActiveGrateLength.RefreshControls();
			
			worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
		}


		/// <summary>
		/// The grate-type field must present a ComboBox as its active input control, or the cast
		/// throws InvalidCastException; both handlers are attached before the base events.
		/// </summary>
		protected override void InitializeEvents()
		{
			ComboBox cb = (ComboBox)fdcGrateType.ActiveInputControl;
			cb.DropDown += new EventHandler(cbGrateType_DropDown);

			customToolBarButtonOptions.label.Click += new EventHandler(customToolBarButtonOptions_Click);
                     
			base.InitializeEvents();
		}


		/// <summary>
		/// Removing with a new delegate works because delegates for the same method and target
		/// compare equal.
		/// </summary>
		protected override void DisposeEvents()
		{
			customToolBarButtonOptions.label.Click -= new EventHandler(customToolBarButtonOptions_Click);
			
			base.DisposeEvents();
		}


		/// <summary>
		/// components is disposed only on the managed path (disposing true), while base disposal
		/// runs in both cases.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
		/// Runs the base solve, then updates the messages tab icon whether or not that solve
		/// succeeded, and returns the base result unchanged. The comparison is with the empty
		/// string, so null CalculationMessages also picks index 35.
		/// </summary>
		protected override Boolean HandleSolveWorksheet()
		{
			Boolean solved = base.HandleSolveWorksheet();

			if (((FlowMasterFormModel) FormModel).ElementEditorModel.CurrentElement.CalculationMessages == "")//$NON-NLS-1$
				tabPageExtMessages.ImageIndex = 36;
			else
				tabPageExtMessages.ImageIndex = 35;			

			
			return solved;
		}
		
		#endregion


		#region event handlers and associated methods
		
		/// <summary>
		/// Index 36 is the image HandleSolveWorksheet uses when there are no calculation messages,
		/// so a new worksheet opens in that state. The ImageList is assigned first, because an
		/// ImageIndex selects an image from the tab control's ImageList.
		/// </summary>
		private void InitializeIcons()
		{
			Icon = (System.Drawing.Icon) GraphicResourceManager.Current["worksheetinlet"];

			tabControlExtWorksheet.ImageList = ToolbarMenuImages.Images;
			
			tabPageExtMessages.ImageIndex = 36;
		}


		/// <summary>
		/// Sets the list width to 165 pixels each time the list opens; the combo box's own width is
		/// not changed.
		/// </summary>
		private void cbGrateType_DropDown(object sender, EventArgs e)
		{
			ComboBox cb = (ComboBox)fdcGrateType.ActiveInputControl;
			cb.DropDownWidth=165;
		}
        
        
		/// <summary>
		/// Opens the options dialog modally with the GrateFlowOption field definition and null as
		/// its second argument. It then re-solves whatever the dialog returned, so the results
		/// reflect any change made there.
		/// </summary>
		private void LaunchOptionsDlg()
		{
			CombinationInletOptionsForm combinationInletOptionsForm = new CombinationInletOptionsForm( FormModel,
																									   null,
																									   ( DomainFieldDefinition ) GrateInletOnGradeElementEditorModel.FieldDefinitionNamed ( "GrateFlowOption" ) );
			
			combinationInletOptionsForm.ShowDialog( this );
											
			HandleSolveWorksheet();			
		}
		

		/// <summary>
		/// Maps the text "0" through "6" to a display label, for example "3" gives "45° Tilt Bar".
		/// Any other text, including null, returns the empty string.
		/// </summary>
		private string GetGrateTypeString( string aGrateTypeEnum )
		{
			switch(aGrateTypeEnum)
			{
				case "0" : return "P-50 mm (P-1-7/8\")"; //$NON-NLS-1$
				case "1" : return "P-30 mm (P-1-7/8\")"; //$NON-NLS-1$
				case "2" : return "Curved Vane"; //$NON-NLS-1$
				case "3" : return "45° Tilt Bar"; //$NON-NLS-1$
				case "4" : return "30° Tilt Bar"; //$NON-NLS-1$
				case "5" : return "P-50 mm x 100 mm (P-1-7/8\"-4\")"; //$NON-NLS-1$
				case "6" : return "Reticuline"; //$NON-NLS-1$
				default : return ""; //$NON-NLS-1$
			}
		}


		/// <summary>
		/// Index 1 is the Messages tab, so selecting it does not re-solve, while selecting
		/// Calculations does.
		/// </summary>
		private void tabControlExtWorksheet_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (tabControlExtWorksheet.SelectedIndex != 1)
				HandleSolveWorksheet();
		}

		/// <summary>
		/// Reached from the button's inner label, which InitializeEvents wires to this handler.
		/// </summary>
		private void customToolBarButtonOptions_Click(object sender, EventArgs e)
		{
			LaunchOptionsDlg();
		}

		# endregion
		 

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout: inputs go in panel2 on the Gutter tab and in panel3 on the Grate tab,
		/// with results in panel1 beside them, all inside the Calculations page; the messages
		/// control sits on the Messages page. Every field control starts with a null
		/// FieldDefinition until InitializeBindings binds it, and the status bar is moved to child
		/// index 0 after the tab control.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.fdcActiveGrateLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGrateFlowRatio = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSideFlowFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcFrontalFlowFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSplashOverVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcTotalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGutterDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcInterceptedFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcBypassFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSpread = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcManningsCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcRoadCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGutterCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGutterWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcClogging = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGrateType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGrateLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGrateWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcEfficiency = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
			this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
			this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
			this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabControlExtGrateInlet = new System.Windows.Forms.TabControl();
			this.tabPageExtGutter = new System.Windows.Forms.TabPage();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tabPageExtGrate = new System.Windows.Forms.TabPage();
			this.panel3 = new System.Windows.Forms.Panel();
			this.tabPageExtMessages = new System.Windows.Forms.TabPage();
			this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
			this.customToolBarButtonOptions = new Syrofen.FlowMaster.Forms.Components.CustomToolBarButton();
			this.statusBarAdvWorksheet.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tabControlExtWorksheet.SuspendLayout();
			this.tabPageExtCalculations.SuspendLayout();
			this.tabControlExtGrateInlet.SuspendLayout();
			this.tabPageExtGutter.SuspendLayout();
			this.panel2.SuspendLayout();
			this.tabPageExtGrate.SuspendLayout();
			this.panel3.SuspendLayout();
			this.tabPageExtMessages.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBarAdvWorksheet
			// 
			this.statusBarAdvWorksheet.DockPadding.All = 3;
			this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 462);
			this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
			this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
			this.statusBarAdvWorksheet.Size = new System.Drawing.Size(722, 22);
			// 
			// statusBarAdvPanelWorksheet
			// 
			this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.fdcActiveGrateLength);
			this.panel1.Controls.Add(this.fdcGrateFlowRatio);
			this.panel1.Controls.Add(this.fdcSideFlowFactor);
			this.panel1.Controls.Add(this.fdcFrontalFlowFactor);
			this.panel1.Controls.Add(this.fdcSplashOverVelocity);
			this.panel1.Controls.Add(this.fdcVelocity);
			this.panel1.Controls.Add(this.fdcTotalDepression);
			this.panel1.Controls.Add(this.fdcGutterDepression);
			this.panel1.Controls.Add(this.fdcFlowArea);
			this.panel1.Controls.Add(this.fdcDepth);
			this.panel1.Controls.Add(this.fdcInterceptedFlow);
			this.panel1.Controls.Add(this.fdcBypassFlow);
			this.panel1.Controls.Add(this.fdcSpread);
			this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panel1.Location = new System.Drawing.Point(352, 62);
			this.panel1.Name = "panel1";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
			this.panel1.Size = new System.Drawing.Size(360, 331);
			this.panel1.TabIndex = 3;
			// 
			// fdcActiveGrateLength
			// 
			this.fdcActiveGrateLength.FieldDefinition = null;
			this.fdcActiveGrateLength.FieldDefinitionName = null;
			this.fdcActiveGrateLength.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcActiveGrateLength.HighReadOnlyColor = false;
			this.fdcActiveGrateLength.InputBackColor = System.Drawing.Color.Empty;
			this.fdcActiveGrateLength.Location = new System.Drawing.Point(8, 296);
			this.fdcActiveGrateLength.Name = "fdcActiveGrateLength";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcActiveGrateLength, false);
			this.fdcActiveGrateLength.Size = new System.Drawing.Size(376, 22);
			this.fdcActiveGrateLength.StandardCheckBox = false;
			this.fdcActiveGrateLength.TabIndex = 12;
			this.fdcActiveGrateLength.TabStop = false;
			this.fdcActiveGrateLength.UnitsContextMenu = true;
			// 
			// fdcGrateFlowRatio
			// 
			this.fdcGrateFlowRatio.FieldDefinition = null;
			this.fdcGrateFlowRatio.FieldDefinitionName = null;
			this.fdcGrateFlowRatio.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcGrateFlowRatio.HighReadOnlyColor = false;
			this.fdcGrateFlowRatio.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGrateFlowRatio.Location = new System.Drawing.Point(8, 272);
			this.fdcGrateFlowRatio.Name = "fdcGrateFlowRatio";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateFlowRatio, false);
			this.fdcGrateFlowRatio.Size = new System.Drawing.Size(376, 22);
			this.fdcGrateFlowRatio.StandardCheckBox = false;
			this.fdcGrateFlowRatio.TabIndex = 11;
			this.fdcGrateFlowRatio.TabStop = false;
			this.fdcGrateFlowRatio.UnitsContextMenu = true;
			// 
			// fdcSideFlowFactor
			// 
			this.fdcSideFlowFactor.FieldDefinition = null;
			this.fdcSideFlowFactor.FieldDefinitionName = null;
			this.fdcSideFlowFactor.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcSideFlowFactor.HighReadOnlyColor = false;
			this.fdcSideFlowFactor.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSideFlowFactor.Location = new System.Drawing.Point(8, 248);
			this.fdcSideFlowFactor.Name = "fdcSideFlowFactor";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcSideFlowFactor, false);
			this.fdcSideFlowFactor.Size = new System.Drawing.Size(376, 22);
			this.fdcSideFlowFactor.StandardCheckBox = false;
			this.fdcSideFlowFactor.TabIndex = 10;
			this.fdcSideFlowFactor.TabStop = false;
			this.fdcSideFlowFactor.UnitsContextMenu = true;
			// 
			// fdcFrontalFlowFactor
			// 
			this.fdcFrontalFlowFactor.FieldDefinition = null;
			this.fdcFrontalFlowFactor.FieldDefinitionName = null;
			this.fdcFrontalFlowFactor.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcFrontalFlowFactor.HighReadOnlyColor = false;
			this.fdcFrontalFlowFactor.InputBackColor = System.Drawing.Color.Empty;
			this.fdcFrontalFlowFactor.Location = new System.Drawing.Point(8, 224);
			this.fdcFrontalFlowFactor.Name = "fdcFrontalFlowFactor";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcFrontalFlowFactor, false);
			this.fdcFrontalFlowFactor.Size = new System.Drawing.Size(376, 22);
			this.fdcFrontalFlowFactor.StandardCheckBox = false;
			this.fdcFrontalFlowFactor.TabIndex = 9;
			this.fdcFrontalFlowFactor.TabStop = false;
			this.fdcFrontalFlowFactor.UnitsContextMenu = true;
			// 
			// fdcSplashOverVelocity
			// 
			this.fdcSplashOverVelocity.FieldDefinition = null;
			this.fdcSplashOverVelocity.FieldDefinitionName = null;
			this.fdcSplashOverVelocity.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcSplashOverVelocity.HighReadOnlyColor = false;
			this.fdcSplashOverVelocity.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSplashOverVelocity.Location = new System.Drawing.Point(8, 200);
			this.fdcSplashOverVelocity.Name = "fdcSplashOverVelocity";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcSplashOverVelocity, false);
			this.fdcSplashOverVelocity.Size = new System.Drawing.Size(376, 22);
			this.fdcSplashOverVelocity.StandardCheckBox = false;
			this.fdcSplashOverVelocity.TabIndex = 8;
			this.fdcSplashOverVelocity.TabStop = false;
			this.fdcSplashOverVelocity.UnitsContextMenu = true;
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
			this.fdcVelocity.TabIndex = 7;
			this.fdcVelocity.TabStop = false;
			this.fdcVelocity.UnitsContextMenu = true;
			// 
			// fdcTotalDepression
			// 
			this.fdcTotalDepression.FieldDefinition = null;
			this.fdcTotalDepression.FieldDefinitionName = null;
			this.fdcTotalDepression.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcTotalDepression.HighReadOnlyColor = false;
			this.fdcTotalDepression.InputBackColor = System.Drawing.Color.Empty;
			this.fdcTotalDepression.Location = new System.Drawing.Point(8, 152);
			this.fdcTotalDepression.Name = "fdcTotalDepression";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcTotalDepression, false);
			this.fdcTotalDepression.Size = new System.Drawing.Size(376, 22);
			this.fdcTotalDepression.StandardCheckBox = false;
			this.fdcTotalDepression.TabIndex = 6;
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
			this.fdcGutterDepression.Location = new System.Drawing.Point(8, 128);
			this.fdcGutterDepression.Name = "fdcGutterDepression";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGutterDepression, false);
			this.fdcGutterDepression.Size = new System.Drawing.Size(376, 22);
			this.fdcGutterDepression.StandardCheckBox = false;
			this.fdcGutterDepression.TabIndex = 5;
			this.fdcGutterDepression.TabStop = false;
			this.fdcGutterDepression.UnitsContextMenu = true;
			// 
			// fdcFlowArea
			// 
			this.fdcFlowArea.FieldDefinition = null;
			this.fdcFlowArea.FieldDefinitionName = null;
			this.fdcFlowArea.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcFlowArea.HighReadOnlyColor = false;
			this.fdcFlowArea.InputBackColor = System.Drawing.Color.Empty;
			this.fdcFlowArea.Location = new System.Drawing.Point(8, 104);
			this.fdcFlowArea.Name = "fdcFlowArea";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowArea, false);
			this.fdcFlowArea.Size = new System.Drawing.Size(376, 22);
			this.fdcFlowArea.StandardCheckBox = false;
			this.fdcFlowArea.TabIndex = 4;
			this.fdcFlowArea.TabStop = false;
			this.fdcFlowArea.UnitsContextMenu = true;
			// 
			// fdcDepth
			// 
			this.fdcDepth.FieldDefinition = null;
			this.fdcDepth.FieldDefinitionName = null;
			this.fdcDepth.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcDepth.HighReadOnlyColor = false;
			this.fdcDepth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDepth.Location = new System.Drawing.Point(8, 80);
			this.fdcDepth.Name = "fdcDepth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcDepth, false);
			this.fdcDepth.Size = new System.Drawing.Size(376, 22);
			this.fdcDepth.StandardCheckBox = false;
			this.fdcDepth.TabIndex = 3;
			this.fdcDepth.TabStop = false;
			this.fdcDepth.UnitsContextMenu = true;
			// 
			// fdcInterceptedFlow
			// 
			this.fdcInterceptedFlow.FieldDefinition = null;
			this.fdcInterceptedFlow.FieldDefinitionName = null;
			this.fdcInterceptedFlow.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcInterceptedFlow.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcInterceptedFlow.HighReadOnlyColor = false;
			this.fdcInterceptedFlow.InputBackColor = System.Drawing.Color.Empty;
			this.fdcInterceptedFlow.Location = new System.Drawing.Point(8, 8);
			this.fdcInterceptedFlow.Name = "fdcInterceptedFlow";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcInterceptedFlow, false);
			this.fdcInterceptedFlow.Size = new System.Drawing.Size(376, 22);
			this.fdcInterceptedFlow.StandardCheckBox = false;
			this.fdcInterceptedFlow.TabIndex = 0;
			this.fdcInterceptedFlow.TabStop = false;
			this.fdcInterceptedFlow.UnitsContextMenu = true;
			// 
			// fdcBypassFlow
			// 
			this.fdcBypassFlow.FieldDefinition = null;
			this.fdcBypassFlow.FieldDefinitionName = null;
			this.fdcBypassFlow.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcBypassFlow.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcBypassFlow.HighReadOnlyColor = false;
			this.fdcBypassFlow.InputBackColor = System.Drawing.Color.Empty;
			this.fdcBypassFlow.Location = new System.Drawing.Point(8, 32);
			this.fdcBypassFlow.Name = "fdcBypassFlow";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcBypassFlow, false);
			this.fdcBypassFlow.Size = new System.Drawing.Size(376, 22);
			this.fdcBypassFlow.StandardCheckBox = false;
			this.fdcBypassFlow.TabIndex = 1;
			this.fdcBypassFlow.TabStop = false;
			this.fdcBypassFlow.UnitsContextMenu = true;
			// 
			// fdcSpread
			// 
			this.fdcSpread.FieldDefinition = null;
			this.fdcSpread.FieldDefinitionName = null;
			this.fdcSpread.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcSpread.HighReadOnlyColor = false;
			this.fdcSpread.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSpread.Location = new System.Drawing.Point(8, 56);
			this.fdcSpread.Name = "fdcSpread";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcSpread, false);
			this.fdcSpread.Size = new System.Drawing.Size(376, 22);
			this.fdcSpread.StandardCheckBox = false;
			this.fdcSpread.TabIndex = 2;
			this.fdcSpread.TabStop = false;
			this.fdcSpread.UnitsContextMenu = true;
			// 
			// fdcManningsCoefficient
			// 
			this.fdcManningsCoefficient.FieldDefinition = null;
			this.fdcManningsCoefficient.FieldDefinitionName = null;
			this.fdcManningsCoefficient.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcManningsCoefficient.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcManningsCoefficient.HighReadOnlyColor = false;
			this.fdcManningsCoefficient.InputBackColor = System.Drawing.Color.Empty;
			this.fdcManningsCoefficient.Location = new System.Drawing.Point(8, 128);
			this.fdcManningsCoefficient.Name = "fdcManningsCoefficient";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcManningsCoefficient, false);
			this.fdcManningsCoefficient.Size = new System.Drawing.Size(344, 22);
			this.fdcManningsCoefficient.StandardCheckBox = false;
			this.fdcManningsCoefficient.TabIndex = 5;
			this.fdcManningsCoefficient.UnitsContextMenu = true;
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
			// fdcSlope
			// 
			this.fdcSlope.FieldDefinition = null;
			this.fdcSlope.FieldDefinitionName = null;
			this.fdcSlope.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcSlope.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcSlope.HighReadOnlyColor = false;
			this.fdcSlope.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSlope.Location = new System.Drawing.Point(8, 32);
			this.fdcSlope.Name = "fdcSlope";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcSlope, false);
			this.fdcSlope.Size = new System.Drawing.Size(344, 22);
			this.fdcSlope.StandardCheckBox = false;
			this.fdcSlope.TabIndex = 1;
			this.fdcSlope.UnitsContextMenu = true;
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
			// fdcClogging
			// 
			this.fdcClogging.FieldDefinition = null;
			this.fdcClogging.FieldDefinitionName = null;
			this.fdcClogging.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcClogging.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcClogging.HighReadOnlyColor = false;
			this.fdcClogging.InputBackColor = System.Drawing.Color.Empty;
			this.fdcClogging.Location = new System.Drawing.Point(8, 104);
			this.fdcClogging.Name = "fdcClogging";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcClogging, false);
			this.fdcClogging.Size = new System.Drawing.Size(344, 22);
			this.fdcClogging.StandardCheckBox = false;
			this.fdcClogging.TabIndex = 4;
			this.fdcClogging.UnitsContextMenu = true;
			// 
			// fdcGrateType
			// 
			this.fdcGrateType.FieldDefinition = null;
			this.fdcGrateType.FieldDefinitionName = null;
			this.fdcGrateType.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcGrateType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcGrateType.HighReadOnlyColor = false;
			this.fdcGrateType.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGrateType.Location = new System.Drawing.Point(8, 80);
			this.fdcGrateType.Name = "fdcGrateType";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateType, false);
			this.fdcGrateType.Size = new System.Drawing.Size(344, 22);
			this.fdcGrateType.StandardCheckBox = false;
			this.fdcGrateType.TabIndex = 3;
			this.fdcGrateType.UnitsContextMenu = true;
			// 
			// fdcGrateLength
			// 
			this.fdcGrateLength.FieldDefinition = null;
			this.fdcGrateLength.FieldDefinitionName = null;
			this.fdcGrateLength.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcGrateLength.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcGrateLength.HighReadOnlyColor = true;
			this.fdcGrateLength.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGrateLength.Location = new System.Drawing.Point(8, 56);
			this.fdcGrateLength.Name = "fdcGrateLength";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateLength, false);
			this.fdcGrateLength.Size = new System.Drawing.Size(344, 22);
			this.fdcGrateLength.StandardCheckBox = false;
			this.fdcGrateLength.TabIndex = 2;
			this.fdcGrateLength.UnitsContextMenu = true;
			// 
			// fdcGrateWidth
			// 
			this.fdcGrateWidth.FieldDefinition = null;
			this.fdcGrateWidth.FieldDefinitionName = null;
			this.fdcGrateWidth.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcGrateWidth.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcGrateWidth.HighReadOnlyColor = false;
			this.fdcGrateWidth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGrateWidth.Location = new System.Drawing.Point(8, 32);
			this.fdcGrateWidth.Name = "fdcGrateWidth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateWidth, false);
			this.fdcGrateWidth.Size = new System.Drawing.Size(344, 22);
			this.fdcGrateWidth.StandardCheckBox = false;
			this.fdcGrateWidth.TabIndex = 1;
			this.fdcGrateWidth.UnitsContextMenu = true;
			// 
			// fdcEfficiency
			// 
			this.fdcEfficiency.FieldDefinition = null;
			this.fdcEfficiency.FieldDefinitionName = null;
			this.fdcEfficiency.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcEfficiency.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcEfficiency.HighReadOnlyColor = true;
			this.fdcEfficiency.InputBackColor = System.Drawing.Color.Empty;
			this.fdcEfficiency.Location = new System.Drawing.Point(8, 8);
			this.fdcEfficiency.Name = "fdcEfficiency";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcEfficiency, false);
			this.fdcEfficiency.Size = new System.Drawing.Size(344, 22);
			this.fdcEfficiency.StandardCheckBox = false;
			this.fdcEfficiency.TabIndex = 0;
			this.fdcEfficiency.UnitsContextMenu = true;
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
			this.tabControlExtWorksheet.Size = new System.Drawing.Size(720, 456);
			this.tabControlExtWorksheet.TabIndex = 4;
			this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
			// 
			// tabPageExtCalculations
			// 
			this.tabPageExtCalculations.Controls.Add(this.customToolBarButtonOptions);
			this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
			this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
			this.tabPageExtCalculations.Controls.Add(this.panel1);
			this.tabPageExtCalculations.Controls.Add(this.tabControlExtGrateInlet);
			this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtCalculations.Name = "tabPageExtCalculations";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
			this.tabPageExtCalculations.Size = new System.Drawing.Size(712, 430);
			this.tabPageExtCalculations.TabIndex = 0;
			this.tabPageExtCalculations.Text = "Calculations";
			// 
			// solveButtonControl
			// 
			this.solveButtonControl.Location = new System.Drawing.Point(256, 12);
			this.solveButtonControl.Name = "solveButtonControl";
			this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
			this.solveButtonControl.TabIndex = 6;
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
			// tabControlExtGrateInlet
			// 
			this.tabControlExtGrateInlet.Controls.Add(this.tabPageExtGutter);
			this.tabControlExtGrateInlet.Controls.Add(this.tabPageExtGrate);
			this.tabControlExtGrateInlet.HotTrack = true;
			this.tabControlExtGrateInlet.Location = new System.Drawing.Point(0, 42);
			this.tabControlExtGrateInlet.Name = "tabControlExtGrateInlet";
			this.tabControlExtGrateInlet.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtGrateInlet, false);
			this.tabControlExtGrateInlet.Size = new System.Drawing.Size(360, 352);
			this.tabControlExtGrateInlet.TabIndex = 5;
			// 
			// tabPageExtGutter
			// 
			this.tabPageExtGutter.Controls.Add(this.panel2);
			this.tabPageExtGutter.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtGutter.Name = "tabPageExtGutter";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGutter, false);
			this.tabPageExtGutter.Size = new System.Drawing.Size(352, 326);
			this.tabPageExtGutter.TabIndex = 0;
			this.tabPageExtGutter.Text = "Gutter";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.fdcManningsCoefficient);
			this.panel2.Controls.Add(this.fdcRoadCrossSlope);
			this.panel2.Controls.Add(this.fdcGutterCrossSlope);
			this.panel2.Controls.Add(this.fdcGutterWidth);
			this.panel2.Controls.Add(this.fdcSlope);
			this.panel2.Controls.Add(this.fdcDischarge);
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
			this.panel2.Size = new System.Drawing.Size(352, 320);
			this.panel2.TabIndex = 0;
			// 
			// tabPageExtGrate
			// 
			this.tabPageExtGrate.Controls.Add(this.panel3);
			this.tabPageExtGrate.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtGrate.Name = "tabPageExtGrate";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGrate, false);
			this.tabPageExtGrate.Size = new System.Drawing.Size(352, 326);
			this.tabPageExtGrate.TabIndex = 1;
			this.tabPageExtGrate.Text = "Grate";
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.fdcClogging);
			this.panel3.Controls.Add(this.fdcGrateType);
			this.panel3.Controls.Add(this.fdcGrateLength);
			this.panel3.Controls.Add(this.fdcGrateWidth);
			this.panel3.Controls.Add(this.fdcEfficiency);
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel3, false);
			this.panel3.Size = new System.Drawing.Size(352, 320);
			this.panel3.TabIndex = 0;
			// 
			// tabPageExtMessages
			// 
			this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
			this.tabPageExtMessages.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtMessages.Name = "tabPageExtMessages";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
			this.tabPageExtMessages.Size = new System.Drawing.Size(712, 430);
			this.tabPageExtMessages.TabIndex = 1;
			this.tabPageExtMessages.Text = "Messages";
			// 
			// worksheetMessagesControl
			// 
			this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
			this.worksheetMessagesControl.Name = "worksheetMessagesControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
			this.worksheetMessagesControl.Size = new System.Drawing.Size(680, 376);
			this.worksheetMessagesControl.TabIndex = 0;
			// 
			// customToolBarButtonOptions
			// 
			this.customToolBarButtonOptions.ButtonImage = null;
			this.customToolBarButtonOptions.ButtonText = "";
			this.customToolBarButtonOptions.Location = new System.Drawing.Point(16, 400);
			this.customToolBarButtonOptions.Name = "customToolBarButtonOptions";
			this.customToolBarButtonOptions.Size = new System.Drawing.Size(64, 24);
			this.customToolBarButtonOptions.TabIndex = 9;
			this.customToolBarButtonOptions.ToolTipText = "";
			// 
			// GrateInletOnGradeWorksheetForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(722, 484);
			this.Controls.Add(this.tabControlExtWorksheet);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "GrateInletOnGradeWorksheetForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Text = "GrateInletOnGradeWorksheetForm";
			this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
			this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
			this.statusBarAdvWorksheet.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.tabControlExtWorksheet.ResumeLayout(false);
			this.tabPageExtCalculations.ResumeLayout(false);
			this.tabControlExtGrateInlet.ResumeLayout(false);
			this.tabPageExtGutter.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.tabPageExtGrate.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.tabPageExtMessages.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
