/*
 * Supplies the shared base for catalog conduit class tree nodes, plus event arguments for changes
 * to a size collection. Each node keeps the project, the tree editor model and the list view
 * editor model it was built with. It stores its node type as the base class's int type, which
 * CatalogConduitClassNodeType casts back. Subclasses supply commit, removal, element id, size
 * index and size collection. Add returns null and drops are refused unless a subclass overrides
 * them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses
{
    public abstract class CatalogConduitClassTreeNodeModelBase : TreeNodeModelBaseEx, ISynchronizableTreeNodeModel
    {
        #region private member variables

        private IDomainProject m_project;
        private CatalogConduitClassListViewEditorModel m_editorModel;
        private CatalogConduitClassTreeEditorModel m_treeModel;

        #endregion

        #region Constructors

        public CatalogConduitClassTreeNodeModelBase(CatalogConduitClassNodeType atype, IDomainProject project, object aidentifier, TreeNodeModelBaseEx aparent, CatalogConduitClassTreeEditorModel catalogConduitClassTreeModel, CatalogConduitClassListViewEditorModel catalogConduitClassEditorModel)
            : base((int)atype, aidentifier, aparent)
        {
            m_project = project;
            m_treeModel = catalogConduitClassTreeModel;
            m_editorModel = catalogConduitClassEditorModel;
        }

        #endregion

        #region CatalogConduitClassTreeNodeModelBase Members

        public abstract void Commit();

        public override bool AllowDrop(TreeNodeModelBaseEx anodeModel)
        {
            return false;
        }

        public abstract bool Remove();

        public virtual ITreeNodeModel Add()
        {
            return null;
        }

        #endregion

        #region Properties

        public abstract int ElementID { get; }

        public CatalogConduitClassNodeType CatalogConduitClassNodeType
        {
            get
            {
                // The cast is valid because the constructor passed the enum value as the base
                // type, so the value round-trips.
                return (CatalogConduitClassNodeType)Type;
            }
        }

        protected IDomainProject Project
        {
            get
            {
                return m_project;
            }
        }

        protected CatalogConduitClassListViewEditorModel CatalogConduitClassEditorModel
        {
            get
            {
                return m_editorModel;
            }
        }

        protected CatalogConduitClassTreeEditorModel TreeModel
        {
            get
            {
                return m_treeModel;
            }
        }

        public abstract bool IsSynchronizable
        {
            get;
        }

        /// <summary>
        /// Index of the node's row in ClassSizeCollection; the root node returns -1.
        /// </summary>
        public abstract int ClassSizeIndex
        {
            get;
        }

        public abstract CatalogConduitClassEditorType CatalogConduitClassEditorType
        {
            get;
        }

        public abstract Syrofen.Domain.ICollectionFieldListManager ClassSizeCollection
        {
            get;
        }

        #endregion

        #region Abstract Methods

        public abstract IPropertyGridEditorModel PropertyGridEditorModelFor(object id);

        #endregion
    }

    /// <summary>
    /// Adds the changed element's id and a list of attribute names to the change type and indices
    /// that ItemsChangedEventArgs already carries. Both are set only in the constructor and are
    /// read-only afterwards.
    /// </summary>
    public class ClassSizeCollectionChangedEventArgs : ItemsChangedEventArgs
    {
        public ClassSizeCollectionChangedEventArgs(int elementID, IList<string> attributes, ItemChangeType aitemchangetype, IList aindices) : base(aitemchangetype, aindices)
        {
            Attributes = attributes;
            ElementID = elementID;
        }

        #region public properties

        public IList<string> Attributes { get; private set; }

        public int ElementID { get; private set; }

        #endregion
    }
}
