using System;
using System.Collections.Generic;
using System.Windows;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.UI.Integration.Support.Commands.Library;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing.UI.Integration.Support.Commands
{
	public abstract partial class RibbonUICommandFactoryBase : IRibbonUICommandFactory
	{
		#region Consts
		/// <summary>
		/// Not read by any code in this class.
		/// </summary>
		private const int DEFAULT_DICTIONARY_SIZE = 256;

		#endregion

		#region Class members

		/// <summary>
		/// Not read directly by any code in this class; the cache is reached through
		/// CreatedCommands.
		/// </summary>
		IDictionary<string, IRibbonUICommand> m_createdCommands;

		/// <summary>
		/// Built on first access to LayoutCommands; stays null until then.
		/// </summary>
		IRibbonUICommandCollection m_layoutCommands;
		
		#endregion

		#region Constructors

		/// <summary>
		/// The constructor keeps every argument as given and checks none of them for null.
		/// </summary>
		public RibbonUICommandFactoryBase( SyrofenParentFormUIModelBase parentFormUIModel,
		                                   DrawingControlDelegate drawingControlDelegate,
		                                   IParentFormEx parentForm, 
		                                   IRibbonServices ribbonServices )
		{
			// The command library is installed before any property is set. NewCommandLibrary is
			// virtual and called from this base constructor, so an override runs before the
			// derived constructor body and must not depend on fields that body sets.
			CommandLibrary.SetCommandLibrary( NewCommandLibrary() );

			ParentFormUIModel = parentFormUIModel;
			DrawingControlDelegate = drawingControlDelegate;
			ParentForm = parentForm;
			RibbonServices = ribbonServices;
		}

		#endregion

		#region Abstracts
		/// <summary>
		/// Subclasses must supply the Help, Import and Export commands. CreateCommand calls these
		/// for FileHelp, FileImport and FileExport.
		/// </summary>
		protected abstract IRibbonUICommand CreateHelpCommand();

		protected abstract IRibbonUICommand CreateImportCommand();

		protected abstract IRibbonUICommand CreateExportCommand();

		#endregion

		#region Properties

		protected SyrofenParentFormUIModelBase ParentFormUIModel { get; private set; }

		/// <summary>
		/// The parent form model is also the message handler, so this is null exactly when
		/// ParentFormUIModel is null.
		/// </summary>
		protected IMessageHandler MessageHandler => ParentFormUIModel;

		protected DrawingControlDelegate DrawingControlDelegate { get; private set; }

		protected IParentFormEx ParentForm { get; private set; }

		protected IRibbonServices RibbonServices { get; private set; }

		/// <summary>
		/// The collection is created on first read and reused afterwards. The check and the
		/// assignment are not synchronized.
		/// </summary>
		protected IRibbonUICommandCollection LayoutCommands =>
			m_layoutCommands ?? (m_layoutCommands = new RibbonCommandUICollection());

		#endregion

		#region Public Functions

		/// <param name="context">The context this command is being created.  If this command
		/// requires context relative to its creation, use <code>context</code> to determine it's
		/// appropriate behavior.</param>
		public IRibbonUICommand GetUICommand( string commandName, params object[] context )
		{
			// The cache is checked before anything else. A cached command is returned without
			// looking at context, so context only affects the first creation under a given name.
			if ( IsRibbonCommandCreated( commandName ) ) {
				return CreatedCommands[commandName];
			}
			// CreateCommand returns null for names it does not know, and any override may also
			// return null.
			IRibbonUICommand newCommand = CreateCommand( commandName, context );

			// A null result is not cached. Each later request for that name calls CreateCommand
			// again.
			if ( newCommand != null ) {
				// The command is stored under its own Name, not under commandName. Reuse only
				// works when the two are equal. If they differ, the next request misses the cache
				// and tries to store a second command under the same Name. Dictionary Add then
				// throws for the duplicate key.
				RegisterRibbonCommand( newCommand );
			}

			return newCommand;
		}

		/// <summary>
		/// Removes a command from the cache so the next GetUICommand call builds a fresh one. An
		/// unknown name is ignored.
		/// </summary>
		public void UnRegisterRibbonCommand( string name )
		{
			if ( CreatedCommands.ContainsKey( name ) ) {
				CreatedCommands.Remove( name );
			}
		}

		#endregion

		#region Virtual Functions

		/// <summary>
		/// Override this to install a derived library. It is called from the base constructor,
		/// before subclass fields are initialized.
		/// </summary>
		protected virtual CommandLibrary NewCommandLibrary()
		{
			return new CommandLibrary();
		}

		/// <summary>
		/// Maps a command name to its factory method. Only a few names read context:
		/// ToolsResetDocking, ElementTable, ToolsExternalTool and ToolsOptions. For those, an empty
		/// context throws IndexOutOfRangeException and an argument of the wrong type throws
		/// InvalidCastException. Every other name ignores context.
		/// </summary>
		protected virtual IRibbonUICommand CreateCommand( string commandName, params object[] context )
		{
			switch ( commandName ) {
				#region Analysis

				case CommandLibrary.AnalysisCalculationSummary:
					return CreateCalculationSummaryCommand();

				case CommandLibrary.AnalysisPostCalculationProcessor:
					return CreatePostCalculationProcessCommand();

				case CommandLibrary.AnalysisComputeCenter:
					return CreateComputeCenterCommand();

				case CommandLibrary.AnalysisScenarios:
					return CreateScenarioCommand();

				case CommandLibrary.AnalysisAlternatives:
					return CreateAlternativesCommand();

				case CommandLibrary.AnalysisCalculationOptions:
					return CreateCalculationOptionsCommand();

				case CommandLibrary.AnalysisUserNotifications:
					return CreateUserNotificationsCommand();

				case CommandLibrary.AnalysisValidate:
					return CreateValidateCommand();

				case CommandLibrary.AnalysisCompute:
					return CreateComputeCommand();

				case CommandLibrary.AnalysisBatchCompute:
					return CreateBatchRunCommand();

				case CommandLibrary.AnalysisTotalizingFlowMeters:
					return CreateTotalizingFlowMeterCommand();

				case CommandLibrary.AnalysisSystemHeadCurve:
					return CreateSystemHeadCurvesCommand();

				// This Tools name is handled inside the Analysis group. It must not appear again
				// in another case, because C# rejects duplicate case labels.
				case CommandLibrary.ToolsDatabaseUtilities:
					return CreateDatabaseUtilitiesCommand();

				#endregion
				#region File

				case CommandLibrary.FilePrint:
					return CreatePrintCommand();

				// These three cases call the abstract factories, so each subclass decides what
				// they produce.
				case CommandLibrary.FileHelp:
					return CreateHelpCommand();

				case CommandLibrary.FileImport:
					return CreateImportCommand();

				case CommandLibrary.FileExport:
					return CreateExportCommand();

				case CommandLibrary.FileRepositoryManagement:
					return CreateRepositoryCommand();

				case CommandLibrary.FileInfo:
					return CreateFileInfoCommand();

				case CommandLibrary.FileExit:
					return CreateStopApplicationCommand();

				case CommandLibrary.FileProperties:
					return CreateHydraulicModelPropertiesCommand();

				case CommandLibrary.FileSeed:
					return CreateSeedCommand();

				case CommandLibrary.FileUpdateServerCopy:
					return CreateUpdateServerCopyCommand();

				case CommandLibrary.FileCreateRepository:
					return CreateCreateRepositoryCommand();

				case CommandLibrary.FileUpdateRepository:
					return CreateUpdateRepositoryCommand();

				case CommandLibrary.FileNewFromSeed:
					return CreateNewFromSeedCommand();

				case CommandLibrary.FileSaveToSeed:
					return CreateSaveToSeedCommand();

                case CommandLibrary.FileExportDXF:
                    return CreateExportDXFCommand();

				case CommandLibrary.FileExportSubmodels:
					return CreateExportSubmodelCommand();

				case CommandLibrary.FileExportPublishIModel:
					return CreatePublishIModelCommand();

				case CommandLibrary.FileExportPublishMapIModel:
					return CreatePublishMapIModelCommand();

				case CommandLibrary.FileExportTables:
					return CreateExportTablesCommand();

				case CommandLibrary.FileImportSubmodels:
					return CreateImportSubmodelCommand();

				case CommandLibrary.FileNew:
					return CreateFileNewCommand();

				case CommandLibrary.FileOpen:
					return CreateFileOpenCommand();

				case CommandLibrary.FileClose:
					return CreateFileCloseCommand();

				case CommandLibrary.FileCloseAll:
					return CreateFileCloseAllCommand();

				case CommandLibrary.FileSave:
					return CreateFileSaveCommand();

				case CommandLibrary.FileSaveAs:
					return CreateFileSaveAsCommand();

				case CommandLibrary.FileSaveAll:
					return CreateFileSaveAllCommand();

				case CommandLibrary.FileSaveToPackageFile:
					return CreateFileSaveToPackageFileCommand();

				case CommandLibrary.FilePrintPreview:
					return CreatePrintPreviewCommand();

				case CommandLibrary.FilePrintSetup:
					return CreatePrintSetupCommand();

				case CommandLibrary.OpenFileLocation:
					return CreateOpenFileLocationCommand();

				case CommandLibrary.OpenProgramDataLocation:
					return CreateProgramDataLocationCommand();

				case CommandLibrary.OpenWorkingFolder:
					return CreateOpenWorkingFolderCommand();

				case CommandLibrary.OpenUserSettingsLocation:
					return CreateOpenUserSettingsLocationCommand();

				#endregion
				#region Edit

				case CommandLibrary.EditUndo:
					return CreateUndoCommand();

				case CommandLibrary.EditRedo:
					return CreateRedoCommand();

				case CommandLibrary.EditSelectByElement:
					return CreateSelectByElementCommand();

				#region Selection By Element

				// Selection-by-element commands. Each palette element type has its own factory
				// method.
				case CommandLibrary.SBEPaletteAirValve:
					return CreateSBEAirValveCommand();

				case CommandLibrary.SBEPaletteCatchBasin:
					return CreateSBECatchbasinCommand();

				case CommandLibrary.SBEPaletteCatchment:
					return CreateSBECatchmentCommand();

				case CommandLibrary.SBEPaletteChannel:
					return CreateSBEChannelCommand();

				case CommandLibrary.SBEPaletteConduit:
					return CreateSBEConduitCommand();

				case CommandLibrary.SBEPaletteCrossSectionNode:
					return CreateSBECrossSectionCommand();

				case CommandLibrary.SBEPaletteCustomerNode:
					return CreateSBECustomerCommand();

				case CommandLibrary.SBEPaletteDischargeToAtmosphere:
					return CreateSBEDischargeToAtmosphereCommand();

				case CommandLibrary.SBEPaletteFlowControlValve:
					return CreateSBEFCVCommand();

				case CommandLibrary.SBEPaletteGeneralPurposeValve:
					return CreateSBEGPVCommand();

				case CommandLibrary.SBEPaletteGutter:
					return CreateSBEGutterCommand();

				case CommandLibrary.SBEPaletteHammerCheckValve:
					return CreateSBECheckValveCommand();

				case CommandLibrary.SBEPaletteHeadwall:
					return CreateSBEHeadwallCommand();

				case CommandLibrary.SBEPaletteHydrant:
					return CreateSBEHydrantCommand();

				case CommandLibrary.SBEPaletteHydropneumaticTank:
					return CreateSBEHydroTankCommand();

				case CommandLibrary.SBEPaletteIsolationValve:
					return CreateSBEIsolationValveCommand();

				case CommandLibrary.SBEPaletteJunctionChamber:
					return CreateSBETransitionCommand();

				case CommandLibrary.SBEPaletteLateralLink:
					return CreateSBELateralCommand();

				case CommandLibrary.SBEPaletteLID:
					return CreateSBELIDCommand();

				case CommandLibrary.SBEPaletteManhole:
					return CreateSBEManholeCommand();

				case CommandLibrary.SBEPaletteOrificeBetweenPipes:
					return CreateSBEOrificeBetweenPipesCommand();

				case CommandLibrary.SBEPaletteOutfall:
					return CreateSBEOutfallCommand();

				case CommandLibrary.SBEPalettePeriodic:
					return CreateSBEPeriodicHeadFlowCommand();

				case CommandLibrary.SBEPalettePond:
					return CreateSBEPondCommand();

				case CommandLibrary.SBEPalettePondOutletStructure:
					return CreateSBEPondOutletStructureCommand();

				case CommandLibrary.SBEPalettePressureBreakerValve:
					return CreateSBEPBVCommand();

				case CommandLibrary.SBEPalettePressureJunction:
					return CreateSBEPressureJunctionCommand();

				case CommandLibrary.SBEPalettePressurePipe:
					return CreateSBEPressurePipeCommand();

				case CommandLibrary.SBEPalettePressureReducingValve:
					return CreateSBEPRVCommand();

				case CommandLibrary.SBEPalettePressureSustainingValve:
					return CreateSBEPSVCommand();

				case CommandLibrary.SBEPalettePropertyConnection:
					return CreateSBEPropertyConnectionCommand();

				case CommandLibrary.SBEPalettePump:
					return CreateSBEPumpCommand();

				case CommandLibrary.SBEPalettePumpStation:
					return CreateSBEPumpStationCommand();

				case CommandLibrary.SBEPaletteReservoir:
					return CreateSBEReservoirCommand();

				case CommandLibrary.SBEPaletteRuptureDisk:
					return CreateSBERuptureDiskCommand();

				case CommandLibrary.SBEPaletteSavSrv:
					return CreateSBESurgeValveCommand();

				case CommandLibrary.SBEPaletteScadaElement:
					return CreateSBESCADAElementCommand();

				case CommandLibrary.SBEPaletteSpotElevation:
					return CreateSBESpotElevationCommand();

				case CommandLibrary.SBEPaletteSurgeTank:
					return CreateSBESurgeTankCommand();

				case CommandLibrary.SBEPaletteTank:
					return CreateSBETankCommand();

				case CommandLibrary.SBEPaletteTapNode:
					return CreateSBETapCommand();

				case CommandLibrary.SBEPaletteThrottleControlValve:
					return CreateSBETCVCommand();

				case CommandLibrary.SBEPaletteTurbine:
					return CreateSBETurbineCommand();

				case CommandLibrary.SBEPaletteValveWithLinearAreaChange:
					return CreateSBEValveWithLinearAreaChangeCommand();

				case CommandLibrary.SBEPaletteVariableSpeedPumpBattery:
					return CreateSBEVSPBCommand();

				case CommandLibrary.SBEPaletteWetWell:
					return CreateSBEWetWellCommand();

				#endregion

				case CommandLibrary.EditSelectByAttribute:
					return CreateSelectByAttributeCommand();

				#region Selection By Property

				// Selection-by-attribute commands. They use the same element types as the
				// selection-by-element list above.
				case CommandLibrary.SBAPaletteAirValve:
					return CreateSBAAirValveCommand();

				case CommandLibrary.SBAPaletteCatchBasin:
					return CreateSBACatchbasinCommand();

				case CommandLibrary.SBAPaletteCatchment:
					return CreateSBACatchmentCommand();

				case CommandLibrary.SBAPaletteChannel:
					return CreateSBAChannelCommand();

				case CommandLibrary.SBAPaletteConduit:
					return CreateSBAConduitCommand();

				case CommandLibrary.SBAPaletteCrossSectionNode:
					return CreateSBACrossSectionCommand();

				case CommandLibrary.SBAPaletteCustomerNode:
					return CreateSBACustomerCommand();

				case CommandLibrary.SBAPaletteDischargeToAtmosphere:
					return CreateSBADischargeToAtmosphereCommand();

				case CommandLibrary.SBAPaletteFlowControlValve:
					return CreateSBAFCVCommand();

				case CommandLibrary.SBAPaletteGeneralPurposeValve:
					return CreateSBAGPVCommand();

				case CommandLibrary.SBAPaletteGutter:
					return CreateSBAGutterCommand();

				case CommandLibrary.SBAPaletteHammerCheckValve:
					return CreateSBACheckValveCommand();

				case CommandLibrary.SBAPaletteHeadwall:
					return CreateSBAHeadwallCommand();

				case CommandLibrary.SBAPaletteHydrant:
					return CreateSBAHydrantCommand();

				case CommandLibrary.SBAPaletteHydropneumaticTank:
					return CreateSBAHydroTankCommand();

				case CommandLibrary.SBAPaletteIsolationValve:
					return CreateSBAIsolationValveCommand();

				case CommandLibrary.SBAPaletteJunctionChamber:
					return CreateSBATransitionCommand();

				case CommandLibrary.SBAPaletteLateralLink:
					return CreateSBALateralCommand();

				case CommandLibrary.SBAPaletteLID:
					return CreateSBALIDCommand();

				case CommandLibrary.SBAPaletteManhole:
					return CreateSBAManholeCommand();

				case CommandLibrary.SBAPaletteOrificeBetweenPipes:
					return CreateSBAOrificeBetweenPipesCommand();

				case CommandLibrary.SBAPaletteOutfall:
					return CreateSBAOutfallCommand();

				case CommandLibrary.SBAPalettePeriodic:
					return CreateSBAPeriodicHeadFlowCommand();

				case CommandLibrary.SBAPalettePond:
					return CreateSBAPondCommand();

				case CommandLibrary.SBAPalettePondOutletStructure:
					return CreateSBAPondOutletStructureCommand();

				case CommandLibrary.SBAPalettePressureBreakerValve:
					return CreateSBAPBVCommand();

				case CommandLibrary.SBAPalettePressureJunction:
					return CreateSBAPressureJunctionCommand();

				case CommandLibrary.SBAPalettePressurePipe:
					return CreateSBAPressurePipeCommand();

				case CommandLibrary.SBAPalettePressureReducingValve:
					return CreateSBAPRVCommand();

				case CommandLibrary.SBAPalettePressureSustainingValve:
					return CreateSBAPSVCommand();

				case CommandLibrary.SBAPalettePropertyConnection:
					return CreateSBAPropertyConnectionCommand();

				case CommandLibrary.SBAPalettePump:
					return CreateSBAPumpCommand();

				case CommandLibrary.SBAPalettePumpStation:
					return CreateSBAPumpStationCommand();

				case CommandLibrary.SBAPaletteReservoir:
					return CreateSBAReservoirCommand();

				case CommandLibrary.SBAPaletteRuptureDisk:
					return CreateSBARuptureDiskCommand();

				case CommandLibrary.SBAPaletteSavSrv:
					return CreateSBASurgeValveCommand();

				case CommandLibrary.SBAPaletteScadaElement:
					return CreateSBASCADAElementCommand();

				case CommandLibrary.SBAPaletteSpotElevation:
					return CreateSBASpotElevationCommand();

				case CommandLibrary.SBAPaletteSurgeTank:
					return CreateSBASurgeTankCommand();

				case CommandLibrary.SBAPaletteTank:
					return CreateSBATankCommand();

				case CommandLibrary.SBAPaletteTapNode:
					return CreateSBATapCommand();

				case CommandLibrary.SBAPaletteThrottleControlValve:
					return CreateSBATCVCommand();

				case CommandLibrary.SBAPaletteTurbine:
					return CreateSBATurbineCommand();

				case CommandLibrary.SBAPaletteValveWithLinearAreaChange:
					return CreateSBAValveWithLinearAreaChangeCommand();

				case CommandLibrary.SBAPaletteVariableSpeedPumpBattery:
					return CreateSBAVSPBCommand();

				case CommandLibrary.SBAPaletteWetWell:
					return CreateSBAWetWellCommand();

				#endregion

                case CommandLibrary.PaletteSelect:
                    return CreatePaletteSelectCommand();

				case CommandLibrary.EditSelectByPolygon:
					return CreateSelectByPolygonCommand();

				case CommandLibrary.EditSelectAll:
					return CreateSelectAllCommand();

				case CommandLibrary.EditSelectionInvert:
					return CreateInvertSelectionCommand();

				case CommandLibrary.EditClearSelection:
					return CreateClearSelectionCommand();

				case CommandLibrary.EditClearHighlight:
					return CreateClearHighlightCommand();

				#endregion
				#region View

				#region Zoom tools

				case CommandLibrary.ViewZoomSettings:
					return CreateZoomSettingsCommand();

				case CommandLibrary.ViewShowZoomToolbar:
					return CreateShowZoomToolbarCommand();

				case CommandLibrary.ViewZoomExtents:
					return CreateZoomExtentsCommand();

				case CommandLibrary.ViewZoomWindow:
					return CreateZoomWindowCommand();

				case CommandLibrary.ViewZoomIn:
					return CreateZoomInCommand();

				case CommandLibrary.ViewZoomOut:
					return CreateZoomOutCommand();

				case CommandLibrary.ViewZoomRealtime:
					return CreateZoomRealTimeCommand();

				case CommandLibrary.ViewZoomCenter:
					return CreateZoomCenterCommand();

				case CommandLibrary.ViewZoomSelection:
					return CreateZoomSelectionCommand();

				case CommandLibrary.ViewZoomPrevious:
					return CreateZoomPreviousCommand();

				case CommandLibrary.ViewZoomNext:
					return CreateZoomNextCommand();

				#endregion

				case CommandLibrary.ViewPan:
					return CreatePanCommand();

				case CommandLibrary.EditDelete:
					return CreateDeleteCommand();

				case CommandLibrary.EditFindElement:
					return CreateFindElementCommand();

				#region Palette Layout

				// Layout palette commands. Each case builds the tool for drawing one element type.
				case CommandLibrary.PaletteLayoutLinks:
					return CreateLayoutLinksCommand();

				case CommandLibrary.PaletteLayoutNodes:
					return CreateLayoutNodesCommand();

				case CommandLibrary.PaletteLayoutPolygons:
					return CreateLayoutPolygonsCommand();

				case CommandLibrary.PaletteNonDomainElementsBorder:
					return CreateBorderLayoutCommand();

				case CommandLibrary.PaletteNonDomainElementsText:
					return CreateTextLayoutCommand();

				case CommandLibrary.PaletteNonDomainElementsLine:
					return CreateLinLayoutCommand();

				case CommandLibrary.PaletteConduit:
					return CreateConduitLayoutCommand();

				case CommandLibrary.PaletteLateralLink:
					return CreateLateralLayoutCommand();

				case CommandLibrary.PaletteChannel:
					return CreateChannelLayoutCommand();

				case CommandLibrary.PaletteGutter:
					return CreateGutterLayoutCommand();

				case CommandLibrary.PaletteManhole:
					return CreateManholeLayoutCommand();

				case CommandLibrary.PaletteCatchBasin:
					return CreateCatchBasinLayoutCommand();

				case CommandLibrary.PaletteJunctionChamber:
					return CreateTransitionLayoutCommand();

				case CommandLibrary.PaletteCrossSectionNode:
					return CreateCrossSectionLayoutCommand();

				case CommandLibrary.PaletteHeadwall:
					return CreateHeadwallLayoutCommand();

				case CommandLibrary.PaletteOutfall:
					return CreateOutfallLayoutCommand();

				case CommandLibrary.PaletteTapNode:
					return CreateTapLayoutCommand();

				case CommandLibrary.PalettePropertyConnection:
					return CreatePropertyConnectionLayoutCommand();

				case CommandLibrary.PaletteCatchment:
					return CreateCatchmentLayoutCommand();

				case CommandLibrary.PaletteLID:
					return CreateLIDLayoutCommand();

				case CommandLibrary.PalettePond:
					return CreatePondLayoutCommand();

				case CommandLibrary.PalettePondOutletStructure:
					return CreatePondOutletLayoutCommand();

				case CommandLibrary.PalettePressurePipe:
					return CreatePressurePipeLayoutCommand();

				case CommandLibrary.PalettePressureJunction:
					return CreatePressureJunctionLayoutCommand();

				case CommandLibrary.PaletteWetWell:
					return CreateWetWellLayoutCommand();

				case CommandLibrary.PalettePump:
					return CreatePumpLayoutCommand();

				// This layout case calls CreatePumpStationCommand. The method name has no Layout
				// suffix, unlike its neighbours.
				case CommandLibrary.PalettePumpStation:
					return CreatePumpStationCommand();

				case CommandLibrary.PaletteAirValve:
					return CreateAirValveLayoutCommand();

				case CommandLibrary.PaletteVariableSpeedPumpBattery:
					return CreateVSPBLayoutCommand();

				case CommandLibrary.PaletteScadaElement:
					return CreateSCADALayoutCommand();
					
				case CommandLibrary.PaletteCustomerNode:
					return CreateLayoutCustomerCommand();
					
				case CommandLibrary.PaletteDischargeToAtmosphere:
					return CreateLayoutDischargeToAtmosphereCommand();
					
				case CommandLibrary.PaletteHammerCheckValve:
					return CreateLayoutCheckValveCommand();
					
				case CommandLibrary.PaletteFlowControlValve:
					return CreateLayoutFCVCommand();
					
				case CommandLibrary.PaletteGeneralPurposeValve:
					return CreateLayoutGPVCommand();
					
				case CommandLibrary.PaletteHydrant:
					return CreateLayoutHydrantCommand();
					
				case CommandLibrary.PaletteHydropneumaticTank:
					return CreateLayoutHydroTankCommand();
					
				case CommandLibrary.PaletteIsolationValve:
					return CreateLayoutIsolationValveCommand();
					
				case CommandLibrary.PaletteOrificeBetweenPipes:
					return CreateLayoutOrificeBetweenPipesCommand();
					
				case CommandLibrary.PalettePeriodic:
					return CreateLayoutPeriodicCommand();
					
				case CommandLibrary.PalettePressureReducingValve:
					return CreateLayoutPRVCommand();
					
				case CommandLibrary.PalettePressureSustainingValve:
					return CreateLayoutPSVCommand();
					
				case CommandLibrary.PalettePressureBreakerValve:
					return CreateLayoutPBVCommand();
					
				case CommandLibrary.PaletteReservoir:
					return CreateLayoutReservoirCommand();
					
				case CommandLibrary.PaletteRuptureDisk:
					return CreateLayoutRuptureDiskCommand();
					
				case CommandLibrary.PaletteSavSrv:
					return CreateLayoutSurgeValveCommand();
					
				case CommandLibrary.PaletteSpotElevation:
					return CreateLayoutSpotElevationCommand();
					
				case CommandLibrary.PaletteSurgeTank:
					return CreateLayoutSurgeTankCommand();
					
				case CommandLibrary.PaletteTank:
					return CreateLayoutTankCommand();
					
				case CommandLibrary.PaletteThrottleControlValve:
					return CreateLayoutTCVCommand();
					
				case CommandLibrary.PaletteTurbine:
					return CreateLayoutTurbineCommand();
					
				case CommandLibrary.PaletteValveWithLinearAreaChange:
					return CreateLayoutValveWithLinearChangeCommand();
				
				#endregion
				
				case CommandLibrary.ComponentsEngineeringLibrary:
					return CreateEngineeringLibraryCommand();

				case CommandLibrary.ComponentsTimeSeriesFieldData:
					return CreateTimeSeriesFieldDataCommand();
				
				// Both names share one factory method. Each name still creates and caches its own
				// command. Both commands are stored by their Name, so the two results must carry
				// different names.
				case CommandLibrary.ViewDockingWindows:
				case CommandLibrary.ViewMoreViews:
					return CreateDockingViewsCommand();

				case CommandLibrary.ViewElementSymbology:
					return CreateElementSymbologyCommand();

				case CommandLibrary.ViewBackgroundLayers:
					return CreateBackgroundLayersCommand();

				case CommandLibrary.ViewNetworkNavigator:
					return CreateNetworkNavigatorCommand();

				case CommandLibrary.ViewSelectionSets:
					return CreateSelectionSetsCommand();

				case CommandLibrary.ViewQueries:
					return CreateQueriesCommand();

				case CommandLibrary.ViewPrototypes:
					return CreatePrototypesCommand();

				case CommandLibrary.ViewFlexTables:
					return CreateFlexTablesCommand();

				case CommandLibrary.ViewGraphs:
					return CreateGraphsCommand();

				case CommandLibrary.ViewQuickGraph:
					return CreateQuickGraphCommand();

				case CommandLibrary.ViewProfiles:
					return CreateProfilesCommand();

				case CommandLibrary.ViewContours:
					return CreateContoursCommand();

				case CommandLibrary.ViewDTM:
					return CreateTerrainModelsCommand();

				case CommandLibrary.ViewNamedViews:
					return CreateNamedViewsCommand();

				case CommandLibrary.ViewAerialView:
					return CreateAerialViewCommand();

				case CommandLibrary.ViewProperties:
					return CreatePropertiesCommand();

				case CommandLibrary.ViewCustomizations:
					return CreatePropertyGridCustomizationsCommand();
					
				case CommandLibrary.ToolsResetDocking:
					// context[0] must be a RoutedEventHandler. It is passed to the reset command
					// only when that command is first created.
					return CreateResetWorkspaceCommand( ( RoutedEventHandler )context[0] );

				case CommandLibrary.ViewRefreshDrawing:
					return CreateRefreshDrawingCommand();
				
				case CommandLibrary.ViewAutoRefresh:
					return CreateAutoRefreshCommand();
				
				#endregion
				#region Analysis

				case CommandLibrary.AnalysisStatistics:
					return CreateStatisticsCommand();

				case CommandLibrary.AnalysisEPSResultsBrowser:
					return CreateEPSResultsBrowserCommand();

				#endregion
				#region Reports

				case CommandLibrary.ReportXMLGenerated:
					return CreateCustomReportCommand();
					
				case CommandLibrary.ElementTable:
					// context[0] must be a DomainElementType, and context[1] is passed through
					// untyped. Caching is keyed by name only, so after the first call later calls
					// get the first command whatever element type they pass.
					return CreateElementTableCommand( ( DomainElementType )context[0], context[1] );

				case CommandLibrary.ReportScenarioSummary:
					return CreateScenarioSummaryCommand();
					
				case CommandLibrary.ReportProjectInventory:
					return CreateProjectInventoryCommand();

				case CommandLibrary.ReportPressurePipeInventory:
					return CreatePressurePipeInventoryCommand();

				case CommandLibrary.ReportConduitPressurePipeInventory:
					return CreateConduitPressurePipeInventoryCommand();

				case CommandLibrary.ReportOptions:
					return CreateReportOptionsCommand();
					
				#region Element Table

				// Element table commands for each palette type. They are separate from the generic
				// ElementTable case, which takes its element type from context.
				case CommandLibrary.MenuItemPaletteConduit:
					return CreateConduitElementTableCommand();

				case CommandLibrary.MenuItemPaletteChannel:
					return CreateChannelElementTableCommand();

				case CommandLibrary.MenuItemPaletteGutter:
					return CreateGutterElementTableCommand();

				case CommandLibrary.MenuItemPaletteCatchBasin:
					return CreateCatchbasinElementTableCommand();

				case CommandLibrary.MenuItemPaletteManhole:
					return CreateManholeElementTableCommand();

				case CommandLibrary.MenuItemPaletteJunctionChamber:
					return CreateTransitionElementTableCommand();

				case CommandLibrary.MenuItemPaletteCrossSectionNode:
					return CreateCrossSectionElementTableCommand();

				case CommandLibrary.MenuItemPaletteHeadwall:
					return CreateHeadwallElementTableCommand();

				case CommandLibrary.MenuItemPaletteOutfall:
					return CreateOutfallElementTableCommand();

				case CommandLibrary.MenuItemPalettePropertyConnection:
					return CreatePropertyConnectionElementTableCommand();

				case CommandLibrary.MenuItemPaletteWetWell:
					return CreateWetWellElementTableCommand();

				case CommandLibrary.MenuItemPalettePondOutletStructure:
					return CreatePondOutletElementTableCommand();

				case CommandLibrary.MenuItemPaletteCatchment:
					return CreateCatchmentElementTableCommand();

				case CommandLibrary.MenuItemPaletteLID:
					return CreateLIDElementTableCommand();

				case CommandLibrary.MenuItemPalettePond:
					return CreatePondElementTableCommand();

				case CommandLibrary.MenuItemPaletteCustomerNode:
					return CreateCustomerElementTableCommand();

				case CommandLibrary.MenuItemPaletteDischargeToAtmosphere:
					return CreateDischargeToAtmosphereElementTableCommand();

				case CommandLibrary.MenuItemPaletteFlowControlValve:
					return CreateFCVElementTableCommand();

				case CommandLibrary.MenuItemPaletteGeneralPurposeValve:
					return CreateGPVElementTableCommand();

				case CommandLibrary.MenuItemPaletteHammerCheckValve:
					return CreateCheckValveElementTableCommand();

				case CommandLibrary.MenuItemPaletteHydrant:
					return CreateHydrantElementTableCommand();

				case CommandLibrary.MenuItemPaletteHydropneumaticTank:
					return CreateHydroTankElementTableCommand();

				case CommandLibrary.MenuItemPaletteOrificeBetweenPipes:
					return CreateOrificeBetweenPipesElementTableCommand();

				case CommandLibrary.MenuItemPalettePeriodic:
					return CreatePeriodiHeadFlowElementTableCommand();

				case CommandLibrary.MenuItemPalettePressureBreakerValve:
					return CreatePBVElementTableCommand();

				case CommandLibrary.MenuItemPalettePressureReducingValve:
					return CreatePRVElementTableCommand();

				case CommandLibrary.MenuItemPalettePressureSustainingValve:
					return CreatePSVElementTableCommand();

				case CommandLibrary.MenuItemPalettePump:
					return CreatePumpElementTableCommand();

				case CommandLibrary.MenuItemPaletteReservoir:
					return CreateReservoirElementTableCommand();

				case CommandLibrary.MenuItemPaletteRuptureDisk:
					return CreateRuptureDiskElementTableCommand();

				case CommandLibrary.MenuItemPaletteSavSrv:
					return CreateSurgeValveElementTableCommand();

				case CommandLibrary.MenuItemPaletteSpotElevation:
					return CreateSpotElevationElementTableCommand();

				case CommandLibrary.MenuItemPaletteSurgeTank:
					return CreateSurgeTankElementTableCommand();

				case CommandLibrary.MenuItemPaletteTank:
					return CreateTankElementTableCommand();

				case CommandLibrary.MenuItemPaletteThrottleControlValve:
					return CreateTCVElementTableCommand();

				case CommandLibrary.MenuItemPaletteTurbine:
					return CreateTurbineElementTableCommand();

				case CommandLibrary.MenuItemPaletteValveWithLinearAreaChange:
					return CreateValveWithLinearAreaChangeElementTableCommand();

				case CommandLibrary.MenuItemPaletteAirValve:
					return CreateAirValveElementTableCommand();

				case CommandLibrary.MenuItemPaletteIsolationValve:
					return CreateIsolationValveElementTableCommand();

				case CommandLibrary.MenuItemPaletteLateralLink:
					return CreateLateralElementTableCommand();

				case CommandLibrary.MenuItemPalettePressureJunction:
					return CreatePressureJunctionElementTableCommand();

				case CommandLibrary.MenuItemPalettePressurePipe:
					return CreatePressurePipeElementTableCommand();

				case CommandLibrary.MenuItemPalettePumpStation:
					return CreatePumpStationElementTableCommand();

				case CommandLibrary.MenuItemPaletteScadaElement:
					return CreateScadaElementElementTableCommand();

				case CommandLibrary.MenuItemPaletteTapNode:
					return CreateTapElementTableCommand();

				case CommandLibrary.MenuItemPaletteVariableSpeedPumpBattery:
					return CreateVSPBElementTableCommand();

				#endregion

				#endregion
				#region Tools 

				case CommandLibrary.ToolsScenarioComparison:
					return CreateScenarioComparisonCommand();

				case CommandLibrary.ToolsActiveTopologySelection:
					return CreateActiveTopologySelectionCommand();

				case CommandLibrary.ToolsModelBuilder:
					return CreateModelBuilderCommand();

				case CommandLibrary.ToolsLoadBuilder:
					return CreateLoadBuilderCommand();

				case CommandLibrary.ToolsTRex:
					return CreateTRexCommand();

				case CommandLibrary.ToolsThiessenPolygon:
					return CreateThiessenPolygonCommand();

				case CommandLibrary.ToolsDesignStandards:
					return CreateDesignStandardsCommand();

				case CommandLibrary.ToolsStickyObjects:
					return CreateStickyObjectsCommand();

				case CommandLibrary.ToolsUDX:
					return CreateUDXCommand();

				case CommandLibrary.ToolsBatchSplitPipeTool:
					return CreateBatchSplitPipeCommand();

				case CommandLibrary.ToolsBranchLabeling:
					return CreateBranchLabelingCommand();

				case CommandLibrary.ToolsSubnetworkViewer:
					return CreateSubnetworkViewerCommand();

				case CommandLibrary.ToolsBatchMorph:
					return CreateBatchMorphCommand();

				case CommandLibrary.ToolsBatchMorphNodes:
					return CreateBatchMorphNodesCommand();

				case CommandLibrary.ToolsExternalTools:
					return CreateExternalToolsCommand();

				case CommandLibrary.ToolsExternalTool:
					// context[0] must be a string and context[1] an ExternalToolElement. Only the
					// first call under this name uses them. Later calls return the cached command.
					return CreateExternalToolCommand( ( string )context[0],
													  ( Framework.Manager.ExternalToolElement )context[1] );

				case CommandLibrary.ToolsExternalToolsCustomize:
					return CreateExternalToolsCustomizeCommand();

				case CommandLibrary.ToolsOptions:
					// context[0] must be an EventHandler. It is read only when the options command
					// is first created.
					return CreateOptionsCommand( ( EventHandler )context[0] );
					
				case CommandLibrary.ToolsCompactDatabase:
					return CreateCompactDatabaseCommand();

				case CommandLibrary.ToolsSynchronizeDrawing:
					return CreateSynchronizeDrawingCommand();

				case CommandLibrary.ToolsUpdateDatabaseCaches:
					return CreateUpdateDatabaseCacheCommand();

				case CommandLibrary.ToolsCopyCalculationFilesFromProjectDirectory:
					return CreateCopyCalculationFilesFromDirectoryCommand();
					
				case CommandLibrary.ToolsCopyCalculationFilesToProjectDirectory:
					return CreateCopyCalculationFilesToDirectoryCommand();
					
				case CommandLibrary.ToolsGISIDsTable:
					return CreateGISIDsTableCommand();
					
				case CommandLibrary.ToolsDeletedGISIDsTable:
					return CreateDeletedGISIDsTable();
					
				case CommandLibrary.ToolsChangeLog:
					return CreateChangeLogCommand();
					
				case CommandLibrary.ToolsTrackChanges:
					return CreateTrackChangesCommand();
					
				case CommandLibrary.ToolsDefaultChangeTracking:
					return CreateDefaultChangeTrackingCommand();
					
				case CommandLibrary.ToolsTrackChangesLock:
					return CreateTrackChangesLockCommand();
				
				#endregion
				#region CONNECTION
				
				case CommandLibrary.CONNECTAssociateProjectMenu:
					return CreateCONNECTAssociateProjectCommand();
				
				case CommandLibrary.CONNECTDisassociateProjectMenu:
					return CreateCONNECTDisassociateProjectCommand();
				
				case CommandLibrary.CONNECTPersonalPortalMenu:
					return CreateCONNECTPersonalPortalCommand();
				
				case CommandLibrary.CONNECTProjectPortalMenu:
					return CreateCONNECTProjectPortalCommand();
					
				case CommandLibrary.CONNECTProjectOptionsMenu:
					return CreateCONNECTProjectOptionsCommand();
				
				#endregion
				#region Help

				case CommandLibrary.HelpProductHelp:
					return CreateProductHelpCommand();
					
				case CommandLibrary.HelpQuickStartLessons:
					return CreateQuickStartLessonsCommand();
					
				case CommandLibrary.HelpWelcomeDialog:
					return CreateWelcomeDialogCommand();
					
				case CommandLibrary.HelpCheckForUpdates:
					return CreateCheckForUpdatesCommand();
					
				case CommandLibrary.HelpTraining:
					return CreateTrainingCommand();
					
				case CommandLibrary.HelpProfessionalServices:
					return CreateProfessionalServicesCommand();
					
				case CommandLibrary.HelpOnlineSupport:
					return CreateOnlineSupportCommand();
					
				case CommandLibrary.HelpDiscussionGroups:
					return CreateDiscussionGroupsCommand();
					
				case CommandLibrary.ViewRSSFeeds:
					return CreateRSSFeedsCommand();
					
				case CommandLibrary.HelpBentleyCom:
					return CreateBentleyComCommand();
					
				case CommandLibrary.HelpLicenseManagement:
					return CreateLicenseManageCommand();

				case CommandLibrary.HelpAboutProduct:
					return CreateHelpAboutCommand();
				
				case CommandLibrary.CONNECTAdvisor:
					return CreateCONNECTAdvisorCommand();

				#endregion
				// Unknown names return null. GetUICommand does not cache null, so a name that
				// stays unknown never throws here.
				default:
					return null;
			}
		}
		#endregion

		#region Private Functions
		/// <summary>
		/// The lookup key is the requested name. Registration, by contrast, uses the command's
		/// Name.
		/// </summary>
		private bool IsRibbonCommandCreated( string commandName )
		{
			return ( CreatedCommands.ContainsKey( commandName ) );
		}

		/// <summary>
		/// Dictionary Add throws ArgumentException if a command with this Name is already cached.
		/// </summary>
		private void RegisterRibbonCommand( IRibbonUICommand ribbonCommand )
		{
			CreatedCommands.Add( ribbonCommand.Name, ribbonCommand );
		}

		#endregion
	}
}
