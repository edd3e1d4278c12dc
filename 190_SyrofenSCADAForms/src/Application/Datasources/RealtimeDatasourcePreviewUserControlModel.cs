/*
 * Supplies the model for a user control that previews real-time signal values of a SCADA data
 * source. It relies on the preview base class for the editor models, the undo manager and the
 * numeric presentation manager. It adds a lazily built real-time values table, which it disposes
 * with the control. SupportsRealtimeData reads a boolean field of the data source element being
 * edited.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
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
    public class RealtimeDatasourcePreviewUserControlModel : PreviewUserControlModelBase
    {
        #region constructors

        public RealtimeDatasourcePreviewUserControlModel(IApplicationModel applicationModel, ScadaDatasourceEditorModel datasourceEditorModel, ScadaSignalEditorModel signalEditorModel, ScadaTreeModel scadaTreeModel, UndoManager undoManager, NumericPresentationManager npm)
            : base("ScadaDataSource", applicationModel, datasourceEditorModel, signalEditorModel, scadaTreeModel, undoManager, npm)
        {
        }
        #endregion

        #region public methods

        /// <summary>
        /// Disposes the table only if it was ever built, then clears the field so repeated calls
        /// skip it.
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

        public bool SupportsRealtimeData()
        {
            // The field is looked up by name on the data source editor model. If no field of that
            // name exists as an IDomainFieldDefinition, the as-cast gives null and the next line
            // throws.
            IDomainFieldDefinition returnValue = DatasourceEditorModel.FieldDefinitionNamed("ScadaDataSource_SupportsRealtimeData") as IDomainFieldDefinition;
            // The value is read for the element the editor model is editing and unboxed, so it
            // must hold a bool; a null value throws.
            return (bool)returnValue.GetValue(DatasourceEditorModel.ElementId);
        }

        #endregion public methods

        #region public properties

        private DatasourceRealTimeValuesTableModel m_realtimeValuesTable;
        public DatasourceRealTimeValuesTableModel SignalRealTimeTableModel
        {
            get
            {
                // The first read builds the table; later reads return the cached one until
                // Dispose.
                if (m_realtimeValuesTable == null)
                {
                    m_realtimeValuesTable = NewSignalRealTimeValueTableModel();
                }

                return m_realtimeValuesTable;
            }
        }
        #endregion public properties

        #region protected methods

        private DatasourceRealTimeValuesTableModel NewSignalRealTimeValueTableModel()
        {
            // Rows come from the ScadaSignal support element manager of the current project's data
            // set.
            ISupportElementManager tableResultsManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal);
            // Passing GetScadaSource as a delegate lets the table fetch the source on each use
            // rather than holding one captured now.
            return new DatasourceRealTimeValuesTableModel(GetDatasourceID, new ScadaSourceDelegate(GetScadaSource), tableResultsManager, CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, UndoManager, CurrentProject);
        }
        #endregion protected methods
    }
}
