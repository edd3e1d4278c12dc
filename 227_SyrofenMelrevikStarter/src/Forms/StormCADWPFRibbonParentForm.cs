/*
 * Configures the StormCAD ribbon window on top of StormSewerWPFRibbonParentForm. It sets up the
 * open-file dialog, the ribbon's tabs, groups, buttons and dropdown menus, the command factory
 * behind them, the scenario tooltip, the window icon and the docking order of the filler panel.
 * Each non-empty ribbon override follows the same path: RibbonCommandFactory.GetUICommand turns a
 * string key into a command, and RibbonBuilder places that command as a button or a menu item.
 * Dropdowns and submenus are linked to their items by a name given when the parent is added, so
 * each parent is created before the calls that attach items to it. GenerateScenarioTooltip reads
 * project data: a scenario's label and its flow profile method, both taken from the domain data
 * set.
 */
namespace Syrofen.Melrevik.Starter.Forms
{
using System;
using System.Resources;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.UI;
using Syrofen.Drawing.UI.Integration;
using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Drawing.UI.Integration.Support.Commands;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Support.Support;
using Syrofen.Melrevik.Application;
using Syrofen.Melrevik.Starter.Support.Commands;
using Syrofen.StormSewerProduct;
using Syrofen.StormSewerProduct.UI.Integration;
using Syrofen.StormSewerProduct.UI.Integration.Forms;
using Syrofen.Framework.Windows.Forms.Resources;
using Syrofen.Water.Forms.Library;

using Telerik.Windows.Controls;

/// <summary>Represents a Ribbon Parent form, in particular for StormCAD.</summary>
public class StormCADWPFRibbonParentForm : StormSewerWPFRibbonParentForm
{
    #region Constructors

    /// <summary>Initializes a new instance of the StormCADWPFRibbonParentForm Class.
    /// </summary>
    public StormCADWPFRibbonParentForm()
    {
    }
    /// <summary>Initializes a new instance of the StormCADWPFRibbonParentForm class with the specified drawing UI model and other dependencies.
    /// </summary>
    /// <param name="parentFormUIModel">
    /// A non-<see langword="null"/> <see cref="GraphicalParentFormUIModelBase"/> instance that is the parent for <see cref="GraphicalParentForm"/>.
    /// </param>
    /// <param name="graphicalRibbonParentFormModel">
    ///	 A <see cref="GraphicalDrawingRibbonParentFormModelBase"/> instance.
	/// </param>
    public StormCADWPFRibbonParentForm(GraphicalParentFormUIModelBase parentFormUIModel, GraphicalDrawingRibbonParentFormModelBase graphicalRibbonParentFormModel)
               : base(parentFormUIModel, graphicalRibbonParentFormModel)
    {
    }

  #endregion Constructors

  #region Methods

  //Create New FolridaCAD Open File Dialog
    public override OpenFileDialog NewOpenFileDialog()
    {
        // Each call builds a new dialog and hands it to the caller, so the caller owns it and is
        // responsible for showing and disposing it.
        OpenFileDialog dlg = new OpenFileDialog();

        // With both checks on, the standard dialog warns about a name that does not exist and does
        // not close. Callers therefore only get back paths to files that already exist on disk.
        dlg.CheckFileExists = true;
        dlg.CheckPathExists = true;
        // DefaultExt is the extension the dialog appends when the user types a file name without
        // one; it comes from the application's lead file extension.
        dlg.DefaultExt = ParentFormModel.ApplicationDescription.LeadFileExtension;
        // A WinForms filter is a flat list of description|pattern pairs, so joining two lists
        // needs exactly one "|" between them. Each side must hold complete pairs, or the joined
        // string has an odd number of parts and setting Filter throws ArgumentException. For
        // example, "A (*.a)|*.a" joined with "B (*.b)|*.b" yields two selectable entries. Note
        // that the second part is read through FormModel while the first part and DefaultExt use
        // ParentFormModel.
        dlg.Filter = this.ParentFormModel.ApplicationDescription.MultiExtensionOpenFileFilter +
                     "|" + FormModel.ApplicationDescription.MultiExtensionNewFromSeedFilter;
        // Hides the dialog's read-only check box, so the user is never offered the option to open
        // a file read-only.
        dlg.ShowReadOnly = false;

        return dlg;
    }

  /// <summary>Adds the UI components to the Common Components Ribbon Group.</summary>
  /// <param name="componentsGroup">The Common Components group.</param>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
  protected override void Home_CommonComponentsGroupImpl(RadRibbonGroup componentsGroup)
  {
    // The componentsGroup argument is passed straight to RibbonBuilder without a null check, and
    // the attribute above the method silences the analyzer rule about that. A named button group
    // is created inside the given ribbon group to hold the Storm Data dropdown and the
    // Flow-Headloss Curves button.
    RadRibbonButtonGroup buttonGroup = RibbonBuilder.AddButtonGroupToRibbonGroup(componentsGroup, StormSewerRibbonButtonGroupNames.Home_CommonComponents_Group1);
    // The final argument names the dropdown StormSewerRibbonButtonNames.Analysis_StormData. The
    // next two calls attach their items through that name, so this call has to run before them.
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("Analysis_StormData"), ButtonSize.Large, ButtonStyle.DropDown, StormSewerRibbonButtonNames.Analysis_StormData);
    // The cumulative rainfall curves and system rainfall items both go into the Home tab's Storm
    // Data dropdown. The Components tab builds a second copy of this dropdown under a different
    // button name.
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Analysis_StormData, RibbonCommandFactory.GetUICommand("AnalysisCumulativeRainfallCurves"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Analysis_StormData, RibbonCommandFactory.GetUICommand("AnalysisHydrologySystemRainfall"), false);
    // This button is added without an explicit name because nothing later in this method looks it
    // up. It is sized large here, while the Components tab adds the same command as a medium
    // button.
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("FlowHeadlossCurves"), ButtonSize.Large, ButtonStyle.Regular);
  }

  /// <summary>Adds the StormCAD menu items to the Ribbon FlexTable components drop down menu.</summary>
  /// <param name="menuButtonName">Name of the menu button to add the items to.</param>
  protected override void AddFlexTableDropDownMenuItems(string menuButtonName)
  {
    // Every item is attached to the dropdown named by menuButtonName. The caller must already have
    // created that dropdown; this method only fills it with 13 element-type commands. The entries
    // follow this call order: links first, then nodes, then the catchment polygon, with headwall
    // last.
    RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteConduit"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteLateralLink"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteChannel"), false);
    // Gutter is the last link type and gets true where the other links get false; Outfall and
    // Catchment below do the same at the end of their runs.
    RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteGutter"), true);
    RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteCatchBasin"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteManhole"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPalettePropertyConnection"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteTapNode"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteJunctionChamber"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteCrossSectionNode"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteOutfall"), true);
    RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteCatchment"), true);
    RibbonBuilder.AddMenuItemToDropDownButton(menuButtonName, RibbonCommandFactory.GetUICommand("MenuItemPaletteHeadwall"), false);
  }

  /// <summary>Adds the StormCAD product select by element button items to the ribbon.</summary>
  /// <param name="buttonName">Name of the button.</param>
  protected override void AddProductSelectByElementButtons(string buttonName)
  {
    // Select-by-element uses its own SBE-prefixed command keys rather than the MenuItemPalette
    // keys of the FlexTable menu. It adds 13 top-level items, then two nested submenus for the
    // other storm and pressure elements.
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteConduit"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteLateralLink"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteChannel"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteGutter"), true);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteCatchBasin"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteManhole"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteOutfall"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteJunctionChamber"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteHeadwall"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteCrossSectionNode"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteTapNode"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPalettePropertyConnection"), true);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBEPaletteCatchment"), true);
    // The Other Storm command is added here as a menu item rather than a button. The item is given
    // the name Select_SBEOtherStorm so that AddMenuItemToMenuItem can hang the LID, pond and pond
    // outlet structure items beneath it.
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("Layout_OtherStorm"), false, StormSewerRibbonButtonNames.Select_SBEOtherStorm);
    // These three nested items attach through the Select_SBEOtherStorm name given above, so they
    // land under Other Storm and not on the top-level dropdown.
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBEOtherStorm, RibbonCommandFactory.GetUICommand("SBEPaletteLID"), false);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBEOtherStorm, RibbonCommandFactory.GetUICommand("SBEPalettePond"), false);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBEOtherStorm, RibbonCommandFactory.GetUICommand("SBEPalettePondOutletStructure"), false);
    // The same two-level pattern is used for pressure elements: the item is named
    // Select_SBEOtherPressure, and the next seven calls nest pressure pipe through air valve
    // beneath it.
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("Layout_OtherPressure"), false, StormSewerRibbonButtonNames.Select_SBEOtherPressure);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBEOtherPressure, RibbonCommandFactory.GetUICommand("SBEPalettePressurePipe"), true);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBEOtherPressure, RibbonCommandFactory.GetUICommand("SBEPalettePump"), false);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBEOtherPressure, RibbonCommandFactory.GetUICommand("SBEPaletteWetWell"), false);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBEOtherPressure, RibbonCommandFactory.GetUICommand("SBEPalettePressureJunction"), true);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBEOtherPressure, RibbonCommandFactory.GetUICommand("SBEPalettePumpStation"), false);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBEOtherPressure, RibbonCommandFactory.GetUICommand("SBEPaletteVariableSpeedPumpBattery"), false);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBEOtherPressure, RibbonCommandFactory.GetUICommand("SBEPaletteAirValve"), false);
  }

  /// <summary>Adds the StormCAD product select by attribute button items to the ribbon.</summary>
  /// <param name="buttonName">Name of the button.</param>
  protected override void AddProductSelectByAttributeButtons(string buttonName)
  {
    // Mirrors AddProductSelectByElementButtons item for item, but uses SBA-prefixed command keys.
    // Any change to one list probably needs the same change in the other for the two menus to stay
    // parallel.
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteConduit"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteLateralLink"), false);
      RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteChannel"), false);
      RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteGutter"), true);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteCatchBasin"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteManhole"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteOutfall"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteJunctionChamber"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteHeadwall"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteCrossSectionNode"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteTapNode"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPalettePropertyConnection"), true);
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("SBAPaletteCatchment"), true);
    // Nested items find their parent by name, so the Select_SBAOtherStorm name (rather than the
    // SBE one) is what sends the next three items to this menu and not to the select-by-element
    // menu.
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("Layout_OtherStorm"), false, StormSewerRibbonButtonNames.Select_SBAOtherStorm);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBAOtherStorm, RibbonCommandFactory.GetUICommand("SBAPaletteLID"), false);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBAOtherStorm, RibbonCommandFactory.GetUICommand("SBAPalettePond"), false);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBAOtherStorm, RibbonCommandFactory.GetUICommand("SBAPalettePondOutletStructure"), false);
    // Pressure submenu for select-by-attribute, named Select_SBAOtherPressure. It is kept distinct
    // from Select_SBEOtherPressure so the seven items below it do not collide with the
    // select-by-element submenu.
    RibbonBuilder.AddMenuItemToDropDownButton(buttonName, RibbonCommandFactory.GetUICommand("Layout_OtherPressure"), false, StormSewerRibbonButtonNames.Select_SBAOtherPressure);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBAOtherPressure, RibbonCommandFactory.GetUICommand("SBAPalettePressurePipe"), true);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBAOtherPressure, RibbonCommandFactory.GetUICommand("SBAPalettePump"), false);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBAOtherPressure, RibbonCommandFactory.GetUICommand("SBAPaletteWetWell"), false);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBAOtherPressure, RibbonCommandFactory.GetUICommand("SBAPalettePressureJunction"), true);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBAOtherPressure, RibbonCommandFactory.GetUICommand("SBAPalettePumpStation"), false);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBAOtherPressure, RibbonCommandFactory.GetUICommand("SBAPaletteVariableSpeedPumpBattery"), false);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Select_SBAOtherPressure, RibbonCommandFactory.GetUICommand("SBAPaletteAirValve"), false);
  }

  /// <summary>Adds the analysis tools group to the ribbon.</summary>
  /// <param name="analysisGroup">The ribbon group to add analysis tools group too.</param>
  protected override void Analysis_AddAnalysisToolsGroupImpl(RadRibbonGroup analysisGroup)
  {
    // Creates one named button group in the analysis ribbon group, holding two medium buttons: the
    // compute center and the default design constraints.
    RadRibbonButtonGroup buttonGroup = RibbonBuilder.AddButtonGroupToRibbonGroup(analysisGroup, StormSewerRibbonButtonGroupNames.Analysis_AnalysisGroup1);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("AnalysisComputeCenter"), ButtonSize.Medium, ButtonStyle.Regular);
    // This overload takes an explicit caption. The button text comes from the
    // DefaultDesignConstraintsShort text resource rather than from the command, presumably to keep
    // a medium-size button narrow.
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("DefaultDesignConstraints"), TextManager.Current["DefaultDesignConstraintsShort"], ButtonSize.Medium,ButtonStyle.Regular);
  }

  /// <summary>Adds the StormCAD-specific buttons to the SCADA group of the Analysis ribbon.</summary>
  /// <param name="analysisTab">Analysis Tab.</param>
  protected override void Analysis_AddSCADAGroup_ProductButtons(RadRibbonTab analysisTab)
  {
  }

  /// <summary>Adds the StormCAD-specific buttons to the components tab of the Ribbon.</summary>
  /// <param name="componentsTab">Components tab.</param>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
  protected override void Components_AddComponentButtons(RadRibbonTab componentsTab)
  {
    // The Components tab gets three ribbon groups, Storm Data, Catalogs and Other, each with
    // exactly one button group. Each group's caption comes from TextManager under the same key as
    // its group name.
    RadRibbonGroup stormDataGroup = RibbonBuilder.AddRibbonGroupToTab(componentsTab, StormSewerRibbonGroupNames.Components_CommonGroup, TextManager.Current["Components_CommonGroup"], StandardGraphicResourceNames.StormData);
    RadRibbonButtonGroup components_CommonGroup = RibbonBuilder.AddButtonGroupToRibbonGroup(stormDataGroup, StormSewerRibbonButtonGroupNames.Analysis_ComponentGroup1);
    // This name differs from StormSewerRibbonButtonNames.Analysis_StormData on the Home tab. That lets both
    // Storm Data dropdowns exist at once, each with its own two items.
    RibbonBuilder.AddButtonToButtonGroup(components_CommonGroup, RibbonCommandFactory.GetUICommand("Analysis_StormData"), ButtonSize.Large, ButtonStyle.DropDown, StormSewerRibbonButtonNames.Components_StormData);
    // These two items attach to Components_StormData. They are the same two commands the Home tab
    // puts under Analysis_StormData.
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Components_StormData, RibbonCommandFactory.GetUICommand("AnalysisCumulativeRainfallCurves"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Components_StormData, RibbonCommandFactory.GetUICommand("AnalysisHydrologySystemRainfall"), false);

    // The catalogs group icon is looked up by the literal key "pipecatalog", while the Storm Data
    // group above uses a StandardGraphicResourceNames constant.
    RadRibbonGroup catalogsGroup = RibbonBuilder.AddRibbonGroupToTab(componentsTab, StormSewerRibbonGroupNames.Components_CatalogGroup, TextManager.Current["Components_CatalogGroup"], "pipecatalog");
    RadRibbonButtonGroup components_CatalogGroup = RibbonBuilder.AddButtonGroupToRibbonGroup(catalogsGroup, StormSewerRibbonButtonGroupNames.Analysis_ComponentGroup2);
    // No explicit name is passed for the Catalogs dropdown. Instead, the name RibbonBuilder
    // assigns is read back from the returned button's Name and reused for the five items below, so
    // they attach to this exact button.
    string catalogMenuButtonName = RibbonBuilder.AddButtonToButtonGroup(components_CatalogGroup, RibbonCommandFactory.GetUICommand("Analysis_Catalogs"), ButtonSize.Large, ButtonStyle.DropDown).Name;
    RibbonBuilder.AddMenuItemToDropDownButton(catalogMenuButtonName, RibbonCommandFactory.GetUICommand("AnalysisPipeCatalog"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(catalogMenuButtonName, RibbonCommandFactory.GetUICommand("ComponentsInlets"), false);
    // The gutter catalog and culvert catalog items both pass true, while the pipe, inlet and
    // engineering library items pass false.
    RibbonBuilder.AddMenuItemToDropDownButton(catalogMenuButtonName, RibbonCommandFactory.GetUICommand("ComponentsGutterCatalog"), true);
    RibbonBuilder.AddMenuItemToDropDownButton(catalogMenuButtonName, RibbonCommandFactory.GetUICommand("Catalog_CulvertCatalog"), true);
    RibbonBuilder.AddMenuItemToDropDownButton(catalogMenuButtonName, RibbonCommandFactory.GetUICommand("ComponentsEngineeringLibrary"), false);
    // Prototypes sits as a regular large button in the same button group, right after the Catalogs
    // dropdown.
    RibbonBuilder.AddButtonToButtonGroup(components_CatalogGroup, RibbonCommandFactory.GetUICommand("ViewPrototypes"), ButtonSize.Large, ButtonStyle.Regular);

    // The Other group holds only the Flow-Headloss Curves command. It is the same command as on
    // the Home tab, but added as a medium button here.
    RadRibbonGroup componentsOtherGroup = RibbonBuilder.AddRibbonGroupToTab(componentsTab, StormSewerRibbonGroupNames.Components_OtherGroup, TextManager.Current["Components_OtherGroup"], "gpvcurve");
    RadRibbonButtonGroup components_OtherGroup = RibbonBuilder.AddButtonGroupToRibbonGroup(componentsOtherGroup, StormSewerRibbonButtonGroupNames.Analysis_ComponentGroup3);
    // This button is added without a name because nothing attaches to it later.
    RibbonBuilder.AddButtonToButtonGroup(components_OtherGroup, RibbonCommandFactory.GetUICommand("FlowHeadlossCurves"), ButtonSize.Medium, ButtonStyle.Regular);
  }

  /// <summary>Adds the StormCAD-specific buttons to the Link group on the layout tab.</summary>
  /// <param name="layoutTab">Layout tab.</param>
  protected override void Layout_AddLinkGroup(RadRibbonTab layoutTab)
  {
    // The Links group name comes from Syrofen.Drawing.UI.Integration.RibbonGroupNames, written out
    // in full, unlike the StormSewer group names used for the Runoff and Pressure groups. The
    // caption key Layout_Links matches the group name.
    RadRibbonGroup linkGroup = RibbonBuilder.AddRibbonGroupToTab(layoutTab, Syrofen.Drawing.UI.Integration.RibbonGroupNames.Layout_Links, TextManager.Current["Layout_Links"], StandardGraphicResourceNames.Conduit);
    RadRibbonButtonGroup buttonGroup = RibbonBuilder.AddButtonGroupToRibbonGroup(linkGroup, StormSewerRibbonButtonGroupNames.LayoutGroup1);

    // Conduit is the only large button in this group. Lateral link, channel and gutter follow as
    // medium buttons, in the same link order used by the FlexTable and report menus.
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("PaletteConduit"), ButtonSize.Large, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("PaletteLateralLink"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("PaletteChannel"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("PaletteGutter"), ButtonSize.Medium, ButtonStyle.Regular);
  }

  /// <summary>Adds the StormCAD-specific buttons to the Node group on the layout tab.</summary>
  /// <param name="layoutTab">Layout tab.</param>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
  protected override void Layout_AddNodeGroup(RadRibbonTab layoutTab)
  {
    // The Nodes group also takes its name from the drawing-level RibbonGroupNames and uses the
    // catch basin graphic as its icon.
    RadRibbonGroup nodeGroup = RibbonBuilder.AddRibbonGroupToTab(layoutTab, Syrofen.Drawing.UI.Integration.RibbonGroupNames.Layout_Nodes, TextManager.Current["Layout_Nodes"], StandardGraphicResourceNames.Catchbasin);
    RadRibbonButtonGroup buttonGroup = RibbonBuilder.AddButtonGroupToRibbonGroup(nodeGroup, StormSewerRibbonButtonGroupNames.LayoutGroup2);

    // Catch basin and manhole are the two large buttons; the six node types after them are medium.
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("PaletteCatchBasin"), ButtonSize.Large, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("PaletteManhole"), ButtonSize.Large, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("PaletteOutfall"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("PaletteJunctionChamber"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("PaletteHeadwall"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("PaletteCrossSectionNode"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("PaletteTapNode"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("PalettePropertyConnection"), ButtonSize.Medium, ButtonStyle.Regular);
  }

  /// <summary>Adds the StormCAD-specific buttons to the Runoff Ponds group on the layout tab.</summary>
  /// <param name="layoutTab">Layout tab.</param>
  protected override void Layout_AddRunoffPondGroup(RadRibbonTab layoutTab)
  {
    // Builds two button groups, LayoutGroup4 and LayoutGroup5, inside one Runoff and Pond ribbon
    // group. The first holds the Catchment button; the second holds the Other Storm dropdown.
    RadRibbonGroup runoffpoundGroup = RibbonBuilder.AddRibbonGroupToTab(layoutTab, StormSewerRibbonGroupNames.Layout_RunoffandPond, TextManager.Current["Layout_RunoffandPond"], StandardGraphicResourceNames.Catchment);
    RadRibbonButtonGroup buttonGroup = RibbonBuilder.AddButtonGroupToRibbonGroup(runoffpoundGroup, StormSewerRibbonButtonGroupNames.LayoutGroup4);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("PaletteCatchment"), ButtonSize.Large, ButtonStyle.Regular);
    RadRibbonButtonGroup buttonGroup1 = RibbonBuilder.AddButtonGroupToRibbonGroup(runoffpoundGroup, StormSewerRibbonButtonGroupNames.LayoutGroup5);
    // This dropdown is named StormSewerRibbonButtonNames.Layout_OtherStormRunoffPond, and the three items below
    // attach to it by that name.
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup1, RibbonCommandFactory.GetUICommand("Layout_OtherStorm"), ButtonSize.Large, ButtonStyle.DropDown, StormSewerRibbonButtonNames.Layout_OtherStormRunoffPond);
    // LID, pond and pond outlet structure are added in that order to the
    // Layout_OtherStormRunoffPond dropdown created just above.
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Layout_OtherStormRunoffPond, RibbonCommandFactory.GetUICommand("PaletteLID"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Layout_OtherStormRunoffPond, RibbonCommandFactory.GetUICommand("PalettePond"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Layout_OtherStormRunoffPond, RibbonCommandFactory.GetUICommand("PalettePondOutletStructure"), false);
  }

  /// <summary>Adds the StormCAD-specific buttons to the Pressure group on the layout tab.</summary>
  /// <param name="layoutTab">Layout tab.</param>
  protected override void Layout_AddPressureGroup(RadRibbonTab layoutTab)
  {
    // The Pressure group holds a single large dropdown whose seven items are the pressure-element
    // palette commands.
    RadRibbonGroup pressureGroup = RibbonBuilder.AddRibbonGroupToTab(layoutTab, StormSewerRibbonGroupNames.Layout_Pressure, TextManager.Current["Layout_Pressure"], StandardGraphicResourceNames.Pump);
    RadRibbonButtonGroup buttonGroup = RibbonBuilder.AddButtonGroupToRibbonGroup(pressureGroup, StormSewerRibbonButtonGroupNames.LayoutGroup6);
    // The dropdown is named Layout_OtherPressure. The seven items below attach by this name, so it
    // is kept separate from Select_SBEOtherPressure and Select_SBAOtherPressure in the selection
    // menus.
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup, RibbonCommandFactory.GetUICommand("Layout_OtherPressure"), ButtonSize.Large, ButtonStyle.DropDown, StormSewerRibbonButtonNames.Layout_OtherPressure);
    // Pressure pipe and air valve pass true; the junction, wet well and pump-related items pass
    // false.
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Layout_OtherPressure, RibbonCommandFactory.GetUICommand("PalettePressurePipe"), true);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Layout_OtherPressure, RibbonCommandFactory.GetUICommand("PalettePressureJunction"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Layout_OtherPressure, RibbonCommandFactory.GetUICommand("PaletteWetWell"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Layout_OtherPressure, RibbonCommandFactory.GetUICommand("PaletteAirValve"), true);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Layout_OtherPressure, RibbonCommandFactory.GetUICommand("PalettePump"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Layout_OtherPressure, RibbonCommandFactory.GetUICommand("PalettePumpStation"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Layout_OtherPressure, RibbonCommandFactory.GetUICommand("PaletteVariableSpeedPumpBattery"), false);
  }

  /// <summary>Adds the StormCAD-specific buttons to the SCADA group on the layout tab.</summary>
  /// <param name="layoutTab">Layout tab.</param>
  protected override void Layout_AddSCADAGroup(RadRibbonTab layoutTab)
  {
  }

  /// <summary>Adds the StormCAD product element tables buttons to the ribbon.</summary>
  /// <param name="elementTablesGroup">The element tables group.</param>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
  protected override void AddProductElementTablesButtons(RadRibbonGroup elementTablesGroup)
  {
    //1st button group: links
    RadRibbonButtonGroup buttonGroup1 = RibbonBuilder.AddButtonGroupToRibbonGroup(elementTablesGroup, StormSewerRibbonButtonGroupNames.ElementTablesGroup1, true);
    // Each of the three groups is added with a third argument of true. They reuse the
    // MenuItemPalette command keys of the FlexTable menu, so the same commands appear both as
    // buttons here and as items there.
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup1, RibbonCommandFactory.GetUICommand("MenuItemPaletteConduit"), ButtonSize.Large, ButtonStyle.Regular);
    // Conduit is large and the other three link types are medium, the same sizing as in the Links
    // group on the Layout tab.
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup1, RibbonCommandFactory.GetUICommand("MenuItemPaletteLateralLink"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup1, RibbonCommandFactory.GetUICommand("MenuItemPaletteChannel"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup1, RibbonCommandFactory.GetUICommand("MenuItemPaletteGutter"), ButtonSize.Medium, ButtonStyle.Regular);
    //2nd button group: nodes
    RadRibbonButtonGroup buttonGroup2 = RibbonBuilder.AddButtonGroupToRibbonGroup(elementTablesGroup, StormSewerRibbonButtonGroupNames.ElementTablesGroup2, true);
    // Catch basin and manhole are large, matching the Nodes layout group. Note that this group
    // lists outfall third, while the FlexTable menu lists it near the end.
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup2, RibbonCommandFactory.GetUICommand("MenuItemPaletteCatchBasin"), ButtonSize.Large, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup2, RibbonCommandFactory.GetUICommand("MenuItemPaletteManhole"), ButtonSize.Large, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup2, RibbonCommandFactory.GetUICommand("MenuItemPaletteOutfall"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup2, RibbonCommandFactory.GetUICommand("MenuItemPaletteJunctionChamber"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup2, RibbonCommandFactory.GetUICommand("MenuItemPaletteHeadwall"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup2, RibbonCommandFactory.GetUICommand("MenuItemPaletteCrossSectionNode"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup2, RibbonCommandFactory.GetUICommand("MenuItemPaletteTapNode"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup2, RibbonCommandFactory.GetUICommand("MenuItemPalettePropertyConnection"), ButtonSize.Medium, ButtonStyle.Regular);
    //3rd button group: polygons
    RadRibbonButtonGroup buttonGroup3 = RibbonBuilder.AddButtonGroupToRibbonGroup(elementTablesGroup, StormSewerRibbonButtonGroupNames.ElementTablesGroup3, true);
    // The polygons group holds only the catchment table button.
    RibbonBuilder.AddButtonToButtonGroup(buttonGroup3, RibbonCommandFactory.GetUICommand("MenuItemPaletteCatchment"), ButtonSize.Large, ButtonStyle.Regular);
  }

  /// <summary>Adds the link button used for the link element table generation.</summary>
  /// <param name="elementTablesGroup">Button group to add the buttons to.</param>
  protected override void Report_AddLinkDropDownButton(RadRibbonButtonGroup elementTablesGroup)
  {
    // The dropdown button runs the conduit command but shows the Report_ConduitTable caption. It
    // is named Report_ConduitTable so the four link items can attach to it.
    RibbonBuilder.AddButtonToButtonGroup(elementTablesGroup, RibbonCommandFactory.GetUICommand("MenuItemPaletteConduit"), TextManager.Current["Report_ConduitTable"], ButtonSize.Large, ButtonStyle.DropDown, StormSewerRibbonButtonNames.Report_ConduitTable);
    // The first item repeats the button's own conduit command, so the conduit table also appears
    // in the list next to the other three link types.
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_ConduitTable, RibbonCommandFactory.GetUICommand("MenuItemPaletteConduit"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_ConduitTable, RibbonCommandFactory.GetUICommand("MenuItemPaletteLateralLink"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_ConduitTable, RibbonCommandFactory.GetUICommand("MenuItemPaletteChannel"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_ConduitTable, RibbonCommandFactory.GetUICommand("MenuItemPaletteGutter"), false);
  }

  /// <summary>Adds the node button used for the node element table generation.</summary>
  /// <param name="elementTablesGroup">The element tables group.</param>
  protected override void Report_AddNodeDropDownButton(RadRibbonButtonGroup elementTablesGroup)
  {
    // The button and the first item share the CatchBasin command, and the button text comes from
    // Report_CatchBasinTable. The items below attach by StormSewerRibbonButtonNames.Report_CatchBasinTable.
    RibbonBuilder.AddButtonToButtonGroup(elementTablesGroup, RibbonCommandFactory.GetUICommand("MenuItemPaletteCatchBasin"), TextManager.Current["Report_CatchBasinTable"], ButtonSize.Large, ButtonStyle.DropDown, StormSewerRibbonButtonNames.Report_CatchBasinTable);
    // Eight node types are attached to the Report_CatchBasinTable dropdown; property connection is
    // the only one that passes true.
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_CatchBasinTable, RibbonCommandFactory.GetUICommand("MenuItemPaletteCatchBasin"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_CatchBasinTable, RibbonCommandFactory.GetUICommand("MenuItemPaletteManhole"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_CatchBasinTable, RibbonCommandFactory.GetUICommand("MenuItemPaletteOutfall"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_CatchBasinTable, RibbonCommandFactory.GetUICommand("MenuItemPaletteJunctionChamber"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_CatchBasinTable, RibbonCommandFactory.GetUICommand("MenuItemPaletteHeadwall"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_CatchBasinTable, RibbonCommandFactory.GetUICommand("MenuItemPaletteCrossSectionNode"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_CatchBasinTable, RibbonCommandFactory.GetUICommand("MenuItemPaletteTapNode"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_CatchBasinTable, RibbonCommandFactory.GetUICommand("MenuItemPalettePropertyConnection"), true);
    // Adds a nested Other Storm entry named Home_Layout_OtherStormNodes, which the next call uses
    // as the parent for the pond outlet structure table.
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_CatchBasinTable, RibbonCommandFactory.GetUICommand("Layout_OtherStorm"), false, StormSewerRibbonButtonNames.Home_Layout_OtherStormNodes);
    // Pond outlet structure is the only nested item here. LID and pond go under the polygon
    // dropdown's Other Storm entry, because the two submenus have different names.
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Home_Layout_OtherStormNodes, RibbonCommandFactory.GetUICommand("MenuItemPalettePondOutletStructure"), false);
  }

  /// <summary>Adds the polygon button used for the polygon element table generation.</summary>
  /// <param name="elementTablesGroup">The element tables group.</param>
  protected override void Report_AddPolygonDropDownButton(RadRibbonButtonGroup elementTablesGroup)
  {
    // Same pattern as the link and node report buttons: the catchment command, a caption from
    // Report_CatchmentTable, and the name Report_CatchmentTable for the items below.
    RibbonBuilder.AddButtonToButtonGroup(elementTablesGroup, RibbonCommandFactory.GetUICommand("MenuItemPaletteCatchment"), TextManager.Current["Report_CatchmentTable"], ButtonSize.Large,ButtonStyle.DropDown, StormSewerRibbonButtonNames.Report_CatchmentTable);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_CatchmentTable,RibbonCommandFactory.GetUICommand("MenuItemPaletteCatchment"), true);
    // The nested entry is named Home_Layout_OtherStormPolygons, which is distinct from the node
    // dropdown's Home_Layout_OtherStormNodes, so LID and pond attach here.
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_CatchmentTable, RibbonCommandFactory.GetUICommand("Layout_OtherStorm"), false, StormSewerRibbonButtonNames.Home_Layout_OtherStormPolygons);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Home_Layout_OtherStormPolygons, RibbonCommandFactory.GetUICommand("MenuItemPaletteLID"), false);
    RibbonBuilder.AddMenuItemToMenuItem(StormSewerRibbonButtonNames.Home_Layout_OtherStormPolygons, RibbonCommandFactory.GetUICommand("MenuItemPalettePond"), false);
  }

  /// <summary>Adds the StormCAD product specific buttons to the the reports tab.</summary>
  /// <param name="reportTab">The reports tab.</param>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
  protected override void AddProductSpecificReportButtons(RadRibbonTab reportTab)
  {
    // SW Elements group
    RadRibbonButtonGroup elementTablesGroup = RibbonBuilder.AddButtonGroupToRibbonGroup("ReportsGroup", StormSewerRibbonButtonGroupNames.ElementTablesGroup4, true);
    // The button group is added to a ribbon group looked up by the string "ReportsGroup", so a
    // group with that name is expected to exist before this runs. The DOT report, combined
    // pipe-node table and network elements table are plain medium buttons.
    RibbonBuilder.AddButtonToButtonGroup(elementTablesGroup, RibbonCommandFactory.GetUICommand("DOTReport"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(elementTablesGroup, RibbonCommandFactory.GetUICommand("CombinedPipeNodeTable"), ButtonSize.Medium, ButtonStyle.Regular);
    RibbonBuilder.AddButtonToButtonGroup(elementTablesGroup, RibbonCommandFactory.GetUICommand("NetworkElementsTable"), ButtonSize.Medium, ButtonStyle.Regular);
    // The HEC-22 dropdown is named Report_Hec22, and its five report items attach by that name.
    RibbonBuilder.AddButtonToButtonGroup(elementTablesGroup, RibbonCommandFactory.GetUICommand("Report_Hec22"), ButtonSize.Medium, ButtonStyle.DropDown, StormSewerRibbonButtonNames.Report_Hec22);
    // Table A and the Hec22 summary pass true; the two detailed reports and the third-edition
    // summary pass false.
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_Hec22, RibbonCommandFactory.GetUICommand("Hec22TableAReport"), true);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_Hec22, RibbonCommandFactory.GetUICommand("ReportHeadlossHec22Detailed"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_Hec22, RibbonCommandFactory.GetUICommand("ReportHeadlossHec22Summary"), true);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_Hec22, RibbonCommandFactory.GetUICommand("ReportHeadlossHec22ThirdEditionDetailed"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_Hec22, RibbonCommandFactory.GetUICommand("ReportHeadlossHec22ThirdEditionSummary"), false);


    // The AASHTO dropdown is built the same way as HEC-22, named Report_AASHTO, with a detailed
    // and a summary headloss report.
    RibbonBuilder.AddButtonToButtonGroup(elementTablesGroup, RibbonCommandFactory.GetUICommand("Report_AASHTO"), ButtonSize.Medium, ButtonStyle.DropDown, StormSewerRibbonButtonNames.Report_AASHTO);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_AASHTO, RibbonCommandFactory.GetUICommand("ReportHeadlossAASHTODetailed"), false);
    RibbonBuilder.AddMenuItemToDropDownButton(StormSewerRibbonButtonNames.Report_AASHTO, RibbonCommandFactory.GetUICommand("ReportHeadlossAASHTOSummary"), false);
  }

    /// <summary>Creates a RibbonUICommandFactoryBase specific to StormCAD.</summary>
    /// <returns>Returns a RibbonUICommandFactoryBase specific to StormCAD.</returns>
    protected override RibbonUICommandFactoryBase NewRibbonUICommandFactory()
    {
        // The factory receives the parent UI model, this form, the ribbon host and a delegate
        // bound to GetDrawingControl. Because it holds a delegate rather than a control, each
        // invocation calls GetDrawingControl again and gets whatever control the form returns at
        // that moment.
        return new StormCADRibbonUICommandFactory(base.ParentFormUIModel, 
            new DrawingControlDelegate(this.GetDrawingControl), this, this.RibbonHost);
    }

    /// <summary>Generates the name field tooltip for StormCAD.</summary>
    /// <param name="scenarioID">Scenario ID.</param>
    /// <returns>String that contains the tool tip for the scenario.</returns>
    protected override string GenerateScenarioTooltip(int scenarioID)
    {
        // the scenarioID 0 is invalid or represents no current scenario.
        if (scenarioID < 1)
        {
            // Any ID below 1, including negative values, returns an empty tooltip before the
            // project is touched. For example, scenarioID 0 yields "".
            return String.Empty;
        }

        // CurrentProject must implement IDomainProject. Otherwise the as-cast gives null, and
        // reading DomainDataSet throws NullReferenceException.
        IDomainDataSet dataSet = (ParentFormModel.CurrentProject as IDomainProject).DomainDataSet;
        // The label is read from the scenario manager's standard Label field, keyed by the
        // scenario ID, and cast to string.
        IField scenarioLabelField = dataSet.ScenarioManager.ModelingElementField(StandardModelingElementFieldID.Label);
        string scenarioLabel = (string)scenarioLabelField.GetValue(scenarioID);

        // determine the flow profile method.
        IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioID);
        // A scenario does not hold its calculation options directly. It stores the ID of an
        // options record for the "IxsalioProductEngine" engine, and that ID is the key used to
        // read FlowProfileMethod in the next two lines.
        int calculationsSummaryID = scenario.CalculationOptionsID("IxsalioProductEngine");
        IField flowProfileMethodField = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("FlowProfileMethod");
        // The FlowProfileMethod field belongs to the same engine's options manager, so the record
        // ID from the scenario and the field both refer to the same key "IxsalioProductEngine".
        int flowProfileMethod = (int)flowProfileMethodField.GetValue(calculationsSummaryID);
        string flowProfileString = String.Empty;
        // 0 maps to the capacity analysis text and 1 to the backwater analysis text. Any other
        // value leaves flowProfileString empty, and the tooltip is still built with an empty
        // second argument.
        switch (flowProfileMethod)
        {
            case 0:
                flowProfileString = TextManager.Current["flowprofilemethod_capacityanalysistype"];
                break;

            case 1:
                flowProfileString = TextManager.Current["flowprofilemethod_backwateranalysistype"];
                break;
        }

        // The label and the method text are passed as arguments to the MelrevikScenarioToolTip
        // text entry. For example, a scenario labelled "Base" with method 1 gets that entry filled
        // with "Base" and the backwater text.
        return TextManager.Current["MelrevikScenarioToolTip", scenarioLabel, flowProfileString];
    }

    /// <summary>Gets the product icon.</summary>
    /// <returns>Returns the product icon.</returns>
    protected override System.Drawing.Icon GetProductIcon()
    {
        // The icon is loaded from the assembly that holds MelrevikParentFormUIModel, so the
        // resource must live in that assembly.
        return (System.Drawing.Icon)GraphicResourceManager.Current[StandardGraphicResourceNames.MelrevikIcon,
                    System.Reflection.Assembly.GetAssembly(typeof(MelrevikParentFormUIModel))];
    }

    /// <summary>Initializes the panel filler docking indexes.</summary>
    protected override void InitializePanelFiller()
    {
        // WinForms docks child controls in reverse z-order, and index 0 is docked last. If
        // panelFiller is docked to fill, it will therefore take only the space left after the
        // other docked controls in ApplicationUIContainer.
        this.ApplicationUIContainer.Controls.SetChildIndex(this.panelFiller, 0);
    }
    
    /// <summary>Initializes the visuals for StormCAD.</summary>
    protected override void InitializeVisuallyImpl()
    {
      // The base implementation runs first, so the icon assignment and the z-order reset after it
      // are not overwritten by it.
      base.InitializeVisuallyImpl();

      // This lookup passes only the resource name, whereas GetProductIcon also passes the assembly
      // that holds MelrevikParentFormUIModel.
      this.Icon = (System.Drawing.Icon)GraphicResourceManager.Current[StandardGraphicResourceNames.MelrevikIcon];
      this.ResetZOrder();
    }

  #endregion Methods
}
}
