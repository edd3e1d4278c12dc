/*
 * Builds the ribbon's File, Edit and Analysis commands. Each factory method first creates an
 * underlying command bound to the class's ParentFormUIModel, and for some also to ParentForm,
 * RibbonServices or DrawingControlDelegate. It then wraps that command in a ribbon UI command that
 * carries the string keys, a tooltip key, trailing resource strings and, for some, a RibbonHotKey.
 * Many wrappers also get SetDispatcherElement(RibbonServices.DispatcherElement) before they are
 * returned, so RibbonServices must be ready before those methods run. Every call returns a fresh
 * instance and nothing is cached. Only CreateCalculationSummaryCommand and
 * CreateTotalizingFlowMeterCommand are protected virtual, so a subclass can replace those two and
 * no others.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.UI.Integration.Support.Commands.Analysis;
using Syrofen.Drawing.UI.Integration.Support.Commands.Backstage;
using Syrofen.Drawing.UI.Integration.Support.Commands.Drawing;
using Syrofen.Drawing.UI.Integration.Support.Commands.Edit;
using Syrofen.Drawing.UI.Integration.Support.Commands.View;
using System.Windows;
using Syrofen.Drawing.UI.Integration.Support.Commands.File;
using Syrofen.Framework.UI.Integration;

namespace Syrofen.Drawing.UI.Integration.Support.Commands
   {
   public abstract partial class RibbonUICommandFactoryBase : IRibbonUICommandFactory
      {
      #region File UI Commands
      /// <summary>
      /// Wraps a NullCommand keyed "ToolsDatabaseUtilities" in a DatabaseUtilitiesUICommand, with
      /// that key in all four key slots and an empty resource string; the factory itself (this) is
      /// passed along with the model, form and ribbon services.
      /// </summary>
      IRibbonUICommand CreateDatabaseUtilitiesCommand()
         {
         return new DatabaseUtilitiesUICommand(new NullCommand(ParentFormUIModel, "ToolsDatabaseUtilities"), "ToolsDatabaseUtilities", "ToolsDatabaseUtilities", "ToolsDatabaseUtilities", "ToolsDatabaseUtilities", string.Empty, ParentFormUIModel, ParentForm, RibbonServices, this);
         }

      /// <summary>
      /// Print is the one file command that uses its own PrintUICommand wrapper together with a
      /// dispatcher element; it also receives the factory (this).
      /// </summary>
      IRibbonUICommand CreatePrintCommand()
         {
         // FilePrintCommand is written fully qualified, so the type from the Commands.File
         // namespace is used whatever other FilePrintCommand types are visible; it takes
         // RibbonServices rather than ParentForm.
         PrintUICommand printRibbonUICommand = new PrintUICommand(new Syrofen.Drawing.UI.Integration.Support.Commands.File.FilePrintCommand(ParentFormUIModel, RibbonServices),"FilePrint", "FilePrint", "FilePrint", "FilePrint", "print", ParentFormUIModel, ParentForm, RibbonServices, this);
         // Binds the wrapper to the ribbon's dispatcher element before it is handed out, which is
         // the same step the backstage, export, import, preview and folder commands below take.
         printRibbonUICommand.SetDispatcherElement(RibbonServices.DispatcherElement);
         return printRibbonUICommand;
         }

      /// <summary>
      /// Backstage item for repository management: a BackstageItemCommand keyed
      /// "FileRepositoryManagement" inside a RepositoryUICommand that also gets the factory; no
      /// dispatcher element is set here.
      /// </summary>
      IRibbonUICommand CreateRepositoryCommand()
         {
         return new RepositoryUICommand(new BackstageItemCommand(ParentFormUIModel, "FileRepositoryManagement"), "FileRepositoryManagement", "FileRepositoryManagement", "FileRepositoryManagement", "FileRepositoryManagement", string.Empty, ParentFormUIModel, ParentForm, RibbonServices, this);
         }

      /// <summary>
      /// Same shape as the repository item, keyed "FileInfo" and wrapped in an InfoUICommand.
      /// </summary>
      IRibbonUICommand CreateFileInfoCommand()
         {
         return new InfoUICommand(new BackstageItemCommand(ParentFormUIModel, "FileInfo"), "FileInfo", "FileInfo", "FileInfo", "FileInfo", string.Empty, ParentFormUIModel, ParentForm, RibbonServices, this);
         }

      /// <summary>
      /// Like the database utilities entry, the inner command is a NullCommand, here keyed
      /// "FileSeed", and the wrapper is a SeedUICommand.
      /// </summary>
      IRibbonUICommand CreateSeedCommand()
         {
         return new SeedUICommand(new NullCommand(ParentFormUIModel, "FileSeed"), "FileSeed", "FileSeed", "FileSeed", "FileSeed", string.Empty, ParentFormUIModel, ParentForm, RibbonServices, this);
         }

      /// <summary>
      /// Plain RibbonUICommand around a FileUpdateServerCopyCommand that is given
      /// CommandType.SaveAndUpdateProjectWiseServerCopy and a true flag; unlike the backstage
      /// commands it gets no dispatcher element.
      /// </summary>
      IRibbonUICommand CreateUpdateServerCopyCommand()
         {
         return new RibbonUICommand(new FileUpdateServerCopyCommand("FileUpdateServerCopy", ParentFormUIModel, Syrofen.Framework.Application.CommandType.SaveAndUpdateProjectWiseServerCopy, true), "FileUpdateServerCopy", "FileUpdateServerCopy", "FileUpdateServerCopy", "FileUpdateServerCopy", "projectwise", string.Empty);
         }

      /// <summary>
      /// The doubled "Create" in the name is because this method creates the command whose
      /// CommandType is CreateRepository. The RibbonBackstageCommand gets both flags true and the
      /// tooltip key differs from the three caption keys.
      /// </summary>
      IRibbonUICommand CreateCreateRepositoryCommand()
         {
         RibbonUICommand createRepositoryRUICommand = new RibbonUICommand(new RibbonBackstageCommand("FileCreateRepository", ParentFormUIModel, Syrofen.Framework.Application.CommandType.CreateRepository, true, true, RibbonServices), "FileCreateRepository", "FileCreateRepository", "FileCreateRepository", "File_CreateRepositoryExtTooltip", string.Empty, string.Empty);
         createRepositoryRUICommand.SetDispatcherElement(RibbonServices.DispatcherElement);
         return createRepositoryRUICommand;
         }

      /// <summary>
      /// Same construction as the create-repository command with CommandType.UpdateRepository and
      /// both flags true; only the keys and command type differ.
      /// </summary>
      IRibbonUICommand CreateUpdateRepositoryCommand()
         {
         RibbonUICommand updateRepositoryRUICommand = new RibbonUICommand(new RibbonBackstageCommand("FileUpdateRepository", ParentFormUIModel, Syrofen.Framework.Application.CommandType.UpdateRepository, true, true, RibbonServices), "FileUpdateRepository", "FileUpdateRepository", "FileUpdateRepository", "File_UpdateRepostioryExtTooltip", string.Empty, string.Empty);
         updateRepositoryRUICommand.SetDispatcherElement(RibbonServices.DispatcherElement);
         return updateRepositoryRUICommand;
         }

      /// <summary>
      /// FileNewFromSeedCommand is built directly with the model, form and ribbon services instead
      /// of going through RibbonBackstageCommand, then bound to the dispatcher element.
      /// </summary>
      IRibbonUICommand CreateNewFromSeedCommand()
         {
         RibbonUICommand returnValue = new RibbonUICommand(new FileNewFromSeedCommand(ParentFormUIModel, ParentForm, RibbonServices), "FileNewFromSeed", "FileNewFromSeed", "FileNewFromSeed", "File_NewFromSeedExtTooltip", string.Empty, string.Empty);
         returnValue.SetDispatcherElement(RibbonServices.DispatcherElement);
         return returnValue;
         }

      /// <summary>
      /// Backstage command for CommandType.SaveToSeedFile with the first flag false and the second
      /// true, the same pair the submodel export uses; the create, update, publish and table-export
      /// commands pass true for both.
      /// </summary>
      IRibbonUICommand CreateSaveToSeedCommand()
         {
         RibbonUICommand saveToSeedRUICommand = new RibbonUICommand(new RibbonBackstageCommand("FileSaveToSeed", ParentFormUIModel, Syrofen.Framework.Application.CommandType.SaveToSeedFile, false, true, RibbonServices), "FileSaveToSeed", "FileSaveToSeed", "FileSaveToSeed", "File_SaveToSeedExtToolTip", string.Empty, string.Empty);
         saveToSeedRUICommand.SetDispatcherElement(RibbonServices.DispatcherElement);
         return saveToSeedRUICommand;
         }

      /// <summary>
      /// Dedicated ExportDXFCommand with "dxf" as the resource string and an empty final string.
      /// </summary>
      IRibbonUICommand CreateExportDXFCommand()
         {
         RibbonUICommand returnValue = new RibbonUICommand(new ExportDXFCommand(ParentFormUIModel, ParentForm, RibbonServices), "FileExportDXF", "FileExportDXF", "FileExportDXF", "File_ExportDXFExtTooltip", "dxf", string.Empty);
         returnValue.SetDispatcherElement(RibbonServices.DispatcherElement);
         return returnValue;
         }

      /// <summary>
      /// Backstage command for CommandType.SubmodelsExport; its flag pair (false, true) matches the
      /// save-to-seed command.
      /// </summary>
      IRibbonUICommand CreateExportSubmodelCommand()
         {
         RibbonUICommand returnValue = new RibbonUICommand(new RibbonBackstageCommand("FileExportSubmodels", ParentFormUIModel, Syrofen.Framework.Application.CommandType.SubmodelsExport, false, true, RibbonServices), "FileExportSubmodels", "FileExportSubmodels", "FileExportSubmodels", "File_ExportSubmodelExtTooltip", string.Empty, string.Empty);
         returnValue.SetDispatcherElement(RibbonServices.DispatcherElement);
         return returnValue;
         }

      /// <summary>
      /// Backstage command for CommandType.PublishIModel with both flags true.
      /// </summary>
      IRibbonUICommand CreatePublishIModelCommand()
         {
         RibbonUICommand publishIModelCommand = new RibbonUICommand(new RibbonBackstageCommand("FileExportPublishIModel", ParentFormUIModel, Syrofen.Framework.Application.CommandType.PublishIModel, true, true, RibbonServices), "FileExportPublishIModel", "FileExportPublishIModel", "FileExportPublishIModel", "File_PublishIModelExtTooltip", string.Empty, string.Empty);
         publishIModelCommand.SetDispatcherElement(RibbonServices.DispatcherElement);
         return publishIModelCommand;
         }

      /// <summary>
      /// Identical to the publish command above except for the keys and
      /// CommandType.PublishMapMobileIModel; the local variable name is reused from it.
      /// </summary>
      IRibbonUICommand CreatePublishMapIModelCommand()
         {
         RibbonUICommand publishIModelCommand = new RibbonUICommand(new RibbonBackstageCommand("FileExportPublishMapIModel", ParentFormUIModel, Syrofen.Framework.Application.CommandType.PublishMapMobileIModel, true, true, RibbonServices), "FileExportPublishMapIModel", "FileExportPublishMapIModel", "FileExportPublishMapIModel", "File_PublishMapIModelExtTooltip", string.Empty, string.Empty);
         publishIModelCommand.SetDispatcherElement(RibbonServices.DispatcherElement);
         return publishIModelCommand;
         }

      /// <summary>
      /// The caption key "FileExportTables" maps to CommandType.FlexTableExport.
      /// </summary>
      IRibbonUICommand CreateExportTablesCommand()
         {
         // Backstage command with both flags true; its tooltip key names flex tables while the
         // other three keys say "FileExportTables".
         RibbonUICommand exportTablesCommand = new RibbonUICommand(new RibbonBackstageCommand("FileExportTables", ParentFormUIModel, Syrofen.Framework.Application.CommandType.FlexTableExport, true, true, RibbonServices), "FileExportTables", "FileExportTables", "FileExportTables", "File_ExportFlexTablesExtTooltip", string.Empty, string.Empty);
         exportTablesCommand.SetDispatcherElement(RibbonServices.DispatcherElement);
         return exportTablesCommand;
         }

      /// <summary>
      /// Dedicated ImportSubmodelCommand built from the model, form and ribbon services, then bound
      /// to the dispatcher element like the export commands.
      /// </summary>
      IRibbonUICommand CreateImportSubmodelCommand()
         {
         RibbonUICommand returnValue = new RibbonUICommand(new ImportSubmodelCommand(ParentFormUIModel, ParentForm, RibbonServices), "FileImportSubmodels", "FileImportSubmodels", "FileImportSubmodels", "File_ImportSubmodelsExtTooltip", string.Empty, string.Empty);
         returnValue.SetDispatcherElement(RibbonServices.DispatcherElement);
         return returnValue;
         }

      /// <summary>
      /// The method name says hydraulic model properties, but the keys are "FileProperties" and the
      /// inner RibbonCommand runs CommandType.ProjectProperties with "summary" as its resource
      /// string.
      /// </summary>
      IRibbonUICommand CreateHydraulicModelPropertiesCommand()
         {
         return new RibbonUICommand(new RibbonCommand("FileProperties", ParentFormUIModel, Syrofen.Framework.Application.CommandType.ProjectProperties), "FileProperties", "FileProperties", "FileProperties", "FileProperties", "summary", string.Empty);
         }

      /// <summary>
      /// Uses the shorter RibbonUICommand overload with five strings and no second resource string;
      /// the FileExitCommand gets the model and form.
      /// </summary>
      IRibbonUICommand CreateStopApplicationCommand()
         {
         return new RibbonUICommand(new FileExitCommand(ParentFormUIModel, ParentForm), "FileExit", "FileExit", "FileExit", "FileExit", string.Empty);
         }

      /// <summary>
      /// File commands from here to Save All bind a dedicated File*Command to the model and form;
      /// New, Close and Save also carry hot keys (Ctrl+N, Ctrl+F4, Ctrl+S).
      /// </summary>
      IRibbonUICommand CreateFileNewCommand()
         {
         return new RibbonUICommand(new FileNewCommand(ParentFormUIModel, ParentForm), "FileNew", "FileNew", "FileNew", "File_NewModelExtTooltip", "new", string.Empty, RibbonHotKey.CtrlN);
         }

      /// <summary>
      /// Open is the only one of these basic file commands wrapped in its own OpenUICommand, which
      /// also receives the ribbon services and the factory; it has no hot key argument.
      /// </summary>
      IRibbonUICommand CreateFileOpenCommand()
         {
         return new OpenUICommand(new FileOpenCommand(ParentFormUIModel, ParentForm), "FileOpen", "FileOpen", "FileOpen", "File_OpenModelExtTooltip", "open", ParentFormUIModel, ParentForm, RibbonServices, this);
         }

      /// <summary>
      /// Ctrl+F4 is attached to closing the active model, while Close All gets no hot key.
      /// </summary>
      IRibbonUICommand CreateFileCloseCommand()
         {
         return new RibbonUICommand(new FileCloseCommand(ParentFormUIModel, ParentForm), "FileClose", "FileClose", "FileClose", "File_CloseModelExtTooltip", "close", string.Empty, RibbonHotKey.CtrlF4);
         }

      /// <summary>
      /// Same pattern as Close, but with FileCloseAllCommand, the "closeall" resource string and no
      /// hot key.
      /// </summary>
      IRibbonUICommand CreateFileCloseAllCommand()
         {
         return new RibbonUICommand(new FileCloseAllCommand(ParentFormUIModel, ParentForm), "FileCloseAll", "FileCloseAll", "FileCloseAll", "File_CloseAllModelsExtTooltip", "closeall", string.Empty);
         }

      /// <summary>
      /// Ctrl+S goes to Save; Save As, Save All and Save To Package File get none.
      /// </summary>
      IRibbonUICommand CreateFileSaveCommand()
         {
         return new RibbonUICommand(new FileSaveCommand(ParentFormUIModel, ParentForm), "FileSave", "FileSave", "FileSave", "File_SaveModelExtTooltip", "save", string.Empty, RibbonHotKey.CtrlS);
         }

      /// <summary>
      /// Save As follows the Save pattern with "saveas" and no hot key.
      /// </summary>
      IRibbonUICommand CreateFileSaveAsCommand()
         {
         return new RibbonUICommand(new FileSaveAsCommand(ParentFormUIModel, ParentForm), "FileSaveAs", "FileSaveAs", "FileSaveAs", "File_SaveModelAsExtTooltip", "saveas", string.Empty);
         }

      /// <summary>
      /// The tooltip key here starts with a lowercase "file_", unlike the other file tooltip keys;
      /// lookups using it must match that case if they are case sensitive.
      /// </summary>
      IRibbonUICommand CreateFileSaveAllCommand()
         {
         return new RibbonUICommand(new FileSaveAllCommand(ParentFormUIModel, ParentForm), "FileSaveAll", "FileSaveAll", "FileSaveAll", "file_SaveAllModelsExtTooltip", "saveall", string.Empty);
         }

      /// <summary>
      /// Package save follows the same model-and-form pattern with its own command and
      /// "savetopackagefile".
      /// </summary>
      IRibbonUICommand CreateFileSaveToPackageFileCommand()
         {
         return new RibbonUICommand(new FileSaveToPackageFileCommand(ParentFormUIModel, ParentForm), "FileSaveToPackageFile", "FileSaveToPackageFile", "FileSaveToPackageFile", "File_SaveToPackageFileExtTooltip", "savetopackagefile", string.Empty);
         }

      /// <summary>
      /// FilePrintPreviewCommand, like FilePrintCommand, is given RibbonServices instead of
      /// ParentForm, and the wrapper is bound to the dispatcher element.
      /// </summary>
      IRibbonUICommand CreatePrintPreviewCommand()
         {
         RibbonUICommand returnValue = new RibbonUICommand(new FilePrintPreviewCommand(ParentFormUIModel, RibbonServices), "FilePrintPreview", "FilePrintPreview", "FilePrintPreview", "File_PrintPreviewExtTooltip", "printpreview", string.Empty);
         returnValue.SetDispatcherElement(RibbonServices.DispatcherElement);
         return returnValue;
         }

      /// <summary>
      /// The only RibbonBackstageCommand here with both flags false, for CommandType.PageSetup; it
      /// also uses the five-string RibbonUICommand overload.
      /// </summary>
      IRibbonUICommand CreatePrintSetupCommand()
         {
         RibbonUICommand printSetupCommand = new RibbonUICommand(new RibbonBackstageCommand("FilePrintSetup", ParentFormUIModel, Syrofen.Framework.Application.CommandType.PageSetup, false, false, RibbonServices), "FilePrintSetup", "FilePrintSetup", "FilePrintSetup", "File_PrintSetupExtTooltip", string.Empty);
         printSetupCommand.SetDispatcherElement(RibbonServices.DispatcherElement);
         return printSetupCommand;
         }

      /// <summary>
      /// The four folder commands share one shape: a command named by its own key, the resource
      /// strings "folderopen" and "folderopen32", and a dispatcher element binding.
      /// </summary>
      IRibbonUICommand CreateOpenFileLocationCommand()
         {
         RibbonUICommand returnValue = new RibbonUICommand(new OpenFileLocationCommand("OpenFileLocation", ParentFormUIModel), "OpenFileLocation", "OpenFileLocation", "OpenFileLocation", "OpenFileLocation", "folderopen", "folderopen32");
         returnValue.SetDispatcherElement(RibbonServices.DispatcherElement);
         return returnValue;
         }

      /// <summary>
      /// Same as the file-location command but with OpenProgramDataFolderCommand and the key
      /// "OpenProgramDataLocation".
      /// </summary>
      IRibbonUICommand CreateProgramDataLocationCommand()
         {
         RibbonUICommand returnValue = new RibbonUICommand(new OpenProgramDataFolderCommand("OpenProgramDataLocation", ParentFormUIModel), "OpenProgramDataLocation", "OpenProgramDataLocation", "OpenProgramDataLocation", "OpenProgramDataLocation", "folderopen", "folderopen32");
         returnValue.SetDispatcherElement(RibbonServices.DispatcherElement);
         return returnValue;
         }

      /// <summary>
      /// Same folder pattern with OpenWorkingFolderCommand; only the brace indentation differs from
      /// its neighbours.
      /// </summary>
      IRibbonUICommand CreateOpenWorkingFolderCommand()
      {
         RibbonUICommand returnValue = new RibbonUICommand(new OpenWorkingFolderCommand("OpenWorkingFolder", ParentFormUIModel), "OpenWorkingFolder", "OpenWorkingFolder", "OpenWorkingFolder", "OpenWorkingFolder", "folderopen", "folderopen32");
         returnValue.SetDispatcherElement(RibbonServices.DispatcherElement);
         return returnValue;
      }

      /// <summary>
      /// Last folder command, built with OpenUserSettingsFolderCommand under the key
      /// "OpenUserSettingsLocation".
      /// </summary>
      IRibbonUICommand CreateOpenUserSettingsLocationCommand()
         {
         RibbonUICommand returnValue = new RibbonUICommand(new OpenUserSettingsFolderCommand("OpenUserSettingsLocation", ParentFormUIModel), "OpenUserSettingsLocation", "OpenUserSettingsLocation", "OpenUserSettingsLocation", "OpenUserSettingsLocation", "folderopen", "folderopen32");
         returnValue.SetDispatcherElement(RibbonServices.DispatcherElement);
         return returnValue;
         }

      #endregion File UI Commands

      #region Edit UI Commands
      /// <summary>
      /// EditUndoUICommand takes the model itself as its first argument ahead of the inner command,
      /// and the inner EditUndoCommand also needs DrawingControlDelegate; Ctrl+Z is attached.
      /// </summary>
      IRibbonUICommand CreateUndoCommand()
         {
         return new EditUndoUICommand(ParentFormUIModel, new EditUndoCommand(ParentFormUIModel, DrawingControlDelegate), "EditUndo", "EditUndo", "EditUndo", "Edit_UndoExtTooltip", "undo", string.Empty, RibbonHotKey.CtrlZ);
         }

      /// <summary>
      /// Mirror of undo with EditRedoUICommand, EditRedoCommand and Ctrl+Y.
      /// </summary>
      IRibbonUICommand CreateRedoCommand()
         {
         return new EditRedoUICommand(ParentFormUIModel, new EditRedoCommand(ParentFormUIModel, DrawingControlDelegate), "EditRedo", "EditRedo", "EditRedo", "Edit_RedoExtTooltip", "redo", string.Empty, RibbonHotKey.CtrlY);
         }
      #endregion Edit UI Commands

      #region Analysis
      /// <summary>
      /// ComputeCommand needs only the model; F9 is attached and both resource strings ("compute",
      /// "compute32") are given.
      /// </summary>
      IRibbonUICommand CreateComputeCommand()
         {
         return new RibbonUICommand(new ComputeCommand(ParentFormUIModel), "AnalysisCompute", "AnalysisCompute", "AnalysisCompute", "Compute_ComputeExtTooltip", "compute", "compute32", RibbonHotKey.F9);
         }

      /// <summary>
      /// BatchRunCommand also needs only the model, and no hot key is set.
      /// </summary>
      IRibbonUICommand CreateBatchRunCommand()
         {
         return new RibbonUICommand(new BatchRunCommand(ParentFormUIModel), "AnalysisBatchCompute", "AnalysisBatchCompute", "AnalysisBatchCompute", "Analysis_BatchComputeExtTooltip", "batchrun", string.Empty);
         }

      /// <summary>
      /// Protected virtual, so a derived factory can return a different calculation summary
      /// command; the default runs CommandType.CalculationSummary through a RibbonCommand.
      /// </summary>
      protected virtual IRibbonUICommand CreateCalculationSummaryCommand()
         {
         return new RibbonUICommand(new RibbonCommand("AnalysisCalculationSummary", ParentFormUIModel, Syrofen.Framework.Application.CommandType.CalculationSummary), "AnalysisCalculationSummary", "AnalysisCalculationSummary", "AnalysisCalculationSummary", "Compute_CalculationSummaryExtTooltip", "executivesummary", string.Empty);
         }

      /// <summary>
      /// RibbonCommand for CommandType.PostCalculationProcessor with both resource strings filled
      /// and no hot key.
      /// </summary>
      IRibbonUICommand CreatePostCalculationProcessCommand()
         {
         return new RibbonUICommand(new RibbonCommand("AnalysisPostCalculationProcessor", ParentFormUIModel, Syrofen.Framework.Application.CommandType.PostCalculationProcessor), "AnalysisPostCalculationProcessor", "AnalysisPostCalculationProcessor", "AnalysisPostCalculationProcessor", "Compute_PostCalculationProcessExtTooltip", "postcalculationprocessor", "postcalculationprocessor32");
         }

      /// <summary>
      /// Docking-view commands pair a DockingManagerType with a FeatureTrackingGUIDs value; this
      /// one opens the compute center on Alt+0, and the next ones take Alt+1 to Alt+4 and Alt+6, so
      /// no method here assigns Alt+5.
      /// </summary>
      IRibbonUICommand CreateComputeCenterCommand()
         {
         return new RibbonUICommand(new OpenDockingViewCommand(ParentFormUIModel, Syrofen.Framework.Application.DockingManagerType.ComputeCenter, Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisComputeCenter), "AnalysisComputeCenter", "AnalysisComputeCenter", "AnalysisComputeCenter", "Compute_ComputeCenterExtTooltip", "computecenter", "computecenter32", RibbonHotKey.Alt0);
         }

      #region Scenario Group
      /// <summary>
      /// Opens the scenario docking view on Alt+1 with "scenarios16" and "scenarios32" as resource
      /// strings.
      /// </summary>
      IRibbonUICommand CreateScenarioCommand()
         {
         return new RibbonUICommand(new OpenDockingViewCommand(ParentFormUIModel, Syrofen.Framework.Application.DockingManagerType.Scenario, Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisScenarios), "AnalysisScenarios", "AnalysisScenarios", "AnalysisScenarios", "Scenario_ScenariosExtTooltip", "scenarios16", "scenarios32", RibbonHotKey.Alt1);
         }

      /// <summary>
      /// Alternatives view on Alt+2, with an empty second resource string.
      /// </summary>
      IRibbonUICommand CreateAlternativesCommand()
         {
         return new RibbonUICommand(new OpenDockingViewCommand(ParentFormUIModel, Syrofen.Framework.Application.DockingManagerType.Alternative, Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisAlternatives), "AnalysisAlternatives", "AnalysisAlternatives", "AnalysisAlternatives", "Scenario_AlternativesExtTooltip", "alternatives", string.Empty, RibbonHotKey.Alt2);
         }

      /// <summary>
      /// Calculation options view on Alt+3.
      /// </summary>
      IRibbonUICommand CreateCalculationOptionsCommand()
         {
         return new RibbonUICommand(new OpenDockingViewCommand(ParentFormUIModel, Syrofen.Framework.Application.DockingManagerType.CalculationOptions, Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisCalculationOptions), "AnalysisCalculationOptions", "AnalysisCalculationOptions", "AnalysisCalculationOptions", "Scenario_CalculationOptionsExtTooltip", "calculationoptions", string.Empty, RibbonHotKey.Alt3);
         }

      /// <summary>
      /// The caption keys say EPS results browser while the tracking id and tooltip key say time
      /// browser; F7 is attached.
      /// </summary>
      IRibbonUICommand CreateEPSResultsBrowserCommand()
         {
         return new RibbonUICommand(new OpenDockingViewCommand(ParentFormUIModel, Syrofen.Framework.Application.DockingManagerType.EPSResultsBrowser, Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisTimeBrowser), "AnalysisEPSResultsBrowser", "AnalysisEPSResultsBrowser", "AnalysisEPSResultsBrowser", "Compute_TimeBrowserExtTooltip", "animationcontrol", "animationcontrol32", RibbonHotKey.F7);
         }

      /// <summary>
      /// Statistics view on Alt+4 with the "stats" resource string.
      /// </summary>
      IRibbonUICommand CreateStatisticsCommand()
         {
         return new RibbonUICommand(new OpenDockingViewCommand(ParentFormUIModel, Syrofen.Framework.Application.DockingManagerType.Statistics, Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisStatistics), "AnalysisStatistics", "AnalysisStatistics", "AnalysisStatistics", "Analysis_StatisticsExtTooltip", "stats", string.Empty, RibbonHotKey.Alt4);
         }

      /// <summary>
      /// Returns a new EPS results browser command, so both names yield separate instances with
      /// identical keys and the same F7 hot key.
      /// </summary>
      IRibbonUICommand CreateTimeBrowserCommand()
         {
         return this.CreateEPSResultsBrowserCommand();
         }

      /// <summary>
      /// Passes RibbonHotKey.None explicitly through the hot-key overload, which gives the same
      /// result as leaving the hot key out.
      /// </summary>
      IRibbonUICommand CreateValidateCommand()
         {
         return new RibbonUICommand(new RibbonCommand("AnalysisValidate", ParentFormUIModel, Syrofen.Framework.Application.CommandType.Validate), "AnalysisValidate", "AnalysisValidate", "AnalysisValidate", "Compute_ValidateExtTooltip", "validate", string.Empty, RibbonHotKey.None);
         }

      /// <summary>
      /// User notifications view on F8.
      /// </summary>
      IRibbonUICommand CreateUserNotificationsCommand()
         {
         return new RibbonUICommand(new OpenDockingViewCommand(ParentFormUIModel, Syrofen.Framework.Application.DockingManagerType.UserNotifications, Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisUserNotifications), "AnalysisUserNotifications", "AnalysisUserNotifications", "AnalysisUserNotifications", "Compute_UserNotificationsExtTooltip", "usernotifications", string.Empty, RibbonHotKey.F8);
         }

      /// <summary>
      /// Protected virtual, so a derived factory can supply its own totalizing flow meter command;
      /// the default opens that docking view with no hot key.
      /// </summary>
      protected virtual IRibbonUICommand CreateTotalizingFlowMeterCommand()
         {
         return new RibbonUICommand(new OpenDockingViewCommand(ParentFormUIModel, Syrofen.Framework.Application.DockingManagerType.TotalizingFlowMeter, Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisTotalizingFlowMeters), "AnalysisTotalizingFlowMeters", "AnalysisTotalizingFlowMeters", "AnalysisTotalizingFlowMeters", "Analysis_TotalizingFlowMetersExtTooltip", "totalizingflowmeter", string.Empty, RibbonHotKey.None);
         }

      /// <summary>
      /// The keys use the singular "AnalysisSystemHeadCurve" while the tracking id is plural; Alt+6
      /// is attached.
      /// </summary>
      IRibbonUICommand CreateSystemHeadCurvesCommand()
         {
         return new RibbonUICommand(new OpenDockingViewCommand(ParentFormUIModel, Syrofen.Framework.Application.DockingManagerType.SystemHeadCurve, Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisSystemHeadCurves), "AnalysisSystemHeadCurve", "AnalysisSystemHeadCurve", "AnalysisSystemHeadCurve", "Analysis_SystemHeadCurvesExtTooltip", "systemheadcurve", string.Empty, RibbonHotKey.Alt6);
         }
      /// <summary>
      /// RibbonCommand for CommandType.EngineeringLibrary whose keys start with "Components" even
      /// though it is built in the analysis section.
      /// </summary>
      IRibbonUICommand CreateEngineeringLibraryCommand()
         {
         return new RibbonUICommand(new RibbonCommand("ComponentsEngineeringLibrary", ParentFormUIModel, Syrofen.Framework.Application.CommandType.EngineeringLibrary), "ComponentsEngineeringLibrary", "ComponentsEngineeringLibrary", "ComponentsEngineeringLibrary", "Components_EngineeringLibrariesExtTooltip", "engineeringlibraries", "engineeringlibraries32");
         }

      /// <summary>
      /// Casts ParentFormUIModel to GraphicalParentFormUIModelBase, so it throws
      /// InvalidCastException for any other model type; the drawing tool manager is read once, when
      /// the command is created. The ribbon key is "EditSelectByPolygon" while the tool name passed
      /// to DrawingToolCommand is "SelectByPolygon".
      /// </summary>
      IRibbonUICommand CreateSelectByPolygonCommand()
         {
         return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "SelectByPolygon", Syrofen.Framework.Application.FeatureTrackingGUIDs.EditSelectByPolygon, DrawingControlDelegate), "EditSelectByPolygon", "SelectByPolygon", "SelectByPolygon", "Edit_SelectByPolygonExtTooltip", "selectbypolygon", string.Empty);
         }

      #endregion Scenario Group
      #endregion Analysis
      }
   }
