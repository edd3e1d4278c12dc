/*
 * Element tree node used under the predefined root. It adds no behaviour to
 * FlexTableElementTreeNodeModel; the separate type marks which root tree created the node.
 */
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
    public class FlexTableElementPredefinedTreeNodeModel : FlexTableElementTreeNodeModel
    {
        public FlexTableElementPredefinedTreeNodeModel(int atype, object aidentifier, FlexTableManager flexTableManager,
            IElementListManagerElement flexTableManagerElement, ITreeNodeModel parentTreeNodeModel, bool isPipeNodeFlexTable, bool isNodeConnectedPipeFlexTable)
            : base(atype, aidentifier, flexTableManager, flexTableManagerElement, parentTreeNodeModel, isPipeNodeFlexTable, isNodeConnectedPipeFlexTable)
        {
        }
    }
}
