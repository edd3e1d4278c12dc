/*
 * Runs an import command through the parent form UI model, with before-import and after-import
 * handlers attached only for the length of the call. For any command other than ProjectNew, the
 * before handler asks the user for a project file name. It stores that name on the ArcGIS project
 * manager and switches ImportDatabase on. The after handler reads the name back, saves the project
 * under it and clears both settings. The drawing can optionally be synchronized after the import,
 * and the active ArcMap view refreshed.
 */
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;
using Syrofen.Idaho.Application;
using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS;
using Syrofen.Drawing.Control.Application;

using ESRI.ArcGIS.ArcMapUI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    #region IdahoProjectCommands Class

    /// <summary>
    /// A class to handle any custom commands associated with the idaho project.
    /// </summary>
    public sealed class IdahoProjectCommands
    {
        #region Constructors

        public IdahoProjectCommands() { }

        #endregion //Constructors

        #region Public Members

        /// <summary>
        /// refreshAfterImport redraws the active view only when the command returns without
        /// throwing.
        /// </summary>
        public void ImportWithBeforeAndAfterEvents(CommandType commandType, object data, bool syncAfterImport, 
            bool refreshAfterImport)
        {
            IApplicationManager appMgr = ApplicationManagerBase.GetInstance();
            IParentFormSurrogate pfs = appMgr.ParentFormSurrogate;
            WaterGEMSParentFormUIModel pui = pfs.ParentFormUIModel as WaterGEMSParentFormUIModel;

            //Setup Events
            pui.BeforeImport += new BeforeImportEventHandler(HandleBeforeImport);

            // Exactly one of the two after-import handlers is attached, chosen by syncAfterImport.
            // The teardown below uses the same flag, so it removes the one that was added.
            if (syncAfterImport)
                pui.AfterImport += new AfterImportEventHandler(HandleAfterImportWithSync);
            else
                pui.AfterImport += new AfterImportEventHandler(HandleAfterImport);

            try
            {
                pui.ExecuteCommand(commandType, data);

                // The refresh is skipped if the application's document is not an IMxDocument.
                if (refreshAfterImport)
                {
                    IMxDocument m_document = appMgr.Application.Document as IMxDocument;
                    if (m_document != null)
                        m_document.ActivatedView.Refresh();
                }
            }
            finally
            {
                //Tear Down
                pui.BeforeImport -= new BeforeImportEventHandler(HandleBeforeImport);

                if (syncAfterImport)
                    pui.AfterImport -= new AfterImportEventHandler(HandleAfterImportWithSync);
                else
                    pui.AfterImport -= new AfterImportEventHandler(HandleAfterImport);
            }
        }

        #endregion //Public Members

        #region Private Members

        /// <summary>
        /// Acts only for commands other than ProjectNew. Cancelling the file dialog sets
        /// e.Cancelled and leaves the project manager untouched.
        /// </summary>
        private void HandleBeforeImport(object sender, BeforeImportEventArgs e)
        {
            //If this is an import command, ask to create a new project
            if (ImportRequiresNewProject(e.CommandType))
            {
                IApplicationManager appMgr = ApplicationManagerBase.GetInstance();
                ArcGISProjectManagerBase projMgr = appMgr.ProjectManager as ArcGISProjectManagerBase;


                // The dialog uses the application's project file filter and asks before
                // overwriting an existing file. Its title comes from the localized
                // agis.SaveProjectAs format with the product name filled in.
                SaveFileDialog projectFileDialog = new SaveFileDialog();
                projectFileDialog.AddExtension = true;
                projectFileDialog.CheckFileExists = false;
                projectFileDialog.CheckPathExists = false;
                projectFileDialog.Filter = appMgr.ProjectFileFilter;
                projectFileDialog.OverwritePrompt = true;
                projectFileDialog.ShowHelp = false;
                projectFileDialog.Title = string.Format(TextManager.Current["agis.SaveProjectAs"],
                    appMgr.ProductName);

                DialogResult result = projectFileDialog.ShowDialog();
                string fileName = projectFileDialog.FileName;
                if (result != DialogResult.OK)
                {
                    e.Cancelled = true;
                    return;
                }

                //Tell the project manager to automatically associate with a database
                if (projMgr != null)
                {
                    projMgr.ImportDatabase = true;
                    projMgr.ImportTargetFile = fileName;
                }
            }
        }

        /// <summary>
        /// The plain after-import work runs first, so the project is saved before the drawing is
        /// synchronized.
        /// </summary>
        private void HandleAfterImportWithSync(object sender, AfterImportEventArgs e)
        {
            HandleAfterImport(sender, e);

            //Last Operation
            ToolsCommands c = new ToolsCommands();
            c.SynchronizeDrawing();
        }
        private void HandleAfterImport(object sender, AfterImportEventArgs e)
        {
            //If this is an import command, save to the chosen file and reset the project manager
            if (ImportRequiresNewProject(e.CommandType))
            {
                IApplicationManager appMgr = ApplicationManagerBase.GetInstance();
                ArcGISProjectManagerBase projMgr = appMgr.ProjectManager
                    as ArcGISProjectManagerBase;

                // Saves under the file name chosen in HandleBeforeImport, then resets the import
                // flag and target so a later import starts clean.
                string fileName = projMgr.ImportTargetFile;
                projMgr.SaveCurrentProjectAs(fileName);
                projMgr.ImportDatabase = false;
                projMgr.ImportTargetFile = string.Empty;
            }
        }

        /// <summary>
        /// True for every command type except ProjectNew. Example: CommandType.ProjectNew gives
        /// !(true) = false, so no file dialog is shown and nothing is saved afterwards.
        /// </summary>
        private bool ImportRequiresNewProject(CommandType commandType)
        {
            return !(commandType == CommandType.ProjectNew);
        }

        #endregion //Private Members
    }

    #endregion //IdahoProjectCommands Class
}
