/*
 * Drives a worksheet window for an irregular channel cross-section. It binds on-screen field
 * controls to named field definitions of an IrregularElementEditorModel, which it reaches through
 * the form model. Uniform-flow and gradually varied flow inputs and results sit on two tabs, and a
 * third tab holds messages and notes. Switching to either of the first two tabs, editing the
 * section, changing weighted roughness options and opening setup or chart forms all run
 * HandleSolveWorksheet, which solves the model, sets the status bar and refreshes the bound
 * controls. The chosen friction method decides whether roughness is bound to a height or a
 * coefficient and whether viscosity, friction factor and Reynolds number are shown. Other commands
 * copy labelled values to the clipboard or build fresh element editor models, seeded from the
 * current element's geometry, for rating tables, rating curves and profile views.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Channels;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.FlowMaster.Images;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Hydraulics;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Worksheet form for irregular sections. It overrides the base worksheet hooks for binding,
	/// events, refreshing and solving, and fills them with the irregular-specific field names,
	/// buttons and dialogs.
	/// </summary>
	public class IrregularWorksheetForm : WorksheetChannelForm
	{
		/// <summary>
		/// Form model cast from the constructor argument; the private properties below reach the
		/// editor model through FormModel instead of this field.
		/// </summary>
		IrregularWorksheetEditorFormModel m_IrregularWorksheetFormModel;
		/// <summary>
		/// Section definitions copied from the section editor's manager after the Edit Section
		/// dialog closes with OK, then passed with m_SegmentList into SetGeometricValues.
		/// </summary>
		ArrayList m_SectionList;
		/// <summary>
		/// Segment definitions taken at the same moment as m_SectionList; both hold only the most
		/// recently accepted edit.
		/// </summary>
		ArrayList m_SegmentList;

		private System.Windows.Forms.Panel panel1;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFrictionFactor;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcReynoldsNumber;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Bound to RoughnessHeight for the two Darcy-Weisbach methods and to RoughnessCoefficient
		/// otherwise; both InitializeBindings and HandleFrictionMethodSet rebind it.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRoughness;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcKinematicViscosity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocityHead;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcWettedPerimeter;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcElevationRange;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTopWidth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCriticalSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSpecificEnergy;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFroudeNumber;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowType;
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
		private System.Windows.Forms.TabPage tabPageExtUF;
		private System.Windows.Forms.TabPage tabPageExtGVF;
		private System.Windows.Forms.TabPage tabPageExtMessages;
		/// <summary>
		/// Page order is Uniform Flow (0), Gradually Varied Flow (1), Messages (2);
		/// HandleSolveWorksheet, LaunchEditSection and the tab change handler compare SelectedIndex
		/// against these positions.
		/// </summary>
		private System.Windows.Forms.TabControl tabControlExtWorksheet;
		private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFCriticalDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFNormalDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFCriticalSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFChannelSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFrictionMethod;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGVFBackwater;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCriticalDepth;
		/// <summary>
		/// Solve button on the Uniform Flow tab; solveGVFButtonControl is its twin on the GVF tab,
		/// and both are lazily initialized in InitializeVisually.
		/// </summary>
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveGVFButtonControl;
		/// <summary>
		/// Edit and Options buttons exist once per tab, and each pair shares the same click
		/// handlers, so both tabs open the same dialogs.
		/// </summary>
		private Syrofen.FlowMaster.Forms.Components.CustomToolBarButton customToolBarButtonEdit;
		private Syrofen.FlowMaster.Forms.Components.CustomToolBarButton customToolBarButtonOptions;
		private Syrofen.FlowMaster.Forms.Components.CustomToolBarButton customToolBarButtonGVFOptions;
		private Syrofen.FlowMaster.Forms.Components.CustomToolBarButton customToolBarButtonGVFEdit;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHydraulicRadius;
		private System.ComponentModel.Container components = null;

		#region Windows Form Designer generated code

		/// <summary>
		/// InitializeComponent must run first because the help provider, icons and tab image list
		/// set afterwards refer to controls it creates. The cast of amodel throws
		/// InvalidCastException if the caller passes any other form model type.
		/// </summary>
		public IrregularWorksheetForm( SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel ) : 
			base( amodel, aIdentifier, nodeModel )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			InitializeHelp( amodel.HelpFile );
			helpProviderSyrofenForm.SetHelpKeyword( this, "25035" );

			m_IrregularWorksheetFormModel = (IrregularWorksheetEditorFormModel)amodel;
			m_ElementID = IrregularElementEditorModel.ElementId;

			// Keeps the elevation range text in step with format changes; it is subscribed here
			// rather than in InitializeEvents, so DisposeEvents does not remove it.
			IrregularElementEditorModel.FormatChanged += IrregularElementEditorModel_FormatChanged;

			InitializeIcons();
			FeatureType = OtherCompanyNameFeatureType.OpenChannelsAndPipes;
		}

		/// <summary>
		/// Does not call InitializeComponent, so every control field stays null.
		/// </summary>
		public IrregularWorksheetForm()
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Shows a warning instead of printing when the current element has no stations. Otherwise
		/// InitializeEditor brings the editor model's section state up to date, as
		/// LaunchEditSection does, before the base print runs.
		/// </summary>
		public override void Print()
		{
			if( IrregularElementEditorModel.CurrentElement.Stations.Count <= 0 )
			{
				MessageBox.Show( "Please define a section before generating a Detailed Report", "Detailed Report Error", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
			else
			{
				IrregularElementEditorModel.InitializeEditor( IrregularElementEditorModel );
				base.Print();
			}
		}
		
		/// <summary>
		/// Same empty-section guard as Print, but without the InitializeEditor call before handing
		/// off to the base form.
		/// </summary>
		public override void OpenDetailedReportForm()
		{
			if( IrregularElementEditorModel.CurrentElement.Stations.Count <= 0 )
			{
				MessageBox.Show( "Please define a section before generating a Detailed Report", "Detailed Report Error", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
			else
			{
				base.OpenDetailedReportForm();
			}
		}

		/// <summary>
		/// Each entry is built as form label, value and display unit separated by spaces. Inputs go
		/// in the upper block and results in the lower block. With DarcyWeisbachSwameeJain or
		/// ColebrookWhite the blocks have 6 and 14 lines; with any other method they have 5 and 12.
		/// </summary>
		public override void CopyWorksheetData()
		{
			string colRough      = fdcRoughness.FieldDefinition.FormLabel + " " + fdcRoughness.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcRoughness.FieldDefinition );
			string colgSlp       = fdcSlope.FieldDefinition.FormLabel + " " + fdcSlope.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcSlope.FieldDefinition );
			string colElv        = fdcElevation.FieldDefinition.FormLabel + " " + fdcElevation.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcElevation.FieldDefinition );
			string colElvR       = fdcElevationRange.FieldDefinition.FormLabel + " " + fdcElevationRange.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcElevationRange.FieldDefinition );
			string colFlw        = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcDischarge.FieldDefinition );
			string colSV         = fdcKinematicViscosity.FieldDefinition.FormLabel + " " + fdcKinematicViscosity.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcKinematicViscosity.FieldDefinition );
			string colArea       = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcFlowArea.FieldDefinition );
			string colWdPr       = fdcWettedPerimeter.FieldDefinition.FormLabel + " " + fdcWettedPerimeter.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcWettedPerimeter.FieldDefinition );
			string colHydR       = fdcHydraulicRadius.FieldDefinition.FormLabel + " " + fdcHydraulicRadius.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcHydraulicRadius.FieldDefinition );
			string colTpWd       = fdcTopWidth.FieldDefinition.FormLabel + " " + fdcTopWidth.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcTopWidth.FieldDefinition );
			string colDpth       = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcDepth.FieldDefinition );
			string colCrDp       = fdcCriticalDepth.FieldDefinition.FormLabel + " " + fdcCriticalDepth.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcCriticalDepth.FieldDefinition );
			string colCrSl       = fdcCriticalSlope.FieldDefinition.FormLabel + " " + fdcCriticalSlope.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcCriticalSlope.FieldDefinition );
			string colVel        = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcVelocity.FieldDefinition );
			string colVelHd      = fdcVelocityHead.FieldDefinition.FormLabel + " " + fdcVelocityHead.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcVelocityHead.FieldDefinition );
			string colSpEg       = fdcSpecificEnergy.FieldDefinition.FormLabel + " " + fdcSpecificEnergy.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcSpecificEnergy.FieldDefinition );
			string colFrdNm      = fdcFroudeNumber.FieldDefinition.FormLabel + " " + fdcFroudeNumber.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcFroudeNumber.FieldDefinition );
			string colFlwTp      = fdcFlowType.FieldDefinition.FormLabel + " " + fdcFlowType.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcFlowType.FieldDefinition );
			string colFF         = fdcFrictionFactor.FieldDefinition.FormLabel + " " + fdcFrictionFactor.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcFrictionFactor.FieldDefinition );
			string colRNm        = fdcReynoldsNumber.FieldDefinition.FormLabel + " " + fdcReynoldsNumber.FieldDefinition.Value 
				+ " " + this.GetFieldDefinitionDisplayUnit( fdcReynoldsNumber.FieldDefinition );
			// Messages and notes carry only label and value, with no unit.
			string msgMsgs       = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value;
			string msgNts        = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value;

			SelectedFrictionMethod selectedFrictionMethod = IrregularElementEditorModel.CurrentElement.SelectedFrictionMethod;
			string strUpp = ( colRough + NewLine +
				colgSlp + NewLine +
				colElv + NewLine +
				colElvR + NewLine +
				colFlw + NewLine );
			string strLow = ( colArea + NewLine +
				colWdPr + NewLine +
				colHydR + NewLine +
				colTpWd + NewLine +
				colDpth + NewLine +
				colCrDp + NewLine +
				colCrSl + NewLine +
				colVel + NewLine +
				colVelHd + NewLine +
				colSpEg + NewLine +
				colFrdNm + NewLine +
				colFlwTp + NewLine );
			
			// Matches the visibility rule in InitializeBindings, so only values shown on screen
			// for the chosen friction method are copied.
			if( SelectedFrictionMethod.DarcyWeisbachColebrookWhite == selectedFrictionMethod ||
				SelectedFrictionMethod.DarcyWeisbachSwameeJain == selectedFrictionMethod )
			{
				strUpp += colSV + NewLine;
				strLow += colFF + NewLine;
				strLow += colRNm + NewLine;
			}

			// Final layout is inputs, a blank line, results, a blank line, the GVF block, another
			// blank line, then messages and notes. Clipboard.SetDataObject replaces whatever the
			// clipboard held.
			Clipboard.SetDataObject( strUpp + NewLine + strLow + NewLine + GVFClipboardData + NewLine + NewLine + msgMsgs + NewLine + msgNts );
		}

		/// <summary>
		/// Runs only if the solve reports success. The column list passes nine current element
		/// values in a fixed order to RatingTableSetupForm alongside a new editor model. That
		/// model's rating table editor is seeded with the current solve-for setting and the
		/// element's station, elevation, roughness and starting/ending station collections, so the
		/// table uses the same section geometry.
		/// </summary>
		public override void OpenRatingTableSetupForm()
		{
			if( HandleSolveWorksheet() )
			{
				//Get active columns and store in list
				ArrayList columnInformationList = new ArrayList();
				columnInformationList.Add( IrregularElementEditorModel.CurrentElement.RoughnessCoefficient );
				columnInformationList.Add( IrregularElementEditorModel.CurrentElement.ChannelSlope ); 
				columnInformationList.Add( IrregularElementEditorModel.CurrentElement.ActualDepth );
				columnInformationList.Add( IrregularElementEditorModel.CurrentElement.Discharge );
				columnInformationList.Add( IrregularElementEditorModel.CurrentElement.WaterSurfaceElevation );
				columnInformationList.Add( IrregularElementEditorModel.CurrentElement.KinematicViscosity );
				columnInformationList.Add( IrregularElementEditorModel.CurrentElement.SelectedOpenChannelWeightedRoughnessMethod );
				columnInformationList.Add( IrregularElementEditorModel.CurrentElement.SelectedClosedChannelWeightedRoughnessMethod );
				columnInformationList.Add( IrregularElementEditorModel.CurrentElement.IsOpenChannel );
                DoubleCollection stationsList = IrregularElementEditorModel.CurrentElement.Stations;
                DoubleCollection elevationList = IrregularElementEditorModel.CurrentElement.Elevations;
				DoubleCollection roughnessList = IrregularElementEditorModel.CurrentElement.RoughnessCollection;

				// A separate editor model is created for the setup dialog; its Position is copied
				// from the current editor model below.
				IrregularElementEditorModel newElementEditorModel = (IrregularElementEditorModel)IrregularElementEditorModel.NewElementEditorModel(); 

				newElementEditorModel.RatingTableElementEditorModel = new IrregularRatingTableElementEditorModel(
					IrregularElementEditorModel.GetRatingElementSelectableFieldIDs(), 
					"IrregularRatingTableElementEditorModel", 
					0, 
					IrregularElementEditorModel.CurrentElement.WorksheetSolveFor,
					IrregularElementEditorModel.CurrentElement.Stations,
					IrregularElementEditorModel.CurrentElement.Elevations,
					IrregularElementEditorModel.CurrentElement.RoughnessCollection,
					IrregularElementEditorModel.CurrentElement.StartingStations,
					IrregularElementEditorModel.CurrentElement.EndingStations,
					newElementEditorModel );

				newElementEditorModel.Position = IrregularElementEditorModel.Position;

				// Previously saved rating table setup rows are assigned so the dialog opens with
				// them.
				newElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(
					IrregularElementEditorModel.CurrentElement.RatingTableSetupCollection );

                // The dialog gets a fresh FlowMasterFormModel from m_formModel, not this form's
                // own model.
                FlowMasterFormModel formModel = m_formModel.NewFlowMasterFormModel();

				RatingTableSetupForm ratingTableSetupForm = new RatingTableSetupForm( formModel, newElementEditorModel, columnInformationList, MdiParent, ProjectExplorerTreeNodeModel );
				ratingTableSetupForm.ShowDialog( this );
			}
		}
		
        /// <summary>
        /// Also gated on a successful solve. Builds two lists: columnInformationList holds
        /// WorksheetSolveFor values cast to int for the curve columns, and integerInformationList
        /// holds the same nine element values the rating table form receives.
        /// </summary>
        public override void OpenRatingCurveSetupForm()
        {
            if( HandleSolveWorksheet() )
            {
                //Get active columns and store in list
                ArrayList columnInformationList = new ArrayList();

                // EGL maps to water surface elevation and RENDATIA to actual depth, so the curve's
                // solve-for is never EGL or RENDATIA.
                WorksheetSolveFor solvingForMethod;
                // Trace: with WaterSurfaceElevation the list ends up WaterSurfaceElevation,
                // Velocity, FlowArea, CriticalDepth, CriticalSlope, NormalDepth. With a value X
                // outside the four tested below, nothing is added here, and the list becomes X,
                // FlowArea, CriticalDepth, CriticalSlope, NormalDepth.
                if( IrregularElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.WaterSurfaceElevation )
                {
                    solvingForMethod = WorksheetSolveFor.WaterSurfaceElevation;
                    columnInformationList.Add( (int)WorksheetSolveFor.WaterSurfaceElevation );
                }
                else if( IrregularElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.NormalDepth )
                {
                    solvingForMethod = WorksheetSolveFor.NormalDepth;
                    columnInformationList.Add( (int)WorksheetSolveFor.NormalDepth );
                }
                else
                {
                    // Any other solve-for passes unchanged to the curve editor model and adds no
                    // leading column.
                    solvingForMethod = IrregularElementEditorModel.CurrentElement.WorksheetSolveFor;
                }

                // For EGL, RENDATIA, velocity and velocity head the plotted column is velocity;
                // otherwise it is the solve-for value cast to int.
                if( ( IrregularElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.WaterSurfaceElevation
                    || IrregularElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.NormalDepth
                    || IrregularElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.Velocity )
                    || IrregularElementEditorModel.CurrentElement.WorksheetSolveFor == WorksheetSolveFor.VelocityHead )
                {
                    // For these four, the second column is Velocity; for WaterSurfaceElevation or
                    // NormalDepth it follows the solve-for's own column added above.
                    columnInformationList.Add( (int)WorksheetSolveFor.Velocity );
                }
                else
                {
                    columnInformationList.Add( (int)IrregularElementEditorModel.CurrentElement.WorksheetSolveFor );
                }

                // These four columns are appended for every solve-for.
                columnInformationList.Add( (int)WorksheetSolveFor.FlowArea );
                columnInformationList.Add( (int)WorksheetSolveFor.CriticalDepth );
                columnInformationList.Add( (int)WorksheetSolveFor.CriticalSlope );
                columnInformationList.Add( (int)WorksheetSolveFor.NormalDepth );

                ArrayList integerInformationList = new ArrayList();
                integerInformationList.Add( IrregularElementEditorModel.CurrentElement.RoughnessCoefficient );
                integerInformationList.Add( IrregularElementEditorModel.CurrentElement.ChannelSlope );
                integerInformationList.Add( IrregularElementEditorModel.CurrentElement.ActualDepth );
                integerInformationList.Add( IrregularElementEditorModel.CurrentElement.Discharge );
                integerInformationList.Add( IrregularElementEditorModel.CurrentElement.WaterSurfaceElevation );
                integerInformationList.Add( IrregularElementEditorModel.CurrentElement.KinematicViscosity );
                integerInformationList.Add( IrregularElementEditorModel.CurrentElement.SelectedOpenChannelWeightedRoughnessMethod );
                integerInformationList.Add( IrregularElementEditorModel.CurrentElement.SelectedClosedChannelWeightedRoughnessMethod );
                integerInformationList.Add( IrregularElementEditorModel.CurrentElement.IsOpenChannel );

				IrregularElementEditorModel newElementEditorModel = (IrregularElementEditorModel)IrregularElementEditorModel.NewElementEditorModel(); 
				// The new editor model gets its own RatingCurveElementManager. The curve editor
				// model is then built with it, together with the new model's presentation manager,
				// event channel and undo manager.
				newElementEditorModel.IrregularRatingCurveElementManager = new RatingCurveElementManager();
				newElementEditorModel.RatingCurveEditorModel = new IrregularRatingCurveElementEditorModel(
					newElementEditorModel,
					columnInformationList, 
					newElementEditorModel.GetRatingElementSelectableFieldIDs(), 
					"IrregularRatingCurveElementEditorModel", 
					0, 
					newElementEditorModel.IrregularRatingCurveElementManager, 
					newElementEditorModel.NumericPresentationManager, 
					newElementEditorModel.EventChannel, 
					newElementEditorModel.UndoManager,
					solvingForMethod,
					IrregularElementEditorModel.CurrentElement.Stations,
					IrregularElementEditorModel.CurrentElement.Elevations,
					IrregularElementEditorModel.CurrentElement.RoughnessCollection,
					IrregularElementEditorModel.CurrentElement.StartingStations,
					IrregularElementEditorModel.CurrentElement.EndingStations,
					IrregularElementEditorModel.CurrentElement.SelectedFrictionMethod 
					);

				newElementEditorModel.Position = IrregularElementEditorModel.Position;

				// Saved rating curve setup rows are loaded into the new curve setup editor before
				// the modal dialog opens.
				newElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(
                    IrregularElementEditorModel.CurrentElement.RatingCurveSetupCollection );

                FlowMasterFormModel formModel = m_formModel.NewFlowMasterFormModel();

                RatingCurveSetupForm ratingCurveSetupForm = new RatingCurveSetupForm( formModel, newElementEditorModel, integerInformationList, MdiParent, ProjectExplorerTreeNodeModel );
                ratingCurveSetupForm.ShowDialog( this );
            }
        }

        /// <summary>
        /// Unlike the setup forms, this does not solve first. A fresh IrregularElementEditorModel
        /// is built from the current one's name, type, managers, event channel, undo manager,
        /// project and application model. It is wrapped in an IrregularGVFProfile drawing and shown
        /// in a non-modal GVFProfileForm under the same MDI parent.
        /// </summary>
        public override void OpenGVFProfileForm()
        {
			//Create new element editor model for this worksheet type and pass it to the new form
            IrregularElementEditorModel newElementEditorModel = new IrregularElementEditorModel(
                IrregularElementEditorModel.Name,
                IrregularElementEditorModel.ElementTypeID,
                IrregularElementEditorModel.ElementManager,
                IrregularElementEditorModel.NumericPresentationManager,
                IrregularElementEditorModel.EventChannel, 
                IrregularElementEditorModel.UndoManager,
                IrregularElementEditorModel.FlowMasterProject,
                IrregularElementEditorModel.ApplicationModel );

			newElementEditorModel.Position = IrregularElementEditorModel.Position;

			IDrawing drawing = new IrregularGVFProfile( newElementEditorModel );
			drawing.SetDrawingPane( 20, 150, 20, 150, 400, 400 );
			
            GVFProfileForm gvfProfileForm = new GVFProfileForm( m_formModel.NewFlowMasterFormModel(), drawing, ProjectExplorerTreeNodeModel );
            gvfProfileForm.MdiParent = MdiParent;
            gvfProfileForm.Show();
        }

		/// <summary>
		/// Populates the GVF chart from the station collection that the just-completed solve left
		/// on the current element, then shows the chart modelessly. Any exception while populating
		/// or showing is swallowed, so a failure leaves no chart and no message.
		/// </summary>
		public override void OpenGVFProfilePointsForm()
		{
            // This section calculates the profile points and updates the model
            if( HandleSolveWorksheet() )
            {
                // Do not initialize the editor model here.  The solution made in the HandleSolveWorksheet calculations
                // has the most recent values.  Initializing this here would use the old values.
                try
				{
                    IrregularWorksheetElement currentEle = IrregularElementEditorModel.CurrentElement;
					ArrayList profilePointsList = currentEle.ProfilePoints;

					IrregularElementEditorModel.GVFProfileChartEditorModel.PopulateTable( currentEle.GVFProfileStationCollection );
                    GVFProfileChartForm gvfProfileChartForm = new GVFProfileChartForm( m_formModel.NewFlowMasterFormModel(), IrregularElementEditorModel, IrregularElementEditorModel.GVFProfileChartEditorModel, ProjectExplorerTreeNodeModel );
                    gvfProfileChartForm.MdiParent = MdiParent;
                    gvfProfileChartForm.Show();
				}
				catch( Exception ){}
			}
		}

		#endregion //Public Methods

		#region Protected Methods

        /// <summary>
        /// Type overrides that select the detailed report editor model and cross-section types the
        /// base form works with for irregular sections.
        /// </summary>
        protected override Type DetailedReportEditorModelType
        {
            get { return typeof( IrregularDetailedReportEditorModel ); }
        }

        protected override Type CrossSectionType
        {
            get { return typeof( IrregularCrossSection ); }
        }

		/// <summary>
		/// Solve and toolbar buttons are lazily initialized here, before the base
		/// InitializeVisually runs.
		/// </summary>
		protected override void InitializeVisually()
		{
            solveButtonControl.LazyInitializeVisually();
            solveGVFButtonControl.LazyInitializeVisually();
			
			InitializeEditButton( customToolBarButtonEdit );
			InitializeEditButton( customToolBarButtonGVFEdit );
			InitializeOptionsButton( customToolBarButtonOptions );
			InitializeOptionsButton( customToolBarButtonGVFOptions );

			base.InitializeVisually();
		}

		/// <summary>
		/// Disposes the designer container only when disposing is true, then defers to the base
		/// form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// DoEvents lets pending window messages process before the wait cursor goes up for the
		/// binding work. Each control receives the field definition looked up by name from the
		/// editor model; the Uniform Flow depth control is bound to NormalDepth.
		/// </summary>
		protected override void InitializeBindings()
		{
			System.Windows.Forms.Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;

			fdcSolveFor.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "WorksheetSolveFor" );
			fdcFrictionMethod.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "SelectedFrictionMethod" );
			fdcSlope.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "ChannelSlope" );
			fdcElevation.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "Elevation" );
			fdcDischarge.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "Discharge" );
			fdcFlowArea.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "FlowArea" );
			fdcWettedPerimeter.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "WettedPerimeter" );
			fdcHydraulicRadius.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "HydraulicRadius" );
			fdcTopWidth.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "TopWidth" );
			fdcDepth.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "NormalDepth" );
			fdcCriticalDepth.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "CriticalDepth" );
			fdcCriticalSlope.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "CriticalSlope" );
			fdcVelocity.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "Velocity" );
			fdcVelocityHead.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "VelocityHead" );
			fdcSpecificEnergy.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "SpecificEnergy" );
			fdcFroudeNumber.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "FroudeNumber" );
			fdcFlowType.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "FlowType" );
			fdcKinematicViscosity.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "KinematicViscosity" );
			fdcFrictionFactor.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "FrictionFactor" );
			fdcReynoldsNumber.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "ReynoldsNumber" );
			fdcElevationRange.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "ElevationRange" );
			fdcGVFBackwater.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "SelectedGVFBackwater" );
			fdcDownstreamDepth.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "DownstreamDepth" );
			fdcUpstreamDepth.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "UpstreamDepth" );			
			fdcLength.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "Length" );
			fdcNumberOfSteps.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "NumberOfSteps" );
			fdcProfileDescription.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "ProfileDescription" );
			fdcProfileHeadloss.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "ProfileHeadloss" );
			fdcDownstreamVelocity.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "DownstreamVelocity" );
			fdcUpstreamVelocity.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "UpstreamVelocity" );
			fdcGVFNormalDepth.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "GVFNormalDepth" );
			fdcGVFCriticalDepth.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "GVFCriticalDepth" );
			fdcGVFChannelSlope.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "GVFChannelSlope" );
			fdcGVFCriticalSlope.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "GVFCriticalSlope" );
			
			// Sets the initial state of the friction-dependent controls. HandleFrictionMethodSet
			// applies the same rule later when the method changes, so the two branches must stay
			// identical.
			if( ( SelectedFrictionMethod )fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
				( SelectedFrictionMethod )fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachSwameeJain )
			{
				fdcRoughness.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "RoughnessHeight" );
				fdcKinematicViscosity.Visible = true;
				fdcFrictionFactor.Visible = true;
				fdcReynoldsNumber.Visible = true;
			}
			else
			{
				fdcRoughness.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "RoughnessCoefficient" );
				fdcKinematicViscosity.Visible = false;
				fdcFrictionFactor.Visible = false;
				fdcReynoldsNumber.Visible = false;
			}
				
			worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "Notes" );
			worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "Messages" );
            // The cursor resets before the three combo boxes are widened to 175. The casts assume
            // each control's ActiveInputControl is a ComboBox and throw InvalidCastException
            // otherwise.
            Cursor.Current = Cursors.Default;
            ( (System.Windows.Forms.ComboBox)fdcSolveFor.ActiveInputControl ).Width = 175;
            ( (System.Windows.Forms.ComboBox)fdcFrictionMethod.ActiveInputControl ).Width = 175;
            ( (System.Windows.Forms.ComboBox)fdcGVFBackwater.ActiveInputControl ).Width = 175;
		}

        /// <summary>
        /// Asks every bound control to reread its field definition. Exceptions from the three combo
        /// box refreshes are swallowed, but an exception from any later control stops the loop of
        /// refreshes and reaches the caller.
        /// </summary>
        protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			try{ fdcSolveFor.RefreshControls();} catch{}
			try{ fdcFrictionMethod.RefreshControls();} catch{}
			try{ fdcGVFBackwater.RefreshControls(); } catch { }
			fdcRoughness.RefreshControls();
			fdcSlope.RefreshControls();
			fdcElevation.RefreshControls();
			fdcElevationRange.RefreshControls();
			fdcDischarge.RefreshControls();
			fdcFlowArea.RefreshControls();
			fdcWettedPerimeter.RefreshControls();
			fdcHydraulicRadius.RefreshControls();
			fdcTopWidth.RefreshControls();
			fdcDepth.RefreshControls();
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
			worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
		}
		
		/// <summary>
		/// Listens for changes to the friction method field so the roughness binding and visibility
		/// can switch. Also wires the label of each toolbar button; the designer already wires
		/// customToolBarButtonEdit's own Click to the same handler.
		/// </summary>
		protected override void InitializeEvents()
		{
			((DomainFieldDefinition)IrregularElementEditorModel.FieldDefinitionNamed( "SelectedFrictionMethod" )).ValueSet += new EventHandler( HandleFrictionMethodSet );

			customToolBarButtonEdit.label.Click += new System.EventHandler(this.customToolBarButtonEdit_Click);
			customToolBarButtonOptions.label.Click += new System.EventHandler(this.customToolBarButtonOptions_Click);
			customToolBarButtonGVFEdit.label.Click += new System.EventHandler(this.customToolBarButtonEdit_Click);
			customToolBarButtonGVFOptions.label.Click += new System.EventHandler(this.customToolBarButtonOptions_Click);

			base.InitializeEvents();
		}

		/// <summary>
		/// Removes the handlers added in InitializeEvents; new delegates with the same target and
		/// method compare equal, so -= detaches them.
		/// </summary>
		protected override void DisposeEvents()
		{
			((DomainFieldDefinition)IrregularElementEditorModel.FieldDefinitionNamed( "SelectedFrictionMethod" )).ValueSet -= new EventHandler( HandleFrictionMethodSet );
			
			customToolBarButtonEdit.label.Click -= new System.EventHandler(this.customToolBarButtonEdit_Click);
			customToolBarButtonOptions.label.Click -= new System.EventHandler(this.customToolBarButtonOptions_Click);
			customToolBarButtonGVFEdit.label.Click -= new System.EventHandler(this.customToolBarButtonEdit_Click);
			customToolBarButtonGVFOptions.label.Click -= new System.EventHandler(this.customToolBarButtonOptions_Click);

			base.DisposeEvents();
		}

		#endregion //Protected Methods
	
		#region Private Methods

		/// <summary>
		/// Starts the messages tab on image 36, the same index HandleSolveWorksheet sets when a
		/// solve produces no calculation messages.
		/// </summary>
		void InitializeIcons()
		{
			Icon = (System.Drawing.Icon)GraphicResourceManager.Current[ "worksheetirregular" ];
			tabControlExtWorksheet.ImageList = ToolbarMenuImages.Images;
			tabPageExtMessages.ImageIndex = 36;
		}

		/// <summary>
		/// Switching to Uniform Flow (0) or Gradually Varied Flow (1) re-solves; selecting Messages
		/// (2) does not, so messages stay from the last solve.
		/// </summary>
		private void tabControlExtWorksheet_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if( tabControlExtWorksheet.SelectedIndex != 2 )
				HandleSolveWorksheet();
		}

		/// <summary>
		/// Returns false without touching the status bar if registration or the feature check
		/// fails. Otherwise it solves, sets the messages tab image to 36 when CalculationMessages
		/// is empty and 35 when it is not, and reports the outcome in the status bar.
		/// RefreshBoundControls runs after every attempted solve, whether it succeeded or not.
		/// </summary>
		protected override bool HandleSolveWorksheet()
		{
			if( !IsRegistrationValid() ){ return false; }			
			if( !CheckAvailableFeatureTypes( FeatureType, IsOtherCompany ) ){ return false; }
		
			bool isCompletedWithoutExceptions = false;
			try
			{	
				Cursor.Current = Cursors.Default;
				IrregularElementEditorModel.Solve();
				if( ((FlowMasterFormModel)FormModel).ElementEditorModel.CurrentElement.CalculationMessages == "" )
					tabPageExtMessages.ImageIndex = 36;
				else
					tabPageExtMessages.ImageIndex = 35;
				
				
				isCompletedWithoutExceptions = true;
			}
			catch( Exception exception )
			{
				// On the Uniform Flow tab, exceptions about the four GVF inputs are matched by
				// simple type name and counted as success. Example: an InvalidLengthException on
				// tab 0 first writes its message to the status bar, then the success branch below
				// overwrites it with the success icon and text. On tab 1 the same exception leaves
				// the message and the error icon.
				if( tabControlExtWorksheet.SelectedIndex == 0 )					
				{
					switch( exception.GetType().Name ) 
					{
                        case "InvalidDownstreamDepthException":
                        case "InvalidUpstreamDepthException":
                        case "InvalidLengthException":
                        case "InvalidNumberOfStepsException":
                            isCompletedWithoutExceptions = true;
							break;
						default:
							break;
					}
				}
				
				// ArgumentOutOfRangeException is reported as non-convergence; any other exception
				// shows its own message.
				if( exception is System.ArgumentOutOfRangeException)
					statusBarAdvPanelWorksheet.Text = "Model not converging.";
				else
					statusBarAdvPanelWorksheet.Text = exception.Message;
			}
			finally
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			// A success flag set by the try block or by the tab 0 rule overrides any status text
			// written in the catch.
			if (isCompletedWithoutExceptions == true)
			{
				statusBarAdvPanelWorksheet.Image = ( (System.Drawing.Icon)GraphicResourceManager.Current[ "success" ] ).ToBitmap();
				statusBarAdvPanelWorksheet.Text  = "Calculation Successful.";
			}
			else
				statusBarAdvPanelWorksheet.Image = ( (System.Drawing.Icon)GraphicResourceManager.Current[ "error" ] ).ToBitmap();

			RefreshBoundControls( null, null );
			
			return isCompletedWithoutExceptions;
		}

		/// <summary>
		/// Keep this branch identical to the one in InitializeBindings. After rebinding, the sender
		/// and event arguments are passed on to HandleValueSet.
		/// </summary>
		void HandleFrictionMethodSet( object sender, System.EventArgs e )
		{
			if( ( SelectedFrictionMethod )fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
				( SelectedFrictionMethod )fdcFrictionMethod.FieldDefinition.Value == SelectedFrictionMethod.DarcyWeisbachSwameeJain )
			{
				fdcRoughness.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "RoughnessHeight" );
				fdcKinematicViscosity.Visible = true;
				fdcFrictionFactor.Visible = true;
				fdcReynoldsNumber.Visible = true;
			}
			else
			{
				fdcRoughness.FieldDefinition = IrregularElementEditorModel.FieldDefinitionNamed( "RoughnessCoefficient" );
				fdcKinematicViscosity.Visible = false;
				fdcFrictionFactor.Visible = false;
				fdcReynoldsNumber.Visible = false;
			}

			HandleValueSet( sender, e );
		}

		/// <summary>
		/// Rebuilds the elevation range text whenever the editor model's format changes. The text
		/// is the minimum value, the localized word for key fmTo, the maximum value, then the
		/// maximum elevation's display unit. Example: a minimum of 10, a maximum of 15.5 and a
		/// localized word "to" give "10 to 15.5" followed by that unit. LaunchEditSection builds
		/// the same string, so the two must stay in step.
		/// </summary>
		void IrregularElementEditorModel_FormatChanged( object aobject ,FormatChangeEventArgs afea )
		{
			IrregularWorksheetElement irregularElement = IrregularElementEditorModel.CurrentElement;

			irregularElement.ElevationRange = ((IBindingFieldDefinition)IrregularElementEditorModel.FieldDefinitionNamed( "MinimumElevation" )).Value.ToString() + " " + TextManager.Current[ "fmTo", new string[0] ] + " " + ((IBindingFieldDefinition)IrregularElementEditorModel.FieldDefinitionNamed( "MaximumElevation" )).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)IrregularElementEditorModel.FieldDefinitionNamed( "MaximumElevation" )).DisplayUnit.ToString();
			fdcElevationRange.RefreshControls();
		}
		
		private void customToolBarButtonEdit_Click(object sender, System.EventArgs e)
		{
			LaunchEditSection();
		}

		private void customToolBarButtonOptions_Click(object sender, System.EventArgs e)
		{
			OpenIrregularSectionOptions();
		}

		/// <summary>
		/// Opens the modal section editor. Only an OK result changes anything; Cancel leaves the
		/// element, results and status bar untouched.
		/// </summary>
		private void LaunchEditSection()
		{
			// at this point, the user is able to edit the section in any way.  Step 1 is to formalize
			//	the current state of how the section is defined and which columns are present.
			//  Step 2 is to launch the form.			
			IrregularElementEditorModel.InitializeEditor( IrregularElementEditorModel );
			
			IrregularEditorForm tmp = new IrregularEditorForm( IrregularElementEditorModel, 
				IrregularElementEditorModel.IrregularEditorSectionDefinitionModel, 
				IrregularElementEditorModel.IrregularEditorSegmentDefinitionModel,
				FormModel );
			
			if( tmp.ShowDialog( this ) == DialogResult.OK )
			{
				// The Elements() results are cast to ArrayList and handed to SetGeometricValues,
				// which updates the element's geometry before the range and solve below read it.
				m_SectionList = (ArrayList)IrregularWorksheetFormModel.IrregularElementEditorModel.IrregularEditorSectionDefinitionModel.IrregularSectionDefinitionManager.Elements();
				m_SegmentList = (ArrayList)IrregularWorksheetFormModel.IrregularElementEditorModel.IrregularEditorSegmentDefinitionModel.IrregularSegmentDefinitionManager.Elements();
				
				IrregularWorksheetElement currentEle = IrregularElementEditorModel.CurrentElement;
				currentEle.SetGeometricValues( m_SectionList, m_SegmentList );

				IrregularWorksheetElement irregularElement = IrregularElementEditorModel.CurrentElement;
				// Same text that IrregularElementEditorModel_FormatChanged builds, read after
				// SetGeometricValues so the minimum and maximum reflect the edited section.
				irregularElement.ElevationRange = ((IBindingFieldDefinition)IrregularElementEditorModel.FieldDefinitionNamed( "MinimumElevation" )).Value.ToString() + " " + TextManager.Current[ "fmTo", new string[0] ] + " " + ((IBindingFieldDefinition)IrregularElementEditorModel.FieldDefinitionNamed( "MaximumElevation" )).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)IrregularElementEditorModel.FieldDefinitionNamed( "MaximumElevation" )).DisplayUnit.ToString();
				
				// The catch applies HandleSolveWorksheet's tab 0 rule to exceptions that escape
				// it: GVF input exceptions show success, and any other exception shows the error
				// icon and its message.
				try
				{
					HandleSolveWorksheet();
				}
				catch( Exception exception )
				{
					if( tabControlExtWorksheet.SelectedIndex == 0 )
					{
						switch( exception.GetType().Name ) 
						{
                            case "InvalidDownstreamDepthException":
                            case "InvalidUpstreamDepthException":
                            case "InvalidLengthException":
                            case "InvalidNumberOfStepsException":
                                statusBarAdvPanelWorksheet.Image = ( (System.Drawing.Icon)GraphicResourceManager.Current[ "success" ] ).ToBitmap();
                                statusBarAdvPanelWorksheet.Text = "Calculation Successful.";							
								break;
							default:
								statusBarAdvPanelWorksheet.Image = ( (System.Drawing.Icon)GraphicResourceManager.Current[ "error" ] ).ToBitmap();
								statusBarAdvPanelWorksheet.Text = exception.Message;
								break;
						}
					}
					else
					{
						statusBarAdvPanelWorksheet.Image = ( (System.Drawing.Icon)GraphicResourceManager.Current[ "error" ] ).ToBitmap();
						statusBarAdvPanelWorksheet.Text = exception.Message;
					}
				}

				// Refreshes the controls even when the solve failed. It then notifies through the
				// event channel that the current element was modified, passing all element IDs
				// from the manager and an empty HmIDCollection.
				RefreshBoundControls( null, null );

				IrregularElementEditorModel.EventChannel.NotifyElementsModified( 
					currentEle.Id, 
					IrregularElementEditorModel.ElementManager.ElementIDs(), 
					new HmIDCollection(), 
					IrregularElementEditorModel.FlowMasterProject );
			}
		}

		/// <summary>
		/// Opens the weighted roughness dialog for the element's open or closed state. On OK it
		/// solves, stores the closed- and open-channel methods chosen in the dialog, and refreshes
		/// the controls; Cancel changes nothing.
		/// </summary>
		private void OpenIrregularSectionOptions()
		{
			WeightedRoughnessMethodDialog roughnessMethodDialog = new WeightedRoughnessMethodDialog( IrregularElementEditorModel, IrregularElementEditorModel.CurrentElement.IsOpenChannel, FormModel );

			if( roughnessMethodDialog.ShowDialog( this ) == DialogResult.OK )
			{
				HandleSolveWorksheet();
				this.IrregularElementEditorModel.SelectClosedChannelWeightedRoughnessMethod( roughnessMethodDialog.GetClosedChannelMethodSelected() );
				this.IrregularElementEditorModel.SelectOpenChannelWeightedRoughnessMethod( roughnessMethodDialog.GetOpenChannelMethodSelected() );
				RefreshBoundControls( null, null );
			}
		}

		/// <summary>
		/// Text and tooltip both come from the localized key "options", and the image from the
		/// options icon converted to a bitmap. LazyInitializeVisually runs last so it sees the
		/// values just set.
		/// </summary>
		private void InitializeOptionsButton( CustomToolBarButton acustomToolBarButton )
		{
            acustomToolBarButton.ButtonText = TextManager.Current[ "options", new string[0] ];
			acustomToolBarButton.ButtonImage = ( (System.Drawing.Icon)GraphicResourceManager.Current[ "options" ] ).ToBitmap();
            acustomToolBarButton.ToolTipText = TextManager.Current[ "options", new string[0] ];
			acustomToolBarButton.LazyInitializeVisually();
		}

		/// <summary>
		/// Same pattern with key fmEditSection, except the button text gets a leading space while
		/// the tooltip does not.
		/// </summary>
		private void InitializeEditButton( CustomToolBarButton acustomToolBarButton )
		{
            acustomToolBarButton.ButtonText = " " + TextManager.Current[ "fmEditSection", new string[0] ];
			acustomToolBarButton.ButtonImage = ( (System.Drawing.Icon)GraphicResourceManager.Current[ "edit" ] ).ToBitmap();
            acustomToolBarButton.ToolTipText = TextManager.Current[ "fmEditSection", new string[0] ];
			acustomToolBarButton.LazyInitializeVisually();
		}

		#endregion Private Methods

		#region Private Properties

		/// <summary>
		/// Casts FormModel on every access, so it follows whatever form model the base currently
		/// holds and throws if that is not an IrregularWorksheetEditorFormModel.
		/// </summary>
		IrregularWorksheetEditorFormModel IrregularWorksheetFormModel
		{
			get{ return (IrregularWorksheetEditorFormModel)FormModel; }
		}

		/// <summary>
		/// Editor model used throughout the form, taken from the form model on each access rather
		/// than cached.
		/// </summary>
		IrregularElementEditorModel IrregularElementEditorModel
		{
			get{ return IrregularWorksheetFormModel.IrregularElementEditorModel; }
		}
		
		/// <summary>
		/// GVF block for CopyWorksheetData: four input lines, a blank line, then eight result
		/// lines, each as label, value and unit. It has no trailing line break; CopyWorksheetData
		/// adds the separators around it.
		/// </summary>
		string GVFClipboardData
		{
			get 
			{
				string colDnDp = fdcDownstreamDepth.FieldDefinition.FormLabel + " " + fdcDownstreamDepth.FieldDefinition.Value 

					+ " " + this.GetFieldDefinitionDisplayUnit( fdcDownstreamDepth.FieldDefinition );
				string colUpDp = fdcUpstreamDepth.FieldDefinition.FormLabel + " " + fdcUpstreamDepth.FieldDefinition.Value 

					+ " " + this.GetFieldDefinitionDisplayUnit( fdcUpstreamDepth.FieldDefinition );
				string colLen  = fdcLength.FieldDefinition.FormLabel + " " + fdcLength.FieldDefinition.Value 

					+ " " + this.GetFieldDefinitionDisplayUnit( fdcLength.FieldDefinition );
				string colNmSt = fdcNumberOfSteps.FieldDefinition.FormLabel + " " + fdcNumberOfSteps.FieldDefinition.Value 

					+ " " + this.GetFieldDefinitionDisplayUnit( fdcNumberOfSteps.FieldDefinition );
				string colPrDs = fdcProfileDescription.FieldDefinition.FormLabel + " " + fdcProfileDescription.FieldDefinition.Value 

					+ " " + this.GetFieldDefinitionDisplayUnit( fdcProfileDescription.FieldDefinition );
				string colPrHL = fdcProfileHeadloss.FieldDefinition.FormLabel + " " + fdcProfileHeadloss.FieldDefinition.Value 

					+ " " + this.GetFieldDefinitionDisplayUnit( fdcProfileHeadloss.FieldDefinition );
				string colDnVl = fdcDownstreamVelocity.FieldDefinition.FormLabel + " " + fdcDownstreamVelocity.FieldDefinition.Value 

					+ " " + this.GetFieldDefinitionDisplayUnit( fdcDownstreamVelocity.FieldDefinition );
				string colUpVl = fdcUpstreamVelocity.FieldDefinition.FormLabel + " " + fdcUpstreamVelocity.FieldDefinition.Value 

					+ " " + this.GetFieldDefinitionDisplayUnit( fdcUpstreamVelocity.FieldDefinition );
				string colNmDp = fdcGVFNormalDepth.FieldDefinition.FormLabel + " " + fdcGVFNormalDepth.FieldDefinition.Value 

					+ " " + this.GetFieldDefinitionDisplayUnit( fdcGVFNormalDepth.FieldDefinition );
				string colCrDp = fdcGVFCriticalDepth.FieldDefinition.FormLabel + " " + fdcGVFCriticalDepth.FieldDefinition.Value 

					+ " " + this.GetFieldDefinitionDisplayUnit( fdcGVFCriticalDepth.FieldDefinition );
				string colChSl = fdcGVFChannelSlope.FieldDefinition.FormLabel + " " + fdcGVFChannelSlope.FieldDefinition.Value 

					+ " " + this.GetFieldDefinitionDisplayUnit( fdcGVFChannelSlope.FieldDefinition );
				string colCrSl = fdcGVFCriticalSlope.FieldDefinition.FormLabel + " " + fdcGVFCriticalSlope.FieldDefinition.Value 

					+ " " + this.GetFieldDefinitionDisplayUnit( fdcGVFCriticalSlope.FieldDefinition );

				return colDnDp + NewLine +
					colUpDp + NewLine +
					colLen + NewLine +
					colNmSt + NewLine + 
					NewLine + 
					colPrDs + NewLine +
					colPrHL + NewLine +
					colDnVl + NewLine +
					colUpVl + NewLine +
					colNmDp + NewLine +
					colCrDp + NewLine +
					colChSl + NewLine +
					colCrSl;
			}
		}
		#endregion //Private Properties

		#region Designer Code
		/// <summary>
		/// Designer layout: the tab control holds Uniform Flow, Gradually Varied Flow and Messages
		/// in that order. On the first two tabs the left panel (panel2, panel3) holds inputs with
		/// HighReadOnlyColor set, the right panel (panel1, panel4) holds results with TabStop off,
		/// and the Edit and Options buttons sit along the bottom. Field definitions start null here
		/// and are filled by InitializeBindings; the tab change handler and the Edit button's Click
		/// are hooked here too.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.fdcVelocityHead = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcWettedPerimeter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcFrictionFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcReynoldsNumber = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcTopWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcCriticalDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcCriticalSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSpecificEnergy = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcFroudeNumber = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcFlowType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panel2 = new System.Windows.Forms.Panel();
			this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcKinematicViscosity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcRoughness = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcElevationRange = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panel4 = new System.Windows.Forms.Panel();
			this.fdcGVFCriticalSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGVFChannelSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcProfileDescription = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcUpstreamVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcProfileHeadloss = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGVFCriticalDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGVFNormalDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDownstreamVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panel3 = new System.Windows.Forms.Panel();
			this.fdcLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcNumberOfSteps = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcUpstreamDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcDownstreamDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
			this.tabPageExtUF = new System.Windows.Forms.TabPage();
			this.customToolBarButtonOptions = new Syrofen.FlowMaster.Forms.Components.CustomToolBarButton();
			this.customToolBarButtonEdit = new Syrofen.FlowMaster.Forms.Components.CustomToolBarButton();
			this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
			this.fdcFrictionMethod = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabPageExtGVF = new System.Windows.Forms.TabPage();
			this.customToolBarButtonGVFOptions = new Syrofen.FlowMaster.Forms.Components.CustomToolBarButton();
			this.customToolBarButtonGVFEdit = new Syrofen.FlowMaster.Forms.Components.CustomToolBarButton();
			this.solveGVFButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
			this.fdcGVFBackwater = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabPageExtMessages = new System.Windows.Forms.TabPage();
			this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
			this.fdcHydraulicRadius = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel3.SuspendLayout();
			this.tabControlExtWorksheet.SuspendLayout();
			this.tabPageExtUF.SuspendLayout();
			this.tabPageExtGVF.SuspendLayout();
			this.tabPageExtMessages.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBarAdvWorksheet
			// 
			this.statusBarAdvWorksheet.DockPadding.All = 3;
			this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 466);
			this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
			this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
			this.statusBarAdvWorksheet.Size = new System.Drawing.Size(666, 22);
			// 
			// statusBarAdvPanelWorksheet
			// 
			this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.fdcHydraulicRadius);
			this.panel1.Controls.Add(this.fdcVelocityHead);
			this.panel1.Controls.Add(this.fdcVelocity);
			this.panel1.Controls.Add(this.fdcWettedPerimeter);
			this.panel1.Controls.Add(this.fdcFlowArea);
			this.panel1.Controls.Add(this.fdcFrictionFactor);
			this.panel1.Controls.Add(this.fdcReynoldsNumber);
			this.panel1.Controls.Add(this.fdcTopWidth);
			this.panel1.Controls.Add(this.fdcDepth);
			this.panel1.Controls.Add(this.fdcCriticalDepth);
			this.panel1.Controls.Add(this.fdcCriticalSlope);
			this.panel1.Controls.Add(this.fdcSpecificEnergy);
			this.panel1.Controls.Add(this.fdcFroudeNumber);
			this.panel1.Controls.Add(this.fdcFlowType);
			this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panel1.Location = new System.Drawing.Point(328, 43);
			this.panel1.Name = "panel1";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
			this.panel1.Size = new System.Drawing.Size(328, 352);
			this.panel1.TabIndex = 5;
			// 
			// fdcVelocityHead
			// 
			this.fdcVelocityHead.FieldDefinition  = null;
			this.fdcVelocityHead.FieldDefinitionName  = null;
			this.fdcVelocityHead.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcVelocityHead.HighReadOnlyColor  = false;
			this.fdcVelocityHead.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcVelocityHead.Location  = new System.Drawing.Point(8, 200);
			this.fdcVelocityHead.Name  = "fdcVelocityHead";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocityHead, false);
			this.fdcVelocityHead.Size  = new System.Drawing.Size(344, 22);
			this.fdcVelocityHead.StandardCheckBox  = false;
			this.fdcVelocityHead.TabIndex  = 7;
			this.fdcVelocityHead.TabStop  = false;
			this.fdcVelocityHead.UnitsContextMenu = true;
			// 
			// fdcVelocity
			// 
			this.fdcVelocity.FieldDefinition  = null;
			this.fdcVelocity.FieldDefinitionName  = null;
			this.fdcVelocity.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcVelocity.HighReadOnlyColor  = false;
			this.fdcVelocity.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcVelocity.Location  = new System.Drawing.Point(8, 176);
			this.fdcVelocity.Name  = "fdcVelocity";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocity, false);
			this.fdcVelocity.Size  = new System.Drawing.Size(344, 22);
			this.fdcVelocity.StandardCheckBox  = false;
			this.fdcVelocity.TabIndex  = 6;
			this.fdcVelocity.TabStop  = false;
			this.fdcVelocity.UnitsContextMenu = true;
			// 
			// fdcWettedPerimeter
			// 
			this.fdcWettedPerimeter.FieldDefinition  = null;
			this.fdcWettedPerimeter.FieldDefinitionName  = null;
			this.fdcWettedPerimeter.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcWettedPerimeter.HighReadOnlyColor  = false;
			this.fdcWettedPerimeter.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcWettedPerimeter.Location  = new System.Drawing.Point(8, 32);
			this.fdcWettedPerimeter.Name  = "fdcWettedPerimeter";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcWettedPerimeter, false);
			this.fdcWettedPerimeter.Size  = new System.Drawing.Size(344, 22);
			this.fdcWettedPerimeter.StandardCheckBox  = false;
			this.fdcWettedPerimeter.TabIndex  = 1;
			this.fdcWettedPerimeter.TabStop  = false;
			this.fdcWettedPerimeter.UnitsContextMenu = true;
			// 
			// fdcFlowArea
			// 
			this.fdcFlowArea.FieldDefinition  = null;
			this.fdcFlowArea.FieldDefinitionName  = null;
			this.fdcFlowArea.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcFlowArea.HighReadOnlyColor  = false;
			this.fdcFlowArea.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcFlowArea.Location  = new System.Drawing.Point(8, 8);
			this.fdcFlowArea.Name  = "fdcFlowArea";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowArea, false);
			this.fdcFlowArea.Size  = new System.Drawing.Size(344, 22);
			this.fdcFlowArea.StandardCheckBox  = false;
			this.fdcFlowArea.TabIndex  = 0;
			this.fdcFlowArea.TabStop  = false;
			this.fdcFlowArea.UnitsContextMenu = true;
			// 
			// fdcFrictionFactor
			// 
			this.fdcFrictionFactor.FieldDefinition  = null;
			this.fdcFrictionFactor.FieldDefinitionName  = null;
			this.fdcFrictionFactor.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcFrictionFactor.HighReadOnlyColor  = false;
			this.fdcFrictionFactor.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcFrictionFactor.Location  = new System.Drawing.Point(8, 296);
			this.fdcFrictionFactor.Name  = "fdcFrictionFactor";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcFrictionFactor, false);
			this.fdcFrictionFactor.Size  = new System.Drawing.Size(344, 22);
			this.fdcFrictionFactor.StandardCheckBox  = false;
			this.fdcFrictionFactor.TabIndex  = 11;
			this.fdcFrictionFactor.TabStop  = false;
			this.fdcFrictionFactor.UnitsContextMenu = true;
			// 
			// fdcReynoldsNumber
			// 
			this.fdcReynoldsNumber.FieldDefinition  = null;
			this.fdcReynoldsNumber.FieldDefinitionName  = null;
			this.fdcReynoldsNumber.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcReynoldsNumber.HighReadOnlyColor  = false;
			this.fdcReynoldsNumber.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcReynoldsNumber.Location  = new System.Drawing.Point(8, 320);
			this.fdcReynoldsNumber.Name  = "fdcReynoldsNumber";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcReynoldsNumber, false);
			this.fdcReynoldsNumber.Size  = new System.Drawing.Size(344, 22);
			this.fdcReynoldsNumber.StandardCheckBox  = false;
			this.fdcReynoldsNumber.TabIndex  = 12;
			this.fdcReynoldsNumber.TabStop  = false;
			this.fdcReynoldsNumber.UnitsContextMenu = true;
			// 
			// fdcTopWidth
			// 
			this.fdcTopWidth.FieldDefinition  = null;
			this.fdcTopWidth.FieldDefinitionName  = null;
			this.fdcTopWidth.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcTopWidth.HighReadOnlyColor  = false;
			this.fdcTopWidth.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcTopWidth.Location  = new System.Drawing.Point(8, 80);
			this.fdcTopWidth.Name  = "fdcTopWidth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcTopWidth, false);
			this.fdcTopWidth.Size  = new System.Drawing.Size(344, 22);
			this.fdcTopWidth.StandardCheckBox  = false;
			this.fdcTopWidth.TabIndex  = 2;
			this.fdcTopWidth.TabStop  = false;
			this.fdcTopWidth.UnitsContextMenu = true;
			// 
			// fdcDepth
			// 
			this.fdcDepth.FieldDefinition  = null;
			this.fdcDepth.FieldDefinitionName  = null;
			this.fdcDepth.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcDepth.HighReadOnlyColor  = false;
			this.fdcDepth.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcDepth.Location  = new System.Drawing.Point(8, 104);
			this.fdcDepth.Name  = "fdcDepth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcDepth, false);
			this.fdcDepth.Size  = new System.Drawing.Size(344, 22);
			this.fdcDepth.StandardCheckBox  = false;
			this.fdcDepth.TabIndex  = 3;
			this.fdcDepth.TabStop  = false;
			this.fdcDepth.UnitsContextMenu = true;
			// 
			// fdcCriticalDepth
			// 
			this.fdcCriticalDepth.FieldDefinition  = null;
			this.fdcCriticalDepth.FieldDefinitionName  = null;
			this.fdcCriticalDepth.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcCriticalDepth.HighReadOnlyColor  = false;
			this.fdcCriticalDepth.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcCriticalDepth.Location  = new System.Drawing.Point(8, 128);
			this.fdcCriticalDepth.Name  = "fdcCriticalDepth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcCriticalDepth, false);
			this.fdcCriticalDepth.Size  = new System.Drawing.Size(344, 22);
			this.fdcCriticalDepth.StandardCheckBox  = false;
			this.fdcCriticalDepth.TabIndex  = 4;
			this.fdcCriticalDepth.TabStop  = false;
			this.fdcCriticalDepth.UnitsContextMenu = true;
			// 
			// fdcCriticalSlope
			// 
			this.fdcCriticalSlope.FieldDefinition  = null;
			this.fdcCriticalSlope.FieldDefinitionName  = null;
			this.fdcCriticalSlope.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcCriticalSlope.HighReadOnlyColor  = false;
			this.fdcCriticalSlope.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcCriticalSlope.Location  = new System.Drawing.Point(8, 152);
			this.fdcCriticalSlope.Name  = "fdcCriticalSlope";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcCriticalSlope, false);
			this.fdcCriticalSlope.Size  = new System.Drawing.Size(344, 22);
			this.fdcCriticalSlope.StandardCheckBox  = false;
			this.fdcCriticalSlope.TabIndex  = 5;
			this.fdcCriticalSlope.TabStop  = false;
			this.fdcCriticalSlope.UnitsContextMenu = true;
			// 
			// fdcSpecificEnergy
			// 
			this.fdcSpecificEnergy.FieldDefinition  = null;
			this.fdcSpecificEnergy.FieldDefinitionName  = null;
			this.fdcSpecificEnergy.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcSpecificEnergy.HighReadOnlyColor  = false;
			this.fdcSpecificEnergy.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcSpecificEnergy.Location  = new System.Drawing.Point(8, 224);
			this.fdcSpecificEnergy.Name  = "fdcSpecificEnergy";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcSpecificEnergy, false);
			this.fdcSpecificEnergy.Size  = new System.Drawing.Size(344, 22);
			this.fdcSpecificEnergy.StandardCheckBox  = false;
			this.fdcSpecificEnergy.TabIndex  = 8;
			this.fdcSpecificEnergy.TabStop  = false;
			this.fdcSpecificEnergy.UnitsContextMenu = true;
			// 
			// fdcFroudeNumber
			// 
			this.fdcFroudeNumber.FieldDefinition  = null;
			this.fdcFroudeNumber.FieldDefinitionName  = null;
			this.fdcFroudeNumber.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcFroudeNumber.HighReadOnlyColor  = false;
			this.fdcFroudeNumber.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcFroudeNumber.Location  = new System.Drawing.Point(8, 248);
			this.fdcFroudeNumber.Name  = "fdcFroudeNumber";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcFroudeNumber, false);
			this.fdcFroudeNumber.Size  = new System.Drawing.Size(344, 22);
			this.fdcFroudeNumber.StandardCheckBox  = false;
			this.fdcFroudeNumber.TabIndex  = 9;
			this.fdcFroudeNumber.TabStop  = false;
			this.fdcFroudeNumber.UnitsContextMenu = true;
			// 
			// fdcFlowType
			// 
			this.fdcFlowType.FieldDefinition  = null;
			this.fdcFlowType.FieldDefinitionName  = null;
			this.fdcFlowType.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcFlowType.HighReadOnlyColor  = false;
			this.fdcFlowType.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcFlowType.Location  = new System.Drawing.Point(8, 272);
			this.fdcFlowType.Name  = "fdcFlowType";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowType, false);
			this.fdcFlowType.Size  = new System.Drawing.Size(344, 22);
			this.fdcFlowType.StandardCheckBox  = false;
			this.fdcFlowType.TabIndex  = 10;
			this.fdcFlowType.TabStop  = false;
			this.fdcFlowType.UnitsContextMenu = true;
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel2.Controls.Add(this.fdcDischarge);
			this.panel2.Controls.Add(this.fdcKinematicViscosity);
			this.panel2.Controls.Add(this.fdcRoughness);
			this.panel2.Controls.Add(this.fdcSlope);
			this.panel2.Controls.Add(this.fdcElevation);
			this.panel2.Controls.Add(this.fdcElevationRange);
			this.panel2.Font = new System.Drawing.Font("Arial", 8.25F);
			this.panel2.Location = new System.Drawing.Point(0, 43);
			this.panel2.Name = "panel2";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
			this.panel2.Size = new System.Drawing.Size(328, 352);
			this.panel2.TabIndex = 4;
			// 
			// fdcDischarge
			// 
			this.fdcDischarge.FieldDefinition  = null;
			this.fdcDischarge.FieldDefinitionName  = null;
			this.fdcDischarge.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcDischarge.HighReadOnlyColor  = true;
			this.fdcDischarge.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcDischarge.Location  = new System.Drawing.Point(8, 104);
			this.fdcDischarge.Name  = "fdcDischarge";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischarge, false);
			this.fdcDischarge.Size  = new System.Drawing.Size(344, 22);
			this.fdcDischarge.StandardCheckBox  = false;
			this.fdcDischarge.TabIndex  = 4;
			this.fdcDischarge.UnitsContextMenu = true;
			// 
			// fdcKinematicViscosity
			// 
			this.fdcKinematicViscosity.FieldDefinition  = null;
			this.fdcKinematicViscosity.FieldDefinitionName  = null;
			this.fdcKinematicViscosity.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcKinematicViscosity.HighReadOnlyColor  = true;
			this.fdcKinematicViscosity.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcKinematicViscosity.Location  = new System.Drawing.Point(8, 128);
			this.fdcKinematicViscosity.Name  = "fdcKinematicViscosity";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcKinematicViscosity, false);
			this.fdcKinematicViscosity.Size  = new System.Drawing.Size(344, 22);
			this.fdcKinematicViscosity.StandardCheckBox  = false;
			this.fdcKinematicViscosity.TabIndex  = 5;
			this.fdcKinematicViscosity.UnitsContextMenu = true;
			// 
			// fdcRoughness
			// 
			this.fdcRoughness.AllowDrop  = true;
			this.fdcRoughness.FieldDefinition  = null;
			this.fdcRoughness.FieldDefinitionName  = null;
			this.fdcRoughness.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcRoughness.HighReadOnlyColor  = true;
			this.fdcRoughness.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcRoughness.Location  = new System.Drawing.Point(8, 8);
			this.fdcRoughness.Name  = "fdcRoughness";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcRoughness, false);
			this.fdcRoughness.Size  = new System.Drawing.Size(344, 22);
			this.fdcRoughness.StandardCheckBox  = false;
			this.fdcRoughness.TabIndex  = 0;
			this.fdcRoughness.UnitsContextMenu = true;
			// 
			// fdcSlope
			// 
			this.fdcSlope.FieldDefinition  = null;
			this.fdcSlope.FieldDefinitionName  = null;
			this.fdcSlope.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcSlope.HighReadOnlyColor  = true;
			this.fdcSlope.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcSlope.Location  = new System.Drawing.Point(8, 32);
			this.fdcSlope.Name  = "fdcSlope";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcSlope, false);
			this.fdcSlope.Size  = new System.Drawing.Size(344, 22);
			this.fdcSlope.StandardCheckBox  = false;
			this.fdcSlope.TabIndex  = 1;
			this.fdcSlope.UnitsContextMenu = true;
			// 
			// fdcElevation
			// 
			this.fdcElevation.FieldDefinition  = null;
			this.fdcElevation.FieldDefinitionName  = null;
			this.fdcElevation.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcElevation.HighReadOnlyColor  = true;
			this.fdcElevation.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcElevation.Location  = new System.Drawing.Point(8, 56);
			this.fdcElevation.Name  = "fdcElevation";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcElevation, false);
			this.fdcElevation.Size  = new System.Drawing.Size(344, 22);
			this.fdcElevation.StandardCheckBox  = false;
			this.fdcElevation.TabIndex  = 2;
			this.fdcElevation.UnitsContextMenu = true;
			// 
			// fdcElevationRange
			// 
			this.fdcElevationRange.FieldDefinition  = null;
			this.fdcElevationRange.FieldDefinitionName  = null;
			this.fdcElevationRange.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcElevationRange.HighReadOnlyColor  = true;
			this.fdcElevationRange.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcElevationRange.Location  = new System.Drawing.Point(8, 80);
			this.fdcElevationRange.Name  = "fdcElevationRange";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcElevationRange, false);
			this.fdcElevationRange.Size  = new System.Drawing.Size(344, 22);
			this.fdcElevationRange.StandardCheckBox  = false;
			this.fdcElevationRange.TabIndex  = 3;
			this.fdcElevationRange.UnitsContextMenu = true;
			// 
			// panel4
			// 
			this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel4.Controls.Add(this.fdcGVFCriticalSlope);
			this.panel4.Controls.Add(this.fdcGVFChannelSlope);
			this.panel4.Controls.Add(this.fdcProfileDescription);
			this.panel4.Controls.Add(this.fdcUpstreamVelocity);
			this.panel4.Controls.Add(this.fdcProfileHeadloss);
			this.panel4.Controls.Add(this.fdcGVFCriticalDepth);
			this.panel4.Controls.Add(this.fdcGVFNormalDepth);
			this.panel4.Controls.Add(this.fdcDownstreamVelocity);
			this.panel4.Location = new System.Drawing.Point(328, 42);
			this.panel4.Name = "panel4";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel4, false);
			this.panel4.Size = new System.Drawing.Size(328, 352);
			this.panel4.TabIndex = 5;
			// 
			// fdcGVFCriticalSlope
			// 
			this.fdcGVFCriticalSlope.FieldDefinition  = null;
			this.fdcGVFCriticalSlope.FieldDefinitionName  = null;
			this.fdcGVFCriticalSlope.HighReadOnlyColor  = false;
			this.fdcGVFCriticalSlope.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcGVFCriticalSlope.Location  = new System.Drawing.Point(8, 176);
			this.fdcGVFCriticalSlope.Name  = "fdcGVFCriticalSlope";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFCriticalSlope, false);
			this.fdcGVFCriticalSlope.Size  = new System.Drawing.Size(344, 22);
			this.fdcGVFCriticalSlope.StandardCheckBox  = false;
			this.fdcGVFCriticalSlope.TabIndex  = 9;
			this.fdcGVFCriticalSlope.TabStop  = false;
			this.fdcGVFCriticalSlope.UnitsContextMenu = true;
			// 
			// fdcGVFChannelSlope
			// 
			this.fdcGVFChannelSlope.FieldDefinition  = null;
			this.fdcGVFChannelSlope.FieldDefinitionName  = null;
			this.fdcGVFChannelSlope.HighReadOnlyColor  = false;
			this.fdcGVFChannelSlope.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcGVFChannelSlope.Location  = new System.Drawing.Point(8, 152);
			this.fdcGVFChannelSlope.Name  = "fdcGVFChannelSlope";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFChannelSlope, false);
			this.fdcGVFChannelSlope.Size  = new System.Drawing.Size(344, 22);
			this.fdcGVFChannelSlope.StandardCheckBox  = false;
			this.fdcGVFChannelSlope.TabIndex  = 8;
			this.fdcGVFChannelSlope.TabStop  = false;
			this.fdcGVFChannelSlope.UnitsContextMenu = true;
			// 
			// fdcProfileDescription
			// 
			this.fdcProfileDescription.FieldDefinition  = null;
			this.fdcProfileDescription.FieldDefinitionName  = null;
			this.fdcProfileDescription.HighReadOnlyColor  = false;
			this.fdcProfileDescription.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcProfileDescription.Location  = new System.Drawing.Point(8, 8);
			this.fdcProfileDescription.Name  = "fdcProfileDescription";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcProfileDescription, false);
			this.fdcProfileDescription.Size  = new System.Drawing.Size(344, 22);
			this.fdcProfileDescription.StandardCheckBox  = false;
			this.fdcProfileDescription.TabIndex  = 0;
			this.fdcProfileDescription.TabStop  = false;
			this.fdcProfileDescription.UnitsContextMenu = true;
			// 
			// fdcUpstreamVelocity
			// 
			this.fdcUpstreamVelocity.FieldDefinition  = null;
			this.fdcUpstreamVelocity.FieldDefinitionName  = null;
			this.fdcUpstreamVelocity.HighReadOnlyColor  = false;
			this.fdcUpstreamVelocity.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcUpstreamVelocity.Location  = new System.Drawing.Point(8, 80);
			this.fdcUpstreamVelocity.Name  = "fdcUpstreamVelocity";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcUpstreamVelocity, false);
			this.fdcUpstreamVelocity.Size  = new System.Drawing.Size(344, 22);
			this.fdcUpstreamVelocity.StandardCheckBox  = false;
			this.fdcUpstreamVelocity.TabIndex  = 5;
			this.fdcUpstreamVelocity.TabStop  = false;
			this.fdcUpstreamVelocity.UnitsContextMenu = true;
			// 
			// fdcProfileHeadloss
			// 
			this.fdcProfileHeadloss.FieldDefinition  = null;
			this.fdcProfileHeadloss.FieldDefinitionName  = null;
			this.fdcProfileHeadloss.HighReadOnlyColor  = false;
			this.fdcProfileHeadloss.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcProfileHeadloss.Location  = new System.Drawing.Point(8, 32);
			this.fdcProfileHeadloss.Name  = "fdcProfileHeadloss";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcProfileHeadloss, false);
			this.fdcProfileHeadloss.Size  = new System.Drawing.Size(344, 22);
			this.fdcProfileHeadloss.StandardCheckBox  = false;
			this.fdcProfileHeadloss.TabIndex  = 1;
			this.fdcProfileHeadloss.TabStop  = false;
			this.fdcProfileHeadloss.UnitsContextMenu = true;
			// 
			// fdcGVFCriticalDepth
			// 
			this.fdcGVFCriticalDepth.FieldDefinition  = null;
			this.fdcGVFCriticalDepth.FieldDefinitionName  = null;
			this.fdcGVFCriticalDepth.HighReadOnlyColor  = false;
			this.fdcGVFCriticalDepth.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcGVFCriticalDepth.Location  = new System.Drawing.Point(8, 128);
			this.fdcGVFCriticalDepth.Name  = "fdcGVFCriticalDepth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFCriticalDepth, false);
			this.fdcGVFCriticalDepth.Size  = new System.Drawing.Size(344, 22);
			this.fdcGVFCriticalDepth.StandardCheckBox  = false;
			this.fdcGVFCriticalDepth.TabIndex  = 7;
			this.fdcGVFCriticalDepth.TabStop  = false;
			this.fdcGVFCriticalDepth.UnitsContextMenu = true;
			// 
			// fdcGVFNormalDepth
			// 
			this.fdcGVFNormalDepth.FieldDefinition  = null;
			this.fdcGVFNormalDepth.FieldDefinitionName  = null;
			this.fdcGVFNormalDepth.HighReadOnlyColor  = false;
			this.fdcGVFNormalDepth.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcGVFNormalDepth.Location  = new System.Drawing.Point(8, 104);
			this.fdcGVFNormalDepth.Name  = "fdcGVFNormalDepth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFNormalDepth, false);
			this.fdcGVFNormalDepth.Size  = new System.Drawing.Size(344, 22);
			this.fdcGVFNormalDepth.StandardCheckBox  = false;
			this.fdcGVFNormalDepth.TabIndex  = 6;
			this.fdcGVFNormalDepth.TabStop  = false;
			this.fdcGVFNormalDepth.UnitsContextMenu = true;
			// 
			// fdcDownstreamVelocity
			// 
			this.fdcDownstreamVelocity.FieldDefinition  = null;
			this.fdcDownstreamVelocity.FieldDefinitionName  = null;
			this.fdcDownstreamVelocity.HighReadOnlyColor  = false;
			this.fdcDownstreamVelocity.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcDownstreamVelocity.Location  = new System.Drawing.Point(8, 56);
			this.fdcDownstreamVelocity.Name  = "fdcDownstreamVelocity";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcDownstreamVelocity, false);
			this.fdcDownstreamVelocity.Size  = new System.Drawing.Size(344, 22);
			this.fdcDownstreamVelocity.StandardCheckBox  = false;
			this.fdcDownstreamVelocity.TabIndex  = 4;
			this.fdcDownstreamVelocity.TabStop  = false;
			this.fdcDownstreamVelocity.UnitsContextMenu = true;
			// 
			// panel3
			// 
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel3.Controls.Add(this.fdcLength);
			this.panel3.Controls.Add(this.fdcNumberOfSteps);
			this.panel3.Controls.Add(this.fdcUpstreamDepth);
			this.panel3.Controls.Add(this.fdcDownstreamDepth);
			this.panel3.Location = new System.Drawing.Point(0, 42);
			this.panel3.Name = "panel3";
			this.helpProviderSyrofenForm.SetShowHelp(this.panel3, false);
			this.panel3.Size = new System.Drawing.Size(328, 352);
			this.panel3.TabIndex = 4;
			// 
			// fdcLength
			// 
			this.fdcLength.FieldDefinition  = null;
			this.fdcLength.FieldDefinitionName  = null;
			this.fdcLength.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcLength.HighReadOnlyColor  = true;
			this.fdcLength.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcLength.Location  = new System.Drawing.Point(8, 56);
			this.fdcLength.Name  = "fdcLength";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcLength, false);
			this.fdcLength.Size  = new System.Drawing.Size(344, 22);
			this.fdcLength.StandardCheckBox  = false;
			this.fdcLength.TabIndex  = 2;
			this.fdcLength.UnitsContextMenu = true;
			// 
			// fdcNumberOfSteps
			// 
			this.fdcNumberOfSteps.FieldDefinition  = null;
			this.fdcNumberOfSteps.FieldDefinitionName  = null;
			this.fdcNumberOfSteps.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcNumberOfSteps.HighReadOnlyColor  = true;
			this.fdcNumberOfSteps.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcNumberOfSteps.Location  = new System.Drawing.Point(8, 80);
			this.fdcNumberOfSteps.Name  = "fdcNumberOfSteps";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcNumberOfSteps, false);
			this.fdcNumberOfSteps.Size  = new System.Drawing.Size(344, 22);
			this.fdcNumberOfSteps.StandardCheckBox  = false;
			this.fdcNumberOfSteps.TabIndex  = 3;
			this.fdcNumberOfSteps.UnitsContextMenu = true;
			// 
			// fdcUpstreamDepth
			// 
			this.fdcUpstreamDepth.FieldDefinition  = null;
			this.fdcUpstreamDepth.FieldDefinitionName  = null;
			this.fdcUpstreamDepth.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcUpstreamDepth.HighReadOnlyColor  = true;
			this.fdcUpstreamDepth.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcUpstreamDepth.Location  = new System.Drawing.Point(8, 32);
			this.fdcUpstreamDepth.Name  = "fdcUpstreamDepth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcUpstreamDepth, false);
			this.fdcUpstreamDepth.Size  = new System.Drawing.Size(344, 22);
			this.fdcUpstreamDepth.StandardCheckBox  = false;
			this.fdcUpstreamDepth.TabIndex  = 1;
			this.fdcUpstreamDepth.UnitsContextMenu = true;
			// 
			// fdcDownstreamDepth
			// 
			this.fdcDownstreamDepth.FieldDefinition  = null;
			this.fdcDownstreamDepth.FieldDefinitionName  = null;
			this.fdcDownstreamDepth.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcDownstreamDepth.HighReadOnlyColor  = true;
			this.fdcDownstreamDepth.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcDownstreamDepth.Location  = new System.Drawing.Point(8, 8);
			this.fdcDownstreamDepth.Name  = "fdcDownstreamDepth";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcDownstreamDepth, false);
			this.fdcDownstreamDepth.Size  = new System.Drawing.Size(344, 22);
			this.fdcDownstreamDepth.StandardCheckBox  = false;
			this.fdcDownstreamDepth.TabIndex  = 0;
			this.fdcDownstreamDepth.UnitsContextMenu = true;
			// 
			// tabControlExtWorksheet
			// 
			this.tabControlExtWorksheet.Controls.Add(this.tabPageExtUF);
			this.tabControlExtWorksheet.Controls.Add(this.tabPageExtGVF);
			this.tabControlExtWorksheet.Controls.Add(this.tabPageExtMessages);
			this.tabControlExtWorksheet.HotTrack = true;
			this.tabControlExtWorksheet.Location = new System.Drawing.Point(0, 8);
			this.tabControlExtWorksheet.Name = "tabControlExtWorksheet";
			this.tabControlExtWorksheet.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtWorksheet, false);
			this.tabControlExtWorksheet.Size = new System.Drawing.Size(664, 460);
			this.tabControlExtWorksheet.TabIndex = 3;
			this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
			// 
			// tabPageExtUF
			// 
			this.tabPageExtUF.Controls.Add(this.customToolBarButtonOptions);
			this.tabPageExtUF.Controls.Add(this.customToolBarButtonEdit);
			this.tabPageExtUF.Controls.Add(this.solveButtonControl);
			this.tabPageExtUF.Controls.Add(this.fdcFrictionMethod);
			this.tabPageExtUF.Controls.Add(this.fdcSolveFor);
			this.tabPageExtUF.Controls.Add(this.panel2);
			this.tabPageExtUF.Controls.Add(this.panel1);
			this.tabPageExtUF.Location = new System.Drawing.Point(4, 23);
			this.tabPageExtUF.Name = "tabPageExtUF";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtUF, false);
			this.tabPageExtUF.Size = new System.Drawing.Size(656, 433);
			this.tabPageExtUF.TabIndex = 0;
			this.tabPageExtUF.Text = "Uniform Flow";
			// 
			// customToolBarButtonOptions
			// 
			this.customToolBarButtonOptions.ButtonImage  = null;
			this.customToolBarButtonOptions.ButtonText  = "";
			this.customToolBarButtonOptions.Location  = new System.Drawing.Point(112, 400);
			this.customToolBarButtonOptions.Name  = "customToolBarButtonOptions";
			this.customToolBarButtonOptions.Size  = new System.Drawing.Size(64, 24);
			this.customToolBarButtonOptions.TabIndex  = 8;
			this.customToolBarButtonOptions.ToolTipText  = "";
			// 
			// customToolBarButtonEdit
			// 
			this.customToolBarButtonEdit.ButtonImage  = null;
			this.customToolBarButtonEdit.ButtonText  = "";
			this.customToolBarButtonEdit.Location  = new System.Drawing.Point(16, 400);
			this.customToolBarButtonEdit.Name  = "customToolBarButtonEdit";
			this.customToolBarButtonEdit.Size  = new System.Drawing.Size(80, 24);
			this.customToolBarButtonEdit.TabIndex  = 7;
			this.customToolBarButtonEdit.ToolTipText  = "";
			this.customToolBarButtonEdit.Click += new System.EventHandler(this.customToolBarButtonEdit_Click);
			// 
			// solveButtonControl
			// 
			this.solveButtonControl.Location  = new System.Drawing.Point(256, 11);
			this.solveButtonControl.Name  = "solveButtonControl";
			this.solveButtonControl.Size  = new System.Drawing.Size(24, 22);
			this.solveButtonControl.TabIndex  = 6;
			// 
			// fdcFrictionMethod
			// 
			this.fdcFrictionMethod.FieldDefinition  = null;
			this.fdcFrictionMethod.FieldDefinitionName  = null;
			this.fdcFrictionMethod.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcFrictionMethod.HighReadOnlyColor  = true;
			this.fdcFrictionMethod.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcFrictionMethod.Location  = new System.Drawing.Point(336, 12);
			this.fdcFrictionMethod.Name  = "fdcFrictionMethod";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcFrictionMethod, false);
			this.fdcFrictionMethod.Size  = new System.Drawing.Size(304, 22);
			this.fdcFrictionMethod.StandardCheckBox  = false;
			this.fdcFrictionMethod.TabIndex  = 2;
			this.fdcFrictionMethod.UnitsContextMenu = true;
			// 
			// fdcSolveFor
			// 
			this.fdcSolveFor.FieldDefinition  = null;
			this.fdcSolveFor.FieldDefinitionName  = null;
			this.fdcSolveFor.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcSolveFor.HighReadOnlyColor  = true;
			this.fdcSolveFor.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcSolveFor.Location  = new System.Drawing.Point(8, 11);
			this.fdcSolveFor.Name  = "fdcSolveFor";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcSolveFor, false);
			this.fdcSolveFor.Size  = new System.Drawing.Size(272, 22);
			this.fdcSolveFor.StandardCheckBox  = false;
			this.fdcSolveFor.TabIndex  = 1;
			this.fdcSolveFor.UnitsContextMenu = true;
			// 
			// tabPageExtGVF
			// 
			this.tabPageExtGVF.Controls.Add(this.customToolBarButtonGVFOptions);
			this.tabPageExtGVF.Controls.Add(this.customToolBarButtonGVFEdit);
			this.tabPageExtGVF.Controls.Add(this.solveGVFButtonControl);
			this.tabPageExtGVF.Controls.Add(this.panel3);
			this.tabPageExtGVF.Controls.Add(this.panel4);
			this.tabPageExtGVF.Controls.Add(this.fdcGVFBackwater);
			this.tabPageExtGVF.Location = new System.Drawing.Point(4, 23);
			this.tabPageExtGVF.Name = "tabPageExtGVF";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtGVF, false);
			this.tabPageExtGVF.Size = new System.Drawing.Size(656, 433);
			this.tabPageExtGVF.TabIndex = 1;
			this.tabPageExtGVF.Text = "Gradually Varied Flow";
			// 
			// customToolBarButtonGVFOptions
			// 
			this.customToolBarButtonGVFOptions.ButtonImage  = null;
			this.customToolBarButtonGVFOptions.ButtonText  = "";
			this.customToolBarButtonGVFOptions.Location  = new System.Drawing.Point(112, 400);
			this.customToolBarButtonGVFOptions.Name  = "customToolBarButtonGVFOptions";
			this.customToolBarButtonGVFOptions.Size  = new System.Drawing.Size(64, 24);
			this.customToolBarButtonGVFOptions.TabIndex  = 10;
			this.customToolBarButtonGVFOptions.ToolTipText  = "";
			// 
			// customToolBarButtonGVFEdit
			// 
			this.customToolBarButtonGVFEdit.ButtonImage  = null;
			this.customToolBarButtonGVFEdit.ButtonText  = "";
			this.customToolBarButtonGVFEdit.Location  = new System.Drawing.Point(16, 400);
			this.customToolBarButtonGVFEdit.Name  = "customToolBarButtonGVFEdit";
			this.customToolBarButtonGVFEdit.Size  = new System.Drawing.Size(80, 24);
			this.customToolBarButtonGVFEdit.TabIndex  = 9;
			this.customToolBarButtonGVFEdit.ToolTipText  = "";
			// 
			// solveGVFButtonControl
			// 
			this.solveGVFButtonControl.Location  = new System.Drawing.Point(256, 12);
			this.solveGVFButtonControl.Name  = "solveGVFButtonControl";
			this.solveGVFButtonControl.Size  = new System.Drawing.Size(24, 22);
			this.solveGVFButtonControl.TabIndex  = 6;
			// 
			// fdcGVFBackwater
			// 
			this.fdcGVFBackwater.FieldDefinition  = null;
			this.fdcGVFBackwater.FieldDefinitionName  = null;
			this.fdcGVFBackwater.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcGVFBackwater.HighReadOnlyColor  = true;
			this.fdcGVFBackwater.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcGVFBackwater.Location  = new System.Drawing.Point(8, 12);
			this.fdcGVFBackwater.Name  = "fdcGVFBackwater";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGVFBackwater, false);
			this.fdcGVFBackwater.Size  = new System.Drawing.Size(272, 22);
			this.fdcGVFBackwater.StandardCheckBox  = false;
			this.fdcGVFBackwater.TabIndex  = 0;
			this.fdcGVFBackwater.UnitsContextMenu = true;
			// 
			// tabPageExtMessages
			// 
			this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
			this.tabPageExtMessages.Location = new System.Drawing.Point(4, 23);
			this.tabPageExtMessages.Name = "tabPageExtMessages";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
			this.tabPageExtMessages.Size = new System.Drawing.Size(656, 433);
			this.tabPageExtMessages.TabIndex = 2;
			this.tabPageExtMessages.Text = "Messages";
			// 
			// worksheetMessagesControl
			// 
			this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
			this.worksheetMessagesControl.Name = "worksheetMessagesControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
			this.worksheetMessagesControl.Size = new System.Drawing.Size(648, 416);
			this.worksheetMessagesControl.TabIndex = 0;
			// 
			// fdcHydraulicRadius
			// 
			this.fdcHydraulicRadius.FieldDefinition  = null;
			this.fdcHydraulicRadius.FieldDefinitionName  = null;
			this.fdcHydraulicRadius.Font  = new System.Drawing.Font("Arial", 8.25F);
			this.fdcHydraulicRadius.HighReadOnlyColor  = false;
			this.fdcHydraulicRadius.InputBackColor  = System.Drawing.Color.Empty;
			this.fdcHydraulicRadius.Location  = new System.Drawing.Point(8, 56);
			this.fdcHydraulicRadius.Name  = "fdcHydraulicRadius";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcHydraulicRadius, false);
			this.fdcHydraulicRadius.Size  = new System.Drawing.Size(344, 22);
			this.fdcHydraulicRadius.StandardCheckBox  = false;
			this.fdcHydraulicRadius.TabIndex  = 13;
			this.fdcHydraulicRadius.TabStop  = false;
			this.fdcHydraulicRadius.UnitsContextMenu = true;
			// 
			// IrregularWorksheetForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(666, 488);
			this.Controls.Add(this.tabControlExtWorksheet);
			this.Font = new System.Drawing.Font("Arial", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "IrregularWorksheetForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Text = "IrregularWorksheetForm";
			this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
			this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.tabControlExtWorksheet.ResumeLayout(false);
			this.tabPageExtUF.ResumeLayout(false);
			this.tabPageExtGVF.ResumeLayout(false);
			this.tabPageExtMessages.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
