/*
 * Base tree node for an ellipsoid entry: it attaches the given context menu and calls an image-key
 * hook, and every capability flag returns false, so a plain node allows no rename, delete, paste,
 * copy or edit.
 */
using System.Windows.Forms;

namespace Bentley.GeoCoordinates
{
    /// <summary>
    /// This class represents an ellipsoid in the DatumEditor tree view.
    /// </summary>
    public class EllipsoidTreeNode : TreeNode
        {
        internal EllipsoidTreeNode (string name, ContextMenu contextMenu) :
                base (name)
                    {
                    ContextMenu = contextMenu;
                    // InitializeImageKeys is virtual and called from this constructor, so an
                    // override runs before a derived class's constructor body and must not rely on
                    // fields set there.
                    InitializeImageKeys();
                    }

        internal virtual bool CanRename
            {
            get
                {
                return false;
                }
            }

        internal virtual bool CanDeleteFromLibrary
            {
            get
                {
                return false;
                }
            }
        
        internal virtual bool CanPasteFromClipboard
            {
            get
                {
                return false;
                }
            }
 
        internal virtual bool CanCopyToClipboard
            {
            get
                {
                return false;
                }
            }

        internal virtual bool CanEdit
            {
            get
                {
                return false;
                }
            }

        internal virtual void InitializeImageKeys ()
            {
            }        
        }
    }
