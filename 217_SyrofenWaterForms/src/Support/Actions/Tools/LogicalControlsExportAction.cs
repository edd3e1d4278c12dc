// WaterActionFactory hands out this action (the logical controls editor's export button). It
// writes the project's controls and
// control sets to a controls text file through 216's ControlsExporterDataSource/DataTarget.
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.DataExchange.Controls;

namespace Syrofen.Water.Forms.Support.Actions.Tools
{
    /// <summary>
    /// Exports the project's logical controls; ExecuteImpl returns false only when the user cancels
    /// the file dialog, and true once the exporter has run.
    /// </summary>
    public class LogicalControlsExportAction : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        public LogicalControlsExportAction(IQueryGraphicalApplicationState queryApplicationState, IDomainProject domainProject, IProgressIndicator progressIndicator)
            : base("LogicalControlsExportAction", queryApplicationState)
        {
            DomainProject = domainProject;
            ProgressIndicator = progressIndicator;
        }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            string fileName = FileName;
            // A null FileName makes the action ask for a file; a preset name skips the dialog
            // entirely.
            if (fileName == null)
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.Title = TextManager.Current["LogicalControlsExport"];
                    // The filter string yields two entries: the localized label for *.txt files,
                    // then an entry shown and matched as *.*.
                    dialog.Filter = TextManager.Current["LogicalControlsFileFilter"] + "|*.txt|*.*|*.*";
                    // With this extension the dialog appends .txt to a name typed without one.
                    dialog.DefaultExt = "txt";
                    if (dialog.ShowDialog(applicationModel.UserInterface.OwnerWindow as IWin32Window) != DialogResult.OK)
                        return false;
                    fileName = dialog.FileName;
                }
            }

            ControlsExporterDataTarget target = new ControlsExporterDataTarget();
            ControlsExporterDataSource source = new ControlsExporterDataSource(DomainProject.DomainDataSet);
            // Open comes before the try, so the Close calls below run only for a target that
            // opened.
            target.Open(fileName);
            try
            {
                Exporter exporter = new Exporter(source, target, DomainProject.DomainDataSet, DomainProject);
                // The progress indicator is optional; without one the exporter runs without
                // Initialize.
                if (ProgressIndicator != null)
                    exporter.Initialize(ProgressIndicator);
                exporter.Execute();
            }
            finally
            {
                // Both ends close even when Execute throws; the exception still reaches the
                // caller.
                target.Close();
                source.Close();
            }
            return true;
        }

        /// <summary>The file to write; when null, the user picks it.</summary>
        public string FileName { get; set; }

        /// <summary>
        /// Supplied by the caller, so the export uses this project rather than one queried from the
        /// application state.
        /// </summary>
        private IDomainProject DomainProject { get; set; }
        private IProgressIndicator ProgressIndicator { get; set; }
    }
}
