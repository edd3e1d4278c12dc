/*
 * Provides the worksheet window for a combination inlet in a sag. Input controls sit on Gutter,
 * Inlet, Grate and Curb tabs, and computed results sit in a side panel; each control is bound by
 * name to a field definition of the element editor model, which is reached by casting the form
 * model. The class overrides the base worksheet form's hooks for visuals, bindings, events,
 * refresh and disposal. Solving runs through HandleSolveWorksheet, which is called on a tab
 * switch, after the options dialog and before either rating setup form opens; a false result keeps
 * those forms closed. CopyWorksheetData writes the bound values to the clipboard as text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Inlets;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;

namespace Syrofen.FlowMaster.Forms
{
	public class CombinationInletInSagWorksheetForm : WorksheetForm
	{

		#region Private Variables

		/// <summary>
		/// The input controls are split across the four inner tab pages: gutter fields on panel2,
		/// local depression on panel3, grate fields on panel4 and curb fields on panel5. Each one
		/// gets its FieldDefinition only in InitializeBindings, so it is null until then.
		/// </summary>
		private FieldDefinitionControl fdcRoadCrossSlope;
		private FieldDefinitionControl fdcGutterCrossSlope;
		private FieldDefinitionControl fdcGutterWidth;
		private FieldDefinitionControl fdcDischarge;
		private FieldDefinitionControl fdcLocalDepressionWidth;
		private FieldDefinitionControl fdcLocalDepression;
		private FieldDefinitionControl fdcClogging;
		private FieldDefinitionControl fdcGrateType;
		private FieldDefinitionControl fdcGrateLength;
		private FieldDefinitionControl fdcGrateWidth;
		private Panel panel1;
		private FieldDefinitionControl fdcOpeningHeight;
		private FieldDefinitionControl fdcCurbThroatType;
		/// <summary>
		/// Depth, the two depressions, open grate area and active grate weir length sit together on
		/// panel1 beside the inner tabs. The designer gives them TabStop false, so keyboard tabbing
		/// skips them.
		/// </summary>
		private FieldDefinitionControl fdcDepth;
		private FieldDefinitionControl fdcGutterDepression;
		private FieldDefinitionControl fdcTotalDepression;
		private FieldDefinitionControl fdcSpread;
		private FieldDefinitionControl fdcCurbOpeningLength;
		private FieldDefinitionControl fdcThroatInclineAngle;
		private FieldDefinitionControl fdcActiveGrateWeirLength;
		private FieldDefinitionControl fdcOpenGrateArea;

		/// <summary>
		/// Holds the constructor's model cast to the editor form model type. The rest of the class
		/// reaches the model through the CombinationInletInSagEditorFormModel property, which casts
		/// FormModel on each access.
		/// </summary>
		private CombinationInletInSagEditorFormModel m_CombinationInletInSagWorksheetFormModel;

		#endregion


		#region Windows Form Designer generated code

		/// <summary>
		/// The outer tab control adds Calculations first (index 0) and Messages second (index 1).
		/// The SelectedIndexChanged handler depends on that order.
		/// </summary>
		private TabControl tabControlExtWorksheet;
		private TabPage tabPageExtCalculations;
		private TabPage tabPageExtMessages;
		private WorksheetMessagesControl worksheetMessagesControl;
		private TabPage tabPageExtGutter;
		private TabPage tabPageExtInlet;
		private TabPage tabPageExtGrate;
		private TabPage tabPageExtCurb;
		private Panel panel2;
		private Panel panel3;
		private Panel panel4;
		private Panel panel5;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		

		/// <summary>
		/// Bound to the "WorksheetSolveFor" field. Its active input is cast to ComboBox and widened
		/// to 175 in InitializeBindings.
		/// </summary>
		private FieldDefinitionControl fdcSolveFor;
		private SolveButtonControl solveButtonControl;
		/// <summary>
		/// Its label's Click event, wired in InitializeEvents, opens the combination calculation
		/// options dialog.
		/// </summary>
		private CustomToolBarButton customToolBarButtonOptions;
		/// <summary>
		/// The inner tab control holds the Gutter, Inlet, Grate and Curb pages, in that order.
		/// </summary>
		private System.Windows.Forms.TabControl tabControlExtCombinationInlet;

		/// <summary>
		/// InitializeComponent must run first, because the icon and image setup below touch the tab
		/// controls it creates. The cast of amodel throws InvalidCastException if the caller passes
		/// any other form model type.
		/// </summary>
		public CombinationInletInSagWorksheetForm(SyrofenFormModel amodel, 
			int aIdentifier, Syrofen.Framework.Adapting.ITreeNodeModel nodeModel)
			: base(amodel, aIdentifier, nodeModel)
		{
			InitializeComponent();

			m_CombinationInletInSagWorksheetFormModel = (CombinationInletInSagEditorFormModel)amodel;
			// The element ID is read through the private property chain, which casts FormModel
			// rather than using the field assigned just above.
			m_ElementID = CombinationInletInSagElementEditorModel.ElementId;

			InitializeIcons();	
			FeatureType = OtherCompanyNameFeatureType.Inlets;
		}

		/// <summary>
		/// Each line of the clipboard text is "label value unit", joined by single spaces. Messages
		/// and notes carry no unit.
		/// </summary>
		public override void CopyWorksheetData()
		{
			{
				// Grate type and curb throat type pass their value's string form through the
				// lookup helpers below. For example, a grate value of "3" is written as "45° Tilt
				// Bar", and an unmatched value is written as an empty string.
				string
					strDischarge = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition),
					strSpread = fdcSpread.FieldDefinition.FormLabel + " " + fdcSpread.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcSpread.FieldDefinition),
					strGutterWidth = fdcGutterWidth.FieldDefinition.FormLabel + " " + fdcGutterWidth.FieldDefinition.Value.ToString() + " "
						+ GetFieldDefinitionDisplayUnit(fdcGutterWidth.FieldDefinition),
					strGutterCrossSlope = fdcGutterCrossSlope.FieldDefinition.FormLabel + " " + fdcGutterCrossSlope.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcGutterCrossSlope.FieldDefinition),
					strRoadCrossSlope = fdcRoadCrossSlope.FieldDefinition.FormLabel + " " + fdcRoadCrossSlope.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcRoadCrossSlope.FieldDefinition),
					strLocalDepression = fdcLocalDepression.FieldDefinition.FormLabel + " " + fdcLocalDepression.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcLocalDepression.FieldDefinition),
					strLocalDepressionWidth = fdcLocalDepressionWidth.FieldDefinition.FormLabel + " " + fdcLocalDepressionWidth.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcLocalDepressionWidth.FieldDefinition),
					strGrateWidth = fdcGrateWidth.FieldDefinition.FormLabel + " " + fdcGrateWidth.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcGrateWidth.FieldDefinition),
					strGrateLength = fdcGrateLength.FieldDefinition.FormLabel + " " + fdcGrateLength.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcGrateLength.FieldDefinition),
					strGrateType = fdcGrateType.FieldDefinition.FormLabel + " " + GetGrateTypeString(fdcGrateType.FieldDefinition.Value.ToString()) + " "
						+ GetFieldDefinitionDisplayUnit(fdcGrateType.FieldDefinition),
					strClogging = fdcClogging.FieldDefinition.FormLabel + " " + fdcClogging.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcClogging.FieldDefinition),
					strCurbOpeningLength = fdcCurbOpeningLength.FieldDefinition.FormLabel + " " + fdcCurbOpeningLength.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcCurbOpeningLength.FieldDefinition),
					strOpeningHeight = fdcOpeningHeight.FieldDefinition.FormLabel + " " + fdcOpeningHeight.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcOpeningHeight.FieldDefinition),
					strCurbThroatType = fdcCurbThroatType.FieldDefinition.FormLabel + " " + GetCurbThroatTypeString(fdcCurbThroatType.FieldDefinition.Value.ToString()) + " " 
						+ GetFieldDefinitionDisplayUnit(fdcCurbThroatType.FieldDefinition),
					strThroatInclineAngle = fdcThroatInclineAngle.FieldDefinition.FormLabel + " " + fdcThroatInclineAngle.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcThroatInclineAngle.FieldDefinition),
					strDepth = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcDepth.FieldDefinition),
					strGutterDepression = fdcGutterDepression.FieldDefinition.FormLabel + " " + fdcGutterDepression.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcGutterDepression.FieldDefinition),
					strTotalDepression = fdcTotalDepression.FieldDefinition.FormLabel + " " + fdcTotalDepression.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcTotalDepression.FieldDefinition),
					strOpenGrateArea = fdcOpenGrateArea.FieldDefinition.FormLabel + " " + fdcOpenGrateArea.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcOpenGrateArea.FieldDefinition),
					strActiveGrateWeirLength = fdcActiveGrateWeirLength.FieldDefinition.FormLabel + " " + fdcActiveGrateWeirLength.FieldDefinition.Value.ToString() + " " 
						+ GetFieldDefinitionDisplayUnit(fdcActiveGrateWeirLength.FieldDefinition),
					strMessages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " "
						+ worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString(),
					strNotes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " "
						+ worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

				// Blank lines separate the groups: five gutter fields, two local depression
				// fields, four grate fields, four curb fields, five results, then messages and
				// notes. The grouping mirrors the tab layout.
				System.Windows.Forms.Clipboard.SetDataObject(
					strDischarge + Environment.NewLine +
					strSpread + Environment.NewLine +
					strGutterWidth + Environment.NewLine +
					strGutterCrossSlope + Environment.NewLine +
					strRoadCrossSlope + Environment.NewLine + Environment.NewLine +
					strLocalDepression + Environment.NewLine +
					strLocalDepressionWidth + Environment.NewLine + Environment.NewLine +
					strGrateWidth + Environment.NewLine +
					strGrateLength + Environment.NewLine +
					strGrateType + Environment.NewLine +
					strClogging + Environment.NewLine + Environment.NewLine +
					strCurbOpeningLength + Environment.NewLine +
					strOpeningHeight + Environment.NewLine +
					strCurbThroatType + Environment.NewLine +
					strThroatInclineAngle + Environment.NewLine + Environment.NewLine +
					strDepth + Environment.NewLine +
					strGutterDepression + Environment.NewLine +
					strTotalDepression + Environment.NewLine +
					strOpenGrateArea + Environment.NewLine +
					strActiveGrateWeirLength + Environment.NewLine + Environment.NewLine +
					strMessages + Environment.NewLine +
					strNotes);
			}
		}
        
		/// <summary>
		/// Opens the rating table setup only when the worksheet solves. The dialog is modal and
		/// owned by this form.
		/// </summary>
		public override void OpenRatingTableSetupForm()
		{
			if ( HandleSolveWorksheet() )
			{
				// Lists the fifteen input values of the current element in tab order (gutter,
				// inlet, grate, curb); result fields are left out. The list is handed to the setup
				// form.
				System.Collections.ArrayList decisionVars = new System.Collections.ArrayList();

				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.Discharge);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.Spread);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.GutterWidth);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.GutterCrossSlope);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.RoadCrossSlope);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.LocalDepression);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.LocalDepressionWidth);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.GrateWidth);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.GrateLength);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.GrateType);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.Clogging);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.CurbOpeningLength);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.OpeningHeight);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.CurbThroatType);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.ThroatInclineAngle);

				// Works on a separate element editor instead of the worksheet's own, so table
				// setup edits are made on that copy.
				CombinationInletInSagElementEditorModel ratingTableElementEditor = (CombinationInletInSagElementEditorModel)CombinationInletInSagElementEditorModel.NewElementEditorModel();
				// The rating table editor model receives the selectable field IDs, its own name,
				// 0, and the current solve-for choice, with the new element editor as its owner.
				ratingTableElementEditor.RatingTableElementEditorModel = new CombinationInletInSagRatingTableElementEditorModel(
					CombinationInletInSagElementEditorModel.GetRatingElementSelectableFieldIDs(),
					"CombinationInletInSagRatingTableElementEditorModel",
					0,
					CombinationInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor,
					ratingTableElementEditor);
				ratingTableElementEditor.Position = CombinationInletInSagElementEditorModel.Position;

				// Loads the current element's stored table setup collection, so the dialog opens
				// with the earlier setup.
				ratingTableElementEditor.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(
					CombinationInletInSagElementEditorModel.CurrentElement.RatingTableSetupCollection);

				RatingTableSetupForm ratingTableSetupForm = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(),
					ratingTableElementEditor,
					decisionVars,
					MdiParent, ProjectExplorerTreeNodeModel);

				ratingTableSetupForm.ShowDialog(this);
			}
		}

		/// <summary>
		/// Works like OpenRatingTableSetupForm, but builds the list of independent variables that
		/// the curve editor model is given.
		/// </summary>
		public override void OpenRatingCurveSetupForm()
		{
			if ( HandleSolveWorksheet() )
			{
				System.Collections.ArrayList independentVars = new System.Collections.ArrayList();

				// Both sides are compared as integers. When solving for resulting depression, two
				// extra fixed IDs go first. That gives [28, 11, solve-for, 13]; any other choice
				// gives [solve-for, 13].
				if ((int)CombinationInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor == (int)WorksheetSolveFor.ResultingDepression)
				{
					independentVars.Add(28);
					independentVars.Add(11);
				}



				// The solve-for value itself, as an int, always follows, and 13 is always last.
				independentVars.Add((int)CombinationInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor);
				independentVars.Add(13);


				System.Collections.ArrayList decisionVars = new System.Collections.ArrayList();
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.Discharge);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.Spread);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.GutterWidth);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.GutterCrossSlope);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.RoadCrossSlope);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.LocalDepression);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.LocalDepressionWidth);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.GrateWidth);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.GrateLength);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.GrateType);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.Clogging);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.CurbOpeningLength);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.OpeningHeight);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.CurbThroatType);
				decisionVars.Add(CombinationInletInSagElementEditorModel.CurrentElement.ThroatInclineAngle);

				//Rating Curve Elements	
				CombinationInletInSagElementEditorModel ratingCurveElementEditor = (CombinationInletInSagElementEditorModel)CombinationInletInSagElementEditorModel.NewElementEditorModel();
				ratingCurveElementEditor.CombinationInletInSagRatingCurveElementManager = new RatingCurveElementManager();
				ratingCurveElementEditor.RatingCurveEditorModel = new CombinationInletInSagRatingCurveElementEditorModel(
					ratingCurveElementEditor,
					independentVars,
					ratingCurveElementEditor.GetRatingElementSelectableFieldIDs(),
					"CombinationInletInSagRatingCurveElementEditorModel",
					0,
					ratingCurveElementEditor.CombinationInletInSagRatingCurveElementManager,
					ratingCurveElementEditor.NumericPresentationManager,
					ratingCurveElementEditor.EventChannel,
					ratingCurveElementEditor.UndoManager,
					CombinationInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor,
					CombinationInletInSagElementEditorModel.CurrentElement.SelectedFrictionMethod);

				ratingCurveElementEditor.Position = CombinationInletInSagElementEditorModel.Position;
				// Loads the current element's stored curve setup collection into the new editor
				// before the dialog opens.
				ratingCurveElementEditor.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(CombinationInletInSagElementEditorModel.CurrentElement.RatingCurveSetupCollection);
					
				RatingCurveSetupForm ratingCurveSetupForm = new RatingCurveSetupForm(m_formModel.NewFlowMasterFormModel(),
					ratingCurveElementEditor,
					decisionVars,
					MdiParent, ProjectExplorerTreeNodeModel);

				ratingCurveSetupForm.ShowDialog(this);
			}
		}

		/// <summary>
		/// Tells the base form which detailed report editor model type belongs to this worksheet.
		/// </summary>
		protected override Type DetailedReportEditorModelType
		{
			get 
			{
				return typeof(CombinationInletInSagDetailedReportEditorModel);
			}
		}

		/// <summary>
		/// Tells the base form which cross-section type belongs to this worksheet.
		/// </summary>
		protected override Type CrossSectionType
		{
			get 
			{
				return typeof(CombinationInletInSagCrossSection);
			}
		}

		/// <summary>
		/// Sets the options button's text, image and tooltip before its LazyInitializeVisually
		/// call. The base implementation runs last.
		/// </summary>
		protected override void InitializeVisually()
		{
			//Solve Options
			this.customToolBarButtonOptions.ButtonText = TextManager.Current["options"];
			// The "options" graphic resource is cast to Icon and converted to a bitmap, because
			// ButtonImage takes an image.
			this.customToolBarButtonOptions.ButtonImage = ((System.Drawing.Icon)GraphicResourceManager.Current["options"]).ToBitmap();
			this.customToolBarButtonOptions.ToolTipText = TextManager.Current["options"];
			this.customToolBarButtonOptions.LazyInitializeVisually();

			//Solve button
			this.solveButtonControl.LazyInitializeVisually();

			base.InitializeVisually();
		}


		/// <summary>
		/// Binds each control to the element editor's field definition with the same name. A
		/// misspelled name here leaves that control unbound.
		/// </summary>
		protected override void InitializeBindings()
		{
			// Pending window messages are processed before the wait cursor is shown for the
			// binding pass.
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;
			fdcSolveFor.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
			fdcDischarge.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("Discharge");
			fdcSpread.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("Spread");
			fdcGutterWidth.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("GutterWidth");
			fdcGutterCrossSlope.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("GutterCrossSlope");
			fdcRoadCrossSlope.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("RoadCrossSlope");
			fdcLocalDepression.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("LocalDepression");
			fdcLocalDepressionWidth.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("LocalDepressionWidth");
			fdcGrateWidth.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("GrateWidth");
			fdcGrateLength.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("GrateLength");
			fdcGrateType.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("GrateType");
			fdcClogging.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("Clogging");
			fdcCurbOpeningLength.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("CurbOpeningLength");
			fdcOpeningHeight.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("OpeningHeight");
			fdcCurbThroatType.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("CurbThroatType");
			fdcThroatInclineAngle.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("ThroatInclineAngle");
			fdcDepth.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("Depth");
			fdcGutterDepression.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("GutterDepression");
			fdcTotalDepression.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("TotalDepression");
			fdcOpenGrateArea.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("OpenGrateArea");
			fdcActiveGrateWeirLength.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("ActiveGrateWeirLength");
			
			// The cursor is reset before the Messages tab bindings, so those two bindings run
			// under the default cursor.
			Cursor.Current = Cursors.Default;

			//Messages tab
			worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("Notes");
			// The cast below throws InvalidCastException if the solve-for control's active input
			// is not a ComboBox.
			worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = CombinationInletInSagElementEditorModel.FieldDefinitionNamed("Messages");

			((System.Windows.Forms.ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;

		}


		/// <summary>
		/// Refreshes every bound control, including the two on the Messages tab.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			// The solve-for, grate type and curb throat type refreshes are each wrapped in a try
			// block with an empty catch. An exception there is discarded, and the remaining
			// controls still refresh.
			try
			{
				fdcSolveFor.RefreshControls();
			}
			catch {}

			fdcDischarge.RefreshControls();
			fdcSpread.RefreshControls();
			fdcGutterWidth.RefreshControls();
			fdcGutterCrossSlope.RefreshControls();
			fdcRoadCrossSlope.RefreshControls();
			fdcLocalDepression.RefreshControls();
			fdcLocalDepressionWidth.RefreshControls();
			fdcGrateWidth.RefreshControls();
			fdcGrateLength.RefreshControls();
			try
			{
				fdcGrateType.RefreshControls();
			}
			catch {}
			
			fdcClogging.RefreshControls();
			fdcCurbOpeningLength.RefreshControls();
			fdcOpeningHeight.RefreshControls();
			try
			{
				fdcCurbThroatType.RefreshControls();
			}
			catch {}
			
			fdcThroatInclineAngle.RefreshControls();
			fdcDepth.RefreshControls();
			fdcGutterDepression.RefreshControls();
			fdcTotalDepression.RefreshControls();
			fdcOpenGrateArea.RefreshControls();
			fdcActiveGrateWeirLength.RefreshControls();

			worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
		}

		/// <summary>
		/// The grate type cast assumes that control's active input is a ComboBox. The options
		/// handler is attached to the button's inner label rather than to the button.
		/// </summary>
		protected override void InitializeEvents()
		{
			ComboBox fdcGrateTypeBox = (ComboBox)fdcGrateType.ActiveInputControl;
			fdcGrateTypeBox.DropDown += new System.EventHandler(cbGrateType_DropDown);
			customToolBarButtonOptions.label.Click += new EventHandler(customToolBarButtonOptions_Click);
			
			base.InitializeEvents();
		}

		/// <summary>
		/// Removing a handler with a new delegate instance works, because delegates compare equal
		/// when their target and method match.
		/// </summary>
		protected override void DisposeEvents()
		{
			customToolBarButtonOptions.label.Click -= new EventHandler(customToolBarButtonOptions_Click);
			base.DisposeEvents();
		}

		/// <summary>
		/// The designer components container is disposed only on an explicit dispose. The base
		/// disposal always runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Passes the base solve result through unchanged. It also sets the Messages tab icon:
		/// index 36 when CalculationMessages is exactly "", and 35 otherwise, which includes a null
		/// value.
		/// </summary>
		protected override bool HandleSolveWorksheet()
		{
			bool bSolved = base.HandleSolveWorksheet();

			if (((FlowMasterFormModel)FormModel).ElementEditorModel.CurrentElement.CalculationMessages == "")
				tabPageExtMessages.ImageIndex = 36;
			else
				tabPageExtMessages.ImageIndex = 35;

			return bSolved;
		}

		#endregion

		#region Methods 

		/// <summary>
		/// The image list must be assigned before the ImageIndex on the Messages tab can show
		/// anything. The starting index 36 matches the empty-messages case in HandleSolveWorksheet.
		/// </summary>
		private void InitializeIcons()
		{
			this.Icon = ((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["worksheetinlet"]);
			this.tabControlExtWorksheet.ImageList = Syrofen.FlowMaster.Images.ToolbarMenuImages.Images;
			this.tabPageExtMessages.ImageIndex = 36;
		}

		/// <summary>
		/// Passes the "CombinationCalculationOption" field definition, cast to
		/// DomainFieldDefinition, to a modal options dialog. The worksheet is solved again after
		/// the dialog closes, whatever the dialog returns.
		/// </summary>
		void LaunchOptionsDlg()
		{
			Syrofen.Framework.Application.SyrofenFormModel formModel = this.FormModel;
			Syrofen.Framework.Adapting.DomainFieldDefinition fieldDefinition = (Syrofen.Framework.Adapting.DomainFieldDefinition)this.CombinationInletInSagElementEditorModel.FieldDefinitionNamed("CombinationCalculationOption");

			CombinationInletOptionsForm optionsForm = new CombinationInletOptionsForm(formModel, fieldDefinition, null);

			optionsForm.ShowDialog(this);
			this.HandleSolveWorksheet();
		}

		#endregion
		#region Control Events
		/// <summary>
		/// Widens only the drop-down list to 165 pixels each time it opens; the combo box keeps its
		/// width.
		/// </summary>
		private void cbGrateType_DropDown(object sender, System.EventArgs e)
		{
			ComboBox cb = (ComboBox)fdcGrateType.ActiveInputControl;
			cb.DropDownWidth = 165;
		}

		/// <summary>
		/// Maps the string form of a grate type value, "0" through "6", to a display name. Any
		/// other string gives "".
		/// </summary>
		private string GetGrateTypeString(string aGrateTypeEnum)
		{
			switch (aGrateTypeEnum)
			{
				case "0" :
					return "P-50 mm (P-1-7/8\")";
				case "1" :
					return "P-30 mm (P-1-7/8\")";
				case "2" :
					return "Curved Vane";
				case "3" :
					return "45° Tilt Bar";
				case "4" :
					return "30° Tilt Bar";
				case "5" :
					return "P-50 mm x 100 mm (P-1-7/8\"-4\")";
				case "6" :
					return "Reticuline";
				default:
					return "";
			}
		}

		/// <summary>
		/// Maps "0", "1" and "2" to Horizontal, Inclined and Vertical. Any other string gives "".
		/// </summary>
		private string GetCurbThroatTypeString(string aCurbThroatTypeEnum)
		{
			switch (aCurbThroatTypeEnum)
			{
				case "0" :
					return "Horizontal";
				case "1" :
					return "Inclined";
				case "2" :
					return "Vertical";
				default:
					return "";
			}		
		}

		/// <summary>
		/// Attached to the Gutter tab's Click event in InitializeComponent, so deleting it means
		/// deleting that wiring too.
		/// </summary>
		private void tabPageExtGutter_Click(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Attached to fdcDischarge's Load event in InitializeComponent, so deleting it means
		/// deleting that wiring too.
		/// </summary>
		private void fdcDischarge_Load(object sender, System.EventArgs e)
		{
		
		}

		//Forces a solve when the user switches tabs.
		private void tabControlExtWorksheet_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 1 is the Messages tab. Opening Messages does not solve; returning to
			// Calculations does.
			if (tabControlExtWorksheet.SelectedIndex != 1)
				this.HandleSolveWorksheet();
		}

		private void customToolBarButtonOptions_Click(object sender, System.EventArgs e)
		{
			this.LaunchOptionsDlg();
		}

		#endregion

		/// <summary>
		/// Casts FormModel on each access, so it throws InvalidCastException if the form model is
		/// not this type.
		/// </summary>
		private CombinationInletInSagEditorFormModel CombinationInletInSagEditorFormModel
		{
			get
			{
				return (CombinationInletInSagEditorFormModel)FormModel;
			}

		}

		/// <summary>
		/// Gives access to the field definitions and CurrentElement used throughout the form. It
		/// depends on the cast in the property above.
		/// </summary>
		private CombinationInletInSagElementEditorModel CombinationInletInSagElementEditorModel
		{
			get
			{
				return CombinationInletInSagEditorFormModel.CombinationInletInSagElementEditorModel;
			}

		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
			this.fdcClogging = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGrateType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGrateLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGrateWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcThroatInclineAngle = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcCurbThroatType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcOpeningHeight = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcCurbOpeningLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.fdcActiveGrateWeirLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcOpenGrateArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcTotalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGutterDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
			this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
			this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
			this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabControlExtCombinationInlet = new System.Windows.Forms.TabControl();
			this.tabPageExtGutter = new System.Windows.Forms.TabPage();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tabPageExtInlet = new System.Windows.Forms.TabPage();
			this.panel3 = new System.Windows.Forms.Panel();
			this.tabPageExtGrate = new System.Windows.Forms.TabPage();
			this.panel4 = new System.Windows.Forms.Panel();
			this.tabPageExtCurb = new System.Windows.Forms.TabPage();
			this.panel5 = new System.Windows.Forms.Panel();
			this.tabPageExtMessages = new System.Windows.Forms.TabPage();
			this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
			this.customToolBarButtonOptions = new Syrofen.FlowMaster.Forms.Components.CustomToolBarButton();
			this.statusBarAdvWorksheet.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tabControlExtWorksheet.SuspendLayout();
			this.tabPageExtCalculations.SuspendLayout();
			this.tabControlExtCombinationInlet.SuspendLayout();
			this.tabPageExtGutter.SuspendLayout();
			this.panel2.SuspendLayout();
			this.tabPageExtInlet.SuspendLayout();
			this.panel3.SuspendLayout();
			this.tabPageExtGrate.SuspendLayout();
			this.panel4.SuspendLayout();
			this.tabPageExtCurb.SuspendLayout();
			this.panel5.SuspendLayout();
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
			this.fdcDischarge.Load += new System.EventHandler(this.fdcDischarge_Load);
			// 
			// fdcLocalDepressionWidth
			// 
			this.fdcLocalDepressionWidth.FieldDefinition = null;
			this.fdcLocalDepressionWidth.FieldDefinitionName = null;
			this.fdcLocalDepressionWidth.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcLocalDepressionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcLocalDepressionWidth.HighReadOnlyColor = false;
			this.fdcLocalDepressionWidth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcLocalDepressionWidth.Location = new System.Drawing.Point(8, 32);
			this.fdcLocalDepressionWidth.Name = "fdcLocalDepressionWidth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcLocalDepressionWidth, false);
			this.fdcLocalDepressionWidth.Size = new System.Drawing.Size(344, 22);
			this.fdcLocalDepressionWidth.StandardCheckBox = false;
			this.fdcLocalDepressionWidth.TabIndex = 1;
			this.fdcLocalDepressionWidth.UnitsContextMenu = true;
			// 
			// fdcLocalDepression
			// 
			this.fdcLocalDepression.FieldDefinition = null;
			this.fdcLocalDepression.FieldDefinitionName = null;
			this.fdcLocalDepression.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcLocalDepression.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcLocalDepression.HighReadOnlyColor = false;
			this.fdcLocalDepression.InputBackColor = System.Drawing.Color.Empty;
			this.fdcLocalDepression.Location = new System.Drawing.Point(8, 8);
			this.fdcLocalDepression.Name = "fdcLocalDepression";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcLocalDepression, false);
			this.fdcLocalDepression.Size = new System.Drawing.Size(344, 22);
			this.fdcLocalDepression.StandardCheckBox = false;
			this.fdcLocalDepression.TabIndex = 0;
			this.fdcLocalDepression.UnitsContextMenu = true;
			// 
			// fdcClogging
			// 
			this.fdcClogging.FieldDefinition = null;
			this.fdcClogging.FieldDefinitionName = null;
			this.fdcClogging.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcClogging.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcClogging.HighReadOnlyColor = false;
			this.fdcClogging.InputBackColor = System.Drawing.Color.Empty;
			this.fdcClogging.Location = new System.Drawing.Point(8, 80);
			this.fdcClogging.Name = "fdcClogging";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcClogging, false);
			this.fdcClogging.Size = new System.Drawing.Size(344, 22);
			this.fdcClogging.StandardCheckBox = false;
			this.fdcClogging.TabIndex = 3;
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
			this.fdcGrateType.Location = new System.Drawing.Point(8, 56);
			this.fdcGrateType.Name = "fdcGrateType";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateType, false);
			this.fdcGrateType.Size = new System.Drawing.Size(344, 22);
			this.fdcGrateType.StandardCheckBox = false;
			this.fdcGrateType.TabIndex = 2;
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
			this.fdcGrateLength.Location = new System.Drawing.Point(8, 32);
			this.fdcGrateLength.Name = "fdcGrateLength";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateLength, false);
			this.fdcGrateLength.Size = new System.Drawing.Size(344, 22);
			this.fdcGrateLength.StandardCheckBox = false;
			this.fdcGrateLength.TabIndex = 1;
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
			this.fdcGrateWidth.Location = new System.Drawing.Point(8, 8);
			this.fdcGrateWidth.Name = "fdcGrateWidth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateWidth, false);
			this.fdcGrateWidth.Size = new System.Drawing.Size(344, 22);
			this.fdcGrateWidth.StandardCheckBox = false;
			this.fdcGrateWidth.TabIndex = 0;
			this.fdcGrateWidth.UnitsContextMenu = true;
			// 
			// fdcThroatInclineAngle
			// 
			this.fdcThroatInclineAngle.FieldDefinition = null;
			this.fdcThroatInclineAngle.FieldDefinitionName = null;
			this.fdcThroatInclineAngle.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcThroatInclineAngle.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcThroatInclineAngle.HighReadOnlyColor = true;
			this.fdcThroatInclineAngle.InputBackColor = System.Drawing.Color.Empty;
			this.fdcThroatInclineAngle.Location = new System.Drawing.Point(8, 80);
			this.fdcThroatInclineAngle.Name = "fdcThroatInclineAngle";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcThroatInclineAngle, false);
			this.fdcThroatInclineAngle.Size = new System.Drawing.Size(344, 22);
			this.fdcThroatInclineAngle.StandardCheckBox = false;
			this.fdcThroatInclineAngle.TabIndex = 3;
			this.fdcThroatInclineAngle.UnitsContextMenu = true;
			// 
			// fdcCurbThroatType
			// 
			this.fdcCurbThroatType.FieldDefinition = null;
			this.fdcCurbThroatType.FieldDefinitionName = null;
			this.fdcCurbThroatType.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcCurbThroatType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcCurbThroatType.HighReadOnlyColor = false;
			this.fdcCurbThroatType.InputBackColor = System.Drawing.Color.Empty;
			this.fdcCurbThroatType.Location = new System.Drawing.Point(8, 56);
			this.fdcCurbThroatType.Name = "fdcCurbThroatType";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcCurbThroatType, false);
			this.fdcCurbThroatType.Size = new System.Drawing.Size(344, 22);
			this.fdcCurbThroatType.StandardCheckBox = false;
			this.fdcCurbThroatType.TabIndex = 2;
			this.fdcCurbThroatType.UnitsContextMenu = true;
			// 
			// fdcOpeningHeight
			// 
			this.fdcOpeningHeight.FieldDefinition = null;
			this.fdcOpeningHeight.FieldDefinitionName = null;
			this.fdcOpeningHeight.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcOpeningHeight.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcOpeningHeight.HighReadOnlyColor = false;
			this.fdcOpeningHeight.InputBackColor = System.Drawing.Color.Empty;
			this.fdcOpeningHeight.Location = new System.Drawing.Point(8, 32);
			this.fdcOpeningHeight.Name = "fdcOpeningHeight";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcOpeningHeight, false);
			this.fdcOpeningHeight.Size = new System.Drawing.Size(344, 22);
			this.fdcOpeningHeight.StandardCheckBox = false;
			this.fdcOpeningHeight.TabIndex = 1;
			this.fdcOpeningHeight.UnitsContextMenu = true;
			// 
			// fdcCurbOpeningLength
			// 
			this.fdcCurbOpeningLength.FieldDefinition = null;
			this.fdcCurbOpeningLength.FieldDefinitionName = null;
			this.fdcCurbOpeningLength.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcCurbOpeningLength.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcCurbOpeningLength.HighReadOnlyColor = true;
			this.fdcCurbOpeningLength.InputBackColor = System.Drawing.Color.Empty;
			this.fdcCurbOpeningLength.Location = new System.Drawing.Point(8, 8);
			this.fdcCurbOpeningLength.Name = "fdcCurbOpeningLength";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcCurbOpeningLength, false);
			this.fdcCurbOpeningLength.Size = new System.Drawing.Size(344, 22);
			this.fdcCurbOpeningLength.StandardCheckBox = false;
			this.fdcCurbOpeningLength.TabIndex = 0;
			this.fdcCurbOpeningLength.UnitsContextMenu = true;
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.fdcActiveGrateWeirLength);
			this.panel1.Controls.Add(this.fdcOpenGrateArea);
			this.panel1.Controls.Add(this.fdcTotalDepression);
			this.panel1.Controls.Add(this.fdcGutterDepression);
			this.panel1.Controls.Add(this.fdcDepth);
			this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panel1.Location = new System.Drawing.Point(328, 62);
			this.panel1.Name = "panel1";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
			this.panel1.Size = new System.Drawing.Size(360, 139);
			this.panel1.TabIndex = 3;
			// 
			// fdcActiveGrateWeirLength
			// 
			this.fdcActiveGrateWeirLength.FieldDefinition = null;
			this.fdcActiveGrateWeirLength.FieldDefinitionName = null;
			this.fdcActiveGrateWeirLength.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcActiveGrateWeirLength.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcActiveGrateWeirLength.HighReadOnlyColor = false;
			this.fdcActiveGrateWeirLength.InputBackColor = System.Drawing.Color.Empty;
			this.fdcActiveGrateWeirLength.Location = new System.Drawing.Point(8, 104);
			this.fdcActiveGrateWeirLength.Name = "fdcActiveGrateWeirLength";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcActiveGrateWeirLength, false);
			this.fdcActiveGrateWeirLength.Size = new System.Drawing.Size(376, 22);
			this.fdcActiveGrateWeirLength.StandardCheckBox = false;
			this.fdcActiveGrateWeirLength.TabIndex = 4;
			this.fdcActiveGrateWeirLength.TabStop = false;
			this.fdcActiveGrateWeirLength.UnitsContextMenu = true;
			// 
			// fdcOpenGrateArea
			// 
			this.fdcOpenGrateArea.FieldDefinition = null;
			this.fdcOpenGrateArea.FieldDefinitionName = null;
			this.fdcOpenGrateArea.Font = new System.Drawing.Font("Arial", 8.25F);
			this.fdcOpenGrateArea.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcOpenGrateArea.HighReadOnlyColor = false;
			this.fdcOpenGrateArea.InputBackColor = System.Drawing.Color.Empty;
			this.fdcOpenGrateArea.Location = new System.Drawing.Point(8, 80);
			this.fdcOpenGrateArea.Name = "fdcOpenGrateArea";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcOpenGrateArea, false);
			this.fdcOpenGrateArea.Size = new System.Drawing.Size(376, 22);
			this.fdcOpenGrateArea.StandardCheckBox = false;
			this.fdcOpenGrateArea.TabIndex = 3;
			this.fdcOpenGrateArea.TabStop = false;
			this.fdcOpenGrateArea.UnitsContextMenu = true;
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
			this.fdcTotalDepression.Size = new System.Drawing.Size(376, 22);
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
			this.fdcGutterDepression.Size = new System.Drawing.Size(376, 22);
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
			this.fdcDepth.Size = new System.Drawing.Size(376, 22);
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
			this.tabControlExtWorksheet.Size = new System.Drawing.Size(696, 264);
			this.tabControlExtWorksheet.TabIndex = 4;
			this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
			// 
			// tabPageExtCalculations
			// 
			this.tabPageExtCalculations.Controls.Add(this.customToolBarButtonOptions);
			this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
			this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
			this.tabPageExtCalculations.Controls.Add(this.panel1);
			this.tabPageExtCalculations.Controls.Add(this.tabControlExtCombinationInlet);
			this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtCalculations.Name = "tabPageExtCalculations";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
			this.tabPageExtCalculations.Size = new System.Drawing.Size(688, 238);
			this.tabPageExtCalculations.TabIndex = 0;
			this.tabPageExtCalculations.Text = "Calculations";
			// 
			// solveButtonControl
			// 
			this.solveButtonControl.Location = new System.Drawing.Point(256, 12);
			this.solveButtonControl.Name = "solveButtonControl";
			this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
			this.solveButtonControl.TabIndex = 4;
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
			// tabControlExtCombinationInlet
			// 
			this.tabControlExtCombinationInlet.Controls.Add(this.tabPageExtGutter);
			this.tabControlExtCombinationInlet.Controls.Add(this.tabPageExtInlet);
			this.tabControlExtCombinationInlet.Controls.Add(this.tabPageExtGrate);
			this.tabControlExtCombinationInlet.Controls.Add(this.tabPageExtCurb);
			this.tabControlExtCombinationInlet.HotTrack = true;
			this.tabControlExtCombinationInlet.Location = new System.Drawing.Point(0, 42);
			this.tabControlExtCombinationInlet.Name = "tabControlExtCombinationInlet";
			this.tabControlExtCombinationInlet.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtCombinationInlet, false);
			this.tabControlExtCombinationInlet.Size = new System.Drawing.Size(328, 160);
			this.tabControlExtCombinationInlet.TabIndex = 2;
			// 
			// tabPageExtGutter
			// 
			this.tabPageExtGutter.Controls.Add(this.panel2);
			this.tabPageExtGutter.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtGutter.Name = "tabPageExtGutter";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGutter, false);
			this.tabPageExtGutter.Size = new System.Drawing.Size(320, 134);
			this.tabPageExtGutter.TabIndex = 0;
			this.tabPageExtGutter.Text = "Gutter";
			this.tabPageExtGutter.Click += new System.EventHandler(this.tabPageExtGutter_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.fdcDischarge);
			this.panel2.Controls.Add(this.fdcSpread);
			this.panel2.Controls.Add(this.fdcGutterCrossSlope);
			this.panel2.Controls.Add(this.fdcGutterWidth);
			this.panel2.Controls.Add(this.fdcRoadCrossSlope);
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
			this.panel2.Size = new System.Drawing.Size(320, 128);
			this.panel2.TabIndex = 0;
			// 
			// tabPageExtInlet
			// 
			this.tabPageExtInlet.Controls.Add(this.panel3);
			this.tabPageExtInlet.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtInlet.Name = "tabPageExtInlet";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtInlet, false);
			this.tabPageExtInlet.Size = new System.Drawing.Size(320, 134);
			this.tabPageExtInlet.TabIndex = 1;
			this.tabPageExtInlet.Text = "Inlet";
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.fdcLocalDepressionWidth);
			this.panel3.Controls.Add(this.fdcLocalDepression);
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel3, false);
			this.panel3.Size = new System.Drawing.Size(320, 128);
			this.panel3.TabIndex = 0;
			// 
			// tabPageExtGrate
			// 
			this.tabPageExtGrate.Controls.Add(this.panel4);
			this.tabPageExtGrate.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtGrate.Name = "tabPageExtGrate";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGrate, false);
			this.tabPageExtGrate.Size = new System.Drawing.Size(320, 134);
			this.tabPageExtGrate.TabIndex = 2;
			this.tabPageExtGrate.Text = "Grate";
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.fdcGrateWidth);
			this.panel4.Controls.Add(this.fdcGrateLength);
			this.panel4.Controls.Add(this.fdcGrateType);
			this.panel4.Controls.Add(this.fdcClogging);
			this.panel4.Location = new System.Drawing.Point(0, 0);
			this.panel4.Name = "panel4";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel4, false);
			this.panel4.Size = new System.Drawing.Size(320, 128);
			this.panel4.TabIndex = 0;
			// 
			// tabPageExtCurb
			// 
			this.tabPageExtCurb.Controls.Add(this.panel5);
			this.tabPageExtCurb.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtCurb.Name = "tabPageExtCurb";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCurb, false);
			this.tabPageExtCurb.Size = new System.Drawing.Size(320, 134);
			this.tabPageExtCurb.TabIndex = 4;
			this.tabPageExtCurb.Text = "Curb";
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.fdcCurbThroatType);
			this.panel5.Controls.Add(this.fdcCurbOpeningLength);
			this.panel5.Controls.Add(this.fdcOpeningHeight);
			this.panel5.Controls.Add(this.fdcThroatInclineAngle);
			this.panel5.Location = new System.Drawing.Point(0, 0);
			this.panel5.Name = "panel5";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel5, false);
			this.panel5.Size = new System.Drawing.Size(320, 128);
			this.panel5.TabIndex = 0;
			// 
			// tabPageExtMessages
			// 
			this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
			this.tabPageExtMessages.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtMessages.Name = "tabPageExtMessages";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
			this.tabPageExtMessages.Size = new System.Drawing.Size(688, 238);
			this.tabPageExtMessages.TabIndex = 1;
			this.tabPageExtMessages.Text = "Messages";
			// 
			// worksheetMessagesControl
			// 
			this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
			this.worksheetMessagesControl.Name = "worksheetMessagesControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
			this.worksheetMessagesControl.Size = new System.Drawing.Size(680, 216);
			this.worksheetMessagesControl.TabIndex = 0;
			// 
			// customToolBarButtonOptions
			// 
			this.customToolBarButtonOptions.ButtonImage = null;
			this.customToolBarButtonOptions.ButtonText = "";
			this.customToolBarButtonOptions.Location = new System.Drawing.Point(16, 208);
			this.customToolBarButtonOptions.Name = "customToolBarButtonOptions";
			this.customToolBarButtonOptions.Size = new System.Drawing.Size(64, 24);
			this.customToolBarButtonOptions.TabIndex = 9;
			this.customToolBarButtonOptions.ToolTipText = "";
			// 
			// CombinationInletInSagWorksheetForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(698, 288);
			this.Controls.Add(this.tabControlExtWorksheet);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "CombinationInletInSagWorksheetForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Text = "CombinationInletInSagWorksheetForm";
			this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
			this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
			this.statusBarAdvWorksheet.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.tabControlExtWorksheet.ResumeLayout(false);
			this.tabPageExtCalculations.ResumeLayout(false);
			this.tabControlExtCombinationInlet.ResumeLayout(false);
			this.tabPageExtGutter.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.tabPageExtInlet.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.tabPageExtGrate.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.tabPageExtCurb.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.tabPageExtMessages.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
