using System.Collections.Generic;
using System.Windows.Forms;

namespace Bentley.GeoCoordinates
    {
    /// <summary>
    /// Encapsulates an uncategorized group in a GCSSelectionPanel.
    /// Only used within this file and by GCSSelectionPanel.
    /// </summary>
    // ------------------------------------------------------------------------------------------------------------
    internal unsafe class UncategorizedTreeNode : SelectionPanelTreeNode
        {
        #region Data

        /// <summary>
        /// This points to a native library that this node does not own and never frees. It must
        /// stay valid for as long as the node can be populated.
        /// </summary>
        private Library*    m_library;
        private GCSFilterDelegate m_gcsFilter;     // callback that determines whether to allow GCS selection;
                                                   //      may be NULL for no filtering.

        #endregion

        #region Constructors

        // from GCS library
        // ------------------------------------------------------------------------------------------------------------
        internal UncategorizedTreeNode ( Library* library, string name, System.Windows.Forms.ContextMenu contextMenu,
                                         GCSFilterDelegate gcsFilter )
            : base ( name, contextMenu )
            {
            m_library = library;
            m_gcsFilter = gcsFilter;
            }

        #endregion

        #region Group Node Population

        // --------------------------------------------------------------------------            
        internal bool AddMemberToDictionaryDelegate ( string keyName, MemberTreeNode memberNode, GroupTreeNode groupNode, object userArg )
            {
            Dictionary<string, string> dictionary = userArg as Dictionary<string, string>;
            // The dictionary acts as a set of keynames, so a keyname that appears in several
            // groups is recorded once.
            if ( !dictionary.ContainsKey ( keyName ) )
                dictionary.Add ( keyName, keyName );

            // Returning false makes the traversal collect every member.
            return false;
            }

        // Expand this wildcard node by inserting all the GCS keynames in the library that aren't already
        // in the tree on the path connecting this node to the root.
        internal void Populate()
            {
            TreeNode dummyNode = FirstNode;
            // The node fills only once, while its first child is still the placeholder. A later
            // expansion finds member nodes and returns.
            if ( ( null == dummyNode ) || ( null != dummyNode as MemberTreeNode ) )
                return;

            Nodes.Remove ( dummyNode );

            // Build a dictionary describing the keys already populated in this tree.
            GroupTreeNode rootGroup = Parent as GroupTreeNode;
            // The placeholder has already been removed at this point, so a node without a group
            // parent ends up with no children at all.
            if ( null == rootGroup ) return;

            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // The traversal covers every subgroup of the parent, so "uncategorized" means absent
            // from the parent and all of its descendants.
            rootGroup.TraverseMembers ( new MemberTraverseDelegate ( AddMemberToDictionaryDelegate ), dictionary, true );

            // Now go through all the GCSs in the library and insert any not in the dictionary.
            IEnumerator<string> gcsEnum = new GCSNameEnumerator ( m_library );
            while ( gcsEnum.MoveNext() )
                {
                if ( !dictionary.ContainsKey ( gcsEnum.Current ) )
                    {
                    try
                        {
                        // The GCS is constructed only for names missing from the dictionary, which
                        // avoids loading systems that are already shown elsewhere.
                        BaseGeoCoordinateSystem gcs = new BaseGeoCoordinateSystem ( gcsEnum.Current );
                        if ( ( null != m_gcsFilter ) && ( !m_gcsFilter ( gcs ) ) )
                            {
                            using ( gcs )
                                { }
                            continue;
                            }
                        MemberTreeNode memberNode = new MemberTreeNode ( gcs, ContextMenu );
                        Nodes.Add ( memberNode );
                        }
                    catch ( GeoCoordinateException.ConstructorFailure ) { }
                    }
                }
            }

        #endregion
        }
    } // namespace
