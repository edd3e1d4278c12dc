/*
 * Provides the worksheet window for a generic orifice. It binds nine value fields, a solve-for
 * selector and a notes/messages pair to named field definitions on the orifice element editor
 * model, which it reaches through the form model. The constructor builds the controls first, then
 * sets help, the element ID, icons and the feature type. InitializeBindings, InitializeVisually
 * and RefreshBoundControls override WorksheetForm hooks. Switching tabs (except to Messages) and
 * both rating dialog requests call HandleSolveWorksheet first, and the dialogs open only when it
 * returns true. CopyWorksheetData reads the bound definitions back into a plain-text clipboard
 * summary.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;

using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Orifices;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;

using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Orifices;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;


namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Worksheet form for a generic orifice. Every value control is a FieldDefinitionControl whose
	/// FieldDefinition is null after InitializeComponent and is assigned by name in
	/// InitializeBindings.
	/// </summary>
	public class GenericOrificeWorksheetForm : WorksheetForm
	{
		/// <summary>
		/// Typed copy of the form model passed to the constructor, cast once there; the private
		/// properties below cast base.FormModel again on each access instead.
		/// </summary>
		private GenericOrificeWorksheetEditorFormModel m_GenericOrificeWorksheetFormModel;

		/// <summary>
		/// Right-hand panel holding the headwater and tailwater heights above the orifice centroid
		/// and the velocity.
		/// </summary>
		private System.Windows.Forms.Panel panel1;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
		/// <summary>
		/// Left-hand panel holding discharge, the headwater, centroid and tailwater elevations, the
		/// discharge coefficient and the opening area.
		/// </summary>
		private System.Windows.Forms.Panel panel2;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischargeOut;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTailwaterElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCentroidElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcUpstreamElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischargeCoefficient;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTailwaterHeightAboveOrificeCentroid;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcUpstreamHeightAboveOrificeCentroid;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcOpeningArea;
		/// <summary>
		/// Null until OpenRatingCurveSetupForm runs; each run replaces the previous dialog
		/// reference.
		/// </summary>
		private RatingCurveSetupForm ratingCurveSetupForm;
		private System.Windows.Forms.TabControl tabControlExtWorksheet;
		private System.Windows.Forms.TabPage tabPageExtCalculations;
		private System.Windows.Forms.TabPage tabPageExtMessages;
        private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
        private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
		/// <summary>
		/// Designer container; Dispose releases it only when it is non-null.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public GenericOrificeWorksheetForm(Syrofen.Framework.Application.SyrofenFormModel amodel, int aIdentifier, Syrofen.Framework.Adapting.ITreeNodeModel nodeModel) :
			base(amodel, aIdentifier, nodeModel)
		{
			// Must run first, because InitializeIcons and every later step that touches the tabs
			// or field controls needs the controls it creates.
			InitializeComponent();

			base.InitializeHelp(amodel.HelpFile);

			// Assigns the whole form a fixed keyword in the help file that InitializeHelp has just
			// loaded.
			this.helpProviderSyrofenForm.SetHelpKeyword(this, "25075");

			// A form model of any other type throws InvalidCastException here, before the element
			// ID is read.
			m_GenericOrificeWorksheetFormModel = (GenericOrificeWorksheetEditorFormModel)amodel;
			// Read through the GenericOrificeElementEditorModel property, which casts
			// base.FormModel rather than using the field set just above.
			m_ElementID = this.GenericOrificeElementEditorModel.ElementId;

			InitializeIcons();

			FeatureType = WorksheetForm.OtherCompanyNameFeatureType.WeirsAndOrifices;
		}

		/// <summary>
		/// Builds one "label value unit" line per bound field, joined by single spaces. For
		/// example, a field labelled Discharge with value 2.5 yields "Discharge 2.5 " followed by
		/// its display unit text. Blank lines separate three groups: the six inputs, the three
		/// derived results, and the messages/notes pair, which carry no unit. A null Value on any
		/// field throws NullReferenceException before the clipboard is touched.
		/// </summary>
		public override void CopyWorksheetData()
		{
			string sDischargeOut, sUpstreamElevation, sCentroidElevation, sTailwaterElevation, sDischargeCoefficient, sOpeningArea, sUpstreamHeightAboveCentroid,
				sTailwaterHeightAboveCentroid, sVelocity, sMessages, sNotes;

			sDischargeOut = fdcDischargeOut.FieldDefinition.FormLabel + " " + fdcDischargeOut.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDischargeOut.FieldDefinition);
			sUpstreamElevation = fdcUpstreamElevation.FieldDefinition.FormLabel + " " + fdcUpstreamElevation.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcUpstreamElevation.FieldDefinition);
			sCentroidElevation = fdcCentroidElevation.FieldDefinition.FormLabel + " " + fdcCentroidElevation.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcCentroidElevation.FieldDefinition);
			sTailwaterElevation = fdcTailwaterElevation.FieldDefinition.FormLabel + " " + fdcTailwaterElevation.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcTailwaterElevation.FieldDefinition);
			sDischargeCoefficient = fdcDischargeCoefficient.FieldDefinition.FormLabel + " " + fdcDischargeCoefficient.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDischargeCoefficient.FieldDefinition);
			sOpeningArea = fdcOpeningArea.FieldDefinition.FormLabel + " " + fdcOpeningArea.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcOpeningArea.FieldDefinition);
			sUpstreamHeightAboveCentroid = fdcUpstreamHeightAboveOrificeCentroid.FieldDefinition.FormLabel + " " + fdcUpstreamHeightAboveOrificeCentroid.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcUpstreamHeightAboveOrificeCentroid.FieldDefinition);
			sTailwaterHeightAboveCentroid = fdcTailwaterHeightAboveOrificeCentroid.FieldDefinition.FormLabel + " " + fdcTailwaterHeightAboveOrificeCentroid.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcTailwaterHeightAboveOrificeCentroid.FieldDefinition);
			sVelocity = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);
			sMessages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
			sNotes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

			// Replaces the clipboard contents with the single assembled string, only after every
			// line has been built.
			Clipboard.SetDataObject(sDischargeOut + Environment.NewLine + sUpstreamElevation + Environment.NewLine + sCentroidElevation + Environment.NewLine + sTailwaterElevation + Environment.NewLine +
				sDischargeCoefficient + Environment.NewLine + sOpeningArea + Environment.NewLine + Environment.NewLine + sUpstreamHeightAboveCentroid + Environment.NewLine + sTailwaterHeightAboveCentroid + Environment.NewLine + 
				sVelocity + Environment.NewLine + Environment.NewLine + sMessages + Environment.NewLine + sNotes);
		}

		/// <summary>
		/// Opens nothing if HandleSolveWorksheet returns false. Otherwise it gathers six field IDs
		/// from the current element, in order: discharge, headwater, centroid, tailwater,
		/// coefficient and area. The setup dialog receives them as its field list.
		/// </summary>
		public override void OpenRatingTableSetupForm()
		{
			if (HandleSolveWorksheet())
			{
				ArrayList oRatingTableFieldIDs = new ArrayList();
				oRatingTableFieldIDs.Add(this.GenericOrificeElementEditorModel.CurrentElement.Discharge);
				oRatingTableFieldIDs.Add(this.GenericOrificeElementEditorModel.CurrentElement.HeadwaterElevation);
				oRatingTableFieldIDs.Add(this.GenericOrificeElementEditorModel.CurrentElement.CentroidElevation);
				oRatingTableFieldIDs.Add(this.GenericOrificeElementEditorModel.CurrentElement.TailwaterElevation);
				oRatingTableFieldIDs.Add(this.GenericOrificeElementEditorModel.CurrentElement.DischargeCoefficient);
				oRatingTableFieldIDs.Add(this.GenericOrificeElementEditorModel.CurrentElement.OpeningArea);

				// The dialog works against a fresh element editor model rather than this
				// worksheet's model. The steps below seed that model with a rating table editor
				// model, the worksheet position and the existing table setup collection.
				GenericOrificeElementEditorModel newGenericOrificeWorksheetElementEditorModel = (GenericOrificeElementEditorModel)GenericOrificeElementEditorModel.NewElementEditorModel();
				// Arguments are the selectable field IDs, the editor model's name string, 0, the
				// current solve-for choice and the new model as owner.
				newGenericOrificeWorksheetElementEditorModel.RatingTableElementEditorModel = new GenericOrificeRatingTableElementEditorModel(
					GenericOrificeElementEditorModel.GetRatingElementSelectableFieldIDs(), "GenericOrificeRatingTableElementEditorModel",
					0, this.GenericOrificeElementEditorModel.CurrentElement.WorksheetSolveFor, newGenericOrificeWorksheetElementEditorModel);
				newGenericOrificeWorksheetElementEditorModel.Position = this.GenericOrificeElementEditorModel.Position;

				// Needs RatingTableElementEditorModel assigned first; copies the worksheet's saved
				// table setup rows so the dialog starts from the earlier setup.
				newGenericOrificeWorksheetElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(
					this.GenericOrificeElementEditorModel.CurrentElement.RatingTableSetupCollection);

				// Shown modally with this form as owner, so control returns here only after the
				// dialog closes.
				RatingTableSetupForm frmRatingTableSetup = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(), newGenericOrificeWorksheetElementEditorModel, oRatingTableFieldIDs, this.MdiParent, this.ProjectExplorerTreeNodeModel);
				frmRatingTableSetup.ShowDialog(this);
			}
		}

		/// <summary>
		/// Uses the same solve-first guard as the rating table path. The fixed list pairs the
		/// current solve-for value, converted to int, with the constant 61. The selectable list
		/// holds the same six field IDs as the rating table.
		/// </summary>
		public override void OpenRatingCurveSetupForm()
		{
			if (HandleSolveWorksheet())
			{
				ArrayList oRatingCurveFixedSelectableFieldIDs = new ArrayList();
				oRatingCurveFixedSelectableFieldIDs.Add(Convert.ToInt32(this.GenericOrificeElementEditorModel.CurrentElement.WorksheetSolveFor));
				oRatingCurveFixedSelectableFieldIDs.Add(61);

				ArrayList oRatingCurveSelectableFieldIDs = new ArrayList();
				oRatingCurveSelectableFieldIDs.Add(this.GenericOrificeElementEditorModel.CurrentElement.Discharge);
				oRatingCurveSelectableFieldIDs.Add(this.GenericOrificeElementEditorModel.CurrentElement.HeadwaterElevation);
				oRatingCurveSelectableFieldIDs.Add(this.GenericOrificeElementEditorModel.CurrentElement.CentroidElevation);
				oRatingCurveSelectableFieldIDs.Add(this.GenericOrificeElementEditorModel.CurrentElement.TailwaterElevation);
				oRatingCurveSelectableFieldIDs.Add(this.GenericOrificeElementEditorModel.CurrentElement.DischargeCoefficient);
				oRatingCurveSelectableFieldIDs.Add(this.GenericOrificeElementEditorModel.CurrentElement.OpeningArea);

				GenericOrificeElementEditorModel newGenericOrificeWorksheetElementEditorModel = (GenericOrificeElementEditorModel)GenericOrificeElementEditorModel.NewElementEditorModel();
				// The manager must exist before the curve editor model is built. That constructor
				// receives it, along with the new model's presentation manager, event channel,
				// undo manager, solve-for choice and friction method.
				newGenericOrificeWorksheetElementEditorModel.GenericOrificeRatingCurveElementManager = new RatingCurveElementManager();
				newGenericOrificeWorksheetElementEditorModel.RatingCurveEditorModel = new GenericOrificeRatingCurveElementEditorModel(
					newGenericOrificeWorksheetElementEditorModel, oRatingCurveFixedSelectableFieldIDs, newGenericOrificeWorksheetElementEditorModel.GetRatingElementSelectableFieldIDs(),
					"GenericOrificeRatingCurveElementEditorModel", 0, newGenericOrificeWorksheetElementEditorModel.GenericOrificeRatingCurveElementManager,
					newGenericOrificeWorksheetElementEditorModel.NumericPresentationManager, newGenericOrificeWorksheetElementEditorModel.EventChannel, newGenericOrificeWorksheetElementEditorModel.UndoManager, 
					this.GenericOrificeElementEditorModel.CurrentElement.WorksheetSolveFor, GenericOrificeElementEditorModel.CurrentElement.SelectedFrictionMethod);
				newGenericOrificeWorksheetElementEditorModel.Position = this.GenericOrificeElementEditorModel.Position;

				// Requires RatingCurveEditorModel from the previous step; copies the worksheet's
				// saved curve setup collection into it.
				newGenericOrificeWorksheetElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(
					this.GenericOrificeElementEditorModel.CurrentElement.RatingCurveSetupCollection);

				// Kept in the ratingCurveSetupForm field, then shown modally with this form as
				// owner.
				this.ratingCurveSetupForm = new RatingCurveSetupForm(m_formModel.NewFlowMasterFormModel(), newGenericOrificeWorksheetElementEditorModel, oRatingCurveSelectableFieldIDs, this.MdiParent,
					this.ProjectExplorerTreeNodeModel);
				ratingCurveSetupForm.ShowDialog(this);
			}
		}

		/// <summary>
		/// Tells the WorksheetForm base which editor model type serves this worksheet's detailed
		/// report.
		/// </summary>
		protected override Type DetailedReportEditorModelType
		{
			get { return typeof(GenericOrificeDetailedReportEditorModel); }
		}

		/// <summary>
		/// Returns null because this worksheet supplies no cross-section type.
		/// </summary>
		protected override Type CrossSectionType
		{
			get { return null; }
		}

		protected override void InitializeVisually()
		{
			// Initializes the solve button before the base visual setup runs.
			solveButtonControl.LazyInitializeVisually();

			base.InitializeVisually();
		}

		protected override void InitializeBindings()
		{
			// Processes pending window messages so the form can paint before the wait cursor
			// appears for binding.
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;

			// Each control binds to a field definition by name, and the names must match the
			// element editor model's. For example, the Upstream controls bind HeadwaterElevation
			// and HeadwaterHeightAboveCentroid.
			this.fdcSolveFor.FieldDefinition = this.GenericOrificeElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
			this.fdcDischargeOut.FieldDefinition = this.GenericOrificeElementEditorModel.FieldDefinitionNamed("Discharge");
			this.fdcUpstreamElevation.FieldDefinition = this.GenericOrificeElementEditorModel.FieldDefinitionNamed("HeadwaterElevation");
			this.fdcCentroidElevation.FieldDefinition = this.GenericOrificeElementEditorModel.FieldDefinitionNamed("CentroidElevation");
			this.fdcTailwaterElevation.FieldDefinition = this.GenericOrificeElementEditorModel.FieldDefinitionNamed("TailwaterElevation");
			this.fdcDischargeCoefficient.FieldDefinition = this.GenericOrificeElementEditorModel.FieldDefinitionNamed("DischargeCoefficient");
			this.fdcOpeningArea.FieldDefinition = this.GenericOrificeElementEditorModel.FieldDefinitionNamed("OpeningArea");
			this.fdcUpstreamHeightAboveOrificeCentroid.FieldDefinition = this.GenericOrificeElementEditorModel.FieldDefinitionNamed("HeadwaterHeightAboveCentroid");
			this.fdcTailwaterHeightAboveOrificeCentroid.FieldDefinition = this.GenericOrificeElementEditorModel.FieldDefinitionNamed("TailwaterHeightAboveCentroid");
			this.fdcVelocity.FieldDefinition = this.GenericOrificeElementEditorModel.FieldDefinitionNamed("Velocity");

			// The cursor is restored before the notes and messages bindings, which run under the
			// default cursor.
			Cursor.Current = Cursors.Default;

			this.worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = this.GenericOrificeElementEditorModel.FieldDefinitionNamed("Notes");
            // After this binding, the solve-for input control is cast to ComboBox and widened to
            // 175 pixels. That cast works only once the WorksheetSolveFor definition is bound and
            // yields a combo box.
            this.worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = this.GenericOrificeElementEditorModel.FieldDefinitionNamed("Messages");

			((ComboBox)this.fdcSolveFor.ActiveInputControl).Width = 175;
		}

		/// <summary>
		/// Releases designer components only on explicit disposal, then always defers to the base
		/// class.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Pulls current model values into every bound control. Any exception from the solve-for
		/// refresh is discarded so the remaining controls still refresh; exceptions from the others
		/// propagate.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			try
			{
				this.fdcSolveFor.RefreshControls();
			}
			catch
			{}

			this.fdcDischargeOut.RefreshControls();
			this.fdcUpstreamElevation.RefreshControls();
			this.fdcCentroidElevation.RefreshControls();
			this.fdcTailwaterElevation.RefreshControls();
			this.fdcDischargeCoefficient.RefreshControls();
			this.fdcOpeningArea.RefreshControls();
			this.fdcUpstreamHeightAboveOrificeCentroid.RefreshControls();
			this.fdcTailwaterHeightAboveOrificeCentroid.RefreshControls();
			this.fdcVelocity.RefreshControls();
			
			// Notes and messages sit on the Messages tab but are refreshed here together with the
			// Calculations controls.
			this.worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
            this.worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
		}

		private void InitializeIcons()
		{
			// Form icon looked up by the resource key "worksheetorifice"; the cast throws if that
			// resource is not an Icon.
			base.Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["worksheetorifice"];

            // The tab control shares the toolbar image list so the Messages tab can take its icon
            // by index; the Calculations tab is given none.
            this.tabControlExtWorksheet.ImageList = Images.ToolbarMenuImages.Images;
            this.tabPageExtMessages.ImageIndex = 36;
		}

		private void tabControlExtWorksheet_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 1 is the Messages tab, added second. Selecting it does not solve, while
			// returning to Calculations solves the worksheet with the current inputs.
			if (this.tabControlExtWorksheet.SelectedIndex != 1)
			{
				this.HandleSolveWorksheet();
			}
		}

		private GenericOrificeWorksheetEditorFormModel GenericOrificeWorksheetFormModel
		{
			// Casts on every access, so a form model of another type throws InvalidCastException
			// here.
			get { return (GenericOrificeWorksheetEditorFormModel)base.FormModel; }
		}

		private GenericOrificeElementEditorModel GenericOrificeElementEditorModel
		{
			// Element editor model held by the form model. Every binding, both rating dialogs and
			// the element ID go through this property.
			get { return this.GenericOrificeWorksheetFormModel.GenericOrificeElementEditorModel; }
		}



		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.fdcUpstreamHeightAboveOrificeCentroid = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcTailwaterHeightAboveOrificeCentroid = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panel2 = new System.Windows.Forms.Panel();
			this.fdcOpeningArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDischargeOut = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcTailwaterElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcCentroidElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcUpstreamElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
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
			this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 242);
			this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
			this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
			this.statusBarAdvWorksheet.Size = new System.Drawing.Size(698, 22);
			this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.fdcUpstreamHeightAboveOrificeCentroid);
			this.panel1.Controls.Add(this.fdcTailwaterHeightAboveOrificeCentroid);
			this.panel1.Controls.Add(this.fdcVelocity);
			this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panel1.Location = new System.Drawing.Point(312, 45);
			this.panel1.Name = "panel1";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
			this.panel1.Size = new System.Drawing.Size(376, 160);
			this.panel1.TabIndex = 3;

            // 
			// fdcHeadwaterHeightAboveCentroid
			// 
			this.fdcUpstreamHeightAboveOrificeCentroid.FieldDefinition = null;
			this.fdcUpstreamHeightAboveOrificeCentroid.FieldDefinitionName = null;
			this.fdcUpstreamHeightAboveOrificeCentroid.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcUpstreamHeightAboveOrificeCentroid.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcUpstreamHeightAboveOrificeCentroid.HighReadOnlyColor = false;
			this.fdcUpstreamHeightAboveOrificeCentroid.InputBackColor = System.Drawing.Color.Empty;
			this.fdcUpstreamHeightAboveOrificeCentroid.Location = new System.Drawing.Point(8, 8);
			this.fdcUpstreamHeightAboveOrificeCentroid.Name = "fdcHeadwaterHeightAboveCentroid";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcUpstreamHeightAboveOrificeCentroid, false);
			this.fdcUpstreamHeightAboveOrificeCentroid.Size = new System.Drawing.Size(400, 22);
			this.fdcUpstreamHeightAboveOrificeCentroid.StandardCheckBox = false;
			this.fdcUpstreamHeightAboveOrificeCentroid.TabIndex = 0;
			this.fdcUpstreamHeightAboveOrificeCentroid.TabStop = false;
			this.fdcUpstreamHeightAboveOrificeCentroid.UnitsContextMenu = true;
			// 
			// fdcTailwaterHeightAboveCentroid
			// 
			this.fdcTailwaterHeightAboveOrificeCentroid.FieldDefinition = null;
			this.fdcTailwaterHeightAboveOrificeCentroid.FieldDefinitionName = null;
			this.fdcTailwaterHeightAboveOrificeCentroid.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcTailwaterHeightAboveOrificeCentroid.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcTailwaterHeightAboveOrificeCentroid.HighReadOnlyColor = false;
			this.fdcTailwaterHeightAboveOrificeCentroid.InputBackColor = System.Drawing.Color.Empty;
			this.fdcTailwaterHeightAboveOrificeCentroid.Location = new System.Drawing.Point(8, 32);
			this.fdcTailwaterHeightAboveOrificeCentroid.Name = "fdcTailwaterHeightAboveCentroid";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcTailwaterHeightAboveOrificeCentroid, false);
			this.fdcTailwaterHeightAboveOrificeCentroid.Size = new System.Drawing.Size(400, 22);
			this.fdcTailwaterHeightAboveOrificeCentroid.StandardCheckBox = false;
			this.fdcTailwaterHeightAboveOrificeCentroid.TabIndex = 1;
			this.fdcTailwaterHeightAboveOrificeCentroid.TabStop = false;
			this.fdcTailwaterHeightAboveOrificeCentroid.UnitsContextMenu = true;
			// 
			// fdcVelocity
			// 
			this.fdcVelocity.FieldDefinition = null;
			this.fdcVelocity.FieldDefinitionName = null;
			this.fdcVelocity.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcVelocity.HighReadOnlyColor = false;
			this.fdcVelocity.InputBackColor = System.Drawing.Color.Empty;
			this.fdcVelocity.Location = new System.Drawing.Point(8, 56);
			this.fdcVelocity.Name = "fdcVelocity";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocity, false);
			this.fdcVelocity.Size = new System.Drawing.Size(400, 22);
			this.fdcVelocity.StandardCheckBox = false;
			this.fdcVelocity.TabIndex = 2;
			this.fdcVelocity.TabStop = false;
			this.fdcVelocity.UnitsContextMenu = true;
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel2.Controls.Add(this.fdcOpeningArea);
			this.panel2.Controls.Add(this.fdcDischargeOut);
			this.panel2.Controls.Add(this.fdcTailwaterElevation);
			this.panel2.Controls.Add(this.fdcCentroidElevation);
			this.panel2.Controls.Add(this.fdcUpstreamElevation);
			this.panel2.Controls.Add(this.fdcDischargeCoefficient);
			this.panel2.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panel2.Location = new System.Drawing.Point(0, 45);
			this.panel2.Name = "panel2";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
			this.panel2.Size = new System.Drawing.Size(312, 164);
			this.panel2.TabIndex = 2;
			// 
			// fdcOpeningArea
			// 
			this.fdcOpeningArea.FieldDefinition = null;
			this.fdcOpeningArea.FieldDefinitionName = null;
			this.fdcOpeningArea.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcOpeningArea.HighReadOnlyColor = true;
			this.fdcOpeningArea.InputBackColor = System.Drawing.Color.Empty;
			this.fdcOpeningArea.Location = new System.Drawing.Point(8, 128);
			this.fdcOpeningArea.Name = "fdcOpeningArea";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcOpeningArea, false);
			this.fdcOpeningArea.Size = new System.Drawing.Size(336, 22);
			this.fdcOpeningArea.StandardCheckBox = false;
			this.fdcOpeningArea.TabIndex = 5;
			this.fdcOpeningArea.UnitsContextMenu = true;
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
			// fdcUpstreamElevation
			// 
			this.fdcUpstreamElevation.FieldDefinition = null;
			this.fdcUpstreamElevation.FieldDefinitionName = null;
			this.fdcUpstreamElevation.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcUpstreamElevation.HighReadOnlyColor = true;
			this.fdcUpstreamElevation.InputBackColor = System.Drawing.Color.Empty;
			this.fdcUpstreamElevation.Location = new System.Drawing.Point(8, 32);
			this.fdcUpstreamElevation.Name = "fdcHeadwaterElevation";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcUpstreamElevation, false);
			this.fdcUpstreamElevation.Size = new System.Drawing.Size(336, 22);
			this.fdcUpstreamElevation.StandardCheckBox = false;
			this.fdcUpstreamElevation.TabIndex = 1;
			this.fdcUpstreamElevation.UnitsContextMenu = true;
			// 
			// fdcDischargeOut
			// 
			this.fdcDischargeOut.FieldDefinition = null;
			this.fdcDischargeOut.FieldDefinitionName = null;
			this.fdcDischargeOut.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcDischargeOut.HighReadOnlyColor = true;
			this.fdcDischargeOut.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDischargeOut.Location = new System.Drawing.Point(8, 8);
			this.fdcDischargeOut.Name = "fdcDischarge";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischargeOut, false);
			this.fdcDischargeOut.Size = new System.Drawing.Size(336, 22);
			this.fdcDischargeOut.StandardCheckBox = false;
			this.fdcDischargeOut.TabIndex = 0;
			this.fdcDischargeOut.UnitsContextMenu = true;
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
			this.tabControlExtWorksheet.Size = new System.Drawing.Size(696, 232);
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
			this.tabPageExtCalculations.Size = new System.Drawing.Size(688, 206);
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
			this.tabPageExtMessages.Size = new System.Drawing.Size(688, 206);
			this.tabPageExtMessages.TabIndex = 1;
			this.tabPageExtMessages.Text = "Messages";
            this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
            this.worksheetMessagesControl.Name = "worksheetMessagesControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
            this.worksheetMessagesControl.Size = new System.Drawing.Size(680, 184);
            this.worksheetMessagesControl.TabIndex = 0;
            // 
            // solveButtonControl
            // 
            this.solveButtonControl.Location = new System.Drawing.Point(256, 12);
            this.solveButtonControl.Name = "solveButtonControl";
            this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
            this.solveButtonControl.TabIndex = 4;
			// 
			// GenericOrificeWorksheetForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(698, 264);
			this.Controls.Add(this.tabControlExtWorksheet);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "GenericOrificeWorksheetForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Text = "Generic Orifice";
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
