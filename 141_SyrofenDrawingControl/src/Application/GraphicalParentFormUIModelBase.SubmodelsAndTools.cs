/*
 * Handles submodel import and export from the File menu, database compaction, copying of
 * calculation files, and the batch pipe split and merge-nodes tools for a graphical project. On
 * import, SubmodelImport asks for confirmation and a file, converts a Jet-extension file to SQLite
 * when the configured source is SQLite, and then calls ImportSubmodelImpl. ImportSubmodelImpl
 * feeds the data source from NewImporterDataSource through an Importer into the current project's
 * dataset. On export, the selected element identifiers are grouped by element type, a new database
 * file is created, and an Importer runs from the NewExporterDataSource into that file's dataset.
 * Both directions raise LockSchematicDataset on the application event channel and raise
 * UnlockSchematicDataset in a finally block. The data-source factories return null in this class,
 * so a derived class has to supply them before import or export can run.
 */
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.DataExchange.Submodels;
using Syrofen.Domain.DataObjects.Log;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Application.Support.Tools;
using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Control.Forms.Support.Tools;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ProjectWiseFacade;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Maps.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.Drawing.Control.Application
{
    /// <summary>
    /// Base UIModel that can Open/Create/Close a graphical project.
    /// </summary>
    public abstract partial class GraphicalParentFormUIModelBase : Syrofen.Framework.Windows.Forms.Application.SyrofenParentFormUIModelBase, IGraphicalParentFormUIModel
    {
        #region File menu commands: Import/Export

        /// <summary>
        /// Performs the actual Import command handling.
        /// </summary>
        /// <param name="data"></param>
        protected bool SubmodelImport(object data)
        {
            // Every failure in the import flow is shown to the user and the method then returns
            // false; the outer finally records feature tracking on every exit, including
            // cancellations.
            try
            {
                // Confirmation is asked only when a project is already open, because the prompt
                // text concerns clearing undo history; with no project the flow goes straight to
                // file selection. The stored-response box defaults to Yes, and No aborts with
                // false.
                if (CurrentGraphicalProject != null)
                {
                    var response = MessageBoxLibrary.ShowStoredResponseMessageBox((PromptKey)GRAPH_MAXSELECTIONSIZEBEFOREWARNING, DialogResult.Yes,
                        ApplicationModel.UserInterface.OwnerWindow as IWin32Window,
                        TextManager.Current["ClearUndoForSubmodelImportPrompt"],
                        ApplicationModel.Description.Label);
                    if (response == DialogResult.No)
                        return false;
                }

                // A bool argument chooses append mode for the file dialog; any other value,
                // including null, passes null through to GetImportSubmodelFileName.
                bool? appendImport = null;
                if (data is bool)
                    appendImport = (bool)data;

                string fileName = null;
                // Any dialog result other than OK skips the whole import and ends at the final
                // return false.
                if (GetImportSubmodelFileName(out fileName, appendImport) == DialogResult.OK)
                {
                    this.HandleApplicationLock(this, new ApplicationLockEventArgs(ApplicationLockType.LockImport));

                    // A file that IsExpectedDatasource accepts is imported as is; otherwise only
                    // the Jet-to-SQLite branch below can make it importable.
                    bool isSqliteFile = IsExpectedDatasource(fileName);
                    var notifications = new List<IUserNotification>();
                    // Conversion runs only when all three conditions hold: the file was not
                    // accepted, the configured connection is SQLite, and the extension matches the
                    // Jet 4.0 extension. The extension test ignores case and adds the dot, so if
                    // the Jet extension were "mdb", "Plant.MDB" would match.
                    if (!isSqliteFile && Syrofen.Framework.Application.DomainApplicationModel.GetDataSourceConnectionType() == ConnectionType.Sqlite
                            && Path.GetExtension(fileName).ToLowerInvariant() == "." + Syrofen.Framework.Application.DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.Jet4pt0).ToLowerInvariant())
                    {
                        // A leftover file at the converted path is removed first, so the
                        // conversion always writes a fresh file.
                        var newFileName = GetSQLiteFileNameFromMDB(fileName);
                        if (File.Exists(newFileName))
                            File.Delete(newFileName);
                        // The out argument replaces fileName with the converted path, so the
                        // import and the cleanup delete below both act on the converted copy. Any
                        // notifications the conversion produced are kept for later.
                        var userNotification = ConvertDatabaseToSQLiteIfNeeded(fileName, newFileName, out fileName);
                        if (userNotification != null)
                            notifications.AddRange(userNotification);
                        // Conversion success is judged only by whether the converted file now
                        // exists.
                        isSqliteFile = File.Exists(fileName);
                    }

                    if (isSqliteFile)
                    {
                        // OnBeforeImport returns true to cancel; in that case nothing is imported
                        // and the method returns false.
                        bool cancel = OnBeforeImport(CommandType.Import);

                        if (!cancel)
                        {
                            try
                            {
                                // Conversion notifications need a project to hold them. When none
                                // is open, an untitled project is created first and they go into
                                // its notification manager; when a project is open, this method
                                // does not add them anywhere.
                                if (notifications.Count > 0 && CurrentGraphicalProject == null)
                                {
                                    ParentFormModel.NewUntitledProject(ProjectProperties.Default);
                                    CurrentGraphicalProject.UserNotificationManager.AddRange(notifications);
                                }
                                // If no project exists yet, ImportSubmodelImpl creates an untitled
                                // one itself, so the import always has a target dataset.
                                ImportSubmodelImpl(fileName);
                                IProgressIndicator progressIndicator = null;
                                if (!TestUnitPermission.IsTestUnitRunning())
                                    progressIndicator = new ProgressIndicatorForm(true, ApplicationModel.UserInterface.OwnerWindow);
                                else
                                    progressIndicator = new NullProgressIndicator();
                                // The layout is resynchronised with the database only after
                                // OnAfterImport, and a null indicator is passed, so this step
                                // shows no progress UI.
                                OnAfterImport(CommandType.Import);
                                LayoutController.SynchronizeWithDatabase(ParentFormModel.CurrentProject as IGraphicalProject, new NullProgressIndicator());
                                return true;
                            }
                            finally
                            {
                                try
                                {
                                    // Whatever file fileName now names is deleted after the
                                    // import, even when the import throws. A failed delete is
                                    // swallowed so that it cannot hide the import's own result or
                                    // exception.
                                    File.Delete(fileName);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    else
                    {
                        // An unrecognised file shows a warning and raises UnlockSchematicDataset
                        // before returning false.
                        this.ShowWarning(TextManager.Current["hf.error.NotRecognizeSubmodelsFileFormat", ApplicationModel.Description.Label]);
                        ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UnlockSchematicDataset);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
            finally
            {
                // Feature tracking is marked on every path, including cancellation and failure.
                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileImportSubmodels);
            }
            return false;
        }

        /// <summary>
        /// Performs the actual Export submodel command handling.
        /// </summary>
        /// <param name="data"></param>
        protected bool SubmodelExport(object data)
        {
            try
            {
                string fileName = null;
                ElementIdentifier[] elementIdentifiers = null;

                // Callers can pass an object array holding the file name at index 0 and an
                // ElementIdentifier array at index 1. A wrong element type throws
                // InvalidCastException, which the catch below reports.
                if (data is object[])
                {
                    fileName = (string)((object[])data)[0];
                    elementIdentifiers = (ElementIdentifier[])((object[])data)[1];
                }

                // The current selection is read only when neither a name nor identifiers were
                // supplied. An empty selection throws an ApplicationException whose localised
                // message the catch shows to the user.
                if (string.IsNullOrEmpty(fileName) && elementIdentifiers == null)
                {
                    ((IMappingApplicationModel)ApplicationModel).FeatureManager.GetSelectedElementIdentifiers((IDomainProject)ParentFormModel.CurrentProject, out elementIdentifiers);

                    if (elementIdentifiers.Length == 0)
                    {
                        throw new ApplicationException(TextManager.Current["hf.error.NoElementsSelectedToExport"]);
                    }
                }

                // An empty file name leads to a save dialog; a given name exports directly.
                return PromptAndExportSubmodels(fileName, elementIdentifiers);
            }
            catch (Exception e)
            {
                ShowException(e);
            }
            return false;
        }
        /// <summary>
        /// Returns true only when the dialog ends with OK, or when the direct export with a known
        /// name succeeds; errors propagate to SubmodelExport.
        /// </summary>
        private bool PromptAndExportSubmodels(string filename, ElementIdentifier[] elementIdentifiers)
        {
            if (string.IsNullOrEmpty(filename))
            {
                var submodelFileSaveWrapper = new SaveFileWrapper();
                submodelFileSaveWrapper.CheckPathExists = true;
                submodelFileSaveWrapper.OverwritePrompt = true;
                submodelFileSaveWrapper.AddExtension = true;
                
                var extension = Syrofen.Framework.Application.DomainApplicationModel.GetCurrentDatabaseFileExtension();
                submodelFileSaveWrapper.DefaultExt = extension;
                
                // Builds a single-entry filter from the localised label and the current extension;
                // with extension "db" the result is "label (*.db)|*.db".
                submodelFileSaveWrapper.Filter = string.Format("{0} (*.{1})|*.{1}", TextManager.Current["SubmodelFileFilter"], extension);
                submodelFileSaveWrapper.Title = TextManager.Current["SubmodelFileSaveExportDialogTitle"];
                submodelFileSaveWrapper.HasAProjectAssociated = false;

                // ExportSubmodelPrompt is handed over as the save callback, with the identifiers
                // as its parameter and its signature matching the callback's ref name, object
                // parameter and SaveOptions.
                var dialogResult = submodelFileSaveWrapper.ShowPrompt(ExportSubmodelPrompt, elementIdentifiers);

                return (dialogResult == DialogResult.OK);
            }
            else
                return ExportSubmodelPrompt(ref filename, elementIdentifiers, null);
        }

        /// <summary>
        /// Appends the current database extension unless the name already ends with it, ignoring
        /// case: "Model" becomes "Model.db" when the extension is "db", and "Model.DB" stays as is.
        /// Only a local copy is extended, so the caller's ref variable keeps its original value. A
        /// param that is not an ElementIdentifier array becomes null through the as-cast.
        /// </summary>
        private bool ExportSubmodelPrompt(ref string fileNameBare, object param, SaveOptions options)
        {
            string fileName = fileNameBare;
            string extension = "." + Syrofen.Framework.Application.DomainApplicationModel.GetCurrentDatabaseFileExtension();
            if (!fileName.EndsWith(extension, StringComparison.InvariantCultureIgnoreCase))
                fileName += extension;

            return ExportSubmodelImpl(fileName, param as ElementIdentifier[]);
        }

        /// <summary>
        /// Exports the identified elements into a brand-new database at fileName. The ids are
        /// grouped per element type, the target file is created and opened, and an Importer copies
        /// from the project-side export source into the file's dataset. The result is true when no
        /// exception escapes; exceptions reach the caller after the finally block has cleaned up.
        /// </summary>
        private bool ExportSubmodelImpl(string fileName, ElementIdentifier[] identifiers)
        {
            IDictionary elementTypeIDToIDs = new Hashtable();
            for (int i = 0; i < identifiers.Length; i++)
            {
                // The Hashtable indexer yields null for a missing key, so the first id of each
                // element type creates that type's collection. The initial capacity is half the
                // total count, so 10 identifiers give each new collection a capacity of 5.
                HmIDCollection idCollection = ( HmIDCollection )elementTypeIDToIDs[ identifiers[ i ].ElementTypeID];
                if( idCollection == null )
                {
                    idCollection = new HmIDCollection( identifiers.Length / 2 );
                    elementTypeIDToIDs[ identifiers[ i ].ElementTypeID] = idCollection;
                }
                idCollection.Add(identifiers[i].ID);
            }

            GraphicalDomainProjectBase currentProject = (GraphicalDomainProjectBase)ParentFormModel.CurrentProject;
            // The rest of the export depends on this override returning a
            // DomainToSubmodelDataSource, because CheckForValidTopology is later called on the
            // as-cast result.
            IImporterDataSource exportDataSource = NewExporterDataSource(currentProject.DomainDataSet, elementTypeIDToIDs);

            ((IDomainProjectManager)GraphicalParentFormModel.CurrentProject.ProjectManager).CreateDomainDataSource(fileName);

            // The connection type and location must be set before Open, so that the freshly
            // created file is opened with the configured connection type.
            GenericDataSource dataSource = new GenericDataSource();
            dataSource.SetConnectionProperty(ConnectionProperty.ConnectionType, Syrofen.Framework.Application.DomainApplicationModel.GetDataSourceConnectionType());
            dataSource.SetConnectionProperty(ConnectionProperty.Location, fileName);
            dataSource.Open();

            IProgressIndicator progressIndicator = null;

            // Cache tracking state to support UnitTest
            var enableChangeLogger = currentProject.DomainDataSet.ChangeTrackingEnabled;

            try
            {
                // Flushes pending window messages before the long blocking run.
                System.Windows.Forms.Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                IDomainDataSet domainDataSet = ((IDataSource)dataSource).DomainDataSetManager.DomainDataSet(1);

                // A visible progress form is used only outside unit tests; under test a null
                // indicator avoids opening a window.
                if (!TestUnitPermission.IsTestUnitRunning())
                    progressIndicator = new ProgressIndicatorForm(true, ApplicationModel.UserInterface.OwnerWindow);
                else
                    progressIndicator = new NullProgressIndicator();
                progressIndicator.CanCancel = true;

                if (enableChangeLogger)
                {
                    // Temporarily allow events to fire, without logging changes
                    DomainElementChangeLogger.Enabled = false;
                }

                // Paired with UnlockSchematicDataset in the finally block, so the dataset is
                // unlocked even when the export fails.
                ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.LockSchematicDataset);

                // The same Importer class performs the export: the project-side source is the
                // origin and the new file's dataset is the destination.
                var submodelExporter = new Importer(exportDataSource, domainDataSet, ParentFormModel.CurrentProject, false);
                submodelExporter.Initialize(progressIndicator);

                var domainSubmodelsDataSource = exportDataSource as DomainToSubmodelDataSource;
                // The topology check runs before the target dataset is cleaned up and filled, so
                // an invalid selection can stop the export before Execute.
                domainSubmodelsDataSource.CheckForValidTopology();
                submodelExporter.CleanUpDataSet();

                submodelExporter.Execute();
            }
            finally
            {
                // Cleanup runs in a fixed order: close the file, finish the progress indicator,
                // restore change logging, unlock and signal a workspace update, then reset the
                // cursor and the feature-tracking context.
                dataSource.Close();
                if (progressIndicator != null)
                    progressIndicator.Done();

                if (enableChangeLogger)
                {
                    DomainElementChangeLogger.Enabled = true;
                }

                ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UnlockSchematicDataset);
                ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.WorkspaceUpdated);
                Cursor.Current = Cursors.Default;
                ContextManager.ResetContext();
            }

            return true;
        }

        /// <summary>
        /// News the importer data source.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <returns></returns>
        protected virtual IImporterDataSource NewImporterDataSource(IDomainDataSet domainDataSet)
        {
            // Default returns null; ImportSubmodelImpl turns null into an
            // InvalidOperationException, so import works only when an override supplies a source.
            return null;
        }

        /// <summary>
        /// News the exporter data source.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="elementTypeToElementsMap">The element type to elements map.</param>
        /// <returns></returns>
        protected virtual IImporterDataSource NewExporterDataSource(IDomainDataSet domainDataSet, IDictionary elementTypeToElementsMap)
        {
            // Default returns null. The map it receives has element type ids as keys and
            // HmIDCollection values of element ids, as built by ExportSubmodelImpl.
            return null;
        }

        /// <summary>
        /// Imports the submodel file into the current project, creating an untitled project if none
        /// is open. The active scenario is recorded before and after so listeners can learn whether
        /// the import switched it. Exceptions propagate to SubmodelImport after the finally
        /// cleanup, and the scenario notifications are then skipped.
        /// </summary>
        private void ImportSubmodelImpl(string fileName)
        {
            IImporterDataSource importDataSource = null;
            ProgressIndicatorForm progressIndicator = null;
            
            // Both start at -1, but a successful run always overwrites them before they are
            // compared.
            var scenarioIdBeforeImport = -1;
            var scenarioIdAfterImport = -1;

            try
            {
                // Clear the windows message queud to avoid problems such as the UI grid control skipping a row and no data set generated
                System.Windows.Forms.Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;

                // Unlike the export, this path always creates a visible progress form, even under
                // unit tests.
                progressIndicator = new ProgressIndicatorForm(true, ApplicationModel.UserInterface.OwnerWindow);
                progressIndicator.CanCancel = true;

                if (ParentFormModel.CurrentProject == null)
                {
                    ParentFormModel.NewUntitledProject(ProjectProperties.Default);
                }


                ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.LockSchematicDataset);
                GraphicalDomainProjectBase currentProject = (GraphicalDomainProjectBase)ParentFormModel.CurrentProject;
                IDomainDataSet domainDataSet = currentProject.DomainDataSet;
                // Read before the import so a scenario switch made by the importer can be detected
                // afterwards.
                scenarioIdBeforeImport = currentProject.ScenarioManager.ActiveScenarioID;


                // A drawing may be absent, so selection is cleared only when one exists; this
                // keeps stale selections off imported elements.
                if (currentProject.Drawing != null)
                    currentProject.Drawing.ClearSelection();

                // Import feature tracking context is active for the whole run and is reset in the
                // finally block.
                ContextManager.Context = FeatureTrackingGUIDs.FileImportSubmodels;

                importDataSource = NewImporterDataSource(domainDataSet);
                if (importDataSource == null)
                    throw new InvalidOperationException();

                // Domain-to-domain sources are told the configured connection type before Open, so
                // they read the file with the same kind of connection the application uses.
                if (importDataSource is DomainToDomainDataSourceBase)
                {
                    (importDataSource as DomainToDomainDataSourceBase).DomainConnectionType = Syrofen.Framework.Application.DomainApplicationModel.GetDataSourceConnectionType();
                }
                importDataSource.Open(fileName);

                var importer = new Importer(importDataSource, domainDataSet, ParentFormModel.CurrentProject);
                importer.Initialize(progressIndicator);

                Cursor.Current = Cursors.WaitCursor;
                importer.Execute();

                scenarioIdAfterImport = currentProject.ScenarioManager.ActiveScenarioID;
            }
            finally
            {
                if (importDataSource != null)
                    importDataSource.Close();
                if( progressIndicator != null )
                    progressIndicator.Done();
                ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UnlockSchematicDataset);
                ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.WorkspaceUpdated);
                Cursor.Current = Cursors.Default;
                ContextManager.ResetContext();
            }

            // ScenariosDataChanged is always raised after a successful import. SetCurrent is
            // raised only when the active scenario changed, with the new id first and the old id
            // second; for example, 3 before and 5 after raises both notifications.
            DomainApplicationModel.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.ScenariosDataChanged, scenarioIdAfterImport);

            if (scenarioIdBeforeImport != scenarioIdAfterImport)
            {
                DomainApplicationModel.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.SetCurrent, scenarioIdAfterImport, scenarioIdBeforeImport);
            }
        }

        #endregion

        /// <summary>
        /// Compacts the project or a file on disk.
        /// </summary>
        /// <param name="objFileName">Name of the obj file.</param>
        /// <returns></returns>
        protected bool CompactTheDatabase(object objFileName)
        {
            // The flag starts true but is always overwritten or bypassed. With a project open,
            // that project is compacted and its result returned directly; otherwise objFileName is
            // treated as an external file.
            bool bCompactedSuccessfullyAndSilently = true;
            try
            {
                if (ApplicationModel.ProjectManager.CurrentProject != null)
                    return CompactCurrentProject();

                bCompactedSuccessfullyAndSilently = CompactExternalFile(objFileName);
            }
            finally
            {
                // Resets both the model's own cursor and the global cursor, on success and on
                // exception.
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
            return bCompactedSuccessfullyAndSilently;
        }
        #region protected commands

        /// <summary>
        /// New's the product data source.
        /// </summary>
        /// <returns></returns>
        protected virtual GenericDataSource NewProductDataSource()
        {
            // Default returns null; a derived class supplies the product data source.
            return null;
        }

        /// <summary>
        /// New's the product data source.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <returns></returns>
        protected virtual GenericDataSource NewProductDataSource(IDomainDataSet domainDataSet)
        {
            // Same default of null as the parameterless overload, here given a domain dataset.
            return null;
        }

        /// <summary>
        /// Returns true if this application's schema is ot of date with the connected database
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSchemaUpdate()
        {
            // Default reports the schema as current, so no update is triggered unless overridden.
            return false;
        }

        /// <summary>
        /// Creates the customizations manager proxy instance.
        /// </summary>
        /// <returns></returns>
        protected virtual Syrofen.Drawing.Control.Components.WorkspaceManagerProxy NewWorkspaceManagerProxy()
        {
            // The proxy is created with a fixed name string; an override can substitute a derived
            // proxy.
            return new Syrofen.Drawing.Control.Components.WorkspaceManagerProxy("CustomizationsManagerProxy");
        }

        /// <summary>
        /// Creates a new TooltipsCustomizationManagerProxy.
        /// </summary>
        /// <returns></returns>
        protected virtual TooltipsCustomizationManagerProxy NewTooltipsManagerProxy()
        {
            return new TooltipsCustomizationManagerProxy("TooltipsCustomizationManagerProxy");
        }

        /// <summary>
        /// Creates a new ViewAssociationsManagerProxy.
        /// </summary>
        /// <returns></returns>
        protected virtual ViewAssociationsManagerProxy NewViewAssociationsManagerProxy()
        {
            return new ViewAssociationsManagerProxy("ViewAssociationsManagerProxy");
        }
 
        #endregion

        #region ParentFormModel
        /// <summary>
        /// The application model must implement IDomainApplicationModel, or the cast throws.
        /// </summary>
        protected override Framework.Windows.Forms.Application.ProjectExplorerListViewControlModel NewProjectExplorerListViewControlModel()
        {
            return new GraphicalProjectExplorerListViewControlModel((IDomainApplicationModel)ApplicationModel, this);
        }
        #endregion ParentFormModel

        /// <summary>
        /// Copies over calculation files associated with the project to the default project directory.
        /// </summary>
        protected virtual void CopyCalculationFilesToProjectDirectory()
        {
            // Copying only makes sense when results are kept in a custom location; otherwise the
            // user is warned and nothing is copied.
            if( !CurrentGraphicalProject.Options.IsCustomResultFileLocation )
            {
                MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, 
                    TextManager.Current["CustomResultFileLocationNotEnabled"], 
                    FormModel.ApplicationDescription.Label);
            }
            else
            {
                // The previous cursor is saved and restored in finally, so a failure does not
                // leave the wait cursor showing.
                Cursor originalCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                bool allFilesCopiedWithoutProblem = true;

                // Access, IO and security errors are shown and suppress the success message; any
                // other exception type propagates after the cursor is restored.
                try
                {
                    CurrentGraphicalProject.CopyCalculationFilesToNominalPath();
                }
                catch( UnauthorizedAccessException ex )
                {
                    allFilesCopiedWithoutProblem = false;
                    ShowException( ex );
                }
                catch( IOException ex )
                {
                    allFilesCopiedWithoutProblem = false;
                    ShowException( ex );
                }
                catch( System.Security.SecurityException ex )
                {
                    allFilesCopiedWithoutProblem = false;
                    ShowException( ex );
                }
                finally
                {
                    Cursor.Current = originalCursor;
                }

                // The info message is shown only when none of the three caught exception types
                // occurred.
                if ( allFilesCopiedWithoutProblem )
                {
                    MessageBoxLibrary.ShowInfo(OwnerWindow as IWin32Window, 
                        TextManager.Current["CalculationFilesCopiedToProjectDirectoryIfAny"],
                    ApplicationModel.Description.Label);
                }
            }
        }

        /// <summary>
        /// Copies over calculation files associated with the project from the default project directory.
        /// </summary>
        protected virtual void CopyCalculationFilesFromProjectDirectory()
        {
            // Same precondition as copying to the project directory: without a custom result
            // location, only a warning is shown.
            if( !CurrentGraphicalProject.Options.IsCustomResultFileLocation )
            {
                MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, 
                    TextManager.Current["CustomResultFileLocationNotEnabled"], 
                    FormModel.ApplicationDescription.Label);
            }
            else
            {
                Cursor originalCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    // Nothing is caught here, so a failure propagates to the caller after the
                    // cursor is restored, and the info message is skipped.
                    CurrentGraphicalProject.CopyCalculationFilesToTransactionPath();
                }
                finally
                {
                    Cursor.Current = originalCursor;
                }

                MessageBoxLibrary.ShowInfo(OwnerWindow as IWin32Window, 
                    TextManager.Current["CalculationFilesCopiedFromProjectDirectoryIfAny"],
                    ApplicationModel.Description.Label);
            }
        }

        /// <summary>
        /// Open batch pipe split tool UI.
        /// </summary>
        protected virtual void RunBatchSplitPipeTool()
        {
            // Shows the batch split dialog, then splits links near candidate nodes in repeated
            // rounds until nothing is left to split. All splits go into one composite undo action.
            IDomainProject domainProject = (IDomainProject)ParentFormModel.CurrentProject;
            IFeatureManager manager = LayoutController.FeatureManager;

            BatchPipeSplitToolFormModel model = new BatchPipeSplitToolFormModel(domainProject, manager, domainProject.ProjectManager.ApplicationModel);
            BatchPipeSplitToolForm form = new BatchPipeSplitToolForm(model);
            DialogResult result = form.ShowDialog(ParentForm);
            // The form is disposed right away; the options are read afterwards from the model,
            // which outlives the form.
            form.Dispose();

            // Only Cancel aborts, before any feature update begins; any other result proceeds.
            if (result == DialogResult.Cancel)
                return;

            HmIDCollection scope = model.GetScope();
            bool includeInactiveStartNodes = model.IncludeInactiveCandidateNodes;
            bool includeInactiveEndNodes = model.IncludeInactiveCandidateNodes;
            double toleranceInFeet = model.ToleranceInFeet;
            bool changed = false;

            // Paired with EndUpdateFeatures in the outer finally block, which reports whether
            // anything changed.
            manager.BeginUpdateFeatures(domainProject);
            try
            {
                string msg = string.Empty;
                ProgressIndicatorForm pi = new ProgressIndicatorForm(true, ApplicationModel.UserInterface.OwnerWindow);
                ArrayList notifications = null;
                // Every split from every round is collected into this one action, so a single undo
                // reverts the whole batch; it is registered only if it ends up non-empty.
                CompositeUndoableAction cUndoAction = domainProject.UndoManager.NewCompositeUndoableAction(TextManager.Current["undoActionBatchPipeSplit"]);

                // gather the performed split and non split candidates to keep track of which ones should finally be ignored 
                Hashtable performedSplits = null;
                Hashtable nonSplitCandidates = null;

                // initial the performed split id to the scope id
                HmIDCollection after = scope;

                // clear the user notification to avoid duplication
                ((UserNotificationManager)ParentFormModel.CurrentProject.UserNotificationManager).Clear();
                                   
                try
                {
                    // Each round finds candidates inside the scope held in after. The first round
                    // uses the user's scope; later rounds use the ids RunBatchSplitPipe put into
                    // after during the previous round. The loop stops on user abort, on zero
                    // candidates, or when a round adds nothing to after.
                    while (!pi.IsAborted)
                    {
                        pi.AddTask(TextManager.Current["ia.findingPipeSplitCandidates"]);
                        pi.IncrementTask();

                        HmIDCollection inLinkIds = null;
                        ArrayList outLinkIds = null;
                        HmIDCollection ids = ((FeatureManagerBase)manager).GetLinkSplitCandidateIds(domainProject, domainProject.NumericPresentationManager,
                            toleranceInFeet, true, null, out msg, out inLinkIds, out outLinkIds, after,
                            includeInactiveStartNodes, includeInactiveEndNodes);

                        // A null result means the candidate query failed. The warning includes the
                        // returned message, and the method returns; the outer finally still ends
                        // the feature update with changed left false, and the undo action is not
                        // added.
                        if (ids == null)
                        {
                            ShowWarning(TextManager.Current["unableToCompleteBatchPipeSplitOperationErrorQueryingSplitCandidateNodes", msg]);
                            return;
                        }

                        // These are created once, in the first round, and sized from that round's
                        // candidate count. They persist across rounds, so the totals reported
                        // later cover the whole batch.
                        if (performedSplits == null)
                            performedSplits = new Hashtable(ids.Count);
                        if (nonSplitCandidates == null)
                            nonSplitCandidates = new Hashtable(ids.Count);
                        if (notifications == null)
                            notifications = new ArrayList(ids.Count);

                        pi.EndTask();

                        // Zero candidates ends the loop. If this happens in the first round, the
                        // undo action stays empty and the "no candidates" message is shown.
                        if (ids.Count == 0)
                        {
                            break;
                        }
                        
                        pi.AddTask(TextManager.Current["ia.processingSplitCandidates"]);
                        pi.IncrementTask();
                        pi.BeginTask(ids.Count);

                        // clear the current performed split Ids to be the new scope in next round
                        after = new HmIDCollection();

                        // generates pipesplits for each node specified in ids
                        ContextManager.Context = FeatureTrackingGUIDs.ToolsBatchPipeSplit;
                        // The context is locked so code called during the split cannot replace it.
                        // It is unlocked in finally and fully reset after the loop.
                        ContextManager.LockContext();
                        try
                        {
                        RunBatchSplitPipe(ids, performedSplits, nonSplitCandidates, inLinkIds, outLinkIds, domainProject, pi, notifications, cUndoAction, after);
                        }
                        finally
                        {
                            ContextManager.UnlockContext();
                        }
                        
                        pi.EndTask();
                        // An empty after means the last round performed no new splits, so another
                        // pass would search an empty scope.
                        if (after.Count == 0)
                        {
                            break;
                        }
                    }
                }

                finally
                {
                    // Closes the progress form and pumps pending messages before any result dialog
                    // appears.
                    ContextManager.ResetContext();
                    pi.Done();
                    pi.Close();
                    System.Windows.Forms.Application.DoEvents();
                }
                // A non-empty action means at least one round got past the candidate query, so the
                // two tables and the notification list exist at this point.
                if (!cUndoAction.IsEmpty)
                {
                    domainProject.UndoManager.AddAction(cUndoAction);
                    ((ProjectBase)domainProject).MakeDirty();

                    // With failures, both the performed and the failed counts are shown; otherwise
                    // only the performed count is shown.
                    if (nonSplitCandidates.Count > 0)
                        MessageBox.Show(null, TextManager.Current["_count_batchSplitsPerformedWithFailures",
                            performedSplits.Count.ToString(CultureInfo.CurrentCulture),
                            nonSplitCandidates.Count.ToString(CultureInfo.CurrentCulture)],
                            TextManager.Current["batchSplitMessageCaption"],
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show(null, TextManager.Current["_count_batchSplitsPerformed",
                            performedSplits.Count.ToString(CultureInfo.CurrentCulture)],
                            TextManager.Current["batchSplitMessageCaption"],
                            MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // Notifications are added in bulk with duplicate-skipping on and auto-refresh
                    // off, then both settings are restored and a single Refresh runs.
                    var notificationManager = ParentFormModel.CurrentProject.UserNotificationManager as UserNotificationManager;
                    notificationManager.IgnoreDuplicates = true;
                    notificationManager.AutoRefresh = false;
                    notificationManager.AddRange(notifications);
                    notificationManager.AutoRefresh = true;
                    notificationManager.IgnoreDuplicates = false;

                    notificationManager.Refresh();

                    DisplayUserNotifications();

                    // The feature update ends with changed set to true only on this path, where
                    // splits were recorded.
                    changed = true;
                }
                else
                {
                    MessageBox.Show(null, TextManager.Current["noBatchSplitCandidatesFound"],
                        TextManager.Current["batchSplitMessageCaption"],
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    changed = false;
                }
            }
            finally
            {
                manager.EndUpdateFeatures(domainProject, changed);
            }
        }

        /// <summary>
        /// Displays a pop-up dialog to show the user notifications collected during the current operation
        /// </summary>
        protected override void DisplayUserNotifications()
        {
            // Here, showing notifications only raises WorkspaceUpdated on the application event
            // channel.
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.WorkspaceUpdated);
        }

        #region Tools CloseProximity
        /// <summary>
        /// Opens the merge nodes in close proximity tool.
        /// </summary>
        /// <param name="selectedNode">The selected node.</param>
        protected virtual void OpenMergeNodesInCloseProximityTool(ElementIdentifier selectedNode)
        {
            // Feature tracking is marked before the form opens. The form model starts from the
            // selected node's ID and shares the layout controller's domain and feature managers.
            ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.MergeNodesInCloseProximity);
            var formModel = new MergeNodesInCloseProximityFormModel(CurrentGraphicalProject, LayoutController.DomainManager, 
                LayoutController.FeatureManager, ApplicationModel, selectedNode.ID);
            var form = new MergeNodesInCloseProximityForm(formModel);
            // The owner window is set on the model after the form is built and is then used to
            // centre the form on screen.
            formModel.OwnerWindow = ApplicationModel.UserInterface.OwnerWindow;
            FormLibrary.Show(form, formModel.OwnerWindow, FormStartPosition.CenterScreen); 
        }

        #endregion Tools CloseProximity
    }
}
