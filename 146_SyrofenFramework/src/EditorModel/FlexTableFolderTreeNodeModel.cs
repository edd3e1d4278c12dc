/*
 * Tree node for a folder of configurable tables. Its label, expanded state and child count are
 * read from and written to the folder element directly, unlike the label cached in the base class.
 * GetChildTreeNodeModels builds a fresh node per child on each call. Folders become
 * FlexTableFolderTreeNodeModel (type 2) and tables become FlexTableElementTreeNodeModel (type 3),
 * which carries the table's pipe flags. Nested nodes are always these plain types, whichever root
 * created the parent folder.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    public class FlexTableFolderTreeNodeModel : FlexTableParentTreeNodeModelBase, IEditLabeled
    {
        #region Constructors

        public FlexTableFolderTreeNodeModel(int atype, object aidentifier, FlexTableManager flexTableManager,
            IElementListManagerElement flexTableManagerFolder, ITreeNodeModel parentTreeNodeModel)
            : base(atype, aidentifier, flexTableManagerFolder.Label, flexTableManager, flexTableManagerFolder, parentTreeNodeModel)
        {
        }

        #endregion

        #region Public Properties

        public string Label
        {
            get
            {
                // Reads the element's label on each call, so a rename made elsewhere shows up
                // without rebuilding the node.
                return FlexTableManagerElement.Label;
            }
            set
            {
                FlexTableManagerElement.Label = value;
            }
        }

        public override bool HasChildren
        {
            get
            {
                return FlexTableManagerFolder.Children().Count > 0;
            }
        }

        public override bool Expanded
        {
            get
            {
                return FlexTableManagerFolder.Expanded;
            }
            set
            {
                FlexTableManagerFolder.Expanded = value;
            }
        }

        #endregion

        #region Methods

        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            ElementListManagerElementCollection eelmec = FlexTableManagerFolder.Children();
            ITreeNodeModel[] atreenodemodel = new ITreeNodeModel[eelmec.Count];

            // Children keep their folder order. Slot i of the result always corresponds to child
            // i.
            for (int i = 0; i < eelmec.Count; i++)
            {
                ElementListManagerElementBase elmeb = (ElementListManagerElementBase)eelmec[i];

                if (elmeb is FlexTableManagerElement)
                {
                    FlexTableManagerElement ftme = (FlexTableManagerElement)eelmec[i];
                    // The table's own pipe flags are copied into the node. Folders pass false for
                    // both flags in the branch below.
                    atreenodemodel[i] = NewTreeNodeModel(eelmec[i], ftme.IsPipeNodeFlexTable, ftme.IsNodeConnectedPipeFlexTable);
                }
                else if (elmeb is FlexTableManagerFolder)
                {
                    atreenodemodel[i] = NewTreeNodeModel(eelmec[i], false, false);
                }
                else
                {
                    // Any child that is neither a table nor a folder stops the whole build with an
                    // exception.
                    throw new InvalidOperationException(); 
                }

            }

            return atreenodemodel;
        }

        #endregion

        #region Private Methods

        private ITreeNodeModel NewTreeNodeModel(IElementListManagerElement element, bool isPipeNodeFlexTable, bool isNodeConnectedPipeFlexTable)
        {
            if (element is FlexTableManagerFolder)
                return new FlexTableFolderTreeNodeModel(2, element.ID, (FlexTableManager)FlexTableManager, element, this);
            else if (element is FlexTableManagerElement)
                return new FlexTableElementTreeNodeModel(3, element.ID, (FlexTableManager)FlexTableManager, element, this, isPipeNodeFlexTable, isNodeConnectedPipeFlexTable);
            else
                throw new IndexOutOfRangeException();
        }
        #endregion
        #region Private Properties

        private FlexTableManagerFolder FlexTableManagerFolder
        {
            get
            {
                // The cast throws InvalidCastException if this node was built over an element that
                // isn't a FlexTableManagerFolder.
                return (FlexTableManagerFolder)FlexTableManagerElement;
            }
        }

        #endregion
    }
}
