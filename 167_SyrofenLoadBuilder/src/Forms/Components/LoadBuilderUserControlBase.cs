/*
 * Shows load build runs in a list view with a toolbar to add, rename, delete, edit and get help,
 * as a docking user control. It fills in the setup hooks of its docking base class: bindings,
 * events, text, images and enabled states. Project open, change and close events pass through
 * RefreshControls to enable or disable the whole control. Toolbar clicks are routed by the string
 * Tag each button gets in the designer. Adding a run is left to AddNewLoadBuildRunImpl, which
 * returns -1 here, so subclasses supply it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

using Syrofen.Support.Support;
using Syrofen.LoadBuilder.Application;

namespace Syrofen.LoadBuilder.Forms.Components
{
	/// <summary>
	/// Summary description for LoadBuilderUserControlBase.
	/// </summary>
	[Obsolete("Do not use this.  It is an old version.", true)]
	public partial class LoadBuilderUserControlBase : Syrofen.Framework.Windows.Forms.Components.SyrofenDockingUserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private string m_controlHelpID  = string.Empty;
		private IApplicationModel m_applicationModel = null;

		
		public LoadBuilderUserControlBase()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Chains to the parameterless constructor, so InitializeComponent has built the child
		/// controls before the model and help ID are stored.
		/// </summary>
		public LoadBuilderUserControlBase(IApplicationModel applicationModel, string controlHelpID) : this()
		{
			m_applicationModel = applicationModel;
			m_controlHelpID    = controlHelpID;
		}

		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			base.LoadUserControl(amodelUserControl);
		}

		/// <summary>
		/// Write-only; the ApplicationModelBase value is kept in the IApplicationModel field the
		/// constructor also sets.
		/// </summary>
		public ApplicationModelBase ApplicationModel
		{
			set 
			{ 
				m_applicationModel = value;
			}
		}

		public string FlexTableFormHelpID
		{
			set
			{
				m_controlHelpID = value;
			}
		}


		/// <summary>
		/// The control also disposes its UserControlModel, so that model should not be used or
		/// disposed elsewhere once the control is disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (this.UserControlModel != null)
					this.UserControlModel.Dispose();

				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected override void HandleProjectEventChannel_ProjectOpened(object sender, Syrofen.Framework.Application.ProjectEventArgs e)
		{
			base.HandleProjectEventChannel_ProjectOpened (sender, e);

			// A null project or one that is not open disables the control.
			RefreshControls(e.Project != null && e.Project.IsOpen);
		}

		protected override void HandleProjectEventChannel_ProjectChanged(object sender, Syrofen.Framework.Application.ProjectEventArgs e)
		{
			base.HandleProjectEventChannel_ProjectChanged (sender, e);

			RefreshControls(e.Project != null && e.Project.IsOpen);
		}

		protected override void HandleProjectEventChannel_ProjectClosed(object sender, Syrofen.Framework.Application.ProjectEventArgs e)
		{
			base.HandleProjectEventChannel_ProjectClosed (sender, e);

			// Closing a project always disables the control, whatever the event carries.
			RefreshControls(false);
		}

		protected override void InitializeBindings()
		{
			// Goes through LoadBuilderUserControlModel, so UserControlModel must be a
			// LoadBuilderUserControlModelBase or the cast throws InvalidCastException.
			listViewLoadBuilderManager.ListViewModel = LoadBuilderUserControlModel.LoadBuilderListViewEditorModel;

			// wireup Help
			base.InitializeHelpEx(this, "33101");
		}

		protected override void InitializeEvents()
		{
			base.InitializeEvents();

			this.toolBarLoadBuilderManager.ButtonClick += new ToolBarButtonClickEventHandler(toolBarLoadBuilderManager_ButtonClick); 
			
			// These three handlers are removed again in DisposeEvents; each += here needs its
			// matching -= there.
			listViewLoadBuilderManager.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(listViewLoadBuilderManager_ItemsChanged);
			listViewLoadBuilderManager.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(listViewLoadBuilderManager_SelectionEdited);
			listViewLoadBuilderManager.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(listViewLoadBuilderManager_PositionChanged);
		}

		protected override void InitializeText()
		{
			this.toolBarButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
			this.toolBarButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
			this.toolBarButtonEdit.ToolTipText = TextManager.Current["toolBarButtonEdit"];
			this.toolBarButtonRename.ToolTipText = TextManager.Current["toolBarButtonRename"];
			this.toolBarButtonDuplicate.ToolTipText = TextManager.Current["toolBarButtonDuplicate"];
			this.toolBarButtonHelp.ToolTipText = TextManager.Current["buttonHelp"];
		}

		protected override void InitializeVisually()
		{
			if ( components == null )
			{
				components = new System.ComponentModel.Container();
			}

			// Configure images
			ImageList smallImageList = new ImageList( components ) ;
			// The "as Icon" cast gives null when the resource is not an Icon.
			smallImageList.Images.Add(GraphicResourceManager.Current["calculationoptions"] as Icon);
			listViewLoadBuilderManager.ListViewSmallImageList = smallImageList;
			
			// Configure images
			ImageList toolbarImageList = new ImageList( components ) ;
			toolbarImageList.Images.Add(GraphicResourceManager.Current["new"] as Icon);
			toolbarImageList.Images.Add(GraphicResourceManager.Current["delete"] as Icon);
			toolbarImageList.Images.Add(GraphicResourceManager.Current["edit"] as Icon);
			toolbarImageList.Images.Add(GraphicResourceManager.Current["rename"] as Icon);
			toolbarImageList.Images.Add(GraphicResourceManager.Current["help"] as Icon);
			
			this.toolBarLoadBuilderManager.ImageList = toolbarImageList;
			
			// The indices follow the order of the Add calls above: new 0, delete 1, edit 2, rename
			// 3, help 4. Duplicate gets no index, so it shows no image.
			this.toolBarButtonNew.ImageIndex = 0;
			this.toolBarButtonDelete.ImageIndex = 1;
			this.toolBarButtonEdit.ImageIndex = 2;
			this.toolBarButtonRename.ImageIndex = 3;
			this.toolBarButtonHelp.ImageIndex = 4;
			
			ImageList imagelist = new ImageList( components );

			listViewLoadBuilderManager.ListViewLargeImageList = imagelist;
			listViewLoadBuilderManager.ListViewSmallImageList = imagelist;
			
			// Delete needs a non-empty list and a position other than 0; with Count 3, position 0
			// disables it and position 2 enables it. Rename only needs Count above 0.
			this.toolBarButtonDelete.Enabled = this.LoadBuilderUserControlModel.LoadBuilderListViewEditorModel.Count > 0 && this.listViewLoadBuilderManager.ListViewModel.Position != 0;
			this.toolBarButtonRename.Enabled = this.LoadBuilderUserControlModel.LoadBuilderListViewEditorModel.Count > 0;
			
			this.Refresh();

		}

		protected override void DisposeEvents()
		{
			base.DisposeEvents();

			listViewLoadBuilderManager.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler(listViewLoadBuilderManager_ItemsChanged);
			listViewLoadBuilderManager.SelectionEdited -= new Syrofen.Framework.Adapting.SelectionEditedEventHandler(listViewLoadBuilderManager_SelectionEdited);
			listViewLoadBuilderManager.PositionChanged -= new Syrofen.Framework.Adapting.PositionChangeHandler(listViewLoadBuilderManager_PositionChanged);
		}

		protected override void RefreshControls(bool enabled)
		{
			// Each Enabled property is set only when it differs from the requested state.
			if (toolBarLoadBuilderManager.Enabled != enabled)
				toolBarLoadBuilderManager.Enabled = enabled;

			if (listViewLoadBuilderManager.Enabled != enabled)
				listViewLoadBuilderManager.Enabled = enabled;

			foreach (ToolBarButton button in this.toolBarLoadBuilderManager.Buttons)
				button.Enabled = enabled;

			// These two are worked out again after the loop, so their state comes from the list
			// count and position, not from the enabled argument.
			this.toolBarButtonDelete.Enabled = this.LoadBuilderUserControlModel.LoadBuilderListViewEditorModel.Count > 0 && this.listViewLoadBuilderManager.ListViewModel.Position != 0;
			this.toolBarButtonRename.Enabled = this.LoadBuilderUserControlModel.LoadBuilderListViewEditorModel.Count > 0;

			base.RefreshControls (enabled);
		}

		/// <summary>
		/// A return of -1 means no run was added; the Insert case only focuses and renames when the
		/// value is 0 or more.
		/// </summary>
		protected virtual int AddNewLoadBuildRunImpl(IListViewEditorModel listViewModel)
		{
			return -1;
		}

		#region internal methods
		/// <summary>
		/// Casts the base UserControlModel on each read; every caller below depends on this cast.
		/// </summary>
		protected virtual LoadBuilderUserControlModelBase LoadBuilderUserControlModel
		{
			get
			{
				return (LoadBuilderUserControlModelBase)base.UserControlModel;
			}
		}
		#endregion
	
		#region private methods
		private int AddNewLoadBuildRun(IListViewEditorModel listViewModel)
		{
			return AddNewLoadBuildRunImpl(listViewModel);
		}
		#endregion

		#region public events

		private void listViewLoadBuilderManager_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			// Ignores ListViewItemsChangedEventArgs and handles only the other kinds of
			// ItemsChanged arguments.
			if (!(e is ListViewItemsChangedEventArgs))
			{
				toolBarButtonDelete.Enabled = LoadBuilderUserControlModel.LoadBuilderListViewEditorModel.Count > 0 && listViewLoadBuilderManager.ListViewModel.Position != 0;
				// Unlike the other places that set Rename, this one also requires a position other
				// than 0.
				toolBarButtonRename.Enabled = LoadBuilderUserControlModel.LoadBuilderListViewEditorModel.Count > 0 && listViewLoadBuilderManager.ListViewModel.Position != 0;
                
				// Only ItemsModified raises a selection change; other change types just update the
				// buttons.
				if (e.ItemChangeType == ItemChangeType.ItemsModified) 
				{
					NotifyActiveSelectionChanged();
				}
			}
		}

		private void listViewLoadBuilderManager_SelectionEdited(object aobject, SelectionEditedEventArgs e)
		{
			NotifyActiveSelectionEdited();
		}

		private void toolBarLoadBuilderManager_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Dispatch uses the Tag strings from InitializeComponent, so a renamed Tag stops its
			// case from matching. Duplicate has no case, so clicking it does nothing.
			string toolBarButtonTag = e.Button.Tag.ToString();
			
			switch (toolBarButtonTag)
			{
				case "Insert":
					int position = this.AddNewLoadBuildRun(this.listViewLoadBuilderManager.ListViewModel);

					if (position >= 0)
					{
						// Focuses the last item in the list rather than the returned position,
						// then starts an in-place rename on it.
						this.listViewLoadBuilderManager.ListView.Items[this.listViewLoadBuilderManager.ListView.Items.Count - 1].Focused = true;
						listViewLoadBuilderManager.RenameFocusedItem();
					}

					break;

				case "Edit":
					NotifyActiveSelectionEdited();
					break;

				case "Rename":
					// The same test that sets Rename's Enabled state is checked again here before
					// acting.
					if (this.LoadBuilderUserControlModel.LoadBuilderListViewEditorModel.Count > 0)
					{
						listViewLoadBuilderManager.RenameFocusedItem();
					}
					break;

				case "Delete":
					// Uses the same count and position test that sets Delete's Enabled state, so a
					// click cannot get past it.
					if (this.LoadBuilderUserControlModel.LoadBuilderListViewEditorModel.Count > 0 && this.listViewLoadBuilderManager.ListViewModel.Position != 0)
					{
						listViewLoadBuilderManager.DeleteSelectedItems();
					}
					break;

				case "Help":
					// Opens the help contents at topic 33101, the same ID passed to
					// InitializeHelpEx.
					HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TOC, 33101);
				break;
			}
		}

		private void listViewLoadBuilderManager_PositionChanged(object aobject, PositionEventArgs apea)
		{
			// Updates Delete and Rename for the new position, then raises the selection change.
			this.toolBarButtonDelete.Enabled = this.LoadBuilderUserControlModel.LoadBuilderListViewEditorModel.Count > 0 && this.listViewLoadBuilderManager.ListViewModel.Position != 0;;
			this.toolBarButtonRename.Enabled = this.LoadBuilderUserControlModel.LoadBuilderListViewEditorModel.Count > 0;;
			
			NotifyActiveSelectionChanged();
		}
		#endregion
	}
}
