/*
 * Base form model for editing one SCADA data source. It snapshots the undo action count, clears
 * the real-time flag on construction when both flags are set, and lazily creates three child
 * models (the data source editor, the units table and the transform control) that Dispose tears
 * down. Begin, Commit and ValidateSignals reload the data source's selected signals from the
 * project. Commit writes the units table, transform and editor in that order, then calls the
 * subclass UpdateDatasource; Cancel undoes every action since construction, and SetHistorical and
 * SetRealTime leave at most one adapter support flag set.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Application.Signals;
using Syrofen.SCADA.Forms.Domain.Datasources;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.SCADA.Forms.EditorModel.Datasources;
using Syrofen.SCADA.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

#endregion

namespace Syrofen.SCADA.Forms.Application.Datasources
{
    public abstract class ScadaDatasourceFormModelBase : ScadaFormModelBase
    {
        #region Methods (1) 

        // Protected Methods (1) 

        protected abstract void UpdateDatasource(bool resetConnection);

        #endregion Methods 

        #region Constructors (1) 

        public ScadaDatasourceFormModelBase(string name, IApplicationModel applicationModel, IMessageHandler messageHandler, bool isNew, int dataSourceID, IScadaSourceAdapter scadaSource, UndoManager undoManager, UndoActionCountDelegate undoActionCountDelegate)
            : base(name, applicationModel)
        {
            MessageHandler = messageHandler;
            DataSourceID = dataSourceID;
            ScadaSource = scadaSource;
            UndoManager = undoManager;
            UndoActionCountDelegate = undoActionCountDelegate;
            // Read before FixDataSourceSettings runs, so any undo actions that call records lie
            // within the range Cancel undoes.
            StartingActionCount = UndoActionCountDelegate();
            IsNew = isNew;
            FixDataSourceSettings( dataSourceID );
        }

        #endregion Constructors 

        #region Fields (3) 

        /// <summary>
        /// Each of these fields is filled on first access to its property, then disposed and
        /// cleared in Dispose.
        /// </summary>
        private ScadaDatasourceEditorModel m_editorModel;
        private DatasourceUnitsTableModel m_dataSourceUnitsTableModel;
        private DataSourceTransformUserControlModel m_transformUserControlModel;

        #endregion Fields 

        #region Properties (12) 

        public ScadaConnectionState ScadaConnectionState
        {
            // Read through the adapter's Connection on every access; nothing is cached.
            get { return ScadaSource.Connection.ScadaConnectionState; }
        }

        protected IMessageHandler MessageHandler { get; private set; }

        protected int DataSourceID { get; private set; }

        public ScadaDatasourceEditorModel ScadaDatasourceEditorModel
        {
            get
            {
                if (m_editorModel == null)
                {
                    m_editorModel = NewSingleDatasourceEditorModel();
                }

                return m_editorModel;
            }
        }

        protected IScadaSourceAdapter ScadaSource { get; private set; }

        protected UndoActionCountDelegate UndoActionCountDelegate { get; private set; }

        protected int StartingActionCount { get; private set; }

        protected UndoManager UndoManager { get; private set; }

        /// <summary>
        /// Replaced, not updated, each time InitializeSelectedSignals runs; it stays unset until
        /// the first reload.
        /// </summary>
        protected SignalElementManager SelectedSignals { get; private set; }

        public DatasourceUnitsTableModel DatasourceUnitsTableModel
        {
            get
            {
                if (m_dataSourceUnitsTableModel == null)
                {
                    // The unit manager is built over the editor model's unit fields for this data
                    // source with the string "Unit"; building it therefore also creates the editor
                    // model if needed.
                    FieldCollection fields = ScadaDatasourceEditorModel.GetScadaUnitFields();
                    DatasourceUnitManager manager = new DatasourceUnitManager(DataSourceID, fields, CurrentNumericPresentationManager, "Unit");
                    m_dataSourceUnitsTableModel = new DatasourceUnitsTableModel(string.Empty, manager, CurrentNumericPresentationManager, UndoManager);
                }
                return m_dataSourceUnitsTableModel;
            }
        }

        public DataSourceTransformUserControlModel DataSourceTransformUserControlModel
        {
            get
            {
                if (m_transformUserControlModel == null)
                {
                    m_transformUserControlModel = new DataSourceTransformUserControlModel(DomainApplicationModel, DataSourceID);
                }
                return m_transformUserControlModel;
            }
        }

        public bool IsNew { get; private set; }

        #endregion Properties 

        #region Methods (7) 

        // Public Methods (6) 

        public override void Begin()
        {
            // Loading signals first means SelectedSignals is set before the base Begin and any
            // code a subclass runs after it.
            InitializeSelectedSignals();
            base.Begin();
        }

        public void Commit()
        {
            // Both child models commit before the editor model, and the adapter is updated only
            // after all three have written their values; selected signals are then reloaded from
            // the committed data. Reading either child property here creates it if it was never
            // used.
            DatasourceUnitsTableModel.Commit();
            DataSourceTransformUserControlModel.Commit();

            ScadaDatasourceEditorModel.Commit();
            UpdateDatasource( false );

            InitializeSelectedSignals();
        }

        public override void Cancel()
        {
            // Only the editor model is committed before the undo; the units table and transform
            // model are not. The adapter is then updated with resetConnection set to true.
            ScadaDatasourceEditorModel.Commit();
            UndoManager.Undo( UndoActionCountDelegate() - StartingActionCount );
            UpdateDatasource( true );

            base.Cancel();
        }

        public override void Dispose()
        {
            // Each child is disposed only if it was created, then cleared so its property would
            // build a new one.
            if( m_editorModel != null )
            {
                m_editorModel.Dispose();
            }
            m_editorModel = null;

            if( m_transformUserControlModel != null )
            {
                m_transformUserControlModel.Dispose();
            }
            m_transformUserControlModel = null;

            if( m_dataSourceUnitsTableModel != null )
            {
                m_dataSourceUnitsTableModel.Dispose();
            }
            m_dataSourceUnitsTableModel = null;

            base.Dispose();
        }

        public override void Ok()
        {
            // Ok runs the full Commit before the base Ok.
            Commit();
            base.Ok();
        }

        public void UpdateSelectedSignals()
        {
            InitializeSelectedSignals();
        }

        // Protected Methods (1) 

        protected String ValidateSignals()
        {
            // Reloads the selected signals so the check uses current project data.
            InitializeSelectedSignals();
            ICollection<ScadaSignal> signals = null;
            // Any exception while reading is swallowed and leaves signals null.
            try
            {
                //Suppress if the OPCServer can't read.
                signals = ScadaSource.ReadSignalsPresentInSource();
            }
            catch
            {
            }

            // A null or empty result yields null, so no error is reported when the source cannot
            // be read or lists nothing.
            if( signals == null )
            {
                return null;
            }

            if( signals.Count == 0 )
            {
                return null;
            }

            // Keys are signal names, each added once, so duplicate names in the source do not
            // throw.
            IDictionary<string, string> sourceSignalHash = new Dictionary<string, string>( signals.Count );
            foreach( ScadaSignal signal in signals )
            {
                if ( !sourceSignalHash.ContainsKey(signal.Name ) )
                {
                    sourceSignalHash.Add(signal.Name, signal.Name);
                }
            }

            // Stops at the first selected label missing from the source; for example source names
            // A and B with selected labels A and C returns the message at C. The message is the
            // same however many signals are missing.
            for( int i = 0; i < SelectedSignals.Count; i++ )
            {
                SignalElement element = SelectedSignals.Elements()[ i ] as SignalElement;
                if( !sourceSignalHash.ContainsKey( element.SignalLabel ) )
                {
                    return TextManager.Current[ "SignalValidation_InvalidSignalsDetected" ];
                }

            }

            return null;
        }


        #endregion Methods 

        #region Methods (8) 

        // Public Methods (6) 

        public virtual void CheckDatasourceSignals()
        {
            // Acts only when the source is open and no signals are selected, and only after the
            // user answers Yes.
            if (ScadaSource.IsOpen() && SelectedSignals.Count == 0)
            {
                if (MessageBoxLibrary.ShowQuestion(
                    ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["ScadaSignal_NoSignalsSelectedIncludeAll"], ApplicationDescription.Label) 
                    == DialogResult.Yes)
                {
                    AddRemoveSignalFormModelBase editorModel = NewAddRemoveSignalFormModel();
                    try
                    {
                        editorModel.Begin();
                        // Selects every source entry by index: a source of 3 gives 0, 1, 2, which
                        // Ok then applies. The model is disposed even if a step throws.
                        Int32[] items = new int[editorModel.Source.Count];
                        for (Int32 i = 0; i < editorModel.Source.Count; i++)
                        {
                            items[i] = i;
                        }
                        editorModel.AddRangeToDestination(items);
                        editorModel.Ok();
                    }
                    finally
                    {
                        editorModel.Dispose();
                    }
                }
            }
        }

        public bool GetHistorical()
        {
            // Reads through the editor model's field definition and unboxes to bool, so the stored
            // value must be a bool.
            return (bool)((IDomainFieldDefinition)ScadaDatasourceEditorModel.FieldDefinitionNamed("ScadaDataSource_SupportsHistoricalData")).GetValue(DataSourceID);
        }

        public bool GetRealTime()
        {
            return (bool)((IDomainFieldDefinition)ScadaDatasourceEditorModel.FieldDefinitionNamed("ScadaDataSource_SupportsRealtimeData")).GetValue(DataSourceID);
        }

        public abstract bool Validate(IMessageHandler messageHandler);

        public virtual void SetHistorical(bool supports)
        {
            // The field takes the given value while the adapter's real-time flag is cleared
            // whatever the argument, so SetHistorical(false) leaves both adapter flags false. The
            // editor model is committed last.
            IDomainFieldDefinition field = (IDomainFieldDefinition)ScadaDatasourceEditorModel.FieldDefinitionNamed("ScadaDataSource_SupportsHistoricalData");
            field.SetValue(DataSourceID, supports);
            ScadaSource.SupportsHistoricalData = supports;
            ScadaSource.SupportsRealTimeData = false;
            ScadaDatasourceEditorModel.Commit();
        }

        public virtual void SetRealTime(bool supports)
        {
            // Mirror of SetHistorical: the adapter's historical flag is cleared whatever the
            // argument, then the change is committed.
            IDomainFieldDefinition field = (IDomainFieldDefinition)ScadaDatasourceEditorModel.FieldDefinitionNamed("ScadaDataSource_SupportsRealtimeData");
            field.SetValue(DataSourceID, supports);
            ScadaSource.SupportsRealTimeData = supports;
            ScadaSource.SupportsHistoricalData = false;
            ScadaDatasourceEditorModel.Commit();
        }

        // Private Methods (2) 

        private void InitializeSelectedSignals()
        {
            SelectedSignals = SCADAFormsLibrary.LoadSelectedSignals(CurrentProject.DomainDataSet, DataSourceID);
        }

        private void FixDataSourceSettings( int dataSourceID )
        {
            // Reads both flags straight from the support element manager, not the editor model.
            // When both are true real time is cleared, so historical wins; otherwise nothing
            // changes.
            ISupportElementManager datasources = CurrentProject.DomainDataSet.SupportElementManager( (int)SupportElementType.ScadaDataSource );

            IField historicalField = datasources.SupportElementField( "ScadaDataSource_SupportsHistoricalData" );
            IEditField realTimeField = datasources.SupportElementField( "ScadaDataSource_SupportsRealtimeData" ) as IEditField;

            bool historical = (bool)historicalField.GetValue( dataSourceID );
            bool realTime = (bool)realTimeField.GetValue( dataSourceID );

            if( historical && realTime )
            {
                realTimeField.SetValue( dataSourceID, false );
            }

        }

        #endregion Methods 

        #region Abstract Methods

        /// <summary>
        /// Supplies the add/remove model that CheckDatasourceSignals uses to include every signal.
        /// </summary>
        public abstract AddRemoveSignalFormModelBase NewAddRemoveSignalFormModel();

        public abstract bool IsDatasourceValid();

        protected abstract ScadaDatasourceEditorModel NewSingleDatasourceEditorModel();

        #endregion
    }
}
