/*
 * Root node of the predefined report tree. It overrides the two factory methods of
 * FlexTableRootTreeNodeModel so that top-level folders become
 * FlexTableFolderPredefinedTreeNodeModel (type 2) and tables become
 * FlexTableElementPredefinedTreeNodeModel (type 3). The base class then sorts these children by
 * the manager's order index.
 */
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Tree node model used to represent the one and only root node 
    /// of a configurable report's element tree view.
    /// </summary>
    public class FlexTableRootPredefinedTreeNodeModel : FlexTableRootPredefinedTreeNodeModelBase
    {
        public FlexTableRootPredefinedTreeNodeModel(int atype, object aidentifier, string label, 
            FlexTableManager flexTableManager) : base(atype, aidentifier, label, flexTableManager)
        {
        }

        #region Methods

        protected override FlexTableFolderTreeNodeModel NewFlexTableFolderTreeNodeModel(IElementListManagerElement element)
        {
            return new FlexTableFolderPredefinedTreeNodeModel(
                2, element.ID, (FlexTableManager)FlexTableManager, element, this);
        }

        protected override FlexTableElementTreeNodeModel NewFlexTableElementTreeNodeModel(IElementListManagerElement element)
        {
            // The cast requires a table element. The pipe flags are copied from it so the node
            // reports the same values as the table.
            FlexTableManagerElement flexTableElement = (FlexTableManagerElement)element;
            return new FlexTableElementPredefinedTreeNodeModel(
                3, element.ID, (FlexTableManager)FlexTableManager, element, this,
                                flexTableElement.IsPipeNodeFlexTable, flexTableElement.IsNodeConnectedPipeFlexTable);
        }
        #endregion
    }
}
