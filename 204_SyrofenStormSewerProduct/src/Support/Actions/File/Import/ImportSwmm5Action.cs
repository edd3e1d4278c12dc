/*
 * Imports a SWMM5 .inp file into a new untitled project. The file comes from the constructor or
 * from a dialog that may be limited to ProjectWise. BeforeImport can cancel the import, and
 * AfterImport is raised after it. On success, queued messages are posted, the layout controller is
 * reloaded and synchronized with the database, and a presentation change is announced. The
 * feature-tracking mark is recorded unless the user cancels the dialog, and the application
 * context set during the import is reset at the end.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;

using Syrofen.Domain.StormSewer;
using Syrofen.StormSewerProduct.Support.File.Import;

using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Support;

using Syrofen.StormSewerProduct.Application;

using Syrofen.Domain;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.StormSewerProduct.Support.Actions.File.Import
{
   /// <summary>
   /// Raises its two events around the import.
   /// </summary>
   public class ImportSwmm5Action : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
   {
      #region Fields
      #endregion // Fields

      #region Event Declarations

      /// <summary>
      /// A handler sets Cancelled to true to stop the import. AfterImport is then not raised and
      /// nothing is imported.
      /// </summary>
      public class BeforeImportEventArgs
      {
         private ImportSwmm5Action m_importAction;
         private bool m_cancelled;

         public BeforeImportEventArgs(ImportSwmm5Action importAction)
         {

            m_importAction = importAction;
         }

         public ImportSwmm5Action ImportAction
         {
            get { return m_importAction; }
         }

         public bool Cancelled
         {
            get { return m_cancelled; }
            set { m_cancelled = value; }
         }
      }

      public class AfterImportEventArgs
      {
         private ImportSwmm5Action m_importAction;

         public AfterImportEventArgs(ImportSwmm5Action importAction)
         {
            m_importAction = importAction;
         }

         public ImportSwmm5Action ImportAction
         {
            get { return m_importAction; }
         }
      }

      /// <summary>
      /// Handlers receive the action that raised the event.
      /// </summary>
      public event GenericOneParameterEventHandler<BeforeImportEventArgs> BeforeImport;
      public event GenericOneParameterEventHandler<AfterImportEventArgs> AfterImport;

      #endregion //Event Declarations

      #region Constructors

      /// <summary>
      /// With no file name given, the user is prompted, and local files are allowed.
      /// </summary>
      public ImportSwmm5Action(IQueryGraphicalApplicationState queryApplicationState)
         : this(queryApplicationState, null, true)
      {
      }

      /// <summary>
      /// A non-null filename skips the dialog. An empty string skips the import, but the feature
      /// mark is still recorded.
      /// </summary>
      public ImportSwmm5Action(IQueryGraphicalApplicationState queryApplicationState, string filename, bool fromLocalFile)
         : base("ImportSwmm5Action", queryApplicationState)
      {
         Filename = filename;
         FromLocalFile = fromLocalFile;
      }

      #endregion //Constructors

      #region Properties

      protected override Guid FeatureTrackingMark
      {
         get { return FeatureTrackingGUIDs.FileImportSWMM5; }
      }

      private string Filename
      {
         get;
         set;
      }

      private bool FromLocalFile
      {
         get;
         set;
      }

      #endregion //Properties

      #region ActionBase Members

      protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
      {
         bool imported = false;
         StormSewerProductApplicationModel applicationModel =
             queryApplicationState.QueryApplicationModel<StormSewerProductApplicationModel>();

         // If the dialog is cancelled, the pending tracking mark is ignored and false is returned
         // before any mark is recorded.
         if (Filename == null)
         {
            string fileName;
            if (!GetImportSwmm5FileName(applicationModel.ParentFormModel,
                                        (IWin32Window)applicationModel.UserInterface.OwnerWindow,
                                        out fileName, FromLocalFile))
            {
               applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
               return imported;
            }
            Filename = fileName;
         }

         if (Filename != string.Empty && Filename != null)
         {
            bool showMessageBox = false;
            // A true value means a BeforeImport handler cancelled the import.
            bool importErrors = OnBeforeImport();
            if (!importErrors)
            {
               // showMessageBox is set from the importer's HasMessages. It stays false when
               // AllowImport refuses the import.
               imported = ImportSwmm5(Filename, applicationModel, applicationModel.ParentFormModel, ref showMessageBox);
               OnAfterImport();
            }

            if (imported)
            {
               // validate LayoutController
               // the sync takes place in drawing feature manager file import.
               // call update labels on the layout controller

               IGraphicalProject graphicalProject = queryApplicationState.
                   QueryCurrentProject<IGraphicalProject>();
               if (showMessageBox)
               {
                  // Messages are posted only when the importer produced some, followed by a
                  // presentation change notice.
                  graphicalProject.UserNotificationManager.PostMessages();
                  (queryApplicationState.
                     QueryApplicationModel<IDomainApplicationModel>()).ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.PresentationChange);
               }

               // The layout controller is reloaded behind one progress form, which is closed if
               // still open. A second progress form is then used for the database synchronization.
               IProgressIndicator progressIndicator = new Framework.Windows.Forms.Forms.ProgressIndicatorForm(true, applicationModel.UserInterface.OwnerWindow);
               ((StormSewerProductParentFormModel)applicationModel.ParentFormModel).ReloadLayoutController(progressIndicator);
               if (progressIndicator is Form && !((Form)progressIndicator).IsDisposed)
               {
                  ((Form)progressIndicator).Close();
               }

               progressIndicator = new Framework.Windows.Forms.Forms.ProgressIndicatorForm(true, applicationModel.UserInterface.OwnerWindow);
               LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
               layoutController.SynchronizeWithDatabase(graphicalProject, progressIndicator);
               applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.PresentationChange);
            }
            else
            {
               // A failure warning appears only when the importer reported messages. A
               // cancellation or a refusal by AllowImport shows nothing here.
               if (showMessageBox == true)
                  MessageBoxLibrary.ShowWarning(applicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["ImportSwmm5FailedMessage"], applicationModel.Description.Label);
            }
         }
         // Reached on every path except a cancelled dialog, including failed and cancelled
         // imports.
         applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
         Syrofen.Framework.Application.ContextManager.ResetContext();

         return imported;
      }

      #endregion // ActionBase Members

      #region Private Functions

      /// <summary>
      /// Shows an .inp open dialog, limited by ForceProjectWiseOnly when fromLocalFile is false. On
      /// OK it returns true with the proxy's local file name, and otherwise returns false with an
      /// empty name.
      /// </summary>
      private bool GetImportSwmm5FileName(SyrofenParentFormModel parentFormModel, IWin32Window ownerWindow, out string fileName, bool fromLocalFile)
      {
         bool showDialog = false;
         fileName = string.Empty;

         OpenFileWrapper openFileDialog = new OpenFileWrapper();
         openFileDialog.CheckFileExists = true;
         openFileDialog.CheckPathExists = true;
         openFileDialog.DefaultExt = "inp";
         openFileDialog.Filter = TextManager.Current["SwmmV5"] + @" (*.inp)|*.inp";
         openFileDialog.ShowReadOnly = false;
         openFileDialog.Title = TextManager.Current["SWMM5ImportDialogTitle"];
         if (!fromLocalFile)
         {
            openFileDialog.ForceProjectWiseOnly();
         }

         // showDialog takes the result of the comparison, not the DialogResult itself.
         if (showDialog = openFileDialog.ShowPrompt(null, false) == DialogResult.OK)
         {
            fileName = openFileDialog.FileProxy.LocalFileName;
         }

         openFileDialog.Dispose();

         return showDialog;
      }

      private bool GetFileFromProjectWise(SyrofenParentFormModel parentFormModel, IWin32Window ownerWindow, out string fileName,
         params string[] expectedExtensions)
      {
         fileName = string.Empty;

         if (expectedExtensions.Length == 0)
            return false;

         bool openFile = false;

         Document document;
         document = ProjectWiseCheckOutInteractiveNonProjectFile(parentFormModel, ownerWindow, false);
         fileName = string.Empty;
         if (document != null)
         {
            if (document.LocalPath != null)
            {
               fileName = document.LocalPath;
               bool extensionMatch = false;
               for (int i = 0; i < expectedExtensions.Length; i++)
               {
                  if (fileName.ToLowerInvariant().EndsWith(expectedExtensions[i].ToLowerInvariant()))
                  {
                     extensionMatch = true;
                     break;
                  }
               }

               if (extensionMatch)
                  openFile = true;
               else
               {
                  string allowedExtensions = expectedExtensions[0];
                  for (int i = 1; i < expectedExtensions.Length; i++)
                  {
                     allowedExtensions += ", " + expectedExtensions[i];
                  }

                  MessageBox.Show(TextManager.Current["IncorrectFileTypeChosenFromProjectwise",
                     allowedExtensions], parentFormModel.ApplicationDescription.Label,
                                         MessageBoxButtons.OK,
                                         MessageBoxIcon.Exclamation);
               }
            }
         }

         return openFile;
      }

      private Document ProjectWiseCheckOutInteractiveNonProjectFile(SyrofenParentFormModel parentFormModel,
         IWin32Window ownerWindow, bool aboolCheckOut)
      {
         if (VerifyProjectWiseAvailable(ownerWindow, parentFormModel))
         {
            return parentFormModel.ProjectWiseCheckOutInteractiveNonProjectFile(aboolCheckOut);
         }
         return null;
      }

      private bool VerifyProjectWiseAvailable(IWin32Window ownerWindow, SyrofenParentFormModel parentFormModel)
      {
         bool isProjectWiseAvailable = parentFormModel.IsProjectWiseAvailable;
         if (!isProjectWiseAvailable)
         {
            MessageBoxLibrary.ShowProjectWiseInformation(
               ownerWindow, parentFormModel.Label);
         }
         return isProjectWiseAvailable;
      }

      /// <summary>
      /// Checks the project limit, opens a new untitled project and imports into its network input.
      /// The wait cursor is reset in finally even if creation or import throws. A second project is
      /// created only if the first attempt left no current project.
      /// </summary>
      private bool ImportSwmm5(string filename,
                               IProjectApplicationModel applicationModel, SyrofenParentFormModel parentFormModel, ref bool displayMessages)
      {
         bool returnValue;
         try
         {
            if (!AllowImport(parentFormModel, applicationModel))
            {
               return false;
            }

            // Create new project.
            ProjectProperties projectProperties = ProjectProperties.Default;

            ((StormSewerProductApplicationModel)applicationModel).ParentFormModel.NewUntitledProject(projectProperties);
            System.Windows.Forms.Application.DoEvents();

            Cursor.Current = Cursors.WaitCursor;
            if (parentFormModel.CurrentProject == null)
            {
               parentFormModel.NewUntitledProject(ProjectProperties.Default);
            }

            // Mark
            Syrofen.Framework.Application.ContextManager.Context = Syrofen.Framework.Application.FeatureTrackingGUIDs.FileImportSWMM5;

            // Import.
            Syrofen.Dynamic.DataExchange.Garvivik.SWMM5.Importer importer = new
                Syrofen.Dynamic.DataExchange.Garvivik.SWMM5.Importer(
                ((StormSewerProductProject)parentFormModel.CurrentProject).
                NetworkInput(), SwmmCompatibilityEnum.CurrentSwmmVersion);

            // The importer writes its messages into the new project's notification manager. Its
            // HasMessages value drives the message handling in ExecuteImpl.
            returnValue = importer.Import(filename, applicationModel.UserInterface.OwnerWindow,
                                          parentFormModel.CurrentProject.UserNotificationManager);
            displayMessages = importer.HasMessages;
         }
         finally
         {
            Cursor.Current = Cursors.Default;
         }
         return returnValue;
      }

      /// <summary>
      /// Refuses when one more project would exceed the maximum. For example, with a maximum of 5
      /// and 5 open, 6 &gt; 5, so a warning is shown and false returned.
      /// </summary>
      public bool AllowImport(SyrofenParentFormModel parentFormModel, IProjectApplicationModel applicationModel)
      {
         int maxProject = parentFormModel.ApplicationDescription.MaxProjects;
         if (applicationModel.ProjectManager.Count + 1 > maxProject)
         {
            MessageBoxLibrary.ShowWarning((IWin32Window)applicationModel.UserInterface.OwnerWindow, TextManager.Current["frameworkCannotOpenMoreProjects", maxProject.ToString()], parentFormModel.ApplicationDescription.Label);
            return false;
         }

         return true;
      }

      #endregion // Private Functions

      #region Event Raisers

      /// <summary>
      /// Every subscriber shares one args object, so the Cancelled value left by the last handler
      /// decides the result. With no subscribers the import proceeds.
      /// </summary>
      protected bool OnBeforeImport()
      {
         if (BeforeImport != null)
         {
            BeforeImportEventArgs e = new BeforeImportEventArgs(this);
            BeforeImport(e);
            return e.Cancelled;
         }
         else
            return false;
      }

      protected void OnAfterImport()
      {
         if (AfterImport != null)
         {
            AfterImport(new AfterImportEventArgs(this));
         }
      }

      #endregion //Event Raisers
   }

}
