/*
 * Supplies the storm sewer product's form models, docking control models, profile builders and
 * helpers by overriding the factory methods of StormSewerEditorFormModelFactory and adding a few
 * of its own. Most methods build a new object from the base class's DomainApplicationModel,
 * FeatureManager and the parent form's UI model. Two results are cached per factory instance. The
 * scenario animation options model is created once on first request. A shortest path helper is
 * reused while the static auto-create profile flag is set. The static
 * NeedToGenerateNewShortestPathHelper flag lets outside code force that cached helper to be
 * rebuilt on its next request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.GravityDerived;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Tools;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Mapping.Support;
using Syrofen.Network;
using Syrofen.Reporting.Presentation.XtraReports;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.Contours;
using Syrofen.StormSewer.Support.Profiling;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Components.Curves;
using Syrofen.StormSewerProduct.Application.Components.Hydraulics;
using Syrofen.StormSewerProduct.Application.Components.Mesh;
using Syrofen.StormSewerProduct.Application.DockingManagers;
using Syrofen.StormSewerProduct.Application.Graphing;
using Syrofen.StormSewerProduct.Application.Reports;
using Syrofen.StormSewerProduct.Application.Scenarios;
using Syrofen.StormSewerProduct.Support.Actions.Components;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.StormSewerProduct.Support.Profiling;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.Application.Components.Curves;
using Steema.TeeChart;

namespace Syrofen.StormSewerProduct.Support.Application
{
	/// <summary>
	/// Callers reach these product-specific models through the overridable New... methods of the
	/// base factory type.
	/// </summary>
	public class StormSewerProductEditorFormModelFactory : StormSewerEditorFormModelFactory
	{
		/// <summary>
		/// This is static, so every factory instance shares it. While it is true,
		/// NewProfileShortestPathHelper hands out one cached helper instead of building a new one
		/// on each call.
		/// </summary>
		public static bool IsRunningAutoCreateProfile = false;

		/// <summary>
		/// Makes use of <see cref="NeedToGenerateNewShortestPathHelper"/> to fully allow for Multiple Profile Runs AND recalculates.
		/// </summary>
		public static bool NeedToGenerateNewShortestPathHelper = true;

		/// <summary>
		/// NewScenarioAnimationOptionsControlModel creates this on first request and returns it on
		/// every later call, so all callers of this factory share one instance.
		/// </summary>
		private SyrofenDockingUserControlModel m_ScenarioAnimationOptionsControlModel;
		/// <summary>
		/// This holds the helper reused during auto-create profile runs. It belongs to this
		/// instance, while both flags that govern its reuse are static.
		/// </summary>
		private StormSewerProductProfileShortestPathHelper m_shortestPathHelperForAutoRun;

		#region Constructor

		/// <summary>
		/// The constructor only forwards the application model to the base factory, whose members
		/// the methods below read.
		/// </summary>
		public StormSewerProductEditorFormModelFactory( GraphicalApplicationModel domainApplicationModel )
			: base( domainApplicationModel )
		{
		}

		#endregion

		#region EditorFormModelFactory Overrides

		public override SyrofenFormModel NewMDIDrawingFormModel()
		{
			return new StormSewerProductMDIDrawingFormModel( DomainApplicationModel );
		}

		#region UserControlModel Factories



		public override SyrofenDockingUserControlModel NewComputeCenterControlModel()
		{
			return new ComputeCenterUserControlModel("ComputeCenterUserControlModel", this.DomainApplicationModel);
		}

		/// <summary>
		/// The arguments are repackaged into a StormSewerProductProfileBuilder, whose constructor
		/// takes the settings manager before the chart, unlike this method's parameter order. The
		/// five unit and decimal-digit pairs are passed in the same order.
		/// </summary>
		public override ProfileBuilder NewProfileBuilder( IDomainProject adomainProject,
			TChart ateeChart,
			ArrayList elementList,
			ProfileSettingsElementManager profileSettingsElementManager,
			Unit astationUnit, int astationDecimalDigits,
			Unit aelevationUnit, int aelevationDecimalDigits,
			Unit adischargeUnit, int adischargeDecimalDigits,
			Unit aslopeUnit, int aslopeDecimalDigits,
			Unit ariseUnit, int ariseDecimalDigits )
		{
			return new StormSewerProductProfileBuilder( adomainProject,
				profileSettingsElementManager,
				ateeChart,
				elementList,
				astationUnit, astationDecimalDigits,
				aelevationUnit, aelevationDecimalDigits,
				adischargeUnit, adischargeDecimalDigits,
				aslopeUnit, aslopeDecimalDigits,
				ariseUnit, ariseDecimalDigits );
		}

		public override IEngineeringProfileBuilder NewEngineeringProfileBuilder( IDomainProject project, HmIDCollection elementIds, int profileId, bool ignoreUserDefinedStations )
		{
			return new StormSewerProductEngineeringProfileBuilder( project, elementIds, profileId, ignoreUserDefinedStations );
		}

		public ConduitControlStructureEditorFormModel NewConduitControlStructureEditorFormModel( int id )
		{
			return new ConduitControlStructureEditorFormModel( this.DomainApplicationModel, id );
		}

		/// <summary>
		/// Every call throws NotImplementedException instead of returning a report form model.
		/// </summary>
		public override IReportFormModel NewProjectInventoryReportFormModel()
		{
			throw new NotImplementedException("No longer needed.");
		}

		public override SyrofenDockingUserControlModel NewUserNotificationUserControlModel()
		{
			// Our User Notification may be time based due to Transient.
			StormSewerProductUserAndDesignStandardNotificationUserControlModel userNotificationUserControlModel =
				new StormSewerProductUserAndDesignStandardNotificationUserControlModel( DomainApplicationModel, FeatureManager );

			userNotificationUserControlModel.UserNotificationUserControlModel.SetIsTimeBased(true);

			return userNotificationUserControlModel;
		}

		public override SyrofenDockingUserControlModel NewAlternativesUserControlModel( Syrofen.Framework.Adapting.ZoomToElementHandler zoomToElement )
		{
			// FeatureManager fills two separate constructor parameters. The layout controller's
			// DomainManager is cast to ISelectionSetInteraction, and that cast throws
			// InvalidCastException if the manager does not implement the interface.
			return new StormSewerProductAlternativeUserControlModel( this.GraphicalParentFormModel.ParentFormUIModel, DomainApplicationModel, zoomToElement, this.FeatureManager, this.FeatureManager, (ISelectionSetInteraction)this.GraphicalParentFormModel.ParentFormUIModel.LayoutController.DomainManager);
		}

		public override SyrofenDockingUserControlModel NewScenarioManagerUserControlModel()
		{
			// The as cast yields null rather than throwing when the parent UI model is not a
			// StormSewerParentFormUIModelBase.
			return new StormSewerProductScenarioUserControlModel( DomainApplicationModel, this.FeatureManager, this.GraphicalParentFormModel.ParentFormUIModel as StormSewerParentFormUIModelBase );
		}

		public override SyrofenDockingUserControlModel NewCalculationOptionsManagerUserControlModel()
		{
			return new StormSewerProductCalculationOptionsUserControlModel( DomainApplicationModel );            
		}

		public override SyrofenDockingUserControlModel NewPrototypeUserControlModel( HmIDCollection aelementIds )
		{
			return new StormSewerProductPrototypeUserControlModel(this.DomainApplicationModel, aelementIds);
		}

		public override SyrofenDockingUserControlModel NewElementSymbologyUserControlModel()
		{
			// This gathers the element type ids that the symbology control receives as its allowed
			// types. Adding or removing an id here changes that set.
			HmIDCollection allowedElementTypes = new HmIDCollection();

			allowedElementTypes.Add(3);
			allowedElementTypes.Add(4);
			allowedElementTypes.Add(14);
			allowedElementTypes.Add(10);
			allowedElementTypes.Add(24);
			allowedElementTypes.Add(1);
			allowedElementTypes.Add(2);
			allowedElementTypes.Add(9);
			allowedElementTypes.Add(15);
			allowedElementTypes.Add(13);
			allowedElementTypes.Add(23);
			allowedElementTypes.Add(26);
			allowedElementTypes.Add(810);
			allowedElementTypes.Add(8);
			allowedElementTypes.Add(5);
			allowedElementTypes.Add(301);
			allowedElementTypes.Add(72);
			allowedElementTypes.Add(6);
			allowedElementTypes.Add(7);
			allowedElementTypes.Add(67);
			allowedElementTypes.Add(701);

            // This cast throws InvalidCastException if FeatureManager does not implement
            // IFeatureAnnotationManager.
            IFeatureAnnotationManager featureAnnotationManager = (IFeatureAnnotationManager)this.FeatureManager;

			return new StormSewerProductElementSymbologyUserControlModel("ElementSymbology", DomainApplicationModel, allowedElementTypes, featureAnnotationManager, this.GraphicalGlobalUserOptions);
		}

		public override SyrofenDockingUserControlModel NewGraphListViewUserControlModel()
		{
			return new GraphListViewUserControlModel( string.Empty, DomainApplicationModel, this.FeatureManager );
		}

		public override SyrofenDockingUserControlModel NewFlexTableManagerUserControlModel()
		{
			// The flex table manager gets a new event channel, the layout controller's
			// DomainManager cast to ISelectionSetInteraction, and FeatureManager for two
			// parameters. It also gets the field name "EpsType_Duration" and three true flags,
			// whose meaning the constructor defines.
			return new Syrofen.Framework.Windows.Forms.Application.FlexTableManagerUserControlModel("FlexTableManager", this.DomainApplicationModel, new FlexTableDefinitionEventChannel(), (ISelectionSetInteraction)GraphicalParentFormModel.ParentFormUIModel.LayoutController.DomainManager, this.FeatureManager, this.FeatureManager, "EpsType_Duration", true, true, true);
		}

		public override SyrofenDockingUserControlModel NewProfileManagerListViewControlModel()
		{
			// The base factory builds the list view model. The result is cast to
			// ProfileManagerListViewControlModel and engineering profile support is turned on. The
			// cast requires the base to return that type.
			ProfileManagerListViewControlModel modelProfileMgrListViewControlModel = (ProfileManagerListViewControlModel) base.NewProfileManagerListViewControlModel();
			modelProfileMgrListViewControlModel.SupportsEngineeringProfiles         = true;
			return modelProfileMgrListViewControlModel;
		}

		public override SyrofenDockingUserControlModel NewNamedViewUserControlModel()
		{
			return new NamedViewManagerUserControlModel(this.DomainApplicationModel, this.FeatureManager);
		}

		public override SyrofenDockingUserControlModel NewContourControlModel()
		{
			return new StormSewerContourUserControlModel(DomainApplicationModel, this.FeatureManager, this.InitializeFieldsDelegate, this.InitializeFieldsList, this.GetContourElementTypesDelegate);
		}

		public override SyrofenDockingUserControlModel NewAerialViewUserControlModel()
		{
			// create utilities and set default aerial view utility
			ArrayList		arUtilities = new ArrayList(1);
			// The aerial view gets a tool manager holding exactly one tool, and that tool is also
			// made current so the view starts with it active.
			IDrawingTool	aerialViewUtil	= new AerialViewTool("AerialViewTool");
			arUtilities.Add(aerialViewUtil);
			DrawingToolManager utilityManager = new DrawingToolManager(arUtilities);
			utilityManager.CurrentTool = aerialViewUtil;

			return new AerialViewUserControlModel(this.DomainApplicationModel, string.Empty, utilityManager );
		}

		/// <summary>
		/// Outside an auto-create run, each call returns a new helper built from the current
		/// project's DomainDataSet. During such a run, the cached helper is rebuilt only when
		/// NeedToGenerateNewShortestPathHelper is true or nothing is cached yet, and the flag is
		/// then cleared. Example: the first auto-run call with the flag true builds helper A and
		/// sets the flag false. A second call returns A. After outside code sets the flag true
		/// again, a third call builds helper B.
		/// </summary>
		public override IProfileShortestPathHelper NewProfileShortestPathHelper()
		{
			if (IsRunningAutoCreateProfile == false)
			{
				// This helper is not stored, so calls made outside auto-create mode leave the
				// cached helper and the flag untouched.
				return new StormSewerProductProfileShortestPathHelper( ((IDomainProject) DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet );
			}
			else if (NeedToGenerateNewShortestPathHelper == true || m_shortestPathHelperForAutoRun == null)
			{
				m_shortestPathHelperForAutoRun = new StormSewerProductProfileShortestPathHelper(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet);
				// Clearing the flag makes later calls in the same run reuse this helper until
				// outside code sets the flag true again.
				NeedToGenerateNewShortestPathHelper = false;
			}

			return m_shortestPathHelperForAutoRun;
		}

		public override SyrofenDockingUserControlModel NewScenarioAnimationOptionsControlModel()
		{
			// The null check makes creation lazy and one-time. Once built, the same model is
			// returned for the life of this factory.
			if (this.m_ScenarioAnimationOptionsControlModel == null)
			{
				m_ScenarioAnimationOptionsControlModel = new StormSewerProductScenarioAnimationOptionsControlModel(this.DomainApplicationModel);
			}

			return m_ScenarioAnimationOptionsControlModel;
		}

		public override GraphViewerFormModelBase NewGraphViewerFormModel( GraphElement graphElement, GraphRequestedEventArgs eventargs )
		{
			return new StormSewerProductGraphViewerFormModel( DomainApplicationModel, eventargs );
		}

		public QuickGraphViewerFormModelBase NewQuickGraphViewerFormModel( GraphElement graphElement, GraphRequestedEventArgs eventargs )
		{
			return new StormSewerProductQuickGraphViewerFormModel( DomainApplicationModel, eventargs );
		}


		public override SyrofenDockingUserControlModel NewTotalizingFlowMeterUserControlModel()
		{
			return new StormSewerProductTotalizingFlowMeterElementDockingControlModel( DomainApplicationModel, FeatureManager );
		}

        public override SyrofenDockingUserControlModel NewSystemHeadCurveUserControlModel()
        {
            return new StormSewerProductSystemHeadCurveElementDockingControlModel( DomainApplicationModel, FeatureManager );
        }

		public override Syrofen.Framework.Application.BatchRunEditorFormModel NewBatchRunEditorFormModel(BatchRunType atypeBatchRun, int aintSelectedId)
		{
			// The parent UI model is cast to StormSewerParentFormUIModelBase, and the cast throws
			// InvalidCastException for any other type.
			return new StormSewerProductBatchRunEditorFormModel(DomainApplicationModel, atypeBatchRun, aintSelectedId, 
																(Syrofen.StormSewer.Application.StormSewerParentFormUIModelBase)this.GraphicalParentFormModel.ParentFormUIModel);
		}

		public override Syrofen.Water.Forms.Application.Components.Curves.PumpCurvePlotViewerFormModelBase NewPumpCurvePlotViewerFormModel(int elementID, 
																																																						IApplicationModel applicationModel,
																																																						Syrofen.Water.Forms.Support.Components.Curves.PumpCurve pumpCurve, 
																																																						Syrofen.Water.Forms.Support.Components.Curves.PlotTimeMode plotTimeMode, 
																																																						IDictionary selectedTimes, 
																																																						IProgressIndicator aprogressIndicator)
		{
			return new StormSewerPumpCurvePlotViewerFormModel(elementID, applicationModel, pumpCurve, plotTimeMode, selectedTimes, aprogressIndicator);
		}

		public Create1D2DLinksFormModel NewCreate1D2DLinksFormModel()
		{
			// The mesh generation options come from the current project, which must be a
			// StormSewerProductProject. The as cast gives null for any other project type.
			StormSewerProductProject currentProject = DomainApplicationModel.ProjectManager.CurrentProject as StormSewerProductProject;
			return new Create1D2DLinksFormModel(DomainApplicationModel, (StormSewerParentFormUIModelBase)GraphicalParentFormModel.ParentFormUIModel,
				currentProject.MeshGenerationOptions,
				this.GraphicalParentFormModel.ParentFormUIModel.LayoutController.FeatureManager,
				this.GraphicalParentFormModel.ParentFormUIModel.LayoutController);
		}

		public override SyrofenDockingUserControlModel NewEngineeringProfileAnnotationControlModel(params object[] args)
		{
			// The args array is positional: index 0 is the annotation manager, 1 an int, 2 the
			// symbology manager collection, 3 the annotation definitions, and 4 an object passed
			// through unchanged. Each entry is cast on use, so a wrong type or a shorter array
			// throws.
			IFeatureAnnotationManager featureAnnotationmanager = (IFeatureAnnotationManager) args[0];
			IStormSewerProject project                         = (IStormSewerProject) base.CurrentProject;

			return new ProfileAnnotationUserControlModel("ProfileAnnotationUserControlModel", this.DomainApplicationModel,
				base.DomainElementTypeIDs, featureAnnotationmanager, this.GraphicalGlobalUserOptions,
				(ElementSymbologyManagerCollection) args[2], (int) args[1],
				(CanvasAnnotationDefinition[]) args[3], args[4]);
		}

		protected override EnergyPricingListViewControlModel NewEnergyPricingListViewControlModel()
		{
			// The pricing model receives a two-argument delegate that forwards both values to
			// StormSewerOpenEngineeringPricingAction.ComputeDuration.
			return new EnergyPricingListViewControlModel(this.DomainApplicationModel, (x, y) => StormSewerOpenEngineeringPricingAction.ComputeDuration(x, y));
		}

		public override ProfileElementEditorFormModel NewProfileElementEditorFormModel()
		{
			// The path helper comes from NewProfileShortestPathHelper, so during an auto-create
			// run this editor shares the cached helper. The id 7 is passed as a one-element
			// HmIDCollection.
			return new ProfileElementEditorFormModel(DomainApplicationModel, (StormSewerParentFormUIModelBase)GraphicalParentFormModel.ParentFormUIModel, NewProfileShortestPathHelper(), new HmIDCollection(new int[] { 7 }));
		}

		public ScenarioSummaryReportFormModel NewScenarioSummaryReportFormMode(int scenarioId)
		{
			// This looks up the scenario Label field in the current project's field manager, then
			// reads it for scenarioId and casts the value to string.
			IField elementField = ((IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Scenario, 0);
			string label        = (string)elementField.GetValue(scenarioId);
			// The report title comes from the ScenarioSummaryReportTitle text resource, with the
			// scenario label as its only format argument.
			return new ScenarioSummaryReportFormModel("ScenarioSummaryReportFormModel", this.DomainApplicationModel, scenarioId, Syrofen.Support.Support.TextManager.Current["ScenarioSummaryReportTitle", new string[] { label }]);
		}

		#endregion

		#endregion
	}
}
