/*
 * Runs an import of a drainage model as a user action: it checks whether the current project can
 * take the data, then shows an importer form that collects the source file names. Only after the
 * form is confirmed does it create an untitled project when one is needed, and then it runs the
 * importer with the data held in an InRoadsProjectData object. The import is bracketed by
 * ModalOperationStarted and ModalOperationEnded events. ContextManager.Context holds the feature
 * GUID during the import and is reset afterwards. A failed import closes a project that this call
 * created, and then shows one message box.
 */
using System;
using System.Windows.Forms;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.InRoads.Import;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewerProduct.Support;
using Syrofen.Domain.DaoInterop;
using Syrofen.ProjectWiseFacade;
using System.IO;

namespace Syrofen.StormSewerProduct.Support.Actions.File.Import
{
    public class ImportInRoadsAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
   {
        /// <summary>
        /// When false, a non-empty current project stops the action with a notice instead of
        /// importing into a new untitled project.
        /// </summary>
        private bool m_createNewProjectIfNonEmpty;

        /// <summary>
        /// Handed to the importer form model and read only through the ForceProjectWiseOnly
        /// property.
        /// </summary>
        private bool m_forceProjectWiseOnly;
      #region Constructors

      public ImportInRoadsAction(IQueryGraphicalApplicationState queryApplicationState, bool createNewProjectIfNonEmpty, bool forceProjectWiseOnly) : base("ImportInRoadsAction", queryApplicationState)
      {
            m_createNewProjectIfNonEmpty = createNewProjectIfNonEmpty;
            m_forceProjectWiseOnly = forceProjectWiseOnly;
      }

      /// <summary>
      /// Defaults to creating a new project when the current one holds elements, and to not forcing
      /// m_forceProjectWiseOnly.
      /// </summary>
      public ImportInRoadsAction(IQueryGraphicalApplicationState queryApplicationState) : this(queryApplicationState, true, false)
      {
      }

      #endregion

      #region ActionBase Members

      /// <summary>
      /// Returns true only when the importer reports a non-negative count and no exception reached
      /// the catch block; every early exit returns false.
      /// </summary>
      protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
      {
         IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

         bool retVal = false;
         DialogResult dialogResult = DialogResult.Cancel;
         IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
         // The feature mark is recorded before any check, so attempts that are later refused or
         // cancelled are also marked.
         applicationModel.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

         bool createProject = false;

         #region Pre Checks

         SyrofenParentFormModel parentFormModel = queryApplicationState.QueryUIAdapter<Syrofen.Framework.Windows.Forms.Application.SyrofenParentFormUIModelBase>().SyrofenParentFormModel;

         // There are three cases. With no project, a new one is created. With a non-empty project,
         // two checks must pass before a new one is created. With an existing empty project, the
         // data is imported into that project directly.
         if (project == null)
         {            
            createProject = true;
         }
         else if (IsProjectNonEmpty(project))
         {
            // Each check returns true when the action must stop, and it has already shown its own
            // message, so retVal is still false here.
            if (CheckCreateNewProjectIfNonEmpty(parentFormModel)) return retVal;
            if (CheckExceededMaxOpenProjects(project, parentFormModel)) return retVal;
            createProject = true;
         }

         #endregion Pre Checks

         bool createdNewProject = false;

         #region InRoadsImporter

         InRoadsImporterFormModel model = new InRoadsImporterFormModel(applicationModel, ForceProjectWiseOnly);
         InRoadsImporterForm form = new InRoadsImporterForm(model);

         dialogResult = FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true);

         // Cancelling the form returns before any project is created or any event is raised.
         if (dialogResult != DialogResult.OK)
         {
            return retVal;
         }

         // The current project is queried again after CreateUntitledProject, so the importer and
         // the later notifications use the project that is current now.
         if (createProject)
         {
            applicationModel.ProjectManager.CreateUntitledProject(ProjectProperties.Default);
            createdNewProject = true;
            project = queryApplicationState.QueryCurrentProject<IDomainProject>();
         }
         
        try
        {
            InRoadsProjectData inRoadsData = new InRoadsProjectData();
            inRoadsData.SDBFileName = model.DatabaseFilename;
            inRoadsData.DATFileName = model.StructureFilename;
            inRoadsData.IDFFileName = model.RainfallDataFilename;
            inRoadsData.XINFileName = model.PreferencesFilename;
            inRoadsData.SDBProjectWisePath = model.DatabaseProjectWisePath;

            // This would indicate another program is using the SDB file.  Don't let the user continue or we'll get their error messages.
            if (!DaoDatabase.CanOpenExclusively(model.DatabaseFilename))
            {
                // The thrown IOException is handled by the catch below, which shows its message
                // and closes a project created by this call.
                throw new IOException(TextManager.Current["InRoadsDrainage_FileLocked", inRoadsData.SDBFileName]);
            }

            InRoadsImporter importer = new InRoadsImporter(project);
            // process the data
            // temporarily suppress any construction finished events on project
            applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationStarted);
            ContextManager.Context = FeatureTrackingGUIDs.FileImportInRoads;
            int nCountWarning = importer.Import(inRoadsData, applicationModel.UserInterface.OwnerWindow);
            // Only a negative count counts as failure. For example, a count of 0 or of 3 gives
            // true, and -1 gives false.
            if (nCountWarning < 0)
            {
                retVal = false;
            }
            else
            {
                retVal = true;
            }

            // The layout is synchronised from the database only after a successful import into a
            // non-null project.
            if (project != null && retVal)
            {
               LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
               layoutController.SynchronizeWithDatabase(project as IGraphicalProject, new ProgressIndicatorForm(true, applicationModel.UserInterface.OwnerWindow));
               DisplayUserNotifications(applicationModel);
               // DisplayMessage receives true here, so its warning box appears on every successful
               // import unless a test unit is running.
               DisplayMessage(true, applicationModel);

            }
        }
        catch (Exception ex)
        {
            // createdNewProject is true only when this call made the untitled project, so a
            // project that was open before is never closed here.
            if (createdNewProject)
            {
                // close the new project as the import was unsuccessful
                CloseCurrentFile(applicationModel);
            }
            string msg = null;
            // DAO errors get a fixed localized text that is filled with the process bitness, "64"
            // or "32". All other exceptions show their own message.
            if (ex is DAOException)
            {
                msg = TextManager.Current["DAOErrorReadingSDB_LikelyMissingACE", ProcessLibrary.IsRunningAs64Bit ? "64" : "32"];
            }
            else
            {
                msg = ex.Message;
            }

            MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow as IWin32Window, msg, applicationModel.Description.LabelShort);

            retVal = false;
          
        }
        finally
        {
            // restore construction finished events are restored for the project
            applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationEnded);
            // The project-changed event and a New scenario change for the active scenario are
            // raised whenever the project and its data set exist, whether or not the import
            // succeeded.
            if (project != null && (project.DomainDataSet != null))
            {
               ((ProjectManagerBase)project.ProjectManager).NotifyCurrentProjectChanged();
               applicationModel.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.New, project.DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
        }
        #endregion
        // The reset runs after both success and failure, because the catch block handles every
        // exception.
        ContextManager.ResetContext();
         
         return retVal;
      }

      #endregion ActionBase Members

      #region Helper Methods
      /// <summary>
      /// Returns true once the project manager has closed the current project. The five listed
      /// exception types are shown in a box and give false, while any other exception propagates.
      /// The wait cursor is restored in every case.
      /// </summary>
      protected bool CloseCurrentFile(ProjectProperties projectProperties, IDomainApplicationModel applicationModel)
      {
          // Pending window messages are processed before the close begins.
          System.Windows.Forms.Application.DoEvents();
          try
          {
              Cursor.Current = Cursors.WaitCursor;
              applicationModel.ProjectManager.CloseCurrentProject(projectProperties);
              return true;
          }
          catch (ProjectException ex)
          {
              ShowException(ex, applicationModel);
          }
          catch (ProjectWiseException ex)
          {
              ShowException(ex, applicationModel);
          }
          catch (Syrofen.Support.Storage.StorageException ex)
          {
              ShowException(ex, applicationModel);
          }
          catch (IOException ex)
          {
              ShowException(ex, applicationModel);
          }
          catch (UnauthorizedAccessException ex)
          {
              ShowException(ex, applicationModel);
          }
          finally
          {
              Cursor.Current = Cursors.Default;
          }
          return false;
      }

      /// <summary>
      /// Starts from ProjectProperties.Default and attaches WinForms handlers for messages and for
      /// the close question. When a document specification is given, it also fills in the folder,
      /// the file name and the data source.
      /// </summary>
      protected ProjectProperties ProjectPropertiesDefaultProjectCloseHandler(ProjectWiseDocumentSpecification fileToCreate, IApplicationModel applicationModel)
      {
          ProjectProperties projectProperties = ProjectProperties.Default;
          projectProperties.MessageQuestionHandler = new WinFormMessageHandler();
          projectProperties.ProjectCloseQuestionHandler = new Syrofen.Framework.Windows.Forms.Forms.WinFormProjectCloseQuestionHandler(applicationModel.UserInterface.OwnerWindow);
          if (fileToCreate != null)
          {
              projectProperties.ProjectWiseFolderNamePath = fileToCreate.Folder;
              projectProperties.ProjectWiseFileName = fileToCreate.DocumentName;
              projectProperties.ProjectWiseDataSource = fileToCreate.DataSourceName;
          }

          return projectProperties;
      }

      #endregion Helper Methods

      #region ActionBase Members

      /// <summary>
      /// A fixed GUID, which is also the value that ExecuteImpl puts in ContextManager.Context
      /// during the import.
      /// </summary>
      protected override Guid FeatureTrackingMark
      {
        get { return FeatureTrackingGUIDs.FileImportInRoads; }
      }
      #endregion
        /// <summary>
        /// Raises the project user-notification event so that listeners pick up the notifications
        /// the import posted.
        /// </summary>
        private void DisplayUserNotifications(IApplicationModel applicationModel)
        {
              applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UserNotificationPostedForProject);
        }

        private void DisplayMessage(bool aboolDisplayMessage, IApplicationModel applicationModel)
        {
            // The box is skipped while a test unit runs, since a modal warning would otherwise
            // wait for a click.
            if (aboolDisplayMessage && !TestUnitPermission.IsTestUnitRunning())
            {
                MessageBoxLibrary.ShowWarning(applicationModel.UserInterface.OwnerWindow, TextManager.Current["validationcomplete_witherrors"], applicationModel.Description.Label);

            }
        }
        #region Private methods copied from ProjectController

        /// <summary>
        /// Closes the current project with default properties and no document specification.
        /// </summary>
        private bool CloseCurrentFile(IDomainApplicationModel applicationModel)
        {
            return CloseCurrentFile(this.ProjectPropertiesDefaultProjectCloseHandler(applicationModel), applicationModel);
        }

        private ProjectProperties ProjectPropertiesDefaultProjectCloseHandler(IApplicationModel applicationModel)
        {
            return ProjectPropertiesDefaultProjectCloseHandler(null, applicationModel);
        }

      #endregion Private methods copied from ProjectController

        #region Rest Add

        private void ShowException(Exception ex, IApplicationModel applicationModel)
        {
           MessageBoxLibrary.ShowException(applicationModel.UserInterface.OwnerWindow, ex, applicationModel.Description.Label, this);
        }

        /// <summary>
        /// Returns true at the first element type whose manager holds at least one element. With no
        /// types, or only empty managers, it returns false.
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
        /// naming the import source first.
        /// </summary>
        private bool CheckCreateNewProjectIfNonEmpty(Syrofen.Framework.Application.SyrofenParentFormModel parentFormModel)
        {
            if (!this.CreateNewProjectIfNonEmpty)
            {
                MessageBoxLibrary.ShowInfo(parentFormModel.OwnerWindow, TextManager.Current["ProjectIsNotEmptyForImport", TextManager.Current["InRoads"]], parentFormModel.ApplicationDescription.Label);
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
        private bool ForceProjectWiseOnly
        {
            get { return m_forceProjectWiseOnly; }
        }
   } 
}
