/*
 * Form model for an OPC DA real-time data source. Ok marks the data source as real time only
 * before the shared commit, and the signal selection form and model it creates are the OPC DA
 * variants, built over this form's adapter, undo manager, count delegate and selected signals.
 */
#region Imports

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.SCADA.Forms.Forms.Signals;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Forms.Application.Signals;

#endregion

namespace Syrofen.SCADA.Forms.Application.Datasources
{
    public class ScadaOpcDADatasourceFormModel : ScadaOpcDatasourceFormModelBase
    {
        #region Constructors (1) 

        public ScadaOpcDADatasourceFormModel(IApplicationModel applicationModel, IMessageHandler messageHandler, bool isNew, int dataSourceID, IScadaSourceAdapter scadaSource, UndoManager undoManager, UndoActionCountDelegate undoActionCountDelegate)
            : base("RealtimeOPCDatasource", applicationModel, messageHandler, isNew, dataSourceID, scadaSource, undoManager, undoActionCountDelegate)
        {
        }

        #endregion Constructors 

        #region Methods (3) 

        // Public Methods (2) 

        public override void Ok()
        {
            // The fields come from the project's field manager rather than the editor model, and
            // are set before base.Ok so they are written ahead of Commit.
            IEditField historicalField = CurrentProject.DomainDataSet.FieldManager.SupportElementField( "ScadaDataSource_SupportsHistoricalData", "ScadaDataSource" ) as IEditField;
            IEditField realTimeField = CurrentProject.DomainDataSet.FieldManager.SupportElementField( "ScadaDataSource_SupportsRealtimeData", "ScadaDataSource" ) as IEditField;
            
            historicalField.SetValue( DataSourceID, false );
            realTimeField.SetValue( DataSourceID, true );

            base.Ok();
        }

        public override SyrofenForm NewOpcAddRemoveSignalForm()
        {
            // Each call builds a new selection model for the form.
            return new OPCDASignalSelectionForm(NewOpcSignalSelectionFormModel());
        }

        // Protected Methods (1) 

        protected override OpcSignalSelectionFormModelBase NewOpcSignalSelectionFormModel()
        {
            // SelectedSignals is passed as it stood at the last reload.
            return new OpcDASignalSelectionFormModel(ApplicationModel, ScadaSource, UndoManager, UndoActionCountDelegate, SelectedSignals, DataSourceID);
        }

        #endregion Methods 
    }
}
