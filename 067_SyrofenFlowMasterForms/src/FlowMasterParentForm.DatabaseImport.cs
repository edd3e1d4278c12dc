/*
 * Opens a project database file by running the import action from the FlowMaster action factory
 * and returns whether the import succeeded. OpenSQLiteFile and OpenMDBFile differ only in the
 * extension they append when the name lacks it. Both then ask the factory for an action on a local
 * file, execute it at once and return the result's WasSuccessful flag.
 */
using System.IO;

using Syrofen.Drawing.Control.Support.Actions.File.Import;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Support.Actions;
using Syrofen.FlowMaster.Support.Actions.File.Import;

namespace Syrofen.FlowMaster.Forms
{
	// Moved from FlowMasterParentForm.SettingsAndFormEvents.cs: the import of .mdb and .sqlite
	// files runs through ImportDatabaseActionBase of the drawing control (part 141).
	public partial class FlowMasterParentForm : SyrofenParentForm
	{
        private bool OpenSQLiteFile(string filename)
        {
            // The check ignores case. A name such as "site" or "site.db" gets ".sqlite" appended,
            // so "site.db" becomes "site.db.sqlite".
            if (Path.GetExtension(filename).ToLowerInvariant() != @".sqlite" &&
                Path.GetExtension(filename).ToLowerInvariant() != @"sqlite")
                filename += ".sqlite";

            // The factory returns the concrete import action; the cast views it as the generic
            // action base so that Execute yields the import result. The true argument marks the
            // file as local.
            ActionBase<ImportDatabaseActionBase<IQueryApplicationState, FlowMasterDataSource>.ImportResult, IQueryApplicationState> action =
                (ActionBase<ImportDatabaseActionBase<IQueryApplicationState, FlowMasterDataSource>.ImportResult, IQueryApplicationState>)
                ParentFormModel.GetActionFactory<FlowMasterActionFactory>().GetFlowMasterImportDatabaseAction(
                true, filename);

            // The caller sees only success or failure, not the reason.
            ImportDatabaseActionBase<IQueryApplicationState, FlowMasterDataSource>.ImportResult importResult = action.Execute();
            return importResult.WasSuccessful;
        }

        private bool OpenMDBFile(string filename)
        {
            // ".mdb" is appended the same way; the same import action accepts the legacy extension
            // and converts it before opening.
            if (Path.GetExtension(filename).ToLowerInvariant() != @".mdb" &&
                Path.GetExtension(filename).ToLowerInvariant() != @"mdb")
                filename += ".mdb";

            ActionBase<ImportDatabaseActionBase<IQueryApplicationState, FlowMasterDataSource>.ImportResult, IQueryApplicationState> action =
                (ActionBase<ImportDatabaseActionBase<IQueryApplicationState, FlowMasterDataSource>.ImportResult, IQueryApplicationState>)
                ParentFormModel.GetActionFactory<FlowMasterActionFactory>().GetFlowMasterImportDatabaseAction(
                true, filename);

            ImportDatabaseActionBase<IQueryApplicationState, FlowMasterDataSource>.ImportResult importResult = action.Execute();
            return importResult.WasSuccessful;
        }
    }
}
