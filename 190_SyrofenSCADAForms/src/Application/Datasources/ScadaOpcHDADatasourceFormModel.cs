/*
 * Form model for an OPC HDA historical data source, the counterpart of the DA model: on Ok it
 * marks the data source as historical only, and it creates the OPC HDA signal selection form and
 * model. It also replaces the help id of the OPC base.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.SCADA.Forms.Forms.Signals;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Forms.Application.Signals;

namespace Syrofen.SCADA.Forms.Application.Datasources
{
    public class ScadaOpcHDADatasourceFormModel : ScadaOpcDatasourceFormModelBase
    {
        #region Constructors (1) 

        public ScadaOpcHDADatasourceFormModel(IApplicationModel applicationModel, IMessageHandler messageHandler, bool isNew, int dataSourceID, IScadaSourceAdapter scadaSource, UndoManager undoManager, UndoActionCountDelegate undoActionCountDelegate)
            : base("HistoricalOPCDatasource", applicationModel, messageHandler, isNew, dataSourceID, scadaSource, undoManager, undoActionCountDelegate)
        {
        }

        #endregion Constructors 

        #region Methods (3) 

        // Public Methods (2) 

        public override void Ok()
        {
            // Set through the project's field manager before base.Ok, so the flags are written
            // ahead of the shared commit.
            IEditField historicalField = CurrentProject.DomainDataSet.FieldManager.SupportElementField("ScadaDataSource_SupportsHistoricalData", "ScadaDataSource") as IEditField;
            IEditField realTimeField = CurrentProject.DomainDataSet.FieldManager.SupportElementField("ScadaDataSource_SupportsRealtimeData", "ScadaDataSource") as IEditField;

            historicalField.SetValue(DataSourceID, true);
            realTimeField.SetValue(DataSourceID, false);

            base.Ok();
        }

        public override SyrofenForm NewOpcAddRemoveSignalForm()
        {
            // Each call builds a new selection model for the form.
            return new OPCHDASignalSelectionForm(NewOpcSignalSelectionFormModel());
        }

        // Protected Methods (1) 

        protected override OpcSignalSelectionFormModelBase NewOpcSignalSelectionFormModel()
        {
            // Uses the SelectedSignals from the last reload, with the same adapter and undo state
            // as this form.
            return new OpcHDASignalSelectionFormModel(ApplicationModel, ScadaSource, UndoManager, UndoActionCountDelegate, SelectedSignals, DataSourceID);
        }

        #endregion Methods 

        /// <summary>
        /// Overrides the OPC base help id for historical sources.
        /// </summary>
        public override string HelpId
        {
            get { return "80017"; }
        }
        
    }
}
