/*
 * Handles the main MDI window's menu, toolbar and dock-window clicks, mostly by forwarding each
 * click to a parent-form or model operation defined elsewhere in the partial class.
 * Worksheet-specific commands check the type of the active MDI child and do nothing when it is not
 * a matching worksheet form. The tabular report entries each pair an editor-model type with the
 * project's matching worksheet element manager and a text key, and pass all three to
 * ShowTableReportForm. The View menu runs one-time lazy setup, tracked by flags in InitState,
 * before it opens a dock window. The worksheet toolbar split buttons all route through
 * WorksheetItemClicked, which picks the worksheet type from the button's tooltip text.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.FlowMaster.Application;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Divil.Library;
using Syrofen.FlowMaster.Adapting.Channels;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Pipes;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Adapting.Inlets;
using System.ComponentModel;
using Syrofen.FlowMaster.Adapting.Orifices;
using Syrofen.Framework.Adapting;
using Syrofen.FlowMaster.Adapting.Weirs;

#pragma warning disable 1591

namespace Syrofen.FlowMaster.Forms
{
    public partial class FlowMasterParentForm : SyrofenParentForm
    {
        /************************************************/
        /* UI Manipulation                              */
        /************************************************/

        /// <summary>
        /// Set the enabled state of the buttons associated with printing
        /// </summary>
        private void EnablePrintButtons(bool enable)
        {
            // The chained assignment evaluates right to left, so all five print-related menu items
            // and toolbar buttons end up with the same value of enable. A new print control has to
            // be added to this chain to stay in step with the others.
            filePrintToolStripMenuItem.Enabled =
                toolStripButtonFilePrint.Enabled =
                filePrintPreviewToolStripMenuItem.Enabled =
                toolStripButtonFilePrintPreview.Enabled =
                filePrintSetupToolStripMenuItem.Enabled = enable;
        }        


        /// <summary>
        /// Undoes engineering library loading in three steps: the loaded flag is cleared, the
        /// hosted library user control is unloaded, and the project controls are disabled. Because
        /// the flag is reset before the unload call, any code that reads m_EngineeringModelLoaded
        /// while the unload runs already sees the library as not loaded.
        /// </summary>
        private void UnInitializeEngineeringLibraryControl()
        {
            m_EngineeringModelLoaded = false;
            FlowMasterEngineeringLibraryExplorerPropertiesControl.EngineeringLibraryControl.UnloadUserControl();

            //disable toolstrip buttons that require Engr. library Control to be present
            EnableProjectControls(false);

        }

        /// <summary>
        /// Focus is moved to the tree control first and then to the dock control that hosts it.
        /// Since the second Focus call comes last, the dock window is the one asked to hold focus
        /// when the handler returns.
        /// </summary>
        private void ProjectExplorerTreeView_Click(Object sender, EventArgs e)
        {
            this.projectExplorerTreeControl.Focus();
            this.dockControlProjectExplorer.Focus();
        }

        /// <summary>
        /// Lays out the engineering library explorer control and places it in the library dock
        /// window. With Dock set to Fill, the 250 by 281 size and the origin location are only what
        /// the control holds until its container lays it out; after that it fills the dock window's
        /// client area. The dock window's caption comes from the localized text entry
        /// EngineeringLibraryExplorer. All properties are set before the control is added to the
        /// dock window's Controls collection.
        /// </summary>
        void InitializeEngineeringLibrary()
        {
            FlowMasterEngineeringLibraryExplorerPropertiesControl.Dock = DockStyle.Fill;
            FlowMasterEngineeringLibraryExplorerPropertiesControl.Location = new System.Drawing.Point(0, 0);
            FlowMasterEngineeringLibraryExplorerPropertiesControl.Name = "engineeringLibraryTreeControl";
            FlowMasterEngineeringLibraryExplorerPropertiesControl.Size = new System.Drawing.Size( 250, 281);

            dockControlMaterialLibrary.Text = TextManager.Current["EngineeringLibraryExplorer"];
            dockControlMaterialLibrary.Controls.Add(FlowMasterEngineeringLibraryExplorerPropertiesControl);
        }

        /// <summary>
        /// Sets the current layout to the official default
        /// </summary>
        private void SetDefaultLayout()
        {
            // The default layout is not read from a file here; it is the text stored under the key
            // DefaultFlowMasterDockLayout in the current text manager.
            string iniFileLayoutData = TextManager.Current["DefaultFlowMasterDockLayout"];

            // A value starting with "#" is treated as a missing entry: only a debug trace is
            // written, and the current dock layout stays as it is. Any other value is passed as
            // layout data to LoadLayout for this form's dock manager.
            if ( iniFileLayoutData.StartsWith("#") == false )
            {
                SandDockLibrary.LoadLayout( this.sandDockManager, iniFileLayoutData);

            }
            else
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug1, this,  "SetDefaultLayout", "DefaultFlowMasterDockLayout not found." );
            }

        }


        private void SetDefaultToolbarLayout()
        {
        }

        /// <summary>
        /// Asks for confirmtion before reseting the UI
        /// </summary>
        private void menuButtonItemViewResetDocking_Click(object sender, EventArgs e)
        {
            // Yes is the default button, so pressing Enter goes ahead with the reset. Only a No
            // answer returns early; every other result goes on to ResetDocking.
            DialogResult result = MessageBox.Show(this, TextManager.Current["ResetTheDockingWindowsToTheDefaultLayout"],
                TextManager.Current["ResetDockingLayout"], MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

            if (result == DialogResult.No)
            {
                return;
            }
            ResetDocking();
        }

        /// <summary>
        /// Resets the window arrangement in a fixed order: the dock layout from the stored default,
        /// then the toolbar layout, then the default window locations held by the parent form
        /// model. The status bar check mark is set last, from statusBar.Visible, so the View menu
        /// matches the status bar's visibility after those steps.
        /// </summary>
        private void ResetDocking()
        {
            SetDefaultLayout();
            SetDefaultToolbarLayout();

            ParentFormModel.ResetDefaultWindowLocations();

            //update the windows menu
            viewStatusBarToolStripMenuItem.Checked = statusBar.Visible;
        }


        private void LoadLocation()
        {
            // Only the position is restored, from the Left and Top values in the application
            // settings. The form's size and window state are not changed here.
            FlowMasterApplicationModel AppModel = FlowMasterParentFormModel.FlowMasterApplicationModel;
            this.Location = new System.Drawing.Point(AppModel.ApplicationSettings.Left,
                                                    AppModel.ApplicationSettings.Top);

        }

        #region File Menu
        /// <summary>
        /// Create a new project.
        /// </summary>
        private void menuButtonItemFileNewProject_Click(object sender, EventArgs e)
        {
            // Makes the same call as the toolbar's New Project handler and passes the sender and
            // event arguments through unchanged.
            HandleFileNew(sender, e);
        }


        /// <summary>
        /// Create a new worksheet.
        /// </summary>
        private void menuButtonItemFileNewWorksheet_Click(object sender, EventArgs e)
        {
            // Passes -1 rather than a worksheet node type or one of the toolbar group indexes 0 to
            // 4 used in WorksheetItemClicked; AddWorksheet decides how -1 is handled. The
            // toolbar's New Worksheet button makes the same call.
            AddWorksheet(-1);
        }


        private void menuButtonItemFileOpen_Click(object sender, EventArgs e)
        {
            OpenFile();
        }

        private void menuButtonItemFileClose_Click(object sender, EventArgs e)
        {
            FileClose();
        }


        private void menuButtonItemFileCloseAll_Click(object sender, EventArgs e)
        {
            IProjectManager projects = FlowMasterParentFormModel.FlowMasterApplicationModel.ProjectManager;

            // Closes projects one at a time until the project manager is empty. If FileClose
            // returns false, the loop stops and the remaining projects stay open. For example,
            // with three projects open and the second close refused, one project is closed and two
            // stay open. The loop depends on each successful FileClose lowering projects.Count.
            while (projects.Count > 0)
            {
                if (!FileClose())
                {
                    return;
                }
            }
        }





        private void menuButtonItemFileSave_Click(object sender, EventArgs e)
        {
            // Save, Save As and Save All forward without arguments, so FileSave, FileSaveAs and
            // FileSaveAll choose which project they act on.
            FileSave();
        }

        private void menuButtonItemFileSaveAs_Click(object sender, EventArgs e)
        {
            FileSaveAs();
        }

        private void menuButtonItemFileSaveAll_Click(object sender, EventArgs e)
        {
            FileSaveAll();
        }


        /// <summary>
        /// Start by attempting to connected to projectwise. 
        /// If successful, load a file from projectwise.
        /// </summary>
        private void menuButtonItemFileProjectWiseOpen_Click(object sender, EventArgs e)
        {
            OpenFileFromProjectWise(sender, e, false);
        }


        private void menuButtonItemFileProjectWiseSaveAs_Click(object sender, EventArgs e)
        {
            // The status bar is refreshed unconditionally once the activate handler returns, so it
            // is updated even when that handler saves nothing, as long as it does not throw.
            menuButtonItemFileProjectWiseSaveAs_Activate(sender, e);
            UpdateStatusBar();
        }

        private void menuButtonItemFileProjectWiseChangeDatasource_Click(object sender, EventArgs e)
        {
            menuButtonItemFileProjectWiseChangeDataSource_Activate(sender, e);
        }


        // Print.
        private void menuButtonItemFilePrint_Click(object sender, EventArgs e)
        {
            // Print, page setup and print preview forward to parent-form methods. Their menu and
            // toolbar items are enabled and disabled together by EnablePrintButtons.
            FilePrint();
        }


        // Page Setup.
        private void menuButtonItemFilePrintSetup_Click(object sender, EventArgs e)
        {
            FilePrintSetup();
        }


        // Print Preview.
        private void menuButtonItemFilePrintPreview_Click(object sender, EventArgs e)
        {
            FilePrintPreview();
        }

        private void menuButtonItemFileProjectProperties_Click(object sender, EventArgs e)
        {
            CreateProjectPropertiesForm();
        }


        /// <summary>
        /// Exit FlowMaster.
        /// </summary>
        private void menuButtonItemFileExit_Click(object sender, EventArgs e)
        {
            // Close() runs the form's normal closing events, so the form's closing handlers still
            // act before the form closes.
            Close();
        }
        #endregion File Menu

        #region Edit Menu

        /// <summary>
        /// Undo the last task.
        /// </summary>
        private void menuButtonItemEditUndo_Click(object sender, EventArgs e)
        {
            // The edit commands forward without arguments, so the undo, redo and clipboard targets
            // are chosen inside the Edit methods.
            EditUndo();
        }


        private void menuButtonItemEditRedo_Click(object sender, EventArgs e)
        {
            EditRedo();
        }



        /// <summary>
        /// Cut.
        /// </summary>
        private void menuButtonItemEditCut_Click(object sender, EventArgs e)
        {
            EditCut();
        }


        /// <summary>
        /// Copy.
        /// </summary>
        private void menuButtonItemEditCopy_Click(object sender, EventArgs e)
        {
            EditCopy();
        }


        /// <summary>
        /// Paste.
        /// </summary>
        private void menuButtonItemEditPaste_Click(object sender, EventArgs e)
        {
            EditPaste();
        }

        #endregion Edit Menu


        #region Worksheet Edit Menu

        /// <summary>
        /// Copies the selected worksheet data and pastes it into a new worksheet
        /// </summary>
        private void menuButtonItemEditCopyWorksheetData_Click(object sender, EventArgs e)
        {
            // The is-check also fails when there is no active MDI child, because is returns false
            // for null. Without an open worksheet form the command does nothing.
            if (this.ActiveMdiChild is WorksheetForm)
            {
                ((WorksheetForm)ActiveMdiChild).CopyWorksheetData();
            }
        }
        #endregion

        #region Project Explorer Edit Menu
        /// <summary>
        /// Duplicate the selected item.
        /// </summary>
        private void menuButtonItemEditDuplicateData_Click(object sender, EventArgs e)
        {
            // Works on the project explorer tree model rather than on the active MDI child. It
            // acts on the tree's state whether or not a worksheet window is open.
            FlowMasterParentFormModel.ProjectExplorerTreeEditorModel.DuplicateWorksheet();
        }


        /// <summary>
        /// Delete the selected item.
        /// </summary>
        private void menuButtonItemEditDelete_Click(object sender, EventArgs e)
        {
            // The tree model's own SelectedNodeModel is passed back into RemoveElement, so
            // RemoveElement decides what happens when nothing is selected.
            FlowMasterParentFormModel.ProjectExplorerTreeEditorModel.RemoveElement(FlowMasterParentFormModel.ProjectExplorerTreeEditorModel.SelectedNodeModel);

        }

        #endregion

        #region Analysis Menu
        /// <summary>
        /// Create a report.
        /// </summary>
        private void menuButtonItemAnalysisDetailedReport_Click(object sender, EventArgs e)
        {
            AnalysisDetailedReport();
        }

        /// <summary>
        /// Open the Rating Setup dialog for the open worksheet.
        /// </summary>
        private void menuButtonItemAnalysisRatingTable_Click(object sender, EventArgs e)
        {
            // Uses the same guard as the worksheet data copy. The rating table, rating curve and
            // cross section commands act only when the active MDI child is a WorksheetForm, and
            // otherwise do nothing.
            if (ActiveMdiChild is WorksheetForm)
            {
                ((WorksheetForm)ActiveMdiChild).OpenRatingTableSetupForm();
            }
        }

        /// <summary>
        /// Open the Rating Curve view.
        /// </summary>
        private void menuButtonItemAnalysisRatingCurve_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild is WorksheetForm)
            {
                ((WorksheetForm)ActiveMdiChild).OpenRatingCurveSetupForm();
            }
        }

        /// <summary>
        /// View the Cross Section.
        /// </summary>
        private void menuButtonItemAnalysisCrossSection_Click(object sender, System.EventArgs e)
        {
            if (ActiveMdiChild is WorksheetForm)
            {
                ((WorksheetForm)ActiveMdiChild).OpenCrossSectionForm();
            }
        }

        /// <summary>
        /// View a profile of the channel.
        /// </summary>
        private void menuButtonItemAnalysisGVFProfile_Click(object sender, EventArgs e)
        {
            try
            {
                // Checks for WorksheetChannelForm rather than WorksheetForm, so profiles are
                // opened only for that kind of child. Any exception raised while opening the
                // profile is caught and replaced with a fixed information message asking for valid
                // data. The exception itself is discarded.
                if (ActiveMdiChild is WorksheetChannelForm)
                {
                    ((WorksheetChannelForm)ActiveMdiChild).OpenGVFProfileForm();
                }
            }
            catch
            {
                MessageBox.Show("Please enter valid Gradually Varied Flow data before viewing a profile.", "GVF Profile",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }


        /// <summary>
        /// View the Compute Profile Table.
        /// </summary>
        private void menuButtonItemAnalysisGVFProfileTable_Click(object sender, EventArgs e)
        {
            try
            {
                // Follows the same catch-and-message pattern for the profile points table, with
                // its own message text and caption.
                if (ActiveMdiChild is WorksheetChannelForm)
                {
                    ((WorksheetChannelForm)ActiveMdiChild).OpenGVFProfilePointsForm();
                }
            }
            catch { MessageBox.Show("Please enter valid Gradually Varied Flow data before viewing a profile table.", "GVF Profile Table", MessageBoxButtons.OK, MessageBoxIcon.Asterisk); }
        }


        private void dropDownMenuItemAnalysisTabularReports_Click( object sender, EventArgs e )
        {}

        private void menuButtonItemAnalysisTabularReportsChannelsRectangular_Click( object sender, EventArgs e )
        {
            // Every tabular report handler passes three matching pieces: the editor model type,
            // the project's element manager for that worksheet kind, and the report table's text
            // key. A new worksheet kind needs all three kept consistent with one another.
            ShowTableReportForm( typeof( RectangularElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.RectangularWorksheetElementManager, "fmRectangularChannelReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsChannelsTriangular_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( TriangularElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.TriangularWorksheetElementManager, "fmTriangularChannelReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsChannelsTrapezoidal_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( TrapezoidalElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.TrapezoidalWorksheetElementManager, "fmTrapezoidalChannelReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsChannelsIrregular_Click( object sender, EventArgs e )
        {
            // The irregular channel item and the irregular pipe item further down pass the same
            // base model type, element manager and key, so both menu entries open the same report.
            ShowTableReportForm( typeof( IrregularElementEditorModelBase ), FlowMasterParentFormModel.FlowMasterProject.IrregularWorksheetElementManager, "fmIrregularSectionReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsChannelsGutter_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( GutterElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.GutterWorksheetElementManager, "fmGutterReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsChannelsParabolic_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( ParabolicElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.ParabolicWorksheetElementManager, "fmParabolicChannelReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsPipePressurePipe_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( PressurePipeElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.PressurePipeWorksheetElementManager, "fmPressurePipeReportTable" );
        }


        private void menuButtonItemAnalysisTabularReportsPipesCircular_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( CircularElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.CircularWorksheetElementManager, "fmCircularPipeReportTable" );
        }


        private void menuButtonItemAnalysisTabularReportsPipesBox_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( BoxElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.BoxWorksheetElementManager, "fmBoxPipeReportTable" );
        }


        private void menuButtonItemAnalysisTabularReportsPipesElliptical_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( EllipseElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.EllipseWorksheetElementManager, "fmEllipticalPipeReportTable" );
        }


        private void menuButtonItemAnalysisTabularReportsPipesIrregular_Click( object sender, EventArgs e )
        {
            ShowTableReportForm(typeof(IrregularElementEditorModelBase), FlowMasterParentFormModel.FlowMasterProject.IrregularWorksheetElementManager, "fmIrregularSectionReportTable" );
        }


        /// <summary>
        /// The weir and orifice report handlers follow the same triple pattern, with one element
        /// manager and one report key for each weir or orifice shape.
        /// </summary>
        private void menuButtonItemAnalysisTabularReportsWeirsRectangular_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( RectangularWeirElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.RectangularWeirWorksheetElementManager, "fmRectangularWeirReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsWeirsVNotch_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( VNotchWeirElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.VNotchWeirWorksheetElementManager, "fmVNotchWeirReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsWeirsCipolletti_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( CipollettiWeirElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.CipollettiWeirWorksheetElementManager, "fmCipollettiWeirReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsWeirsGeneric_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( GenericWeirElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.GenericWeirWorksheetElementManager, "fmGenericWeirReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsWeirsBroadCrested_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( BroadCrestedWeirElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.BroadCrestedWeirWorksheetElementManager, "fmBroadCrestedWeirReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsOrificesGeneric_Click(object sender, EventArgs e)
        {
            ShowTableReportForm(typeof(GenericOrificeElementEditorModel), FlowMasterParentFormModel.FlowMasterProject.GenericOrificeWorksheetElementManager, "fmGenericOrificeReportTable");
        }

        private void menuButtonItemAnalysisTabularReportsOrificesCircular_Click(object sender, EventArgs e)
        {
            ShowTableReportForm(typeof(CircularOrificeElementEditorModel), FlowMasterParentFormModel.FlowMasterProject.CircularOrificeWorksheetElementManager, "fmCircularOrificeReportTable");
        }

        private void menuButtonItemAnalysisTabularReportsOrificesRectangular_Click(object sender, EventArgs e)
        {
            ShowTableReportForm(typeof(RectangularOrificeElementEditorModel), FlowMasterParentFormModel.FlowMasterProject.RectangularOrificeWorksheetElementManager, "fmRectangularOrificeReportTable");
        }

        /// <summary>
        /// Inlet reports come in two sets, on grade and in sag. Each set has grate, curb, ditch,
        /// slot and combination entries, each with its own manager and key.
        /// </summary>
        private void menuButtonItemAnalysisTabularReportsInletsOnGradeGrate_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( GrateInletOnGradeElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.GrateInletOnGradeWorksheetElementManager, "fmGrateInletOnGradeReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsInletsOnGradeCurb_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( CurbInletOnGradeElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.CurbInletOnGradeWorksheetElementManager, "fmCurbInletOnGradeReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsInletsOnGradeDitch_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( DitchInletOnGradeElementEditorModel ),
                FlowMasterParentFormModel.FlowMasterProject.DitchInletOnGradeWorksheetElementManager,
                "fmDitchInletOnGradeReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsInletsOnGradeSlot_Click( object sender, EventArgs e )
        {
            // The slot inlet entries, here and in the in-sag set, use report keys named for
            // slotted drains rather than for slots.
            ShowTableReportForm( typeof( SlotInletOnGradeElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.SlotInletOnGradeWorksheetElementManager, "fmSlottedDrainInletOnGradeReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsInletsOnGradeCombination_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( CombinationInletOnGradeElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.CombinationInletOnGradeWorksheetElementManager, "fmCombinationInletOnGradeReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsInletsInSagGrate_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( GrateInletInSagElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.GrateInletInSagWorksheetElementManager, "fmGrateInletInSagReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsInletsInSagCurb_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( CurbInletInSagElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.CurbInletInSagWorksheetElementManager, "fmCurbInletInSagReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsInletsInSagDitch_Click( object sender, EventArgs e )
        {
            ShowTableReportForm(typeof(DitchInletInSagElementEditorModel),
                FlowMasterParentFormModel.FlowMasterProject.DitchInletInSagWorksheetElementManager,
                "fmDitchInletInSagReportTable");
        }

        private void menuButtonItemAnalysisTabularReportsInletsInSagSlot_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( SlotInletInSagElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.SlotInletInSagWorksheetElementManager, "fmSlottedDrainInletInSagReportTable" );
        }

        private void menuButtonItemAnalysisTabularReportsInletsInSagCombination_Click( object sender, EventArgs e )
        {
            ShowTableReportForm( typeof( CombinationInletInSagElementEditorModel ), FlowMasterParentFormModel.FlowMasterProject.CombinationInletInSagWorksheetElementManager, "fmCombinationInletInSagReportTable" );
        }
        #endregion Analysis Menu


        #region Window Menu
        /// <summary>
        /// The Window menu items forward to the parent form's window-arrangement methods without
        /// arguments.
        /// </summary>
        private void menuButtonItemWindowCascade_Click(object sender, EventArgs e)
        {
            WindowCascade();
        }


        private void menuButtonItemWindowTileHorizontally_Click(object sender, EventArgs e)
        {
            WindowTileHorizontally();
        }


        private void menuButtonItemWindowTileVertically_Click(object sender, EventArgs e)
        {
            WindowTileVertically();
        }


        private void menuButtonItemWindowMinimizeAll_Click(object sender, EventArgs e)
        {
            WindowMinimizeAll();
        }


        private void menuButtonItemWindowCloseAll_Click(object sender, EventArgs e)
        {
            WindowCloseAll();
        }
        #endregion

        #region Help Menu

        void menuButtonItemHelpSearch_Click(object sender, EventArgs e)
        {
            // Opens the help search pane. The release notes item below opens the tri-pane window
            // instead, at the ReleaseNotes topic, whose enum value is passed as an int.
            HelpDocument.ShowHelp( this, HtmlHelp.HelpWindowType.Search );
        }

        void menuButtonItemHelpReleaseNotes_Click( object sender, EventArgs e )
        {
            HelpDocument.ShowHelp( this, HtmlHelp.HelpWindowType.TriPane, (int)HelpParameter.ReleaseNotes );
        }

        void menuButtonItemHelpBentleyServices_Click( object sender, EventArgs e )
        {
            // These three items pass fixed web addresses to OpenWebPage rather than going through
            // the help document.
            OpenWebPage( "http://www.vendor.example/en-US/Services/Professional+Services/" );
        }

        void menuButtonItemHelpBentleyInstituteTraining_Click( object sender, EventArgs e )
        {
            OpenWebPage( "http://www.vendor.example/en-US/Training/" );
        }

        void menuButtonItemHelpOnlineSupport_Click( object sender, EventArgs e )
        {
            OpenWebPage( "http://selectservices.vendor.example/" );
        }

        /// <summary>
        /// Opens the page in the user's browser. Mono's shell execute hands no web address on to
        /// the desktop's opener, so under Mono the page is handed to xdg-open itself.
        /// </summary>
        private static void OpenWebPage( string url )
        {
            // Mono is detected by looking up the Mono.Runtime type; Type.GetType finds it only
            // under that runtime and returns null otherwise. On Mono the address is the argument
            // to xdg-open. Elsewhere Process.Start is given the address directly, and the shell
            // opens it with the default handler.
            if( Type.GetType( "Mono.Runtime" ) != null )
                Process.Start( "xdg-open", url );
            else
                Process.Start( url );
        }

        #endregion Help Menu


        #region View Menu

        /// <summary>
        /// Show/Hide the Explorer window.
        /// </summary>
        private void menuButtonItemViewProjectExplorer_Click(object sender, EventArgs e)
        {
            // The first use runs the deferred setup for the project explorer and then clears the
            // flag, so later clicks skip that setup. Because the flag is cleared only after
            // DoLazyInitializationOfControls returns, an exception there leaves it set, and the
            // setup is tried again on the next click. The dock window is then activated, and it is
            // opened if it is not already open.
            if (InitState.m_ProjectExplorerFirstTime)
            {
                DoLazyInitializationOfControls(InitializationOrder.ProjectExplorerViewMenuClicked);
                InitState.m_ProjectExplorerFirstTime = false;
            }
            dockControlProjectExplorer.Activate();
            if (! dockControlProjectExplorer.IsOpen)
			    dockControlProjectExplorer.Open();
        }

        private void menuButtonItemViewEngineeringLibraries_Click(object sender, EventArgs e)
        {
            // Uses the same one-time pattern for the engineering library: the control is made
            // visible before InitializeEngineeringLibraryControl runs, and the flag is cleared
            // afterwards. This calls InitializeEngineeringLibraryControl, not the layout method
            // InitializeEngineeringLibrary above.
            if (InitState.m_EnggLibraryExplorerFirstTime)
            {
                FlowMasterEngineeringLibraryExplorerPropertiesControl.Visible = true;
                InitializeEngineeringLibraryControl();
                InitState.m_EnggLibraryExplorerFirstTime = false;
            }
            dockControlMaterialLibrary.Activate();
            if (! dockControlMaterialLibrary.IsOpen)
		        dockControlMaterialLibrary.Open();
        }

        private void dockControlMaterialLibrary_Closing(object sender, CancelEventArgs e)
        {
        }

        private void dockControlProjectExplorer_Closing(object sender, CancelEventArgs e)
        {
        }

        private void menuButtonItemViewStatusBar_Click(object sender, EventArgs e)
        {
            // The check mark is read back from statusBar.Visible rather than set to the toggled
            // value, which keeps the menu and the bar in step. ResetDocking uses the same
            // assignment.
            statusBar.Visible = !statusBar.Visible;
            viewStatusBarToolStripMenuItem.Checked = statusBar.Visible;
        }
        #endregion View Menu

        #region Tools Menu

        // Options.
        private void menuButtonItemToolsOptions_Click(object sender, EventArgs e)
        {
            // The options form gets a new model built around the application model, with the
            // ViewingPreferences help topic passed as a string. ShowDialog blocks this handler
            // until the options form is closed.
            FlowMasterOptionsFormModel flowMasterOptionsFormModel = new FlowMasterOptionsFormModel(FlowMasterParentFormModel.FlowMasterApplicationModel);
            FlowMasterOptionsForm _frmFlowMasterOptionsForm = new FlowMasterOptionsForm(flowMasterOptionsFormModel, ((int)HelpParameter.ViewingPreferences).ToString());
            _frmFlowMasterOptionsForm.ShowDialog();
        }

        #endregion

        #region Help Menu

        private void menuButtonItemHelpDynamicHelp_Click(object sender, EventArgs e)
        {
            HelpDynamicHelp();
        }

        private void menuButtonItemHelpContents_Click(object sender, EventArgs e)
        {
            // These help entries go through the parent form model's DisplayHelpItem, with the help
            // document and a HelpParameter value cast to int. The search and release notes items
            // above call HelpDocument.ShowHelp directly instead.
            FlowMasterParentFormModel.DisplayHelpItem(this, HelpDocument, ((int)HelpParameter.TableOfContent));
        }

        private void menuButtonItemHelpOnlineForums_Click(object sender, EventArgs e)
        {
            FlowMasterParentFormModel.DisplayHelpItem(this, HelpDocument, ((int)HelpParameter.OnlineForums));
        }

        void menuButtonItemHelpBentleyDotCom_Click(object sender, EventArgs e)
        {
            FlowMasterParentFormModel.DisplayHelpItem(this, HelpDocument, ((int)HelpParameter.BentleyDotCom));
        }
        /// <summary>
        /// Display the Welcome form.
        /// </summary>
        void menuButtonItemWelcomeDialog_Click(object sender, EventArgs e)
        {
            DisplayWelcomeForm();
        }

        void menuButtonItemHelpTutorials_Click(object sender, EventArgs e)
        {
            FlowMasterParentFormModel.DisplayHelpItem(this, HelpDocument, ((int)HelpParameter.Tutorials));
        }


        void menuButtonItemHelpCheckForUpdates_Click(object sender, EventArgs e)
        {
            FlowMasterParentFormModel.DisplayHelpItem(this, HelpDocument, ((int)HelpParameter.CheckForUpdates));
        }


        /// <summary>
        /// Display the about form.
        /// </summary>
        private void menuButtonItemHelpAbout_Click(object sender, System.EventArgs e)
        {
            SyrofenForm aboutBox = null;
            // The about box is built from a new model supplied by the parent form model and is
            // centred on this form. FormLibrary.ShowDialog receives this form as owner, together
            // with a true flag whose effect is decided inside FormLibrary.
            aboutBox = new AboutBoxFormXM(FlowMasterParentFormModel.NewAboutBoxFormModel());
            aboutBox.StartPosition = FormStartPosition.CenterParent;

            //bug 26400:  MAke this a dialog on top of the app
            aboutBox.StartPosition = FormStartPosition.CenterParent;
            DialogResult res = FormLibrary.ShowDialog(aboutBox, this, true);
        }

        #endregion

        #region ToolStrip and GenericMenus


        // File -> New Project
        private void menuButtonItemNewProject_Click(object sender, EventArgs e)
        {
            // The toolbar's New Project and New Worksheet handlers make exactly the same calls as
            // the File menu versions above.
            HandleFileNew(sender, e);
        }


        // File -> New Worksheet
        private void menuButtonItemNewWorksheet_Click(object sender, EventArgs e)
        {
            AddWorksheet(-1);
        }

        private void toolStripSplitButtonChannels_Click(object sender, EventArgs e)
        {
            // Each split button's Click handler wraps that same button in a
            // ToolStripItemClickedEventArgs, so all five buttons share the WorksheetItemClicked
            // path.
            WorksheetItemClicked(new ToolStripItemClickedEventArgs(toolStripSplitButtonChannels));
        }

        private void toolStripSplitButtonPipes_Click(object sender, EventArgs e)
        {
            WorksheetItemClicked(new ToolStripItemClickedEventArgs(toolStripSplitButtonPipes));
        }

        private void toolStripSplitButtonWeirs_Click(object sender, EventArgs e)
        {
            WorksheetItemClicked(new ToolStripItemClickedEventArgs(toolStripSplitButtonWeirs));
        }

        private void toolStripSplitButtonOrifices_Click(object sender, EventArgs e)
        {
            WorksheetItemClicked(new ToolStripItemClickedEventArgs(toolStripSplitButtonOrifices));
        }

        private void toolStripSplitButtonInlets_Click(object sender, EventArgs e)
        {
            WorksheetItemClicked(new ToolStripItemClickedEventArgs(toolStripSplitButtonInlets));
        }

        private void WorksheetItemClicked(ToolStripItemClickedEventArgs e)
        {
            // Guards against event arguments that carry no item.
            if (e.ClickedItem == null)
            {
                return;
            }

            // The cast assumes a ToolStripSplitButton, and every caller in this form passes one.
            // The method returns unless the button reports its button part, as opposed to its
            // drop-down arrow, as pressed.
            if (((ToolStripSplitButton)e.ClickedItem).ButtonPressed == false)
            {
                return;
            }

            TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "toolSTripWorksheets_ItemClicked", e.ClickedItem.Name);
            // The tooltip text doubles as a lookup key: StringEnumReference maps it to a worksheet
            // node type, and a result of 0 is taken to mean there was no match.
            ProjectExplorerTreeNodeType ePETNType = StringEnumReference.Instance.GetProjectExplorerTreeNodeType(e.ClickedItem.ToolTipText);

            if (ePETNType != 0)
            {
                AddWorksheet(ePETNType);
            }
            else
            {
                // When no type is found, the button's position becomes the group index: channels
                // 0, pipes 1, weirs 2, orifices 3 and inlets 4. For example, a Weirs button whose
                // tooltip maps to no type calls AddWorksheet(2). A button that matches none of the
                // five keeps the initial 0.
                int intItemIndex = 0;
                if (e.ClickedItem == toolStripSplitButtonChannels)
                { intItemIndex = 0; }
                else if (e.ClickedItem == toolStripSplitButtonPipes)
                { intItemIndex = 1; }
                else if (e.ClickedItem == toolStripSplitButtonWeirs)
                { intItemIndex = 2; }
                else if (e.ClickedItem == toolStripSplitButtonOrifices)
                { intItemIndex = 3; }
                else if (e.ClickedItem == toolStripSplitButtonInlets)
                { intItemIndex = 4; }

                AddWorksheet(intItemIndex);
            }
        }



        // Channels.
        private void menuButtonItemChannelsRectangular_Click(object sender, EventArgs e)
        {
            // Each drop-down item creates a worksheet of one fixed node type directly. It bypasses
            // the tooltip lookup and the group index used by the split buttons.
            AddWorksheet(ProjectExplorerTreeNodeType.RectangularWorksheet);

        }


        private void menuButtonItemChannelsTriangular_Click(object sender, EventArgs e)
        {
            AddWorksheet(ProjectExplorerTreeNodeType.TriangularWorksheet);
        }


        private void menuButtonItemChannelsTrapezoidal_Click(object sender, EventArgs e)
        {
            AddWorksheet(ProjectExplorerTreeNodeType.TrapezoidalWorksheet);
        }


        private void menuButtonItemChannelsGutter_Click(object sender, EventArgs e)
        {
            AddWorksheet(ProjectExplorerTreeNodeType.GutterWorksheet);
        }


        private void menuButtonItemChannelsParabolic_Click(object sender, EventArgs e)
        {
            AddWorksheet(ProjectExplorerTreeNodeType.ParabolicWorksheet);
        }


        private void menuButtonItemChannelsIrregular_Click(object sender, EventArgs e)
        {
            AddWorksheet(ProjectExplorerTreeNodeType.IrregularWorksheet);
        }


        // Closed Conduits.
        private void menuButtonItemPipesPressurePipes_Click(object sender, EventArgs e)
        {
            // The closed-conduit items use the same direct pattern, with the box item mapped to
            // BoxSectionWorksheet.
            AddWorksheet(ProjectExplorerTreeNodeType.PressurePipeWorksheet);
        }


        private void menuButtonItemPipesCircular_Click(object sender, EventArgs e)
        {
            AddWorksheet(ProjectExplorerTreeNodeType.CircularWorksheet);
        }


        private void menuButtonItemPipesBox_Click(object sender, EventArgs e)
        {
            AddWorksheet(ProjectExplorerTreeNodeType.BoxSectionWorksheet);
        }
        #endregion
    }
}
#pragma warning restore 1591
