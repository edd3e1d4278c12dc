/*
 * Handles the parent window's menu commands for opening, closing and saving projects, and keeps
 * menu items, toolbar buttons and the status bar in step with whichever child window is active.
 * OpenFile chooses a loader by the chosen file's suffix, then either enables project controls or
 * locks the form down, depending on whether any project is left open. MdiChildActivated drives UI
 * state: it selects the child's node in the project explorer, makes that node's project current,
 * and calls the Enable helpers per form type. Project properties are edited on a detached element
 * and copied back into the project options only when the dialog is confirmed.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.ProjectExplorer;
using Syrofen.FlowMaster.Forms.Components;

namespace Syrofen.FlowMaster.Forms
{
	public partial class FlowMasterParentForm : SyrofenParentForm
	{
		#region Menu Event Handling Methods

		#region File Menu

		/// <summary>
		/// Displays the Open dialog box
		/// <br> Calls the base <see cref="SyrofenParentForm.OpenFile(string)"/> method</br>
		/// <br> Calls the local <see cref="OpenFMW7File"/> method</br>
		/// <br> Calls the local <see cref="OpenMDBFile"/> method</br>
		/// <br> Enables/Disables Project controls</br>
		/// </summary>
		public DialogResult OpenFile()
		{
			OpenFileDialog dlgOpen = new OpenFileDialog();

			dlgOpen.CheckFileExists = true;
			dlgOpen.CheckPathExists = true;
			dlgOpen.DefaultExt = FlowMaster2005FileExtension;
			dlgOpen.Title = TextManager.Current["fmmsgOpenProject"];
			dlgOpen.Filter = ParentFormModel.ApplicationDescription.MultiExtensionOpenFileFilter;

			// When IsOtherCompany is true, the multi-extension filter set just above is replaced
			// by the project file filter.
			if ( FlowMasterParentFormModel.FlowMasterApplicationModel.IsOtherCompany) 
			{
				dlgOpen.Filter = ParentFormModel.ApplicationDescription.ProjectFileFilter;
			}

			dlgOpen.ShowReadOnly = false;

			DialogResult opendlg_return = dlgOpen.ShowDialog(this);
			
			if (opendlg_return == DialogResult.OK)
			{
				// Lazy initialization runs before any loader is chosen, so it happens even when
				// the load then fails.
				DoLazyInitializationOfControls(InitializationOrder.ProjectOpen);

				bool success = false;
				// The lowercased copy is used only for suffix matching, and loaders get the
				// original name. For example "Pipe.FM2" becomes "pipe.fm2" and matches "fm2".
				string fileName = dlgOpen.FileName.ToLower();
				// The first matching suffix wins. A name that matches none of them leaves success
				// false and takes the failure path below.
				if(fileName.EndsWith("fm2"))
				{
					success = OpenFMW7File(dlgOpen.FileName);
				}
				else if (fileName.EndsWith(FormModel.ApplicationDescription.LeadFileExtension) || fileName.EndsWith(FlowMaster2005FileExtension))
				{
					success = base.OpenFile(dlgOpen.FileName);
				}
				else if(fileName.EndsWith("mdb"))
				{
					success = OpenMDBFile(dlgOpen.FileName);
					
				}
				else if(fileName.EndsWith("sqlite"))
				{
					success = OpenSQLiteFile(dlgOpen.FileName);
				}
				
				// On success the loaded project is no longer untitled. The explorer dock is
				// activated and opened only if it is currently closed.
				if(success)
				{
					((FlowMasterParentFormModel)ParentFormModel).CurrentProject.IsUntitled = false;
					EnableProjectControls(true);

					if(!dockControlProjectExplorer.IsOpen)
					{
						dockControlProjectExplorer.Activate();
						dockControlProjectExplorer.Open();
					}
				}
				else
				{
					// After a failed load, what happens depends on whether an earlier project is
					// still loaded. For example, choosing "notes.txt" with no project open returns
					// Cancel and locks the form. With a project still open, the controls are
					// re-enabled and OK is still returned.
					if ( ParentFormModel.CurrentProject == null )
					{
						//no project is open, show invalid UI and disable controls
						opendlg_return = DialogResult.Cancel;
						EnableProjectControls( false );
						LockDownForm(true);
					}
					else
					{
						// A project is still open - reenable everything.
						EnableProjectControls( true );
						LockDownForm(false);
					}
				}					
				// The status bar is refreshed after both success and failure, but not when the
				// dialog itself was cancelled.
				UpdateStatusBar();
			}	

			// Callers get the dialog outcome, which is Cancel after a failed load with no project
			// open, not the loader's success flag.
			return opendlg_return;
		}

		/// <summary>
		/// <br> Calls the base <see cref="CloseCurrentFile"/> method.</br> 
		/// </summary>
		public bool FileClose()
		{
			// A project whose schema is not current is marked dirty first, so the base close
			// treats it as having unsaved changes. The cast throws if the project is not a
			// ProjectBase.
			if ( ParentFormModel.CurrentProject != null && !ParentFormModel.CurrentProject.IsSchemaCurrent )
                ((Syrofen.Framework.Application.ProjectBase)ParentFormModel.CurrentProject).MakeDirty();

			// The status bar is refreshed only when the base close reports success.
			if(base.CloseCurrentFile())
			{
				UpdateStatusBar();
				return true;
			}

			return false;
		}

		/// <summary>
		/// <br> Calls the base <see cref="SaveCurrentFile"/> method.</br>
		/// </summary>
		public bool FileSave()
		{
            return base.SaveCurrentFile();
		}

		/// <summary>
		/// Displays the SaveAs dialog box
		/// <br> Calls the base <see cref="SaveAsFile"/> method</br>
		/// </summary>
		public DialogResult FileSaveAs()
		{
			IProject project = ((FlowMasterParentFormModel)ParentFormModel).CurrentProject;
			
			// The current project is passed to NewSaveFileDialog, which prepares the dialog.
			SaveFileDialog dlg = NewSaveFileDialog(project);

			DialogResult result = dlg.ShowDialog(this);
			// The returned value reflects only the dialog choice. SaveAsFile's own outcome is not
			// passed back.
			if(result == DialogResult.OK)
			{
				base.SaveAsFile(dlg.FileName);
			}

			return result;
			
		}



		#endregion		

		#region Edit Menu

		/// <summary>
		/// Enables the Copy and Duplicate Worksheet menu commands
		/// </summary>
		public void EnableCopyAndDuplicateWorksheet(bool enable)
		{
			this.editCopyWorksheetDataToolStripMenuItem.Enabled = enable;
			this.editDuplicateWorksheetDataToolStripMenuItem.Enabled = enable;
		}

		/// <summary>
		/// Enables the Cut, Copy, and Paste menu commands
		/// <br> Enables the Cut, Copy, and Paste buttons in the toolbar </br>
		/// </summary>
		public void EnableCutCopyPaste(bool enable)
		{
			this.editCutToolStripMenuItem.Enabled = enable;
			this.editCopyToolStripMenuItem.Enabled = enable;
			this.editPasteToolStripMenuItem.Enabled = enable;

			this.toolStripButtonEditCut.Enabled = enable;
			this.toolStripButtonEditCopy.Enabled = enable;
			this.toolStripButtonEditPaste.Enabled = enable;
		}

		/// <summary>
		/// Enables the Undo and Redo menu commands
		/// <br> Enables the Undo and Redo buttons in the toolbar</br>
		/// </summary>
		public void EnableUndoRedo(bool enable)
		{
			this.editUndoToolStripMenuItem.Enabled = enable;
			this.editRedoToolStripMenuItem.Enabled = enable;

			this.toolStripButtonEditUndo.Enabled = enable;
			this.toolStripButtonEditRedo.Enabled = enable;
		}

		/// <summary>
		/// Enables the Delete menu commands
		/// </summary>
		public void EnableDelete(bool enable)
		{
			this.editDeleteToolStripMenuItem.Enabled = enable;
		}

		#endregion

		#region Analysis Menu

		/// <summary>
		/// Enables the Analysis menu commands
		/// <br> Enables the Analysis buttons in the toolbar</br>
		/// </summary>
		public void EnableAnalysis(bool enable)
		{
			this.analysisDetailedReportToolStripMenuItem.Enabled = enable;
			this.analysisRatingTableToolStripMenuItem.Enabled = enable;
			this.analysisRatingCurveToolStripMenuItem.Enabled = enable;
			this.analysisCrossSectionToolStripMenuItem.Enabled = enable;
			
			this.toolStripButtonDetailedReport.Enabled = enable;
			this.toolStripButtonRatingTable.Enabled = enable;
			this.toolStripButtonRatingCurve.Enabled = enable;
			this.toolStripButtonCrossSection.Enabled = enable;

			// This runs after the general enable, so an orifice worksheet always has cross section
			// turned off, even when enable is true.
			if( this.ActiveMdiChild is GenericOrificeWorksheetForm)
			{
				this.analysisCrossSectionToolStripMenuItem.Enabled = false;
				this.toolStripButtonCrossSection.Enabled = false;
			}

			// Enable GVF profile menu when activated form is WorksheetChannelForm
			if (!(this.ActiveMdiChild is WorksheetChannelForm))
			{
				this.analysisGVFProfileToolStripMenuItem.Enabled = false;
				this.analysisGVFProfileTableToolStripMenuItem.Enabled = false;
				this.toolStripButtonGVFProfile.Enabled = false;
				this.toolStripButtonGVFProfileTable.Enabled = false;
			}
			else
			{
				this.analysisGVFProfileToolStripMenuItem.Enabled = enable;
				this.analysisGVFProfileTableToolStripMenuItem.Enabled = enable;
				this.toolStripButtonGVFProfile.Enabled = enable;
				this.toolStripButtonGVFProfileTable.Enabled = enable;
			}
		}

		#endregion
		
		#region Window Menu

		/// <summary>
		/// Enables the window menu commands that follow.
		/// </summary>
		public void EnableWindowOptions(bool enable)
		{
			this.windowCascadeToolStripMenuItem.Enabled = enable;
			this.windowTileHorizontallyToolStripMenuItem.Enabled = enable;
			this.windowTileVerticallyToolStripMenuItem.Enabled = enable;
			this.windowMinimizeAllToolStripMenuItem.Enabled = enable;
			this.windowCloseAllToolStripMenuItem.Enabled = enable;
		}
		#endregion

		#endregion

		#region General Event Handling

		/// <summary>
		/// Event called when a MdiChild form is activated
		/// </summary>
		public void MdiChildActivated()
		{
			// Print buttons and window arrangement commands depend only on whether any child
			// window is active.
			if(this.ActiveMdiChild == null)
			{
				EnablePrintButtons(false);
				EnableWindowOptions(false);
			}
			else
			{
				EnablePrintButtons(true);
				EnableWindowOptions(true);
			}

			if(this.ActiveMdiChild is FlowMasterForm)
			{
				// Activating a FlowMaster form selects its node in the explorer tree. The first
				// element of the node path is cast as the project node, and its project becomes
				// the current project.
				ITreeNodeModel nodeModel = ((FlowMasterForm)this.ActiveMdiChild).ProjectExplorerTreeNodeModel;
				if ( nodeModel != null )
				{
					ITreeNodeModel[] nodePathArray = projectExplorerTreeControl.ProjectExplorerTreeEditorModel.GetNodeModelPath(nodeModel);
					projectExplorerTreeControl.ProjectExplorerTreeEditorModel.SelectedNodeModel = nodeModel;
					if ( nodePathArray.Length > 0 )
						ParentFormModel.CurrentProject = ((ProjectExplorerTreeProjectNodeModel)nodePathArray[0]).Project;
				}
			}

			// Undo and redo are available for worksheets and table editors and are turned off for
			// every other child.
			if(this.ActiveMdiChild is WorksheetForm || this.ActiveMdiChild is TableEditorForm)
				EnableUndoRedo(true);
			else
				EnableUndoRedo(false);

			// Worksheets pass true to EnableAnalysis, which then applies its own per-type checks
			// for orifice and channel worksheets.
			if(this.ActiveMdiChild is WorksheetForm )
			{
				EnableCopyAndDuplicateWorksheet( true );
				EnableDelete( true );
				EnableCutCopyPaste( true );
                EnableAnalysis(true);
			}
			else if(this.ActiveMdiChild is RatingTableForm)
			{
				EnableCopyAndDuplicateWorksheet( false );
				EnableDelete( false );
				EnableCutCopyPaste( true );
                EnableAnalysis(false);
			}
				
			else if( this.ActiveMdiChild is CrossSectionForm || this.ActiveMdiChild is GVFProfileForm||
					 this.ActiveMdiChild is RatingCurveForm)
			{
				EnableCopyAndDuplicateWorksheet( false );
				EnableDelete( false );

				this.editCutToolStripMenuItem.Enabled = false;
				this.editCopyToolStripMenuItem.Enabled = true;
				this.editPasteToolStripMenuItem.Enabled = false;

				this.toolStripButtonEditCut.Enabled= false;
				this.toolStripButtonEditCopy.Enabled= true;
				this.toolStripButtonEditPaste.Enabled= false;

                EnableAnalysis(false);
			}
			else
			{
				EnableCopyAndDuplicateWorksheet( false );
				EnableDelete( false );
				EnableCutCopyPaste( false );
                EnableAnalysis(false);
			}
			
			// The status text is the child's title, plus the project file name for worksheets. For
			// example, title "Channel 1" and file "demo.fm2" give "Channel 1    Project :
			// demo.fm2".
			if( this.ActiveMdiChild != null)
			{
				string ProjectName = string.Empty;
				if( this.ActiveMdiChild is WorksheetForm)
				{
					FlowMasterProject fmproject = (FlowMasterProject)((FlowMasterParentFormModel)FormModel).CurrentProject;
					ProjectName ="    Project : "+System.IO.Path.GetFileName( fmproject.FileName );
				}
				
				statusBarPanelGeneralStatus.Text = this.ActiveMdiChild.Text+ProjectName ;
			}
			else
			{
				statusBarPanelGeneralStatus.Text = "";
			}

			// Pressure pipe worksheets label this command "Profile". Text and tooltips are reset
			// on every activation, so switching to another form restores "Cross Section".
			string crossSectionText = ActiveMdiChild is PressurePipeWorksheetForm ? "Profile" : "Cross Section";
			this.analysisCrossSectionToolStripMenuItem.Text = crossSectionText;
			this.toolStripButtonCrossSection.ToolTipText = crossSectionText;
			this.toolStripButtonCrossSection.Text = crossSectionText;
			this.toolStripButtonCrossSection.ToolTipText = crossSectionText;
		}

		public ContextMenu WorksheetContextMenu()
		{
			// A new menu is built on each call. It reuses the main menu items' texts and wires the
			// same click handlers. In a WinForms ContextMenu, "-" adds a separator line.
			ContextMenu menu = new ContextMenu();
			
			menu.MenuItems.Add(this.helpContentsToolStripMenuItem.Text, new EventHandler(menuButtonItemHelpContents_Click)); 
			menu.MenuItems.Add("-"); 
						
			menu.MenuItems.Add(this.editCopyWorksheetDataToolStripMenuItem.Text, new EventHandler(menuButtonItemEditCopyWorksheetData_Click));
			
			return menu;
		}

		/// <summary>
		/// <br>Creates the Project Properties form.</br>
		/// <br>Sets values of controls on this form with values from the project options</br>
		/// <br>Marks the project dirty and stores the edited values when the form is confirmed</br>
		/// </summary>
		public void CreateProjectPropertiesForm()
		{
			// Cursor.Current is static, so it does not go through this form's Cursor override. It
			// is reset to the default before the modal dialog is shown.
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            FlowMasterProject project = (FlowMasterProject)((FlowMasterParentFormModel)FormModel).CurrentProject;
			FlowMasterProjectOptions projectOptions = (FlowMasterProjectOptions)project.Options;

			// Edits land on a fresh element of a disconnected model, so cancelling the dialog
			// leaves the project options untouched.
			ProjectPropertiesPropertyEditorModel model = FlowMasterParentFormModel.NewProjectPropertiesDisconnectedModel(project);
			model.AddNew();

			ProjectPropertiesElement projectProperties = model.CurrentElement;
			projectProperties.ProjectEngineer = projectOptions.Engineer;
			projectProperties.ProjectCompany = projectOptions.Company;
			projectProperties.CompanyLogo = projectOptions.CompanyLogoImageFilePath;
			projectProperties.ProjectNotes = projectOptions.Notes;
			projectProperties.ProjectDate = projectOptions.Date;
			projectProperties.ProjectFilename = project.FullPath;

			PropertiesForm propertiesForm = new PropertiesForm(model, (FlowMasterParentFormModel)ParentFormModel);
			System.Windows.Forms.Cursor.Current = Cursors.Default;

			if (propertiesForm.ShowDialog(this) == DialogResult.OK)
			{
				// Confirming marks the project dirty even if no field changed. ProjectFilename is
				// shown but not written back.
				project.MakeDirty();
				projectOptions.Engineer = projectProperties.ProjectEngineer;
				projectOptions.Company = projectProperties.ProjectCompany;
                projectOptions.CompanyLogoImageFilePath = projectProperties.CompanyLogo;
				projectOptions.Notes = projectProperties.ProjectNotes;
				projectOptions.Date = projectProperties.ProjectDate;
			}
		}
		


		#endregion

		#region External Event Handling

		/// <summary>
		/// New projects are created by the user selecting File|New.
		/// A new untitled project is created and the project explorer is shown.
		/// <br> Calls base form method <see cref="SyrofenParentForm.NewUntitledFile"/></br> 
		/// </summary>
		public void HandleFileNew(object sender, EventArgs e)
		{
			// Initialization and the animation icon name are set before the untitled project is
			// created.
			DoLazyInitializationOfControls(InitializationOrder.ProjectNew);
			ProcessAnimationForm.DefaultIconResourceName = "flowmastericon";

			if(NewUntitledFile(Syrofen.Framework.Application.ProjectProperties.Default))
			{

				EnableProjectControls(true);
				UpdateStatusBar();
			}
			
			// The explorer dock is shown whether or not NewUntitledFile succeeded.
			if(!dockControlProjectExplorer.IsOpen)
			{
				dockControlProjectExplorer.Activate();
				dockControlProjectExplorer.Open();
			}
			
			this.dockControlProjectExplorer.Visible = true;

		}
		
		#endregion

		#region Properties
		
		/// <summary>
		/// Returns the <see cref="FlowMasterParentFormModel"/> FormModel from the base form's FormModel.
		/// </summary>
		public FlowMasterParentFormModel FlowMasterParentFormModel
		{
			// Throws an InvalidCastException if FormModel is not a FlowMasterParentFormModel.
			get { return (FlowMasterParentFormModel)FormModel; }
		}

		public string StartUpFile
		{
			// The setter only stores the value in m_startupFile. There is no getter.
			set { m_startupFile = value;}
		}

		public override System.Windows.Forms.Cursor Cursor
		{
			get 
			{
				return base.Cursor;
			}
			// Every assignment through this property also calls LoadSettings after the base cursor
			// is set.
			set 
			{
				base.Cursor = value;
				LoadSettings();
			}
		}
		#endregion
		
		/// <summary>
		/// Displays an exception using a dialog box.
		/// </summary>
		/// <param name="ae">Exception to display.</param>
		public override void ShowException(Exception ae)
		{
			// While a test unit is running, exceptions are traced instead of shown, so no modal
			// dialog stops the test.
			if ( !TestUnitPermission.IsTestUnitRunning() )
				base.ShowException( ae );
			else
				TraceLibrary.WriteLine( HmTraceLevel.Release, this, "ShowException", ae );
		}

		protected virtual bool ShouldSchemaUpdate()
		{
			// The default is never to update the schema. Derived forms may override this.
			return false;
		}

		protected virtual bool IsGenericDomainDataSource( string filename )
		{
			try
			{
				// The file is probed by pointing a generic data source at it with the local MDB
				// connection type and asking IsDataSource.
				GenericDataSource newDataSource = new GenericDataSource();
				newDataSource.SetConnectionProperty( ConnectionProperty.ConnectionType, ConnectionType.SQLCompactLocalMDB );
				newDataSource.SetConnectionProperty( ConnectionProperty.FileName, filename );

				return newDataSource.IsDataSource();
			}
			catch( FileLoadException )
			{
				// Only FileLoadException is treated as "not a data source". Any other exception
				// goes to the caller.
				return false;
			}
		}
	}
}
