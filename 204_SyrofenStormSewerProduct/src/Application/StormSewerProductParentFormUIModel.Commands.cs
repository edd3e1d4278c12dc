/*
 * Routes ribbon commands of the storm-sewer product's parent form model to actions from the
 * product's action factory, and falls back to the base class for any command type not listed. Each
 * call runs inside a licensed-feature tracking window that is opened before dispatch and closed in
 * a finally block. Most cases return whatever the action's Execute returns, while two cases run
 * helpers of this class and report true.
 */
using Syrofen.Framework.Application;
using CommandType = Syrofen.Framework.Application.CommandType;

using Syrofen.StormSewerProduct.Support.Actions;

namespace Syrofen.StormSewerProduct.Application {
	public partial class StormSewerProductParentFormUIModel {
		/// <summary>
		/// The product's ribbon commands (205's and 143's command factories) whose actions only the
		/// product's action factory holds; every other command goes to the base class.
		/// </summary>
		public override object ExecuteCommand(CommandType type, object data) {
			try {
				// Tracking begins before the factory lookup, so all the work of the dispatched
				// action or the base handler falls inside the same window.
				ApplicationModel.LicensedFeatureSet.BeginFeatureTracking();

				// The factory is fetched once up front, even for commands that never use it, such
				// as the two helper cases and the default branch.
				StormSewerProductActionFactory actionFactory = ApplicationModel.GetActionFactory<StormSewerProductActionFactory>();
				switch (type) {
					case CommandType.GlobalRainfall:
						// These two cases call members of this class instead of an action and
						// return true whatever the helper did.
						EditGlobalRainfall();
						return true;
					case CommandType.BatchLinkMorph:
						RunBatchMorphNodesTool();
						return true;
					case CommandType.ComputeHydrology:
						return actionFactory.GetDWComputeHydrologyAction().Execute();
					case CommandType.Validate:
						return actionFactory.GetValidateAction().Execute();
					case CommandType.CalculationSummary:
						// The summary is opened for the scenario that is active at the moment the
						// command runs.
						return actionFactory.GetOpenActiveEngineCalculationSummaryAction(CurrentGraphicalProject.DomainDataSet.ScenarioManager.ActiveScenarioID).Execute();
					case CommandType.ProjectInventory:
						return actionFactory.GetOpenStormSewerProjectInventoryReportAction().Execute();
					case CommandType.PressurePipeInventory:
						return actionFactory.GetOpenConduitPressurePipeInventory().Execute();
					case CommandType.RTKTables:
						return actionFactory.GetOpenRTKTablesEditorAction().Execute();
					case CommandType.SWMMRTKUnitHydrograph:
						return actionFactory.GetOpenSWMMRTKUnitHydrographAction().Execute();
					case CommandType.EditPattern:
						return actionFactory.GetOpenStormSewerPatternEditorAction().Execute();
					case CommandType.ControlSet:
						return actionFactory.GetOpenControlSetsAction().Execute();
					case CommandType.ConduitControlStructures:
						return actionFactory.GetOpenConduitControlStructureAction().Execute();
					case CommandType.StorageChambers:
						return actionFactory.GetOpenStorageChambersAction().Execute();
					case CommandType.Climatology:
						return actionFactory.GetOpenClimatologyAlternativeAction().Execute();
					case CommandType.SnowPack:
						return actionFactory.GetOpenSnowPackAction().Execute();
					case CommandType.Aquifers:
						return actionFactory.GetOpenAquiferAction().Execute();
					case CommandType.LandUse:
						return actionFactory.GetOpenLandUseAction().Execute();
					case CommandType.ScadaSignal:
						return actionFactory.GetOpenScadaSignalAction(-1).Execute();
					case CommandType.HydraulicReviewer:
						return actionFactory.GetOpenHydraulicReviewerAction().Execute();
					case CommandType.LoadBuilder:
						return actionFactory.GetOpenLoadBuilderAction(null).Execute();
					case CommandType.ThiessenPolygon:
						return actionFactory.GetOpenThiessenPolygonAction(null).Execute();
					case CommandType.BranchLabeling:
						return actionFactory.GetRunBranchLabelingAction().Execute();
					case CommandType.SubnetworkViewer:
						return actionFactory.GetSubnetworkViewerAction().Execute();
					case CommandType.Mesh2DGenerationOptions:
						return actionFactory.GetRunMesh2DGenerationOptionsAction().Execute();
					case CommandType.Mesh2DRoughnessZones:
						return actionFactory.GetRunMesh2DRoughnessZonesAction().Execute();
					case CommandType.Create1D2DLinks:
						// The form model itself is passed into these two actions.
						return actionFactory.GetCreate1D2DLinksAction(this).Execute();
					case CommandType.Mesh2DColorCodingOptions:
						return actionFactory.GetMesh2DColorCodingOptionsAction(this).Execute();
					default:
						// Unlisted types go to the base class together with their data, which none
						// of the cases above reads.
						return base.ExecuteCommand(type, data);
				}
			} finally {
				// Because this runs in finally, tracking ends even when an action or the base call
				// throws, so every Begin is paired with an End.
				ApplicationModel.LicensedFeatureSet.EndFeatureTracking();
			}
		}
	}
}
