/*
 * Lookups over the host ribbon held by ComponentManager.Ribbon. Tabs and panels are found by an
 * alias kept in their Tag, which must be a Dictionary<string, object> whose "Alias" entry is a
 * Collection<string>; split buttons and checkboxes are then found inside a panel's row panels, and
 * split buttons are searched for toggle buttons. Each search walks in collection order, compares
 * case-insensitively, returns the first match and returns null when nothing matches.
 * AddNewRowPanelBeforePanelBreak is the only method that changes the ribbon.
 */
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Syrofen.Arx.Managed.Loader.Support
{
    public static class AutoCADRibbonLibrary
    {
        /// <summary>
        /// Returns null at once when the ribbon or its tab collection is null; tabs without such a
        /// Tag are skipped, and one tab may carry several aliases.
        /// </summary>
        public static RibbonTab FindTabFromAlias(string alias)
        {
            if (ComponentManager.Ribbon == null || ComponentManager.Ribbon.Tabs == null)
            {
                return null;
            }
            RibbonTabCollection ribbonTabs = ComponentManager.Ribbon.Tabs;
            for (int iterator = 0; iterator < ribbonTabs.Count; iterator++)
            {
                RibbonTab ribbonTab = ribbonTabs[iterator];
                if (ribbonTab != null && ribbonTab.Tag != null)
                {
                    Dictionary<string, object> tabTagDictionary = ribbonTab.Tag as Dictionary<string, object>;
                    if (tabTagDictionary != null && tabTagDictionary.ContainsKey(ALIAS_TAG_KEY))
                    {
                        Collection<string> collection = tabTagDictionary[ALIAS_TAG_KEY] as Collection<string>;
                        if (collection != null && collection.Count > 0)
                        {
                            foreach (string strAlias in collection)
                            {
                                if (strAlias != null && strAlias.Equals(alias, System.StringComparison.OrdinalIgnoreCase))
                                {
                                    return ribbonTab;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks every tab's panels in order, reading aliases from each panel's Source.Tag rather
        /// than from the panel itself; the first panel whose list holds the alias wins.
        /// </summary>
        public static RibbonPanel FindPanelFromAlias(string alias)
        {
            RibbonTabCollection ribbonTabs = ComponentManager.Ribbon.Tabs;
            for (int iterator = 0; iterator < ribbonTabs.Count; iterator++)
            {
                RibbonTab ribbonTab = ribbonTabs[iterator];
                if (ribbonTab != null)
                {
                    foreach (RibbonPanel ribbonPanel in ribbonTab.Panels)
                    {
                        Dictionary<string, object> tabTagDictionary = ribbonPanel.Source.Tag as Dictionary<string, object>;
                        if (tabTagDictionary != null && tabTagDictionary.ContainsKey(ALIAS_TAG_KEY))
                        {
                            Collection<string> collection = tabTagDictionary[ALIAS_TAG_KEY] as Collection<string>;
                            if (collection != null && collection.Count > 0)
                            {
                                foreach (string strAlias in collection)
                                {
                                    if (strAlias != null && strAlias.Equals(alias, System.StringComparison.OrdinalIgnoreCase))
                                    {
                                        return ribbonPanel;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only RibbonRowPanel items placed directly in the panel's Source are searched.
        /// typeOfButton picks the search: RibbonSplitButton matches by the ElementID of its
        /// RibbonMenuMacro tag, RibbonCheckBox by Id, and any other type returns null.
        /// </summary>
        public static RibbonItem FindRibbonItemInPanel(RibbonPanel ribbonPanel, System.Type typeOfButton, string elementID)
        {
            if (ribbonPanel == null || ribbonPanel.Source == null)
            {
                return null;
            }
            foreach (RibbonItem item in ribbonPanel.Source.Items)
            {
                if (item is RibbonRowPanel)
                {
                    RibbonRowPanel ribbonRowPanel = item as RibbonRowPanel;
                    if (ribbonRowPanel != null)
                    {
                        if (typeOfButton == typeof(RibbonSplitButton))
                        {
                            RibbonSplitButton ribbonSplitButton = FindSplitButtonInRowPanel(ribbonRowPanel, elementID);
                            if (ribbonSplitButton != null)
                            {
                                return ribbonSplitButton;
                            }
                        }
                        else if (typeOfButton == typeof(RibbonCheckBox))
                        {
                            RibbonCheckBox ribbonCheckBox = FindRibbonCheckBoxInRowPanel(ribbonRowPanel, elementID);
                            if (ribbonCheckBox != null)
                            {
                                return ribbonCheckBox;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Checks only direct RibbonToggleButton children of the split button and compares their
        /// Id, not their tag.
        /// </summary>
        public static RibbonToggleButton FindToggleButtonInSplitButton(RibbonSplitButton ribbonSplitButton, string Id)
        {
            foreach (RibbonItem ribbonItem in ribbonSplitButton.Items)
            {
                if (ribbonItem is RibbonToggleButton)
                {
                    RibbonToggleButton ribbonToggleButton = ribbonItem as RibbonToggleButton;
                    if (ribbonToggleButton.Id.Equals(Id, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return ribbonToggleButton;
                    }
                }
            }
            return null;
        }

        public static RibbonRowPanel AddNewRowPanelBeforePanelBreak(RibbonPanel ribbonPanel)
        {
            // The row is inserted at the index of the first RibbonPanelBreak, so it sits just
            // before it: [A, B, Break, C] becomes [A, B, Row, Break, C]. Returning right after
            // Insert avoids walking the shifted list; with no break nothing is inserted and null
            // is returned.
            for (int i = 0; i < ribbonPanel.Source.Items.Count; i++)
            {
                if (ribbonPanel.Source.Items[i] is RibbonPanelBreak)
                {
                    RibbonRowPanel ribbonRowPanel = new RibbonRowPanel();
                    ribbonPanel.Source.Items.Insert(i, ribbonRowPanel);
                    return ribbonRowPanel;
                }
            }
            return null;
        }

        private static RibbonSplitButton FindSplitButtonInRowPanel(RibbonRowPanel ribbonRowPanel, string elementID)
        {
            foreach (RibbonItem ribbonItem in ribbonRowPanel.Items)
            {
                RibbonSplitButton splitButton = ribbonItem as RibbonSplitButton;
                if (splitButton != null)
                {
                    // Split buttons without a RibbonMenuMacro tag are skipped; the match uses
                    // ElementID, unlike the checkbox search, which uses Id.
                    RibbonMenuMacro menuItem = splitButton.Tag as RibbonMenuMacro;
                    if (menuItem != null && menuItem.ElementID.Equals(elementID, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return splitButton;
                    }
                }
            }
            return null;
        }

        private static RibbonCheckBox FindRibbonCheckBoxInRowPanel(RibbonRowPanel ribbonRowPanel, string elementID)
        {
            foreach (RibbonItem ribbonItem in ribbonRowPanel.Items)
            {
                RibbonCheckBox checkBox = ribbonItem as RibbonCheckBox;
                if (checkBox != null)
                {
                    if(checkBox.Id.Equals(elementID, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return checkBox;
                    }
                }
            }
            return null;
        }

        #region Private members
        /// <summary>
        /// Key looked up in both tab and panel Tag dictionaries.
        /// </summary>
        private const string ALIAS_TAG_KEY = "Alias";
        #endregion
    }
}
