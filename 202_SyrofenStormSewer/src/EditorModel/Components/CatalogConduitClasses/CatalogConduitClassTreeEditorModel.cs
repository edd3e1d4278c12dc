/*
 * Shows the conduit catalog classes as a tree by wrapping the class list view editor model, which
 * holds the rows, the dirty state, the commit and the library work. Root nodes are rebuilt from
 * the list's rows on each GetRootTreeNodeModels call, one node per element id. The node models
 * themselves add sizes, remove nodes and change labels. An added class or size is committed at
 * once and becomes the selection. The synchronize, connect and export calls reach the list editor
 * model by the node's element id and then call Refresh, which resets the tree but keeps the
 * selected node.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses
{
    /// <summary>
    /// The tree of conduit catalog classes, each class a root node with its sizes below it (used by
    /// the catalog conduit class tree control and its model, and the class and size tree nodes).
    /// Classes are the rows of the class list view editor model; library
    /// synchronization of a class goes through that editor model by the class's element id.
    /// </summary>
    public class CatalogConduitClassTreeEditorModel : TreeEditorModelBaseEx, ISynchronizableTreeEditorModel
    {
        /// <summary>
        /// The project is passed to each class node, and ExportToLibrary reads the exported class's
        /// support element through it.
        /// </summary>
        private readonly IDomainProject m_project;
        /// <summary>
        /// The tree keeps no list of its own; its dirty state, commit, batch flag and
        /// synchronization state all come from this model.
        /// </summary>
        private readonly CatalogConduitClassListViewEditorModel m_editorModel;

        public CatalogConduitClassTreeEditorModel(IDomainProject project, CatalogConduitClassListViewEditorModel catalogConduitClassEditorModel, IMessageHandler messageHandler)
            : base(messageHandler)
        {
            m_project = project;
            m_editorModel = catalogConduitClassEditorModel;
        }

        #region Properties

        public CatalogConduitClassListViewEditorModel CatalogConduitClassEditorModel
        {
            get { return m_editorModel; }
        }

        /// <summary>
        /// Set while a batch of library references is imported, so each import does not move the
        /// list's selection; it is handed on to the class editor model's batch import flag.
        /// </summary>
        public bool IsBatchSynchronization
        {
            get { return m_editorModel.IsBatchImport; }
            set { m_editorModel.IsBatchImport = value; }
        }

        public override string Label
        {
            get { return TextManager.Current["CatalogConduitClassTreeEditorModel"]; }
        }

        public override bool IsDirty
        {
            get { return m_editorModel.IsDirty; }
        }

        public override bool SupportsCheckBoxes
        {
            get { return false; }
        }

        public override bool SupportsDragDrop
        {
            get { return false; }
        }

        protected override bool AllowNewRoot
        {
            get { return true; }
        }

        #endregion

        #region ITreeEditorModel

        public override int Commit()
        {
            return m_editorModel.Commit();
        }

        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            // No add command item is offered for any node, whether a root or a child.
            return null;
        }

        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            // One root node per catalog class, in the list view's order.
            List<ITreeNodeModel> roots = new List<ITreeNodeModel>(m_editorModel.Count);
            // ElementIdAt turns each row position into the element id that a class node is keyed
            // by.
            for (int i = 0; i < m_editorModel.Count; i++)
            {
                roots.Add(NewClassNode(m_editorModel.ElementIdAt(i)));
            }
            return roots.ToArray();
        }

        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
        }

        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
        {
            // A null parent stands for the root level, which AllowNewRoot permits, so the new
            // element is a new class.
            if (aparentNodeModel == null)
            {
                // A new class is a new row of the class list.
                int position = m_editorModel.AddNew();
                // AddNew returns a row position, so the row's element id is read before the row is
                // committed and the node is built from that id.
                int id = m_editorModel.ElementIdAt(position);
                m_editorModel.Commit();
                ITreeNodeModel node = NewClassNode(id);
                SelectedNodeModel = node;
                return node;
            }

            // Any other parent is a class tree node, and its Add makes the child. A null result
            // means nothing was added, so the selection stays and null is returned.
            ITreeNodeModel size = ((CatalogConduitClassTreeNodeModelBase)aparentNodeModel).Add();
            if (size != null)
            {
                ((CatalogConduitClassTreeNodeModelBase)size).Commit();
                SelectedNodeModel = size;
            }
            return size;
        }

        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
        {
        }

        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            // The node model does the removal, and its result tells the base whether anything was
            // removed.
            return ((CatalogConduitClassTreeNodeModelBase)anodeModel).Remove();
        }

        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
        }

        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
        {
            ((CatalogConduitClassTreeNodeModelBase)anodeModel).Label = alabel;
            // Labels are set without checks, because ValidateLabel accepts every string.
            return true;
        }

        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
        {
            return true;
        }

        #endregion

        #region ISynchronizableTreeEditorModel

        public IListViewEditorModel SynchronizationDetails
        {
            get { return m_editorModel.SynchronizationDetails; }
        }

        public bool IsSynchronizing
        {
            get { return m_editorModel.IsSynchronizing; }
        }

        public HmiProductBeta Product
        {
            get { return m_editorModel.Product; }
        }

        public bool IsSynchronizable(ISynchronizableTreeNodeModel node)
        {
            // A null node counts as not synchronizable, so the guarded synchronize and connect
            // methods below do nothing for it.
            return node != null && node.IsSynchronizable;
        }

        public bool IsSupportElementConnected(ISynchronizableTreeNodeModel node)
        {
            return node != null && m_editorModel.IsSupportElementConnected(node.ElementID);
        }

        public void SynchronizeFromLibrary(ISynchronizableTreeNodeModel node)
        {
            if (IsSynchronizable(node))
            {
                // The list editor model does the library work by element id, and Refresh then
                // rebuilds the tree from its rows.
                m_editorModel.SynchronizeFromLibrary(node.ElementID);
                Refresh();
            }
        }

        public void SynchronizeToLibrary(ISynchronizableTreeNodeModel node)
        {
            if (IsSynchronizable(node))
            {
                m_editorModel.SynchronizeToLibrary(node.ElementID);
                Refresh();
            }
        }

        public void ImportFromLibrary(IEngineeringReference aengineeringreference)
        {
            m_editorModel.ImportFromLibrary(aengineeringreference);
            // A batch import refreshes the tree once, at its end (the control model's caller).
            if (!IsBatchSynchronization)
            {
                Refresh();
            }
        }

        public Guid[] ExportToLibrary(ISynchronizableTreeNodeModel node, IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringLibraryReferenceName)
        {
            if (!IsSynchronizable(node))
            {
                // When nothing is exported, two empty guids still keep the array's shape: the
                // library guid first, then the reference guid.
                return new Guid[] { Guid.Empty, Guid.Empty };
            }

            // As in ConnectToLibrary, the list is moved to the node's class before the library
            // call is made with the same element id.
            m_editorModel.SetPositionById(node.ElementID);
            m_editorModel.ExportToLibrary(node.ElementID, aengineeringlibrary, folder, astringLibraryReferenceName);
            // After the export, the class's support element is read from the catalog conduit
            // manager to get the library and reference guids returned below.
            ISupportElement supportElement = (ISupportElement)m_project.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager).Element(node.ElementID);
            Refresh();
            return new Guid[] { supportElement.EngineeringLibraryGuid, supportElement.EngineeringReferenceGuid };
        }

        public void ConnectToLibrary(ISynchronizableTreeNodeModel node, IEngineeringReference aengineeringreference)
        {
            if (IsSynchronizable(node))
            {
                m_editorModel.SetPositionById(node.ElementID);
                m_editorModel.ConnectToLibrary(node.ElementID, aengineeringreference);
                Refresh();
            }
        }

        public void Refresh()
        {
            ITreeNodeModel selection = SelectedNodeModel;
            // An empty node array with Reset reports a change to the whole tree rather than to
            // single nodes. The selection is saved before the reset and put back after it.
            OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
            SelectedNodeModel = selection;
        }

        #endregion

        private ITreeNodeModel NewClassNode(int elementId)
        {
            // Each class node gets the class node type, the project, its element id, a null fourth
            // argument, this tree and the list editor model.
            return new CatalogConduitClassRootNodeModel(CatalogConduitClassNodeType.CatalogConduitClass, m_project, elementId, null, this, m_editorModel);
        }
    }
}
