/*
 * Imports a Bentley wastewater model into the project that is already open, using the BWW import
 * form to synchronize it. On success it redraws the drawing and resets the project's undo history.
 * The feature tracking mark and the context identifier are set first, and the context is reset
 * after the work.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.StormSewerProduct.Support.Actions.File.Import
{
    public class ImportBentleyWasteWaterAction : FeatureTrackingActionBase<bool, Syrofen.Framework.Support.IQueryApplicationState>
    {
        public ImportBentleyWasteWaterAction(Syrofen.Framework.Support.IQueryApplicationState queryApplicationState)
            : base("ImportBentleyWasteWaterAction", queryApplicationState)
        {

        }

        protected override bool ExecuteImpl(Syrofen.Framework.Support.IQueryApplicationState queryApplicationState)
        {
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // The mark is recorded even when no project is open or the import returns false.
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            ContextManager.Context = FeatureTrackingGUIDs.FileImportBWW;

            bool returnValue = false;

            // With no open project nothing is imported and the action returns false.
            if ((project != null))
            {
                Cursor.Current = Cursors.WaitCursor;

                Syrofen.Sewer.Import.Bentley.Wastewater.Forms.BWWImportMainForm bwwImportForm = new Syrofen.Sewer.Import.Bentley.Wastewater.Forms.BWWImportMainForm(applicationModel);
                // The wait cursor covers only the synchronization and is restored before the
                // redraw.
                returnValue = bwwImportForm.SynchronizeModel(project);

                Cursor.Current = Cursors.Default;

                if (returnValue)
                {
                    applicationModel.GetActionFactory<Syrofen.Drawing.Control.Support.Actions.GraphicalActionFactory>().GetSynchronizeDrawingAction(new ProgressIndicatorForm(true, applicationModel.UserInterface.OwnerWindow)).Execute();

                    project.UndoManager.Reset();
                }
            }

            ContextManager.ResetContext();
            return returnValue;
        }

        protected override System.Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.FileImportBWW; }
        }
    }
}
