/*
 * Creates new projects from seed files and saves the current project as a seed file. A seed file
 * is a GZip archive of the project's lead file and a companion database file, whose path is the
 * project path plus the current database file extension. NewFromSeedFile unpacks a seed next to
 * the next untitled project name and checks that this name is among the unpacked files. It then
 * opens that file as a new-from-seed project, marks it untitled and dirty, and deletes the
 * unpacked files. NewSeedFile and OpenSeedForClientProject both go through NewFromSeedFile, the
 * first after a file prompt and the second for a document supplied by the client.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;

using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Application
{
    /// <summary>
    /// Declares an abstract class that implements operations
    /// that may be common to any form hosting graphical representation.
    /// </summary>
    public abstract partial class GraphicalParentFormUIModelBase : SyrofenParentFormUIModelBase, IGraphicalParentFormUIModel ,
        IGraphicalUIAdapter, IParentFormHelper, IPresentationSettingsHelper
    {
        #region Fields

        public delegate GraphViewerFormModelBase NewGraphViewerFormModelDelegate(GraphElement graphElement, GraphRequestedEventArgs eventargs);
        public delegate ScenarioAnimationOptionsControlModel NewScenarioAnimationOptionsControlModelDelegate();
        public delegate GraphRequestedEventArgs RemoveInvalidElementsDelegate(GraphRequestedEventArgs e);
        #endregion

        #region Properties

        /// <summary>
        /// Returns true only when the document is a seed file and opens, and in that case it leaves
        /// the document locked; otherwise it tries to unlock it, throws for a non-seed file and
        /// returns false for a seed that failed to open. A null document returns false.
        /// </summary>
        protected virtual bool OpenSeedForClientProject(Document aclientDoc)
        {
            string lsDefaultExtension = this.FormModel.ApplicationDescription.SeedFileExtension;

            if (aclientDoc != null)
            {
                // GetExtension keeps the leading dot, so EndsWith lets a configured extension
                // without the dot match: "plan.abc" gives ".abc", which ends with "abc".
                bool isSeedFile = Path.GetExtension(aclientDoc.FileName).EndsWith(lsDefaultExtension);
                if (isSeedFile)
                {
                    if (NewFromSeedFile(aclientDoc.LocalPath))
                    {
                        this.UpdateStatusBar(StatusbarUpdateType.Clear, String.Empty);
                        return true;
                    }
                }
                try
                {
                    // Unlock failures are swallowed so that the throw or return below still runs.
                    aclientDoc.Unlock();
                }
                catch { } // never mind

                if (!isSeedFile)
                    throw new ApplicationException(TextManager.Current["PWIncorrectExplicitFile", lsDefaultExtension]);
            }

            return false;
        }

        #region Seed files

        private void SaveToSeedFile()
        {
            IProject proj = ParentFormModel.CurrentProject;
            string lsDefaultExtension = this.FormModel.ApplicationDescription.SeedFileExtension;

            SaveFileWrapper saveWrapper = new SaveFileWrapper();
            saveWrapper.CheckPathExists = true;
            saveWrapper.OverwritePrompt = true;
            saveWrapper.DefaultExt = lsDefaultExtension;
            // Builds a filter of the form "text (*.ext)|*.ext", with String.Format placing the
            // application label into the localized text.
            saveWrapper.Filter = String.Format(TextManager.Current["SeedFileFilter"] + " (*." + lsDefaultExtension + ")|*." + lsDefaultExtension,
                this.FormModel.ApplicationDescription.Label);
            saveWrapper.Title = TextManager.Current["SeedFileSaveDialogTitle"];

            saveWrapper.HasAProjectAssociated = false;
            // The dialog passes the chosen name to SaveSeedFile, with no extra parameter.
            saveWrapper.ShowPrompt(new SaveDelegate(SaveSeedFile), null);
        }

        /// <summary>
        /// Archives the lead file and its companion database file into the chosen seed file, and
        /// returns true whenever GZip.Compress does not throw.
        /// </summary>
        private bool SaveSeedFile(ref string seedFileName, object param, SaveOptions options)
        {
            IProject proj = ParentFormModel.CurrentProject;

            string compresseFileType = Syrofen.Framework.Application.DomainApplicationModel.GetCurrentDatabaseFileExtension();

            // The companion path is the full project path plus the extension, so "C:\p\a.prj" with
            // "db" gives "C:\p\a.prj.db".
            string compressedFileName = Path.Combine(Path.GetDirectoryName(proj.FullPath), Path.GetFileName(proj.FullPath) + "." + compresseFileType);
            GZip.Compress(new string[2] { proj.FullPath, compressedFileName }, seedFileName);

            return true;
        }

        /// <summary>
        /// Does the same archiving as SaveSeedFile with a given name and no dialog.
        /// </summary>
        private void SaveToSeedFile(string seedFileName)
        {
            IProject proj = ParentFormModel.CurrentProject;

            string compresseFileType = Syrofen.Framework.Application.DomainApplicationModel.GetCurrentDatabaseFileExtension();

            string compressedFileName = Path.Combine(Path.GetDirectoryName(proj.FullPath), Path.GetFileName(proj.FullPath) + "." + compresseFileType);
            GZip.Compress(new string[2] { proj.FullPath, compressedFileName },  seedFileName);
        }

        /// <summary>
        /// Returns the dialog result and sets fileName to the local file name only on OK; in every
        /// other case it stays empty.
        /// </summary>
        private DialogResult GetSeedFileName( out string fileName)
        {
            IProject proj = ParentFormModel.CurrentProject;
            string lsDefaultExtension = this.FormModel.ApplicationDescription.SeedFileExtension;

            DialogResult ret = DialogResult.Cancel;
            fileName = string.Empty;
            using (OpenFileWrapper openWrapper = new OpenFileWrapper())
            {
                openWrapper.CheckFileExists = true;
                openWrapper.AddExtension = true;
                openWrapper.DefaultExt = lsDefaultExtension;
                openWrapper.Filter = FormModel.ApplicationDescription.MultiExtensionNewFromSeedFilter;
                openWrapper.Title = TextManager.Current["SeedFileOpenDialogTitle"];
                openWrapper.HasAProjectAssociated = ApplicationModel.ProjectWiseIntegrationOptions.ProjectAssociatedStateForPromptsIsNotAssociatedWithAModel;

                ret = openWrapper.ShowPrompt( null, false);
                if (ret == DialogResult.OK)
                    fileName = openWrapper.FileProxy.LocalFileName;
            }

            return ret;
        }

        /// <summary>
        /// Returns true only when the seed unpacks, contains the expected project file, is not
        /// cancelled by BeforeImport and opens. A failed unpack shows a warning and returns false
        /// before any cleanup.
        /// </summary>
        protected bool NewFromSeedFile(string seedFileName)
        {
            bool lisSuccessfulSeedFile = false;
            ArrayList alFiles;

            try
            {
                // The next untitled name, with the lead extension lowercased, decides where the
                // seed is unpacked and which unpacked file must be the project.
                string lsNewFileName = ApplicationModel.ProjectManager.FindNextUntitledProjectName(
                    ApplicationModel.Description.LeadFileExtension.ToLowerInvariant());

                try
                {
                    // Unpacks into the untitled name's folder, using its name without extension as
                    // the base, and alFiles receives the unpacked paths.
                    GZip.Decompress(Path.Combine(Path.GetDirectoryName(lsNewFileName), Path.GetFileNameWithoutExtension(lsNewFileName)), seedFileName, out alFiles);
                }
                catch (Exception e)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "NewFromSeedFile", e);

                    ShowWarning(TextManager.Current["SeedNotValid", ParentFormModel.ApplicationDescription.LabelShort]);
                    return false;
                }

                // An archive without the expected project file shows an error, opens nothing and
                // still reaches the cleanup below.
                if (!AreFilesSupported(alFiles, ref lsNewFileName))
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "NewFromSeedFile", "AreFilesSupported returned false");
                    MessageBox.Show(TextManager.Current["SeedNotValid", ParentFormModel.ApplicationDescription.LabelShort], TextManager.Current["SeedFileErrorCaption"], MessageBoxButtons.OK);
                }
                else
                {
                    // If the expected file is missing on disk, nothing is opened and the result
                    // stays false.
                    if (File.Exists(lsNewFileName))
                    {
                        try
                        {
                            // This start notice is always paired with NotifyEndFileOpenCreate in
                            // the finally block.
                            ParentFormModel.NotifyStartFileOpenCreate();

                            // Fire BeforeImport event.
                            bool lbCancel = OnBeforeImport(CommandType.NewFromSeedFile);

                            // A handler can cancel the import; OnAfterImport and the end notice
                            // still run.
                            if (lbCancel == false)
                            {
                                if (OpenProjectFromSeed(lsNewFileName) == true)
                                {
                                    IProject lProject = ParentFormModel.CurrentProject;
                                    // Marking the project untitled and dirty makes it count as new
                                    // and unsaved instead of as the unpacked file.
                                    lProject.IsUntitled = true;

                                    ((ProjectBase)lProject).MakeDirty();
                                    lisSuccessfulSeedFile = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions while opening are traced and turned into a false result,
                            // not rethrown.
                            TraceLibrary.WriteLine(HmTraceLevel.Release, this, "NewFromSeedFile", ex);
                            lisSuccessfulSeedFile = false;
                        }
                        finally
                        {
                            OnAfterImport(CommandType.NewFromSeedFile);
                            ParentFormModel.NotifyEndFileOpenCreate(lisSuccessfulSeedFile, (ParentFormModel.CurrentProject != null));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions that reach this point, such as those from
                // FindNextUntitledProjectName, are traced and rethrown, and the cleanup below is
                // skipped.
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "NewFromSeedFile", e);
                throw e;
            }
            // Delete all of the temporary files.
            for (int i = 0; i < alFiles.Count; i++)
            {
                // The list includes the project file that was opened, since AreFilesSupported
                // found it among these names.
                string tempFile = (string)alFiles[i];
                if (System.IO.File.Exists(tempFile))
                    System.IO.File.Delete(tempFile);
            }

            return lisSuccessfulSeedFile;
        }

        /// <summary>
        /// Turns animation on for the open and restores the previous setting in finally, even if
        /// OpenFile throws.
        /// </summary>
        private bool OpenProjectFromSeed(string newProjName)
        {
            bool bShouldAnimate = AnimationFormManager.Current.ShouldAnimate;
            try
            {
                AnimationFormManager.Current.ShouldAnimate = true;
                ProjectProperties prop = new ProjectProperties();
                prop.NominalProjectPath = newProjName;
                prop.NewFromSeed = true;

                return OpenFile(prop);
            }
            finally
            {
                AnimationFormManager.Current.ShouldAnimate = bShouldAnimate;
            }
        }

        protected virtual bool AreFilesSupported(ArrayList filenames, ref string newProjName)
        {
            // check to see if the project is part of the list, if the project is, then use it as the new project.
            for (int i = 0; i < filenames.Count; i++)
            {
                if (((string)filenames[i]).ToLowerInvariant() == newProjName.ToLowerInvariant())
                    return true;
            }

            return false;
        }

        private bool NewSeedFile()
        {
            // Records feature usage before the prompt, so cancelling the prompt still counts.
            ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileNewFromSeed);

            string fileName = null;
            bool result = false;

            if (GetSeedFileName(out fileName) == DialogResult.OK)
            {
                result = NewFromSeedFile(fileName);
            }
            return result;
        }
        #endregion

        #endregion
    }
}
