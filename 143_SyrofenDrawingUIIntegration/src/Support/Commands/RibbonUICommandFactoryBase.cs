/*
 * Builds ribbon commands by name on demand and caches each one, so repeated requests for a name
 * return the same instance. GetUICommand first looks in the CreatedCommands dictionary. On a miss
 * it calls CreateCommand, a large switch that maps each RibbonButtonNames constant to a factory
 * method, and registers any non-null result under that command's own Name. UnRegisterRibbonCommand
 * drops an entry so the next request builds a fresh command. The constructor installs a command
 * library through CommandLibrary.SetCommandLibrary and stores the parent form model, drawing
 * control delegate, parent form and ribbon services that derived factories read through protected
 * properties. Subclasses must supply the help, import and export commands, and may override
 * CreateCommand or NewCommandLibrary.
 */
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
		private const int DEFAULT_DICTIONARY_SIZE = 256;

		#endregion

		#region Class members

		/// <summary>
		/// Name-to-command map; as a dictionary it holds at most one command per name.
		/// </summary>
		IDictionary<string, IRibbonUICommand> m_createdCommands;

		/// <summary>
		/// Left null until LayoutCommands is first read, which creates the collection and keeps it
		/// here.
		/// </summary>
		IRibbonUICommandCollection m_layoutCommands;
		
		#endregion

		#region Constructors

		/// <summary>
		/// Stores the four arguments as given, with no null checks, after the command library has
		/// been installed. A null argument only shows up later, when a derived factory method uses
		/// the matching property.
		/// </summary>
		public RibbonUICommandFactoryBase( SyrofenParentFormUIModelBase parentFormUIModel,
		                                   DrawingControlDelegate drawingControlDelegate,
		                                   IParentFormEx parentForm, 
		                                   IRibbonServices ribbonServices )
		{
			// NewCommandLibrary is virtual, so a derived override runs while this base constructor
			// executes. That is before the derived constructor body and before the four properties
			// below are assigned, so an override that reads them sees null. SetCommandLibrary is
			// called again on every construction of a factory.
			CommandLibrary.SetCommandLibrary( NewCommandLibrary() );

			// The properties have private setters, so outside this class these values can only be
			// read. After the constructor they hold whatever was passed in.
			ParentFormUIModel = parentFormUIModel;
			DrawingControlDelegate = drawingControlDelegate;
			ParentForm = parentForm;
			RibbonServices = ribbonServices;
		}

		#endregion

		#region Abstracts
		/// <summary>
		/// Subclasses must supply these three. CreateCommand reaches them through the FileHelp,
		/// FileImport and FileExport cases. A null return from any of them goes back to the caller
		/// of GetUICommand uncached, as with any unknown name.
		/// </summary>
		protected abstract IRibbonUICommand CreateHelpCommand();

		protected abstract IRibbonUICommand CreateImportCommand();

		protected abstract IRibbonUICommand CreateExportCommand();

		#endregion

		#region Properties

		protected SyrofenParentFormUIModelBase ParentFormUIModel { get; private set; }

		/// <summary>
		/// Exposes the same parent form model in its IMessageHandler role, so message handling and
		/// UI model calls go to one object. It is null whenever the model passed to the constructor
		/// was null.
		/// </summary>
		protected IMessageHandler MessageHandler => ParentFormUIModel;

		protected DrawingControlDelegate DrawingControlDelegate { get; private set; }

		protected IParentFormEx ParentForm { get; private set; }

		protected IRibbonServices RibbonServices { get; private set; }

		/// <summary>
		/// Created on the first read and kept, so every later read returns the same collection.
		/// Nothing in this class adds commands to it.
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
			// Cache hit: a command already registered under commandName is returned as is, and
			// this call's context arguments are ignored. Context therefore only shapes the first
			// creation. For example, a second ElementTable request with a different element type
			// gets the command built for the first request, if that command was registered under
			// the ElementTable name.
			if ( IsRibbonCommandCreated( commandName ) ) {
				return CreatedCommands[commandName];
			}
			// Cache miss: build through the virtual CreateCommand, so a derived override can
			// answer names that the base switch does not know.
			IRibbonUICommand newCommand = CreateCommand( commandName, context );

			// Null means no case matched. It is not stored, so each later request for the same
			// name runs CreateCommand again and again gets null. For example, an unmatched name
			// falls to the default case, null comes back here, and the cache stays unchanged.
			if ( newCommand != null ) {
				// Registration keys on ribbonCommand.Name, not on commandName. The cache check
				// above finds the command again only when the two strings are equal. If the Name
				// is already present, the dictionary Add throws instead of replacing the earlier
				// command.
				RegisterRibbonCommand( newCommand );
			}

			return newCommand;
		}

		/// <summary>
		/// Removes a cached command so that the next GetUICommand for that name builds a new one
		/// through CreateCommand. A name that is not cached is left alone, with no error.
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
		/// Called from the base constructor, before any derived constructor body runs. An override
		/// must not depend on fields or properties that constructors set up.
		/// </summary>
		protected virtual CommandLibrary NewCommandLibrary()
		{
			return new CommandLibrary();
		}

		/// <summary>
		/// Maps a button name to a newly built command without touching the cache; GetUICommand
		/// handles caching and registration. Each case label is a RibbonButtonNames constant, and
		/// C# rejects two equal constant labels in one switch, so every name listed here has a
		/// distinct value. An override can handle extra names and call this method for the rest.
		/// </summary>
		protected virtual IRibbonUICommand CreateCommand( string commandName, params object[] context )
		{
			// A switch on a string compares ordinally and is case sensitive, so a name that
			// differs only in letter case falls to default. A null commandName also reaches
			// default and yields null.
			switch ( commandName ) {
				#region Analysis

				// Analysis cases take no context and call a parameterless factory method each. The
				// #region groupings only organise the source and have no effect on matching.
				case RibbonButtonNames.AnalysisCalculationSummary:
					return CreateCalculationSummaryCommand();

				case RibbonButtonNames.AnalysisPostCalculationProcessor:
					return CreatePostCalculationProcessCommand();

				case RibbonButtonNames.AnalysisComputeCenter:
					return CreateComputeCenterCommand();

				case RibbonButtonNames.AnalysisScenarios:
					return CreateScenarioCommand();

				case RibbonButtonNames.AnalysisAlternatives:
					return CreateAlternativesCommand();

				case RibbonButtonNames.AnalysisCalculationOptions:
					return CreateCalculationOptionsCommand();

				case RibbonButtonNames.AnalysisUserNotifications:
					return CreateUserNotificationsCommand();

				case RibbonButtonNames.AnalysisValidate:
					return CreateValidateCommand();

				case RibbonButtonNames.AnalysisCompute:
					return CreateComputeCommand();

				case RibbonButtonNames.AnalysisBatchCompute:
					return CreateBatchRunCommand();

				case RibbonButtonNames.AnalysisTotalizingFlowMeters:
					return CreateTotalizingFlowMeterCommand();

				case RibbonButtonNames.AnalysisSystemHeadCurve:
					return CreateSystemHeadCurvesCommand();

				// A case answers its own constant no matter which region it sits in, so moving
				// cases between regions changes nothing at run time.
				case RibbonButtonNames.ToolsDatabaseUtilities:
					return CreateDatabaseUtilitiesCommand();

				#endregion
				#region File

				// File cases ignore context. Three of them call the abstract Help, Import and
				// Export creators, so what those buttons do comes entirely from the concrete
				// subclass.
				case RibbonButtonNames.FilePrint:
					return CreatePrintCommand();

				case RibbonButtonNames.FileHelp:
					return CreateHelpCommand();

				case RibbonButtonNames.FileImport:
					return CreateImportCommand();

				case RibbonButtonNames.FileExport:
					return CreateExportCommand();

				case RibbonButtonNames.FileRepositoryManagement:
					return CreateRepositoryCommand();

				case RibbonButtonNames.FileInfo:
					return CreateFileInfoCommand();

				case RibbonButtonNames.FileExit:
					return CreateStopApplicationCommand();

				case RibbonButtonNames.FileProperties:
					return CreateHydraulicModelPropertiesCommand();

				case RibbonButtonNames.FileSeed:
					return CreateSeedCommand();

				case RibbonButtonNames.FileUpdateServerCopy:
					return CreateUpdateServerCopyCommand();

				case RibbonButtonNames.FileCreateRepository:
					return CreateCreateRepositoryCommand();

				case RibbonButtonNames.FileUpdateRepository:
					return CreateUpdateRepositoryCommand();

				case RibbonButtonNames.FileNewFromSeed:
					return CreateNewFromSeedCommand();

				case RibbonButtonNames.FileSaveToSeed:
					return CreateSaveToSeedCommand();

                case RibbonButtonNames.FileExportDXF:
                    return CreateExportDXFCommand();

				case RibbonButtonNames.FileExportSubmodels:
					return CreateExportSubmodelCommand();

				case RibbonButtonNames.FileExportPublishIModel:
					return CreatePublishIModelCommand();

				case RibbonButtonNames.FileExportPublishMapIModel:
					return CreatePublishMapIModelCommand();

				case RibbonButtonNames.FileExportTables:
					return CreateExportTablesCommand();

				case RibbonButtonNames.FileImportSubmodels:
					return CreateImportSubmodelCommand();

				// File open, close and save variants each have their own name and factory method.
				// Each result is therefore cached separately under the Name it reports.
				case RibbonButtonNames.FileNew:
					return CreateFileNewCommand();

				case RibbonButtonNames.FileOpen:
					return CreateFileOpenCommand();

				case RibbonButtonNames.FileClose:
					return CreateFileCloseCommand();

				case RibbonButtonNames.FileCloseAll:
					return CreateFileCloseAllCommand();

				case RibbonButtonNames.FileSave:
					return CreateFileSaveCommand();

				case RibbonButtonNames.FileSaveAs:
					return CreateFileSaveAsCommand();

				case RibbonButtonNames.FileSaveAll:
					return CreateFileSaveAllCommand();

				case RibbonButtonNames.FileSaveToPackageFile:
					return CreateFileSaveToPackageFileCommand();

				case RibbonButtonNames.FilePrintPreview:
					return CreatePrintPreviewCommand();

				case RibbonButtonNames.FilePrintSetup:
					return CreatePrintSetupCommand();

				// These four location cases are matched like the File cases above them, with no
				// context.
				case RibbonButtonNames.OpenFileLocation:
					return CreateOpenFileLocationCommand();

				case RibbonButtonNames.OpenProgramDataLocation:
					return CreateProgramDataLocationCommand();

				case RibbonButtonNames.OpenWorkingFolder:
					return CreateOpenWorkingFolderCommand();

				case RibbonButtonNames.OpenUserSettingsLocation:
					return CreateOpenUserSettingsLocationCommand();

				#endregion
				#region Edit

				// Edit cases: undo and redo come first, then selection tools.
				case RibbonButtonNames.EditUndo:
					return CreateUndoCommand();

				case RibbonButtonNames.EditRedo:
					return CreateRedoCommand();

				// The general select-by-element button is separate from the per-element-type
				// entries that follow, and each is built by its own factory method.
				case RibbonButtonNames.EditSelectByElement:
					return CreateSelectByElementCommand();

				#region Selection By Element

				// Selection by element: one name per element type, each with its own parameterless
				// factory method, so a new element type needs both a new RibbonButtonNames
				// constant and a new case here.
				case RibbonButtonNames.SBEPaletteAirValve:
					return CreateSBEAirValveCommand();

				case RibbonButtonNames.SBEPaletteCatchBasin:
					return CreateSBECatchbasinCommand();

				case RibbonButtonNames.SBEPaletteCatchment:
					return CreateSBECatchmentCommand();

				case RibbonButtonNames.SBEPaletteChannel:
					return CreateSBEChannelCommand();

				case RibbonButtonNames.SBEPaletteConduit:
					return CreateSBEConduitCommand();

				case RibbonButtonNames.SBEPaletteCrossSectionNode:
					return CreateSBECrossSectionCommand();

				case RibbonButtonNames.SBEPaletteCustomerNode:
					return CreateSBECustomerCommand();

				case RibbonButtonNames.SBEPaletteDischargeToAtmosphere:
					return CreateSBEDischargeToAtmosphereCommand();

				case RibbonButtonNames.SBEPaletteFlowControlValve:
					return CreateSBEFCVCommand();

				case RibbonButtonNames.SBEPaletteGeneralPurposeValve:
					return CreateSBEGPVCommand();

				case RibbonButtonNames.SBEPaletteGutter:
					return CreateSBEGutterCommand();

				case RibbonButtonNames.SBEPaletteHammerCheckValve:
					return CreateSBECheckValveCommand();

				case RibbonButtonNames.SBEPaletteHeadwall:
					return CreateSBEHeadwallCommand();

				case RibbonButtonNames.SBEPaletteHydrant:
					return CreateSBEHydrantCommand();

				case RibbonButtonNames.SBEPaletteHydropneumaticTank:
					return CreateSBEHydroTankCommand();

				case RibbonButtonNames.SBEPaletteIsolationValve:
					return CreateSBEIsolationValveCommand();

				case RibbonButtonNames.SBEPaletteJunctionChamber:
					return CreateSBETransitionCommand();

				case RibbonButtonNames.SBEPaletteLateralLink:
					return CreateSBELateralCommand();

				case RibbonButtonNames.SBEPaletteLID:
					return CreateSBELIDCommand();

				case RibbonButtonNames.SBEPaletteManhole:
					return CreateSBEManholeCommand();

				case RibbonButtonNames.SBEPaletteOrificeBetweenPipes:
					return CreateSBEOrificeBetweenPipesCommand();

				case RibbonButtonNames.SBEPaletteOutfall:
					return CreateSBEOutfallCommand();

				case RibbonButtonNames.SBEPalettePeriodic:
					return CreateSBEPeriodicHeadFlowCommand();

				case RibbonButtonNames.SBEPalettePond:
					return CreateSBEPondCommand();

				case RibbonButtonNames.SBEPalettePondOutletStructure:
					return CreateSBEPondOutletStructureCommand();

				case RibbonButtonNames.SBEPalettePressureBreakerValve:
					return CreateSBEPBVCommand();

				case RibbonButtonNames.SBEPalettePressureJunction:
					return CreateSBEPressureJunctionCommand();

				case RibbonButtonNames.SBEPalettePressurePipe:
					return CreateSBEPressurePipeCommand();

				case RibbonButtonNames.SBEPalettePressureReducingValve:
					return CreateSBEPRVCommand();

				case RibbonButtonNames.SBEPalettePressureSustainingValve:
					return CreateSBEPSVCommand();

				case RibbonButtonNames.SBEPalettePropertyConnection:
					return CreateSBEPropertyConnectionCommand();

				case RibbonButtonNames.SBEPalettePump:
					return CreateSBEPumpCommand();

				case RibbonButtonNames.SBEPalettePumpStation:
					return CreateSBEPumpStationCommand();

				case RibbonButtonNames.SBEPaletteReservoir:
					return CreateSBEReservoirCommand();

				case RibbonButtonNames.SBEPaletteRuptureDisk:
					return CreateSBERuptureDiskCommand();

				case RibbonButtonNames.SBEPaletteSavSrv:
					return CreateSBESurgeValveCommand();

				case RibbonButtonNames.SBEPaletteScadaElement:
					return CreateSBESCADAElementCommand();

				case RibbonButtonNames.SBEPaletteSpotElevation:
					return CreateSBESpotElevationCommand();

				case RibbonButtonNames.SBEPaletteSurgeTank:
					return CreateSBESurgeTankCommand();

				case RibbonButtonNames.SBEPaletteTank:
					return CreateSBETankCommand();

				case RibbonButtonNames.SBEPaletteTapNode:
					return CreateSBETapCommand();

				case RibbonButtonNames.SBEPaletteThrottleControlValve:
					return CreateSBETCVCommand();

				case RibbonButtonNames.SBEPaletteTurbine:
					return CreateSBETurbineCommand();

				case RibbonButtonNames.SBEPaletteValveWithLinearAreaChange:
					return CreateSBEValveWithLinearAreaChangeCommand();

				case RibbonButtonNames.SBEPaletteVariableSpeedPumpBattery:
					return CreateSBEVSPBCommand();

				case RibbonButtonNames.SBEPaletteWetWell:
					return CreateSBEWetWellCommand();

				#endregion

				// Select-by-attribute mirrors the select-by-element set: a general entry followed
				// by one name per element type.
				case RibbonButtonNames.EditSelectByAttribute:
					return CreateSelectByAttributeCommand();

				#region Selection By Property

				// Selection by attribute uses the SBA names and factory methods, with the same
				// element types as the SBE block above. Keep the two lists in step when adding an
				// element type.
				case RibbonButtonNames.SBAPaletteAirValve:
					return CreateSBAAirValveCommand();

				case RibbonButtonNames.SBAPaletteCatchBasin:
					return CreateSBACatchbasinCommand();

				case RibbonButtonNames.SBAPaletteCatchment:
					return CreateSBACatchmentCommand();

				case RibbonButtonNames.SBAPaletteChannel:
					return CreateSBAChannelCommand();

				case RibbonButtonNames.SBAPaletteConduit:
					return CreateSBAConduitCommand();

				case RibbonButtonNames.SBAPaletteCrossSectionNode:
					return CreateSBACrossSectionCommand();

				case RibbonButtonNames.SBAPaletteCustomerNode:
					return CreateSBACustomerCommand();

				case RibbonButtonNames.SBAPaletteDischargeToAtmosphere:
					return CreateSBADischargeToAtmosphereCommand();

				case RibbonButtonNames.SBAPaletteFlowControlValve:
					return CreateSBAFCVCommand();

				case RibbonButtonNames.SBAPaletteGeneralPurposeValve:
					return CreateSBAGPVCommand();

				case RibbonButtonNames.SBAPaletteGutter:
					return CreateSBAGutterCommand();

				case RibbonButtonNames.SBAPaletteHammerCheckValve:
					return CreateSBACheckValveCommand();

				case RibbonButtonNames.SBAPaletteHeadwall:
					return CreateSBAHeadwallCommand();

				case RibbonButtonNames.SBAPaletteHydrant:
					return CreateSBAHydrantCommand();

				case RibbonButtonNames.SBAPaletteHydropneumaticTank:
					return CreateSBAHydroTankCommand();

				case RibbonButtonNames.SBAPaletteIsolationValve:
					return CreateSBAIsolationValveCommand();

				case RibbonButtonNames.SBAPaletteJunctionChamber:
					return CreateSBATransitionCommand();

				case RibbonButtonNames.SBAPaletteLateralLink:
					return CreateSBALateralCommand();

				case RibbonButtonNames.SBAPaletteLID:
					return CreateSBALIDCommand();

				case RibbonButtonNames.SBAPaletteManhole:
					return CreateSBAManholeCommand();

				case RibbonButtonNames.SBAPaletteOrificeBetweenPipes:
					return CreateSBAOrificeBetweenPipesCommand();

				case RibbonButtonNames.SBAPaletteOutfall:
					return CreateSBAOutfallCommand();

				case RibbonButtonNames.SBAPalettePeriodic:
					return CreateSBAPeriodicHeadFlowCommand();

				case RibbonButtonNames.SBAPalettePond:
					return CreateSBAPondCommand();

				case RibbonButtonNames.SBAPalettePondOutletStructure:
					return CreateSBAPondOutletStructureCommand();

				case RibbonButtonNames.SBAPalettePressureBreakerValve:
					return CreateSBAPBVCommand();

				case RibbonButtonNames.SBAPalettePressureJunction:
					return CreateSBAPressureJunctionCommand();

				case RibbonButtonNames.SBAPalettePressurePipe:
					return CreateSBAPressurePipeCommand();

				case RibbonButtonNames.SBAPalettePressureReducingValve:
					return CreateSBAPRVCommand();

				case RibbonButtonNames.SBAPalettePressureSustainingValve:
					return CreateSBAPSVCommand();

				case RibbonButtonNames.SBAPalettePropertyConnection:
					return CreateSBAPropertyConnectionCommand();

				case RibbonButtonNames.SBAPalettePump:
					return CreateSBAPumpCommand();

				case RibbonButtonNames.SBAPalettePumpStation:
					return CreateSBAPumpStationCommand();

				case RibbonButtonNames.SBAPaletteReservoir:
					return CreateSBAReservoirCommand();

				case RibbonButtonNames.SBAPaletteRuptureDisk:
					return CreateSBARuptureDiskCommand();

				case RibbonButtonNames.SBAPaletteSavSrv:
					return CreateSBASurgeValveCommand();

				case RibbonButtonNames.SBAPaletteScadaElement:
					return CreateSBASCADAElementCommand();

				case RibbonButtonNames.SBAPaletteSpotElevation:
					return CreateSBASpotElevationCommand();

				case RibbonButtonNames.SBAPaletteSurgeTank:
					return CreateSBASurgeTankCommand();

				case RibbonButtonNames.SBAPaletteTank:
					return CreateSBATankCommand();

				case RibbonButtonNames.SBAPaletteTapNode:
					return CreateSBATapCommand();

				case RibbonButtonNames.SBAPaletteThrottleControlValve:
					return CreateSBATCVCommand();

				case RibbonButtonNames.SBAPaletteTurbine:
					return CreateSBATurbineCommand();

				case RibbonButtonNames.SBAPaletteValveWithLinearAreaChange:
					return CreateSBAValveWithLinearAreaChangeCommand();

				case RibbonButtonNames.SBAPaletteVariableSpeedPumpBattery:
					return CreateSBAVSPBCommand();

				case RibbonButtonNames.SBAPaletteWetWell:
					return CreateSBAWetWellCommand();

				#endregion

                // The remaining selection commands need no context; each builds one command for
                // its own name.
                case RibbonButtonNames.PaletteSelect:
                    return CreatePaletteSelectCommand();

				case RibbonButtonNames.EditSelectByPolygon:
					return CreateSelectByPolygonCommand();

				case RibbonButtonNames.EditSelectAll:
					return CreateSelectAllCommand();

				case RibbonButtonNames.EditSelectionInvert:
					return CreateInvertSelectionCommand();

				case RibbonButtonNames.EditClearSelection:
					return CreateClearSelectionCommand();

				case RibbonButtonNames.EditClearHighlight:
					return CreateClearHighlightCommand();

				#endregion
				#region View

				#region Zoom tools

				// Zoom tools: every entry is parameterless and cached under its own Name, so zoom
				// state held inside a command instance lasts as long as that instance stays
				// registered.
				case RibbonButtonNames.ViewZoomSettings:
					return CreateZoomSettingsCommand();

				case RibbonButtonNames.ViewShowZoomToolbar:
					return CreateShowZoomToolbarCommand();

				case RibbonButtonNames.ViewZoomExtents:
					return CreateZoomExtentsCommand();

				case RibbonButtonNames.ViewZoomWindow:
					return CreateZoomWindowCommand();

				case RibbonButtonNames.ViewZoomIn:
					return CreateZoomInCommand();

				case RibbonButtonNames.ViewZoomOut:
					return CreateZoomOutCommand();

				case RibbonButtonNames.ViewZoomRealtime:
					return CreateZoomRealTimeCommand();

				case RibbonButtonNames.ViewZoomCenter:
					return CreateZoomCenterCommand();

				case RibbonButtonNames.ViewZoomSelection:
					return CreateZoomSelectionCommand();

				case RibbonButtonNames.ViewZoomPrevious:
					return CreateZoomPreviousCommand();

				case RibbonButtonNames.ViewZoomNext:
					return CreateZoomNextCommand();

				#endregion

				// Pan, delete and find sit inside the View region but are matched like every other
				// case.
				case RibbonButtonNames.ViewPan:
					return CreatePanCommand();

				case RibbonButtonNames.EditDelete:
					return CreateDeleteCommand();

				case RibbonButtonNames.EditFindElement:
					return CreateFindElementCommand();

				#region Palette Layout

				// Palette layout cases: the first three cover links, nodes and polygons in
				// general. The non-domain border, text and line entries follow, and then one entry
				// per element type.
				case RibbonButtonNames.PaletteLayoutLinks:
					return CreateLayoutLinksCommand();

				case RibbonButtonNames.PaletteLayoutNodes:
					return CreateLayoutNodesCommand();

				case RibbonButtonNames.PaletteLayoutPolygons:
					return CreateLayoutPolygonsCommand();

				case RibbonButtonNames.PaletteNonDomainElementsBorder:
					return CreateBorderLayoutCommand();

				case RibbonButtonNames.PaletteNonDomainElementsText:
					return CreateTextLayoutCommand();

				case RibbonButtonNames.PaletteNonDomainElementsLine:
					return CreateLinLayoutCommand();

				// Per-element layout entries ignore context. Each layout command is cached under
				// its own Name, and the same instance is reused until it is unregistered.
				case RibbonButtonNames.PaletteConduit:
					return CreateConduitLayoutCommand();

				case RibbonButtonNames.PaletteLateralLink:
					return CreateLateralLayoutCommand();

				case RibbonButtonNames.PaletteChannel:
					return CreateChannelLayoutCommand();

				case RibbonButtonNames.PaletteGutter:
					return CreateGutterLayoutCommand();

				case RibbonButtonNames.PaletteManhole:
					return CreateManholeLayoutCommand();

				case RibbonButtonNames.PaletteCatchBasin:
					return CreateCatchBasinLayoutCommand();

				case RibbonButtonNames.PaletteJunctionChamber:
					return CreateTransitionLayoutCommand();

				case RibbonButtonNames.PaletteCrossSectionNode:
					return CreateCrossSectionLayoutCommand();

				case RibbonButtonNames.PaletteHeadwall:
					return CreateHeadwallLayoutCommand();

				case RibbonButtonNames.PaletteOutfall:
					return CreateOutfallLayoutCommand();

				case RibbonButtonNames.PaletteTapNode:
					return CreateTapLayoutCommand();

				case RibbonButtonNames.PalettePropertyConnection:
					return CreatePropertyConnectionLayoutCommand();

				case RibbonButtonNames.PaletteCatchment:
					return CreateCatchmentLayoutCommand();

				case RibbonButtonNames.PaletteLID:
					return CreateLIDLayoutCommand();

				case RibbonButtonNames.PalettePond:
					return CreatePondLayoutCommand();

				case RibbonButtonNames.PalettePondOutletStructure:
					return CreatePondOutletLayoutCommand();

				case RibbonButtonNames.PalettePressurePipe:
					return CreatePressurePipeLayoutCommand();

				case RibbonButtonNames.PalettePressureJunction:
					return CreatePressureJunctionLayoutCommand();

				case RibbonButtonNames.PaletteWetWell:
					return CreateWetWellLayoutCommand();

				case RibbonButtonNames.PalettePump:
					return CreatePumpLayoutCommand();

				case RibbonButtonNames.PalettePumpStation:
					return CreatePumpStationCommand();

				case RibbonButtonNames.PaletteAirValve:
					return CreateAirValveLayoutCommand();

				case RibbonButtonNames.PaletteVariableSpeedPumpBattery:
					return CreateVSPBLayoutCommand();

				case RibbonButtonNames.PaletteScadaElement:
					return CreateSCADALayoutCommand();
					
				case RibbonButtonNames.PaletteCustomerNode:
					return CreateLayoutCustomerCommand();
					
				case RibbonButtonNames.PaletteDischargeToAtmosphere:
					return CreateLayoutDischargeToAtmosphereCommand();
					
				case RibbonButtonNames.PaletteHammerCheckValve:
					return CreateLayoutCheckValveCommand();
					
				case RibbonButtonNames.PaletteFlowControlValve:
					return CreateLayoutFCVCommand();
					
				case RibbonButtonNames.PaletteGeneralPurposeValve:
					return CreateLayoutGPVCommand();
					
				case RibbonButtonNames.PaletteHydrant:
					return CreateLayoutHydrantCommand();
					
				case RibbonButtonNames.PaletteHydropneumaticTank:
					return CreateLayoutHydroTankCommand();
					
				case RibbonButtonNames.PaletteIsolationValve:
					return CreateLayoutIsolationValveCommand();
					
				case RibbonButtonNames.PaletteOrificeBetweenPipes:
					return CreateLayoutOrificeBetweenPipesCommand();
					
				case RibbonButtonNames.PalettePeriodic:
					return CreateLayoutPeriodicCommand();
					
				case RibbonButtonNames.PalettePressureReducingValve:
					return CreateLayoutPRVCommand();
					
				case RibbonButtonNames.PalettePressureSustainingValve:
					return CreateLayoutPSVCommand();
					
				case RibbonButtonNames.PalettePressureBreakerValve:
					return CreateLayoutPBVCommand();
					
				case RibbonButtonNames.PaletteReservoir:
					return CreateLayoutReservoirCommand();
					
				case RibbonButtonNames.PaletteRuptureDisk:
					return CreateLayoutRuptureDiskCommand();
					
				case RibbonButtonNames.PaletteSavSrv:
					return CreateLayoutSurgeValveCommand();
					
				case RibbonButtonNames.PaletteSpotElevation:
					return CreateLayoutSpotElevationCommand();
					
				case RibbonButtonNames.PaletteSurgeTank:
					return CreateLayoutSurgeTankCommand();
					
				case RibbonButtonNames.PaletteTank:
					return CreateLayoutTankCommand();
					
				case RibbonButtonNames.PaletteThrottleControlValve:
					return CreateLayoutTCVCommand();
					
				case RibbonButtonNames.PaletteTurbine:
					return CreateLayoutTurbineCommand();
					
				case RibbonButtonNames.PaletteValveWithLinearAreaChange:
					return CreateLayoutValveWithLinearChangeCommand();
				
				#endregion
				
				// Component library and time-series field data commands take no context.
				case RibbonButtonNames.ComponentsEngineeringLibrary:
					return CreateEngineeringLibraryCommand();

				case RibbonButtonNames.ComponentsTimeSeriesFieldData:
					return CreateTimeSeriesFieldDataCommand();
				
				// Two names share one factory method. The result is registered under its own Name,
				// so only a request whose name equals that Name is found by the cache check. A
				// request under the other name reaches CreateDockingViewsCommand again.
				case RibbonButtonNames.ViewDockingWindows:
				case RibbonButtonNames.ViewMoreViews:
					return CreateDockingViewsCommand();

				// The View window cases below are parameterless, and each opens its own tool
				// window command.
				case RibbonButtonNames.ViewElementSymbology:
					return CreateElementSymbologyCommand();

				case RibbonButtonNames.ViewBackgroundLayers:
					return CreateBackgroundLayersCommand();

				case RibbonButtonNames.ViewNetworkNavigator:
					return CreateNetworkNavigatorCommand();

				case RibbonButtonNames.ViewSelectionSets:
					return CreateSelectionSetsCommand();

				case RibbonButtonNames.ViewQueries:
					return CreateQueriesCommand();

				case RibbonButtonNames.ViewPrototypes:
					return CreatePrototypesCommand();

				case RibbonButtonNames.ViewFlexTables:
					return CreateFlexTablesCommand();

				case RibbonButtonNames.ViewGraphs:
					return CreateGraphsCommand();

				case RibbonButtonNames.ViewQuickGraph:
					return CreateQuickGraphCommand();

				case RibbonButtonNames.ViewProfiles:
					return CreateProfilesCommand();

				case RibbonButtonNames.ViewContours:
					return CreateContoursCommand();

				case RibbonButtonNames.ViewDTM:
					return CreateTerrainModelsCommand();

				case RibbonButtonNames.ViewNamedViews:
					return CreateNamedViewsCommand();

				case RibbonButtonNames.ViewAerialView:
					return CreateAerialViewCommand();

				case RibbonButtonNames.ViewProperties:
					return CreatePropertiesCommand();

				case RibbonButtonNames.ViewCustomizations:
					return CreatePropertyGridCustomizationsCommand();
					
				case RibbonButtonNames.ToolsResetDocking:
					// The first context item must be a RoutedEventHandler. With params, a call
					// that passes no extra arguments gets an empty array, so context[0] throws
					// IndexOutOfRangeException, and an item of another type throws
					// InvalidCastException. A null item casts to null and is passed on.
					return CreateResetWorkspaceCommand( ( RoutedEventHandler )context[0] );

				case RibbonButtonNames.ViewRefreshDrawing:
					return CreateRefreshDrawingCommand();
				
				case RibbonButtonNames.ViewAutoRefresh:
					return CreateAutoRefreshCommand();
				
				#endregion
				#region Analysis

				// A second Analysis region near the end holds statistics and the results browser;
				// as with every case, where it sits does not affect matching.
				case RibbonButtonNames.AnalysisStatistics:
					return CreateStatisticsCommand();

				case RibbonButtonNames.AnalysisEPSResultsBrowser:
					return CreateEPSResultsBrowserCommand();

				#endregion
				#region Reports

				// Reports start here. Only ElementTable reads context; the named reports below it
				// do not.
				case RibbonButtonNames.ReportXMLGenerated:
					return CreateCustomReportCommand();
					
				case RibbonButtonNames.ElementTable:
					// Needs two context items: the first is cast to DomainElementType and the
					// second is passed through as an object. For example,
					// GetUICommand(RibbonButtonNames.ElementTable, type, extra) becomes
					// CreateElementTableCommand(type, extra). With fewer than two items the
					// indexing throws IndexOutOfRangeException.
					return CreateElementTableCommand( ( DomainElementType )context[0], context[1] );

				case RibbonButtonNames.ReportScenarioSummary:
					return CreateScenarioSummaryCommand();
					
				case RibbonButtonNames.ReportProjectInventory:
					return CreateProjectInventoryCommand();

				case RibbonButtonNames.ReportPressurePipeInventory:
					return CreatePressurePipeInventoryCommand();

				case RibbonButtonNames.ReportConduitPressurePipeInventory:
					return CreateConduitPressurePipeInventoryCommand();

				case RibbonButtonNames.ReportOptions:
					return CreateReportOptionsCommand();
					
				#region Element Table

				// Per-type element table entries, unlike ElementTable above, carry the element
				// type in the name itself and take no context. Each type is therefore cached
				// separately.
				case RibbonButtonNames.MenuItemPaletteConduit:
					return CreateConduitElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteChannel:
					return CreateChannelElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteGutter:
					return CreateGutterElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteCatchBasin:
					return CreateCatchbasinElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteManhole:
					return CreateManholeElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteJunctionChamber:
					return CreateTransitionElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteCrossSectionNode:
					return CreateCrossSectionElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteHeadwall:
					return CreateHeadwallElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteOutfall:
					return CreateOutfallElementTableCommand();

				case RibbonButtonNames.MenuItemPalettePropertyConnection:
					return CreatePropertyConnectionElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteWetWell:
					return CreateWetWellElementTableCommand();

				case RibbonButtonNames.MenuItemPalettePondOutletStructure:
					return CreatePondOutletElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteCatchment:
					return CreateCatchmentElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteLID:
					return CreateLIDElementTableCommand();

				case RibbonButtonNames.MenuItemPalettePond:
					return CreatePondElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteCustomerNode:
					return CreateCustomerElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteDischargeToAtmosphere:
					return CreateDischargeToAtmosphereElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteFlowControlValve:
					return CreateFCVElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteGeneralPurposeValve:
					return CreateGPVElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteHammerCheckValve:
					return CreateCheckValveElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteHydrant:
					return CreateHydrantElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteHydropneumaticTank:
					return CreateHydroTankElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteOrificeBetweenPipes:
					return CreateOrificeBetweenPipesElementTableCommand();

				case RibbonButtonNames.MenuItemPalettePeriodic:
					return CreatePeriodiHeadFlowElementTableCommand();

				case RibbonButtonNames.MenuItemPalettePressureBreakerValve:
					return CreatePBVElementTableCommand();

				case RibbonButtonNames.MenuItemPalettePressureReducingValve:
					return CreatePRVElementTableCommand();

				case RibbonButtonNames.MenuItemPalettePressureSustainingValve:
					return CreatePSVElementTableCommand();

				case RibbonButtonNames.MenuItemPalettePump:
					return CreatePumpElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteReservoir:
					return CreateReservoirElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteRuptureDisk:
					return CreateRuptureDiskElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteSavSrv:
					return CreateSurgeValveElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteSpotElevation:
					return CreateSpotElevationElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteSurgeTank:
					return CreateSurgeTankElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteTank:
					return CreateTankElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteThrottleControlValve:
					return CreateTCVElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteTurbine:
					return CreateTurbineElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteValveWithLinearAreaChange:
					return CreateValveWithLinearAreaChangeElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteAirValve:
					return CreateAirValveElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteIsolationValve:
					return CreateIsolationValveElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteLateralLink:
					return CreateLateralElementTableCommand();

				case RibbonButtonNames.MenuItemPalettePressureJunction:
					return CreatePressureJunctionElementTableCommand();

				case RibbonButtonNames.MenuItemPalettePressurePipe:
					return CreatePressurePipeElementTableCommand();

				case RibbonButtonNames.MenuItemPalettePumpStation:
					return CreatePumpStationElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteScadaElement:
					return CreateScadaElementElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteTapNode:
					return CreateTapElementTableCommand();

				case RibbonButtonNames.MenuItemPaletteVariableSpeedPumpBattery:
					return CreateVSPBElementTableCommand();

				#endregion

				#endregion
				#region Tools 

				// Tools cases: most are parameterless. External tool and options read context.
				case RibbonButtonNames.ToolsScenarioComparison:
					return CreateScenarioComparisonCommand();

				case RibbonButtonNames.ToolsActiveTopologySelection:
					return CreateActiveTopologySelectionCommand();

				case RibbonButtonNames.ToolsModelBuilder:
					return CreateModelBuilderCommand();

				case RibbonButtonNames.ToolsLoadBuilder:
					return CreateLoadBuilderCommand();

				case RibbonButtonNames.ToolsTRex:
					return CreateTRexCommand();

				case RibbonButtonNames.ToolsThiessenPolygon:
					return CreateThiessenPolygonCommand();

				case RibbonButtonNames.ToolsDesignStandards:
					return CreateDesignStandardsCommand();

				case RibbonButtonNames.ToolsStickyObjects:
					return CreateStickyObjectsCommand();

				case RibbonButtonNames.ToolsUDX:
					return CreateUDXCommand();

				case RibbonButtonNames.ToolsBatchSplitPipeTool:
					return CreateBatchSplitPipeCommand();

				case RibbonButtonNames.ToolsBranchLabeling:
					return CreateBranchLabelingCommand();

				case RibbonButtonNames.ToolsSubnetworkViewer:
					return CreateSubnetworkViewerCommand();

				case RibbonButtonNames.ToolsBatchMorph:
					return CreateBatchMorphCommand();

				case RibbonButtonNames.ToolsBatchMorphNodes:
					return CreateBatchMorphNodesCommand();

				case RibbonButtonNames.ToolsExternalTools:
					return CreateExternalToolsCommand();

				// The first context item must be a string and the second an ExternalToolElement. A
				// null passes either cast, and any other type throws InvalidCastException. Once a
				// command is cached under the ToolsExternalTool name, later requests with other
				// tools get that same command back.
				case RibbonButtonNames.ToolsExternalTool:
					return CreateExternalToolCommand( ( string )context[0],
													  ( Framework.Manager.ExternalToolElement )context[1] );

				case RibbonButtonNames.ToolsExternalToolsCustomize:
					return CreateExternalToolsCustomizeCommand();

				case RibbonButtonNames.ToolsOptions:
					// The first context item must be an EventHandler. An empty context throws
					// IndexOutOfRangeException, and a non-delegate item throws
					// InvalidCastException.
					return CreateOptionsCommand( ( EventHandler )context[0] );
					
				case RibbonButtonNames.ToolsCompactDatabase:
					return CreateCompactDatabaseCommand();

				case RibbonButtonNames.ToolsSynchronizeDrawing:
					return CreateSynchronizeDrawingCommand();

				case RibbonButtonNames.ToolsUpdateDatabaseCaches:
					return CreateUpdateDatabaseCacheCommand();

				case RibbonButtonNames.ToolsCopyCalculationFilesFromProjectDirectory:
					return CreateCopyCalculationFilesFromDirectoryCommand();
					
				case RibbonButtonNames.ToolsCopyCalculationFilesToProjectDirectory:
					return CreateCopyCalculationFilesToDirectoryCommand();
					
				// GIS ID tables and change-tracking entries are parameterless like the other Tools
				// cases.
				case RibbonButtonNames.ToolsGISIDsTable:
					return CreateGISIDsTableCommand();
					
				case RibbonButtonNames.ToolsDeletedGISIDsTable:
					return CreateDeletedGISIDsTable();
					
				case RibbonButtonNames.ToolsChangeLog:
					return CreateChangeLogCommand();
					
				case RibbonButtonNames.ToolsTrackChanges:
					return CreateTrackChangesCommand();
					
				case RibbonButtonNames.ToolsDefaultChangeTracking:
					return CreateDefaultChangeTrackingCommand();
					
				case RibbonButtonNames.ToolsTrackChangesLock:
					return CreateTrackChangesLockCommand();
				
				#endregion
				#region CONNECTION
				
				// Project association and portal cases take no context and are cached under their
				// own Names.
				case RibbonButtonNames.CONNECTAssociateProjectMenu:
					return CreateCONNECTAssociateProjectCommand();
				
				case RibbonButtonNames.CONNECTDisassociateProjectMenu:
					return CreateCONNECTDisassociateProjectCommand();
				
				case RibbonButtonNames.CONNECTPersonalPortalMenu:
					return CreateCONNECTPersonalPortalCommand();
				
				case RibbonButtonNames.CONNECTProjectPortalMenu:
					return CreateCONNECTProjectPortalCommand();
					
				case RibbonButtonNames.CONNECTProjectOptionsMenu:
					return CreateCONNECTProjectOptionsCommand();
				
				#endregion
				#region Help

				// Help cases take no context. HelpProductHelp here is a separate name from
				// FileHelp, which goes to the abstract CreateHelpCommand.
				case RibbonButtonNames.HelpProductHelp:
					return CreateProductHelpCommand();
					
				case RibbonButtonNames.HelpQuickStartLessons:
					return CreateQuickStartLessonsCommand();
					
				case RibbonButtonNames.HelpWelcomeDialog:
					return CreateWelcomeDialogCommand();
					
				case RibbonButtonNames.HelpCheckForUpdates:
					return CreateCheckForUpdatesCommand();
					
				case RibbonButtonNames.HelpTraining:
					return CreateTrainingCommand();
					
				case RibbonButtonNames.HelpProfessionalServices:
					return CreateProfessionalServicesCommand();
					
				case RibbonButtonNames.HelpOnlineSupport:
					return CreateOnlineSupportCommand();
					
				case RibbonButtonNames.HelpDiscussionGroups:
					return CreateDiscussionGroupsCommand();
					
				case RibbonButtonNames.ViewRSSFeeds:
					return CreateRSSFeedsCommand();
					
				case RibbonButtonNames.HelpBentleyCom:
					return CreateBentleyComCommand();
					
				case RibbonButtonNames.HelpLicenseManagement:
					return CreateLicenseManageCommand();

				case RibbonButtonNames.HelpAboutProduct:
					return CreateHelpAboutCommand();
				
				case RibbonButtonNames.CONNECTAdvisor:
					return CreateCONNECTAdvisorCommand();

				#endregion
				// Unmatched names return null instead of throwing. GetUICommand passes this null
				// back without caching it, so the caller must handle a missing command.
				default:
					return null;
			}
		}
		#endregion

		#region Private Functions
		/// <summary>
		/// Checks only the requested name. A command stored under a different Name is not seen
		/// here.
		/// </summary>
		private bool IsRibbonCommandCreated( string commandName )
		{
			return ( CreatedCommands.ContainsKey( commandName ) );
		}

		/// <summary>
		/// Uses Add rather than the indexer, so an existing entry with the same Name raises an
		/// exception instead of being silently replaced. GetUICommand calls this only after a miss
		/// on the requested name.
		/// </summary>
		private void RegisterRibbonCommand( IRibbonUICommand ribbonCommand )
		{
			CreatedCommands.Add( ribbonCommand.Name, ribbonCommand );
		}

		#endregion
	}
}
