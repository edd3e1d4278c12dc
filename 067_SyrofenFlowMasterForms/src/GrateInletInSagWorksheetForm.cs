/*
 * Runs the worksheet window for a grate inlet in a sag. It binds gutter inputs, grate inputs and
 * computed results to named field definitions of the element editor model, and it shows
 * calculation messages and notes on a second tab. The constructor casts the form model to the
 * grate-inlet-in-sag form model. Every binding, refresh and rating setup then reads the current
 * element through the two private properties near the end of the class. Solving goes through
 * HandleSolveWorksheet, which also switches the Messages tab icon; it runs on tab changes and
 * before either rating setup dialog opens. Copying puts a plain-text list of labels, values and
 * units on the clipboard.
 */
using System;
using System.Drawing;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;

using MWSISyrofen = Syrofen.Framework;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;

using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Inlets;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Images;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Forms.Drawing;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Extends the shared worksheet form with this element's controls. The status bar and help
	/// provider it configures are not declared here, so they come from the base, along with the
	/// form model and the hook methods overridden below.
	/// </summary>
	public class GrateInletInSagWorksheetForm : WorksheetForm
	{
		/// <summary>
		/// Bordered panel on the right of the Calculations tab that holds the five result fields,
		/// from depth to active grate weir length. Those controls have TabStop turned off, so
		/// keyboard tabbing skips them.
		/// </summary>
		private Panel panel1;
		private FieldDefinitionControl fdcActiveGrateWeirLength;
		private FieldDefinitionControl fdcOpenGrateArea;
		private FieldDefinitionControl fdcTotalDepression;
		private FieldDefinitionControl fdcGutterDepression;
		private FieldDefinitionControl fdcDepth;
		private FieldDefinitionControl fdcRoadCrossSlope;
		private FieldDefinitionControl fdcGutterCrossSlope;
		private FieldDefinitionControl fdcGutterWidth;
		private FieldDefinitionControl fdcDischarge;
		private FieldDefinitionControl fdcGrateType;
		private FieldDefinitionControl fdcClogging;
		private FieldDefinitionControl fdcGrateLength;
		private FieldDefinitionControl fdcGrateWidth;
		private FieldDefinitionControl fdcLocalDepression;
		private FieldDefinitionControl fdcLocalDepressionWidth;
		private FieldDefinitionControl fdcSpread;
		/// <summary>
		/// Typed copy of the form model reference taken in the constructor. The private properties
		/// below recast FormModel instead of reading this field.
		/// </summary>
		private GrateInletInSagEditorFormModel m_GrateInletInSagWorksheetFormModel;
		private System.Windows.Forms.TabControl tabControlExtWorksheet;
		private System.Windows.Forms.TabPage tabPageExtCalculations;
		private System.Windows.Forms.TabPage tabPageExtMessages;
		private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
		private System.Windows.Forms.TabControl tabControlExtGrateInlet;
		private System.Windows.Forms.TabPage tabPageExtGutter;
		private System.Windows.Forms.TabPage tabPageExtGrate;
		private System.Windows.Forms.Panel panel2;
		private FieldDefinitionControl fdcSolveFor;
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
		private System.Windows.Forms.Panel panel3;
		/// <summary>
		/// Designer component container. Nothing in this class creates it, so Dispose checks it for
		/// null first.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run first, because InitializeIcons sets the image list and
		/// image index on tab controls that it creates. The cast of amodel throws if the caller
		/// passes a different form model type.
		/// </summary>
		public GrateInletInSagWorksheetForm( SyrofenFormModel amodel, int aIdentifier, Syrofen.Framework.Adapting.ITreeNodeModel nodeModel )
			: base( amodel, aIdentifier, nodeModel )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			InitializeHelp( amodel.HelpFile );
			// Sets the help keyword for the whole form on the help provider that was loaded from
			// the model's help file.
			helpProviderSyrofenForm.SetHelpKeyword(this, "25080");

			m_GrateInletInSagWorksheetFormModel = (GrateInletInSagEditorFormModel)amodel;
			m_ElementID = GrateInletInSagElementEditorModel.ElementId;

			InitializeIcons();

			// Tags the form with the inlets feature type.
			FeatureType = OtherCompanyNameFeatureType.Inlets;

		}

		/// <summary>
		/// Builds one line per field as label, space, value, space, display unit; a field labelled
		/// L with value V and unit U reads "L V U". Blank lines split the text into four groups:
		/// gutter inputs, grate inputs, computed results, then messages and notes. Grate type is
		/// shown by name instead of its stored number, and messages and notes carry no unit.
		/// </summary>
		public override void CopyWorksheetData()
		{
			string dischargeData = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcDischarge.FieldDefinition );
			string spreadData = fdcSpread.FieldDefinition.FormLabel + " " + fdcSpread.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcSpread.FieldDefinition );
			string gutterWidthData = fdcGutterWidth.FieldDefinition.FormLabel + " " + fdcGutterWidth.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcGutterWidth.FieldDefinition );
			string gutterCrossslopeData = fdcGutterCrossSlope.FieldDefinition.FormLabel + " " + fdcGutterCrossSlope.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcGutterCrossSlope.FieldDefinition );
			string roadCrossslopeData = fdcRoadCrossSlope.FieldDefinition.FormLabel + " " + fdcRoadCrossSlope.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcRoadCrossSlope.FieldDefinition );
			string grateWidthData = fdcGrateWidth.FieldDefinition.FormLabel + " " + fdcGrateWidth.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcGrateWidth.FieldDefinition );
			string grateLengthData = fdcGrateLength.FieldDefinition.FormLabel + " " + fdcGrateLength.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcGrateLength.FieldDefinition );
			string localDepressionData = fdcLocalDepression.FieldDefinition.FormLabel + " " + fdcLocalDepression.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcLocalDepression.FieldDefinition );
			string localWidthData = fdcLocalDepressionWidth.FieldDefinition.FormLabel + " " + fdcLocalDepressionWidth.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcLocalDepressionWidth.FieldDefinition );
			// The stored grate type is turned into text and mapped to a display name. A value
			// outside 0 to 6 gives an empty name, which leaves two spaces between the label and
			// the unit.
			string grateTypeData = fdcGrateType.FieldDefinition.FormLabel + " " + GetGrateTypeString(fdcGrateType.FieldDefinition.Value.ToString() ) + " " + GetFieldDefinitionDisplayUnit( fdcGrateType.FieldDefinition );
			string cloggingData = fdcClogging.FieldDefinition.FormLabel + " " + fdcClogging.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcClogging.FieldDefinition );
			string depthData = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcDepth.FieldDefinition );
			string gutterDepressionData = fdcGutterDepression.FieldDefinition.FormLabel + " " + fdcGutterDepression.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcGutterDepression.FieldDefinition );
			string totalDepressionData = fdcTotalDepression.FieldDefinition.FormLabel + " " + fdcTotalDepression.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcTotalDepression.FieldDefinition );
			string openGrateAreaData = fdcOpenGrateArea.FieldDefinition.FormLabel + " " + fdcOpenGrateArea.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcOpenGrateArea.FieldDefinition );
			string activeGrateWeirLengthData = fdcActiveGrateWeirLength.FieldDefinition.FormLabel + " " + fdcActiveGrateWeirLength.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit( fdcActiveGrateWeirLength.FieldDefinition );
			string messagesData = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value;
			string notesData = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value;
            // Replaces whatever is on the clipboard with the assembled text. NewLine comes from
            // the base form.
            Clipboard.SetDataObject(dischargeData + NewLine +
                spreadData + NewLine +
                gutterWidthData + NewLine +
                gutterCrossslopeData + NewLine +
                roadCrossslopeData + NewLine + NewLine +
                grateWidthData + NewLine +
                grateLengthData + NewLine +
                localDepressionData + NewLine +
                localWidthData + NewLine +
                grateTypeData + NewLine +
                cloggingData + NewLine + NewLine +
                depthData + NewLine +
                gutterDepressionData + NewLine +
                totalDepressionData + NewLine +
                openGrateAreaData + NewLine +
                activeGrateWeirLengthData + NewLine + NewLine +
                messagesData + NewLine +
                notesData);
		}

		/// <summary>
		/// Solves the worksheet first so the table starts from current values, and stops if the
		/// solve reports failure. It then gathers the eleven input values, builds a new editor
		/// model with its own rating table editor model seeded from the current element's table
		/// setup, and shows the setup dialog modally over this form.
		/// </summary>
		public override void OpenRatingTableSetupForm()
		{
			// make sure the form is updated
			if (!HandleSolveWorksheet())
				return;

			// Values go in Gutter tab order, then Grate tab order. The setup form receives this
			// list as its independent variables.
			ArrayList indVariables = new ArrayList();

			indVariables.Add( GrateInletInSagElementEditorModel.CurrentElement.Discharge );
			indVariables.Add( GrateInletInSagElementEditorModel.CurrentElement.Spread );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.GutterWidth );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.GutterCrossSlope );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.RoadCrossSlope );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.GrateWidth );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.GrateLength );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.LocalDepression );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.LocalDepressionWidth );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.GrateType );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.Clogging );

			GrateInletInSagElementEditorModel newGrateInletInSagEditorModel = (GrateInletInSagElementEditorModel)GrateInletInSagElementEditorModel.NewElementEditorModel();
			
			newGrateInletInSagEditorModel.RatingTableElementEditorModel = new GrateInletInSagRatingTableElementEditorModel( GrateInletInSagElementEditorModel.GetRatingElementSelectableFieldIDs(), "GrateInletInSagRatingTableElementEditorModel", 0, GrateInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor, newGrateInletInSagEditorModel );
			newGrateInletInSagEditorModel.Position = GrateInletInSagElementEditorModel.Position;

			// initialize the RatingTableEditorModel with the table setup information
			newGrateInletInSagEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements( GrateInletInSagElementEditorModel.CurrentElement.RatingTableSetupCollection );

			// The dialog gets a new FlowMaster form model, plus the same MDI parent and project
			// tree node as this worksheet.
			RatingTableSetupForm ratingTableSetupForm = new RatingTableSetupForm( m_formModel.NewFlowMasterFormModel(), newGrateInletInSagEditorModel, indVariables, this.MdiParent, ProjectExplorerTreeNodeModel );
			ratingTableSetupForm.ShowDialog( this );
		}

		/// <summary>
		/// Follows the same flow as the rating table path. Here the new editor model also gets a
		/// new rating curve element manager and a curve editor model. That curve model is wired to
		/// the new model's numeric presentation manager, event channel and undo manager, and it
		/// carries the current solve-for choice and friction method.
		/// </summary>
		public override void OpenRatingCurveSetupForm()
		{
			// make sure the form is updated
			if( !HandleSolveWorksheet() )
				return;

			// Extra dependent variables, stored as enum integers: the worksheet's current
			// solve-for target, then discharge. When the worksheet already solves for discharge,
			// both entries hold the same number.
			ArrayList extraDependentVariables = new ArrayList();
			extraDependentVariables.Add((int)GrateInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor );
			extraDependentVariables.Add((int)WorksheetSolveFor.Discharge );

			ArrayList indVariables = new ArrayList();

			indVariables.Add( GrateInletInSagElementEditorModel.CurrentElement.Discharge );
			indVariables.Add( GrateInletInSagElementEditorModel.CurrentElement.Spread );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.GutterWidth );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.GutterCrossSlope );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.RoadCrossSlope );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.GrateWidth );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.GrateLength );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.LocalDepression );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.LocalDepressionWidth );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.GrateType );
			indVariables.Add(GrateInletInSagElementEditorModel.CurrentElement.Clogging );

			GrateInletInSagElementEditorModel newGrateInletInSagEditorModel = (GrateInletInSagElementEditorModel)GrateInletInSagElementEditorModel.NewElementEditorModel();
			newGrateInletInSagEditorModel.GrateInletInSagRatingCurveElementManager = new RatingCurveElementManager();
			newGrateInletInSagEditorModel.RatingCurveEditorModel = new GrateInletInSagRatingCurveElementEditorModel( newGrateInletInSagEditorModel, extraDependentVariables, newGrateInletInSagEditorModel.GetRatingElementSelectableFieldIDs(), "GrateInletInSagRatingCurveElementEditorModel", 0, newGrateInletInSagEditorModel.GrateInletInSagRatingCurveElementManager, newGrateInletInSagEditorModel.NumericPresentationManager, newGrateInletInSagEditorModel.EventChannel, newGrateInletInSagEditorModel.UndoManager, GrateInletInSagElementEditorModel.CurrentElement.WorksheetSolveFor, GrateInletInSagElementEditorModel.CurrentElement.SelectedFrictionMethod );
			newGrateInletInSagEditorModel.Position = GrateInletInSagElementEditorModel.Position;

			// initialize the RatingCurveEditorModel with the curve setup information
			newGrateInletInSagEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements( GrateInletInSagElementEditorModel.CurrentElement.RatingCurveSetupCollection );
            
			RatingCurveSetupForm ratingCurveSetupForm = new RatingCurveSetupForm( m_formModel.NewFlowMasterFormModel(), newGrateInletInSagEditorModel, indVariables, this.MdiParent, ProjectExplorerTreeNodeModel );
			ratingCurveSetupForm.ShowDialog( this );
		}

		/// <summary>
		/// These two overrides tell the base form which detailed report editor model type and which
		/// cross-section drawing type to use for this element.
		/// </summary>
		protected override Type DetailedReportEditorModelType
		{
			get{ return typeof( GrateInletInSagDetailedReportEditorModel ); }
		}

		protected override Type CrossSectionType
		{
			get{ return typeof( GrateInletInSagCrossSection ); }
		}

		/// <summary>
		/// The solve button is initialized before the base visual setup runs.
		/// </summary>
		protected override void InitializeVisually()
		{
			solveButtonControl.LazyInitializeVisually();
			base.InitializeVisually();
		}

		/// <summary>
		/// Binds each control to the element field definition of the given name, so the strings
		/// must match the model's field names. DoEvents first lets pending window messages run, and
		/// the wait cursor covers only the binding of the worksheet fields. Afterwards the
		/// solve-for input is cast to a combo box and widened to 175 pixels.
		/// </summary>
		protected override void InitializeBindings()
		{
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;
			
			fdcSolveFor.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "WorksheetSolveFor" );
			fdcDischarge.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "Discharge" );
			fdcSpread.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "Spread" );
			fdcGutterWidth.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "GutterWidth" );
			fdcGutterCrossSlope.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "GutterCrossSlope" );
			fdcRoadCrossSlope.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "RoadCrossSlope" );
			fdcGrateWidth.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "GrateWidth" );
			fdcGrateLength.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "GrateLength" );
			fdcLocalDepression.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "LocalDepression" );
			fdcLocalDepressionWidth.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "LocalDepressionWidth" );
			fdcGrateType.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "GrateType" );
			fdcClogging.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "Clogging" );
			fdcDepth.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "Depth" );
			fdcGutterDepression.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "GutterDepression" );
			fdcTotalDepression.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "TotalDepression" );
			fdcOpenGrateArea.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "OpenGrateArea" );
			fdcActiveGrateWeirLength.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "ActiveGrateWeirLength" );

			Cursor.Current = Cursors.Default;

			// Notes and Messages belong to the Messages tab's control and bind to their own named
			// fields.
			worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "Notes" );
			worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = GrateInletInSagElementEditorModel.FieldDefinitionNamed( "Messages" );

			((ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;
		}

		/// <summary>
		/// Re-reads every bound control from its field definition, including the Messages tab
		/// controls. Exceptions from refreshing the solve-for and grate type controls are
		/// discarded, so the controls after them still refresh. An exception from any other control
		/// stops the remaining refreshes.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			// update the worksheet controls
			try{ fdcSolveFor.RefreshControls(); }catch{}
			fdcDischarge.RefreshControls();
			fdcSpread.RefreshControls();
			fdcGutterWidth.RefreshControls();
			fdcGutterCrossSlope.RefreshControls();
			fdcRoadCrossSlope.RefreshControls();
			fdcGrateWidth.RefreshControls();
			fdcGrateLength.RefreshControls();
			fdcLocalDepression.RefreshControls();
			fdcLocalDepressionWidth.RefreshControls();
			try{ fdcGrateType.RefreshControls(); }catch{}
			fdcClogging.RefreshControls();
			fdcDepth.RefreshControls();
			fdcGutterDepression.RefreshControls();
			fdcTotalDepression.RefreshControls();
			fdcOpenGrateArea.RefreshControls();
			fdcActiveGrateWeirLength.RefreshControls();
			worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
		}

		/// <summary>
		/// Hooks the grate type drop-down before the base events are wired. The cast assumes the
		/// control's active input is a combo box.
		/// </summary>
		protected override void InitializeEvents()
		{
			ComboBox cbGrateTypeComboBox = ((ComboBox)fdcGrateType.ActiveInputControl);
			cbGrateTypeComboBox.DropDown += new EventHandler( cbGrateType_DropDown );

			base.InitializeEvents();
		}

		protected override void DisposeEvents()
		{
			base.DisposeEvents();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from the finalizer
			// path. The base dispose runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		/// <summary>
		/// Runs the base solve, then picks the Messages tab image from the current element's
		/// calculation messages. An empty string shows the no-messages image; any other value, null
		/// included, shows the messages image. The base result is returned unchanged, so callers
		/// still see a failed solve.
		/// </summary>
		protected override bool HandleSolveWorksheet()
		{
			bool bGood = base.HandleSolveWorksheet();
			
			if( ((FlowMasterFormModel)FormModel).ElementEditorModel.CurrentElement.CalculationMessages == String.Empty )
				tabPageExtMessages.ImageIndex = (int)ToolbarMenuImages.ToolbarMenuImagesEnum.eMessagesNoImgIndex;
			else
				tabPageExtMessages.ImageIndex = (int)ToolbarMenuImages.ToolbarMenuImagesEnum.eMessagesImgIndex;

			return bGood;
		}

		/// <summary>
		/// The form icon comes from the graphic resource manager under the key worksheetinlet. The
		/// worksheet tab control uses the shared toolbar image list, and Messages starts with the
		/// no-messages image until a solve updates it.
		/// </summary>
		private void InitializeIcons()
		{
			this.Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "worksheetinlet" ];

			tabControlExtWorksheet.ImageList = ToolbarMenuImages.Images;
			tabPageExtMessages.ImageIndex = (int)ToolbarMenuImages.ToolbarMenuImagesEnum.eMessagesNoImgIndex;
		}


		/// <summary>
		/// Sets the open list to 165 pixels each time it drops down, so the list can be wider than
		/// the closed box.
		/// </summary>
		private void cbGrateType_DropDown(object sender, EventArgs e)
		{
			ComboBox cbGrateType = ((ComboBox)fdcGrateType.ActiveInputControl);
			cbGrateType.DropDownWidth = 165;
		}

		/// <summary>
		/// Maps the stored grate type number, as text, to the name used in copied data. Only 0
		/// through 6 are known; any other value returns an empty string.
		/// </summary>
		private string GetGrateTypeString( string aGrateTypeEnum )
		{
			switch( aGrateTypeEnum )
			{
				case "0":
					return "P-50 mm (P-1-7/8\")";
				case "1":
					return "P-30 mm (P-1-7/8\")";
				case "2":
					return "Curved Vane";
				case "3":
					return "45° Tilt Bar";
				case "4":
					return "30° Tilt Bar";
				case "5":
					return "P-50 mm x 100 mm (P-1-7/8\"-4\")";
				case "6":
					return "Reticuline";
				default:
					return "" ;			
			}
		}

		private void tabPageExtGrate_Click(object sender, EventArgs e)
		{
		
		}

        /// <summary>
        /// Index 1 is the Messages tab. Selecting it does not solve, while moving back to
        /// Calculations solves the worksheet and updates the Messages icon; the solve result is
        /// ignored here.
        /// </summary>
        private void tabControlExtWorksheet_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlExtWorksheet.SelectedIndex != 1)
                HandleSolveWorksheet();
        }

        private void tabPageExtCalculations_Click(object sender, EventArgs e)
        {

        }

		#region Properties
		/// <summary>
		/// Recasts FormModel on every read, and throws if the form model is not a grate inlet in
		/// sag form model.
		/// </summary>
		private GrateInletInSagEditorFormModel GrateInletInSagEditorFormModel
		{
			get
			{
				return((GrateInletInSagEditorFormModel)FormModel);
			}
		}
		
		/// <summary>
		/// Every binding and rating setup reaches the element editor model, and through it
		/// CurrentElement, by way of this property.
		/// </summary>
		private GrateInletInSagElementEditorModel GrateInletInSagElementEditorModel
		{
			get
			{ 
				return GrateInletInSagEditorFormModel.GrateInletInSagElementEditorModel; 
			}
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
            this.fdcActiveGrateWeirLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcOpenGrateArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcTotalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGutterDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcRoadCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGutterCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGutterWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSpread = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcLocalDepressionWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGrateType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcClogging = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGrateLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcGrateWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcLocalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
            this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
            this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlExtGrateInlet = new System.Windows.Forms.TabControl();
            this.tabPageExtGutter = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabPageExtGrate = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tabPageExtMessages = new System.Windows.Forms.TabPage();
            this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
            this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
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
            this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 258);
            this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
            this.statusBarAdvWorksheet.Size = new System.Drawing.Size(730, 22);
            // 
            // statusBarAdvPanelWorksheet
            // 
            this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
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
            this.panel1.Location = new System.Drawing.Point(360, 62);
            this.panel1.Name = "panel1";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
            this.panel1.Size = new System.Drawing.Size(360, 160);
            this.panel1.TabIndex = 3;
            // 
            // fdcActiveGrateWeirLength
            // 
            this.fdcActiveGrateWeirLength.FieldDefinition = null;
            this.fdcActiveGrateWeirLength.FieldDefinitionName = null;
            this.fdcActiveGrateWeirLength.Font = new System.Drawing.Font("Arial", 8.25F);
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
            // fdcLocalDepressionWidth
            // 
            this.fdcLocalDepressionWidth.FieldDefinition = null;
            this.fdcLocalDepressionWidth.FieldDefinitionName = null;
            this.fdcLocalDepressionWidth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcLocalDepressionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcLocalDepressionWidth.HighReadOnlyColor = false;
            this.fdcLocalDepressionWidth.InputBackColor = System.Drawing.Color.Empty;
            this.fdcLocalDepressionWidth.Location = new System.Drawing.Point(8, 80);
            this.fdcLocalDepressionWidth.Name = "fdcLocalDepressionWidth";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcLocalDepressionWidth, false);
            this.fdcLocalDepressionWidth.Size = new System.Drawing.Size(344, 22);
            this.fdcLocalDepressionWidth.StandardCheckBox = false;
            this.fdcLocalDepressionWidth.TabIndex = 3;
            this.fdcLocalDepressionWidth.UnitsContextMenu = true;
            // 
            // fdcGrateType
            // 
            this.fdcGrateType.FieldDefinition = null;
            this.fdcGrateType.FieldDefinitionName = null;
            this.fdcGrateType.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcGrateType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcGrateType.HighReadOnlyColor = false;
            this.fdcGrateType.InputBackColor = System.Drawing.Color.Empty;
            this.fdcGrateType.Location = new System.Drawing.Point(8, 104);
            this.fdcGrateType.Name = "fdcGrateType";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcGrateType, false);
            this.fdcGrateType.Size = new System.Drawing.Size(344, 22);
            this.fdcGrateType.StandardCheckBox = false;
            this.fdcGrateType.TabIndex = 4;
            this.fdcGrateType.UnitsContextMenu = true;
            // 
            // fdcClogging
            // 
            this.fdcClogging.FieldDefinition = null;
            this.fdcClogging.FieldDefinitionName = null;
            this.fdcClogging.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcClogging.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcClogging.HighReadOnlyColor = false;
            this.fdcClogging.InputBackColor = System.Drawing.Color.Empty;
            this.fdcClogging.Location = new System.Drawing.Point(8, 128);
            this.fdcClogging.Name = "fdcClogging";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcClogging, false);
            this.fdcClogging.Size = new System.Drawing.Size(344, 22);
            this.fdcClogging.StandardCheckBox = false;
            this.fdcClogging.TabIndex = 5;
            this.fdcClogging.UnitsContextMenu = true;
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
            // fdcLocalDepression
            // 
            this.fdcLocalDepression.FieldDefinition = null;
            this.fdcLocalDepression.FieldDefinitionName = null;
            this.fdcLocalDepression.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcLocalDepression.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcLocalDepression.HighReadOnlyColor = false;
            this.fdcLocalDepression.InputBackColor = System.Drawing.Color.Empty;
            this.fdcLocalDepression.Location = new System.Drawing.Point(8, 56);
            this.fdcLocalDepression.Name = "fdcLocalDepression";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcLocalDepression, false);
            this.fdcLocalDepression.Size = new System.Drawing.Size(344, 22);
            this.fdcLocalDepression.StandardCheckBox = false;
            this.fdcLocalDepression.TabIndex = 2;
            this.fdcLocalDepression.UnitsContextMenu = true;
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
            this.tabControlExtWorksheet.Size = new System.Drawing.Size(728, 256);
            this.tabControlExtWorksheet.TabIndex = 4;
            this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
            // 
            // tabPageExtCalculations
            // 
            this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
            this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
            this.tabPageExtCalculations.Controls.Add(this.panel1);
            this.tabPageExtCalculations.Controls.Add(this.tabControlExtGrateInlet);
            this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtCalculations.Name = "tabPageExtCalculations";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
            this.tabPageExtCalculations.Size = new System.Drawing.Size(720, 230);
            this.tabPageExtCalculations.TabIndex = 0;
            this.tabPageExtCalculations.Text = "Calculations";
            this.tabPageExtCalculations.Click += new System.EventHandler(this.tabPageExtCalculations_Click);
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
            this.tabControlExtGrateInlet.Size = new System.Drawing.Size(360, 184);
            this.tabControlExtGrateInlet.TabIndex = 5;
            // 
            // tabPageExtGutter
            // 
            this.tabPageExtGutter.Controls.Add(this.panel2);
            this.tabPageExtGutter.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtGutter.Name = "tabPageExtGutter";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGutter, false);
            this.tabPageExtGutter.Size = new System.Drawing.Size(352, 158);
            this.tabPageExtGutter.TabIndex = 0;
            this.tabPageExtGutter.Text = "Gutter";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.fdcRoadCrossSlope);
            this.panel2.Controls.Add(this.fdcGutterCrossSlope);
            this.panel2.Controls.Add(this.fdcGutterWidth);
            this.panel2.Controls.Add(this.fdcSpread);
            this.panel2.Controls.Add(this.fdcDischarge);
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
            this.panel2.Size = new System.Drawing.Size(360, 152);
            this.panel2.TabIndex = 0;
            // 
            // tabPageExtGrate
            // 
            this.tabPageExtGrate.Controls.Add(this.panel3);
            this.tabPageExtGrate.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtGrate.Name = "tabPageExtGrate";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGrate, false);
            this.tabPageExtGrate.Size = new System.Drawing.Size(352, 158);
            this.tabPageExtGrate.TabIndex = 1;
            this.tabPageExtGrate.Text = "Grate";
            this.tabPageExtGrate.Click += new System.EventHandler(this.tabPageExtGrate_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.fdcGrateWidth);
            this.panel3.Controls.Add(this.fdcGrateLength);
            this.panel3.Controls.Add(this.fdcLocalDepression);
            this.panel3.Controls.Add(this.fdcLocalDepressionWidth);
            this.panel3.Controls.Add(this.fdcGrateType);
            this.panel3.Controls.Add(this.fdcClogging);
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel3, false);
            this.panel3.Size = new System.Drawing.Size(352, 152);
            this.panel3.TabIndex = 0;
            // 
            // tabPageExtMessages
            // 
            this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
            this.tabPageExtMessages.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtMessages.Name = "tabPageExtMessages";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
            this.tabPageExtMessages.Size = new System.Drawing.Size(720, 230);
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
            this.solveButtonControl.TabIndex = 6;
            // 
            // GrateInletInSagWorksheetForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(730, 280);
            this.Controls.Add(this.tabControlExtWorksheet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "GrateInletInSagWorksheetForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "GrateInletInSagWorksheetForm";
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
