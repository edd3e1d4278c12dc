/*
 * Asks the user which extras to put in a project package and where to save it, then hands the
 * writing of the zip to the action returned by the factory's GetSavePackageFileActionImpl.
 * ExecuteImpl stops early for untitled or unsaved projects. Otherwise it shows an options form
 * with the sizes of the result and background files already worked out, and then a save-file
 * prompt that calls back into SaveToPackage. ExecuteImpl sets ApplicationModel and Project at its
 * start, and the size helpers and SaveToPackage read them, so those members only work after
 * ExecuteImpl has begun.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Control.Properties;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.ProjectWiseFacade;
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Support.Actions.File
{
    /// <summary>
    /// This is action to show a form to prompt for package file name.
    /// </summary>
    public class SavePackageFileAction : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        #region Dependency
        /// <summary>
        /// Shell API call that writes a byte count into buffer as a short readable size with a
        /// unit, such as "1.50 KB". The wrapper further down reads only the buffer and ignores the
        /// return value.
        /// </summary>
        [DllImport("Shlwapi.dll", CharSet = CharSet.Auto)]
        private static extern long StrFormatByteSize(
        long fileSize
        , [MarshalAs(UnmanagedType.LPTStr)] StringBuilder buffer
        , int bufferSize);
        #endregion

        #region Construtors
        public SavePackageFileAction(IQueryGraphicalApplicationState queryApplicationState,
            object data) : base(nameof(SavePackageFileAction), queryApplicationState)
        {
            Data = data;
        }

        #endregion

        #region Fields & Properties
        private object Data { get; set; }

        /// <summary>
        /// Assigned at the start of ExecuteImpl and read later by SaveToPackage.
        /// </summary>
        private IDomainApplicationModel ApplicationModel { get; set; }

        /// <summary>
        /// Assigned at the start of ExecuteImpl; the size helpers and the package callback all
        /// build their paths from Project.FullPath.
        /// </summary>
        private IGraphicalProject Project { get; set; }
        #endregion Fields & Properties

        #region Action Methods
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            //Object that manages the state of the application.
            IQueryGraphicalApplicationState drawingServices = queryApplicationState;
            ApplicationModel = drawingServices.QueryApplicationModel<IDomainApplicationModel>();
            Project = drawingServices.QueryCurrentProject<IGraphicalProject>();

            // The package is built from the project's files on disk, so an untitled or modified
            // project must be saved first. Returning true reports the action as handled even
            // though nothing was packaged.
            if (Project.IsUntitled || Project.IsDirty)
            {
                MessageBox.Show(TextManager.Current["FileSaveToPackageFileMessage"],
                    ApplicationModel.Description.Label, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return true;
            }

            // The second argument is true only when the licensed platform is MapMobile.
            SavePackageOptionsFormModel formModel =
                new SavePackageOptionsFormModel(ApplicationModel, ApplicationModel.Description.LicensePlatformType ==
                                                                     Syrofen.LicensingFacade.LicensePlatformType.MapMobile);
            // Both sizes are worked out before the form opens, so the result and background files
            // are scanned even if the user then cancels.
            var form = new SavePackageOptionsForm(formModel, GetSizeOfResultFiles(), GetSizeOfBackgroundFiles());

            using (form)
            {
                // Any answer other than OK skips the save prompt, and the action still returns
                // true.
                if (FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow) == DialogResult.OK)
                {
                    // The package extension is the lead extension with "pkg.zip" appended. For
                    // example, a lead extension of "abc" gives "abcpkg.zip".
                    string appExtension = ApplicationModel.Description.LeadFileExtension + "pkg.zip";
                    SaveFileWrapper saveFile = new SaveFileWrapper();

                    //filename may be a URI
                    saveFile.FileName = Path.GetFileName(Project.FullPath) + "pkg.zip";
                    saveFile.CheckPathExists = true;
                    saveFile.OverwritePrompt = true;
                    saveFile.DefaultExt = appExtension;
                    saveFile.InitialDirectory = Path.GetDirectoryName(Project.FullPath);
                    string fileTypeName = TextManager.Current["PackageFileFilter"];
                    // With the "abc" example and a filter label L, the filter becomes "L
                    // (*.abcpkg.zip)|*.abcpkg.zip".
                    saveFile.Filter = string.Format("{0} (*." + appExtension + ")|*." + appExtension, fileTypeName);
                    saveFile.Title = TextManager.Current["SaveToPackageFileDialogTitle"];
                    saveFile.HasAProjectAssociated = false;

                    // The flags are in the order log, results, backups, background.
                    // SavePackageFileActionImpl reads them by index 0 to 3 in this same order, so
                    // the two lists must change together.
                    saveFile.ShowPrompt(SaveToPackage, new bool[] { formModel.IncludeLogFile, formModel.IncludeResultFiles, formModel.IncludeBackupFiles, formModel.IncludeBackgroundFiles });
                }
            }
            return true;
        }

        /// <summary>
        /// Save-prompt callback. It runs the factory's package action for the chosen file name and
        /// shows the completion question only if that action reports success.
        /// </summary>
        private bool SaveToPackage(ref string zipFileName, object param, SaveOptions options)
        {
            bool ok = ApplicationModel.GetActionFactory<GraphicalActionFactory>()
                    .GetSavePackageFileActionImpl(zipFileName, param).Execute();

            if (ok)
            {
                // The stored-response box can remember the user's answer under
                // PromptKey.PackageComplete, so the question may not appear again.
                if (StoredResponseMessageBox.Show(PromptKey.PackageComplete,
                    DialogResult.Yes, (IWin32Window)ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["PackageSavedMessage", zipFileName],
                    TextManager.Current["PackageSavedTitle"],
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    //Open the directory that contains the file rather than trying to open the package file.
                    //This way the user can edit the package filename.
                    System.Diagnostics.Process.Start("explorer.exe", string.Format("/select,\"{0}\"", zipFileName));
                }
            }
            // A failed package action returns false without showing any message here.
            return ok;
        }

        /// <summary>
        /// Adds up the sizes of the result files for every numerical engine type and returns the
        /// total as a formatted string. Engines without a result connection are skipped. Only files
        /// that exist are counted. The HashSet counts a path named by two engines once. If no files
        /// exist, the total is 0 and that zero is still formatted.
        /// </summary>
        private string GetSizeOfResultFiles()
        {
            System.Collections.Generic.HashSet<string> FileNameHashSet = new System.Collections.Generic.HashSet<string>();
            //Dont want to store an array of string[]... so model this after ResultDataConnection.ResultPathAndFilenamesFor
            for (int i = 0; i < Project.DomainDataSet.DomainDataSetType().NumericalEngineTypes().Count; i++)
            {
                // The engine type list is fetched again on every pass of the loop, and once more
                // for the bound check.
                string EngineTypeName = Project.DomainDataSet.DomainDataSetType().NumericalEngineTypes()[i].Name;
                Syrofen.Domain.IResultDataConnection ResultDataConnection = Project.DomainDataSet.NumericalEngine(EngineTypeName).ResultDataConnection;
                if (ResultDataConnection != null)
                {
                    string[] ResultFiles = ResultDataConnection.ResultPathAndFileNamesFor(Project.FullPath);
                    for (int j = 0; j < ResultFiles.Length; j++)
                    {
                        //only check for existance.
                        if (System.IO.File.Exists(ResultFiles[j])) FileNameHashSet.Add(ResultFiles[j]);
                    }
                }
            }
            // Lengths are read after the existence checks, so a file deleted between the two steps
            // makes FileInfo.Length throw.
            long FileSize = 0;
            foreach (string FileName in FileNameHashSet)
                FileSize += (new FileInfo(FileName)).Length;
            return StrFormatByteSize(FileSize);
        }

        /// <summary>
        /// A project without a background layer manager returns an empty string rather than a
        /// formatted zero.
        /// </summary>
        private string GetSizeOfBackgroundFiles()
        {
            if (Project.BackgroundLayerManager == null) return string.Empty;
            long FileSize = 0;
            for (int i = 0; i < Project.BackgroundLayerManager.Count; i++)
            {
                // The cast goes through object, so a layer element of any other type throws
                // InvalidCastException.
                string[] FileNames = ((BackgroundLayerFileDefinitionData)(object)Project.BackgroundLayerManager.ElementAt(i)).GetAllFilenamesNeeded();
                for (int j = 0; j < FileNames.Length; j++)
                {
                    // A file missing at its stored path is tried again in the project folder by
                    // file name only. For example, D:\old\map.tif becomes <project
                    // folder>\map.tif. Files found in neither place are left out.
                    if (!System.IO.File.Exists(FileNames[j]))
                        FileNames[j] = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Project.FullPath), System.IO.Path.GetFileName(FileNames[j]));
                    // Paths are not deduplicated here, so a file needed by two layers is counted
                    // twice.
                    if (System.IO.File.Exists(FileNames[j])) FileSize += (new FileInfo(FileNames[j])).Length;
                }
            }
            return StrFormatByteSize(FileSize);
        }

        /// <summary>
        /// Formats a byte count into a buffer of 11 characters, which is the size handed to the
        /// native call. Any longer text would not fit.
        /// </summary>
        private string StrFormatByteSize(long filesize)
        {
            StringBuilder sb = new StringBuilder(11);
            StrFormatByteSize(filesize, sb, sb.Capacity);
            return sb.ToString();
        }

        #endregion
    }
}
