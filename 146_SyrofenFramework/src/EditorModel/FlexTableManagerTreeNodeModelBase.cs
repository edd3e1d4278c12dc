/*
 * Adds two pipe-related flags to the flex table tree node base. The flags are fixed at
 * construction and read back unchanged. The node also exposes its table's domain element type,
 * read from the underlying FlexTableManagerElement on each call. That cast requires the node's
 * element to be a FlexTableManagerElement.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
    public class FlexTableManagerTreeNodeModelBase : FlexTableTreeNodeModelBase
    {
        private bool m_boolIsPipeNodeFlexTable;
        private bool m_boolIsNodeConnectedPipeFlexTable;

        public FlexTableManagerTreeNodeModelBase(int atype, object aidentifier, string label, FlexTableManager flexTableManager,
            IElementListManagerElement flexTableManagerFolder, ITreeNodeModel parentTreeNodeModel,
            bool isPipeNodeFlexTable, bool isNodeConnectedPipeFlexTable)
            : base(atype, aidentifier, label, flexTableManager, flexTableManagerFolder, parentTreeNodeModel)
        {
            m_boolIsPipeNodeFlexTable = isPipeNodeFlexTable;
            m_boolIsNodeConnectedPipeFlexTable = isNodeConnectedPipeFlexTable;
        }

        public bool IsPipeNodeFlexTable
        {
            get { return m_boolIsPipeNodeFlexTable; }
        }

        public bool IsNodeConnectedPipeFlexTable
        {
            get { return m_boolIsNodeConnectedPipeFlexTable; }
        }

        public int DomainElementTypeId
        {
            get { return ((FlexTableManagerElement)FlexTableManagerElement).GetTableType(); }
        }
    }
}
