/*
 * Shows the current project's user notifications in a docking list view, with a toolbar and a
 * context menu to export them to CSV, show a report, copy messages, zoom to an element, open a
 * detail editor and build a selection by message id. Every data access goes through
 * UserNotificationControlModel, the base UserControlModel cast to its notification type.
 * InitializeBindings binds the list view to that model's UserNotificationEditorModel, and
 * InitializeEvents and DisposeEvents hook and unhook the list view events as a matched pair.
 * Toolbar enabled states are recomputed from the list model's Count and Position in
 * RefreshControls, SetupToolbar, the ItemsChanged and PositionChanged handlers and on every mouse
 * move. Zoom requests go through OnUserNotificationDoubleClicked, which prefers subscribers of
 * UserNotificationDoubleClicked and falls back to the delegate given to SetZoomToElementHandler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.ProjectWiseFacade;



namespace Syrofen.Framework.Windows.Forms.Components
{
    /// <summary>
    /// Docking control that fills a list view from the notification editor model and turns toolbar
    /// clicks, context menu picks and selection edits into model calls, zoom requests and detail
    /// forms.
    /// </summary>
    public class UserNotificationDockingListViewControl : SyrofenDockingUserControl
    {
        #region Public Events

        // *****************************************************************************
        // Events
        // *****************************************************************************
        public event ZoomToElementHandler UserNotificationDoubleClicked;
        #endregion Public Events

        #region Members

        /// <summary>
        /// Protected so that derived controls can reach the list view and its ListViewModel.
        /// CanZoom and CanEdit index into this list view through the model's Position.
        /// </summary>
        protected ListViewControlEx listViewControlUserNotification;
        private ToolTip toolTipListView;
        private ToolStripEx toolStripUserNotification;
        private System.Windows.Forms.ToolStripButton toolStripButtonDetails;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.ToolStripButton toolStripButtonReport;
        private System.Windows.Forms.ToolStripButton toolStripButtonCopy;
        /// <summary>
        /// Protected like the list view, so a derived control that overrides CanZoom can also
        /// change this button.
        /// </summary>
        protected System.Windows.Forms.ToolStripButton toolStripButtonZoomTo;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
        private System.Windows.Forms.ToolStripDropDownButton toolStripButtonCreateSelection;
        /// <summary>
        /// The only item in the CreateSelection drop-down. toolStripButtonCreateSelection_Click
        /// refreshes its text and enabled state on each click, because the caption contains the
        /// current message id.
        /// </summary>
        private ToolStripMenuItem menuItemSelectForMessageId;

        // *****************************************************************************
        // System-defined Members
        // *****************************************************************************
        private IContainer components;
       
        // *****************************************************************************
        // Application level members
        // *****************************************************************************
        private int m_intMouseX;
        private int m_intMouseY;
        /// <summary>
        /// Fallback zoom target set through SetZoomToElementHandler. CanZoom returns false while it
        /// is null, so zooming stays off until a host supplies it, even when
        /// UserNotificationDoubleClicked has subscribers.
        /// </summary>
        private ZoomToElementHandler m_delegateZoomToElementHandler;
        /// <summary>
        /// Created lazily by the Graphics property the first time MeasureString runs, then reused
        /// for every measurement. Dispose releases it.
        /// </summary>
        private Graphics m_graphics;        
        #endregion Members

        #region Methods

        #region Constructors and initialization

        // *****************************************************************************
        //
        // Method: UserNotificationDockingListViewControl()
        //
        // *****************************************************************************
        /// <summary>
        ///		The class constructor.
        /// </summary>
        public UserNotificationDockingListViewControl()
        {
            // InitializeComponent has to run first, because it creates
            // listViewControlUserNotification, and the next two lines dereference that list view.
            InitializeComponent();
            // With full row select, a click on any column selects the whole row. SelectedItems and
            // Position then follow the row the user clicked.
            listViewControlUserNotification.ListView.FullRowSelect = true;
            ListViewLibrary.SetLabelTipStyle(listViewControlUserNotification.ListView);
        }        
        
        // *****************************************************************************
        //
        // Method: InitializeComponent()
        //
        // *****************************************************************************
        private void InitializeComponent() 
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserNotificationDockingListViewControl));
            this.listViewControlUserNotification = new ListViewControlEx();
            this.toolTipListView = new System.Windows.Forms.ToolTip(this.components);
            this.toolStripUserNotification = new ToolStripEx();
            this.toolStripButtonDetails = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomTo = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCreateSelection = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuItemSelectForMessageId = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripUserNotification.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewControlUserNotification
            // 
            this.listViewControlUserNotification.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlUserNotification, "listViewControlUserNotification");
            this.listViewControlUserNotification.ListViewLargeImageList = null;
            this.listViewControlUserNotification.ListViewModel = null;
            this.listViewControlUserNotification.ListViewSmallImageList = null;
            this.listViewControlUserNotification.Name = "listViewControlUserNotification";
            this.listViewControlUserNotification.OverrideDoubleClick = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlUserNotification, ((bool)(resources.GetObject("listViewControlUserNotification.ShowHelp"))));
            // 
            // toolStripUserNotification
            // 
            this.toolStripUserNotification.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripUserNotification.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonDetails,
            this.toolStripButtonSave,
            this.toolStripButtonReport,
            this.toolStripButtonCopy,
            this.toolStripButtonZoomTo,
            this.toolStripButtonCreateSelection,
            this.toolStripButtonHelp});
            resources.ApplyResources(this.toolStripUserNotification, "toolStripUserNotification");
            this.toolStripUserNotification.Name = "toolStripUserNotification";
            this.toolStripUserNotification.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripUserNotification_ItemClicked);
            // 
            // toolStripButtonDetails
            // 
            this.toolStripButtonDetails.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDetails, "toolStripButtonDetails");
            this.toolStripButtonDetails.Name = "toolStripButtonDetails";
            this.toolStripButtonDetails.Tag = "Details";
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Tag = "Save";
            // 
            // toolStripButtonReport
            // 
            this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonReport, "toolStripButtonReport");
            this.toolStripButtonReport.Name = "toolStripButtonReport";
            this.toolStripButtonReport.Tag = "Report";
            // 
            // toolStripButtonCopy
            // 
            this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCopy, "toolStripButtonCopy");
            this.toolStripButtonCopy.Name = "toolStripButtonCopy";
            this.toolStripButtonCopy.Tag = "Copy";
            // 
            // toolStripButtonZoomTo
            // 
            this.toolStripButtonZoomTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonZoomTo, "toolStripButtonZoomTo");
            this.toolStripButtonZoomTo.Name = "toolStripButtonZoomTo";
            this.toolStripButtonZoomTo.Tag = "ZoomTo";
            // 
            // toolStripButtonCreateSelection
            // 
            this.toolStripButtonCreateSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCreateSelection.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemSelectForMessageId});
            resources.ApplyResources(this.toolStripButtonCreateSelection, "toolStripButtonCreateSelection");
            this.toolStripButtonCreateSelection.Name = "toolStripButtonCreateSelection";
            this.toolStripButtonCreateSelection.Tag = "CreateSelection";
            this.toolStripButtonCreateSelection.Click += new System.EventHandler(this.toolStripButtonCreateSelection_Click);
            // 
            // menuItemSelectForMessageId
            // 
            this.menuItemSelectForMessageId.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuItemSelectForMessageId.Name = "menuItemSelectForMessageId";
            resources.ApplyResources(this.menuItemSelectForMessageId, "menuItemSelectForMessageId");
            this.menuItemSelectForMessageId.Click += new System.EventHandler(this.HandleCreateSelectionForCurrentMessageId);
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // UserNotificationDockingListViewControl
            // 
            this.Controls.Add(this.listViewControlUserNotification);
            this.Controls.Add(this.toolStripUserNotification);
            this.Name = "UserNotificationDockingListViewControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listViewControlUserNotification_MouseMove);
            this.MouseHover += new System.EventHandler(this.listViewControlUserNotification_MouseHover);
            this.toolStripUserNotification.ResumeLayout(false);
            this.toolStripUserNotification.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Constructors and initialization

        #region Public Methods

        /// <summary>
        /// Recomputes the toolbar button states from the current model before the base refresh
        /// runs.
        /// </summary>
        public override void RefreshUserControl()
        {
            SetupToolbar();
            base.RefreshUserControl();
        }

        /// <summary>
        /// Stores the delegate that OnUserNotificationDoubleClicked uses when nothing subscribes to
        /// UserNotificationDoubleClicked. Passing null turns CanZoom off.
        /// </summary>
        public void SetZoomToElementHandler(ZoomToElementHandler adelegateZoomTo)
        {
            m_delegateZoomToElementHandler = adelegateZoomTo;
        }

        #endregion Public Methods

        #region Overridables

        /// <summary>
        /// ProjectOpened calls this again. Unbinding first keeps the list view from staying
        /// attached to the previous model while it binds to the new UserNotificationEditorModel.
        /// </summary>
        protected override void InitializeBindings()
        {
            listViewControlUserNotification.UnbindToListViewModel();
            listViewControlUserNotification.ListViewModel = UserNotificationControlModel.UserNotificationEditorModel;

            listViewControlUserNotification.BindToListViewModel();
            // Multiple selection lets Copy collect several rows through SelectedIndices, while
            // several menu entries only appear when exactly one row is selected.
            listViewControlUserNotification.ListView.MultiSelect = true;

            if (UserNotificationControlModel.ShouldShowHelpButton)
            {
                // Registers the help topic id that the Help toolbar case also opens, so F1 help
                // and the button show the same topic.
                InitializeHelpEx(this, "35122");
                toolStripButtonHelp.Visible = true;
            }
            else
            {
                toolStripButtonHelp.Visible = false;
            }
        }

        /// <summary>
        /// Each handler added here is removed by the matching line in DisposeEvents. If one is
        /// added without the other, a handler is left attached or is removed twice.
        /// </summary>
        protected override void InitializeEvents()
        {
            //Reset Events.  DisposeEvents is not called here since the implementation of
            //this class varies signficiantly from base class.
            listViewControlUserNotification.SelectionEdited += new SelectionEditedEventHandler(listViewControlUserNotification_SelectionEdited);
            listViewControlUserNotification.ItemsChanged += new ItemsChangedEventHandler(UserNotificationEditorModel_ItemsChanged);
            listViewControlUserNotification.PositionChanged += new PositionChangeHandler(UserNotificationEditorModel_PositionChanged);
            listViewControlUserNotification.MenuRequested += new ListViewControlMenuRequestedHandler(listViewControlUserNotification_MenuRequested);

            // The base class events are hooked only for docking models, and DisposeEvents applies
            // the same condition when it unhooks them.
            if (UserNotificationControlModel.IsDocking)
            {
                base.InitializeEvents();
            }
        }

        /// <summary>
        /// Fills each toolbar tooltip from a TextManager key. The keys have to exist in the current
        /// text resources.
        /// </summary>
        protected override void InitializeText()
        {
            toolStripButtonSave.ToolTipText = TextManager.Current["tooltipSave"];
            toolStripButtonDetails.ToolTipText = TextManager.Current["tooltipDetails"];
            toolStripButtonCopy.ToolTipText = TextManager.Current["tooltipCopy"];
            toolStripButtonReport.ToolTipText = TextManager.Current["tooltipReport"];
            toolStripButtonHelp.ToolTipText = TextManager.Current["tooltipHelp"];

            toolStripButtonZoomTo.ToolTipText = TextManager.Current["zoomtotooltip"];
            
            toolStripButtonCreateSelection.ToolTipText = TextManager.Current["toolTipCreateSelection"];
        }

        /// <summary>
        /// Loads every icon through GraphicResourceManager. The toolbar image list is built only
        /// when the report icon is found, so a missing report icon leaves the buttons on their
        /// resource images.
        /// </summary>
        protected override void InitializeVisually()
        {
            Icon iconSave = (Icon)GraphicResourceManager.Current["save"];
            Icon iconAnnotation = (Icon)GraphicResourceManager.Current["usernotificationsshortcut"];
            Icon iconReport = (Icon)GraphicResourceManager.Current["report"];
            Icon iconZoomTo = (Icon)GraphicResourceManager.Current["zoomin"];
            Icon iconHelp = (Icon)GraphicResourceManager.Current["help"];
            Icon iconCopy = (Icon)GraphicResourceManager.Current["copy"];
            Icon iconSelect = (Icon)GraphicResourceManager.Current["selectindrawing"];

            if (iconReport != null)
            {
                // InitializeComponent already creates components. The check still makes sure a
                // container exists, so the toolbar image list is owned by it and is disposed along
                // with it.
                if (components == null)
                {
                    components = new System.ComponentModel.Container();
                }

                System.Windows.Forms.ImageList imageListToolbar = new ImageList(components);

                // The order of the adds fixes the image indices set below: report 0, zoom 1, help
                // 2, copy 3, save 4, the notification shortcut 5 (used by Details) and select 6.
                // Reordering one side without the other swaps the icons.
                imageListToolbar.Images.Add(iconReport);
                imageListToolbar.Images.Add(iconZoomTo);
                imageListToolbar.Images.Add(iconHelp);
                imageListToolbar.Images.Add(iconCopy);
                imageListToolbar.Images.Add(iconSave);
                imageListToolbar.Images.Add(iconAnnotation);
                imageListToolbar.Images.Add(iconSelect);
                toolStripUserNotification.ImageList = imageListToolbar;
                toolStripButtonReport.ImageIndex = 0;
                toolStripButtonZoomTo.ImageIndex = 1;
                toolStripButtonHelp.ImageIndex = 2;
                toolStripButtonCopy.ImageIndex = 3;
                toolStripButtonSave.ImageIndex = 4;
                toolStripButtonDetails.ImageIndex = 5;
                toolStripButtonCreateSelection.ImageIndex = 6;
            }

            // One image list with seven status icons serves as both the large and the small list,
            // so a given image index shows the same icon in either view.
            ImageList imageListImages = new ImageList();

            imageListImages.Images.Add((Icon)GraphicResourceManager.Current["status"]);
            imageListImages.Images.Add((Icon)GraphicResourceManager.Current["information"]);
            imageListImages.Images.Add((Icon)GraphicResourceManager.Current["warning"]);
            imageListImages.Images.Add((Icon)GraphicResourceManager.Current["error"]);
            imageListImages.Images.Add((Icon)GraphicResourceManager.Current["informationshortcut"]);
            imageListImages.Images.Add((Icon)GraphicResourceManager.Current["warningshortcut"]);
            imageListImages.Images.Add((Icon)GraphicResourceManager.Current["errorshortcut"]);
            listViewControlUserNotification.ListViewLargeImageList = imageListImages;
            listViewControlUserNotification.ListViewSmallImageList = imageListImages;

            // Details and Report appear only for docking models, and CreateSelection only when the
            // model can perform selections. The final call enables the controls only when a
            // project is open.
            toolStripButtonDetails.Visible = UserNotificationControlModel.IsDocking;
            toolStripButtonReport.Visible = UserNotificationControlModel.IsDocking;
            toolStripButtonCreateSelection.Visible = UserNotificationControlModel.CanPerformSelection;
            RefreshControls(DockingUserControlModel.HasCurrentProject());
        }

        protected override void RefreshBoundControls()
        {
            //nothing to do here.
        }
        
        /// <summary>
        /// A new delegate removes the one added in InitializeEvents, because delegate equality
        /// compares the target object and the method, not the instance.
        /// </summary>
        protected override void DisposeEvents()
        {
            listViewControlUserNotification.SelectionEdited -= new SelectionEditedEventHandler(listViewControlUserNotification_SelectionEdited);
            listViewControlUserNotification.ItemsChanged -= new ItemsChangedEventHandler(UserNotificationEditorModel_ItemsChanged);
            listViewControlUserNotification.PositionChanged -= new PositionChangeHandler(UserNotificationEditorModel_PositionChanged);
            listViewControlUserNotification.MenuRequested -= new ListViewControlMenuRequestedHandler(listViewControlUserNotification_MenuRequested);

            if (UserNotificationControlModel.IsDocking)
            {
                base.DisposeEvents();
            }
        }

        /// <summary>
        /// Open events for any project other than the manager's current project are ignored, so the
        /// list stays bound to the current project.
        /// </summary>
        protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
        {
            if (e.Project != e.Project.ProjectManager.CurrentProject) { return; }

            if (e.Project != null && e.Project.IsOpen)
            {
                // Rebinding picks up whichever UserNotificationEditorModel the model exposes once
                // the project is open, and resets MultiSelect and the help button.
                InitializeBindings();
            }

            base.HandleProjectEventChannel_ProjectOpened(sender, e);
        }

        /// <summary>
        /// On disposing, this unhooks the events first, then disposes the model, the cached
        /// Graphics and the container that owns the tooltip and toolbar image list, and then lets
        /// the base class finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeEvents();

                if (UserControlModel != null)
                {
                    UserControlModel.Dispose();
                }

                if (m_graphics != null)
                {
                    m_graphics.Dispose();
                }
                // The field is cleared after disposal, so a later read of the Graphics property
                // creates a new object instead of returning a disposed one.
                m_graphics = null;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
       
        /// <summary>
        /// Enables or disables the tool strip, the list view and every tool strip item. It then
        /// resets five buttons from the model state alone. When enabled is false, those buttons can
        /// still be marked enabled, but the disabled tool strip keeps them from being clicked.
        /// </summary>
        protected override void RefreshControls(bool enabled)
        {
            //Enable the menu
            if (toolStripUserNotification.Enabled != enabled)
            {
                toolStripUserNotification.Enabled = enabled;
            }

            if (listViewControlUserNotification.Enabled != enabled)
            {
                listViewControlUserNotification.Enabled = enabled;
            }

            // This loop also covers Help. Help is not recomputed below, so it follows enabled
            // alone.
            for (int intItemIdx = 0; intItemIdx < toolStripUserNotification.Items.Count; intItemIdx++)
            {
                toolStripUserNotification.Items[intItemIdx].Enabled = enabled;
            }
            // Report, Save and CreateSelection need at least one row, ZoomTo also needs CanZoom
            // and Details also needs CanEdit. For example, a model with 3 rows enables Report,
            // Save and CreateSelection, while a null or empty model disables all five.
            toolStripButtonReport.Enabled = listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false;
            toolStripButtonZoomTo.Enabled = (listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false) && CanZoom();
            toolStripButtonDetails.Enabled = (listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false) && CanEdit();
            toolStripButtonSave.Enabled = listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false;
            toolStripButtonCreateSelection.Enabled = listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false;
            
            // Copy depends only on Position: Position 0 or more enables it, and -1 (no current
            // row) or a null model disables it.
            if (listViewControlUserNotification.ListViewModel != null)
            {
                toolStripButtonCopy.Enabled = listViewControlUserNotification.ListViewModel.Position > -1;
            }
            else
            {
                toolStripButtonCopy.Enabled = false;
            }

            base.RefreshControls(enabled);
        }        

        /// <summary>
        /// This method will return whether or not the item at the 
        /// current Position can be zoomed to.  This method is virtual
        /// so extenders can override what determines if an item can
        /// be zoomed or not.
        /// </summary>
        protected virtual bool CanZoom()
        {
            // With no fallback zoom delegate, nothing can be zoomed, whatever row is current.
            if (ZoomToElementHandler == null) { return false; }

            ListViewItem listViewItem = null;

            // The first selected row is preferred. When nothing is selected, the model Position is
            // used, but only if it is a valid index into the list view items.
            if (listViewControlUserNotification.ListView.SelectedItems.Count > 0)
            {
                listViewItem = listViewControlUserNotification.ListView.SelectedItems[0];
            }

            if (listViewItem == null
                && listViewControlUserNotification.ListViewModel.Position > -1
                && listViewControlUserNotification.ListViewModel.Position
                    < listViewControlUserNotification.ListView.Items.Count)
            {
                listViewItem
                    = listViewControlUserNotification.ListView.Items[listViewControlUserNotification.
                        ListViewModel.Position];
            }

            // The list view index is used as an index into the editor model, so it has to be below
            // that model's Count. This relies on row order and model order being the same.
            if (listViewItem != null
                && listViewItem.Index > -1
                && listViewItem.Index < UserNotificationControlModel.UserNotificationEditorModel.Count)
            {
                IUserNotification userNotification
                    = UserNotificationControlModel.UserNotificationEditorModel.UserNotificationAt(listViewItem.Index);

                // A notification can be zoomed when its ElementId is positive, or when ElementId
                // is -2 or -3 and ElementType is -2 or -1. For example, ElementId 15 gives true,
                // ElementId -2 with ElementType -1 gives true, ElementId 0 gives false, and
                // ElementId -3 with ElementType 5 gives false.
                return ((userNotification.ElementId > 0) || (((userNotification.ElementId == -2) || (userNotification.ElementId == -3)) && ((userNotification.ElementType == -2) || (userNotification.ElementType == -1))));
            }
            else
            {
                return false;
            }
        }

        #endregion Overridables

        #region Virtuals

        /// <summary>
        /// Casts the base model on every read. The result is null when there is no model, and the
        /// cast throws when the model is of another type.
        /// </summary>
        protected UserNotificationUserControlModelBase UserNotificationControlModel
        {
            get
            {
                return (UserNotificationUserControlModelBase)UserControlModel;
            }
        }

        protected ZoomToElementHandler ZoomToElementHandler
        {
            get
            {
                return m_delegateZoomToElementHandler;
            }
        }

        #endregion Virtuals

        #region Private Methods

        /// <summary>
        /// Follows the same rules as RefreshControls but leaves the tool strip and list view
        /// enabled flags alone. It also reads the Report count straight from the editor model. It
        /// runs on every mouse move and hover, every selection edit and every refresh.
        /// </summary>
        private void SetupToolbar()
        {
            toolStripButtonReport.Enabled = UserNotificationControlModel.UserNotificationEditorModel.Count > 0;
            toolStripButtonZoomTo.Enabled = (listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false) && CanZoom();
            toolStripButtonDetails.Enabled = (listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false) && CanEdit();
            toolStripButtonSave.Enabled = listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false;
            toolStripButtonCreateSelection.Enabled = listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false;
            
            if (listViewControlUserNotification.ListViewModel != null)
            {
                toolStripButtonCopy.Enabled = listViewControlUserNotification.ListViewModel.Position > -1;
            }
            else
            {
                toolStripButtonCopy.Enabled = false;
            }
        }
        
        /// <summary>
        /// A non-negative index shows that row's message as the list view tooltip. An index of -1
        /// clears the tooltip, but only when one is set, which avoids a redundant SetToolTip on
        /// every mouse move over empty space. Indexes below -1 change nothing.
        /// </summary>
        private void SetTooltip(int aintIndex)
        {
            if (aintIndex > -1)
            {
                toolTipListView.SetToolTip(listViewControlUserNotification.ListView, UserNotificationControlModel.MessageAt(aintIndex));                
            }
            else if (aintIndex == -1 && toolTipListView.GetToolTip(listViewControlUserNotification.ListView) != string.Empty)
            {
                toolTipListView.SetToolTip(listViewControlUserNotification.ListView, string.Empty);
            }
        }

        /// <summary>
        /// Subscribers of UserNotificationDoubleClicked take priority, and the fallback delegate
        /// runs only when there are none. A request is handled by one of the two, never both.
        /// </summary>
        private void OnUserNotificationDoubleClicked(int aintElementId)
        {
            if (UserNotificationDoubleClicked != null)
            {
                UserNotificationDoubleClicked(aintElementId);
            }
            else if (ZoomToElementHandler != null)
            {
                ZoomToElementHandler(aintElementId);
            }
        }

        /// <summary>
        /// Decides whether the select-by-message-id entries are enabled, both in the context menu
        /// and in the toolbar drop-down.
        /// </summary>
        bool IsSelectionDomainElementType()
        {
            return UserNotificationControlModel.IsDomainElementTypeSelected();
        }

        #endregion Private Methods

        #region Properties

        private int LastMouseX
        {
            get { return m_intMouseX; }
            set { m_intMouseX = value; }
        }

        private int LastMouseY
        {
            get { return m_intMouseY; }
            set { m_intMouseY = value; }
        }

        /// <summary>
        /// Creates a Graphics object for this control only once and reuses it, so repeated report
        /// measurements share it. Dispose releases it.
        /// </summary>
        private Graphics Graphics
        {
            get
            {
                if (m_graphics == null)
                {
                    m_graphics = this.CreateGraphics();
                }
                return m_graphics;
            }
        }

        private string SelectedMessageId
        {
            get
            {
                // Reads the notification at the model Position, not at the list view selection.
                // The result is empty when the model or its editor model is null, or when the
                // Position is not a valid index.
                if (UserNotificationControlModel != null && UserNotificationControlModel.UserNotificationEditorModel != null
                    && UserNotificationControlModel.UserNotificationEditorModel.Position > -1
                    && UserNotificationControlModel.UserNotificationEditorModel.Position < UserNotificationControlModel.UserNotificationEditorModel.Count)
                {
                    // The MessageId's string form is fed into the createSelectionForMessageId
                    // caption text.
                    return UserNotificationControlModel.UserNotificationEditorModel.UserNotificationAt(UserNotificationControlModel.UserNotificationEditorModel.Position).MessageId.ToString();
                }
                return string.Empty;
            }
        }

        #endregion Properties

        #region Event Handlers

        /// <summary>
        /// Dispatches on the Tag strings set in InitializeComponent. A click on CreateSelection
        /// matches no case and does nothing here, because its drop-down item has its own Click
        /// handler.
        /// </summary>
        private void toolStripUserNotification_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string tag = (string)e.ClickedItem.Tag;
            switch (tag)
            {
                case "Save":

                    // The wrapper shows the prompt owned by the model's OwnerWindow and hands the
                    // chosen file name to SaveNotifications, with a null param.
                    SaveFileWrapper saveFileDialog = new SaveFileWrapper();

                    saveFileDialog.AddExtension = true;
                    saveFileDialog.CheckFileExists = false;
                    saveFileDialog.CheckPathExists = true;
                    saveFileDialog.CreatePrompt = false;

                    saveFileDialog.DefaultExt = "csv";
                    saveFileDialog.Filter = TextManager.Current["CommaDelimitedFilterLabel"] + " (*.csv)|*.csv";
                    saveFileDialog.OverwritePrompt = true;
                    saveFileDialog.ShowHelp = false;
                    saveFileDialog.Title = TextManager.Current["usernotificationExportTitle"];
                    saveFileDialog.ValidateNames = true;

                    saveFileDialog.ShowPrompt((System.Windows.Forms.IWin32Window)this.UserNotificationControlModel.OwnerWindow, new SaveDelegate(SaveNotifications), null);

                    break;

                case "Details":
                    // The Details button is enabled only when CanEdit found an
                    // ICalculationUserNotification at Position, and the cast below depends on
                    // that.
                    if (listViewControlUserNotification.ListViewModel.Position > -1)
                    {
                        IUserNotification userNotification
                            = (ICalculationUserNotification)UserNotificationControlModel.UserNotificationEditorModel.UserNotificationAt(listViewControlUserNotification.ListViewModel.Position);
                        TaggedMenuItem taggedDetailsMenuItem = new TaggedMenuItem();
                        taggedDetailsMenuItem.Tag = userNotification;
                        // Wrapping the notification in a TaggedMenuItem reuses the same
                        // HandleShowDetails path that the context menu Details item takes.
                        HandleShowDetails(taggedDetailsMenuItem, EventArgs.Empty);
                    }
                    break;

                case "Report":
                    // The measuring delegate is installed once, on the first report, so the report
                    // model can measure text with this control's Graphics.
                    if (UserNotificationControlModel.MeasureStringDelegate == null)
                    {
                        UserNotificationControlModel.MeasureStringDelegate
                            = new MeasureStringDelegate(MeasureString);
                    }

                    UserNotificationControlModel.ShowReport();
                    break;
                case "ZoomTo":
                    menuItemZoomTo_Click(sender, EventArgs.Empty);
                    break;
                // Both branches open the same help topic id that InitializeBindings registers.
                case "Help":
                    if (UserNotificationControlModel.IsDocking)
                    {
                        HtmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.TopicOnly, 35122);
                    }
                    else
                    {
                        HtmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.TopicOnly, 35122);
                    }
                    break;
                case "Copy":
                    HandleCopyMessage(this, EventArgs.Empty);
                    break;
            }
        }

        /// <summary>
        /// Callback for SaveFileWrapper. PositionChanged is detached while ExportToFile runs and
        /// reattached on both the failure and the success path, so the toolbar is not recomputed
        /// for Position changes made during the export. It returns false after warning the user
        /// when the export fails.
        /// </summary>
        private bool SaveNotifications(ref string filename, object param, SaveOptions options)
        {
            listViewControlUserNotification.PositionChanged -= new PositionChangeHandler(UserNotificationEditorModel_PositionChanged);

            if (!UserNotificationControlModel.ExportToFile(filename))
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current["usernotificationsExportFailed", filename], UserControlModel.ApplicationDescription.Label);
                listViewControlUserNotification.PositionChanged += new PositionChangeHandler(UserNotificationEditorModel_PositionChanged);
                return false;
            }

            listViewControlUserNotification.PositionChanged += new PositionChangeHandler(UserNotificationEditorModel_PositionChanged);

            return true;
        }

        /// <summary>
        /// Follows the same tag dispatch as toolStripUserNotification_ItemClicked, for ToolBar
        /// buttons. Save shows a plain SaveFileDialog and exports inline, and only when the user
        /// confirms with OK.
        /// </summary>
        private void toolBarUserNotification_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            string tag = (string)e.Button.Tag;
            switch (tag)
            {
                case "Save":
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.AddExtension = true;
                    saveFileDialog.CheckFileExists = false;
                    saveFileDialog.CheckPathExists = true;
                    saveFileDialog.CreatePrompt = false;
                    saveFileDialog.DefaultExt = "csv";
                    saveFileDialog.Filter = TextManager.Current["CommaDelimitedFilterLabel"] + " (*.csv)|*.csv";
                    saveFileDialog.OverwritePrompt = true;
                    saveFileDialog.ShowHelp = false;
                    saveFileDialog.Title = TextManager.Current["usernotificationExportTitle"];
                    saveFileDialog.ValidateNames = true;

                    if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        // PositionChanged is detached around the export here too, and reattached
                        // whether the export succeeds or fails.
                        listViewControlUserNotification.PositionChanged -= new PositionChangeHandler(UserNotificationEditorModel_PositionChanged);

                        if (!UserNotificationControlModel.ExportToFile(saveFileDialog.FileName))
                        {
                            MessageBoxLibrary.ShowWarning(TextManager.Current["usernotificationsExportFailed", saveFileDialog.FileName], UserControlModel.ApplicationDescription.Label);
                        }

                        listViewControlUserNotification.PositionChanged += new PositionChangeHandler(UserNotificationEditorModel_PositionChanged);
                    }

                    break;

                case "Details":
                    if (listViewControlUserNotification.ListViewModel.Position > -1)
                    {
                        IUserNotification userNotification 
                            = (ICalculationUserNotification)UserNotificationControlModel.UserNotificationEditorModel.UserNotificationAt(listViewControlUserNotification.ListViewModel.Position);
                        TaggedMenuItem taggedDetailsMenuItem = new TaggedMenuItem();
                        taggedDetailsMenuItem.Tag = userNotification;
                        HandleShowDetails(taggedDetailsMenuItem, EventArgs.Empty);
                    }
                    break;

                case "Report":
                    if (UserNotificationControlModel.MeasureStringDelegate == null)
                    {
                        UserNotificationControlModel.MeasureStringDelegate
                            = new MeasureStringDelegate(MeasureString);
                    }

                    UserNotificationControlModel.ShowReport();

                    break;

                case "ZoomTo":

                    menuItemZoomTo_Click(sender, EventArgs.Empty);

                    break;

                case "Help":
                    if (UserNotificationControlModel.IsDocking)
                    {
                        HtmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.TopicOnly, 35122);
                    }
                    else
                    {
                        HtmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.TopicOnly, 35122);
                    }
                    break;
                case "Copy":
                    HandleCopyMessage(this, EventArgs.Empty);
                    break;
            }
        }

        /// <summary>
        /// When rows are added or removed, the toolbar states are recomputed with the same rules as
        /// SetupToolbar. Report reads the list view's model count here.
        /// </summary>
        private void UserNotificationEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            toolStripButtonReport.Enabled = listViewControlUserNotification.ListViewModel.Count > 0;
            toolStripButtonZoomTo.Enabled = (listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false) && CanZoom();
            toolStripButtonDetails.Enabled = (listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false) && CanEdit();
            toolStripButtonSave.Enabled = listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false;
            toolStripButtonCreateSelection.Enabled = listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false;
            
            if (listViewControlUserNotification.ListViewModel != null)
            {
                toolStripButtonCopy.Enabled = listViewControlUserNotification.ListViewModel.Position > -1;
            }
            else
            {
                toolStripButtonCopy.Enabled = false;
            }
        }

        /// <summary>
        /// Moving the current row changes CanZoom, CanEdit and Copy, so all button states are
        /// recomputed.
        /// </summary>
        private void UserNotificationEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
            toolStripButtonReport.Enabled = listViewControlUserNotification.ListViewModel.Count > 0;
            toolStripButtonZoomTo.Enabled = (listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false) && CanZoom();
            toolStripButtonDetails.Enabled = (listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false) && CanEdit();
            toolStripButtonSave.Enabled = listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false;
            toolStripButtonCreateSelection.Enabled = listViewControlUserNotification != null && listViewControlUserNotification.ListViewModel != null ? listViewControlUserNotification.ListViewModel.Count > 0 : false;
            
            if (listViewControlUserNotification.ListViewModel != null)
            {
                toolStripButtonCopy.Enabled = listViewControlUserNotification.ListViewModel.Position > -1;
            }
            else
            {
                toolStripButtonCopy.Enabled = false;
            }
        }

        /// <summary>
        /// Hit-tests the list view at the stored LastMouseX and LastMouseY. It then shows the
        /// tooltip for the row found there, or clears it with -1 when there is no row.
        /// </summary>
        private void listViewControlUserNotification_MouseHover(object sender, EventArgs e)
        {
            SetupToolbar();
            ListViewItem listViewItem = listViewControlUserNotification.ListView.GetItemAt(LastMouseX, LastMouseY);
            if (listViewItem != null)
            {
                SetTooltip(listViewItem.Index);
            }
            else
            {
                SetTooltip(-1);
            }
        }

        /// <summary>
        /// On each move, the toolbar is refreshed and the tooltip follows the row under the cursor,
        /// or is cleared when there is none.
        /// </summary>
        private void listViewControlUserNotification_MouseMove(object sender, MouseEventArgs e)
        {
            SetupToolbar();
            ListViewItem listViewItem = listViewControlUserNotification.ListView.GetItemAt(e.X, e.Y);
            if (listViewItem != null)
            {
                SetTooltip(listViewItem.Index);
            }
            else
            {
                SetTooltip(-1);
            }
        }

        /// <summary>
        /// Zooming takes priority over details. The zoom uses the position carried by the event,
        /// while the details path reads the list model's Position.
        /// </summary>
        private void listViewControlUserNotification_SelectionEdited(object aobject, SelectionEditedEventArgs e)
        {
            SetupToolbar();

            if (CanZoom())
            {
                OnUserNotificationDoubleClicked(UserNotificationControlModel.MessageElementId(e.Position));                
            }
            else if (CanEdit())
            {
                // The cast holds because CanEdit returned true only after finding an
                // ICalculationUserNotification at Position.
                IUserNotification userNotification
                    = (ICalculationUserNotification)UserNotificationControlModel.UserNotificationEditorModel.UserNotificationAt(listViewControlUserNotification.ListViewModel.Position);
                TaggedMenuItem taggedDetailsMenuItem = new TaggedMenuItem();
                taggedDetailsMenuItem.Tag = userNotification;
                HandleShowDetails(taggedDetailsMenuItem, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Works out the row to zoom to. When nothing is selected, it selects the row at Position
        /// and reads the selection again. It gives up when Position is -1, the list is empty or the
        /// selection still comes back empty.
        /// </summary>
        private void menuItemZoomTo_Click(object sender, EventArgs e)
        {
            if (CanZoom())
            {
                ListViewItem listViewItem = listViewControlUserNotification.ListView.SelectedItems.Count > 0 ? listViewControlUserNotification.ListView.SelectedItems[0] : null;

                if (listViewItem == null)
                {
                    if (listViewControlUserNotification.ListViewModel.Position > -1)
                    {
                        if (listViewControlUserNotification.ListView.Items.Count > 0)
                        {
                            listViewControlUserNotification.ListView.Items[listViewControlUserNotification.ListViewModel.Position].Selected = true;
                            listViewItem = listViewControlUserNotification.ListView.SelectedItems.Count > 0 ? listViewControlUserNotification.ListView.SelectedItems[0] : null;
                            if (listViewItem == null) { return; }
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                if (!listViewItem.Selected)
                {
                    listViewItem.Selected = true;
                }

                // Moves the editor model to the zoomed row, then sends that row's element id. For
                // example, with no selection, Position 2 and 5 items, row 2 is selected, Position
                // becomes 2 and MessageElementId(2) is passed on.
                int intIndex = listViewItem.Index;
                UserNotificationControlModel.UserNotificationEditorModel.Position = intIndex;
                OnUserNotificationDoubleClicked(UserNotificationControlModel.MessageElementId(intIndex));
            }
        }

        /// <summary>
        /// Needs a selected row, but reads the HelpId field at the model Position. It parses the
        /// value as an invariant integer and opens that topic in the application's help file.
        /// </summary>
        private void menuItemHelp_Click(object aobject, EventArgs e)
        {
            ListViewItem listViewItem = listViewControlUserNotification.ListView.SelectedItems.Count > 0 ? listViewControlUserNotification.ListView.SelectedItems[0] : null;

            if (listViewItem != null)
            {
                try
                {
                    IPositioningFieldDefinition fieldDefinitionHelpId = (IPositioningFieldDefinition)UserNotificationControlModel.UserNotificationEditorModel.FieldDefinitionNamed("HelpId");
                    string strHelpId = (string)fieldDefinitionHelpId.GetValueAt(listViewControlUserNotification.ListViewModel.Position);
                    int intHelpId = Convert.ToInt32(strHelpId, CultureInfo.InvariantCulture);
                 
                    HtmlHelp htmlHelp = new HtmlHelp(UserNotificationControlModel.ApplicationDescription.HelpFile);
                    htmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.TopicOnly, intHelpId);
                }
                catch
                {
                    // Invalid help Id or there is none.
                }
            }
        }

        /// <summary>
        /// Details are offered only for docking models, when Position is a valid index and the
        /// notification there is an ICalculationUserNotification. Every other case returns false.
        /// </summary>
        private bool CanEdit()
        {
            if (UserNotificationControlModel.IsDocking
                && listViewControlUserNotification.ListViewModel.Position > -1
                && listViewControlUserNotification.ListViewModel.Count > 0
                && listViewControlUserNotification.ListViewModel.Position > -1
                && listViewControlUserNotification.ListViewModel.Position < listViewControlUserNotification.ListViewModel.Count)
            {
                IUserNotification userNotification
                    = UserNotificationControlModel.UserNotificationEditorModel.UserNotificationAt(listViewControlUserNotification.ListViewModel.Position);

                if (userNotification != null && userNotification is ICalculationUserNotification)
                {
                    ICalculationUserNotification subUserNotification = (ICalculationUserNotification)userNotification;
                    return CanEdit(subUserNotification);
                }
            }

            return false;
        }

        /// <summary>
        /// Editable means an ElementId below 1, a time step index of 0 or more, and sub
        /// notifications present. For example, ElementId 0 with TimeStepIndex 4 and sub
        /// notifications gives true, while ElementId 12, or TimeStepIndex -1, gives false.
        /// </summary>
        protected virtual bool CanEdit(ICalculationUserNotification calcUserNotification)
        {
            return calcUserNotification.ElementId < 1 && calcUserNotification.TimeStepIndex > -1 && calcUserNotification.HasSubUserNotifications;
        }

        /// <summary>
        /// The sender has to be a TaggedMenuItem whose Tag is a calculation notification. The form
        /// model receives callbacks for processing details and for zooming, so zoom requests from
        /// the detail form also go through OnUserNotificationDoubleClicked.
        /// </summary>
        private void HandleShowDetails(object aobject, EventArgs e)
        {
            IUserNotification userNotification = (IUserNotification)((TaggedMenuItem)aobject).Tag;
            UserNotificationDetailEditorFormModel formModel = UserNotificationControlModel.NewUserNotificationDetailEditorFormModel(userNotification.ElementId, userNotification.ScenarioId, ((ICalculationUserNotification)userNotification).TimeStepIndex, userNotification.MessageKey, new ProcessUserNotificationsDelegate(HandleUserNotificationProcessing), new ZoomToElementHandler(OnUserNotificationDoubleClicked));
            UserNotificationDetailEditorForm form = new UserNotificationDetailEditorForm(formModel);
            FormLibrary.Show(form, UserNotificationControlModel.OwnerWindow);
        }

        /// <summary>
        /// The detail form model calls this back to compute sub notifications. It returns the
        /// processor's list on success and an empty ArrayList when Process reports false.
        /// </summary>
        private IList HandleUserNotificationProcessing(int aintElementId, int aintScenarioId, int aintTimeStepIndex, INumericalEngine aengine, string messageKey)
        {
            IUserNotificationDetailProcessor processor = UserNotificationControlModel.NewUserNotificationDetailProcessor();
            // The progress form is built around the processor while it runs.
            EyeCandyProgressForm progressForm = new EyeCandyProgressForm(processor, this);

            try
            {
                bool booProcessed = processor.Process(aintElementId, aintScenarioId, aintTimeStepIndex, aengine, messageKey);
                if (booProcessed)
                {
                    return processor.UserNotifications;
                }
                else
                {
                    return new ArrayList();
                }
            }
            finally
            {
                // FormManager.Current.CloseAll runs on both return paths and also when Process
                // throws.
                FormManager.Current.CloseAll();
            }
        }

        /// <summary>
        /// Edits the context menu that the list view supplies. When Position is outside the model's
        /// range, the menu is left untouched.
        /// </summary>
        private void listViewControlUserNotification_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
            if (listViewControlUserNotification.ListViewModel.Position < 0 ||
                listViewControlUserNotification.ListViewModel.Position >= listViewControlUserNotification.ListViewModel.Count) { return; }

            MenuItem menuItemZoomTo = new MenuItem(TextManager.Current["usernotificationZoomTo"], new EventHandler(menuItemZoomTo_Click));

            IPositioningFieldDefinition fieldDefinitionElementId = (IPositioningFieldDefinition)UserNotificationControlModel.UserNotificationEditorModel.FieldDefinitionNamed("ElementId");

            bool hasZoomTo = false;

            // Only for a positive ElementId with exactly one row selected: the first supplied item
            // is relabelled as zoom when CanZoom allows it, and removed otherwise. Other rows keep
            // that item unchanged.
            if ((int)fieldDefinitionElementId.GetValueAt(listViewControlUserNotification.ListViewModel.Position) > 0
                && listViewControlUserNotification.ListView.SelectedItems.Count == 1)
            {
                if (e.ContextMenu.MenuItems.Count > 0 && CanZoom())
                {
                    MenuItem menuItemZoomToReplace = e.ContextMenu.MenuItems[0];
                    menuItemZoomToReplace.Text = TextManager.Current["usernotificationZoomTo"];
                    hasZoomTo = true;
                }
                else
                {
                    e.ContextMenu.MenuItems.RemoveAt(0);
                }
            }

            if (UserNotificationControlModel.IsDocking)
            {
                IUserNotification userNotification = UserNotificationControlModel.UserNotificationEditorModel.UserNotificationAt(listViewControlUserNotification.ListViewModel.Position);

                if (userNotification != null && listViewControlUserNotification.ListView.SelectedItems.Count == 1)
                {
                    // A HydraulicResults calculation notification with ElementId 0 and a time step
                    // replaces the entire menu with a single Details entry, tagged with that
                    // notification.
                    if (userNotification.SourceKey == "HydraulicResults" && userNotification.ElementId == 0 && userNotification is ICalculationUserNotification && ((ICalculationUserNotification)userNotification).TimeStepIndex > -1)
                    {
                        e.ContextMenu.MenuItems.Clear();
                        TaggedMenuItem taggedDetailsMenuItem = new TaggedMenuItem(TextManager.Current["usernotificationDetails"], new EventHandler(HandleShowDetails));
                        taggedDetailsMenuItem.Tag = userNotification;
                        e.ContextMenu.MenuItems.Add(taggedDetailsMenuItem);
                    }
                    else if (!hasZoomTo && e.ContextMenu.MenuItems.Count > 0)
                    {
                        // When no zoom entry was kept, the last supplied item is dropped.
                        e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count-1);
                    }
                }
            }

            if (listViewControlUserNotification.ListView.SelectedItems != null
                && listViewControlUserNotification.ListView.SelectedItems.Count > 0)
            {
                // Copy is added whenever at least one row is selected. A separator is added first
                // only if the menu already has entries.
                MenuItem menuItemCopy = new MenuItem(TextManager.Current["buttonCopy"], new EventHandler(HandleCopyMessage));

                if (e.ContextMenu.MenuItems.Count > 0)
                {
                    e.ContextMenu.MenuItems.Add("-");    
                }

                e.ContextMenu.MenuItems.Add(menuItemCopy);
            }

            if (listViewControlUserNotification.ListView.SelectedIndices.Count == 1
                && UserNotificationControlModel.CanPerformSelection)
            {
                // The caption shows the message id at the model Position, and the entry appears
                // only for a single selected row when the model supports selections.
                MenuItem menuItemSelectOnSameMessageId = new MenuItem(TextManager.Current["createSelectionForMessageId", SelectedMessageId],
                                                                      new EventHandler(HandleCreateSelectionForCurrentMessageId));
                if (e.ContextMenu.MenuItems.Count > 0)
                {
                    e.ContextMenu.MenuItems.Add("-");
                }

                e.ContextMenu.MenuItems.Add(menuItemSelectOnSameMessageId);
                // The item at Count - 1 is the one just added. It is enabled only when the
                // selected element type is a domain type.
                e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Enabled = IsSelectionDomainElementType();
            }
        }

        private void HandleCreateSelectionForCurrentMessageId(object sender, EventArgs e)
        {
            UserNotificationControlModel.SelectAllDomainElementsWithSelectedMessageId();            
        }

        private void HandleCopyMessage(object aobject, EventArgs e)
        {
            try
            {
                // Copies the selected indices into an array, in the order SelectedIndices reports
                // them, for GetMessageToCopy.
                int[] copyIndices = new int[listViewControlUserNotification.ListView.SelectedIndices.Count];

                for(int i=0; i<listViewControlUserNotification.ListView.SelectedIndices.Count; i++)
                {
                    copyIndices[i] = listViewControlUserNotification.ListView.SelectedIndices[i];
                }

                // Passing false leaves the data on the clipboard only while the application runs.
                Clipboard.SetDataObject(UserNotificationControlModel.GetMessageToCopy(copyIndices), false);
            }
            catch (Exception ex)
            {
                // A failed copy, such as a busy clipboard, is only traced at debug level. The user
                // sees no message.
                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "HandleCopyMessage", "Message failed to copy.\n" + ex.ToString());
            }
        }

        private void toolStripButtonCreateSelection_Click(object sender, EventArgs e)
        {
            // Refreshes the drop-down item each time the button is clicked, so its caption and
            // enabled state match the current row.
            menuItemSelectForMessageId.Enabled = IsSelectionDomainElementType();
            menuItemSelectForMessageId.Text = TextManager.Current["createSelectionForMessageId", SelectedMessageId];
        }
        #endregion Event Handlers

        /// <summary>
        /// Passed into the IUserNotificationReportModel, this delegate
        /// is used in the IUserNotificationReportModel to report string 
        /// length in a grapho-physics context that is unavailable outside
        /// this UI class.
        /// </summary>
        private SizeF MeasureString(string astring, Font font)
        {
            // Measures the text with the cached Graphics of this control.
            return Graphics.MeasureString(astring, font);
        }
        #endregion Methods
    }
}
