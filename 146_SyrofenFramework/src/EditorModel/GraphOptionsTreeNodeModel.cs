/*
 * Tree node used by the graph options trees. It keeps a type code and an identifier through the
 * base class, plus a display label and a parent link that the editor models walk to build paths
 * and notify ancestors. CompareTo matches two nodes by rules chosen from the identifier's kind:
 * field, field collection, element list, modeling element or element manager. Label and parent are
 * fixed at construction.
 */
namespace Syrofen.Framework.EditorModel
{
    using System;
    using System.Collections;

    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Support.Support;

    public class GraphOptionsTreeNodeModel : TreeNodeModelBase, ILabeled
    {
        private string label;
        private ITreeNodeModel parentTreeNode;
        /// <summary>
        /// Read only by subclasses that override Visible, such as GraphOptionsFieldsTreeNodeModel;
        /// the base getter ignores it.
        /// </summary>
        protected bool m_Visible = false;

        public GraphOptionsTreeNodeModel(int atype, object aidentifier, string label, ITreeNodeModel parentTreeNode)
            : base(atype, aidentifier)
        {
            this.label = label;
            this.parentTreeNode = parentTreeNode;
        }

        #region ILabeled Members

        public string Label
        {
            get
            {
                return label;
            }
        }

        #endregion

        /// <summary>
        /// Gives the field's Name when the identifier is an IField, and an empty string otherwise,
        /// for example for folder and root nodes.
        /// </summary>
        public string Name
        {
            get
            {
                if (Identifier is IField)
                {
                    return ((IField)Identifier).Name;
                }

                return String.Empty;
            }
        }

        public ITreeNodeModel ParentTreeNodeModel
        {
            get
            {
                return parentTreeNode;
            }
        }

        #region Comparison Methods

        #region Overrides of TreeNodeModelBase

        /// <summary>
        /// Acts as an equality test: returns 0 when the nodes match and -1 otherwise, never a
        /// positive value, so it gives no ordering. Both nodes must have the same runtime class and
        /// Type. Each identifier branch then casts the other node's identifier to this node's kind,
        /// so a different kind there throws InvalidCastException. An identifier of none of these
        /// kinds matches on class and Type alone.
        /// </summary>
        public override int CompareTo(object aobject)
        {
            if (aobject == null || GetType() != aobject.GetType())
            {
                return -1;
            }

            if (Type != ((ITreeNodeModel)aobject).Type)
            {
                return -1;
            }

            if (Identifier is FieldCollection)
            {
                if (!this.CompareFieldCollections((FieldCollection)Identifier, (FieldCollection)((ITreeNodeModel)aobject).Identifier))
                {
                    return -1;
                }
            }
            else if (Identifier is ArrayList)
            {
                if (!this.CompareElementCollections((ArrayList)Identifier, (ArrayList)((ITreeNodeModel)aobject).Identifier))
                {
                    return -1;
                }
            }
            else if (Identifier is IField)
            {
                if (((IField)Identifier).Label != ((IField)((ITreeNodeModel)aobject).Identifier).Label)
                {
                    return -1;
                }
            }
            else if (Identifier is IModelingElement)
            {
                // A non-domain element keeps -1, so two non-domain elements are matched on Id
                // alone.
                int currentDomainElementTypeId = -1;
                int comparableDomainElementTypeId = -1;

                if (Identifier is IDomainElement)
                {
                    currentDomainElementTypeId = ((IDomainElement)Identifier).DomainElementTypeID;
                }
                if (((ITreeNodeModel)aobject).Identifier is IDomainElement)
                {
                    comparableDomainElementTypeId = ((IDomainElement)((ITreeNodeModel)aobject).Identifier).DomainElementTypeID;
                }

                if (currentDomainElementTypeId != comparableDomainElementTypeId || ((IModelingElement)Identifier).Id != ((IModelingElement)((ITreeNodeModel)aobject).Identifier).Id)
                {
                    return -1;
                }
            }
            else if (Identifier is IModelingElementManager)
            {
                // Managers are matched only by domain element type id; two managers that are not
                // IDomainElementManager both keep -1 and so match.
                int currentDomainElementTypeId = -1;
                int comparableDomainElementTypeId = -1;

                if (Identifier is IDomainElementManager)
                {
                    currentDomainElementTypeId = ((IDomainElementManager)Identifier).DomainElementType().Id;
                }
                if (((ITreeNodeModel)aobject).Identifier is IDomainElementManager)
                {
                    comparableDomainElementTypeId = ((IDomainElementManager)((ITreeNodeModel)aobject).Identifier).DomainElementType().Id;
                }

                if (currentDomainElementTypeId != comparableDomainElementTypeId)
                {
                    return -1;
                }
            }

            return 0;
        }

        #endregion

        /// <summary>
        /// The base reports every node as visible; the fields node type overrides this to use
        /// m_Visible.
        /// </summary>
        public virtual bool Visible
        {
            get
            {
                return true;
            }
            set
            {
                m_Visible = true;
            }
        }

        /// <summary>
        /// Compares names position by position. Collections of different lengths never match.
        /// </summary>
        private bool CompareFieldCollections(FieldCollection collection1, FieldCollection collection2)
        {
            if (collection1.Count != collection2.Count)
            {
                return false;
            }

            for (int n = 0; n < collection1.Count; n++)
            {
                if (collection1[n].Name != collection2[n].Name)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Pairs elements by position and compares only their domain element type ids, not their
        /// Ids: two lists each holding two elements of type 4 match whatever those elements are.
        /// Every entry must be an IModelingElement, or the cast throws.
        /// </summary>
        private bool CompareElementCollections(ArrayList collection1, ArrayList collection2)
        {
            if (collection1.Count != collection2.Count)
            {
                return false;
            }

            for (int n = 0; n < collection1.Count; n++)
            {
                IModelingElement currentElement = (IModelingElement)collection1[n];
                IModelingElement comparableElement = (IModelingElement)collection2[n];

                int currentDomainElementTypeId = -1;
                int comparableDomainElementTypeId = -1;

                if (currentElement is IDomainElement)
                {
                    currentDomainElementTypeId = ((IDomainElement)currentElement).DomainElementTypeID;
                }

                if (comparableElement is IDomainElement)
                {
                    comparableDomainElementTypeId = ((IDomainElement)comparableElement).DomainElementTypeID;
                }

                if (currentDomainElementTypeId != comparableDomainElementTypeId)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
