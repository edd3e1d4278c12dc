/*
 * Backs a form for editing the SQL queries of one database SCADA data source, with a cancel that
 * works by undoing. The constructor records how many undo actions exist at that moment. Begin
 * opens the source adapter if needed, and Ok commits editor changes and refreshes the source.
 * Cancel commits, undoes every action recorded since construction and refreshes. The editor model
 * is created lazily on first access and shares the undo manager and source adapter passed in.
 */
using Syrofen.Domain;
using Syrofen.Calculations.Scada.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.EditorModel.Datasources;

namespace Syrofen.SCADA.Forms.Application.Datasources
{
    public class DatabaseSQLQueriesFormModel : ScadaFormModelBase
    {
        #region Constructors

        public DatabaseSQLQueriesFormModel(IApplicationModel applicationModel, IMessageHandler messageHandler, int dataSourceID, IScadaSourceAdapter scadaSource, UndoManager undoManager, UndoActionCountDelegate undoActionCountDelegate)
            : base("DatabaseSQLQueries", applicationModel)
        {
            MessageHandler = messageHandler;
            DataSourceID = dataSourceID;
            ScadaSource = scadaSource;
            UndoManager = undoManager;
            UndoActionCountDelegate = undoActionCountDelegate;
            // This count is the baseline for Cancel: only actions counted after this point are
            // rolled back.
            StartingActionCount = UndoActionCountDelegate.Invoke();
        }
        #endregion

        #region public methods

        public override void Begin()
        {
            // The source is opened before the base Begin so the form starts against an open
            // connection; a source that is already open is left as it is.
            if (!ScadaSource.IsOpen())
            {
                ScadaSource.Open();
            }

            base.Begin();
        }

        public override void Ok()
        {
            Commit();
            base.Ok();
        }

        public void Commit()
        {
            SQLQueriesEditorModel.Commit();
            UpdateDatasource();
        }

        public override void Cancel()
        {
            // The editor is committed before the count is read, so actions recorded by this commit
            // fall inside the difference and are undone too.
            SQLQueriesEditorModel.Commit();
            // Example: a baseline of 3 and a count of 7 after the commit undo 4 actions.
            UndoManager.Undo(UndoActionCountDelegate.Invoke() - StartingActionCount);
            // The source is refreshed after the undo so it reflects the restored state.
            UpdateDatasource();
            base.Cancel();
        }

        public override void Dispose()
        {
            // The field is checked instead of the property, because reading the property would
            // create an editor model just to dispose it.
            if (m_editorModel != null)
            {
                m_editorModel.Dispose();
            }
            m_editorModel = null;

            IsDisposed = true;
            base.Dispose();
        }

        #endregion public methods

        #region public properties

        public bool IsHistorical()
        {
            return ScadaSource.SupportsHistoricalData;
        }

        public bool UsesAvailableSignalsStatement()
        {
            // True only for sources whose format puts multiple values in each row.
            return (ScadaSource.SourceFormat == DatabaseDataSourceFormat.MultipleValuesPerRow);
        }

        public override string HelpId
        {
            get { return "81610"; }
        }

        private DatabaseSQLQueriesEditorModel m_editorModel;
        public DatabaseSQLQueriesEditorModel SQLQueriesEditorModel
        {
            get
            {
                // The editor model is created on first read and cached until Dispose clears the
                // field; a read after Dispose builds a new one.
                if (m_editorModel == null)
                {
                    m_editorModel = NewSQLQueriesEditorModel();
                }
                return m_editorModel;
            }
        }

        public bool IsDisposed { get; private set; }

        #endregion public properties

        #region protected properties

        protected IMessageHandler MessageHandler { get; private set; }

        protected int DataSourceID { get; private set; }

        protected IScadaSourceAdapter ScadaSource { get; private set; }

        protected UndoActionCountDelegate UndoActionCountDelegate { get; private set; }

        protected int StartingActionCount { get; private set; }

        protected UndoManager UndoManager { get; private set; }

        #endregion protected properties

        #region private methods

        private DatabaseSQLQueriesEditorModel NewSQLQueriesEditorModel()
        {
            // The editor model receives the ScadaDataSource support element manager of the current
            // project's data set, the shared undo manager and the project itself, so its edits
            // land in the same undo history that Cancel counts.
            return new DatabaseSQLQueriesEditorModel(DataSourceID, ScadaSource, CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource), CurrentProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, UndoManager, CurrentProject);
        }

        private void UpdateDatasource()
        {
            // Called after both commit and cancel, always with false.
            ScadaSource.RefreshDatasource(false);
        }

        #endregion private methods
    }
}
