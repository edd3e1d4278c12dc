/*
 * Models the root node of a named-view tree, which shows a fixed label and cannot be executed,
 * shifted, renamed or removed, but allows collapse all and expand all. New items are allowed only
 * when a named-view manager is present. Children come from the manager's nodes whose parent id
 * equals this root's identifier, and only while the node is open. The expanded state is kept on
 * the manager, not on the node.
 */
using System;
using Syrofen.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.Drawing.Control.Adapting
{
    public class NamedViewRootTreeNodeModel : NamedViewTreeNodeModelBase
    {
        private string m_stringLabel = string.Empty;

        public NamedViewRootTreeNodeModel( NamedViewsElementManager amanagerNamedView, NamedViewNodeType atypeNamedViewNode, int aintId, NamedViewTreeNodeModelBase anodeParent, string astringLabel )
            : base( amanagerNamedView, atypeNamedViewNode, aintId, anodeParent, null )
        {
            // A null label falls back to a default name, but an empty string is kept as given.
            m_stringLabel = astringLabel;
            if( null == astringLabel )
                m_stringLabel = "NamedViewRootNode";
        }

        #region ActionApplied Methods

        #region Boolean Properties
        public override bool AllowExecute()
        {
            return false;
        }

        public override bool AllowShiftUp()
        {
            return false;
        }

        public override bool AllowShiftDown()
        {
            return false;
        }

        public override bool AllowCollapseAll()
        {
            return true;
        }

        public override bool AllowExpandAll()
        {
            return true;
        }

        public override bool AllowLabelEdit()
        {
            return false;
        }

        public override bool AllowNew()
        {
            // Creating views needs the manager, so without one the root offers no New action.
            if( null == NamedViewElementManager )
                return false;
            return true;
        }

        public override bool AllowRemove()
        {
            return false;
        }
        #endregion
        #endregion

        #region Relatives Methods
        public override bool GetHasChildren()
        {
            // A closed root or a missing manager reports no children without querying the manager.
            if ((null == NamedViewElementManager) || (!IsOpen))
                return false;

            // The identifier is cast to int to match the parent ids the manager stores for its
            // nodes.
            return NamedViewElementManager.NodesWithParentId((int)Identifier).Count > 0;
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            return GetChildrenNodes();
        }
        #endregion

        #region IComparable Members

        public override int CompareTo( object aobject )
        {
            // Null or any other node type never matches, so the result is -1.
            if( !(aobject is NamedViewRootTreeNodeModel ) )
                return -1;

            NamedViewRootTreeNodeModel nvnRoot = (NamedViewRootTreeNodeModel)aobject;

            // Two roots count as equal when label and node type match, even if they come from
            // different managers.
            if( ( nvnRoot.Label == Label ) &&
                ( nvnRoot.Type == Type ) )
            {
                return 0;
            }

            return -1;
        }

        #endregion

        #region ITreeNodeModel Members
        public override string Label
        {
            get
            {
                return m_stringLabel;
            }
            // The setter ignores the value, so the label set in the constructor cannot be changed
            // through Label.
            set { /*do nothing*/ }
        }

        public override int ImageIndex
        {
            get
            {
                return 0;
            }
        }

        public override bool Expanded
        {
            get
            {
                // Unlike the Allow checks, this property does not test the manager for null before
                // using it.
                return NamedViewElementManager.Expanded;
            }
            set
            {
                NamedViewElementManager.Expanded = value;
            }
        }
        #endregion
    }
}
