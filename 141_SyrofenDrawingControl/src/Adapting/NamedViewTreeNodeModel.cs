/*
 * Models a leaf in the named-view tree, one per named-view element, and reads and writes its label
 * directly on that element. A new element with a null or empty label gets a generated name built
 * from the localized "NamedView" text. The node never has children. Execute, shift, new and
 * collapse or expand all are always allowed, while renaming and removal need a manager. CompareTo
 * matches on label, parent, identifier and manager.
 */
using System;
using Syrofen.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.Drawing.Control.Adapting
{
    public class NamedViewTreeNodeModel : NamedViewTreeNodeModelBase
    {
        public NamedViewTreeNodeModel( NamedViewsElementManager amanagerNamedView, NamedViewNodeType atypeNamedViewNode, int aintId, NamedViewTreeNodeModelBase anodeParent, NamedViewElement aelementNamedView )
            : base( amanagerNamedView, atypeNamedViewNode, aintId, anodeParent, aelementNamedView )
        {
            // The element must not be null, because its label is read here before any other check.
            if( (aelementNamedView.Label == null) || (aelementNamedView.Label == "") )
            {
                // Assigning through Label writes the generated name onto the element itself, not
                // onto the node.
                Label = NewElementLabel( Syrofen.Support.Support.TextManager.Current["NamedView"] );
            }
        }

        public string GetNewLabel( string astringDomainElementTypePrefix )
        {
            // The prefix is joined to the localized text with no separator, for example the prefix
            // "Sheet" placed directly in front of that text.
            return NewElementLabel( astringDomainElementTypePrefix + Syrofen.Support.Support.TextManager.Current["NamedView"] );
        }

        #region Relatives Methods
        public override bool GetHasChildren()
        {
            return false;
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            // This returns null instead of an empty array, which matches GetHasChildren always
            // returning false.
            return null;
        }
        #endregion

        #region ActionApplied Methods

        #region Boolean Properties
        public override bool AllowExecute()
        {
            return true;
        }

        public override bool AllowShiftUp()
        {
            return true;
        }

        public override bool AllowShiftDown()
        {
            return true;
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
            if( null == NamedViewElementManager )
                return false;
            return true;
        }

        public override bool AllowNew()
        {
            return true;
        }

        public override bool AllowRemove()
        {
            if( null == NamedViewElementManager )
                return false;
            return true;
        }

        #endregion
        #endregion

        #region IComparable Members

        public override int CompareTo( object aobject )
        {
            if( !( aobject is NamedViewTreeNodeModel ) )
                return -1;

            NamedViewTreeNodeModel nvn = (NamedViewTreeNodeModel)aobject;

            // All four tests must pass to return 0, and a failure at any of them, or a different
            // node type, gives -1. Parent and manager are compared with ==.
            if( nvn.Label == Label )
                if( nvn.Parent == Parent )
                    if( nvn.Identifier.Equals( Identifier ) )
                        if( nvn.NamedViewElementManager == NamedViewElementManager )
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
                return NamedViewElement.Label;
            }
            set
            {
                NamedViewElement.Label = value;
            }
        }

        public override int ImageIndex
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// This defaults to the leaf image index 1 and is virtual, so a subclass can return a
        /// different index when the node is expanded.
        /// </summary>
        public virtual int ExpandedImageIndex
        {
            get
            {
                return ImageIndex;
            }
        }
        #endregion

        public NamedViewNodeType NamedViewNodeType
        {
            get
            {
                // The base Type value is cast to the named-view enum, so callers get a typed
                // value.
                return (NamedViewNodeType)Type;
            }
        }
    }
}
