/*
 * Collection arguments for the power outage quick-add editor. They carry the owner-form delegate,
 * the feature manager, the editor model and a drawing-selection helper. Commit writes a collection
 * field list into the editor element's "PowerOutageCollection" calculation option as an undoable
 * action.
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
    public class QuickAddPowerOutageCollectionArgs: CollectionEventArgs
    {
        public QuickAddPowerOutageCollectionArgs(IApplicationModel applicationModel, GetOwnerFormDelegate ownerFormDelegate, IFeatureManager featureManager, DomainElementEditorModelBase editorModel, ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper)
            : base(applicationModel)
        {
            OwnerFormDelegate = ownerFormDelegate;
            FeatureManager = featureManager;
            EditorModel = editorModel;
            SelectFromDrawingAssistanceFormHelper = selectFromDrawingAssistanceFormHelper;
        }

        public IFeatureManager FeatureManager
        {
            get;
            private set;
        }

        /// <summary>
        /// Writes the whole collection into the "PowerOutageCollection" calculation options field of
        /// the editor's element. The change goes through the project's undo manager, so it can be
        /// undone.
        /// </summary>
        public void Commit(ICollectionFieldListManager cflm, IDomainProject project)
        {
            // The field comes from the EpaNetEngine calculation options; the as cast passes null
            // if it is not an IEditField.
            ICalculationOptionsManager cfg = project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
            IField attribute = cfg.CalculationOptionsField("PowerOutageCollection");

            UndoableCalculationOptionsFieldModifiedAction action;
            // The action targets the editor element's id as the calculation options id and carries
            // the list manager with the values to write.
            action = new UndoableCalculationOptionsFieldModifiedAction(5,
                "EpaNetEngine",
                CalculationOptionsId,
                attribute as IEditField,
                cflm,
                (project.ProjectManager.ApplicationModel as IDomainApplicationModel).ModelingElementEventChannel,
                project);


            action.DoAction(project.UndoManager);
        }

        /// <summary>
        /// Read through the private editor model on every access, so it follows that model's
        /// current ElementId.
        /// </summary>
        public int CalculationOptionsId
        {
            get
            {
                return EditorModel.ElementId;
            }
        }

        public ISelectFromDrawingAssistanceFormHelper SelectFromDrawingAssistanceFormHelper
        {
            get;
            private set;
        }


        public Form OwnerForm
        {
            get
            {
                // The delegate is called on every read, so callers get whatever form it returns at
                // that moment; a null delegate throws here.
                return OwnerFormDelegate();
            }
        }

        public GetOwnerFormDelegate OwnerFormDelegate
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
