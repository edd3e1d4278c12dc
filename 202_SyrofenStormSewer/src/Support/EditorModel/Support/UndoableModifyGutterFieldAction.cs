/*
 * Implements an editor action that modifies a gutter field. After the base action succeeds, and
 * unless the action is undoing, it refreshes the gutter descriptions for two element types through
 * the storm sewer action factory.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.EditorModel.Support
{
    public class UndoableModifyGutterFieldAction : UndoableDomainElementModifyAction
    {
        public UndoableModifyGutterFieldAction(IDomainElementEditorModel aeditormodel, int aeditid, IModelingElementManager manager, DomainElementEventChannel channel, IDomainProject project)
            : base(aeditormodel, aeditid, manager, channel, project)
        {
        }

        protected override void DoSucceeded()
        {
            base.DoSucceeded();

            // The state is set by the base action. The refresh is skipped only while undoing.
            if (m_undoActionState != UndoableActionState.UndoingAction)
            {
                // The two refreshes are separate update actions, one per element type, and they
                // run one after the other.
                Project.ProjectManager.ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetUpdateGutterDescriptionsAction((int)DomainElementType.CatchBasinDWG).Execute();
                Project.ProjectManager.ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetUpdateGutterDescriptionsAction((int)DomainElementType.CatchBasinElementManager).Execute();
            }
        }
    }
}
