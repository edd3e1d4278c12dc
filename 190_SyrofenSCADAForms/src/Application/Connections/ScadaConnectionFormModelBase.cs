/*
 * Holds the state shared by SCADA connection forms: the source adapter, the data source id, and an
 * undo manager whose action count is read once at construction. A subclass supplies the editor
 * model through NewScadaConnectionEditorModel, which runs lazily on first use. Ok commits the
 * editor; Cancel commits and then undoes every action recorded since the form was created.
 * TestConnection commits, resets and tests the connection, passing this form model as the message
 * handler so warnings reach ShowWarning.
 */
#region Imports

using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.SCADA.Forms.Domain.Datasources;
using Syrofen.SCADA.Forms.EditorModel.Connections;
using Syrofen.Support.User;

#endregion

namespace Syrofen.SCADA.Forms.Application.Connections
{
    public abstract class ScadaConnectionFormModelBase : ScadaFormModelBase, IMessageHandler
    {
        #region Constructors (1) 

        public ScadaConnectionFormModelBase(IApplicationModel applicationModel, IScadaSourceAdapter scadaDataSource, int dataSourceID, UndoManager undoManager, UndoActionCountDelegate undoActionCountDelegate)
            : base("ScadaConnections", applicationModel)
        {
            ScadaDataSource = scadaDataSource;
            DataSourceID = dataSourceID;
            UndoManager = undoManager;
            UndoActionCountDelegate = undoActionCountDelegate;
            // Baseline for Cancel: if the delegate returns 5 here and 8 at Cancel, Cancel undoes 3
            // actions.
            StartingActionCount = undoActionCountDelegate();
        }

        #endregion Constructors 

        #region Properties (7) 

        public ScadaConnectionEditorModelBase ScadaConnectionEditorModel
        {
            get
            {
                // Created on first access; Dispose nulls the field, so a later access would build
                // a new editor model.
                if( m_editorModel == null )
                {
                   m_editorModel = NewScadaConnectionEditorModel();
                }

                return m_editorModel;
            }
        }

        protected IScadaSourceAdapter ScadaDataSource { get; private set; }

        protected int DataSourceID { get; set; }

        public override string HelpId
        {
            get { return "80012"; }
        }

        protected UndoManager UndoManager { get; set; }

        protected UndoActionCountDelegate UndoActionCountDelegate { get; set; }

        private int StartingActionCount { get; set; }

        #endregion Properties 

        #region Methods (9) 

        // Public Methods (7) 

        public override void Begin()
        {
            base.Begin();
        }

        public override void Dispose()
        {
            m_editorModel = null;
            base.Dispose();
        }

        public override void Ok()
        {
            ScadaConnectionEditorModel.Commit();
            base.Ok();
        }

        public override void Cancel()
        {
            // Committing before the count is read means any undo actions the commit adds fall
            // inside the range undone next.
            ScadaConnectionEditorModel.Commit();
            UndoManager.Undo( UndoActionCountDelegate() - StartingActionCount);
            base.Cancel();
        }

        public void ShowWarning( string astringMessage )
        {
            // Shown as an information box owned by the UI owner window and titled with the
            // application label.
            MessageBoxLibrary.ShowInfo(
                ApplicationModel.UserInterface.OwnerWindow as IWin32Window,
                astringMessage,
                ApplicationDescription.Label);
        }

        public void TestConnection()
        {
            // The wait cursor is restored in finally even when the commit, reset or test throws.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The edits are written and the connection reset before the test runs.
                ScadaConnectionEditorModel.Commit();
                ScadaDataSource.ResetConnection();
                ScadaDataSource.TestConnection( this );
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        public void RefreshSource()
        {
            ScadaDataSource.RefreshDatasource(false);
        }

        // Protected Methods (2) 

        protected virtual void RefreshDatasource()
        {
            ScadaDataSource.RefreshDatasource(false);
        }

        protected abstract ScadaConnectionEditorModelBase NewScadaConnectionEditorModel();

        #endregion Methods 

        #region Fields (1) 

        private ScadaConnectionEditorModelBase m_editorModel;

        #endregion Fields 
    }
}
