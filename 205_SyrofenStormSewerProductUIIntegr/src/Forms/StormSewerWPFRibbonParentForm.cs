/*
 * Builds a ribbon main window for a sewer and stormwater product by overriding the ribbon hooks of
 * GraphicalDrawingRibbonParentForm. Each hook asks RibbonBuilder for groups and button groups,
 * then fills them with commands looked up by string key in RibbonCommandFactory. A dropdown is
 * registered under a name that later menu-item calls must repeat, so the button comes before its
 * items. Product type and the extended-period-simulation flag decide which compute, graph and
 * inventory commands appear. Import methods run lazy initialization and an import, then zoom the
 * drawing and restore the cursor. Other overrides sync checked menu items with project settings
 * and format the status-bar cursor position.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using TD.SandDock;

using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Drawing.UI.Integration.Forms;
using Syrofen.Drawing.UI.Integration.Support.Commands;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Support.EditorModel.Components;
using System.Drawing;
using Syrofen.Support.Support;

using TextManager = Syrofen.Support.Support.TextManager;
using ButtonSize = Syrofen.Framework.UI.Integration.ButtonSize;
using ButtonStyle = Syrofen.Framework.UI.Integration.ButtonStyle;
using RadRibbonButtonGroup = Syrofen.Framework.UI.Integration.RadRibbonButtonGroup;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Telerik.Windows.Controls;
using System.Windows.Controls;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.UI.Integration.Support.Commands;
using Syrofen.Water.Forms;
using Syrofen.Drawing.Domain;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Climatology;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;

using Syrofen.Framework.Support;
using Syrofen.Drawing.Control.Support;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.StormSewerProduct.UI.Integration.Forms
{
    /// <summary>
    /// Product-specific parent form. The base class calls the protected overrides below to build
    /// ribbon tabs and set up the window, so this class mostly supplies content for those hooks
    /// rather than driving the sequence itself.
    /// </summary>
    public class StormSewerWPFRibbonParentForm : GraphicalDrawingRibbonParentForm
    {
        /// <summary>
        /// Parameterless constructor. It runs none of the product setup done by the two-argument
        /// constructor: no default icon name, no panel-filler ordering, no window-owner handle and
        /// no control-added hook.
        /// </summary>
        public StormSewerWPFRibbonParentForm() {
        }

        /// <summary>
        /// Main constructor. The base constructor receives both models first, so ParentFormModel
        /// and the other model-backed properties used in the following steps are read only after
        /// the base has stored them.
        /// </summary>
        public StormSewerWPFRibbonParentForm(GraphicalParentFormUIModelBase parentFormUIModel, GraphicalDrawingRibbonParentFormModelBase graphicalRibbonParentFormModel)
            : base(parentFormUIModel, graphicalRibbonParentFormModel) {
            // Copies the product's default icon resource name into a static member of
            // ProcessAnimationForm, so the setting applies to every later use of that class, not
            // just this window. The explicit cast throws InvalidCastException if the application
            // description is not a StormSewerProductApplicationDescriptionBase.
            ProcessAnimationForm.DefaultIconResourceName = ((StormSewerProductApplicationDescriptionBase)ParentFormModel.ApplicationDescription).DefaultIconResourceName;

            // Calls the override further down, which moves panelFiller to child index 0 of
            // ApplicationUIContainer.
            InitializePanelFiller();
            // Reading Handle forces Windows Forms to create the window handle if it does not exist
            // yet, so the application model gets a real owner value even before the form is shown.
            // StormSewerParentFormModel is an as-cast, so this line needs ParentFormModel to be a
            // StormSewerProductParentFormModel; with any other model type it throws
            // NullReferenceException.
            StormSewerParentFormModel.StormSewerProductApplicationModel.WindowOwner = Handle.ToInt32();

            // Runs last, after the handle exists and the filler panel has been reordered.
            HookControlAddedEvent();
        }

        /// <summary>
        /// Zooms the drawing to its full extent, or does nothing while DrawingControl is still
        /// null.
        /// </summary>
        public void ZoomExtents() {
            if (DrawingControl != null) {
                DrawingControl.ZoomExtents();
            }
        }

        public void ImportSwmm5() {
            // Passing true completes the form's deferred initialization before the import needs
            // it; ImportDatabase and ImportGeneric make the same call first.
            DoLazyInitialization(true);
            // A null file name and fromLocalFile set to true are passed straight into the SWMM5
            // import action's argument array.
            ImportSWMM5File(null, true);
        }

        public void ImportDatabase() {
            DoLazyInitialization(true);
            // Passes true for fromLocalFile exactly when the parent form model's availability flag
            // is false, and false when that flag is true.
            ImportDatabase(!ParentFormModel.IsProjectWiseAvailable);
        }

        /// <summary>
        /// Runs any action whose Execute returns a bool, then refreshes the form only when the
        /// result is true. Example: an action that returns false leaves the drawing, scenario list
        /// and enabled state untouched, but still restores the cursor.
        /// </summary>
        public void ImportGeneric(Syrofen.Framework.Support.Actions.IAction<bool> actionType) {
            bool actionExecuted = false;

            // Setting both values matters. The form's Cursor property covers the pointer over this
            // window, while Cursor.Current changes the cursor immediately, before the message loop
            // gets to repaint it.
            this.Cursor = Cursors.WaitCursor;
            Cursor.Current = Cursors.WaitCursor;

            // Lazy initialization happens after the wait cursor is shown, so any delay it causes
            // is already covered by the hourglass.
            DoLazyInitialization(true);

            // The action runs before the try block. Only the refresh steps and the cursor reset
            // sit inside try/finally.
            actionExecuted = actionType.Execute();

            try {
                // All three conditions must hold. An import that ran but left no project open, or
                // a form without a drawing control, skips the zoom, the scenario list reload and
                // EnableForm.
                if (IsCurrentProjectOpen && DrawingControl != null && actionExecuted) {
                    DrawingControl.ZoomExtents();
                    LoadScenarioList();
                    EnableForm();
                }
            }
            finally {
                // Restores both cursor settings that were changed at the start, whether or not the
                // refresh steps threw.
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Overrides the base factory for the open-file dialog. The dialog accepts only existing
        /// files in existing folders and hides the read-only checkbox.
        /// </summary>
        public override OpenFileDialog NewOpenFileDialog() {
            OpenFileDialog openFileFialog = new OpenFileDialog();
            // With CheckFileExists and CheckPathExists set, the dialog itself rejects names that
            // do not exist, so callers only ever receive paths that existed when the user
            // confirmed.
            openFileFialog.CheckFileExists = true;
            openFileFialog.CheckPathExists = true;
            openFileFialog.DefaultExt = ParentFormModel.ApplicationDescription.LeadFileExtension;
            // A Windows Forms filter is a "|"-separated list of description/pattern pairs. Joining
            // the three parts with "|" only works if each part already holds whole pairs. Example:
            // the middle part becomes "<localized SWMM5 text> (*.inp)|*.inp", one pair placed
            // between the product's multi-extension filter and its new-from-seed filter.
            openFileFialog.Filter = ParentFormModel.ApplicationDescription.MultiExtensionOpenFileFilter + "|" + Syrofen.Support.Support.TextManager.Current["SWMM5ProjectFile"] + " (*.inp)|*.inp|" + FormModel.ApplicationDescription.MultiExtensionNewFromSeedFilter;
            // Hides the read-only checkbox, so the dialog's read-only option is never offered.
            openFileFialog.ShowReadOnly = false;
            return openFileFialog;
        }

        /// <summary>
        /// Fills the first button group of the Home tab's analysis group with a large Compute
        /// dropdown. Analysis_AddComputeGroup builds the same item list under a different dropdown
        /// name, so changes here usually need repeating there.
        /// </summary>
        protected override void Home_AddAnalysisGroup_ComputeButton(RadRibbonButtonGroup group1)
        {
            // The product value is cast to HmiProductBeta and compared against Sanitary. Only that
            // one value removes the hydrology-related items below; every other product gets them.
            bool isSanitarySewer= (HmiProductBeta)ParentFormModel.ApplicationDescription.HmiProduct == HmiProductBeta.Sanitary;

            // Registers the dropdown under the name "AnalysisComputeSplit". The following
            // menu-item calls attach to the button by that exact string.
            this.RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("AnalysisCompute"), ButtonSize.Large, ButtonStyle.DropDown, "AnalysisComputeSplit");

            // The first item repeats the Compute command itself, so the same command is reachable
            // from both the button and its list.
            RibbonBuilder.AddMenuItemToDropDownButton("AnalysisComputeSplit", RibbonCommandFactory.GetUICommand("AnalysisCompute"), false);

            // Example: a Sanitary product ends up with two items, Compute and Batch Compute. Any
            // other product gets five: Compute, Compute Hydrology, Batch Compute, Critical Storm
            // and the checked Always Compute Hydrology item.
            if (!isSanitarySewer)
            {
                RibbonBuilder.AddMenuItemToDropDownButton("AnalysisComputeSplit", RibbonCommandFactory.GetUICommand("AnalysisComputeHydrology"), false);
            }

            RibbonBuilder.AddMenuItemToDropDownButton("AnalysisComputeSplit", RibbonCommandFactory.GetUICommand("AnalysisBatchCompute"), true);
            if (!isSanitarySewer)
            {
                RibbonBuilder.AddMenuItemToDropDownButton("AnalysisComputeSplit", RibbonCommandFactory.GetUICommand("Analysis_CriticalStorm"), true);
            }

            // The checked state of this item is set from the project's ComputeHydrology option in
            // ProjectEventChannel_ProjectOpened. Without that step the check mark would not
            // reflect the opened project.
            if (!isSanitarySewer)
            {
                RibbonBuilder.AddCheckedMenuItemToDropDownButton("AnalysisComputeSplit", RibbonCommandFactory.GetUICommand("AnalysisAlwaysComputeHydrology"), false);
            }
        }

        /// <summary>
        /// Second Home analysis button group. It holds the same validate, results and summary
        /// commands that Analysis_AddComputeGroup places on the Analysis tab.
        /// </summary>
        protected override void Home_AddAnalysisGroup_ButtonGroup2(RadRibbonButtonGroup group2)
        {
            this.RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("AnalysisValidate"), ButtonSize.Medium, ButtonStyle.Regular, "AnalysisValidateSplit");

            // The EPS results browser is added only when the UI model reports
            // extended-period-simulation support; without it, the group starts with Validate and
            // goes straight to the calculation summary.
            if (this.GraphicalParentFormUIModel.SupportExtendedPeriodSimulation)
            {
                this.RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("AnalysisEPSResultsBrowser"), TextManager.Current["AnalysisEPSResultsBrowserShort"], ButtonSize.Medium, ButtonStyle.Regular);
            }

            // These overloads take an explicit label from TextManager, so the ribbon shows the
            // shorter text stored under the "...Short" key instead of the command's own text.
            this.RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("AnalysisCalculationSummary"), TextManager.Current["AnalysisCalculationSummaryShort"], ButtonSize.Medium, ButtonStyle.Regular);
            this.RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("AnalysisUserNotifications"), TextManager.Current["AnalysisUserNotificationsShort"], ButtonSize.Medium, ButtonStyle.Regular);
            this.RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("ToolsDesignStandards"), TextManager.Current["ToolsDesignStandards"], ButtonSize.Medium, ButtonStyle.Regular);
        }

        /// <summary>
        /// Builds the Home tab's common components group: storm data and loading dropdowns, then
        /// two medium buttons. The Components tab shows overlapping commands through
        /// Components_AddComponentButtons.
        /// </summary>
        protected override void Home_CommonComponentsGroupImpl(Telerik.Windows.Controls.RadRibbonGroup componentsGroup) {
            RibbonBuilder.AddButtonGroupToRibbonGroup(componentsGroup, "Home_CommonComponents_Group1");

            // The button group is addressed here by its name "Home_CommonComponents_Group1", the
            // same string passed when it was created just above.
            RibbonBuilder.AddButtonToButtonGroup("Home_CommonComponents_Group1",
                RibbonCommandFactory.GetUICommand("Analysis_StormData"),
                ButtonSize.Large,
                ButtonStyle.DropDown,
                "Analysis_StormData");

            // The storm-data dropdown here is named "Analysis_StormData". The Components tab
            // registers the same command under "Components_StormData", and menu items attach to
            // whichever name they are given.
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_StormData",
                RibbonCommandFactory.GetUICommand("AnalysisCumulativeRainfallCurves"), false);

            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_StormData",
                RibbonCommandFactory.GetUICommand("AnalysisHydrologySystemRainfall"), false);


            // The loading dropdown is named "Home_CommonComponents_Loading" here. On the
            // Components tab, "Analysis_Loading" is a different dropdown carrying the same three
            // items.
            RibbonBuilder.AddButtonToButtonGroup("Home_CommonComponents_Group1",
                RibbonCommandFactory.GetUICommand("Analysis_Loading"),
                ButtonSize.Large,
                ButtonStyle.DropDown,
                "Home_CommonComponents_Loading");

            RibbonBuilder.AddMenuItemToDropDownButton("Home_CommonComponents_Loading",
                RibbonCommandFactory.GetUICommand("analysisunitsanitaryload"), true);

            RibbonBuilder.AddMenuItemToDropDownButton("Home_CommonComponents_Loading",
                RibbonCommandFactory.GetUICommand("ToolsSanitaryInflowControlCenter"), false);

            RibbonBuilder.AddMenuItemToDropDownButton("Home_CommonComponents_Loading",
                RibbonCommandFactory.GetUICommand("ToolsSanitaryLoadControlCenter"), false);

            // The RTK tables command is a plain medium button here. On the Components tab the same
            // command is an item under the runoff dropdown.
            RibbonBuilder.AddButtonToButtonGroup("Home_CommonComponents_Group1",
                RibbonCommandFactory.GetUICommand("AnalysisRTKTables"),
                ButtonSize.Medium,
                ButtonStyle.Regular);
        
            RibbonBuilder.AddButtonToButtonGroup("Home_CommonComponents_Group1",
                RibbonCommandFactory.GetUICommand("ComponentsPumpDefinitions"),
                ButtonSize.Medium,
                ButtonStyle.Regular);
        }

        /// <summary>
        /// Adds a single large toggle button for the palette layout command to the Home layout
        /// group.
        /// </summary>
        protected override void Home_AddLayoutGroupButton(Telerik.Windows.Controls.RadRibbonGroup layoutGroup)
        {
            var layoutHomeButtonGroup = RibbonBuilder.AddButtonGroupToRibbonGroup(layoutGroup, "Home_Layout_Group1");
            RibbonBuilder.AddButtonToButtonGroup(layoutHomeButtonGroup, RibbonCommandFactory.GetUICommand("PaletteLayout"), ButtonSize.Large, ButtonStyle.Toggle);
        }

        /// <summary>
        /// Adds 21 element-table entries to the dropdown named menuButtonName. It is called for the
        /// Home views, Analysis views and Report tab flex-table dropdowns, so any change here shows
        /// up in all three.
        /// </summary>
        protected override void AddFlexTableDropDownMenuItems(string menuButtonName)
        {
            // The list runs in a fixed order: gravity links, then gravity nodes, then catchment
            // and pond elements, then pressure elements, and finally SCADA elements.
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteConduit"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteLateralLink"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteChannel"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteGutter"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPalettePressurePipe"), true);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteCatchBasin"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteManhole"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPalettePropertyConnection"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteTapNode"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteJunctionChamber"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteCrossSectionNode"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteOutfall"), true);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteCatchment"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteLID"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPalettePond"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPalettePondOutletStructure"), true);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteHeadwall"), true);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPalettePump"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteWetWell"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPalettePressureJunction"), true);
            RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteScadaElement"), false);
        }

        /// <summary>
        /// Creates the Home tab's common views group with a single button group holding graphs,
        /// profiles, flex tables, selection sets, properties and drawing refresh.
        /// </summary>
        protected override void Home_AddCommonViewsGroup(Telerik.Windows.Controls.RadRibbonTab homeTab) {
            RadRibbonGroup commonViewsGroup1 = RibbonBuilder.AddRibbonGroupToTab(homeTab, "CommonViewGroup", TextManager.Current["CommonViewGroup"], "icons");

            RadRibbonButtonGroup viewGroup = RibbonBuilder.AddButtonGroupToRibbonGroup(commonViewsGroup1, "Home_View_Group1");
            // Graphs appear only with extended-period-simulation support, matching the same
            // condition used for the EPS results browser.
            if (this.GraphicalParentFormUIModel.SupportExtendedPeriodSimulation) {
                RibbonBuilder.AddButtonToButtonGroup(viewGroup, RibbonCommandFactory.GetUICommand("ViewGraphs"), ButtonSize.Large, ButtonStyle.Regular);
            }
            RibbonBuilder.AddButtonToButtonGroup(viewGroup, RibbonCommandFactory.GetUICommand("ViewProfiles"), ButtonSize.Large, ButtonStyle.Regular);
            RibbonBuilder.AddButtonToButtonGroup(viewGroup, RibbonCommandFactory.GetUICommand("ViewFlexTables"), ButtonSize.Large, ButtonStyle.DropDown, "ViewFlexTablesSplit");

            // The dropdown's first item repeats ViewFlexTables itself. The shared helper then
            // appends the 21 element entries under the same name "ViewFlexTablesSplit".
            RibbonBuilder.AddMenuItemToDropDownButton("ViewFlexTablesSplit", RibbonCommandFactory.GetUICommand("ViewFlexTables"), true);
            AddFlexTableDropDownMenuItems("ViewFlexTablesSplit");

            RibbonBuilder.AddButtonToButtonGroup(viewGroup, RibbonCommandFactory.GetUICommand("ViewSelectionSets"), ButtonSize.Medium, ButtonStyle.Regular);
            RibbonBuilder.AddButtonToButtonGroup(viewGroup, RibbonCommandFactory.GetUICommand("ViewProperties"), ButtonSize.Medium, ButtonStyle.Regular);
            // Refresh Drawing is a dropdown holding the refresh command itself plus a checked Auto
            // Refresh item.
            RibbonBuilder.AddButtonToButtonGroup(viewGroup, RibbonCommandFactory.GetUICommand("ViewRefreshDrawing"), Syrofen.Support.Support.TextManager.Current["ViewRefreshDrawingShort"], ButtonSize.Medium, ButtonStyle.DropDown, "ViewRefreshDrawingSplit");

            RibbonBuilder.AddMenuItemToDropDownButton("ViewRefreshDrawingSplit", RibbonCommandFactory.GetUICommand("ViewRefreshDrawing"), true);
            RibbonBuilder.AddCheckedMenuItemToDropDownButton("ViewRefreshDrawingSplit", RibbonCommandFactory.GetUICommand("ViewAutoRefresh"), false);
        }

        /// <summary>
        /// Fills the select-by-element dropdown named by buttonName with gravity, catchment and
        /// pressure element commands. It ends with a nested submenu for the less common pressure
        /// elements.
        /// </summary>
        protected override void AddProductSelectByElementButtons(string buttonName) {
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteConduit"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteLateralLink"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteChannel"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteGutter"), true);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteManhole"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteCatchBasin"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteOutfall"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteJunctionChamber"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteHeadwall"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteCrossSectionNode"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteTapNode"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPalettePropertyConnection"), true);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteCatchment"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteLID"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPalettePond"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPalettePondOutletStructure"), true);

            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPalettePressureJunction"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteWetWell"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPalettePump"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteScadaElement"), true);

            // This four-argument overload creates a menu item under the command key
            // "Layout_OtherPressure" and registers it as "Select_SBEOtherPressure". The next four
            // calls attach children to that name, so this call must stay before them.
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("Layout_OtherPressure"), false, "Select_SBEOtherPressure");
            // AddMenuItemToMenuItem nests items under an existing menu item, not under a dropdown
            // button.
            RibbonBuilder.AddMenuItemToMenuItem("Select_SBEOtherPressure", RibbonCommandFactory.GetUICommand("SBEPalettePressurePipe"), true);
            RibbonBuilder.AddMenuItemToMenuItem("Select_SBEOtherPressure", RibbonCommandFactory.GetUICommand("SBEPaletteAirValve"), false);
            RibbonBuilder.AddMenuItemToMenuItem("Select_SBEOtherPressure", RibbonCommandFactory.GetUICommand("SBEPalettePumpStation"), false);
            RibbonBuilder.AddMenuItemToMenuItem("Select_SBEOtherPressure", RibbonCommandFactory.GetUICommand("SBEPaletteVariableSpeedPumpBattery"), false);
        }

        /// <summary>
        /// Select-by-attribute counterpart of AddProductSelectByElementButtons. It uses the same
        /// element order, SBA-prefixed command keys and a separately named nested submenu.
        /// </summary>
        protected override void AddProductSelectByAttributeButtons(string buttonName) {
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteConduit"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteLateralLink"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteChannel"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteGutter"), true);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteManhole"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteCatchBasin"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteOutfall"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteJunctionChamber"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteHeadwall"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteCrossSectionNode"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteTapNode"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPalettePropertyConnection"), true);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteCatchment"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteLID"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPalettePond"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPalettePondOutletStructure"), true);

            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPalettePressureJunction"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteWetWell"), false);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPalettePump"), true);
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteScadaElement"), true);

            // The submenu name "Select_SBAOtherPressure" differs from the element version's name.
            // Both dropdowns can therefore carry their own "other pressure" submenu at the same
            // time.
            RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("Layout_OtherPressure"), false, "Select_SBAOtherPressure");
            RibbonBuilder.AddMenuItemToMenuItem("Select_SBAOtherPressure", RibbonCommandFactory.GetUICommand("SBAPalettePressurePipe"), true);
            RibbonBuilder.AddMenuItemToMenuItem("Select_SBAOtherPressure", RibbonCommandFactory.GetUICommand("SBAPaletteAirValve"), false);
            RibbonBuilder.AddMenuItemToMenuItem("Select_SBAOtherPressure", RibbonCommandFactory.GetUICommand("SBAPalettePumpStation"), false);
            RibbonBuilder.AddMenuItemToMenuItem("Select_SBAOtherPressure", RibbonCommandFactory.GetUICommand("SBAPaletteVariableSpeedPumpBattery"), false);
        }

        /// <summary>
        /// Adds a Home report group holding a single large generated-report button. It is not an
        /// override, so it runs only where some caller invokes it explicitly.
        /// </summary>
        protected void AddHomeReportGroup(Telerik.Windows.Controls.RadRibbonTab homeTab) {
            RadRibbonGroup reportGroup = this.RibbonBuilder.AddRibbonGroupToTab(
                    homeTab,
                    "Home_ReportsGroup",
                    TextManager.Current["ReportsGroup"],
                    "customreport");

            // The button group name "Home_Reports_Group2" is separate from the Report tab's group
            // names built in AddReportTabImpl.
            RadRibbonButtonGroup reportGroup2 = this.RibbonBuilder.AddButtonGroupToRibbonGroup(reportGroup, "Home_Reports_Group2");
            RibbonBuilder.AddButtonToButtonGroup(reportGroup2, RibbonCommandFactory.GetUICommand("ReportXMLGenerated"), ButtonSize.Large, ButtonStyle.Regular);
        }

        /// <summary>
        /// Fills the Analysis tab's tools group: energy costs, compute center, default design
        /// constraints and a tools dropdown.
        /// </summary>
        protected override void Analysis_AddAnalysisToolsGroupImpl(Telerik.Windows.Controls.RadRibbonGroup analysisGroup) {
            var analysis2ButtonGroup = RibbonBuilder.AddButtonGroupToRibbonGroup(analysisGroup, "Analysis_AnalysisGroup1");
            RibbonBuilder.AddButtonToButtonGroup(analysis2ButtonGroup, RibbonCommandFactory.GetUICommand("AnalysisEnergyCosts"), ButtonSize.Large, ButtonStyle.Regular);
            RibbonBuilder.AddButtonToButtonGroup(analysis2ButtonGroup, RibbonCommandFactory.GetUICommand("AnalysisComputeCenter"), ButtonSize.Medium, ButtonStyle.Regular);
            RibbonBuilder.AddButtonToButtonGroup(analysis2ButtonGroup, RibbonCommandFactory.GetUICommand("DefaultDesignConstraints"), Syrofen.Support.Support.TextManager.Current["DefaultDesignConstraintsShort"], ButtonSize.Medium, ButtonStyle.Regular);
            // The dropdown is registered as "AnalysisTools", which is the same string as its
            // command key. The three items below attach by that name.
            RibbonBuilder.AddButtonToButtonGroup(analysis2ButtonGroup, RibbonCommandFactory.GetUICommand("AnalysisTools"), ButtonSize.Medium, ButtonStyle.DropDown, "AnalysisTools");

            RibbonBuilder.AddMenuItemToDropDownButton("AnalysisTools", RibbonCommandFactory.GetUICommand("AnalysisStatistics"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("AnalysisTools", RibbonCommandFactory.GetUICommand("AnalysisTotalizingFlowMeters"), true);
            RibbonBuilder.AddMenuItemToDropDownButton("AnalysisTools", RibbonCommandFactory.GetUICommand("ToolsHydraulicReviewer"), false);
        }

        /// <summary>
        /// Analysis-tab version of the Home compute group. It uses the same Sanitary rule and the
        /// same command order, under the dropdown name "Analysis_Compute".
        /// </summary>
        protected override void Analysis_AddComputeGroup(Telerik.Windows.Controls.RadRibbonGroup computeGroup) {
            bool isSanitarySewer = (HmiProductBeta)ParentFormModel.ApplicationDescription.HmiProduct == HmiProductBeta.Sanitary;

            // This overload takes an extra true argument that the Home version does not pass. The
            // remaining buttons of the group are then added to the returned computeGroup2.
            RadRibbonButtonGroup computeGroup2 = RibbonBuilder.AddButtonGroupToRibbonGroup(computeGroup, "Analysis_ComputeGroup1", true);
            RibbonBuilder.AddButtonToButtonGroup(computeGroup2, RibbonCommandFactory.GetUICommand("AnalysisCompute"), ButtonSize.Large, ButtonStyle.DropDown, "Analysis_Compute");

            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Compute", RibbonCommandFactory.GetUICommand("AnalysisCompute"), false);
            // Applies the same Sanitary rule as Home_AddAnalysisGroup_ComputeButton. Example: a
            // Sanitary product gets only Compute and Batch Compute in this list.
            if (!isSanitarySewer)
            {
                RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Compute", RibbonCommandFactory.GetUICommand("AnalysisComputeHydrology"), false);
            }
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Compute", RibbonCommandFactory.GetUICommand("AnalysisBatchCompute"), true);
            if (!isSanitarySewer)
            {
                RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Compute", RibbonCommandFactory.GetUICommand("Analysis_CriticalStorm"), true);
            }
            if (!isSanitarySewer)
            {
                RibbonBuilder.AddCheckedMenuItemToDropDownButton("Analysis_Compute", RibbonCommandFactory.GetUICommand("AnalysisAlwaysComputeHydrology"), false);
            }

            // From here the group repeats Home_AddAnalysisGroup_ButtonGroup2. The validate
            // dropdown name "Analysis_ValidateSplit" is used so it does not clash with
            // "AnalysisValidateSplit".
            RibbonBuilder.AddButtonToButtonGroup(computeGroup2, RibbonCommandFactory.GetUICommand("AnalysisValidate"), ButtonSize.Medium, ButtonStyle.Regular, "Analysis_ValidateSplit");
            if (this.GraphicalParentFormUIModel.SupportExtendedPeriodSimulation) {
                RibbonBuilder.AddButtonToButtonGroup(computeGroup2, RibbonCommandFactory.GetUICommand("AnalysisEPSResultsBrowser"), TextManager.Current["AnalysisEPSResultsBrowserShort"], ButtonSize.Medium, ButtonStyle.Regular);
            }
            RibbonBuilder.AddButtonToButtonGroup(computeGroup2, RibbonCommandFactory.GetUICommand("AnalysisCalculationSummary"), TextManager.Current["AnalysisCalculationSummaryShort"], ButtonSize.Medium, ButtonStyle.Regular);
            RibbonBuilder.AddButtonToButtonGroup(computeGroup2, RibbonCommandFactory.GetUICommand("AnalysisUserNotifications"), TextManager.Current["AnalysisUserNotificationsShort"], ButtonSize.Medium, ButtonStyle.Regular);
            RibbonBuilder.AddButtonToButtonGroup(computeGroup2, RibbonCommandFactory.GetUICommand("ToolsDesignStandards"), TextManager.Current["ToolsDesignStandards"], ButtonSize.Medium, ButtonStyle.Regular);
        }

        /// <summary>
        /// Builds the Analysis tab's results group out of four button groups. The last three are
        /// created with an extra true argument, like the compute group above.
        /// </summary>
        protected override void Analysis_AddAnalysisViewsGroup(Telerik.Windows.Controls.RadRibbonGroup resultsGroup) {
            RadRibbonButtonGroup resultsGroup1 = RibbonBuilder.AddButtonGroupToRibbonGroup(resultsGroup, "ResultsGroup1");

            if (this.GraphicalParentFormUIModel.SupportExtendedPeriodSimulation) {
                RibbonBuilder.AddButtonToButtonGroup(resultsGroup1, RibbonCommandFactory.GetUICommand("ViewGraphs"), ButtonSize.Large, ButtonStyle.Regular);
            }
            RibbonBuilder.AddButtonToButtonGroup(resultsGroup1, RibbonCommandFactory.GetUICommand("ViewProfiles"), ButtonSize.Large, ButtonStyle.Regular);
            RibbonBuilder.AddButtonToButtonGroup(resultsGroup1, RibbonCommandFactory.GetUICommand("ViewFlexTables"), ButtonSize.Large, ButtonStyle.DropDown, "Analysis_ViewFlexTables");
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_ViewFlexTables", RibbonCommandFactory.GetUICommand("ViewFlexTables"), true);
            AddFlexTableDropDownMenuItems("Analysis_ViewFlexTables");

            // Properties gets its own button group holding a single large button.
            RadRibbonButtonGroup resultsGroup2 = RibbonBuilder.AddButtonGroupToRibbonGroup(resultsGroup, "ResultsGroup2", true);
            RibbonBuilder.AddButtonToButtonGroup(resultsGroup2, RibbonCommandFactory.GetUICommand("ViewProperties"), ButtonSize.Large, ButtonStyle.Regular);

            RadRibbonButtonGroup resultsGroup3 = RibbonBuilder.AddButtonGroupToRibbonGroup(resultsGroup, "ResultsGroup3", true);
            RibbonBuilder.AddButtonToButtonGroup(resultsGroup3, RibbonCommandFactory.GetUICommand("ViewSelectionSets"), ButtonSize.Medium, ButtonStyle.Regular);
            RibbonBuilder.AddButtonToButtonGroup(resultsGroup3, RibbonCommandFactory.GetUICommand("ViewQueries"), ButtonSize.Medium, ButtonStyle.Regular);
            RibbonBuilder.AddButtonToButtonGroup(resultsGroup3, RibbonCommandFactory.GetUICommand("ViewNetworkNavigator"), TextManager.Current["ViewNetworkNavigatorShort"], ButtonSize.Medium, ButtonStyle.Regular);

            RadRibbonButtonGroup resultsGroup4 = RibbonBuilder.AddButtonGroupToRibbonGroup(resultsGroup, "ResultsGroup4", true);
            RibbonBuilder.AddButtonToButtonGroup(resultsGroup4, RibbonCommandFactory.GetUICommand("ViewContours"), ButtonSize.Medium, ButtonStyle.Regular);
            RibbonBuilder.AddButtonToButtonGroup(resultsGroup4, RibbonCommandFactory.GetUICommand("ViewRefreshDrawing"), Syrofen.Support.Support.TextManager.Current["ViewRefreshDrawingShort"], ButtonSize.Medium, ButtonStyle.DropDown, "Analysis_ViewRefreshDrawing");

            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_ViewRefreshDrawing", RibbonCommandFactory.GetUICommand("ViewRefreshDrawing"), true);
            RibbonBuilder.AddCheckedMenuItemToDropDownButton("Analysis_ViewRefreshDrawing", RibbonCommandFactory.GetUICommand("ViewAutoRefresh"), false);
        }

        /// <summary>
        /// Builds the SCADA dropdown on the Analysis tab: connect, signals and the SCADA element
        /// table.
        /// </summary>
        protected override void Analysis_AddSCADAGroup_ProductButtonsImpl(Telerik.Windows.Controls.RadRibbonGroup scadaGroup) {
            RadRibbonButtonGroup scadaGroup1 = RibbonBuilder.AddButtonGroupToRibbonGroup(scadaGroup, "Analysis_SCADAGroup1");
            RibbonBuilder.AddButtonToButtonGroup(scadaGroup1, RibbonCommandFactory.GetUICommand("SCADAConnectSewer"), ButtonSize.Large, ButtonStyle.DropDown, "SCADAConnectSewer");

            RibbonBuilder.AddMenuItemToDropDownButton("SCADAConnectSewer", RibbonCommandFactory.GetUICommand("SCADAConnectSewer"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("SCADAConnectSewer", RibbonCommandFactory.GetUICommand("ComponentsSCADASignal"), false);
            // The returned menu item is kept so its Header can be changed after it has been
            // created.
            var scadaSewer = RibbonBuilder.AddMenuItemToDropDownButton("SCADAConnectSewer", RibbonCommandFactory.GetUICommand("MenuItemPaletteScadaElement"), false);
            // Replaces the visible header of this one menu item with the "ScadaElementTable" text.
            // The other places in this class that add the same palette command do not change its
            // header.
            scadaSewer.Header = TextManager.Current["ScadaElementTable"];
        }

        /// <summary>
        /// Builds the Components tab from four ribbon groups in order: common, operational, catalog
        /// and other. Time-series buttons are then appended to the last group.
        /// </summary>
        protected override void Components_AddComponentButtons(Telerik.Windows.Controls.RadRibbonTab componentsTab) {
            Telerik.Windows.Controls.RadRibbonGroup stormCatchGroup = RibbonBuilder.AddRibbonGroupToTab(componentsTab, "Components_CommonGroup", TextManager.Current["Components_CommonGroup"], "stormdata");
            RadRibbonButtonGroup stormCatchGroup1 = RibbonBuilder.AddButtonGroupToRibbonGroup(stormCatchGroup, "Analysis_ComponentGroup1");

            RibbonBuilder.AddButtonToButtonGroup(stormCatchGroup1, RibbonCommandFactory.GetUICommand("Analysis_StormData"), ButtonSize.Large, ButtonStyle.DropDown, "Components_StormData");
            RibbonBuilder.AddMenuItemToDropDownButton("Components_StormData", RibbonCommandFactory.GetUICommand("AnalysisCumulativeRainfallCurves"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Components_StormData", RibbonCommandFactory.GetUICommand("AnalysisHydrologySystemRainfall"), false);

            // On this tab, "Analysis_Loading" names the loading dropdown, while
            // Home_CommonComponentsGroupImpl uses "Home_CommonComponents_Loading" for the same
            // three items.
            RibbonBuilder.AddButtonToButtonGroup(stormCatchGroup1, RibbonCommandFactory.GetUICommand("Analysis_Loading"), ButtonSize.Large, ButtonStyle.DropDown, "Analysis_Loading");
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Loading", RibbonCommandFactory.GetUICommand("analysisunitsanitaryload"), true);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Loading", RibbonCommandFactory.GetUICommand("ToolsSanitaryInflowControlCenter"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Loading", RibbonCommandFactory.GetUICommand("ToolsSanitaryLoadControlCenter"), false);

            RibbonBuilder.AddButtonToButtonGroup(stormCatchGroup1, RibbonCommandFactory.GetUICommand("Analysis_ExtremeFlows"), ButtonSize.Medium, ButtonStyle.DropDown, "Analysis_ExtremeFlows");
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_ExtremeFlows", RibbonCommandFactory.GetUICommand("ComponentsExtremeFlowFactor"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_ExtremeFlows", RibbonCommandFactory.GetUICommand("ExtremeFlowSetups"), false);

            RibbonBuilder.AddButtonToButtonGroup(stormCatchGroup1, RibbonCommandFactory.GetUICommand("Analysis_Runoff"), ButtonSize.Medium, ButtonStyle.DropDown, "Analysis_Runoff");
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Runoff", RibbonCommandFactory.GetUICommand("LIDControls"), true);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Runoff", RibbonCommandFactory.GetUICommand("AnalysisRTKTables"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Runoff", RibbonCommandFactory.GetUICommand("AnalysisSWMMRTKUnitHydrograph"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Runoff", RibbonCommandFactory.GetUICommand("AnalysisUnitHydrograph"), false);

            // The operational group holds pump definitions, the patterns dropdown and logical
            // controls.
            Telerik.Windows.Controls.RadRibbonGroup stormOperationalGroup = RibbonBuilder.AddRibbonGroupToTab(componentsTab, "Components_OperationalGroup", TextManager.Current["Components_OperationalGroup"], "logicalcontrol");
            RadRibbonButtonGroup stormOperationalGroup1 = RibbonBuilder.AddButtonGroupToRibbonGroup(stormOperationalGroup, "Components_Operational_Group1");
            RibbonBuilder.AddButtonToButtonGroup(stormOperationalGroup1, RibbonCommandFactory.GetUICommand("ComponentsPumpDefinitions"), ButtonSize.Medium, ButtonStyle.Regular);

            RibbonBuilder.AddButtonToButtonGroup(stormOperationalGroup1, RibbonCommandFactory.GetUICommand("AnalysisPatterns"), ButtonSize.Medium, ButtonStyle.DropDown, "AnalysisPatternsSplit");
            RibbonBuilder.AddMenuItemToDropDownButton("AnalysisPatternsSplit", RibbonCommandFactory.GetUICommand("AnalysisPatterns"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("AnalysisPatternsSplit", RibbonCommandFactory.GetUICommand("ComponentsPatternSetups"), false);

            RibbonBuilder.AddButtonToButtonGroup(stormOperationalGroup1, RibbonCommandFactory.GetUICommand("ComponentsLogicalControls"), ButtonSize.Medium, ButtonStyle.Regular);

            // The catalog group combines a large catalogs dropdown with a large prototypes button.
            Telerik.Windows.Controls.RadRibbonGroup stormCatalogGroup = RibbonBuilder.AddRibbonGroupToTab(componentsTab, "Components_CatalogGroup", TextManager.Current["Components_CatalogGroup"], "pipecatalog");
            RadRibbonButtonGroup stormCatalogGroup1 = RibbonBuilder.AddButtonGroupToRibbonGroup(stormCatalogGroup, "Components_Catalog_Group1");

            RibbonBuilder.AddButtonToButtonGroup(stormCatalogGroup1, RibbonCommandFactory.GetUICommand("Analysis_Catalogs"), ButtonSize.Large, ButtonStyle.DropDown, "Analysis_Catalogs");
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Catalogs", RibbonCommandFactory.GetUICommand("AnalysisPipeCatalog"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Catalogs", RibbonCommandFactory.GetUICommand("ComponentsInlets"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Catalogs", RibbonCommandFactory.GetUICommand("ComponentsGutterCatalog"), true);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Catalogs", RibbonCommandFactory.GetUICommand("Catalog_CulvertCatalog"), true);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Catalogs", RibbonCommandFactory.GetUICommand("ComponentsEngineeringLibrary"), false);

            RibbonBuilder.AddButtonToButtonGroup(stormCatalogGroup1, RibbonCommandFactory.GetUICommand("ViewPrototypes"), ButtonSize.Large, ButtonStyle.Regular);

            // The other group holds three medium dropdowns: stormwater controls, losses and SWMM
            // extensions.
            Telerik.Windows.Controls.RadRibbonGroup stormOtherGroup = RibbonBuilder.AddRibbonGroupToTab(componentsTab, "Components_OtherGroup", TextManager.Current["Components_OtherGroup"], "stormwatercontrols");
            RadRibbonButtonGroup stormOtherGroup1 = RibbonBuilder.AddButtonGroupToRibbonGroup(stormOtherGroup, "Analysis_ComponentGroup3");

            RibbonBuilder.AddButtonToButtonGroup(stormOtherGroup1, RibbonCommandFactory.GetUICommand("Analysis_StormwaterControls"), ButtonSize.Medium, ButtonStyle.DropDown, "Analysis_StormwaterControls");
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_StormwaterControls", RibbonCommandFactory.GetUICommand("CompositeOutletStructureEditorFormModel"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_StormwaterControls", RibbonCommandFactory.GetUICommand("ComponentsConduitControlStructures"), true);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_StormwaterControls", RibbonCommandFactory.GetUICommand("ComponentsStorageChambers"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_StormwaterControls", RibbonCommandFactory.GetUICommand("ComponentsWeirDepthCoefficient"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_StormwaterControls", RibbonCommandFactory.GetUICommand("ComponentsWeirSubmergence"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_StormwaterControls", RibbonCommandFactory.GetUICommand("ComponentsVortexValves"), false);

            RibbonBuilder.AddButtonToButtonGroup(stormOtherGroup1, RibbonCommandFactory.GetUICommand("Analysis_Losses"), ButtonSize.Medium, ButtonStyle.DropDown, "Analysis_Losses");
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Losses", RibbonCommandFactory.GetUICommand("ComponentsMinorLoss"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_Losses", RibbonCommandFactory.GetUICommand("FlowHeadlossCurves"), false);

            // The SWMM extensions dropdown collects the data sets that come from the SWMM5 model
            // format: control sets, climatology, snow pack, aquifers, pollutants, pollutographs
            // and land use.
            RibbonBuilder.AddButtonToButtonGroup(stormOtherGroup1, RibbonCommandFactory.GetUICommand("Analysis_SWMMExtensions"), ButtonSize.Medium, ButtonStyle.DropDown, "Analysis_SWMMExtensions");
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_SWMMExtensions", RibbonCommandFactory.GetUICommand("AnalysisControlSets"), true);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_SWMMExtensions", RibbonCommandFactory.GetUICommand("Climatology"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_SWMMExtensions", RibbonCommandFactory.GetUICommand("buttonTextSnowPack"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_SWMMExtensions", RibbonCommandFactory.GetUICommand("AnalysisAquifers"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_SWMMExtensions", RibbonCommandFactory.GetUICommand("AnalysisPollutants"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_SWMMExtensions", RibbonCommandFactory.GetUICommand("AnalysisPollutographs"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Analysis_SWMMExtensions", RibbonCommandFactory.GetUICommand("AnalysisLandUse"), false);

            // Adds the time-series buttons to stormOtherGroup, not to a new group, so they appear
            // alongside the other components.
            Components_AddTimeSeriesGroup_ProductButtonsImpl(stormOtherGroup);
        }

        /// <summary>
        /// Layout-tab link palette. The first tool is a large toggle and the rest are medium
        /// toggles, and all of them are Toggle style because they choose the active drawing tool.
        /// </summary>
        protected override void Layout_AddLinkGroup(Telerik.Windows.Controls.RadRibbonTab layoutTab) {
            Telerik.Windows.Controls.RadRibbonGroup stormLinkGroup = this.RibbonBuilder.AddRibbonGroupToTab(layoutTab, "Layout_Links", TextManager.Current["Layout_Links"], "conduit");
            RadRibbonButtonGroup stormLinkGroup1 = this.RibbonBuilder.AddButtonGroupToRibbonGroup(stormLinkGroup, "LayoutGroup1");
            this.RibbonBuilder.AddButtonToButtonGroup(stormLinkGroup1, RibbonCommandFactory.GetUICommand("PaletteConduit"), ButtonSize.Large, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(stormLinkGroup1, RibbonCommandFactory.GetUICommand("PaletteLateralLink"), ButtonSize.Medium, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(stormLinkGroup1, RibbonCommandFactory.GetUICommand("PaletteChannel"), ButtonSize.Medium, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(stormLinkGroup1, RibbonCommandFactory.GetUICommand("PaletteGutter"), ButtonSize.Medium, ButtonStyle.Toggle);
        }

        /// <summary>
        /// Layout-tab node palette. Manhole and catch basin are large toggles; the other six node
        /// types are medium toggles.
        /// </summary>
        protected override void Layout_AddNodeGroup(Telerik.Windows.Controls.RadRibbonTab layoutTab) {
            Telerik.Windows.Controls.RadRibbonGroup stormNodeGroup = this.RibbonBuilder.AddRibbonGroupToTab(layoutTab, "Layout_Nodes", TextManager.Current["Layout_Nodes"], "catchbasin");
            RadRibbonButtonGroup stormNodeGroup1 = this.RibbonBuilder.AddButtonGroupToRibbonGroup(stormNodeGroup, "LayoutGroup2");
            this.RibbonBuilder.AddButtonToButtonGroup(stormNodeGroup1, RibbonCommandFactory.GetUICommand("PaletteManhole"), ButtonSize.Large, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(stormNodeGroup1, RibbonCommandFactory.GetUICommand("PaletteCatchBasin"), ButtonSize.Large, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(stormNodeGroup1, RibbonCommandFactory.GetUICommand("PaletteOutfall"), ButtonSize.Medium, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(stormNodeGroup1, RibbonCommandFactory.GetUICommand("PaletteJunctionChamber"), ButtonSize.Medium, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(stormNodeGroup1, RibbonCommandFactory.GetUICommand("PaletteHeadwall"), ButtonSize.Medium, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(stormNodeGroup1, RibbonCommandFactory.GetUICommand("PaletteCrossSectionNode"), ButtonSize.Medium, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(stormNodeGroup1, RibbonCommandFactory.GetUICommand("PaletteTapNode"), ButtonSize.Medium, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(stormNodeGroup1, RibbonCommandFactory.GetUICommand("PalettePropertyConnection"), ButtonSize.Medium, ButtonStyle.Toggle);
        }

        /// <summary>
        /// Layout-tab palette for catchments, LID, ponds and pond outlet structures, with catchment
        /// as the only large toggle.
        /// </summary>
        protected override void Layout_AddRunoffPondGroup(Telerik.Windows.Controls.RadRibbonTab layoutTab) {
            var sandBasin = this.RibbonBuilder.AddRibbonGroupToTab(layoutTab, "Layout_RunoffandPond", TextManager.Current["Layout_RunoffandPond"], "catchment");
            RadRibbonButtonGroup sandBasin1 = this.RibbonBuilder.AddButtonGroupToRibbonGroup(sandBasin, "LayoutGroup4");
            this.RibbonBuilder.AddButtonToButtonGroup(sandBasin1, RibbonCommandFactory.GetUICommand("PaletteCatchment"), ButtonSize.Large, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(sandBasin1, RibbonCommandFactory.GetUICommand("PaletteLID"), ButtonSize.Medium, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(sandBasin1, RibbonCommandFactory.GetUICommand("PalettePond"), ButtonSize.Medium, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(sandBasin1, RibbonCommandFactory.GetUICommand("PalettePondOutletStructure"), ButtonSize.Medium, ButtonStyle.Toggle);
        }

        /// <summary>
        /// Layout-tab pressure palette. The pressure pipe sits alone in the first button group; the
        /// pressure nodes go in a second one.
        /// </summary>
        protected override void Layout_AddPressureGroup(Telerik.Windows.Controls.RadRibbonTab layoutTab) {
            Telerik.Windows.Controls.RadRibbonGroup pressureGroup = this.RibbonBuilder.AddRibbonGroupToTab(layoutTab, "Layout_Pressure", TextManager.Current["Layout_Pressure"], "pump");
            RadRibbonButtonGroup pressureGroup1 = this.RibbonBuilder.AddButtonGroupToRibbonGroup(pressureGroup, "LayoutGroup3");
            this.RibbonBuilder.AddButtonToButtonGroup(pressureGroup1, RibbonCommandFactory.GetUICommand("PalettePressurePipe"), ButtonSize.Large, ButtonStyle.Toggle);

            // The second button group is created with the extra true argument and holds the
            // pressure junction, wet well, pump and the "other pressure" dropdown.
            var pressureNodeGroup1 = this.RibbonBuilder.AddButtonGroupToRibbonGroup(pressureGroup, "LayoutGroup3a", true);
            this.RibbonBuilder.AddButtonToButtonGroup(pressureNodeGroup1, RibbonCommandFactory.GetUICommand("PalettePressureJunction"), ButtonSize.Medium, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(pressureNodeGroup1, RibbonCommandFactory.GetUICommand("PaletteWetWell"), ButtonSize.Medium, ButtonStyle.Toggle);
            this.RibbonBuilder.AddButtonToButtonGroup(pressureNodeGroup1, RibbonCommandFactory.GetUICommand("PalettePump"), ButtonSize.Medium, ButtonStyle.Toggle);

            // "Layout_OtherPressure" is both the command key and the dropdown name here. The
            // select-by dropdowns reuse the same command key as the header of their nested
            // submenus.
            this.RibbonBuilder.AddButtonToButtonGroup(pressureNodeGroup1, RibbonCommandFactory.GetUICommand("Layout_OtherPressure"), ButtonSize.Large, ButtonStyle.DropDown, "Layout_OtherPressure");
            RibbonBuilder.AddMenuItemToDropDownButton("Layout_OtherPressure", RibbonCommandFactory.GetUICommand("PaletteAirValve"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Layout_OtherPressure", RibbonCommandFactory.GetUICommand("PalettePumpStation"), false);
            RibbonBuilder.AddMenuItemToDropDownButton("Layout_OtherPressure", RibbonCommandFactory.GetUICommand("PaletteVariableSpeedPumpBattery"), false);
        }

        /// <summary>
        /// Adds a single large SCADA element toggle in its own Layout-tab group.
        /// </summary>
        protected override void Layout_AddSCADAGroup(Telerik.Windows.Controls.RadRibbonTab layoutTab) {
            Telerik.Windows.Controls.RadRibbonGroup scadaGroup = RibbonBuilder.AddRibbonGroupToTab(layoutTab, "Layout_SCADA", TextManager.Current["Layout_SCADA"], "scadaelement");
            var scadaGroup1 = RibbonBuilder.AddButtonGroupToRibbonGroup(scadaGroup, "LayoutGroup5");

            RibbonBuilder.AddButtonToButtonGroup(scadaGroup1, RibbonCommandFactory.GetUICommand("PaletteScadaElement"), ButtonSize.Large, ButtonStyle.Toggle);
        }

        /// <summary>
        /// Builds the Report tab from four ribbon groups: custom report, element tables, flex
        /// tables and general reports. Product-specific buttons are appended at the end.
        /// </summary>
        protected override void AddReportTabImpl(Telerik.Windows.Controls.RadRibbonTab reportTab) {
            Telerik.Windows.Controls.RadRibbonGroup reportCustomGroup = this.RibbonBuilder.AddRibbonGroupToTab(
                reportTab,
                "Report_CustomRemportGroup",
                TextManager.Current["Report_CustomRemportGroup"],
                "customreport");

            RadRibbonButtonGroup reportCustomGroup1 = this.RibbonBuilder.AddButtonGroupToRibbonGroup(reportCustomGroup, "Report_CustomReportGroup_Group1");
            this.RibbonBuilder.AddButtonToButtonGroup(reportCustomGroup1, RibbonCommandFactory.GetUICommand("ReportXMLGenerated"), ButtonSize.Large, ButtonStyle.Regular);
            // The dialog launcher finds its group by name, so this string must match the name
            // given when the group was created, character for character.
            this.RibbonBuilder.AddDialogLauncherToRibbonGroup("Report_CustomRemportGroup", RibbonCommandFactory.GetUICommand("ReportOptions"));

            var reportsStormGroup = this.RibbonBuilder.AddRibbonGroupToTab(
                reportTab,
                "GravityTablesGroup",
                TextManager.Current["GravityTablesGroup"],
                "flextable");

            RadRibbonButtonGroup reportCustomGroup2 = this.RibbonBuilder.AddButtonGroupToRibbonGroup(reportsStormGroup, "Report_ElementTables_FlexTablesGroup");

            // These three helpers are virtual, so a subclass can change the link, node or polygon
            // table dropdowns without rewriting this method.
            this.Report_AddLinkDropDownButton(reportCustomGroup2);
            this.Report_AddNodeDropDownButton(reportCustomGroup2);
            this.Report_AddPolygonDropDownButton(reportCustomGroup2);

            var reportFlexGroup = this.RibbonBuilder.AddRibbonGroupToTab(
                reportTab,
                "TablesGroup",
                TextManager.Current["TablesGroup"],
                "flextables");

            RadRibbonButtonGroup reportCustomGroup3 = this.RibbonBuilder.AddButtonGroupToRibbonGroup(reportFlexGroup, "Home_Tables_Group2");
            this.Report_AddPressureDropDownButton(reportCustomGroup3);

            // This button group is created with the extra true argument and holds only the large
            // flex-table dropdown.
            RadRibbonButtonGroup reportCustomGroup4 = this.RibbonBuilder.AddButtonGroupToRibbonGroup(reportFlexGroup, "Report_ElementTables_FlexTablesGroup2", true);
            RibbonBuilder.AddButtonToButtonGroup(reportCustomGroup4, RibbonCommandFactory.GetUICommand(
                "ViewFlexTables"), ButtonSize.Large, ButtonStyle.DropDown,
                "Report_ViewFlexTables");

            // Unlike the Home and Analysis flex-table dropdowns, no leading ViewFlexTables item is
            // added here. The list holds only the 21 shared element entries.
            AddFlexTableDropDownMenuItems("Report_ViewFlexTables");

            var reportsGroup = this.RibbonBuilder.AddRibbonGroupToTab(
                reportTab,
                "ReportsGroup",
                TextManager.Current["ReportsGroup"],
                "flextables");

            RadRibbonButtonGroup reportCustomGroup5 = this.RibbonBuilder.AddButtonGroupToRibbonGroup(reportsGroup, "Reports_Group3");
            this.RibbonBuilder.AddButtonToButtonGroup(reportCustomGroup5, RibbonCommandFactory.GetUICommand("ReportScenarioSummary"), ButtonSize.Medium, ButtonStyle.Regular);
            this.RibbonBuilder.AddButtonToButtonGroup(reportCustomGroup5, RibbonCommandFactory.GetUICommand("ReportProjectInventory"), ButtonSize.Medium, ButtonStyle.Regular);

            // The product value is read once and tested against three water products to pick the
            // inventory report.
            HmiProductBeta hmiProductType = (HmiProductBeta)ParentFormModel.ApplicationDescription.HmiProduct;
            // Without braces, the if and else each govern a single statement. Example: the three
            // water products get the pressure-pipe inventory, and every other product, Sanitary
            // included, gets the conduit and pressure-pipe inventory.
            if (hmiProductType == HmiProductBeta.WaterMainnet || hmiProductType == HmiProductBeta.WaterSupply || hmiProductType == HmiProductBeta.WaterDistrict)

                this.RibbonBuilder.AddButtonToButtonGroup(reportCustomGroup5, RibbonCommandFactory.GetUICommand("ReportPressurePipeInventory"), ButtonSize.Medium, ButtonStyle.Regular);
            else
                this.RibbonBuilder.AddButtonToButtonGroup(reportCustomGroup5, RibbonCommandFactory.GetUICommand("ReportConduitPressurePipeInventory"), ButtonSize.Medium, ButtonStyle.Regular);

            // Runs after every shared group is in place, so the product-specific buttons come
            // after them on the tab.
            AddProductSpecificReportButtons(reportTab);
        }

        /// <summary>
        /// Adds the link table dropdown named "Report_ConduitTable", labelled with the
        /// Report_ConduitTable text and listing the four gravity link tables.
        /// </summary>
        protected virtual void Report_AddLinkDropDownButton(RadRibbonButtonGroup elementTablesGroup) {
            this.RibbonBuilder.AddButtonToButtonGroup(elementTablesGroup, RibbonCommandFactory.GetUICommand("MenuItemPaletteConduit"), TextManager.Current["Report_ConduitTable"], ButtonSize.Large, ButtonStyle.DropDown, "Report_ConduitTable");

            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_ConduitTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteConduit"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_ConduitTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteLateralLink"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_ConduitTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteChannel"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_ConduitTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteGutter"), false);
        }

        /// <summary>
        /// Adds the node table dropdown named "Report_ManholeTable". Besides the gravity node
        /// tables it also lists the pond outlet structure and SCADA element tables.
        /// </summary>
        protected virtual void Report_AddNodeDropDownButton(RadRibbonButtonGroup elementTablesGroup) {
            this.RibbonBuilder.AddButtonToButtonGroup(elementTablesGroup, RibbonCommandFactory.GetUICommand("MenuItemPaletteManhole"), TextManager.Current["Report_ManholeTable"], ButtonSize.Large, ButtonStyle.DropDown, "Report_ManholeTable");
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_ManholeTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteManhole"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_ManholeTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteCatchBasin"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_ManholeTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteOutfall"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_ManholeTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteJunctionChamber"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_ManholeTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteHeadwall"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_ManholeTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteCrossSectionNode"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_ManholeTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteTapNode"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_ManholeTable", RibbonCommandFactory.GetUICommand("MenuItemPalettePropertyConnection"), true);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_ManholeTable", RibbonCommandFactory.GetUICommand("MenuItemPalettePondOutletStructure"), true);

            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_ManholeTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteScadaElement"), false);
        }

        /// <summary>
        /// Adds the catchment table dropdown named "Report_CatchmentTable", with catchment, LID and
        /// pond entries.
        /// </summary>
        protected virtual void Report_AddPolygonDropDownButton(RadRibbonButtonGroup elementTablesGroup) {
            this.RibbonBuilder.AddButtonToButtonGroup(elementTablesGroup, RibbonCommandFactory.GetUICommand("MenuItemPaletteCatchment"), TextManager.Current["Report_CatchmentTable"], ButtonSize.Large, ButtonStyle.DropDown, "Report_CatchmentTable");
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_CatchmentTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteCatchment"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_CatchmentTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteLID"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_CatchmentTable", RibbonCommandFactory.GetUICommand("MenuItemPalettePond"), false);
        }

        /// <summary>
        /// Adds the pressure table dropdown named "Report_PressurePipeTable", covering pipes,
        /// pumps, wet wells, junctions, pump batteries, air valves and pump stations.
        /// </summary>
        protected virtual void Report_AddPressureDropDownButton(RadRibbonButtonGroup tablesGroup2) {
            this.RibbonBuilder.AddButtonToButtonGroup(tablesGroup2, RibbonCommandFactory.GetUICommand("MenuItemPalettePressurePipe"), TextManager.Current["Report_PressurePipeTable"], ButtonSize.Large, ButtonStyle.DropDown, "Report_PressurePipeTable");
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_PressurePipeTable", RibbonCommandFactory.GetUICommand("MenuItemPalettePressurePipe"), true);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_PressurePipeTable", RibbonCommandFactory.GetUICommand("MenuItemPalettePump"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_PressurePipeTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteWetWell"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_PressurePipeTable", RibbonCommandFactory.GetUICommand("MenuItemPalettePressureJunction"), true);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_PressurePipeTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteVariableSpeedPumpBattery"), false);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_PressurePipeTable", RibbonCommandFactory.GetUICommand("MenuItemPaletteAirValve"), true);
            this.RibbonBuilder.AddMenuItemToDropDownButton("Report_PressurePipeTable", RibbonCommandFactory.GetUICommand("MenuItemPalettePumpStation"), false);
        }

        /// <summary>
        /// Runs the base load first, then sets the 2D mesh depth results item's check mark from the
        /// open project. With no current project, the check mark is left as it is.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e) {
            base.SyrofenForm_Load(sender, e);

            if (ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject != null) {
                // The as-cast yields null when the command is missing or is not a
                // CheckedMenuRibbonUICommand, and in that case the update is skipped.
                var userCommand = RibbonCommandFactory.GetUICommand("Tools_View2DMeshDepthResults") as Syrofen.Framework.UI.Integration.CheckedMenuRibbonUICommand;

                if (userCommand != null) {
                    // The explicit cast throws InvalidCastException if the current project is not
                    // a StormSewerProductProject.
                    userCommand.SetIsChecked(((StormSewerProductProject)this.ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject).MeshGenerationOptions.ViewDepthResults);
                }
            }
        }

        /// <summary>
        /// The base docking setup runs first, so the totalizing flow meter proxy is added after the
        /// base panels.
        /// </summary>
        protected override void InitializeDockingManagers() {
            base.InitializeDockingManagers();

            // Uses StormSewerParentFormUIModel, an as-cast that is null unless the UI model is a
            // StormSewerProductParentFormUIModel. The two string keys are passed through as given.
            this.InitializeProxyControl(StormSewerParentFormUIModel.TotalizingFlowMeterProxy, dockControlTotalizingFlowMeter, "totalizingflowmeter", "9003");
        }

        protected override Icon GetProductIcon() {
            // Only Ixsalio gets its own icon resource. Every other product value, including any
            // not listed, falls back to the base icon.
            switch ((Syrofen.Support.Support.HmiProductBeta)ParentFormModel.ApplicationDescription.HmiProduct) {
                case Syrofen.Support.Support.HmiProductBeta.Ixsalio:
                    // The resource is cast to Icon, which throws InvalidCastException if it holds
                    // any other type.
                    return (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["ixsalioicon"];
                case Syrofen.Support.Support.HmiProductBeta.StormNet:
                    return base.GetProductIcon();
                case Syrofen.Support.Support.HmiProductBeta.SewerNet:
                    return base.GetProductIcon();
                case Syrofen.Support.Support.HmiProductBeta.Sanitary:
                    return base.GetProductIcon();
                default:
                    return base.GetProductIcon();
            }
        }

        /// <summary>
        /// Moving panelFiller to child index 0 brings it to the front of ApplicationUIContainer's
        /// z-order. The constructor calls this override directly.
        /// </summary>
        protected override void InitializePanelFiller() {
            this.ApplicationUIContainer.Controls.SetChildIndex(panelFiller, 0);
        }

        /// <summary>
        /// Builds the status-bar cursor text. X and Y always appear; a Z value is added only when
        /// the active DTM reports a valid surface elevation at that X and Y.
        /// </summary>
        protected override string BuildStatusBarCursorLocationString(GeometryPoint coordinate) {
            string xCoordinateText = "0";
            string yCoordinateText = "0";
            string zCoordinateText = "";

            // The "0" starting values are always overwritten here, so they never reach the output;
            // both coordinates go through the same coordinate conversion handler.
            xCoordinateText = CoordinateConversionHandler.ViewStringFromStorageDouble(coordinate.X);
            yCoordinateText = CoordinateConversionHandler.ViewStringFromStorageDouble(coordinate.Y);

            // The elevation handler is built with Unit.Feet and the standard elevation formatter.
            // That formatter's DisplayUnitLabel labels the Z value in the output.
            var xyzFormatter = StandardFormatters.Elevation();
            NumericConversionHandler elevationConversionHandler = new NumericConversionHandler(Unit.Feet, xyzFormatter);

            bool validElevation = false;
            DTMSettingElement dtmToUse = null;

            // Needs the current graphical project to be a StormSewerProductProject; the explicit
            // cast throws otherwise. The manager may still be null, which the next check handles.
            DTMSettingElementManager dtmManager = ((StormSewerProductProject)CurrentGraphicalProject).DTMSettingElementManager;
            if (dtmManager != null) {
                dtmToUse = dtmManager.GetActiveDTM();
            }

            // validElevation stays false in three cases: no DTM manager, no active DTM, or a DTM
            // that reports no valid surface at this point. In each of them zCoordinateText stays
            // empty.
            if (dtmToUse != null) {
                double surfaceElevation = dtmToUse.GetSurfaceElevation(coordinate.X, coordinate.Y, out validElevation);
                if (validElevation) {
                    zCoordinateText = elevationConversionHandler.ViewStringFromStorageDouble(surfaceElevation);
                }
            }

            // Example: with no active DTM, the two-coordinate template gets four arguments, X,
            // unit, Y and unit. A valid elevation switches to the longer template with six
            // arguments, ending in the Z text and the elevation unit label.
            return validElevation
                ? TextManager.Current["hdcf.GraphicalParentFormStatusBarTextXCoordinateAndUnitLabelYCoordinateAndUnitZCoordinateAndUnitLabel", xCoordinateText, CoordinateNumericFormatter.DisplayUnitLabel, yCoordinateText, CoordinateNumericFormatter.DisplayUnitLabel, zCoordinateText, xyzFormatter.DisplayUnitLabel]
                : TextManager.Current["hdcf.GraphicalParentFormStatusBarTextXCoordinateAndUnitLabelYCoordinateAndUnitLabel", xCoordinateText, CoordinateNumericFormatter.DisplayUnitLabel, yCoordinateText, CoordinateNumericFormatter.DisplayUnitLabel];
        }

        protected override void InitializeText() {
            base.InitializeText();
        }

        /// <summary>
        /// Sets the window icon from the resource manager before the base visual setup runs, then
        /// resets the z-order once the base has finished.
        /// </summary>
        protected override void InitializeVisuallyImpl() {
            this.Icon = (Icon)GraphicResourceManager.Current["ixsalioicon"];

            base.InitializeVisuallyImpl();

            ResetZOrder();
        }

        /// <summary>
        /// Gives the ribbon command factory the UI model, this form, the ribbon host and a delegate
        /// for GetDrawingControl. Through the delegate, the factory calls GetDrawingControl each
        /// time it needs the drawing control, instead of holding one instance captured at creation.
        /// </summary>
        protected override RibbonUICommandFactoryBase NewRibbonUICommandFactory() {
            return new StormSewerRibbonUICommandFactory(ParentFormUIModel,
                new DrawingControlDelegate(GetDrawingControl),
                this,
                RibbonHost);
        }

        /// <summary>
        /// Runs the generic Import command and then either sets up the form or raises an
        /// application-changed notification. The finally block makes sure one of those two branches
        /// and the cursor reset always run.
        /// </summary>
        protected void ImportDatabase(bool fromLocalFile) {
            bool actionExecuted = true;
            try {
                // The command receives a null first argument and fromLocalFile, and its result is
                // unboxed to bool. That unboxing throws if the command returns anything other than
                // a boolean.
                actionExecuted = (bool)GraphicalParentFormUIModel.ExecuteCommand(CommandType.Import, new object[] { null, fromLocalFile });
            }
            catch (ProjectException ex) {
                ShowWarning(ex.Message);
                actionExecuted = false;
            }
            finally {
                // Example: a successful import that leaves a project open re-runs SetupForm with
                // true and zooms to extents. A failed import, or no open project, goes to the else
                // branch.
                if (actionExecuted && IsCurrentProjectOpen) {
                    SetupForm(IsCurrentProjectOpen);
                    DrawingControl.ZoomExtents();
                }
                else {
                    // On the failure path, listeners are still told that an import-related change
                    // happened, through the Imported change type.
                    ParentFormUIModel.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.Imported);
                }
                // Resets both cursor settings, covering callers that switched to the wait cursor
                // before starting the import.
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Gets the SWMM5 import action from the product's action factory, casts it to ActionBase
        /// with a bool result and executes it. The cast throws InvalidCastException if the factory
        /// returns another action type.
        /// </summary>
        protected void ImportSWMM5File(string fileName, bool fromLocalFile) {
            try {
                ((ActionBase<bool, IQueryGraphicalApplicationState>)ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetImportSwmm5Action(new object[] { fileName, fromLocalFile })).Execute();

                // The action's result is ignored; only whether a project is open decides the
                // follow-up. Unlike ImportGeneric, this path does not reload the scenario list.
                if (IsCurrentProjectOpen) {
                    DrawingControl.ZoomExtents();
                    EnableForm();
                }

            }
            finally {
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// As-cast view of ParentFormUIModel that is null for any other UI model type.
        /// InitializeDockingManagers uses it without a null check.
        /// </summary>
        protected StormSewerProductParentFormUIModel StormSewerParentFormUIModel {
            get { return this.ParentFormUIModel as StormSewerProductParentFormUIModel; }
        }

        /// <summary>
        /// As-cast view of ParentFormModel that is null for any other model type. The constructor
        /// uses it without a null check.
        /// </summary>
        protected StormSewerProductParentFormModel StormSewerParentFormModel {
            get { return this.ParentFormModel as StormSewerProductParentFormModel; }
        }

        /// <summary>
        /// After the base handles the project-opened event, sets the Always Compute Hydrology check
        /// mark from the newly open project's options.
        /// </summary>
        protected override void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea) {
            base.ProjectEventChannel_ProjectOpened(aobject, apea);

            if (IsCurrentProjectOpen) {
                // The as-cast leaves userCommand null if the command is missing or not a checked
                // menu command, in which case nothing is updated.
                var userCommand = RibbonCommandFactory.GetUICommand("AnalysisAlwaysComputeHydrology") as Syrofen.Framework.UI.Integration.CheckedMenuRibbonUICommand;
                if (userCommand != null) {
                    // The explicit cast to DomainProjectOptions throws InvalidCastException if the
                    // project options are of another type. Its ComputeHydrology value becomes the
                    // check mark.
                    userCommand.SetIsChecked(((DomainProjectOptions)CurrentGraphicalProject.Options).ComputeHydrology);
                }
            }
        }
    }
}
