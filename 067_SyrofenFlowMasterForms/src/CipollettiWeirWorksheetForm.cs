/*
 * Shows a Cipolletti weir worksheet as a two-tab form: labelled field controls are bound by name
 * to the weir element editor model, refreshed when display settings change, copied to the
 * clipboard as text, and used to seed rating table and rating curve dialogs. The form model passed
 * to the constructor supplies the element editor model, and every binding and dialog reaches it
 * through the private properties near the end of the class. The constructor must run
 * InitializeComponent before InitializeIcons, because the icon setup touches the tab controls it
 * creates. The base class's HandleSolveWorksheet gates both dialogs and also runs when the user
 * moves off the Messages tab.
 */
#pragma warning disable 1591
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.Weirs;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Weirs;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Images;
using Syrofen.Support.User;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// A WorksheetForm for one weir element; the base class calls the overridden hooks for lazy
	/// visual setup, bindings, refreshing, reports and cross-section drawing.
	/// </summary>
	public class CipollettiWeirWorksheetForm : WorksheetForm
	{
		#region Class Variable Declarations

		private CipollettiWeirWorksheetEditorFormModel m_CipollettiWeirWorksheetFormModel;
		/// <summary>
		/// Right-hand bordered panel at x 336 holding seven fields (heights above crest, side
		/// slopes, flow area, velocity, wetted perimeter, top width), all with TabStop false so
		/// keyboard focus skips them.
		/// </summary>
		private Panel panel1;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWettedPerimeter;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTopWidth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTailwaterHeightAboveCrest;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHeadwaterHeightAboveCrest;
		/// <summary>
		/// Left-hand bordered panel holding the six fields that are also passed to the rating
		/// dialogs: discharge, headwater, crest and tailwater elevations, weir coefficient and
		/// crest length.
		/// </summary>
		private Panel panel2;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWeirCoefficient;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTailwaterElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCrestElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCrestLength;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHeadwaterElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcEqualSideSlopes;
		/// <summary>
		/// Kept as a field, unlike the local rating table form, and replaced with a new dialog on
		/// every call to OpenRatingCurveSetupForm.
		/// </summary>
		private RatingCurveSetupForm ratingCurveSetupForm;
		private TabControl tabControlExtWorksheet;
		private TabPage tabPageExtCalculations;
		private TabPage tabPageExtMessages;
		/// <summary>
		/// Hosts the Notes and Messages field controls on the second tab; both are bound, refreshed
		/// and copied alongside the main fields.
		/// </summary>
		private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
		/// <summary>
		/// Selects which quantity the worksheet solves for; its value also fixes the rating
		/// dialogs' solve-for and the first independent variable of the rating curve.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public CipollettiWeirWorksheetForm(Syrofen.Framework.Application.SyrofenFormModel amodel, int aIdentifier, Syrofen.Framework.Adapting.ITreeNodeModel nodeModel) : base(amodel, aIdentifier, nodeModel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The cast throws InvalidCastException if the caller passes any other form model type.
			this.m_CipollettiWeirWorksheetFormModel = (CipollettiWeirWorksheetEditorFormModel)amodel;
			m_ElementID = CipollettiWeirElementEditorModel.ElementId;
			// Must follow InitializeComponent, since it sets images on tabControlExtWorksheet and
			// tabPageExtMessages, which are null until then.
			InitializeIcons();

			FeatureType = OtherCompanyNameFeatureType.WeirsAndOrifices;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Builds one "label value unit" line per field, for example "label 12.5 unit", in the same
		/// top-to-bottom grouping as the two panels. Requires InitializeBindings to have run so
		/// each control's FieldDefinition is set.
		/// </summary>
		public override void CopyWorksheetData()
		{
			string sDischarge = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);

			string sHeadwaterElevation = fdcHeadwaterElevation.FieldDefinition.FormLabel + " " + fdcHeadwaterElevation.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcHeadwaterElevation.FieldDefinition);

			string sCrestElevation = fdcCrestElevation.FieldDefinition.FormLabel + " " + fdcCrestElevation.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcCrestElevation.FieldDefinition);

			string sTailwaterElevation = fdcTailwaterElevation.FieldDefinition.FormLabel + " " + fdcTailwaterElevation.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcTailwaterElevation.FieldDefinition);

			string sWeirCoefficient = fdcWeirCoefficient.FieldDefinition.FormLabel + " " + fdcWeirCoefficient.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcWeirCoefficient.FieldDefinition);

			string sCrestLength = fdcCrestLength.FieldDefinition.FormLabel + " " + fdcCrestLength.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcCrestLength.FieldDefinition);

			string sHeadwaterHeightAboveCrest = fdcHeadwaterHeightAboveCrest.FieldDefinition.FormLabel + " " + fdcHeadwaterHeightAboveCrest.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcHeadwaterHeightAboveCrest.FieldDefinition);

			string sTailwaterHeightAboveCrest = fdcTailwaterHeightAboveCrest.FieldDefinition.FormLabel + " " + fdcTailwaterHeightAboveCrest.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcTailwaterHeightAboveCrest.FieldDefinition);

			string sSideSlopes = fdcEqualSideSlopes.FieldDefinition.FormLabel + " " + fdcEqualSideSlopes.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcEqualSideSlopes.FieldDefinition);

			string sFlowArea = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition);

			string sVelocity = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);

			string sWettedPerimeter = fdcWettedPerimeter.FieldDefinition.FormLabel + " " + fdcWettedPerimeter.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcWettedPerimeter.FieldDefinition);

			string sTopWidth = fdcTopWidth.FieldDefinition.FormLabel + " " + fdcTopWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcTopWidth.FieldDefinition);

			// Messages and Notes get no unit suffix, only label and value.
			string sMessages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();

			string sNotes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

			// Blank lines split the text into three blocks: the six left-panel fields, the seven
			// right-panel fields, then messages and notes.
			Clipboard.SetDataObject(sDischarge + NewLine + sHeadwaterElevation + NewLine + sCrestElevation + NewLine + sTailwaterElevation + NewLine + sWeirCoefficient + NewLine + 
									sCrestLength + NewLine + NewLine + sHeadwaterHeightAboveCrest + NewLine + sTailwaterHeightAboveCrest + NewLine + sSideSlopes + NewLine +
									sFlowArea + NewLine + sVelocity + NewLine + sWettedPerimeter + NewLine + sTopWidth + NewLine + NewLine + sMessages + NewLine + sNotes);
		}

		/// <summary>
		/// Opens the rating table dialog only when HandleSolveWorksheet returns true; otherwise
		/// nothing is shown.
		/// </summary>
		public override void OpenRatingTableSetupForm()
		{
			if (HandleSolveWorksheet())
			{
				// Holds the current element's values of the six left-panel properties, in panel
				// order, which the dialog receives as its output variables.
				ArrayList outputVariableAttributeIDs = new ArrayList();

				outputVariableAttributeIDs.Add(CipollettiWeirElementEditorModel.CurrentElement.Discharge);
				outputVariableAttributeIDs.Add(CipollettiWeirElementEditorModel.CurrentElement.HeadwaterElevation);
				outputVariableAttributeIDs.Add(CipollettiWeirElementEditorModel.CurrentElement.CrestElevation);
				outputVariableAttributeIDs.Add(CipollettiWeirElementEditorModel.CurrentElement.TailwaterElevation);
				outputVariableAttributeIDs.Add(CipollettiWeirElementEditorModel.CurrentElement.WeirCoefficient);
				outputVariableAttributeIDs.Add(CipollettiWeirElementEditorModel.CurrentElement.CrestLength);

				// A separate editor model is created, so editing the rating table setup works on
				// this copy rather than directly on the worksheet's element.
				CipollettiWeirElementEditorModel ratingTableWeirEditorModel = (CipollettiWeirElementEditorModel)CipollettiWeirElementEditorModel.NewElementEditorModel();
				// The rating table model takes the selectable field IDs, a name, zero, the current
				// solve-for choice and a back-reference to the new weir editor model.
				ratingTableWeirEditorModel.RatingTableElementEditorModel =
					new CipollettiWeirRatingTableElementEditorModel(CipollettiWeirElementEditorModel.GetRatingElementSelectableFieldIDs(), "CipollettiWeirRatingTableElementEditorModel", 0,
					CipollettiWeirElementEditorModel.CurrentElement.WorksheetSolveFor, ratingTableWeirEditorModel);

				// Copies the worksheet model's Position so the new model matches the worksheet's
				// state.
				ratingTableWeirEditorModel.Position = CipollettiWeirElementEditorModel.Position;

				// Seeds the dialog with the rating table setup rows already stored on the current
				// element.
				ratingTableWeirEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(CipollettiWeirElementEditorModel.CurrentElement.RatingTableSetupCollection);
				RatingTableSetupForm ratingTableSetupForm = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(), ratingTableWeirEditorModel, outputVariableAttributeIDs, MdiParent, ProjectExplorerTreeNodeModel);

				// Shown modally with this form as owner, so the worksheet is blocked until the
				// dialog closes.
				ratingTableSetupForm.ShowDialog(this);
			}
		}


		/// <summary>
		/// Same gate and output list as the rating table path, plus a list of independent variables
		/// for the curve.
		/// </summary>
		public override void OpenRatingCurveSetupForm()
		{
			if (HandleSolveWorksheet())
			{
				ArrayList independentVariableAttributeIDs = new ArrayList();
				// The first independent variable is the current solve-for choice and the second is
				// always Discharge, so when solving for discharge the same ID appears twice.
				independentVariableAttributeIDs.Add((int)CipollettiWeirElementEditorModel.CurrentElement.WorksheetSolveFor);
				independentVariableAttributeIDs.Add((int)WorksheetSolveFor.Discharge);

				ArrayList outputVariableAttributeIDs = new ArrayList();

				outputVariableAttributeIDs.Add(CipollettiWeirElementEditorModel.CurrentElement.Discharge);
				outputVariableAttributeIDs.Add(CipollettiWeirElementEditorModel.CurrentElement.HeadwaterElevation);
				outputVariableAttributeIDs.Add(CipollettiWeirElementEditorModel.CurrentElement.CrestElevation);
				outputVariableAttributeIDs.Add(CipollettiWeirElementEditorModel.CurrentElement.TailwaterElevation);
				outputVariableAttributeIDs.Add(CipollettiWeirElementEditorModel.CurrentElement.WeirCoefficient);
				outputVariableAttributeIDs.Add(CipollettiWeirElementEditorModel.CurrentElement.CrestLength);

				CipollettiWeirElementEditorModel ratingCurveWeirEditorModel = (CipollettiWeirElementEditorModel)CipollettiWeirElementEditorModel.NewElementEditorModel();
				// A fresh RatingCurveElementManager is created for the new model and passed into
				// the curve editor model with the new model's numeric presentation manager, event
				// channel and undo manager.
				ratingCurveWeirEditorModel.CipollettiRatingCurveElementManager = new RatingCurveElementManager();
				ratingCurveWeirEditorModel.RatingCurveEditorModel = new CipollettiRatingCurveElementEditorModel(
					ratingCurveWeirEditorModel,
					independentVariableAttributeIDs,
					ratingCurveWeirEditorModel.GetRatingElementSelectableFieldIDs(),
					"CipollettiRatingCurveElementEditorModel", 0,
					ratingCurveWeirEditorModel.CipollettiRatingCurveElementManager,
					ratingCurveWeirEditorModel.NumericPresentationManager,
					ratingCurveWeirEditorModel.EventChannel,
					ratingCurveWeirEditorModel.UndoManager,
					CipollettiWeirElementEditorModel.CurrentElement.WorksheetSolveFor,
					CipollettiWeirElementEditorModel.CurrentElement.SelectedFrictionMethod);

				ratingCurveWeirEditorModel.Position = CipollettiWeirElementEditorModel.Position;

				// Seeds the curve dialog with the rating curve setup rows already stored on the
				// current element.
				ratingCurveWeirEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel
					.AssignElements(CipollettiWeirElementEditorModel.CurrentElement.RatingCurveSetupCollection);

				// Reassigning the field drops the previous dialog reference.
				ratingCurveSetupForm = new RatingCurveSetupForm(m_formModel.NewFlowMasterFormModel(), ratingCurveWeirEditorModel, outputVariableAttributeIDs, MdiParent, ProjectExplorerTreeNodeModel);

				ratingCurveSetupForm.ShowDialog(this);
			}
		}

		#endregion

		#region WorksheetForm Implementation

		/// <summary>
		/// Create Detailed Report Editor using per form specific Model.
		/// </summary>
		protected override Type DetailedReportEditorModelType
		{
			get
			{
				// The base class builds the detailed report editor from this type.
				return typeof(Syrofen.FlowMaster.Adapting.Reporting.CipollettiWeirDetailedReportEditorModel);
			}
		}

		/// <summary>
		/// Attribute is used by the Section Library to determine
		/// the custom control to use to show the drawing, within a CrossSectionControl.
		/// </summary>
		protected override Type CrossSectionType
		{
			get
			{
				// The type of control used to draw the weir section.
				return typeof(Syrofen.FlowMaster.Forms.Drawing.CipollettiWeirCrossSection);
			}
		}

		/// <summary>
		/// Casts the element editor model's rating table model; throws InvalidCastException if it
		/// holds any other rating table model type.
		/// </summary>
		public RatingTableSetupElementEditorModel RatingTableSetupElementEditorModel
		{
			get
			{
				return ((CipollettiWeirRatingTableElementEditorModel)CipollettiWeirElementEditorModel.RatingTableElementEditorModel).RatingTableSetupElementEditorModel;
			}
		}

		#region LazyInitialization

		/// <summary>
		/// The solve button's lazy visual setup runs before the base class's own visual
		/// initialization.
		/// </summary>
		protected override void InitializeVisually()
		{
			solveButtonControl.LazyInitializeVisually();
			base.InitializeVisually();
		}
		
		/// <summary>
		/// Binds each control by a string field name, so every name must match a field definition
		/// in the element editor model. The final statement casts the solve-for control's input to
		/// a ComboBox and widens it, so that field must present a combo box.
		/// </summary>
		protected override void InitializeBindings()
		{
			// Processes pending window messages before the wait cursor is shown during binding.
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;

			fdcSolveFor.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");

			fdcDischarge.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("Discharge");
			fdcHeadwaterElevation.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("HeadwaterElevation");
			fdcCrestElevation.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("CrestElevation");
			fdcTailwaterElevation.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("TailwaterElevation");
			fdcWeirCoefficient.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("WeirCoefficient");
			fdcCrestLength.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("CrestLength");
			fdcHeadwaterHeightAboveCrest.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("HeadwaterHeightAboveCrest");
			fdcTailwaterHeightAboveCrest.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("TailwaterHeightAboveCrest");
			fdcEqualSideSlopes.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("EqualSideSlopes");
			fdcFlowArea.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("FlowArea");
			fdcVelocity.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("Velocity");
			fdcWettedPerimeter.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("WettedPerimeter");
			fdcTopWidth.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("TopWidth");

			// The cursor returns to default before Notes and Messages are bound; only the main
			// fields are covered by the wait cursor.
			Cursor.Current = Cursors.Default;

			worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("Notes");
			worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = CipollettiWeirElementEditorModel.FieldDefinitionNamed("Messages");

		((System.Windows.Forms.ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;
		}

		/// <summary>
		/// The subclass needs to implement this method. This method is used to Refresh the control in certain circumstances.
		/// For example, the unit changed. Numeric format changed.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			// Exceptions from refreshing the solve-for control are swallowed. The refreshes that
			// follow are unguarded, so a failure in any of them stops the rest.
			try
			{
				fdcSolveFor.RefreshControls();
			}
			catch { }

			fdcDischarge.RefreshControls();
			fdcHeadwaterElevation.RefreshControls();
			fdcCrestElevation.RefreshControls();
			fdcTailwaterElevation.RefreshControls();
			fdcWeirCoefficient.RefreshControls();
			fdcCrestLength.RefreshControls();
			fdcHeadwaterHeightAboveCrest.RefreshControls();
			fdcTailwaterHeightAboveCrest.RefreshControls();
			fdcEqualSideSlopes.RefreshControls();
			fdcFlowArea.RefreshControls();
			fdcVelocity.RefreshControls();
			fdcWettedPerimeter.RefreshControls();
			fdcTopWidth.RefreshControls();

			worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer container disposal happens only on an explicit Dispose, not during
			// finalization; the base class disposes in both cases.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeIcons()
		{
			// The `as` cast leaves Icon null if the resource is missing or is not an Icon.
			Icon = Syrofen.Support.Support.GraphicResourceManager.Current["worksheetweir"] as Icon;
			// The tab control shares the toolbar image list; the Messages tab then picks its image
			// by index.
			tabControlExtWorksheet.ImageList = ToolbarMenuImages.Images;
			tabPageExtMessages.ImageIndex = 36;
		}

		/// <summary>
		/// Index 1 is the Messages tab, the second page added. Selecting any other tab runs a
		/// solve, and the result is ignored.
		/// </summary>
		private void tabControlExtWorksheet_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (tabControlExtWorksheet.SelectedIndex != 1)
				HandleSolveWorksheet();
		}

		/// <summary>
		/// Cast to Wier specific Form Model
		/// </summary>        
		private CipollettiWeirWorksheetEditorFormModel CipollettiWeirWorksheetFormModel
		{
			get
			{
				// Reads the base FormModel on each access instead of the field set in the
				// constructor.
				return (CipollettiWeirWorksheetEditorFormModel)this.FormModel;
			}
		}
		
		private CipollettiWeirElementEditorModel CipollettiWeirElementEditorModel
		{
			get
			{
				// Every binding, dialog and copy reaches the element editor model through this
				// property, so they follow whatever the form model currently holds.
				return CipollettiWeirWorksheetFormModel.CipollettiWeirElementEditorModel;
			}
		}
		
		#endregion

		/// <summary>
		/// Designer layout: panel2 at the left and panel1 at the right on the Calculations tab, the
		/// messages control on the Messages tab. statusBarAdvWorksheet and helpProviderSyrofenForm
		/// are inherited from the base form. Layout is suspended while controls are added and
		/// resumed at the end.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.fdcEqualSideSlopes = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcWettedPerimeter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcTopWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcTailwaterHeightAboveCrest = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcHeadwaterHeightAboveCrest = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panel2 = new System.Windows.Forms.Panel();
			this.fdcWeirCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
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
			this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 266);
			this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
			this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
			this.statusBarAdvWorksheet.Size = new System.Drawing.Size(706, 22);
			// 
			// statusBarAdvPanelWorksheet
			// 
			this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.fdcEqualSideSlopes);
			this.panel1.Controls.Add(this.fdcVelocity);
			this.panel1.Controls.Add(this.fdcWettedPerimeter);
			this.panel1.Controls.Add(this.fdcFlowArea);
			this.panel1.Controls.Add(this.fdcTopWidth);
			this.panel1.Controls.Add(this.fdcTailwaterHeightAboveCrest);
			this.panel1.Controls.Add(this.fdcHeadwaterHeightAboveCrest);
			this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panel1.Location = new System.Drawing.Point(336, 45);
			this.panel1.Name = "panel1";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
			this.panel1.Size = new System.Drawing.Size(360, 184);
			this.panel1.TabIndex = 3;
			// 
			// fdcEqualSideSlopes
			// 
			this.fdcEqualSideSlopes.FieldDefinition = null;
			this.fdcEqualSideSlopes.FieldDefinitionName = null;
			this.fdcEqualSideSlopes.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcEqualSideSlopes.HighReadOnlyColor = false;
			this.fdcEqualSideSlopes.InputBackColor = System.Drawing.Color.Empty;
			this.fdcEqualSideSlopes.Location = new System.Drawing.Point(8, 56);
			this.fdcEqualSideSlopes.Name = "fdcEqualSideSlopes";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcEqualSideSlopes, false);
			this.fdcEqualSideSlopes.Size = new System.Drawing.Size(384, 22);
			this.fdcEqualSideSlopes.StandardCheckBox = false;
			this.fdcEqualSideSlopes.TabIndex = 2;
			this.fdcEqualSideSlopes.TabStop = false;
			this.fdcEqualSideSlopes.UnitsContextMenu = true;
			// 
			// fdcVelocity
			// 
			this.fdcVelocity.FieldDefinition = null;
			this.fdcVelocity.FieldDefinitionName = null;
			this.fdcVelocity.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcVelocity.HighReadOnlyColor = false;
			this.fdcVelocity.InputBackColor = System.Drawing.Color.Empty;
			this.fdcVelocity.Location = new System.Drawing.Point(8, 104);
			this.fdcVelocity.Name = "fdcVelocity";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocity, false);
			this.fdcVelocity.Size = new System.Drawing.Size(384, 22);
			this.fdcVelocity.StandardCheckBox = false;
			this.fdcVelocity.TabIndex = 4;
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
			this.fdcWettedPerimeter.Location = new System.Drawing.Point(8, 128);
			this.fdcWettedPerimeter.Name = "fdcWettedPerimeter";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcWettedPerimeter, false);
			this.fdcWettedPerimeter.Size = new System.Drawing.Size(384, 22);
			this.fdcWettedPerimeter.StandardCheckBox = false;
			this.fdcWettedPerimeter.TabIndex = 5;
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
			this.fdcFlowArea.Location = new System.Drawing.Point(8, 80);
			this.fdcFlowArea.Name = "fdcFlowArea";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowArea, false);
			this.fdcFlowArea.Size = new System.Drawing.Size(384, 22);
			this.fdcFlowArea.StandardCheckBox = false;
			this.fdcFlowArea.TabIndex = 3;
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
			this.fdcTopWidth.Location = new System.Drawing.Point(8, 152);
			this.fdcTopWidth.Name = "fdcTopWidth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcTopWidth, false);
			this.fdcTopWidth.Size = new System.Drawing.Size(384, 22);
			this.fdcTopWidth.StandardCheckBox = false;
			this.fdcTopWidth.TabIndex = 6;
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
			this.panel2.Controls.Add(this.fdcWeirCoefficient);
			this.panel2.Controls.Add(this.fdcDischarge);
			this.panel2.Controls.Add(this.fdcTailwaterElevation);
			this.panel2.Controls.Add(this.fdcCrestElevation);
			this.panel2.Controls.Add(this.fdcCrestLength);
			this.panel2.Controls.Add(this.fdcHeadwaterElevation);
			this.panel2.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panel2.Location = new System.Drawing.Point(0, 45);
			this.panel2.Name = "panel2";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
			this.panel2.Size = new System.Drawing.Size(336, 184);
			this.panel2.TabIndex = 2;
			// 
			// fdcWeirCoefficient
			// 
			this.fdcWeirCoefficient.FieldDefinition = null;
			this.fdcWeirCoefficient.FieldDefinitionName = null;
			this.fdcWeirCoefficient.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcWeirCoefficient.HighReadOnlyColor = true;
			this.fdcWeirCoefficient.InputBackColor = System.Drawing.Color.Empty;
			this.fdcWeirCoefficient.Location = new System.Drawing.Point(16, 104);
			this.fdcWeirCoefficient.Name = "fdcWeirCoefficient";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcWeirCoefficient, false);
			this.fdcWeirCoefficient.Size = new System.Drawing.Size(344, 22);
			this.fdcWeirCoefficient.StandardCheckBox = false;
			this.fdcWeirCoefficient.TabIndex = 4;
			this.fdcWeirCoefficient.UnitsContextMenu = true;
			// 
			// fdcDischarge
			// 
			this.fdcDischarge.FieldDefinition = null;
			this.fdcDischarge.FieldDefinitionName = null;
			this.fdcDischarge.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcDischarge.HighReadOnlyColor = true;
			this.fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDischarge.Location = new System.Drawing.Point(16, 8);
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
			this.fdcTailwaterElevation.Location = new System.Drawing.Point(16, 80);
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
			this.fdcCrestElevation.Location = new System.Drawing.Point(16, 56);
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
			this.fdcCrestLength.Location = new System.Drawing.Point(16, 128);
			this.fdcCrestLength.Name = "fdcCrestLength";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcCrestLength, false);
			this.fdcCrestLength.Size = new System.Drawing.Size(344, 22);
			this.fdcCrestLength.StandardCheckBox = false;
			this.fdcCrestLength.TabIndex = 5;
			this.fdcCrestLength.UnitsContextMenu = true;
			// 
			// fdcHeadwaterElevation
			// 
			this.fdcHeadwaterElevation.FieldDefinition = null;
			this.fdcHeadwaterElevation.FieldDefinitionName = null;
			this.fdcHeadwaterElevation.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcHeadwaterElevation.HighReadOnlyColor = true;
			this.fdcHeadwaterElevation.InputBackColor = System.Drawing.Color.Empty;
			this.fdcHeadwaterElevation.Location = new System.Drawing.Point(16, 32);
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
			this.tabControlExtWorksheet.Size = new System.Drawing.Size(704, 256);
			this.tabControlExtWorksheet.TabIndex = 4;
			this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
			// 
			// tabPageExtCalculations
			// 
			this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
			this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
			this.tabPageExtCalculations.Controls.Add(this.panel1);
			this.tabPageExtCalculations.Controls.Add(this.panel2);
			this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtCalculations.Name = "tabPageExtCalculations";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
			this.tabPageExtCalculations.Size = new System.Drawing.Size(696, 230);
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
			this.tabPageExtMessages.Size = new System.Drawing.Size(696, 230);
			this.tabPageExtMessages.TabIndex = 1;
			this.tabPageExtMessages.Text = "Messages";
			// 
			// worksheetMessagesControl
			// 
			this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
			this.worksheetMessagesControl.Name = "worksheetMessagesControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
			this.worksheetMessagesControl.Size = new System.Drawing.Size(680, 208);
			this.worksheetMessagesControl.TabIndex = 0;
			// 
			// solveButtonControl
			// 
			this.solveButtonControl.Location = new System.Drawing.Point(256, 12);
			this.solveButtonControl.Name = "solveButtonControl";
			this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
			this.solveButtonControl.TabIndex = 4;
			// 
			// CipollettiWeirWorksheetForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(706, 288);
			this.Controls.Add(this.tabControlExtWorksheet);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "CipollettiWeirWorksheetForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Text = "CipollettiWeirWorksheetForm";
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
}
#pragma warning restore 1591
