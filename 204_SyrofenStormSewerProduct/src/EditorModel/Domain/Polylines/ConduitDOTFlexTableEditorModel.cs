/*
 * A conduit flex table that hands its selectability checks to the wrapped table editor model. It
 * reports its unfiltered row count from that model's adjusted element IDs and takes all other
 * behaviour from FlexTableEditorModel.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.EditorModel.Domain.Polylines
{
    public class ConduitDOTFlexTableEditorModel : FlexTableEditorModel
    {
        public ConduitDOTFlexTableEditorModel(ITableEditorModel tableEditorModel, FlexTableManagerElement flexTable, ScenarioEventChannel scenarioEventChannel,
                                              FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
                                              IModelingElementManager manager, string formTitle, NumericPresentationManager numericPresentationManager, UndoManager undoManager, DomainElementEventChannel domainEventChannel, IDomainProject project)
            : base(tableEditorModel, flexTable, scenarioEventChannel, flexTableDefinitionEventChannel, manager, formTitle, numericPresentationManager, undoManager, domainEventChannel, project)
        {
        }

        public override void ApplySortFilter()
        {
            base.ApplySortFilter();
        }

        public override bool IsSelectable(IFieldDefinition fd)
        {
            // Throws InvalidCastException if the wrapped model is not an
            // ISelectableTableEditorModel.
            return ((ISelectableTableEditorModel)TableEditorModel).IsSelectable(fd);
        }

        public override int UnfilteredCount
        {
            get
            {
                // Counts the wrapped ConduitDOTTableEditorModel's adjusted IDs rather than this
                // table's own rows; a null collection counts as 0.
                HmIDCollection elementIDs = ((ConduitDOTTableEditorModel)TableEditorModel).AdjustedElementIDs;
                return elementIDs == null ? 0 : elementIDs.Count;
            }
        }
    }
}
