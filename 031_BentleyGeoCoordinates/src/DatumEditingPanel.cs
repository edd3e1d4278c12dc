using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms.GroupPanel;


namespace Bentley.GeoCoordinates
{
/// <summary>
/// This class implements the DatumEditingPanel.  It is the main container/editor of the various datums and
/// ellipsoids that are available to the application.
/// </summary>
public partial class DatumEditingPanel : Panel
    {
    #region Member Variables
    /// <summary>
    /// key into the image list used for the datums.
    /// </summary>
    public static String DatumImageKey = "Datum";
    private Form m_hostForm;
    private Button m_doneButton;
    private Button m_editButton;
    private Button m_newButton;
    private Button m_deleteButton;
    private Panel m_bottomPanel;
    private TreeView m_treeView;
    private GeoDatumPropertyPane m_propertyPane;
    private GCSECObjectModel m_ecObjectModel;
    private ContextMenu m_contextMenu;
    private IHostFormProvider2 m_hostFormProvider;
    private unsafe Library* m_library;
    private String m_userOrganizationName;
    private MenuItem m_cutMenuItem;
    private MenuItem m_copyMenuItem;
    private MenuItem m_pasteMenuItem;
    private MenuItem m_deleteFromLibraryMenuItem;
    private MenuItem m_editMenuItem;

    private bool m_needGCSReload;

    private static int BTN_Y = 12;
    private static int PANELHEIGHT = 40;
    private static int PANELWIDTH = 300;
    #endregion

    #region Construction
    /// <summary>
    /// This is the main containing window of the DatumEditor.
    /// </summary>
    /// <param name="hostForm">This is the actual form that is being shown.  We will use this form to set the done button as the default button.</param>
    /// <param name="hostFormProvider">this is an object that provides the SetStartupLocation method, which is useful for placing the UI in the correct location</param>
    /// <param name="imageList">This is the image list of the tree nodes</param>
    /// <param name="library">This is the DGN file data structure, which is used to store the current set of datums and ellipsoids.</param>
    /// <param name="userOrganizationName">the name of the user's organization</param>
    public unsafe DatumEditingPanel (Form hostForm, IHostFormProvider2 hostFormProvider, ImageList imageList, Library* library, String userOrganizationName)
        {
        // If anything below throws, the finally block disposes the partly built panel and the
        // exception still propagates to the caller.
        bool success = false;

        try
            {
            m_hostForm = hostForm;
            m_hostFormProvider = hostFormProvider;
            
            //create the instance list set used to display data for this property pane
            m_ecObjectModel = new GCSECObjectModel (false, false);

            //remember the datum editor
            m_library = library;

            // A null image list falls back to the embedded icons; if those cannot be loaded
            // GetDefaultImageList returns null and the tree has no images.
            if (null == imageList)
                {
                imageList = GetDefaultImageList ();
                }

            m_userOrganizationName = userOrganizationName;
            // m_hostForm and the image list must be set first, because InitializeComponent makes
            // m_hostForm's AcceptButton the Done button and hands the list to the tree.
            InitializeComponent (imageList);

            success = true;
            }
        finally
            {
            if (!success)
                base.Dispose(true);
            }
        }

    /// <summary>
    /// Only top-level GroupTreeNode entries are disposed here; other nodes are left to the
    /// TreeView.
    /// </summary>
    private void CleanupTreeView ()
        {
        foreach (TreeNode curNode in m_treeView.Nodes)
            {
            GroupTreeNode groupNode = curNode as GroupTreeNode;
            if (null != groupNode)
                {
                groupNode.Dispose ();
                }
            }
        }
    /// <summary>
    /// Gets the default image list.
    /// </summary>
    /// <returns></returns>
    public ImageList GetDefaultImageList ()
        {
        // Any failure while loading the icons, such as a missing resource stream, ends in the
        // catch and yields null rather than an exception.
        try
            {
            ImageList imageList = new ImageList ();
         
            Size imgSize = imageList.ImageSize;
            imageList.ColorDepth = ColorDepth.Depth32Bit;

            Assembly thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            Icon libraryIconObj = null;
            Icon iconObj = null;
            Stream fileStream;

            fileStream = thisAssembly.GetManifestResourceStream ("FolderClosed.ico");
            libraryIconObj = new Icon (fileStream);      

            fileStream = thisAssembly.GetManifestResourceStream ("GeoCoordDatum.ico");
            iconObj = new Icon (fileStream);
         
            ImageList.ImageCollection imageCollection = imageList.Images;

            // These keys must match the ImageKey values the tree nodes use, or the nodes show no
            // icon.
            imageCollection.Add (GCSSelectionPanel.LibraryImageKey, libraryIconObj);
            imageCollection.Add (DatumImageKey, iconObj);

            return imageList;
            }
        catch (Exception)
            {
            return null;
            }
        }

    /// <summary>
    /// Returns the object that knows where and how to show 
    /// a modal form.
    /// </summary>
    public IHostFormProvider2 HostFormProvider
        {
        get
            {
            return m_hostFormProvider;
            }
        }

    /// <summary>
    /// Returns true if a GCS reload is needed after exiting the DatumEditingPanel.
    /// A reload is needed if a datum was modified.
    /// </summary>
    public bool NeedGCSReload
        {
        get
            {
            return m_needGCSReload;
            }
        }

    /// <summary>
    /// This creates the various UI components.
    /// </summary>
    /// <param name="imageList"></param>
    private void InitializeComponent(ImageList imageList)
    {
        //
        // m_doneButton
        //
        m_doneButton = new Button ();
        m_doneButton.DialogResult = DialogResult.OK;
        m_doneButton.Location = new System.Drawing.Point (20, BTN_Y);
        m_doneButton.Size = new System.Drawing.Size (96, 24);
        m_doneButton.TabIndex = 10;     // this must be greater than TabIndex of the TreeView
        m_doneButton.Text = GeoCoordinateLocalization.GetLocalizedString ("Done");

        //
        // m_editButton
        //
        m_editButton = new Button ();
        m_editButton.Location = new System.Drawing.Point (130, BTN_Y);
        m_editButton.Size = new System.Drawing.Size (96, 24);
        m_editButton.TabIndex = 12; 
        m_editButton.Text = GeoCoordinateLocalization.GetLocalizedString ("Edit");
        m_editButton.Click += new EventHandler (EditPropertiesClickEvent);
        m_editButton.Enabled = false;

        //
        // m_newButton
        //
        m_newButton = new Button ();
        m_newButton.Location = new System.Drawing.Point (240, BTN_Y);
        m_newButton.Size = new System.Drawing.Size (96, 24);
        m_newButton.TabIndex = 13;            // no one is allowed to have the same tab index
        m_newButton.Text = GeoCoordinateLocalization.GetLocalizedString ("New");
        m_newButton.Click += new EventHandler (this.NewButtonClicked);

        //
        // m_deleteButton
        //
        m_deleteButton = new Button ();
        m_deleteButton.Location = new System.Drawing.Point (350, BTN_Y);
        m_deleteButton.Size = new System.Drawing.Size (96, 24);
        m_deleteButton.TabIndex = 14;            // no one is allowed to have the same tab index
        m_deleteButton.Text = GeoCoordinateLocalization.GetLocalizedString ("Delete");
        m_deleteButton.Click += new EventHandler (DeleteFromLibraryClickEvent);
        m_deleteButton.Enabled = false;

        m_hostForm.AcceptButton = m_doneButton;

        //
        // m_bottomPanel
        //
        m_bottomPanel = new Panel();
        m_bottomPanel.Size = new Size (PANELWIDTH, PANELHEIGHT);
        m_bottomPanel.Dock = DockStyle.Bottom;
        m_bottomPanel.SuspendLayout();
        m_bottomPanel.Controls.Add (m_doneButton);
        m_bottomPanel.Controls.Add (m_editButton);
        m_bottomPanel.Controls.Add (m_newButton);
        m_bottomPanel.Controls.Add (m_deleteButton);
        m_bottomPanel.ResumeLayout();

        //
        // Initialize the branch view
        // m_treeView
        //
        m_treeView = new TreeView ();
        m_treeView.HideSelection = false;
        m_treeView.ImageList = imageList;
        m_treeView.Dock = DockStyle.Fill;
        m_treeView.AfterSelect += new TreeViewEventHandler (NodeSelected);
        m_treeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(NodeDoubleClicked);
        m_treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler (NodeClicked);
        PopulateLibraryNode();
        m_treeView.SelectedNode = m_treeView.Nodes[0];
        m_treeView.Nodes[0].Expand ();

        //
        // DatumPropertyPane
        //
        m_propertyPane = new GeoDatumPropertyPane(null, m_ecObjectModel, "GCSLibrary");
        m_propertyPane.LayoutPreset = GroupLayoutPreset.Flat;
        m_propertyPane.Dock = DockStyle.Fill;

        //
        // hSplitter
        //
        SplitContainer spltCont = new SplitContainer ();
        spltCont.Panel1.Controls.Add (m_treeView);
        spltCont.Panel2.Controls.Add (m_propertyPane);
        spltCont.Dock = DockStyle.Fill;
        spltCont.Size = new Size (450, 400);

        //Set panle1 min size wider so development group members are shown. (TR #250025)
        spltCont.Panel1MinSize = 150;
        spltCont.Panel2MinSize = 150;
        
        //
        // DatumEditingPanel
        //
        Dock = DockStyle.Fill;
        Size = new Size (450, 450);

        SuspendLayout();
        Controls.Add (spltCont );
        Controls.Add (m_bottomPanel);
        ResumeLayout();
    }

    #endregion

    #region Member Functions
    /// <summary>
    /// Passing null clears the property pane.
    /// </summary>
    void SetSelectedDatum (GeoDatum datum)
        {
        m_propertyPane.Datum = datum;
        }

    /// <summary>
    /// CanEdit is true only while the modal form is open, so the datum goes back to read-only
    /// afterwards. The method returns true only when the form closes with OK.
    /// </summary>
    private bool EditDatum (GeoDatum datum)
        {
        datum.CanEdit = true;

        Form editForm = HostFormProvider.GetEditDatumForm ();
        new EditDatumFormContents (editForm, datum,true);
        DialogResult result = HostFormProvider.ShowModal (editForm);

        datum.CanEdit = false;

        if (null != editForm)
            editForm.Dispose ();

        return (DialogResult.OK == result) ? true : false;
        }

    /// <summary>
    /// EditPropertiesClickEvent works on m_treeView.SelectedNode, not on eventArgs.Node.
    /// </summary>
    private void NodeDoubleClicked (object sender, TreeNodeMouseClickEventArgs eventArgs)
        {
        DatumNode datumNode = eventArgs.Node as DatumNode;

        if (null != datumNode)
            {
            m_propertyPane.Datum = datumNode.Datum;
            SetSelectedDatum (datumNode.Datum);
            EditPropertiesClickEvent (sender, eventArgs);
            }
        else
            {
            SetSelectedDatum (null);
            }
        }
    
    /// <summary>
    /// This event will select the node that was clicked.
    /// The Windows behavior is to select a node when it is clicked, but System.Windows.Forms.TreeView does
    /// not do this.  We need to recreate the Windows behavior so that we can popup the right menu button
    /// correctly.
    /// </summary>
    void NodeClicked (Object sender, TreeNodeMouseClickEventArgs eventArgs)
        {
        // Only a right click changes the selection here, so the context menu and its handlers act
        // on the node under the cursor.
        if (MouseButtons.Right == eventArgs.Button)
            m_treeView.SelectedNode = eventArgs.Node;
        }
    /// <summary>
    /// This activates/deactivates the various menu items depending on whether
    /// the selected tree node has the feature that the menu supports.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private void MenuPopupEvent(Object sender, EventArgs eventArgs)
        {
        // The menu is rebuilt on every popup from the shared MenuItem objects; only the actions
        // the selected node allows are added.
        ContextMenu contextMenu = sender as ContextMenu;

        if (null != contextMenu)
            {
            TreeView curView = m_treeView;

            if (null != curView)
                {
                DatumTreeNode datumNode = curView.SelectedNode as DatumTreeNode;

                if (null != datumNode)
                    {
                    Menu.MenuItemCollection menuItems = contextMenu.MenuItems;
                    menuItems.Clear ();

                    if (datumNode.CanCopyToClipboard)
                        menuItems.Add (m_copyMenuItem);

                    if (datumNode.CanPasteFromClipboard)
                        menuItems.Add (m_pasteMenuItem);

                    if (datumNode.CanDeleteFromLibrary)
                        menuItems.Add (m_deleteFromLibraryMenuItem);

                    if (datumNode.CanEdit)
                        menuItems.Add (m_editMenuItem);
                    }
                }
            }
        }

    private void PasteClickEvent(Object sender, EventArgs eventArgs)
        {
        TreeView curView = m_treeView;
        
        if (null != curView)
            {
            TreeNode node = curView.SelectedNode;
            if (null != node)
                {
                if (null != node as DatumLibraryNode || null != node.Parent as DatumLibraryNode)
                    {
                    System.Windows.Forms.IDataObject iData = System.Windows.Forms.Clipboard.GetDataObject ();
                    }
                }
            }
        }

    /// <summary>
    /// Only the node's key name goes onto the clipboard, not the datum data.
    /// </summary>
    private void CopyMemberClickEvent (Object sender, EventArgs eventArgs)
        {
        TreeView curView = m_treeView;

        if (null != curView)
            {
            DatumNode node = curView.SelectedNode as DatumNode;
            
            if (null != node)
                {
                System.Windows.Forms.Clipboard.SetDataObject (new DataObject (new MemberNodeInfo (node.KeyName)));
                }
            }
        }

    /// <summary>
    /// This function puts a reference to the selected member on the clipboard and deletes
    /// the member from its library.
    /// </summary>
    private void CutMemberClickEvent (Object sender, EventArgs eventArgs)
        {
        // The key is put on the clipboard before the member is deleted. Nothing is deleted unless
        // the parent is a DatumLibraryNode.
        TreeView curView = m_treeView;

        if (null != curView)
            {
            TreeNode curSelection = curView.SelectedNode;

            if (null != curSelection)
                {
                DatumNode memberNode = curSelection as DatumNode;

                if (null != memberNode)
                    {
                    System.Windows.Forms.Clipboard.SetDataObject (new DataObject (new MemberNodeInfo (memberNode.KeyName)));

                    DatumLibraryNode libraryNode = memberNode.Parent as DatumLibraryNode;

                    if (null != libraryNode)
                        libraryNode.DeleteMember (memberNode, m_hostForm);
                    }
                }
            }
        }

    /// <summary>
    /// Does nothing unless the selection is a DatumNode whose parent is a DatumLibraryNode.
    /// </summary>
    private void DeleteFromLibraryClickEvent(Object sender, EventArgs eventArgs)
        {
        TreeView curView = m_treeView;

        if (null != curView)
            {
            TreeNode curSelection = curView.SelectedNode;

            if (null != curSelection)
                {
                DatumNode memberNode = curSelection as DatumNode;

                if (null != memberNode)
                    {
                    DatumLibraryNode libraryNode = memberNode.Parent as DatumLibraryNode;

                    if (null != libraryNode)
                        libraryNode.DeleteMember (memberNode, m_hostForm);
                    }
                }
            }
        }

    private void EditPropertiesClickEvent(Object sender, EventArgs eventArgs)
        {
        TreeView curView = m_treeView;

        if (null != curView)
            {
            TreeNode curSelection = curView.SelectedNode;

            if (null != curSelection)
                {
                DatumNode memberNode = curSelection as DatumNode;

                if (null != memberNode)
                    {
                    // copy over the details of the datum
                    GeoDatum editCopy = new GeoDatum (memberNode.Datum);

                    // check for Ok when done editing
                    if (EditDatum (editCopy))
                        {
                        // Editing works on a copy, so a cancelled edit leaves the stored datum
                        // untouched. Only a zero status updates the node; the two listed codes
                        // show a message, and any other status changes nothing.
                        int status = memberNode.Datum.ReplaceInLibrary (editCopy);

                        if (status == -100030)
                            {
                            MessageBox.Show(m_hostForm, GeoCoordinateLocalization.GetLocalizedString("IllegalDatumName"), GeoCoordinateLocalization.GetLocalizedString("CannotReplaceDatumTitle"), MessageBoxButtons.OK);
                            }
                        else if (status == -100003)
                            {
                            MessageBox.Show(m_hostForm, GeoCoordinateLocalization.GetLocalizedString("LibraryReadOnly"), GeoCoordinateLocalization.GetLocalizedString("CannotReplaceDatumTitle"), MessageBoxButtons.OK);
                            }
                        else if (status == 0)
                            {  
                            // The node now holds the edited copy. NeedGCSReload then tells the
                            // caller that a datum changed.
                            memberNode.Datum = editCopy;
                            memberNode.Text = editCopy.Name;
                            SetSelectedDatum (memberNode.Datum);
                            m_needGCSReload = true;
                            }
                        }
                    }
                }
            }
        }

    /// <summary>
    /// This builds the menu items that show up with the right button.
    /// </summary>
    private void CreateMenuItems()
        {
        m_cutMenuItem = new MenuItem (GeoCoordinateLocalization.GetLocalizedString("Cut"));
        m_cutMenuItem.Click += new EventHandler (CutMemberClickEvent);

        m_copyMenuItem = new MenuItem (GeoCoordinateLocalization.GetLocalizedString("Copy"));
        m_copyMenuItem.Click += new EventHandler (CopyMemberClickEvent);

        m_pasteMenuItem = new MenuItem (GeoCoordinateLocalization.GetLocalizedString("Paste"));
        m_pasteMenuItem.Click += new EventHandler (PasteClickEvent);

        m_deleteFromLibraryMenuItem = new MenuItem (GeoCoordinateLocalization.GetLocalizedString("DeleteFromLibrary"));
        m_deleteFromLibraryMenuItem.Click += new EventHandler (DeleteFromLibraryClickEvent);

        m_editMenuItem = new MenuItem (GeoCoordinateLocalization.GetLocalizedString("EditProperties"));
        m_editMenuItem.Click += new EventHandler (EditPropertiesClickEvent);
        }

    /// <summary>
    /// CleanupTreeView runs inside try so base.Dispose still runs if a node's disposal throws.
    /// </summary>
    protected override void Dispose( bool bDisposing)
        {
        if (bDisposing)
            {
            try
                {
                CleanupTreeView();
                }
            finally
                {
                base.Dispose (true);
                }
            }
        else
            {
            base.Dispose (false);
            }
        }
    #endregion
    }
}
