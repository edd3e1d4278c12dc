// The rest of the datum and ellipsoid classes: whether a name is free in the
// libraries, the library node of the datum editor with its members, the other half of DatumEditingPanel
// (filling its tree, selection, new datum) and the refresh of a member node.
using System;
using System.Windows.Forms;
using Bentley.Interop;

namespace Bentley.GeoCoordinates
    {
    public partial class GeoDatum
        {
        /// <summary>True when no library holds a datum of this name; else whether the system library holds it.</summary>
        public unsafe bool NameUnique (out bool existsInSystemLibrary)
            {
            int where;
            using (ScopedString ssName = new ScopedString (Name))
                where = Module1.cs_datumLibraryOf (ssName.Ansi ());
            existsInSystemLibrary = 1 == where;
            return 0 == where;
            }
        }

    public partial class GeoEllipsoid
        {
        /// <summary>True when no library holds an ellipsoid of this name; else whether the system library holds it.</summary>
        public unsafe bool NameUnique (out bool existsInSystemLibrary)
            {
            int where;
            using (ScopedString ssName = new ScopedString (Name))
                where = Module1.cs_ellipsoidLibraryOf (ssName.Ansi ());
            existsInSystemLibrary = 1 == where;
            return 0 == where;
            }
        }

    public partial class DatumLibraryNode
        {
        internal unsafe DatumLibraryNode (Library* library, bool isUserLib, string name, ContextMenu contextMenu)
            : base (name, contextMenu)
            {
            m_library = library;
            m_isUserLib = isUserLib;
            }

        internal bool IsUserLibrary { get { return m_isUserLib; } }
        internal override bool CanPasteFromClipboard { get { return m_isUserLib; } }

        /// <summary>One node per datum of the library.</summary>
        internal unsafe void Populate ()
            {
            Nodes.Clear ();
            sbyte* keyName = stackalloc sbyte[128];
            for (int index = 0; 0 != Module1.cs_libraryDatumEnum (m_library, index, keyName, 128); index++)
                {
                string name = new string (keyName);
                Nodes.Add (new DatumNode (name, ContextMenu, new GeoDatum (name), m_isUserLib));
                }
            }

        /// <summary>Removes the member's datum from the user library and its node from the tree; says why when it can't.</summary>
        internal unsafe bool DeleteMember (DatumNode memberNode, Form hostForm)
            {
            int status;
            using (ScopedString ssName = new ScopedString (memberNode.KeyName))
                status = Module1.cs_datumDeleteFromUserLibrary (ssName.Ansi ());
            if (0 != status)
                {
                MessageBox.Show (hostForm, GeoCoordinateLocalization.GetLocalizedString ("LibraryReadOnly"), GeoCoordinateLocalization.GetLocalizedString ("CannotReplaceDatumTitle"), MessageBoxButtons.OK);
                return false;
                }
            Nodes.Remove (memberNode);
            return true;
            }
        }

    public partial class DatumEditingPanel
        {
        /// <summary>The system and user libraries, each with its datums.</summary>
        private unsafe void PopulateLibraryNode ()
            {
            m_contextMenu = new ContextMenu ();
            m_contextMenu.Popup += new EventHandler (MenuPopupEvent);
            CreateMenuItems ();

            DatumLibraryNode system = new DatumLibraryNode (Module1.cs_getSystemLibrary (), false, GeoCoordinateLocalization.GetLocalizedString ("Library"), m_contextMenu);
            system.Populate ();
            m_treeView.Nodes.Add (system);
            string userName = String.IsNullOrEmpty (m_userOrganizationName) ? "User" : m_userOrganizationName;
            DatumLibraryNode user = new DatumLibraryNode (Module1.cs_getUserLibrary (), true, userName, m_contextMenu);
            user.Populate ();
            m_treeView.Nodes.Add (user);
            }

        private void NodeSelected (object sender, TreeViewEventArgs eventArgs)
            {
            DatumNode datumNode = eventArgs.Node as DatumNode;
            if (null != m_propertyPane)
                SetSelectedDatum (null == datumNode ? null : datumNode.Datum);
            m_editButton.Enabled = null != datumNode && datumNode.CanEdit;
            m_deleteButton.Enabled = null != datumNode && datumNode.CanDeleteFromLibrary;
            }

        /// <summary>A new user datum, edited from a copy of the selected one, added to the user library.</summary>
        private void NewButtonClicked (object sender, EventArgs eventArgs)
            {
            DatumNode selected = m_treeView.SelectedNode as DatumNode;
            if (null == selected)
                return;
            GeoDatum newDatum = new GeoDatum (selected.Datum);
            if (!EditDatum (newDatum))
                return;
            int status = newDatum.AddToLibrary ();
            if (0 != status)
                {
                MessageBox.Show (m_hostForm, GeoCoordinateLocalization.GetLocalizedString ("SelectAnotherDatumName"), GeoCoordinateLocalization.GetLocalizedString ("CannotReplaceDatumTitle"), MessageBoxButtons.OK);
                return;
                }
            DatumLibraryNode user = m_treeView.Nodes[m_treeView.Nodes.Count - 1] as DatumLibraryNode;
            DatumNode node = new DatumNode (newDatum.Name, m_contextMenu, newDatum, true);
            user.Nodes.Add (node);
            m_treeView.SelectedNode = node;
            m_needGCSReload = true;
            }
        }

    partial class MemberTreeNode
        {
        /// <summary>Reads the member's coordinate system again from the library (after an edit).</summary>
        internal void RefreshGCS ()
            {
            string keyName = KeyName;
            if (null == keyName)
                return;
            try
                {
                GCS = new BaseGeoCoordinateSystem (keyName);
                SetName ();
                }
            catch (GeoCoordinateException.ConstructorFailure)
                {
                }
            }
        }
    }
