/*
 * Handles the parent window's menu commands: importing an older worksheet file into a new project,
 * saving every open project, printing and previewing, clipboard and undo commands, window
 * arrangement, context help and the welcome dialog. Most commands look at the active MDI child's
 * runtime type and pass the request to that form, so a form type not tested for gets no action.
 * The import path runs in a fixed order: it copies the input to a temporary folder, fills a copy
 * of the template database through a COM importer, then creates an untitled project flagged for
 * import and opens it through the base class. Print commands first check the licensed feature set,
 * and the window-layout commands raise the shared WindowStateChanging flag while they change child
 * windows.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Resources;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.LicensingFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.FlowMaster.Import.FMW7;
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;

namespace Syrofen.FlowMaster.Forms
{
	public partial class FlowMasterParentForm : SyrofenParentForm
	{
		#region Opening .fmw7 file, download from ProjectWise
		/// <summary>
		/// Imports an .fmw7 file and opens the result as a project. Returns true only when the
		/// final base OpenFile call succeeds. Returns false if the user declines to overwrite, if
		/// the copy or import throws, or if setting up the project throws.
		/// </summary>
		private bool OpenFMW7File(string fmw7FileName)
		{
			// All later work happens on a copy in the user's temporary directory, so the source
			// file is never written. A copy left there by an earlier import is overwritten.
			File.Copy(fmw7FileName, Path.Combine(FlowMasterParentFormModel.ApplicationDescription.LocalUserTemporaryDirectory, Path.GetFileName(fmw7FileName)), true);
			string fileName = Path.Combine(FlowMasterParentFormModel.ApplicationDescription.LocalUserTemporaryDirectory, Path.GetFileName(fmw7FileName));

			// Defaults to Yes so the import goes ahead without a prompt when no database from an
			// earlier import exists.
			DialogResult msgResult = DialogResult.Yes;

			// For a temporary copy named Pipe.fmw7, this gives Pipe.fm8.mdb in the same temporary
			// directory.
			string mdbFileName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".fm8.mdb");
			if (File.Exists(mdbFileName))
			{
				msgResult  = MessageBox.Show( 
					TextManager.Current["fmTheFile"]+" "+
					Path.GetFileNameWithoutExtension(fileName)+TextManager.Current["MdbAlreadyExistsDoYouWishToOverwriteTheFile"],
					TextManager.Current["fmFlowMasterImportWarning"],
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning);
			}

			// If the user answers No, nothing more is done and the method returns false at the
			// end.
			if(msgResult == DialogResult.Yes)
			{
				HFMW7Import import7 = new HFMW7ImportClass();
				
				UnitSystem unitSystem;
				try
				{
					// The template database at FlowMasterDBFile must be copied over the target
					// before the import, because the importer writes into an existing database.
					// Setting the attributes to Normal clears any read-only flag carried over from
					// the template.
					File.Copy(this.FlowMasterDBFile, mdbFileName,true);
					File.SetAttributes(mdbFileName, FileAttributes.Normal);
					// The importer returns a unit code: 0 selects SI and any other value selects
					// US customary.
					int iUnit = import7.Import(fileName,mdbFileName);
					if(iUnit == 0)
						unitSystem = UnitSystem.Si;
					else
						unitSystem = UnitSystem.UsCustomary;
											
					// The COM object is released on the success path here and on the failure path
					// in the catch block, so it is released once whichever way the try block ends.
					InteropLibrary.ReleaseComObject(import7);
				}
				catch(Exception)
				{
					// Any exception from the copy or the import ends up here, including one thrown
					// by the importer. The user sees the access warning and the method returns
					// false.
					MessageBoxLibrary.ShowWarning(this,
						TextManager.Current["userdoesnothaveaccessfmw7"],
						TextManager.Current["fileimport"]);
					
                    InteropLibrary.ReleaseComObject(import7);
					return false;
				}

				// For Pipe.fmw7 this builds Pipe.fm8 in the temporary directory: the project path
				// without the .mdb suffix.
				string path =  Path.GetDirectoryName(fileName);
				string db = Path.GetFileNameWithoutExtension(fileName)+".fm8"; 
				string filePath = path + "\\" + db;
											  
				try
				{
					// A leftover project file with this name is removed. Its attributes are reset
					// first because File.Delete throws on a read-only file.
					if (System.IO.File.Exists(filePath))
					{
						File.SetAttributes(filePath, FileAttributes.Normal);
						File.Delete(filePath);
					}

					TempFileMover tempFileMover = new TempFileMover();
					// The project is created with NeedImport set and with the .fm8 path as its
					// nominal location, so opening that path later picks up the imported data.
					ProjectProperties projectProperties = ProjectProperties.Default;
					projectProperties.NeedImport = true;
					projectProperties.NominalProjectPath = filePath;
					
					ParentFormModel.NewUntitledProject(projectProperties);
					CloseCurrentFile();
				}
				catch(Exception ex)
				{
					// The full exception text is shown, and the method returns false without
					// trying to open the file.
					MessageBox.Show(ex.ToString(),TextManager.Current["fmFlowMasterImportError"],
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				// The base class open routine decides the final result.
				return base.OpenFile(filePath);
            }

			return false;
        }
		#endregion

		#region File Menu Event Handling Methods
		/// <summary>
		/// Saves every open project through SaveCurrentFile, which only acts on the current
		/// project. Each project is made current in turn, and the project that was current before
		/// is restored afterwards. If the manager has no projects, only that restore happens.
		/// </summary>
		private void FileSaveAll()
		{
			IProjectManager projectManager = FlowMasterParentFormModel.FlowMasterApplicationModel.ProjectManager;
			IProject tempProj = projectManager.CurrentProject;

		    for(int i=0;i<projectManager.Count;i++)
			{
				projectManager.CurrentProject = (IProject)projectManager.Projects[i];
				SaveCurrentFile();
		    }
            
			projectManager.CurrentProject = tempProj;
		}

		/// <summary>
		/// Opens a project either from the most-recent-file list or through the repository open
		/// handler, depending on the flag. Controls needed for an open project are lazily created
		/// first. The project controls, library explorer and status bar are updated only if a
		/// current project exists afterwards, so a cancelled or failed open leaves the window as it
		/// was.
		/// </summary>
		private void OpenFileFromProjectWise(object sender, EventArgs e, bool IsOpeningFromMostRecentFileList)
		{
			DoLazyInitializationOfControls(InitializationOrder.ProjectOpen);
			if (IsOpeningFromMostRecentFileList)
				OpenRecentFile(sender, e);
			else
				menuButtonItemFileProjectWiseOpen_Activate(sender, e);
			   
			// if the project was opened correctly enable controls
			if (FlowMasterParentFormModel.CurrentProject != null)
			{
				EnableProjectControls(true);
				HideEngineeringLibraryExplorer();
				UpdateStatusBar();
			}			
		}
		
		private void FilePrint()
		{
			// Printing depends on the licensed feature set. Without it, a not-registered error is
			// shown and nothing prints.
			if (FlowMasterParentFormModel.FlowMasterApplicationModel.LicensedFeatureSet.IsPrintingEnabled(this))
			{
				// Only the seven child form types tested here can print. Any other active child,
				// or no active child, makes this a no-op.
				if (base.ActiveMdiChild is WorksheetForm)
					((WorksheetForm)ActiveMdiChild).Print();
				else if(base.ActiveMdiChild is RatingCurveForm)
					((RatingCurveForm)ActiveMdiChild).Print();
				else if(base.ActiveMdiChild is RatingTableForm)
					((RatingTableForm)ActiveMdiChild).Print();
				else if(base.ActiveMdiChild is CrossSectionForm)
					((CrossSectionForm)ActiveMdiChild).Print();
				else if(base.ActiveMdiChild is TableEditorForm)
					((TableEditorForm)ActiveMdiChild).Print();
				else if(base.ActiveMdiChild is GVFProfileForm)
					((GVFProfileForm)ActiveMdiChild).Print();
				else if(base.ActiveMdiChild is GVFProfileChartForm)
					((GVFProfileChartForm)ActiveMdiChild).Print();
			}
			else
			{
				MessageBox.Show(TextManager.Current["fmNotRegisteredMessage"],
					FormModel.ApplicationDescription.Label,
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}

		}

		private void FilePrintPreview()
		{
			// Uses the same license check as FilePrint.
			if (FlowMasterParentFormModel.FlowMasterApplicationModel.LicensedFeatureSet.IsPrintingEnabled(this))
			{
				// A worksheet has no plain preview; it opens its detailed report form instead. The
				// other form types show their own print preview.
				if (base.ActiveMdiChild is WorksheetForm)
					 ((WorksheetForm)ActiveMdiChild).OpenDetailedReportForm();
				else if(base.ActiveMdiChild is RatingCurveForm)
					((RatingCurveForm)ActiveMdiChild).PrintPreview();
				else if(base.ActiveMdiChild is RatingTableForm)
					((RatingTableForm)ActiveMdiChild).PrintPreview();
				else if(base.ActiveMdiChild is CrossSectionForm)
					((CrossSectionForm)ActiveMdiChild).PrintPreview();
				else if(base.ActiveMdiChild is TableEditorForm)
					((TableEditorForm)ActiveMdiChild).PrintPreview();
				else if(base.ActiveMdiChild is GVFProfileForm)
					((GVFProfileForm)ActiveMdiChild).PrintPreview();
				else if(base.ActiveMdiChild is GVFProfileChartForm)
                    ((GVFProfileChartForm)ActiveMdiChild).PrintPreview();
			}
			else
			{
				MessageBox.Show(TextManager.Current["fmNotRegisteredMessage"],
					FormModel.ApplicationDescription.Label,
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}		

		private void FilePrintSetup()
		{
			// The page setup dialog is shown only when at least one printer is installed.
			// Otherwise a warning is shown and the method returns.
			if (System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count == 0)
			{
				ShowWarning(TextManager.Current["NoInstalledPrinters"]);
				return;
			}
		
				XtraReportsPageSetupLibrary.Current.ShowPageSetup();
		}
		#endregion

		#region Edit Menu Event Handling Methods
		/// <summary>
		/// Undo applies only to worksheet forms, and each worksheet has its own UndoManager. With
		/// any other active child, the command does nothing.
		/// </summary>
		private void EditUndo()
		{
			if(base.ActiveMdiChild is WorksheetForm)
			{
				UndoManager undoManager = ((WorksheetForm)ActiveMdiChild).UndoManager;

				// When there is nothing to undo, the user gets a warning instead of a silent
				// no-op.
				if(!undoManager.CanUndo())
					MessageBoxLibrary.ShowWarning(this,TextManager.Current["fmNothingToUndo"],"FlowMaster");
				else
				{
					bool bSuccess = undoManager.Undo();
				}
			}
		}

		/// <summary>
		/// Mirrors EditUndo, using the worksheet's redo stack.
		/// </summary>
		private void EditRedo()
		{
			if(base.ActiveMdiChild is WorksheetForm)
			{
				UndoManager undoManager = ((WorksheetForm)ActiveMdiChild).UndoManager;

				if(!undoManager.CanRedo())
					MessageBoxLibrary.ShowWarning(this,TextManager.Current["fmNothingToRedo"],"FlowMaster");
				else
				{
					bool bSuccess = undoManager.Redo();
				}
			}
		}

		/// <summary>
		/// Cut goes to the focused text box inside a worksheet. A single-line field is reached
		/// through a FieldDefinitionControl. The messages area is reached through a
		/// WorksheetMessagesControl, then its focused NotesFieldDefinitionControl, then that
		/// control's text box.
		/// </summary>
		private void EditCut()
		{
			if (base.ActiveMdiChild is WorksheetForm)
			{
                if (base.ActiveMdiChild.ActiveControl is FieldDefinitionControl)
                {
                    //This is for single line text kind of control.
                    if (((FieldDefinitionControl)base.ActiveMdiChild.ActiveControl).ActiveControl is TextBox)
                        ((TextBox)((FieldDefinitionControl)base.ActiveMdiChild.ActiveControl).ActiveControl).Cut();
                }
                else if (base.ActiveMdiChild.ActiveControl is WorksheetMessagesControl)
                { 
                    //This is for multi-line text kind of control.
                    if (((NotesFieldDefinitionControl)((WorksheetMessagesControl)base.ActiveMdiChild.ActiveControl).ActiveControl).ActiveControl is TextBox)
                        ((TextBox)((NotesFieldDefinitionControl)((WorksheetMessagesControl)base.ActiveMdiChild.ActiveControl).ActiveControl).ActiveControl).Cut();
                }
			}
			
			// Grid-based forms handle this command through the focused FlexGridControl, calling
			// CopyToClipboard with true, which is the same call EditCopy makes.
			if (base.ActiveMdiChild is TableEditorForm || base.ActiveMdiChild is RatingTableForm || base.ActiveMdiChild is GVFProfileChartForm)
			{
                if (base.ActiveMdiChild.ActiveControl is FlexGridControl)
                {
                    FlexGridControl c = (FlexGridControl)base.ActiveMdiChild.ActiveControl;
                    c.CopyToClipboard(true);
                }
			}
		}

		/// <summary>
		/// Copy uses the same worksheet routing as EditCut. It then runs separate checks for grid
		/// forms and for forms with their own Copy method, so every test is evaluated against the
		/// active child.
		/// </summary>
		private void EditCopy()
		{
			if (base.ActiveMdiChild is WorksheetForm)
			{
                if (base.ActiveMdiChild.ActiveControl is FieldDefinitionControl || base.ActiveMdiChild.ActiveControl is NotesFieldDefinitionControl)
				{
                    //This is for single line text kind of control.
                    if (((FieldDefinitionControl)base.ActiveMdiChild.ActiveControl).ActiveControl is TextBox)
                        ((TextBox)((FieldDefinitionControl)base.ActiveMdiChild.ActiveControl).ActiveControl).Copy();
				}
                else if (base.ActiveMdiChild.ActiveControl is WorksheetMessagesControl)
                { 
                    //This is for multi-line text kind of control.
                    if (((NotesFieldDefinitionControl)((WorksheetMessagesControl)base.ActiveMdiChild.ActiveControl).ActiveControl).ActiveControl is TextBox)
                        ((TextBox)((NotesFieldDefinitionControl)((WorksheetMessagesControl)base.ActiveMdiChild.ActiveControl).ActiveControl).ActiveControl).Copy();
                }
			}

            if (base.ActiveMdiChild is TableEditorForm || base.ActiveMdiChild is RatingTableForm || base.ActiveMdiChild is GVFProfileChartForm)
			{
				if (base.ActiveMdiChild.ActiveControl is FlexGridControl)
				{
					FlexGridControl c = (FlexGridControl)base.ActiveMdiChild.ActiveControl;
					c.CopyToClipboard(true);
				}
			}
            
            // Currently, cross section has its own parsing logics, while other use FlexGridControl and just copies the clipboard string.
            if (base.ActiveMdiChild is CrossSectionForm)
                ((CrossSectionForm)ActiveMdiChild).Copy();

            // This is the same case above cross-section
            if (base.ActiveMdiChild is GVFProfileForm)
                ((GVFProfileForm)ActiveMdiChild).Copy();                        
            
            // Rating curve forms supply their own Copy, like the cross-section and profile forms
            // above.
            if (base.ActiveMdiChild is RatingCurveForm)
                ((RatingCurveForm)ActiveMdiChild).Copy();

		}

		/// <summary>
		/// Paste follows the same routing as EditCut and EditCopy for worksheet text boxes and grid
		/// forms.
		/// </summary>
		private void EditPaste()
		{
			if (base.ActiveMdiChild is WorksheetForm)
			{
                if (base.ActiveMdiChild.ActiveControl is FieldDefinitionControl)
                {
                    //This is for single line text kind of control.
                    if (((FieldDefinitionControl)base.ActiveMdiChild.ActiveControl).ActiveControl is TextBox)
                        ((TextBox)((FieldDefinitionControl)base.ActiveMdiChild.ActiveControl).ActiveControl).Paste();
                }
                else if (base.ActiveMdiChild.ActiveControl is WorksheetMessagesControl)
                { 
                    //This is for multi-line text kind of control.
                    if (((NotesFieldDefinitionControl)((WorksheetMessagesControl)base.ActiveMdiChild.ActiveControl).ActiveControl).ActiveControl is TextBox)
                        ((TextBox)((NotesFieldDefinitionControl)((WorksheetMessagesControl)base.ActiveMdiChild.ActiveControl).ActiveControl).ActiveControl).Paste();
                }
			}
			
			if (base.ActiveMdiChild is TableEditorForm || base.ActiveMdiChild is RatingTableForm || base.ActiveMdiChild is GVFProfileChartForm)
			{
				if (base.ActiveMdiChild.ActiveControl is FlexGridControl)
                {
                    try
                    {
                        // The grid pastes only when its table model allows editing. A read-only
                        // table ignores the command without a message.
                        if (((FlexGridControl)base.ActiveMdiChild.ActiveControl).TableModel.AllowEdit)
                            ((FlexGridControl)base.ActiveMdiChild.ActiveControl).PasteFromClipboard();
                    }
                    catch
                    {
                        // Any exception from the paste is caught and shown as a paste warning, so
                        // a bad clipboard format does not reach the caller.
                        MessageBox.Show(TextManager.Current["fmTableReportPasteErrorMessage"],
                            TextManager.Current["fmPasteError"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }			
				}
			}
		}

		#endregion

		#region Analysis Menu Event Handling Methods

		private void AnalysisDetailedReport()
		{
			// The wait cursor covers the time the detailed report takes to build. For
			// non-worksheet children the cursor is reset straight away.
			Cursor.Current = Cursors.WaitCursor;

			if(base.ActiveMdiChild is WorksheetForm)
				((WorksheetForm)base.ActiveMdiChild).OpenDetailedReportForm();

			Cursor.Current = Cursors.Default;
		}

		#endregion

		#region Window Menu Event Handling Methods

	        /// <summary>
	        /// Builds an element editor model of the given type through reflection. The type must
	        /// declare a public constructor taking exactly these nine parameter types in this
	        /// order; otherwise GetConstructor returns null and the Invoke call throws. Each model
	        /// gets a fresh UndoManager sized by MAX_UNDO_LEVELS, together with the current
	        /// project's presentation manager, event channel and application model.
	        /// </summary>
	        private FlowMasterElementEditorModel NewElementEditorModel (Type elementEditorModelType, WorksheetElementManager elementManager, string titleKey)
	        {			
				ConstructorInfo ciTableEditorForm = elementEditorModelType.GetConstructor(new Type[]{typeof(string), typeof(int),
																							typeof(IModelingElementManager),typeof(NumericPresentationManager),
                                                                                            typeof(DomainElementEventChannel),typeof(UndoManager), 
																							typeof(FlowMasterProject),typeof(IApplicationModel), typeof(bool)});
				
				FlowMasterElementEditorModel flowMasEditorModel = (FlowMasterElementEditorModel)ciTableEditorForm.Invoke(new object[] {titleKey, 
																								elementManager.SupportElementTypeID, elementManager,
																								FlowMasterParentFormModel.FlowMasterProject.NumericPresentationManager, 
                                                                                                FlowMasterParentFormModel.DomainElementEventChannel, new UndoManager( MAX_UNDO_LEVELS ), 
																								FlowMasterParentFormModel.FlowMasterProject, 
																								FlowMasterParentFormModel.FlowMasterApplicationModel, true} );

				return flowMasEditorModel;
	        }

			/// <summary>
			/// Wraps an element editor model in a flex-table editor model. It uses a new
			/// ScenarioEventChannel and the project-wide UndoManager, unlike the separate
			/// UndoManager given to the element editor model, so the two models keep separate undo
			/// histories.
			/// </summary>
			private FlexTableEditorModel NewFlexTableEditorModel (FlowMasterElementEditorModel editorModel, 
				SupportElementFlexTableManagerElement flexTableManagerElement, string titleKey)
			{		
				FlexTableEditorModel flexTableEditorModel = new FlexTableEditorModel(editorModel, 
					flexTableManagerElement, new ScenarioEventChannel(),
                    FlowMasterParentFormModel.FlexTableDefinitionEventChannel, 
					FlowMasterParentFormModel.FlowMasterProject.DomainDataSet.SupportElementManager( editorModel.ElementTypeID),
					TextManager.Current[titleKey], 
					FlowMasterParentFormModel.FlowMasterProject.NumericPresentationManager, 
					FlowMasterParentFormModel.FlowMasterProject.UndoManager, 
                    FlowMasterParentFormModel.FlowMasterApplicationModel.DomainElementEventChannel, 
					FlowMasterParentFormModel.FlowMasterProject); 
				
				return flexTableEditorModel;
			}

	        /// <summary>
	        /// Shows the table report for one editor model type. If a TableEditorForm for that type
	        /// is already open, it is focused and no new form is created, so at most one such form
	        /// opens through this method per type.
	        /// </summary>
	        private void ShowTableReportForm (Type elementEditorModelType, WorksheetElementManager elementManager, string titleKey)
			{
				Form[] childForms = MdiChildren;
				for(int i=0;i<childForms.Length;i++)
				{
					if(childForms[i] is TableEditorForm)
					{
						if(((TableEditorForm)childForms[i]).ElementEditorModelType == elementEditorModelType)
						{
							childForms[i].Focus();
							return;
						}
					}
				}

				// The editor model is built before the table manager search because the search
				// compares against its ElementTypeID.
				FlowMasterElementEditorModel flowMasEditorModel = NewElementEditorModel(elementEditorModelType, elementManager, titleKey);

				SupportElementFlexTableManager currentFlexTableManager =
                    SharedFlexTableManager.SupportElementCurrentAttribute(FlowMasterParentFormModel.FlowMasterApplicationModel, 
					FlowMasterParentFormModel.FlowMasterProject.DomainDataSet);
				
				ElementListManagerElementCollection list = currentFlexTableManager.Elements();
				SupportElementFlexTableManagerElement flexManagerElement = null;

				// Takes the first manager element whose table type equals the editor model's
				// element type. If none matches, flexManagerElement stays null and is passed on as
				// null.
				for(int i=0; i< list.Count; i++)
					if (list[i] is SupportElementFlexTableManagerElement &&
						((SupportElementFlexTableManagerElement)list[i]).GetTableType() == flowMasEditorModel.ElementTypeID)
				{
					flexManagerElement = (SupportElementFlexTableManagerElement) list[i];
					break;
				}


				FlexTableEditorModel flexTableEditorModel = NewFlexTableEditorModel(flowMasEditorModel, flexManagerElement, titleKey);

				FlexTableFormModel flowMasterFlexTableFormModel = new FlexTableFormModel(FlowMasterParentFormModel.FlowMasterApplicationModel,
					flexTableEditorModel,
                    FlowMasterParentFormModel.FlexTableDefinitionEventChannel, null, "25235", null, false, null);
				// The form keeps the editor model type, which is what the duplicate check at the
				// top of this method compares against.
				TableEditorForm childForm = new TableEditorForm( flowMasterFlexTableFormModel, flexTableEditorModel, elementEditorModelType );
				// The matching table manager element is kept on the form's Tag.
				childForm.Tag = flexManagerElement;
				childForm.MdiParent = this;
				childForm.Show();
			}

			/// <summary>
			/// WindowStateChanging stays true while the children change state and is cleared in the
			/// finally block, so an exception during layout cannot leave it set. Each child is set
			/// to Normal before the cascade is applied.
			/// </summary>
			private void WindowCascade()
			{
				WindowStateChanging = true;
				try
				{
				foreach( Form form in MdiChildren)
					form.WindowState = FormWindowState.Normal;

				LayoutMdi(MdiLayout.Cascade);
				}
				finally
				{
					WindowStateChanging = false;
				}
			}

			/// <summary>
			/// Same pattern as WindowCascade, using a horizontal tile.
			/// </summary>
			private void WindowTileHorizontally()
			{
				WindowStateChanging = true;
				try
				{
				foreach( Form form in MdiChildren)
					form.WindowState = FormWindowState.Normal;
				LayoutMdi(MdiLayout.TileHorizontal);
            }
				finally
				{
					WindowStateChanging = false;
				}
			}

			/// <summary>
			/// Same pattern as WindowCascade, using a vertical tile.
			/// </summary>
			private void WindowTileVertically()
			{
				WindowStateChanging = true;
				try
				{
				foreach( Form form in MdiChildren)
					form.WindowState = FormWindowState.Normal;
				LayoutMdi(MdiLayout.TileVertical);
            }
				finally
				{
					WindowStateChanging = false;
				}
			}

			/// <summary>
			/// Minimizes every child under the same WindowStateChanging guard, without applying any
			/// MDI layout.
			/// </summary>
			private void WindowMinimizeAll()
			{
				WindowStateChanging = true;
				try
				{
				foreach( Form form in MdiChildren)
					form.WindowState = FormWindowState.Minimized;
            }
				finally
				{
					WindowStateChanging = false;
				}
			}

			/// <summary>
			/// Closes children from the array captured at the start, so forms closing during the
			/// loop do not change what is iterated.
			/// </summary>
			private void WindowCloseAll()
			{
				Form[] children = MdiChildren;
				for(int i=0;i<children.Length;i++)
					children[i].Close();
			}


		#endregion

		#region Help Menu Event Handling
		/// <summary>
		/// Opens context help for the active child. The topic is chosen by comparing the runtime
		/// type's simple Name with fixed strings, so only exact class names match; a subclass or a
		/// renamed form gets the overview topic. For example, an active CircularWorksheetForm
		/// selects CIRCULAR_SECTION, and having no active child keeps FLOWMASTER_OVERVIEW.
		/// </summary>
		private void HelpDynamicHelp()
		{
			int selectedDlg;

			selectedDlg = 
				(int)HelpTopics.FLOWMASTER_OVERVIEW;

			if(base.ActiveMdiChild!=null)
			{
				Type formType = ActiveMdiChild.GetType();

				switch (formType.Name)
				{
					case "BoxSectionWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.BOX_SECTION;
						break;
					case "BroadCrestedWeirWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.BROAD_CRESTED_WEIR;
						break;
					case "CipollettiWeirWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.CIPOLETTI_WEIR;

						break;
					case "CircularOrificeWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.CIRCULAR_ORIFICE;

						break;
					case "CircularWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.CIRCULAR_SECTION;
						break;
					case "CombinationInletInSagWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.COMBINATION_INLET_IN_SAG;

						break;
					case "CombinationInletOnGradeWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.COMBINATION_INLET_ON_GRADE;

						break;
					case "CombinationInletOptionsForm":
						selectedDlg = 
							(int)HelpTopics.COMBINATION_INLET_OPTIONS;

						break;
					case "CreateWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.WORKSHEET_FORMAT;
						break;
					case "CrossSectionForm":
						selectedDlg = 
							(int)HelpTopics.CROSS_SECTIONS;
						break;
					case "CrossSectionSetupForm":
						selectedDlg = 
							(int)HelpTopics.CROSS_SECTION_SETUP;
						break;
					case "CurbInletInSagWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.CURB_INLET_IN_SAG;
						break;
					case "CurbInletOnGradeWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.CURB_INLET_ON_GRADE;

						break;
					case "DitchInletInSagWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.DITCH_INLET_IN_SAG;
						break;
					case "DitchInletOnGradeWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.DITCH_INLET_ON_GRADE;
						break;
					case "EllipseSectionWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.ELLIPTICAL_SECTION;

						break;
					case "FlexUnitsOptionsForm":
						selectedDlg = 
							(int)HelpTopics.USER_DEFINED_UNITS;
						break;
					case "GenericOrificeWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.GENERIC_ORIFICE;

						break;
					case "GenericWeirWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.GENERIC_WEIR;

						break;
					case "GrateInletInSagWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.GRATE_INLET_IN_SAG;

						break;
					case "GrateInletOnGradeWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.GRATE_INLET_ON_GRADE;

						break;
					case "GutterWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.GUTTER;
						break;
					case "GVFProfileChartForm":
						selectedDlg = 
							(int)HelpTopics.GVF_CHART;

						break;
					case "GVFProfileForm":
						selectedDlg = 
							(int)HelpTopics.GVF_DATA_TABLE;
						break;
					case "IrregularEditorForm":
						selectedDlg = 
							(int)HelpTopics.IRREGULAR_EDITOR;
						break;
					case "IrregularWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.GEOMETRY_IRREGULAR;
						break;
					case "FlowMasterOptionsForm":
						selectedDlg = 
							(int)HelpTopics.FLOWMASTER_OPTIONS;
						break;
					case "ParabolicWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.PARBOLIC;
						break;
					case "PressurePipeWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.PIPE;
						break;
					case "RatingCurveForm":
						selectedDlg = 
							(int)HelpTopics.RATING_CURVE;
						break;
					case "RatingCurveSetupForm":
						selectedDlg = 
							(int)HelpTopics.RATING_CURVE_SETUP;
						break;
					case "RatingTableForm":
						selectedDlg = 
							(int)HelpTopics.RATING_TABLE;
						break;
					case "RatingTableSetupForm":
						selectedDlg = 
							(int)HelpTopics.RATING_TABLE_SETUP;
						break;
					case "RectangularOrificeWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.RECTANGULAR_ORIFICE;
						break;
					case "RectangularWeirWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.RECTANGULAR_WEIR;
						break;
					case "RectangularWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.RECTANGULAR;
						break;
					case "SlotInletInSagWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.SLOT_INLET_IN_SAG;
						break;
					case "SlotInletOnGradeWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.SLOT_INLET_ON_GRADE;
						break;
					case "TrapezoidalWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.TRAPEZOIDAL;
						break;
					case "TriangularWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.TRIANGULAR;
						break;
					case "VNotchWeirWorksheetForm":
						selectedDlg = 
							(int)HelpTopics.V_NOTCH_WEIR;
						break;
					case "WeightedRoughnessMethodDialog":
						selectedDlg = 
							(int)HelpTopics.WEIGHTED_ROUGHNESS;
						break;
				}
			}
			// The chosen topic id is passed as an int to the tri-pane HTML help window.
			HelpDocument.ShowHelp(this,HtmlHelp.HelpWindowType.TriPane, selectedDlg);
		}

		#endregion

		#region Welcome Dialog
		/// <summary>
		/// Shows the welcome form modally with this window as owner. The form is disposed
		/// explicitly afterwards, because a form shown with ShowDialog is hidden rather than
		/// disposed when it closes.
		/// </summary>
		private void DisplayWelcomeForm()
		{
			WelcomeForm welcome  = new WelcomeForm(FlowMasterParentFormModel.NewWelcomeFormModel(),this);

			welcome.ShowDialog(this);
			welcome.Dispose();
		}
		#endregion

	}
}
