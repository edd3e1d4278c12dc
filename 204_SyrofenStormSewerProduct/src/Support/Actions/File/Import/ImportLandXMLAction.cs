/*
 * Imports a drainage network into the current project, or into a new untitled one, from either a
 * LandXML file or an MX drainage scheme, with a flag fixed at construction choosing the source.
 * The flow is: pre-checks on the project and on MX availability, then a file prompt that copies
 * the chosen file into the user temporary directory. Project creation comes next, and then the
 * import itself. A LandXML import goes through a LandXmlImportAdapter built on T and posts its
 * user notifications to the project. An MX import first shows a form for the scheme and its paths.
 * Both branches run inside a modal-operation bracket, and the finally block resets ContextManager.
 */
namespace Syrofen.StormSewerProduct.Support.Actions.File.Import
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Windows.Forms;
    using Syrofen.Domain;
    using Syrofen.Drawing.Control.Application;
    using Syrofen.Drawing.Control.Support;
    using Syrofen.Drawing.Domain;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Support.Actions;
    using Syrofen.Framework.Windows.Forms.Forms;
    using Syrofen.Framework.Windows.Forms.Library;
    using Syrofen.ProjectWiseFacade;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using StormSewer.Support.ImportAdapters;
    using StormSewerProduct.Support.File.Import.LandXML;
    using StormSewerProduct.Support.File.Import.MX;
    using StormSewerProduct.Forms.Import.MX;
    using Syrofen.MX.Support;
    using StormSewerProduct.Support;
    using Syrofen.MX.Import;
    using Syrofen.Framework.Support;

    #endregion

    /// <summary> Import LandXML action. </summary>
   public class ImportLandXMLAction<T> : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
      where T : StormSewerProductLandXMLImport, new()
   {
        /// <summary>
        /// When false, a non-empty current project stops the action with a notice.
        /// </summary>
        private bool m_createNewProjectIfNonEmpty;
        /// <summary>
        /// When true, the file prompt is restricted through OpenFileWrapper.ForceProjectWiseOnly.
        /// </summary>
        private bool m_forceProjectWiseOnly;
        /// <summary>
        /// Chosen once in the constructor. It is reported as FeatureTrackingMark and set as
        /// ContextManager.Context during the import.
        /// </summary>
        private System.Guid m_featureTrackingGUID;
        /// <summary>
        /// Selects the MX pre-checks, the file filter and extension, the path handed back by
        /// GetFilename and the import branch.
        /// </summary>
        private bool m_isMXDrainageImport;

    #region Constructors

      public ImportLandXMLAction(IQueryGraphicalApplicationState queryApplicationState, bool createNewProjectIfNonEmpty, bool forceProjectWiseOnly, bool isMXDrainageImport) : base("ImportLandXMLAction", queryApplicationState)
      {
            m_createNewProjectIfNonEmpty = createNewProjectIfNonEmpty;
            m_forceProjectWiseOnly = forceProjectWiseOnly;
            m_featureTrackingGUID = (isMXDrainageImport ? FeatureTrackingGUIDs.FileImportMXDrainage : FeatureTrackingGUIDs.FileImportLandXML);
            m_isMXDrainageImport = isMXDrainageImport;
      }

      /// <summary>
      /// Defaults to a LandXML import that creates a new project when the current one holds
      /// elements, without forcing m_forceProjectWiseOnly.
      /// </summary>
      public ImportLandXMLAction(IQueryGraphicalApplicationState queryApplicationState) : this(queryApplicationState, true, false, false)
      {
      }

    #endregion 

    #region ActionBase Members

    /// <summary>
    /// Returns true when the chosen branch imports successfully. A refused pre-check, a cancelled
    /// prompt or form, or an exception gives false.
    /// </summary>
    protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
    {
        bool retVal = false;
        bool createProject = false;
        IProjectApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IProjectApplicationModel>();
        SyrofenParentFormModel parentFormModel = queryApplicationState.QueryUIAdapter<Framework.Windows.Forms.Application.SyrofenParentFormUIModelBase>().SyrofenParentFormModel;
        
        IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
        LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
        // This value is used only by the MX importer form model.
        bool isMap3DProduct = layoutController.FeatureManager.PlatformType == PlatformType.BentleyMap;
        
        applicationModel.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);
    
        #region Pre Checks

        // Same three cases as for an InRoads import: no project, a non-empty project that must
        // pass two checks, or an empty project that is reused.
        if (project == null)
        {           
            createProject = true;
        }
        else if (IsProjectNonEmpty(project))
        {
            if (CheckCreateNewProjectIfNonEmpty(parentFormModel)) return retVal;
            if (CheckExceededMaxOpenProjects(project, parentFormModel)) return retVal;
            createProject = true;
        }
        
        // The MX checks run after the project checks and before the file prompt. A failure returns
        // false before any project is created. The MX import is refused whenever the process runs
        // as 64-bit.
        if (m_isMXDrainageImport)
        {
            bool result = MXDraiangeLibrary.IsMXDrainageInstalled();//Check if the MXDrainage Assembly exist.
            if (!result)
            {
                MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["MXDrainageNotAvailable"],applicationModel.Description.Label);
                return false;
            }
            bool isx64 = ProcessLibrary.IsRunningAs64Bit;
            if (isx64)
            {
                MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["MXDrainageImportx64NotSupported", applicationModel.Description.Label], applicationModel.Description.Label);
                return false;
            }

   
            
        }

        #endregion Pre Checks

        string filename = string.Empty;

        // The project is created only after a file is chosen, so cancelling the prompt leaves the
        // application unchanged and returns false.
        if (GetFilename(out filename, applicationModel))
        {
            if (createProject)
            {
                applicationModel.ProjectManager.CreateUntitledProject(ProjectProperties.Default);
                project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            }

            #region LandXML

            try
            {
                applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationStarted);
                
                // In the LandXML branch, the adapter's result is returned directly. The layout
                // sync and the notifications happen only when the result is true and a project
                // exists.
                if (!m_isMXDrainageImport)
                {
                    ContextManager.Context = m_featureTrackingGUID;
                    IImporterAdapter adapter = new LandXmlImportAdapter<T>(applicationModel);
                    retVal = adapter.Import(filename, project);
                    if (retVal && project != null)
                    {
                        layoutController.SynchronizeWithDatabase(project as IGraphicalProject, new ProgressIndicatorForm(true, applicationModel.UserInterface.OwnerWindow));
                        IUserNotification[] userNotifications = adapter.GetNotifications();

                        // With notifications present, the event is raised, an info box is shown
                        // unless a test unit runs, and the notifications are added to the
                        // project's manager, which is then refreshed. For example, 2 notifications
                        // are added as a two-item ArrayList.
                        if (userNotifications.Length > 0)
                        {
                            applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UserNotificationPostedForProject);

                            if (!TestUnitPermission.IsTestUnitRunning())
                            {
                                MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["ImportUserNotificationsPresent"], applicationModel.Description.Label);
                            }

                            project.UserNotificationManager.AddRange(new System.Collections.ArrayList(userNotifications));
                            project.UserNotificationManager.Refresh();
                        }
                    }
                }
                else
                {
                    // Redirect to MXDrainage Import
                    MXDrainageImporter mxMDDImporter = new MXDrainageImporter();
                    // In this branch filename is the original local .mmd path rather than the temp
                    // copy, because GetFilename returns it that way for MX imports.
                    string mxSchemeFile = mxMDDImporter.GetSchemeFile(filename); //Get the scheme file

                    MXImporterFormModel formModel = new MXImporterFormModel(applicationModel, mxSchemeFile, false, isMap3DProduct);
                    MXImporterForm form = new MXImporterForm(formModel);

                    // Cancelling the MX form sets the result to false without importing.
                    if (FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow,true) == DialogResult.OK)
                    {
                        ContextManager.Context = m_featureTrackingGUID;
                        MXImporter mxImporter = new MXImporter(project);
                        // The layout is synchronised whatever the count is. A positive count also
                        // raises the user-notification event, and the result is true in either
                        // case.
                        int iCount = mxImporter.Import(formModel.MXSchemeFile, formModel.MXPublicPath, formModel.MXProjectPath, formModel.MXPrivatePath, applicationModel.UserInterface.OwnerWindow);
                        layoutController.SynchronizeWithDatabase(project as IGraphicalProject, new ProgressIndicatorForm(true, applicationModel.UserInterface.OwnerWindow));
                        if (iCount > 0)
                        {
                            applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UserNotificationPostedForProject);
                        }
                        retVal = true;
                    }
                    else
                    {
                        retVal = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown with only its message, and the result becomes false.
                MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow as IWin32Window, ex.Message, applicationModel.Description.LabelShort);
                retVal = false;
            }
            finally
            {
                // Raises the end event that pairs with ModalOperationStarted. When the project and
                // its data set exist, it also raises a New scenario change for the active
                // scenario. The context is then reset, whatever the outcome.
                applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationEnded);
                if (project != null && (project.DomainDataSet != null))
                {

                    ((IDomainApplicationModel)applicationModel).ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.New, project.DomainDataSet.ScenarioManager.ActiveScenarioID);

                }
                ContextManager.ResetContext();
            }

            #endregion LandXML
        }

      return retVal;
    }

    #endregion ActionBase Members

    #region ActionBase Members

        /// <summary>
        /// Returns the MX drainage or the LandXML GUID that the constructor chose.
        /// </summary>
        protected override System.Guid FeatureTrackingMark
      {
            get { return this.m_featureTrackingGUID; }
      }

    #endregion ActionBase Members

        #region Rest Add

        /// <summary>
        /// Shows an open-file prompt set up for the current mode. On OK the chosen file is copied
        /// into the user temporary directory, overwriting any earlier copy. On cancel, fileName is
        /// null and the result is false.
        /// </summary>
        private bool GetFilename(out string fileName, IProjectApplicationModel applicationModel)
        {
            bool retVal = false;

            OpenFileWrapper fileProxy = new OpenFileWrapper();
            fileProxy.AddExtension = true;
            fileProxy.CheckFileExists = true;
            fileProxy.CheckPathExists = true;
            
            string ext = "xml";
            string strFilter = TextManager.Current["LandXmlFileFilter"];
            string strLabel = TextManager.Current["LandXmlImportDialogTitle"];
            if (m_isMXDrainageImport)
            {
                ext = "mmd";
                strFilter = TextManager.Current["MXDrainageFilter"];
                strLabel = TextManager.Current["MXDrainageImportDialogTitle"];
            }
            fileProxy.DefaultExt = ext;
            // For example, ext "xml" with the filter text F gives "F (*.xml) | *.xml".
            fileProxy.Filter = strFilter + " (*." + ext + ") | *." + ext;
            fileProxy.Title = strLabel;
            if (m_forceProjectWiseOnly)
            {
                fileProxy.ForceProjectWiseOnly();
            }
            IWin32Window owner = applicationModel.UserInterface.OwnerWindow as IWin32Window;
            retVal = fileProxy.ShowPrompt(owner, false) == DialogResult.OK;

            // Copy the local file to the local temporary directory
            if (retVal)
            {
                string sourceFileName = fileProxy.FileProxy.LocalFileName;
                string tempDir = applicationModel.Description.LocalUserTemporaryDirectory;
                string fileNameWithoutDir = System.IO.Path.GetFileName(sourceFileName);
                string newFileFullName= System.IO.Path.Combine(tempDir, fileNameWithoutDir);
                if (System.IO.File.Exists(newFileFullName))
                {
                    // File.Copy with overwrite fails on a read-only target, so an existing copy is
                    // made writable first.
                    Syrofen.Support.Library.FileLibrary.SetReadWriteSafely(newFileFullName);
                }
                System.IO.File.Copy(sourceFileName, newFileFullName, true);
                // The copy can keep the source's read-only attribute, so it is cleared again on
                // the new file.
                Syrofen.Support.Library.FileLibrary.SetReadWriteSafely(newFileFullName);
                fileName = newFileFullName;
                if(m_isMXDrainageImport)
                    fileName = fileProxy.FileProxy.LocalFileName; // Points to the mmd file
            }
            else
            {
                fileName = null;
            }

            fileProxy.Dispose();
            
            return retVal;
        }

        /// <summary>
        /// Returns true at the first element type whose manager holds at least one element, and
        /// false when every manager is empty.
        /// </summary>
        private bool IsProjectNonEmpty(IDomainProject project)
        {
            bool retVal = false;

            foreach (IDomainElementType domainElementType in project.DomainDataSet.DomainDataSetType().DomainElementTypes(false))
            {
                if (project.DomainDataSet.DomainElementManager(domainElementType.Id).Count > 0)
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns true, meaning stop, when CreateNewProjectIfNonEmpty is false. It shows a notice
        /// naming LandXML first.
        /// </summary>
        private bool CheckCreateNewProjectIfNonEmpty(SyrofenParentFormModel parentFormModel)
        {
            if (!this.CreateNewProjectIfNonEmpty)
            {
                MessageBoxLibrary.ShowInfo(parentFormModel.OwnerWindow, TextManager.Current["ProjectIsNotEmptyForImport", TextManager.Current["LandXML"]], parentFormModel.ApplicationDescription.Label);
            }

            return !this.CreateNewProjectIfNonEmpty;
        }

        /// <summary>
        /// The project manager signals the limit by throwing. Any exception is shown and gives
        /// true, meaning stop. A null project gives false.
        /// </summary>
        private bool CheckExceededMaxOpenProjects(IProject project, SyrofenParentFormModel parentFormModel)
        {
            if (project != null)
            {
                try
                {
                    ((ProjectManagerBase)project.ProjectManager).CheckExceededMaxOpenProjects();
                }
                catch (Exception ex)
                {
                    MessageBoxLibrary.ShowException(parentFormModel.OwnerWindow, ex, parentFormModel.ApplicationDescription.Label, this);
                    return true;
                }
            }

            return false;
        }

        #endregion Rest Add

        private bool CreateNewProjectIfNonEmpty
        {
            get { return m_createNewProjectIfNonEmpty; }

        }

   } 
}
