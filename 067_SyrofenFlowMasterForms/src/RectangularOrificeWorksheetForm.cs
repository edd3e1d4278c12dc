/*
 * Shows one rectangular-orifice worksheet as a fixed-size form with a Calculations tab and a
 * Messages tab. Each field control is bound by name to a field definition of the element editor
 * model, which is reached through FormModel. The constructor builds the controls before it sets
 * icons, because InitializeIcons reads the tab control and tab pages. Solving goes through the
 * inherited HandleSolveWorksheet, which runs on a tab change and before either rating setup dialog
 * opens. The rating dialogs work on a new editor model seeded from the current element.
 * CopyWorksheetData puts the bound values on the clipboard as plain text.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.FlowMaster.Domain;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Adapting.Orifices;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Orifices;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.FlowMaster.Forms
{

	#region "Class "

	public class RectangularOrificeWorksheetForm : WorksheetForm
	{
		/// <summary>
		/// Right-hand panel, placed at x = 312. It holds the four result controls (head above
		/// centroid on each side, flow area and velocity), which are out of the tab order.
		/// </summary>
		private Panel panel1;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHeadwaterHeightAboveCentroid;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTailwaterHeightAboveCentroid;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
		/// <summary>
		/// Left-hand panel, 312 wide. It holds the seven input controls stacked 24 pixels apart,
		/// from y = 8 (discharge) to y = 152 (opening height).
		/// </summary>
		private Panel panel2;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcOpeningHeight;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcOpeningWidth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTailwaterElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCentroidElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHeadwaterElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischargeCoefficient;
		/// <summary>
		/// Kept as a field rather than a local, so the last rating-curve dialog stays referenced
		/// after ShowDialog returns.
		/// </summary>
		private RatingCurveSetupForm ratingCurveSetupForm;


		/// <summary>
		/// Set once in the constructor from the cast model. The properties further down read
		/// FormModel instead of this field.
		/// </summary>
		RectangularOrificeWorksheetEditorFormModel m_RectangularOrificeWorksheetFormModel;

		/// <summary>
		/// The cast of amodel throws InvalidCastException unless the caller passes a
		/// RectangularOrificeWorksheetEditorFormModel. InitializeComponent must come before
		/// InitializeIcons, which dereferences tabControlExtWorksheet and tabPageExtMessages.
		/// </summary>
		public RectangularOrificeWorksheetForm(SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel)
			: base(amodel, aIdentifier, nodeModel)
		{
			InitializeComponent();
			m_RectangularOrificeWorksheetFormModel = (RectangularOrificeWorksheetEditorFormModel)amodel;
			m_ElementID = RectangularOrificeElementEditorModel.ElementId;
			InitializeIcons();


			this.FeatureType = OtherCompanyNameFeatureType.WeirsAndOrifices;
		}

		#region "Copy to Clipboard"

		/// <summary>
		/// Builds each line as "label value unit" from the bound field definitions. For example, a
		/// label "Velocity", a value 3.2 and a unit "ft/s" give "Velocity 3.2 ft/s". Inputs,
		/// results, and messages plus notes form three blocks separated by blank lines. Messages
		/// and notes carry no unit. Clipboard.SetDataObject needs an STA thread.
		/// </summary>
		public override void CopyWorksheetData()
		{
			string strDischarge = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);

			string strHeadwaterElevation = fdcHeadwaterElevation.FieldDefinition.FormLabel
				+ " " + fdcHeadwaterElevation.FieldDefinition.Value.ToString() + " " +
				GetFieldDefinitionDisplayUnit(fdcHeadwaterElevation.FieldDefinition);

			string strCenterLineElevation = fdcCentroidElevation.FieldDefinition.FormLabel + " " +
				fdcCentroidElevation.FieldDefinition.Value.ToString() + " " +
				GetFieldDefinitionDisplayUnit(fdcCentroidElevation.FieldDefinition);

			string strTailwaterElevation = fdcTailwaterElevation.FieldDefinition.FormLabel +
				" " + fdcTailwaterElevation.FieldDefinition.Value.ToString() + " " +
				GetFieldDefinitionDisplayUnit(fdcTailwaterElevation.FieldDefinition);

			string strDischargeCoefficient = fdcDischargeCoefficient.FieldDefinition.FormLabel + " " +
				fdcDischargeCoefficient.FieldDefinition.Value.ToString() + " " +
				GetFieldDefinitionDisplayUnit(fdcDischargeCoefficient.FieldDefinition);

			string strOpeningWidth = fdcOpeningWidth.FieldDefinition.FormLabel + " " +
				fdcOpeningWidth.FieldDefinition.Value.ToString() + " " +
				GetFieldDefinitionDisplayUnit(fdcOpeningWidth.FieldDefinition);

			string strOpeningHeight = fdcOpeningHeight.FieldDefinition.FormLabel + " " +
				fdcOpeningHeight.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcOpeningHeight.FieldDefinition);

			string strHeadwaterHeightAboveCL = fdcHeadwaterHeightAboveCentroid.FieldDefinition.FormLabel
				+ " " + fdcHeadwaterHeightAboveCentroid.FieldDefinition.Value.ToString() + " " +
				GetFieldDefinitionDisplayUnit(fdcHeadwaterHeightAboveCentroid.FieldDefinition);

			string strTailwaterHeightAboveCL = fdcTailwaterHeightAboveCentroid.FieldDefinition.FormLabel +
				" " + fdcTailwaterHeightAboveCentroid.FieldDefinition.Value.ToString() + " " +
				GetFieldDefinitionDisplayUnit(fdcTailwaterHeightAboveCentroid.FieldDefinition);

			string strFlowArea = fdcFlowArea.FieldDefinition.FormLabel + " " +
				fdcFlowArea.FieldDefinition.Value.ToString() + " " +
				GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition);

			string strVelocity = fdcVelocity.FieldDefinition.FormLabel + " " +
				fdcVelocity.FieldDefinition.Value.ToString() + " " +
				GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);

			// Messages and notes come from the shared messages control, not from fields of this
			// form, and their lines have no unit text.
			string strMessages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel
				+ " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
			string strNotes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel
				+ " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

			Clipboard.SetDataObject(strDischarge + NewLine + strHeadwaterElevation + NewLine +
				strCenterLineElevation + NewLine + strTailwaterElevation + NewLine + strDischargeCoefficient + NewLine  
				+ strOpeningWidth + NewLine  + strOpeningHeight + NewLine + NewLine  + strHeadwaterHeightAboveCL 
				+ NewLine + strTailwaterHeightAboveCL  
				+ NewLine + strFlowArea + NewLine  + strVelocity + NewLine + NewLine + strMessages + NewLine + strNotes);
		}

		#endregion

		/// <summary>
		/// Does nothing unless HandleSolveWorksheet returns true, so the dialog opens only for a
		/// worksheet that solved. The seven worksheet inputs are passed as excluded entries. A new
		/// editor model receives a rating-table model, the current position and a copy of the
		/// current element's table setup. The dialog then runs modally with this form as owner.
		/// </summary>
		public override void OpenRatingTableSetupForm()
		{
			if (HandleSolveWorksheet())
			{
				ArrayList excludedFieldIds = new ArrayList();
				excludedFieldIds.Add(RectangularOrificeElementEditorModel.CurrentElement.Discharge);
				excludedFieldIds.Add(RectangularOrificeElementEditorModel.CurrentElement.HeadwaterElevation);
				excludedFieldIds.Add(RectangularOrificeElementEditorModel.CurrentElement.CentroidElevation);
				excludedFieldIds.Add(RectangularOrificeElementEditorModel.CurrentElement.TailwaterElevation);
				excludedFieldIds.Add(RectangularOrificeElementEditorModel.CurrentElement.DischargeCoefficient);
				excludedFieldIds.Add(RectangularOrificeElementEditorModel.CurrentElement.OpeningWidth);
				excludedFieldIds.Add(RectangularOrificeElementEditorModel.CurrentElement.OpeningHeight);

				// Works on a new editor model, so edits in the dialog go to that model rather than
				// to this worksheet's element.
				RectangularOrificeElementEditorModel newRectangularOrificeEditorModel = (RectangularOrificeElementEditorModel)RectangularOrificeElementEditorModel.NewElementEditorModel();
				newRectangularOrificeEditorModel.RatingTableElementEditorModel = new RectangularOrificeRatingTableElementEditorModel(RectangularOrificeElementEditorModel.GetRatingElementSelectableFieldIDs(),
					"RectangularOrificeRatingTableElementEditorModel", 0,
					RectangularOrificeElementEditorModel.CurrentElement.WorksheetSolveFor, newRectangularOrificeEditorModel);
				newRectangularOrificeEditorModel.Position = RectangularOrificeElementEditorModel.Position;

				// Seeds the new table setup from the current element's RatingTableSetupCollection,
				// so the dialog opens with the existing setup.
				newRectangularOrificeEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(RectangularOrificeElementEditorModel.CurrentElement.RatingTableSetupCollection);

				RatingTableSetupForm ratingTableSetupForm = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(),
					newRectangularOrificeEditorModel, excludedFieldIds, MdiParent, ProjectExplorerTreeNodeModel);

				ratingTableSetupForm.ShowDialog(this);
			}
		}

		/// <summary>
		/// Follows the same path as OpenRatingTableSetupForm, with the same seven exclusions and
		/// the same solve guard. It builds a rating-curve model, with its own
		/// RatingCurveElementManager, from the new model's selectable field IDs, and it also passes
		/// the current solve-for and friction method.
		/// </summary>
		public override void OpenRatingCurveSetupForm()
		{
			if (HandleSolveWorksheet())
			{
				// Holds two entries: the current WorksheetSolveFor cast to int, followed by the
				// fixed value 61.
				ArrayList ratingSolveFor = new ArrayList();
				ratingSolveFor.Add((int)RectangularOrificeElementEditorModel.CurrentElement.WorksheetSolveFor);
				ratingSolveFor.Add(61);

				ArrayList excludedFieldIds = new ArrayList();
				excludedFieldIds.Add(RectangularOrificeElementEditorModel.CurrentElement.Discharge);
				excludedFieldIds.Add(RectangularOrificeElementEditorModel.CurrentElement.HeadwaterElevation);
				excludedFieldIds.Add(RectangularOrificeElementEditorModel.CurrentElement.CentroidElevation);
				excludedFieldIds.Add(RectangularOrificeElementEditorModel.CurrentElement.TailwaterElevation);
				excludedFieldIds.Add(RectangularOrificeElementEditorModel.CurrentElement.DischargeCoefficient);
				excludedFieldIds.Add(RectangularOrificeElementEditorModel.CurrentElement.OpeningWidth);
				excludedFieldIds.Add(RectangularOrificeElementEditorModel.CurrentElement.OpeningHeight);

				RectangularOrificeElementEditorModel newRectangularOrificeEditorModel = (RectangularOrificeElementEditorModel)RectangularOrificeElementEditorModel.NewElementEditorModel();
				// The manager is created first because the curve editor model's constructor takes
				// it as an argument.
				newRectangularOrificeEditorModel.RectangularOrificeRatingCurveElementManager = new RatingCurveElementManager();
				newRectangularOrificeEditorModel.RatingCurveEditorModel = new RectangularOrificeRatingCurveElementEditorModel(newRectangularOrificeEditorModel,
						ratingSolveFor, newRectangularOrificeEditorModel.GetRatingElementSelectableFieldIDs(),
						"RectangularOrificeRatingCurveElementEditorModel", 0, newRectangularOrificeEditorModel.RectangularOrificeRatingCurveElementManager, newRectangularOrificeEditorModel.NumericPresentationManager,
						newRectangularOrificeEditorModel.EventChannel, newRectangularOrificeEditorModel.UndoManager,
						RectangularOrificeElementEditorModel.CurrentElement.WorksheetSolveFor,
						RectangularOrificeElementEditorModel.CurrentElement.SelectedFrictionMethod);

				newRectangularOrificeEditorModel.Position = RectangularOrificeElementEditorModel.Position;

				// Copies the current element's curve setup into the new model, so the dialog
				// starts from what the worksheet already holds.
				newRectangularOrificeEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(RectangularOrificeElementEditorModel.CurrentElement.RatingCurveSetupCollection);

				ratingCurveSetupForm = new RatingCurveSetupForm(m_formModel.NewFlowMasterFormModel(),
					newRectangularOrificeEditorModel, excludedFieldIds, MdiParent, ProjectExplorerTreeNodeModel);
				ratingCurveSetupForm.ShowDialog(this);

			}
		}
		
		#region Properties

		/// <summary>
		/// Gives the base form the report model type for this worksheet kind.
		/// </summary>
		protected override Type DetailedReportEditorModelType
		{
			get { return typeof(RectangularOrificeDetailedReportEditorModel); }
		}

		/// <summary>
		/// Gives the base form the cross-section type for this worksheet kind.
		/// </summary>
		protected override Type CrossSectionType
		{
			get { return typeof(RectangularOrificeCrossSection); }
		}

		#endregion Properties

		#region "Protected Methods"
		/// <summary>
		/// The solve button is set up before the base visual setup runs.
		/// </summary>
		protected override void InitializeVisually()
		{
			solveButtonControl.LazyInitializeVisually();
			base.InitializeVisually();
		}

		/// <summary>
		/// DoEvents clears pending window messages before the binding work. A wait cursor is shown
		/// while the eleven solve-for, input and result controls are bound. Each name passed to
		/// FieldDefinitionNamed must match a field of the element editor model. The cursor is
		/// restored before notes and messages are bound.
		/// </summary>
		protected override void InitializeBindings()
		{
			//protect
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;

			//  initialize field definiteions..................................
			fdcSolveFor.FieldDefinition = RectangularOrificeElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");

			fdcDischarge.FieldDefinition = RectangularOrificeElementEditorModel.FieldDefinitionNamed("Discharge");
			fdcHeadwaterElevation.FieldDefinition = RectangularOrificeElementEditorModel.FieldDefinitionNamed("HeadwaterElevation");
			fdcCentroidElevation.FieldDefinition = RectangularOrificeElementEditorModel.FieldDefinitionNamed("CentroidElevation");
			fdcTailwaterElevation.FieldDefinition = RectangularOrificeElementEditorModel.FieldDefinitionNamed("TailwaterElevation");
			fdcDischargeCoefficient.FieldDefinition = RectangularOrificeElementEditorModel.FieldDefinitionNamed("DischargeCoefficient");
			fdcOpeningWidth.FieldDefinition = RectangularOrificeElementEditorModel.FieldDefinitionNamed("OpeningWidth");
			fdcOpeningHeight.FieldDefinition = RectangularOrificeElementEditorModel.FieldDefinitionNamed("OpeningHeight");
			fdcHeadwaterHeightAboveCentroid.FieldDefinition = RectangularOrificeElementEditorModel.FieldDefinitionNamed("HeadwaterHeightAboveCentroid");
			fdcTailwaterHeightAboveCentroid.FieldDefinition = RectangularOrificeElementEditorModel.FieldDefinitionNamed("TailwaterHeightAboveCentroid");
			fdcFlowArea.FieldDefinition = RectangularOrificeElementEditorModel.FieldDefinitionNamed("FlowArea");
			fdcVelocity.FieldDefinition = RectangularOrificeElementEditorModel.FieldDefinitionNamed("Velocity");

			//protect
			Cursor.Current = Cursors.Default;

			// Notes and messages are bound through the shared messages control on the Messages
			// tab, after the cursor is reset.
			worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = RectangularOrificeElementEditorModel.FieldDefinitionNamed("Notes");
			worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = RectangularOrificeElementEditorModel.FieldDefinitionNamed("Messages");

            //Set the width to match text box widths
			((ComboBox)fdcSolveFor.ActiveInputControl).Width =175;  
		}


		/// <summary>
		/// This refreshes each of the form's <see cref="FieldDefinitionControl"/>s
		/// by calling <see cref="FieldDefinitionControl.RefreshControls"/>.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			// Any exception from the solve-for refresh is caught and discarded, so the remaining
			// controls still refresh. The calls after it have no guard: a throw in one of them
			// stops the rest.
			try
			{
				fdcSolveFor.RefreshControls();
			}
			catch
			{
			}

			fdcDischarge.RefreshControls();
			fdcHeadwaterElevation.RefreshControls();
			fdcCentroidElevation.RefreshControls();
			fdcTailwaterElevation.RefreshControls();
			fdcDischargeCoefficient.RefreshControls();
			fdcOpeningWidth.RefreshControls();
			fdcOpeningHeight.RefreshControls();
			fdcHeadwaterHeightAboveCentroid.RefreshControls();
			fdcTailwaterHeightAboveCentroid.RefreshControls();
			fdcFlowArea.RefreshControls();
			fdcVelocity.RefreshControls();
			worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
		}

		#endregion

		#region "Protected Methods"

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes designer components only on an explicit Dispose, not from the finalizer
			// path, and then lets the base release its own resources.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// These designer fields have no access modifier, so they are private to this form. They
		/// are created in InitializeComponent.
		/// </summary>
		TabControl tabControlExtWorksheet;
		TabPage tabPageExtCalculations;
		TabPage tabPageExtMessages;
		FieldDefinitionControl fdcSolveFor;
		Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
		WorksheetMessagesControl worksheetMessagesControl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Creates a one-image list. Index 0 is the only entry, and the Messages tab uses it while
		/// the Calculations tab shows no image.
		/// </summary>
		void InitializeIcons()
		{	
			Icon = (Icon)GraphicResourceManager.Current["worksheetorifice"];
			tabControlExtWorksheet.ImageList = new ImageList();
			tabControlExtWorksheet.ImageList.Images.Add((Icon)GraphicResourceManager.Current["informationinactive"]);
			tabPageExtMessages.ImageIndex = 0;
		}

		/// <summary>
		/// Casts FormModel on every read and throws if the form model is of another type.
		/// </summary>
		private RectangularOrificeWorksheetEditorFormModel RectangularOrificeWorksheetFormModel
		{
			get { return (RectangularOrificeWorksheetEditorFormModel)FormModel; }
		}

		/// <summary>
		/// The element editor model that supplies every field definition, the current element, the
		/// position and the selectable rating field IDs used by this form.
		/// </summary>
		private RectangularOrificeElementEditorModel RectangularOrificeElementEditorModel
		{
			get { return RectangularOrificeWorksheetFormModel.RectangularOrificeElementEditorModel;}
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.fdcHeadwaterHeightAboveCentroid = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcTailwaterHeightAboveCentroid = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panel2 = new System.Windows.Forms.Panel();
			this.fdcOpeningHeight = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcOpeningWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcTailwaterElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcCentroidElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcHeadwaterElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDischargeCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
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
			this.statusBarAdvWorksheet.Size = new System.Drawing.Size(698, 22);
			this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.fdcHeadwaterHeightAboveCentroid);
			this.panel1.Controls.Add(this.fdcTailwaterHeightAboveCentroid);
			this.panel1.Controls.Add(this.fdcVelocity);
			this.panel1.Controls.Add(this.fdcFlowArea);
			this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panel1.Location = new System.Drawing.Point(312, 45);
			this.panel1.Name = "panel1";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
			this.panel1.Size = new System.Drawing.Size(376, 184);
			this.panel1.TabIndex = 3;
			// 
			// fdcHeadwaterHeightAboveCentroid
			// 
			this.fdcHeadwaterHeightAboveCentroid.FieldDefinition = null;
			this.fdcHeadwaterHeightAboveCentroid.FieldDefinitionName = null;
			this.fdcHeadwaterHeightAboveCentroid.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcHeadwaterHeightAboveCentroid.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcHeadwaterHeightAboveCentroid.HighReadOnlyColor = false;
			this.fdcHeadwaterHeightAboveCentroid.InputBackColor = System.Drawing.Color.Empty;
			this.fdcHeadwaterHeightAboveCentroid.Location = new System.Drawing.Point(8, 8);
			this.fdcHeadwaterHeightAboveCentroid.Name = "fdcHeadwaterHeightAboveCentroid";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcHeadwaterHeightAboveCentroid, false);
			this.fdcHeadwaterHeightAboveCentroid.Size = new System.Drawing.Size(400, 22);
			this.fdcHeadwaterHeightAboveCentroid.StandardCheckBox = false;
			this.fdcHeadwaterHeightAboveCentroid.TabIndex = 0;
			this.fdcHeadwaterHeightAboveCentroid.TabStop = false;
			this.fdcHeadwaterHeightAboveCentroid.UnitsContextMenu = true;
			// 
			// fdcTailwaterHeightAboveCentroid
			// 
			this.fdcTailwaterHeightAboveCentroid.FieldDefinition = null;
			this.fdcTailwaterHeightAboveCentroid.FieldDefinitionName = null;
			this.fdcTailwaterHeightAboveCentroid.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcTailwaterHeightAboveCentroid.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcTailwaterHeightAboveCentroid.HighReadOnlyColor = false;
			this.fdcTailwaterHeightAboveCentroid.InputBackColor = System.Drawing.Color.Empty;
			this.fdcTailwaterHeightAboveCentroid.Location = new System.Drawing.Point(8, 32);
			this.fdcTailwaterHeightAboveCentroid.Name = "fdcTailwaterHeightAboveCentroid";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcTailwaterHeightAboveCentroid, false);
			this.fdcTailwaterHeightAboveCentroid.Size = new System.Drawing.Size(400, 22);
			this.fdcTailwaterHeightAboveCentroid.StandardCheckBox = false;
			this.fdcTailwaterHeightAboveCentroid.TabIndex = 1;
			this.fdcTailwaterHeightAboveCentroid.TabStop = false;
			this.fdcTailwaterHeightAboveCentroid.UnitsContextMenu = true;
			// 
			// fdcVelocity
			// 
			this.fdcVelocity.FieldDefinition = null;
			this.fdcVelocity.FieldDefinitionName = null;
			this.fdcVelocity.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcVelocity.HighReadOnlyColor = false;
			this.fdcVelocity.InputBackColor = System.Drawing.Color.Empty;
			this.fdcVelocity.Location = new System.Drawing.Point(8, 80);
			this.fdcVelocity.Name = "fdcVelocity";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocity, false);
			this.fdcVelocity.Size = new System.Drawing.Size(400, 22);
			this.fdcVelocity.StandardCheckBox = false;
			this.fdcVelocity.TabIndex = 3;
			this.fdcVelocity.TabStop = false;
			this.fdcVelocity.UnitsContextMenu = true;
			// 
			// fdcFlowArea
			// 
			this.fdcFlowArea.FieldDefinition = null;
			this.fdcFlowArea.FieldDefinitionName = null;
			this.fdcFlowArea.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcFlowArea.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcFlowArea.HighReadOnlyColor = false;
			this.fdcFlowArea.InputBackColor = System.Drawing.Color.Empty;
			this.fdcFlowArea.Location = new System.Drawing.Point(8, 56);
			this.fdcFlowArea.Name = "fdcFlowArea";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowArea, false);
			this.fdcFlowArea.Size = new System.Drawing.Size(400, 22);
			this.fdcFlowArea.StandardCheckBox = false;
			this.fdcFlowArea.TabIndex = 2;
			this.fdcFlowArea.TabStop = false;
			this.fdcFlowArea.UnitsContextMenu = true;
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel2.Controls.Add(this.fdcOpeningHeight);
			this.panel2.Controls.Add(this.fdcOpeningWidth);
			this.panel2.Controls.Add(this.fdcDischarge);
			this.panel2.Controls.Add(this.fdcTailwaterElevation);
			this.panel2.Controls.Add(this.fdcCentroidElevation);
			this.panel2.Controls.Add(this.fdcHeadwaterElevation);
			this.panel2.Controls.Add(this.fdcDischargeCoefficient);
			this.panel2.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panel2.Location = new System.Drawing.Point(0, 45);
			this.panel2.Name = "panel2";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
			this.panel2.Size = new System.Drawing.Size(312, 184);
			this.panel2.TabIndex = 2;
			// 
			// fdcOpeningHeight
			// 
			this.fdcOpeningHeight.FieldDefinition = null;
			this.fdcOpeningHeight.FieldDefinitionName = null;
			this.fdcOpeningHeight.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcOpeningHeight.HighReadOnlyColor = true;
			this.fdcOpeningHeight.InputBackColor = System.Drawing.Color.Empty;
			this.fdcOpeningHeight.Location = new System.Drawing.Point(8, 152);
			this.fdcOpeningHeight.Name = "fdcOpeningHeight";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcOpeningHeight, false);
			this.fdcOpeningHeight.Size = new System.Drawing.Size(336, 22);
			this.fdcOpeningHeight.StandardCheckBox = false;
			this.fdcOpeningHeight.TabIndex = 6;
			this.fdcOpeningHeight.UnitsContextMenu = true;
			// 
			// fdcOpeningWidth
			// 
			this.fdcOpeningWidth.FieldDefinition = null;
			this.fdcOpeningWidth.FieldDefinitionName = null;
			this.fdcOpeningWidth.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcOpeningWidth.HighReadOnlyColor = true;
			this.fdcOpeningWidth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcOpeningWidth.Location = new System.Drawing.Point(8, 128);
			this.fdcOpeningWidth.Name = "fdcOpeningWidth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcOpeningWidth, false);
			this.fdcOpeningWidth.Size = new System.Drawing.Size(336, 22);
			this.fdcOpeningWidth.StandardCheckBox = false;
			this.fdcOpeningWidth.TabIndex = 5;
			this.fdcOpeningWidth.UnitsContextMenu = true;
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
			this.fdcDischarge.Size = new System.Drawing.Size(336, 22);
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
			this.fdcTailwaterElevation.Size = new System.Drawing.Size(336, 22);
			this.fdcTailwaterElevation.StandardCheckBox = false;
			this.fdcTailwaterElevation.TabIndex = 3;
			this.fdcTailwaterElevation.UnitsContextMenu = true;
			// 
			// fdcCentroidElevation
			// 
			this.fdcCentroidElevation.FieldDefinition = null;
			this.fdcCentroidElevation.FieldDefinitionName = null;
			this.fdcCentroidElevation.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcCentroidElevation.HighReadOnlyColor = true;
			this.fdcCentroidElevation.InputBackColor = System.Drawing.Color.Empty;
			this.fdcCentroidElevation.Location = new System.Drawing.Point(8, 56);
			this.fdcCentroidElevation.Name = "fdcCentroidElevation";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcCentroidElevation, false);
			this.fdcCentroidElevation.Size = new System.Drawing.Size(336, 22);
			this.fdcCentroidElevation.StandardCheckBox = false;
			this.fdcCentroidElevation.TabIndex = 2;
			this.fdcCentroidElevation.UnitsContextMenu = true;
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
			this.fdcHeadwaterElevation.Size = new System.Drawing.Size(336, 22);
			this.fdcHeadwaterElevation.StandardCheckBox = false;
			this.fdcHeadwaterElevation.TabIndex = 1;
			this.fdcHeadwaterElevation.UnitsContextMenu = true;
			// 
			// fdcDischargeCoefficient
			// 
			this.fdcDischargeCoefficient.FieldDefinition = null;
			this.fdcDischargeCoefficient.FieldDefinitionName = null;
			this.fdcDischargeCoefficient.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcDischargeCoefficient.HighReadOnlyColor = true;
			this.fdcDischargeCoefficient.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDischargeCoefficient.Location = new System.Drawing.Point(8, 104);
			this.fdcDischargeCoefficient.Name = "fdcDischargeCoefficient";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischargeCoefficient, false);
			this.fdcDischargeCoefficient.Size = new System.Drawing.Size(336, 22);
			this.fdcDischargeCoefficient.StandardCheckBox = false;
			this.fdcDischargeCoefficient.TabIndex = 4;
			this.fdcDischargeCoefficient.UnitsContextMenu = true;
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
			this.tabControlExtWorksheet.Size = new System.Drawing.Size(696, 256);
			this.tabControlExtWorksheet.TabIndex = 4;
			this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
			// 
			// tabPageExtCalculations
			// 
			this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
			this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
			this.tabPageExtCalculations.Controls.Add(this.panel2);
			this.tabPageExtCalculations.Controls.Add(this.panel1);
			this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 23);
			this.tabPageExtCalculations.Name = "tabPageExtCalculations";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
			this.tabPageExtCalculations.Size = new System.Drawing.Size(688, 229);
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
			this.tabPageExtMessages.Size = new System.Drawing.Size(688, 230);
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
			// RectangularOrificeWorksheetForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(698, 288);
			this.Controls.Add(this.tabControlExtWorksheet);
			this.Font = new System.Drawing.Font("Arial", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "RectangularOrificeWorksheetForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Text = "RectangularOrificeWorksheetForm";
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

		/// <summary>
		/// Index 1 is the Messages tab, the second page added to the control. Switching to any
		/// other tab triggers a solve, and its result is ignored here.
		/// </summary>
		private void tabControlExtWorksheet_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (tabControlExtWorksheet.SelectedIndex != 1)
				HandleSolveWorksheet();
		}

	}
	#endregion

}
