/*
 * Specializes the shared SCADA connection form model for Citect connections. It builds a
 * ScadaCitectConnectionEditorModel over the current project's SCADA data source support elements,
 * and replaces the base data source refresh with a plain connection reset, leaving Ok, Cancel and
 * connection testing to the base class.
 */
#region Imports


using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Domain.Datasources;
using Syrofen.SCADA.Forms.EditorModel.Connections;

#endregion

namespace Syrofen.SCADA.Forms.Application.Connections
{
    public class ScadaCitectConnectionFormModel : ScadaConnectionFormModelBase
    {
        #region Constructors (1) 

        public ScadaCitectConnectionFormModel(IApplicationModel applicationModel, IScadaSourceAdapter scadaDataSource, int dataSourceID, UndoManager undoManager, UndoActionCountDelegate undoActionCountDelegate)
            : base(applicationModel, scadaDataSource, dataSourceID, undoManager, undoActionCountDelegate)
        {
        }

        #endregion Constructors 

        #region Properties (1) 

        public override string HelpId
        {
            // Overrides the base help identifier so this form has its own help entry.
            get { return "80015"; }
        }

        #endregion Properties 

        #region Methods (2) 

        // Protected Methods (2) 

        protected override ScadaConnectionEditorModelBase NewScadaConnectionEditorModel()
        {
            // The editor model edits the SCADA data source support element identified by
            // DataSourceID, sharing this form's adapter, undo manager and project.
            var domainSet = CurrentProject.DomainDataSet;
            var supportElementManager = domainSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
            return new ScadaCitectConnectionEditorModel(DataSourceID, supportElementManager, ScadaDataSource, CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, UndoManager, CurrentProject);
        }

        /// <summary>
        /// Unlike the base version, which calls RefreshDatasource(false) on the adapter, this only
        /// resets the connection.
        /// </summary>
        protected override void RefreshDatasource()
        {
            ScadaDataSource.ResetConnection();

        }

        #endregion Methods 
    }
}
