using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Mapping;
using Syrofen.Mapping.Adapting;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Manager;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Application;

namespace Syrofen.Drawing.Control.Components
{
    public class ProfileUserControl : Syrofen.Framework.Windows.Forms.Components.SyrofenDockingUserControl
    {
        protected Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlProfileElementManager;
        protected ToolStripEx toolStripProfileElementManager;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripButton toolStripButtonRename;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
        protected System.Windows.Forms.ToolStripButton toolStripButtonProfile;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
        private System.Windows.Forms.ToolStripButton toolStripButtonAfterDraw;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
  
        /// <summary>
        /// dictionary of opened forms
        /// </summary>
        private System.Collections.IDictionary m_openedProfileForms = new System.Collections.Hashtable(); // form , profile element
        private bool m_isHighlightOn = false;

        private int m_NewProfileIndex = -1;
        private object m_toolbarLock = new object();

        public ProfileUserControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                DisposeEvents();
 
                if (UserControlModel != null)
                    UserControlModel.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileUserControl));
            this.listViewControlProfileElementManager = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.toolStripProfileElementManager = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonProfile = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAfterDraw = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripProfileElementManager.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewControlProfileElementManager
            // 
            this.listViewControlProfileElementManager.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlProfileElementManager.Dock = DockStyle.Fill;
            this.listViewControlProfileElementManager.ListViewLargeImageList = null;
            this.listViewControlProfileElementManager.ListViewModel = null;
            this.listViewControlProfileElementManager.ListViewSmallImageList = null;
            this.listViewControlProfileElementManager.Location = new System.Drawing.Point(0, 25);
            this.listViewControlProfileElementManager.Name = "listViewControlProfileElementManager";
            this.listViewControlProfileElementManager.OverrideDoubleClick = false;
            this.listViewControlProfileElementManager.Size = new System.Drawing.Size(250, 350);
            this.listViewControlProfileElementManager.TabIndex = 0;
            this.listViewControlProfileElementManager.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(listViewControl_MenuRequested);
            // 
            // toolStripProfileElementManager
            // 
            this.toolStripProfileElementManager.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripProfileElementManager.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripSeparator1,
            this.toolStripButtonEdit,
            this.toolStripButtonProfile,
            this.toolStripButtonAfterDraw,
            this.toolStripButtonHelp});
            this.toolStripProfileElementManager.Location = new System.Drawing.Point(0, 0);
            this.toolStripProfileElementManager.Name = "toolStripProfileElementManager";
            this.toolStripProfileElementManager.Size = new System.Drawing.Size(250, 25);
            this.toolStripProfileElementManager.TabIndex = 2;
            this.toolStripProfileElementManager.Text = "toolStrip1";
            this.toolStripProfileElementManager.ItemClicked += new ToolStripItemClickedEventHandler(toolStripProfileElementManager_ItemClicked);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNew.Image")));
            this.toolStripButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonNew.Tag = "New";
            this.toolStripButtonNew.ToolTipText = "New";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDelete.Tag = "Delete";
            this.toolStripButtonDelete.ToolTipText = "Delete";
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRename.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRename.Image")));
            this.toolStripButtonRename.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonRename.Tag = "Rename";
            this.toolStripButtonRename.ToolTipText = "Rename";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEdit.Image")));
            this.toolStripButtonEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonEdit.Tag = "Edit";
            this.toolStripButtonEdit.ToolTipText = "Edit";
            // 
            // toolStripButtonProfile
            // 
            this.toolStripButtonProfile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonProfile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonProfile.Image")));
            this.toolStripButtonProfile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonProfile.Name = "toolStripButtonProfile";
            this.toolStripButtonProfile.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonProfile.Tag = "Profile";
            this.toolStripButtonProfile.ToolTipText = "Profile";
            // 
            // toolStripButtonAfterDraw
            // 
            this.toolStripButtonAfterDraw.CheckOnClick = true;
            this.toolStripButtonAfterDraw.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAfterDraw.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAfterDraw.Image")));
            this.toolStripButtonAfterDraw.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAfterDraw.Name = "toolStripButtonAfterDraw";
            this.toolStripButtonAfterDraw.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonAfterDraw.Tag = "HighlightProfile";
            this.toolStripButtonAfterDraw.ToolTipText = "Highlight Profile";
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
            this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonHelp.Tag = "Help";
            this.toolStripButtonHelp.ToolTipText = "Help";
            // 
            // ProfileUserControl
            // 
            this.Controls.Add(this.listViewControlProfileElementManager);
            this.Controls.Add(this.toolStripProfileElementManager);
            this.Enabled = false;
            this.Name = "ProfileUserControl";
            this.Size = new System.Drawing.Size(250, 375);
            this.toolStripProfileElementManager.ResumeLayout(false);
            this.toolStripProfileElementManager.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public override void LoadUserControl(SyrofenContainerControlModel usercontrolmodel) {
            base.LoadUserControl(usercontrolmodel);

            // disable buttons if the element table does not contain any element
            toolStripButtonDelete.Enabled = ProfileUserControlModel.ProfileListViewEditorModel.Count > 0;
            toolStripButtonRename.Enabled = ProfileUserControlModel.ProfileListViewEditorModel.Count > 0;
            toolStripButtonProfile.Enabled = ProfileUserControlModel.ProfileListViewEditorModel.Count > 0;
            toolStripButtonEdit.Enabled = ProfileUserControlModel.ProfileListViewEditorModel.Count > 0;
        }

        public void DoLazyInitialization() {
            // Binds the list to its model on first use; InitializeBindings rebinds after assigning
            // the model.
            listViewControlProfileElementManager.BindToListViewModel();
        }

        /// <summary>
        /// Gets the form that is currently opened for the specified ProfileAttributeElement
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public System.Windows.Forms.Form GetForm(ProfileAttributeElement element) {
            System.Collections.IDictionaryEnumerator enumerator;

            // Linear search over the open forms, matching by element ID rather than by reference,
            // so a different instance of the same element finds its form. Returns null when no
            // form is open for that ID.
            for (enumerator = m_openedProfileForms.GetEnumerator(); enumerator.MoveNext();) {
                if (((ProfileAttributeElement)enumerator.Value).ID == element.ID) {
                    return ((System.Windows.Forms.Form) (enumerator.Key));
                }
            }

            return null;
        }

        /// <summary>
        /// Registers the form of a specific element
        /// </summary>
        /// <param name="form"></param>
        /// <param name="element"></param>
        public void RegisterProfileForm(System.Windows.Forms.Form form, ProfileAttributeElement element) {
            // Keyed by form, so registering the same form again replaces its element; form_Closed
            // removes the entry when the form closes.
            m_openedProfileForms[form] = element;
            form.Closed += form_Closed;
        }

        #region ISyrofenDockingUserControl Overrides

        protected override void InitializeBindings() {
            // Unbinds before swapping the model so the list does not stay attached to the previous
            // project's model.
            listViewControlProfileElementManager.UnbindToListViewModel();
            listViewControlProfileElementManager.ListViewModel = ProfileUserControlModel.ProfileListViewEditorModel;
            listViewControlProfileElementManager.BindToListViewModel();           
            listViewControlProfileElementManager.ListView.MultiSelect = true;

            InitializeHelpEx(this, "35075");
        }

        protected override void InitializeEvents() {
            (UserControlModel as SyrofenDockingUserControlModel).ShowFormRequestedEventChannel.ShowFormRequested += ShowFormRequestedEventChannel_ShowFormRequested;            

            listViewControlProfileElementManager.ItemsChanged += listViewControl_ItemsChanged;
            listViewControlProfileElementManager.SelectionEdited += listViewControl_SelectionEdited;
            listViewControlProfileElementManager.PositionChanged += listViewControlProfileElementManager_PositionChanged;

            base.InitializeEvents();
        }

        /// <summary>
        /// Must mirror InitializeEvents exactly; Dispose calls this before disposing the model so
        /// no handler outlives the control.
        /// </summary>
        protected override void DisposeEvents() {
            (UserControlModel as SyrofenDockingUserControlModel).ShowFormRequestedEventChannel.ShowFormRequested -= ShowFormRequestedEventChannel_ShowFormRequested;
            

            listViewControlProfileElementManager.ItemsChanged -= listViewControl_ItemsChanged;
            listViewControlProfileElementManager.SelectionEdited -= listViewControl_SelectionEdited;
            listViewControlProfileElementManager.PositionChanged -= listViewControlProfileElementManager_PositionChanged;
        }

        protected override void InitializeText() {
            toolStripButtonDelete.ToolTipText = TextManager.Current["tooltipDelete"];
            toolStripButtonEdit.ToolTipText = TextManager.Current["tooltipEdit"];
            toolStripButtonNew.ToolTipText = TextManager.Current["tooltipNew"];
            toolStripButtonProfile.ToolTipText = TextManager.Current["tooltipViewProfile"];
            toolStripButtonRename.ToolTipText = TextManager.Current["tooltipRename"];
            toolStripButtonAfterDraw.ToolTipText = TextManager.Current["tooltipHighlightProfile"];
            toolStripButtonHelp.ToolTipText = TextManager.Current["tooltipHelp"];
        }

        protected override void InitializeVisually() {
            if (components == null) {
                components = new System.ComponentModel.Container();
            }


            // Image lists are created on the components container so Dispose releases them
            // together with the control.
            ImageList listViewSmallImageList = new ImageList(this.components);
            listViewSmallImageList.Images.Add(GraphicResourceManager.Current["profile"] as Icon);
            listViewControlProfileElementManager.ListViewSmallImageList = listViewSmallImageList;

            ImageList listViewToolImageList = new ImageList(this.components);
            listViewToolImageList.Images.Add(GraphicResourceManager.Current["new"] as Icon);
            listViewToolImageList.Images.Add(GraphicResourceManager.Current["delete"] as Icon);
            listViewToolImageList.Images.Add(GraphicResourceManager.Current["edit"] as Icon);
            listViewToolImageList.Images.Add(GraphicResourceManager.Current["rename"] as Icon);
            listViewToolImageList.Images.Add(GraphicResourceManager.Current["profile"] as Icon);
            listViewToolImageList.Images.Add(GraphicResourceManager.Current["help"] as Icon);
            listViewToolImageList.Images.Add(GraphicResourceManager.Current["profilepressure"] as Icon);
            listViewToolImageList.Images.Add(GraphicResourceManager.Current["afterdraw"] as Icon);
            toolStripProfileElementManager.ImageList = listViewToolImageList;

            // These indices must match the order of the Add calls above; index 6 is loaded but
            // given to no button.
            toolStripButtonNew.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;
            toolStripButtonEdit.ImageIndex = 2;
            toolStripButtonRename.ImageIndex = 3;
            toolStripButtonProfile.ImageIndex = 4;
            toolStripButtonHelp.ImageIndex = 5;
            toolStripButtonAfterDraw.ImageIndex = 7;

            RefreshControls(DockingUserControlModel.HasCurrentProject());
        }

        protected override void HandleProjectEventChannel_ProjectOpened(object sender, Framework.Application.ProjectEventArgs e) {
            // Events for projects other than the current one are ignored. e.Project is
            // dereferenced here before the null test on the next line, so a null project cannot
            // reach that test.
            if (e.Project != e.Project.ProjectManager.CurrentProject)
                return;

            if (e.Project != null && e.Project.IsOpen)
                InitializeBindings();
            base.HandleProjectEventChannel_ProjectOpened(sender, e);
        }

        protected override void RefreshControls(bool enabled) {
            // Every toolbar item first follows the project state, then the profile-dependent
            // buttons are narrowed to a non-empty list. New and Help stay enabled whenever a
            // project is open.
            for (int i = 0; i < toolStripProfileElementManager.Items.Count; i++)
                toolStripProfileElementManager.Items[i].Enabled = enabled;

            toolStripButtonDelete.Enabled = ProfileUserControlModel.ProfileListViewEditorModel.Count > 0;
            toolStripButtonRename.Enabled = ProfileUserControlModel.ProfileListViewEditorModel.Count > 0;
            toolStripButtonProfile.Enabled = ProfileUserControlModel.ProfileListViewEditorModel.Count > 0;
            toolStripButtonEdit.Enabled = ProfileUserControlModel.ProfileListViewEditorModel.Count > 0;
            toolStripButtonAfterDraw.Enabled = ProfileUserControlModel.ProfileListViewEditorModel.Count > 0;

            base.RefreshControls(enabled);
        }

        protected virtual void ViewProfile(object sender, System.EventArgs e) {
        }

        protected virtual void ViewCanvasProfile(object sender, System.EventArgs e) {
        }

        protected virtual void ViewNewProfile(object sender, EventArgs e) {
        }

        #endregion

        #region Properties

        protected ProfileUserControlModel ProfileUserControlModel {
            get { return (ProfileUserControlModel)UserControlModel; }
        }

        protected bool IsHighlightOn {
            get { return m_isHighlightOn; }
        }

        protected bool IsTempProfile { get; set; }

        #endregion
     
        #region EventHandlers

        private void toolStripProfileElementManager_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            // All handlers run on the UI thread, so this lock does not prevent re-entry from
            // nested message loops on that same thread.
            lock (m_toolbarLock) {
                // Toolbar buttons are routed by their Tag string, not by reference, so a button's
                // Tag must match one of these case labels exactly or the click is silently
                // ignored. "CanvasProfile" has no button in this toolbar and is only reached if a
                // subclass adds one with that Tag.
                switch ((string)e.ClickedItem.Tag) {
                    case "New":
                        HandleClickNew(null, System.EventArgs.Empty);
                        break;
                    case "Delete":
                        HandleClickDelete(null, System.EventArgs.Empty);
                        break;
                    case "Edit":
                        EditProfile(false);
                        break;
                    case "Rename":
                        listViewControlProfileElementManager.RenameFocusedItem();
                        base.NotifyActiveSelectionChanged();
                        break;
                    case "Profile":
                        ViewProfile(null, System.EventArgs.Empty);
                        break;
                    case "CanvasProfile":
                        ViewCanvasProfile(null, System.EventArgs.Empty);
                        break;
                    case "HighlightProfile":
                        // CheckOnClick has already flipped Checked before ItemClicked fires, so
                        // the old state is read here and negated. HandleToggleAfterDraw sets
                        // Checked itself and then copies it without negation; the two paths must
                        // not be merged without accounting for this.
                        m_isHighlightOn = !toolStripButtonAfterDraw.Checked;
                        UpdateAfterDraw();
                        break;
                    case "Help":
                        HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.Inline, 35075);
                        break;
                }
            }
        }

        private void HandleClickDelete(object sender, System.EventArgs e) {
            // save selected items before deletion
            int[] selectedItems = new int[listViewControlProfileElementManager.ListView.SelectedIndices.Count];
            listViewControlProfileElementManager.ListView.SelectedIndices.CopyTo(selectedItems, 0);
            
            listViewControlProfileElementManager.DeleteSelectedItems();
        }

        protected void HandleClickNew(object sender, System.EventArgs e) {
            // save the editing profile index
            m_NewProfileIndex = ((ProfileListViewEditorModel)(listViewControlProfileElementManager.ListViewModel)).AddProfile();
            EditProfile(true);
        }

        private void listViewControlProfileElementManager_PositionChanged(object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea) {
            // Selection changes are reported even for negative positions; only the highlight
            // redraw needs a real item.
            base.NotifyActiveSelectionChanged();

            //Highlight selected element
            if (apea.Position >= 0)
                UpdateAfterDraw();

        }

        protected virtual void UpdateAfterDraw() {
        }

        protected void HandleToggleAfterDraw(object sender, EventArgs e) {
            toolStripButtonAfterDraw.Checked = !toolStripButtonAfterDraw.Checked;
            m_isHighlightOn = toolStripButtonAfterDraw.Checked;

            UpdateAfterDraw();
        }

        private void listViewControl_SelectionEdited(object aobject, Syrofen.Framework.Adapting.SelectionEditedEventArgs e) {
            ViewProfile(null, System.EventArgs.Empty);
        }

        private void listViewControl_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e) {
            if (e.ItemChangeType == Syrofen.Framework.Adapting.ItemChangeType.Removed)
                ((ProfileListViewEditorModel)(listViewControlProfileElementManager.ListViewModel)).DeleteProfile((int)e.ItemIndices[0]);

            toolStripButtonDelete.Enabled = ProfileUserControlModel.ProfileListViewEditorModel.Count > 0;
            toolStripButtonEdit.Enabled = ProfileUserControlModel.ProfileListViewEditorModel.Count > 0;
            toolStripButtonRename.Enabled = ProfileUserControlModel.ProfileListViewEditorModel.Count > 0;
            toolStripButtonProfile.Enabled = ProfileUserControlModel.ProfileListViewEditorModel.Count > 0;
        }

        protected virtual void listViewControl_MenuRequested(object aobject, Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuEventArgs e) {
            // Menu items are inserted by position into a menu built by the list view control, so
            // the indices assume its default layout: with a selection, View goes first and a
            // separator second, the last default entry is dropped and Edit is appended. With no
            // selection the first default entry is replaced by New.
            if (((ListViewControl) aobject).ListView.SelectedItems.Count > 0) {
                e.ContextMenu.MenuItems.Add(0, new MenuItem(TextManager.Current["menuViewProfile"], ViewProfile));
                e.ContextMenu.MenuItems.Add(1, new MenuItem("-"));
                // The count is read after the two insertions above, so this removes the menu's
                // original last entry, not one added here.
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
                e.ContextMenu.MenuItems.Add(e.ContextMenu.MenuItems.Count, new MenuItem(TextManager.Current["frameworkWinFormsEdit"], HandleEditProfile));                
            }
            else {
                e.ContextMenu.MenuItems.RemoveAt(0);
                e.ContextMenu.MenuItems.Add(0, new MenuItem(TextManager.Current["rightclickmenunew"], HandleClickNew));
            }

        }

        // Handles the opening of an ProfileElementCreatorForm
        protected void HandleEditProfile(object sender, EventArgs e) {
            EditProfile(false);
        }

        protected void EditProfile(bool isnew) {
            // A new profile is edited even without a valid selection, because AddProfile has just
            // created it; existing profiles need a validated selection first.
            if (!isnew && !ProfileUserControlModel.ValidateProfileSelection())
                return;

            ProfileElementEditorModel model = (ProfileElementEditorModel)ProfileUserControlModel.GetActiveSelectionEditorModel();

            ProfileElementCreatorFormModel formModel = ProfileUserControlModel.NewProfileElementCreatorFormModel();
            formModel.ProfileElementEditorModel = model;

            ProfileElementCreatorForm form = new ProfileElementCreatorForm(formModel, ProfileUserControlModel.ProfileListViewEditorModel, isnew);

            if (isnew)
                form.Closed += HandleEditNewProfileEditor_Closed;
            else
                form.Closed += HandleEditExistingProfileEditor_Closed;

            // The window is locked before the editor is shown and unlocked in either Closed
            // handler, so every editor opened here must get one of those handlers attached or the
            // window stays disabled.
            HandleProfileFakeModalStart();

            FormLibrary.Show(form, ProfileUserControlModel.OwnerWindow, FormStartPosition.CenterParent);
        }

        // this should solve the problem of other opened non modal forms granting focus to its window.
        private void HandleProfileFakeModalStart() {
            Enabled = false;
            FormLibrary.DisableOwnerWindow(ProfileUserControlModel.OwnerWindow);
        }

        private void HandleProfileFakeModalStop() {
            Enabled = true;
            FormLibrary.EnableOwnerWindow(ProfileUserControlModel.OwnerWindow);
        }

        // Handles the closing of an opened ProfileElementCreatorForm
        private void HandleEditNewProfileEditor_Closed(object sender, EventArgs e) {
            HandleProfileFakeModalStop();

            // when "Cancel" is clicked, delete the new added profile; otherwise, it remains in the list
            if (((Form)sender).DialogResult == DialogResult.Cancel) {
                // The index saved by HandleClickNew is only removed if it still lies inside the
                // list; with the initial value of -1 this test is true for any list, so
                // m_NewProfileIndex must be set before the editor can close with Cancel.
                if (listViewControlProfileElementManager.ListViewModel.Count > m_NewProfileIndex) {
                    int[] arrayremoveindices = { m_NewProfileIndex };
                    listViewControlProfileElementManager.ListViewModel.RemoveIndices(arrayremoveindices);
                    // if the new added element is canceled, need to update the summary table
                    ((ProfileListViewEditorModel)(listViewControlProfileElementManager.ListViewModel)).DeleteProfile(arrayremoveindices[0]);
                }
            }
            else if (((Form)sender).DialogResult == DialogResult.OK) {
                ViewNewProfile(null, null);
            }
            // Reset so a later Cancel from an unrelated editor cannot remove a profile by a stale
            // index.
            m_NewProfileIndex = -1;
        }

        private void HandleEditExistingProfileEditor_Closed(object sender, EventArgs e) {
            HandleProfileFakeModalStop();

            if (((Form)sender).DialogResult == DialogResult.OK) {
                ViewProfile(null, null);
            }
        }

        // removes the form from the opened forms dictionary
        private void form_Closed(object sender, EventArgs e) {
            m_openedProfileForms.Remove(sender);
        }

        // Handles the request of opening a form
        private void ShowFormRequestedEventChannel_ShowFormRequested(object sender, ShowFormRequestedEventArgs e) {
            switch (e.ShowFormRequestType) {
                case ShowFormRequestType.CreateTempProfileElementRequested:
                    // The flag is set before ViewNewProfile so an override can tell a temporary
                    // profile from one created through the editor.
                    IsTempProfile = true;
                    ViewNewProfile(null, null);
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
