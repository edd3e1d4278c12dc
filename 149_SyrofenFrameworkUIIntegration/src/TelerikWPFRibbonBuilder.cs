/*
 * Builds and maintains a Telerik RadRibbonView, and records every tab, group, panel, button, menu
 * item and Backstage item it creates by its Name so later calls can find controls by string.
 * Button creation funnels through NewButton, which picks the Telerik control class from
 * ButtonStyle, binds the IRibbonUICommand, and registers hot keys, key tips, dispatcher and search
 * references. The constructor loads stored ribbon settings and builds the fixed chrome. The host
 * then calls AfterRibbonLayoutComplete after all Add calls and AfterParentFormLoaded once the form
 * shows, and SaveRibbonSettings writes user choices back. Key presses reach commands through
 * HandleRadRibbonKeyPress and two hot-key tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Win32Api;
using Telerik.Windows;
using Telerik.Windows.Controls;
using KeyTipService = Telerik.Windows.Controls.KeyTipService;
using Telerik.Windows.Controls.RibbonView;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Serves as the image source for its own controls through GetImage and answers tab positions
    /// through GetIndexForTab. The same instance is handed twice to RibbonSearchManager when the
    /// search combo is built.
    /// </summary>
    public class TelerikWPFRibbonBuilder : IImageProvider, IQueryRibbonTabIndex
    {
        #region Private Fields

        /// <summary>
        /// Size and style of each button made by NewButton, keyed by the control instance itself.
        /// GetButton and the drop-down menu methods treat a control with no entry here as not being
        /// a builder button.
        /// </summary>
        IDictionary<IRibbonButton, RibbonButtonStyleInfo> m_buttonStyleInformation;
        /// <summary>
        /// Registry of every named element this builder creates, keyed by control Name.
        /// CheckControlName consults it to reject duplicates, GetNewControlName to find a free
        /// generated name, and the Get methods to look controls up by string.
        /// </summary>
        IDictionary<string, FrameworkElement> m_ribbonFrameworkElements;
        /// <summary>
        /// Hot-key text mapped to commands that fire while the Backstage is closed;
        /// HandleRadRibbonKeyPress reads this table only when Ribbon.IsBackstageOpen is false.
        /// </summary>
        IDictionary<string, IRibbonUICommand> m_ribbonHotKeyRegister;
        /// <summary>
        /// Hot keys registered by Backstage items, consulted only while the Backstage is open.
        /// </summary>
        IDictionary<string, IRibbonUICommand> m_backstageHotKeyRegister;
        /// <summary>
        /// Single menu instance that QuickAccessToolBar_Loaded empties and refills each time the
        /// toolbar loads, then places inside the toolbar's drop-down panel.
        /// </summary>
        RadContextMenu m_qatContextMenu;
        /// <summary>
        /// QAT entries in the order AddQuickAccessToolbarButton received them; each one becomes a
        /// checkable item in the customization menu.
        /// </summary>
        IList<IRibbonUIElement> m_qatRibbonUIElements;
        /// <summary>
        /// Telerik's own QAT drop-down items, captured once so they survive the drop-down panel
        /// being cleared on every later load.
        /// </summary>
        IList<RadMenuItem> m_telerikQATMenuItems;
        /// <summary>
        /// Storage manager and file are created together by InitializeStorageManager, whichever of
        /// their getters is read first.
        /// </summary>
        IStorageManager m_ribbonSettingsStorageManager;
        IStorageFile m_ribbonSettingsStorageFile;
        /// <summary>
        /// Image caches split by requested size and keyed by graphic resource key; only icons that
        /// were found are stored.
        /// </summary>
        IDictionary<string, BitmapSource> m_smallImages;
        IDictionary<string, BitmapSource> m_largeImages;
        RibbonGlobalUserSettingsManager m_ribbonGlobalUserSettingsManager;
        DropDownToggleSettingsManager m_dropDownToggleSettingsManager;
        RibbonKeyTipManager m_ribbonKeyTipManager;
        /// <summary>
        /// Unlike the other managers this one has no lazy getter: it stays null until
        /// InitializeRibbonSearchCombo runs during construction, so any code that reaches
        /// RibbonSearchManager must run after InitializeTabStrip.
        /// </summary>
        RibbonSearchManager m_ribbonSearchManager;

        /// <summary>
        /// Initial capacities only; the dictionaries still grow past these sizes.
        /// </summary>
        private const int DEFAULT_DICTIONARY_SIZE = 32;
        private const int DEFAULT_IMAGE_DICATIONARY_SIZE = 128;

        #endregion

        #region Private Properties

        RadRibbonView Ribbon { get; set; }
        IRibbonCallbacks RibbonCallbacks { get; set; }
        Theme TelerikTheme { get; set; }
        KeyNavSupportFlags KeyboardNavigationSupportFlags { get; set; }
        /// <summary>
        /// Creates the dictionary on first read, so callers that go through the property never see
        /// a null collection.
        /// </summary>
        IDictionary<IRibbonButton, RibbonButtonStyleInfo> ButtonInformation
        {
            get
            {
                if (m_buttonStyleInformation == null)
                {
                    m_buttonStyleInformation = new Dictionary<IRibbonButton, RibbonButtonStyleInfo>(DEFAULT_DICTIONARY_SIZE);
                }

                return m_buttonStyleInformation;
            }
        }
        IDictionary<string, FrameworkElement> RibbonFrameworkElements
        {
            get
            {
                if (m_ribbonFrameworkElements == null)
                {
                    m_ribbonFrameworkElements = new Dictionary<string, FrameworkElement>(DEFAULT_DICTIONARY_SIZE);
                }

                return m_ribbonFrameworkElements;
            }
        }
        IDictionary<string, IRibbonUICommand> RibbonHotKeyRegister
        {
            get
            {
                if (m_ribbonHotKeyRegister == null)
                {
                    m_ribbonHotKeyRegister = new Dictionary<string, IRibbonUICommand>(DEFAULT_DICTIONARY_SIZE);
                }

                return m_ribbonHotKeyRegister;
            }
        }
        IDictionary<string, IRibbonUICommand> BackstageHotKeyRegister
        {
            get
            {
                if (m_backstageHotKeyRegister == null)
                {
                    m_backstageHotKeyRegister = new Dictionary<string, IRibbonUICommand>(DEFAULT_DICTIONARY_SIZE);
                }

                return m_backstageHotKeyRegister;
            }
        }
        /// <summary>
        /// Zero border because the menu is hosted as a child of the QAT drop-down StackPanel rather
        /// than opened on its own.
        /// </summary>
        RadContextMenu QATContextMenu
        {
            get
            {
                if (m_qatContextMenu == null)
                {
                    m_qatContextMenu = new RadContextMenu();
                    m_qatContextMenu.BorderThickness = new Thickness(0);
                }

                return m_qatContextMenu;
            }
        }
        IList<IRibbonUIElement> QATRibbonUIElements
        {
            get
            {
                if (m_qatRibbonUIElements == null)
                {
                    m_qatRibbonUIElements = new List<IRibbonUIElement>(16);
                }

                return m_qatRibbonUIElements;
            }
        }
        IList<RadMenuItem> TelerikQATMenuItems
        {
            get
            {
                if (m_telerikQATMenuItems == null)
                {
                    m_telerikQATMenuItems = new List<RadMenuItem>(5);
                }

                return m_telerikQATMenuItems;
            }
        }
        /// <summary>
        /// Reading either storage property runs InitializeStorageManager, which fills both fields
        /// at once, so the manager and file always belong together.
        /// </summary>
        IStorageManager RibbonSettingsStorageManager
        {
            get
            {
                if (m_ribbonSettingsStorageManager == null)
                {
                    InitializeStorageManager();
                }

                return m_ribbonSettingsStorageManager;
            }
        }
        IStorageFile RibbonSettingsStorageFile
        {
            get
            {
                if (m_ribbonSettingsStorageFile == null)
                {
                    InitializeStorageManager();
                }

                return m_ribbonSettingsStorageFile;
            }
        }
        IDictionary<string, BitmapSource> SmallImages
        {
            get
            {
                if (m_smallImages == null)
                {
                    m_smallImages = new Dictionary<string, BitmapSource>(DEFAULT_IMAGE_DICATIONARY_SIZE);
                }

                return m_smallImages;
            }
        }
        IDictionary<string, BitmapSource> LargeImages
        {
            get
            {
                if (m_largeImages == null)
                {
                    m_largeImages = new Dictionary<string, BitmapSource>(DEFAULT_IMAGE_DICATIONARY_SIZE);
                }

                return m_largeImages;
            }
        }
        /// <summary>
        /// Created with AddRibbonDefaultSettings(false, true). Ribbon_MinimizedChanged,
        /// Ribbon_ToolBarPositionChanged and ApplyRibbonGlobalUserSettings all read its first
        /// element as the RibbonGlobalUserSettingsElement, so that element must stay at position
        /// zero.
        /// </summary>
        RibbonGlobalUserSettingsManager RibbonGlobalUserSettingsManager
        {
            get
            {
                if (m_ribbonGlobalUserSettingsManager == null)
                {
                    m_ribbonGlobalUserSettingsManager = InitializeRibbonGlobalUserSettingsManager();
                }

                return m_ribbonGlobalUserSettingsManager;
            }
        }
        DropDownToggleSettingsManager DropDownToggleSettingsManager
        {
            get
            {
                if (m_dropDownToggleSettingsManager == null)
                {
                    m_dropDownToggleSettingsManager = InitializeDropDownToggleSettingsManager();
                }

                return m_dropDownToggleSettingsManager;
            }
        }
        RibbonKeyTipManager RibbonKeyTipManager
        {
            get
            {
                if (m_ribbonKeyTipManager == null)
                {
                    m_ribbonKeyTipManager = new RibbonKeyTipManager();
                }

                return m_ribbonKeyTipManager;
            }
        }
        RibbonSearchManager RibbonSearchManager
        {
            get
            {
                return m_ribbonSearchManager;
            }
        }
        /// <summary>
        /// Last tab reported through RibbonTabChanged; SetCurrentRibbonTab compares against it so a
        /// tab is never reported twice in a row.
        /// </summary>
        RadRibbonTab CurrentRibbonTab { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Builds and modifies Telerik WPF ribbon bar.
        /// </summary>
        /// <param name="ribbon">RadRibbon control to work with.</param>
        public TelerikWPFRibbonBuilder(RadRibbonView ribbon, IRibbonCallbacks ribbonCallbacks, Theme telerikTheme, string applicationName, KeyNavSupportFlags keyboardNavigationSupportFlags)
        {        
            // These properties must be set before InitializeRibbon, which reads RibbonCallbacks,
            // TelerikTheme and KeyboardNavigationSupportFlags throughout its steps.
            Ribbon = ribbon;
            RibbonCallbacks = ribbonCallbacks;
            TelerikTheme = telerikTheme;
            KeyboardNavigationSupportFlags = keyboardNavigationSupportFlags;
            // All fixed chrome is built and the stored settings are read here, so Add calls may
            // follow as soon as construction returns.
            InitializeRibbon(applicationName);
        }

        #endregion

        #region Public event

        /// <summary>
        /// Fires when this object detects that application menu (also known as the
        /// Backstage View) has opened or closed.
        /// </summary>
        public event EventHandler<RadRoutedEventArgs> ApplicationMenuOpenStateChanged;

        /// <summary>
        /// Fires when this object detects that the user has changed the selected tab in the
        /// ribbon. This event will not fire if the user has clicked on the application
        /// menu button (formerly known as the File Tab or the Backstage).
        /// </summary>
        public event EventHandler<TabChangeEventArgs> RibbonTabChanged;

        #endregion

        #region Event handlers

        /// <summary>
        /// Walks up from the clicked item through nested RadMenuItem parents to the top-level item,
        /// whose Parent is taken as the RadContextMenu; closing that menu dismisses the whole
        /// cascade at once. A click on an item nested two levels deep climbs twice before closing.
        /// </summary>
        private void MenuItem_Click(object sender, RadRoutedEventArgs e)
        {
            RadMenuItem item = (RadMenuItem)sender;
            while (item.Parent is RadMenuItem)
            {
                item = (RadMenuItem)item.Parent;
            }

            ((RadContextMenu)item.Parent).IsOpen = false;

            // Also closes the minimized-ribbon popup so choosing a menu command leaves nothing
            // open.
            HideRibbonPopUpIfOpen();
        }

        void Button_Click(object sender, RoutedEventArgs e)
        {
            // When a menu button is clicked, we must hide the ribbon popup
            HideRibbonPopUpIfOpen();
        }

        /// <summary>
        /// Attached by AddTopLevelMenuItem to each drop-down button menu. Clears any key-tip
        /// session that may still be active after the menu closes, then closes the minimized-ribbon
        /// popup whether or not the ribbon is minimized.
        /// </summary>
        void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            if (Ribbon.AssociatedKeyTipService != null)
            {
                Ribbon.AssociatedKeyTipService.ClearSession();
            }

            Ribbon.IsMinimizedPopupOpen = false;
        }

        /// <summary>
        /// Toggles the element's IsVisible flag and mirrors it onto the toolbar control. Separators
        /// are rechecked afterwards because hiding or showing a button can leave a separator with
        /// nothing visible before it, and QAT key tips are renumbered because they follow the
        /// visible items.
        /// </summary>
        void QuickAccessToolBarMenuItem_Click(object sender, RadRoutedEventArgs e)
        {
            QATCustomizationMenuItem menu = sender as QATCustomizationMenuItem;
            if (menu == null)
            {
                return;
            }

            IRibbonUIElement ribbonUIElement = menu.RibbonUIElement;

            ribbonUIElement.IsVisible = !ribbonUIElement.IsVisible;

            if (ribbonUIElement.IsVisible)
            {
                ribbonUIElement.AssociatedUIElement.Visibility = Visibility.Visible;
            }
            else
            {
                ribbonUIElement.AssociatedUIElement.Visibility = Visibility.Collapsed;
            }

            EnsureConsistentQuickAccessToolBarSeparatorVisibility();

            if (KeyboardNavigationSupportLevelIncludes(KeyNavSupportFlags.QuickAccessToolbar))
            {
                RibbonKeyTipManager.UpdateQuickAccessToolbarKeyTips(Ribbon.QuickAccessToolBar.Items);
            }
        }

        /// <summary>
        /// Runs on every Loaded of the toolbar and rebuilds its drop-down. The panel is cleared
        /// except for its group header, then receives QATContextMenu, refilled with one checkable
        /// item per tracked QAT command, a separator, and Telerik's cached items. Rebuilding each
        /// time picks up commands added or replaced since the previous load.
        /// </summary>
        void QuickAccessToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            QuickAccessToolBar qat = sender as QuickAccessToolBar;
            if (qat == null)
            {
                return;
            }

            RadRibbonDropDownButton button = qat.FindChildByType<RadRibbonDropDownButton>();
            if (button == null)
            {
                return;
            }

            StackPanel dropDownContent = button.DropDownContent as StackPanel;
            if (dropDownContent == null)
            {
                return;
            }

            // Filled only while empty: after the first load the panel holds QATContextMenu rather
            // than Telerik's items, so reading it again would find nothing to cache.
            if (TelerikQATMenuItems.Count == 0)
            {
                PopulateTelerikQATMenuCache(dropDownContent);
            }

            // The header is taken out before Clear so it can be put back as the panel's first
            // child.
            RadGroupHeader groupHeader = GetQATMenuGroupHeader(dropDownContent);

            dropDownContent.Children.Clear();

            AddQATMenuGroupHeader(dropDownContent, groupHeader);

            // The same menu instance is reused, so its Items are cleared first to avoid
            // duplicates; the cached Telerik items are then added back after the separator.
            QATContextMenu.Items.Clear();
            AddUserSelectableQATCommandsToQATContextMenu();
            QATContextMenu.Items.Add(new RadMenuSeparatorItem());
            AddTelerikQATMenuItemsToQATContextMenu();

            dropDownContent.Children.Add(QATContextMenu);
        }

        /// <summary>
        /// Writes the toolbar position into the global settings element so the next
        /// SaveRibbonSettings persists it; subscribed only in AfterParentFormLoaded.
        /// </summary>
        void Ribbon_ToolBarPositionChanged(object sender, RadRoutedEventArgs e)
        {
            RadRibbonView ribbon = sender as RadRibbonView;
            if (sender == null)
            {
                return;
            }

            RibbonGlobalUserSettingsElement ribbonGlobalSettingsElement = RibbonGlobalUserSettingsManager.ElementAt(0) as RibbonGlobalUserSettingsElement;

            ribbonGlobalSettingsElement.IsQuickAccessToolBarAboveRibbon = ribbon.QuickAccessToolBarPosition == QuickAccessToolBarPosition.AboveRibbon;
        }

        /// <summary>
        /// Writes the minimized state into the global settings element for the next save;
        /// subscribed only after the stored state has been applied.
        /// </summary>
        void Ribbon_MinimizedChanged(object sender, RadRoutedEventArgs e)
        {
            RadRibbonView ribbon = sender as RadRibbonView;
            if (sender == null)
            {
                return;
            }

            RibbonGlobalUserSettingsElement ribbonGlobalSettingsElement = RibbonGlobalUserSettingsManager.ElementAt(0) as RibbonGlobalUserSettingsElement;

            ribbonGlobalSettingsElement.IsRibbonMinimized = ribbon.IsMinimized;
        }

        /// <summary>
        /// Forwards the ribbon's event unchanged, with the ribbon as sender, to subscribers of this
        /// builder.
        /// </summary>
        void Ribbon_ApplicationMenuOpenStateChanged(object sender, RadRoutedEventArgs e)
        {
            if (ApplicationMenuOpenStateChanged != null)
            {
                ApplicationMenuOpenStateChanged.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Reports a change only when exactly one RadRibbonTab was added to the selection;
        /// selection changes with no added item, several items or a non-tab item are ignored.
        /// </summary>
        void Ribbon_SelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count == 1 && e.AddedItems[0] is RadRibbonTab)
            {
                RadRibbonTab newRadRibbonTab = (RadRibbonTab)e.AddedItems[0];
                SetCurrentRibbonTab(newRadRibbonTab);
            }
        }

        #endregion

        #region IImageProvider Members

        /// <summary>
        /// Gets an image for the menu with the given key.
        /// </summary>
        /// <param name="standardGraphicResourceKey">The key for the image to load.</param>
        public BitmapSource GetImage(bool largeImage, string standardGraphicResourceKey)
        {
            // The size flag only chooses the cache; both caches are filled from the same
            // RibbonCallbacks.GetIcon(key) result, so a key asked for at both sizes is converted
            // twice. Null comes back when GetIcon has no icon for the key, and that miss is not
            // remembered, so a later request asks the callbacks again.
            if (largeImage)
            {
                if (CheckImageCache(LargeImages, standardGraphicResourceKey))
                {
                    return LargeImages[standardGraphicResourceKey];
                }
            }
            else
            {
                if (CheckImageCache(SmallImages, standardGraphicResourceKey))
                {
                    return SmallImages[standardGraphicResourceKey];
                }
            }
            
            return null;
        }

        #endregion        

        #region IQueryRibbonTabIndex Members

        /// <summary>
        /// Gets the index for the provided RadRibbonTab.
        /// </summary>
        /// <param name="ribbonTab">The Telerik RadRibbonTab instance for the tab for which you want the index.</param>
        public int GetIndexForTab(RadRibbonTab ribbonTab)
        {
            // The index counts all of Ribbon.Items, which may hold non-tab items too. int.MaxValue
            // marks a tab not present, so callers comparing positions see it after every real tab.
            for (int index = 0; index < Ribbon.Items.Count; index++)
            {
                if (Ribbon.Items[index] is RadRibbonTab && Ribbon.Items[index].Equals(ribbonTab))
                {
                    return index;
                }
            }

            return int.MaxValue;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a tab, appends it after existing items and registers it. The header shows the
        /// cleaned text while the key-tip manager receives the raw tabText.
        /// </summary>
        public RadRibbonTab AddTabToRibbonBar(string newTabName, string tabText)
        {
            // CheckControlName returns the cleaned name and throws if that name is already
            // registered; the cleaned value is what gets stored, so later lookups must use it.
            newTabName = CheckControlName(newTabName);

            RadRibbonTab ribbonTab = new RadRibbonTab();
            ribbonTab.Name = newTabName;
            ribbonTab.Header = StringLibrary.CleanTextResource(tabText);

            Ribbon.Items.Add(ribbonTab);

            if (KeyboardNavigationSupportLevelIncludes(KeyNavSupportFlags.TabsAndControls))
            {
                RibbonKeyTipManager.RegisterRibbonTab(ribbonTab, tabText);
            }

            // Registration comes after the tab joins the ribbon, so a failure while adding leaves
            // no registry entry behind.
            RegisterFrameworkElement(ribbonTab);

            return ribbonTab;
        }

        /// <summary>
        /// The named tab must already be in the registry; GetRibbonTab gives null for an unknown
        /// name.
        /// </summary>
        public RadRibbonGroup AddRibbonGroupToTab(string tabName, string newGroupName, string newGroupText, string collapsedStandardGraphicResourceKey)
        {
            RadRibbonTab ribbonTab = GetRibbonTab(tabName);
            return AddRibbonGroupToTab(ribbonTab, newGroupName, newGroupText, collapsedStandardGraphicResourceKey);
        }

        public RadRibbonGroup AddRibbonGroupToTab(RadRibbonTab ribbonTab, string newGroupName, string newGroupText, string collapsedStandardGraphicResourceKey)
        {
            newGroupName = CheckControlName(newGroupName);

            RadRibbonGroup ribbonGroup = new RadRibbonGroup();
            ribbonGroup.Name = newGroupName;
            ribbonGroup.Header = StringLibrary.CleanTextResource(newGroupText);

            // The collapsed icon comes from the large-image cache; when GetImage finds no icon,
            // the group's Icon is set to null.
            if (!StringLibrary.IsBlank(collapsedStandardGraphicResourceKey))
            {
                BitmapSource collapsedImage = GetImage(true, collapsedStandardGraphicResourceKey);
                ribbonGroup.Icon = collapsedImage;
            }

            ribbonTab.Items.Add(ribbonGroup);

            RegisterFrameworkElement(ribbonGroup);

            return ribbonGroup;
        }

        /// <summary>
        /// Adds a RadOrderedWrapPanel to the given RadRibbonGroup. The wrap panel's
        /// layout will be a simple top-left oriented ordered list.
        /// </summary>
        public RadOrderedWrapPanel AddWrapPanelToRibbonGroup(string ribbonGroupName, string newWrapPanelName)
        {
            RadRibbonGroup ribbonGroup = GetRibbonGroup(ribbonGroupName);
            return AddWrapPanelToRibbonGroup(ribbonGroup, newWrapPanelName);
        }

        /// <summary>
        /// Adds a RadOrderedWrapPanel to the given RadRibbonGroup. The wrap panel's
        /// layout will be a simple top-left oriented ordered list.
        /// </summary>
        public RadOrderedWrapPanel AddWrapPanelToRibbonGroup(RadRibbonGroup ribbonGroup, string newWrapPanelName)
        {
            // This path does not run CheckControlName, so the name is not cleaned and a duplicate
            // surfaces as the dictionary's ArgumentException from RegisterFrameworkElement.
            RadOrderedWrapPanel wrapPanel = new RadOrderedWrapPanel();
            wrapPanel.Name = newWrapPanelName;

            ribbonGroup.Items.Add(wrapPanel);

            RegisterFrameworkElement(wrapPanel);

            return wrapPanel;
        }

        /// <summary>
        /// Adds a RadRibbonHorizontalButtonGroup to the given RadOrderedWrapPanel.
        /// </summary>
        public RadRibbonHorizontalButtonGroup AddHorizontalButtonGroupToWrapPanel(string wrapPanelName, string newButtonGroupName)
        {
            RadOrderedWrapPanel wrapPanel = GetWrapPanel(wrapPanelName);
            return AddHorizontalButtonGroupToWrapPanel(wrapPanel, newButtonGroupName, false);
        }

        /// <summary>
        /// Adds a RadRibbonHorizontalButtonGroup to the given RadOrderedWrapPanel.
        /// </summary>
        public RadRibbonHorizontalButtonGroup AddHorizontalButtonGroupToWrapPanel(RadOrderedWrapPanel wrapPanel, string newButtonGroupName)
        {
            return AddHorizontalButtonGroupToWrapPanel(wrapPanel, newButtonGroupName, false);
        }

        /// <summary>
        /// Adds a RadRibbonHorizontalButtonGroup to the given RadOrderedWrapPanel.
        /// </summary>
        public RadRibbonHorizontalButtonGroup AddHorizontalButtonGroupToWrapPanel(RadOrderedWrapPanel wrapPanel, string newButtonGroupName, bool separatorBefore)
        {
            newButtonGroupName = CheckControlName(newButtonGroupName);

            var buttonGroup = new RadRibbonHorizontalButtonGroup();
            buttonGroup.Name = newButtonGroupName;

            // A one-pixel left border with four pixels of left padding draws a divider before the
            // group; otherwise the border is zeroed so no outline shows.
            if (separatorBefore)
            {
                buttonGroup.SetValue(RadRibbonHorizontalButtonGroup.BorderThicknessProperty, new Thickness(1, 0, 0, 0));
                buttonGroup.SetValue(RadRibbonHorizontalButtonGroup.PaddingProperty, new Thickness(4, 0, 0, 0));
            }
            else
            {
                buttonGroup.SetValue(RadRibbonHorizontalButtonGroup.BorderThicknessProperty, new Thickness(0));
            }

            wrapPanel.Children.Add(buttonGroup);

            RegisterFrameworkElement(buttonGroup);

            return buttonGroup;
        }        

        public RadComboBox AddComboBoxToWrapPanel(string wrapPanelName, string newComboBoxName, string toolTipTitle, string toolTipDescription,
            double width, double height, double dropDownWidth, double maximumDropDownHeight, double fontSize)
        {
            // The wrap panel must already be registered under this name; GetWrapPanel gives null
            // for an unknown name.
            RadOrderedWrapPanel wrapPanel = GetWrapPanel(wrapPanelName);
            return AddComboBoxToWrapPanel(wrapPanel, newComboBoxName, toolTipTitle, toolTipDescription, width, height, dropDownWidth, maximumDropDownHeight, fontSize);
        }

        public RadComboBox AddComboBoxToWrapPanel(RadOrderedWrapPanel wrapPanel, string newComboBoxName, string toolTipTitle, string toolTipDescription,
            double width, double height, double dropDownWidth, double maximumDropDownHeight, double fontSize)
        {
            // NewRadComboBox sets size, alignment and tooltip; naming uniqueness is enforced when
            // RegisterFrameworkElement adds the name.
            RadComboBox comboBox = NewRadComboBox(newComboBoxName, toolTipTitle, toolTipDescription, width, height, dropDownWidth, maximumDropDownHeight, fontSize);

            wrapPanel.Children.Add(comboBox);

            RegisterFrameworkElement(comboBox);

            return comboBox;
        }

        public RadComboBox AddComboBoxToRibbonGroup(string ribbonGroupName, string newComboBoxName, string toolTipTitle, string toolTipDescription,
            double width, double height, double dropDownWidth, double maximumDropDownHeight, double fontSize)
        {
            RadRibbonGroup ribbonGroup = GetRibbonGroup(ribbonGroupName);
            return AddComboBoxToRibbonGroup(ribbonGroup, newComboBoxName, toolTipTitle, toolTipDescription, width, height, dropDownWidth, maximumDropDownHeight, fontSize);
        }

        public RadComboBox AddComboBoxToRibbonGroup(RadRibbonGroup ribbonGroup, string newComboBoxName, string toolTipTitle, string toolTipDescription,
            double width, double height, double dropDownWidth, double maximumDropDownHeight, double fontSize)
        {
            RadComboBox comboBox = NewRadComboBox(newComboBoxName, toolTipTitle, toolTipDescription, width, height, dropDownWidth, maximumDropDownHeight, fontSize);
           
            ribbonGroup.Items.Add(comboBox);

            RegisterFrameworkElement(comboBox);

            return comboBox;
        }

        /// <summary>
        /// Each top-strip addition first inserts an 8-pixel padding label at index 0 and then the
        /// control at index 0, so the newest control sits leftmost with its padding to its right.
        /// Starting empty: [pad1], then [combo, pad1]; a later button gives [btn, pad2, combo,
        /// pad1].
        /// </summary>
        public RadComboBox AddComboBoxToTopTabStrip(string newComboBoxName, string toolTipTitle, string toolTipDescription,
            double width, double height, double dropDownWidth, double maximumDropDownHeight, double fontSize)
        {
            RadComboBox comboBox = NewRadComboBox(newComboBoxName, toolTipTitle, toolTipDescription, width, height, dropDownWidth, maximumDropDownHeight, fontSize);

            // Relies on TabStripAdditionalContent being the horizontal StackPanel created by
            // InitializeTopTabStripAdditionalContent.
            StackPanel topTabStrip = Ribbon.TabStripAdditionalContent as StackPanel;
            AddTopTabStripPaddingElement();
            topTabStrip.Children.Insert(0, comboBox);

            RegisterFrameworkElement(comboBox);

            return comboBox;
        }

        /// <summary>
        /// Adds a button the the right the RadRibbonWindow's top header area (right next to the help button)
        /// </summary>
        /// <param name="ribbonUICommand"> The ribbon command to execute when the button is clicked or enter key is pressed with focus on the button.</param>
        /// <param name="buttonSize">The button size.</param>
        /// <param name="buttonStyle">The Button style.</param>
        /// <returns>The new Telerik button control.</returns>
        public Control AddButtonToTopTabStrip(IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle)
        {
            return AddButtonToTopTabStrip(ribbonUICommand, buttonSize, buttonStyle, string.Empty);
        }

        /// <summary>
        /// Adds a button the the right the RadRibbonWindow's top header area (right next to the help button)
        /// </summary>
        /// <param name="ribbonUICommand">The ribbon command to execute when the button is clicked or enter key is pressed with focus on the button.</param>
        /// <param name="buttonSize">The button size.</param>
        /// <param name="buttonStyle">The Button style.</param>
        /// <returns>The new Telerik button control.</returns>
        public Control AddButtonToTopTabStrip(IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle, string newButtonName)
        {
            return AddButtonToTopTabStrip(ribbonUICommand, buttonSize, buttonStyle, newButtonName, false);
        }

        /// <param name="ribbonUICommand"> The ribbon command to execute when the button is clicked or enter key is pressed with focus on the button.</param>
        /// <param name="buttonSize">The button size.</param>
        /// <param name="buttonStyle">The Button style.</param>
        public Control AddButtonToTopTabStrip(IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle, string newButtonName, bool betweenMinimizeAndHelp)
        {
            // Top-strip buttons are not passed to AfterAddButtonToRibbonTab, so they get no
            // tab-level key tip.
            IRibbonButton ribbonButton = NewButton(ribbonUICommand, string.Empty, buttonSize, buttonStyle, newButtonName, false);
            Control ribbonControl = ribbonButton as Control;
            // The second strip panel takes the button without any padding label; inserting at
            // index 0 again puts the newest button first.
            if (betweenMinimizeAndHelp)
            {
                (Ribbon.TabStripAdditionalContent2 as StackPanel).Children.Insert(0, ribbonControl);
            }
            else
            {
                StackPanel topTabStrip = Ribbon.TabStripAdditionalContent as StackPanel;
                AddTopTabStripPaddingElement();
                topTabStrip.Children.Insert(0, ribbonControl);
            }

            return ribbonControl;
        }

        public Control AddButtonToRibbonGroup(string ribbonGroupName, IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle)
        {
            return AddButtonToRibbonGroup(ribbonGroupName, ribbonUICommand, buttonSize, buttonStyle, string.Empty);
        }

        /// <summary>
        /// Adds a button with the given IRibbonUICommand to the RadRibbonGroup. A hot key will be assigned association will be made
        /// between the returned Telerik button control and the ribbonUICommand for the purpose of setting the enabled state of the
        /// button and binding the IRibbonUICommand to the click event for the button. The AddButtonToQuickAccessToolbar should be 
        /// called for buttons which are only to go in the Quick Access Toolbar bar. If a button must be added to the Quick Access
        /// toolbar and within a Ribbon Group, you must call both methods to properly implment the button.
        /// </summary>
        /// <param name="ribbonGroupName">The RadRibbonGroup name. This control must already exist.</param>
        /// <param name="ribbonUICommand">The ribbon command.</param>
        /// <param name="buttonSize">The button size.</param>
        /// <param name="buttonStyle">The button style.</param>
        /// <returns>The Telerik Control. You can cast to a RadRibbonSplitButton or RadRibbonToggleButton if neccessary.</returns>
        public Control AddButtonToRibbonGroup(string ribbonGroupName, IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle, string newButtonName)
        {
            // The group must already be registered; the overload below adds the button and its key
            // tip.
            RadRibbonGroup ribbonGroup = GetRibbonGroup(ribbonGroupName);
            return AddButtonToRibbonGroup(ribbonGroup, ribbonUICommand, buttonSize, buttonStyle, newButtonName);
        }

        /// <summary>
        /// Adds a button with the given IRibbonUICommand to the RadRibbonGroup. A hot key will be assigned association will be made
        /// between the returned Telerik button control and the ribbonUICommand for the purpose of setting the enabled state of the
        /// button and binding the IRibbonUICommand to the click event for the button. The AddButtonToQuickAccessToolbar should be 
        /// called for buttons which are only to go in the Quick Access Toolbar bar. If a button must be added to the Quick Access
        /// toolbar and within a Ribbon Group, you must call both methods to properly implment the button.
        /// </summary>
        /// <param name="ribbonGroup">The RadRibbonGroup. This control must already exist.</param>
        /// <param name="ribbonUICommand">The ribbon command.</param>
        /// <param name="buttonSize">The button size.</param>
        /// <param name="buttonStyle">The button style.</param>
        /// <returns>The Telerik Control. You can cast to a RadRibbonSplitButton or RadRibbonToggleButton if neccessary.</returns>
        public Control AddButtonToRibbonGroup(RadRibbonGroup ribbonGroup, IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle)
        {
            return AddButtonToRibbonGroup(ribbonGroup, ribbonUICommand, buttonSize, buttonStyle, string.Empty);
        }

        /// <summary>
        /// Adds a button with the given IRibbonUICommand to the RadRibbonGroup. A hot key will be assigned association will be made
        /// between the returned Telerik button control and the ribbonUICommand for the purpose of setting the enabled state of the
        /// button and binding the IRibbonUICommand to the click event for the button. The AddButtonToQuickAccessToolbar should be 
        /// called for buttons which are only to go in the Quick Access Toolbar bar. If a button must be added to the Quick Access
        /// toolbar and within a Ribbon Group, you must call both methods to properly implment the button.
        /// </summary>
        /// <param name="ribbonGroup">The RadRibbonGroup. This control must already exist.</param>
        /// <param name="ribbonUICommand">The ribbon command.</param>
        /// <param name="buttonSize">The button size.</param>
        /// <param name="buttonStyle">The button style.</param>
        /// <returns>The Telerik Control. You can cast to a RadRibbonSplitButton or RadRibbonToggleButton if neccessary.</returns>
        public Control AddButtonToRibbonGroup(RadRibbonGroup ribbonGroup, IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle, string newButtonName)
        {
            // NewButton handles naming, image, command binding, hot key, dispatcher and search
            // registration; this method only places the control and adds its key tip.
            IRibbonButton ribbonButton = NewButton(ribbonUICommand, string.Empty, buttonSize, buttonStyle, newButtonName, false);

            ribbonGroup.Items.Add(ribbonButton);

            AfterAddButtonToRibbonTab(ribbonUICommand, ribbonButton, buttonSize);

            return ribbonButton as Control;
        }

        /// <summary>
        /// Adds a RadRibbonButtonGroup to the given RadRibbonGroup.
        /// </summary>
        public RadRibbonButtonGroup AddButtonGroupToRibbonGroup(string ribbonGroupName, string newButtonGroupName)
        {
            RadRibbonGroup ribbonGroup = GetRibbonGroup(ribbonGroupName);
            return AddButtonGroupToRibbonGroup(ribbonGroup, newButtonGroupName);
        }

        /// <summary>
        /// Adds a RadRibbonButtonGroup to the given RadRibbonGroup.  A separator will be added before the button group if the
        /// separator before flag is set to true.
        /// </summary>
        public RadRibbonButtonGroup AddButtonGroupToRibbonGroup(string ribbonGroupName, string newButtonGroupName, bool separatorBefore)
        {
            RadRibbonGroup ribbonGroup = GetRibbonGroup(ribbonGroupName);
            return AddButtonGroupToRibbonGroup(ribbonGroup, newButtonGroupName, separatorBefore);
        }

        /// <summary>
        /// Adds a RadRibbonButtonGroup to the given RadRibbonGroup.
        /// </summary>
        public RadRibbonButtonGroup AddButtonGroupToRibbonGroup(RadRibbonGroup ribbonGroup, string newButtonGroupName)
        {
            return AddButtonGroupToRibbonGroup(ribbonGroup, newButtonGroupName, false);
        }

        /// <summary>
        /// Adds a RadRibbonButtonGroup to the given RadRibbonGroup.  A separator will be added before the button group if the
        /// separator before flag is set to true.
        /// </summary>        
        public RadRibbonButtonGroup AddButtonGroupToRibbonGroup(RadRibbonGroup ribbonGroup, string newButtonGroupName, bool separatorBefore)
        {
            newButtonGroupName = CheckControlName(newButtonGroupName);

            RadRibbonButtonGroup buttonGroup = new RadRibbonButtonGroup();
            buttonGroup.Name = newButtonGroupName;

            // The divider is a separate one-pixel Separator item placed in the group just before
            // the button group. It is neither named nor registered.
            if (separatorBefore)
            {
                Telerik.Windows.Controls.Separator spacerLine = new Telerik.Windows.Controls.Separator();
                spacerLine.Width = 1;
                ribbonGroup.Items.Add(spacerLine);
            }            

            ribbonGroup.Items.Add(buttonGroup);

            RegisterFrameworkElement(buttonGroup);

            return buttonGroup;
        }

        public Control AddButtonToButtonGroup(string buttonGroupName, IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle)
        {
            return AddButtonToButtonGroup(buttonGroupName, ribbonUICommand, buttonSize, buttonStyle, string.Empty);
        }

        public Control AddButtonToButtonGroup(string buttonGroupName, IRibbonUICommand ribbonUICommand, string buttonLabelOverride, ButtonSize buttonSize, ButtonStyle buttonStyle)
        {
            return AddButtonToButtonGroup(buttonGroupName, ribbonUICommand, buttonLabelOverride, buttonSize, buttonStyle, string.Empty);
        }

        public Control AddButtonToButtonGroup(string buttonGroupName, IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle, string newButtonName)
        {
            return AddButtonToButtonGroup(buttonGroupName, ribbonUICommand, string.Empty, buttonSize, buttonStyle, newButtonName);
        }

        public Control AddButtonToButtonGroup(string buttonGroupName, IRibbonUICommand ribbonUICommand, string buttonLabelOverride, ButtonSize buttonSize, ButtonStyle buttonStyle, string newButtonName)
        {
            RadRibbonButtonGroup buttonGroup = GetButtonGroup(buttonGroupName);
            return AddButtonToButtonGroup(buttonGroup, ribbonUICommand, buttonLabelOverride, buttonSize, buttonStyle, newButtonName);
        }

        public Control AddButtonToButtonGroup(RadRibbonButtonGroup buttonGroup, IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle)
        {
            return AddButtonToButtonGroup(buttonGroup, ribbonUICommand, buttonSize, buttonStyle, string.Empty);
        }

        public Control AddButtonToButtonGroup(RadRibbonButtonGroup buttonGroup, IRibbonUICommand ribbonUICommand, string buttonLabelOverride, ButtonSize buttonSize, ButtonStyle buttonStyle)
        {
            return AddButtonToButtonGroup(buttonGroup, ribbonUICommand, buttonLabelOverride, buttonSize, buttonStyle, string.Empty);
        }

        public Control AddButtonToButtonGroup(RadRibbonButtonGroup buttonGroup, IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle, string newButtonName)
        {
            return AddButtonToButtonGroup(buttonGroup, ribbonUICommand, string.Empty, buttonSize, buttonStyle, newButtonName);
        }

        public Control AddButtonToButtonGroup(RadRibbonButtonGroup buttonGroup, IRibbonUICommand ribbonUICommand, string buttonLabelOverride, ButtonSize buttonSize, ButtonStyle buttonStyle, string newButtonName)
        {
            IRibbonButton ribbonButton = NewButton(ribbonUICommand, buttonLabelOverride, buttonSize, buttonStyle, newButtonName, false);

            Control ribbonControl = ribbonButton as Control;

            // Large buttons inside a button group get 3 extra pixels on each side. The Large
            // setter has already set Padding to (0,6,0,0), so the result is (3,6,3,0).
            if (buttonSize == ButtonSize.Large)
            {
                ribbonControl.Padding = new Thickness(
                    ribbonControl.Padding.Left + 3,
                    ribbonControl.Padding.Top,
                    ribbonControl.Padding.Right + 3,
                    ribbonControl.Padding.Bottom);
            }

            buttonGroup.Children.Add(ribbonControl);

            AfterAddButtonToRibbonTab(ribbonUICommand, ribbonButton, buttonSize);

            return ribbonControl;            
        }

        public Control AddButtonToHorizontalButtonGroup(string buttonGroupName, IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle)
        {
            return AddButtonToHorizontalButtonGroup(buttonGroupName, ribbonUICommand, buttonSize, buttonStyle, string.Empty);
        }

        public Control AddButtonToHorizontalButtonGroup(string buttonGroupName, IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle, string newButtonName)
        {
            RadRibbonHorizontalButtonGroup buttonGroup = GetHorizontalButtonGroup(buttonGroupName);
            return AddButtonToHorizontalButtonGroup(buttonGroup, ribbonUICommand, buttonSize, buttonStyle, newButtonName);
        }

        public Control AddButtonToHorizontalButtonGroup(RadRibbonHorizontalButtonGroup buttonGroup, IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle)
        {
            return AddButtonToHorizontalButtonGroup(buttonGroup, ribbonUICommand, buttonSize, buttonStyle, string.Empty);
        }

        public Control AddButtonToHorizontalButtonGroup(RadRibbonHorizontalButtonGroup buttonGroup, IRibbonUICommand ribbonUICommand, ButtonSize buttonSize, ButtonStyle buttonStyle, string newButtonName)
        {
            IRibbonButton ribbonButton = NewButton(ribbonUICommand, string.Empty, buttonSize, buttonStyle, newButtonName, false);

            buttonGroup.Items.Add(ribbonButton);

            AfterAddButtonToRibbonTab(ribbonUICommand, ribbonButton, buttonSize);

            return ribbonButton as Control;
        }

        public RadMenuItem AddMenuItemToDropDownButton(string existingButtonName, IRibbonUICommand ribbonUICommand, bool separatorAfter)
        {
            return AddMenuItemToDropDownButton(existingButtonName, ribbonUICommand, separatorAfter, string.Empty);
        }

        public RadMenuItem AddMenuItemToDropDownButton(string existingButtonName, IRibbonUICommand ribbonUICommand, bool separatorAfter, string newMenuItemName)
        {
            Control existingButton = GetButton(existingButtonName);
            return AddMenuItemToDropDownButton(existingButton, ribbonUICommand, separatorAfter, newMenuItemName);
        }

        public RadMenuItem AddMenuItemToDropDownButton(Control existingButton, IRibbonUICommand ribbonUICommand, bool separatorAfter)
        {
            return AddMenuItemToDropDownButton(existingButton, ribbonUICommand, separatorAfter, string.Empty); 
        }

        /// <summary>
        /// The button must have come from NewButton: its style entry decides which menu is used,
        /// and CheckButtonIsDropDown throws NotSupportedException for Regular, RegularTextOnly and
        /// Toggle styles. For DropDownToggle buttons the command's tooltip title is also required
        /// whenever it carries a valid hot key.
        /// </summary>
        public RadMenuItem AddMenuItemToDropDownButton(Control existingButton, IRibbonUICommand ribbonUICommand, bool separatorAfter, string newMenuItemName)
        {
            RibbonButtonStyleInfo ribbonStyleInfo = GetButtonStyleInfo(existingButton as IRibbonButton);

            CheckButtonIsDropDown(ribbonStyleInfo);
            CheckAllRequiredParametersForDropDownToggleButton(ribbonStyleInfo, ribbonUICommand.ToolTipTitle, ribbonUICommand.HotKey);

            RadMenuItem menuItem = null;

            // Toggle split buttons get a RadToggleMenuItem bound to the owning button so picking
            // it can change the button's default command; the other drop-down styles get a plain
            // item.
            if (ribbonStyleInfo.ButtonStyle == ButtonStyle.DropDownToggle)
            {                
                menuItem = NewToggleMenuItem(ribbonUICommand, (RadRibbonToggleSplitButton)existingButton, newMenuItemName);
            }
            else
            {
                menuItem = NewMenuItem(ribbonUICommand, newMenuItemName, false, false);
            }

            // AddTopLevelMenuItem wires the close handler, numbers the access key, adds the
            // optional separator and may make this item the toggle button's default.
            AddTopLevelMenuItem(existingButton, ribbonStyleInfo, menuItem, separatorAfter);

            // The menu item's command is registered here; NewButton registered only the button's
            // own command.
            RegisterControlHotKey(ribbonUICommand);
            RegisterDispatcherElement(ribbonUICommand);
            RegisterFrameworkElement(menuItem);

            // Search results can then lead to this menu item as well as to any button bound to the
            // same command.
            RibbonSearchManager.AddReferenceToCommand(ribbonUICommand, menuItem);

            return menuItem;
        }

        public RadMenuItem AddCheckedMenuItemToDropDownButton(string existingButtonName, IRibbonUICommand ribbonUICommand, bool separatorAfter)
        {
            return AddCheckedMenuItemToDropDownButton(existingButtonName, ribbonUICommand, separatorAfter, string.Empty);
        }

        public RadMenuItem AddCheckedMenuItemToDropDownButton(Control existingButton, IRibbonUICommand ribbonUICommand, bool separatorAfter)
        {
            return AddCheckedMenuItemToDropDownButton(existingButton, ribbonUICommand, separatorAfter, string.Empty);
        }

        public RadMenuItem AddCheckedMenuItemToDropDownButton(string existingButtonName, IRibbonUICommand ribbonUICommand, bool separatorAfter, string newMenuItemName)
        {
            Control existingButton = GetButton(existingButtonName);
            return AddCheckedMenuItemToDropDownButton(existingButton, ribbonUICommand, separatorAfter, newMenuItemName);
        }

        /// <summary>
        /// Checked items are refused for DropDownToggle buttons, whose items are toggle items
        /// already. The true flag makes NewMenuItem omit the icon and link the command as a checked
        /// menu.
        /// </summary>
        public RadMenuItem AddCheckedMenuItemToDropDownButton(Control existingButton, IRibbonUICommand ribbonUICommand, bool separatorAfter, string newMenuItemName)
        {
            RibbonButtonStyleInfo ribbonStyleInfo = GetButtonStyleInfo(existingButton as IRibbonButton);

            CheckButtonIsDropDown(ribbonStyleInfo);
            CheckButtonIsNotDropDownToggle(ribbonStyleInfo);

            RadMenuItem menuItem = NewMenuItem(ribbonUICommand, newMenuItemName, true, false);

            AddTopLevelMenuItem(existingButton, ribbonStyleInfo, menuItem, separatorAfter);

            RegisterControlHotKey(ribbonUICommand);
            RegisterDispatcherElement(ribbonUICommand);
            RegisterFrameworkElement(menuItem);

            RibbonSearchManager.AddReferenceToCommand(ribbonUICommand, menuItem);

            return menuItem;
        }

        public RadMenuItem AddMenuItemToMenuItem(string existingMenuItemName, IRibbonUICommand ribbonUICommand, bool separatorAfter)
        {
            return AddMenuItemToMenuItem(existingMenuItemName, ribbonUICommand, separatorAfter, string.Empty);
        }

        public RadMenuItem AddMenuItemToMenuItem(string existingMenuItemName, IRibbonUICommand ribbonUICommand, bool separatorAfter, string newMenuItemName)
        {
            RadMenuItem existingMenuItem = GetMenuItem(existingMenuItemName);
            return AddMenuItemToMenuItem(existingMenuItem, ribbonUICommand, separatorAfter, newMenuItemName);
        }

        public RadMenuItem AddMenuItemToMenuItem(RadMenuItem existingMenuItem, IRibbonUICommand ribbonUICommand, bool separatorAfter)
        {
            return AddMenuItemToMenuItem(existingMenuItem, ribbonUICommand, separatorAfter, string.Empty);
        }

        /// <summary>
        /// Nests a SubMenuItem under an existing item. Parents that are RadToggleMenuItem, which
        /// belong to toggle split buttons, are refused with NotSupportedException.
        /// </summary>
        public RadMenuItem AddMenuItemToMenuItem(RadMenuItem existingMenuItem, IRibbonUICommand ribbonUICommand, bool separatorAfter, string newMenuItemName)
        {
            newMenuItemName = CheckControlName(newMenuItemName);

            if (existingMenuItem is RadToggleMenuItem)
            {
                throw new System.NotSupportedException("Nested menu items for the RadRibbonToggleSplitButton (ButtonStyle = DropDownToggle) not yet supported.");
            }

            RadMenuItem menuItem = NewMenuItem(ribbonUICommand, newMenuItemName, false, true);

            // NewMenuItem with isSubMenuItem set returns a SubMenuItem, so the as-cast yields the
            // new item and AddSubLevelMenuItem can record its parent.
            AddSubLevelMenuItem(existingMenuItem, menuItem as SubMenuItem, separatorAfter);

            RegisterControlHotKey(ribbonUICommand);
            RegisterDispatcherElement(ribbonUICommand);
            RegisterFrameworkElement(menuItem);

            RibbonSearchManager.AddReferenceToCommand(ribbonUICommand, menuItem);

            return menuItem;
        }

        public void RemoveMenuItemFromMenuItem(string parentMenuItemName, string childMenuItemName, IRibbonUICommand ribbonUICommand)
        {
            RadMenuItem parentMenuItem = GetMenuItem(parentMenuItemName);
            RadMenuItem childMenuItem = GetMenuItem(childMenuItemName);
            RemoveMenuItemFromMenuItem(parentMenuItem, childMenuItem, ribbonUICommand);
        }

        /// <summary>
        /// Does nothing unless the child is a direct item of the parent. CleanUpSeparators runs
        /// before Remove because it finds neighbouring separators from the child's current index.
        /// </summary>
        public void RemoveMenuItemFromMenuItem(RadMenuItem parentMenuItem, RadMenuItem childMenuItem, IRibbonUICommand ribbonUICommand)
        {
            if (parentMenuItem.Items.Contains(childMenuItem))
            {
                CleanUpSeparators(parentMenuItem.Items, childMenuItem);
                parentMenuItem.Items.Remove(childMenuItem);
                // Unregistering frees the name, so a later add may reuse it.
                UnregisterFrameworkElement(childMenuItem);

                RibbonSearchManager.RemoveReferenceToCommand(ribbonUICommand, childMenuItem);

                // The linked command stops tracking the removed control.
                if (ribbonUICommand is IRibbonLinkedUICommand)
                {
                    ((IRibbonLinkedUICommand)ribbonUICommand).RemoveLinkedControl(childMenuItem);
                }
            }
        }

        public void RemoveMenuItemFromDropDownButton(string parentButtonName, string menuItemName, IRibbonUICommand ribbonUICommand)
        {
            Control parentButton = GetButton(parentButtonName);
            RadMenuItem menuItem = GetMenuItem(menuItemName);
            RemoveMenuItemFromDropDownButton(parentButton, menuItem, ribbonUICommand);
        }

        /// <summary>
        /// Removes a top-level item from a drop-down button's menu. The menu is fetched with no
        /// close handler; a button whose menu is null or does not hold the item is left as it is.
        /// </summary>
        public void RemoveMenuItemFromDropDownButton(Control parentButton, RadMenuItem menuItem, IRibbonUICommand ribbonUICommand)
        {
            RibbonButtonStyleInfo ribbonStyleInfo = GetButtonStyleInfo(parentButton as IRibbonButton);
            CheckButtonIsDropDown(ribbonStyleInfo);

            RadContextMenu contextMenu = TelerikLibrary.GetContextMenu(parentButton, ribbonStyleInfo, null);
            if (contextMenu != null && contextMenu.Items.Contains(menuItem))
            {
                CleanUpSeparators(contextMenu.Items, menuItem);
                contextMenu.Items.Remove(menuItem);
                UnregisterFrameworkElement(menuItem);

                RibbonSearchManager.RemoveReferenceToCommand(ribbonUICommand, menuItem);

                if (ribbonUICommand is IRibbonLinkedUICommand)
                {
                    ((IRibbonLinkedUICommand)ribbonUICommand).RemoveLinkedControl(menuItem);
                }
            }
        }

        public Control AddQuickAccessToolbarButton(IRibbonUIButton ribbonUIButton)
        {
            return AddQuickAccessToolbarButton(ribbonUIButton, string.Empty);
        }

        public Control AddQuickAccessToolbarButton(IRibbonUIButton ribbonUIButton, string newButtonName)
        {
            // QAT buttons are always small, and the true flag gives them tooltips anchored at the
            // mouse pointer.
            IRibbonButton ribbonButton = NewButton(ribbonUIButton.AssociatedCommand, string.Empty, ButtonSize.Small, ribbonUIButton.ButtonStyle, newButtonName, true);

            Ribbon.QuickAccessToolBar.Items.Add(ribbonButton);

            Control ribbonControl = ribbonButton as Control;

            // Ribbon debugging outlines each QAT control in red so its bounds can be seen.
            if (RibbonExternalConfiguration.Instance.RibbonDebuggingEnabled)
            {
                ribbonControl.BorderThickness = new Thickness(1);
                ribbonControl.BorderBrush = Brushes.Red;
            }

            // Hidden entries are still created and tracked, so the customization menu can list
            // them unchecked and bring them back.
            if (!ribbonUIButton.IsVisible)
            {
                ribbonControl.Visibility = Visibility.Collapsed;
            }

            // EnsureConsistentQuickAccessToolBarSeparatorVisibility later collapses separators
            // that end up with no visible button before them.
            if (ribbonUIButton.SeparatorAfter)
            {
                Ribbon.QuickAccessToolBar.Items.Add(new RadMenuSeparatorItem());
            }

            // The tracked list feeds the customization menu, and AssociatedUIElement lets
            // visibility toggles reach the actual toolbar control.
            QATRibbonUIElements.Add(ribbonUIButton);

            ribbonUIButton.AssociatedUIElement = ribbonControl;

            return ribbonControl;
        }

        /// <summary>
        /// Swaps a replacement model in for the entry with the same AssociatedCommandName in both
        /// the customization menu and the tracked list, then applies its visibility. The
        /// replacement's AssociatedUIElement must already point at the toolbar control, since its
        /// Visibility is set directly.
        /// </summary>
        public void UpdateQuickAccessToolbarButton(IRibbonUIButton ribbonUIButton)
        {
            UpdateQATContextMenuItem(ribbonUIButton);
            UpdateQATRibbonUIElements(ribbonUIButton);

            if (ribbonUIButton.IsVisible)
            {
                ribbonUIButton.AssociatedUIElement.Visibility = Visibility.Visible;
            }
            else
            {
                ribbonUIButton.AssociatedUIElement.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Plain command items close the Backstage when clicked. Commands that supply a Backstage
        /// page must use AddBackStageItemTabType; passing one here throws ArgumentException.
        /// </summary>
        public RadRibbonBackstageItem AddBackStageItemButtonType(IRibbonUICommand ribbonUICommand, bool separatorAfter)
        {
            if (ribbonUICommand is IRibbonBackstageUICommand)
            {
                throw new ArgumentException("ribbonUICommand implements IRibbonBackstageUICommand. Please use the AddBackStageItemTabType method.");
            }

            RadRibbonBackstageItem backstageItem = AddBackstageItem(ribbonUICommand, separatorAfter, true);

            RibbonSearchManager.AddReferenceToCommand(ribbonUICommand, backstageItem);

            return backstageItem;
        }

        /// <summary>
        /// The page's labels are restyled before it is attached, and the item becomes selectable so
        /// the page shows when chosen. Each command used inside the page is linked to the item and
        /// indexed in search under the item's header, so searching for such a command leads to this
        /// page.
        /// </summary>
        public RadRibbonBackstageItem AddBackStageItemTabType(IRibbonBackstageUICommand backstageUICommand, bool separatorAfter)
        {
            UserControl userControl = backstageUICommand.GetBackstageUserControl();
            if (userControl == null)
            {
                throw new ArgumentException("backstageUICommand must answer a valid UserControl.");
            }

            ApplyThemeLabelColors(userControl);            

            RadRibbonBackstageItem backstageItem = AddBackstageItem(backstageUICommand, separatorAfter, false);
            userControl.Padding = new Thickness(2, 30, 2, 2);
            backstageItem.IsSelectable = true;
            backstageItem.Content = userControl;

            foreach (IRibbonUICommand ribbonUICommand in backstageUICommand.BackstageUserControlCommands)
            {
                if (ribbonUICommand is IRibbonLinkedUICommand)
                {
                    ((IRibbonLinkedUICommand)ribbonUICommand).AddLinkedBackstageItem(backstageItem);
                }

                // Header holds the cleaned label set by AddBackstageItem.
                string labelOverride = backstageItem.Header.ToString();

                RibbonSearchManager.AddReferenceToCommand(ribbonUICommand, backstageItem, labelOverride);
            }            

            return backstageItem;
        }

        /// <summary>
        /// A null command leaves the group untouched. Otherwise the launcher is shown and bound,
        /// the group's tooltip becomes the command's, and the hot key, key tip and search entry all
        /// point at the group itself.
        /// </summary>
        public void AddDialogLauncherToRibbonGroup(string ribbonGroupName, IRibbonUICommand ribbonUICommand)
        {
            RadRibbonGroup ribbonGroup = GetRibbonGroup(ribbonGroupName);

            if (ribbonUICommand != null)
            {
                ribbonGroup.DialogLauncherVisibility = Visibility.Visible;
                ribbonGroup.DialogLauncherCommand = ribbonUICommand;

                if (ribbonUICommand is IRibbonLinkedUICommand)
                {
                    ((IRibbonLinkedUICommand)ribbonUICommand).AddLinkedRibbonGroup(ribbonGroup);
                }

                // Set before the screen tip is built so the tooltip mentions the hot key only when
                // it will actually be processed.
                ribbonUICommand.UseHotKeyInToolTip = GetShouldProcessHotKey(ribbonUICommand.HotKey);

                SetFrameworkElementScreenTip(ribbonGroup, ribbonUICommand.GetCleanToolTipTitle(), ribbonUICommand.GetCleanToolTipDescription(), false);

                if (KeyboardNavigationSupportLevelIncludes(KeyNavSupportFlags.DialogLaunchers))
                {
                    // Registered as a small control, using the command label as key-tip text.
                    RibbonKeyTipManager.RegisterTabLevelControl(ribbonGroup, ribbonUICommand.Label, ButtonSize.Small);
                }

                RegisterControlHotKey(ribbonUICommand);
                RegisterDispatcherElement(ribbonUICommand);

                RibbonSearchManager.AddReferenceToCommand(ribbonUICommand, ribbonGroup);
            }
        }

        /// <summary>
        /// Hides and unbinds the launcher only when one is bound; the named group must exist.
        /// </summary>
        public void RemoveDialogLauncherFromRibbonGroup(string ribbonGroupName)
        {
            RadRibbonGroup ribbonGroup = GetRibbonGroup(ribbonGroupName);
            if (ribbonGroup.DialogLauncherCommand != null)
            {
                ribbonGroup.DialogLauncherVisibility = Visibility.Collapsed;
                ribbonGroup.DialogLauncherCommand = null;
            }
        }

        /// <summary>
        /// Returns null for an unregistered name; a name registered for another kind of element
        /// fails with InvalidCastException from the direct cast. The same holds for the group, wrap
        /// panel and button-group getters below.
        /// </summary>
        public RadRibbonTab GetRibbonTab(string tabName)
        {
            if (!GetControlExists(tabName))
            {
                return null;
            }
            
            return (RadRibbonTab)RibbonFrameworkElements[tabName];
        }

        public RadRibbonGroup GetRibbonGroup(string ribbonGroupName)
        {
            if (!GetControlExists(ribbonGroupName))
            {
                return null;
            }

            return (RadRibbonGroup)RibbonFrameworkElements[ribbonGroupName];
        }

        public RadOrderedWrapPanel GetWrapPanel(string wrapPanelName)
        {
            if (!GetControlExists(wrapPanelName))
            {
                return null;
            }

            return (RadOrderedWrapPanel)RibbonFrameworkElements[wrapPanelName];
        }

        public RadRibbonButtonGroup GetButtonGroup(string buttonGroupName)
        {
            if (!GetControlExists(buttonGroupName))
            {
                return null;
            }

            return (RadRibbonButtonGroup)RibbonFrameworkElements[buttonGroupName];
        }

        public RadRibbonHorizontalButtonGroup GetHorizontalButtonGroup(string buttonGroupName)
        {
            if (!GetControlExists(buttonGroupName))
            {
                return null;
            }

            return (RadRibbonHorizontalButtonGroup)RibbonFrameworkElements[buttonGroupName];
        }

        /// <summary>
        /// Unlike the plain casts above, a name registered for another kind of element raises an
        /// Exception that names the control.
        /// </summary>
        public RadComboBox GetComboBox(string comboBoxName)
        {
            if (!GetControlExists(comboBoxName))
            {
                return null;
            }

            FrameworkElement frameworkElement = RibbonFrameworkElements[comboBoxName];
            if (!(frameworkElement is RadComboBox))
            {
                throw new Exception("Not a combo box element: " + comboBoxName);
            }

            return frameworkElement as RadComboBox;
        }

        /// <summary>
        /// We are returning a Control so that the enabled and visible property can be accessed by the parent form.
        /// </summary>
        public Control GetButton(string buttonName)
        {
            if (!GetControlExists(buttonName))
            {
                return null;
            }

            // A registered element counts as a button only if it implements IRibbonButton and has
            // a style entry from RegisterButton; anything else registered under the name throws.
            FrameworkElement frameworkElement = RibbonFrameworkElements[buttonName];
            if (frameworkElement is IRibbonButton)
            {
                IRibbonButton ribbonButton = (IRibbonButton)frameworkElement;
                if (GetButtonStyleInfo(ribbonButton) != null)
                {
                    return frameworkElement as Control;
                }
            }

            throw new Exception("Not a button element: " + buttonName);
        }

        public RadMenuItem GetMenuItem(string menuItemName)
        {
            if (!GetControlExists(menuItemName))
            {
                return null;
            }

            FrameworkElement frameworkElement = RibbonFrameworkElements[menuItemName];
            if (frameworkElement is RadMenuItem)
            {
                return frameworkElement as RadMenuItem;
            }

            throw new Exception("Not a menu item:  " + menuItemName);
        }
        
        /// <summary>
        /// Lookup is by control instance; controls not created through NewButton give null.
        /// </summary>
        public RibbonButtonStyleInfo GetButtonStyleInfo(IRibbonButton button)
        {
            if (ButtonInformation.ContainsKey(button))
            {
                return ButtonInformation[button];
            }

            return null;
        }

        public RadRibbonBackstageItem GetBackStageItem(string backStageItemName)
        {
            if (!GetControlExists(backStageItemName))
            {
                return null;
            }

            FrameworkElement frameworkElement = RibbonFrameworkElements[backStageItemName];
            if (frameworkElement is RadRibbonBackstageItem)
            {
                return frameworkElement as RadRibbonBackstageItem;
            }

            throw new Exception("Not a back stage item element: " + backStageItemName);
        }
        
        public void UpdateWindowTitle(string windowTitleText)
        {
            Ribbon.Title = windowTitleText;
        }

        public void SaveRibbonSettings()
        {            
            // Callbacks supply the application's own storage elements; the builder's two managers
            // are appended to that list before saving.
            IList<IStorageElement> storageElements = RibbonCallbacks.GetRibbonStorageElements();

            IStorageWriteContext storageWriteContext = RibbonCallbacks.GetStorageWriteContext();

            storageElements.Add(RibbonGlobalUserSettingsManager);
            storageElements.Add(DropDownToggleSettingsManager);

            // Must precede the save so the file holds each toggle button's current default command
            // rather than the set loaded at startup.
            UpdateDropDownToggleSettingsManager();

            StorageManagerHelper.SaveStorageManager(RibbonSettingsStorageManager, RibbonSettingsStorageFile, storageWriteContext);
        }

        /// <summary>
        /// Call once after all Add calls: separators and key tips need the final item set, and the
        /// toggle defaults recorded here are the commands buttons had at layout time, before stored
        /// user choices are applied.
        /// </summary>
        public void AfterRibbonLayoutComplete()
        {
            EnsureConsistentQuickAccessToolBarSeparatorVisibility();

            if (KeyboardNavigationSupportLevelIncludes(KeyNavSupportFlags.QuickAccessToolbar))
            {
                RibbonKeyTipManager.UpdateQuickAccessToolbarKeyTips(Ribbon.QuickAccessToolBar.Items);
            }

            if (KeyboardNavigationSupportLevelIncludes(KeyNavSupportFlags.TabsAndControls))
            {
                RibbonKeyTipManager.AfterAllTabLevelControlsRegistered();
            }

            //  RibbonGlobalUserSettingsManager defaults have been initialized at this point. We need to initialize the 
            //  DropDownToggleSettingsManager defaults before we set up the user settings.
            UpdateDropDownToggleSettingsManagerDefaults();            

            // Assign the non-default commands back to the DropDownToggle buttons (if they exist).
            ApplyDropDownToggleButtonDefaultCommands();            
        }

        /// <summary>
        /// Stored minimized state and toolbar position are applied before the change handlers are
        /// attached, so applying them does not pass through those handlers. The initial tab is
        /// reported through SetCurrentRibbonTab, with "None" as the old name, before
        /// SelectionChanged is subscribed.
        /// </summary>
        public void AfterParentFormLoaded()
        {
            ApplyRibbonGlobalUserSettings();

            Ribbon.MinimizedChanged += new EventHandler<RadRoutedEventArgs>(Ribbon_MinimizedChanged);
            Ribbon.ToolBarPositionChanged += new EventHandler<RadRoutedEventArgs>(Ribbon_ToolBarPositionChanged);
            SetCurrentRibbonTab(Ribbon.SelectedTab);
            Ribbon.ApplicationMenuOpenStateChanged += new EventHandler<RadRoutedEventArgs>(Ribbon_ApplicationMenuOpenStateChanged);
            Ribbon.SelectionChanged += new RadSelectionChangedEventHandler(Ribbon_SelectionChanged);
        }

        /// <summary>
        /// Restores every storage element that is a RibbonCustomizationManagerBase, including the
        /// builder's two managers, then pushes global settings and toggle defaults back onto the
        /// ribbon. AfterResetRibbonSettings is the follow-up for separator and key-tip refresh.
        /// </summary>
        public void ResetRibbonSettings()
        {
            IList<IStorageElement> storageElements = RibbonCallbacks.GetRibbonStorageElements();
            storageElements.Add(RibbonGlobalUserSettingsManager);
            storageElements.Add(DropDownToggleSettingsManager);

            foreach (IStorageElement storageElement in storageElements)                                            
            {
                if (storageElement is RibbonCustomizationManagerBase)
                {
                    ((RibbonCustomizationManagerBase)storageElement).ResetToDefaults();
                }
            }            

            ApplyRibbonGlobalUserSettings();            

            ApplyDropDownToggleButtonDefaultCommands();   
        }

        public void AfterResetRibbonSettings()
        {
            EnsureConsistentQuickAccessToolBarSeparatorVisibility();

            if (KeyboardNavigationSupportLevelIncludes(KeyNavSupportFlags.QuickAccessToolbar))
            {
                RibbonKeyTipManager.UpdateQuickAccessToolbarKeyTips(Ribbon.QuickAccessToolBar.Items);
            }
        }

        /// <summary>
        /// Gives an empty string when the button is not a DropDownToggle or has no default command.
        /// GetButton gives null for an unknown name and throws for a name that is not a button.
        /// </summary>
        public string GetDefaultCommandNameForDropDownToggleButton(string buttonName)
        {
            Control button = GetButton(buttonName);

            if (button != null && button is RadRibbonToggleSplitButton)
            {
                IRibbonUICommand defaultCommand = ((RadRibbonToggleSplitButton)button).DefaultCommand;

                if (defaultCommand == null)
                {
                    return string.Empty;
                }

                return defaultCommand.Name;
            }
            return string.Empty;
        }

        #endregion

        #region Internal (to package) Methods

        /// <summary>
        /// Returns true only when a registered command ran. Nothing runs while the search box is
        /// active, the parent window is disabled or the form is locked down. Which table is read
        /// depends on whether the Backstage is open, so Backstage and ribbon hot keys fire only in
        /// their own state. The text from RibbonHotKeyHelper.ToString must equal the
        /// RibbonHotKey.ToString used at registration for a key to match.
        /// </summary>
        internal bool HandleRadRibbonKeyPress(Key key, ModifierKeys modifierKeys)
        {
            if (GetShouldBlockHotKey())
            {
                return false;
            }

            string hotKeyString = RibbonHotKeyHelper.ToString(modifierKeys, key);
            if (Ribbon.IsBackstageOpen)
            {
                if (BackstageHotKeyRegister.ContainsKey(hotKeyString))
                {
                    // Commands are executed with a null parameter.
                    BackstageHotKeyRegister[hotKeyString].Execute(null);
                    return true;
                }
            }
            else
            {
                if (RibbonHotKeyRegister.ContainsKey(hotKeyString))
                {
                    RibbonHotKeyRegister[hotKeyString].Execute(null);
                    return true;
                }
            }

            return false;
        }

        internal void SetFocusToRibbon()
        {
            Ribbon.Focus();
        }

        #endregion

        #region Hot Key Helper Methods

        /// <summary>
        /// Any one of three conditions blocks hot keys; all must be clear for
        /// HandleRadRibbonKeyPress to look up a command.
        /// </summary>
        private bool GetShouldBlockHotKey()
        {
            if (RibbonSearchManager.SearchComboIsActive)
            {
                return true;
            }

            // Uses the Win32 IsWindowEnabled on the parent form's handle, which reports false
            // while the window is disabled, for example by a modal dialog.
            if (!User32Dll.IsWindowEnabled(RibbonCallbacks.ParentFormHandle))
            {
                return true;
            }

            if (RibbonCallbacks.IsParentFormInLockDown)
            {
                return true;
            }

            return false;
        }                                

        /// <summary>
        /// A hot key counts only when HotKeys support is enabled and the key is a valid shortcut.
        /// The same result sets UseHotKeyInToolTip, so tooltips and menu headers show only keys
        /// that will work.
        /// </summary>
        private bool GetShouldProcessHotKey(RibbonHotKey hotKey)
        {
            if (!KeyboardNavigationSupportLevelIncludes(KeyNavSupportFlags.HotKeys))
            {
                return false;
            }

            if (!hotKey.IsValidShortCut)
            {
                return false;
            }

            return true;
        }        

        private void RegisterControlHotKey(IRibbonUICommand ribbonUICommand)
        {
            RegisterControlHotKey(ribbonUICommand, false);
        }

        /// <summary>
        /// The first command registered for a given key text wins; later commands with the same key
        /// are skipped without error. allowWhenBackstageIsOpen picks the Backstage table instead of
        /// the ribbon table, never both.
        /// </summary>
        private void RegisterControlHotKey(IRibbonUICommand ribbonUICommand, bool allowWhenBackstageIsOpen)
        {
            if (!GetShouldProcessHotKey(ribbonUICommand.HotKey))
            {
                return;
            }            

            if (allowWhenBackstageIsOpen)
            {
                if (!BackstageHotKeyRegister.ContainsKey(ribbonUICommand.HotKey.ToString()))
                {
                    BackstageHotKeyRegister.Add(ribbonUICommand.HotKey.ToString(), ribbonUICommand);
                }
            }
            else
            {
                if (!RibbonHotKeyRegister.ContainsKey(ribbonUICommand.HotKey.ToString()))
                {
                    RibbonHotKeyRegister.Add(ribbonUICommand.HotKey.ToString(), ribbonUICommand);
                }
            }   
        }

        #endregion

        #region Initialization Methods

        /// <summary>
        /// Order matters: localization and theme are set before controls are built, settings load
        /// before any chrome, and InitializeTabStrip creates the search manager that
        /// InitializeKeyboardSupport reads for the search hot key.
        /// </summary>
        private void InitializeRibbon(string applicationName)
        {
            InitializeLocalizationSupport();

            InitializeTheme();

            LoadRibbonSettings();

            // Small buttons stack three per column in collapsible panels.
            RadCollapsiblePanel.SetSmallButtonsPerColumn(Ribbon, 3);

            // The application button takes the same localized text later given to the File tab key
            // tip. ApplicationName is blanked and the caption is set through Title by
            // UpdateWindowTitle instead.
            Ribbon.ApplicationButtonContent = TextManager.Current["hfui_fileTabText"];
            Ribbon.AllowDrop = true;
            Ribbon.ApplicationName = string.Empty;

            UpdateWindowTitle(applicationName);

            InitializeQuickAccessToolBar();
            InitializeBackStage();
            InitializeTabStrip();
            InitializeFocusSettings();
            InitializeKeyboardSupport();
            InitializeHelpButton();
        }

        private void InitializeLocalizationSupport()
        {
            LocalizationManager.Manager = new RibbonLocalizationManager();
        }

        private void LoadRibbonSettings()
        {
            // The two builder managers are added on every load, whatever elements the callbacks
            // return.
            IList<IStorageElement> storageElements = RibbonCallbacks.GetRibbonStorageElements();
            
            // We always add these default settings.

            storageElements.Add(RibbonGlobalUserSettingsManager);
            storageElements.Add(DropDownToggleSettingsManager);

            // Each element caches its defaults before the stored file is read, so ResetToDefaults
            // later has the built-in values to return to.
            foreach (IStorageElement storageElement in storageElements)
            {
                ((RibbonCustomizationManagerBase)storageElement).CacheDefaultElements();
            }

            IStorageWriteContext storageWriteContext = RibbonCallbacks.GetStorageWriteContext();
            StorageManagerHelper.ReadStorageManager(RibbonSettingsStorageManager, RibbonSettingsStorageFile, storageElements, storageWriteContext, true);
        }

        private void InitializeTheme()
        {
            // The theme is set for the whole application and again directly on the ribbon.
            StyleManager.ApplicationTheme = TelerikTheme;

            //Set the same theme for RadRibbonView
            StyleManager.SetTheme(Ribbon, TelerikTheme);
        }        

        /// <summary>
        /// Focusable false keeps the toolbar out of keyboard focus; the Loaded handler builds its
        /// customization menu.
        /// </summary>
        private void InitializeQuickAccessToolBar()
        {
            Ribbon.QuickAccessToolBar = new QuickAccessToolBar();
            Ribbon.QuickAccessToolBar.Loaded += new RoutedEventHandler(QuickAccessToolBar_Loaded);
            Ribbon.QuickAccessToolBar.Focusable = false;
        }        

        /// <summary>
        /// The back-arrow item is added here, before any AddBackStageItem call, so it is the first
        /// Backstage item. Colors come from the Windows8 palette unless ribbon debugging is on.
        /// </summary>
        private void InitializeBackStage()
        {
            Ribbon.Backstage = new RadRibbonBackstage();
            Ribbon.Backstage.BorderThickness = new Thickness(0);
            Ribbon.Backstage.Margin = new Thickness(0);
            Ribbon.Backstage.BackstagePosition = BackstagePosition.Office2010;
            Ribbon.Backstage.Focusable = false;

            if (RibbonExternalConfiguration.Instance.RibbonDebuggingEnabled)
            {
                Ribbon.Backstage.Background = Brushes.Green;

                AddBackArrowBackStageItem(Colors.Black, Colors.Goldenrod);
            }
            else
            {
                Brush windows8Background = new SolidColorBrush(Windows8Palette.Palette.AccentColor);
                Ribbon.Backstage.Background = windows8Background;

                AddBackArrowBackStageItem(Windows8Palette.Palette.MainColor, Windows8Palette.Palette.BasicColor);
            }
        }

        private RadRibbonBackstageItem AddBackArrowBackStageItem(Color normalColor, Color highlightColor)
        {
            // Called only so it throws if the fixed name is already taken; its return value is not
            // used.
            CheckControlName("__backStageBackButton__");

            RadRibbonBackstageItem backstageItem = new BackArrowRadRibbonBackstageItem(normalColor, highlightColor);
            backstageItem.Name = "__backStageBackButton__";
            backstageItem.Header = string.Empty;
            backstageItem.CloseOnClick = true;
            backstageItem.IsSelectable = false;
            backstageItem.IsTabStop = false;
            backstageItem.Focusable = false;

            Ribbon.Backstage.Items.Add(backstageItem);

            RegisterFrameworkElement(backstageItem);

            return backstageItem;
        }

        private void InitializeTabStrip()
        {
            Ribbon.HelpButtonVisibility = Visibility.Visible;
                        
            Ribbon.MinimizeButtonVisibility = Visibility.Visible;

            InitializeTopTabStripAdditionalContent();
        }

        /// <summary>
        /// Two horizontal panels are created: the first holds the search combo and later top-strip
        /// controls with padding, the second holds buttons placed between minimize and help.
        /// </summary>
        private void InitializeTopTabStripAdditionalContent()
        {
            StackPanel stackPanel = new StackPanel();
            stackPanel.Orientation = Orientation.Horizontal;
            Ribbon.TabStripAdditionalContent = stackPanel;            

            stackPanel = new StackPanel();
            stackPanel.Orientation = Orientation.Horizontal;
            Ribbon.TabStripAdditionalContent2 = stackPanel;

            InitializeRibbonSearchCombo();
        }

        /// <summary>
        /// Width 200, automatic height from NaN, default drop-down width because NaN skips that
        /// assignment, drop-down height up to 400 and font size 11. Going through
        /// AddComboBoxToTopTabStrip registers it, and later top-strip inserts at index 0 push it
        /// toward the right.
        /// </summary>
        private void InitializeRibbonSearchCombo()
        {
            RadComboBox searchCombo = AddComboBoxToTopTabStrip("__search_combo", TextManager.Current["hfui_searchComboToolTipTitle"],
                TextManager.Current["hfui_searchComboToolTipDescription"], 200, double.NaN, double.NaN, 400, 11);

            m_ribbonSearchManager = new RibbonSearchManager(searchCombo, Ribbon, this, this);
        }

        /// <summary>
        /// The enum values are compared numerically: any level above HotKeys makes the ribbon
        /// focusable, with no focus rectangle drawn.
        /// </summary>
        private void InitializeFocusSettings()
        {
            if (KeyboardNavigationSupportFlags > KeyNavSupportFlags.HotKeys)
            {
                Ribbon.Focusable = true;
                Ribbon.FocusVisualStyle = null;
            }
        }

        /// <summary>
        /// At RibbonNavigation or above, either Alt key starts key-tip navigation and the File tab
        /// gets its key tip; below it only the show-Backstage hot key is registered. The search hot
        /// key is registered in both cases, still subject to GetShouldProcessHotKey.
        /// </summary>
        private void InitializeKeyboardSupport()
        {
            if (KeyboardNavigationSupportFlags >= KeyNavSupportFlags.RibbonNavigation)
            {                                
                KeyTipService.SetIsKeyTipsEnabled(Ribbon, true);

                IList<KeyGesture> alternateKeyGestures = new List<KeyGesture>();
                alternateKeyGestures.Add(new KeyGesture(Key.LeftAlt));
                alternateKeyGestures.Add(new KeyGesture(Key.RightAlt));
                KeyTipService.SetAccessKeys(Ribbon, alternateKeyGestures);

                RibbonKeyTipManager.RegisterFileTab(Ribbon.Backstage, TextManager.Current["hfui_fileTabText"]);

                RegisterControlHotKey(new RibbonLeftAltNavigationActivationUICommand(Ribbon));
                RegisterControlHotKey(new RibbonRightAltNavigationActivationUICommand(Ribbon));
            }
            else
            {
                RegisterControlHotKey(new RibbonShowBackstageUICommand(Ribbon));
            }

            RegisterControlHotKey(new RibbonSearchUICommand(RibbonSearchManager.SearchCombo));            
        }        

        private void InitializeHelpButton()
        {
            // The help image comes from the small cache; a missing icon leaves the image null.
            Ribbon.HelpCommand = RibbonCallbacks.GetProductHelpCommand();            
            Ribbon.HelpButtonImageSource = GetImage(false, "help");

            // When the help command is a ribbon command, it gets the dispatcher and, if linked,
            // tracks the built-in help button.
            IRibbonUICommand ribbonHelpCommand = Ribbon.HelpCommand as IRibbonUICommand;

            if (ribbonHelpCommand != null)
            {
                RegisterDispatcherElement(ribbonHelpCommand);

                if (ribbonHelpCommand is IRibbonLinkedUICommand)
                {
                    ((IRibbonLinkedUICommand)ribbonHelpCommand).AddLinkedRegularButton((RadRibbonButton)Ribbon.HelpButton);
                }
            }
        }

        private RibbonGlobalUserSettingsManager InitializeRibbonGlobalUserSettingsManager()
        {            
            RibbonGlobalUserSettingsManager ribbonGlobalUserSettingsManager = new RibbonGlobalUserSettingsManager();
            ribbonGlobalUserSettingsManager.AddRibbonDefaultSettings(false, true);
            return ribbonGlobalUserSettingsManager;
        }

        private DropDownToggleSettingsManager InitializeDropDownToggleSettingsManager()
        {
            return new DropDownToggleSettingsManager();
        }

        private void InitializeStorageManager()
        {
            // Settings are stored under a fixed file name in the user's local settings directory
            // supplied by the callbacks.
            string path = System.IO.Path.Combine(RibbonCallbacks.LocalUserSettingsDirectory, "Syrofen.Framework.UI.Integration.RibbonSettings.xml");

            if (File.Exists("Syrofen.Framework.UI.Integration.RibbonSettings.xml"))
            {
                FileLibrary.SetReadWriteSafely("Syrofen.Framework.UI.Integration.RibbonSettings.xml");
            }

            // The storage file is named RibbonSettings and wraps the full path; the manager is
            // built over that file.
            m_ribbonSettingsStorageFile = new XmlStorageFileBase("RibbonSettings", path);
            m_ribbonSettingsStorageManager = new StorageManagerBase(m_ribbonSettingsStorageFile);
        }

        #endregion

        #region Private helper methods

        /// <summary>
        /// Recolors labels inside a Backstage page with the configured strong color. Pages whose
        /// Content is null or not a UIElement are left unchanged.
        /// </summary>
        private void ApplyThemeLabelColors(UserControl userControl)
        {
            if (userControl.Content == null)
            {
                return;
            }

            UIElement userControlContent = userControl.Content as UIElement;

            if (userControlContent == null)
            {
                return;
            }

            SetStylesForLabels(userControlContent);
        }

        /// <summary>
        /// Recursive walk: Panels descend into every child, Labels take the style and stop, and
        /// other ContentControls descend into content that is a UIElement. Label is itself a
        /// ContentControl, so testing Label first keeps its content unvisited. Elements of any
        /// other kind end the walk on that branch.
        /// </summary>
        private void SetStylesForLabels(UIElement uiElement)
        {
            if (uiElement is Panel)
            {
                foreach (UIElement childUIElement in (uiElement as Panel).Children)
                {
                    SetStylesForLabels(childUIElement);
                }

                return;
            }

            if (uiElement is Label)
            {
                (uiElement as Label).Style = NewLabelForegroundStyle(typeof(Label));

                return;
            }

            if (uiElement is ContentControl)
            {
                ContentControl contentControl = uiElement as ContentControl;
                if (contentControl.Content == null)
                {
                    return;
                }

                UIElement contentControlUIElementContent = contentControl.Content as UIElement;

                if (contentControlUIElementContent == null)
                {
                    return;
                }

                SetStylesForLabels(contentControlUIElementContent);

                return;
            }
        }

        /// <summary>
        /// A fresh Style per label, which replaces any Style the label had.
        /// </summary>
        private Style NewLabelForegroundStyle(Type controlType)
        {
            Style style = new Style(controlType);
            style.Setters.Add(new Setter(Label.ForegroundProperty, new SolidColorBrush(RibbonExternalConfiguration.Instance.StrongColor)));
            
            return style;
        }

        /// <summary>
        /// Removes a separator that would be left leading the menu. Only the separator right after
        /// the item is considered, and only when nothing before the item is a RadMenuItem. For [A,
        /// sep, B], removing A also removes sep, leaving [B]; for [A, B, sep, C], removing B keeps
        /// sep since A precedes it, leaving [A, sep, C].
        /// </summary>
        private void CleanUpSeparators(ItemCollection menuItems, RadMenuItem menuItem)
        {
            int currentIndex = menuItems.IndexOf(menuItem);

            int beforeIndex = currentIndex - 1;
            int afterIndex = currentIndex + 1;

            bool separatorAfter = menuItems.Count > afterIndex && menuItems[afterIndex] is RadMenuSeparatorItem;

            if (!separatorAfter)
            {   
                return;
            }

            bool beforeIsMenuItem = beforeIndex > -1 && menuItems.Count > beforeIndex && menuItems[beforeIndex] is RadMenuItem;

            // We are removing the first array element and there is a separator after it.
            if (!beforeIsMenuItem && separatorAfter)
            {
                RadMenuSeparatorItem separatorAfterItem = menuItems[afterIndex] as RadMenuSeparatorItem;

                if (separatorAfterItem != null)
                {
                    menuItems.Remove(separatorAfterItem);
                }
            }
        }               

        /// <summary>
        /// Spacer label 8 pixels wide, inserted at index 0 ahead of each top-strip control.
        /// </summary>
        private void AddTopTabStripPaddingElement()
        {
            Label padding = new Label();
            padding.Width = 8;            

            (Ribbon.TabStripAdditionalContent as StackPanel).Children.Insert(0, padding);
        }

        /// <summary>
        /// The close handler is passed when the menu is fetched, so every drop-down button menu
        /// gets ContextMenu_Closed.
        /// </summary>
        private void AddTopLevelMenuItem(Control button, RibbonButtonStyleInfo buttonStyleInfo, RadMenuItem menuItem, bool separatorAfter)
        {
            RadContextMenu contextMenu = TelerikLibrary.GetContextMenu(button, buttonStyleInfo, ContextMenu_Closed);
            contextMenu.Items.Add(menuItem);

            // Numbering runs after the item is added and before the optional separator, so the
            // separator does not affect this item's access text.
            SetAccessKeyForTopLevelMenuItem(contextMenu, menuItem);

            if (separatorAfter)
            {
                contextMenu.Items.Add(new RadMenuSeparatorItem());
            }

            // If the button is the toggle and it has no default, we set the default to the first item added.
            if (menuItem is RadToggleMenuItem && button is RadRibbonToggleSplitButton && ((RadRibbonToggleSplitButton)button).HasNoDefaultCommand)
            {
                ((RadRibbonToggleSplitButton)button).SetDefaultCommand(menuItem.Command as IRibbonUICommand);
            }
        }

        /// <summary>
        /// Needs Menus support. Because it runs after the item has been added, the top-level count
        /// includes the new item and becomes its access text.
        /// </summary>
        private void SetAccessKeyForTopLevelMenuItem(RadContextMenu contextMenu, RadMenuItem menuItem)
        {
            if (!KeyboardNavigationSupportLevelIncludes(KeyNavSupportFlags.Menus))
            {
                return;
            }

            int nextTopLevelMenuItemIndex = TelerikLibrary.GetCountOfTopLevelMenuItems(contextMenu);
            KeyTipService.SetAccessText(menuItem, nextTopLevelMenuItemIndex.ToString());
        }

        /// <summary>
        /// ParentMenuItem is recorded on the sub item so it knows its owner; numbering happens
        /// before any separator is appended.
        /// </summary>
        private void AddSubLevelMenuItem(RadMenuItem parentMenuItem, SubMenuItem subMenuItem, bool separatorAfter)
        {
            parentMenuItem.Items.Add(subMenuItem);            
            subMenuItem.ParentMenuItem = parentMenuItem;

            SetAccessKeyForSubLevelMenuItem(parentMenuItem, subMenuItem);

            if (separatorAfter)
            {
                parentMenuItem.Items.Add(new RadMenuSeparatorItem());
            }
        }

        /// <summary>
        /// The sub-item count, taken after the add, becomes the item's access text, mirroring the
        /// top-level numbering.
        /// </summary>
        private void SetAccessKeyForSubLevelMenuItem(RadMenuItem parentMenuItem, RadMenuItem subMenuItem)
        {
            if (!KeyboardNavigationSupportLevelIncludes(KeyNavSupportFlags.Menus))
            {
                return;
            }

            int nextSubMenuItemIndex = TelerikLibrary.GetCountOfSubMenuItems(parentMenuItem);
            KeyTipService.SetAccessText(subMenuItem, nextSubMenuItemIndex.ToString());
        }

        /// <summary>
        /// Builds the combo without checking its name; uniqueness is enforced when the caller
        /// registers it. NaN width or height means automatic size in WPF.
        /// </summary>
        private RadComboBox NewRadComboBox(string newComboBoxName, string toolTipTitle, string toolTipDescription,
            double width, double height, double dropDownWidth, double maximumDropDownHeight, double fontSize)
        {
            RadComboBox comboBox = new RadComboBox();
            comboBox.Name = newComboBoxName;
            comboBox.Width = width;
            comboBox.Height = height;            
            if (!double.IsNaN(dropDownWidth))
            {
                comboBox.DropDownWidth = new GridLength(dropDownWidth, GridUnitType.Pixel);
            }
            comboBox.MaxDropDownHeight = maximumDropDownHeight;
            comboBox.HorizontalAlignment = HorizontalAlignment.Left;
            comboBox.HorizontalContentAlignment = HorizontalAlignment.Left;
            comboBox.VerticalAlignment = VerticalAlignment.Bottom;
            comboBox.FontSize = fontSize;

            SetFrameworkElementScreenTip(comboBox, toolTipTitle, toolTipDescription, false);

            return comboBox;
        }

        /// <summary>
        /// Central factory for every ribbon and QAT button. Chooses the control class from
        /// buttonStyle, applies the size rules, binds the command, links it to the command, then
        /// sets tooltip, hot key, dispatcher, registration and search reference. The returned
        /// object is both an IRibbonButton and a Control.
        /// </summary>
        private IRibbonButton NewButton(IRibbonUICommand ribbonUICommand,  string buttonLabelOverride,
            ButtonSize buttonSize, ButtonStyle buttonStyle, string newButtonName, bool isQuickAccessButton)
        {
            // An explicit name is used as given after cleaning; otherwise a name is derived from
            // the command, so a command named Save first yields Save1.
            bool buttonNameWasSpecified = newButtonName != string.Empty;
            string newButtonControlName = CheckControlName(buttonNameWasSpecified ? newButtonName : GetNewControlName(ribbonUICommand));            

            BitmapSource buttonImage = null;
            // Large buttons use LargeGraphicResourceKey and the large cache; Small and Medium use
            // GraphicResourceKey and the small cache. RegularTextOnly never loads an image, and a
            // blank key leaves buttonImage null.
            string buttonImageKey = buttonSize == ButtonSize.Large ? ribbonUICommand.LargeGraphicResourceKey : ribbonUICommand.GraphicResourceKey;
            if (!StringLibrary.IsBlank(buttonImageKey) && buttonStyle != ButtonStyle.RegularTextOnly)
            {
                buttonImage = GetImage(buttonSize == ButtonSize.Large, buttonImageKey);
            }

            IRibbonButton ribbonButton = null;
            switch (buttonStyle)
            {
                // The command of a drop-down-only button is marked HiddenFromSearch; the menu
                // items added to it carry their own search entries.
                case ButtonStyle.DropDownOnly:
                    ribbonButton = new RadRibbonDropDownButtonEx();
                    if (ribbonUICommand is IRibbonLinkedUICommand)
                    {
                        ((IRibbonLinkedUICommand)ribbonUICommand).AddLinkedDropDownOnlyButton((RadRibbonDropDownButton)ribbonButton);
                    }

                    SetRadDropDownButtonElementProperties((RadRibbonDropDownButton)ribbonButton, buttonSize, newButtonControlName, GetButtonLabel(ribbonUICommand, buttonLabelOverride), buttonImage);
                    ((RadRibbonDropDownButton)ribbonButton).Command = ribbonUICommand;

                    if (ribbonUICommand is IRibbonSearchLinkedUICommand)
                    {
                        ((IRibbonSearchLinkedUICommand)ribbonUICommand).HiddenFromSearch = true;
                    }

                    break;                
                // Both styles are split buttons sharing property setup, command binding and the
                // click handler; only the control class and the link method differ.
                case ButtonStyle.DropDown:
                case ButtonStyle.DropDownToggle:
                    if (buttonStyle == ButtonStyle.DropDownToggle)
                    {
                        // The toggle split button receives the builder and callbacks, along with
                        // whether the name was given explicitly.
                        ribbonButton = new RadRibbonToggleSplitButton(this, RibbonCallbacks, buttonNameWasSpecified);
                        if (ribbonUICommand is IRibbonLinkedUICommand)
                        {
                            ((IRibbonLinkedUICommand)ribbonUICommand).AddLinkedDropDownToggleButton((RadRibbonToggleSplitButton)ribbonButton);
                        }
                    }
                    else
                    {
                        ribbonButton = new RadRibbonSplitButtonEx();

                        if (ribbonUICommand is IRibbonLinkedUICommand)
                        {
                            ((IRibbonLinkedUICommand)ribbonUICommand).AddLinkedDropDownButton((RadRibbonSplitButton)ribbonButton);
                        }
                    }

                    SetRadSplitButtonElementProperties((RadRibbonSplitButton)ribbonButton, buttonSize, newButtonControlName, GetButtonLabel(ribbonUICommand, buttonLabelOverride), buttonImage);

                    ((RadRibbonSplitButton)ribbonButton).Command = ribbonUICommand;
                    ((RadRibbonSplitButton)ribbonButton).Click += new RoutedEventHandler(Button_Click);

                    break;
                // The Ex toggle class raises InternalClick, which is what closes the
                // minimized-ribbon popup for this style.
                case ButtonStyle.Toggle:
                    ribbonButton = new RadRibbonToggleButtonEx();
                    if (ribbonUICommand is IRibbonLinkedUICommand)
                    {
                        ((IRibbonLinkedUICommand)ribbonUICommand).AddLinkedToggleButton((RadRibbonToggleButtonEx)ribbonButton);
                    }

                    SetRadToggleButtonProperties((RadRibbonToggleButton)ribbonButton, buttonSize, newButtonControlName, GetButtonLabel(ribbonUICommand, buttonLabelOverride), buttonImage);
               
                    ((RadRibbonToggleButton)ribbonButton).Command = ribbonUICommand;

                    ((RadRibbonToggleButtonEx)ribbonButton).InternalClick += new RoutedEventHandler(Button_Click);

                    break;
                case ButtonStyle.Regular:
                case ButtonStyle.RegularTextOnly:                    
                    ribbonButton = new RadRibbonButtonEx();
                    if (ribbonUICommand is IRibbonLinkedUICommand)
                    {
                        ((IRibbonLinkedUICommand)ribbonUICommand).AddLinkedRegularButton((RadRibbonButton)ribbonButton);
                    }

                    SetRadRibbonButtonProperties((RadRibbonButton)ribbonButton, buttonSize, newButtonControlName, GetButtonLabel(ribbonUICommand, buttonLabelOverride), buttonImage);

                    ((RadRibbonButton)ribbonButton).Command = ribbonUICommand;

                    ((RadRibbonButton)ribbonButton).Click += new RoutedEventHandler(Button_Click);
                    break;
            }

            // Set before the screen tip so the tooltip shows the hot key only when it will be
            // processed.
            ribbonUICommand.UseHotKeyInToolTip = GetShouldProcessHotKey(ribbonUICommand.HotKey);
            
            SetFrameworkElementScreenTip((FrameworkElement)ribbonButton, ribbonUICommand.GetCleanToolTipTitle(), ribbonUICommand.GetCleanToolTipDescription(), isQuickAccessButton);

            RegisterControlHotKey(ribbonUICommand);
            RegisterDispatcherElement(ribbonUICommand);
            // Records both the style entry and the name; GetButton later requires both to accept
            // the control as a button.
            RegisterButton(ribbonButton, new RibbonButtonStyleInfo(buttonSize, buttonStyle));

            // The label override goes along so search can list the button under the text it
            // actually shows.
            RibbonSearchManager.AddReferenceToCommand(ribbonUICommand, ribbonButton as FrameworkElement, buttonLabelOverride);

            return ribbonButton;
        }

        /// <summary>
        /// Needs TabsAndControls support. Small buttons have no Text set by the property setters,
        /// so their key tip uses the command label; Medium and Large use the button's shown text.
        /// </summary>
        private void AfterAddButtonToRibbonTab(IRibbonUICommand ribbonUICommand, IRibbonButton ribbonButton, ButtonSize buttonSize)
        {
            if (KeyboardNavigationSupportLevelIncludes(KeyNavSupportFlags.TabsAndControls))
            {
                RibbonKeyTipManager.RegisterTabLevelControl(ribbonButton as Control, buttonSize == ButtonSize.Small ? ribbonUICommand.Label : ribbonButton.Text, buttonSize);
            }
        }

        /// <summary>
        /// A non-blank override is cleaned and used; otherwise the command's cleaned label is.
        /// </summary>
        private string GetButtonLabel(IRibbonUICommand ribbonUICommand, string buttonLabelOverride)
        {
            if (StringLibrary.IsBlank(buttonLabelOverride))
            {
                return ribbonUICommand.GetCleanLabel();
            }

            return StringLibrary.CleanTextResource(buttonLabelOverride);
        }

        /// <summary>
        /// Names come from GetNewControlName, so a command added twice gets distinct numbered
        /// names. The hot key goes to the Backstage table only, so it fires only while the
        /// Backstage is open.
        /// </summary>
        private RadRibbonBackstageItem AddBackstageItem(IRibbonUICommand ribbonUICommand, bool separatorAfter, bool closeOnClick)
        {            
            string newButtonName = GetNewControlName(ribbonUICommand);

            RadRibbonBackstageItem backstageItem = new RadRibbonBackstageItem();

            backstageItem.Name = newButtonName;
            backstageItem.Header = ribbonUICommand.GetCleanLabel();
            backstageItem.CloseOnClick = closeOnClick;
            backstageItem.IsSelectable = false;
            backstageItem.IsTabStop = false;
            backstageItem.Focusable = false;
            backstageItem.Command = ribbonUICommand;

            if (RibbonExternalConfiguration.Instance.RibbonDebuggingEnabled)
            {
                backstageItem.Background = Brushes.Red;
                backstageItem.HeaderForeground = Brushes.Yellow;
            }
            else
            {
                backstageItem.Background = new SolidColorBrush(Windows8Palette.Palette.AccentColor);
                backstageItem.HeaderForeground = new SolidColorBrush(Windows8Palette.Palette.MainColor);
            }


            Ribbon.Backstage.Items.Add(backstageItem);

            if (separatorAfter)
            {
                // The separator is a group-separator Backstage item with no name and no
                // registration.
                RadRibbonBackstageItem separator = new RadRibbonBackstageItem();
                separator.IsGroupSeparator = true;
                Ribbon.Backstage.Items.Add(separator);
            }

            if (ribbonUICommand is IRibbonLinkedUICommand)
            {
                ((IRibbonLinkedUICommand)ribbonUICommand).AddLinkedBackstageItem(backstageItem);
            }

            if (KeyboardNavigationSupportLevelIncludes(KeyNavSupportFlags.Backstage))
            {
                RibbonKeyTipManager.RegisterBackstageItem(backstageItem, ribbonUICommand.Label);
            }

            RegisterControlHotKey(ribbonUICommand, true);
            RegisterDispatcherElement(ribbonUICommand);
            RegisterFrameworkElement(backstageItem);

            return backstageItem;
        }        

        /// <summary>
        /// Toggle item owned by the split button; the hot-key flag is set before
        /// SetMenuItemProperties builds the header so the key column appears only when usable.
        /// </summary>
        private RadToggleMenuItem NewToggleMenuItem(IRibbonUICommand ribbonUICommand, RadRibbonToggleSplitButton ownerButton, string newMenuItemName)
        {
            RadToggleMenuItem toggleMenuItem = new RadToggleMenuItem(ownerButton);            

            ribbonUICommand.UseHotKeyInToolTip = GetShouldProcessHotKey(ribbonUICommand.HotKey);

            SetMenuItemProperties(toggleMenuItem, ribbonUICommand, newMenuItemName, false);                        

            if (ribbonUICommand is IRibbonLinkedUICommand)
            {
                ((IRibbonLinkedUICommand)ribbonUICommand).AddLinkedToggleMenu(toggleMenuItem);
            }

            return toggleMenuItem;
        }

        /// <summary>
        /// Chooses SubMenuItem or RadMenuItem, builds it, then links the command as a checked or
        /// plain menu. UseHotKeyInToolTip is set first because NewMenuItemHeader reads it.
        /// </summary>
        private RadMenuItem NewMenuItem(IRibbonUICommand ribbonUICommand, string newMenuItemName, bool checkedMenuItem, bool isSubMenuItem)
        {
            RadMenuItem menuItem = null;
            if (isSubMenuItem)
            {
                menuItem = new SubMenuItem();
            }
            else
            {
                menuItem = new RadMenuItem();
            }
            
            ribbonUICommand.UseHotKeyInToolTip = GetShouldProcessHotKey(ribbonUICommand.HotKey);

            SetMenuItemProperties(menuItem, ribbonUICommand, newMenuItemName, checkedMenuItem);

            if (ribbonUICommand is IRibbonLinkedUICommand)
            {
                if (checkedMenuItem)
                {
                    ((IRibbonLinkedUICommand)ribbonUICommand).AddLinkedCheckedMenu(menuItem);
                }
                else
                {
                    ((IRibbonLinkedUICommand)ribbonUICommand).AddLinkedMenu(menuItem);
                }
            }            

            return menuItem;
        }

        /// <summary>
        /// Sets header, optional icon, name, click handler and command. The icon is fetched
        /// straight from GetIcon at 16 by 16 pixels without the image caches, and checked items get
        /// none.
        /// </summary>
        private void SetMenuItemProperties(RadMenuItem menuItem, IRibbonUICommand ribbonUICommand, string newMenuItemName, bool checkedMenuItem)
        {
            menuItem.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            menuItem.Header = NewMenuItemHeader(menuItem, ribbonUICommand);

            if (!StringLibrary.IsBlank(ribbonUICommand.GraphicResourceKey) && !checkedMenuItem)
            {
                Image menuItemImage = new Image();
                menuItemImage.Source = ImageLibrary.ConvertBitmapToBitmapSource(RibbonCallbacks.GetIcon(ribbonUICommand.GraphicResourceKey));
                menuItemImage.Width = 16;
                menuItemImage.Height = 16;
                menuItem.Icon = menuItemImage;
            }

            menuItem.IsChecked = false;
            // An empty requested name falls back to a generated one; the name is checked for
            // uniqueness either way.
            menuItem.Name = CheckControlName(newMenuItemName == string.Empty ? GetNewControlName(ribbonUICommand) : newMenuItemName);
            // MenuItem_Click closes the menu cascade and the minimized popup after the command
            // runs.
            menuItem.Click += new RadRoutedEventHandler(MenuItem_Click);
            menuItem.Command = ribbonUICommand;
        }

        /// <summary>
        /// Two-column grid: the label fills the first column, and an auto-width second column holds
        /// the hot key text right-aligned with 48 pixels of space before it.
        /// </summary>
        private Grid NewMenuItemHeader(RadMenuItem menuItem, IRibbonUICommand ribbonCommand)
        {
            Grid gridContainer = new Grid();

            ColumnDefinition cd1 = new ColumnDefinition();
            gridContainer.ColumnDefinitions.Add(cd1);            

            ColumnDefinition cd2 = new ColumnDefinition();
            cd2.Width = GridLength.Auto;
            gridContainer.ColumnDefinitions.Add(cd2);

            TextBlock tb1 = new TextBlock();
            gridContainer.Children.Add(tb1);
            tb1.Text = ribbonCommand.GetCleanLabel();

            // Only shown when UseHotKeyInToolTip is true and the key is valid; callers set that
            // flag just before building the header.
            if (ribbonCommand.UseHotKeyInToolTip && ribbonCommand.HotKey.IsValidShortCut)
            {
                TextBlock tb2 = new TextBlock();
                tb2.Margin = new Thickness(48, 0, 0, 0);

                tb2.TextAlignment = TextAlignment.Right;
                tb2.HorizontalAlignment = HorizontalAlignment.Stretch;
                gridContainer.Children.Add(tb2);
                tb2.Text = ribbonCommand.HotKey.ToString();
                tb2.SetValue(Grid.ColumnProperty, 1);
            }            

            return gridContainer;
        }

        /// <summary>
        /// Fills the cache on a miss and reports whether the key is now present. A null icon
        /// returns false without adding anything.
        /// </summary>
        private bool CheckImageCache(IDictionary<string, BitmapSource> images, string standardGraphicResourceKey)
        {
            if (!images.ContainsKey(standardGraphicResourceKey))
            {
                System.Drawing.Icon icon = RibbonCallbacks.GetIcon(standardGraphicResourceKey);
                if (icon == null)
                {
                    return false;
                }

                images.Add(standardGraphicResourceKey, ImageLibrary.ConvertBitmapToBitmapSource(icon));
            }

            return true;
        }

        /// <summary>
        /// Throws NotSupportedException unless the style is one of the three that own a menu.
        /// </summary>
        private void CheckButtonIsDropDown(RibbonButtonStyleInfo buttonStyleInfo)
        {
            if (buttonStyleInfo.ButtonStyle != ButtonStyle.DropDown &&
                buttonStyleInfo.ButtonStyle != ButtonStyle.DropDownOnly &&
                buttonStyleInfo.ButtonStyle != ButtonStyle.DropDownToggle)
            {
                throw new NotSupportedException("Only buttons of type DropDown, DropDownOnly and DropDownToggle support menus.");
            }
        }

        /// <summary>
        /// Checked items are refused for DropDownToggle buttons.
        /// </summary>
        private void CheckButtonIsNotDropDownToggle(RibbonButtonStyleInfo buttonStyleInfo)
        {
            if (buttonStyleInfo.ButtonStyle == ButtonStyle.DropDownToggle)
            {
                throw new Exception("Checked menu items not supported for ButtonStyle.DropDownToggle");
            }
        }

        /// <summary>
        /// For toggle buttons only: a valid hot key without a tooltip title throws, since the
        /// tooltip is where the key is shown when the item becomes the default.
        /// </summary>
        private void CheckAllRequiredParametersForDropDownToggleButton(RibbonButtonStyleInfo buttonStyleInfo, string toggleToolTipTitle, RibbonHotKey hotKey)
        {
            if (buttonStyleInfo.ButtonStyle != ButtonStyle.DropDownToggle)
            {
                return;
            }

            if (hotKey.IsValidShortCut && StringLibrary.IsBlank(toggleToolTipTitle))
            {
                throw new NotSupportedException("If specifying a hot key for a menu item associated with a DownToggleButton, you must also specify the tooltip so that the hot key can be displayed in the tooltip when the menu item is the default command.");
            }
        }

        /// <summary>
        /// Same size rules as the three setters below, for split buttons. Small shows only the
        /// small image with no text; Medium shows small image and text and may collapse to small
        /// when the group shrinks; Large shows large image and text, never collapses and gets 6
        /// pixels of top padding. IsAutoSize is off so the chosen size holds.
        /// </summary>
        private void SetRadSplitButtonElementProperties(RadRibbonSplitButton button, ButtonSize buttonSize, string name, string buttonText, BitmapSource buttonImage)
        {
            button.Name = name;
            button.IsAutoSize = false;
            switch (buttonSize)
            {
                case ButtonSize.Small:
                    button.Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Small;
                    button.SmallImage = buttonImage;
                    break;
                case ButtonSize.Medium:
                    button.CollapseToSmall = Telerik.Windows.Controls.CollapseThreshold.WhenGroupIsSmall;
                    button.Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Medium;
                    button.SmallImage = buttonImage;
                    button.Text = buttonText;
                    break;
                case ButtonSize.Large:
                    button.CollapseToSmall = Telerik.Windows.Controls.CollapseThreshold.Never;
                    button.CollapseToMedium = Telerik.Windows.Controls.CollapseThreshold.Never;
                    button.Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large;
                    button.LargeImage = buttonImage;
                    button.Text = buttonText;
                    button.Padding = new Thickness(0, 6, 0, 0);
                    break;
            }
        }

        /// <summary>
        /// Drop-down-only buttons follow the same Small, Medium and Large rules as split buttons.
        /// </summary>
        private void SetRadDropDownButtonElementProperties(RadRibbonDropDownButton button, ButtonSize buttonSize, string name, string buttonText, BitmapSource buttonImage)
        {
            button.Name = name;
            button.IsAutoSize = false;
            switch (buttonSize)
            {
                case ButtonSize.Small:
                    button.Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Small;
                    button.SmallImage = buttonImage;
                    break;
                case ButtonSize.Medium:
                    button.CollapseToSmall = Telerik.Windows.Controls.CollapseThreshold.WhenGroupIsSmall;
                    button.Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Medium;
                    button.SmallImage = buttonImage;
                    button.Text = buttonText;
                    break;
                case ButtonSize.Large:
                    button.CollapseToSmall = Telerik.Windows.Controls.CollapseThreshold.Never;
                    button.CollapseToMedium = Telerik.Windows.Controls.CollapseThreshold.Never;
                    button.Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large;
                    button.LargeImage = buttonImage;
                    button.Text = buttonText;
                    button.Padding = new Thickness(0, 6, 0, 0);
                    break;
            }
        }

        /// <summary>
        /// Regular and text-only buttons follow the same size rules; a text-only button simply has
        /// a null image.
        /// </summary>
        private void SetRadRibbonButtonProperties(RadRibbonButton button, ButtonSize buttonSize, string name, string buttonText, BitmapSource buttonImage)
        {
            button.Name = name;
            button.IsAutoSize = false;
            switch (buttonSize)
            {
                case ButtonSize.Small:
                    button.Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Small;                    
                    button.SmallImage = buttonImage;
                    break;
                case ButtonSize.Medium:
                    button.CollapseToSmall = Telerik.Windows.Controls.CollapseThreshold.WhenGroupIsSmall;
                    button.Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Medium;
                    button.SmallImage = buttonImage;
                    button.Text = buttonText;
                    break;
                case ButtonSize.Large:
                    button.CollapseToSmall = Telerik.Windows.Controls.CollapseThreshold.Never;
                    button.CollapseToMedium = Telerik.Windows.Controls.CollapseThreshold.Never;
                    button.Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large;
                    button.LargeImage = buttonImage;
                    button.Text = buttonText;
                    button.Padding = new Thickness(0, 6, 0, 0);
                    break;
            }           
        }

        /// <summary>
        /// Toggle buttons follow the same size rules as the other setters.
        /// </summary>
        private void SetRadToggleButtonProperties(RadRibbonToggleButton button, ButtonSize buttonSize, string name, string buttonText, BitmapSource buttonImage)
        {
            button.Name = name;
            button.IsAutoSize = false;
            switch (buttonSize)
            {
                case ButtonSize.Small:
                    button.Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Small;
                    button.SmallImage = buttonImage;
                    break;
                case ButtonSize.Medium:
                    button.CollapseToSmall = Telerik.Windows.Controls.CollapseThreshold.WhenGroupIsSmall;
                    button.Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Medium;
                    button.SmallImage = buttonImage;
                    button.Text = buttonText;
                    break;
                case ButtonSize.Large:
                    button.CollapseToSmall = Telerik.Windows.Controls.CollapseThreshold.Never;
                    button.CollapseToMedium = Telerik.Windows.Controls.CollapseThreshold.Never;
                    button.Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large;
                    button.LargeImage = buttonImage;
                    button.Text = buttonText;
                    button.Padding = new Thickness(0, 6, 0, 0);
                    break;
            }           
        }

        /// <summary>
        /// Starts at index 1 to skip the group header at index 0; only RadMenuItem children are
        /// cached.
        /// </summary>
        private void PopulateTelerikQATMenuCache(StackPanel dropDownContent)
        {
            for (int index = 1; index < dropDownContent.Children.Count; index++)
            {
                RadMenuItem menuItem = dropDownContent.Children[index] as RadMenuItem;
                if (menuItem != null)
                {
                    TelerikQATMenuItems.Add(menuItem);
                }
            }
        }

        private void AddQATMenuGroupHeader(StackPanel dropDownContent, RadGroupHeader groupHeader)
        {
            if (groupHeader != null)
            {
                dropDownContent.Children.Add(groupHeader);
            }
        }

        /// <summary>
        /// The header is returned only when it is the first child; otherwise null, and no header is
        /// put back.
        /// </summary>
        private RadGroupHeader GetQATMenuGroupHeader(StackPanel dropDownContent)
        {
            RadGroupHeader groupHeader = null;

            if (dropDownContent.Children.Count > 0 && dropDownContent.Children[0] is RadGroupHeader)
            {
                groupHeader = dropDownContent.Children[0] as RadGroupHeader;
            }

            return groupHeader;
        }

        /// <summary>
        /// One new customization item per tracked element, in the order the QAT buttons were added.
        /// </summary>
        private void AddUserSelectableQATCommandsToQATContextMenu()
        {
            foreach (IRibbonUIElement ribbonUIElement in QATRibbonUIElements)
            {
                RadMenuItem menuItem = NewQATMenuItem(ribbonUIElement);                
                QATContextMenu.Items.Add(menuItem);
            }
        }

        private void AddTelerikQATMenuItemsToQATContextMenu()
        {
            foreach (RadMenuItem menuItem in TelerikQATMenuItems)
            {
                QATContextMenu.Items.Add(menuItem);
            }
        }

        /// <summary>
        /// The name gets the QAT identifier, so a command named Save yields Save_qat_menu_1, apart
        /// from the button's own Save1. The name is checked against the registry but the item is
        /// never registered, so rebuilding the menu on each load produces the same names again
        /// without a clash.
        /// </summary>
        private RadMenuItem NewQATMenuItem(IRibbonUIElement ribbonUIElement)
        {
            QATCustomizationMenuItem qatMenuItem = new QATCustomizationMenuItem();

            IRibbonUICommand ribbonCommand = ribbonUIElement.AssociatedCommand;

            qatMenuItem.Name = CheckControlName(GetNewControlName(ribbonCommand, true));
            qatMenuItem.Header = ribbonCommand.GetCleanLabel();
            qatMenuItem.IsCheckable = true;
            qatMenuItem.IsChecked = ribbonUIElement.IsVisible;
            qatMenuItem.Click += new RadRoutedEventHandler(QuickAccessToolBarMenuItem_Click);
            qatMenuItem.RibbonUIElement = ribbonUIElement;            

            return qatMenuItem;
        }

        /// <summary>
        /// Stops at the first item whose element has the replacement's command name, updating its
        /// model and check state.
        /// </summary>
        private void UpdateQATContextMenuItem(IRibbonUIButton ribbonUIButton)
        {
            foreach (QATCustomizationMenuItem menuItem in QATContextMenu.Items)
            {
                if (menuItem.RibbonUIElement.AssociatedCommandName == ribbonUIButton.AssociatedCommandName)
                {
                    menuItem.RibbonUIElement = ribbonUIButton;
                    menuItem.IsChecked = ribbonUIButton.IsVisible;
                    return;
                }
            }
        }

        /// <summary>
        /// Keeps list order by replacing at the matched position instead of appending the
        /// replacement.
        /// </summary>
        private void UpdateQATRibbonUIElements(IRibbonUIButton replacementRibbonUIButton)
        {
            int updateIndex = 0;
            for (int index = 0; index < QATRibbonUIElements.Count; index++)
            {
                if (QATRibbonUIElements[index].AssociatedCommandName == replacementRibbonUIButton.AssociatedCommandName)
                {
                    updateIndex = index;
                    break;
                }
            }

            QATRibbonUIElements.RemoveAt(updateIndex);
            QATRibbonUIElements.Insert(updateIndex, replacementRibbonUIButton);
        }

        /// <summary>
        /// One pass over the toolbar items, tracking whether a visible control has appeared since
        /// the last shown separator. For [sep, A, sep, B(hidden), sep]: the first sep collapses, A
        /// sets the flag, the second sep stays and clears the flag, B leaves it clear, and the last
        /// sep collapses.
        /// </summary>
        private void EnsureConsistentQuickAccessToolBarSeparatorVisibility()
        {
            ItemCollection items = Ribbon.QuickAccessToolBar.Items;

            bool controlsAreVisibleBeforeThisSeparator = false;
            for (int index = 0; index < items.Count; index++)
            {
                object uiElement = items[index];

                if (TelerikLibrary.GetIsVisibleSeparator(uiElement) && !controlsAreVisibleBeforeThisSeparator)
                {
                    (uiElement as FrameworkElement).Visibility = Visibility.Collapsed;
                }
                else if (TelerikLibrary.GetIsVisibleSeparator(uiElement) && controlsAreVisibleBeforeThisSeparator)
                {
                    // A visible separator in the last position is collapsed even after visible
                    // controls, so the toolbar never ends with a separator.
                    if (index == items.Count - 1)
                    {
                        (uiElement as FrameworkElement).Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // The next item visibility will reset this.
                        controlsAreVisibleBeforeThisSeparator = false;
                    }
                }
                else if (TelerikLibrary.GetIsInvisibleSeparator(uiElement) && controlsAreVisibleBeforeThisSeparator)
                {
                    // If we have at least one visible button before this separator, then we must set the invisible separator to visible.
                    (uiElement as FrameworkElement).Visibility = Visibility.Visible;

                    // The next item visibility flag will reset this.
                    controlsAreVisibleBeforeThisSeparator = false;
                }
                else if (TelerikLibrary.GetIsVisibleControl(uiElement))
                {
                    controlsAreVisibleBeforeThisSeparator = true;
                }
            }            
        }

        /// <summary>
        /// Rebuilds the manager's elements from the static default-command register, so the saved
        /// data matches each toggle button's current default.
        /// </summary>
        private void UpdateDropDownToggleSettingsManager()
        {
            DropDownToggleSettingsManager.Elements().Clear();

            IEnumerator<KeyValuePair<string, string>> defaultCommands = RadRibbonToggleSplitButton.DefaultCommandRegister.GetEnumerator();
            while (defaultCommands.MoveNext())
            {
                string buttonName = defaultCommands.Current.Key;
                string defaultCommandName = defaultCommands.Current.Value;
                DropDownToggleSettingsManager.AddDropDownToggleButton(buttonName, defaultCommandName);
            }
        }

        /// <summary>
        /// The additions are wrapped between CacheElements and StoreDefaultsAndRestoreCache, so the
        /// register's contents at layout time are stored as defaults while the elements loaded from
        /// settings are put back.
        /// </summary>
        private void UpdateDropDownToggleSettingsManagerDefaults()
        {
            DropDownToggleSettingsManager.CacheElements();
            IEnumerator<KeyValuePair<string, string>> defaultCommands = RadRibbonToggleSplitButton.DefaultCommandRegister.GetEnumerator();
            while (defaultCommands.MoveNext())
            {
                string buttonName = defaultCommands.Current.Key;
                string defaultCommandName = defaultCommands.Current.Value;
                DropDownToggleSettingsManager.AddDropDownToggleButton(buttonName, defaultCommandName);
            }

            DropDownToggleSettingsManager.StoreDefaultsAndRestoreCache();
        }

        /// <summary>
        /// Elements whose button is not a toggle split button, or whose command name the callbacks
        /// cannot resolve, are skipped. A name registered for a non-button element makes GetButton
        /// throw.
        /// </summary>
        private void ApplyDropDownToggleButtonDefaultCommands()
        {
            foreach (DropDownToggleSettingsElement element in DropDownToggleSettingsManager.Elements())
            {
                RadRibbonToggleSplitButton ribbonDropDownToggleButton = GetButton(element.ButtonName) as RadRibbonToggleSplitButton;

                if (ribbonDropDownToggleButton != null)
                {
                    IRibbonUICommand ribbonUICommand = RibbonCallbacks.GetUICommand(element.DefaultCommandName);

                    if (ribbonUICommand != null)
                    {
                        ribbonDropDownToggleButton.SetDefaultCommand(ribbonUICommand);
                    }
                }
            }
        }

        /// <summary>
        /// Both values come from the first element of the global settings manager.
        /// </summary>
        private void ApplyRibbonGlobalUserSettings()
        {
            RibbonGlobalUserSettingsElement ribbonGlobalSettingsElement = RibbonGlobalUserSettingsManager.ElementAt(0) as RibbonGlobalUserSettingsElement;

            SetRibbonMinimizedState(ribbonGlobalSettingsElement.IsRibbonMinimized);
            SetQuickAccessToolBarPosition(ribbonGlobalSettingsElement.IsQuickAccessToolBarAboveRibbon);
        }

        private void SetRibbonMinimizedState(bool minimized)
        {
            Ribbon.IsMinimized = minimized;
        }

        private void SetQuickAccessToolBarPosition(bool aboveRibbon)
        {
            if (aboveRibbon)
            {
                Ribbon.QuickAccessToolBarPosition = QuickAccessToolBarPosition.AboveRibbon;
            }
            else
            {
                Ribbon.QuickAccessToolBarPosition = QuickAccessToolBarPosition.BelowRibbon;
            }
        }

        private string GetNewControlName(IRibbonUICommand ribbonUICommand)
        {
            return GetNewControlName(ribbonUICommand, false);
        }

        /// <summary>
        /// Trims the command name, appends the QAT identifier when asked and a counter starting at
        /// 1, and tries successive numbers until no registered element has the name.
        /// </summary>
        private string GetNewControlName(IRibbonUICommand ribbonUICommand, bool isQATCustomizationMenu)
        {
            string qatMenuIdentifier = string.Empty;

            if (isQATCustomizationMenu)
            {
                qatMenuIdentifier = "_qat_menu_";
            }

            int index = 1;
            string newName = ribbonUICommand.Name.Trim() + qatMenuIdentifier + index.ToString();
            while (RibbonFrameworkElements.ContainsKey(newName))
            {
                index++;
                newName = ribbonUICommand.Name + index.ToString();
            }

            return newName;
        }

        /// <summary>
        /// Every requested flag must be set in the configured level. Asking for None is true only
        /// when the configured level is exactly None.
        /// </summary>
        private bool KeyboardNavigationSupportLevelIncludes(KeyNavSupportFlags keyboardNavigationSupportFlags)
        {
            if (keyboardNavigationSupportFlags == KeyNavSupportFlags.None)
            {
                return KeyboardNavigationSupportFlags == KeyNavSupportFlags.None;
            }

            return (KeyboardNavigationSupportFlags & keyboardNavigationSupportFlags) == keyboardNavigationSupportFlags;
        }        

        /// <summary>
        /// Every control gets the title and description tooltip; QAT controls also get pointer
        /// placement.
        /// </summary>
        private void SetFrameworkElementScreenTip(FrameworkElement element, string toolTipTitle, string toolTipDescription, bool isQuickAccessButton)
        {
            TelerikLibrary.SetFrameworkElementToolTip(element, toolTipTitle, toolTipDescription);

            if (isQuickAccessButton)
            {
                // This is one of the controls in the Quick Access Toolbar. We make the Tooltip appear near the mouse pointer.
                SetScreenTipPlacement(element);
            }
        }      

        /// <summary>
        /// The tooltip opens 10 pixels right of and below the mouse pointer.
        /// </summary>
        private void SetScreenTipPlacement(FrameworkElement element)
        {
            element.SetValue(ToolTip.PlacementProperty, PlacementMode.MousePoint);
            element.SetValue(ToolTip.VerticalOffsetProperty, 10d);
            element.SetValue(ToolTip.HorizontalOffsetProperty, 10d);
        }

        private bool GetControlExists(string controlName)
        {
            if (!RibbonFrameworkElements.ContainsKey(controlName))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cleans the name and throws when the cleaned value is already registered; the cleaned
        /// value is returned for the caller to use.
        /// </summary>
        private string CheckControlName(string controlName)
        {
            string newName = StringLibrary.CleanTextResource(controlName);
            if (RibbonFrameworkElements.ContainsKey(newName))
            {
                throw new Exception("Must use a unique control name: " + newName);
            }

            return newName;
        }

        /// <summary>
        /// Style info is added first; adding the same instance twice throws there before the name
        /// registry is touched.
        /// </summary>
        private void RegisterButton(IRibbonButton button, RibbonButtonStyleInfo buttonStyleInfo)
        {
            ButtonInformation.Add(button, buttonStyleInfo);

            RegisterFrameworkElement(button as FrameworkElement);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate Name; most callers have already run
        /// CheckControlName.
        /// </summary>
        private void RegisterFrameworkElement(FrameworkElement control)
        {
            RibbonFrameworkElements.Add(control.Name, control);
        }

        private void UnregisterFrameworkElement(FrameworkElement control)
        {
            if (RibbonFrameworkElements.ContainsKey(control.Name))
            {
                RibbonFrameworkElements.Remove(control.Name);
            }
        }

        /// <summary>
        /// Commands that can be invoked are given the ribbon as their dispatcher element.
        /// </summary>
        private void RegisterDispatcherElement(IRibbonUICommand ribbonUICommand)
        {
            if (ribbonUICommand is IInvokableUICommand)
            {
                ((IInvokableUICommand)ribbonUICommand).SetDispatcherElement(Ribbon);
            }
        }

        /// <summary>
        /// Acts only when the ribbon is minimized and its popup is open.
        /// </summary>
        private void HideRibbonPopUpIfOpen()
        {
            if (Ribbon.IsMinimized && Ribbon.IsMinimizedPopupOpen == true)
            {
                Ribbon.IsMinimizedPopupOpen = false;
            }
        }

        /// <summary>
        /// Null tabs are ignored, and the event fires only when the tab differs from the last one
        /// reported. The first report uses "None" as the old tab name.
        /// </summary>
        private void SetCurrentRibbonTab(RadRibbonTab newTab)
        {
            if (newTab == null)
            {
                return;
            }

            if (CurrentRibbonTab != newTab)
            {
                string oldTabName = CurrentRibbonTab == null ? "None" : CurrentRibbonTab.Name;
                string newTabName = newTab.Name;
                CurrentRibbonTab = newTab;
                if (RibbonTabChanged != null)
                {
                    TabChangeEventArgs eventArgs = new TabChangeEventArgs(oldTabName, newTabName);
                    RibbonTabChanged(this, eventArgs);
                }
            }
        }

        #endregion
    }
}
