/*
 * Writes the project package as a zip file using DotNetZip. It always adds the project file and
 * its database file, and adds the .dwh and .profiles.dwh companions when they exist. Data must be
 * an array whose elements 0 to 3 are bools. They select, in order, the log file, the result files,
 * the .01.bak backups and the background files, and each chosen group records its own
 * feature-tracking mark. Every entry goes in the root of the archive. An exception thrown by Save
 * is logged and makes the action return false instead of propagating.
 */
using Syrofen.Drawing.Control.Properties;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

namespace Syrofen.Drawing.Control.Support.Actions.File
{
    /// <summary>
    /// This is action to save a package file.
    /// </summary>
    public class SavePackageFileActionImpl : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        #region Construtors
        /// <summary>
        /// zipfilename is the full target path chosen in the save prompt; data holds the four
        /// option flags described above.
        /// </summary>
        public SavePackageFileActionImpl(IQueryGraphicalApplicationState queryApplicationState,
            string zipfilename, object data) : base(nameof(SavePackageFileActionImpl), queryApplicationState)
        {
            ZipFilename = zipfilename;
            Data = data;
        }

        #endregion

        #region Fields & Properties
        private string ZipFilename { get; set; }

        private object Data { get; set; }
        private IDomainApplicationModel ApplicationModel { get; set; }

        private IGraphicalProject Project { get; set; }
        #endregion Fields & Properties

        #region Action Methods
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            bool result = true;
            //Object that manages the state of the application.
            IQueryGraphicalApplicationState DrawingServices = queryApplicationState;
            ApplicationModel = DrawingServices.QueryApplicationModel<IDomainApplicationModel>();
            Project = DrawingServices.QueryCurrentProject<IGraphicalProject>();

            ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileSaveToPackageFile);

            // DotNetZip opens an existing archive of the same name instead of starting a new one,
            // so the old file is deleted first to start from an empty package. File.Delete does
            // nothing when the file is missing.
            System.IO.File.Delete(ZipFilename);

            // Entries are only recorded here; files are read and compressed when Save runs.
            ZipFile ZipFile = new ZipFile(ZipFilename);

            // A value of -1 turns off DotNetZip's parallel deflate, so every entry is compressed
            // on one thread.
            ZipFile.ParallelDeflateThreshold = -1;
            // The empty directory argument places the file at the archive root. UpdateFile
            // replaces any entry with the same name, so two files that share a file name but sit
            // in different folders end up as one entry.
            ZipFile.UpdateFile(Project.FullPath, string.Empty);
            // For a project at C:\p\Site.abc with database extension X, this adds C:\p\Site.abc.X.
            // The file is added without an existence check, unlike the companions below.
            ZipFile.UpdateFile(Project.FullPath + "." + DomainApplicationModel.GetCurrentDatabaseFileExtension(), string.Empty);
            if (System.IO.File.Exists(Project.FullPath + ".dwh"))
                ZipFile.UpdateFile(Project.FullPath + ".dwh", string.Empty);
            if (System.IO.File.Exists(Project.FullPath + ".profiles.dwh"))//in case project was created from profiler, dont forget the *.profiles.dwh
                ZipFile.UpdateFile(Project.FullPath + ".profiles.dwh", string.Empty);

            if ((bool)((Array)Data).GetValue(0))
            {
                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileSaveToPackageFile_LogFile);
                ZipFile.UpdateFile(ApplicationModel.SyrofenLog.Path, string.Empty);
            }
            // Results are skipped when a custom result location is set, even if they were
            // requested. The user is told about this only after the save.
            if ((bool)((Array)Data).GetValue(1))
            {
                //Dont include results if a custom result file location is used
                if (!Project.Options.IsCustomResultFileLocation)
                {
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileSaveToPackageFile_ResultFiles);
                    AddResultFiles(ZipFile);
                }
            }
            if ((bool)((Array)Data).GetValue(2))
            {
                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileSaveToPackageFile_BackupFiles);
                // Only the ".01.bak" backup of each project file is packaged, and only when it
                // exists.
                string BackupExtension = ".01.bak";
                if (System.IO.File.Exists(Project.FullPath + BackupExtension))
                    ZipFile.UpdateFile(Project.FullPath + BackupExtension, string.Empty);
                if (System.IO.File.Exists(Project.FullPath + "." + DomainApplicationModel.GetCurrentDatabaseFileExtension() + BackupExtension))
                    ZipFile.UpdateFile(Project.FullPath + "." + DomainApplicationModel.GetCurrentDatabaseFileExtension() + BackupExtension, string.Empty);
                if (System.IO.File.Exists(Project.FullPath + ".dwh" + BackupExtension))
                    ZipFile.UpdateFile(Project.FullPath + ".dwh" + BackupExtension, string.Empty);
                if (System.IO.File.Exists(Project.FullPath + ".profiles.dwh" + BackupExtension))//in case project was created from profiler, dont forget the *.profiles.dwh
                    ZipFile.UpdateFile(Project.FullPath + ".profiles.dwh" + BackupExtension, string.Empty);
            }

            if ((bool)((Array)Data).GetValue(3))
            {
                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileSaveToPackageFile_BackgroundFiles);
                AddBackgroundFiles(ZipFile);
            }

            // On the ModelBuilderMap platform, the drawing with the same base name in the project
            // folder is added as well. For example, C:\p\Site.abc gives C:\p\Site.dwg.
            if (ApplicationModel.Description.LicensePlatformType == LicensingFacade.LicensePlatformType.ModelBuilderMap)
            {
                string dwgFile = Path.Combine(Path.GetDirectoryName(Project.FullPath), Path.GetFileNameWithoutExtension(Project.FullPath)) + ".dwg";
                if (System.IO.File.Exists(dwgFile))
                    ZipFile.UpdateFile(dwgFile, string.Empty);
            }

            Cursor.Current = Cursors.WaitCursor;
            AnimationFormManager.Current.StartAnimation(TextManager.Current["SavingPackageToZipFile"],
                ApplicationModel.UserInterface.OwnerWindow);
            // DoEvents lets the animation window paint before Save, which blocks the UI thread.
            System.Windows.Forms.Application.DoEvents();
            try
            {
                // The try only covers Save; an exception from an earlier UpdateFile call reaches
                // the caller without being logged here.
                ZipFile.Save();
            }
            catch (Exception ex)
            {
                // Any Save exception is logged and turns into a false result; the finally block
                // also resets the cursor and stops the animation.
                Cursor.Current = Cursors.Default;
                ApplicationModel.SyrofenLog.WriteException(ex);
                result = false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                AnimationFormManager.Current.StopAnimation();
            }

            // This check runs whether or not Save succeeded, so the notice can follow a failed
            // save.
            if ((bool)((Array)Data).GetValue(1))
            {
                //If a custom result file location is used then there was no results attached
                if (Project.Options.IsCustomResultFileLocation)
                {
                    //tell the user their results were not packaed into the package on disk.
                    if (!TestUnitPermission.IsTestUnitRunning())
                    {
                        // The notice is skipped while unit tests run, so automated runs are not
                        // blocked by a modal dialog.
                        MessageBoxLibrary.ShowInfo(ApplicationModel.UserInterface.OwnerWindow as IWin32Window,
                            TextManager.Current["SavePackage_CustomResultsExcluded"], ApplicationModel.Description.Label);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Walks the engines the same way as GetSizeOfResultFiles, so the files added here are the
        /// ones whose sizes the options form showed. A path named by two engines is replaced rather
        /// than added twice, because UpdateFile overwrites entries with the same name.
        /// </summary>
        private void AddResultFiles(ZipFile zipFile)
        {
            //Dont want to store an array of string[]... so model this after ResultDataConnection.ResultPathAndFilenamesFor
            for (int i = 0; i < Project.DomainDataSet.DomainDataSetType().NumericalEngineTypes().Count; i++)
            {
                string EngineTypeName = Project.DomainDataSet.DomainDataSetType().NumericalEngineTypes()[i].Name;
                Syrofen.Domain.IResultDataConnection ResultDataConnection = Project.DomainDataSet.NumericalEngine(EngineTypeName).ResultDataConnection;
                if (ResultDataConnection != null)
                {
                    string[] ResultFiles = ResultDataConnection.ResultPathAndFileNamesFor(Project.FullPath);
                    for (int j = 0; j < ResultFiles.Length; j++)
                    {
                        //only check for existance.
                        if (System.IO.File.Exists(ResultFiles[j])) zipFile.UpdateFile(ResultFiles[j], string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same project-folder fallback as GetSizeOfBackgroundFiles, but without its check
        /// for a missing layer manager. A file needed by several layers is simply replaced in the
        /// archive by UpdateFile.
        /// </summary>
        private void AddBackgroundFiles(ZipFile zipFile)
        {
            for (int i = 0; i < Project.BackgroundLayerManager.Count; i++)
            {
                string[] FileNames = ((BackgroundLayerFileDefinitionData)(object)Project.BackgroundLayerManager.ElementAt(i)).GetAllFilenamesNeeded();
                for (int j = 0; j < FileNames.Length; j++)
                {
                    if (!System.IO.File.Exists(FileNames[j]))
                        FileNames[j] = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Project.FullPath), System.IO.Path.GetFileName(FileNames[j]));
                    if (System.IO.File.Exists(FileNames[j]))
                        zipFile.UpdateFile(FileNames[j], string.Empty);
                }
            }
        }
        #endregion
    }
}
