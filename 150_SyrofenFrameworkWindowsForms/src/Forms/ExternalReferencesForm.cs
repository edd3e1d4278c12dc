/*
 * Shows the external references attached to a project, or to one domain element, in a list view
 * with a toolbar to add, edit, delete, launch and get help. The form reads and changes everything
 * through its ExternalReferencesFormModel, which wraps the base FormModel; dialogs for adding and
 * editing get their own form models from it and copy their results back by position. Adding runs
 * either as a modal dialog or, when the model is selectable, as a modeless window while this form
 * hides; in that case the result is applied in the add form's Closing handler. Project change and
 * close events shut the form, except while IsSelectionMode is set.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Adapting;
using System.ComponentModel;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using System.Reflection;
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.LicensingFacade;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Summary description for ExternalReferencesForm.
	/// </summary>
	public class ExternalReferencesForm : SyrofenForm
	{
		#region Member Variables

		private System.Windows.Forms.ToolBar toolBarMain;
		private System.Windows.Forms.ToolBarButton toolBarButtonAdd;
		private System.Windows.Forms.ToolBarButton toolBarButtonEdit;
		private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
		private System.Windows.Forms.ToolBarButton toolBarButtonView;
		private ListViewControl listViewControlExternalReferences;
    private System.Windows.Forms.ToolBarButton toolBarButtonSeparator;
    private System.Windows.Forms.ToolBarButton toolBarButtonHelp;

		/// <summary>
		/// Holds the add dialog currently in use, so that project events can close it and the
		/// modeless flow can read its result when it closes.
		/// </summary>
		private AddExternalReferenceForm m_formAddExternalReferences = null;
		/// <summary>
		/// True while the add form is hidden for a single selection; both project event handlers
		/// return early while it is set.
		/// </summary>
		private bool m_boolIsSelectionMode = false;
		private AddExternalReferenceFormModel m_formModelAddExternalReference;
    /// <summary>
    /// Set only by the second constructor; with the parameterless one it stays null and is still
    /// passed to NewAddExternalReferenceFormModel.
    /// </summary>
    private IFeaturesSupportedByPlatform m_featuresSupported;

		#endregion Member Variables

		#region Ctor

		public ExternalReferencesForm()
		{
			// Required for Win Form Designer support
			InitializeComponent();
		}

		public ExternalReferencesForm( SyrofenFormModel amodel, IFeaturesSupportedByPlatform featuresSupported ) : base( amodel )
		{
			// Required for Win Form Designer support
			InitializeComponent();
      m_featuresSupported = featuresSupported;
		}

		#endregion Ctor

		#region Methods
		/// <summary>
		/// Events are detached before the model is disposed because DisposeEvents reads
		/// ProjectEventChannel from that same model.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				DisposeEvents();

				if( ExternalReferencesFormModel != null )
				{
					ExternalReferencesFormModel.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Protected Methods

		protected override void InitializeBindings()
		{
			// The same topic ID is passed to HtmlHelp by the toolbar help button, so both help
			// paths open one topic.
			InitializeHelpEx( this, "35095" );


			listViewControlExternalReferences.ListViewModel = ExternalReferencesFormModel.ExternalReferenceListViewEditorModel;
			listViewControlExternalReferences.BindToListViewModel();
			
			listViewControlExternalReferences.ListView.MultiSelect = true;

			// Unhooks the list view control's own mouse-up and double-click handlers and hooks
			// this form's instead, so that a right click builds this form's context menu and a
			// double click launches the reference. Removal with a new delegate works because
			// delegates compare equal by target and method.
			listViewControlExternalReferences.ListView.MouseUp -= new MouseEventHandler( listViewControlExternalReferences.ListView_MouseUpEvent );
			listViewControlExternalReferences.ListView.MouseUp += new MouseEventHandler( ListView_MouseUp );

			listViewControlExternalReferences.ListView.DoubleClick -= new EventHandler( listViewControlExternalReferences.ListView_DoubleClickEvent );
			listViewControlExternalReferences.ListView.DoubleClick += new EventHandler(ListView_DoubleClick);

			// Subscribed here rather than in InitializeEvents, but DisposeEvents still removes it.
			listViewControlExternalReferences.ItemsChanged += new ItemsChangedEventHandler(listViewControlExternalReferences_ItemsChanged);

			// Runs after binding so the first toolbar state matches the rows the model already
			// holds.
			RefreshToolbarButtonStates();
		}
		/// <summary>
		/// Each handler attached here is detached in DisposeEvents; anything added here needs a
		/// matching removal there.
		/// </summary>
		protected override void InitializeEvents()
		{
			toolBarMain.ButtonClick += new ToolBarButtonClickEventHandler( toolBarMain_ButtonClick );

			ExternalReferencesFormModel.ProjectEventChannel.ProjectChanged += new ProjectEventHandler( ProjectEventChannel_ProjectChanged );
			ExternalReferencesFormModel.ProjectEventChannel.ProjectClosed += new ProjectEventHandler( ProjectEventChannel_ProjectClosed );
			listViewControlExternalReferences.SelectionEdited += new SelectionEditedEventHandler( listViewControlExternalReferences_SelectionEdited );
		}
		#region Closing/Disposing
		protected override void InitializeText()
		{
			Text = TextManager.Current[ "externalReferencesFormTitle" ];
			// A DomainElementID of 0 leaves the plain title; otherwise it becomes, for example,
			// "Title - TypeName - Label (42)".
			if ( ExternalReferencesFormModel.DomainElementID != 0)
			{
				Text += " - " + ExternalReferencesFormModel.DomainElementTypeName + " - ";
				Text += ExternalReferencesFormModel.DomainElementLabel + " (";
				Text += ExternalReferencesFormModel.DomainElementID  + ")";
			}

			toolBarButtonAdd.ToolTipText = TextManager.Current[ "toolBarButtonNew" ];
			toolBarButtonEdit.ToolTipText = TextManager.Current[ "toolBarButtonEdit" ];
			toolBarButtonDelete.ToolTipText = TextManager.Current[ "toolBarButtonDelete" ];
			toolBarButtonView.ToolTipText = TextManager.Current[ "hfwff.tooltip.Launch" ];
			toolBarButtonHelp.ToolTipText = TextManager.Current[ "tooltipHelp" ];
		}
		protected override void InitializeVisually()
		{
			// The toolbar indices below rely on this order of adding: new 0, delete 1, view 2,
			// edit 3, help 4. Inserting an icon shifts every later index.
			ImageList myToolbarImageList = new ImageList();
			myToolbarImageList.Images.Add( GraphicResourceManager.Current[ "new" ] as Icon );
			myToolbarImageList.Images.Add( GraphicResourceManager.Current[ "delete" ] as Icon );
			myToolbarImageList.Images.Add( GraphicResourceManager.Current[ "viewexternalreferences" ] as Icon );
			myToolbarImageList.Images.Add( GraphicResourceManager.Current[ "edit" ] as Icon );
			myToolbarImageList.Images.Add( GraphicResourceManager.Current[ "help" ] as Icon );
			toolBarMain.ImageList = myToolbarImageList;
			toolBarButtonAdd.ImageIndex = 0;
			toolBarButtonDelete.ImageIndex = 1;
			toolBarButtonView.ImageIndex = 2;
			toolBarButtonEdit.ImageIndex = 3;
			toolBarButtonHelp.ImageIndex = 4;


			ImageList myListViewImageList = new ImageList();
			myListViewImageList.Images.Add( GraphicResourceManager.Current[ "hyperlink" ] as Icon );
			// One icon, index 0, for every row of the list.
			listViewControlExternalReferences.ListView.SmallImageList = myListViewImageList;
		}

		protected override void DisposeEvents()
		{
			base.DisposeEvents ();

			toolBarMain.ButtonClick -= new ToolBarButtonClickEventHandler( toolBarMain_ButtonClick );
			ExternalReferencesFormModel.ProjectEventChannel.ProjectChanged -= new ProjectEventHandler( ProjectEventChannel_ProjectChanged );
			ExternalReferencesFormModel.ProjectEventChannel.ProjectClosed -= new ProjectEventHandler( ProjectEventChannel_ProjectClosed );
			listViewControlExternalReferences.SelectionEdited -= new SelectionEditedEventHandler( listViewControlExternalReferences_SelectionEdited );
			listViewControlExternalReferences.ItemsChanged -= new ItemsChangedEventHandler(listViewControlExternalReferences_ItemsChanged);
		}

		#endregion Closing/Disposing
		#region Refresh
		
		/// <summary>
		/// Empty on purpose in effect: the list is refreshed through the list view model and
		/// explicit UpdateListView calls, not through this hook.
		/// </summary>
		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
		}
		
		#endregion Refresh

		/// <summary>
		/// Only the direct children, the toolbar and the list view, are switched; in Windows Forms
		/// a disabled container also disables what it holds.
		/// </summary>
		protected override void LockDownForm( bool aenabled )
		{
			foreach( Control l_controlChild in Controls )
			{
				l_controlChild.Enabled = aenabled;
			}
		}
		// Event Handlers

		#endregion Protected Methods
		private void ProjectEventChannel_ProjectChanged( object aobject, ProjectEventArgs apea )
		{
			// While a single selection is running this form is hidden and must stay open so the
			// add form can come back.
			if( IsSelectionMode)
				return;//Do nothing, the form it a modal form

			// Here the form closes when the changed project is not the one it belongs to; any add
			// dialog still open is cancelled and closed first so it does not outlive this form.
			if( !FormModel.IsAssociatedProject( apea.Project ) )
			{
				if((AddExternalReferenceForm != null) && !AddExternalReferenceForm.IsDisposed)
				{
					AddExternalReferenceForm.DialogResult = DialogResult.Cancel;
					AddExternalReferenceForm.Close();
				}
				
				Close();
			}
		}

		private void ProjectEventChannel_ProjectClosed( object aobject, ProjectEventArgs apea )
		{
			//should only close if not in manifold to select from...
			if( IsSelectionMode)
				return;//Do nothing, the form it a modal form

			// Unlike the change handler, this closes only when the closed project is the
			// associated one.
			if( FormModel.IsAssociatedProject( apea.Project ) )
			{
				if((AddExternalReferenceForm != null) && !AddExternalReferenceForm.IsDisposed)
				{
					AddExternalReferenceForm.DialogResult = DialogResult.Cancel;
					AddExternalReferenceForm.Close();
				}
				
				Close();
			}
		}
		#endregion Methods

		#region Properties
		private ExternalReferencesFormModel ExternalReferencesFormModel
		{
			get
			{
				// A direct cast: a FormModel of another type throws InvalidCastException, and a
				// null FormModel yields null.
				return (ExternalReferencesFormModel)FormModel;
			}
		}

		private AddExternalReferenceFormModel AddExternalReferenceFormModel
		{
			get
			{
				return m_formModelAddExternalReference;
			}
			set
			{
				m_formModelAddExternalReference = value;
			}
		}

		private AddExternalReferenceForm AddExternalReferenceForm
		{
			get
			{
				return m_formAddExternalReferences ;
			}
			set
			{
				m_formAddExternalReferences = value;
			}
		}

		private bool IsSelectionMode
		{
			get
			{
				return m_boolIsSelectionMode;
			}
			set
			{
				m_boolIsSelectionMode = value;
			}
		}

		#endregion Properties

		#region Event Handlers

		private void ListView_DoubleClick(object sender, EventArgs e)
		{
			ExternalReferencesFormModel.ViewExternalReference();
		}
		private void ListView_MouseUp(object sender, MouseEventArgs e)
		{
			// The menu is cleared on each mouse-up and rebuilt only when the list has rows, so an
			// empty list shows no context menu.
			listViewControlExternalReferences.ContextMenu = null;

			// Context Menu
			if ( listViewControlExternalReferences.ListView.Items.Count > 0 )
				CreateListViewRightClickMenu();
		}

		private void ExternalReferencesFormModel_SingleSelectionStarted(object sender, EventArgs e)
		{
			// Setting the flag before hiding keeps the project event handlers from closing this
			// form while selection runs.
			IsSelectionMode = true;
			AddExternalReferenceForm.Hide();
		}

		private void ExternalReferencesFormModel_SingleSelectionEnded(object sender, EventArgs e)
		{
			// Show, Refresh and RefreshControls bring the add form back with the selection result
			// before the flag is cleared.
			AddExternalReferenceForm.Show();
			AddExternalReferenceForm.Refresh();
			AddExternalReferenceForm.RefreshControls();
			IsSelectionMode = false;

      // Disable owner window since we were showing using .Show() instead of .ShowDialog()
      FormLibrary.DisableOwnerWindow( this.Owner ); // the owner this form was shown over (the model keeps its application model protected)
		}

		private void CreateListViewRightClickMenu()
		{
			ContextMenu ListViewMenu = new ContextMenu();

			ListViewMenu.MenuItems.Add(TextManager.Current["EditMenu"], new System.EventHandler(HandleClickMenuEdit));
            ListViewMenu.MenuItems.Add(TextManager.Current["hfwff.Launch"], new System.EventHandler(HandleClickMenuLaunch));

			this.listViewControlExternalReferences.ContextMenu = ListViewMenu;
		}

		private void HandleClickMenuLaunch (object sender, EventArgs e)
		{
			ExternalReferencesFormModel.ViewExternalReference();
		}

		private void HandleClickMenuEdit(object sender, EventArgs e)
		{
			EditCurrentSelection();
		}


		private void toolBarMain_ButtonClick( object sender, ToolBarButtonClickEventArgs e )
		{
			if( e.Button.Equals( toolBarButtonAdd ) )
			{
				// With a domain element filter the owner is fixed, so the simpler edit dialog is
				// used instead of the add dialog.
				if( ExternalReferencesFormModel.FilterOnDomainElementID == true)
				{
					AddElementToFilteredView();
					return;
				}
                // A fresh add model and dialog are made per click; the add form's editor model is
                // filled before either display path runs.
                AddExternalReferenceFormModel = ExternalReferencesFormModel.NewAddExternalReferenceFormModel( m_featuresSupported );
				AddExternalReferenceForm =
					new AddExternalReferenceForm( AddExternalReferenceFormModel );

				AddExternalReferenceFormModel.UpdateAddExternalReferenceEditorModel();
				
				// These handlers are attached on every Add click and never detached in this code.
				ExternalReferencesFormModel.SingleSelectionStarted += new EventHandler(ExternalReferencesFormModel_SingleSelectionStarted);
				ExternalReferencesFormModel.SingleSelectionEnded += new EventHandler(ExternalReferencesFormModel_SingleSelectionEnded);

				if ( ! ExternalReferencesFormModel.IsSelectable )
				{
					try
					{
             // Modal path: only OK writes data. AddExternalReference appends a row and returns its
             // index, SetDataAtPosition fills it from the dialog's current editor row, and each
             // column cell of that row is redrawn. The finally block disposes the dialog on OK,
             // Cancel or an exception.
             if( FormLibrary.ShowDialog( AddExternalReferenceForm, this, false ) == DialogResult.OK )
						 {
							 int l_newindex = ExternalReferencesFormModel.AddExternalReference();
							 AddExternalReferenceData l_data = AddExternalReferenceFormModel.AddExternalReferenceEditorModel.GetObjectAt(  AddExternalReferenceFormModel.AddExternalReferenceEditorModel.Position);
							 ExternalReferencesFormModel.SetDataAtPosition(l_newindex,
								 l_data.OwnerType,
								 l_data.Owner,
								 l_data.FileProxy,
								 l_data.Description  );
							 for (int i=0; i<listViewControlExternalReferences.ListView.Columns.Count; i++)
								 listViewControlExternalReferences.RefreshListView(l_newindex, i);
						 }
					}
					finally
					{
						AddExternalReferenceForm.Dispose();
					}
				}
				else
				{
          // Manifold-style dialog behavior

          // Hide this tool window
          Hide();

          // Modeless path: the result is handled in AddExternalReferenceForm_Closing, and the
          // owner window is disabled so the shown form behaves like a dialog.
          AddExternalReferenceForm.Closing += new CancelEventHandler(AddExternalReferenceForm_Closing);

          FormLibrary.DisableOwnerWindow( AddExternalReferenceFormModel.OwnerWindow );
          FormLibrary.Show( AddExternalReferenceForm, AddExternalReferenceFormModel.OwnerWindow );
				}
			}
			else if( e.Button.Equals( toolBarButtonEdit ) )
			{
				EditCurrentSelection();
			}
			else if( e.Button.Equals( toolBarButtonDelete ) )
			{
				// Removes the selected rows from the control, then passes SelectedIndices to the
				// editor model to remove the same rows there.
				listViewControlExternalReferences.DeleteSelectedItems();
				ExternalReferencesFormModel.ExternalReferenceListViewEditorModel.RemoveIndices(listViewControlExternalReferences.ListView.SelectedIndices );
			}
			else if( e.Button.Equals( toolBarButtonView ) )
			{
				ExternalReferencesFormModel.ViewExternalReference();
			}
      else if ( e.Button.Equals(toolBarButtonHelp) )
      {
					HtmlHelp.ShowHelp( this, HtmlHelp.HelpWindowType.TopicOnly, "35095");
      }
		}
	
		private void listViewControlExternalReferences_SelectionEdited(object aobject, SelectionEditedEventArgs e)
		{
			EditCurrentSelection();
		}

    /// <summary>
    /// Closing fires before the form is gone, so this form is shown again at once; the handler
    /// detaches itself so a later add dialog does not trigger it twice.
    /// </summary>
    private void AddExternalReferenceForm_Closing( object sender, CancelEventArgs e )
    {
      // Show the tool window again until the sub-window has been fully closed.
      Show();

      AddExternalReferenceForm.Closing -= new CancelEventHandler( AddExternalReferenceForm_Closing );

      // On OK this repeats the modal path: append a row, fill it from the add form's current
      // editor row, rebuild the list, then select the new row.
      if( AddExternalReferenceForm.DialogResult == DialogResult.OK )
      {
        int index = ExternalReferencesFormModel.AddExternalReference();

        AddExternalReferenceData aerData =
          AddExternalReferenceFormModel.AddExternalReferenceEditorModel.GetObjectAt(
            AddExternalReferenceFormModel.AddExternalReferenceEditorModel.Position );
        ExternalReferencesFormModel.SetDataAtPosition( index,
                                                       aerData.OwnerType,
                                                       aerData.Owner,
                                                       aerData.FileProxy,
                                                       aerData.Description );

        // UpdateListView is non-public on ListViewControl and is reached by reflection; if it is
        // renamed, GetMethod returns null and the Invoke below throws NullReferenceException.
        MethodInfo updateInfo = typeof( ListViewControl ).GetMethod( "UpdateListView",
                                                                     BindingFlags.Instance |
                                                                     BindingFlags.NonPublic |
                                                                     BindingFlags.InvokeMethod );
        updateInfo.Invoke( listViewControlExternalReferences, new object[] { } );

        ExternalReferencesFormModel.ExternalReferenceListViewEditorModel.Position = index;
      }

      // Re-enables every direct child whether the dialog ended with OK or not.
      LockDownForm( true );
    }

		private void listViewControlExternalReferences_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			RefreshToolbarButtonStates();
		}

		/// <summary>
		/// Edits the row at the editor model's Position. A Position below 0 skips the dialog
		/// entirely, but the edit form is still disposed. On OK the row is changed in the model by
		/// index, the list is rebuilt through the private UpdateListView, and Position is set back
		/// to that same index afterwards.
		/// </summary>
		private void EditCurrentSelection()
		{
			EditExternalReferenceFormModel formModel = ExternalReferencesFormModel.NewEditExternalReferenceFormModel();

			EditExternalReferenceForm editForm = new EditExternalReferenceForm( formModel );
			editForm.Owner = this;

			int l_position = ExternalReferencesFormModel.ExternalReferenceListViewEditorModel.Position;

			// For example, with no row selected Position is -1 and nothing is shown.
			if( l_position >= 0 )
			{
				IFileProxy fileProxy = ExternalReferencesFormModel.ExternalReferenceListViewEditorModel.GetFileProxyAt(l_position);
				string description = ExternalReferencesFormModel.ExternalReferenceListViewEditorModel.GetDescriptionAt(	l_position);

				formModel.UpdateEditExternalReferenceEditorModel( fileProxy, description );
        if( FormLibrary.ShowDialog( editForm, this, false ) == DialogResult.OK )
				{
					EditExternalReferenceData l_data = 
						formModel.EditExternalReferenceEditorModel.GetObjectAt(	formModel.EditExternalReferenceEditorModel.Position);

					ExternalReferencesFormModel.EditExternalReference(
						l_position,
						l_data.FileProxy,
						l_data.Description );
					MethodInfo l_minfo = typeof(ListViewControl).GetMethod("UpdateListView", 
						BindingFlags.NonPublic|
						BindingFlags.Instance| 
						BindingFlags.InvokeMethod); 

					l_minfo.Invoke(listViewControlExternalReferences, new object[]{});
				}
				ExternalReferencesFormModel.ExternalReferenceListViewEditorModel.Position = l_position;
			}
			editForm.Dispose();
		}

		private void AddElementToFilteredView()
		{
			EditExternalReferenceFormModel l_formmodel = ExternalReferencesFormModel.NewEditExternalReferenceFormModel();

			// The edit dialog is reused with the add title and starts from an empty LocalFileProxy
			// and an empty description.
			EditExternalReferenceForm l_editform = new EditExternalReferenceForm( l_formmodel, TextManager.Current[ "addExternalReferenceFormTitle" ]);
			l_editform.Owner = this;
			l_formmodel.UpdateEditExternalReferenceEditorModel( new LocalFileProxy(string.Empty, true), string.Empty);
			// Kept so that on Cancel the final assignment leaves Position as it was; on OK it is
			// replaced by the index of the new row.
			int l_position = ExternalReferencesFormModel.ExternalReferenceListViewEditorModel.Position;
      if( FormLibrary.ShowDialog( l_editform, this, false ) == DialogResult.OK )
			{
				EditExternalReferenceData l_data = 
					l_formmodel.EditExternalReferenceEditorModel.GetObjectAt(	l_formmodel.EditExternalReferenceEditorModel.Position);

				l_position = ExternalReferencesFormModel.AddExternalReference();
				// Owner type and owner come from the filtering domain element, not from the
				// dialog, so the new row always belongs to that element.
				ExternalReferencesFormModel.SetDataAtPosition(l_position,
					ExternalReferencesFormModel.DomainElementTypeID,
					ExternalReferencesFormModel.DomainElementID,
					l_data.FileProxy,
					l_data.Description  );


				MethodInfo l_minfo = typeof(ListViewControl).GetMethod("UpdateListView", 
					BindingFlags.NonPublic|
					BindingFlags.Instance| 
					BindingFlags.InvokeMethod); 

				l_minfo.Invoke(listViewControlExternalReferences, new object[]{});
			}
			l_editform.Dispose();
			ExternalReferencesFormModel.ExternalReferenceListViewEditorModel.Position = l_position;
		}


		/// <summary>
		/// Delete, Edit and View need at least one row; Add and Help stay enabled. Called on
		/// binding and on every ItemsChanged.
		/// </summary>
		private void RefreshToolbarButtonStates()
		{
			bool hasItems = listViewControlExternalReferences.ListViewModel.Count > 0;
			toolBarButtonDelete.Enabled = hasItems;
			toolBarButtonEdit.Enabled = hasItems;
			toolBarButtonView.Enabled = hasItems;
		}

		#endregion Event Handlers


		#region Windows Form Designer generated code

		/// <summary>
		/// Designer-built layout: toolbar button order here sets on-screen order, with the
		/// separator between Delete and Edit. The form is a fixed dialog kept out of the taskbar.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalReferencesForm));
			this.toolBarMain = new System.Windows.Forms.ToolBar();
			this.toolBarButtonAdd = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSeparator = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonView = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
			this.listViewControlExternalReferences = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
			this.SuspendLayout();
			// 
			// toolBarMain
			// 
			resources.ApplyResources(this.toolBarMain, "toolBarMain");
			this.toolBarMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.toolBarButtonAdd,
																							this.toolBarButtonDelete,
																							this.toolBarButtonSeparator,
																							this.toolBarButtonEdit,
																							this.toolBarButtonView,
                              this.toolBarButtonHelp
																							});
			this.toolBarMain.Divider = false;
			this.toolBarMain.Name = "toolBarMain";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarMain, ((bool)(resources.GetObject("toolBarMain.ShowHelp"))));
			// 
			// toolBarButtonAdd
			// 
			resources.ApplyResources(this.toolBarButtonAdd, "toolBarButtonAdd");
			this.toolBarButtonAdd.Name = "toolBarButtonAdd";
			// 
			// toolBarButtonDelete
			// 
			resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
			this.toolBarButtonDelete.Name = "toolBarButtonDelete";
			// 
			// toolBarButtonSeparator
			// 
			this.toolBarButtonSeparator.Name = "toolBarButtonSeparator";
			this.toolBarButtonSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonEdit
			// 
			resources.ApplyResources(this.toolBarButtonEdit, "toolBarButtonEdit");
			this.toolBarButtonEdit.Name = "toolBarButtonEdit";
			// 
			// toolBarButtonView
			// 
			resources.ApplyResources(this.toolBarButtonView, "toolBarButtonView");
			this.toolBarButtonView.Name = "toolBarButtonView";
			// 
			// toolBarButtonHelp
			// 
			resources.ApplyResources(this.toolBarButtonHelp, "toolBarButtonHelp");
			this.toolBarButtonHelp.Name = "toolBarButtonHelp";
			this.toolBarButtonHelp.Tag = "Help";
			// 
			// listViewControlExternalReferences
			// 
			this.listViewControlExternalReferences.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.listViewControlExternalReferences, "listViewControlExternalReferences");
			this.listViewControlExternalReferences.ListViewLargeImageList = null;
			this.listViewControlExternalReferences.ListViewModel = null;
			this.listViewControlExternalReferences.ListViewSmallImageList = null;
			this.listViewControlExternalReferences.Name = "listViewControlExternalReferences";
			this.listViewControlExternalReferences.OverrideDoubleClick = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlExternalReferences, ((bool)(resources.GetObject("listViewControlExternalReferences.ShowHelp"))));
			// 
			// ExternalReferencesForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.listViewControlExternalReferences);
			this.Controls.Add(this.toolBarMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExternalReferencesForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Windows Form Designer generated code
	}
}
