/*
 * Opens the SCADA signals dialog for the current project and returns the action's element id. The
 * action passes itself to the form model as its message handler, so warnings raised from the form
 * are shown by ShowWarning with the product label as the message box title. Feature tracking for
 * SCADA signals starts just before the dialog is shown and stops in the FormClosed handler.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.SCADA.Domain;
using Syrofen.Support.User;
using Syrofen.SCADA.Forms.Application;
using Syrofen.SCADA.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Support.Actions.Components;

namespace Syrofen.StormSewerProduct.Support.Actions.Components
{
    public class StormSewerProductOpenScadaSignalsAction : OpenScadaSignalAction, IMessageHandler
    {
        public StormSewerProductOpenScadaSignalsAction(IQueryGraphicalApplicationState queryApplicationState, int id)
            : base(queryApplicationState, id)
        {
        }

        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            // The wait cursor covers form construction, and the Load handler resets it once the
            // form loads.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

            // This is set before the form model is built, because ShowWarning reads it for the
            // message box title.
            ProductLabel = applicationModel.Description.Label;

            ScadaFormModel scadaFormModel = new ScadaFormModel(applicationModel, this);
            ScadaForm frmScada = new ScadaForm(scadaFormModel);
            frmScada.Load += (sender, e) =>
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            };

            frmScada.FormClosed += (sender, e) =>
            {
                applicationModel.LicensedFeatureSet.StopFeatureTracking(project, FeatureTrackingGUIDs.ComponentsSCADASignals);
            };


            applicationModel.LicensedFeatureSet.StartFeatureTracking(project, FeatureTrackingGUIDs.ComponentsSCADASignals);
            FormLibrary.ShowDialog(frmScada, applicationModel.UserInterface.OwnerWindow, true);

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            return ElementId;
        }

        #region IMessageHandler Members

        public void ShowWarning(string astringMessage)
        {
            MessageBoxLibrary.ShowWarning(astringMessage, ProductLabel);
        }

        /// <summary>
        /// Holds the application description label captured in ExecuteImpl, and is null until the
        /// action has executed.
        /// </summary>
        private string ProductLabel
        {
            get;
            set;
        }

        #endregion
    }
}
