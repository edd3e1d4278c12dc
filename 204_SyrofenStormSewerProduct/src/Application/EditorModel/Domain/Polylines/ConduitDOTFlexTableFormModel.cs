/*
 * Flex table form model for the conduit DOT report. Both constructors forward their arguments to
 * the base form model and pass false for the flag that follows the selection interaction; the
 * headloss model passes true there. The second constructor also forwards a duration field name.
 * NewFlexTableManagerElement returns the first entry of the current project's DOT flex table
 * manager.
 */
namespace Syrofen.StormSewerProduct.Application.EditorModel.Domain.Polylines
{
    using Framework.Adapting;
    using Framework.Application;
    using Framework.Manager;
    using Framework.Windows.Forms.Application;
    // Both 146 and 150 declare a FlexTableFormModel; this model passes the flex table manager element that only 150's takes.
    using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;

    public class ConduitDOTFlexTableFormModel : FlexTableFormModel
    {
        public ConduitDOTFlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel, FlexTableDefinitionEventChannel flexTableDefinitionEventChannel, ISelectionSetInteraction aselectionSetInteraction, string ahelpId, ISelectionInteraction selectionInteraction, FlexTableManagerElement flexTableElement)
            : base(applicationmodel, tablemodel, flexTableDefinitionEventChannel, aselectionSetInteraction, ahelpId, selectionInteraction, false, flexTableElement)
        {
        }

        public ConduitDOTFlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel, FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
             ISelectionSetInteraction aselectionSetInteraction, string ahelpId, ISelectionInteraction selectionInteraction, string durationFieldName, FlexTableManagerElement flexTableElement)
            : base(applicationmodel, tablemodel, flexTableDefinitionEventChannel, aselectionSetInteraction, ahelpId, selectionInteraction, durationFieldName, false,
            flexTableElement)
        {
        }

        public FlexTableManagerElement NewFlexTableManagerElement()
        {

            // The direct cast throws InvalidCastException if the current project is not a
            // StormSewerProductProject.
            var project = (StormSewerProductProject)DomainApplicationModel.ProjectManager.CurrentProject;
            // This looks up an element that already exists rather than building one, so every call
            // returns whatever is first in the manager at that moment.
            return (FlexTableManagerElement)project.DOTFlexTableManager.ElementAt(0);
        }
    }
}
