using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Query/Selection set element tree node model
    /// </summary>
    public class QueryTreeNodeModel : QueryTreeNodeModelBase
    {
        #region Construction


        /// <summary>
        /// Gives an empty or null label a unique default, built from "Query" and a number, within
        /// this node's manager.
        /// </summary>
        public QueryTreeNodeModel(QueryElementManager amanagerQuery, QueryNodeType atypeQueryNode, int aintId,
                                  QueryTreeNodeModelBase anodeParent, IQueryElementNodeModel aelementQuery)
            : base(amanagerQuery, atypeQueryNode, aintId, anodeParent, aelementQuery)
        {
            if (aelementQuery.Label == null || aelementQuery.Label == "")
            {
                Label = NewElementLabel("Query");
            }
        }
        #endregion


        #region Public method implementations


        /// <summary>
        /// Determines if the specified node can accept a drop.
        /// </summary>
        public override bool AllowDrop(ITreeNodeModel sourceNode)
        {
            // Queries are leaves, so nothing can be dropped on them.
            return false;
        }


        /// <summary>
        /// Returns a string containing a new label for an element.
        /// </summary>
        /// <param name="astringDomainElementTypePrefix">Domain element type prefix of an element to get a new label for.</param>
        public string GetNewLabel(string astringDomainElementTypePrefix)
        {
            return NewElementLabel(TextManager.Current["hfe.QueryTreeEditorModelNewLabelDomainElementTypeQuery", astringDomainElementTypePrefix]);
        }


        /// <summary>
        /// Returns whether or not this node has child nodes.
        /// </summary>
        public override bool GetHasChildren()
        {
            return false;
        }


        /// <summary>
        /// Gets a collection of the child tree node models, or returns null if this node does not have children.
        /// </summary>
        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            // Returns null, not an empty array. Callers check GetHasChildren first.
            return null;
        }


        /// <summary>
        /// Determines whether or not this node can be executed.
        /// </summary>
        public override bool AllowExecute()
        {
            return true;
        }


        /// <summary>
        /// Determines whether or not this node can be edited.
        /// </summary>
        public override bool AllowEdit()
        {
            // A null manager refuses editing here instead of throwing.
            if(QueryElementManager == null)
            {
                return false;
            }
          
            return (QueryElementManager.QueryElementManagerType != QueryElementManagerType.Predefined) && QueryElementManager.IsEditable;
        }

        
        /// <summary>
        /// Determines whether or not the specified node label can be edited.
        /// </summary>
        public override bool AllowLabelEdit()
        {
            if (QueryElementManager == null)
            {
                return false;
            }

            return (QueryElementManager.QueryElementManagerType != QueryElementManagerType.Predefined) && QueryElementManager.IsEditable;
        }


        /// <summary>
        /// Determines whether or not new can be initiated from this node.
        /// </summary>
        public override bool AllowNew()
        {
            // Unlike the other checks, this throws if QueryElementManager is null.
            return (QueryElementManager.QueryElementManagerType != QueryElementManagerType.Predefined) && QueryElementManager.IsEditable;
        }


        /// <summary>
        /// Determines whether or not this node can be removed.
        /// </summary>
        public override bool AllowRemove()
        {
            if(QueryElementManager == null)
            {
                return false;
            }

            return (QueryElementManager.QueryElementManagerType != QueryElementManagerType.Predefined) && QueryElementManager.IsEditable;
        }


        /// <summary>
        /// Compares this node with another query tree node model.
        /// </summary>
        /// <param name="aobject">Object to compare with.</param>
        /// <returns>Zero if both nodes describe the same query; otherwise, -1.</returns>
        public override int CompareTo(object aobject)
        {
            // Only equal or not equal is reported. The result is never positive, so it gives no
            // ordering for sorting.
            if (!(aobject is QueryTreeNodeModel))
                return -1;

            QueryTreeNodeModel qtnm = (QueryTreeNodeModel)aobject;
            // The identifier is boxed from int before comparing, so the match is by value.
            if ((qtnm.Label == this.Label) &&
                (qtnm.Parent == this.Parent) &&
                ((int)qtnm.Identifier).Equals(this.Identifier) &&
                (qtnm.QueryElementManager.QueryElementManagerType == QueryElementManager.QueryElementManagerType))
            {
                return 0;
            }
            return -1;
        }
        #endregion


        #region Public properties implementations

        /// <summary>
        /// Gets or sets the label of this node.
        /// </summary>
        public override string Label
        {
            get
            {
                return QueryElement.Label;
            }
            set
            {
                QueryElement.Label = value;
            }
        }


        /// <summary>
        /// Gets the zero-based index of the image that is displayed for this node in its normal state.
        /// </summary>
        public override int ImageIndex
        {
            get 
            {
                // Image 1 marks editable queries and image 3 read-only ones. The editor model may
                // replace either with the unavailable image.
                if (QueryElementManager != null && QueryElementManager.IsEditable)
                {
                    return 1;
                }

                return 3;
            }
        }

        #endregion
    }
}
