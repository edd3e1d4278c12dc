using System;
using System.Collections;
using System.Globalization;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Base abstract node in the query tree.
    /// </summary>
    public abstract class QueryTreeNodeModelBase : TreeNodeModelBase, IDomainElementTypeIdentifiable
    {
        #region Private attributes

        /// <summary>
        /// Changed only by SetNewParent after a drop. Null for root nodes.
        /// </summary>
        private QueryTreeNodeModelBase m_nodeParent;
        private QueryElementManager m_managerQuery;
        /// <summary>
        /// Null for root nodes. Expanded, DomainElementTypeId and the delete code all depend on
        /// this.
        /// </summary>
        private IQueryElementNodeModel m_elementQuery;

        /// <summary>
        /// Shared by every tree in the process. Set by project events and read when children are
        /// built.
        /// </summary>
        private static bool m_boolIsOpen;
        #endregion


        #region Abstract properties/methods

        /// <summary>
        /// Determines whether or not the specified node can accept a drop.
        /// </summary>
        public abstract bool AllowDrop(ITreeNodeModel sourceNode);


        /// <summary>
        /// Returns whether or not this node has child nodes.
        /// </summary>
        public abstract bool GetHasChildren();


        /// <summary>
        /// Gets a collection of the child tree node models, or returns null if this node does not have children.
        /// </summary>
        public abstract ITreeNodeModel[] GetChildTreeNodeModels();


        /// <summary>
        /// Determines whether or not this node can be executed.
        /// </summary>
        public abstract bool AllowExecute();


        /// <summary>
        /// Determines whether or not this node can be edited.
        /// </summary>
        public abstract bool AllowEdit();


        /// <summary>
        /// Determines whether or not the specified node label can be edited.
        /// </summary>
        public abstract bool AllowLabelEdit();


        /// <summary>
        /// Determines whether or not new can be initiated from this node.
        /// </summary>
        public abstract bool AllowNew();


        /// <summary>
        /// Determines whether or not this node can be removed.
        /// </summary>
        public abstract bool AllowRemove();


        /// <summary>
        /// Gets or sets the label of this node.
        /// </summary>
        public abstract string Label { get; set; }


        /// <summary>
        /// Gets the zero-based index of the image that is displayed for this node in its normal state.
        /// </summary>
        public abstract int ImageIndex { get; }

        #endregion


        #region Construction


        public QueryTreeNodeModelBase(QueryElementManager amanagerQuery, QueryNodeType atypeQueryNode, int aintId,
                                      QueryTreeNodeModelBase anodeParent, IQueryElementNodeModel aelementQuery) :
            base((int)atypeQueryNode, aintId)
        {
            m_managerQuery = amanagerQuery;
            m_elementQuery = aelementQuery;
            m_nodeParent = anodeParent;
        }

        #endregion


        /// <summary>
        /// Handle drop event.
        /// </summary>
        /// <param name="sourceNode">Source node for new node.</param>
        public void DropElementBasic(ITreeNodeModel sourceNode)
        {
            // Repeats the target's drop check so that a direct call cannot move a node onto a
            // leaf.
            if (!AllowDrop(sourceNode))
            {
                return;
            }

            QueryTreeNodeModelBase sourceNodeModel = (QueryTreeNodeModelBase)sourceNode;

            // Between different groups, the element is added to this manager and removed from the
            // source. Within one group, only its parent id changes.
            if (sourceNodeModel.QueryElementManager.QueryElementManagerType != 
                QueryElementManager.QueryElementManagerType)
            {
                // if it not the same queryelementmanagertype, we need to make tempelement that is similar to
                //  the original element we are try to drop.  This is used to create a new element
                //  in the current elementmanager
                IQueryElementNodeModel tempelement = sourceNodeModel.QueryElement;
                
                // set the parent id to the current activenode id)
                tempelement.ParentId = (int)Identifier;
                
                // set the queryelementmanagertype to the current active element manager, we want to 
                //  create a new copy of the given element in the new elementmanager type, then we delete 
                //  the old one in legacy element manager
                tempelement.QueryElementManagerType = QueryElementManager.QueryElementManagerType;
                
                // create new element in current element manager, 
                //  so rather then move an existing element, we are copying the original element
                //  in the temp element, and setting its QueryElementManagerType to current element manager
                //  type, so next command will create a new element inside the new query element manager, now that
                //  we done that, we need to delete it (next command)
                QueryElementManager.Add(new object[] { tempelement });
                
                // now we delete the legacy element in the previous element manager
                sourceNodeModel.QueryElementManager.Delete(tempelement.Id);
            }
            else
            {
                sourceNodeModel.QueryElement.ParentId = (int)Identifier;
            }

            // Keeps the in-memory parent link in step with the ParentId just stored, so paths are
            // built correctly.
            sourceNodeModel.SetNewParent(this);
        }


        /// <summary>
        /// Sets the parent of this node.
        /// </summary>
        /// <param name="newParentNode">New parent tree node.</param>
        public void SetNewParent(ITreeNodeModel newParentNode)
        {
            m_nodeParent = (QueryTreeNodeModelBase)newParentNode;
        }


        #region Public properties

        /// <summary>
        /// Gets the parent tree node.
        /// </summary>
        public QueryTreeNodeModelBase Parent
        {
            get
            {
                return m_nodeParent;
            }
        }


        /// <summary>
        /// Gets the query element manager associated with this node.
        /// </summary>
        public QueryElementManager QueryElementManager
        {
            get
            {
                return m_managerQuery;
            }
        }


        /// <summary>
        /// Gets the query element associated with this node.
        /// </summary>
        public IQueryElementNodeModel QueryElement
        {
            get
            {
                return m_elementQuery;
            }
        }


        /// <summary>
        /// Gets or sets whether or not query element node should display expanded.
        /// </summary>
        public virtual bool Expanded
        {
            get
            {
                // Will be null if root node; return false.
                return QueryElement != null && QueryElement.Expanded;
            }
            set
            {
                // Will be null if root node; no action taken. 
                if (QueryElement != null)
                {
                    QueryElement.Expanded = value;
                }
            }
        }


        /// <summary>
        /// Gets the domain element type identifier.
        /// </summary>
        public int DomainElementTypeId
        {
            get
            {
                if (m_elementQuery != null)
                {
                    return m_elementQuery.DomainElementTypeId;
                }
                else
                {
                    // Root nodes report -1 because they have no query element.
                    return -1;
                }
            }
        }

        
        /// <summary>
        /// Gets or sets whether or not the query tree nodes can be populated.
        /// </summary>
        public static bool IsOpen
        {
            get
            {
                return m_boolIsOpen;
            }
            set
            {
                m_boolIsOpen = value;
            }
        }


        #endregion


        #region Protected methods

        protected ITreeNodeModel[] GetChildrenNodes()
        {
            // Elements are found by the parent id matching this node's Identifier.
            IList nodeSets = QueryElementManager.NodesWithParentId((int)Identifier);
            // A closed tree shows no children even when the manager still holds elements.
            if (nodeSets.Count == 0 || !IsOpen)
            {
                return new ITreeNodeModel[0];
            }

            IList treeNodes = new ArrayList(nodeSets.Count);
            for (int index = 0; index < nodeSets.Count; index++)
            {
                IQueryElementNodeModel queryElement = (IQueryElementNodeModel)nodeSets[index];
                switch (queryElement.QueryNodeType)
                {
                    case QueryNodeType.DomainQuery:
                    case QueryNodeType.DrawingQuery:
                        {
                            treeNodes.Add(new QueryTreeNodeModel(QueryElementManager, queryElement.QueryNodeType, queryElement.Id, this, queryElement));
                            break;
                        }
                    case QueryNodeType.Folder:
                        {
                            treeNodes.Add(new QueryFolderTreeNodeModel(QueryElementManager, QueryNodeType.Folder,
                                queryElement.Id, this, queryElement));
                            break;
                        }
                    default:
                        {
                            // Any other stored node type, such as Root, ends the whole child
                            // listing with an exception.
                            throw new NotSupportedException("Invalid node type.");
                        }
                }
            }

            return (ITreeNodeModel[])new ArrayList(treeNodes).ToArray(typeof(ITreeNodeModel));
        }


        /// <summary>
        /// Returns a string containing a new name for an element.
        /// </summary>
        /// <param name="astringName">The starting name of the new name.</param>
        protected string NewElementLabel(string astringName)
        {
            return CalcNextUntitledName(astringName);
        }
        #endregion


        #region Private methods


        /// <summary>
        /// Check if an element with the given name exists in the list of elements.
        /// </summary>
        private bool DoesNameExist(string aName, IList aelements)
        {
            int index = 0;
            bool boolExists = false;
            // This counts to the manager's Count, not aelements.Count, so the two must have the
            // same length.
            while (index < QueryElementManager.Count)
            {
                // All matches are checked and there is no early exit. Comparison is exact and
                // case-sensitive.
                if (((IQueryElementNodeModel)aelements[index]).Label == aName)
                {
                    boolExists = true;
                }
                index++;
            }
            return boolExists;
        }

        /// <summary>
        /// Look through the list of elements and create a new element with a new name.
        /// </summary>
        /// <param name="astringStartName">A default name for the default created element on the current node.</param>
        /// <returns>The new name.</returns>
        private string CalcNextUntitledName(string astringStartName)
        {
            int index = 0;
            string name;
            // Starts at 1 and goes up until a free name is found. For example, with names 1 and 2
            // taken, the result uses 3.
            do
            {
                index++;
                name = TextManager.Current["hfe.QueryTreeNodeCalcNexUntitledName", astringStartName, index.ToString(CultureInfo.InvariantCulture)];
            } while (DoesNameExist(name, QueryElementManager.Elements()));

            return name;
        }

        #endregion
    }
}
