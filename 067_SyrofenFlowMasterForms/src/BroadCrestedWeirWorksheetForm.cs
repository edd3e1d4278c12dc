/*
 * Shows a worksheet for a broad-crested weir element and ties its field controls to the element
 * editor model held by the form model. The constructor builds the controls, stores the model and
 * sets icons. InitializeBindings later gives each control its field definition by name, and
 * RefreshBoundControls redraws them when the base class calls it. Moving to the Calculations tab,
 * or opening a rating table or curve dialog, first runs HandleSolveWorksheet. Both rating dialogs
 * get their own element editor model, seeded from the current element's values and saved setup
 * collection. CopyWorksheetData reads the bound controls and puts a plain-text summary on the
 * clipboard.
 */
using Syrofen.Support.Support;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Adapting.Weirs;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Weirs;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using System;
using System.Collections;
using System.ComponentModel;

namespace Syrofen.FlowMaster.Forms {
	#region Class BroadCrestedWeirWorksheetForm

	/// <summary>
	/// Worksheet form for one broad-crested weir element; most behaviour comes from WorksheetForm,
	/// and this class supplies the controls, field bindings and rating dialogs for this element
	/// type.
	/// </summary>
	public class BroadCrestedWeirWorksheetForm : WorksheetForm

		{
		/// <summary>
		/// Holds the constructor's model as its concrete type; the cast in the constructor throws
		/// InvalidCastException for any other model type.
		/// </summary>
		private BroadCrestedWeirWorksheetEditorFormModel m_BroadCrestedWeirWorksheetFormModel;

		#region Windows Form Controls

		private System.Windows.Forms.Panel panel1;
		private FieldDefinitionControl fdcVelocity;
		private FieldDefinitionControl fdcWettedPerimeter;
		private FieldDefinitionControl fdcFlowArea;
		private FieldDefinitionControl fdcTopWidth;
		private FieldDefinitionControl fdcTailwaterHeightAboveCrest;
		private FieldDefinitionControl fdcHeadwaterHeightAboveCrest;
		private System.Windows.Forms.Panel panel2;
		private FieldDefinitionControl fdcCrestBreadth;
		private FieldDefinitionControl fdcCrestSurfaceType;
		private FieldDefinitionControl fdcDischarge;
		private FieldDefinitionControl fdcTailwaterElevation;
		private FieldDefinitionControl fdcCrestElevation;
		private FieldDefinitionControl fdcCrestLength;
		private FieldDefinitionControl fdcHeadwaterElevation;
		/// <summary>
		/// Keeps the last rating curve dialog made by OpenRatingCurveSetupForm; each call replaces
		/// it with a new dialog.
		/// </summary>
		private RatingCurveSetupForm ratingCurveSetupForm;
		private FieldDefinitionControl fdcAdjustedDischargeFactor;
		private FieldDefinitionControl fdcSubmergenceFactor;
		private FieldDefinitionControl fdcWeirCoefficient;
		private System.Windows.Forms.TabControl tabControlExtWorksheet;
		private System.Windows.Forms.TabPage tabPageExtCalculations;
		private System.Windows.Forms.TabPage tabPageExtMessages;
		private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
		private FieldDefinitionControl fdcSolveFor;
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
		/// <summary>
		/// Designer container; Dispose releases it only when it is not null.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor

			/// <summary>
			/// InitializeComponent has to run first, because InitializeIcons sets properties on the
			/// tab control and tab page it creates.
			/// </summary>
			public BroadCrestedWeirWorksheetForm(SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel)
			: base(amodel, aIdentifier, nodeModel)
			{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_BroadCrestedWeirWorksheetFormModel = (BroadCrestedWeirWorksheetEditorFormModel)amodel;
			// The element ID is read from the element editor model, which is reached through the
			// FormModel property.
			m_ElementID = BroadCrestedWeirElementEditorModel.ElementId;
			InitializeIcons();
			base.FeatureType = OtherCompanyNameFeatureType.WeirsAndOrifices;
			}

			#endregion

		#region Override Methods

		/// <summary>
		/// Builds one "label value unit" line per control. It covers seven input fields, then a
		/// blank line, nine result fields, another blank line, and finally the messages and notes,
		/// which have only a label and value. Each value is turned to text with ToString, so a null
		/// Value throws NullReferenceException before anything reaches the clipboard.
		/// </summary>
		public override void CopyWorksheetData()
		{
			string sDischarge = fdcDischarge.FieldDefinition.FormLabel
				+ " " + fdcDischarge.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);

			string sHeadwaterElevation = fdcHeadwaterElevation.FieldDefinition.FormLabel
				+ " " + fdcHeadwaterElevation.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcHeadwaterElevation.FieldDefinition);

			string sCrestElevation = fdcCrestElevation.FieldDefinition.FormLabel
				+ " " + fdcCrestElevation.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcCrestElevation.FieldDefinition);

			string sTailwaterElevation = fdcTailwaterElevation.FieldDefinition.FormLabel
				+ " " + fdcTailwaterElevation.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcTailwaterElevation.FieldDefinition);

			string sCrestSurfaceType = fdcCrestSurfaceType.FieldDefinition.FormLabel
				+ " " + fdcCrestSurfaceType.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcCrestSurfaceType.FieldDefinition);

			string sCrestBreadth = fdcCrestBreadth.FieldDefinition.FormLabel
				+ " " + fdcCrestBreadth.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcCrestBreadth.FieldDefinition);

			string sCrestLength = fdcCrestLength.FieldDefinition.FormLabel
				+ " " + fdcCrestLength.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcCrestLength.FieldDefinition);

			string sHeadwaterHeightAboveCrest = fdcHeadwaterHeightAboveCrest.FieldDefinition.FormLabel
				+ " " + fdcHeadwaterHeightAboveCrest.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcHeadwaterHeightAboveCrest.FieldDefinition);

			string sTailwaterHeightAboveCrest = fdcTailwaterHeightAboveCrest.FieldDefinition.FormLabel
				+ " " + fdcTailwaterHeightAboveCrest.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcTailwaterHeightAboveCrest.FieldDefinition);

			string sWeirCoefficient = fdcWeirCoefficient.FieldDefinition.FormLabel
				+ " " + fdcWeirCoefficient.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcWeirCoefficient.FieldDefinition);

			string sSubmergenceFactor = fdcSubmergenceFactor.FieldDefinition.FormLabel
				+ " " + fdcSubmergenceFactor.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcSubmergenceFactor.FieldDefinition);

			string sAdjustedDischargeFactor = fdcAdjustedDischargeFactor.FieldDefinition.FormLabel
				+ " " + fdcAdjustedDischargeFactor.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcAdjustedDischargeFactor.FieldDefinition);

			string sFlowArea = fdcFlowArea.FieldDefinition.FormLabel
				+ " " + fdcFlowArea.FieldDefinition.Value.ToString() + " "
				+ GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition);

			string sVelocity = fdcVelocity.FieldDefinition.FormLabel
				+ " " + fdcVelocity.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);

			string sWettedPerimeter = fdcWettedPerimeter.FieldDefinition.FormLabel
				+ " " + fdcWettedPerimeter.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcWettedPerimeter.FieldDefinition);

			string sTopWidth = fdcTopWidth.FieldDefinition.FormLabel
				+ " " + fdcTopWidth.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcTopWidth.FieldDefinition);

			string sMessages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel
				+ " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();

			string sNotes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel
				+ " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

			// Putting text on the Clipboard only works on an STA thread, such as the Windows Forms
			// UI thread; on any other thread it throws ThreadStateException.
			Clipboard.SetDataObject(sDischarge + NewLine
				+ sHeadwaterElevation + NewLine
				+ sCrestElevation + NewLine
				+ sTailwaterElevation + NewLine
				+ sCrestSurfaceType + NewLine
				+ sCrestBreadth + NewLine
				+ sCrestLength + NewLine + NewLine
				+ sHeadwaterHeightAboveCrest + NewLine
				+ sTailwaterHeightAboveCrest + NewLine
				+ sWeirCoefficient + NewLine
				+ sSubmergenceFactor + NewLine
				+ sAdjustedDischargeFactor + NewLine
				+ sFlowArea + NewLine
				+ sVelocity + NewLine
				+ sWettedPerimeter + NewLine
				+ sTopWidth + NewLine + NewLine
				+ sMessages + NewLine
				+ sNotes);
		}

		/// <summary>
		/// Solves the worksheet first and returns without a dialog if HandleSolveWorksheet returns
		/// false. Otherwise it collects the current input values, builds a separate editor model
		/// that carries a rating table model seeded with the current solve-for choice, and shows
		/// the setup dialog modally.
		/// </summary>
		public override void OpenRatingTableSetupForm()
		{
			if (HandleSolveWorksheet() == false)
			{
				return;
			}

			// The seven current input values, in the same order as the input block of
			// CopyWorksheetData: discharge, headwater, crest and tailwater elevation, crest
			// surface type, crest breadth and crest length.
			ArrayList arrSolveFor = new ArrayList();
			arrSolveFor.Add(BroadCrestedWeirElementEditorModel.CurrentElement.Discharge);
			arrSolveFor.Add(BroadCrestedWeirElementEditorModel.CurrentElement.HeadwaterElevation);
			arrSolveFor.Add(BroadCrestedWeirElementEditorModel.CurrentElement.CrestElevation);
			arrSolveFor.Add(BroadCrestedWeirElementEditorModel.CurrentElement.TailwaterElevation);
			arrSolveFor.Add(BroadCrestedWeirElementEditorModel.CurrentElement.CrestSurfaceType);
			arrSolveFor.Add(BroadCrestedWeirElementEditorModel.CurrentElement.CrestBreadth);
			arrSolveFor.Add(BroadCrestedWeirElementEditorModel.CurrentElement.CrestLength);

			// A separate editor model from NewElementEditorModel carries the rating table
			// settings, and its table model is built from the worksheet editor's selectable field
			// IDs.
			BroadCrestedWeirElementEditorModel TmpCrestedWeirEditor = (BroadCrestedWeirElementEditorModel)BroadCrestedWeirElementEditorModel.NewElementEditorModel();
			TmpCrestedWeirEditor.RatingTableElementEditorModel = new BroadCrestedWeirRatingTableElementEditorModel(BroadCrestedWeirElementEditorModel.GetRatingElementSelectableFieldIDs(), "BroadCrestedWeirRatingTableElementEditorModel", 0, BroadCrestedWeirElementEditorModel.CurrentElement.WorksheetSolveFor, TmpCrestedWeirEditor);
			TmpCrestedWeirEditor.Position = BroadCrestedWeirElementEditorModel.Position; // Logic to position forms
			// Fills the new table setup editor with the current element's
			// RatingTableSetupCollection, so the dialog opens with the setup rows the element
			// already has.
			TmpCrestedWeirEditor.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(BroadCrestedWeirElementEditorModel.CurrentElement.RatingTableSetupCollection);

			RatingTableSetupForm oRatingTableSetupForm = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(), TmpCrestedWeirEditor, arrSolveFor, this.MdiParent, ProjectExplorerTreeNodeModel);
			// ShowDialog blocks until the user closes the dialog, with this form as its owner.
			oRatingTableSetupForm.ShowDialog(this);
		}

		/// <summary>
		/// Works like OpenRatingTableSetupForm, but gives the rating curve dialog two solve-for
		/// choices, a new RatingCurveElementManager and the current friction method as well.
		/// </summary>
		public override void OpenRatingCurveSetupForm()
		{
			if (HandleSolveWorksheet() == false)
			{
				return;
			}

			// Holds two solve-for values as ints: the worksheet's current one, then
			// TailwaterElevation. For example, when solving for Discharge the list is Discharge,
			// TailwaterElevation; when already solving for TailwaterElevation, that value appears
			// twice.
			ArrayList arrCurveSolveFor = new ArrayList();
			arrCurveSolveFor.Add((int)
				BroadCrestedWeirElementEditorModel.CurrentElement.WorksheetSolveFor);
			arrCurveSolveFor.Add((int) WorksheetSolveFor.TailwaterElevation);

			ArrayList arrSolveForInputValues = new ArrayList();
			arrSolveForInputValues.Add(BroadCrestedWeirElementEditorModel.CurrentElement.Discharge);
			arrSolveForInputValues.Add(BroadCrestedWeirElementEditorModel.CurrentElement.HeadwaterElevation);
			arrSolveForInputValues.Add(BroadCrestedWeirElementEditorModel.CurrentElement.CrestElevation);
			arrSolveForInputValues.Add(BroadCrestedWeirElementEditorModel.CurrentElement.TailwaterElevation);
			arrSolveForInputValues.Add(BroadCrestedWeirElementEditorModel.CurrentElement.CrestSurfaceType);
			arrSolveForInputValues.Add(BroadCrestedWeirElementEditorModel.CurrentElement.CrestBreadth);
			arrSolveForInputValues.Add(BroadCrestedWeirElementEditorModel.CurrentElement.CrestLength);

			BroadCrestedWeirElementEditorModel TmpCrestedWeirEditor = (BroadCrestedWeirElementEditorModel)BroadCrestedWeirElementEditorModel.NewElementEditorModel();
			// The manager is stored on the new editor before the curve model is built, because the
			// constructor call on the next line reads it back from that editor.
			TmpCrestedWeirEditor.BroadCrestedWeirRatingCurveElementManager = new RatingCurveElementManager();
			// Unlike the table version, the selectable field IDs, number formatting, event channel
			// and undo manager all come from the new editor, while the solve-for choice and
			// friction method come from the worksheet's current element.
			TmpCrestedWeirEditor.RatingCurveEditorModel = new BroadCrestedWeirRatingCurveElementEditorModel(TmpCrestedWeirEditor, arrCurveSolveFor, TmpCrestedWeirEditor.GetRatingElementSelectableFieldIDs(), "BroadCrestedWeirRatingCurveElementEditorModel", 0, TmpCrestedWeirEditor.BroadCrestedWeirRatingCurveElementManager, TmpCrestedWeirEditor.NumericPresentationManager, TmpCrestedWeirEditor.EventChannel, TmpCrestedWeirEditor.UndoManager, BroadCrestedWeirElementEditorModel.CurrentElement.WorksheetSolveFor, BroadCrestedWeirElementEditorModel.CurrentElement.SelectedFrictionMethod);
			TmpCrestedWeirEditor.Position = BroadCrestedWeirElementEditorModel.Position; // Logic to position forms
			TmpCrestedWeirEditor.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(BroadCrestedWeirElementEditorModel.CurrentElement.RatingCurveSetupCollection);

			// The dialog is kept in the ratingCurveSetupForm field, not in a local variable.
			ratingCurveSetupForm = new RatingCurveSetupForm(m_formModel.NewFlowMasterFormModel(), TmpCrestedWeirEditor, arrSolveForInputValues, this.MdiParent, ProjectExplorerTreeNodeModel);
			ratingCurveSetupForm.ShowDialog(this);
		}
		#endregion

		/// <summary>
		/// Casts the editor's rating table model to its broad-crested type. This throws
		/// InvalidCastException for another type and NullReferenceException when the model is null.
		/// </summary>
		public RatingTableSetupElementEditorModel RatingTableSetupElementEditorModel
			{
			get
				{
				return ((BroadCrestedWeirRatingTableElementEditorModel) BroadCrestedWeirElementEditorModel.RatingTableElementEditorModel).RatingTableSetupElementEditorModel;
				}
			}

		/// <summary>
		/// Gives the base class the editor model type used for this worksheet's detailed report.
		/// </summary>
		protected override Type DetailedReportEditorModelType
			{
			get
				{
				return typeof(BroadCrestedWeirDetailedReportEditorModel);
				}
			}

		#region Worksheet Form Methods

		/// <summary>
		/// Gives the base class the cross-section type drawn for this worksheet.
		/// </summary>
		protected override Type CrossSectionType
			{
			get
				{
				return typeof(BroadCrestedWeirCrossSection);
				}
			}

		/// <summary>
		/// The solve button finishes its delayed visual setup before the base class runs its own.
		/// </summary>
		protected override void  InitializeVisually()
			{
			this.solveButtonControl.LazyInitializeVisually();
			base.InitializeVisually();
			}

		/// <summary>
		/// DoEvents handles pending window messages before the wait cursor shows. Each control is
		/// then bound by looking up a field name in the element editor model. The names must match
		/// that model's fields, and the adjusted discharge factor control is bound to
		/// "AdjustedWeirCoefficient".
		/// </summary>
		protected override void InitializeBindings()
			{
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;

			fdcSolveFor.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
			fdcDischarge.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("Discharge");
			fdcHeadwaterElevation.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("HeadwaterElevation");
			fdcCrestElevation.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("CrestElevation");
			fdcTailwaterElevation.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("TailwaterElevation");
			fdcCrestSurfaceType.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("CrestSurfaceType");
			fdcCrestBreadth.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("CrestBreadth");
			fdcCrestLength.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("CrestLength");
			fdcHeadwaterHeightAboveCrest.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("HeadwaterHeightAboveCrest");
			fdcTailwaterHeightAboveCrest.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("TailwaterHeightAboveCrest");
			fdcWeirCoefficient.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("WeirCoefficient");
			fdcSubmergenceFactor.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("SubmergenceFactor");
			fdcAdjustedDischargeFactor.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("AdjustedWeirCoefficient");
			fdcFlowArea.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("FlowArea");
			fdcVelocity.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("Velocity");
			fdcWettedPerimeter.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("WettedPerimeter");
			fdcTopWidth.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("TopWidth");

			// The cursor goes back to normal before the Notes and Messages controls are bound, so
			// those two bindings run under the default cursor.
			Cursor.Current = Cursors.Default;

			this.worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("Notes");
			this.worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = BroadCrestedWeirElementEditorModel.FieldDefinitionNamed("Messages");
			
			((ComboBox) this.fdcSolveFor.ActiveInputControl).Width = 175;
			}

		/// <summary>
		/// Refreshes every bound control from its field definition. Only the solve-for and crest
		/// surface type refreshes sit in empty catch blocks, so exceptions from those two are
		/// swallowed while exceptions from the others reach the caller.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			try { fdcSolveFor.RefreshControls(); } catch { }
			fdcDischarge.RefreshControls();
			fdcHeadwaterElevation.RefreshControls();
			fdcCrestElevation.RefreshControls();
			fdcTailwaterElevation.RefreshControls();
			try { fdcCrestSurfaceType.RefreshControls(); } catch { }			
			fdcCrestBreadth.RefreshControls();							
			fdcCrestLength.RefreshControls();
			fdcHeadwaterHeightAboveCrest.RefreshControls();				
			fdcTailwaterHeightAboveCrest.RefreshControls();				
			fdcWeirCoefficient.RefreshControls();
			fdcSubmergenceFactor.RefreshControls();
			fdcAdjustedDischargeFactor.RefreshControls();
			fdcFlowArea.RefreshControls();
			fdcVelocity.RefreshControls();
			fdcWettedPerimeter.RefreshControls();
			fdcTopWidth.RefreshControls();								
			this.worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			this.worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();				
		}
		#endregion

		#region Cleanup

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		///
		protected override void Dispose(bool disposing) {
			// Designer components are released only on an explicit Dispose, not during
			// finalization; the base class is disposed in both cases.
			if (disposing) {
				if (components != null) {
					components.Dispose();
					}
				}
			base.Dispose(disposing);
			}	
		#endregion

		#region Initialization Methods

		private void InitializeIcons()
			{		
			// Loads the window icon from the resource manager under the key "worksheetweir"; the
			// cast throws if that resource is not an Icon.
			this.Icon = (Icon) Syrofen.Support.Support.GraphicResourceManager.Current["worksheetweir"];
			this.tabControlExtWorksheet.ImageList = Syrofen.FlowMaster.Images.ToolbarMenuImages.Images;
			// The number is a position in the toolbar image list assigned to the tab control on
			// the line above.
			this.tabPageExtMessages.ImageIndex = 36;
			}

		#endregion

		/// <summary>
		/// Selecting any tab except index 1 runs a solve, and the result is ignored. Moving to the
		/// Messages tab does not solve, so its content reflects the last solve that ran.
		/// </summary>
		private void tabControlExtWorksheet_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (tabControlExtWorksheet.SelectedIndex != 1) // Messages Tab
				HandleSolveWorksheet(); // Solve Data			
		}

		#region Properties
		/// <summary>
		/// Returns the base FormModel cast to the broad-crested worksheet type; this throws if the
		/// model is of another type.
		/// </summary>
		private BroadCrestedWeirWorksheetEditorFormModel BroadCrestedWeirWorksheetFormModel
			{
			get { return (BroadCrestedWeirWorksheetEditorFormModel) FormModel; }
			}

		/// <summary>
		/// The element editor model used for the field bindings, the element ID and both rating
		/// dialogs. It is read fresh from the form model on every access.
		/// </summary>
		private BroadCrestedWeirElementEditorModel BroadCrestedWeirElementEditorModel
		{
			get { return BroadCrestedWeirWorksheetFormModel.BroadCrestedWeirElementEditorModel; }
		}

		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.fdcWeirCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSubmergenceFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcAdjustedDischargeFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcWettedPerimeter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcTopWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcTailwaterHeightAboveCrest = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcHeadwaterHeightAboveCrest = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panel2 = new System.Windows.Forms.Panel();
			this.fdcCrestBreadth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcCrestSurfaceType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcTailwaterElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcCrestElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcCrestLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcHeadwaterElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
			this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
			this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabPageExtMessages = new System.Windows.Forms.TabPage();
			this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
			this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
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
			this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 314);
			this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
			this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
			this.statusBarAdvWorksheet.Size = new System.Drawing.Size(698, 22);
			this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.fdcWeirCoefficient);
			this.panel1.Controls.Add(this.fdcSubmergenceFactor);
			this.panel1.Controls.Add(this.fdcAdjustedDischargeFactor);
			this.panel1.Controls.Add(this.fdcVelocity);
			this.panel1.Controls.Add(this.fdcWettedPerimeter);
			this.panel1.Controls.Add(this.fdcFlowArea);
			this.panel1.Controls.Add(this.fdcTopWidth);
			this.panel1.Controls.Add(this.fdcTailwaterHeightAboveCrest);
			this.panel1.Controls.Add(this.fdcHeadwaterHeightAboveCrest);
			this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panel1.Location = new System.Drawing.Point(320, 45);
			this.panel1.Name = "panel1";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
			this.panel1.Size = new System.Drawing.Size(368, 232);
			this.panel1.TabIndex = 3;
			// 
			// fdcWeirCoefficient
			// 
			this.fdcWeirCoefficient.FieldDefinition = null;
			this.fdcWeirCoefficient.FieldDefinitionName = null;
			this.fdcWeirCoefficient.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcWeirCoefficient.HighReadOnlyColor = false;
			this.fdcWeirCoefficient.InputBackColor = System.Drawing.Color.Empty;
			this.fdcWeirCoefficient.Location = new System.Drawing.Point(8, 56);
			this.fdcWeirCoefficient.Name = "fdcWeirCoefficient";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcWeirCoefficient, false);
			this.fdcWeirCoefficient.Size = new System.Drawing.Size(384, 22);
			this.fdcWeirCoefficient.StandardCheckBox = false;
			this.fdcWeirCoefficient.TabIndex = 2;
			this.fdcWeirCoefficient.TabStop = false;
			this.fdcWeirCoefficient.UnitsContextMenu = true;
			// 
			// fdcSubmergenceFactor
			// 
			this.fdcSubmergenceFactor.FieldDefinition = null;
			this.fdcSubmergenceFactor.FieldDefinitionName = null;
			this.fdcSubmergenceFactor.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcSubmergenceFactor.HighReadOnlyColor = false;
			this.fdcSubmergenceFactor.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSubmergenceFactor.Location = new System.Drawing.Point(8, 80);
			this.fdcSubmergenceFactor.Name = "fdcSubmergenceFactor";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcSubmergenceFactor, false);
			this.fdcSubmergenceFactor.Size = new System.Drawing.Size(384, 22);
			this.fdcSubmergenceFactor.StandardCheckBox = false;
			this.fdcSubmergenceFactor.TabIndex = 3;
			this.fdcSubmergenceFactor.TabStop = false;
			this.fdcSubmergenceFactor.UnitsContextMenu = true;
			// 
			// fdcAdjustedDischargeFactor
			// 
			this.fdcAdjustedDischargeFactor.FieldDefinition = null;
			this.fdcAdjustedDischargeFactor.FieldDefinitionName = null;
			this.fdcAdjustedDischargeFactor.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcAdjustedDischargeFactor.HighReadOnlyColor = false;
			this.fdcAdjustedDischargeFactor.InputBackColor = System.Drawing.Color.Empty;
			this.fdcAdjustedDischargeFactor.Location = new System.Drawing.Point(8, 104);
			this.fdcAdjustedDischargeFactor.Name = "fdcAdjustedDischargeFactor";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcAdjustedDischargeFactor, false);
			this.fdcAdjustedDischargeFactor.Size = new System.Drawing.Size(384, 22);
			this.fdcAdjustedDischargeFactor.StandardCheckBox = false;
			this.fdcAdjustedDischargeFactor.TabIndex = 4;
			this.fdcAdjustedDischargeFactor.TabStop = false;
			this.fdcAdjustedDischargeFactor.UnitsContextMenu = true;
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
			this.fdcVelocity.Size = new System.Drawing.Size(384, 22);
			this.fdcVelocity.StandardCheckBox = false;
			this.fdcVelocity.TabIndex = 6;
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
			this.fdcWettedPerimeter.Location = new System.Drawing.Point(8, 176);
			this.fdcWettedPerimeter.Name = "fdcWettedPerimeter";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcWettedPerimeter, false);
			this.fdcWettedPerimeter.Size = new System.Drawing.Size(384, 22);
			this.fdcWettedPerimeter.StandardCheckBox = false;
			this.fdcWettedPerimeter.TabIndex = 7;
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
			this.fdcFlowArea.Location = new System.Drawing.Point(8, 128);
			this.fdcFlowArea.Name = "fdcFlowArea";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowArea, false);
			this.fdcFlowArea.Size = new System.Drawing.Size(384, 22);
			this.fdcFlowArea.StandardCheckBox = false;
			this.fdcFlowArea.TabIndex = 5;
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
			this.fdcTopWidth.Location = new System.Drawing.Point(8, 200);
			this.fdcTopWidth.Name = "fdcTopWidth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcTopWidth, false);
			this.fdcTopWidth.Size = new System.Drawing.Size(384, 22);
			this.fdcTopWidth.StandardCheckBox = false;
			this.fdcTopWidth.TabIndex = 8;
			this.fdcTopWidth.TabStop = false;
			this.fdcTopWidth.UnitsContextMenu = true;
			// 
			// fdcTailwaterHeightAboveCrest
			// 
			this.fdcTailwaterHeightAboveCrest.FieldDefinition = null;
			this.fdcTailwaterHeightAboveCrest.FieldDefinitionName = null;
			this.fdcTailwaterHeightAboveCrest.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcTailwaterHeightAboveCrest.HighReadOnlyColor = false;
			this.fdcTailwaterHeightAboveCrest.InputBackColor = System.Drawing.Color.Empty;
			this.fdcTailwaterHeightAboveCrest.Location = new System.Drawing.Point(8, 32);
			this.fdcTailwaterHeightAboveCrest.Name = "fdcTailwaterHeightAboveCrest";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcTailwaterHeightAboveCrest, false);
			this.fdcTailwaterHeightAboveCrest.Size = new System.Drawing.Size(384, 22);
			this.fdcTailwaterHeightAboveCrest.StandardCheckBox = false;
			this.fdcTailwaterHeightAboveCrest.TabIndex = 1;
			this.fdcTailwaterHeightAboveCrest.TabStop = false;
			this.fdcTailwaterHeightAboveCrest.UnitsContextMenu = true;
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
			this.panel2.Controls.Add(this.fdcCrestBreadth);
			this.panel2.Controls.Add(this.fdcCrestSurfaceType);
			this.panel2.Controls.Add(this.fdcDischarge);
			this.panel2.Controls.Add(this.fdcTailwaterElevation);
			this.panel2.Controls.Add(this.fdcCrestElevation);
			this.panel2.Controls.Add(this.fdcCrestLength);
			this.panel2.Controls.Add(this.fdcHeadwaterElevation);
			this.panel2.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panel2.Location = new System.Drawing.Point(0, 45);
			this.panel2.Name = "panel2";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
			this.panel2.Size = new System.Drawing.Size(320, 232);
			this.panel2.TabIndex = 2;
			// 
			// fdcCrestBreadth
			// 
			this.fdcCrestBreadth.FieldDefinition = null;
			this.fdcCrestBreadth.FieldDefinitionName = null;
			this.fdcCrestBreadth.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcCrestBreadth.HighReadOnlyColor = true;
			this.fdcCrestBreadth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcCrestBreadth.Location = new System.Drawing.Point(8, 128);
			this.fdcCrestBreadth.Name = "fdcCrestBreadth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcCrestBreadth, false);
			this.fdcCrestBreadth.Size = new System.Drawing.Size(344, 22);
			this.fdcCrestBreadth.StandardCheckBox = false;
			this.fdcCrestBreadth.TabIndex = 5;
			this.fdcCrestBreadth.UnitsContextMenu = true;
			// 
			// fdcCrestSurfaceType
			// 
			this.fdcCrestSurfaceType.FieldDefinition = null;
			this.fdcCrestSurfaceType.FieldDefinitionName = null;
			this.fdcCrestSurfaceType.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcCrestSurfaceType.HighReadOnlyColor = true;
			this.fdcCrestSurfaceType.InputBackColor = System.Drawing.Color.Empty;
			this.fdcCrestSurfaceType.Location = new System.Drawing.Point(8, 104);
			this.fdcCrestSurfaceType.Name = "fdcCrestSurfaceType";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcCrestSurfaceType, false);
			this.fdcCrestSurfaceType.Size = new System.Drawing.Size(344, 22);
			this.fdcCrestSurfaceType.StandardCheckBox = false;
			this.fdcCrestSurfaceType.TabIndex = 4;
			this.fdcCrestSurfaceType.UnitsContextMenu = true;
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
			// fdcTailwaterElevation
			// 
			this.fdcTailwaterElevation.FieldDefinition = null;
			this.fdcTailwaterElevation.FieldDefinitionName = null;
			this.fdcTailwaterElevation.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcTailwaterElevation.HighReadOnlyColor = true;
			this.fdcTailwaterElevation.InputBackColor = System.Drawing.Color.Empty;
			this.fdcTailwaterElevation.Location = new System.Drawing.Point(8, 80);
			this.fdcTailwaterElevation.Name = "fdcTailwaterElevation";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcTailwaterElevation, false);
			this.fdcTailwaterElevation.Size = new System.Drawing.Size(344, 22);
			this.fdcTailwaterElevation.StandardCheckBox = false;
			this.fdcTailwaterElevation.TabIndex = 3;
			this.fdcTailwaterElevation.UnitsContextMenu = true;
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
			this.fdcCrestLength.Location = new System.Drawing.Point(8, 152);
			this.fdcCrestLength.Name = "fdcCrestLength";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcCrestLength, false);
			this.fdcCrestLength.Size = new System.Drawing.Size(344, 22);
			this.fdcCrestLength.StandardCheckBox = false;
			this.fdcCrestLength.TabIndex = 6;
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
			this.tabControlExtWorksheet.Size = new System.Drawing.Size(696, 304);
			this.tabControlExtWorksheet.TabIndex = 4;
			this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
			// 
			// tabPageExtCalculations
			// 
			this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
			this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
			this.tabPageExtCalculations.Controls.Add(this.panel2);
			this.tabPageExtCalculations.Controls.Add(this.panel1);
			this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtCalculations.Name = "tabPageExtCalculations";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
			this.tabPageExtCalculations.Size = new System.Drawing.Size(688, 278);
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
			// tabPageExtMessages
			// 
			this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
			this.tabPageExtMessages.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtMessages.Name = "tabPageExtMessages";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
			this.tabPageExtMessages.Size = new System.Drawing.Size(688, 278);
			this.tabPageExtMessages.TabIndex = 1;
			this.tabPageExtMessages.Text = "Messages";
			// 
			// worksheetMessagesControl
			// 
			this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
			this.worksheetMessagesControl.Name = "worksheetMessagesControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
			this.worksheetMessagesControl.Size = new System.Drawing.Size(680, 256);
			this.worksheetMessagesControl.TabIndex = 0;
			// 
			// solveButtonControl
			// 
			this.solveButtonControl.Location = new System.Drawing.Point(256, 12);
			this.solveButtonControl.Name = "solveButtonControl";
			this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
			this.solveButtonControl.TabIndex = 4;
			// 
			// BroadCrestedWeirWorksheetForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(698, 336);
			this.Controls.Add(this.tabControlExtWorksheet);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "BroadCrestedWeirWorksheetForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Text = "BroadCrestedWeirWorksheetForm";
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
	#endregion
	}
