// WaterActionFactory hands out this action (the logical controls editor's import button). It
// reads a controls text file
// ([UNITS], [LOGICALCONTROLS], [CONTROLSETS]) into the project's model through 216's ControlsImporter.
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.DataExchange.Controls;

namespace Syrofen.Water.Forms.Support.Actions.Tools
{
    /// <summary>
    /// Imports logical controls into the caller's project; returns false only when the user cancels
    /// the file dialog, and true once the importer has run.
    /// </summary>
    public class LogicalControlsImportAction : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        public LogicalControlsImportAction(IQueryGraphicalApplicationState queryApplicationState, IDomainProject domainProject, IProgressIndicator progressIndicator)
            : base("LogicalControlsImportAction", queryApplicationState)
        {
            DomainProject = domainProject;
            ProgressIndicator = progressIndicator;
        }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            string fileName = FileName;
            // A preset FileName skips the open dialog; null lets the user choose.
            if (fileName == null)
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    dialog.Title = TextManager.Current["LogicalControlsImport"];
                    // Same two filter entries as the export: text files, then all files.
                    dialog.Filter = TextManager.Current["LogicalControlsFileFilter"] + "|*.txt|*.*|*.*";
                    if (dialog.ShowDialog(applicationModel.UserInterface.OwnerWindow as IWin32Window) != DialogResult.OK)
                        return false;
                    fileName = dialog.FileName;
                }
            }

            // The importer is built and initialized before the file is opened, unlike the export,
            // which opens its target first.
            ControlsImporterDataSource source = new ControlsImporterDataSource();
            ControlsImporter importer = new ControlsImporter(source, DomainProject.DomainDataSet, DomainProject);
            if (ProgressIndicator != null)
                importer.Initialize(ProgressIndicator);
            // Open precedes the try, so Close runs only for a source that opened; an Open failure
            // reaches the caller directly.
            source.Open(fileName);
            try
            {
                importer.Execute();
            }
            finally
            {
                // The file is closed whether Execute finishes or throws; a thrown exception is not
                // caught here.
                source.Close();
            }
            return true;
        }

        /// <summary>The file to read; when null, the user picks it.</summary>
        public string FileName { get; set; }

        /// <summary>
        /// The project the controls are written into, given by the caller rather than read from the
        /// application state.
        /// </summary>
        private IDomainProject DomainProject { get; set; }
        private IProgressIndicator ProgressIndicator { get; set; }
    }
}
