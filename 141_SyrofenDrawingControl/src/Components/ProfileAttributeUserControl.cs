/*
 * Provides the list panel for profile attribute elements: it opens or restores one viewer window
 * per element, builds the list's right-click menu, and keeps highlighting and the list in step
 * with element changes. ViewProfile is the core path; it reads the list model's current position,
 * resolves the element, then either reuses that element's registered form or creates, shows and
 * registers a new one. UpdateAfterDraw applies or clears highlighting from IsHighlightOn and runs
 * after viewing and after ProfileAttribute modifications. The change subscription made in
 * InitializeEvents is undone in DisposeEvents.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Adapting;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Manager;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.Control.Components
{
	public class ProfileAttributeUserControl : ProfileUserControl
	{
		private System.ComponentModel.Container components = null;

		public ProfileAttributeUserControl() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		/// <summary>
		/// newprofile is true when the element was just created; it skips selection validation and
		/// can open the options on the new form.
		/// </summary>
		private void ViewProfile(bool newprofile)
		{
			try
			{
				// For an existing profile, an invalid selection ends the method here, and the
				// finally block still clears IsTempProfile.
				if ( !newprofile)
					if (! ProfileUserControlModel.ValidateProfileSelection() )
						return;

				// A position of -1 opens nothing, but the finally block still runs.
				if (ProfileUserControlModel.ProfileListViewEditorModel.Position != -1)
				{
						// Determine element that is clicked.
					ISelectionSet profileselectionset = ((ProfileAttributeListViewEditorModel)ProfileUserControlModel.ProfileListViewEditorModel).GetProfileSelectionSetAtCurrentPosition();
					ProfileAttributeElement el = ((ProfileAttributeListViewEditorModel)ProfileUserControlModel.ProfileListViewEditorModel).GetProfileAttributeElement(profileselectionset.Id);

					// Reusing the element's open form keeps one window per element; restoring it
					// brings back a minimized window instead of building a second viewer.
					Form f = GetForm(el);
					if (f !=null)
					{
						FormLibrary.RestoreWindow(f);
					}
					else
					{
						// The wait cursor covers building the viewer model and form.
						System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
						Syrofen.Framework.Windows.Forms.Application.ProfileAttributeViewerFormModelBase appmodel = ((ProfileAttributeUserControlModelBase)ProfileUserControlModel).NewProfileAttributeViewerFormModel(el);
						// Options show only for a newly created profile and only if the model asks
						// for them, so reopening an existing profile never pops them up.
						bool showoptionwhencreated = newprofile && appmodel.ShowOptionsOnProfileCreate();
						ProfileAttributeViewerForm form = new Syrofen.Drawing.Windows.Forms.ProfileAttributeViewerForm(appmodel,
							el,
							ProfileUserControlModel.ScenarioAnimationOptionsControlModel,
							false,
							false,
							showoptionwhencreated,
							ProfileUserControlModel.ScenarioEventChannel,
							ProfileUserControlModel.SupportElementEventChannel,"35074",IsTempProfile,ProfileUserControlModel.ProfileListViewEditorModel);

						FormLibrary.Show(form, ProfileUserControlModel.OwnerWindow);
						
						// The form is registered against the same element that GetForm looks up
						// above, so the next view of this element takes the restore branch.
						RegisterProfileForm(form, el);
					
					}

					// This runs on both branches, so the model is told about the view and the
					// owner window is re-enabled whether the form was reused or new.
					ProfileUserControlModel.ViewProfile();
					FormLibrary.EnableOwnerWindow(ProfileUserControlModel.OwnerWindow);
				}
			}
			finally
			{
				// IsTempProfile is used only for the next viewer creation, so it is reset on every
				// exit, including early returns and exceptions.
				IsTempProfile = false;
			}
		}

		protected override void InitializeVisually()
		{
			base.InitializeVisually();

			toolStripButtonProfile.ImageIndex = 6;

			// Image 0 is replaced with the pressure bitmap and the hammer icon goes to the end of
			// the list, so existing indexes keep their slots.
			ImageList items = listViewControlProfileElementManager.ListViewSmallImageList;
			items.Images[0] = ((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["profilepressure"]).ToBitmap();
			items.Images.Add(((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["profilehammer"]));						
		}
		protected override void InitializeEvents()
		{
			base.InitializeEvents ();
			ProfileUserControlModel.SupportElementEventChannel.ElementsChanged +=  new DomainElementsChangeHandler(HandleProfileElementsChanged);
		}
		protected override void DisposeEvents()
		{
			base.DisposeEvents ();
			// Removing a new delegate works because delegates with the same target and method
			// compare equal, so this undoes the subscription from InitializeEvents.
			ProfileUserControlModel.SupportElementEventChannel.ElementsChanged -=  new DomainElementsChangeHandler(HandleProfileElementsChanged);			
		}
		protected override void UpdateAfterDraw()
		{
			if (IsHighlightOn)
				ProfileUserControlModel.HighlightProfileSelection();
			else
				ProfileUserControlModel.ClearProfileHighlight();
		
		}


		protected override void ViewProfile(object sender, System.EventArgs e)
		{			ViewProfile(false);
			// Only the context-menu view re-applies highlighting here; ViewNewProfile does not
			// call UpdateAfterDraw.
			UpdateAfterDraw();
		}

		protected override void ViewNewProfile(object sender, System.EventArgs e)
		{
			ViewProfile(true);
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ProfileAttributeUserControl
			// 
			this.Name = "ProfileAttributeUserControl";
			this.ResumeLayout(false);
			this.PerformLayout();


		}
		#endregion

		


		protected override void listViewControl_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
		{
			if ( ((ListViewControl)aobject).ListView.SelectedItems.Count >0 )
			{
				string menutext  = Syrofen.Support.Support.TextManager.Current["menuViewProfile"];

				e.ContextMenu.MenuItems.Add(0,new MenuItem(menutext, new EventHandler(this.ViewProfile) ));

				string menutext2 = Syrofen.Support.Support.TextManager.Current["menuHighlightProfile"];
				
				e.ContextMenu.MenuItems.Add(1,new MenuItem (menutext2, new EventHandler(this.HandleToggleAfterDraw) ));

				// The highlight entry shows a check that mirrors IsHighlightOn.
				e.ContextMenu.MenuItems[1].Checked = IsHighlightOn;

				e.ContextMenu.MenuItems.Add(2, new MenuItem("-") );

				// This drops whatever item is now last and appends the edit item in its place, so
				// the menu keeps the same count.
				e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count-1);
				e.ContextMenu.MenuItems.Add(e.ContextMenu.MenuItems.Count, new MenuItem(Syrofen.Support.Support.TextManager.Current["frameworkWinFormsEdit"], new EventHandler(this.HandleEditProfile)));				
				


				// Insert the Report menu items only if the data exists.
				ProfileElementEditorModel appmodel = (ProfileElementEditorModel)this.listViewControlProfileElementManager.ListViewModel;
				if (appmodel.HasProfileReportPath())
				{
					
					// With N items, the separator goes in at N-2 and the report item at N-1, ahead
					// of the original last two. For N=6: separator at 4, index becomes 7, report
					// at 5, index becomes 8, and 8-3=5 checks the report item.
					int index =  e.ContextMenu.MenuItems.Count;
					e.ContextMenu.MenuItems.Add(index-2, new MenuItem ("-") );
					index++;
					e.ContextMenu.MenuItems.Add(index-2, new MenuItem (Syrofen.Support.Support.TextManager.Current["ProfileReportPath"], new EventHandler(this.HandleReportPath)) );
					index++;
					e.ContextMenu.MenuItems[index-3].Checked = appmodel.IsProfileReportPath();
					
				}
			}
			else
			{
				// With nothing selected, the first entry is replaced with the "new" item.
				e.ContextMenu.MenuItems.RemoveAt(0);
				e.ContextMenu.MenuItems.Add(0,new MenuItem(Syrofen.Support.Support.TextManager.Current["rightclickmenunew"], new EventHandler(HandleClickNew)) );				
			}
		}


		private void HandleReportPath(object sender, EventArgs e)
		{
			// The menu item's own check mark holds the current state; the model and the check are
			// both set to its inverse.
			bool oldvalue = ((System.Windows.Forms.MenuItem)sender).Checked;
			ProfileElementEditorModel appmodel = (ProfileElementEditorModel)this.listViewControlProfileElementManager.ListViewModel;
			appmodel.SetProfileReportPath(!oldvalue);
			((System.Windows.Forms.MenuItem)sender).Checked = !oldvalue;
		}

		private void HandleProfileElementsChanged(object sender, DomainElementsChangedEventArgs e)
		{
			// Only modifications of ProfileAttribute elements refresh the list; other types and
			// other change kinds are ignored.
			if (
				(e.ElementTypeID == (int)DomainElementType.ProfileAttribute) &&
				(e.ElementChangeType == ElementChangeType.ElementsModified)
				)
			{
				this.ProfileUserControlModel.ProfileListViewEditorModel.UpdateProfile() ;
				// Refreshing with -1 runs after the profile data is reloaded, before highlighting
				// is reapplied.
				this.ProfileUserControlModel.ProfileListViewEditorModel.RefreshPosition(-1);

				// This hack will force the graphviewer to be updated
				// There's no way to programmatically "touch" the selection
				// and tell the drawingboard that it has been modified.				
				UpdateAfterDraw();
			}

		}
	}
}
