/*
 * Folder tree node used under the predefined root. It behaves exactly like
 * FlexTableFolderTreeNodeModel and exists as a distinct type.
 */
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
    public class FlexTableFolderPredefinedTreeNodeModel : FlexTableFolderTreeNodeModel
    {
        public FlexTableFolderPredefinedTreeNodeModel(int atype, object aidentifier, FlexTableManager flexTableManager,
            IElementListManagerElement flexTableManagerFolder, ITreeNodeModel parentTreeNodeModel)
            : base(atype, aidentifier, flexTableManager, flexTableManagerFolder, parentTreeNodeModel)
        {
        }
    }
}
