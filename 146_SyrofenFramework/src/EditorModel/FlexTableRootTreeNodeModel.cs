/*
 * Root of a flex table tree, built over the manager with no element and no parent node. Its
 * children are the manager's base elements, and its expanded state is stored on the manager.
 * GetChildTreeNodeModels sends folders and tables to two virtual factory methods, so subclasses
 * decide the concrete node types. It never sorts; FlexTableRootPredefinedTreeNodeModelBase adds
 * ordering on top.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.EditorModel
{
    public class FlexTableRootTreeNodeModel : FlexTableParentTreeNodeModelBase
    {
        public FlexTableRootTreeNodeModel(int atype, object aidentifier, string label, FlexTableManager flexTableManager)
			: base(atype, aidentifier, label, flexTableManager, null, null)
		{
		}

		public override bool HasChildren
		{
			get
			{
                return ((FlexTableManager)FlexTableManager).BaseElements().Count > 0;
			}
		}

		public override bool Expanded
		{
			get
			{
                return ((FlexTableManager)FlexTableManager).GetRootNodeExpanded();
			}
			set
			{
                ((FlexTableManager)FlexTableManager).SetRootNodeExpanded(value);
			}
		}

        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            ElementListManagerElementCollection eelmec = ((FlexTableManager)FlexTableManager).BaseElements();
            ITreeNodeModel[] atreenodemodel = new ITreeNodeModel[eelmec.Count];
            for (int i = 0; i < eelmec.Count; i++)
            {
                IElementListManagerElement elmeb = eelmec[i];

                if (elmeb is FlexTableManagerFolder)
                {
                    atreenodemodel[i] = NewFlexTableFolderTreeNodeModel(elmeb);
                }
                else
                {
                    // Everything that isn't a folder goes to the table factory. Its cast throws
                    // InvalidCastException for any other element type.
                    atreenodemodel[i] = NewFlexTableElementTreeNodeModel(elmeb);
                }
            }
            return atreenodemodel;
        }

        protected virtual FlexTableFolderTreeNodeModel NewFlexTableFolderTreeNodeModel(IElementListManagerElement element)
        {
            // Type code 2 marks folder nodes and type code 3 marks table nodes, matching the codes
            // FlexTableFolderTreeNodeModel uses for its own children.
            return new FlexTableFolderTreeNodeModel(2, element.ID, (FlexTableManager)FlexTableManager, element, this);
        }

        protected virtual FlexTableElementTreeNodeModel NewFlexTableElementTreeNodeModel(IElementListManagerElement element)
        {
            FlexTableManagerElement flexTableElement = (FlexTableManagerElement)element;
            return new FlexTableElementTreeNodeModel(3, element.ID, (FlexTableManager)FlexTableManager, element, this, flexTableElement.IsPipeNodeFlexTable, flexTableElement.IsNodeConnectedPipeFlexTable);
        }

    }
}
