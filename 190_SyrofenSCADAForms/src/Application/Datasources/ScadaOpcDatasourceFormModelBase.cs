/*
 * Shared form model for OPC data sources. It sets a fixed help id, closes the adapter after Begin,
 * turns off the prompt to include all signals, and validates the server name and selected signals.
 * Its UpdateDatasource always resets the connection and opens the source if needed; subclasses
 * choose the signal selection form and model.
 */
#region Imports

using System;

using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Application.Signals;
using Syrofen.SCADA.Forms.EditorModel.Datasources;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.SCADA.Forms.Application.Datasources
{
    public abstract class ScadaOpcDatasourceFormModelBase : ScadaDatasourceFormModelBase
    {
        #region Constructors (1) 

        public ScadaOpcDatasourceFormModelBase(string name, IApplicationModel applicationModel, IMessageHandler messageHandler, bool isNew, int dataSourceID, IScadaSourceAdapter scadaSource, UndoManager undoManager, UndoActionCountDelegate undoActionCountDelegate)
            : base(name, applicationModel, messageHandler, isNew, dataSourceID, scadaSource, undoManager, undoActionCountDelegate)
        {
        }

        #endregion Constructors 

        #region Properties (1) 

        public override string HelpId
        {
            get { return "80016"; }
        }

        #endregion Properties 

        #region Methods (9) 

        // Public Methods (5) 

        public override void Begin()
        {
            // The base Begin reloads selected signals first; the adapter is then closed.
            base.Begin();
            ScadaSource.Close();
        }

        /// <summary>
        /// Empty override, so OPC forms never show the base prompt that offers to include every
        /// signal.
        /// </summary>
        public override void CheckDatasourceSignals()
        {
        }

        public override bool IsDatasourceValid()
        {
            return ScadaSource.IsConnectionValid();
        }

        public override AddRemoveSignalFormModelBase NewAddRemoveSignalFormModel()
        {
            // No add/remove model is provided for OPC sources; the empty CheckDatasourceSignals
            // above keeps the base code that would use it from running.
            return null;
        }
        /// <summary>
        /// Returns true when a problem was found, not when the data source is valid. Both checks
        /// always run, so one warning can report a missing server and unknown signals together;
        /// with a null handler nothing is shown but the result still holds.
        /// </summary>
        public override bool Validate(Syrofen.Support.User.IMessageHandler messageHandler)
        {
            bool isInvalid = false;
            Int32 id = ScadaDatasourceEditorModel.ElementId;
            ISupportElementManager manager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);

            IField server = manager.SupportElementField("OPCDatasource_Server");
            string serverString = (string)server.GetValue(id);

            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            // A null or empty server value counts as an error.
            if (String.IsNullOrEmpty(serverString))
            {
                builder.AppendLine(TextManager.Current["OPCDatasourceValidation_ServerNotSpecified"]);
                isInvalid = true;
            }
            // ValidateSignals returns null when the source cannot be read, so only a readable
            // source can fail this check.
            String signalErrors = ValidateSignals();
            if (!String.IsNullOrEmpty(signalErrors))
            {
                builder.AppendLine(signalErrors);
                isInvalid = true;
            }

            if (isInvalid && messageHandler != null)
            {
                string message = builder.ToString();
                messageHandler.ShowWarning(message);   
            }
            return isInvalid;
        }

        // Public Methods (1) 

        public abstract SyrofenForm NewOpcAddRemoveSignalForm();

        // Protected Methods (3) 

        protected override ScadaDatasourceEditorModel NewSingleDatasourceEditorModel()
        {
            ISupportElementManager manager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
            return new SingleScadaOpcDatasourceEditorModel(DataSourceID, ScadaSource, manager, CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, UndoManager, UndoActionCountDelegate, CurrentProject);
        }

        protected abstract OpcSignalSelectionFormModelBase NewOpcSignalSelectionFormModel();

        protected override void UpdateDatasource( bool resetConnection )
        {
            // The resetConnection argument is ignored: the connection is always reset, and the
            // source is opened if it is not open.
            ScadaSource.ResetConnection();
            
            if (!ScadaSource.IsOpen())
            {
                ScadaSource.Open();
            }
        }


        #endregion Methods 
    }
}
