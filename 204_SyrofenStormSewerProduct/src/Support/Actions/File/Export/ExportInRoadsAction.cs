/*
 * Exports the current storm-sewer project to an InRoads .sdb storm database. If the project
 * already holds InRoads link data, the user is asked whether to synchronize with the previously
 * linked file. Answering Yes resolves that file and calls Synchronize: a ProjectWise source is
 * checked out to a local copy, and a missing file leads to a reconnect prompt. Answering No,
 * having no link data, or a failed ProjectWise login leads instead to a save dialog, whose
 * callback ExportInRoadsPrompt writes a new file. ExecuteImpl stores the application model and
 * project in private properties, and the helper methods read those properties later in the same
 * run. Errors are shown in message boxes, and DAO errors get a message that includes the process
 * bitness.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.IO;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.InRoads.Export;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
using Syrofen.StormSewer.Library;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Library;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.File.Export
{
    public class ExportInRoadsAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
    {
        public ExportInRoadsAction(IQueryApplicationState queryApplicationState)
            : base("ExportInRoadsAction", queryApplicationState)
        {
        }

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // Usage is recorded with the licensed feature set before any export work begins.
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            // These properties are what PromptAndReconnect, ExportInRoadsPrompt,
            // DisplayUserNotifications and the ProjectWise manager property read, so they must be
            // set before any of those run.
            ApplicationModel = applicationModel;
            Project = project;

            // This becomes true only when the ProjectWise login fails, and it then restricts the
            // fallback save dialog to local files.
            bool forceLocalOnly = false;

            // True means a new file is written through the save dialog; it turns false only when
            // the user agrees to synchronize.
            bool exportToCSV = true;
            string fileType = string.Empty;
                
            IStormSewerProject domainProject = (IStormSewerProject)project;
            // The exporter gets the project and a flag saying whether the active scenario
            // currently has results.
            InRoadsExporter exporter = new InRoadsExporter(domainProject, HasResults(project));
            bool returnValue = false;

            try
            {
                // Synchronization is offered only when link data exists; otherwise control goes
                // straight to the save dialog at the end.
                if (exporter.ProjectData.HasProjectData())
                {
                    InRoadsProjectData inRoadsData = exporter.ProjectData.GetProjectData();
                    bool sourceIsProjectWise = inRoadsData.IsImportedFromProjectWise;
                    string previousPath;
                    // The path shown in the prompt, and later resolved, is the ProjectWise path
                    // for ProjectWise-sourced data and the local .sdb name otherwise.
                    if (sourceIsProjectWise)
                    {
                        previousPath = inRoadsData.SDBProjectWisePath;
                    }
                    else
                    {
                        previousPath = inRoadsData.SDBFileName;
                    }

                    DialogResult dr = MessageBoxLibrary.ConfirmYesNo(applicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["SyncToExistingInRoads", previousPath], applicationModel.Description.Label);
                        
                        // Yes means synchronize with the existing file; No means write a new one.
                        exportToCSV = dr == DialogResult.Yes ? false : true;

                        if (!exportToCSV)
                        {
                            ProjectWiseFacade.Document pwDocument = null;
                            try
                            {
                                if (sourceIsProjectWise)
                                {
                                    bool success = true;
                                    // The IOException thrown here is caught by the outer handler,
                                    // which shows its message; ExecuteImpl then returns false.
                                    if (!ProjectWiseAwareProjectManager.IsProjectWiseAvailable)
                                    {
                                        throw new IOException(TextManager.Current["InRoadsDrainage_ProjectWiseIsNotAvailable"]);
                                    }
                                    // When the datasource cannot be opened, an interactive login
                                    // is tried, and a failed login takes the else branch below.
                                    if (!ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource.EnsureIsOpen())
                                    {
                                        success = ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource.LoginInteractive();
                                    }

                                    if (success)
                                    {
                                        ProjectWiseDocumentSpecification pwSpecification = new ProjectWiseDocumentSpecification(previousPath);
                                        // If the linked document no longer exists, the user may
                                        // pick another one. Declining returns false with nothing
                                        // exported, and the new path is written back into the link
                                        // data.
                                        if (!ProjectWiseAwareProjectManager.ProjectWiseExists(pwSpecification.DataSourceName, pwSpecification.Folder, pwSpecification.DocumentName))
                                        {
                                            if (PromptAndReconnect(ref previousPath, true))
                                                return returnValue;
                                            pwSpecification = new ProjectWiseDocumentSpecification(previousPath);
                                            inRoadsData.SDBProjectWisePath = previousPath;
                                        }
                                        // The file is checked out to a local copy. Both
                                        // previousPath and SDBFileName are switched to that local
                                        // path, so Synchronize works on the copy.
                                        pwDocument = ProjectWiseAwareProjectManager.ProjectWiseCheckOutNonProjectFile(pwSpecification);
                                        if (pwDocument == null)
                                        {
                                            throw new IOException(TextManager.Current["InRoadsDrainage_ProjectWiseCheckOutFailed", previousPath]);
                                        }
                                        previousPath = pwDocument.LocalPath;
                                        inRoadsData.SDBFileName = pwDocument.LocalPath;
                                    }
                                    else
                                    {
                                        // On a login failure, synchronization is dropped in favour
                                        // of a new export limited to local files.
                                        exportToCSV = true;
                                        forceLocalOnly = true;
                                    }
                                }
                                else if (!System.IO.File.Exists(previousPath))
                                {
                                    if (PromptAndReconnect(ref previousPath))
                                        return returnValue;

                                    inRoadsData.SDBFileName = previousPath;
                                }

                                // This is needed because the login-failure branch set exportToCSV
                                // back to true inside this block.
                                if (!exportToCSV)
                                {
                                    returnValue = exporter.Synchronize(inRoadsData, applicationModel.UserInterface.OwnerWindow);
                                }
                            }
                            finally
                            {
                                // A checked-out document is checked in only when Synchronize
                                // returned true. Otherwise it is unlocked, which also covers a
                                // Synchronize call that threw.
                                if (pwDocument != null && pwDocument.IsCheckedOut)
                                {
                                    if (returnValue)
                                    {
                                        pwDocument.CheckIn();
                                    }
                                    else
                                    {
                                        pwDocument.Unlock();
                                    }
                                }
                            }
                        }
                }

                // This is reached when the user answered No, when no link data exists, or when the
                // ProjectWise login failed.
                if (exportToCSV)
                {
                    // This path never changes returnValue, so ExecuteImpl returns true only after
                    // a successful synchronize.
                    ShowExportInRoadsDialog(forceLocalOnly, "sdb", exporter, applicationModel);
                }
              

            }

            catch (Exception ex)
            {
                string messageText = null;

                // DAO failures are reported with a message that takes "64" or "32" according to
                // the bitness of the running process.
                if (ex is DAOException)
                {
                    messageText = TextManager.Current["DAOErrorReadingSDB_LikelyMissingACE", ProcessLibrary.IsRunningAs64Bit ? "64" : "32"];
                }
                else
                {
                    messageText = ex.Message;
                }

                MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow as IWin32Window, messageText, applicationModel.Description.LabelShort);

            }
           

            return returnValue;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.FileExportInRoads; }
        }

        #region Helper Functions

        /// <summary>
        /// Takes the scenario manager's active scenario and the result manager of that scenario's
        /// active engine for the "HMIStandardResultRecord" record type, then returns whether that
        /// manager holds results.
        /// </summary>
        public bool HasResults(IDomainProject project)
        {           
            int activeScenarioId = project.DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (IScenario)project.DomainDataSet.ScenarioManager.Element(activeScenarioId);
            IResultManager resultManager = scenario.ResultManager(scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"));
            return resultManager.HasResults;
        }

        /// <summary>
        /// Returns true when the user cancels, either by answering No to the prompt or by closing
        /// the file dialog; callers then return at once. On false, currentFileName holds the newly
        /// chosen file.
        /// </summary>
        private bool PromptAndReconnect(ref string currentFileName, bool reconnectFromPW = false)
        {         
            bool reconnectCancel = false;
            DialogResult dr = MessageBoxLibrary.ConfirmYesNo(this.ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["InRoadsDrainage_ReconnectFileDoesnotExists", currentFileName], ApplicationModel.Description.Label);
            reconnectCancel = dr == DialogResult.Yes ? false : true;
            
            if (!reconnectCancel)
            {
                reconnectCancel = ReconnectInRoadsFile(ref currentFileName, reconnectFromPW);
            }
            return reconnectCancel;
        }

        /// <summary>
        /// Shows an open dialog for existing .sdb files, limited to ProjectWise when
        /// reconnectFromPW is set. On OK it yields the proxy's string form for ProjectWise, which
        /// the caller parses into a document specification, or the local file name otherwise. Any
        /// other dialog result returns true, meaning cancelled.
        /// </summary>
        private bool ReconnectInRoadsFile(ref string reconnectedFileName, bool reconnectFromPW = false)
        {
            bool reconnectCancel = true;

            OpenFileWrapper openFileWrapper = new OpenFileWrapper();
            openFileWrapper.AddExtension = true;
            openFileWrapper.CheckFileExists = true;
            openFileWrapper.CheckPathExists = true;
            openFileWrapper.DefaultExt = "sdb";
            openFileWrapper.Filter = TextManager.Current["InRoadsSdbFilter"] + "(*.sdb) | *.sdb";
            openFileWrapper.Title = TextManager.Current["InRoadsDrainage_Reconnect"]; 
            if (reconnectFromPW)
            {
                openFileWrapper.ForceProjectWiseOnly();
            }
            var win32Window = this.ApplicationModel.UserInterface.OwnerWindow as IWin32Window;
            var dr = openFileWrapper.ShowPrompt(win32Window, false);

            if (dr == DialogResult.OK)
            {
                if (reconnectFromPW)
                {
                    reconnectedFileName = openFileWrapper.FileProxy.ToString();
                }
                else
                {
                    reconnectedFileName = openFileWrapper.FileProxy.LocalFileName;
                }
                reconnectCancel = false;
            }
            return reconnectCancel;
        }

        /// <summary>
        /// Configures a save dialog with an overwrite prompt and the given extension; for example,
        /// "sdb" gives the filter "(*.sdb) | *.sdb". It hands ExportInRoadsPrompt to the wrapper as
        /// its callback, with the exporter as the callback parameter, and disposes the wrapper
        /// after the prompt.
        /// </summary>
        private bool ShowExportInRoadsDialog(bool forceLocalOnly, string filter, InRoadsExporter exporter, IApplicationModel applicationModel)
        {
            bool saveSucceeded = false;

            SaveFileWrapper saveFileWrapper = new SaveFileWrapper();
            saveFileWrapper.CheckPathExists = true;
            saveFileWrapper.OverwritePrompt = true;
            saveFileWrapper.DefaultExt = filter;
            saveFileWrapper.Filter = TextManager.Current["InRoadsSdbFilter"] + "(*." + filter + ") | *." + filter;
            saveFileWrapper.Title = TextManager.Current["InRoadsExportDialog"];
            saveFileWrapper.HasAProjectAssociated = false;
            if (forceLocalOnly)
            {
                saveFileWrapper.ForceLocalOnly();
            }

            var win32Window = applicationModel.UserInterface.OwnerWindow as IWin32Window;
            saveFileWrapper.ShowPrompt(win32Window, this.ExportInRoadsPrompt, exporter);
            saveFileWrapper.Dispose();

            return saveSucceeded;
        }

        /// <summary>
        /// This is the save-dialog callback: it receives the chosen file name, and param carries
        /// the InRoadsExporter passed in by ShowExportInRoadsDialog.
        /// </summary>
        private bool ExportInRoadsPrompt(ref string fileName, object param, SaveOptions saveOptions)
        {
            InRoadsExporter exporter = param as InRoadsExporter;
            bool writingSucceeded = false;

            try
            {
                // An existing file that cannot be opened exclusively is rejected. The IOException
                // thrown here is not caught in this method, which handles only DAOException.
                if (System.IO.File.Exists(fileName) && !DaoDatabase.CanOpenExclusively(fileName))
                {
                    throw new IOException(TextManager.Current["InRoadsDrainage_FileLocked",fileName]);
                }

                IDomainDataSet dataSet = ((IStormSewerProject)Project).DomainDataSet;
                writingSucceeded = exporter.Export(fileName);

                // After a successful write, any notifications lead to a warning box and are added
                // to the project's notification manager, which is then refreshed before the
                // notifications view is requested. With no notifications, a plain success box is
                // shown.
                if (writingSucceeded)
                {
                  ArrayList notifications = exporter.ProjectData.Notifications;     

                  if (notifications.Count > 0)
                  {
                     MessageBoxLibrary.ShowInfo(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["InRoadsExportWithWarnings"], ApplicationModel.Description.Label);
                     Project.UserNotificationManager.AddRange(notifications);
                     Project.UserNotificationManager.Refresh();
                     this.DisplayUserNotifications();
                  }
                  else
                  {
                     MessageBoxLibrary.ShowInfo(this.ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["InRoadsCompletedSuccessfully"], ApplicationModel.Description.Label);
                  }
                }
                else
                {
                  // On failure, the failure message comes first, and then any notifications are
                  // published the same way as on success.
                  MessageBoxLibrary.ShowInfo(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["InRoadsExportFailed"], ApplicationModel.Description.Label);

                  ArrayList notifications = exporter.ProjectData.Notifications;
                  if (notifications.Count > 0)
                  {
                     Project.UserNotificationManager.AddRange(notifications);
                     Project.UserNotificationManager.Refresh();
                     this.DisplayUserNotifications();
                  }
                }

            }
            catch (DAOException ex)
            {
                // DAO errors are traced and shown with the bitness message, and writingSucceeded
                // stays false.
                TraceLibrary.WriteLine(HmTraceLevel.Error, this, "ExportInRoadsPrompt", ex);

                string messageText = TextManager.Current["DAOErrorReadingSDB_LikelyMissingACE", ProcessLibrary.IsRunningAs64Bit ? "64" : "32"];

                MessageBoxLibrary.ShowInfo(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, messageText, ApplicationModel.Description.LabelShort); 
            }
         
            return writingSucceeded;
        }

        private void DisplayUserNotifications()
        {
            // Raises the ShowUserNotifications application change so the notifications added just
            // before are displayed.
            this.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ShowUserNotifications);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Casts the application model's project manager, so it depends on ApplicationModel having
        /// been set in ExecuteImpl.
        /// </summary>
        private IProjectWiseAwareProjectManager ProjectWiseAwareProjectManager
        {
           get { return (IProjectWiseAwareProjectManager)((IDomainApplicationModel)ApplicationModel).ProjectManager; }
        }

        private IDomainProject Project
        {
            get;
            set;
        }

        private IApplicationModel ApplicationModel
        {
            get;
            set;
        }
        #endregion
    }
}
