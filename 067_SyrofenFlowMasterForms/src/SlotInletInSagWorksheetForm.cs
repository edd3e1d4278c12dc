/*
 * Shows a slot-inlet-in-sag worksheet: fourteen field controls plus notes and messages are bound
 * by name to fields of the element editor model, refreshed when the model changes, and copied to
 * the clipboard as text. The designer leaves every FieldDefinition null, and InitializeBindings is
 * what supplies them, so the other members that read them rely on binding having happened. Solving
 * goes through HandleSolveWorksheet, which also picks the Messages tab icon. The rating table and
 * rating curve dialogs first run that solve, then build a fresh element editor model seeded from
 * the current element's setup collections.
 */
using System;
using Syrofen.FlowMaster.Adapting.Inlets;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Application.Inlets;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.Reporting;

using Syrofen.FlowMaster.Images;

namespace Syrofen.FlowMaster.Forms
{
	public partial class SlotInletInSagWorksheetForm : WorksheetForm
	{
		#region Initialize and cleanup
		//--------------------------------------------------------------------------
		public SlotInletInSagWorksheetForm(SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel)
			: base(amodel, aIdentifier, nodeModel)
		{
			// Must run before InitializeIcons, which sets properties on tabControlExtWorksheet and
			// tabPageExtMessages, and those controls are only created here.
			InitializeComponent();
			// Throws InvalidCastException if the model passed in is not a
			// SlotInletInSagEditorFormModel.
			m_SlotInletInSagWorksheetFormModel = (SlotInletInSagEditorFormModel)amodel;
			// Read through the SlotInletInSagElementEditorModel property, which casts FormModel,
			// so FormModel must already hold this editor form model type.
			m_ElementID = SlotInletInSagElementEditorModel.ElementId;										
			InitializeIcons();
			FeatureType = OtherCompanyNameFeatureType.Inlets;  
		}
		#endregion

		#region Implemented methods
		//--------------------------------------------------------------------------
		public override void CopyWorksheetData()
		{
			// Each line is "label value unit" joined by single spaces; for example, a label
			// "Discharge", a value 10 and a unit "L/s" give "Discharge 10 L/s".
			string textDischarge = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);
			string textSpread = fdcSpread.FieldDefinition.FormLabel + " " + fdcSpread.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcSpread.FieldDefinition);
			string textGutterWidth = fdcGutterWidth.FieldDefinition.FormLabel + " " + fdcGutterWidth.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcGutterWidth.FieldDefinition);
			string textGutterCrossSlope = fdcGutterCrossSlope.FieldDefinition.FormLabel + " " + fdcGutterCrossSlope.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcGutterCrossSlope.FieldDefinition);
			string textRoadCrossSlope = fdcRoadCrossSlope.FieldDefinition.FormLabel + " " + fdcRoadCrossSlope.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcRoadCrossSlope.FieldDefinition);
			
			string textSlotWidth = fdcSlotWidth.FieldDefinition.FormLabel + " " + fdcSlotWidth.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcSlotWidth.FieldDefinition);
			string textSlotLength = fdcSlotLength.FieldDefinition.FormLabel + " " + fdcSlotLength.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcSlotLength.FieldDefinition);
			string textLocalDepression = fdcLocalDepression.FieldDefinition.FormLabel + " " + fdcLocalDepression.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcLocalDepression.FieldDefinition);
			string textLocalDepressionWidth = fdcLocalDepressionWidth.FieldDefinition.FormLabel + " " + fdcLocalDepressionWidth.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcLocalDepressionWidth.FieldDefinition);

			string textDepth = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcDepth.FieldDefinition);
			string textGutterDepression = fdcGutterDepression.FieldDefinition.FormLabel + " " + fdcGutterDepression.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcGutterDepression.FieldDefinition);
			string textTotalDepression = fdcTotalDepression.FieldDefinition.FormLabel + " " + fdcTotalDepression.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcTotalDepression.FieldDefinition);
			string textOpenSlotArea = fdcOpenSlotArea.FieldDefinition.FormLabel + " " + fdcOpenSlotArea.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcOpenSlotArea.FieldDefinition);

			// Messages and notes carry no unit, so only the label and the value are joined.
			string textMessages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value;
			string textNotes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value;

			// Blank lines split the text into four groups: gutter inputs, slot inputs, computed
			// results, then messages and notes. With the one-argument SetDataObject overload, the
			// text does not stay on the clipboard after the application exits.
			Clipboard.SetDataObject
				(
				textDischarge + NewLine +
				textSpread + NewLine +
				textGutterWidth + NewLine +
				textGutterCrossSlope + NewLine +
				textRoadCrossSlope + NewLine +
				NewLine +
				textSlotWidth + NewLine +
				textSlotLength + NewLine +
				textLocalDepression + NewLine +
				textLocalDepressionWidth + NewLine +
				NewLine +
				textDepth + NewLine +
				textGutterDepression + NewLine +
				textTotalDepression + NewLine +
				textOpenSlotArea + NewLine +
				NewLine +
				textMessages + NewLine +
				textNotes
				);   
		}
		//--------------------------------------------------------------------------
		public override void OpenRatingTableSetupForm()
		{
			// The dialog opens only when the solve handling returns true, so it is seeded from
			// values that were just solved.
			if (HandleSolveWorksheet())
			{
				// The ten fields offered to the rating table are the nine inputs plus Depth; the
				// other computed results are left out.
				ArrayList allowableFields = new ArrayList();

				allowableFields.Add(SlotInletInSagElementEditorModel.CurrentElement.Discharge);
				allowableFields.Add(SlotInletInSagElementEditorModel.CurrentElement.Spread);
				allowableFields.Add(SlotInletInSagElementEditorModel.CurrentElement.GutterWidth);
				allowableFields.Add(SlotInletInSagElementEditorModel.CurrentElement.GutterCrossSlope);
				allowableFields.Add(SlotInletInSagElementEditorModel.CurrentElement.RoadCrossSlope);
				allowableFields.Add(SlotInletInSagElementEditorModel.CurrentElement.SlotWidth);
				allowableFields.Add(SlotInletInSagElementEditorModel.CurrentElement.SlotLength);
				allowableFields.Add(SlotInletInSagElementEditorModel.CurrentElement.LocalDepression);
				allowableFields.Add(SlotInletInSagElementEditorModel.CurrentElement.LocalDepressionWidth);
				allowableFields.Add(SlotInletInSagElementEditorModel.CurrentElement.Depth);

				// A fresh editor model is used so the dialog never edits the open worksheet's
				// model directly. Its rating table model takes the current model's selectable
				// field IDs, an identifier of 0 and the current solve-for choice.
				SlotInletInSagElementEditorModel newElementEditorModel = (SlotInletInSagElementEditorModel)SlotInletInSagElementEditorModel.NewElementEditorModel();
				newElementEditorModel.RatingTableElementEditorModel = new SlotInletInSagRatingTableElementEditorModel(
					SlotInletInSagElementEditorModel.GetRatingElementSelectableFieldIDs(),
					"SlotInletInSagRatingTableElementEditorModel", 0,
					SlotInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor,
					newElementEditorModel);

				// Copying the position and the saved setup collection makes the dialog start from
				// the worksheet's existing rating table setup.
				newElementEditorModel.Position = SlotInletInSagElementEditorModel.Position;
				newElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(
					SlotInletInSagElementEditorModel.CurrentElement.RatingTableSetupCollection);
				RatingTableSetupForm newForm = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(), newElementEditorModel,
					allowableFields, MdiParent, ProjectExplorerTreeNodeModel);
				// Modal, with this form as owner, so the worksheet stays blocked until the dialog
				// closes.
				newForm.ShowDialog(this);
			}
		}
		//--------------------------------------------------------------------------
		public override void OpenRatingCurveSetupForm()
		{
			if (HandleSolveWorksheet())
			{
				ArrayList calculationFields = new ArrayList();
				// Holds two ints: the current solve-for value and Depth. If the worksheet already
				// solves for Depth, Depth appears twice.
				calculationFields.Add((int)SlotInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor);
				calculationFields.Add((int)WorksheetSolveFor.Depth);
				ArrayList intermediateFields = new ArrayList();

				// The same nine inputs as the rating table list, but without Depth, which the
				// curve takes as a calculation field instead.
				intermediateFields.Add(SlotInletInSagElementEditorModel.CurrentElement.Discharge);
				intermediateFields.Add(SlotInletInSagElementEditorModel.CurrentElement.Spread);
				intermediateFields.Add(SlotInletInSagElementEditorModel.CurrentElement.GutterWidth);
				intermediateFields.Add(SlotInletInSagElementEditorModel.CurrentElement.GutterCrossSlope);
				intermediateFields.Add(SlotInletInSagElementEditorModel.CurrentElement.RoadCrossSlope);
				intermediateFields.Add(SlotInletInSagElementEditorModel.CurrentElement.SlotWidth);
				intermediateFields.Add(SlotInletInSagElementEditorModel.CurrentElement.SlotLength);
				intermediateFields.Add(SlotInletInSagElementEditorModel.CurrentElement.LocalDepression);
				intermediateFields.Add(SlotInletInSagElementEditorModel.CurrentElement.LocalDepressionWidth);

				var newElementEditorModel = (SlotInletInSagElementEditorModel)SlotInletInSagElementEditorModel.NewElementEditorModel();
				// Unlike the rating table path, the curve editor model draws its selectable field
				// IDs, presentation manager, event channel and undo manager from the new model.
				// Only the solve-for choice and the friction method come from the current element.
				newElementEditorModel.SlotInletInSagRatingCurveElementManager = new RatingCurveElementManager();
				newElementEditorModel.RatingCurveEditorModel = new SlotInletInSagRatingCurveElementEditorModel(
					newElementEditorModel, calculationFields,
					newElementEditorModel.GetRatingElementSelectableFieldIDs(),
					"SlotInletInSagRatingCurveElementEditorModel", 0,
					newElementEditorModel.SlotInletInSagRatingCurveElementManager,
					newElementEditorModel.NumericPresentationManager,
					newElementEditorModel.EventChannel,
					newElementEditorModel.UndoManager,
					SlotInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor,
					SlotInletInSagElementEditorModel.CurrentElement.SelectedFrictionMethod);

				newElementEditorModel.Position = SlotInletInSagElementEditorModel.Position;
				// Seeds the new curve setup from the worksheet's saved collection, so earlier
				// curve settings reappear in the dialog.
				newElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(
					SlotInletInSagElementEditorModel.CurrentElement.RatingCurveSetupCollection);
				RatingCurveSetupForm newForm = new RatingCurveSetupForm(m_formModel.NewFlowMasterFormModel(), newElementEditorModel,
					intermediateFields, MdiParent, ProjectExplorerTreeNodeModel);

				newForm.ShowDialog(this);
			}
		}

		/// <summary>
		/// Gives the base form the detailed-report editor model type to use for this worksheet
		/// kind.
		/// </summary>
		protected override Type DetailedReportEditorModelType
		{
			get { return typeof (SlotInletInSagDetailedReportEditorModel); }
		}


		/// <summary>
		/// Gives the base form the cross-section type for this worksheet kind.
		/// </summary>
		protected override Type CrossSectionType
		{
			get { return typeof (SlotInletInSagCrossSection); }
		}

		#endregion


		#region Other overrides
		//--------------------------------------------------------------------------
		protected override void InitializeVisually()
		{
			// The solve button is prepared before the base visual initialization runs.
			solveButtonControl.LazyInitializeVisually();

			base.InitializeVisually();
		}
		//--------------------------------------------------------------------------
		protected override void InitializeBindings()
		{
			// Pending window messages are processed before the wait cursor is shown. The cursor
			// then stays busy while the fourteen main controls are bound.
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;
			// Each string must match a field name in the element editor model; these are the same
			// fields that CopyWorksheetData and RefreshBoundControls read later.
			fdcSolveFor.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
			fdcDischarge.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("Discharge");
			fdcSpread.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("Spread");
			fdcGutterWidth.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("GutterWidth");
			fdcGutterCrossSlope.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("GutterCrossSlope");
			fdcRoadCrossSlope.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("RoadCrossSlope");
			fdcSlotWidth.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("SlotWidth");
			fdcSlotLength.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("SlotLength");
			fdcLocalDepression.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("LocalDepression");
			fdcLocalDepressionWidth.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("LocalDepressionWidth");
			fdcDepth.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("Depth");
			fdcGutterDepression.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("GutterDepression");
			fdcTotalDepression.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("TotalDepression");
			fdcOpenSlotArea.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("OpenSlotArea");
			Cursor.Current = Cursors.Default;

			// Notes and messages are bound after the cursor is reset, so their binding is not
			// covered by the wait cursor.
			worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("Notes");
			worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = SlotInletInSagElementEditorModel.FieldDefinitionNamed("Messages");

			((ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;
		}
		//--------------------------------------------------------------------------
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			// In some circumstances, doing this this crashes because the ComboBox data
			// source is not set to anything. However even if the data source isn't set
			// it still says that it is the ComboBox does contain values and can
			// be refreshed.
			try
			{
				// Only the solve-for refresh is wrapped; every exception it throws is swallowed,
				// while a failure in any later refresh still propagates.
				fdcSolveFor.RefreshControls();
			}
			catch {}

			// Refreshes every control bound in InitializeBindings, so a field added there must
			// also be added here.
			fdcDischarge.RefreshControls();
			fdcSpread.RefreshControls();
			fdcGutterWidth.RefreshControls();
			fdcGutterCrossSlope.RefreshControls();
			fdcRoadCrossSlope.RefreshControls();
			fdcSlotWidth.RefreshControls();
			fdcSlotLength.RefreshControls();
			fdcLocalDepression.RefreshControls();
			fdcLocalDepressionWidth.RefreshControls();
			fdcDepth.RefreshControls();
			fdcGutterDepression.RefreshControls();
			fdcTotalDepression.RefreshControls();
			fdcOpenSlotArea.RefreshControls();
			worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();   
		}
		//--------------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			// Child components are released only on an explicit Dispose, not during finalization.
			if (disposing)
			{
				#region Dispose components
				// components starts as null, and the check skips it when nothing has created it.
				if (components != null)
				{
					components.Dispose();
				}
				#endregion
			}
			// The base dispose runs in both cases.
			base.Dispose(disposing);
		}
		//--------------------------------------------------------------------------
		protected override bool HandleSolveWorksheet()
		{
			// The base solve runs first, so the icon below reflects the messages from this solve.
			bool returnValue = base.HandleSolveWorksheet();
			// Only an exact empty string selects the empty icon; a null value compares unequal to
			// "" and shows the normal messages icon.
			if (((FlowMasterFormModel)FormModel).ElementEditorModel.CurrentElement.CalculationMessages == "")
				tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTabEmpty;
			else
				tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTab;
			// The base result is passed through unchanged, and the rating dialogs rely on it.
			return returnValue;
		}
		#endregion

		#region Private methods
		//----------------------------------------------------------------------
		/// <summary>
		/// Gets the slot inlet in sag editor form model.
		/// </summary>
		/// <value>The slot inlet in sag editor form model.</value>
		//----------------------------------------------------------------------
		private SlotInletInSagEditorFormModel SlotInletInSagEditorFormModel
		{
			// Throws InvalidCastException if FormModel holds any other type.
			get { return (SlotInletInSagEditorFormModel)FormModel; }
		}
		//--------------------------------------------------------------------------
		/// <summary>
		/// Gets the slot inlet in sag element editor model.
		/// </summary>
		/// <value>The slot inlet in sag element editor model.</value>
		//--------------------------------------------------------------------------
		private SlotInletInSagElementEditorModel SlotInletInSagElementEditorModel
		{
			// Every call goes back through FormModel, so it always reflects the form model's
			// current element editor model.
			get { return SlotInletInSagEditorFormModel.SlotInletInSagElementEditorModel; }
		}
		//--------------------------------------------------------------------------
		private void InitializeIcons()
		{
			// Looks up the resource by the key "worksheetinlet" and casts it to Icon, so a missing
			// or non-icon resource fails here.
			Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["worksheetinlet"];
			tabControlExtWorksheet.ImageList = Images.ToolbarMenuImages.Images;
			// Starts with the empty-messages icon until the first solve sets it.
			tabPageExtMessages.ImageIndex = ToolbarMenuImages.MessagesTabEmpty;
		}
		//--------------------------------------------------------------------------
		private void tabControlExtWorksheet_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 1 is the Messages page, the second page added to this tab control. Moving to
			// any other page solves the worksheet, and the return value is ignored.
			if (tabControlExtWorksheet.SelectedIndex != 1)
				this.HandleSolveWorksheet();
		}
		#endregion

		#region Generated by ObjectPlanet/VS.NET
		// NOTE: The following procedure is required by the ObjectPlanet/VS.NET Designer
		// It can be modified using the ObjectPlanet/VS.NET Designer.
		// Do not modify it using the code editor.

		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRoadCrossSlope;
		/// <summary>
		/// The gutter input controls sit on panel2 on the Gutter page, in tab order from discharge
		/// down to road cross slope.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGutterCrossSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGutterWidth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSpread;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
		/// <summary>
		/// The slot input controls sit on panel3 on the Slot page.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLocalDepressionWidth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcLocalDepression;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSlotLength;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSlotWidth;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// The result controls sit in panel1, with TabStop off so keyboard focus skips them.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGutterDepression;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTotalDepression;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcOpenSlotArea;
		/// <summary>
		/// Same object as the constructor's model argument, kept after the cast.
		/// </summary>
		private readonly SlotInletInSagEditorFormModel m_SlotInletInSagWorksheetFormModel;
		private System.Windows.Forms.TabControl tabControlExtWorksheet;
		private System.Windows.Forms.TabPage tabPageExtCalculations;
		private System.Windows.Forms.TabPage tabPageExtMessages;
		private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;

		private System.Windows.Forms.TabControl tabControlExtSlotInlet;
		private System.Windows.Forms.TabPage tabPageExtGutter;
		private System.Windows.Forms.TabPage tabPageExtSlot;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Its input is cast to ComboBox in InitializeBindings to set its width, and its refresh is
		/// the one guarded in RefreshBoundControls.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
		private System.Windows.Forms.Panel panel3;


		/// <summary>
		/// Disposed in Dispose when it is not null.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Builds two top-level tabs. Calculations holds the solve-for combo, the solve button, a
		/// nested Gutter/Slot tab control and the results panel; Messages holds the notes and
		/// messages control. The layout is suspended while children are added and resumed at the
		/// end, and the page change handler is wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.fdcRoadCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGutterCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGutterWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSpread = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcLocalDepressionWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcLocalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSlotLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSlotWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.fdcOpenSlotArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcTotalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGutterDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
			this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
			this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabControlExtSlotInlet = new System.Windows.Forms.TabControl();
			this.tabPageExtGutter = new System.Windows.Forms.TabPage();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tabPageExtSlot = new System.Windows.Forms.TabPage();
			this.panel3 = new System.Windows.Forms.Panel();
			this.tabPageExtMessages = new System.Windows.Forms.TabPage();
			this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
			this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
			this.statusBarAdvWorksheet.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tabControlExtWorksheet.SuspendLayout();
			this.tabPageExtCalculations.SuspendLayout();
			this.tabControlExtSlotInlet.SuspendLayout();
			this.tabPageExtGutter.SuspendLayout();
			this.panel2.SuspendLayout();
			this.tabPageExtSlot.SuspendLayout();
			this.panel3.SuspendLayout();
			this.tabPageExtMessages.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBarAdvWorksheet
			// 
			this.statusBarAdvWorksheet.DockPadding.All = 3;
			this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 234);
			this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
			this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
			this.statusBarAdvWorksheet.Size = new System.Drawing.Size(650, 22);
			this.statusBarAdvWorksheet.TabIndex = 4;
			// 
			// statusBarAdvPanelWorksheet
			// 
			this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
			// 
			// fdcRoadCrossSlope
			// 
			this.fdcRoadCrossSlope.FieldDefinition = null;
			this.fdcRoadCrossSlope.FieldDefinitionName = null;
			this.fdcRoadCrossSlope.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcRoadCrossSlope.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcRoadCrossSlope.HighReadOnlyColor = true;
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
			this.fdcGutterCrossSlope.HighReadOnlyColor = true;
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
			this.fdcGutterWidth.HighReadOnlyColor = true;
			this.fdcGutterWidth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGutterWidth.Location = new System.Drawing.Point(8, 56);
			this.fdcGutterWidth.Name = "fdcGutterWidth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGutterWidth, false);
			this.fdcGutterWidth.Size = new System.Drawing.Size(344, 22);
			this.fdcGutterWidth.StandardCheckBox = false;
			this.fdcGutterWidth.TabIndex = 2;
			this.fdcGutterWidth.UnitsContextMenu = true;
			// 
			// fdcSpread
			// 
			this.fdcSpread.FieldDefinition = null;
			this.fdcSpread.FieldDefinitionName = null;
			this.fdcSpread.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcSpread.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcSpread.HighReadOnlyColor = true;
			this.fdcSpread.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSpread.Location = new System.Drawing.Point(8, 32);
			this.fdcSpread.Name = "fdcSpread";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcSpread, false);
			this.fdcSpread.Size = new System.Drawing.Size(344, 22);
			this.fdcSpread.StandardCheckBox = false;
			this.fdcSpread.TabIndex = 1;
			this.fdcSpread.UnitsContextMenu = true;
			// 
			// fdcDischarge
			// 
			this.fdcDischarge.FieldDefinition = null;
			this.fdcDischarge.FieldDefinitionName = null;
			this.fdcDischarge.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcDischarge.ForeColor = System.Drawing.SystemColors.ControlText;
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
			// fdcLocalDepressionWidth
			// 
			this.fdcLocalDepressionWidth.FieldDefinition = null;
			this.fdcLocalDepressionWidth.FieldDefinitionName = null;
			this.fdcLocalDepressionWidth.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcLocalDepressionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcLocalDepressionWidth.HighReadOnlyColor = true;
			this.fdcLocalDepressionWidth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcLocalDepressionWidth.Location = new System.Drawing.Point(8, 80);
			this.fdcLocalDepressionWidth.Name = "fdcLocalDepressionWidth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcLocalDepressionWidth, false);
			this.fdcLocalDepressionWidth.Size = new System.Drawing.Size(344, 22);
			this.fdcLocalDepressionWidth.StandardCheckBox = false;
			this.fdcLocalDepressionWidth.TabIndex = 3;
			this.fdcLocalDepressionWidth.UnitsContextMenu = true;
			// 
			// fdcLocalDepression
			// 
			this.fdcLocalDepression.FieldDefinition = null;
			this.fdcLocalDepression.FieldDefinitionName = null;
			this.fdcLocalDepression.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcLocalDepression.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcLocalDepression.HighReadOnlyColor = true;
			this.fdcLocalDepression.InputBackColor = System.Drawing.Color.Empty;
			this.fdcLocalDepression.Location = new System.Drawing.Point(8, 56);
			this.fdcLocalDepression.Name = "fdcLocalDepression";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcLocalDepression, false);
			this.fdcLocalDepression.Size = new System.Drawing.Size(344, 22);
			this.fdcLocalDepression.StandardCheckBox = false;
			this.fdcLocalDepression.TabIndex = 2;
			this.fdcLocalDepression.UnitsContextMenu = true;
			// 
			// fdcSlotLength
			// 
			this.fdcSlotLength.FieldDefinition = null;
			this.fdcSlotLength.FieldDefinitionName = null;
			this.fdcSlotLength.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcSlotLength.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcSlotLength.HighReadOnlyColor = true;
			this.fdcSlotLength.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSlotLength.Location = new System.Drawing.Point(8, 32);
			this.fdcSlotLength.Name = "fdcSlotLength";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcSlotLength, false);
			this.fdcSlotLength.Size = new System.Drawing.Size(344, 22);
			this.fdcSlotLength.StandardCheckBox = false;
			this.fdcSlotLength.TabIndex = 1;
			this.fdcSlotLength.UnitsContextMenu = true;
			// 
			// fdcSlotWidth
			// 
			this.fdcSlotWidth.FieldDefinition = null;
			this.fdcSlotWidth.FieldDefinitionName = null;
			this.fdcSlotWidth.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcSlotWidth.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcSlotWidth.HighReadOnlyColor = true;
			this.fdcSlotWidth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSlotWidth.Location = new System.Drawing.Point(8, 8);
			this.fdcSlotWidth.Name = "fdcSlotWidth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcSlotWidth, false);
			this.fdcSlotWidth.Size = new System.Drawing.Size(344, 22);
			this.fdcSlotWidth.StandardCheckBox = false;
			this.fdcSlotWidth.TabIndex = 0;
			this.fdcSlotWidth.UnitsContextMenu = true;
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.fdcOpenSlotArea);
			this.panel1.Controls.Add(this.fdcTotalDepression);
			this.panel1.Controls.Add(this.fdcGutterDepression);
			this.panel1.Controls.Add(this.fdcDepth);
			this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panel1.Location = new System.Drawing.Point(328, 62);
			this.panel1.Name = "panel1";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
			this.panel1.Size = new System.Drawing.Size(368, 140);
			this.panel1.TabIndex = 3;
			// 
			// fdcOpenSlotArea
			// 
			this.fdcOpenSlotArea.FieldDefinition = null;
			this.fdcOpenSlotArea.FieldDefinitionName = null;
			this.fdcOpenSlotArea.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcOpenSlotArea.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcOpenSlotArea.HighReadOnlyColor = false;
			this.fdcOpenSlotArea.InputBackColor = System.Drawing.Color.Empty;
			this.fdcOpenSlotArea.Location = new System.Drawing.Point(8, 80);
			this.fdcOpenSlotArea.Name = "fdcOpenSlotArea";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcOpenSlotArea, false);
			this.fdcOpenSlotArea.Size = new System.Drawing.Size(320, 22);
			this.fdcOpenSlotArea.StandardCheckBox = false;
			this.fdcOpenSlotArea.TabIndex = 3;
			this.fdcOpenSlotArea.TabStop = false;
			this.fdcOpenSlotArea.UnitsContextMenu = true;
			// 
			// fdcTotalDepression
			// 
			this.fdcTotalDepression.FieldDefinition = null;
			this.fdcTotalDepression.FieldDefinitionName = null;
			this.fdcTotalDepression.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcTotalDepression.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcTotalDepression.HighReadOnlyColor = false;
			this.fdcTotalDepression.InputBackColor = System.Drawing.Color.Empty;
			this.fdcTotalDepression.Location = new System.Drawing.Point(8, 56);
			this.fdcTotalDepression.Name = "fdcTotalDepression";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcTotalDepression, false);
			this.fdcTotalDepression.Size = new System.Drawing.Size(320, 22);
			this.fdcTotalDepression.StandardCheckBox = false;
			this.fdcTotalDepression.TabIndex = 2;
			this.fdcTotalDepression.TabStop = false;
			this.fdcTotalDepression.UnitsContextMenu = true;
			// 
			// fdcGutterDepression
			// 
			this.fdcGutterDepression.FieldDefinition = null;
			this.fdcGutterDepression.FieldDefinitionName = null;
			this.fdcGutterDepression.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcGutterDepression.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcGutterDepression.HighReadOnlyColor = false;
			this.fdcGutterDepression.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGutterDepression.Location = new System.Drawing.Point(8, 32);
			this.fdcGutterDepression.Name = "fdcGutterDepression";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGutterDepression, false);
			this.fdcGutterDepression.Size = new System.Drawing.Size(320, 22);
			this.fdcGutterDepression.StandardCheckBox = false;
			this.fdcGutterDepression.TabIndex = 1;
			this.fdcGutterDepression.TabStop = false;
			this.fdcGutterDepression.UnitsContextMenu = true;
			// 
			// fdcDepth
			// 
			this.fdcDepth.FieldDefinition = null;
			this.fdcDepth.FieldDefinitionName = null;
			this.fdcDepth.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcDepth.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcDepth.HighReadOnlyColor = false;
			this.fdcDepth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDepth.Location = new System.Drawing.Point(8, 8);
			this.fdcDepth.Name = "fdcDepth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcDepth, false);
			this.fdcDepth.Size = new System.Drawing.Size(320, 22);
			this.fdcDepth.StandardCheckBox = false;
			this.fdcDepth.TabIndex = 0;
			this.fdcDepth.TabStop = false;
			this.fdcDepth.UnitsContextMenu = true;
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
			this.tabControlExtWorksheet.Size = new System.Drawing.Size(648, 232);
			this.tabControlExtWorksheet.TabIndex = 5;
			this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
			// 
			// tabPageExtCalculations
			// 
			this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
			this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
			this.tabPageExtCalculations.Controls.Add(this.panel1);
			this.tabPageExtCalculations.Controls.Add(this.tabControlExtSlotInlet);
			this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 23);
			this.tabPageExtCalculations.Name = "tabPageExtCalculations";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
			this.tabPageExtCalculations.Size = new System.Drawing.Size(640, 205);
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
			// tabControlExtSlotInlet
			// 
			this.tabControlExtSlotInlet.Controls.Add(this.tabPageExtGutter);
			this.tabControlExtSlotInlet.Controls.Add(this.tabPageExtSlot);
			this.tabControlExtSlotInlet.HotTrack = true;
			this.tabControlExtSlotInlet.Location = new System.Drawing.Point(0, 42);
			this.tabControlExtSlotInlet.Name = "tabControlExtSlotInlet";
			this.tabControlExtSlotInlet.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtSlotInlet, false);
			this.tabControlExtSlotInlet.Size = new System.Drawing.Size(328, 160);
			this.tabControlExtSlotInlet.TabIndex = 6;
			// 
			// tabPageExtGutter
			// 
			this.tabPageExtGutter.Controls.Add(this.panel2);
			this.tabPageExtGutter.Location = new System.Drawing.Point(4, 23);
			this.tabPageExtGutter.Name = "tabPageExtGutter";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGutter, false);
			this.tabPageExtGutter.Size = new System.Drawing.Size(320, 133);
			this.tabPageExtGutter.TabIndex = 0;
			this.tabPageExtGutter.Text = "Gutter";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.fdcDischarge);
			this.panel2.Controls.Add(this.fdcSpread);
			this.panel2.Controls.Add(this.fdcGutterWidth);
			this.panel2.Controls.Add(this.fdcGutterCrossSlope);
			this.panel2.Controls.Add(this.fdcRoadCrossSlope);
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
			this.panel2.Size = new System.Drawing.Size(320, 128);
			this.panel2.TabIndex = 0;
			// 
			// tabPageExtSlot
			// 
			this.tabPageExtSlot.Controls.Add(this.panel3);
			this.tabPageExtSlot.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtSlot.Name = "tabPageExtSlot";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtSlot, false);
			this.tabPageExtSlot.Size = new System.Drawing.Size(320, 134);
			this.tabPageExtSlot.TabIndex = 1;
			this.tabPageExtSlot.Text = "Slot";
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.fdcLocalDepression);
			this.panel3.Controls.Add(this.fdcSlotLength);
			this.panel3.Controls.Add(this.fdcSlotWidth);
			this.panel3.Controls.Add(this.fdcLocalDepressionWidth);
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel3, false);
			this.panel3.Size = new System.Drawing.Size(320, 128);
			this.panel3.TabIndex = 0;
			// 
			// tabPageExtMessages
			// 
			this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
			this.tabPageExtMessages.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtMessages.Name = "tabPageExtMessages";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
			this.tabPageExtMessages.Size = new System.Drawing.Size(640, 206);
			this.tabPageExtMessages.TabIndex = 1;
			this.tabPageExtMessages.Text = "Messages";
			// 
			// worksheetMessagesControl
			// 
			this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
			this.worksheetMessagesControl.Name = "worksheetMessagesControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
			this.worksheetMessagesControl.Size = new System.Drawing.Size(632, 184);
			this.worksheetMessagesControl.TabIndex = 0;
			// 
			// solveButtonControl
			// 
			this.solveButtonControl.Location = new System.Drawing.Point(256, 12);
			this.solveButtonControl.Name = "solveButtonControl";
			this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
			this.solveButtonControl.TabIndex = 7;
			// 
			// SlotInletInSagWorksheetForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(650, 256);
			this.Controls.Add(this.tabControlExtWorksheet);
			this.Font = new System.Drawing.Font("Arial", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "SlotInletInSagWorksheetForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Text = "SlotInletInSagWorksheetForm";
			this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
			this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
			this.statusBarAdvWorksheet.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.tabControlExtWorksheet.ResumeLayout(false);
			this.tabPageExtCalculations.ResumeLayout(false);
			this.tabControlExtSlotInlet.ResumeLayout(false);
			this.tabPageExtGutter.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.tabPageExtSlot.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.tabPageExtMessages.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
