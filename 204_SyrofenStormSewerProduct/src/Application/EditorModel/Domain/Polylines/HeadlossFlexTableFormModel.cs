/*
 * Flex table form model for headloss, with the same shape as the conduit DOT model. The difference
 * is that both constructors pass true to the base for the flag that follows the selection
 * interaction. The second constructor also forwards a duration field name.
 * NewFlexTableManagerElement also reads the first entry of the current project's DOT flex table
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

    public class HeadlossFlexTableFormModel : FlexTableFormModel
    {
        public HeadlossFlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel, FlexTableDefinitionEventChannel flexTableDefinitionEventChannel, ISelectionSetInteraction aselectionSetInteraction, string ahelpId, ISelectionInteraction selectionInteraction, FlexTableManagerElement flexTableElement)
            : base(applicationmodel, tablemodel, flexTableDefinitionEventChannel, aselectionSetInteraction, ahelpId, selectionInteraction, true, flexTableElement)
        {
        }

        public HeadlossFlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel, FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
             ISelectionSetInteraction aselectionSetInteraction, string ahelpId, ISelectionInteraction selectionInteraction, string durationFieldName, FlexTableManagerElement flexTableElement)
            : base(applicationmodel, tablemodel, flexTableDefinitionEventChannel, aselectionSetInteraction, ahelpId, selectionInteraction, durationFieldName, true,
            flexTableElement)
        {
        }

        public FlexTableManagerElement NewFlexTableManagerElement()
        {

            // The direct cast throws InvalidCastException if the current project is not a
            // StormSewerProductProject.
            var project = (StormSewerProductProject)DomainApplicationModel.ProjectManager.CurrentProject;
            // This returns an existing element from the project's DOT flex table manager, not a
            // new one.
            return (FlexTableManagerElement)project.DOTFlexTableManager.ElementAt(0);
        }
    }
}
