/*
 * Sets the pictures and a few captions on the parent form's menus, toolbars, toolbar drop-downs
 * and docked panels. Each picture is fetched from GraphicResourceManager.Current by a string key,
 * cast to Icon and turned into a Bitmap with ToBitmap, and the three toolbar captions are fetched
 * from TextManager.Current by key in the same way. Many commands appear in more than one place:
 * the File and Edit menus and the Standard toolbar, the Analysis menu and the Analysis toolbar,
 * the Worksheets split buttons, and two tabular-report menu trees. In each case both places look
 * up the same key, so they show matching pictures. The method runs straight through with no
 * branches, and every control it touches must already be constructed before it is called.
 */
using System.Windows.Forms;
using System.Drawing;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.User;
using System.Xml.XPath;

namespace Syrofen.FlowMaster.Forms
{
  public partial class FlowMasterParentForm : SyrofenParentForm
  {
    #region Abstract methods implementation

    /// <summary>
    /// Fills the abstract InitializeVisually slot of SyrofenParentForm with one long run of
    /// assignments. Each assignment is independent of the others, so the order only matters for the
    /// two dock tab images, which depend on their position in a local ImageList. Apart from the
    /// status-bar check mark and the toolbar captions, it changes only Image properties. Enabled
    /// state, visibility and event wiring are left as they were.
    /// </summary>
    protected override void InitializeVisually()
    {
      // The (Icon) cast requires the object stored under each key to be an Icon. Any other type
      // throws InvalidCastException. A null result throws NullReferenceException at ToBitmap.
      // Either way the method stops at that line, and every control below it keeps the image it
      // had before.
      this.fileNewToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["new"]).ToBitmap();
      this.fileCloseToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["close"]).ToBitmap();
      this.fileCloseAllToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["closeall"]).ToBitmap();
      // The New Project and New Worksheet menu entries use "flowmastericon16" and "worksheet". The
      // same two keys are used again for the New drop-down entries on the toolbar, so both routes
      // to these commands look alike.
      this.newProjectToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["flowmastericon16"]).ToBitmap();
      this.newWorksheetToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheet"]).ToBitmap();
      this.fileOpenToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["open"]).ToBitmap();
      this.filePrintToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["print"]).ToBitmap();
      this.filePrintPreviewToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["printpreview"]).ToBitmap();
      this.fileProjectPropertiesToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["properties"]).ToBitmap();
      this.fileProjectWiseToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["projectwise"]).ToBitmap();
      this.fileSaveToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["save"]).ToBitmap();
      this.fileSaveAsToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["saveas"]).ToBitmap();
      this.fileSaveAllToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["saveall"]).ToBitmap();
      // These are the entries inside the toolbar's New drop-down, and they repeat the keys used by
      // the matching File menu items above. The drop-down button itself uses "new", like File >
      // New.
      this.toolStripDropDownNewWorksheetToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheet"]).ToBitmap();
      this.toolStripDropDownNewProjectToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["flowmastericon16"]).ToBitmap();
      this.toolStripDropDownButtonFileNew.Image = ((Icon)GraphicResourceManager.Current["new"]).ToBitmap();
      // Each Standard toolbar button uses the same key as its File menu counterpart (open, save,
      // saveall, print, printpreview, close, closeall). Changing a key in only one of the two
      // places makes the menu and the toolbar disagree.
      this.toolStripButtonFileOpen.Image = ((Icon)GraphicResourceManager.Current["open"]).ToBitmap();
      this.toolStripButtonFileSave.Image = ((Icon)GraphicResourceManager.Current["save"]).ToBitmap();
      this.toolStripButtonFileSaveAll.Image = ((Icon)GraphicResourceManager.Current["saveall"]).ToBitmap();
      this.toolStripButtonFilePrint.Image = ((Icon)GraphicResourceManager.Current["print"]).ToBitmap();
      this.toolStripButtonFilePrintPreview.Image = ((Icon)GraphicResourceManager.Current["printpreview"]).ToBitmap();
      this.toolStripButtonFileClose.Image = ((Icon)GraphicResourceManager.Current["close"]).ToBitmap();
      this.toolStripButtonFileCloseAll.Image = ((Icon)GraphicResourceManager.Current["closeall"]).ToBitmap();
      // Edit menu items. Undo, redo, copy, cut and paste are mirrored by toolbar buttons further
      // down. The two worksheet-data items have their own keys, and no toolbar button for them is
      // set in this method.
      this.editUndoToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["undo"]).ToBitmap();
      this.editRedoToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["redo"]).ToBitmap();
      this.editCopyToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["copy"]).ToBitmap();
      this.editCopyWorksheetDataToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["copyworksheetdata"]).ToBitmap();
      this.editCutToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["cut"]).ToBitmap();
      this.editDeleteToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["delete"]).ToBitmap();
      this.editDuplicateWorksheetDataToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["duplicateworksheetdata"]).ToBitmap();
      this.editPasteToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["paste"]).ToBitmap();
      // The Edit toolbar buttons reuse the Edit menu keys one for one. ToBitmap runs once per
      // control, so each button gets its own Bitmap even when the key repeats.
      this.toolStripButtonEditCopy.Image = ((Icon)GraphicResourceManager.Current["copy"]).ToBitmap();
      this.toolStripButtonEditCut.Image = ((Icon)GraphicResourceManager.Current["cut"]).ToBitmap();
      this.toolStripButtonEditPaste.Image = ((Icon)GraphicResourceManager.Current["paste"]).ToBitmap();
      this.toolStripButtonEditUndo.Image = ((Icon)GraphicResourceManager.Current["undo"]).ToBitmap();
      this.toolStripButtonEditRedo.Image = ((Icon)GraphicResourceManager.Current["redo"]).ToBitmap();

      // This copies the status bar's visibility into the menu check mark only once, at the moment
      // this method runs. Later changes to the status bar are not reflected here. Control.Visible
      // also reads false while any parent is not displayed, so the resulting check mark depends on
      // when the method is called.
      this.viewStatusBarToolStripMenuItem.Checked = this.statusBar.Visible;
      // The Project Explorer menu item shares the "open" picture with File > Open and with the
      // project explorer dock tab set later. The Engineering Libraries item likewise matches the
      // material library dock tab.
      this.viewProjectExplorerToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["open"]).ToBitmap();
      this.viewEngineeringLibrariesToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["engineeringlibraries"]).ToBitmap();
      // Analysis menu commands. The Analysis toolbar buttons set further down use exactly the same
      // keys. The GVF profile and the GVF profile table both use "profilepressure", so their
      // pictures cannot be told apart.
      this.analysisCrossSectionToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["crosssectiondialog"]).ToBitmap();
      this.analysisDetailedReportToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["report"]).ToBitmap();
      this.analysisGVFProfileToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["profilepressure"]).ToBitmap();
      this.analysisGVFProfileTableToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["profilepressure"]).ToBitmap();
      this.analysisRatingCurveToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["ratingcurve"]).ToBitmap();
      this.analysisRatingTableToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["ratingtable"]).ToBitmap();
      // The Tabular Reports root in the Analysis menu uses "flextable", the same key as the
      // toolbar drop-down button that opens tabular reports.
      this.analysisTabularReportsToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["flextable"]).ToBitmap();

      // In the Channels submenu, the parent uses "worksheetlargetriangular" and each shape child
      // uses its own shape key. The Worksheets channels split button uses "worksheettriangular"
      // instead, so these two group headers show different pictures.
      this.analysisTabularReportsChannelsToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetlargetriangular"]).ToBitmap();
      this.analysisTabularReportsChannelsRectangularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetrectangular"]).ToBitmap();
      this.analysisTabularReportsChannelsTriangularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheettriangular"]).ToBitmap();
      this.analysisTabularReportsChannelsTrapezoidalToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheettrapezoidal"]).ToBitmap();
      this.analysisTabularReportsChannelsIrregularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetirregular"]).ToBitmap();
      this.analysisTabularReportsChannelsGutterToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetgutter"]).ToBitmap();
      this.analysisTabularReportsChannelsParabolicToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetparabolic"]).ToBitmap();

      // Every inlet entry shares the single "worksheetinlet" key: both group headers (in sag and
      // on grade) and all five inlet kinds under each. Only their text distinguishes them.
      this.analysisTabularReportsInletsInSagToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.analysisTabularReportsInletsInSagGrateToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.analysisTabularReportsInletsInSagCurbToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.analysisTabularReportsInletsInSagDitchToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.analysisTabularReportsInletsInSagSlotToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.analysisTabularReportsInletsInSagCombinationToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.analysisTabularReportsInletsOnGradeToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.analysisTabularReportsInletsOnGradeGrateToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.analysisTabularReportsInletsOnGradeCurbToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.analysisTabularReportsInletsOnGradeDitchToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.analysisTabularReportsInletsOnGradeSlotToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.analysisTabularReportsInletsOnGradeCombinationToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();

      // The orifice group header and its circular, generic and rectangular children all use
      // "worksheetorifice".
      this.analysisTabularReportsOrificesToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetorifice"]).ToBitmap();
      this.analysisTabularReportsOrificesCircularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetorifice"]).ToBitmap();
      this.analysisTabularReportsOrificesGenericToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetorifice"]).ToBitmap();
      this.analysisTabularReportsOrificesRectangularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetorifice"]).ToBitmap();

      // The Pipes header takes the pressure-pipe picture, and the children use shape-specific
      // keys. The irregular pipe reuses "worksheetirregular", the same key as the irregular
      // channel, so the two entries look identical.
      this.analysisTabularReportsPipesToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetpressurepipe"]).ToBitmap();
      this.analysisTabularReportsPipesPressurePipeToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetpressurepipe"]).ToBitmap();
      this.analysisTabularReportsPipesBoxToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetbox"]).ToBitmap();
      this.analysisTabularReportsPipesCircularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetcircular"]).ToBitmap();
      this.analysisTabularReportsPipesEllipticalToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetelliptical"]).ToBitmap();
      this.analysisTabularReportsPipesIrregularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetirregular"]).ToBitmap();

      // The weir header and all five weir kinds share "worksheetweir".
      this.analysisTabularReportsWeirsToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.analysisTabularReportsWeirsBroadCrestedToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.analysisTabularReportsWeirsCipelletiToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.analysisTabularReportsWeirsGenericToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.analysisTabularReportsWeirsRectangularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.analysisTabularReportsWeirsVNotchToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();

      // These Analysis toolbar buttons repeat the Analysis menu keys above, one button for each
      // menu command, including the shared "profilepressure" pair.
      this.toolStripButtonCrossSection.Image = ((Icon)GraphicResourceManager.Current["crosssectiondialog"]).ToBitmap();
      this.toolStripButtonDetailedReport.Image = ((Icon)GraphicResourceManager.Current["report"]).ToBitmap();
      this.toolStripButtonGVFProfile.Image = ((Icon)GraphicResourceManager.Current["profilepressure"]).ToBitmap();
      this.toolStripButtonGVFProfileTable.Image = ((Icon)GraphicResourceManager.Current["profilepressure"]).ToBitmap();
      this.toolStripButtonRatingCurve.Image = ((Icon)GraphicResourceManager.Current["ratingcurve"]).ToBitmap();
      this.toolStripButtonRatingTable.Image = ((Icon)GraphicResourceManager.Current["ratingtable"]).ToBitmap();
      this.toolStripDropDownButtonTabularReports.Image = ((Icon)GraphicResourceManager.Current["flextable"]).ToBitmap();

      // Tools menu items, each with its own key and no matching toolbar button here.
      this.toolsOptionsToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["options"]).ToBitmap();
      this.toolsCompactDatabaseToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["compactdatabase"]).ToBitmap();

      // Window menu arrangement commands. Close All reuses "closeall", the key that File > Close
      // All and the Close All toolbar button also use.
      this.windowCascadeToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["cascade"]).ToBitmap();
      this.windowCloseAllToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["closeall"]).ToBitmap();
      this.windowMinimizeAllToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["minimizeall"]).ToBitmap();
      this.windowTileHorizontallyToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["horizontaltile"]).ToBitmap();
      this.windowTileVerticallyToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["verticaltile"]).ToBitmap();

      // Help menu items, each looked up by its own key. Help Contents and Check for Updates share
      // their keys with the two Help toolbar buttons below.
      this.helpAboutToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["blankicon"]).ToBitmap();
      this.helpTutorialsToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["helptutorials"]).ToBitmap ();
      this.helpBentleyInstituteTrainingToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["bentleyinstitute"]).ToBitmap();
      this.helpBentleyDotComToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["bentley16"]).ToBitmap();
      this.helpCheckForUpdatesToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["helpcheckupdates"]).ToBitmap ();
      this.helpOnlineForumsToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["be"]).ToBitmap();
      this.helpContentsToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["help"]).ToBitmap();
      this.helpWelcomeDialogToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["welcomedialog"]).ToBitmap();
      this.helpOnlineSupportToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["onlineservices"]).ToBitmap();
      this.helpBentleyServicesToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["services"]).ToBitmap ();

      // The Help toolbar buttons mirror Help > Contents and Help > Check for Updates with the same
      // keys.
      this.toolStripButtonHelpContents.Image = ((Icon)GraphicResourceManager.Current["help"]).ToBitmap();
      this.toolStripButtonHelpCheckForUpdates.Image = ((Icon)GraphicResourceManager.Current["helpcheckupdates"]).ToBitmap();

      // The toolbars get their Text from TextManager.Current by key rather than images. Whatever
      // the indexer returns for "file", "worksheets" and "analysis" is assigned unchanged.
      this.toolStripStandard.Text = TextManager.Current["file"];
      this.toolStripWorksheets.Text = TextManager.Current["worksheets"];
      this.toolStripAnalysis.Text = TextManager.Current["analysis"];

      // Each Worksheets split button shows one picture for its group, and the entries in its
      // drop-down follow it. The channels button reuses "worksheettriangular", the same key as its
      // triangular entry.
      this.toolStripSplitButtonChannels.Image = ((Icon)GraphicResourceManager.Current["worksheettriangular"]).ToBitmap();
      this.worksheetsChannelsRectangularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetrectangular"]).ToBitmap();
      this.worksheetsChannelsGutterToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetgutter"]).ToBitmap();
      this.worksheetsChannelsIrregularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetirregular"]).ToBitmap();
      this.worksheetsChannelsParabolicToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetparabolic"]).ToBitmap();
      this.worksheetsChannelsTrapezoidalToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheettrapezoidal"]).ToBitmap();
      this.worksheetsChannelsTriangularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheettriangular"]).ToBitmap();

      // The Inlets split button and all ten of its in-sag and on-grade entries share
      // "worksheetinlet".
      this.toolStripSplitButtonInlets.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.worksheetsInletsCombinationInSagToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.worksheetsInletsCombinationOnGradeToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.worksheetsInletsCurbInSagToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.worksheetsInletsCurbOnGradeToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.worksheetsInletsDitchInsagToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.worksheetsInletsDitchOnGradeToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.worksheetsInletsGrateInSagToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.worksheetsInletsGrateOnGradeToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.worksheetsInletsSlottedInSagToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.worksheetsInletsSlottedOnGradeToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();

      // The Orifices split button and its three entries share "worksheetorifice".
      this.toolStripSplitButtonOrifices.Image = ((Icon)GraphicResourceManager.Current["worksheetorifice"]).ToBitmap();
      this.worksheetsOrificesCircularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetorifice"]).ToBitmap();
      this.worksheetsOrificesGenericToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetorifice"]).ToBitmap();
      this.worksheetsOrificesRectangularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetorifice"]).ToBitmap();

      // The Pipes split button shows the pressure-pipe picture. Its entries use the same shape
      // keys as the Pipes entries in the Analysis tabular reports.
      this.toolStripSplitButtonPipes.Image = ((Icon)GraphicResourceManager.Current["worksheetpressurepipe"]).ToBitmap();
      this.worksheetsPipesBoxToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetbox"]).ToBitmap();
      this.worksheetsPipesCircularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetcircular"]).ToBitmap();
      this.worksheetsPipesEllipticalToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetelliptical"]).ToBitmap();
      this.worksheetsPipesIrregularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetirregular"]).ToBitmap();
      this.worksheetsPipesPressurePipeToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetpressurepipe"]).ToBitmap();

      // The Weirs split button and its five entries all use "worksheetweir".
      this.toolStripSplitButtonWeirs.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.worksheetsWeirsBroadCrestedToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.worksheetsWeirsCipolletiToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.worksheetsWeirsGenericToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.worksheetsWeirsRectangularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.worksheetsWeirsVNotchToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();

      // The ImageList turns the two icons into Image objects for the dock tabs. Icons added to an
      // ImageList are drawn at its ImageSize, and none is set here, so the default of 16 by 16
      // applies whatever size the source icon is. The list is a local and is not stored anywhere.
      System.Windows.Forms.ImageList dockTabImageProvider = new ImageList();
      dockTabImageProvider.Images.Add(((Icon)GraphicResourceManager.Current["engineeringlibraries"]));
      dockTabImageProvider.Images.Add(((Icon)GraphicResourceManager.Current["open"]));
      // Index 0 is the first Add ("engineeringlibraries") and index 1 is the second ("open").
      // Reordering the Add calls without also changing these two lines swaps the tab pictures.
      // Asking for an index beyond the two added entries throws ArgumentOutOfRangeException.
      dockControlMaterialLibrary.TabImage = dockTabImageProvider.Images[0];
      dockControlProjectExplorer.TabImage = dockTabImageProvider.Images[1];

      // This is a second tabular-reports menu tree. Its open-channels header uses "channel", a key
      // that the Analysis > Tabular Reports channels header does not use, while its shape children
      // use the same shape keys as in the Analysis version.
      this.tabularReportsOpenChannelsToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["channel"]).ToBitmap();
      this.tabularReportsOpenChannelsTriangularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheettriangular"]).ToBitmap();
      this.tabularReportsOpenChannelsIrregularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetirregular"]).ToBitmap();
      this.tabularReportsOpenChannelsRectangularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetrectangular"]).ToBitmap();
      this.tabularReportsOpenChannelsTrapezoidalToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheettrapezoidal"]).ToBitmap();
      this.tabularReportsOpenChannelsTriangularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheettriangular"]).ToBitmap();
      this.tabularReportsOpenChannelsParabolicToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetparabolic"]).ToBitmap();
      this.tabularReportsOpenChannelsGutterToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetgutter"]).ToBitmap();

      // As in the Analysis tabular reports, every inlet header and inlet kind here, in sag and on
      // grade, uses "worksheetinlet".
      this.tabularReportsInletsInSagToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.tabularReportsInletsInSagGrateToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.tabularReportsInletsInSagCurbToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.tabularReportsInletsInSagDitchToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.tabularReportsInletsInSagSlotToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.tabularReportsInletsInSagCombinationToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.tabularReportsInletsOnGradeToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.tabularReportsInletOnGradeGrateToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.tabularReportsInletOnGradeCurbToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.tabularReportsInletOnGradeDitchToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.tabularReportsInletOnGradeSlotToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();
      this.tabularReportsInletOnGradeCombinationToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetinlet"]).ToBitmap();

      // The orifice header and its circular, generic and rectangular entries in this tree all use
      // "worksheetorifice".
      this.tabularReportsOrificesToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetorifice"]).ToBitmap();
      this.tabularReportsOrificesCircularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetorifice"]).ToBitmap();
      this.tabularReportsOrificesGenericToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetorifice"]).ToBitmap();
      this.tabularReportsOrificesRectangularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetorifice"]).ToBitmap();

      // The Pipes header takes the pressure-pipe picture. Box, circular, elliptical and irregular
      // pipes use their shape keys, with irregular shared with the irregular channel.
      this.tabularReportsPipesToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetpressurepipe"]).ToBitmap();
      this.tabularReportsPipesPressurePipeToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetpressurepipe"]).ToBitmap();
      this.tabularReportsPipesBoxPipeToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetbox"]).ToBitmap();
      this.tabularReportsPipesCircularPipeToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetcircular"]).ToBitmap();
      this.tabularReportsPipesEllipticalPipeToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetelliptical"]).ToBitmap();
      this.tabularReportsPipesIrregularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetirregular"]).ToBitmap();

      // The weir header and all five weir kinds in this tree use "worksheetweir". This is the last
      // assignment, so a failed lookup anywhere above leaves these entries without their images.
      this.tabularReportsWeirsToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.tabularReportsWeirsBroadCrestedToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.tabularReportsWeirsCipolletiToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.tabularReportsWeirsGenericToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.tabularReportsWeirsRectangularToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
      this.tabularReportsWeirsVNotchToolStripMenuItem.Image = ((Icon)GraphicResourceManager.Current["worksheetweir"]).ToBitmap();
    }

    #endregion
  }
}
