/*
 * Drives the form for editing a Citect SCADA data source, adding Citect-specific behavior to the
 * shared data source form base. It supplies the Citect editor model and the add/remove signal form
 * model, and validates by checking signals. It decides whether the source is usable from its open
 * state or a connection test. Toggling historical or real-time support only marks the connection
 * for reset. The reset itself happens in the next UpdateDatasource call, which clears the mark.
 */
using System;
using Syrofen.Calculations.Scada.Domain;
using Syrofen.Domain;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Application.Signals;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.SCADA.Forms.EditorModel.Datasources;

namespace Syrofen.SCADA.Forms.Application.Datasources
{
    public class ScadaCitectDatasourceFormModel : ScadaDatasourceFormModelBase
    {
        #region constructors

        public ScadaCitectDatasourceFormModel(IApplicationModel applicationModel, IMessageHandler messageHandler, bool isNew, int dataSourceID, IScadaSourceAdapter scadaSource, UndoManager undoManager, UndoActionCountDelegate undoActionCountDelegate)
            : base("CitectDatasource", applicationModel, messageHandler, isNew, dataSourceID, scadaSource, undoManager, undoActionCountDelegate)
        {
        }
        #endregion

        #region public methods

        public override bool Validate(IMessageHandler messageHandler)
        {
            // ValidateSignals returns warning text; null or empty text means no signal was
            // reported.
            string invalidSignals = ValidateSignals();
            if (String.IsNullOrEmpty(invalidSignals))
            {
                // False is returned when no invalid signals are reported. True is returned after
                // the warning below, so a true result means problems were found.
                return false;
            }

            // A null handler suppresses the warning, but the method still returns true.
            if (messageHandler != null)
            {
                messageHandler.ShowWarning(invalidSignals);
            }

            return true;
        }

        public override void SetHistorical(bool supports)
        {
            base.SetHistorical(supports);
            // Marks a pending reset, so the next UpdateDatasource resets the connection even when
            // its caller passes false.
            DataSourceNeedsReset = true;
        }

        public override void SetRealTime(bool supports)
        {
            base.SetRealTime(supports);
            DataSourceNeedsReset = true;
        }

        public override AddRemoveSignalFormModelBase NewAddRemoveSignalFormModel()
        {
            // The new form shares this form's source adapter, undo manager, message handler and
            // undo counter, and starts from the currently selected signals.
            return new AddRemoveCitectSignalFormModel(ScadaSource, UndoManager, MessageHandler, UndoActionCountDelegate, SelectedSignals, DataSourceID);
        }

        public override bool IsDatasourceValid()
        {
            // An open source counts as valid without a connection test.
            if (ScadaSource.IsOpen())
            {
                return true;
            }

            // Otherwise a fresh test with a null argument must report ConnectionOK; any other
            // result makes the source invalid.
            return ScadaSource.Connection.TestConnection(null) == TestConnectionResult.ConnectionOK;
        }

        public override string HelpId
        {
            get { return "80014"; }
        }
        #endregion

        #region private methods

        protected override ScadaDatasourceEditorModel NewSingleDatasourceEditorModel()
        {
            IDomainDataSet dataSet = CurrentProject.DomainDataSet;

            // The Citect editor model uses the ScadaDataSource support element manager of the
            // current project's data set, along with the shared undo manager and undo counter.
            return new SingleScadaCitectDatasourceEditorModel(ScadaSource, DataSourceID, IsNew, dataSet.SupportElementManager((int)SupportElementType.ScadaDataSource), CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, UndoManager, CurrentProject, UndoActionCountDelegate);
        }

        private bool DataSourceNeedsReset { get; set; }

        protected override void UpdateDatasource(bool resetConnection)
        {
            // A reset runs when requested or pending, and the pending flag is cleared afterwards.
            if (resetConnection || DataSourceNeedsReset)
            {
                // Example: after SetRealTime, a later UpdateDatasource(false) still resets once,
                // and a second UpdateDatasource(false) does nothing.
                ScadaSource.ResetConnection();
                DataSourceNeedsReset = false;
            }
        }
        #endregion
    }
}
