using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Adapting.Inlets;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Inlets;
using Syrofen.FlowMaster.Forms.Components;

namespace Syrofen.FlowMaster.Forms
{
	/// <include file='CombinationInletOnGradeWorksheetForm.Designer.cs.xml' path='doc/remarks/class[@name="CombinationInletOnGradeWorksheetForm"]/member[@name="InstanceFields"]/*' />
	public class CombinationInletOnGradeWorksheetForm : WorksheetForm
	{
		private FieldDefinitionControl fdcRoughnessCoefficient;
		private FieldDefinitionControl fdcRoadCrossSlope;
		private FieldDefinitionControl fdcGutterCrossSlope;
		private FieldDefinitionControl fdcGutterWidth;
		private FieldDefinitionControl fdcSlope;
		private FieldDefinitionControl fdcDischarge;
		private System.Windows.Forms.Panel panel1;
		private FieldDefinitionControl fdcGrateFlowRatio;
		private FieldDefinitionControl fdcSideFlowFactor;
		private FieldDefinitionControl fdcFrontalFlowFactor;
		private FieldDefinitionControl fdcVelocity;
		private FieldDefinitionControl fdcTotalDepression;
		private FieldDefinitionControl fdcGutterDepression;
		private FieldDefinitionControl fdcFlowArea;
		private FieldDefinitionControl fdcDepth;
		private FieldDefinitionControl fdcInterceptedFlow;
		private FieldDefinitionControl fdcBypassFlow;
		private FieldDefinitionControl fdcSpread;
		private FieldDefinitionControl fdcLocalDepression;
		private FieldDefinitionControl fdcLocalDepressionWidth;
		private FieldDefinitionControl fdcEfficiency;
		private FieldDefinitionControl fdcGrateWidth;
		private FieldDefinitionControl fdcGrateLength;
		private FieldDefinitionControl fdcGrateType;
		private FieldDefinitionControl fdcClogging;
		private FieldDefinitionControl fdcSplashOverVelocity;
		private Syrofen.FlowMaster.Application.Inlets.CombinationInletOnGradeEditorFormModel m_CombinationInletOnGradeWorksheetFormModel;
		private System.Windows.Forms.TabControl tabControlExtWorksheet;
		private System.Windows.Forms.TabPage tabPageExtCalculations;
		private System.Windows.Forms.TabPage tabPageExtMessages;
		private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
		private FieldDefinitionControl fdcEquivalentCrossSlope;
		private FieldDefinitionControl fdcActiveGrateLength;
		private FieldDefinitionControl fdcLengthFactor;		
		private FieldDefinitionControl fdcCurbOpeningLength;
		private FieldDefinitionControl fdcTotalInterceptionLength;		
		private System.Windows.Forms.TabControl tabControlExtCombinationInlet;
		private System.Windows.Forms.TabPage tabPageExtGutter;
		private System.Windows.Forms.TabPage tabPageExtInlet;
		private System.Windows.Forms.TabPage tabPageExtGrate;
		private System.Windows.Forms.TabPage tabPageExtCurb;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;		
		private Syrofen.FlowMaster.Forms.Components.CustomToolBarButton customToolBarButtonOptions;
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
		private FieldDefinitionControl fdcSolveFor;
		private System.Windows.Forms.Panel panel5;

		private System.ComponentModel.Container components = null;

		/// <include file='CombinationInletOnGradeWorksheetForm.Designer.cs.xml' path='doc/remarks/class[@name="CombinationInletOnGradeWorksheetForm"]/member[@name="ConstructorDocs"]/*' />
		public CombinationInletOnGradeWorksheetForm(
			Syrofen.Framework.Application.SyrofenFormModel amodel, int aIdentifier,
			ITreeNodeModel nodeModel)
			: base(amodel, aIdentifier, nodeModel)
		{
			InitializeComponent();

			m_CombinationInletOnGradeWorksheetFormModel = 
				(Syrofen.FlowMaster.Application.Inlets.CombinationInletOnGradeEditorFormModel)amodel;
			m_ElementID = CombinationInletOnGradeElementEditorModel.ElementId;

			InitializeIcons();

			FeatureType = OtherCompanyNameFeatureType.Inlets;

		}

		/// <include file='CombinationInletOnGradeWorksheetForm.Designer.cs.xml' path='doc/remarks/class[@name="CombinationInletOnGradeWorksheetForm"]/member[@name="CopyWorksheetDataDoc"]/*' />
		public override void CopyWorksheetData()
		{
			
			string lsDischarge = fdcDischarge.FieldDefinition.FormLabel
				+ " " + fdcDischarge.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);

			string lsSlope = fdcSlope.FieldDefinition.FormLabel
				+ " " + fdcSlope.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcSlope.FieldDefinition);

			string lsGutterWidth = fdcGutterWidth.FieldDefinition.FormLabel
				+ " " + fdcGutterWidth.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcGutterWidth.FieldDefinition);

			string lsGutterCrossSlope = fdcGutterCrossSlope.FieldDefinition.FormLabel
				+ " " + fdcGutterCrossSlope.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcGutterCrossSlope.FieldDefinition);

			string lsRoadCrossSlope = fdcRoadCrossSlope.FieldDefinition.FormLabel
				+ " " + fdcRoadCrossSlope.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcRoadCrossSlope.FieldDefinition);

			string lsRoughnessCoefficient = fdcRoughnessCoefficient.FieldDefinition.FormLabel
				+ " " + fdcRoughnessCoefficient.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcRoughnessCoefficient.FieldDefinition);

			string lsLocalDepression = fdcLocalDepression.FieldDefinition.FormLabel
				+ " " + fdcLocalDepression.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcLocalDepression.FieldDefinition);

			string lsLocalDepressionWidth = fdcLocalDepressionWidth.FieldDefinition.FormLabel
				+ " " + fdcLocalDepressionWidth.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcLocalDepressionWidth.FieldDefinition);

			string lsEfficiency = fdcEfficiency.FieldDefinition.FormLabel
				+ " " + fdcEfficiency.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcEfficiency.FieldDefinition);

			string lsGrateWidth = fdcGrateWidth.FieldDefinition.FormLabel
				+ " " + fdcGrateWidth.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcGrateWidth.FieldDefinition);

			string lsGrateLength = fdcGrateLength.FieldDefinition.FormLabel
				+ " " + fdcGrateLength.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcGrateLength.FieldDefinition);

			string lsGrateType = fdcGrateType.FieldDefinition.FormLabel
				+ " " + GetGrateTypeString(fdcGrateType.FieldDefinition.Value.ToString())
				+ " " + GetFieldDefinitionDisplayUnit(fdcGrateType.FieldDefinition);

			string lsClogging = fdcClogging.FieldDefinition.FormLabel
				+ " " + fdcClogging.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcClogging.FieldDefinition);

			string lsCurbOpeningLength = fdcCurbOpeningLength.FieldDefinition.FormLabel
				+ " " + fdcCurbOpeningLength.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcCurbOpeningLength.FieldDefinition);

			string lsInterceptedFlow = fdcInterceptedFlow.FieldDefinition.FormLabel
				+ " " + fdcInterceptedFlow.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcInterceptedFlow.FieldDefinition);

			string lsBypassFlow = fdcBypassFlow.FieldDefinition.FormLabel
				+ " " + fdcBypassFlow.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcBypassFlow.FieldDefinition);

			string lsSpread = fdcSpread.FieldDefinition.FormLabel
				+ " " + fdcSpread.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcSpread.FieldDefinition);

			string lsDepth = fdcDepth.FieldDefinition.FormLabel
				+ " " + fdcDepth.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcDepth.FieldDefinition);

			string lsFlowArea = fdcFlowArea.FieldDefinition.FormLabel
				+ " " + fdcFlowArea.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition);

			string lsGutterDepression = fdcGutterDepression.FieldDefinition.FormLabel
				+ " " + fdcGutterDepression.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcGutterDepression.FieldDefinition);

			string lsTotalDepression = fdcTotalDepression.FieldDefinition.FormLabel
				+ " " + fdcTotalDepression.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcTotalDepression.FieldDefinition);

			string lsVelocity = fdcVelocity.FieldDefinition.FormLabel
				+ " " + fdcVelocity.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);

			string lsSplashOverVelocity = fdcSplashOverVelocity.FieldDefinition.FormLabel
				+ " " + fdcSplashOverVelocity.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcSplashOverVelocity.FieldDefinition);

			string lsFrontalFlowFactor = fdcFrontalFlowFactor.FieldDefinition.FormLabel
				+ " " + fdcFrontalFlowFactor.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcFrontalFlowFactor.FieldDefinition);

			string lsSideFlowFactor = fdcSideFlowFactor.FieldDefinition.FormLabel
				+ " " + fdcSideFlowFactor.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcSideFlowFactor.FieldDefinition);

			string lsGrateFlowRatio = fdcGrateFlowRatio.FieldDefinition.FormLabel
				+ " " + fdcGrateFlowRatio.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcGrateFlowRatio.FieldDefinition);

			string lsEquivalentCrossSlope = fdcEquivalentCrossSlope.FieldDefinition.FormLabel
				+ " " + fdcEquivalentCrossSlope.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcEquivalentCrossSlope.FieldDefinition);

			string lsActiveGrateLength = fdcActiveGrateLength.FieldDefinition.FormLabel
				+ " " + fdcActiveGrateLength.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcActiveGrateLength.FieldDefinition);

			string lsLengthFactor = fdcLengthFactor.FieldDefinition.FormLabel
				+ " " + fdcLengthFactor.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcLengthFactor.FieldDefinition);

			string lsTotalInterceptionLength = fdcTotalInterceptionLength.FieldDefinition.FormLabel
				+ " " + fdcTotalInterceptionLength.FieldDefinition.Value.ToString()
				+ " " + GetFieldDefinitionDisplayUnit(fdcTotalInterceptionLength.FieldDefinition);

			string lsMessages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel
				+ " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();

			string lsNotes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel
				+ " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

			string lsCopyData =
				lsDischarge + WorksheetForm.NewLine
				+ lsSlope + WorksheetForm.NewLine
				+ lsGutterWidth + WorksheetForm.NewLine
				+ lsGutterCrossSlope + WorksheetForm.NewLine
				+ lsRoadCrossSlope + WorksheetForm.NewLine
				+ lsRoughnessCoefficient + WorksheetForm.NewLine + WorksheetForm.NewLine
				+ lsLocalDepression + WorksheetForm.NewLine
				+ lsLocalDepressionWidth + WorksheetForm.NewLine
				+ lsEfficiency + WorksheetForm.NewLine + WorksheetForm.NewLine
				+ lsGrateWidth + WorksheetForm.NewLine
				+ lsGrateLength + WorksheetForm.NewLine
				+ lsGrateType + WorksheetForm.NewLine
				+ lsClogging + WorksheetForm.NewLine + WorksheetForm.NewLine
				+ lsCurbOpeningLength + WorksheetForm.NewLine + WorksheetForm.NewLine
				+ lsInterceptedFlow + WorksheetForm.NewLine
				+ lsBypassFlow + WorksheetForm.NewLine
				+ lsSpread + WorksheetForm.NewLine
				+ lsDepth + WorksheetForm.NewLine
				+ lsFlowArea + WorksheetForm.NewLine
				+ lsGutterDepression + WorksheetForm.NewLine
				+ lsTotalDepression + WorksheetForm.NewLine
				+ lsVelocity + WorksheetForm.NewLine
				+ lsSplashOverVelocity + WorksheetForm.NewLine
				+ lsFrontalFlowFactor + WorksheetForm.NewLine
				+ lsSideFlowFactor + WorksheetForm.NewLine
				+ lsGrateFlowRatio + WorksheetForm.NewLine
				+ lsEquivalentCrossSlope + WorksheetForm.NewLine
				+ lsActiveGrateLength + WorksheetForm.NewLine
				+ lsLengthFactor + WorksheetForm.NewLine
				+ lsTotalInterceptionLength + WorksheetForm.NewLine + WorksheetForm.NewLine
				+ lsMessages + WorksheetForm.NewLine
				+ lsNotes;

			System.Windows.Forms.Clipboard.SetDataObject( lsCopyData );

			return;
		}

		/// <include file='CombinationInletOnGradeWorksheetForm.Designer.cs.xml' path='doc/remarks/class[@name="CombinationInletOnGradeWorksheetForm"]/member[@name="OpenRatingTableSetupFormDoc"]/*' />
		public override void OpenRatingTableSetupForm()
		{
			if ( !HandleSolveWorksheet() )
			{
				return;
			}

			ArrayList loDesiredFields = new ArrayList();
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).Discharge);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).Slope);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).GutterWidth);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).GutterCrossSlope);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).RoadCrossSlope);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).RoughnessCoefficient);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).LocalDepression);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).LocalDepressionWidth);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).Efficiency);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).GrateWidth);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).GrateLength);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).GrateType);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).Clogging);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).CurbOpeningLength);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).InterceptedFlow);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).GrateFlowOption);

			Syrofen.FlowMaster.Adapting.Inlets.CombinationInletOnGradeElementEditorModel loTempElementEditorModel
				= (Syrofen.FlowMaster.Adapting.Inlets.CombinationInletOnGradeElementEditorModel)CombinationInletOnGradeElementEditorModel.NewElementEditorModel();

			loTempElementEditorModel.RatingTableElementEditorModel = new Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements.CombinationInletOnGradeRatingTableElementEditorModel( CombinationInletOnGradeElementEditorModel.GetRatingElementSelectableFieldIDs() ,
																				   "CombinationInletOnGradeRatingTableElementEditorModel",
																				   0,
																				   ((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).WorksheetSolveFor, loTempElementEditorModel);

			loTempElementEditorModel.Position = CombinationInletOnGradeElementEditorModel.Position;

			loTempElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).RatingTableSetupCollection);

			RatingTableSetupForm frmTemp = new RatingTableSetupForm(((FlowMasterFormModel)this.m_formModel).NewFlowMasterFormModel(),
																	  loTempElementEditorModel, 
																	  loDesiredFields,
																	  MdiParent,
																	  ProjectExplorerTreeNodeModel);

			frmTemp.ShowDialog(this);

			return;
		}

		/// <include file='CombinationInletOnGradeWorksheetForm.Designer.cs.xml' path='doc/remarks/class[@name="CombinationInletOnGradeWorksheetForm"]/member[@name="OpenRatingCurveSetupFormDoc"]/*' />
		public override void OpenRatingCurveSetupForm()
		{
			if (!HandleSolveWorksheet()) 
			{
				return; 
			}

			ArrayList loOptions = new ArrayList();

			// Add in the extra options if the worksheet solves for efficiency
			if (((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).WorksheetSolveFor == WorksheetSolveFor.Efficiency)
			{
				loOptions.Add((int)WorksheetSolveFor.Spread);				
				loOptions.Add((int)WorksheetSolveFor.SolveForBypassFlow);
			}
			
			// Add in the option of the selected worksheetsolvefor
			loOptions.Add((int)((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).WorksheetSolveFor);
			

			// Add in all other desired solve for inlet options
			loOptions.Add((int)WorksheetSolveFor.Spread);
			

			ArrayList loDesiredFields = new ArrayList();
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).Discharge);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).Slope);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).GutterWidth);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).GutterCrossSlope);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).RoadCrossSlope);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).RoughnessCoefficient);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).LocalDepression);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).LocalDepressionWidth);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).Efficiency);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).GrateWidth);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).GrateLength);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).GrateType);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).Clogging);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).CurbOpeningLength);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).CombinationCalculationOption);
			loDesiredFields.Add(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).GrateFlowOption);


			Syrofen.FlowMaster.Adapting.Inlets.CombinationInletOnGradeElementEditorModel loTempElementEditorModel
				= (Syrofen.FlowMaster.Adapting.Inlets.CombinationInletOnGradeElementEditorModel)CombinationInletOnGradeElementEditorModel.NewElementEditorModel();

			// Set up the rating curve domain objects for this element
			loTempElementEditorModel.CombinationInletOnGradeRatingCurveElementManager = new FlowMaster.Domain.RatingElements.RatingCurveElementManager();

			// Set up the rating curve editor model for this element
			loTempElementEditorModel.RatingCurveEditorModel = new Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements.CombinationInletOnGradeRatingCurveElementEditorModel(loTempElementEditorModel,
				loOptions,
				loTempElementEditorModel.GetRatingElementSelectableFieldIDs(),
				"CombinationInletOnGradeRatingCurveElementEditorModel",
				0,
				loTempElementEditorModel.CombinationInletOnGradeRatingCurveElementManager,
				loTempElementEditorModel.NumericPresentationManager,
				loTempElementEditorModel.EventChannel,
				loTempElementEditorModel.UndoManager,
				((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).WorksheetSolveFor,
				((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).SelectedFrictionMethod
				);

			loTempElementEditorModel.Position = CombinationInletOnGradeElementEditorModel.Position;

			loTempElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(((CombinationInletOnGradeWorksheetElement)CombinationInletOnGradeElementEditorModel.CurrentElement).RatingCurveSetupCollection);

			RatingCurveSetupForm frmTemp = new RatingCurveSetupForm(((FlowMasterFormModel)this.m_formModel).NewFlowMasterFormModel(),
				loTempElementEditorModel,
				loDesiredFields, 
				MdiParent, ProjectExplorerTreeNodeModel);

			frmTemp.ShowDialog(this);
		}

		/// <include file='CombinationInletOnGradeWorksheetForm.Designer.cs.xml' path='doc/remarks/class[@name="CombinationInletOnGradeWorksheetForm"]/member[@name="DetailedReportFormModelTypeDoc"]/*' />
		protected override System.Type DetailedReportEditorModelType
		{
			get
			{
				return typeof( Syrofen.FlowMaster.Adapting.Reporting.CombinationInletOnGradeDetailedReportEditorModel );
			}
		}

		/// <include file='CombinationInletOnGradeWorksheetForm.Designer.cs.xml' path='doc/remarks/class[@name="CombinationInletOnGradeWorksheetForm"]/member[@name="GetTypeCrossSectionDoc"]/*' />
		protected override System.Type CrossSectionType
		{
			get
			{
				return typeof(Syrofen.FlowMaster.Forms.Drawing.CombinationInletOnGradeCrossSection);
			}
		}

		/// <summary>
		/// Initializes the options button and the solve button visually.
		/// </summary>
		protected override void InitializeVisually()
		{						
			customToolBarButtonOptions.ButtonText = TextManager.Current["options"];
			customToolBarButtonOptions.ButtonImage = ((System.Drawing.Icon)GraphicResourceManager.Current["options"]).ToBitmap();
			customToolBarButtonOptions.ToolTipText = TextManager.Current["options"];
			customToolBarButtonOptions.LazyInitializeVisually();

			solveButtonControl.LazyInitializeVisually();

			base.InitializeVisually();

		}

		/// <summary>
		/// This method assigns the element fields to the form's controls.
		/// </summary>
		protected override void InitializeBindings()
		{
			System.Windows.Forms.Application.DoEvents();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			fdcSolveFor.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed( "WorksheetSolveFor" );
			fdcDischarge.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("Discharge");
			fdcSlope.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("Slope");
			fdcGutterWidth.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("GutterWidth");
			fdcGutterCrossSlope.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("GutterCrossSlope");
			fdcRoadCrossSlope.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("RoadCrossSlope");
			fdcRoughnessCoefficient.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
			fdcLocalDepression.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("LocalDepression");
			fdcLocalDepressionWidth.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("LocalDepressionWidth");
			fdcEfficiency.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("Efficiency");
			fdcGrateWidth.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("GrateWidth");
			fdcGrateLength.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("GrateLength");
			fdcGrateType.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("GrateType");
			fdcClogging.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("Clogging");
			fdcCurbOpeningLength.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed( "CurbOpeningLength" );			
			fdcInterceptedFlow.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("InterceptedFlow");
			fdcBypassFlow.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("BypassFlow");
			fdcSpread.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("Spread");
			fdcDepth.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth");
			fdcFlowArea.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("FlowArea");
			fdcGutterDepression.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("GutterDepression");
			fdcTotalDepression.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("TotalDepression");
			fdcVelocity.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("Velocity");
			fdcSplashOverVelocity.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("SplashOverVelocity");
			fdcFrontalFlowFactor.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("FrontalFlowFactor");	
			fdcSideFlowFactor.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("SideFlowFactor");
			fdcGrateFlowRatio.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("GrateFlowRatio");	
			fdcEquivalentCrossSlope.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("EquivalentCrossSlope");
			fdcActiveGrateLength.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("ActiveGrateLength");
			fdcLengthFactor.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("LengthFactor");
			fdcTotalInterceptionLength.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("TotalInterceptionLength");
			
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("Notes");
			worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("Messages");
			
			// Add extra space to GrateType dropdown
			ComboBox lcbTempComboBox = (ComboBox)fdcGrateType.ActiveInputControl;
			lcbTempComboBox.DropDownWidth = lcbTempComboBox.DropDownWidth + 42;
			
			((ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;

			return;
		}

		/// <summary>
		/// This method updates all form's Binding Controls.
		/// </summary>
		/// <include file='CombinationInletOnGradeWorksheetForm.Designer.cs.xml' path='doc/remarks/class[@name="CombinationInletOnGradeWorksheetForm"]/member[@name="RefreshBoundControlsDoc"]/*' />
		protected override void RefreshBoundControls( object aoSender, System.EventArgs aea )
		{
			try
			{
				fdcSolveFor.RefreshControls();
			}
			catch
			{
			}

			fdcDischarge.RefreshControls();
			fdcSlope.RefreshControls();
			fdcGutterWidth.RefreshControls();
			fdcGutterCrossSlope.RefreshControls();
			fdcRoadCrossSlope.RefreshControls();
			fdcRoughnessCoefficient.RefreshControls();
			fdcLocalDepression.RefreshControls();
			fdcLocalDepressionWidth.RefreshControls();
			fdcEfficiency.RefreshControls();
			fdcGrateWidth.RefreshControls();
			fdcGrateLength.RefreshControls();

			try
			{
				fdcGrateType.RefreshControls();
			}
			catch
			{
			}
			
			fdcClogging.RefreshControls();
			fdcCurbOpeningLength.RefreshControls();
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
			fdcEquivalentCrossSlope.RefreshControls();
			fdcActiveGrateLength.RefreshControls();
			fdcLengthFactor.RefreshControls();
			
			fdcTotalInterceptionLength.RefreshControls();

			worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls(); 
		}

		/// <summary>
		/// Subscribe all events.
		/// </summary>
		protected override void InitializeEvents()
		{
			ComboBox lcbTempComboBox = (ComboBox)fdcGrateType.ActiveInputControl;
			lcbTempComboBox.DropDown += new EventHandler( cbGrateType_DropDown );
			customToolBarButtonOptions.label.Click += new EventHandler(customToolBarButtonOptions_Click);	

			base.InitializeEvents ();
		}

		/// <summary>
		/// Unsubscribe all events.
		/// </summary>
		protected override void DisposeEvents()
		{
			customToolBarButtonOptions.label.Click -= new EventHandler(customToolBarButtonOptions_Click);

			base.DisposeEvents ();
		}
		
		/// <summary>
		/// IDisposable implementation.
		/// </summary>
		/// <param name="disposing">true to release the managed components as well.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();				
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Solves and refreshes the worksheet.
		/// </summary>
		/// <returns> True if the worksheet succeeds completion false if it does not. </returns>
		protected override bool HandleSolveWorksheet()
		{
			bool lbSuccess = base.HandleSolveWorksheet();

			// Change the image of the messages tab to highlight if users has messages to check
			if ( ((FlowMasterFormModel)base.FormModel).ElementEditorModel.CurrentElement.CalculationMessages == "" )
			{
				tabPageExtMessages.ImageIndex = 36;
			}
			else
			{
				tabPageExtMessages.ImageIndex = 35;
			}

			return lbSuccess;
		}

		/// <summary>
		/// In this method we may assign Icon for the form.
		/// </summary>
		private void InitializeIcons()
		{
			Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["worksheetinlet"];
			tabControlExtWorksheet.ImageList = Syrofen.FlowMaster.Images.ToolbarMenuImages.Images;
			tabPageExtMessages.ImageIndex = 36;
		}


		/// <include file='CombinationInletOnGradeWorksheetForm.Designer.cs.xml' path='doc/remarks/class[@name="CombinationInletOnGradeWorksheetForm"]/member[@name="LaunchOptionsDlgDoc"]/*' />
		private void LaunchOptionsDlg()
		{
			CombinationInletOptionsForm loCombinationOptionsForm = new CombinationInletOptionsForm(
				base.FormModel, 
				(DomainFieldDefinition)CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed( "CombinationCalculationOption" ),
				(DomainFieldDefinition)CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed( "GrateFlowOption" ) );

			loCombinationOptionsForm.ShowDialog( this );
			HandleSolveWorksheet();
		}

		/// <summary>
		/// This handler widens the grate type drop down list when it opens.
		/// </summary>
		private void cbGrateType_DropDown(object sender, EventArgs e)
		{
			ComboBox lcbTempComboBox = (ComboBox)fdcGrateType.ActiveInputControl;
			lcbTempComboBox.DropDownWidth = 165;
		}	
		
		private string GetGrateTypeString( string aGrateTypeEnum )
		{
			switch ( aGrateTypeEnum )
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
					return "";
			}
		}

		/// <summary>
		/// Checks the selected tab and updates if necessary.
		/// </summary>
		private void tabControlExtWorksheet_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( tabControlExtWorksheet.SelectedIndex != 1)
			{
				HandleSolveWorksheet();
			}
		}

		private void customToolBarButtonOptions_Click(object sender, System.EventArgs e)
		{
			LaunchOptionsDlg();
		}		

		/// <summary>
		/// This is a strongly typed "getter" for the form model.
		/// </summary>
		private CombinationInletOnGradeEditorFormModel CombinationInletOnGradeEditorFormModel
		{
			get
			{
				return (Syrofen.FlowMaster.Application.Inlets.CombinationInletOnGradeEditorFormModel)base.FormModel;
			}
		}

		/// <summary>
		/// This is a strongly typed "getter" for the element model.
		/// </summary>
		private CombinationInletOnGradeElementEditorModel CombinationInletOnGradeElementEditorModel
		{
			get
			{
				return CombinationInletOnGradeEditorFormModel.CombinationInletOnGradeElementEditorModel;
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.fdcRoughnessCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcRoadCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGutterCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGutterWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcEfficiency = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcLocalDepressionWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcLocalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcClogging = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGrateType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGrateLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGrateWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcCurbOpeningLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.fdcTotalInterceptionLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcLengthFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcActiveGrateLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcEquivalentCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSplashOverVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGrateFlowRatio = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSideFlowFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcFrontalFlowFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcTotalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGutterDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcInterceptedFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcBypassFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSpread = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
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
			this.statusBarAdvWorksheet.Location = new System.Drawing.Point( 0, 542 );
			this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
			this.helpProviderSyrofenForm.SetShowHelp( this.statusBarAdvWorksheet, false );
			this.statusBarAdvWorksheet.Size = new System.Drawing.Size(730, 22);
			this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
			// 
			// fdcRoughnessCoefficient
			// 
			this.fdcRoughnessCoefficient.FieldDefinition = null;
			this.fdcRoughnessCoefficient.FieldDefinitionName = null;
			this.fdcRoughnessCoefficient.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcRoughnessCoefficient.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcRoughnessCoefficient.HighReadOnlyColor = false;
			this.fdcRoughnessCoefficient.InputBackColor = System.Drawing.Color.Empty;
			this.fdcRoughnessCoefficient.Location = new System.Drawing.Point(8, 128);
			this.fdcRoughnessCoefficient.Name = "fdcRoughnessCoefficient";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcRoughnessCoefficient, false );
			this.fdcRoughnessCoefficient.Size = new System.Drawing.Size(344, 22);
			this.fdcRoughnessCoefficient.StandardCheckBox = false;
			this.fdcRoughnessCoefficient.TabIndex = 5;
			this.fdcRoughnessCoefficient.UnitsContextMenu = true;
			// 
			// fdcRoadCrossSlope
			// 
			this.fdcRoadCrossSlope.FieldDefinition = null;
			this.fdcRoadCrossSlope.FieldDefinitionName = null;
			this.fdcRoadCrossSlope.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcRoadCrossSlope.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcRoadCrossSlope.HighReadOnlyColor = false;
			this.fdcRoadCrossSlope.InputBackColor = System.Drawing.Color.Empty;
			this.fdcRoadCrossSlope.Location = new System.Drawing.Point(8, 104);
			this.fdcRoadCrossSlope.Name = "fdcRoadCrossSlope";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcRoadCrossSlope, false );
			this.fdcRoadCrossSlope.Size = new System.Drawing.Size(344, 22);
			this.fdcRoadCrossSlope.StandardCheckBox = false;
			this.fdcRoadCrossSlope.TabIndex = 4;
			this.fdcRoadCrossSlope.UnitsContextMenu = true;
			// 
			// fdcGutterCrossSlope
			// 
			this.fdcGutterCrossSlope.FieldDefinition = null;
			this.fdcGutterCrossSlope.FieldDefinitionName = null;
			this.fdcGutterCrossSlope.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcGutterCrossSlope.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcGutterCrossSlope.HighReadOnlyColor = false;
			this.fdcGutterCrossSlope.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGutterCrossSlope.Location = new System.Drawing.Point(8, 80);
			this.fdcGutterCrossSlope.Name = "fdcGutterCrossSlope";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcGutterCrossSlope, false );
			this.fdcGutterCrossSlope.Size = new System.Drawing.Size(344, 22);
			this.fdcGutterCrossSlope.StandardCheckBox = false;
			this.fdcGutterCrossSlope.TabIndex = 3;
			this.fdcGutterCrossSlope.UnitsContextMenu = true;
			// 
			// fdcGutterWidth
			// 
			this.fdcGutterWidth.FieldDefinition = null;
			this.fdcGutterWidth.FieldDefinitionName = null;
			this.fdcGutterWidth.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcGutterWidth.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcGutterWidth.HighReadOnlyColor = false;
			this.fdcGutterWidth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGutterWidth.Location = new System.Drawing.Point(8, 56);
			this.fdcGutterWidth.Name = "fdcGutterWidth";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcGutterWidth, false );
			this.fdcGutterWidth.Size = new System.Drawing.Size(344, 22);
			this.fdcGutterWidth.StandardCheckBox = false;
			this.fdcGutterWidth.TabIndex = 2;
			this.fdcGutterWidth.UnitsContextMenu = true;
			// 
			// fdcSlope
			// 
			this.fdcSlope.FieldDefinition = null;
			this.fdcSlope.FieldDefinitionName = null;
			this.fdcSlope.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcSlope.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcSlope.HighReadOnlyColor = false;
			this.fdcSlope.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSlope.Location = new System.Drawing.Point(8, 32);
			this.fdcSlope.Name = "fdcSlope";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcSlope, false );
			this.fdcSlope.Size = new System.Drawing.Size(344, 22);
			this.fdcSlope.StandardCheckBox = false;
			this.fdcSlope.TabIndex = 1;
			this.fdcSlope.UnitsContextMenu = true;
			// 
			// fdcDischarge
			// 
			this.fdcDischarge.FieldDefinition = null;
			this.fdcDischarge.FieldDefinitionName = null;
			this.fdcDischarge.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcDischarge.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcDischarge.HighReadOnlyColor = false;
			this.fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDischarge.Location = new System.Drawing.Point(8, 8);
			this.fdcDischarge.Name = "fdcDischarge";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcDischarge, false );
			this.fdcDischarge.Size = new System.Drawing.Size(344, 22);
			this.fdcDischarge.StandardCheckBox = false;
			this.fdcDischarge.TabIndex = 0;
			this.fdcDischarge.UnitsContextMenu = true;
			// 
			// fdcEfficiency
			// 
			this.fdcEfficiency.FieldDefinition = null;
			this.fdcEfficiency.FieldDefinitionName = null;
			this.fdcEfficiency.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcEfficiency.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcEfficiency.HighReadOnlyColor = true;
			this.fdcEfficiency.InputBackColor = System.Drawing.Color.Empty;
			this.fdcEfficiency.Location = new System.Drawing.Point(8, 56);
			this.fdcEfficiency.Name = "fdcEfficiency";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcEfficiency, false );
			this.fdcEfficiency.Size = new System.Drawing.Size(344, 22);
			this.fdcEfficiency.StandardCheckBox = false;
			this.fdcEfficiency.TabIndex = 2;
			this.fdcEfficiency.UnitsContextMenu = true;
			// 
			// fdcLocalDepressionWidth
			// 
			this.fdcLocalDepressionWidth.FieldDefinition = null;
			this.fdcLocalDepressionWidth.FieldDefinitionName = null;
			this.fdcLocalDepressionWidth.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcLocalDepressionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcLocalDepressionWidth.HighReadOnlyColor = false;
			this.fdcLocalDepressionWidth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcLocalDepressionWidth.Location = new System.Drawing.Point(8, 32);
			this.fdcLocalDepressionWidth.Name = "fdcLocalDepressionWidth";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcLocalDepressionWidth, false );
			this.fdcLocalDepressionWidth.Size = new System.Drawing.Size(344, 22);
			this.fdcLocalDepressionWidth.StandardCheckBox = false;
			this.fdcLocalDepressionWidth.TabIndex = 1;
			this.fdcLocalDepressionWidth.UnitsContextMenu = true;
			// 
			// fdcLocalDepression
			// 
			this.fdcLocalDepression.FieldDefinition = null;
			this.fdcLocalDepression.FieldDefinitionName = null;
			this.fdcLocalDepression.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcLocalDepression.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcLocalDepression.HighReadOnlyColor = false;
			this.fdcLocalDepression.InputBackColor = System.Drawing.Color.Empty;
			this.fdcLocalDepression.Location = new System.Drawing.Point(8, 8);
			this.fdcLocalDepression.Name = "fdcLocalDepression";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcLocalDepression, false );
			this.fdcLocalDepression.Size = new System.Drawing.Size(344, 22);
			this.fdcLocalDepression.StandardCheckBox = false;
			this.fdcLocalDepression.TabIndex = 0;
			this.fdcLocalDepression.UnitsContextMenu = true;
			// 
			// fdcClogging
			// 
			this.fdcClogging.FieldDefinition = null;
			this.fdcClogging.FieldDefinitionName = null;
			this.fdcClogging.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcClogging.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcClogging.HighReadOnlyColor = false;
			this.fdcClogging.InputBackColor = System.Drawing.Color.Empty;
			this.fdcClogging.Location = new System.Drawing.Point(8, 80);
			this.fdcClogging.Name = "fdcClogging";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcClogging, false );
			this.fdcClogging.Size = new System.Drawing.Size(344, 22);
			this.fdcClogging.StandardCheckBox = false;
			this.fdcClogging.TabIndex = 3;
			this.fdcClogging.UnitsContextMenu = true;
			// 
			// fdcGrateType
			// 
			this.fdcGrateType.FieldDefinition = null;
			this.fdcGrateType.FieldDefinitionName = null;
			this.fdcGrateType.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcGrateType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcGrateType.HighReadOnlyColor = false;
			this.fdcGrateType.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGrateType.Location = new System.Drawing.Point(8, 56);
			this.fdcGrateType.Name = "fdcGrateType";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcGrateType, false );
			this.fdcGrateType.Size = new System.Drawing.Size(344, 22);
			this.fdcGrateType.StandardCheckBox = false;
			this.fdcGrateType.TabIndex = 2;
			this.fdcGrateType.UnitsContextMenu = true;
			// 
			// fdcGrateLength
			// 
			this.fdcGrateLength.FieldDefinition = null;
			this.fdcGrateLength.FieldDefinitionName = null;
			this.fdcGrateLength.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcGrateLength.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcGrateLength.HighReadOnlyColor = true;
			this.fdcGrateLength.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGrateLength.Location = new System.Drawing.Point(8, 32);
			this.fdcGrateLength.Name = "fdcGrateLength";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcGrateLength, false );
			this.fdcGrateLength.Size = new System.Drawing.Size(344, 22);
			this.fdcGrateLength.StandardCheckBox = false;
			this.fdcGrateLength.TabIndex = 1;
			this.fdcGrateLength.UnitsContextMenu = true;
			// 
			// fdcGrateWidth
			// 
			this.fdcGrateWidth.FieldDefinition = null;
			this.fdcGrateWidth.FieldDefinitionName = null;
			this.fdcGrateWidth.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcGrateWidth.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcGrateWidth.HighReadOnlyColor = false;
			this.fdcGrateWidth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGrateWidth.Location = new System.Drawing.Point(8, 8);
			this.fdcGrateWidth.Name = "fdcGrateWidth";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcGrateWidth, false );
			this.fdcGrateWidth.Size = new System.Drawing.Size(344, 22);
			this.fdcGrateWidth.StandardCheckBox = false;
			this.fdcGrateWidth.TabIndex = 0;
			this.fdcGrateWidth.UnitsContextMenu = true;
			// 
			// fdcCurbOpeningLength
			// 
			this.fdcCurbOpeningLength.FieldDefinition = null;
			this.fdcCurbOpeningLength.FieldDefinitionName = null;
			this.fdcCurbOpeningLength.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcCurbOpeningLength.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcCurbOpeningLength.HighReadOnlyColor = true;
			this.fdcCurbOpeningLength.InputBackColor = System.Drawing.Color.Empty;
			this.fdcCurbOpeningLength.Location = new System.Drawing.Point(8, 8);
			this.fdcCurbOpeningLength.Name = "fdcCurbOpeningLength";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcCurbOpeningLength, false );
			this.fdcCurbOpeningLength.Size = new System.Drawing.Size(344, 22);
			this.fdcCurbOpeningLength.StandardCheckBox = false;
			this.fdcCurbOpeningLength.TabIndex = 0;
			this.fdcCurbOpeningLength.UnitsContextMenu = true;
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add( this.fdcTotalInterceptionLength );
			this.panel1.Controls.Add( this.fdcLengthFactor );
			this.panel1.Controls.Add( this.fdcActiveGrateLength );
			this.panel1.Controls.Add( this.fdcEquivalentCrossSlope );			
			this.panel1.Controls.Add(this.fdcSplashOverVelocity);
			this.panel1.Controls.Add(this.fdcGrateFlowRatio);
			this.panel1.Controls.Add(this.fdcSideFlowFactor);
			this.panel1.Controls.Add(this.fdcFrontalFlowFactor);
			this.panel1.Controls.Add(this.fdcVelocity);
			this.panel1.Controls.Add(this.fdcTotalDepression);
			this.panel1.Controls.Add(this.fdcGutterDepression);
			this.panel1.Controls.Add(this.fdcFlowArea);
			this.panel1.Controls.Add(this.fdcDepth);
			this.panel1.Controls.Add(this.fdcInterceptedFlow);
			this.panel1.Controls.Add(this.fdcBypassFlow);
			this.panel1.Controls.Add(this.fdcSpread);
			this.panel1.Font = new System.Drawing.Font("Arial", 8.25f);
			this.panel1.Location = new System.Drawing.Point(360, 62);
			this.panel1.Name = "panel1";
			this.helpProviderSyrofenForm.SetShowHelp( this.panel1, false );
			this.panel1.Size = new System.Drawing.Size(360, 408);
			this.panel1.TabIndex = 4;			
			// 
			// fdcTotalInterceptionLength
			// 
			this.fdcTotalInterceptionLength.FieldDefinition = null;
			this.fdcTotalInterceptionLength.FieldDefinitionName = null;
			this.fdcTotalInterceptionLength.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcTotalInterceptionLength.HighReadOnlyColor = false;
			this.fdcTotalInterceptionLength.InputBackColor = System.Drawing.Color.Empty;
			this.fdcTotalInterceptionLength.Location = new System.Drawing.Point(8, 368);
			this.fdcTotalInterceptionLength.Name = "fdcTotalInterceptionLength";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcTotalInterceptionLength, false );
			this.fdcTotalInterceptionLength.Size = new System.Drawing.Size(376, 22);
			this.fdcTotalInterceptionLength.StandardCheckBox = false;
			this.fdcTotalInterceptionLength.TabIndex = 15;
			this.fdcTotalInterceptionLength.TabStop = false;
			this.fdcTotalInterceptionLength.UnitsContextMenu = true;
			// 
			// fdcLengthFactor
			// 
			this.fdcLengthFactor.FieldDefinition = null;
			this.fdcLengthFactor.FieldDefinitionName = null;
			this.fdcLengthFactor.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcLengthFactor.HighReadOnlyColor = false;
			this.fdcLengthFactor.InputBackColor = System.Drawing.Color.Empty;
			this.fdcLengthFactor.Location = new System.Drawing.Point(8, 344);
			this.fdcLengthFactor.Name = "fdcLengthFactor";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcLengthFactor, false );
			this.fdcLengthFactor.Size = new System.Drawing.Size(376, 22);
			this.fdcLengthFactor.StandardCheckBox = false;
			this.fdcLengthFactor.TabIndex = 14;
			this.fdcLengthFactor.TabStop = false;
			this.fdcLengthFactor.UnitsContextMenu = true;
			// 
			// fdcActiveGrateLength
			// 
			this.fdcActiveGrateLength.FieldDefinition = null;
			this.fdcActiveGrateLength.FieldDefinitionName = null;
			this.fdcActiveGrateLength.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcActiveGrateLength.HighReadOnlyColor = false;
			this.fdcActiveGrateLength.InputBackColor = System.Drawing.Color.Empty;
			this.fdcActiveGrateLength.Location = new System.Drawing.Point(8, 320);
			this.fdcActiveGrateLength.Name = "fdcActiveGrateLength";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcActiveGrateLength, false );
			this.fdcActiveGrateLength.Size = new System.Drawing.Size(376, 22);
			this.fdcActiveGrateLength.StandardCheckBox = false;
			this.fdcActiveGrateLength.TabIndex = 13;
			this.fdcActiveGrateLength.TabStop = false;
			this.fdcActiveGrateLength.UnitsContextMenu = true;
			// 
			// fdcEquivalentCrossSlope
			// 
			this.fdcEquivalentCrossSlope.FieldDefinition = null;
			this.fdcEquivalentCrossSlope.FieldDefinitionName = null;
			this.fdcEquivalentCrossSlope.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcEquivalentCrossSlope.HighReadOnlyColor = false;
			this.fdcEquivalentCrossSlope.InputBackColor = System.Drawing.Color.Empty;
			this.fdcEquivalentCrossSlope.Location = new System.Drawing.Point(8, 296);
			this.fdcEquivalentCrossSlope.Name = "fdcEquivalentCrossSlope";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcEquivalentCrossSlope, false );
			this.fdcEquivalentCrossSlope.Size = new System.Drawing.Size(376, 22);
			this.fdcEquivalentCrossSlope.StandardCheckBox = false;
			this.fdcEquivalentCrossSlope.TabIndex = 12;
			this.fdcEquivalentCrossSlope.TabStop = false;
			this.fdcEquivalentCrossSlope.UnitsContextMenu = true;
			// 
			// fdcSplashOverVelocity
			// 
			this.fdcSplashOverVelocity.FieldDefinition = null;
			this.fdcSplashOverVelocity.FieldDefinitionName = null;
			this.fdcSplashOverVelocity.Font = new System.Drawing.Font("Arial", 8.25f);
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
			// fdcGrateFlowRatio
			// 
			this.fdcGrateFlowRatio.FieldDefinition = null;
			this.fdcGrateFlowRatio.FieldDefinitionName = null;
			this.fdcGrateFlowRatio.Font = new System.Drawing.Font("Arial", 8.25f);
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
			this.fdcSideFlowFactor.Font = new System.Drawing.Font("Arial", 8.25f);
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
			this.fdcFrontalFlowFactor.Font = new System.Drawing.Font("Arial", 8.25f);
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
			// fdcVelocity
			// 
			this.fdcVelocity.FieldDefinition = null;
			this.fdcVelocity.FieldDefinitionName = null;
			this.fdcVelocity.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcVelocity.HighReadOnlyColor = false;
			this.fdcVelocity.InputBackColor = System.Drawing.Color.Empty;
			this.fdcVelocity.Location = new System.Drawing.Point(8, 176);
			this.fdcVelocity.Name = "fdcVelocity";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcVelocity, false );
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
			this.fdcTotalDepression.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcTotalDepression.HighReadOnlyColor = false;
			this.fdcTotalDepression.InputBackColor = System.Drawing.Color.Empty;
			this.fdcTotalDepression.Location = new System.Drawing.Point(8, 152);
			this.fdcTotalDepression.Name = "fdcTotalDepression";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcTotalDepression, false );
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
			this.fdcGutterDepression.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcGutterDepression.HighReadOnlyColor = false;
			this.fdcGutterDepression.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGutterDepression.Location = new System.Drawing.Point(8, 128);
			this.fdcGutterDepression.Name = "fdcGutterDepression";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcGutterDepression, false );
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
			this.fdcFlowArea.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcFlowArea.HighReadOnlyColor = false;
			this.fdcFlowArea.InputBackColor = System.Drawing.Color.Empty;
			this.fdcFlowArea.Location = new System.Drawing.Point(8, 104);
			this.fdcFlowArea.Name = "fdcFlowArea";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcFlowArea, false );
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
			this.fdcDepth.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcDepth.HighReadOnlyColor = false;
			this.fdcDepth.InputBackColor = System.Drawing.Color.Empty;
			this.fdcDepth.Location = new System.Drawing.Point(8, 80);
			this.fdcDepth.Name = "fdcDepth";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcDepth, false );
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
			this.fdcInterceptedFlow.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcInterceptedFlow.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcInterceptedFlow.HighReadOnlyColor = false;
			this.fdcInterceptedFlow.InputBackColor = System.Drawing.Color.Empty;
			this.fdcInterceptedFlow.Location = new System.Drawing.Point(8, 8);
			this.fdcInterceptedFlow.Name = "fdcInterceptedFlow";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcInterceptedFlow, false );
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
			this.fdcBypassFlow.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcBypassFlow.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fdcBypassFlow.HighReadOnlyColor = false;
			this.fdcBypassFlow.InputBackColor = System.Drawing.Color.Empty;
			this.fdcBypassFlow.Location = new System.Drawing.Point(8, 32);
			this.fdcBypassFlow.Name = "fdcBypassFlow";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcBypassFlow, false );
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
			this.fdcSpread.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcSpread.HighReadOnlyColor = false;
			this.fdcSpread.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSpread.Location = new System.Drawing.Point(8, 56);
			this.fdcSpread.Name = "fdcSpread";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcSpread, false );
			this.fdcSpread.Size = new System.Drawing.Size(376, 22);
			this.fdcSpread.StandardCheckBox = false;
			this.fdcSpread.TabIndex = 2;
			this.fdcSpread.TabStop = false;
			this.fdcSpread.UnitsContextMenu = true;
			// 
			// tabControlExtWorksheet
			// 
			this.tabControlExtWorksheet.Controls.Add(this.tabPageExtCalculations);
			this.tabControlExtWorksheet.Controls.Add(this.tabPageExtMessages);
			this.tabControlExtWorksheet.HotTrack = true;
			this.tabControlExtWorksheet.Location = new System.Drawing.Point(0, 8);
			this.tabControlExtWorksheet.Name = "tabControlExtWorksheet";
			this.tabControlExtWorksheet.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp( this.tabControlExtWorksheet, false );
			this.tabControlExtWorksheet.Size = new System.Drawing.Size(728, 536);
			this.tabControlExtWorksheet.TabIndex = 5;
			this.tabControlExtWorksheet.SelectedIndexChanged+=new EventHandler(tabControlExtWorksheet_SelectedIndexChanged);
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
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageExtCalculations, false );
			this.tabPageExtCalculations.Size = new System.Drawing.Size(720, 510);
			this.tabPageExtCalculations.TabIndex = 0;
			this.tabPageExtCalculations.Text = "Calculations";
			// 
			// solveButtonControl
			//
			this.solveButtonControl.Location = new System.Drawing.Point( 256, 12 );
			this.solveButtonControl.Name = "solveButtonControl";
			this.solveButtonControl.Size = new System.Drawing.Size( 24, 22 );
			this.solveButtonControl.TabIndex = 5;
			
			// 
			// fdcSolveFor
			// 
			this.fdcSolveFor.FieldDefinition = null;
			this.fdcSolveFor.FieldDefinitionName = null;
			this.fdcSolveFor.Font = new System.Drawing.Font("Arial", 8.25f);
			this.fdcSolveFor.HighReadOnlyColor = true;
			this.fdcSolveFor.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSolveFor.Location = new System.Drawing.Point(8, 12);
			this.fdcSolveFor.Name = "fdcSolveFor";
			this.helpProviderSyrofenForm.SetShowHelp( this.fdcSolveFor, false );
			this.fdcSolveFor.Size = new System.Drawing.Size(272, 22);
			this.fdcSolveFor.StandardCheckBox = false;
			this.fdcSolveFor.TabIndex = 1;
			this.fdcSolveFor.UnitsContextMenu = true;
			// 
			// tabControlExtCombinationInlet
			//
			this.tabControlExtCombinationInlet.Controls.Add( this.tabPageExtGutter );
			this.tabControlExtCombinationInlet.Controls.Add( this.tabPageExtInlet );
			this.tabControlExtCombinationInlet.Controls.Add( this.tabPageExtGrate );
			this.tabControlExtCombinationInlet.Controls.Add( this.tabPageExtCurb );
			this.tabControlExtCombinationInlet.HotTrack = true;
			this.tabControlExtCombinationInlet.Location = new System.Drawing.Point( 0, 42 );
			this.tabControlExtCombinationInlet.Name = "tabControlExtCombinationInlet";
			this.tabControlExtCombinationInlet.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp( this.tabControlExtCombinationInlet, false );
			this.tabControlExtCombinationInlet.Size = new System.Drawing.Size( 360, 432 );
			this.tabControlExtCombinationInlet.TabIndex = 2;
			// 
			// tabPageExtGutter
			//
			this.tabPageExtGutter.Controls.Add( this.panel2 );
			this.tabPageExtGutter.Location = new System.Drawing.Point( 4, 22 );
			this.tabPageExtGutter.Name = "tabPageExtGutter";
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageExtGutter, false );
			this.tabPageExtGutter.Size = new System.Drawing.Size( 352, 406 );
			this.tabPageExtGutter.TabIndex = 0;
			this.tabPageExtGutter.Text = "Gutter";
			// 
			// panel2
			//
			this.panel2.Controls.Add( this.fdcGutterCrossSlope );
			this.panel2.Controls.Add( this.fdcGutterWidth );
			this.panel2.Controls.Add( this.fdcSlope );
			this.panel2.Controls.Add( this.fdcDischarge );
			this.panel2.Controls.Add( this.fdcRoughnessCoefficient );
			this.panel2.Controls.Add( this.fdcRoadCrossSlope );
			this.panel2.Location = new System.Drawing.Point( 0, 0 );
			this.panel2.Name = "panel2";
			this.helpProviderSyrofenForm.SetShowHelp( this.panel2, false );
			this.panel2.Size = new System.Drawing.Size( 360, 400 );
			this.panel2.TabIndex = 0;			
			// 
			// tabPageExtInlet
			//
			this.tabPageExtInlet.Controls.Add( this.panel3 );
			this.tabPageExtInlet.Location = new System.Drawing.Point( 4, 22 );
			this.tabPageExtInlet.Name = "tabPageExtInlet";
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageExtInlet, false );
			this.tabPageExtInlet.Size = new System.Drawing.Size( 352, 406 );
			this.tabPageExtInlet.TabIndex = 1;
			this.tabPageExtInlet.Text = "Inlet";
			// 
			// panel3
			//
			this.panel3.Controls.Add( this.fdcEfficiency );
			this.panel3.Controls.Add( this.fdcLocalDepressionWidth );
			this.panel3.Controls.Add( this.fdcLocalDepression );
			this.panel3.Location = new System.Drawing.Point( 0, 0 );
			this.panel3.Name = "panel3";
			this.helpProviderSyrofenForm.SetShowHelp( this.panel3, false );
			this.panel3.Size = new System.Drawing.Size( 360, 400 );
			this.panel3.TabIndex = 0;			
			// 
			// tabPageExtGrate
			// 
			this.tabPageExtGrate.Controls.Add( this.panel4 );
			this.tabPageExtGrate.Location = new System.Drawing.Point( 4, 22 );
			this.tabPageExtGrate.Name = "tabPageExtGrate";
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageExtGrate, false );
			this.tabPageExtGrate.Size = new System.Drawing.Size( 352, 406 );
			this.tabPageExtGrate.TabIndex = 2;
			this.tabPageExtGrate.Text = "Grate";
			// 
			// panel4
			//
			this.panel4.Controls.Add( this.fdcClogging );
			this.panel4.Controls.Add( this.fdcGrateType );
			this.panel4.Controls.Add( this.fdcGrateLength );
			this.panel4.Controls.Add( this.fdcGrateWidth );
			this.panel4.Location = new System.Drawing.Point( 0, 0 );
			this.panel4.Name = "panel4";
			this.helpProviderSyrofenForm.SetShowHelp( this.panel4, false );
			this.panel4.Size = new System.Drawing.Size( 360, 400 );
			this.panel4.TabIndex = 0;			
			// 
			// tabPageExtCurb
			//
			this.tabPageExtCurb.Controls.Add( this.panel5 );
			this.tabPageExtCurb.Location = new System.Drawing.Point( 4, 22 );
			this.tabPageExtCurb.Name = "tabPageExtCurb";
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageExtCurb, false );
			this.tabPageExtCurb.Size = new System.Drawing.Size( 352, 406 );
			this.tabPageExtCurb.TabIndex = 4;
			this.tabPageExtCurb.Text = "Curb";
			// 
			// panel5
			//
			this.panel5.Controls.Add( this.fdcCurbOpeningLength );
			this.panel5.Location = new System.Drawing.Point( 0, 0 );
			this.panel5.Name = "panel5";
			this.helpProviderSyrofenForm.SetShowHelp( this.panel5, false );
			this.panel5.Size = new System.Drawing.Size( 360, 400 );
			this.panel5.TabIndex = 0;			
			// 
			// tabPageExtMessages
			// 
			this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
			this.tabPageExtMessages.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtMessages.Name = "tabPageExtMessages";
			this.helpProviderSyrofenForm.SetShowHelp( this.tabPageExtMessages, false );
			this.tabPageExtMessages.Size = new System.Drawing.Size(720, 510);
			this.tabPageExtMessages.TabIndex = 1;
			this.tabPageExtMessages.Text = "Messages";
			// 
			// worksheetMessagesControl
			// 
			this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
			this.worksheetMessagesControl.Name = "worksheetMessagesControl";
			this.helpProviderSyrofenForm.SetShowHelp( this.worksheetMessagesControl, false );
			this.worksheetMessagesControl.Size = new System.Drawing.Size(704, 488);
			this.worksheetMessagesControl.TabIndex = 0;
			// 
			// customToolBarButtonOptions
			// 
			this.customToolBarButtonOptions.ButtonImage = null;
			this.customToolBarButtonOptions.ButtonText = "";			
			this.customToolBarButtonOptions.Location = new System.Drawing.Point(16, 480);
			this.customToolBarButtonOptions.Name = "customToolBarButtonOptions";
			this.customToolBarButtonOptions.Size = new System.Drawing.Size(64, 24);
			this.customToolBarButtonOptions.TabIndex = 10;
			this.customToolBarButtonOptions.ToolTipText = "";
			// 
			// CombinationInletOnGradeWorksheetForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(730, 564);
			this.Controls.Add(this.tabControlExtWorksheet);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "CombinationInletOnGradeWorksheetForm";
			this.helpProviderSyrofenForm.SetShowHelp( this, false );
			this.Text = "CombinationInletOnGradeWorksheetForm";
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
