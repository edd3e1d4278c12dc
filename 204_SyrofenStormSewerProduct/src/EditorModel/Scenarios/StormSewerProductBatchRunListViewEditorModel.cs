/*
 * Adapts the general batch-run list editor to storm sewer projects. The constructor gives the base
 * a storm sewer batch-run manager built on the element manager's domain data set. The two
 * initialize overrides add a solver-type field and a column for it after the base fields and
 * columns.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Support.EditorModel.Scenarios;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewerProduct.EditorModel.Scenarios
{
    public class StormSewerProductBatchRunListViewEditorModel : BatchRunListViewEditorModel
    {
        #region Factory Methods
        public StormSewerProductBatchRunListViewEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject project, IScenarioEventChannel scenarioeventchannel, BatchRunType atypeBatchRun, int aintSelectedId)
            :
            base(new StormSewerScenarioBatchRunManager(amanager.DomainDataSet), anpm, achannel, aundomanager, project, scenarioeventchannel, atypeBatchRun, aintSelectedId)
        {
        }
        #endregion Factory Methods

        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();
            StormSewerProductBatchRunSolverTypeField batchRunSolverTypeField = new StormSewerProductBatchRunSolverTypeField(Manager.DomainDataSet);
            // The definition is registered under the field's own Name, and the column code below
            // finds it by a literal string.
            FieldDefinitions.Add(new DomainFieldDefinition(this, batchRunSolverTypeField, batchRunSolverTypeField.Name, string.Empty));
        }

        protected override void InitializeColumnDefinitions()
        {
            base.InitializeColumnDefinitions();
            // The column is found only if the solver-type field's Name equals this literal, so a
            // renamed field would leave the column without a definition; 20 is the column width.
            ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("StormSewerProductBatchRunSolverTypeField"), 20));
        }
    }
}
