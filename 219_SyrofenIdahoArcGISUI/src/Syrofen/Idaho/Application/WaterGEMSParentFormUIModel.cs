// The water product's parent form UI model, as the plug-in's dockable windows and commands reach it
// inside the GIS host (namespace Syrofen.Idaho.Application), with only the members they use: its
// parent form model, the docking proxies of the water panels that the graphical base does not hold,
// whether the active scenario has results, and the water windows and panels that the component and
// map commands open (217's). It is one of the water products' parent form UI models (217's base),
// which 217's actions ask for.
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support.Actions;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.Forms.Components;
using Syrofen.Water.Forms.Support.Actions;
using Syrofen.Water.Forms.UserControls.Components;
using Syrofen.WaterProduct.Application;

namespace Syrofen.Idaho.Application
{
	public abstract class WaterGEMSParentFormUIModel : WaterParentFormUIModelBase
	{
		protected WaterGEMSParentFormUIModel(WaterProductParentFormModel parentFormModel, bool isComClient)
			: base(parentFormModel, isComClient)
		{
		}

		/// <summary>The water product's parent form model this UI model was made over.</summary>
		public WaterProductParentFormModel IdahoParentFormModel
		{
			get { return (WaterProductParentFormModel)SyrofenParentFormModel; }
		}

		/// <summary>The fire-flow results navigator's panel; its control is the water product's own.</summary>
		public SyrofenDockingUserControlProxy FireFlowNavigatorProxy { get; protected set; }

		/// <summary>The flushing results navigator's panel; its control is the water product's own.</summary>
		public SyrofenDockingUserControlProxy FlushingNavigatorProxy { get; protected set; }

		public TotalizingFlowMeterProxy TotalizingFlowMeterProxy { get; private set; }

		public HydrantFlowCurveProxy HydrantFlowCurveProxy { get; private set; }

		public SystemHeadCurveProxy SystemHeadCurveProxy { get; private set; }

		public CombinationPumpCurveProxy CombinationPumpCurveProxy { get; private set; }

		/// <summary>Whether the active scenario has results of the data set's main engine.</summary>
		public bool HasResults()
		{
			IDomainDataSet domainDataSet = CurrentGraphicalProject.DomainDataSet;
			IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element(domainDataSet.ScenarioManager.ActiveScenarioID);
			return scenario.ResultManager(domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName()).HasResults;
		}

		/// <summary>
		/// The water windows (217's) that the component commands open, each named by its command
		/// (PatternsCommand's patterns collection is EditPattern, and so on), through the water action
		/// factory; an int given with EditPattern is the pattern to show first. The unit demand editor
		/// and an element's results table are made from their form models, as the water editor models
		/// make them, and the totalizing flow meters panel is asked for as the other panels are. The load
		/// builder opens on the input layers given with it, the Thiessen polygons are the GIS host's
		/// generator's, and the pressure vs liquid volume curve is that of the hydropneumatic tank whose
		/// id is given. Every other command goes to the base class.
		/// </summary>
		public override object ExecuteCommand(CommandType type, object data)
		{
			try
			{
				ApplicationModel.LicensedFeatureSet.BeginFeatureTracking();

				WaterActionFactory actionFactory = ApplicationModel.GetActionFactory<WaterActionFactory>();
				switch (type)
				{
					case CommandType.EditPattern:
						return actionFactory.GetOpenPatternEditorAction(WaterEditorFormModelFactory.NewSupportedPatternTypes(), data is int ? (int)data : -1).Execute();
					case CommandType.Zones:
						return actionFactory.GetOpenZonesEditorAction().Execute();
					case CommandType.LogicalControls:
						return actionFactory.OpenLogicalControlsEditor().Execute();
					case CommandType.ScadaSignal:
						return actionFactory.GetOpenScadaSignalAction(-1).Execute();
					case CommandType.UserDefinedAlerts:
						return actionFactory.GetOpenAlertMessageAction().Execute();
					case CommandType.PumpCurves:
						return actionFactory.GetOpenPumpDefinitionEditorAction(-1).Execute();
					case CommandType.MinorLossCoefficients:
						return actionFactory.OpenMinorLossCoefficientsEditor().Execute();
					case CommandType.UnitDemandLoad:
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ComponentsUnitDemands);
						FormLibrary.ShowDialog(new UnitDemandEditorForm(((WaterEditorFormModelFactory)GraphicalParentFormModel.GraphicalEditorFormModelFactory).NewUnitDemandEditorFormModel()), ApplicationModel.UserInterface.OwnerWindow, true);
						return true;
					case CommandType.EPSTable:
						// data is the element's type id and id.
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EPSResultsTable);
						object[] element = (object[])data;
						FormLibrary.ShowDialog(new EPSResultsForm(new EPSResultsFormModel(ApplicationModel, (int)element[1], (int)element[0])), ApplicationModel.UserInterface.OwnerWindow, true);
						return true;
					case CommandType.TotalizingFlowMeter:
						// The meters panel; its New takes the elements selected in the map.
						return actionFactory.GetShowDockingManagerAction(FeatureTrackingGUIDs.AnalysisTotalizingFlowMeters, DockingManagerType.TotalizingFlowMeter).Execute();
					case CommandType.LoadBuilder:
						return actionFactory.GetOpenLoadBuilderAction(data as Syrofen.LoadBuilder.Calculations.IDataSet).Execute();
					case CommandType.ThiessenPolygon:
						return new OpenThiessenPolygonAction(GetQueryApplicationState<IQueryGraphicalApplicationState>()).Execute();
					case CommandType.PressureHeadVolumeCurve:
						return actionFactory.GetOpenHydropneumaticTankCurveAction((int)data).Execute();
					default:
						return base.ExecuteCommand(type, data);
				}
			}
			finally
			{
				ApplicationModel.LicensedFeatureSet.EndFeatureTracking();
			}
		}

		/// <summary>The water products' actions come from the water action factory.</summary>
		protected override ActionFactory NewActionFactory()
		{
			return new WaterActionFactory(GetQueryApplicationState<IQueryGraphicalApplicationState>());
		}

		/// <summary>Adds the water curve panels to the graphical base's panels, activated the same way.</summary>
		protected override void InitializeUserControls()
		{
			base.InitializeUserControls();

			TotalizingFlowMeterProxy = new TotalizingFlowMeterProxy("TotalizingFlowMeterProxy");
			TotalizingFlowMeterProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

			HydrantFlowCurveProxy = new HydrantFlowCurveProxy("HydrantFlowCurveProxy");
			HydrantFlowCurveProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

			SystemHeadCurveProxy = new SystemHeadCurveProxy("SystemHeadCurveProxy");
			SystemHeadCurveProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

			CombinationPumpCurveProxy = new CombinationPumpCurveProxy("CombinationPumpCurveProxy");
			CombinationPumpCurveProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
		}
	}
}
