using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Water.Forms.EditorModel.Alternatives;
using DomainElementEventChannel = Syrofen.Framework.Support.DomainElementEventChannel;

namespace Syrofen.Water.Forms.Application.Alternatives
{
    /// <summary>
    /// Form model of the fire flow constraints editor (FireFlowConstraintsEditorForm): the fire flow
    /// alternative's system record (its global constraints and selection sets) and the record table
    /// of its fire flow nodes (junctions and hydrants), whose local constraints it holds.
    /// </summary>
    public class FireFlowConstraintsEditorFormModel : WaterAlternativeRecordTableFormModelBase
    {
        public FireFlowConstraintsEditorFormModel(IApplicationModel amodel, IAlternative aalternative)
            : base("FireFlowConstraintsEditor", amodel, aalternative, null, null, null, null)
        {
        }

        // The form's one table, of the element type the fire flow fields are given to.
        public override int ElementTypeIDForIndex(int index)
        {
            return (int)DomainElementType.IdahoFireFlowNodeManager;
        }

        public override bool SupportsElementType(DomainElementType elementType)
        {
            return elementType == DomainElementType.IdahoFireFlowNodeManager;
        }

        public override bool SupportsUnitDemands
        {
            get { return false; }
        }

        protected override ITableEditorModel NewAlternativeTableEditorModel(IDomainElementManager domainElementManager, IDomainElementType domainElementType, IAlternative alternative)
        {
            return NewAlternativeTableEditorModelBasic(domainElementManager, alternative, domainElementType);
        }

        protected override ITableEditorModel NewAlternativeTableEditorModelBasic(IDomainElementManager domainElementManager, IAlternative alternative, IDomainElementType domainElementType)
        {
            IDomainProject project = CurrentProject;
            FireFlowNodeAlternativeTableEditorModel tableModel = new FireFlowNodeAlternativeTableEditorModel(domainElementType.Id, domainElementManager,
                project.NumericPresentationManager, (DomainElementEventChannel)DomainElementEventChannel, project.UndoManager, project, ApplicationModel);
            return NewWrapperedAlternativeTableEditorModel(tableModel, domainElementManager, alternative, domainElementType);
        }

        protected override IEditorModel NewSystemRecordEditorModel(IAlternative aalternative)
        {
            IDomainProject project = CurrentProject;
            return new FireFlowSystemAlternativeEditorModel(aalternative.Manager, project.NumericPresentationManager, (DomainElementEventChannel)DomainElementEventChannel,
                project.UndoManager, aalternative, ApplicationModel, GetPosition(aalternative));
        }
    }
}
