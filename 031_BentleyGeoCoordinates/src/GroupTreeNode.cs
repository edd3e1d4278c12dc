using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;

namespace Bentley.GeoCoordinates
    {
    /// <summary>
    /// Encapsulates a GCS group in a GCSSelectionPanel.
    /// Only used within this file and by GCSSelectionPanel.
    /// </summary>
    // ------------------------------------------------------------------------------------------------------------
    internal class GroupTreeNode : SelectionPanelTreeNode, IDisposable
        {
        #region Data

        /// <summary>
        /// Display name of the group; null when a struct supplies no "Name" or the node is a dummy.
        /// Name falls back to m_gcsGroup when this is null.
        /// </summary>
        public string             m_name;
        public string             m_description;
        /// <summary>
        /// Set once by a Populate method and never cleared, so each group is expanded only one
        /// time. It also switches TraverseMembers from reading the source data to walking the child
        /// nodes.
        /// </summary>
        public bool               m_membersExpanded;

        /// <summary>
        /// At most one of m_structValue, m_gcsGroup and m_memberEnumerator is expected to be set.
        /// Populate checks m_gcsGroup first, then the enumerator, and otherwise treats the node as
        /// a struct group.
        /// </summary>
        public IECStructValue     m_structValue;              // Struct that describes group node -- null if no struct.
        public GCSGroup            m_gcsGroup;                 // GCS Group from DLL.
        public GCSMemberEnumerator m_memberEnumerator;         // from GCSMemberEnumerator
        public GCSFilterDelegate   m_gcsFilter;                // callback that determines whether to allow GCS selection;
                                                                 //      may be NULL for no filtering.
        #endregion

        #region Constructors

        // from create node from creating new user library dialog
        // ------------------------------------------------------------------------------------------------------------
        internal GroupTreeNode ( string name, string description, ContextMenu contextMenu, GCSFilterDelegate gcsFilter ) : base ( contextMenu )
            {
            // Initialize has to run first because it resets every field to null. Any field set
            // before this call would be wiped.
            Initialize ( gcsFilter );

            m_name = name;
            m_description = description;

            // Text is "name - description" only when both are present and the description is
            // non-empty. Otherwise it is whichever one is non-null, with name winning. For
            // example, name "EUR" and description "Europe" give "EUR - Europe".
            string text;
            if ( (null != name) && (null != description) && (0 < description.Length) )
                text = String.Format ( "{0} - {1}", name, description );
            else if ( null == name )
                text = description;
            else
                text = name;
            // Both name and description are null, so a fixed placeholder is shown instead of a
            // null Text.
            if ( null == text )
                text = "BADNODE";
            Text = text;
            }

        // from duplicating existing member node (for cut and paste operations)
        // ------------------------------------------------------------------------------------------------------------
        internal GroupTreeNode ( GroupTreeNode sourceNode, GCSFilterDelegate gcsFilter )
            : base ( sourceNode.ContextMenu )
            {
            Initialize ( gcsFilter );

            // The copy shares the source's struct or GCSGroup reference; it is not a deep copy. A
            // struct source takes priority, and the GCSGroup is used only when there is no struct.
            IECStructValue structValue = sourceNode.m_structValue;
            if ( null != structValue )
                InitializeStructValue ( structValue );
            else
                {
                GCSGroup gcsGroup = sourceNode.m_gcsGroup;
                if ( null != gcsGroup )
                    m_gcsGroup = gcsGroup;
                }
            // This empty child makes the tree show an expand glyph. The Populate methods later
            // remove it on first expansion.
            Nodes.Add ( new TreeNode() );
            }

        // from member enumerator
        // ------------------------------------------------------------------------------------------------------------
        internal GroupTreeNode ( GCSMemberEnumerator memberEnumerator, string name,
                                 ContextMenu contextMenu, GCSFilterDelegate gcsFilter )
            : base ( contextMenu )
            {
            Initialize ( gcsFilter );

            m_name = name;
            m_memberEnumerator = memberEnumerator;
            Text = name;
            Nodes.Add ( new TreeNode() );
            }

        // from GCSGroup
        // ------------------------------------------------------------------------------------------------------------
        internal GroupTreeNode ( GCSGroup gcsGroup, ContextMenu contextMenu, GCSFilterDelegate gcsFilter )
            : base ( contextMenu )
            {
            Initialize ( gcsFilter );

            m_gcsGroup = gcsGroup;
            m_name = gcsGroup.Name;
            m_description = gcsGroup.Description;
            // Unlike the struct path, this reads Description without a null check, so the group
            // must supply a non-null Description.
            if ( 0 < gcsGroup.Description.Length )
                Text = String.Format ( "{0} - {1}", gcsGroup.Name, gcsGroup.Description );
            else
                Text = gcsGroup.Name;
            // This placeholder child is replaced by the real members on first expansion.
            Nodes.Add ( new TreeNode() );
            }

        // from struct existing
        // ------------------------------------------------------------------------------------------------------------
        internal GroupTreeNode ( IECStructValue structValue, ContextMenu contextMenu, GCSFilterDelegate gcsFilter )
            : base ( contextMenu )
            {
            Initialize ( gcsFilter );

            // No placeholder child is added here. ExtractSubGroups adds subgroup nodes or a
            // placeholder after construction.
            InitializeStructValue ( structValue );
            }

        // from dummy
        // ------------------------------------------------------------------------------------------------------------
        internal GroupTreeNode ( ContextMenu contextMenu, GCSFilterDelegate gcsFilter ) : base ( contextMenu )
            {
            Initialize ( gcsFilter );
            }

        // ------------------------------------------------------------------------------------------------------------
        internal void Initialize ( GCSFilterDelegate gcsFilter )
            {
            m_name = null;
            m_description = null;
            m_membersExpanded = false;
            m_structValue = null;
            m_gcsGroup = null;
            m_gcsFilter = gcsFilter;
            m_memberEnumerator = null;

            // This is virtual so derived node types can pick their own icons. It runs during base
            // construction, before any derived constructor body.
            InitializeImageKeys();
            }

        // ------------------------------------------------------------------------------------------------------------
        internal virtual void InitializeImageKeys()
            {
            ImageKey = GCSSelectionPanel.GroupImageKey;
            SelectedImageKey = GCSSelectionPanel.GroupImageKey;
            }

        // ------------------------------------------------------------------------------------------------------------
        internal void InitializeStructValue ( IECStructValue structValue )
            {
            // A struct value that IsNull is mapped to a C# null, so the text fallbacks below can
            // tell "missing" apart from an empty string.
            string name = structValue["Name"].IsNull ? null : structValue["Name"].StringValue;
            string description = structValue["Description"].IsNull ? null : structValue["Description"].StringValue;

            string text;
            if ( (null != name) && (null != description) && (0 < description.Length) )
                text = String.Format ( "{0} - {1}", name, description );
            else if ( null == name )
                text = description;
            else
                text = name;
            if ( null == text )
                text = "BADNODE";

            m_structValue = structValue;
            m_name = name;
            m_description = description;
            Text = text;
            }

        #endregion

        #region Destructor

        // ------------------------------------------------------------------------------------------------------------
        private void DestroySelf()
            {
            IEnumerator nodeEnum;
            TreeNode treeNode;

            // The field is cleared before the cast, so disposeMe is always null here and the group
            // itself is only released by dropping the reference.
            if ( null != m_gcsGroup )
                {
                m_gcsGroup = null;

                IDisposable disposeMe = m_gcsGroup as IDisposable;
                if ( null != disposeMe )
                    disposeMe.Dispose();
                }

            // Only group and member children are disposed. Other nodes, such as the placeholder,
            // are left alone.
            nodeEnum = Nodes.GetEnumerator();
            while ( nodeEnum.MoveNext() )
                {
                treeNode = ( TreeNode ) nodeEnum.Current;
                GroupTreeNode groupNode = treeNode as GroupTreeNode;
                // This disposal recurses down the whole subtree.
                if ( null != groupNode ) { groupNode.Dispose(); continue; }

                MemberTreeNode memberNode = treeNode as MemberTreeNode;
                if ( null != memberNode ) { memberNode.Dispose(); continue; }
                }

            IDisposable disposableEnum = nodeEnum as IDisposable;
            if ( null != disposableEnum )
                disposableEnum.Dispose();
            }

        #endregion

        #region Properties

        /// <summary>ReadOnly property to determine if contents of node may be modified.</summary>

        internal bool CanModifyFileNodeOrganization
            {
            get
                {
                FileTreeNode fileNode = FileNode;
                if ( null == fileNode )
                    return false;

                return fileNode.CanModifyOrganization;
                }
            }
        /// <summary>ReadOnly property to determine if node may be moved to another file.</summary>

        internal bool CanModifyFileNodeLibrary
            {
            get
                {
                FileTreeNode fileNode = FileNode;
                if ( null == fileNode )
                    return false;

                return fileNode.CanModifyLibrary;
                }
            }
        internal bool FileNodeIsFavorites
            {
            get
                {
                FileTreeNode fileNode = FileNode;
                if ( null == fileNode )
                    return false;

                return fileNode.IsFavorites;
                }
            }
        /// <summary>ReadOnly property returns true ==> this is a group node.</summary>

        internal override bool IsGroupNode
            {
            get { return true; }
            }

        internal override bool CanDeleteFromGroup
            {
            get
                {
                FileTreeNode fileNode = FileNode;
                // A node that is itself the file node can't be deleted from a group.
                if ( ( null == fileNode ) || ( (object) fileNode == (object) this ) )
                    return false;

                return fileNode.CanModifyOrganization;
                }
            }

        internal override bool CanCreateSubgroupOf
            {
            get { return CanModifyFileNodeOrganization; }
            }

        internal override bool CanPasteFromClipboard
            {
            get
                {
                if ( !CanModifyFileNodeOrganization && !CanModifyFileNodeLibrary )
                    return false;

                // look to see if there's a GCS waiting in the clipboard. We're allowed to paste
                // a member node only if the object on the clipboard is a member node.
                MemberNodeInfo clipboardNodeInfo = null;
                IDataObject clipboardObject = Clipboard.GetDataObject();
                // The clipboard is read on every property access, so the result can change between
                // calls as the clipboard contents change.
                if ( (null != clipboardObject) && (clipboardObject.GetDataPresent ( typeof ( MemberNodeInfo ) )) )
                    clipboardNodeInfo = clipboardObject.GetData ( typeof ( MemberNodeInfo ) ) as MemberNodeInfo;
                if ( null == clipboardNodeInfo )
                    return false;

                // if we are allowed to modify the organization of this file, and the GCS is not defined here,
                // then we may create a member pseudonym if the source GCS came from a live library. Also if
                // this library is the Favorites library we may paste in non-internal GCSs with no restrictions.
                if ( CanModifyFileNodeOrganization )
                    {
                    // Duplicates block only the pseudonym path. If the library can be modified,
                    // the check below still allows the paste.
                    if ( ContainsGCS ( clipboardNodeInfo.m_gcsKeyName, false ) )
                        return false;   // no duplicates allowed
                    if ( FileNodeIsFavorites || FromSameLibrary ( clipboardNodeInfo.m_gcsKeyName ) )
                        return true;
                    }

                // If modifying library and source GCS is not a pseudonym, then we create a new GCS.
                if ( CanModifyFileNodeLibrary )
                    return true;

                // Falls through here when the organization can be modified but the GCS is neither
                // from Favorites nor from the same library, and the library can't be modified.
                return false;
                }
            }

        #endregion

        #region GCS Functions

        // the intent here is to build a duplicate description in the given file for the given GCS name.
        // The new GCS will be created if it doesn't already exist.
        /// <summary>Paste member node duplicated from information found in IDataObject.</summary>
        /// <param name="dataObject">IDataObject describing GCS to add.</param>
        /// <returns>true ==> object pasted</returns>

        internal bool DoPaste ( IDataObject dataObject )
            {
            // do not paste if not a member node -- we don't walk into groups because its too easy to implicitly modify a file
            // with inadvertent cross-file pastes of groups. For example, Library 1 group point a member MyFavorites in file Library 2.
            // We don't want accidental modification of Library 2! Users would have to explicitly invoke cut from Library 1 and
            // paste in the Library 2 to effect such a change. When in doubt, don't do it!
            MemberNodeInfo clipboardNodeInfo = null;
            // A null dataObject is treated the same as having no member data.
            if ( (null != dataObject) && (dataObject.GetDataPresent ( typeof ( MemberNodeInfo ) )) )
                clipboardNodeInfo = dataObject.GetData ( typeof ( MemberNodeInfo ) ) as MemberNodeInfo;
            if ( null == clipboardNodeInfo )
                return false;

            // This node must be within a file in order to operate
            FileTreeNode fileNode = FileNode;
            if ( null == fileNode )
                return false;

            // Unless we find at least one thing to modify, this is a failed paste
            BaseGeoCoordinateSystem gcs = null;

            // we may create a member pseudonym if we can modify this file organization and don't already have one
            if ( CanModifyFileNodeOrganization && !ContainsGCS ( clipboardNodeInfo.m_gcsKeyName, false ) )
                {
                // if this is the Favorites library, then any GCS may be selected. Otherwise, can only paste GCS from this library.
                if ( FileNodeIsFavorites || FromSameLibrary ( clipboardNodeInfo.m_gcsKeyName ) )
                    {
                    // Members must be in the tree before the new node is added. Otherwise the
                    // later expansion would remove the first child as if it were the placeholder,
                    // or duplicate the member.
                    Populate();     // so cut operation can remove old one and paste new one

                    // When both branches apply, the library-created GCS below replaces this one
                    // and this instance is left undisposed.
                    gcs = new BaseGeoCoordinateSystem ( clipboardNodeInfo.m_gcsKeyName );
                    }
                }

            // If modifying library and source GCS is not a pseudonym, then we create a new GCS.
            if ( CanModifyFileNodeLibrary )
                {
                // so cut operation can remove old one and paste new one
                Populate();

                // this modifies the library!
                gcs = fileNode.CreateNewGCS ( clipboardNodeInfo.m_gcsKeyName );
                }

            // if we did anything, show the user and save changes.
            if ( null != gcs )
                {
                // put new node in tree
                MemberTreeNode memberNode = new MemberTreeNode ( gcs, ContextMenu );
                // The new node is appended after any subgroups. InsertGroupNode is the one that
                // keeps groups ahead of members.
                Nodes.Add ( memberNode );

                // modify modified bit on file node
                fileNode.SetOrganizationChanged();

                // show paste in tree
                TreeView.SelectedNode = memberNode;
                // Selecting the node requires it to be attached to a TreeView. TreeView is null
                // for a detached node.
                memberNode.EnsureVisible();

                return true;
                }

            return false;
            }

        // Check if given GCS comes from library containing this node.

        /// <summary>Determines if the given GCS keyname come from the same library as this node.</summary>
        /// <param name="gcs">source GCS name</param>
        /// <returns>true ==> same library</returns>

        internal bool FromSameLibrary ( string gcs )
            {
            FileTreeNode fileNode = FileNode;
            if ( null == fileNode )
                return false;

            return fileNode.GCSInLibrary ( gcs );
            }

        #endregion

        #region Member Node Access Functions

        /// <summary>Property to get the name of a group node.</summary>

        internal string Name
            {
            get
                {
                if ( null != m_name )
                    return m_name;
                GCSGroup gcsGroup = m_gcsGroup;
                if ( null != gcsGroup )
                    return gcsGroup.Name;
                return null;
                }
            }
        internal string Description
            {
            get
                {
                if ( null != m_description )
                    return m_description;

                GCSGroup gcsGroup = m_gcsGroup;
                if ( null != gcsGroup )
                    return gcsGroup.Description;
                return null;
                }
            }

        /// <summary>Property to get the first member node within a group node.</summary>

        internal MemberTreeNode FirstMemberNode
            {
            get
                {
                // The node is expanded first, so the result reflects real members and never the
                // placeholder child.
                Populate();

                IEnumerator nodeEnum = Nodes.GetEnumerator();
                while ( nodeEnum.MoveNext() )
                    {
                    MemberTreeNode memberNode = ( TreeNode ) nodeEnum.Current as MemberTreeNode;
                    if ( null != memberNode )
                        return memberNode;
                    }
                return null;
                }
            }

        // Adds given group node to this node ahead of its member nodes.

        /// <summary>Add a group node under this node, before the first member node.</summary>
        /// <param name="groupNode">group node to add.</param>

        internal void InsertGroupNode ( GroupTreeNode groupNode )
            {
            IEnumerator nodeEnum;

            // Subgroups stay ahead of members. The group is inserted at the index of the first
            // member node, or appended when the group has no members. For example, with children
            // [G1, G2, M1], the new group goes in at index 2.
            int indexToInsert = 0;
            nodeEnum = Nodes.GetEnumerator();
            while ( nodeEnum.MoveNext() )
                {
                if ( null != ( TreeNode ) nodeEnum.Current as MemberTreeNode )
                    {
                    Nodes.Insert ( indexToInsert, groupNode );
                    return;
                    }
                indexToInsert++;
                }
            Nodes.Add ( groupNode );
            }

        #endregion

        #region Group Node Population

        // this expands and displays the members of a group node.

        /// <summary>Does the expansion of member nodes for a GCS Group node.</summary>

        internal void PopulateGCSGroupNode()
            {
            if ( m_membersExpanded )
                return;

            m_membersExpanded = true;

            TreeNode dummyNode = FirstNode;
            // When the first child is already a member node, the group was filled without the
            // placeholder (for example by a paste), so nothing is removed or added.
            if ( ( null == dummyNode ) || ( null != dummyNode as MemberTreeNode ) )
                return;

            Nodes.Remove ( dummyNode );

            // now put members in tree

            IEnumerator<BaseGeoCoordinateSystem> gcsEnum = m_gcsGroup.GetEnumerator();
            // Members rejected by the filter are disposed immediately, because no tree node takes
            // ownership of them.
            if ( gcsEnum.MoveNext() )
                {
                do
                    {
                    BaseGeoCoordinateSystem gcs = gcsEnum.Current;
                    if ( ( null != m_gcsFilter ) && ( !m_gcsFilter ( gcs ) ) )
                        {
                        using ( gcs )
                            { }
                        continue;
                        }
                    MemberTreeNode memberNode = new MemberTreeNode ( gcs, ContextMenu );
                    Nodes.Add ( memberNode );
                    } while ( gcsEnum.MoveNext() );
                }
            }

        // this expands and displays the members of a member enumerator group node.

        /// <summary>Does the expansion of member nodes for a member enumerator node.</summary>

        internal void PopulateMemberEnumeratorNode()
            {
            if ( m_membersExpanded )
                return;

            m_membersExpanded = true;

            TreeNode dummyNode = FirstNode;
            if ( ( null == dummyNode ) || ( null != dummyNode as MemberTreeNode ) )
                return;

            Nodes.Remove ( dummyNode );

            // now put members in tree, using the choice from the enumerator

            m_memberEnumerator.Reset();
            if ( m_memberEnumerator.MoveNext() )
                {
                do
                    {
                    BaseGeoCoordinateSystem gcs = m_memberEnumerator.Current;
                    if ( (null != m_gcsFilter) && (!m_gcsFilter(gcs)) )
                        {
                        using (gcs)
                            { }
                        continue;
                        }
                    MemberTreeNode memberNode = new MemberTreeNode ( gcs, ContextMenu );
                    Nodes.Add ( memberNode );
                    } while ( m_memberEnumerator.MoveNext() );
                }
            }

        // this expands and displays the members of a struct group node. A struct group may have a name
        // and description.

        /// <summary>Does the expansion of member nodes for a struct node.</summary>

        internal void PopulateStructGroupNode()
            {
            if ( m_membersExpanded )
                return;

            m_membersExpanded = true;

            TreeNode dummyNode = FirstNode;
            if ( null == dummyNode )
                return;

            // Non-leaf group organization nodes do not yet exist, but are shown with a
            // slightly different (empty) image. Remove the dummy node at this point and mark
            // the node as loaded.
            if ( 0 == dummyNode.Text.Length )
                Nodes.Remove ( dummyNode );

            IECStructValue groupStruct = m_structValue;
            if ( null == groupStruct )
                return;

            IECArrayValue memberArray = groupStruct["Members"] as IECArrayValue;

            if ( ( null != memberArray ) && ( !(memberArray.IsNull) ) )
                {
                for ( int i = 0; i < ( ( ICollection ) memberArray ).Count; i++ )
                    {
                    IECStructValue memberStruct = memberArray[i] as IECStructValue;
                    if ( null == memberStruct )
                        continue;

                    // In order to conserve memory usage, we don't actually create the GCS
                    // until we need to present it. The data is retrieved from the file by the
                    // constructor.
                    string keyName = memberStruct["KeyName"].StringValue;
                    if ( null == keyName )
                        continue;

                    try
                        {
                        BaseGeoCoordinateSystem gcs = new BaseGeoCoordinateSystem ( keyName );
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

        /// <summary>Does the expansion of member nodes for given node type.</summary>

        internal void Populate()
            {
            if ( null != m_gcsGroup )
                PopulateGCSGroupNode();
            else if ( null != m_memberEnumerator )
                PopulateMemberEnumeratorNode();
            else
                PopulateStructGroupNode();
            }

        #endregion

        #region Tree Searching

        // records whether the given keyname matches the name being searched for
        internal bool ContainsMemberDelegate ( string keyName, MemberTreeNode memberNode, GroupTreeNode groupNode, object userArg )
            {
            // userArg must be a ContainsArg; any other type causes a NullReferenceException.
            ContainsArg containsArgs = userArg as ContainsArg;

            if ( containsArgs.m_searchName.Equals ( keyName ) )
                    containsArgs.m_contains = true;

            // Returning true stops the traversal at the first match.
            return containsArgs.m_contains;
            }

        /// <summary>Determine if given GCS is contained within this group or its descendents.</summary>
        /// <param name="searchGCS">GCS to search for</param>
        /// <param name="checkSubGroups">true ==> search children</param>
        /// <returns>true ==> GCS is found</returns>
        internal bool ContainsGCS ( BaseGeoCoordinateSystem searchGCS, bool checkSubGroups )
            {
            // This searches by the name only, ignoring the object identity of the GCS.
            string keyName = searchGCS.Name;
            if ( null == keyName )
               return false;

            return ContainsGCS ( keyName, checkSubGroups );
            }

        /// <summary>Determine if given GCS name is contained within this group or its descendents.</summary>
        /// <param name="searchName">GCS name to search for</param>
        /// <param name="checkSubGroups">true ==> search children</param>
        /// <returns>true ==> GCS is found</returns>
        internal bool ContainsGCS ( string searchName, bool checkSubGroups )
            {
            ContainsArg containsArgs = new ContainsArg ( searchName );
            TraverseMembers ( new MemberTraverseDelegate ( ContainsMemberDelegate ), containsArgs, checkSubGroups );

            return containsArgs.m_contains;
            }

        /// <summary>Determine if given group node exists in this node.</summary>
        /// <param name="searchGroup">GroupTreeNode to search for</param>
        /// <returns>true ==> found</returns>

        internal bool ContainsGroup ( GroupTreeNode searchGroup )
            {
            // Only direct children are compared, by name. Unnamed groups never match.
            string searchName = searchGroup.m_name;
            if ( null == searchName )
               return false;

            IEnumerator nodeEnum = Nodes.GetEnumerator();
            while ( nodeEnum.MoveNext() )
                {
                GroupTreeNode groupNode = ( TreeNode ) nodeEnum.Current as GroupTreeNode;
                if ( null == groupNode )
                    continue;

                if ( searchName.Equals ( groupNode.m_name ) )
                    return true;
                }

            return false;
            }

        // --------------------------------------------------------------------------            
        internal void ExtractSubGroups()
            {
            IECStructValue groupStruct = m_structValue;
            if ( null == groupStruct )
                return;

            IECArrayValue groupArray = groupStruct["Groups"] as IECArrayValue;
            if ( null == groupArray )
                return;

            for ( int i = 0; i < ( ( ICollection ) groupArray ).Count; i++ )
                {
                IECStructValue subGroupStruct = groupArray[i] as IECStructValue;
                if ( null == subGroupStruct )
                    continue;

                GroupTreeNode subGroup = new GroupTreeNode ( subGroupStruct, ContextMenu, m_gcsFilter );
                // Recursion builds the whole subgroup hierarchy eagerly, while members are loaded
                // lazily.
                subGroup.ExtractSubGroups();
                Nodes.Add ( subGroup );
                }

            // Mark group folders without subgroups as leaf nodes that can't expand
            if ( 0 == Nodes.Count )
                Nodes.Add ( new TreeNode() );
            }

        // --------------------------------------------------------------------------            
        // Traverse a tree looking at all group and member node pairs.
        internal bool TraverseMembers ( MemberTraverseDelegate callback, object userArg, bool doSubGroups )
            {
            // Before expansion the children are only subgroups or the placeholder, so members are
            // read from the source data. After expansion the child nodes are the authority, which
            // means pasted or removed members are taken into account.
            if ( !m_membersExpanded )
                {
                IEnumerator nodeEnum = Nodes.GetEnumerator();
                while ( nodeEnum.MoveNext() )
                    {
                    TreeNode treeNode = ( TreeNode ) nodeEnum.Current;
                    if ( doSubGroups )
                        {
                        GroupTreeNode subGroupNode = treeNode as GroupTreeNode;
                        if ( ( null != subGroupNode ) && subGroupNode.TraverseMembers ( callback, userArg, true ) )
                            return true;
                        }
                    }

                GCSGroup gcsGroup = m_gcsGroup;
                if ( null != gcsGroup )
                    {
                    GCSNameEnumerator namesEnum = new GCSNameEnumerator ( gcsGroup );
                    if ( namesEnum.MoveNext() )
                        {
                        do
                            {
                            // A null memberNode tells the callback that the member has no tree
                            // node yet.
                            if ( callback ( namesEnum.Current, null, this, userArg ) )
                                return true;
                            } while ( namesEnum.MoveNext() );
                        }
                    }

                GCSMemberEnumerator memberEnumerator = m_memberEnumerator;
                // The enumerator is consulted only when there is no GCSGroup, matching the
                // priority order used by Populate.
                if ( ( null == gcsGroup ) && ( null != memberEnumerator ) )
                    {
                    memberEnumerator.Reset();
                    if ( m_memberEnumerator.MoveNext() )
                        {
                        do
                            {
                            BaseGeoCoordinateSystem gcs = m_memberEnumerator.Current;
                            if ( callback ( gcs.Name, null, this, userArg ) )
                                return true;
                            } while ( m_memberEnumerator.MoveNext() );
                        }
                    }

                IECStructValue groupStruct = m_structValue;
                if ( null != groupStruct )
                    {
                    IECArrayValue memberArray = groupStruct["Members"] as IECArrayValue;
                    if ( ( null != memberArray ) && !memberArray.IsNull )
                        {
                        for ( int i = 0; i < ( ( ICollection ) memberArray ).Count; i++ )
                            {
                            IECStructValue memberStruct = memberArray[i] as IECStructValue;
                            if ( null == memberStruct )
                                continue;

                            // In the unexpanded path, subgroups are visited before the group's own
                            // members. In the expanded path, members and subgroups are visited in
                            // child order.
                            string keyName = memberStruct["KeyName"].StringValue;
                            if ( null == keyName )
                                continue;

                            if ( callback ( keyName, null, this, userArg ) )
                                return true;
                            }
                        }
                    }
                }
            else
                {
                IEnumerator nodeEnum = Nodes.GetEnumerator();
                while ( nodeEnum.MoveNext() )
                    {
                    TreeNode treeNode = ( TreeNode ) nodeEnum.Current;
                    MemberTreeNode memberNode = treeNode as MemberTreeNode;
                    if ( null != memberNode )
                        {
                        string keyName = memberNode.KeyName;
                        if ( null == keyName )
                            continue;

                        if ( callback ( keyName, memberNode, this, userArg ) )
                            return true;
                        }
                    else if ( doSubGroups )
                        {
                        GroupTreeNode subGroupNode = treeNode as GroupTreeNode;
                        if ( ( null != subGroupNode ) && subGroupNode.TraverseMembers ( callback, userArg, true ) )
                            return true;
                        }
                    }
                }
            return false;
            }

        #endregion

        #region File Writing

        // This callback adds the given GCS keyname to a linked list of GCS KeyName structs that will serve
        // as the group Members array.
        // ------------------------------------------------------------------------------------------------------------
        internal static bool AddMembersToGroupStructDelegate ( string memberKeyName, MemberTreeNode memberNode,
                                                               GroupTreeNode groupNode, object userObj )
            {
            // userObj must be an IECStructValue; any other type causes a NullReferenceException. A
            // struct that has no "Members" array silently drops the keyname.
            IECArrayValue memberArray = ( userObj as IECStructValue )["Members"] as IECArrayValue;
            if ( null != memberArray )
                {
                IECStructValue keyNameStruct = memberArray.Add() as IECStructValue;
                keyNameStruct["KeyName"].StringValue = memberKeyName;
                }
            // Always returns false, so the traversal visits every member.
            return false;
            }

        /// <summary>Create a group struct value to be passed to WriteGroupStructToLibrary.</summary>
        /// <param name="groupStruct">struct value to be written to</param>

        internal void CreateGroupStruct ( IECStructValue groupStruct )
            {
            IECArrayValue groupArray = null;

            // m_name is written even when it is null. Description is written only when it is set.
            groupStruct["Name"].StringValue = m_name;
            if ( null != m_description )
                groupStruct["Description"].StringValue = m_description;

            // Subgroups are excluded here, since each one writes its own Members array into its
            // own nested struct below.
            TraverseMembers ( new MemberTraverseDelegate ( AddMembersToGroupStructDelegate ), groupStruct, false );

            IEnumerator nodeEnum = Nodes.GetEnumerator();
            while ( nodeEnum.MoveNext() )
                {
                GroupTreeNode groupNode = ( TreeNode ) nodeEnum.Current as GroupTreeNode;
                if ( null != groupNode )
                    {
                    // This line will demand-create the Groups struct in the groupStruct
                    if ( null == groupArray )
                        {
                        // The Groups array is looked up only when the first subgroup is found, so
                        // groups without subgroups never touch it.
                        groupArray = groupStruct["Groups"] as IECArrayValue;
                        if ( null == groupArray )
                            continue;
                        }
                    IECStructValue subGroupStruct = groupArray.Add() as IECStructValue;
                    groupNode.CreateGroupStruct ( subGroupStruct );
                    }
                }
            }

        #endregion

        #region Refresh Display

        // --------------------------------------------------------------------------            
        internal void RefreshAllGCS()
            {
            IEnumerator nodeEnum = Nodes.GetEnumerator();
            while ( nodeEnum.MoveNext() )
                {
                TreeNode treeNode = ( TreeNode ) nodeEnum.Current;
                GroupTreeNode groupNode = treeNode as GroupTreeNode;
                if ( null != groupNode )
                    {
                    groupNode.RefreshAllGCS();
                    continue;
                    }
                MemberTreeNode memberNode = treeNode as MemberTreeNode;
                if ( null != memberNode )
                    {
                    memberNode.RefreshGCS();
                    continue;
                    }
                }
            }

        #endregion

        #region Destructor

        /// <summary>Implements the Dispose(bool) method that tests the value of a bool flag passed in to the methods call.</summary>
        /// <param name="disposing">true ==> dispose, false ==finalize.</param>
        protected virtual void Dispose ( bool disposing )
            {
            if ( disposing )
                DestroySelf();
            }

        /// <summary>Implements Idisposable.Dispose. Calls the public Dispose() to explicitly free resources if needed.</summary>
        public void Dispose()
            {
            Dispose ( true );
            // Suppressing finalization is harmless even though no finalizer is declared here.
            GC.SuppressFinalize ( this );
            }

        #endregion

        #region Nested Types

        // --------------------------------------------------------------------------            
        internal class ContainsArg
            {
            internal string m_searchName;
            internal bool   m_contains;

            internal ContainsArg ( string searchName )
                {
                m_searchName = searchName;
                m_contains = false;
                }
            }

        #endregion
        }
    }
