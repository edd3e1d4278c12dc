/*
 * Part of the main parent form: it localizes the menus and toolbars, frees the designer's
 * components and restores saved settings at start-up. InitializeText looks up each caption and
 * tooltip by key in TextManager.Current and assigns it to the menu items, toolbar buttons and
 * worksheet drop-downs, so the visible wording comes from the string table rather than from the
 * designer. LoadSettings builds layout file paths under the user's local settings directory. It
 * then restores the docking layout or falls back to a default layout, and after that loads the
 * remaining form settings. Dispose frees the designer component container and then hands off to
 * the base form.
 */
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Divil.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Support;
using System.IO;

namespace Syrofen.FlowMaster.Forms
    {
    /// <summary>
    /// This is the main application form.
    /// </summary>
    public partial class FlowMasterParentForm : SyrofenParentForm
        {
        #region FlowMasterParentForm Private Methods

        /// <summary>
        /// Assigns the localized text for every menu, toolbar and drop-down item this form owns.
        /// Each line reads one or two entries from TextManager.Current, so changing wording means
        /// editing the string table rather than this method. A new menu item added in the designer
        /// keeps its designer caption until a matching assignment is added here.
        /// </summary>
        protected override void InitializeText()
            {
            // File menu captions. Each entry is a plain key lookup, so an item's caption is
            // exactly the string stored under its key.
            fileNewToolStripMenuItem.Text = TextManager.Current["filenew"];
            fileCloseToolStripMenuItem.Text = TextManager.Current["fileclose"];
            fileCloseAllToolStripMenuItem.Text = TextManager.Current["filecloseall"];
            newProjectToolStripMenuItem.Text = TextManager.Current["filenewproject"];
            newWorksheetToolStripMenuItem.Text = TextManager.Current["filenewworksheet"];
            fileOpenToolStripMenuItem.Text = TextManager.Current["fileopen"];
            filePrintToolStripMenuItem.Text = TextManager.Current["fileprint"];
            filePrintPreviewToolStripMenuItem.Text = TextManager.Current["fileprintpreview"];
            filePrintSetupToolStripMenuItem.Text = TextManager.Current["fileprintsetup"];
            fileProjectPropertiesToolStripMenuItem.Text = TextManager.Current["fileprojectproperties"];
            fileProjectWiseToolStripMenuItem.Text = TextManager.Current["fileprojectwise"];
            fileProjectWiseOpenToolStripMenuItem.Text = TextManager.Current["fileprojectwiseopen"];
            fileProjectWiseSaveAsToolStripMenuItem.Text = TextManager.Current["fileprojectwisesaveas"];
            // The key string is used exactly as written here. Any rename in the string table must
            // match it character for character, or this menu item will not get the intended
            // caption.
            fileProjectWiseChangeDatasourceToolStripMenuItem.Text = TextManager.Current["fileprojctwasechangedatasource"];
            fileSaveToolStripMenuItem.Text = TextManager.Current["filesave"];
            fileSaveAsToolStripMenuItem.Text = TextManager.Current["filesaveas"];
            fileSaveAllToolStripMenuItem.Text = TextManager.Current["filesaveall"];
            fileExitToolStripMenuItem.Text = TextManager.Current["fileexit"];
           
            // Edit menu captions. The copy and duplicate worksheet-data items have keys of their
            // own, separate from the plain copy command.
            editRedoToolStripMenuItem.Text = TextManager.Current["editredo"];
            editUndoToolStripMenuItem.Text = TextManager.Current["editundo"];
            editCopyToolStripMenuItem.Text = TextManager.Current["editcopy"];
            editCopyWorksheetDataToolStripMenuItem.Text = TextManager.Current["editcopyworksheetdata"];
            editCutToolStripMenuItem.Text = TextManager.Current["editcut"];
            editDeleteToolStripMenuItem.Text = TextManager.Current["editdelete"];
            editDuplicateWorksheetDataToolStripMenuItem.Text = TextManager.Current["editduplicatedata"];
            editPasteToolStripMenuItem.Text = TextManager.Current["editpaste"];
           
            // View menu captions. The engineering libraries item uses a mixed-case key, unlike the
            // lowercase keys around it, so it has to match the table entry as spelled.
            viewProjectExplorerToolStripMenuItem.Text = TextManager.Current["viewprojectexplorer"];
            viewEngineeringLibrariesToolStripMenuItem.Text = TextManager.Current["EngineeringLibraryExplorer"];
            viewStatusBarToolStripMenuItem.Text = TextManager.Current["viewstatusbar"];
            viewResetDockingToolStripMenuItem.Text = TextManager.Current["viewresetdocking"];

            // Analysis menu commands. Each of these six has a toolbar button further down that
            // uses its own "toolbar…" key, so the menu and toolbar wording can differ.
            analysisCrossSectionToolStripMenuItem.Text = TextManager.Current["analysiscrosssection"];
            analysisDetailedReportToolStripMenuItem.Text = TextManager.Current["analysisdetailedreport"];
            analysisGVFProfileToolStripMenuItem.Text = TextManager.Current["analysisgvfprofile"];
            analysisGVFProfileTableToolStripMenuItem.Text = TextManager.Current["analysisgvfprofiletable"];
            analysisRatingCurveToolStripMenuItem.Text = TextManager.Current["analysisratingcurve"];
            analysisRatingTableToolStripMenuItem.Text = TextManager.Current["analysisratingtable"];
            
            // The tabular reports submenu is built as parent items with children. The parent
            // caption for each family (channels, inlets, orifices, pipes, weirs) is set first,
            // followed by its shape-specific children.
            analysisTabularReportsToolStripMenuItem.Text = TextManager.Current["analysistabularreports"];
            analysisTabularReportsChannelsToolStripMenuItem.Text = TextManager.Current["tabularreportschannels"];
            analysisTabularReportsChannelsIrregularToolStripMenuItem.Text = TextManager.Current["channelsirregular"];
            analysisTabularReportsChannelsRectangularToolStripMenuItem.Text = TextManager.Current["channelsrectangular"];
            analysisTabularReportsChannelsTrapezoidalToolStripMenuItem.Text = TextManager.Current["channelstrapezoidal"];
            analysisTabularReportsChannelsTriangularToolStripMenuItem.Text = TextManager.Current["channelstriangular"];
            analysisTabularReportsChannelsParabolicToolStripMenuItem.Text = TextManager.Current["channelsparabolic"];
            analysisTabularReportsChannelsGutterToolStripMenuItem.Text = TextManager.Current["channelsgutter"];
           
            // Inlet reports are split into two parent items, in sag and on grade, and each has the
            // same five children: grate, curb, ditch, slot and combination. Adding an inlet kind
            // means adding a line to both groups.
            analysisTabularReportsInletsInSagToolStripMenuItem.Text = TextManager.Current["tabularreportsinletsinsag"];
            analysisTabularReportsInletsInSagGrateToolStripMenuItem.Text = TextManager.Current["inletsinsaggrate"];
            analysisTabularReportsInletsInSagCurbToolStripMenuItem.Text = TextManager.Current["inletsinsagcurb"];
            analysisTabularReportsInletsInSagDitchToolStripMenuItem.Text = TextManager.Current["inletsinsagditch"];
            analysisTabularReportsInletsInSagSlotToolStripMenuItem.Text = TextManager.Current["inletsinsagslot"];
            analysisTabularReportsInletsInSagCombinationToolStripMenuItem.Text = TextManager.Current["inletsinsagcombination"];
            analysisTabularReportsInletsOnGradeToolStripMenuItem.Text = TextManager.Current["tabularreportsinletsongrade"];
            analysisTabularReportsInletsOnGradeGrateToolStripMenuItem.Text = TextManager.Current["inletsongradegrate"];
            analysisTabularReportsInletsOnGradeCurbToolStripMenuItem.Text = TextManager.Current["inletsongradecurb"];
            analysisTabularReportsInletsOnGradeDitchToolStripMenuItem.Text = TextManager.Current["inletsongradeditch"];
            analysisTabularReportsInletsOnGradeSlotToolStripMenuItem.Text = TextManager.Current["inletsongradeslot"];
            analysisTabularReportsInletsOnGradeCombinationToolStripMenuItem.Text = TextManager.Current["inletsongradecombination"];

            // Orifice report captions use keys prefixed with "tabularreports". The same keys are
            // reused later for the toolbar's tabular reports drop-down, so both places show the
            // same text.
            analysisTabularReportsOrificesToolStripMenuItem.Text = TextManager.Current["tabularreportsorifices"];
            analysisTabularReportsOrificesCircularToolStripMenuItem.Text = TextManager.Current["tabularreportsorificescircular"];
            analysisTabularReportsOrificesGenericToolStripMenuItem.Text = TextManager.Current["tabularreportsorificesgeneric"];
            analysisTabularReportsOrificesRectangularToolStripMenuItem.Text = TextManager.Current["tabularreportsorificesrectangular"];
            
            // Pipe report captions. The pressure pipe entry sits with the shaped pipes even though
            // the worksheet menu below gives it a caption without the shared "pipe" suffix.
            analysisTabularReportsPipesToolStripMenuItem.Text = TextManager.Current["tabularreportspipes"];
            analysisTabularReportsPipesPressurePipeToolStripMenuItem.Text = TextManager.Current["tabularreportspipespressurepipe"];
            analysisTabularReportsPipesBoxToolStripMenuItem.Text = TextManager.Current["tabularreportspipesbox"];
            analysisTabularReportsPipesCircularToolStripMenuItem.Text = TextManager.Current["tabularreportspipescircular"];
            analysisTabularReportsPipesEllipticalToolStripMenuItem.Text = TextManager.Current["tabularreportspipeselliptical"];
            analysisTabularReportsPipesIrregularToolStripMenuItem.Text = TextManager.Current["tabularreportspipesirregular"];
            
            // Weir report captions. The member name and the key spell the same weir type
            // differently, and both must be kept exactly as they are, because the designer field
            // and the string table entry are matched by their own spelling.
            analysisTabularReportsWeirsToolStripMenuItem.Text = TextManager.Current["tabularreportsweirs"];
            analysisTabularReportsWeirsBroadCrestedToolStripMenuItem.Text = TextManager.Current["tabularreportsweirsbroadcrested"];
            analysisTabularReportsWeirsCipelletiToolStripMenuItem.Text = TextManager.Current["tabularreportsweirscipolletti"];
            analysisTabularReportsWeirsGenericToolStripMenuItem.Text = TextManager.Current["tabularreportsweirsgeneric"];
            analysisTabularReportsWeirsRectangularToolStripMenuItem.Text = TextManager.Current["tabularreportsweirsrectangular"];
            analysisTabularReportsWeirsVNotchToolStripMenuItem.Text = TextManager.Current["tabularreportsweirsvnotch"];

            // Tools menu captions, covering options and the database maintenance commands.
            toolsOptionsToolStripMenuItem.Text = TextManager.Current["toolsoptions"];
            toolsCompactDatabaseToolStripMenuItem.Text = TextManager.Current["toolscompactdatabase"];
            toolsDatabaseUtilitiesToolStripMenuItem.Text = TextManager.Current["toolsdatabaseutilities"];
            toolsUpdateDatabaseCacheToolStripMenuItem.Text = TextManager.Current["toolsupdatedatabasecache"];

            // Window menu captions for arranging and closing child windows.
            windowCascadeToolStripMenuItem.Text = TextManager.Current["windowcascade"];
            windowCloseAllToolStripMenuItem.Text = TextManager.Current["windowcloseall"];
            windowMinimizeAllToolStripMenuItem.Text = TextManager.Current["windowminimizeall"];
            windowTileHorizontallyToolStripMenuItem.Text = TextManager.Current["windowtilehorizontally"];
            windowTileVerticallyToolStripMenuItem.Text = TextManager.Current["windowtilevertically"];
           
            // Help menu captions. Several entries open external resources, and their text comes
            // from the table like every other item.
            helpAboutToolStripMenuItem.Text = TextManager.Current["helpaboutflowmaster"];
            helpContentsToolStripMenuItem.Text = TextManager.Current["helpcontents"];
            helpOnlineSupportToolStripMenuItem.Text = TextManager.Current["helponlinesupport"];
            helpBentleyDotComToolStripMenuItem.Text = TextManager.Current["helpbentleydotcom"];
            helpBentleyServicesToolStripMenuItem.Text = TextManager.Current["helpbentleyservices"];
            helpBentleyInstituteTrainingToolStripMenuItem.Text = TextManager.Current["helpbentleyinstitutetraining"];
            helpOnlineForumsToolStripMenuItem.Text = TextManager.Current["helponlineforums"];
            helpTutorialsToolStripMenuItem.Text = TextManager.Current["helptutorials"];
            helpCheckForUpdatesToolStripMenuItem.Text = TextManager.Current["helpupdatefromwebsite"];
            helpWelcomeDialogToolStripMenuItem.Text = TextManager.Current["helpwelcomedialog"];

            // The New drop-down on the toolbar reuses the File menu's keys, so the two entry
            // points for creating a worksheet or project always read the same.
            toolStripDropDownNewWorksheetToolStripMenuItem.Text = TextManager.Current["filenewworksheet"];
            toolStripDropDownNewProjectToolStripMenuItem.Text = TextManager.Current["filenewproject"];

            // Each worksheet family gets a split button with only a tooltip set, and its child
            // items then receive full captions.
            toolStripSplitButtonChannels.ToolTipText = TextManager.Current["fmChannels"];
            worksheetsChannelsGutterToolStripMenuItem.Text = TextManager.Current["channelgutter"];
            // Channel captions are built by joining a shape word, a space and the shared "channel"
            // word. For example, if the table held "Irregular" and "Channel", the item would read
            // "Irregular Channel". The gutter item above uses a single key with no suffix.
            worksheetsChannelsIrregularToolStripMenuItem.Text = TextManager.Current["channelirregular"] + " " + TextManager.Current["channel"];
            worksheetsChannelsParabolicToolStripMenuItem.Text = TextManager.Current["channelparabolic"] + " " + TextManager.Current["channel"];
            worksheetsChannelsRectangularToolStripMenuItem.Text = TextManager.Current["channelrectangular"] + " " + TextManager.Current["channel"];
            worksheetsChannelsTrapezoidalToolStripMenuItem.Text = TextManager.Current["channeltrapezoidal"] + " " + TextManager.Current["channel"];
            worksheetsChannelsTriangularToolStripMenuItem.Text = TextManager.Current["channeltriangular"] + " " + TextManager.Current["channel"];
            
            toolStripSplitButtonPipes.ToolTipText = TextManager.Current["fmPipes"];
            // Pipe captions follow the same shape-plus-noun pattern with the shared "pipe" entry.
            worksheetsPipesBoxToolStripMenuItem.Text = TextManager.Current["pipesbox"] + " " + TextManager.Current["pipe"];
            worksheetsPipesCircularToolStripMenuItem.Text = TextManager.Current["pipescircular"] + " " + TextManager.Current["pipe"];
            worksheetsPipesEllipticalToolStripMenuItem.Text = TextManager.Current["pipeselliptical"] + " " + TextManager.Current["pipe"];
            worksheetsPipesIrregularToolStripMenuItem.Text = TextManager.Current["pipesirregular"] + " " + TextManager.Current["pipe"];
            // Pressure pipe takes its whole caption from one key, without the appended "pipe"
            // word, unlike the other pipe items.
            worksheetsPipesPressurePipeToolStripMenuItem.Text = TextManager.Current["pipespressurepipe"];

            toolStripSplitButtonWeirs.ToolTipText = TextManager.Current["fmWeirs"];
            // Weir captions append the shared "weir" entry to each type key, so renaming the noun
            // in the table changes all five at once.
            worksheetsWeirsBroadCrestedToolStripMenuItem.Text = TextManager.Current["weirsbroadcrested"] + " " + TextManager.Current["weir"];
            worksheetsWeirsCipolletiToolStripMenuItem.Text = TextManager.Current["weirscipolletti"] + " " + TextManager.Current["weir"];
            worksheetsWeirsGenericToolStripMenuItem.Text = TextManager.Current["weirsgeneric"] + " " + TextManager.Current["weir"];
            worksheetsWeirsRectangularToolStripMenuItem.Text = TextManager.Current["weirsrectangular"] + " " + TextManager.Current["weir"];
            worksheetsWeirsVNotchToolStripMenuItem.Text = TextManager.Current["weirsvnotch"] + " " + TextManager.Current["weir"];

            toolStripSplitButtonOrifices.ToolTipText = TextManager.Current["fmOrifices"];
            // Orifice captions append the shared "orifice" entry in the same way.
            worksheetsOrificesCircularToolStripMenuItem.Text = TextManager.Current["orificescircular"] + " " + TextManager.Current["orifice"];
            worksheetsOrificesGenericToolStripMenuItem.Text = TextManager.Current["orificesgeneric"] + " " + TextManager.Current["orifice"];
            worksheetsOrificesRectangularToolStripMenuItem.Text = TextManager.Current["orificesrectangular"] + " " + TextManager.Current["orifice"];

            toolStripSplitButtonInlets.ToolTipText = TextManager.Current["fmInlets"];
            // Inlet worksheet captions each come from a single complete key, with no shared noun
            // appended. This is why the keys, unlike the channel and pipe ones, already contain
            // "inlet" and the sag or grade wording.
            worksheetsInletsCombinationInSagToolStripMenuItem.Text = TextManager.Current["inletscombinationinletinsag"];
            worksheetsInletsCombinationOnGradeToolStripMenuItem.Text = TextManager.Current["inletscombinationongrade"];
            worksheetsInletsCurbInSagToolStripMenuItem.Text = TextManager.Current["inletscurbinletinsag"];
            worksheetsInletsCurbOnGradeToolStripMenuItem.Text = TextManager.Current["inletscurbinletongrade"];
            worksheetsInletsDitchInsagToolStripMenuItem.Text = TextManager.Current["ditchinletinsag"];
            worksheetsInletsDitchOnGradeToolStripMenuItem.Text = TextManager.Current["ditchinletongrade"];
            worksheetsInletsGrateInSagToolStripMenuItem.Text = TextManager.Current["grateinletinsag"];
            worksheetsInletsGrateOnGradeToolStripMenuItem.Text = TextManager.Current["grateinletongrade"];
            worksheetsInletsSlottedInSagToolStripMenuItem.Text = TextManager.Current["slotteddraininletinsag"];
            worksheetsInletsSlottedOnGradeToolStripMenuItem.Text = TextManager.Current["slotteddraininletongrade"];

            #region Toolbar Text

            // Toolbar buttons get tooltips from "toolbar…" keys, so their hover text is separate
            // from the menu captions.
            toolStripDropDownButtonFileNew.ToolTipText = TextManager.Current["toolbarfilenew"];
            toolStripButtonFileOpen.ToolTipText = TextManager.Current["toolbarfileopen"];
            toolStripButtonFileSave.ToolTipText = TextManager.Current["toolbarfilesave"];
            toolStripButtonFileSaveAll.ToolTipText = TextManager.Current["toolbarfilesaveall"];
            toolStripButtonFilePrint.ToolTipText = TextManager.Current["toolbarfileprint"];
            toolStripButtonFilePrintPreview.ToolTipText = TextManager.Current["toolbarfileprintpreview"];
            // The two close buttons reuse the File menu caption keys and pass the text through
            // StringLibrary.StripAmpersands before assigning it. Menu captions can carry &
            // mnemonic markers, which a tooltip would show as literal characters.
            toolStripButtonFileClose.ToolTipText = StringLibrary.StripAmpersands(TextManager.Current["FileClose"]);
            toolStripButtonFileCloseAll.ToolTipText = StringLibrary.StripAmpersands(TextManager.Current["FileCloseAll"]);
            toolStripButtonEditCopy.ToolTipText = TextManager.Current["toolbareditcopy"];
            toolStripButtonEditCut.ToolTipText = TextManager.Current["toolbareditcut"];
            toolStripButtonEditPaste.ToolTipText = TextManager.Current["toolbareditpaste"];
            toolStripButtonEditRedo.ToolTipText = TextManager.Current["toolbareditredo"];
            toolStripButtonEditUndo.ToolTipText = TextManager.Current["toolbareditundo"];
            toolStripButtonHelpContents.ToolTipText = TextManager.Current["toolbarhelpcontents"];
            toolStripButtonHelpCheckForUpdates.ToolTipText = TextManager.Current["toolbarhelpcheckforupdates"];
            // The analysis toolbar buttons are given the same string for both ToolTipText here and
            // Text in the block below. Whichever way the buttons are displayed, the wording stays
            // the same.
            toolStripDropDownButtonTabularReports.ToolTipText = TextManager.Current["toolbartabularreports"];
            toolStripButtonCrossSection.ToolTipText = TextManager.Current["toolbarcrosssection"];
            toolStripButtonDetailedReport.ToolTipText = TextManager.Current["toolbardetailedreport"];
            toolStripButtonGVFProfile.ToolTipText = TextManager.Current["toolbargvfprofile"];
            toolStripButtonGVFProfileTable.ToolTipText = TextManager.Current["toolbargvfprofiletable"];
            toolStripButtonRatingCurve.ToolTipText = TextManager.Current["toolbarratingcurve"];
            toolStripButtonRatingTable.ToolTipText = TextManager.Current["toolbarratingtable"];

            // Visible button labels for the analysis buttons. They repeat the keys used for the
            // tooltips above, so a wording change in the table updates both.
            toolStripDropDownButtonTabularReports.Text   = TextManager.Current["toolbartabularreports"];
            toolStripButtonCrossSection.Text    = TextManager.Current["toolbarcrosssection"];
            toolStripButtonDetailedReport.Text  = TextManager.Current["toolbardetailedreport"];
            toolStripButtonGVFProfile.Text      = TextManager.Current["toolbargvfprofile"];
            toolStripButtonGVFProfileTable.Text = TextManager.Current["toolbargvfprofiletable"];
            toolStripButtonRatingCurve.Text     = TextManager.Current["toolbarratingcurve"];
            toolStripButtonRatingTable.Text     = TextManager.Current["toolbarratingtable"];

            #endregion
           
            // Items of the toolbar's tabular reports drop-down. They mirror the Analysis > Tabular
            // Reports submenu and use the same keys, so both paths to a report show identical
            // captions.
            tabularReportsOpenChannelsToolStripMenuItem.Text = TextManager.Current["tabularreportschannels"];
            tabularReportsOpenChannelsIrregularToolStripMenuItem.Text = TextManager.Current["channelsirregular"];
            tabularReportsOpenChannelsRectangularToolStripMenuItem.Text = TextManager.Current["channelsrectangular"];
            tabularReportsOpenChannelsTrapezoidalToolStripMenuItem.Text = TextManager.Current["channelstrapezoidal"];
            tabularReportsOpenChannelsTriangularToolStripMenuItem.Text = TextManager.Current["channelstriangular"];
            tabularReportsOpenChannelsParabolicToolStripMenuItem.Text = TextManager.Current["channelsparabolic"];
            tabularReportsOpenChannelsGutterToolStripMenuItem.Text = TextManager.Current["channelsgutter"];

            // Inlet entries of the drop-down, in sag and on grade, with the same five children
            // each. These keep in step with the analysis menu's inlet groups.
            tabularReportsInletsInSagToolStripMenuItem.Text = TextManager.Current["tabularreportsinletsinsag"];
            tabularReportsInletsInSagGrateToolStripMenuItem.Text = TextManager.Current["inletsinsaggrate"];
            tabularReportsInletsInSagCurbToolStripMenuItem.Text = TextManager.Current["inletsinsagcurb"];
            tabularReportsInletsInSagDitchToolStripMenuItem.Text = TextManager.Current["inletsinsagditch"];
            tabularReportsInletsInSagSlotToolStripMenuItem.Text = TextManager.Current["inletsinsagslot"];
            tabularReportsInletsInSagCombinationToolStripMenuItem.Text = TextManager.Current["inletsinsagcombination"];
            tabularReportsInletsOnGradeToolStripMenuItem.Text = TextManager.Current["tabularreportsinletsongrade"];
            tabularReportsInletOnGradeGrateToolStripMenuItem.Text = TextManager.Current["inletsongradegrate"];
            tabularReportsInletOnGradeCurbToolStripMenuItem.Text = TextManager.Current["inletsongradecurb"];
            tabularReportsInletOnGradeDitchToolStripMenuItem.Text = TextManager.Current["inletsongradeditch"];
            tabularReportsInletOnGradeSlotToolStripMenuItem.Text = TextManager.Current["inletsongradeslot"];
            tabularReportsInletOnGradeCombinationToolStripMenuItem.Text = TextManager.Current["inletsongradecombination"];

            // Orifice entries of the drop-down, using the same keys as the analysis submenu.
            tabularReportsOrificesToolStripMenuItem.Text = TextManager.Current["tabularreportsorifices"];
            tabularReportsOrificesCircularToolStripMenuItem.Text = TextManager.Current["tabularreportsorificescircular"];
            tabularReportsOrificesGenericToolStripMenuItem.Text = TextManager.Current["tabularreportsorificesgeneric"];
            tabularReportsOrificesRectangularToolStripMenuItem.Text = TextManager.Current["tabularreportsorificesrectangular"];
            
            // Pipe entries of the drop-down. Several field names here add "Pipe" where the
            // analysis menu fields do not, but the keys are identical.
            tabularReportsPipesToolStripMenuItem.Text = TextManager.Current["tabularreportspipes"];
            tabularReportsPipesPressurePipeToolStripMenuItem.Text = TextManager.Current["tabularreportspipespressurepipe"];
            tabularReportsPipesBoxPipeToolStripMenuItem.Text = TextManager.Current["tabularreportspipesbox"];
            tabularReportsPipesCircularPipeToolStripMenuItem.Text = TextManager.Current["tabularreportspipescircular"];
            tabularReportsPipesEllipticalPipeToolStripMenuItem.Text = TextManager.Current["tabularreportspipeselliptical"];
            tabularReportsPipesIrregularToolStripMenuItem.Text = TextManager.Current["tabularreportspipesirregular"];
            
            // Weir entries of the drop-down, repeating the analysis submenu's keys and closing the
            // mirrored set.
            tabularReportsWeirsToolStripMenuItem.Text = TextManager.Current["tabularreportsweirs"];
            tabularReportsWeirsBroadCrestedToolStripMenuItem.Text = TextManager.Current["tabularreportsweirsbroadcrested"];
            tabularReportsWeirsCipolletiToolStripMenuItem.Text = TextManager.Current["tabularreportsweirscipolletti"];
            tabularReportsWeirsGenericToolStripMenuItem.Text = TextManager.Current["tabularreportsweirsgeneric"];
            tabularReportsWeirsRectangularToolStripMenuItem.Text = TextManager.Current["tabularreportsweirsrectangular"];
            tabularReportsWeirsVNotchToolStripMenuItem.Text = TextManager.Current["tabularreportsweirsvnotch"];
            }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
            {
            // Managed members are released only when called with disposing true, from Dispose().
            // When the finalizer calls it with false, other managed objects may already be
            // finalized and must not be touched.
            if( disposing )
                {
                // The designer's component container may be null if no components were ever
                // created, so it is checked before being disposed.
                if( components != null )
                    {
                    // Disposing the container disposes every component registered in it, such as
                    // timers or tooltips created by the designer.
                    components.Dispose();
                    }
                }

            // The base call runs whatever the value of disposing, so the inherited form can
            // release its own resources and window handle.
            base.Dispose( disposing );
            }
        #endregion FlowMasterParentForm Private Methods

        #region Protected Methods

        /// <summary>
        /// Restores persisted user interface state at start-up: first the docking layout, falling
        /// back to a default, then the general form settings. The layout has to be in place before
        /// LoadFormSettings runs, so that settings applied afterwards act on the final arrangement
        /// of windows.
        /// </summary>
        protected override void LoadSettings()
            {
            //  Load the Docking Layout
            string dockLayoutPath = Path.Combine( FormModel.ApplicationDescription.LocalUserSettingsDirectory, DEFAULT_DOCK_LAYOUT_KEY );
            // Both layout files live in the same per-user local settings directory. Their file
            // names come from the key constants, so changing a constant points the form at a
            // different saved file.
            string toolBarLayoutPath = Path.Combine( FormModel.ApplicationDescription.LocalUserSettingsDirectory, DEFAULT_TOOLBAR_LAYOUT_KEY );

            // LoadLayoutFromFile returns false when it cannot apply the saved layout. In that case
            // SetDefaultLayout builds the standard arrangement, so the dock manager always ends up
            // with some layout.
            if( !( SandDockLibrary.LoadLayoutFromFile( sandDockManager, dockLayoutPath ) ) )
                SetDefaultLayout();

            // ParentFormModel is cast through object, which makes this a runtime type check. If
            // the parent model is not a FlowMasterParentFormModel, an InvalidCastException is
            // thrown here, before LoadFormSettings runs.
            FlowMasterApplicationModel flowMasterApplicationModel = ( (FlowMasterParentFormModel)(object)ParentFormModel ).FlowMasterApplicationModel;
            ApplicationSettings applicationSettings = flowMasterApplicationModel.ApplicationSettings;

            // Runs last, after the docking layout has been loaded or reset, so it works against
            // the final window arrangement.
            LoadFormSettings();
            }
        #endregion Protected Methods
        }
    }
