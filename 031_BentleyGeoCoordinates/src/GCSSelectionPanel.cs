// The coordinate-system selection panel that BaseSelectorForm shows.
// On the left a tree: the library's groups (their members filled in as a group is opened),
// the library's systems in no group ("Uncategorized"), and one node per favourites file; on the right the
// properties of the selected system; OK and Cancel close the host form. The nodes' menu copies a system,
// pastes it into a group of a favourites file, makes a new group there and shows a system's properties.
// Favourites files hold the organisation (groups of key names) as EC instance XML and are written by
// WriteOrganizationFiles.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.GeoCoordinates
    {
    /// <summary>A node for one organisation file (the library itself, or a favourites file).</summary>
    internal class FileTreeNode : GroupTreeNode
        {
        /// <summary>
        /// The library node passes null here, and a favourites node passes the file path.
        /// ReadOrganizationFile and WriteOrganizationFiles use this path.
        /// </summary>
        internal readonly string m_fileName;
        private readonly bool m_isFavorites;
        private readonly bool m_canModifyLibrary;

        internal FileTreeNode (string name, string fileName, bool isFavorites, bool canModifyLibrary, ContextMenu contextMenu, GCSFilterDelegate gcsFilter)
            : base (name, null, contextMenu, gcsFilter)
            {
            m_fileName = fileName;
            m_isFavorites = isFavorites;
            m_canModifyLibrary = canModifyLibrary;
            // A file node is treated as having its members in place from the start, unlike a
            // library group, whose members are filled in when it opens.
            m_membersExpanded = true;
            }

        internal override void InitializeImageKeys ()
            {
            ImageKey = GCSSelectionPanel.LibraryImageKey;
            SelectedImageKey = GCSSelectionPanel.LibraryImageKey;
            }

        /// <summary>
        /// Only NewGroupInSelected sets this flag, and nothing in this panel clears it.
        /// </summary>
        private bool m_organizationChanged;

        internal bool OrganizationChanged { get { return m_organizationChanged; } }

        internal void SetOrganizationChanged ()
            {
            m_organizationChanged = true;
            }

        /// <summary>Whether the system of that name belongs with this file: any does in favourites, else one of the library.</summary>
        internal bool GCSInLibrary (string keyName)
            {
            if (m_isFavorites)
                return true;
            try
                {
                using (new BaseGeoCoordinateSystem (keyName))
                    return true;
                }
            catch (GeoCoordinateException.ConstructorFailure)
                {
                return false;
                }
            }

        /// <summary>The system of that name made from the library, for a new member node; null when there is none.</summary>
        internal BaseGeoCoordinateSystem CreateNewGCS (string keyName)
            {
            try
                {
                return new BaseGeoCoordinateSystem (keyName);
                }
            catch (GeoCoordinateException.ConstructorFailure)
                {
                return null;
                }
            }

        /// <summary>Groups may be added, removed and filled only in a favourites file.</summary>
        internal bool CanModifyOrganization { get { return m_isFavorites; } }
        internal bool CanModifyLibrary { get { return m_canModifyLibrary; } }
        internal bool IsFavorites { get { return m_isFavorites; } }
        }

    /// <summary>
    /// Hosts a tree of library groups and favourites files next to a properties pane. The
    /// constructor fills the tree once, and after that nodes load their members lazily on
    /// BeforeExpand. One shared context menu is rebuilt from the selected node's abilities each
    /// time it opens.
    /// </summary>
    public class GCSSelectionPanel : Panel
        {
        public const string GroupImageKey = "Group";
        public const string GCSImageKey = "GCS";
        public const string LibraryImageKey = "Library";

        private readonly TreeView m_tree;
        private readonly Panel m_propertiesHost;
        private readonly Form m_hostForm;
        private readonly GCSFilterDelegate m_gcsFilter;
        private readonly IHostFormProvider2 m_hostFormProvider;
        /// <summary>
        /// Holds the favourites file nodes only, in the order of the list passed in.
        /// WriteOrganizationFiles saves exactly these nodes.
        /// </summary>
        private readonly List<FileTreeNode> m_favoritesNodes = new List<FileTreeNode> ();
        /// <summary>
        /// Every node gets this same menu instance, and OnMenuPopup clears and refills it for
        /// whichever node is selected.
        /// </summary>
        private readonly ContextMenu m_menu = new ContextMenu ();
        private readonly bool m_editCSMapData;
        private BaseGeoCoordinateSystem m_selectedGCS;

        public GCSSelectionPanel (BaseGeoCoordinateSystem initialCoordSys, string favoritesFileList, Form hostForm, GCSFilterDelegate gcsFilter,
                                  bool showOkCancel, bool editCSMapData, bool editNonCSMapData, IHostFormProvider2 hostFormProvider, string userOrganizationName)
            {
            m_hostForm = hostForm;
            m_gcsFilter = gcsFilter;
            m_hostFormProvider = hostFormProvider;
            m_editCSMapData = editCSMapData;
            // The Popup handler is attached before FillTree hands the menu to the nodes, so the
            // first right-click already fills it.
            m_menu.Popup += OnMenuPopup;

            ImageList images = new ImageList ();
            foreach (string key in new string[] { GroupImageKey, GCSImageKey, LibraryImageKey })
                images.Images.Add (key, new Bitmap (16, 16));      // blank placeholders: the icons are not in the part

            // HideSelection is off so the chosen system stays highlighted while focus is in the
            // properties pane.
            m_tree = new TreeView { Name = "GCSTree", Dock = DockStyle.Fill, ImageList = images, HideSelection = false };
            m_tree.BeforeExpand += OnBeforeExpand;
            m_tree.AfterSelect += OnAfterSelect;
            // A right-click first selects the clicked node, because OnMenuPopup and the menu
            // actions all work on SelectedNode rather than on the node under the mouse.
            m_tree.NodeMouseClick += delegate (object sender, TreeNodeMouseClickEventArgs e) { if (MouseButtons.Right == e.Button) m_tree.SelectedNode = e.Node; };
            m_propertiesHost = new Panel { Dock = DockStyle.Fill };

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 300 };
            split.Panel1.Controls.Add (m_tree);
            split.Panel2.Controls.Add (m_propertiesHost);
            Controls.Add (split);

            // The button strip is added after the fill-docked split, so WinForms docks the strip
            // first at the bottom and the split fills the space above it.
            if (showOkCancel)
                {
                Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
                Button ok = new Button { Name = "OkButton", Text = GeoCoordinateLocalization.GetLocalizedString ("Ok"), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Top };
                Button cancel = new Button { Name = "CancelButton", Text = GeoCoordinateLocalization.GetLocalizedString ("Cancel"), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Top };
                // Positions are computed from the panel's initial width; the right anchor then
                // keeps both buttons at the right edge as the panel resizes.
                cancel.Location = new Point (buttons.Width - cancel.Width - 8, 6);
                ok.Location = new Point (cancel.Left - ok.Width - 8, 6);
                buttons.Controls.Add (ok);
                buttons.Controls.Add (cancel);
                Controls.Add (buttons);
                // With a host form, Enter and Esc activate OK and Cancel, and the buttons'
                // DialogResult closes the modal form.
                if (null != hostForm)
                    {
                    hostForm.AcceptButton = ok;
                    hostForm.CancelButton = cancel;
                    }
                }

            // The tree must be filled before Select runs, because Select searches the existing
            // group nodes.
            FillTree (favoritesFileList);
            if (null != initialCoordSys)
                Select (initialCoordSys.Name, initialCoordSys.Group);
            }

        /// <summary>The system selected in the tree (null while a group or nothing is selected).</summary>
        public BaseGeoCoordinateSystem SelectedGCS { get { return m_selectedGCS; } }

        /// <summary>
        /// Marked unsafe because the system library is passed on as a Library pointer. The library
        /// node comes first, then one node per favourites file, all inside one
        /// BeginUpdate/EndUpdate pair so the tree redraws only once.
        /// </summary>
        private unsafe void FillTree (string favoritesFileList)
            {
            m_tree.BeginUpdate ();
            FileTreeNode library = new FileTreeNode (GeoCoordinateLocalization.GetLocalizedString ("Library"), null, false, false, m_menu, m_gcsFilter);
            GCSGroupEnumerator groups = new GCSGroupEnumerator ();
            while (groups.MoveNext ())
                library.Nodes.Add (new GroupTreeNode (groups.Current, m_menu, m_gcsFilter));
            UncategorizedTreeNode uncategorized = new UncategorizedTreeNode (Module1.cs_getSystemLibrary (), GeoCoordinateLocalization.GetLocalizedString ("Uncategorized"), m_menu, m_gcsFilter);
            // The empty placeholder child makes the tree draw an expand sign before any member is
            // read; OnBeforeExpand then populates the node.
            uncategorized.Nodes.Add (new TreeNode ());
            library.Nodes.Add (uncategorized);
            m_tree.Nodes.Add (library);
            // Expanding raises BeforeExpand, which runs Populate on the library node, since
            // FileTreeNode is a GroupTreeNode.
            library.Expand ();

            // Empty entries are dropped, so "a.xml;;b.xml" gives two nodes, labelled with the
            // localised Favorites text plus " (a)" and " (b)".
            if (!String.IsNullOrEmpty (favoritesFileList))
                foreach (string fileName in favoritesFileList.Split (new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                    FileTreeNode favorites = new FileTreeNode (GeoCoordinateLocalization.GetLocalizedString ("Favorites") + " (" + Path.GetFileNameWithoutExtension (fileName) + ")",
                                                               fileName, true, false, m_menu, m_gcsFilter);
                    // A file that does not exist yet produces a node with no groups;
                    // WriteOrganizationFiles creates the file later.
                    ReadOrganizationFile (favorites);
                    m_favoritesNodes.Add (favorites);
                    m_tree.Nodes.Add (favorites);
                    }
            m_tree.EndUpdate ();
            }

        /// <summary>
        /// Members are loaded at the moment a node is about to open. File nodes, group nodes and
        /// the Uncategorized node each go through their own Populate.
        /// </summary>
        private void OnBeforeExpand (object sender, TreeViewCancelEventArgs e)
            {
            GroupTreeNode group = e.Node as GroupTreeNode;
            if (null != group)
                group.Populate ();
            UncategorizedTreeNode uncategorized = e.Node as UncategorizedTreeNode;
            if (null != uncategorized)
                uncategorized.Populate ();
            }

        /// <summary>
        /// Only a member node selects a system; a group or file node clears the selection and
        /// leaves the pane empty. The old pane controls are disposed before Clear, because Clear
        /// removes them without disposing them.
        /// </summary>
        private void OnAfterSelect (object sender, TreeViewEventArgs e)
            {
            MemberTreeNode member = e.Node as MemberTreeNode;
            m_selectedGCS = null == member ? null : member.GCS;
            foreach (Control control in m_propertiesHost.Controls)
                control.Dispose ();
            m_propertiesHost.Controls.Clear ();
            if (null != m_selectedGCS)
                m_propertiesHost.Controls.Add (new PropertiesPanel (m_selectedGCS, false, null) { Dock = DockStyle.Fill });
            }

        /// <summary>The menu offers what the selected node allows.</summary>
        private void OnMenuPopup (object sender, EventArgs e)
            {
            // The menu is emptied first, so a node that is not a SelectionPanelTreeNode opens an
            // empty menu.
            m_menu.MenuItems.Clear ();
            SelectionPanelTreeNode node = m_tree.SelectedNode as SelectionPanelTreeNode;
            if (null == node)
                return;
            if (node.CanCopyToClipboard)
                m_menu.MenuItems.Add (GeoCoordinateLocalization.GetLocalizedString ("Copy"), delegate { CopySelected (); });
            if (node.CanPasteFromClipboard)
                m_menu.MenuItems.Add (GeoCoordinateLocalization.GetLocalizedString ("Paste"), delegate { PasteIntoSelected (); });
            if (node.CanCreateSubgroupOf)
                m_menu.MenuItems.Add (GeoCoordinateLocalization.GetLocalizedString ("New"), delegate { NewGroupInSelected (); });
            if (node is MemberTreeNode)
                m_menu.MenuItems.Add (GeoCoordinateLocalization.GetLocalizedString ("GCSProperties"), delegate { ShowSelectedProperties (); });
            }

        /// <summary>Puts the selected system's key name on the clipboard.</summary>
        public void CopySelected ()
            {
            // The clipboard holds a MemberNodeInfo with the key name only. A group node's DoPaste
            // reads it back.
            MemberTreeNode member = m_tree.SelectedNode as MemberTreeNode;
            if (null != member)
                Clipboard.SetDataObject (new DataObject (new MemberNodeInfo (member.KeyName)));
            }

        /// <summary>Pastes the system on the clipboard into the selected group, where the group allows it.</summary>
        public bool PasteIntoSelected ()
            {
            GroupTreeNode group = m_tree.SelectedNode as GroupTreeNode;
            // Evaluation stops at the first false: no group selected, a group that refuses pastes,
            // or a DoPaste that fails all return false.
            return null != group && group.CanPasteFromClipboard && group.DoPaste (Clipboard.GetDataObject ());
            }

        /// <summary>Asks the host's group form for a name and description and adds the group under the selected one.</summary>
        public void NewGroupInSelected ()
            {
            GroupTreeNode parent = m_tree.SelectedNode as GroupTreeNode;
            if (null == parent || !parent.CanCreateSubgroupOf)
                return;
            Form form = m_hostFormProvider.GetGroupPropertiesForm ();
            // The contents object is bound to the form before it is shown, so it can read the
            // entered name and description after the dialog closes.
            GroupPropertiesFormContents contents = new GroupPropertiesFormContents (form);
            if (DialogResult.OK == m_hostFormProvider.ShowModal (form))
                {
                GroupTreeNode group = new GroupTreeNode (contents.Name, contents.Description, m_menu, m_gcsFilter);
                parent.InsertGroupNode (group);
                // Adding a group marks the owning file as changed. The form is disposed afterwards
                // whether the dialog was accepted or cancelled.
                parent.FileNode.SetOrganizationChanged ();
                m_tree.SelectedNode = group;
                }
            form.Dispose ();
            }

        /// <summary>Shows the selected system's properties in the host's properties form.</summary>
        public void ShowSelectedProperties ()
            {
            MemberTreeNode member = m_tree.SelectedNode as MemberTreeNode;
            if (null == member)
                return;
            Form form = m_hostFormProvider.GetShowPropertiesForm ();
            // The contents object is created only for its effect on the form, and its reference is
            // not kept.
            new PropertiesFormContents (form, member.GCS, m_editCSMapData);
            m_hostFormProvider.ShowModal (form);
            form.Dispose ();
            }

        /// <summary>Opens the group of the system and selects its member node.</summary>
        private bool Select (string keyName, string groupName)
            {
            foreach (TreeNode fileNode in m_tree.Nodes)
                foreach (TreeNode node in fileNode.Nodes)
                    {
                    GroupTreeNode group = node as GroupTreeNode;
                    if (null == group || (null != groupName && !String.Equals (group.m_name, groupName, StringComparison.OrdinalIgnoreCase)))
                        continue;
                    group.Expand ();
                    foreach (TreeNode child in group.Nodes)
                        {
                        MemberTreeNode member = child as MemberTreeNode;
                        if (null != member && String.Equals (member.KeyName, keyName, StringComparison.OrdinalIgnoreCase))
                            {
                            m_tree.SelectedNode = member;
                            return true;
                            }
                        }
                    }
            return false;
            }

        /// <summary>Finds the organisation schema when a favourites file is read.</summary>
        private class OrganizationSchemaLocater : IECSchemaLocater
            {
            internal static readonly OrganizationSchemaLocater Instance = new OrganizationSchemaLocater ();

            public IECSchema LocateSchema (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
                {
                // Answers only for the organisation schema's own name and returns null otherwise,
                // so other registered locaters can resolve other schemas.
                return schemaName == GCSECObjectModel.OrganizationSchema.Name ? GCSECObjectModel.OrganizationSchema : null;
                }

            public int GetPriority (object context) { return 0; }
            }

        private static void EnsureLocater ()
            {
            // Removing before adding keeps this single instance registered once, however many
            // favourites files are read.
            ECObjects.ECObjects.RemoveSchemaLocater (OrganizationSchemaLocater.Instance);
            ECObjects.ECObjects.AddSchemaLocater (OrganizationSchemaLocater.Instance);
            }

        private void ReadOrganizationFile (FileTreeNode fileNode)
            {
            if (!File.Exists (fileNode.m_fileName))
                return;
            EnsureLocater ();
            // The whole file is read as one Organization struct; its Groups array holds the
            // top-level groups, and ExtractSubGroups builds the nested ones under each.
            IECStructValue organization = new ECInstanceXmlReader ().DeserializeStruct (File.ReadAllText (fileNode.m_fileName));
            IECArrayValue groups = organization["Groups"] as IECArrayValue;
            for (int i = 0; null != groups && i < groups.Count; i++)
                {
                GroupTreeNode group = new GroupTreeNode (groups[i] as IECStructValue, m_menu, m_gcsFilter);
                group.ExtractSubGroups ();
                fileNode.Nodes.Add (group);
                }
            }

        /// <summary>Writes each favourites file's groups (with their members) back to its file.</summary>
        public void WriteOrganizationFiles ()
            {
            // Each favourites file is rewritten in full, whether or not its OrganizationChanged
            // flag is set. A file with no groups is written with an empty Groups array, and only
            // GroupTreeNode children are saved.
            foreach (FileTreeNode fileNode in m_favoritesNodes)
                {
                IECInstance organization = GCSECObjectModel.OrganizationClass.CreateInstance ();
                IECArrayValue groups = organization["Groups"] as IECArrayValue;
                foreach (TreeNode node in fileNode.Nodes)
                    {
                    GroupTreeNode group = node as GroupTreeNode;
                    if (null != group)
                        group.CreateGroupStruct (groups.Add () as IECStructValue);
                    }
                File.WriteAllText (fileNode.m_fileName, new ECInstanceXmlStringWriter ().Serialize (organization));
                }
            }
        }
    }
