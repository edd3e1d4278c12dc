/*
 * Collection arguments for the shutdown quick-add editor, holding the feature manager, the editor
 * model and a drawing-selection helper. Commit writes a collection field list into the editor
 * element's "ShutdownCollection" EpaNetEngine calculation option. It does this through an undoable
 * action run by the project's undo manager, so the change can be undone.
 */
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections.SCADA
{
    public class QuickAddShutdownCollectionArgs: CollectionEventArgs
    {
        public QuickAddShutdownCollectionArgs(IApplicationModel applicationModel, IFeatureManager featureManager, DomainElementEditorModelBase editorModel, ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper)
            : base(applicationModel)
        {
            FeatureManager = featureManager;
            EditorModel = editorModel;
            SelectFromDrawingAssistanceFormHelper = selectFromDrawingAssistanceFormHelper;
        }

        public IFeatureManager FeatureManager
        {
            get;
            private set;
        }

        public void Commit(ICollectionFieldListManager cflm, IDomainProject project)
        {
            ICalculationOptionsManager cfg = project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
            // The as cast below passes null to the action if this field is not an IEditField.
            IField attribute = cfg.CalculationOptionsField("ShutdownCollection");

            UndoableCalculationOptionsFieldModifiedAction action;
            action = new UndoableCalculationOptionsFieldModifiedAction(5,
                "EpaNetEngine",
                CalculationOptionsId,
                attribute as IEditField,
                cflm,
                (project.ProjectManager.ApplicationModel as IDomainApplicationModel).ModelingElementEventChannel,
                project);


            // Running the action through the undo manager records it, so the shutdown collection
            // change can be undone.
            action.DoAction(project.UndoManager);
        }

        public int CalculationOptionsId
        {
            get
            {
                // The editor element's id serves as the calculation options id, read anew on each
                // access.
                return EditorModel.ElementId;
            }
        }

        public ISelectFromDrawingAssistanceFormHelper SelectFromDrawingAssistanceFormHelper
        {
            get;
            private set;
        }

        private DomainElementEditorModelBase EditorModel
        {
            get;
            set;
        }
    }
}
