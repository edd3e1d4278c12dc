/*
 * Runs a file import into the current project. It prompts for a file, picks or creates the target
 * project, hands that project's data set to the subclass import, then refreshes the drawing and
 * posts any user notifications. ExecuteImpl sets ApplicationModel, Filename and DomainProject
 * before it calls PerformFileImport, so subclasses can read all three inside it. A new untitled
 * project is created when none is open. It is also created when the open one already holds
 * elements, but only if the constructor flag allows this and the open-project limit is not
 * reached. Cancelling the file prompt or refusing a new project withdraws the feature tracking
 * mark and returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.Actions.File.Import
{
    public abstract class ImportActionBase : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
    {
        /// <summary>
        /// Set once by the constructor. When false, importing over a project that already has
        /// elements is refused with a message.
        /// </summary>
        private bool m_createNewProjectIfNonEmpty;
        /// <summary>
        /// When true, the open-file prompt is limited to ProjectWise through ForceProjectWiseOnly.
        /// </summary>
        bool m_forceProjectWiseOnly;

        protected abstract string DefaultFileExtension { get; }
        /// <summary>
        /// InitializeFileName adds a "*." prefix to each entry when it builds the dialog filter.
        /// </summary>
        protected abstract string[] FileExtensionsWithoutPeriod { get; }
        protected abstract string OpenFileDialogTitle { get; }
        protected abstract string FileFilter { get; }

        /// <summary>
        /// Called with the target project's data set after Filename is set. A true result triggers
        /// the layout sync and the notification handling in ExecuteImpl.
        /// </summary>
        protected abstract bool PerformFileImport(IDomainDataSet dataSet);

        /// <summary>
        /// Read only after PerformFileImport returns true. A non-empty list raises an application
        /// change, is added to the project's notification manager, and the manager is refreshed.
        /// </summary>
        protected abstract IList<IUserNotification> GetUserNotifictionsGeneratedDuringImport();


        public ImportActionBase(string name, IQueryGraphicalApplicationState queryApplicationState, bool createNewProjectIfNonEmpty, bool forceProjectWiseOnly) : 
            base(name, queryApplicationState)
        {
            m_createNewProjectIfNonEmpty = createNewProjectIfNonEmpty;
            m_forceProjectWiseOnly = forceProjectWiseOnly;
        }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            bool retval = false;

            ApplicationModel = queryApplicationState.QueryApplicationModel<StormSewerProductApplicationModel>();

            // Filename is set only when the prompt returns OK, so nothing below runs without a
            // chosen file.
            if (InitializeFileName(ApplicationModel))
            {
                DomainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();

                if (DomainProject == null)
                {
                    DomainProject = CreateNewProject(ApplicationModel, queryApplicationState);
                }
                else if (IsProjectNonEmpty(DomainProject))
                {
                    SyrofenParentFormModel parentFormModel = queryApplicationState.QueryUIAdapter<SyrofenParentFormUIModelBase>().SyrofenParentFormModel;
                    // CheckCreateNewProjectIfNonEmpty returns true when replacement is not
                    // allowed. Because of short-circuiting, the open-project limit is checked only
                    // when a new project may be created.
                    if (CheckCreateNewProjectIfNonEmpty(parentFormModel) ||
                        CheckExceededMaxOpenProjects(DomainProject, parentFormModel))
                    {
                        // When a new project is not allowed or the limit is hit the tracking mark
                        // is withdrawn and the action returns false before any import.
                        ApplicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
                        return false;
                    }

                    DomainProject = CreateNewProject(ApplicationModel, queryApplicationState);
                }

                try
                {
                    // This runs inside try, so the change notifications in the finally block are
                    // raised even when the import returns false or throws.
                    retval = PerformFileImport(DomainProject.DomainDataSet);

                    if (retval)
                    {
                        LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
                        // Rebuilds the drawing from the imported data and shows a progress form
                        // owned by the main window.
                        layoutController.SynchronizeWithDatabase(DomainProject as IGraphicalProject, new ProgressIndicatorForm(true, ApplicationModel.UserInterface.OwnerWindow));

                        var userNotifications = GetUserNotifictionsGeneratedDuringImport();

                        if (userNotifications.Count > 0)
                        {
                            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UserNotificationPostedForProject);

                            // The information box is skipped during test runs, but the
                            // notifications are still stored on the project.
                            if (!Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
                            {
                                MessageBoxLibrary.ShowInfo(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["ImportUserNotificationsPresent"], ApplicationModel.Description.Label);
                            }

                            DomainProject.UserNotificationManager.AddRange(userNotifications.ToArray());
                            DomainProject.UserNotificationManager.Refresh();
                        }
                    }
                }
                finally
                {
                    // Raised on every path that reached the import, including a false result or an
                    // exception.
                    ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ProjectDataChanged);

                    // Re-announces the active scenario as current so listeners see the imported
                    // data. This is skipped if the project or its data set is null.
                    if (DomainProject != null && DomainProject.DomainDataSet != null)
                    {
                        ApplicationModel.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.SetCurrent, DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);
                    }
                }
            }
            else
            {
                // Reached when the file prompt is not confirmed; retval is still false here.
                ApplicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
            }
            return retval;
        }

        protected StormSewerProductApplicationModel ApplicationModel { get; private set; }

        private bool InitializeFileName(IProjectApplicationModel applicationModel)
        {
            bool returnValue = false;
            using (OpenFileWrapper dialog = new OpenFileWrapper())
            {
                dialog.AddExtension = true;
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;
                // Example: a FileFilter of "Survey" with extensions {"xml","txt"} gives the filter
                // "Survey (*.xml, *.txt)|*.xml;*.txt".
                string[] extensions = FileExtensionsWithoutPeriod.Select(@extension => "*." + @extension).ToArray();
                dialog.Filter = string.Format("{0} ({1})|{2}", FileFilter, string.Join(", ", extensions), string.Join(";", extensions));
                dialog.Title = OpenFileDialogTitle;

                if (m_forceProjectWiseOnly)
                {
                    dialog.ForceProjectWiseOnly();
                }

                IWin32Window window = applicationModel.UserInterface.OwnerWindow as IWin32Window;
                returnValue = dialog.ShowPrompt(window, false) == DialogResult.OK;
                if (returnValue)
                {
                    // Stores the dialog's local file name, which PerformFileImport later reads
                    // through Filename.
                    Filename = dialog.FileProxy.LocalFileName;
                }
            }

            return returnValue;
        }

        protected IDomainProject DomainProject{ get; private set; }

        /// <summary>
        /// Returns whatever the application state reports as the current project after
        /// CreateUntitledProject, so the result depends on the new project having become current.
        /// </summary>
        private IDomainProject CreateNewProject(StormSewerProductApplicationModel applicationModel, IQueryGraphicalApplicationState queryApplicationState)
        {
            applicationModel.ProjectManager.CreateUntitledProject(ProjectProperties.Default);
            return queryApplicationState.QueryCurrentProject<IDomainProject>();
        }

        protected string Filename { get; private set; }

        bool FromLocalFile { get; set; }

        /// <summary>
        /// Returns true as soon as any element type's manager holds at least one element. A data
        /// set with no element types, or with only empty managers, counts as empty.
        /// </summary>
        private bool IsProjectNonEmpty(IDomainProject project)
        {
            bool returnValue = false;
            DomainElementTypeCollection elementTypeSet = project.DomainDataSet.DomainDataSetType().DomainElementTypes(false);
            foreach (IDomainElementType elementType in elementTypeSet)
            {
                if (project.DomainDataSet.DomainElementManager(elementType.Id).Count > 0)
                {
                    returnValue = true;
                    break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Returns true, after showing an information message, when replacing a non-empty project
        /// is not allowed. The message text is built with the "LandXML" label.
        /// </summary>
        private bool CheckCreateNewProjectIfNonEmpty(SyrofenParentFormModel parentFormModel)
        {
            if (!CreateNewProjectIfNonEmpty)
            {
                MessageBoxLibrary.ShowInfo(parentFormModel.OwnerWindow, 
                    TextManager.Current["ProjectIsNotEmptyForImport", TextManager.Current["LandXML"]], 
                    parentFormModel.ApplicationDescription.Label);
            }

            return !CreateNewProjectIfNonEmpty;
        }

        /// <summary>
        /// The limit check signals by throwing. Any exception, including one from the cast to
        /// ProjectManagerBase, is shown to the user and reported as true. A null project, or a
        /// check that returns normally, gives false.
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

        private bool CreateNewProjectIfNonEmpty
        {
            get { return m_createNewProjectIfNonEmpty; }
        }
    }
}
