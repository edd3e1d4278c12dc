/*
 * Form model for the advanced settings of a SCADA database connection, edited through a
 * ScadaConnectionAdvancedSettingsEditorModel on the support element passed as elementID. It reads
 * the undo action count when constructed; Begin starts an edit on the editor model, Ok commits it,
 * and Cancel commits and then undoes every action recorded since construction.
 */
#region Imports


using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Adapting.Connections;
using Syrofen.SCADA.Forms.EditorModel.Connections;

#endregion

namespace Syrofen.SCADA.Forms.Application.Connections
{
    public class ScadaDatabaseConnectionAdvancedSettingsFormModel : ScadaFormModelBase
    {
        #region Constructors (1) 

        public ScadaDatabaseConnectionAdvancedSettingsFormModel(IApplicationModel applicationModel, int elementID, UndoManager undoManager, UndoActionCountDelegate undoActionCountDelegate)
            : base("AdvancedScadaConnection", applicationModel)
        {
            ElementID = elementID;
            UndoManager = undoManager;
            UndoActionCountDelegate = undoActionCountDelegate;
            // Baseline for Cancel; for example 10 here and 12 at Cancel undoes 2 actions.
            StartingActionCount = undoActionCountDelegate();
        }

        #endregion Constructors 

        #region Properties (6) 

        public ScadaConnectionAdvancedSettingsEditorModel AdvancedSettingsEditorModel
        {
            get
            {
                if( m_editorModel == null )
                {
                    // Built once on first access from the current project's SCADA data source
                    // support element manager; Dispose clears it.
                    m_editorModel = new ScadaConnectionAdvancedSettingsEditorModel(ElementID, ( int )SupportElementType.ScadaDataSource, ScadaConnectionManager, CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, UndoManager, CurrentProject);
                }

                return m_editorModel;
            }
        }

        private int ElementID { get; set; }

        private UndoActionCountDelegate UndoActionCountDelegate { get; set; }

        private int StartingActionCount { get; set; }

        private UndoManager UndoManager { get; set; }

        private ISupportElementManager ScadaConnectionManager
        {
            // Looked up again on every access from the project manager's current project, cast to
            // IDomainProject.
            get { return (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.SupportElementManager( ( int )SupportElementType.ScadaDataSource ); }
        }

        #endregion Properties 

        #region Methods (4) 

        // Public Methods (4) 

        public override void Begin()
        {
            // BeginEdit runs on the editor model before the base Begin.
            AdvancedSettingsEditorModel.BeginEdit();
            base.Begin();
        }

        public override void Dispose()
        {
            m_editorModel = null;
            base.Dispose();
        }

        public override void Ok()
        {
            AdvancedSettingsEditorModel.Commit();
            base.Ok();
        }

        public override void Cancel()
        {
            AdvancedSettingsEditorModel.Commit();
            // The commit above comes first so its actions are counted in the difference undone
            // here.
            UndoManager.Undo(UndoActionCountDelegate() - StartingActionCount); 
            base.Cancel();
        }

        #endregion Methods 

        #region Fields (1) 

        private ScadaConnectionAdvancedSettingsEditorModel m_editorModel;

        #endregion Fields 
    }
}
