/*
 * Builds the storm and sewer product's application model on top of StormSewerApplicationModel. The
 * constructor fixes the database connection type, starts the text manager and registers the
 * instance as the session model. The overrides then supply the project, graph, editor, factory,
 * report, licensing and formatter objects that the base framework asks for. Most feature switches
 * and factory choices compare the integer HmiProduct of the description given to the constructor.
 * The engine name "IxsalioProductEngine" links the energy-cost metadata, the per-scenario
 * time-step calculator and the domain element event channel, and PostStart adds the SCADA
 * licensing context after base startup.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using System.Linq;
// Common
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
// Framework
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
// Domain
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Domain.StormSewer;
// Product Presentation
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Analysis.EnergyCosts;
// Application
using Syrofen.StormSewer.Application;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.SCADA.Domain.Application;
// Forms
using Syrofen.StormSewerProduct.EditorModel.Graphing;
using Syrofen.StormSewerProduct.Support.Application.Graphing;
using Syrofen.Drawing.Control.Application;

using Syrofen.Framework.Windows.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Calculations.StormSewer.Domain;

namespace Syrofen.StormSewerProduct.Application
{
	/// <summary>
	/// Adds product settings to StormSewerApplicationModel. Members without override, such as
	/// ShowWarning, EnergyCostMetaData, SupportsWaterDockingWindows and ParentFormModel, are new
	/// members of this type rather than replacements of base behaviour.
	/// </summary>
	public class StormSewerProductApplicationModel : StormSewerApplicationModel, IWaterApplicationModel, IMessageHandler
	{
		/// <summary>
		/// base(args) runs before this body, and m_description is assigned last. Description
		/// therefore returns null inside the base constructor and during every call above the final
		/// line. Nothing that runs before that line may read Description or members built on it,
		/// such as SupportsEPS or the HmiProduct checks.
		/// </summary>
		public StormSewerProductApplicationModel(object[] args, IApplicationDescription description)
			: base(args)
		{
			// The default for the connection type property and the engineering library service are
			// both set to Jet4pt0 here. This happens before the text manager starts, so both are
			// already on the same connection type when it initializes.
			ConnectionPropertyHelper.DefaultValue( ConnectionProperty.ConnectionType , ConnectionType.Jet4pt0 );

			EngineeringLibraryService.ConnectionType = ConnectionType.Jet4pt0; 

			InitializeTextManager();

			// The static session slot is cleared first and then pointed at this instance. After
			// both lines it holds this model, replacing any model an earlier instance had
			// registered.
			PreInitializedSyrofenFormModel.SessionApplicationModel = null;

			PreInitializedSyrofenFormModel.SessionApplicationModel = this;

			m_description = description;
		}

		/// <summary>
		/// Shows the message as a warning box titled with the description's label. Because it reads
		/// Description, it can only be used once the constructor has finished.
		/// </summary>
		public void ShowWarning(string message)
		{
			MessageBoxLibrary.ShowWarning(message, Description.Label);
		}

		/// <summary>
		/// New projects get the default unit system and the base project manager. The terrain-model
		/// lookups below cast the current project to StormSewerProductProject, which holds for
		/// projects created here.
		/// </summary>
		public override IProject InstantiateProject()
		{
			return new StormSewerProductProject(DefaultUnitSystem, ProjectManagerBase);
		}

		/// <summary>
		/// The current project must be an IDomainProject, or the cast throws. The graph model is
		/// built from this application model, the project's domain data set, the given graph
		/// element and the project's numeric presentation manager.
		/// </summary>
		public override IGraphModel NewGraphModel(GraphElement graphElement)
		{
			IDomainProject project = ((IDomainProject)ProjectManager.CurrentProject);
			GraphModelBase graphModel = new StormSewerProductGraphModel(this, project.DomainDataSet, graphElement, project.NumericPresentationManager);
			return graphModel;
		}

		/// <summary>
		/// Asks the current project's DTM setting manager for the active terrain model and returns
		/// that model's label, or null when none is active. The cast throws InvalidCastException if
		/// the current project is not a StormSewerProductProject.
		/// </summary>
		public override string GetActiveTerrainModelName()
		{
			IProject project = ProjectManager.CurrentProject;
			DTMSettingElementManager _DTMSettingElementManager = ((StormSewerProductProject)project).DTMSettingElementManager; ;
			DTMSettingElement _DTMSettingElement = _DTMSettingElementManager.GetActiveDTM();

			if (_DTMSettingElement != null)
			{
				return _DTMSettingElement.Label;
			}
			else return null;
		}
	

		/// <summary>
		/// Performs the same lookup as GetActiveTerrainModelName but returns the element itself,
		/// which is null when no terrain model is active. It is virtual, so a derived model can
		/// change which terrain model is treated as active.
		/// </summary>
		public virtual DTMSettingElement GetActiveTerrainModel()
		{
			IProject project = ProjectManager.CurrentProject;
			DTMSettingElementManager _DTMSettingElementManager = ((StormSewerProductProject)project).DTMSettingElementManager; ;
			DTMSettingElement _DTMSettingElement = _DTMSettingElementManager.GetActiveDTM();

			return _DTMSettingElement;
		}

		/// <summary>
		/// Cache behind EnergyCostMetaData. It is created on the first read and the same instance
		/// is returned afterwards.
		/// </summary>
		EnergyCostFormMetaData _EnergyCostMetaData;
		/// <summary>
		/// Represents Energy Cost meta data
		/// </summary>
		public EnergyCostFormMetaData EnergyCostMetaData
		{

			// The metadata object is built only once, but the three assignments below run on every
			// read. The time-step delegate, the scenario-change delegate and the energy-management
			// flag are therefore restored to these values each time, overwriting anything a caller
			// set in between.
			get 
			{
				if (_EnergyCostMetaData == null)
				{
					// Passes the engine name, a false flag, the pump discharge and head result
					// field names, the result type name and two element manager types. The engine
					// name matches the one used by StormSewerTimeStepInSecondsCalculator and
					// NewDomainElementEventChannel.
					_EnergyCostMetaData = new EnergyCostFormMetaData(
						"IxsalioProductEngine",
						false,
						"PumpResults_PumpDischarge",
						"PumpResults_PumpHead",
						"PumpResults",
                        new DomainElementType[] { 
                                DomainElementType.BaseNodeElementManager,
                                DomainElementType.ConduitElementManager
                            });
				}

				// Time steps for each scenario are supplied by
				// StormSewerTimeStepInSecondsCalculator, which switches between the GVF path and
				// the plain engine path.
				_EnergyCostMetaData.ComputeTimeStepsInSecondsFunction = StormSewerTimeStepInSecondsCalculator;

				_EnergyCostMetaData.ScenarioChangerAction = HandleEnergyCostScenarioChange;

				_EnergyCostMetaData.SupportsEnergyManagement = false;

				return _EnergyCostMetaData;
			}
		}

		/// <summary>
		/// On a scenario change, turns hydrograph time steps off on the old scenario's GVF result
		/// connection and on for the new one. A scenario whose active engine is not the GVF
		/// pressure engine yields a null connection and is left alone. The old scenario is handled
		/// first, so if both IDs name the same GVF scenario, for example 5 → 5, the flag ends up
		/// true.
		/// </summary>
		void HandleEnergyCostScenarioChange(Syrofen.Domain.IDomainDataSet dataSet, int oldScenarioID, int newScenarioID)
		{
			// Scenario IDs of zero or below are skipped, so a change from 0 to 7 only switches
			// scenario 7 on.
			if (oldScenarioID > 0)
			{
				GravityPressureResultDataConnectionBase oldScenarioConnection = GetGVFResultDataConnectionForScenario(dataSet, oldScenarioID);
				if (oldScenarioConnection != null)
				{
					oldScenarioConnection.UseHydrographTimeSteps = false;
				}
			}

			if (newScenarioID > 0)
			{
				GravityPressureResultDataConnectionBase newScenarioConnection = GetGVFResultDataConnectionForScenario(dataSet, newScenarioID);
				if (newScenarioConnection != null)
				{
					newScenarioConnection.UseHydrographTimeSteps = true;
				}
			}

		}

		/// <summary>
		/// Returns the time steps in seconds that energy-cost calculations use for a scenario.
		/// Scenarios run by the GVF pressure engine get the filtered list from
		/// GVFConvexTimeStepInSecondsCalculator. Any other engine name, including null, falls
		/// through to the full time-step list of the "IxsalioProductEngine" result connection.
		/// </summary>
		double[] StormSewerTimeStepInSecondsCalculator(int scenarioID, IDomainDataSet dataSet)
		{
			string calcEngineName = StormSewerHelperLibrary.GetActiveCalcEngineForScenario(dataSet, scenarioID);

			// Exact, case-sensitive string comparison. GetGVFResultDataConnectionForScenario
			// applies the same test, so both paths agree on which scenarios count as GVF.
			if (calcEngineName == "GVFPressureEngine")
			{
				return GVFConvexTimeStepInSecondsCalculator(scenarioID, dataSet);
			}

			// Non-GVF path: the product engine's result data connection reports every stored time
			// step for the scenario without filtering.
			return dataSet.NumericalEngine("IxsalioProductEngine").ResultDataConnection.TimeStepsInSeconds(scenarioID);
		}

		/// <summary>
		/// The scenario's result connection of the GVF pressure engine (the Zendadex result connection,
		/// as 098's GetZendadexResultDataConnectionForScenario finds it; that class is still out of 098),
		/// or null when another engine is active for the scenario.
		/// </summary>
		static GravityPressureResultDataConnectionBase GetGVFResultDataConnectionForScenario(IDomainDataSet dataSet, int scenarioID)
		{
			// Any scenario whose active engine is not "GVFPressureEngine" gets null. Otherwise the
			// product engine's composite result connection is asked for the scenario's active
			// sub-connection. That sub-connection is returned only when it is a
			// GravityPressureResultDataConnectionBase; any other type also gives null.
			if (StormSewerHelperLibrary.GetActiveCalcEngineForScenario(dataSet, scenarioID) != "GVFPressureEngine")
				return null;
			GenericCompositeResultDataConnection genericRDC = dataSet.NumericalEngine("IxsalioProductEngine").ResultDataConnection as GenericCompositeResultDataConnection;
			return genericRDC.GetActiveResultDataConnection(scenarioID) as GravityPressureResultDataConnectionBase;
		}

		/// <summary>
		/// Reads the hydrologic time step from the scenario's calculation options and keeps only
		/// the uber time steps that are whole multiples of it, in their original order. For
		/// example, a step of 300 s and uber times 0, 60, 120, …, 600 give 0, 300 and 600.
		/// </summary>
		double[] GVFConvexTimeStepInSecondsCalculator(int scenarioID, IDomainDataSet dataSet)
		{
			// The scenario's calculation options ID is looked up first, because the time step is
			// stored per option set rather than per scenario.
			int calcOptionsID = StormSewerHelperLibrary.GetCalcOptionIDForScenario(dataSet, scenarioID);
			// Asking for UnitIndex.Seconds puts the step in the same unit as
			// UberTimeStepsInSeconds, so the remainder test below compares like with like.
			double timeIncInSeconds = (double)StormSewerHelperLibrary.GetCalcOptionsValue(dataSet, calcOptionsID, "EpsType_HydrologicTimeStep", UnitConversionManager.UnitIndex.Seconds);
			// Only reached from StormSewerTimeStepInSecondsCalculator after it has seen
			// "GVFPressureEngine" as the active engine, which is the case in which this lookup can
			// return a connection.
			GravityPressureResultDataConnectionBase connection = GetGVFResultDataConnectionForScenario(dataSet, scenarioID);
			double[] uberTimes = connection.UberTimeStepsInSeconds(scenarioID);

			// This is a floating-point remainder test. A time such as 299.9999 leaves a non-zero
			// remainder and is dropped. A step of 0 makes every remainder NaN, which never equals
			// 0, so the result is empty. A time of -300 with a 300 s step gives -0, which equals
			// 0, so it is kept.
			return uberTimes.Where(time => time % timeIncInSeconds == 0).ToArray();
		}

		/// <summary>
		/// Fixed capability flags. Change logging, compute center, scenario comparison, polygon
		/// element types and multiple system head curve times are true for every product code.
		/// Classic SCADA connect is false for every product code.
		/// </summary>
		public override bool SupportsDomainElementChangeLogging
		{
			get { return true; }
		}

		public bool SupportsClassicSCADAConnect
		{
			get 
			{ 
				return false;
			}
		}

		public override bool SupportsComputeCenter		
		{	
			get 
			{
				return true;

			}	
		}

		/// <summary>
		/// True only for the three product codes listed; any other code gives false. Product codes
		/// are compared as plain integers here and in SupportUpdateNodeGroundElevation,
		/// SupportsQuickGraph, HandleTextManagerAssemblyLoading and NewFactoryModel, so supporting
		/// a new product means checking each of these.
		/// </summary>
		public override bool SupportsStatistics
		{
			get
			{
				return Description.HmiProduct == 2 || Description.HmiProduct == 4 || Description.HmiProduct == 16;
			}
		}

		public bool SupportUpdateNodeGroundElevation
		{
			get
			{
				// True for four product codes. Two of them, 2 and 4, are also in the
				// SupportsStatistics list, so those products get both features.
				return Description.HmiProduct == 4 || Description.HmiProduct == 9 || Description.HmiProduct == 11 || Description.HmiProduct == 2;
			}
		}

		/// <summary>
		/// Builds a new collection on every read holding the same 24 IDs in a fixed order, with no
		/// duplicates. A caller that changes its copy does not affect later reads.
		/// </summary>
		public override HmIDCollection DomainElementTypeIds
		{
			get
			{
				HmIDCollection domainElementTypeIDs = new HmIDCollection();
				domainElementTypeIDs.Add(3);
				domainElementTypeIDs.Add(24);
				domainElementTypeIDs.Add(4);
				domainElementTypeIDs.Add(10);
				domainElementTypeIDs.Add(14);
				domainElementTypeIDs.Add(2);
				domainElementTypeIDs.Add(1);
				domainElementTypeIDs.Add(26);
				domainElementTypeIDs.Add(810);
				domainElementTypeIDs.Add(15);
				domainElementTypeIDs.Add(9);
				domainElementTypeIDs.Add(5);

				domainElementTypeIDs.Add(6);
				domainElementTypeIDs.Add(701);
				domainElementTypeIDs.Add(7);
				domainElementTypeIDs.Add(8);
				domainElementTypeIDs.Add(800);

				domainElementTypeIDs.Add(68);
				domainElementTypeIDs.Add(12);
				domainElementTypeIDs.Add(13);
				domainElementTypeIDs.Add(23);
				domainElementTypeIDs.Add(67);
				domainElementTypeIDs.Add(72);
				domainElementTypeIDs.Add(301);
				return domainElementTypeIDs;
			}
		}


		/// <summary>
		/// Written once, at the end of the constructor, and afterwards only read through
		/// Description; no other code in this class assigns it.
		/// </summary>
		IApplicationDescription m_description;

		public override IApplicationDescription Description
		{

			get
			{
				return m_description;
			}

		}
		public override bool SupportsScenarioComparison
		{
			get
			{
				return true;
			}
		}

		public override bool SupportsPolygonElementTypes
		{
			get
			{
				return true;
			}
		}

		public override bool SupportsEPS
		{
			get
			{
				// Casts Description to StormSewerProductApplicationDescriptionBase on every read.
				// A description of any other type makes this getter throw InvalidCastException.
				return ((StormSewerProductApplicationDescriptionBase)Description).SupportExtendedPeriodSimulation;
			}
		}

		public bool SupportsWaterDockingWindows
		{
			get
			{
				// Uses the same cast as SupportsEPS, so it also throws if the description is not a
				// StormSewerProductApplicationDescriptionBase.
				return ((StormSewerProductApplicationDescriptionBase)Description).SupportsWaterDockingWindows;
			}
		}

		public bool SupportsMultipleSystemHeadCurveTimes
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Auto-property with no initial value. It stays null until some caller assigns it, because
		/// nothing in this class sets it.
		/// </summary>
		public SyrofenParentFormModel ParentFormModel
		{
			get;
			set;
		}

		public override Guid LicensedModelSizeFeatureTrackingGuid
		{
			get
			{
				// Reads Description and LicensedFeatureSet on every call and passes the product
				// code and model size limit to the static helper below; neither value is cached.
				return GetLicensedModelSizeFeatureTrackingGuid(Description.HmiProduct, this.LicensedFeatureSet.ModelSizeLimit);
			}
		}

		/// <summary>
		/// The feature tracking GUID of a product's licensed model size. The licensing service hands
		/// these out and none is known here, so it gives Guid.Empty, which leaves the model size
		/// tracking of LicensedApplicationModel off (a plain stand-in).
		/// </summary>
		static Guid GetLicensedModelSizeFeatureTrackingGuid(int hmiProduct, int modelSizeLimit)
		{
			return Guid.Empty;
		}

		/// <summary>
		/// Two product codes turn quick graph off, and every other code defers to the base class.
		/// This override can therefore only switch the feature off, never on.
		/// </summary>
		public override bool SupportsQuickGraph {
			get {
				if (Description.HmiProduct == 9) {
					return false;
				} else if (Description.HmiProduct == 15) {
					return false;
				}
				return base.SupportsQuickGraph;
			}
		}

		/// <summary>
		/// Filters the assemblies offered to the text manager. The PondPack modelling-objects
		/// assembly is kept only for product code 12, and the Water modelling-objects assembly is
		/// always dropped. IncludeAssembly is never set to true, so every other assembly keeps the
		/// value it arrived with.
		/// </summary>
		protected override void HandleTextManagerAssemblyLoading(TextManagerEventArgs e)
		{
			// The unbraced inner if belongs to this outer if, so the product-code check applies
			// only to the PondPack assembly. GetName().Name is the simple assembly name, so
			// version and culture play no part in the match.
			if (e.Assembly.GetName().Name == "Syrofen.Domain.ModelingObjects.PondPack")
				if (Description.HmiProduct != 12) 
				{
					e.IncludeAssembly = false;
				}
			if (e.Assembly.GetName().Name == "Syrofen.Domain.ModelingObjects.Water")
				e.IncludeAssembly = false;
		}

		protected override DomainElementEventChannel NewDomainElementEventChannel()
		{
			// The event channel is created for the same engine name that the energy-cost metadata
			// and time-step lookups use.
			return new Syrofen.StormSewer.Application.StormSewerDomainElementEventChannel("IxsalioProductEngine");
		}

		/// <summary>
		/// Every factory created in this class receives this application model as its only
		/// constructor argument, so each can reach the description and the other settings above.
		/// </summary>
		protected override SyrofenEditorFormModelFactory NewEditorFormModelFactory()
		{
			return new StormSewerProductEditorFormModelFactory(this);
		}

		protected override GraphDefaultsManager NewGraphDefaultsManager()
		{
			// Both graph managers are the same class; false gives the graph defaults manager and
			// true the common graph fields manager. Casting HmiProduct to HmiProductBeta accepts
			// any integer, whether or not the enum defines it.
			return new StormSewerProductGraphDefaultsManager(false, (HmiProductBeta)Description.HmiProduct);
		}

		protected override GraphDefaultsManager NewCommonGraphFieldsManager()
		{
			return new StormSewerProductGraphDefaultsManager(true, (HmiProductBeta)Description.HmiProduct);
		}

		protected override DefaultLicensedFeatureModel NewLicensedFeatureModel(bool shouldCheckForLicense)
		{
			// Built from the window owner, the empty project, the licence check flag, the product
			// ID as an integer, the display version and this model.
			ActiveLicenseFeatureModel licenseModel = new ActiveLicenseFeatureModel(WindowOwner, EmptyProject, shouldCheckForLicense, (int)Description.ProductId, Description.DisplayVersion, this);
			// ExceedLicenseKey is set after construction but before the model is returned, so
			// callers always see it set.
			licenseModel.ExceedLicenseKey = "hfa.regExceededNumberOfInletsWithParams";
			return licenseModel;
		}

		/// <summary>
		/// Global user options are stored in a settings file of the graphical domain type, rooted
		/// at the given directory.
		/// </summary>
		protected override GlobalUserOptionsSettingsFile NewGlobalUserOptionsSettingsFile(string astringDirectory)
		{
			return new GraphicalDomainGlobalUserOptionsSettingsFile(astringDirectory);
		}

		/// <summary>
		/// Maps field names to numeric formatter keys. The initial capacity of 764 only pre-sizes
		/// the table and does not limit the number of entries. The collection initializer calls Add
		/// for each pair, and Hashtable.Add throws ArgumentException on a repeated key, so one
		/// duplicate makes this whole method fail. Lookups are exact and case-sensitive, a field
		/// not listed returns null from the indexer, and several fields map to "none".
		/// </summary>
		protected override Hashtable NewNumericFormatterMap()
		{
			return new Hashtable(764)
			   {
				   {"Outfall_Station", "stationformatter"},
				   {"SurfaceDepthAreaList_Depth", "elevation"},
				   {"SurfaceDepthAreaList_Area", "area_medium"},
				   {"SurfaceConstantAreaType_SurfaceConstantArea", "area"},
				   {"CircularStructureType_Diameter", "diameter"},
				   {"BoxStructureType_Length", "width"},
				   {"BoxStructureType_Width", "width"},
				   {"Physical_SurchargedDepth", "length"},
				   {"MaximumCapacityType_MaximumInflow", "flow"},
				   {"HydologicRatingCurveListItem_TotalInletInflow", "flow"},
				   {"HydologicRatingCurveListItem_InletCapture", "flow"},
				   {"PercentCaptureType_PercentCaptureEfficiency", "percent"},
				   {"ElevationAreaListItem_PondElevation", "elevation"},
				   {"ElevationAreaListItem_PondArea", "area_medium"},
				   {"ElevationAreaListItem_VoidSpace", "percent"},
				   {"ElevationVolumeListItem_PondElevation", "elevation"},
				   {"ElevationVolumeListItem_PondVolume", "volumeunit"},
				   {"ElevationVolumeListItem_VoidSpace", "percent"},
				   {"PipeVolumeType_UpstreamInvert", "elevation"},
				   {"PipeVolumeType_DownstreamInvert", "elevation"},
				   {"PipeVolumeType_PipeDiameter", "diameter"},
				   {"PipeVolumeType_Length", "length"},
				   {"VolumeFunctionType_PondInvertElevation", "elevation"},
				   {"VolumeFunctionType_PondMaxDepth", "elevation"},
				   {"VolumeFunctionType_PondCoeff", "coefficient"},
				   {"VolumeFunctionType_PondExponent", "coefficient"},
				   {"VolumeFunctionType_PondConstant", "coefficient"},
				   {"Physical_GroundElevation", "elevation"},
				   {"Physical_GutterManningsN", "roughness_mannings"},
				   {"TrapizoidalCxType_CxChannelDepth", "elevation"},
				   {"TrapizoidalCxType_CxRightSideSlope", "sideslope"},
				   {"TrapizoidalCxType_CxLeftSideSlope", "sideslope"},
				   {"TrapizoidalCxType_CxBottomWidth", "length"},
				   {"GradualType_TransitionLength", "length"},
				   {"Physical_TransitionLength", "length"},
				   {"Physical_TopElevation", "elevation"},
				   {"Physical_PressureJunctionElevation", "elevation"},
				   {"ConstantFlowType_Flow", "flow"},
				   {"AverageInfiltrationType_AverageInfiltration", "infiltrationrate"},
				   {"Physical_ManningsN", "roughness_mannings"},
				   {"Physical_DarcyWeisbachE", "roughness_darcyweisbach"},
				   {"Physical_HazenWilliamsC", "roughness_hazenwilliams"},
				   {"Physical_KuttersN", "roughness_kutters"},
				   {"Physical_UserDefinedLength", "length"},
				   {"Physical_UpstreamInvert", "elevation"},
				   {"Physical_DownstreamInvert", "elevation"},
				   {"Physical_PercentConduitCapacity", "percent"},
				   {"ConduitRise", "length"},
				   {"ConduitSpan", "length"},
				   {"ConduitDiameter", "diameter"},
				   {"CulvertK", "culvertcoefficient"},
				   {"CulvertC", "culvertcoefficient"},
				   {"CulvertM", "culvertcoefficient"},
				   {"CulvertY", "culvertcoefficient"},
				   {"CulvertSlopeCorrection", "coefficient"},
				   {"CulvertKe", "coefficient"},
				   {"CulvertKr", "coefficient"},
				   {"Physical_RoadwayCrestElevation", "elevation"},
				   {"Physical_MaximumOvertoppingDepth", "depth_large"},
				   {"Physical_CulvertDepthIncrement", "depth_large"},
				   {"Physical_RoadwayCrossSectionLength", "length"},
				   {"Physical_MaximumTailwaterElevation", "elevation"},
				   {"Physical_RoadwayWeirCoefficient", "weircoefficient"},
				   {"WeirCDepthTable_WeirCoefficient", "weircoefficient"},
				   {"WeirCDepthTable_Depth", "depth_large"},
				   {"TrapezoidalChannelType_BaseWidth", "length"},
				   {"TrapezoidalChannelType_RightSideSlope", "sideslope"},
				   {"TrapezoidalChannelType_LeftSideSlope", "sideslope"},
				   {"CircularPipeType_CircularFillDepth", "elevation"},
				   {"RectRoundChannelType_RectBottomRadius", "width"},
				   {"RectTriangleChannelType_RectTriangleTriangleHeight", "width"},
				   {"PowerChannelType_PowerExponenet", "coefficient"},
				   {"ElevationWidthCurve_IrregClosedElevation", "elevation"},
				   {"ElevationWidthCurve_IrregClosedWidth", "width"},
				   {"Physical_UserDefinedBendAngle", "angle"},
				   {"Physical_RimElevation", "elevation"},
				   {"Physical_InvertElevation", "elevation"},
				   {"Physical_PipeDiameter", "diameter"},
				   {"Physical_TankBaseElevation", "elevation"},
				   {"Physical_TankMaximumElevation", "elevation"},
				   {"Physical_TankMaximumLevel", "elevation"},
				   {"CircularTankSectionType_TankDiameter", "diameter_large"},
				   {"NonCircularTankSectionType_TankAverageArea", "area"},
				   {"VariableAreaTankSectionType_TotalActiveVolume", "tankvolume"},
				   {"Physical_InactiveVolume", "tankvolume"},
				   {"DepthRatioVolumeRatioCurve_DepthRatio", "percent"},
				   {"DepthRatioVolumeRatioCurve_VolumeRatio", "percent"},
				   {"TankDepthAreaCurve_Depth", "elevation"},
				   {"TankDepthAreaCurve_Area", "area"},
				   {"VolumeFunctionTankSectionType_Coefficient", "coefficient"},
				   {"VolumeFunctionTankSectionType_Exponent", "coefficient"},
				   {"VolumeFunctionTankSectionType_Constant", "coefficient"},
				   {"Physical_TankMinimumElevation", "elevation"},
				   {"Physical_TankMinimumLevel", "elevation"},
				   {"Physical_TankLowAlarmLevel", "elevation"},
				   {"Physical_TankLowAlarmElevation", "elevation"},
				   {"Physical_WetWellPondedArea", "area_medium"},
				   {"DiversionRatingCurve_SystemFlow", "flow"},
				   {"DiversionRatingCurve_DivertedFlow", "flow"},
				   {"CutoffType_CutoffFlow", "flow"},
				   {"PseudoWeirType_MinimumFlow", "flow"},
				   {"PseudoWeirType_MaximumDepth", "length"},
				   {"PseudoWeirType_WeirLength", "length"},
				   {"PseudoWeirType_WeirCoefficient", "weircoefficient"},
				   {"FixedFlowType_PumpFlowTarget", "flow"},
				   {"FixedHeadType_MaximumRelativeSpeedFactor", "coefficient"},
				   {"FixedHeadType_TargetHead", "elevation"},
				   {"Physical_NodeElevation", "elevation"},
				   {"Physical_CurbOpeningLength", "length"},
				   {"Physical_GrateLength", "length"},
				   {"Physical_GrateCloggingFactor", "percent"},
				   {"Physical_SlotLength", "length"},
				   {"OnGradeType_LongitudinalSlope", "slope"},
				   {"OnGradeType_ManningsN", "roughness_mannings"},
				   {"GutterShapeType_RightSideSlope", "sideslope"},
				   {"GutterShapeType_LeftSideSlope", "sideslope"},
				   {"VShapedGutterType_CurbCrossSlope", "slope"},
				   {"Physical_MaximumGutterDepth", "depth_large"},
				   {"Physical_DitchBottomWidth", "length"},
				   {"Physical_RoadCrossSlope", "slope"},
				   {"Physical_GutterCrossSlope", "slope"},
				   {"Physical_GutterWidth", "length"},
				   {"IrregularGutterCrossSection_RelativeElevation", "elevation"},
				   {"IrregularGutterCrossSection_Station", "stationformatter" },
				   {"ParabolicGutterType_Height", "length"},
				   {"ParabolicGutterType_Width", "length"},
				   {"Physical_CompositeMinorLoss", "coefficient"},
				   {"Physical_CalculatedMinorLossCoefficient", "coefficient"},
				   {"Physical_LocalMinimumTractiveStress", "stressformatter"},
				   {"Physical_AirValveElevation", "elevation"},
				   {"Physical_VspbTargetHead", "elevation"},
				   {"Physical_MaximumRelativeSpeedFactor", "coefficient"},
				   {"IrregularChannelType_LeftBankStation", "stationformatter"},
				   {"IrregularChannelType_RightBankStation", "stationformatter"},
				   {"IrregularChannelType_StationsModifier", "roughness_mannings"},
				   {"IrregularChannelType_ElevationsModifier", "elevation"},
				   {"IrregularChannelType_MeanderModifier", "coefficient"},
				   {"IrregularChannelCollection_Station", "stationformatter"},
				   {"IrregularChannelCollection_Elevation", "elevation"},
				   {"IrregularChannelCollection_ManningsN", "roughness_mannings"},
				   {"IrregularChannelCollection_DarcyWeisbachE", "roughness_darcyweisbach"},
				   {"IrregularChannelCollection_HazenWilliamsC", "roughness_hazenwilliams"},
				   {"IrregularChannelCollection_KuttersN", "roughness_kutters"},
				   {"RoughnessDepthCurve_Depth", "depth"},
				   {"RoughnessDepthCurve_ManningsN", "roughness_mannings"},
				   {"RoughnessFlowCurve_ManningsN", "roughness_mannings"},
				   {"RoughnessFlowCurve_Flow", "flow"},
				   {"BankChannelType_LeftManningsN", "roughness_mannings"},
				   {"BankChannelType_ChannelManningsN", "roughness_mannings"},
				   {"BankChannelType_RightManningsN", "roughness_mannings"},
				   {"BankChannelType_LeftHazenWilliamsC", "roughness_hazenwilliams"},
				   {"BankChannelType_ChannelHazenWilliamsC", "roughness_hazenwilliams"},
				   {"BankChannelType_RightHazenWilliamsC", "roughness_hazenwilliams"},
				   {"BankChannelType_LeftDarcyWeisbachE", "roughness_darcyweisbach"},
				   {"BankChannelType_ChannelDarcyWeisbachE", "roughness_darcyweisbach"},
				   {"BankChannelType_RightDarcyWeisbachE", "roughness_darcyweisbach"},
				   {"BankChannelType_LeftKuttersN", "roughness_kutters"},
				   {"BankChannelType_ChannelKuttersN", "roughness_kutters"},
				   {"BankChannelType_RightKuttersN", "roughness_kutters"},
				   {"Physical_MaximumFlow", "flow"},
				   {"TimeElevationCurve_TideTime", "time_extended"},
				   {"TimeElevationCurve_TideElevation", "elevation"},
				   {"UserDefinedTwType_UserDefinedTailwater", "elevation"},
				   {"ElevationFlowCurveList_OutletElevation", "elevation"},
				   {"ElevationFlowCurveList_OutletFlow", "flow"},
				   {"CyclicTimeElevationCurve_CyclicTime", "time_extended"},
				   {"CyclicTimeElevationCurve_CyclicElevation", "elevation"},
				   {"UserDefinedWSElevationType_InitialElevation", "elevation"},
				   {"InitialSettings_TankInitialElevation", "elevation"},
				   {"InitialSettings_TankInitialLevel", "elevation"},
				   {"InitialSettings_RelativeSpeedFactor", "coefficient"},
				   {"InitialSettings_InitialDepth", "length"},
				   {"InitialSettings_InitialFlow", "flow"},
				   {"Hydrologic_TimeOfConcentration", "time_extended"},
				   {"TcMethodType_HydraulicLength", "length"},
				   {"TcMethodType_Slope", "slope"},
				   {"TcMethodType_ManningsN", "roughness_mannings"},
				   {"UserDefinedTcType_TcValue", "time_extended"},
				   {"TcMethodType_HydraulicRadius", "length"},
				   {"FaaType_OverlandQLength", "length"},
				   {"FaaType_RationalMethodC", "coefficient"},
				   {"TcMethodType_TcMultiplier", "coefficient"},
				   {"LengthAndVelocityType_Velocity", "velocity"},
				   {"ScsLagType_ScsCN", "coefficient"},
				   {"Tr55SheetFlowType_TwoYearTwentyFourHourPrecip", "depth"},
				   {"TcMethodType_FlowArea", "area"},
				   {"TcMethodType_WettedPerimeter", "length"},
				   {"EspeyWinslowType_ChannelFactor", "coefficient"},
				   {"EspeyWinslowType_PercentImpervious", "percent"},
				   {"RationalMethodType_RationalCCoefficient", "coefficient"},
				   {"CAreaCollection_CCoefficient", "coefficient"},
				   {"CAreaCollection_Area", "area_medium"},
				   {"GenericUnitHydrographType_ConvolutionTimeStep", "time_extended"},
				   {"GenericUnitHydrographCurve_UnitHydrographTime", "time_extended"},
				   {"GenericUnitHydrographCurve_UnitHydrographFlow", "flow"},
				   {"TriangularType_ShapeFactor", "coefficient"},
				   {"EpaSwmmRunoffMethodType_CharacteristicWidth", "length"},
				   {"EpaSwmmRunoffMethodType_Slope", "slope"},
				   {"EpaSwmmRunoffMethodType_PercentImpervious", "percent"},
				   {"EpaSwmmRunoffMethodType_ManningsNImpervious", "roughness_mannings"},
				   {"EpaSwmmRunoffMethodType_ManningsNPervious", "roughness_mannings"},
				   {"EpaSwmmRunoffMethodType_DepressionStorageImpervious", "depth"},
				   {"EpaSwmmRunoffMethodType_DepressionStoragePervious", "depth"},
				   {"EpaSwmmRunoffMethodType_ZeroPercentImpervious", "percent"},
				   {"EpaSwmmRunoffMethodType_PercentRouted", "percent"},
				   {"fLossType_fLoss", "intensity"},
				   {"GreenAndAmptType_MoistureDeficit", "coefficient"},
				   {"GreenAndAmptType_CapillarySuction", "depth"},
				   {"GreenAndAmptType_Ks", "intensity"},
				   {"ScsCnType_CN", "coefficient"},
				   {"LossMethodType_DryingTime", "time_medium"},
				   {"CnAreaList_CN", "coefficient"},
				   {"CnAreaList_Area", "area_medium"},
				   {"CnAreaList_PercentConnectedImperviousArea", "percent"},
				   {"CnAreaList_PercentUnconnectedImperviousArea", "percent"},
				   {"GenericHortonType_fc", "intensity"},
				   {"GenericHortonType_fo", "intensity"},
				   {"GenericHortonType_K", "reactionrate"},
				   {"GenericHortonType_InitialAbstraction", "depth"},
				   {"GenericHortonType_MaxVolume", "depth"},
				   {"Hydrologic_SurfaceElevation", "elevation"},
				   {"Hydrologic_GroundwaterFlowCoefficient", "coefficient"},
				   {"Hydrologic_GroundwaterFlowExponent", "coefficient"},
				   {"Hydrologic_SurfWaterFlowCoefficient", "coefficient"},
				   {"Hydrologic_SurfWaterFlowExponent", "coefficient"},
				   {"Hydrologic_SurfGwInteractionCoeff", "coefficient"},
				   {"Hydrologic_FixedSurfWaterDepth", "elevation"},
				   {"Hydrologic_Area", "area_medium"},
				   {"Hydrologic_CarryoverFlow", "flow"},
				   {"Hydrologic_TopWidthOverlandFlow", "length"},
				   {"Hydrologic_PercentInitiallySaturated", "percent"},
				   {"Hydrologic_LIDControlArea", "area_medium"},
				   {"Hydrologic_PercentImpArea", "percent"},
				   {"InfiltrationAndInflow_InfiltrationFlow", "flow"},
				   {"InfiltrationRatePerLoadingUnit", "flow"},
				   {"InfCountBasedType_InfiltrationUnitNumber", "coefficient"},
				   {"infHydrographCurve_infHydTime", "time_extended"},
				   {"infHydrographCurve_infHydFlow", "flow"},
				   {"InfPatternLoadType_infBaseFlow", "flow"},
				   {"FixedLoadType_FixedLoad", "flow"},
				   {"InflowPatternType_BaseInflow", "flow"},
				   {"InflowHydrographList_HydrographTime", "time_extended"},
				   {"InflowHydrographList_HydrographFlow", "flow"},
				   {"InfiltrationAndInflow_SewershedArea", "area_medium"},
				   {"RainfallRunoff_EvapFactor", "coefficient"},
				   {"RainfallHydrograph_Time", "time_extended"},
				   {"RainfallHydrograph_Flow", "flow"},
				   {"WaterQuality_CurbLength", "length"},
				   {"LandUsesCollection_PercentLandUseArea", "percent"},
				   {"InitialBuildupCollection_InitialBuildup", "massperarea"},
				   {"SanitaryPatternLoadType_SanitaryBaseFlow", "flow"},
				   {"SanitaryUnitLoadType_LoadingUnitNumber", "coefficient"},
				   {"SanitaryInflowHydrographCurve_SanitaryHydTime", "time_extended"},
				   {"SanitaryInflowHydrographCurve_SanitaryHydFlow", "flow_small"},
				   {"AbsoluteType_AbsoluteHeadloss", "elevation"},
				   {"GenericType_DownstreamHeadlossCoefficient", "coefficient"},
				   {"GenericType_UpstreamHeadlossCoefficient", "coefficient"},
				   {"StandardType_StandardHeadlossCoefficient", "coefficient"},
				   {"Headloss_ExpansionLossCoefficient", "coefficient"},
				   {"Headloss_ContractionLossCoefficient", "coefficient"},
				   {"Headloss_EntranceLossCoefficient", "coefficient"},
				   {"Headloss_ExitLossCoefficient", "coefficient"},
				   {"Headloss_AverageLossCoefficient", "coefficient"},
				   {"Operational_OnElevation", "elevation"},
				   {"Operational_OffElevation", "elevation"},
				   {"Design_DesiredSumpDepth", "elevation"},
				   {"Design_LocalMatchlineOffset", "elevation"},
				   {"Design_LocalMaximumSpreadInSag", "length"},
				   {"Design_LocalMaximumDepthInSag", "depth"},
				   {"Design_LocalMinimumEfficiencyGrade", "percent"},
				   {"Design_LocalMinVelocity", "velocity"},
				   {"Design_LocalMaxVelocity", "velocity"},
				   {"Design_LocalMinCover", "elevation"},
				   {"Design_LocalMaxCover", "elevation"},
				   {"Design_LocalMinSlope", "slope"},
				   {"Design_LocalMaxSlope", "slope"},
				   {"Design_LocalDesignPercentFull", "percent"},
				   {"Design_LocalMaxRise", "diameter"},
				   {"SystemFlows_KnownFlow", "flow"},
				   {"SystemFlows_AdditionalFlow", "flow"},
				   {"SystemFlows_ExternalCArea", "area_medium"},
				   {"SystemFlows_ExternalTc", "time_extended"},
				   {"Pollutant_RainConcentration", "concentration"},
				   {"Pollutant_GroundWaterConcentration", "concentration"},
				   {"Pollutant_PollutantDecayCoefficient", "reactionrate"},
				   {"Pollutant_CoFraction", "percent"},
				   {"Pollutant_IAndIConcentration", "concentration"},
				   {"Pollutant_DWFConcentration", "concentration"},
				   {"Aquifers_Porosity", "none"},
				   {"Aquifers_WiltingPoint", "none"},
				   {"Aquifers_FieldCapacity", "none"},
				   {"Aquifers_AquiferConductivity", "none"},
				   {"Aquifers_ConductivitySlope", "none"},
				   {"Aquifers_TensionSlope", "none"},
				   {"Aquifers_UpperEvaporationFraction", "none"},
				   {"Aquifers_LowerEvaporationDepth", "none"},
				   {"Aquifers_LowerGroundwaterLossRate", "none"},
				   {"Aquifers_BottomElevation", "none"},
				   {"Aquifers_WaterTableElevation", "none"},
				   {"Aquifers_UnsaturatedZoneMoisture", "none"},
				   {"LandUse_StreetCleaningInterval", "none"},
				   {"LandUse_PollutantAvailability", "none"},
				   {"LandUse_LastCleaned", "none"},
				   {"BuildupCollection_MaximumBuildup", "coefficient"},
				   {"BuildupCollection_BuildupRateConst", "coefficient"},
				   {"PowerBuildupFunctType_PowerConst", "none"},
				   {"SaturationBuildupFunctType_HalfSaturationConst", "none"},
				   {"TimeSeriesBuildupType_BuildUpScalingFactor", "coefficient"},
				   {"BuildupTimeSeries_BuildUpMassPerAreaPerTime", "coefficient"},
				   {"BuildupTimeSeries_BuildUpMassPerLengthPerTime", "coefficient"},
				   {"BuildupTimeSeries_Time", "time_extended"},
				   {"WashoffCollection_WashoffCoeff", "none"},
				   {"WashoffCollection_WashoffExp", "none"},
				   {"WashoffCollection_WashoffCleaningEff", "none"},
				   {"WashoffCollection_WashoffRemovalEff", "none"},
				   {"ControlStructureElement_CsCrestElevation", "elevation"},
				   {"CsOrificeStructureType_CsOrificeCoefficient", "coefficient"},
				   {"CsOrificeStructureType_OrificeOpenCloseTime", "time_short"},
				   {"CsCircleOrificeType_CsOrificeDiameter", "diameter"},
				   {"CsRectangleOrificeType_CsOrificeWidth", "width"},
				   {"CsRectangleOrificeType_CsOrificeHeight", "width"},
				   {"CsWeirStructureType_CsWeirCoefficient", "weircoefficient"},
				   {"CsWeirStructureType_CsWeirCanSurcharge", "weircansurcharge"},
				   {"CsWeirStructureType_CsTopElevation", "elevation"},
				   {"CsWeirStructureType_CsSideWeirCoefficient", "weircoefficientside"},
				   {"CsWeirStructureType_CsWeirLength", "length"},
				   {"CsVNotchWeirType_WeirAngle", "angle"},
				   {"CsTrapezoidalWeirType_WeirEndCoefficient", "weircoefficient"},
				   {"CsTrapezoidalWeirType_TrapSideSlope", "slope"},
				   {"CsConduitControlFunctionType_CsConduitControlCoefficient", "coefficient"},
				   {"CsConduitControlFunctionType_CsConduitControlExponent", "coefficient"},
				   {"ExtremeFlowSetupCollection_EffConstant", "coefficient"},
				   {"ExtremeFlowSetupCollection_EffAdjustmentMultiplier", "coefficient"},
				   {"DimensionlessUnitHydrographCurve_TOverTp", "coefficient"},
				   {"DimensionlessUnitHydrographCurve_QOverQp", "coefficient"},
				   {"RTKSet_RapidInflowR", "ratio"},
				   {"RTKSet_ModInfiltrationR", "ratio"},
				   {"RTKSet_SlowInfiltrationR", "ratio"},
				   {"RTKSet_RapidInflowT", "time_extended"},
				   {"RTKSet_ModInfiltrationT", "time_extended"},
				   {"RTKSet_SlowInfiltrationT", "time_extended"},
				   {"RTKSet_RapidInflowK", "ratio"},
				   {"RTKSet_ModInfiltrationK", "ratio"},
				   {"RTKSet_SlowInfiltrationK", "ratio"},
				   {"MassType_MassUnitsConversionFactor", "coefficient"},
				   {"TimeMassCurve_Time", "none"},
				   {"TimeMassCurve_MassRate", "none"},
				   {"TimeConcentrationCurve_Time", "time_extended"},
				   {"TimeConcentrationCurve_Concentration", "concentration"},
				   {"TimeSeries_ImportMinimumValue", "coefficient"},
				   {"TimeSeries_ImportMaximumValue", "none"},
				   {"DataTimeSeries_TimeFromStart", "time_extended"},
				   {"DataTimeSeries_Data", "coefficient"},
				   {"SnowPack_PlowableMinimumMeltCoefficient", "snowmeltcoefficientformatter"},
				   {"SnowPack_ImperviousMinimumMeltCoefficient", "snowmeltcoefficientformatter"},
				   {"SnowPack_PerviousMinimumMeltCoefficient", "snowmeltcoefficientformatter"},
				   {"SnowPack_PlowableMaximumMeltCoefficient", "snowmeltcoefficientformatter"},
				   {"SnowPack_ImperviousMaximumMeltCoefficient", "snowmeltcoefficientformatter"},
				   {"SnowPack_PerviousMaximumMeltCoefficient", "snowmeltcoefficientformatter"},
				   {"SnowPack_PlowableBaseTemperature", "temperature"},
				   {"SnowPack_ImperviousBaseTemperature", "temperature"},
				   {"SnowPack_PerviousBaseTemperature", "temperature"},
				   {"SnowPack_PlowableFreeWaterCapacity", "ratio"},
				   {"SnowPack_ImperviousFreeWaterCapacity", "ratio"},
				   {"SnowPack_PerviousFreeWaterCapacity", "ratio"},
				   {"SnowPack_PlowableInitialSnowDepth", "length_short"},
				   {"SnowPack_ImperviousInitialSnowDepth", "length_short"},
				   {"SnowPack_PerviousInitialSnowDepth", "length_short"},
				   {"SnowPack_PlowableInitialFreeWater", "length_short"},
				   {"SnowPack_ImperviousInitialFreeWater", "length_short"},
				   {"SnowPack_PerviousInitialFreeWater", "length_short"},
				   {"SnowPack_ImperviousDepthAtFullCover", "length_short"},
				   {"SnowPack_PerviousDepthAtFullCover", "length_short"},
				   {"SnowPack_SnowTransferredOut", "ratio"},
				   {"SnowPack_SnowRemovalDepth", "depth"},
				   {"SnowPack_SnowTransfereredImpervious", "ratio"},
				   {"SnowPack_SnowTransferredPervious", "ratio"},
				   {"SnowPack_SnowMeltImmediate", "ratio"},
				   {"SnowPack_SnowMovedCatchment", "ratio"},
				   {"SnowPack_PlowableImperviousArea", "ratio"},
				   {"RoughnessDepthCurve_KuttersN", "roughness_kutters"},
				   {"RoughnessDepthCurve_DarcyWeisbachE", "roughness_darcyweisbach"},
				   {"RoughnessDepthCurve_HazenWilliamsC", "roughness_hazenwilliams"},
				   {"RoughnessFlowCurve_KuttersN", "roughness_kutters"},
				   {"RoughnessFlowCurve_DarcyWeisbachE", "roughness_darcyweisbach"},
				   {"RoughnessFlowCurve_HazenWilliamsC", "roughness_hazenwilliams"},
				   {"CatalogConduitRise", "diameter"},
				   {"CatalogConduitSpan", "diameter"},
				   {"CatalogConduitDiameter", "diameter"},
				   {"TrapezoidalChannelType_BottomWidth", "length"},
				   {"PipeArchType_FullArea", "area"},
				   {"PipeArchType_BottomRadius", "diameter"},
				   {"PipeArchType_CornerRadius", "diameter"},
				   {"PipeArchType_TopRadius", "diameter"},
				   {"PipeArchType_BottomDistance", "diameter"},
				   {"BoxPipeType_BoxRise", "length"},
				   {"BoxPipeType_BoxSpan", "length"},
				   {"ConstantRoughnessType_ManningsN", "roughness_mannings"},
				   {"ConstantRoughnessType_KuttersN", "roughness_kutters"},
				   {"ConstantRoughnessType_DarcyWeisbachE", "roughness_darcyweisbach"},
				   {"ConstantRoughnessType_HazenWilliamsC", "roughness_hazenwilliams"},
				   {"IdahoPattern_PatternStartingMultiplier", "coefficient"},
				   {"IdahoPattern_MondayMultiplier", "coefficient"},
				   {"IdahoPattern_TuesdayMultiplier", "coefficient"},
				   {"IdahoPattern_WednesdayMultiplier", "coefficient"},
				   {"IdahoPattern_ThursdayMultiplier", "coefficient"},
				   {"IdahoPattern_FridayMultiplier", "coefficient"},
				   {"IdahoPattern_SaturdayMultiplier", "coefficient"},
				   {"IdahoPattern_SundayMultiplier", "coefficient"},
				   {"IdahoPattern_JanuaryMultiplier", "coefficient"},
				   {"IdahoPattern_FeburaryMultiplier", "coefficient"},
				   {"IdahoPattern_MarchMultiplier", "coefficient"},
				   {"IdahoPattern_AprilMultiplier", "coefficient"},
				   {"IdahoPattern_MayMultiplier", "coefficient"},
				   {"IdahoPattern_JuneMultiplier", "coefficient"},
				   {"IdahoPattern_JulyMultiplier", "coefficient"},
				   {"IdahoPattern_AugustMultiplier", "coefficient"},
				   {"IdahoPattern_SeptemberMultiplier", "coefficient"},
				   {"IdahoPattern_OctoberMultiplier", "coefficient"},
				   {"IdahoPattern_NovemberMultiplier", "coefficient"},
				   {"IdahoPattern_DecemberMultiplier", "coefficient"},
				   {"IdahoPattern_PatternStartingRelativeClosure", "percent"},
				   {"IdahoPattern_PatternStartingGateOpening", "percent"},
				   {"PatternCurve_TimeFromStart", "time_extended"},
				   {"PatternCurve_Multiplier", "coefficient"},
				   {"TransientValveCurve_TimeFromStart", "time_short"},
				   {"TransientValveCurve_RelativeClosure", "percent"},
				   {"TransientPumpCurve_TimeFromStart", "time_short"},
				   {"TransientPumpCurve_RelativeSpeedMultiplier", "coefficient"},
				   {"TransientTurbineCurve_TimeFromStart", "time_short"},
				   {"TransientTurbineCurve_GateOpeningPercent", "percent"},
				   {"ValveRelativeClosureCurve_TimeFromStart", "time_extended"},
				   {"ValveRelativeClosureCurve_RelativeClosure", "percent"},
				   {"IdahoPumpDefinition_MotorEfficiency", "percent"},
				   {"IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow", "flow"},
				   {"IdahoPumpDefinition_PumpAndMotorInertia", "inertia"},
				   {"IdahoPumpDefinition_FullSpeed", "rotationalfrequency"},
				   {"SpeedEfficiencyCurve_Speed", "coefficient"},
				   {"SpeedEfficiencyCurve_Efficiency", "percent"},
				   {"PumpFlowDepthCurve_Flow", "flow"},
				   {"PumpFlowDepthCurve_Depth", "depth"},
				   {"PumpFlowVolumeCurve_Flow", "flow"},
				   {"PumpFlowVolumeCurve_Volume", "volumeunit"},
				   {"DesignDischarge", "flow"},
				   {"DesignHead", "elevation"},
				   {"ShutoffHead", "elevation"},
				   {"MaxOperatingDischarge", "flow"},
				   {"MaxOperatingHead", "elevation"},
				   {"ConstantPowerType_PumpPower", "powerformatter"},
				   {"CustomExtendedType_MaxExtendedDischarge", "flow"},
				   {"PumpCurve_Discharge", "flow"},
				   {"PumpCurve_Head", "elevation"},
				   {"ConstantEfficiencyType_PumpEfficiency", "percent"},
				   {"BestEfficiencyPointType_BEPFlow", "flow"},
				   {"BestEfficiencyPointType_BEPEfficiency", "percent"},
				   {"DischargeEfficiencyCurve_Discharge", "flow"},
				   {"DischargeEfficiencyCurve_Efficiency", "efficiencycoefficient"},
				   { "StormEventsCollection_ReturnEvent", "time_long"},
				   {"IdfCurveEquationType_CoeffA", "coefficient"},
				   {"IdfCurveEquationType_CoeffB", "coefficient"},
				   {"IdfCurveEquationType_ExponN", "coefficient"},
				   {"IdfPolynomialLogType_CoeffA", "coefficient"},
				   {"IdfPolynomialLogType_CoeffB", "coefficient"},
				   {"IdfPolynomialLogType_CoeffC", "coefficient"},
				   {"IdfPolynomialLogType_CoeffD", "coefficient"},
				   {"StormEvent_StartTime", "time_extended"},
				   {"StormEvent_EndTime", "time_extended"},
				   {"StormEvent_Increment", "time_extended"},
				   {"StormEvent_StormEventDepth", "depth"},
				   {"StormEvent_StormEventDuration", "time_extended"},
				   {"RainDataFileType_TimeInterval", "time_extended"},
				   {"StormEventsCollection_SnowCatchFactor", "coefficient"},
				   {"IDFCurve_IDFTime", "time_extended"},
				   {"IDFCurve_IDFIntensity", "rainfallintensity"},
				   {"StormEventDepths_StormEventDepth", "depth"},
				   {"StormEventIntensities_StormEventIntensity", "rainfallintensity"},
				   {"Hydro35Type_TwoYearFiveMinuteDepth", "depth"},
				   {"Hydro35Type_TwoYearFifteenMinuteDepth", "depth"},
				   {"Hydro35Type_TwoYearSixtyMinuteDepth", "depth"},
				   {"Hydro35Type_OneHundredYearFiveMinuteDepth", "depth"},
				   {"Hydro35Type_OneHundredYearFifteenMinuteDepth", "depth"},
				   {"Hydro35Type_OneHundredYearSixtyMinuteDepth", "depth"},
				   {"TableEquationType_CoeffA", "coefficient"},
				   {"TableEquationType_CoeffB", "coefficient"},
				   {"TableEquationType_ExponM", "coefficient"},
				   {"TableEquationType_ExponN", "coefficient"},
				   {"UnitSanitaryLoad_UnitLoad", "flow_small"},
				   {"AreaBasedType_AreaPopulationEquivalent", "population"},
				   {"CountBasedType_CountPopEquivalent", "population"},
				   {"DischargeBasedType_DischargePopEquivalent", "population"},
				   {"CompositeOutletStructure_MinTwTol", "elevation"},
				   {"CompositeOutletStructure_MaxTwTol", "elevation"},
				   {"CompositeOutletStructure_MinHwTol", "elevation"},
				   {"CompositeOutletStructure_MaxHwTol", "elevation"},
				   {"CompositeOutletStructure_MinQTol", "flow_tolerance"},
				   {"CompositeOutletStructure_MaxQTol", "flow_tolerance"},
				   {"OutletStructureList_Elevation", "elevation"},
				   {"OutletStructureList_E1", "elevation"},
				   {"OutletStructureList_E2", "elevation"},
				   {"OrificeType_OrificeCoefficient", "coefficient"},
				   {"CircularOrificeType_OrificeDiameter", "diameter"},
				   {"AreaOrificeType_OrificeArea", "area"},
				   {"PerpendicularOrificeType_TopElevation", "elevation"},
				   {"PerpendicularOrificeType_DatumElevation", "elevation"},
				   {"RiserType_OrificeCoefficient", "coefficient"},
				   {"RiserType_WeirCoefficient", "weircoefficient"},
				   {"RiserType_TransitionElevation", "elevation"},
				   {"RiserType_TransitionHeight", "length"},
				   {"RiserType_Kreverse", "coefficient"},
				   {"RiserType_ManningsN", "coefficient"},
				   {"RiserType_Kev", "coefficient"},
				   {"RiserType_CrossoverElevation", "elevation"},
				   {"RiserType_RiserEntranceVelocityLossCoefficient", "coefficient"},
				   {"StandPipeType_Diameter", "diameter"},
				   {"InletBoxType_OrificeArea", "area"},
				   {"InletBoxType_WeirLength", "length"},
				   {"WeirType_WeirCoefficient", "weircoefficient"},
				   {"WeirType_LowestElevation", "elevation"},
				   {"WeirType_DischargeCoefficient", "coefficient"},
				   {"VNotchWeirType_VNotchAngle", "angle"},
				   {"IrregularWeirList_WeirX", "stationformatter"},
				   {"IrregularWeirList_WeirY", "length"},
				   {"RectangularWeirType_WeirLength", "length"},
				   {"ElevationFlowCurve_OutletElevation", "elevation"},
				   {"ElevationFlowCurve_OutletDischarge", "flow"},
				   {"CulvertType_Length", "length"},
				   {"CulvertType_UpstreamInvert", "elevation"},
				   {"CulvertType_DownstreamInvert", "elevation"},
				   {"CulvertType_HWDEndUnsubmerged", "coefficient"},
				   {"CulvertType_HWDBeginSubmerged", "coefficient"},
				   {"CulvertType_K", "culvertcoefficient"},
				   {"CulvertType_C", "culvertcoefficient"},
				   {"CulvertType_M", "culvertcoefficient"},
				   {"CulvertType_Y", "culvertcoefficient"},
				   {"CulvertType_ManningsN", "roughness_mannings"},
				   {"CulvertType_Ke", "coefficient"},
				   {"CulvertType_Kr", "coefficient"},
				   {"CulvertType_SlopeCorrectionFactor", "coefficient"},
				   {"CulvertType_ConvergenceTolerance", "elevation"},
				   {"CulvertType_BarrelLength", "length"},
				   {"CulvertType_ComputedSlope", "slope"},
				   {"CulvertType_T1Ratio", "coefficient"},
				   {"CulvertType_T2Ratio", "coefficient"},
				   {"CulvertType_T1Elevation", "elevation"},
				   {"CulvertType_T2Elevation", "elevation"},
				   {"CulvertType_T1Flow", "flow"},
				   {"CulvertType_T2Flow", "flow"},
				   {"CulvertType_Kb", "coefficient"},
				   {"CircularType_Diameter", "diameter"},
				   {"BoxType_Width", "width"},
				   {"BoxType_Height", "length"},
				   {"SpotElevationsHW_SpotElevation", "elevation"},
				   {"SpotElevationsTW_SpotElevation", "elevation"},
				   {"UserDefinedType_Minimum", "elevation"},
				   {"UserDefinedType_Maximum", "elevation"},
				   {"UserDefinedType_Step", "elevation"},
				   {"InterconnectedPondsType_Minimum", "elevation"},
				   {"InterconnectedPondsType_Maximum", "elevation"},
				   {"InterconnectedPondsType_Step", "elevation"},
				   {"HeadFlowCurve_Head", "elevation"},
				   {"HeadFlowCurve_Flow", "flow"},
				   {"WeirDepthCoefficientTable_WeirDepth", "depth"},
				   {"WeirDepthCoefficientTable_WeirCoefficient", "weircoefficient"},
				   {"WeirSubmergenceTable_HwTwRatio", "ratio"},
				   {"WeirSubmergenceTable_QMultiplier", "coefficient"},
				   {"SWMMRTKUnitHydrographSet_DefaultShortTermR", "percent"},
				   {"SWMMRTKUnitHydrographSet_DefaultShortTermT", "time_extended"},
				   {"SWMMRTKUnitHydrographSet_DefaultShortTermK", "percent"},
				   {"SWMMRTKUnitHydrographSet_DefaultShortTermMaximumDepth", "depth"},
				   {"SWMMRTKUnitHydrographSet_DefaultShortTermRecoveryRate", "infiltrationrate"},
				   {"SWMMRTKUnitHydrographSet_DefaultShortTermStartingDepth", "depth"},
				   {"SWMMRTKUnitHydrographSet_DefaultMediumTermR", "percent"},
				   {"SWMMRTKUnitHydrographSet_DefaultMediumTermT", "time_extended"},
				   {"SWMMRTKUnitHydrographSet_DefaultMediumTermK", "percent"},
				   {"SWMMRTKUnitHydrographSet_DefaultMediumTermMaximumDepth", "depth"},
				   {"SWMMRTKUnitHydrographSet_DefaultMediumTermRecoveryRate", "infiltrationrate"},
				   {"SWMMRTKUnitHydrographSet_DefaultMediumTermStartingDepth", "depth"},
				   {"SWMMRTKUnitHydrographSet_DefaultLongTermR", "percent"},
				   {"SWMMRTKUnitHydrographSet_DefaultLongTermT", "time_extended"},
				   {"SWMMRTKUnitHydrographSet_DefaultLongTermK", "percent"},
				   {"SWMMRTKUnitHydrographSet_DefaultLongTermMaximumDepth", "depth"},
				   {"SWMMRTKUnitHydrographSet_DefaultLongTermRecoveryRate", "infiltrationrate"},
				   {"SWMMRTKUnitHydrographSet_DefaultLongTermStartingDepth", "depth"},
				   {"MonthlyOverrideList_ShortTermR", "percent"},
				   {"MonthlyOverrideList_ShortTermT", "time_extended"},
				   {"MonthlyOverrideList_ShortTermK", "percent"},
				   {"MonthlyOverrideList_ShortTermMaximumDepth", "depth"},
				   {"MonthlyOverrideList_ShortTermRecoveryRate", "infiltrationrate"},
				   {"MonthlyOverrideList_ShortTermStartingDepth", "depth"},
				   {"MonthlyOverrideList_MediumTermR", "percent"},
				   {"MonthlyOverrideList_MediumTermT", "time_extended"},
				   {"MonthlyOverrideList_MediumTermK", "percent"},
				   {"MonthlyOverrideList_MediumTermMaximumDepth", "depth"},
				   {"MonthlyOverrideList_MediumTermRecoveryRate", "infiltrationrate"},
				   {"MonthlyOverrideList_MediumTermStartingDepth", "depth"},
				   {"MonthlyOverrideList_LongTermR", "percent"},
				   {"MonthlyOverrideList_LongTermT", "time_extended"},
				   {"MonthlyOverrideList_LongTermK", "percent"},
				   {"MonthlyOverrideList_LongTermMaximumDepth", "depth"},
				   {"MonthlyOverrideList_LongTermRecoveryRate", "infiltrationrate"},
				   {"MonthlyOverrideList_LongTermStartingDepth", "depth"},
				   {"Inlet_StructureLength", "length"},
				   {"Inlet_StructureWidth", "length"},
				   {"DesignLengthCollection_DesignLength", "length"},
				   {"InletType_GrateWidth", "length"},
				   {"InletType_DefaultGrateLength", "length"},
				   {"InletType_CurbOpeningHeight", "length_short"},
				   {"InletType_DefaultCurbOpeningLength", "length"},
				   {"InletType_LocalDepression", "length_short"},
				   {"InletType_DepressionWidth", "length_short"},
				   {"InletType_ThroatAngle", "angle"},
				   {"SlotType_SlotWidth", "length"},
				   {"SlotType_DefaultSlotLength", "length"},
				   {"InletInflowCaptureCurve_FlowToInlet", "flow"},
				   {"InletInflowCaptureCurve_FlowCaptured", "flow"},
				   {"DepthCapturedFlowCurve_Depth", "depth"},
				   {"DepthCapturedFlowCurve_CapturedFlow", "flow"},
				   {"GenericFlowHeadlossCurve_Flow", "flow"},
				   {"GenericFlowHeadlossCurve_Headloss", "headlossformatter"},
				   {"HmiMinorLossCoefficient", "coefficient"},
				   {"ExtremeFlowFactor_CutOffValue", "coefficient"},
				   {"EffEquationType_EffC1", "coefficient"},
				   {"EffEquationType_EffC2", "coefficient"},
				   {"EffEquationType_EffC3", "coefficient"},
				   {"EffEquationType_EffE1", "coefficient"},
				   {"EffEquationType_EffE2", "coefficient"},
				   {"EffEquationType_EffM1", "coefficient"},
				   {"EffEquationType_EffM2", "coefficient"},
				   {"EffTableCurve_BaseLoad", "flow_small"},
				   {"EffTableCurve_ContributingPopulation", "population"},
				   {"EffTableCurve_ExtremeFlowFactor", "coefficient"},
				   {"ActionPumpSettingType_RelativeSpeedFactor", "coefficient"},
				   {"ActionTCVSettingType_HeadlossCoefficient", "coefficient"},
				   {"ActionFCVSettingType_Discharge", "flow"},
				   {"ActionPressureValveSettingType_HydraulicGrade", "elevation"},
				   {"ActionPressureValveSettingType_Pressure", "pressure"},
				   {"ElementType_Demand", "flow"},
				   {"ElementType_HydraulicGrade", "elevation"},
				   {"ElementType_Pressure", "pressure"},
				   {"ElementType_TankLevel", "elevation"},
				   {"ElementType_TankTimeToFill", "time_extended"},
				   {"ElementType_TankTimeToDrain", "time_extended"},
				   {"ElementType_Discharge", "flow"},
				   {"ElementType_HeadlossCoefficient", "coefficient"},
				   {"ElementType_RelativeSpeedFactor", "coefficient"},
				   {"ElementType_TankPercentFull", "percent"},
				   {"SystemDemandType_SystemDemand", "flow"},
				   {"TimeFromStartType_TimeFromStart", "time_extended"},
				   {"CatalogGutter_ManningsN", "roughness_mannings"},
				   {"CatalogGutter_DarcyWeisbachE", "roughness_darcyweisbach"},
				   {"CatalogGutter_HazenWilliamsC", "roughness_hazenwilliams"},
				   {"CatalogGutter_KuttersN", "roughness_kutters"},
				   {"ConventionalGutterType_GutterCrossSlope", "slope"},
				   {"ConventionalGutterType_RoadCrossSlope", "slope"},
				   {"ConventionalGutterType_GutterWidth", "length"},
				   {"TrapezoidalGutterType_BottomWidth", "length"},
				   {"LIDControl_SurfaceStorageDepth", "depth"},
				   {"LIDControl_VegetativeCoverFraction", "fraction"},
				   {"LIDControl_SurfaceManningsN", "roughness_mannings"},
				   {"LIDControl_SurfaceSlope", "slope"},
				   {"LIDControl_SwaleSideSlope", "sideslope"},
				   {"LIDControl_SoilThickness", "depth"},
				   {"LIDControl_SoilPorosity", "fraction"},
				   {"LIDControl_FieldCapacity", "fraction"},
				   {"LIDControl_WiltingPoint", "fraction"},
				   {"LIDControl_SoilConductivity", "infiltrationrate"},
				   {"LIDControl_SoilConductivitySlope", "fraction"},
				   {"LIDControl_SuctionHead", "depth"},
				   {"LIDControl_StorageHeight", "depth"},
				   {"LIDControl_StorageVoidRatio", "fraction"},
				   {"LIDControl_StorageConductivity", "infiltrationrate"},
				   {"LIDControl_StorageCloggingFactor", "coefficient"},
				   {"LIDControl_UnderdrainCoefficient", "infiltrationrate"},
				   {"LIDControl_UnderdrainExponent", "coefficient"},
				   {"LIDControl_UnderdrainHeights", "depth"},
				   {"LIDControl_UnderdrainDelay", "time_extended"},
				   {"LIDControl_PavementThickness", "depth"},
				   {"LIDControl_PavementVoidRatio", "fraction"},
				   {"LIDControl_ImperviousSurfaceFraction", "fraction"},
				   {"LIDControl_PavementPermeability", "infiltrationrate"},
				   {"LIDControl_PavementCloggingFactor", "coefficient"},
				   {"Hydrographs_StartTime", "time_extended"},
				   {"Hydrographs_Increment", "time_extended"},
				   {"Hydrographs_EndTime", "time_extended"},
				   {"Hydrographs_NewStartTime", "time_extended"},
				   {"Hydrographs_NewIncrement", "time_extended"},
				   {"Hydrographs_NewEndTime", "time_extended"},
				   {"HydrographCollection_Flow", "flow"},
				   {"ConstructHydrographCollection_Time", "time_extended"},
				   {"ConstructHydrographCollection_Flow", "flow"},
				   {"CivilStormDynamicEngine_OutputIncrement", "time_extended"},
				   {"CivilStormDynamicEngine_CalcTimeStep", "time_extended"},
				   {"CivilStormDynamicEngine_ReceedingLimbMultiplier", "coefficient"},
				   {"CivilStormDynamicEngine_VirtualFlowDepth", "flow_depth"},
				   {"EpsType_HydraulicTimeStep", "time_extended"},
				   {"EpsType_HydrologicTimeStep", "time_extended"},
				   {"GVFPressureEngine_PeakFlowRatio", "percent"},
				   {"GVFPressureEngine_WetWellIncrement", "length"},
				   {"GVFPressureEngine_GlobalMinimumTractiveStress", "stressformatter"},
				   {"EpsType_ReportingTimeStep", "time_extended"},
				   {"PressureEngine_Accuracy", "coefficient"},
				   {"GVFEngine_MinimumTimeOfConcentration", "time_extended"},
				   {"SwmmCalcOptionsType_AntecedantDryPeriod", "time_long"},
				   {"SwmmCalcOptionsType_ConduitLengthTimeStep", "time_short"},
				   {"SwmmCalcOptionsType_MinSurfaceArea", "area_medium"},
				   {"SwmmCalcOptionsType_DryStep", "time_extended"},
				   {"SwmmCalcOptionsType_RoutingTimeStep", "time_short"},
				   {"SwmmCalcOptionsType_SwmmOutputIncrement", "time_extended"},
				   {"SwmmCalcOptionsType_SwmmHydrologicIncrement", "time_extended"},
				   {"SwmmCalcOptionsType_MinimumConduitSlope", "slope"},
				   {"SwmmEngine_InletTransitionDepth", "depth_large"},
				   {"GVFEngine_FlowConvergenceTest", "coefficient"},
				   {"GVFEngine_HydraulicGradeConvergenceTest", "elevation"},
				   {"GVFEngine_MinimumStructureHeadloss", "headlossformatter"},
				   {"GVFEngine_FlatSubmerged", "coefficient"},
				   {"GVFEngine_FlatUnsubmerged", "coefficient"},
				   {"GVFEngine_DepressedSubmerged", "coefficient"},
				   {"GVFEngine_DepressedUnsubmerged", "coefficient"},
				   {"GVFEngine_HalfBenchSubmerged", "coefficient"},
				   {"GVFEngine_HalfBenchUnsubmerged", "coefficient"},
				   {"GVFEngine_FullBenchSubmerged", "coefficient"},
				   {"GVFEngine_FullBenchUnsubmerged", "coefficient"},
				   {"GVFEngine_ElevationEqualWithin", "elevation"},
				   {"GVFEngine_ImprovedBenchSubmerged", "coefficient"},
				   {"GVFEngine_ImprovedBenchUnsubmerged", "coefficient"},
				   {"GVFEngine_ExpansionFactor", "coefficient"},
				   {"GVFEngine_ContractionFactor", "coefficient"},
				   {"GVFEngine_ShapingAdjustment", "coefficient"},
				   {"GVFEngine_NonPipedFlowAdjustment", "coefficient"},
				   {"GVFEngine_FlatSubmergedCoefficient", "coefficient"},
				   {"GVFEngine_FlatUnsubmergedCoefficient", "coefficient"},
				   {"GVFEngine_DepressedSubmergedCoefficient", "coefficient"},
				   {"GVFEngine_DepressedUnsubmergedCoefficient", "coefficient"},
				   {"GVFEngine_HalfBenchSubmergedCoefficient", "coefficient"},
				   {"GVFEngine_HalfBenchUnsubmergedCoefficient", "coefficient"},
				   {"GVFEngine_FullBenchSubmergedCoefficient", "coefficient"},
				   {"GVFEngine_FullBenchUnsubmergedCoefficient", "coefficient"},
				   {"GVFEngine_ImprovedSubmergedCoefficient", "coefficient"},
				   {"GVFEngine_ImprovedUnsubmergedCoefficient", "coefficient"},
				   {"PondPackNumericalEngine_MiniumumTc", "time_extended"},
				   {"EpsType_Duration", "time_extended"},
				   {"EpaNetEngine_LiquidSpecificGravity", "specific_gravity"},
				   {"EpaNetEngine_MinPossiblePressure", "pressure"},
				   {"BendAngleBendLossCurve_BendAngle", "angle"},
				   {"BendAngleBendLossCurve_BendLossCoefficient", "coefficient"},
				   {"FloodwaveOptionsType_YIterationTolerance", "length"},
				   {"FloodwaveOptionsType_LPICoefficient", "coefficient"},
				   {"FloodwaveOptionsType_NRWeightingCoefficient", "coefficient"},
				   {"FloodwaveOptionsType_RelaxationWeightingCoefficient", "coefficient"},
				   {"FloodwaveOptionsType_ComputationDistance", "length"},
				   {"WarmStartType_WarmUpTime", "time_short"},
				   {"GVFPressureEngine_MinConvexC", "coefficient"},
				   {"ReportingTimeSteps_HydraulicTimeStep", "time_extended"},
				   {"ReportingTimeSteps_ReportingTimeStep", "time_extended"},
				   {"DarcyWeisbachType_KinematicViscosity", "kinematicviscosity"},
				   {"SwmmCalcOptionsType_TimeStepMultiplier", "percent"}
			   };
		}

		/// <summary>
		/// The editor model factory is handed this application model.
		/// </summary>
		protected override IEditorModelFactory NewEditorModelFactory()
		{
			return new StormSewerProductEditorModelFactory(this);
		}

		protected override IFactoryModel NewFactoryModel()
		{
			// Product codes 9 and 15 get the storm factory model; every other code, including
			// codes not listed anywhere in this class, gets the sewer factory model. The same two
			// codes turn quick graph off.
			if (Description.HmiProduct == 9 || Description.HmiProduct == 15)
			{
				return new StormSewerProduct.Support.Network.StormFactoryModel(this);
			}
			else
			{
				return new StormSewerProduct.Support.Network.SewerFactoryModel(this);
			}
		}

		/// <summary>
		/// Graphical report form models come from the general GraphicalReportFormModelFactory,
		/// while report sections come from the product-specific factory below.
		/// </summary>
		protected override GraphicalReportFormModelFactory NewGraphicalReportFormModelFactory()
		{
			return new GraphicalReportFormModelFactory(this);
		}

		protected override ReportSectionFactoryBase NewReportSectionFactory()
		{
			return new StormSewerProductReportSectionFactory(this);
		}

		/// <summary>
		/// base.PostStart runs first, so the SCADA context is built from the window owner and
		/// licensed feature set as they stand after base startup.
		/// </summary>
		protected override void PostStart()
		{
			base.PostStart();

			SetSCADALicenseContext();
		}

		/// <summary>
		/// Stores a new context in the static ScadaAdapter.SCADALicensingContext, replacing any
		/// earlier one. GetType().Name returns the runtime class name, so a derived model passes
		/// its own name, not this class's.
		/// </summary>
		private void SetSCADALicenseContext()
		{
			ScadaAdapter.SCADALicensingContext = new SCADALicensingContext(GetType().Name, Description.DisplayVersion, WindowOwner, LicensedFeatureSet, this);
		}
	}
}
