/*
 * Narrows the FlexTable manager's tree to a read-only picker. Every constructor argument goes
 * unchanged to FlexTableManagerTreeEditorModel, and the four edit permissions it exposes are
 * overridden to refuse every request.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.User;

namespace Syrofen.Reporting.Presentation.Forms.EditorModel
{
    /// <summary>
    /// The project's, shared and predefined FlexTables to pick one from: the tables are shown as
    /// they are, and none is added, renamed, moved or removed here.
    /// </summary>
    public class FlexTablePickerTreeEditorModel : FlexTableManagerTreeEditorModel
    {
        public FlexTablePickerTreeEditorModel(IDomainApplicationModel domainApplicationModel, IProjectEventChannel projectEventChannel,
            FlexTableDefinitionEventChannel flexTableDefinitionEventChannel, IMessageHandler messageHandler, object tableEditorModelProvider,
            DomainElementAvailabilityContext domainElementAvailabilityContext)
            : base(domainApplicationModel, projectEventChannel, flexTableDefinitionEventChannel, messageHandler, tableEditorModelProvider, domainElementAvailabilityContext)
        {
        }

        /// <summary>
        /// Returns false whatever the parent, also when the parent is null.
        /// </summary>
        public override bool AllowNew(Syrofen.Framework.Adapting.ITreeNodeModel aparentNodeModelOrNull)
        {
            return false;
        }

        public override bool AllowLabelEdit(Syrofen.Framework.Adapting.ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override bool AllowRemove(Syrofen.Framework.Adapting.ITreeNodeModel anodeModel)
        {
            return false;
        }

        /// <summary>
        /// Returns false for every pair of source and target, so no table can be dropped anywhere
        /// in the tree.
        /// </summary>
        public override bool AllowDrop(Syrofen.Framework.Adapting.ITreeNodeModel asourceNodemodel, Syrofen.Framework.Adapting.ITreeNodeModel atargetNodeModel)
        {
            return false;
        }
    }
}
