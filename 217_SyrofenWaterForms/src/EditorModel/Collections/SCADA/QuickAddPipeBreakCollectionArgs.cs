/*
 * Carries the context for a quick-add pipe break table: the feature manager, the helper for
 * selecting from the drawing, and a private editor model whose element ID becomes
 * CalculationOptionsId. Commit writes the table back. It takes the collection field list manager
 * holding the edited rows and the project, builds an undoable change of the EpaNet engine's
 * PipeBreakCollection option on that options element, and runs it through the project's undo
 * manager.
 */
using Syrofen.Mapping.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections.SCADA
{
    public class QuickAddPipeBreakCollectionArgs : Syrofen.Framework.Adapting.CollectionEventArgs
    {
        public QuickAddPipeBreakCollectionArgs(Syrofen.Framework.Application.IApplicationModel applicationModel, IFeatureManager featureManager,
            DomainElementEditorModelBase editorModel, ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper)
            : base(applicationModel)
        {
            this.FeatureManager = featureManager;
            this.EditorModel = editorModel;
            this.SelectFromDrawingAssistanceFormHelper = selectFromDrawingAssistanceFormHelper;
        }

        public void Commit(ICollectionFieldListManager cflm, IDomainProject project)
        {
            // The target is the PipeBreakCollection option field of the EpaNet engine's
            // calculation options.
            ICalculationOptionsManager calculationOptionsManager = project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
            IField fireDemandCollectionField = calculationOptionsManager.CalculationOptionsField("PipeBreakCollection");
            // The action receives the options element ID, the target field, the edited field list
            // and the modeling element event channel. That channel is taken from the project's
            // application model, which must be an IDomainApplicationModel or the access throws.
            UndoableCalculationOptionsFieldModifiedAction undoableCalculationOptionsFieldModifiedAction =
                new UndoableCalculationOptionsFieldModifiedAction(5,
                                                                  "EpaNetEngine",
                                                                  CalculationOptionsId, fireDemandCollectionField as IEditField,
                                                                  cflm, (project.ProjectManager.ApplicationModel as IDomainApplicationModel).ModelingElementEventChannel,
                                                                  project);
            // DoAction hands the action to the project's undo manager, which carries it out.
            undoableCalculationOptionsFieldModifiedAction.DoAction(project.UndoManager);
        }

        public IFeatureManager FeatureManager { get; private set; }
        /// <summary>
        /// Evaluated on each access, so it reflects the editor model's current element and throws
        /// if that model is null.
        /// </summary>
        public int CalculationOptionsId { get { return this.EditorModel.ElementId; } }
        public ISelectFromDrawingAssistanceFormHelper SelectFromDrawingAssistanceFormHelper { get; private set; }

        private DomainElementEditorModelBase EditorModel { get; set; }

    }
}
