/*
 * Provides the base for a user control that lists load builder entries in a list view, with a
 * toolbar above it for new, delete, rename, edit, duplicate and help. InitializeBindings attaches
 * the list view to the model from UserControlModel, and InitializeEvents routes toolbar clicks and
 * list changes to handlers that enable or disable buttons by item count. New and Edit open a
 * wizard dialog that subclasses build through the two abstract InitializeWizardForm overloads, and
 * the LoadBuilderWizardForm getter builds it lazily on first access. After each dialog closes, the
 * wizard pages and form are disposed and the wizard field is reset to null, so the next use builds
 * a fresh wizard.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.User;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.LoadBuilder.Application;
using System.IO;

namespace Syrofen.LoadBuilder.Forms.Components
{
	public abstract class LoadBuilderListViewControlBase : SyrofenUserControl, IMessageHandler
	{
        private ToolBar toolBarLoadBuilderManager;
        private ToolBarButton toolBarButtonNew;
        private ToolBarButton toolBarButtonDelete;
        private ToolBarButton toolBarButtonRename;
        private ToolBarButton toolBarButtonSeparator;
        private ToolBarButton toolBarButtonEdit;
        private ToolBarButton toolBarButtonDuplicate;
        private ListViewControlEx listViewLoadBuilderManager;
        private ToolBarButton toolBarButtonHelp;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Holds the wizard for the current add or edit; it is null between dialogs and is filled
		/// by the subclass's InitializeWizardForm through the LoadBuilderWizard setter.
		/// </summary>
		private IWizardForm m_formLoadBuilderWizard = null;

		public LoadBuilderListViewControlBase()
		{
			InitializeComponent();
		}

		// ***************************************************************
	
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadBuilderListViewControlBase));
            this.toolBarLoadBuilderManager = new System.Windows.Forms.ToolBar();
            this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRename = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSeparator = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDuplicate = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
            this.listViewLoadBuilderManager = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.SuspendLayout();
            // 
            // toolBarLoadBuilderManager
            // 
            resources.ApplyResources(this.toolBarLoadBuilderManager, "toolBarLoadBuilderManager");
            this.toolBarLoadBuilderManager.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonDelete,
            this.toolBarButtonRename,
            this.toolBarButtonSeparator,
            this.toolBarButtonEdit,
            this.toolBarButtonDuplicate,
            this.toolBarButtonHelp});
            this.toolBarLoadBuilderManager.Divider = false;
            this.toolBarLoadBuilderManager.Name = "toolBarLoadBuilderManager";
            // 
            // toolBarButtonNew
            // 
            this.toolBarButtonNew.Name = "toolBarButtonNew";
            this.toolBarButtonNew.Tag = "Insert";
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
            resources.ApplyResources(this.toolBarButtonSeparator, "toolBarButtonSeparator");
            // 
            // toolBarButtonEdit
            // 
            resources.ApplyResources(this.toolBarButtonEdit, "toolBarButtonEdit");
            this.toolBarButtonEdit.Name = "toolBarButtonEdit";
            this.toolBarButtonEdit.Tag = "Edit";
            // 
            // toolBarButtonDuplicate
            // 
            this.toolBarButtonDuplicate.Name = "toolBarButtonDuplicate";
            this.toolBarButtonDuplicate.Tag = "Duplicate";
            resources.ApplyResources(this.toolBarButtonDuplicate, "toolBarButtonDuplicate");
            // 
            // toolBarButtonHelp
            // 
            this.toolBarButtonHelp.Name = "toolBarButtonHelp";
            this.toolBarButtonHelp.Tag = "Help";
            // 
            // listViewLoadBuilderManager
            // 
            resources.ApplyResources(this.listViewLoadBuilderManager, "listViewLoadBuilderManager");
            this.listViewLoadBuilderManager.BackColor = System.Drawing.SystemColors.Window;
            this.listViewLoadBuilderManager.ListViewLargeImageList = null;
            this.listViewLoadBuilderManager.ListViewModel = null;
            this.listViewLoadBuilderManager.ListViewSmallImageList = null;
            this.listViewLoadBuilderManager.Name = "listViewLoadBuilderManager";
            this.listViewLoadBuilderManager.OverrideDoubleClick = false;
            this.listViewLoadBuilderManager.Position = -1;
            // 
            // LoadBuilderListViewControlBase
            // 
            this.Controls.Add(this.listViewLoadBuilderManager);
            this.Controls.Add(this.toolBarLoadBuilderManager);
            this.Name = "LoadBuilderListViewControlBase";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		// ***************************************************************
		protected override void InitializeBindings()
		{
			// The model must be assigned before BindToListViewModel, which binds to whatever
			// ListViewModel holds at that moment.
			listViewLoadBuilderManager.ListViewModel = 
				LoadBuilderUserControlModel.LoadBuilderListViewModel;

			listViewLoadBuilderManager.BindToListViewModel();

            // The help file is resolved against the directory of the executing assembly rather
            // than the working directory; the topic "33101" matches the default HelpId.
            string executingAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string assemblyDirPath = Path.GetDirectoryName(executingAssemblyPath);
            InitializeHelpEx(this, Path.Combine(assemblyDirPath, LoadBuilderUserControlModel.HelpFile), "33101");
		}

		// ***************************************************************
		protected override void InitializeEvents()
		{
			base.InitializeEvents();
			toolBarLoadBuilderManager.ButtonClick += new ToolBarButtonClickEventHandler( toolBarLoadBuilderManager_ButtonClick );
			listViewLoadBuilderManager.ItemsChanged +=
				new ItemsChangedEventHandler(listViewLoadBuilderManager_ItemsChanged);
			listViewLoadBuilderManager.PositionChanged 
				+= new PositionChangeHandler(listViewLoadBuilderManager_PositionChanged);
			listViewLoadBuilderManager.SelectionEdited 
				+= new SelectionEditedEventHandler(listViewLoadBuilderManager_SelectionEdited);
		    listViewLoadBuilderManager.MenuRequested += new ListViewControlMenuRequestedHandler(listViewLoadBuilderManager_MenuRequested);
		}

		// ***************************************************************
		protected override void InitializeVisually()
		{
			// The designer code never creates this container, so it is built here; image lists
			// created with it are disposed together with it in Dispose.
			if( components == null )
			{
				components = new Container();
			}
			ImageList lviCollectionSmallImageList = new ImageList( components );
            lviCollectionSmallImageList.Images.Add((Icon)GraphicResourceManager.Current["calculationoptions"]); 
			listViewLoadBuilderManager.ListViewSmallImageList = lviCollectionSmallImageList;

			ImageList toolBarStarterImageList = new ImageList( components );
            // The order of these adds sets the image indices assigned below: new 0, delete 1, edit
            // 2, rename 3, help 4.
            toolBarStarterImageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            toolBarStarterImageList.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
            toolBarStarterImageList.Images.Add((Icon)GraphicResourceManager.Current["edit"]);
            toolBarStarterImageList.Images.Add((Icon)GraphicResourceManager.Current["rename"]);
            toolBarStarterImageList.Images.Add((Icon)GraphicResourceManager.Current["help"]);
			toolBarLoadBuilderManager.ImageList = toolBarStarterImageList;
			toolBarButtonNew.ImageIndex = 0;
			toolBarButtonDelete.ImageIndex = 1;
			toolBarButtonEdit.ImageIndex = 2;
			toolBarButtonRename.ImageIndex = 3;
			toolBarButtonHelp.ImageIndex = 4;

			ImageList largeImageList = new ImageList( components );
			listViewLoadBuilderManager.ListViewLargeImageList = largeImageList;
			listViewLoadBuilderManager.ListViewSmallImageList = largeImageList;

			// Delete and rename start disabled when the list is empty.
			toolBarButtonDelete.Enabled = (LoadBuilderUserControlModel.LoadBuilderListViewModel.Count>0);
			toolBarButtonRename.Enabled = (LoadBuilderUserControlModel.LoadBuilderListViewModel.Count>0);

			Refresh();
		}

		// ***************************************************************
        protected override void InitializeText()
        {
            toolBarButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
            toolBarButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
            toolBarButtonEdit.ToolTipText = TextManager.Current["toolBarButtonEdit"];
            toolBarButtonRename.ToolTipText = TextManager.Current["toolBarButtonRename"];
            toolBarButtonDuplicate.ToolTipText = TextManager.Current["toolBarButtonDuplicate"];
            toolBarButtonHelp.ToolTipText = TextManager.Current["toolBarButtonHelp"];
        }

        // ***************************************************************
        protected override void DisposeEvents()
        {
            base.DisposeEvents();
            toolBarLoadBuilderManager.ButtonClick -= new ToolBarButtonClickEventHandler( toolBarLoadBuilderManager_ButtonClick );
            listViewLoadBuilderManager.ItemsChanged -= new ItemsChangedEventHandler(listViewLoadBuilderManager_ItemsChanged);
            listViewLoadBuilderManager.PositionChanged -= new PositionChangeHandler(listViewLoadBuilderManager_PositionChanged);
            listViewLoadBuilderManager.SelectionEdited -= new SelectionEditedEventHandler(listViewLoadBuilderManager_SelectionEdited);
        }

		protected override void RefreshBoundControls()
		{
			toolBarButtonDelete.Enabled = (LoadBuilderUserControlModel.LoadBuilderListViewModel.Count > 0);
			toolBarButtonRename.Enabled = (LoadBuilderUserControlModel.LoadBuilderListViewModel.Count>0);
		}

		// ***************************************************************
		protected virtual LoadBuilderListViewControlModelBase LoadBuilderUserControlModel
		{
			get 
			{
				// Throws InvalidCastException if the control's model is not a
				// LoadBuilderListViewControlModelBase.
				return (LoadBuilderListViewControlModelBase)UserControlModel;
			}
		}

		protected NumericPresentationManager NumericPresentationManager
		{
			get 
			{
				return LoadBuilderUserControlModel.NumericPresentationManager;
			}
		}

		// ***************************************************************
		protected void LoadBuilderWizard_WizardPageChanging(IWizardPage awizardPageNew, DirectionType atypeDirection)
		{
			// Pages of these two types pass through untouched; for any other page, the page being
			// entered is disposed whether the direction is Back or Next, and the cast requires it
			// to be a LoadBuilderWizardPageBase.
			if(awizardPageNew is LoadBuilderMethodInputDataWizardPage || awizardPageNew is CustomerSchemaMappingWizardPage)
			{
				TraceLibrary.WriteLine( TraceLibrary.CurrentTraceLevel, this, "Ignore" );
				return;
			}

			TraceLibrary.WriteLine( TraceLibrary.CurrentTraceLevel, this, "LoadBuilderWizard_WizardPageChanging" );
			if(atypeDirection == DirectionType.Back)
			{
				((LoadBuilderWizardPageBase)awizardPageNew).Dispose();
				return;
			}
			if(atypeDirection == DirectionType.Next)
			{
				((LoadBuilderWizardPageBase)awizardPageNew).Dispose();
			}
		}

		// ***************************************************************
		private int AddNewLoadBuildRun(IListViewEditorModel listViewModel)
		{
			return AddNewLoadBuildRunImpl(listViewModel);
		}

		private void listViewLoadBuilderManager_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			// Events carrying the derived ListViewItemsChangedEventArgs do not update the buttons;
			// only other ItemsChanged events do.
			if (!(e is ListViewItemsChangedEventArgs))
			{
				toolBarButtonDelete.Enabled = (LoadBuilderUserControlModel.LoadBuilderListViewModel.Count>0);
				toolBarButtonRename.Enabled = (LoadBuilderUserControlModel.LoadBuilderListViewModel.Count>0);
				toolBarButtonEdit.Enabled = (LoadBuilderUserControlModel.LoadBuilderListViewModel.Count>0);
			}
		}

		private void toolBarLoadBuilderManager_ButtonClick( object sender, ToolBarButtonClickEventArgs e)
		{
			// The button Tag strings set in InitializeComponent select the action; a tag with no
			// case here, such as "Duplicate", does nothing.
			switch (e.Button.Tag.ToString())
			{
				case "Insert":
                    // The index returned by the wizard is ignored here; the model is refreshed
                    // whether the dialog was accepted or cancelled.
                    AddNewLoadBuildRun(listViewLoadBuilderManager.ListViewModel);
					LoadBuilderUserControlModel.Refresh();
					break;
				case "Edit":
					EditLoadBuilderMethod(listViewLoadBuilderManager.ListViewModel.Position);
					LoadBuilderUserControlModel.Refresh();
					break;
				case "Rename":
					// Rename needs at least one item and a current position. If nothing has focus
					// but something is selected, the first selected item gets focus so that
					// RenameFocusedItem has a target; if there is still no focus, a warning is
					// shown.
					if((LoadBuilderUserControlModel.LoadBuilderListViewModel.Count>0) 
						&& (LoadBuilderUserControlModel.LoadBuilderListViewModel.Position > -1))
					{
						if (listViewLoadBuilderManager.ListView.FocusedItem == null && listViewLoadBuilderManager.ListView.SelectedItems.Count > 0)
						{
							listViewLoadBuilderManager.ListView.SelectedItems[0].Focused = true;
						}
						if (listViewLoadBuilderManager.ListView.FocusedItem != null)
						{
							listViewLoadBuilderManager.RenameFocusedItem();
						}
						else
						{
							ShowWarning(TextManager.Current["NoItemSelectedToRename"]);
						}
					}
					break;
				case "Delete":
					if(LoadBuilderUserControlModel.LoadBuilderListViewModel.Count>0)
					{
						listViewLoadBuilderManager.DeleteSelectedItems();
					}
					break;
				case "Help":
					// Uses HelpId, which subclasses may override, so the topic can differ from the
					// "33101" used in InitializeBindings.
					HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TOC, HelpId);
					break;
			}
		}

		private void listViewLoadBuilderManager_PositionChanged(object aobject, PositionEventArgs apea)
		{
			toolBarButtonDelete.Enabled = (LoadBuilderUserControlModel.LoadBuilderListViewModel.Count>0);
			toolBarButtonRename.Enabled = (LoadBuilderUserControlModel.LoadBuilderListViewModel.Count > 0);
            toolBarButtonEdit.Enabled = (LoadBuilderUserControlModel.LoadBuilderListViewModel.Count > 0);
		}

		private void listViewLoadBuilderManager_SelectionEdited(object aobject, SelectionEditedEventArgs e)
		{
			EditLoadBuilderMethod(e.Position);
		}

		// ***************************************************************
		protected virtual int AddNewLoadBuildRunImpl(IListViewEditorModel listViewModel)
		{
			// On OK, the model's current position is taken as the new item's index. On cancel, if
			// the count changed while the dialog was open, the item at the current position is
			// removed. For example, count 3 before, the wizard adds a fourth item at position 3,
			// the user cancels, index 3 is removed, and -1 is returned.
			int newItemIndex =-1;
			int oldItemCount = listViewModel.Count;
			if(LoadBuilderWizardForm.ShowDialog() == DialogResult.OK)
			{
				newItemIndex = listViewModel.Position;
			}
			else
			{
				if(oldItemCount != listViewModel.Count)
				{
					newItemIndex = -1;
					ArrayList indices = new ArrayList(1);
					indices.Add(listViewModel.Position);
					listViewModel.RemoveIndices(indices);
				}
			}
			// Cleanup runs after both outcomes: the page-changing handler is detached, every
			// non-null page is disposed, then the form is disposed and the field cleared. The cast
			// requires each page to be a WizardPage.
			LoadBuilderWizard.WizardPageChanging -= new WizardPageChangingDelegate(LoadBuilderWizard_WizardPageChanging);
			foreach(IWizardPage wizardPage in LoadBuilderWizard.Pages)
			{
				if(wizardPage!=null)
					((WizardPage)wizardPage).Dispose();
			}
			
			// This goes through the getter, which builds a new HtmlHelp and assigns it before the
			// form is disposed.
			LoadBuilderWizardForm.Dispose();
			LoadBuilderWizard = null;

			return newItemIndex;
		}

		// ***************************************************************
		// the default implementation for loadbuilder runs
		protected virtual LoadBuildMethodModelBase EditLoadBuilderMethod(int aintPosition)
		{
		    try
		    {
		        // The wizard is built for the method at the given position. If DoNotShowException
		        // is thrown during the build or the dialog, the method returns immediately and the
		        // cleanup below is skipped, leaving the wizard field set.
		        InitializeWizardForm(LoadBuilderUserControlModel.GetLoadBuilderMethodAt(aintPosition));
		        LoadBuilderWizardForm.ShowDialog(this);
		    }
		    catch(DoNotShowException)
		    {
		        return null;
		    }
		
			// Same cleanup as in AddNewLoadBuildRunImpl, except that here the handler is detached
			// after the pages and form are disposed. The method returns null on every path.
			foreach(IWizardPage iPage in LoadBuilderWizard.Pages)
			{
				if(iPage != null)
					((WizardPage)iPage).Dispose();
			}
			LoadBuilderWizardForm.Dispose();
			LoadBuilderWizard.WizardPageChanging -= new WizardPageChangingDelegate(LoadBuilderWizard_WizardPageChanging);
			LoadBuilderWizard = null;

			return null;
		}

		// ***************************************************************
		protected virtual int HelpId
		{
			get
			{
				return 33101;
			}
		}
        
		private LoadBuildResult LoadBuilderUserControl_LoadBuildResultChanged()
		{
		    // Throws InvalidCastException unless the model is the concrete
		    // LoadBuilderListViewControlModel.
		    return ((LoadBuilderListViewControlModel)LoadBuilderUserControlModel).LoadBuilderResults;
		}

	    // ***************************************************************
		private void listViewLoadBuilderManager_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
		{
			// The fourth entry is relabelled with the "edit" text only when the menu has exactly
			// four entries; other menus are left as they are.
			if (e.ContextMenu.MenuItems.Count == 4)
			{
				e.ContextMenu.MenuItems[3].Text = TextManager.Current["edit"];
			}
		}

		protected Form LoadBuilderWizardForm
		{
			get
			{
				// The subclass's parameterless InitializeWizardForm must assign the field as a
				// SyrofenWizardForm; otherwise the cast or the HelpManager assignment below
				// throws.
				if (m_formLoadBuilderWizard == null)
				{
					InitializeWizardForm();
				}
				// A new HtmlHelp is built on every access, even when the wizard already exists.
				string executingAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
				string assemblyDirPath = Path.GetDirectoryName(executingAssemblyPath);
				((SyrofenWizardForm)m_formLoadBuilderWizard).HelpManager = new Syrofen.Framework.Windows.Forms.Support.HtmlHelp(Path.Combine(assemblyDirPath, LoadBuilderUserControlModel.HelpFile));
				return (Form)m_formLoadBuilderWizard;
			}
		}

		protected IWizardForm LoadBuilderWizard
		{
			get
			{
				return m_formLoadBuilderWizard;
			}
			set
			{
				m_formLoadBuilderWizard = value;
			}
		}

		/// <summary>
		/// Builds the wizard used for a new entry, called lazily by the LoadBuilderWizardForm
		/// getter; it must store the result through the LoadBuilderWizard setter.
		/// </summary>
		protected abstract void InitializeWizardForm();

		/// <summary>
		/// Builds the wizard for editing the given method, called from EditLoadBuilderMethod before
		/// the dialog is shown.
		/// </summary>
		protected abstract void InitializeWizardForm(LoadBuildMethodBase amodel);

		public void ShowWarning(string astringMessage)
		{
			// Shown as an info box rather than a warning icon; the title is formatted from a text
			// key with the application label.
			MessageBoxLibrary.ShowInfo(this, astringMessage, TextManager.Current["hl.info.LoadBuilderTitle", UserControlModel.ApplicationDescription.Label]);
		}
	}
}
