using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.DesignStandards.Calculations;
using Syrofen.DesignStandards.Forms.Application;
using Syrofen.DesignStandards.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using HelpWindowType = Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType;
using Syrofen.Support.User;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.DesignStandards.Forms.Forms
{
	/// <summary>
	/// Summary description for DesignStandardsMessagesListViewControl.
	/// </summary>
	public class DesignStandardsMessagesListViewControl : SyrofenDockingUserControl
	{
		public event ZoomToElementHandler DesignStandardMessageDoubleClicked;
		private int m_intMouseX;
		private int m_intMouseY;
		private ZoomToElementHandler m_delegateZoomToElementHandler;
		private Graphics m_graphics;

		private System.ComponentModel.IContainer components;
		protected Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlDesignStandardsMessages;
		private System.Windows.Forms.ToolTip toolTipListView;
		private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripUserNotification;
		private System.Windows.Forms.ToolStripButton toolStripButtonDetails;
		private System.Windows.Forms.ToolStripButton toolStripButtonSave;
		private System.Windows.Forms.ToolStripButton toolStripButtonReport;
		private System.Windows.Forms.ToolStripButton toolStripButtonCopy;
	    protected System.Windows.Forms.ToolStripButton toolStripButtonZoomTo;
		private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
		private ToolStripMenuItem menuItemSelectForMessageId;

        /// <summary>
        /// DesignStandardsMessagesListViewControl constructor.
        /// </summary>
		public DesignStandardsMessagesListViewControl() : base()
		{
            InitializeComponent();
            //// This is needed for label tips to work
            this.listViewControlDesignStandardsMessages.ListView.FullRowSelect = true;
            Framework.Windows.Forms.Library.ListViewLibrary.SetLabelTipStyle(listViewControlDesignStandardsMessages.ListView);
		}

        public override void LoadUserControl(SyrofenContainerControlModel usercontrolmodel)
        {
            base.LoadUserControl(usercontrolmodel);
            // The control is redrawn and then the toolbar state is recomputed through
            // RefreshUserControl.
            Refresh();
            this.RefreshUserControl();
        }

        public void DoLazyInitialization()
        {
            // This binds the list view without the unbinding done in InitializeBindings.
            listViewControlDesignStandardsMessages.BindToListViewModel();
        }
        
        public override void RefreshUserControl()
        {
            SetupToolbar();

            base.RefreshUserControl();
        }

        public void SetZoomToElementHandler(ZoomToElementHandler adelegateZoomTo)
        {
            m_delegateZoomToElementHandler = adelegateZoomTo; 
        }
		#region Protected Properties

		protected DesignStandardMessagesUserControlModel DesignStandardsMessagesControlModel
		{
			get
			{
				return (DesignStandardMessagesUserControlModel)UserControlModel;
			} 
		}
        
	    protected ZoomToElementHandler ZoomToElementHandler
	    {
	        get { return m_delegateZoomToElementHandler; }
	    }

        #endregion
        #region Private Properties

        private int LastMouseX
		{
			get {return m_intMouseX;}
			set {m_intMouseX = value;}
		}

		private int LastMouseY
		{
			get {return m_intMouseY;}
			set {m_intMouseY = value;}
		}

		/// <summary>
		/// The Graphics object is created on first use and then reused for every string
		/// measurement.
		/// </summary>
		private System.Drawing.Graphics Graphics
		{
			get
			{
				if( m_graphics == null )
				{m_graphics = CreateGraphics();}
				return m_graphics;
			}
		}

		#endregion
		#region Protected Methods

		protected override void InitializeBindings()
		{
            // Unbinding first keeps the list view from holding a binding to the previous model
            // when a project is reopened.
            listViewControlDesignStandardsMessages.UnbindToListViewModel();
			listViewControlDesignStandardsMessages.ListViewModel = DesignStandardsMessagesControlModel.DesignStandardsMessagesEditorModel;

            listViewControlDesignStandardsMessages.BindToListViewModel();
            listViewControlDesignStandardsMessages.ListView.MultiSelect = true;

            // The help button and its help registration depend on the model's
            // ShouldShowHelpButton.
            if (DesignStandardsMessagesControlModel.ShouldShowHelpButton)
            {
                InitializeHelpEx(this, "35122");
                toolStripButtonHelp.Visible = true;
            }
            else
            {
                toolStripButtonHelp.Visible = false;
            }
		}

		protected override void InitializeEvents()
		{
			listViewControlDesignStandardsMessages.SelectionEdited += listViewControlDesignStandardsMessages_SelectionEdited;
			listViewControlDesignStandardsMessages.ItemsChanged += DesignStandardsMessagesEditorModel_ItemsChanged;
			listViewControlDesignStandardsMessages.PositionChanged += DesignStandardsMessagesEditorModel_PositionChanged;
			listViewControlDesignStandardsMessages.MenuRequested += listViewControlDesignStandardsMessages_MenuRequested;
			listViewControlDesignStandardsMessages.ItemsChanged += listViewControlDesignStandardsMessages_ItemsChanged;
			// The base class events are wired only in docking mode, and DisposeEvents unwires them
			// under the same condition so the two stay paired.
			if (DesignStandardsMessagesControlModel.IsDocking)
			{
				base.InitializeEvents();
			}
		}

		protected override void InitializeText()
		{
			toolStripButtonSave.ToolTipText = TextManager.Current["tooltipSave"];
			toolStripButtonDetails.ToolTipText = TextManager.Current["tooltipDetails"];
			toolStripButtonCopy.ToolTipText = TextManager.Current["tooltipCopy"];
			toolStripButtonReport.ToolTipText = TextManager.Current["tooltipReport"];
			toolStripButtonHelp.ToolTipText = TextManager.Current["tooltipHelp"];
            toolStripButtonZoomTo.ToolTipText = TextManager.Current["zoomtotooltip"];
		}

		protected override void InitializeVisually()
		{
			Icon icoSave = (Icon)GraphicResourceManager.Current["save"];
			Icon icoShortcut = (Icon)GraphicResourceManager.Current["usernotificationsshortcut"];
			Icon icoReport = (Icon)GraphicResourceManager.Current["report"];
            Icon icoZoomTo = (Icon)GraphicResourceManager.Current["zoomin"];
			Icon icoHelp = (Icon)GraphicResourceManager.Current["help"];
			Icon icoCopy = (Icon)GraphicResourceManager.Current["copy"];
			Icon icoCalcs = (Icon)GraphicResourceManager.Current["selectindrawing"];

            //ToolStrip Images
			if (icoReport != null)
			{
				// The toolstrip images are built only when the report icon resolved. Otherwise the
				// buttons keep whatever images they already had.
				if (components == null)
				{components = new System.ComponentModel.Container();}
				//Create an Imagelist based on the icons from GraphicResourceManager for ToolStrip icons
				ImageList imglistTS = new ImageList(components);
				imglistTS.Images.Add(icoReport);
                imglistTS.Images.Add(icoZoomTo);
				imglistTS.Images.Add(icoHelp);
				imglistTS.Images.Add(icoCopy);
				imglistTS.Images.Add(icoSave);
				imglistTS.Images.Add(icoShortcut);
				imglistTS.Images.Add(icoCalcs);
				this.toolStripUserNotification.ImageList = imglistTS;
				//This order matches the ImageList order
				this.toolStripButtonReport.ImageIndex = 0;
                this.toolStripButtonZoomTo.ImageIndex = 1;
				this.toolStripButtonHelp.ImageIndex = 2;
				this.toolStripButtonCopy.ImageIndex = 3;
				this.toolStripButtonSave.ImageIndex = 4;
				this.toolStripButtonDetails.ImageIndex = 5;
			}

			// The order here is what the tab icon index in
			// listViewControlDesignStandardsMessages_ItemsChanged relies on: status, information,
			// warning, error, then the three shortcut variants.
			ImageList listListView = new ImageList();
			listListView.Images.Add((Icon)GraphicResourceManager.Current["status"]);
			listListView.Images.Add((Icon)GraphicResourceManager.Current["information"]);
			listListView.Images.Add((Icon)GraphicResourceManager.Current["warning"]);
			listListView.Images.Add((Icon)GraphicResourceManager.Current["error"]);
			listListView.Images.Add((Icon)GraphicResourceManager.Current["informationshortcut"]);
			listListView.Images.Add((Icon)GraphicResourceManager.Current["warningshortcut"]);
			listListView.Images.Add((Icon)GraphicResourceManager.Current["errorshortcut"]);
			listViewControlDesignStandardsMessages.ListViewLargeImageList = listListView;
			listViewControlDesignStandardsMessages.ListViewSmallImageList = listListView;

			// Details and Report appear only when the control is hosted as a docking panel.
			this.toolStripButtonDetails.Visible = DesignStandardsMessagesControlModel.IsDocking;
			this.toolStripButtonReport.Visible = DesignStandardsMessagesControlModel.IsDocking;

			RefreshControls(DockingUserControlModel.HasCurrentProject());
		}

		protected override void RefreshBoundControls()
		{
		}

		protected override void DisposeEvents()
		{
            listViewControlDesignStandardsMessages.SelectionEdited -= listViewControlDesignStandardsMessages_SelectionEdited;
            listViewControlDesignStandardsMessages.ItemsChanged -= DesignStandardsMessagesEditorModel_ItemsChanged;
            listViewControlDesignStandardsMessages.PositionChanged -= DesignStandardsMessagesEditorModel_PositionChanged;
            listViewControlDesignStandardsMessages.MenuRequested -= listViewControlDesignStandardsMessages_MenuRequested;
			// The IsDocking check must match the one in InitializeEvents, so that base events are
			// detached exactly when they were attached.
			if (DesignStandardsMessagesControlModel.IsDocking)
			{
				base.DisposeEvents();
			}
		}

		protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
		{
            // Open events for any project other than the current one are ignored.
            if (e.Project != e.Project.ProjectManager.CurrentProject)
                return;
			// Bindings are rebuilt only for an open project, and this happens before the base
			// handler runs.
			if (e.Project != null && e.Project.IsOpen)
			{
				InitializeBindings();
			}
			base.HandleProjectEventChannel_ProjectOpened(sender, e);
		}

		protected override void RefreshControls(bool enabled)
		{
			if (toolStripUserNotification.Enabled != enabled)
			{toolStripUserNotification.Enabled = enabled;}
			if (listViewControlDesignStandardsMessages.Enabled != enabled)
			{listViewControlDesignStandardsMessages.Enabled = enabled;}
			for (int i = 0; i < toolStripUserNotification.Items.Count; ++i)
			{
				toolStripUserNotification.Items[i].Enabled = enabled;
			}
			// Report, Save and ZoomTo need a non-empty model. ZoomTo and Details additionally need
			// CanZoom and CanEdit respectively. Copy needs a current position (Position > -1).
			// With no model bound, all of them are disabled.
			toolStripButtonReport.Enabled = (listViewControlDesignStandardsMessages != null && listViewControlDesignStandardsMessages.ListViewModel != null ? (listViewControlDesignStandardsMessages.ListViewModel.Count > 0 ? true : false) : false);
		    toolStripButtonZoomTo.Enabled = ((listViewControlDesignStandardsMessages != null && listViewControlDesignStandardsMessages.ListViewModel != null ? listViewControlDesignStandardsMessages.ListViewModel.Count > 0 : false)) && (CanZoom());
		    toolStripButtonDetails.Enabled = ((listViewControlDesignStandardsMessages != null && listViewControlDesignStandardsMessages.ListViewModel != null ? listViewControlDesignStandardsMessages.ListViewModel.Count > 0 : false)) && (CanEdit());
			toolStripButtonSave.Enabled = (listViewControlDesignStandardsMessages != null && listViewControlDesignStandardsMessages.ListViewModel != null ? (listViewControlDesignStandardsMessages.ListViewModel.Count > 0 ? true : false) : false);
			if (listViewControlDesignStandardsMessages.ListViewModel != null)
			{
                toolStripButtonCopy.Enabled = listViewControlDesignStandardsMessages.ListViewModel.Position > -1;
			}
			else
			{
				toolStripButtonCopy.Enabled = false;
			}

			base.RefreshControls(enabled);
		}

        protected virtual bool CanZoom()
        {
            if (ZoomToElementHandler == null) return false;
            // Under multi-select only the first selected item decides whether zoom is possible.
            ListViewItem myItem = this.listViewControlDesignStandardsMessages.ListView.SelectedItems.Count > 0 ? this.listViewControlDesignStandardsMessages.ListView.SelectedItems[0] : null;
            if (myItem == null)
            {
                // With nothing selected, the model's current Position stands in for the selection,
                // but only while it is a valid index into the list view's items.
                if ((this.listViewControlDesignStandardsMessages.ListViewModel.Position > -1) && (this.listViewControlDesignStandardsMessages.ListViewModel.Position < this.listViewControlDesignStandardsMessages.ListView.Items.Count))
                {
                    myItem = this.listViewControlDesignStandardsMessages.ListView.Items[this.listViewControlDesignStandardsMessages.ListViewModel.Position];
                }
            }
            // The list view and the editor model are indexed separately, so the item index is
            // checked against the model's Count before DesignStandardMessageAt is called with it.
            if (myItem != null && myItem.Index > -1 && myItem.Index < DesignStandardsMessagesControlModel.DesignStandardsMessagesEditorModel.Count)
            {
                IDesignStandardMessage myMessage = DesignStandardsMessagesControlModel.DesignStandardsMessagesEditorModel.DesignStandardMessageAt(myItem.Index);
                // Zooming is allowed when the message has a positive ElementId, or when ElementId
                // is -2 or -3 and ElementType is -2 or -1. Every other combination disables zoom.
                return (myMessage.ElementId > 0 || ((myMessage.ElementId == -2 || myMessage.ElementId == -3) && (myMessage.ElementType == -2 || myMessage.ElementType == -1)));
            }
            return false;
        }

        /// <summary>
        /// True only when the first selected message is exactly DesignStandardMessageCollection.
        /// Subclasses do not match because the comparison is by exact type.
        /// </summary>
        protected bool isCollection()
        {
            ListViewItem myItem = this.listViewControlDesignStandardsMessages.ListView.SelectedItems.Count > 0 ? this.listViewControlDesignStandardsMessages.ListView.SelectedItems[0] : null;
            // Returns false when nothing is selected, before the model is indexed.
            if (myItem == null) return false;
            IDesignStandardMessage myMessage = DesignStandardsMessagesControlModel.DesignStandardsMessagesEditorModel.DesignStandardMessageAt(myItem.Index);
            return (myItem != null && myMessage.GetType() == typeof(Syrofen.DesignStandards.Calculations.DesignStandardMessageCollection));
        }

		#endregion
		#region Private Methods

		private void SetupToolbar()
		{
			// Unlike RefreshControls, this line reads the editor model's Count directly and
			// assumes the control model and its editor model exist.
			toolStripButtonReport.Enabled = (DesignStandardsMessagesControlModel.DesignStandardsMessagesEditorModel.Count > 0);
            toolStripButtonZoomTo.Enabled = ((listViewControlDesignStandardsMessages != null && listViewControlDesignStandardsMessages.ListViewModel != null ? listViewControlDesignStandardsMessages.ListViewModel.Count > 0 : false)) && (CanZoom());
            toolStripButtonDetails.Enabled = ((listViewControlDesignStandardsMessages != null && listViewControlDesignStandardsMessages.ListViewModel != null ? listViewControlDesignStandardsMessages.ListViewModel.Count > 0 : false)) && (CanEdit());
			toolStripButtonSave.Enabled = (listViewControlDesignStandardsMessages != null && listViewControlDesignStandardsMessages.ListViewModel != null ? (listViewControlDesignStandardsMessages.ListViewModel.Count > 0 ? true : false) : false);
			if (listViewControlDesignStandardsMessages.ListViewModel != null)
			{
				toolStripButtonCopy.Enabled = listViewControlDesignStandardsMessages.ListViewModel.Position > -1;
			}
			else
			{
				toolStripButtonCopy.Enabled = false;
			}
		}

		/// <summary>
		/// Indexes of -1 clear the tooltip. Indexes below -1 leave it unchanged. Clearing happens
		/// only when the tooltip text is not already empty, so repeated mouse moves over empty
		/// space do not reassign it.
		/// </summary>
		private void SetTooltip(int aintIndex)
		{
			if (aintIndex > -1)
			{
				this.toolTipListView.SetToolTip(listViewControlDesignStandardsMessages.ListView, DesignStandardsMessagesControlModel.MessageAt(aintIndex));
			}
			else if (aintIndex == -1)
			{
				if (this.toolTipListView.GetToolTip(listViewControlDesignStandardsMessages.ListView) != string.Empty)
				{
					this.toolTipListView.SetToolTip(listViewControlDesignStandardsMessages.ListView, string.Empty);
				}
			}
		}

        /// <summary>
        /// Subscribers to DesignStandardMessageDoubleClicked take precedence over the handler set
        /// through SetZoomToElementHandler. Only one of the two is called. The element id comes
        /// from the first selected item, so a selection must exist.
        /// </summary>
        private void OnDesignStandardMessageDoubleClicked_Zoom(int aintPosition)
        {
            int elementId = GetSelectedMessage().ElementId;
            if (DesignStandardMessageDoubleClicked != null)
                DesignStandardMessageDoubleClicked(elementId);
            else if (ZoomToElementHandler != null)
                ZoomToElementHandler(elementId);
        }

        private void OnDesignStandardMessageDoubleClicked_ShowDetailedView(int aintPosition)
        {
            IDesignStandardMessage myMessage = GetSelectedMessage();
            // Only grouped messages open a detail window. Single messages do nothing here.
            if (myMessage.GetType() == typeof(Syrofen.DesignStandards.Calculations.DesignStandardMessageCollection))
            {
                // The new manager reuses the panel's numeric presentation and data set, so values
                // in the detail window are formatted and resolved the same way as in the list.
                DesignStandardQueryBasedMessagesManager messageManager = new DesignStandardQueryBasedMessagesManager();
                messageManager.NumericPresentationManager = DesignStandardsMessagesControlModel.DesignStandardsMessagesEditorModel.DesignStandardQueryBasedMessagesManager.NumericPresentationManager;
                messageManager.DomainDataSet = DesignStandardsMessagesControlModel.DesignStandardsMessagesEditorModel.DesignStandardQueryBasedMessagesManager.DomainDataSet;
                messageManager.Add(((DesignStandardMessageCollection)myMessage).Messages);

                // The detail form uses ZoomToElementHandler.Invoke, so a zoom handler must already
                // be set when a collection is opened.
                DesignStandardsMessagesDetailEditorForm detailEditor = new DesignStandardsMessagesDetailEditorForm(
                    new UserNotificationDetailEditorFormModel(
                        new StandardUserNotificationUserControlModel(DesignStandardsMessagesControlModel.MyProjectApplicationModel, messageManager, null)
                        , messageManager
                        , HandleDesignStandardProcessing)
                    {
                        ZoomToDelegate = ZoomToElementHandler.Invoke
                    });
                // The window title carries the standard label of the grouped message.
                detailEditor.Text = TextManager.Current["DSDetailedMessageForm", myMessage.StandardLabel];
                FormLibrary.Show(detailEditor, DesignStandardsMessagesControlModel.MyProjectApplicationModel.UserInterface.OwnerWindow);
            }
        }

        /// <summary>
        /// Returns null when nothing is selected. Otherwise it returns the model message at the
        /// first selected item's index.
        /// </summary>
        private IDesignStandardMessage GetSelectedMessage()
        {
            ListViewItem myItem = this.listViewControlDesignStandardsMessages.ListView.SelectedItems.Count > 0 ? this.listViewControlDesignStandardsMessages.ListView.SelectedItems[0] : null;
            return myItem == null ? null : DesignStandardsMessagesControlModel.DesignStandardsMessagesEditorModel.DesignStandardMessageAt(myItem.Index);
        }

        private bool IsSelectionDomainElementType()
        {
            return DesignStandardsMessagesControlModel.IsDomainElementTypeSelected();
        }

        /// <summary>
        /// The detail editor receives a processing callback that always returns an empty list, so
        /// no extra messages are produced for it.
        /// </summary>
        private IList HandleDesignStandardProcessing(int aintElementId, int aintScenarioId, int aintTimeStepIndex, INumericalEngine aengine, string messageKey)
        {
            return new ArrayList();
        }

        private bool SaveDesignStandardMessages(ref string filename, object param, SaveOptions options)
        {
            // PositionChanged is detached for the whole export so that position changes made
            // during it do not rerun the toolbar refresh. It has to be reattached on both the
            // failure and the success path, otherwise the buttons stop tracking the current row.
            listViewControlDesignStandardsMessages.PositionChanged -= DesignStandardsMessagesEditorModel_PositionChanged;
            if (!DesignStandardsMessagesControlModel.ExportToFile(filename))
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current["designStandardsExportFailed", filename], UserControlModel.ApplicationDescription.Label);
                listViewControlDesignStandardsMessages.PositionChanged += DesignStandardsMessagesEditorModel_PositionChanged;
                return false;
            }
            listViewControlDesignStandardsMessages.PositionChanged += DesignStandardsMessagesEditorModel_PositionChanged;
            return true;
        }

		#endregion
		#region Event Handlers

        private void listViewControlDesignStandardsMessages_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            TabPage parentTabPage = (TabPage)Parent;
            int maxNotificationLevel = DesignStandardsMessagesControlModel.GetHighestNotificationLevel();
            // The tab icon comes from the highest notification level minus one, which indexes the
            // tab's image list. For example, a highest level of 3 gives image index 2. Parent is
            // cast directly, so this handler throws InvalidCastException unless the control sits
            // on a TabPage.
            parentTabPage.ImageIndex = maxNotificationLevel - 1;
        }
		/// <summary>
		/// ItemClicked event handler for the file toolstrip.
		/// </summary>
		/// <param name="sender">Originator of the event.</param>
		/// <param name="e">Event data.</param>
		private void toolStripDesignStandardsMessages_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			string tag = (string)e.ClickedItem.Tag;

			switch (tag)
			{
				case "Save":
				{
                    var saveWrapper = new SaveFileWrapper
                    {
                        AddExtension = true,
                        CheckFileExists = false,
                        CheckPathExists = true,
                        CreatePrompt = false,
                        DefaultExt = "csv",
                        Filter = TextManager.Current["CommaDelimitedFilterLabel"] + " (*.csv)|*.csv",
                        OverwritePrompt = true,
                        ShowHelp = false,
                        Title = TextManager.Current["designStandardMessagesExportTitle"],
                        ValidateNames = true,
                    };
                    saveWrapper.ShowPrompt((IWin32Window)DesignStandardsMessagesControlModel.OwnerWindow, SaveDesignStandardMessages, null);
					break;
				}
				case "Details":
				{
					break;
				}
				case "Report":
				{
					// The report needs a way to measure text. The delegate is set once on first
					// use and measures with this control's Graphics.
					if (DesignStandardsMessagesControlModel.MeasureStringDelegate == null)
					{DesignStandardsMessagesControlModel.MeasureStringDelegate = new MeasureStringDelegate(MeasureString);}
					DesignStandardsMessagesControlModel.ShowReport();
					break;
				}
				case "ZoomTo":
				{
					menuItemZoomTo_Click(sender, EventArgs.Empty);
					break;
				}
				case "Help":
				{
					// When docked, help opens a fixed topic id. Otherwise -1 is passed as the
					// topic.
					if (DesignStandardsMessagesControlModel.IsDocking)
					{
                        HtmlHelp.ShowHelp(this, HelpWindowType.Topic, 35122);
					}
					else
					{
					    HtmlHelp.ShowHelp(this, HelpWindowType.Topic, -1);
					}
					break;
				}
				case "Copy":
				{
					HandleCopyMessage(this, EventArgs.Empty);
					break;
				}
			}
		}

		/// <summary>
		/// ButtonClick event handler for the file toolbar.
		/// </summary>
		/// <param name="sender">Originator of the event.</param>
		/// <param name="e">Event data.</param>
		private void toolBarDesignStandardsMessages_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Older toolbar path. Help always opens the fixed topic here, whatever the docking
			// mode.
			string tag = (string)e.Button.Tag;

			switch (tag)
			{
				case "Save":
				{
					SaveFileDialog saveFileDlg = new SaveFileDialog();
					saveFileDlg.AddExtension = true;
					saveFileDlg.CheckFileExists = false;
					saveFileDlg.CheckPathExists = true;
					saveFileDlg.CreatePrompt = false;
					saveFileDlg.DefaultExt = "csv";
					saveFileDlg.Filter = TextManager.Current["CommaDelimitedFilterLabel"] + " (*.csv)|*.csv";
					saveFileDlg.OverwritePrompt = true;
					saveFileDlg.ShowHelp = false;
					saveFileDlg.Title = TextManager.Current["designStandardMessagesExportTitle"];
					saveFileDlg.ValidateNames = true;

					if (saveFileDlg.ShowDialog(this) == DialogResult.OK)
					{
                        // Same detach and reattach around the export as in
                        // SaveDesignStandardMessages. Here the reattach runs whether or not the
                        // export succeeds.
                        listViewControlDesignStandardsMessages.PositionChanged -= DesignStandardsMessagesEditorModel_PositionChanged;
						if (!DesignStandardsMessagesControlModel.ExportToFile(saveFileDlg.FileName))
						{
							MessageBoxLibrary.ShowWarning(TextManager.Current["designStandardMessagesExportFailed", saveFileDlg.FileName], UserControlModel.ApplicationDescription.Label);
						}
						listViewControlDesignStandardsMessages.PositionChanged += DesignStandardsMessagesEditorModel_PositionChanged;
					}

					break;
				}
				case "Details":
				{
					break;
				}
				case "Report":
				{
					if (DesignStandardsMessagesControlModel.MeasureStringDelegate == null)
					{DesignStandardsMessagesControlModel.MeasureStringDelegate = new MeasureStringDelegate(MeasureString);}
					DesignStandardsMessagesControlModel.ShowReport();
					break;
				}
				case "ZoomTo":
				{
					menuItemZoomTo_Click(sender, EventArgs.Empty);
					break;
				}
				case "Help":
				{
					HtmlHelp.ShowHelp(this, HelpWindowType.Topic, 35122);
					break;
				}
				case "Copy":
				{
					HandleCopyMessage(this, EventArgs.Empty);
					break;
				}
			}
		}

		/// <summary>
		/// ItemsChanged event handler for DesignStandardsMessagesEditorModel.
		/// </summary>
		/// <param name="aobject">Object raising the event.</param>
		/// <param name="e">ItemEventArgs.</param>
		private void DesignStandardsMessagesEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			toolStripButtonReport.Enabled = (listViewControlDesignStandardsMessages.ListViewModel.Count > 0);
            toolStripButtonZoomTo.Enabled = ((listViewControlDesignStandardsMessages != null && listViewControlDesignStandardsMessages.ListViewModel != null ? listViewControlDesignStandardsMessages.ListViewModel.Count > 0 : false)) && (CanZoom());
            toolStripButtonDetails.Enabled = ((listViewControlDesignStandardsMessages != null && listViewControlDesignStandardsMessages.ListViewModel != null ? listViewControlDesignStandardsMessages.ListViewModel.Count > 0 : false)) && (CanEdit());
			toolStripButtonSave.Enabled = (listViewControlDesignStandardsMessages != null && listViewControlDesignStandardsMessages.ListViewModel != null ? (listViewControlDesignStandardsMessages.ListViewModel.Count > 0 ? true : false) : false);
			if (listViewControlDesignStandardsMessages.ListViewModel != null)
			{
                toolStripButtonCopy.Enabled = listViewControlDesignStandardsMessages.ListViewModel.Position > -1;
			}
			else
			{
				toolStripButtonCopy.Enabled = false;
			}
		}

		/// <summary>
		/// PositionChanged event handler for DesignStandardsMessagesEditorModel.
		/// </summary>
		/// <param name="aobject">Object raising the event.</param>
		/// <param name="apea">PositionEventArgs.</param>
		private void DesignStandardsMessagesEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
		{
			toolStripButtonReport.Enabled = (listViewControlDesignStandardsMessages.ListViewModel.Count > 0);
            toolStripButtonZoomTo.Enabled = ((listViewControlDesignStandardsMessages != null && listViewControlDesignStandardsMessages.ListViewModel != null ? listViewControlDesignStandardsMessages.ListViewModel.Count > 0 : false)) && (CanZoom());
            toolStripButtonDetails.Enabled = ((listViewControlDesignStandardsMessages != null && listViewControlDesignStandardsMessages.ListViewModel != null ? listViewControlDesignStandardsMessages.ListViewModel.Count > 0 : false)) && (CanEdit());
			toolStripButtonSave.Enabled = (listViewControlDesignStandardsMessages != null && listViewControlDesignStandardsMessages.ListViewModel != null ? (listViewControlDesignStandardsMessages.ListViewModel.Count > 0 ? true : false) : false);
			if (listViewControlDesignStandardsMessages.ListViewModel != null)
			{
                toolStripButtonCopy.Enabled = listViewControlDesignStandardsMessages.ListViewModel.Position > -1;
			}
			else
			{
				toolStripButtonCopy.Enabled = false;
			}
		}

		/// <summary>
		/// MouseHover event handler for ListViewControlDesignStandardsMessages.
		/// </summary>
		/// <param name="sender">Originator of the event.</param>
		/// <param name="e">Event data.</param>
		private void listViewControlDesignStandardsMessages_MouseHover(object sender, EventArgs e)
		{
			SetupToolbar();

			// MouseHover supplies no coordinates, so the last stored position is used to find the
			// item under the pointer.
			ListViewItem itemMouse = listViewControlDesignStandardsMessages.ListView.GetItemAt(LastMouseX, LastMouseY);
			if (itemMouse != null)
			{SetTooltip(itemMouse.Index);}
			else
			{SetTooltip(-1);}
		}

		/// <summary>
		/// MouseMove event handler for ListViewControlDesignStandardsMessages.
		/// </summary>
		/// <param name="sender">Originator of the event.</param>
		/// <param name="e">MouseEventArgs</param>
		private void listViewControlDesignStandardsMessages_MouseMove(object sender, MouseEventArgs e)
		{
			SetupToolbar();

			ListViewItem itemMouse = listViewControlDesignStandardsMessages.ListView.GetItemAt(e.X, e.Y);
			if (itemMouse != null)
			{SetTooltip(itemMouse.Index);}
			else
			{SetTooltip(-1);}
		}

		/// <summary>
		/// SelectionEdited event handler for ListViewControlDesignStandardsMessages.
		/// </summary>
		/// <param name="aobject">Object raising the event.</param>
		/// <param name="e">Event data.</param>
        private void listViewControlDesignStandardsMessages_SelectionEdited(object aobject, SelectionEditedEventArgs e)
        {
            // The toolbar is refreshed first. Then one edit can both zoom to the element and open
            // the detail window, because the two checks are independent.
            SetupToolbar();

            if (CanZoom())
            {
                OnDesignStandardMessageDoubleClicked_Zoom(e.Position);
            }

            if (isCollection())
            {
                OnDesignStandardMessageDoubleClicked_ShowDetailedView(e.Position);
            }
        }

		/// <summary>
		/// Click event handler for menuItem menuItemZoomTo.
		/// </summary>
		/// <param name="sender">Originator of the event.</param>
		/// <param name="e">Event data.</param>
		private void menuItemZoomTo_Click(object sender, EventArgs e)
		{
			if (CanZoom())
			{
				// When nothing is selected, the item at the model's Position is selected. If that
				// still yields no selection, the method returns without zooming.
				ListViewItem itemSelected = this.listViewControlDesignStandardsMessages.ListView.SelectedItems.Count > 0 ? this.listViewControlDesignStandardsMessages.ListView.SelectedItems[0] : null;
				if (itemSelected == null)
				{
					if (this.listViewControlDesignStandardsMessages.ListViewModel.Position > -1)
					{
						if (this.listViewControlDesignStandardsMessages.ListView.Items.Count > 0)
						{
							this.listViewControlDesignStandardsMessages.ListView.Items[this.listViewControlDesignStandardsMessages.ListViewModel.Position].Selected = true;
							itemSelected = this.listViewControlDesignStandardsMessages.ListView.SelectedItems.Count > 0 ? this.listViewControlDesignStandardsMessages.ListView.SelectedItems[0] : null;
							if (itemSelected == null)
							{return;}
						}
						else
						{return;}
					}
					else
					{return;}
				}
				if (!itemSelected.Selected)
				{
					itemSelected.Selected = true;
				}
				int intIndex = itemSelected.Index;
				// The model Position is synchronised with the selected index before zooming, so
				// the rest of the panel tracks the zoomed row.
				DesignStandardsMessagesControlModel.DesignStandardsMessagesEditorModel.Position = intIndex;
                OnDesignStandardMessageDoubleClicked_Zoom(intIndex);
			}
		}

		/// <summary>
		/// Click event handler for menuItem menuItemHelp.
		/// </summary>
		/// <param name="aobject">Object raising the event.</param>
		/// <param name="e">System.EventArgs.</param>
		private void menuItemHelp_Click(object aobject, EventArgs e)
		{
			ListViewItem itemSelected = this.listViewControlDesignStandardsMessages.ListView.SelectedItems.Count > 0 ? this.listViewControlDesignStandardsMessages.ListView.SelectedItems[0] : null;
			if (itemSelected != null)
			{
				try
				{
					// HelpId is read as a string at the model's current Position and parsed with
					// the invariant culture. Any failure, whether a missing field, a null value or
					// a non-numeric value, is swallowed and no help is shown.
					int intHelpId = Convert.ToInt32((string)((IPositioningFieldDefinition) DesignStandardsMessagesControlModel.DesignStandardsMessagesEditorModel.FieldDefinitionNamed("HelpId")).GetValueAt(listViewControlDesignStandardsMessages.ListViewModel.Position), CultureInfo.InvariantCulture);
                    new HtmlHelp(this.DesignStandardsMessagesControlModel.ApplicationDescription.HelpFile).ShowHelp(this, HelpWindowType.Topic, intHelpId);
				}
				catch
				{}
			}
		}

		/// <summary>
		/// Returns <c>true</c> if the selected element can be edited.
		/// </summary>
		/// <returns><c>true</c> if the selected element can be edited.</returns>
		private bool CanEdit()
		{
				return false;
		}

        /// <summary>
        /// A notification is editable only when it has no positive ElementId, has a time step
        /// (TimeStepIndex &gt; -1) and has sub-notifications.
        /// </summary>
        protected virtual bool CanEdit(ICalculationUserNotification calcUserNotification)
        {
            return (calcUserNotification.ElementId < 1) && (calcUserNotification.TimeStepIndex > -1) && (calcUserNotification.HasSubUserNotifications);
        }

        private void HandleShowDetails(object aobject, EventArgs e)
        {
        }
        
        private void listViewControlDesignStandardsMessages_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
		{
			// No menu changes are made unless the model's Position is a valid index.
			if (listViewControlDesignStandardsMessages.ListViewModel.Position < 0 || listViewControlDesignStandardsMessages.ListViewModel.Position >= listViewControlDesignStandardsMessages.ListViewModel.Count)
			{
				return;
			}

            MenuItem menuItemZoomTo = new MenuItem(TextManager.Current["designstandardmessageZoomTo"], menuItemZoomTo_Click);

			bool bMenuItemZoomToVisible = false;

			IPositioningFieldDefinition fldIdField = (IPositioningFieldDefinition) DesignStandardsMessagesControlModel.DesignStandardsMessagesEditorModel.FieldDefinitionNamed("ElementId");
			// For a positive element id with exactly one selected row, the first menu item becomes
			// Zoom To when zooming is possible. Otherwise that item is removed.
			if ((int) fldIdField.GetValueAt(listViewControlDesignStandardsMessages.ListViewModel.Position) > 0)
			{
				if (this.listViewControlDesignStandardsMessages.ListView.SelectedItems.Count == 1)
				{
					if (e.ContextMenu.MenuItems.Count > 0 && CanZoom())
					{
						e.ContextMenu.MenuItems[0].Text = TextManager.Current["designstandardmessageZoomTo"];
						bMenuItemZoomToVisible = true;
					}
					else
					{
						e.ContextMenu.MenuItems.RemoveAt(0);
					}
				}
			}
			if (DesignStandardsMessagesControlModel.IsDocking)
			{
				IDesignStandardMessage ausernotification = DesignStandardsMessagesControlModel.DesignStandardsMessagesEditorModel.DesignStandardMessageAt(listViewControlDesignStandardsMessages.ListViewModel.Position);
				if (ausernotification != null && this.listViewControlDesignStandardsMessages.ListView.SelectedItems.Count == 1)
				{
					// In docking mode, a calculation notification with ElementId 0 and a time step
					// replaces the whole menu with a single Details item tagged with the
					// notification.
					if (ausernotification.ElementId == 0 && ausernotification is ICalculationUserNotification && ((ICalculationUserNotification)ausernotification).TimeStepIndex > -1)
					{
						e.ContextMenu.MenuItems.Clear();
						TaggedMenuItem menuItemDetails = new TaggedMenuItem(TextManager.Current["usernotificationDetails"], HandleShowDetails);
						menuItemDetails.Tag = ausernotification;
						e.ContextMenu.MenuItems.Add(menuItemDetails);
					}
					else if (!bMenuItemZoomToVisible && e.ContextMenu.MenuItems.Count > 0)
					{
						// Otherwise, when Zoom To was not kept, the last menu item is removed.
						e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
					}
				}
            }
            ListView.SelectedListViewItemCollection selItems = listViewControlDesignStandardsMessages.ListView.SelectedItems;
            // Copy is offered whenever anything is selected, and a separator is added only when
            // other items precede it.
            if (selItems != null && selItems.Count > 0)
            {
                MenuItem menuItemCopy = new MenuItem(TextManager.Current["buttonCopy"], HandleCopyMessage);
                if (e.ContextMenu.MenuItems.Count > 0)
                {
                    e.ContextMenu.MenuItems.Add("-");
                }
                e.ContextMenu.MenuItems.Add(menuItemCopy);
            }
		}

        private void HandleCopyMessage(object aobject, EventArgs e)
        {
            try
            {
                // get selected indices for copy.
				int[] selIndices = new int[listViewControlDesignStandardsMessages.ListView.SelectedIndices.Count];
				for (int i = 0; i < listViewControlDesignStandardsMessages.ListView.SelectedIndices.Count; i++)
				{
					selIndices[i] = listViewControlDesignStandardsMessages.ListView.SelectedIndices[i];
				}
                // Passing false means the clipboard data is not kept after the application exits.
                // Failures are only traced, and the user sees nothing.
                Clipboard.SetDataObject(DesignStandardsMessagesControlModel.GetMessageToCopy(selIndices), false);
            }
            catch (Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Error, this, "HandleCopyMessage", "Message failed to copy.\n" + ex.ToString());
            }
        }

		/// <summary>
		/// Measures the given string.
		/// </summary>
		/// <param name="astring">The string.</param>
		/// <param name="font">The font.</param>
		/// <returns></returns>
		private SizeF MeasureString(string astring, Font font)
		{
			return this.Graphics.MeasureString(astring, font);
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.listViewControlDesignStandardsMessages = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
			this.toolTipListView = new System.Windows.Forms.ToolTip(this.components);
			this.toolStripUserNotification = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripButtonDetails = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoomTo = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.menuItemSelectForMessageId = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripUserNotification.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewControlDesignStandardsMessages
			// 
			this.listViewControlDesignStandardsMessages.AutoSize = true;
			this.listViewControlDesignStandardsMessages.BackColor = System.Drawing.SystemColors.Window;
			this.listViewControlDesignStandardsMessages.CanEditDelegate = null;
			this.listViewControlDesignStandardsMessages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewControlDesignStandardsMessages.IncludeEditContextMenuItem = true;
			this.listViewControlDesignStandardsMessages.ListViewLargeImageList = null;
			this.listViewControlDesignStandardsMessages.ListViewModel = null;
			this.listViewControlDesignStandardsMessages.ListViewSmallImageList = null;
			this.listViewControlDesignStandardsMessages.Location = new System.Drawing.Point(0, 25);
			this.listViewControlDesignStandardsMessages.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.listViewControlDesignStandardsMessages.Name = "listViewControlDesignStandardsMessages";
			this.listViewControlDesignStandardsMessages.OverrideDoubleClick = false;
			this.listViewControlDesignStandardsMessages.Position = -1;
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlDesignStandardsMessages, false);
			this.listViewControlDesignStandardsMessages.Size = new System.Drawing.Size(805, 259);
			this.listViewControlDesignStandardsMessages.TabIndex = 0;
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
				this.toolStripButtonHelp});
			this.toolStripUserNotification.Location = new System.Drawing.Point(0, 0);
			this.toolStripUserNotification.Name = "toolStripUserNotification";
			this.toolStripUserNotification.Padding = new System.Windows.Forms.Padding(0);
			this.toolStripUserNotification.Size = new System.Drawing.Size(805, 25);
			this.toolStripUserNotification.Stretch = true;
			this.toolStripUserNotification.TabIndex = 20;
			this.toolStripUserNotification.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripDesignStandardsMessages_ItemClicked);
			// 
			// toolStripButtonDetails
			// 
			this.toolStripButtonDetails.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonDetails.Name = "toolStripButtonDetails";
			this.toolStripButtonDetails.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonDetails.Tag = "Details";
			// 
			// toolStripButtonSave
			// 
			this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSave.Name = "toolStripButtonSave";
			this.toolStripButtonSave.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonSave.Tag = "Save";
			// 
			// toolStripButtonReport
			// 
			this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonReport.Name = "toolStripButtonReport";
			this.toolStripButtonReport.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonReport.Tag = "Report";
			// 
			// toolStripButtonCopy
			// 
			this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonCopy.Name = "toolStripButtonCopy";
			this.toolStripButtonCopy.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonCopy.Tag = "Copy";
			// 
			// toolStripButtonZoomTo
			// 
			this.toolStripButtonZoomTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonZoomTo.Name = "toolStripButtonZoomTo";
			this.toolStripButtonZoomTo.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonZoomTo.Tag = "ZoomTo";
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonHelp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonHelp.Tag = "Help";
			// 
			// menuItemSelectForMessageId
			// 
			this.menuItemSelectForMessageId.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuItemSelectForMessageId.Name = "menuItemSelectForMessageId";
			this.menuItemSelectForMessageId.Size = new System.Drawing.Size(32, 19);
			// 
			// DesignStandardsMessagesListViewControl
			// 
			this.Controls.Add(this.listViewControlDesignStandardsMessages);
			this.Controls.Add(this.toolStripUserNotification);
			this.Name = "DesignStandardsMessagesListViewControl";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Size = new System.Drawing.Size(805, 284);
			this.MouseHover += new System.EventHandler(this.listViewControlDesignStandardsMessages_MouseHover);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listViewControlDesignStandardsMessages_MouseMove);
			this.toolStripUserNotification.ResumeLayout(false);
			this.toolStripUserNotification.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
