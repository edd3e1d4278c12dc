/*
 * Hosts a docked toolbar and a list view of profile elements, and opens editor, profile viewer and
 * canvas profile viewer forms for the selected element. Toolbar clicks, the profile drop-down menu
 * items and most list context menu entries go through a string switch on the button Tag. The list
 * model's Count and Position decide which toolbar buttons are enabled. Open viewer forms are
 * tracked in a form-to-id table so that asking for the same element again focuses the existing
 * window. Canvas viewers are stored under the negated element id, so one element can have a plain
 * viewer and a canvas viewer open at once.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Support.Profiling;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms.Components
{
    /// <summary>
    /// Lives inside the docking framework, which calls the Initialize and Refresh overrides below;
    /// ProfileUserControlModel is only valid once a model has been loaded.
    /// </summary>
    public class ProfileManagerListViewControl : Syrofen.Framework.Windows.Forms.Components.SyrofenDockingUserControl
    {
        #region Private Variables

        private ToolBar toolBarProfileElementManager;
        private ToolBarButton toolBarButtonDelete;
        private ToolBarButton toolBarButtonEdit;
        private ToolBarButton toolBarButtonRename;
        private ListViewControlEx listViewControlProfileElementManager;
        private ToolBarButton toolBarButtonSeparator;
        private ToolBarButton toolBarButtonHelp;
        private ToolBarButton dropDownToolBarButtonProfile;
        private ContextMenu contextMenuProfile;
        private MenuItem menuItemProfile;
        private MenuItem menuItemEngineeringProfile;
        private ToolBarButton toolBarButtonHighlight;
        private ToolBarButton dropDownToolBarButtonNew;
        private ContextMenu contextMenuNew;
        private MenuItem menuItemNew;
        private MenuItem menuItemAutoCreate;
        private IContainer components = null;

        /// <summary>
        /// Mirrors the Pushed state of the Highlight toggle button; read by UpdateProfileHighlight
        /// whenever the selection or the canvas viewer changes.
        /// </summary>
        private bool m_isHighlightOn;
        /// <summary>
        /// Maps each open viewer Form to its element id; plain viewers use the id and canvas
        /// viewers use its negation. Entries are added by RegisterProfileForm and removed by
        /// form_Closed.
        /// </summary>
        private IDictionary m_openedProfileFormsToId = new Hashtable();

        #endregion

        #region Constructors

        public ProfileManagerListViewControl()
        {
            InitializeComponent();
        }

        #region dispose
        protected override void Dispose( bool disposing )
        {
            // Event handlers are detached first, then the model and the designer container, which
            // also owns the ImageLists built in InitializeVisually.
            if ( disposing )
            {
                // If you do not dispose of the events it will keep
                // a reference to this object so it will not be GC'd.
                DisposeEvents();

                if ( UserControlModel != null )
                {
                    UserControlModel.Dispose();
                }

                if ( components != null ) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileManagerListViewControl));
            this.listViewControlProfileElementManager = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.toolBarProfileElementManager = new System.Windows.Forms.ToolBar();
            this.dropDownToolBarButtonNew = new System.Windows.Forms.ToolBarButton();
            this.contextMenuNew = new System.Windows.Forms.ContextMenu();
            this.menuItemNew = new System.Windows.Forms.MenuItem();
            this.menuItemAutoCreate = new System.Windows.Forms.MenuItem();
            this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRename = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSeparator = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
            this.dropDownToolBarButtonProfile = new System.Windows.Forms.ToolBarButton();
            this.contextMenuProfile = new System.Windows.Forms.ContextMenu();
            this.menuItemProfile = new System.Windows.Forms.MenuItem();
            this.menuItemEngineeringProfile = new System.Windows.Forms.MenuItem();
            this.toolBarButtonHighlight = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
            this.SuspendLayout();
            // 
            // listViewControlProfileElementManager
            // 
            resources.ApplyResources(this.listViewControlProfileElementManager, "listViewControlProfileElementManager");
            this.listViewControlProfileElementManager.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlProfileElementManager.ListViewLargeImageList = null;
            this.listViewControlProfileElementManager.ListViewModel = null;
            this.listViewControlProfileElementManager.ListViewSmallImageList = null;
            this.listViewControlProfileElementManager.Name = "listViewControlProfileElementManager";
            this.listViewControlProfileElementManager.OverrideDoubleClick = false;
            this.listViewControlProfileElementManager.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControl_MenuRequested);
            this.listViewControlProfileElementManager.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.listViewControlProfileElementManager_ConfirmDeleteRequested);
            // 
            // toolBarProfileElementManager
            // 
            resources.ApplyResources(this.toolBarProfileElementManager, "toolBarProfileElementManager");
            this.toolBarProfileElementManager.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.dropDownToolBarButtonNew,
            this.toolBarButtonDelete,
            this.toolBarButtonRename,
            this.toolBarButtonSeparator,
            this.toolBarButtonEdit,
            this.dropDownToolBarButtonProfile,
            this.toolBarButtonHighlight,
            this.toolBarButtonHelp});
            this.toolBarProfileElementManager.Divider = false;
            this.toolBarProfileElementManager.Name = "toolBarProfileElementManager";
            // 
            // dropDownToolBarButtonNew
            // 
            this.dropDownToolBarButtonNew.DropDownMenu = this.contextMenuNew;
            this.dropDownToolBarButtonNew.Name = "dropDownToolBarButtonNew";
            this.dropDownToolBarButtonNew.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.dropDownToolBarButtonNew.Tag = "New";
            // 
            // contextMenuNew
            // 
            this.contextMenuNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemNew,
            this.menuItemAutoCreate});
            // 
            // menuItemNew
            // 
            this.menuItemNew.Index = 0;
            resources.ApplyResources(this.menuItemNew, "menuItemNew");
            this.menuItemNew.Click += new System.EventHandler(this.HandleClickNew);
            // 
            // menuItemAutoCreate
            // 
            this.menuItemAutoCreate.Index = 1;
            resources.ApplyResources(this.menuItemAutoCreate, "menuItemAutoCreate");
            this.menuItemAutoCreate.Click += new System.EventHandler(this.HandleClickAutoNew);
            // 
            // toolBarButtonDelete
            // 
            this.toolBarButtonDelete.Name = "toolBarButtonDelete";
            this.toolBarButtonDelete.Tag = "Delete";
            // 
            // toolBarButtonRename
            // 
            this.toolBarButtonRename.Name = "toolBarButtonRename";
            this.toolBarButtonRename.Tag = "Rename";
            // 
            // toolBarButtonSeparator
            // 
            this.toolBarButtonSeparator.Name = "toolBarButtonSeparator";
            this.toolBarButtonSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonEdit
            // 
            this.toolBarButtonEdit.Name = "toolBarButtonEdit";
            this.toolBarButtonEdit.Tag = "Edit";
            // 
            // dropDownToolBarButtonProfile
            // 
            this.dropDownToolBarButtonProfile.DropDownMenu = this.contextMenuProfile;
            this.dropDownToolBarButtonProfile.Name = "dropDownToolBarButtonProfile";
            this.dropDownToolBarButtonProfile.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.dropDownToolBarButtonProfile.Tag = "ProfileDropdown";
            resources.ApplyResources(this.dropDownToolBarButtonProfile, "dropDownToolBarButtonProfile");
            // 
            // contextMenuProfile
            // 
            this.contextMenuProfile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemProfile,
            this.menuItemEngineeringProfile});
            // 
            // menuItemProfile
            // 
            this.menuItemProfile.Index = 0;
            resources.ApplyResources(this.menuItemProfile, "menuItemProfile");
            this.menuItemProfile.Click += new System.EventHandler(this.menuItemProfile_Click);
            // 
            // menuItemEngineeringProfile
            // 
            this.menuItemEngineeringProfile.Index = 1;
            resources.ApplyResources(this.menuItemEngineeringProfile, "menuItemEngineeringProfile");
            this.menuItemEngineeringProfile.Click += new System.EventHandler(this.menuItemEngineeringProfile_Click);
            // 
            // toolBarButtonHighlight
            // 
            this.toolBarButtonHighlight.Name = "toolBarButtonHighlight";
            this.toolBarButtonHighlight.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.toolBarButtonHighlight.Tag = "Highlight";
            // 
            // toolBarButtonHelp
            // 
            this.toolBarButtonHelp.Name = "toolBarButtonHelp";
            this.toolBarButtonHelp.Tag = "Help";
            // 
            // ProfileManagerListViewControl
            // 
            this.Controls.Add(this.toolBarProfileElementManager);
            this.Controls.Add(this.listViewControlProfileElementManager);
            resources.ApplyResources(this, "$this");
            this.Name = "ProfileManagerListViewControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// The indexer assignment replaces any earlier id stored for the same form. Hooking Closed
        /// keeps the table limited to open windows, so GetForm never returns a closed form.
        /// </summary>
        public void RegisterProfileForm( Form form, int profileElementId )
        {
            m_openedProfileFormsToId[form] = profileElementId;
            form.Closed += form_Closed;

        }
        #endregion

        #region public Methods

        /// <summary>
        /// After the base load attaches the model, the four selection-dependent buttons are set
        /// from the list model. For example, Count 3 with Position -1 (nothing current) disables
        /// them, and Count 3 with Position 0 enables them.
        /// </summary>
        public override void LoadUserControl( SyrofenContainerControlModel usercontrolmodel )
        {
            base.LoadUserControl( usercontrolmodel );

            // This is not bound to the listviewcontrol because we need to updated the toolbar even if the user isn't tied to the list view
            this.toolBarButtonDelete.Enabled =
                ProfileUserControlModel.ProfileElementListViewEditorModel.Count > 0 &&
                ProfileUserControlModel.ProfileElementListViewEditorModel.Position > -1;

            this.toolBarButtonRename.Enabled =
                ProfileUserControlModel.ProfileElementListViewEditorModel.Count > 0 &&
                ProfileUserControlModel.ProfileElementListViewEditorModel.Position > -1;

            this.dropDownToolBarButtonProfile.Enabled =
                ProfileUserControlModel.ProfileElementListViewEditorModel.Count > 0 &&
                ProfileUserControlModel.ProfileElementListViewEditorModel.Position > -1;

            this.toolBarButtonEdit.Enabled =
                ProfileUserControlModel.ProfileElementListViewEditorModel.Count > 0 &&
                ProfileUserControlModel.ProfileElementListViewEditorModel.Position > -1;
        }

        public override void UnloadUserControl()
        {
            base.UnloadUserControl();
        }
        
        /// <summary>
        /// Binding the list view to its model happens here rather than in InitializeBindings, so
        /// the caller decides when the list is populated.
        /// </summary>
        public void DoLazyInitialization()
        {
            listViewControlProfileElementManager.BindToListViewModel();
        }

        /// <summary>
        /// Linear scan over the open forms, returning the first form whose stored id equals the
        /// argument, or null if none does. Callers pass a negative id to find a canvas viewer, e.g.
        /// GetForm(-12) for element 12.
        /// </summary>
        public Form GetForm( int profileElementId )
        {
            IDictionaryEnumerator formsEnumerator = m_openedProfileFormsToId.GetEnumerator();
            while ( formsEnumerator.MoveNext() )
            {
                // The stored value is a boxed int, so it is unboxed before comparing.
                if ( (int) formsEnumerator.Value == profileElementId )
                {
                    return (Form) formsEnumerator.Key;
                }
            }
            return null;
        }

        #endregion

        #region Syrofen.Framework.Windows.Forms.Components.UserControlBase overrides

        /// <summary>
        /// Connects the list view to the profile element list model and turns on multi-select,
        /// which the Delete path relies on through DeleteSelectedItems.
        /// </summary>
        protected override void InitializeBindings()
        {
            listViewControlProfileElementManager.ListViewModel = ProfileUserControlModel.ProfileElementListViewEditorModel;
            listViewControlProfileElementManager.ListView.MultiSelect = true;
            
            // The same help topic string is passed to ShowHelp by the Help toolbar button.
            InitializeHelpEx( this, "35075" );
        }

        /// <summary>
        /// The model must be a SyrofenDockingUserControlModel; otherwise the as cast yields null
        /// and the member access throws.
        /// </summary>
        protected override void InitializeEvents()
        {
            (UserControlModel as SyrofenDockingUserControlModel).ShowFormRequestedEventChannel.ShowFormRequested += ShowFormRequestedEventChannel_ShowFormRequested;

            listViewControlProfileElementManager.ItemsChanged += listViewControl_ItemsChanged;
            listViewControlProfileElementManager.SelectionEdited += listViewControl_SelectionEdited;
            listViewControlProfileElementManager.PositionChanged += listViewControlProfileElementManager_PositionChanged;
            toolBarProfileElementManager.ButtonClick += toolBarProfileElementManager_ButtonClick;

            base.InitializeEvents();
        }

        /// <summary>
        /// Each subscription made in InitializeEvents for the show-form channel and the list view
        /// is removed here, so the model's channel drops its reference to this control.
        /// </summary>
        protected override void DisposeEvents()
        {
            (UserControlModel as SyrofenDockingUserControlModel).ShowFormRequestedEventChannel.ShowFormRequested -= ShowFormRequestedEventChannel_ShowFormRequested;

            listViewControlProfileElementManager.ItemsChanged -= listViewControl_ItemsChanged;
            listViewControlProfileElementManager.SelectionEdited -= listViewControl_SelectionEdited;
            listViewControlProfileElementManager.PositionChanged -= listViewControlProfileElementManager_PositionChanged;
        }


        #region initialize

        #region InitializeText
        /// <summary>
        /// Tooltips and menu texts are looked up by key in the current TextManager; the New menu
        /// item reuses the tooltip key of the New button.
        /// </summary>
        protected override void InitializeText()
        {
            toolBarButtonDelete.ToolTipText = TextManager.Current["tooltipDelete"];
            toolBarButtonEdit.ToolTipText = TextManager.Current["tooltipEdit"];
            dropDownToolBarButtonNew.ToolTipText = TextManager.Current["tooltipNew"];
            dropDownToolBarButtonProfile.ToolTipText = TextManager.Current["tooltipViewProfile"];
            toolBarButtonRename.ToolTipText = TextManager.Current["tooltipRename"];
            toolBarButtonHighlight.ToolTipText = TextManager.Current["tooltipHighlightProfile"];
            toolBarButtonHelp.ToolTipText = TextManager.Current["buttonHelp"];

            menuItemNew.Text = TextManager.Current["tooltipNew"];
            menuItemAutoCreate.Text = TextManager.Current["autoCreateProfilesMenuItem"];
        }
        #endregion InitializeText

        #region InitializeVisually
        protected override void InitializeVisually()
        {
            // The designer leaves components null when it creates no container-owned parts, so one
            // is created here to own the ImageLists and dispose them with the control.
            if ( this.components == null )
            {
                this.components = new Container();
            }

            // list view small images
            ImageList simpleListViewImageList = new ImageList( components );
            // The list view small image list has a single image, so every list item uses index 0.
            simpleListViewImageList.Images.Add( GraphicResourceManager.Current["profile"] as Icon );
            this.listViewControlProfileElementManager.ListViewSmallImageList = simpleListViewImageList;


            // toolbar
            ImageList toolbarImageList = new System.Windows.Forms.ImageList( this.components );
            toolbarImageList.Images.Add( GraphicResourceManager.Current["new"] as Icon );
            toolbarImageList.Images.Add( GraphicResourceManager.Current["catchment"] as Icon );
            toolbarImageList.Images.Add( GraphicResourceManager.Current["delete"] as Icon );
            toolbarImageList.Images.Add( GraphicResourceManager.Current["edit"] as Icon );
            toolbarImageList.Images.Add( GraphicResourceManager.Current["rename"] as Icon );
            toolbarImageList.Images.Add( GraphicResourceManager.Current["profile"] as Icon );
            toolbarImageList.Images.Add( GraphicResourceManager.Current["help"] as Icon );
            toolbarImageList.Images.Add( GraphicResourceManager.Current["profilepressure"] as Icon );
            toolbarImageList.Images.Add( GraphicResourceManager.Current["afterdraw"] as Icon );
            this.toolBarProfileElementManager.ImageList = toolbarImageList;
            // These indices must match the order of the Add calls above: New 0, Delete 2, Edit 3,
            // Rename 4, Profile 5, Help 6, Highlight 8. Inserting or reordering an image shifts
            // every index after it.
            dropDownToolBarButtonNew.ImageIndex = 0;
            toolBarButtonDelete.ImageIndex = 2;
            toolBarButtonEdit.ImageIndex = 3;
            toolBarButtonRename.ImageIndex = 4;
            dropDownToolBarButtonProfile.ImageIndex = 5;
            toolBarButtonHelp.ImageIndex = 6;
            toolBarButtonHighlight.ImageIndex = 8;


            // everything else
            RefreshControls( DockingUserControlModel.HasCurrentProject() );
            // The engineering (canvas) profile entry in the profile drop-down appears only when
            // the model reports support for it.
            this.menuItemEngineeringProfile.Visible = ProfileUserControlModel.SupportsEngineeringProfiles;       
        }
        #endregion


        #region refreshcontrols
        /// <summary>
        /// First every button takes the project-wide enabled flag. Then the four
        /// selection-dependent buttons are recomputed from the list model, and that second value
        /// replaces the flag for them. With no selection they end up disabled even when enabled is
        /// true.
        /// </summary>
        protected override void RefreshControls( bool enabled )
        {
            // toolbar
            foreach ( ToolBarButton button in toolBarProfileElementManager.Buttons )
            {
                button.Enabled = enabled;
            }

            // This is not bound to the listviewcontrol because we need to updated the toolbar even if the user isn't tied to the list view
            this.toolBarButtonDelete.Enabled =
                ProfileUserControlModel.ProfileElementListViewEditorModel.Count > 0 &&
                ProfileUserControlModel.ProfileElementListViewEditorModel.Position > -1;

            this.toolBarButtonRename.Enabled =
                ProfileUserControlModel.ProfileElementListViewEditorModel.Count > 0 &&
                ProfileUserControlModel.ProfileElementListViewEditorModel.Position > -1;

            this.dropDownToolBarButtonProfile.Enabled =
                ProfileUserControlModel.ProfileElementListViewEditorModel.Count > 0 &&
                ProfileUserControlModel.ProfileElementListViewEditorModel.Position > -1;

            this.toolBarButtonEdit.Enabled =
                ProfileUserControlModel.ProfileElementListViewEditorModel.Count > 0 &&
                ProfileUserControlModel.ProfileElementListViewEditorModel.Position > -1;

            // children
            base.RefreshControls( enabled );
        }
        #endregion
        #endregion

        #endregion

        #region Private Properties

        /// <summary>
        /// Cast of the base model to the profile manager model; throws InvalidCastException if a
        /// different model type was loaded.
        /// </summary>
        private ProfileManagerListViewControlModel ProfileUserControlModel
        {
            get { return (ProfileManagerListViewControlModel) UserControlModel; }
        }

        #endregion

        #region Event Handlers

        #region Event Channels

        #region ShowFormRequestedHandler
        /// <summary>
        /// Only the two profile request types are acted on; every other request type falls to
        /// default and is ignored. Both open the plain viewer for the list's current position, not
        /// for any id the request carries, passing the temporary flag through to the viewer form.
        /// </summary>
        private void ShowFormRequestedEventChannel_ShowFormRequested( object sender, ShowFormRequestedEventArgs e )
        {
            switch ( e.ShowFormRequestType )
            {
                case ShowFormRequestType.ShowProfileForm:
                // The parent form model's profile commands ask for the profile they made this way.
                case ShowFormRequestType.ViewSpecificProfile:
                    // The profile actions send the new profile's id as the context and the
                    // temporary flag as IsTemporary.
                    bool isTempProfile = e.IsTemporary;
                    ViewSelectedProfile( isTempProfile );
                    break;
                default:
                    break;
            }
        }
        #endregion ShowFormRequestedHandler
        #endregion

        #region form_Closed 
        /// <summary>
        /// Runs for every form passed to RegisterProfileForm. Hashtable.Remove on a key that is
        /// already gone does nothing.
        /// </summary>
        private void form_Closed( object sender, EventArgs e )
        {
            m_openedProfileFormsToId.Remove( sender );
        }
        #endregion

        #region menuitemprofile_click 
        /// <summary>
        /// Builds a throwaway button carrying the "Profile" tag so the menu item takes the same
        /// path as a toolbar click.
        /// </summary>
        private void menuItemProfile_Click( object sender, EventArgs e )
        {
            ToolBarButton tb = new ToolBarButton();
            tb.Tag = "Profile";

            this.toolBarProfileElementManager_ButtonClick( this, new ToolBarButtonClickEventArgs( tb ) );
        }
        #endregion menuitemprofile_click 

        #region menuitemengineeringprofile_click 
        /// <summary>
        /// Same routing trick with the "CanvasProfile" tag, which leads to the canvas viewer.
        /// </summary>
        private void menuItemEngineeringProfile_Click( object sender, EventArgs e )
        {
            ToolBarButton tb = new ToolBarButton();
            tb.Tag = "CanvasProfile";

            this.toolBarProfileElementManager_ButtonClick( this, new ToolBarButtonClickEventArgs( tb ) );
        }
        #endregion menuitemengineeringprofile_click 

        #region ToolBarButtonClick
        /// <summary>
        /// Dispatches on the button's Tag string; a tag matching no case, such as a null one, does
        /// nothing. Clicking the body of the profile drop-down button arrives as "ProfileDropdown"
        /// and opens the plain viewer, just like the "Profile" menu item.
        /// </summary>
        private void toolBarProfileElementManager_ButtonClick( object sender, ToolBarButtonClickEventArgs e )
        {
            switch ( (string) e.Button.Tag )
            {
                case ("New"):
                    HandleClickNew( null, EventArgs.Empty );
                    break;
                case ("AutoNew"):
                    HandleClickAutoNew( null, EventArgs.Empty );
                    break;
                case ("Delete"):
                    this.listViewControlProfileElementManager.DeleteSelectedItems();
                    break;
                case ("Edit"):
                    EditProfile( false );
                    break;
                case ("Rename"):
                    // NotifyActiveSelectionChanged is called after the rename so that other
                    // listeners see the new name for the active element.
                    this.listViewControlProfileElementManager.RenameFocusedItem();
                    NotifyActiveSelectionChanged();
                    break;
                case ("Profile"):
                case ("ProfileDropdown"):
                    ViewProfile( null, EventArgs.Empty );
                    break;
                case ("CanvasProfile"):
                    ViewCanvasProfile( null, EventArgs.Empty );
                    break;
                case ("Highlight"):
                    // The toggle has already flipped its Pushed state by the time ButtonClick
                    // fires, so reading it here gives the new on/off value.
                    m_isHighlightOn = toolBarButtonHighlight.Pushed;
                    UpdateProfileHighlight();
                    break;
                case ("Help"):
                    HtmlHelp.ShowHelp( this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TOC, "35075" );
                    break;
            }
        }
        #endregion

        #region HandleClickNew
        /// <summary>
        /// A new element is added and committed first, so the editor opened by EditProfile(true)
        /// works on a stored row. The editor's Closed handler later decides whether that row is
        /// kept.
        /// </summary>
        private void HandleClickNew( object sender, EventArgs e )
        {
            int newId = this.listViewControlProfileElementManager.ListViewModel.AddNew();
            this.listViewControlProfileElementManager.ListViewModel.Commit();
            EditProfile( true );
        }
        #endregion HandleClickNew

        #region HandleClickAutoNew
        private void HandleClickAutoNew( object sender, EventArgs e )
        {
            // Auto-creation is delegated to the parent form's command, which may later raise the
            // show-form requests handled above.
            ProfileUserControlModel.ParentFormUIModel.ExecuteCommand( CommandType.AutoCreateProfile );
        }
        #endregion HandleClickAutoNew

        #region listViewControl_PositionChanged
        /// <summary>
        /// Toolbar and selection listeners are notified on every move. Highlighting is refreshed
        /// only when a real row is current (Position &gt;= 0), so moving to -1 leaves the previous
        /// highlight untouched.
        /// </summary>
        private void listViewControlProfileElementManager_PositionChanged( object aobject, PositionEventArgs apea )
        {
            NotifyActiveSelectionChanged();

            if ( apea.Position >= 0 )
            {
                UpdateProfileHighlight();
            }
        }
        #endregion listViewControlProfileElementManager_PositionChanged

        #region listViewControl_SelectionEdited
        /// <summary>
        /// An edit gesture on the selection opens the plain viewer rather than the editor.
        /// </summary>
        private void listViewControl_SelectionEdited( object aobject, SelectionEditedEventArgs e )
        {
            ViewProfile( null, EventArgs.Empty );
        }
        #endregion listViewControl_SelectionEdited

        #region listViewControl_ItemsChanged
        /// <summary>
        /// Same enable rule as in RefreshControls, applied again after each list change so that,
        /// for instance, deleting the last item (Count 0) disables Delete, Rename, Edit and the
        /// profile drop-down.
        /// </summary>
        private void listViewControl_ItemsChanged( object aobject, ItemsChangedEventArgs e )
        {
            this.toolBarButtonDelete.Enabled =
                ProfileUserControlModel.ProfileElementListViewEditorModel.Count > 0 &&
                ProfileUserControlModel.ProfileElementListViewEditorModel.Position > -1;

            this.toolBarButtonRename.Enabled =
                ProfileUserControlModel.ProfileElementListViewEditorModel.Count > 0 &&
                ProfileUserControlModel.ProfileElementListViewEditorModel.Position > -1;

            this.dropDownToolBarButtonProfile.Enabled =
                ProfileUserControlModel.ProfileElementListViewEditorModel.Count > 0 &&
                ProfileUserControlModel.ProfileElementListViewEditorModel.Position > -1;

            this.toolBarButtonEdit.Enabled =
                ProfileUserControlModel.ProfileElementListViewEditorModel.Count > 0 &&
                ProfileUserControlModel.ProfileElementListViewEditorModel.Position > -1;
        }
        #endregion listViewControl_ItemsChanged

        #region listViewControl_MenuRequested
        /// <summary>
        /// Changes the framework-built context menu in place before it is shown. With a selection,
        /// the three Add(0, …) calls each push earlier inserts down, so the menu starts with View
        /// Profile, View Canvas Profile, then a separator. The last item is then removed and Edit
        /// is appended at the end. With no selection, the first item is replaced by a New entry
        /// bound to HandleClickNew.
        /// </summary>
        private void listViewControl_MenuRequested( object aobject, ListViewControlMenuEventArgs e )
        {
            // if something is selected:
            if ( ( (ListViewControl) aobject ).ListView.SelectedItems.Count > 0 )
            {
                e.ContextMenu.MenuItems.Add( 0, new MenuItem( "-" ) );
                e.ContextMenu.MenuItems.Add( 0, new MenuItem( TextManager.Current["menuViewCanvasProfile"], new EventHandler( ViewCanvasProfile ) ) );
                e.ContextMenu.MenuItems.Add( 0, new MenuItem( TextManager.Current["menuViewProfile"], new EventHandler( ViewProfile ) ) );
                // give the right border
                e.ContextMenu.MenuItems.RemoveAt( e.ContextMenu.MenuItems.Count - 1 );
                e.ContextMenu.MenuItems.Add( e.ContextMenu.MenuItems.Count, new MenuItem( TextManager.Current["frameworkWinFormsEdit"], new EventHandler( HandleEditProfile ) ) );
            }
            else // otherwise give people the ability to add:
            {
                e.ContextMenu.MenuItems.RemoveAt( 0 );
                e.ContextMenu.MenuItems.Add( 0, new MenuItem( TextManager.Current["rightclickmenunew"], new EventHandler( HandleClickNew ) ) );
            }
        }
        #endregion listViewControl_MenuRequested

        #region ViewProfile & ViewCanvasProfile
        private void ViewProfile( object sender, EventArgs e )
        {
            ViewSelectedProfile( false );
        }

        /// <summary>
        /// Highlighting is refreshed after the canvas viewer opens, using the current toggle state.
        /// </summary>
        private void ViewCanvasProfile( object sender, EventArgs e )
        {
            ViewSelectedCanvasProfile();
            UpdateProfileHighlight();
        }
        #endregion ViewProfile & ViewCanvasProfile

        /// <summary>
        /// Does nothing when no row is current or ValidateProfileSelection rejects the selection.
        /// IsValid returns null when the profile can be shown; any other string is shown as a
        /// warning instead. If a plain viewer for this element is already open, it is restored and
        /// focused rather than duplicated. Otherwise a new viewer is shown with the model's owner
        /// window and registered under the positive id.
        /// </summary>
        private void ViewSelectedProfile( bool isTempProfile )
        {
            if( ProfileUserControlModel.ProfileElementListViewEditorModel.Position != -1 )
            {
                if ( !ProfileUserControlModel.ValidateProfileSelection() )
                {
                    return;
                }

                int profileElementId = ProfileUserControlModel.ProfileElementListViewEditorModel.ElementId;

                string message = ProfileUserControlModel.IsValid();

                if ( message == null )
                {
                    Form currentForm = GetForm( profileElementId );

                    if ( currentForm != null )
                    {
                        currentForm.WindowState = FormWindowState.Normal;
                        currentForm.Focus();
                        return;
                    }

                    ProfileElementViewerForm profileElementViewerForm = 
                        new ProfileElementViewerForm(
                            ProfileUserControlModel.NewProfileElementViewerFormModel(),
                            ProfileUserControlModel.ScenarioAnimationOptionsControlModel,
                            isTempProfile
                        );

                    FormLibrary.Show( profileElementViewerForm, ProfileUserControlModel.OwnerWindow );
                    
                    RegisterProfileForm( profileElementViewerForm, profileElementId );
                }
                else
                {
                    MessageBoxLibrary.ShowWarning( message, UserControlModel.ApplicationDescription.Label );
                }
            }
        }

        #region ViewSelectedCanvasProfile
        /// <summary>
        /// Follows the same selection checks and reuse rule as ViewSelectedProfile but looks up the
        /// negated id; it has no IsValid check. The project must be an IStormSewerProject and the
        /// application model an IDomainApplicationModel, or the casts below throw.
        /// </summary>
        private void ViewSelectedCanvasProfile()
        {
            if ( ProfileUserControlModel.ProfileElementListViewEditorModel.Position != -1 )
            {
                if ( !ProfileUserControlModel.ValidateProfileSelection() )
                {
                    return;
                }

                int profileElementId = ProfileUserControlModel.ProfileElementListViewEditorModel.ElementId;

                Form currentForm = GetForm( -profileElementId );

                if ( currentForm != null )
                {
                    currentForm.WindowState = FormWindowState.Normal;
                    currentForm.Focus();
                    return;
                }

                IDomainProject project = ProfileUserControlModel.CurrentProject;
                IStormSewerProject stormSewerProject = ( IStormSewerProject )project;
                IApplicationModel applicationModel = project.ProjectManager.ApplicationModel;

                ProfileCanvasManager profileCanvasManager = new ProfileCanvasManager( ( IDomainApplicationModel )applicationModel, project, profileElementId );

                CanvasLibrary.Framework.ICanvasProfileSettings settings = ProfileUserControlModel.CanvasProfileSettingsFor( profileElementId );
                // Grid attributes from the element's stored canvas settings are applied to the new
                // canvas manager before the form model is built from both.
                settings.CanvasOptions.SetGridAttributes( profileCanvasManager );

                CanvasLibrary.Framework.Windows.Forms.Domain.ICanvasAnnotationTableFieldDescriptorManager tableFieldDescriptorManager = profileCanvasManager.CanvasAnnotationTableFieldDescriptorManager;
                CanvasLibrary.Framework.Windows.Forms.Domain.CanvasAnnotationTableFieldElementManager tableFieldElementManager = ( CanvasLibrary.Framework.Windows.Forms.Domain.CanvasAnnotationTableFieldElementManager )stormSewerProject.CanvasProfileSettingsManager.CanvasAnnotationTableFieldElementManager;
                // The project's shared annotation table field element manager receives this canvas
                // manager's descriptor list before the form model reads descriptors.
                tableFieldElementManager.SetAnnotationTableFieldDescriptorList( tableFieldDescriptorManager );

                CanvasLibrary.Framework.Windows.Forms.Application.CanvasProfileDrawingFormModel canvasProfileDrawingFormModel =
                    new CanvasLibrary.Framework.Windows.Forms.Application.CanvasProfileDrawingFormModel(
                        applicationModel,
                        profileCanvasManager,
                        settings,
                        delegate
                        {
                            // The delegate fetches the element manager from the project each time
                            // it is called instead of capturing the instance.
                            return stormSewerProject.CanvasProfileSettingsManager.CanvasAnnotationTableFieldElementManager;
                        },
                        tableFieldDescriptorManager.AnnotationTableFieldDescriptors,
                        ProfileUserControlModel.FeatureManager 
                    );
                // The canvas manager uses the undo manager owned by the form model, so it can only
                // be set once that model exists.
                profileCanvasManager.SetUndoManager( canvasProfileDrawingFormModel.UndoManager );

                CanvasLibrary.Framework.Windows.Forms.Forms.CanvasProfileDrawingForm form = new CanvasLibrary.Framework.Windows.Forms.Forms.CanvasProfileDrawingForm( canvasProfileDrawingFormModel );
                // Form and model are linked both ways after construction: the model gets the
                // window and the canvas manager gets the form's drawing control.
                canvasProfileDrawingFormModel.Win32Window = form;
                profileCanvasManager.CanvasDrawingControl = form.CanvasDrawingControl;

                FormLibrary.Show( form, ProfileUserControlModel.OwnerWindow );

                // Registered under the negated id so GetForm(-id) finds it and it does not clash
                // with a plain viewer of the same element.
                RegisterProfileForm( form, -profileElementId );
            }
        }
        #endregion ViewSelectedCanvasProfile

        /// <summary>
        /// Turning the toggle off clears the highlight, and turning it on highlights the current
        /// selection through the model.
        /// </summary>
        private void UpdateProfileHighlight()
        {
            if ( m_isHighlightOn )
            {
                ProfileUserControlModel.HighlightProfileSelection();
            }
            else
            {
                ProfileUserControlModel.ClearProfileHighlight();
            }
        }


        #region HandleEditProfile
        private void HandleEditProfile( object sender, EventArgs e )
        {
            EditProfile( false );
        }
        #endregion HandleEditProfile

        #region EditProfile
        /// <summary>
        /// Works on the list's current position and does nothing when it is -1. New elements skip
        /// ValidateProfileSelection. The editor for the active selection gets a separate Closed
        /// handler for new and existing elements.
        /// </summary>
        private void EditProfile( bool isnew )
        {
            if ( ProfileUserControlModel.ProfileElementListViewEditorModel.Position != -1 )
            {
                if ( !isnew )
                {
                    if ( !ProfileUserControlModel.ValidateProfileSelection() )
                    {
                        return;
                    }
                }

                ProfileElementEditorModel profileElementEditorModel = (ProfileElementEditorModel) ProfileUserControlModel.GetActiveSelectionEditorModel();
                ProfileElementEditorFormModel profileElementEditorFormModel = profileElementEditorModel.FormModel;
                profileElementEditorFormModel.ProfileElementEditorModel = profileElementEditorModel;

                ProfileElementEditorForm profileElementEditorForm = new ProfileElementEditorForm(
                    profileElementEditorFormModel,
                    ProfileUserControlModel.ProfileElementListViewEditorModel );

                if ( isnew )
                {
                    profileElementEditorForm.Closed += HandleEditNewProfileEditor_Closed;
                }
                else
                {
                    profileElementEditorForm.Closed += HandleEditExistingProfileEditor_Closed;
                }

                // The owner window is disabled before showing, so the editor behaves modally. Each
                // Closed handler re-enables it; without that the owner would stay disabled.
                FormLibrary.DisableOwnerWindow( profileElementEditorFormModel.OwnerWindow );
                FormLibrary.Show( profileElementEditorForm, profileElementEditorFormModel.OwnerWindow );
            }
        }

        /// <summary>
        /// Cancel removes the last list row, assuming HandleClickNew appended the new element at
        /// the end; with 5 rows it removes index 4. OK opens the plain viewer and Yes opens the
        /// canvas viewer for the current selection. RefreshPosition runs in every case.
        /// </summary>
        private void HandleEditNewProfileEditor_Closed( object sender, EventArgs e )
        {
            ProfileElementEditorModel profileElementEditorModel = (ProfileElementEditorModel) ProfileUserControlModel.GetActiveSelectionEditorModel();
            FormLibrary.EnableOwnerWindow( profileElementEditorModel.FormModel.OwnerWindow );

            if ( ((Form) sender).DialogResult == DialogResult.Cancel )
            {
                int[] indicesToDelete = new int[] { this.listViewControlProfileElementManager.ListViewModel.Count - 1 };
                this.listViewControlProfileElementManager.ListViewModel.RemoveIndices( indicesToDelete );
            }
            else if ( ((Form) sender).DialogResult == DialogResult.OK )
            {
                ViewProfile( null, null );
            }
            else if ( ((Form) sender).DialogResult == DialogResult.Yes )
            {
                ViewCanvasProfile( null, null );
            }
            ProfileUserControlModel.ProfileElementListViewEditorModel.RefreshPosition();
        }

        /// <summary>
        /// The element id is read before anything else so it can locate open viewers. On OK or Yes,
        /// any open viewer of that kind is closed first. Otherwise the View call would only focus
        /// the old window instead of opening one that shows the edited data.
        /// </summary>
        private void HandleEditExistingProfileEditor_Closed( object sender, EventArgs e )
        {
            int elementId = ProfileUserControlModel.ProfileElementListViewEditorModel.ElementId;
            ProfileElementEditorModel profileElementEditorModel = ( ProfileElementEditorModel )ProfileUserControlModel.GetActiveSelectionEditorModel();
            FormLibrary.EnableOwnerWindow( profileElementEditorModel.FormModel.OwnerWindow );

            if ( ( ( Form ) sender ).DialogResult == DialogResult.OK )
            {
                Form currentForm = GetForm( elementId );
                if ( currentForm != null )
                {
                    // Closing raises form_Closed, which removes the table entry, so the
                    // ViewProfile call that follows finds nothing and builds a new viewer.
                    currentForm.Close();
                }
                ViewProfile( null, null );
            }
            else if ( ( ( Form ) sender ).DialogResult == DialogResult.Yes )
            {
                Form currentForm = GetForm( -elementId );
                if ( currentForm != null )
                {
                    currentForm.Close();
                }
                ViewCanvasProfile( null, null );
            }
            ProfileUserControlModel.ProfileElementListViewEditorModel.RefreshPosition();
        }
        #endregion HandleEditProfile

        /// <summary>
        /// The list view's stored confirmation prompt decides the outcome, and its return value
        /// becomes Cancel, so true stops the delete.
        /// </summary>
        private void listViewControlProfileElementManager_ConfirmDeleteRequested( object sender, CancelEventArgs e )
        {
            e.Cancel = listViewControlProfileElementManager.StandardStoredConfirmationUndoDeletePromptHandler();
        }
        #endregion
    }

}
