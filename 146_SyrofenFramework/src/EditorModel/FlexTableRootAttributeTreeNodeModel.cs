/*
 * Root node of the attribute table tree. It overrides the two factory methods so that top-level
 * folders and tables become attribute variants, with type 2 for folders and 3 for tables. Ordering
 * comes from the base class, and deeper children are built by the folder node itself.
 */
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
    public class FlexTableRootAttributeTreeNodeModel : FlexTableRootPredefinedTreeNodeModelBase
    {
        public FlexTableRootAttributeTreeNodeModel(int atype, object aidentifier, string label,
                FlexTableManager flexTableManager)
			: base(atype, aidentifier, label, flexTableManager)
		{
		}

        protected override FlexTableFolderTreeNodeModel NewFlexTableFolderTreeNodeModel(IElementListManagerElement element)
        {
            return new FlexTableFolderAttributeTreeNodeModel(2, element.ID, (FlexTableManager)FlexTableManager, element, this);
        }

        protected override FlexTableElementTreeNodeModel NewFlexTableElementTreeNodeModel(IElementListManagerElement element)
        {
            // The cast requires a table element. The caller in FlexTableRootTreeNodeModel sends
            // folders to the other factory.
            FlexTableManagerElement flexTableElement = (FlexTableManagerElement)element;
            return new FlexTableElementAttributeTreeNodeModel(
                3, element.ID, (FlexTableManager)FlexTableManager, element, this,
                flexTableElement.IsPipeNodeFlexTable, flexTableElement.IsNodeConnectedPipeFlexTable);
        }
    }
}
