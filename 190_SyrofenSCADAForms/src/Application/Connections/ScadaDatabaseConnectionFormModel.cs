/*
 * Connection form model for database SCADA sources: it creates a
 * ScadaDatabaseConnectionEditorModel for the data source and can open a child form model for the
 * advanced settings.
 */
#region Imports


using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Domain.Datasources;
using Syrofen.SCADA.Forms.EditorModel.Connections;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.SCADA.Forms.Application.Connections
{
    public class ScadaDatabaseConnectionFormModel : ScadaConnectionFormModelBase
    {
        #region Constructors (1) 

        public ScadaDatabaseConnectionFormModel(IApplicationModel applicationModel, IScadaSourceAdapter scadaDataSource, int dataSourceID, UndoManager undoManager, UndoActionCountDelegate undoActionCountDelegate)
            : base(applicationModel, scadaDataSource, dataSourceID, undoManager, undoActionCountDelegate)
        {
        }

        #endregion Constructors 

        #region Methods (2) 

        // Public Methods (1) 

        public ScadaDatabaseConnectionAdvancedSettingsFormModel NewScadaConnectionAdvancedSettingsFormModel()
        {
            // The child shares this form's undo manager and count delegate but takes its own
            // baseline when created, so its Cancel undoes only actions recorded after it opened.
            // It edits the element of this form's editor model, creating that editor model first
            // if it does not yet exist.
            return new ScadaDatabaseConnectionAdvancedSettingsFormModel( ApplicationModel, ScadaConnectionEditorModel.ElementId, UndoManager, UndoActionCountDelegate );
        }

        // Protected Methods (1) 

        protected override ScadaConnectionEditorModelBase NewScadaConnectionEditorModel()
        {
            var supportElementManager = CurrentProject.DomainDataSet.SupportElementManager(( int )SupportElementType.ScadaDataSource);

            return new ScadaDatabaseConnectionEditorModel(DataSourceID, supportElementManager, ScadaDataSource, CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, UndoManager, CurrentProject);
        }


        #endregion Methods 
    }
}
