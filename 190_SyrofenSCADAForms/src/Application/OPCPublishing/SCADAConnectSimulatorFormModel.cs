/*
 * Form model for editing the SCADAConnect simulator data source used for OPC publishing, together
 * with its table of data source units. It borrows the owner form's undo manager and action-count
 * delegate. The count read at construction is the baseline, and Cancel undoes only the actions
 * recorded since then, leaving the owner's earlier actions intact. Both models are created lazily,
 * share that undo manager, and are disposed here.
 */
namespace Syrofen.SCADA.Forms.Application.OPCPublishing
{
    using System;
    using System.Windows.Forms;
    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Support;
    using Syrofen.SCADA.Forms.Domain.Datasources;
    using Syrofen.SCADA.Forms.EditorModel.Datasources;
    using Syrofen.SCADA.Forms.EditorModel.OPCPublishing;
    using Syrofen.SCADA.Forms.Library;
    using Syrofen.SCADA.Forms.Support;
    using Syrofen.Support.Support;
    
    public class SCADAConnectSimulatorFormModel : Framework.Application.SyrofenFormModel
    {
        private SCADAConnectSimulatorEditorModel m_editorModel;
        private DatasourceUnitsTableModel m_dataSourceUnitsTableModel;

        public SCADAConnectSimulatorFormModel(Framework.Application.IApplicationModel applicationModel, object ownerWindow, UndoManager undoManager, UndoActionCountDelegate undoActionCountDelegate)
            : base("SCADAConnectSimulatorFormModel", applicationModel)
        {
            this.OwnerWindow = ownerWindow;
            this.UndoManager = undoManager;
            this.UndoActionCountDelegate = undoActionCountDelegate;
            // Baseline for Cancel. For example, if the owner's count is 3 here and 8 at cancel
            // time, five actions are undone.
            this.StartingActionCount = UndoActionCountDelegate();
        }

        public override void Begin()
        {
            base.Begin();
        }

        public override void Ok()
        {
            // The data source editor is committed before the units table, and base Ok runs last.
            this.OPCDataSourceEditorModel.Commit();
            this.DatasourceUnitsTableModel.Commit();
            base.Ok();
        }

        public override void Cancel()
        {
            // Pending unit-table edits are discarded and the editor's pending edit is committed
            // before the action count is read.
            this.DatasourceUnitsTableModel.CancelEdit();
            this.OPCDataSourceEditorModel.Commit();
            // Depends on the owner still counting through its UndoChanged handler, which it does
            // only between its own Begin and Cancel.
            int actionsToUndo = this.UndoActionCountDelegate() - this.StartingActionCount;
            UndoManager.Undo(actionsToUndo);
            base.Cancel();
        }

        public override void Dispose()
        {
            if (m_editorModel != null)
            {
                m_editorModel.Dispose();
            }
            m_editorModel = null;

            if (m_dataSourceUnitsTableModel != null)
            {
                m_dataSourceUnitsTableModel.Dispose();
            }
            m_dataSourceUnitsTableModel = null;

            base.Dispose();
        }

        public SCADAConnectSimulatorEditorModel OPCDataSourceEditorModel
        {
            get
            {
                if (m_editorModel == null)
                {
                    // Built on first access with the owner window captured at construction.
                    m_editorModel = NewOPCDataSourceEditorModel(OwnerWindow);
                }
                return m_editorModel;
            }
        }

        public DatasourceUnitsTableModel DatasourceUnitsTableModel
        {
            get
            {
                if (m_dataSourceUnitsTableModel == null)
                {
                    // The unit manager is built from the editor model's element id and unit
                    // fields, so reading this property also creates the editor model.
                    Syrofen.Support.Support.FieldCollection fields = this.OPCDataSourceEditorModel.GetScadaUnitFields();

                    DatasourceUnitManager manager = new DatasourceUnitManager(
                        this.OPCDataSourceEditorModel.ElementId,
                        fields, 
                        CurrentNumericPresentationManager,
                        "OPCPublishingUnit"
                        );

                    // Shares the borrowed UndoManager, so unit edits fall within the actions
                    // Cancel rolls back.
                    m_dataSourceUnitsTableModel = new DatasourceUnitsTableModel(String.Empty, manager, CurrentNumericPresentationManager, UndoManager);
                }

                return m_dataSourceUnitsTableModel;
            }
        }
        public override string HelpId
        {
            get 
            {
                return "80051";
            }
        }

        private SCADAConnectSimulatorEditorModel NewOPCDataSourceEditorModel(object ownerWindow)
        {
            ISupportElementManager manager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.SCADAConnectSimulator);
            // Edits the simulator that the project currently marks as its SCADAConnect simulator.
            int id = OPCPublishingLibrary.GetCurrentSCADAConnectSimulatorID(CurrentProject.DomainDataSet);
            return new SCADAConnectSimulatorEditorModel(id, manager, CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, UndoManager, CurrentProject, ownerWindow);
        }

        private IDomainProject CurrentProject
		{
            get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
        }

        private object OwnerWindow { get; set; }
        private UndoManager UndoManager { get; set; }
        private int ActionCount { get; set; }
        private UndoActionCountDelegate UndoActionCountDelegate { get; set; }
        private int StartingActionCount { get; set; }

        private void UndoManager_UndoChanged(object aobject, Syrofen.Framework.Support.UndoChangedEventArgs e)
        {
            if (((ScadaUndoChangedEventArgs)e).UndoRedoType == UndoRedoType.Doing)
            {
                ActionCount++;
            }
            else if (((ScadaUndoChangedEventArgs)e).UndoRedoType == UndoRedoType.Undoing)
            {
                ActionCount--;
            }
        }
    }
}
