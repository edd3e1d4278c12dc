/*
 * Supplies the model for a user control that previews historical values of a SCADA data source.
 * Most wiring comes from the preview base class, which receives the data source and signal editor
 * models, the tree model, the undo manager and the numeric presentation manager. This class adds
 * only a lazily built table model of historical time values and disposes it with the control.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Calculations.Scada.ScadaReader;
using Syrofen.SCADA.Forms.EditorModel;
using Syrofen.SCADA.Forms.EditorModel.Datasources;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.SCADA.Forms.EditorModel.Signals;

namespace Syrofen.SCADA.Forms.Application.Datasources
{
    public class HistoricalDatasourcePreviewUserControlModel : PreviewUserControlModelBase
    {
        #region constructors

        public HistoricalDatasourcePreviewUserControlModel(IApplicationModel applicationModel, ScadaDatasourceEditorModel datasourceEditorModel, ScadaSignalEditorModel signalEditorModel, ScadaTreeModel scadaTreeModel, UndoManager undoManager, NumericPresentationManager npm)
            : base("ScadaDataSource", applicationModel, datasourceEditorModel, signalEditorModel, scadaTreeModel, undoManager, npm)
        {
        }
        #endregion

        #region public methods

        /// <summary>
        /// Only a table that was actually built is disposed; the field is then cleared so a
        /// repeated Dispose skips it.
        /// </summary>
        public override void Dispose()
        {
            if (m_realtimeValuesTable != null)
            {
                m_realtimeValuesTable.Dispose();
            }
            m_realtimeValuesTable = null;

            base.Dispose();
        }

        #endregion public methods

        #region public properties

        private DatasourceHistoricalTimeValuesTableModel m_realtimeValuesTable;
        public DatasourceHistoricalTimeValuesTableModel DatasourceHistoricalTableModel
        {
            get
            {
                // The table is built on first read and reused until Dispose.
                if (m_realtimeValuesTable == null)
                {
                    m_realtimeValuesTable = NewSignalRealTimeValueTableModel();
                }

                return m_realtimeValuesTable;
            }
        }
        #endregion public properties

        #region protected methods

        private DatasourceHistoricalTimeValuesTableModel NewSignalRealTimeValueTableModel()
        {
            // The table works against the ScadaSignal support elements of the current project's
            // data set.
            ISupportElementManager tableResultsManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal);
            // GetScadaSource is wrapped in a delegate rather than called here, so the table
            // obtains the source when it needs it instead of keeping a value fixed at
            // construction.
            return new DatasourceHistoricalTimeValuesTableModel(GetDatasourceID, new ScadaSourceDelegate(GetScadaSource), tableResultsManager, CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, UndoManager, CurrentProject);
        }
        #endregion protected methods
    }
}
