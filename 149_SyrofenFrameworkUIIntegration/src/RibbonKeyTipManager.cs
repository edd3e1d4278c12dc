using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using KeyTipService = Telerik.Windows.Controls.KeyTipService;
using System.Windows;
using Syrofen.Support.Library;
using Telerik.Windows.Controls.RibbonView;
using System.Globalization;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Key tip manager helper class. Manages a quick look up resource that determines what characters
    /// have already been used as Key Tips within what known areas of the
    /// application/ribbon interface.
    /// </summary>
    internal class RibbonKeyTipManager
    {
        #region Variables

        private IDictionary<string, FrameworkElement> m_topLevelKeyTipRegister;
        private IDictionary<string, FrameworkElement> m_backstageKeyTipRegister;
        private IDictionary<RadRibbonTab, IDictionary<string, FrameworkElement>> m_tabLevelKeyTipRegister;

        private IList<ControlAndLabelPair> m_singleCharacterPreferentialList;
        private IList<ControlAndLabelPair> m_otherTabBasedControlsList;
        private IList<RibbonGroupToControlAndLabelPairs> m_otherGroupBasedControlsList;
        private IList<ControlAndLabelPair> m_backstageControlsList;

        private IDictionary<string, object> m_usedLetterPool;

        private const int DEFAULT_CONTAINER_SIZE = 32;
        #endregion //Variables

        #region Constructors
        internal RibbonKeyTipManager()
        {
        }
        #endregion //Constructors

        #region Methods

        #region Update/Register for Top Level Controls
        /// <summary>
        /// Restores and refreshes the key tips for the quick access tool bar items.
        /// The user may have added or removed buttons:
        /// From the quick access tool bar,
        /// or by updating group memberships.
        /// </summary>
        internal void UpdateQuickAccessToolbarKeyTips(ItemCollection toolBarItems)
        {
            // Clearing first removes the toolbar's old hints from the top-level register, so
            // renumbering can reuse them. Dictionary.Add would throw if a hint stayed registered.
            ClearQuickAccessToolBarKeyTips(toolBarItems);

            // Holds the last hint handed out, so each visible item gets the next value in the
            // sequence, and hidden items do not use up a value.
            string keyTip = string.Empty;

            for (int index = 0; index < toolBarItems.Count; ++index)
            {
                FrameworkElement element = toolBarItems[index] as FrameworkElement;

                //Skip any buttons from the application that are no longer visible.
                if (TelerikLibrary.GetIsVisibleControl(element))
                {
                    // The first item starts the sequence at "1". If that item is hidden, keyTip
                    // stays empty and the next visible item also gets "1", because an empty input
                    // produces "1".
                    if (index == 0)
                    {
                        keyTip = "1";
                    }
                    else
                    {
                        keyTip = GenerateNextQuickAccessToolbarKeyTip(keyTip);
                    }

                    // An empty result means the sequence has run out, and this item and the rest
                    // are left without a hint.
                    if (keyTip != string.Empty)
                    {
                        // Quick access hints share the top-level register with tab headers and the
                        // File tab. Digits here therefore never clash with the letter hints those
                        // get.
                        RegisterAndSetTopLevelKeyTip(keyTip, element);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The File tab competes with the ribbon tab headers for the same top-level hints. The
        /// first object registered gets first choice of letters.
        /// </summary>
        internal void RegisterFileTab(FrameworkElement backstage, string localizedLabel)
        {
            string cleanLabel = StringLibrary.CleanTextResource(localizedLabel);

            //Always prefer single characters for the "Top Level" ribbon objects": Ribbon Tab Headers, Backstage/File tab.
            string keyTipCharacter = GenerateUniqueKeyTip(cleanLabel, TopLevelKeyTipRegister, true);
            RegisterAndSetTopLevelKeyTip(keyTipCharacter, backstage);
        }

        internal void RegisterRibbonTab(RadRibbonTab ribbonTab, string localizedLabel)
        {
            string cleanLabel = StringLibrary.CleanTextResource(localizedLabel);
            
            //Always prefer single characters for the "Top Level" ribbon objects": Ribbon Tabs, Backstage/File tab.
            string keyTipCharacter = GenerateUniqueKeyTip(cleanLabel, TopLevelKeyTipRegister, true);
            RegisterAndSetTopLevelKeyTip(keyTipCharacter, ribbonTab);
        }

        /// <summary>
        /// Backstage items are only queued here. They get hints in
        /// AfterAllTabLevelControlsRegistered, after every tab-level control.
        /// </summary>
        internal void RegisterBackstageItem(RadRibbonBackstageItem backstageItem, string localizedLabel)
        {
            string cleanLabel = StringLibrary.CleanTextResource(localizedLabel);
            BackstageControlsList.Add(new ControlAndLabelPair(backstageItem, cleanLabel));
        }
        #endregion //Update/Register for Top Level Controls

        #region TabLevel
        /// <summary>
        /// Large buttons are queued so they can claim single letters before smaller controls. Other
        /// controls are queued by group or by tab, depending on the RibbonKeyTipsGrouped setting.
        /// </summary>
        internal void RegisterTabLevelControl(Control control, string localizedLabel, ButtonSize buttonSize)
        {
            string cleanLabel = StringLibrary.CleanTextResource(localizedLabel);

            if (buttonSize == ButtonSize.Large)
            {
                //Trigger later registration (which will always prefer a single character button).
                SingleCharacterPreferentialList.Add(new ControlAndLabelPair(control, cleanLabel));
            }
            else if (RibbonExternalConfiguration.Instance.RibbonKeyTipsGrouped)
            {
                RegisterGroupBasedTabLevelControl(control, cleanLabel);
            }
            else
            {
                RegisterTabBasedTabLevelControl(control, cleanLabel);
            }
        }

        /// <summary>
        /// Call this once, after every tab-level control and backstage item is registered. Calling
        /// it again would register the same hints a second time, and Dictionary.Add would throw.
        /// </summary>
        internal void AfterAllTabLevelControlsRegistered()
        {
            //Time to look through the preferential list of large buttons (and let them pick their single character key tip first).
            foreach (ControlAndLabelPair controlAndLabelPair in SingleCharacterPreferentialList)
            {
                // Large buttons go first, so they can take single-letter hints on their tab before
                // two-character pairs use up those letters.
                RegisterTabLevelControl(controlAndLabelPair.Control, controlAndLabelPair.CleanLabel, true);
            }

            //Next look through and register the non-prefferential list of controls for group based key tips.
            if (RibbonExternalConfiguration.Instance.RibbonKeyTipsGrouped)
            {
                //Group based by RibbonGroup. The individual button key tips will be prefixed with the word: "Alt" + "Group key tip".
                foreach (RibbonGroupToControlAndLabelPairs ribbonGroupToControlAndLabelPairs in OtherGroupBasedControlsList)
                {
                    foreach (ControlAndLabelPair controlAndLabelPair in ribbonGroupToControlAndLabelPairs.ControlAndLabelPairs)
                    {
                        // In grouped mode each child is given a hint built from its own label,
                        // registered in the order of its group.
                        RegisterTabLevelControl(controlAndLabelPair.Control, controlAndLabelPair.CleanLabel, false);
                    }
                }
            }
            else
            {
                //Tab based. The individual button key tips will be prefixed with the word: Alt
                foreach (ControlAndLabelPair controlAndLabelPair in OtherTabBasedControlsList)
                {
                    // Tab-based controls start with two-character hints. The pass below shortens
                    // them where it can.
                    RegisterTabLevelControl(controlAndLabelPair.Control, controlAndLabelPair.CleanLabel, false);
                }

                //All the controls have been evaluated. Time to look at "pending" key tips across all the controls
                //and make sure that double character keytips don't exist when a single character alternative is possible.
                foreach (ControlAndLabelPair controlAndLabelPair in OtherTabBasedControlsList)
                {
                    // This runs only after every control on the tab holds a hint. Otherwise a
                    // later control could still take the "X2" that the check relies on.
                    UpdateTabLevelControl(controlAndLabelPair.Control);
                }
            }

            //Next the Backstage area controls:
            foreach (ControlAndLabelPair controlAndLabelPair in BackstageControlsList)
            {
                // Backstage items have their own register, so their hints never clash with tab or
                // top-level hints.
                RegisterBackstageControl((RadRibbonBackstageItem)controlAndLabelPair.Control, controlAndLabelPair.CleanLabel);
            }
        }


        #endregion
        #region Private Functions
        #region QuickAccessToolBar
        /// <summary>
        /// Produces the sequence 1..9, then 09, 08 ... 01, then an empty string. That gives at most
        /// 18 quick access hints. For example, "9" gives "09", "05" gives "04", and "01" gives
        /// empty.
        /// </summary>
        private string GenerateNextQuickAccessToolbarKeyTip(string lastKeyTip)
        {
            bool doubleCharacter = false;
            int first = 0;
            int last = 0;
                
            // An input that is neither one nor two characters, such as an empty string, leaves
            // last at 0, so the result is "1". The input must be digits, or Convert.ToInt32
            // throws.
            if (lastKeyTip.Length == 1)
            {
                //Just a single character:
                last = Convert.ToInt32(lastKeyTip);
            }
            else if (lastKeyTip.Length == 2)
            {
                first = Convert.ToInt32(lastKeyTip.Substring(0, 1));
                last = Convert.ToInt32(lastKeyTip.Substring(1, 1));

                doubleCharacter = true;
            }

            if (!doubleCharacter && last < 9)
            {
                ++last;
            }
            else if (!doubleCharacter && last == 9)
            {
                // Moving from "9" to two characters keeps first at 0 and last at 9, so the next
                // hint is "09".
                doubleCharacter = true;
            }
            else if (doubleCharacter && last > 1)
            {
                --last;
            }
            else if (doubleCharacter && last == 1)
            {
                //We've overflowed the array. Stop the key generation.
                return string.Empty;
            }

            if (!doubleCharacter)
            {
                return last.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                return first.ToString(CultureInfo.InvariantCulture) + last.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Clears out all the key tip resources associated with the quick access tool bar items.
        /// </summary>
        private void ClearQuickAccessToolBarKeyTips(ItemCollection toolBarItems)
        {
            for (int index = 0; index < toolBarItems.Count; ++index)
            {
                FrameworkElement element = toolBarItems[index] as FrameworkElement;

                // Items without a hint return an empty string and are skipped. Only hints that are
                // actually set get removed from the register.
                string keyTipCharacter = KeyTipService.GetAccessText(element);
                if (keyTipCharacter != string.Empty)
                {
                    UnregisterAndClearTopLevelKeyTip(keyTipCharacter, element);
                }
            }

            // Items no longer on the toolbar may still hold digit hints in the register, and only
            // quick access items use digit hints, so every digit hint is dropped.
            List<string> staleKeyTips = new List<string>();
            foreach (string registeredKeyTip in TopLevelKeyTipRegister.Keys)
            {
                if (registeredKeyTip.Length > 0 && char.IsDigit(registeredKeyTip, 0))
                {
                    staleKeyTips.Add(registeredKeyTip);
                }
            }

            foreach (string staleKeyTip in staleKeyTips)
            {
                TopLevelKeyTipRegister.Remove(staleKeyTip);
            }
        }

        #endregion //QuickAccessToolBar

        #region RegisterAndSetTopLevelKeyTips
        private void RegisterAndSetTopLevelKeyTip(string keyTipCharacter, FrameworkElement element)
        {
            // Dictionary.Add throws on a hint that is already registered. Callers must pass a hint
            // that is not in TopLevelKeyTipRegister.
            TopLevelKeyTipRegister.Add(keyTipCharacter, element);
            KeyTipService.SetAccessText(element, keyTipCharacter);
        }

        private void UnregisterAndClearTopLevelKeyTip(string keyTipCharacter, FrameworkElement element)
        {
            TopLevelKeyTipRegister.Remove(keyTipCharacter);
            KeyTipService.SetAccessText(element, string.Empty);
        }
        #endregion //RegisterAndSetKeyTips

        #region RegisterTabLevelControl

        private void RegisterTabBasedTabLevelControl(Control control, string cleanLabel)
        {
            this.OtherTabBasedControlsList.Add(new ControlAndLabelPair(control, cleanLabel));
        }
        /// <summary>
        /// Controls are collected into one entry per RadRibbonGroup, in the order their groups were
        /// first seen. A RadRibbonGroup counts as its own group.
        /// </summary>
        private void RegisterGroupBasedTabLevelControl(Control control, string cleanLabel)
        {
            RadRibbonGroup group = null;
            
            if (control is RadRibbonGroup)
            {
                group = (RadRibbonGroup)control;
            }
            else
            {
                group = TelerikLibrary.GetOwnerGroup(control);
            }
            
            bool existingGroup = false;
            // There is no break, so a control is added to every entry that matches its group.
            // Normally only one entry exists per group.
            foreach (RibbonGroupToControlAndLabelPairs controlAndLabelPairGroup in this.OtherGroupBasedControlsList)
            {
                if (controlAndLabelPairGroup.RibbonGroup.Equals(group))
                {
                    controlAndLabelPairGroup.ControlAndLabelPairs.Add(new ControlAndLabelPair(control, cleanLabel));
                    existingGroup = true;
                }
            }

            if (!existingGroup)
            {
                RibbonGroupToControlAndLabelPairs newGroup = new RibbonGroupToControlAndLabelPairs(group);
                newGroup.ControlAndLabelPairs.Add(new ControlAndLabelPair(control, cleanLabel));

                this.OtherGroupBasedControlsList.Add(newGroup);
            }
        }

        /// <summary>
        /// Each ribbon tab has its own register, created on first use. Hints only need to be unique
        /// within a tab.
        /// </summary>
        private void RegisterTabLevelControl(Control control, string cleanLabel, bool preferSingleCharacter)
        {
            RadRibbonTab ribbonTab = TelerikLibrary.GetOwnerTab(control);
            
            if (!this.TabLevelKeyTipRegister.ContainsKey(ribbonTab))
            {
                this.TabLevelKeyTipRegister.Add(ribbonTab, new Dictionary<string, FrameworkElement>(DEFAULT_CONTAINER_SIZE));
            }
            
            IDictionary<string, FrameworkElement> keyTipRegister = this.TabLevelKeyTipRegister[ribbonTab];

            string keyTipCharacter = GenerateUniqueKeyTip(cleanLabel, keyTipRegister, preferSingleCharacter);
            RegisterAndSetTabLevelKeyTip(ribbonTab, keyTipCharacter, control);

            //RadRibbonGroups have two key tips:
            //the standard tab-level key tip that is the sum of its children
            //and the alternative/alt keytip that is a group level individual key tip.
            if (control is RadRibbonGroup)
            {
                // A RadRibbonGroup uses up two entries in its tab register. The second generation
                // runs after the first hint is registered, so it always gets a different value.
                keyTipCharacter = GenerateUniqueKeyTip(cleanLabel, keyTipRegister, preferSingleCharacter);
                RegisterAndSetTabGroupKeyTip(ribbonTab, keyTipCharacter, (RadRibbonGroup)control);
            }
        }

        private void RegisterAndSetTabLevelKeyTip(RadRibbonTab ribbonTab, string keyTipCharacter, FrameworkElement element)
        {
            this.TabLevelKeyTipRegister[ribbonTab].Add(keyTipCharacter, element);
            KeyTipService.SetAccessText(element, keyTipCharacter);
        }

        private void RegisterAndSetTabGroupKeyTip(RadRibbonTab ribbonTab, string keyTipCharacter, RadRibbonGroup group)
        {
            this.TabLevelKeyTipRegister[ribbonTab].Add(keyTipCharacter, group);
            KeyTipService.SetAltAccessText(group, keyTipCharacter);
        }

        /// <summary>
        /// Only hints ending in "1" are shortened. "X1" becomes "X" when "X2" is not registered,
        /// meaning no other control needs X as a prefix.
        /// </summary>
        private void UpdateTabLevelControl(Control control)
        {
            RadRibbonTab ribbonTab = TelerikLibrary.GetOwnerTab(control);
            string keyTipCharacter = KeyTipService.GetAccessText(control);

            if (keyTipCharacter.Length == 2 && keyTipCharacter.Substring(keyTipCharacter.Length - 1, 1) == "1")
            {
                //The "second" character is unneccesary. That is, the "first" character exist as a known resource and by itself
                //so picking the "second" character as the target to be attached to the current key tip is simply not needed.

                string firstChar = keyTipCharacter.Substring(0, 1);
                string secondCharOfCandidatePair = firstChar + 2.ToString(CultureInfo.InvariantCulture);

                IDictionary<string, FrameworkElement> keyTipRegister = this.TabLevelKeyTipRegister[ribbonTab];
                // If "X2" exists, two or more controls share the prefix X. Keeping "X1" stops a
                // bare "X" from shadowing "X2".
                if (!keyTipRegister.ContainsKey(secondCharOfCandidatePair))
                {
                    keyTipRegister.Remove(keyTipCharacter);

                    //Update the key name with a new simpler key combination:
                    RegisterAndSetTabLevelKeyTip(ribbonTab, keyTipCharacter.Substring(0, 1), control);
                }
            }
        }
        #endregion //RegisterTabLevelControl

        #region RegisterBackstageControl

        private void RegisterBackstageControl(Control control, string cleanLabel)
        {
            //Always prefer double characters for Backstage/File tab items. (Save, Save As, New, etc.)
            string keyTipCharacter = GenerateUniqueKeyTip(cleanLabel, BackstageKeyTipRegister, false);
            RegisterAndSetBackstageKeyTip(keyTipCharacter, control);
        }

        private void RegisterAndSetBackstageKeyTip(string keyTipCharacter, Control control)
        {
            BackstageKeyTipRegister.Add(keyTipCharacter, control);
            KeyTipService.SetAccessText(control, keyTipCharacter);
        }
        #endregion //RegisterBackstageControl
        #region UniqueKeyTipGeneration
        /// <summary>
        /// The order of attempts is: letters from the label first, then letters from every label
        /// seen so far. If both fail, an empty string is returned, and callers register and set it
        /// as the hint.
        /// </summary>
        private string GenerateUniqueKeyTip(string cleanLabel, IDictionary<string, FrameworkElement> keyTipRegister, bool preferSingleCharacter)
        {
            //Add every non-unique character found in the localized label to the letter pool.
            AddLettersFromLocalizedLabelToLetterPool(cleanLabel);

            string keyTipCharacter = GetUniqueKeyTip(cleanLabel, keyTipRegister, preferSingleCharacter);

            if (keyTipCharacter != string.Empty)
            {
                return keyTipCharacter;
            }

            //If this point is reached, there's no single character or character/number pair available for the requested localized label (and register combo)
            TraceLibrary.WriteLine(HmTraceLevel.Release, "RibbonKeyTipManager::GenerateUniqueTopLevelKeyTip(). Unable to find unique letter based key tip for: " + cleanLabel + ". Trying used letter pool.");

            string usedLetterPool = GetUsedLetterPoolString();
            // The pool string is sorted and holds each upper-cased character only once. This
            // fallback is tried in that sorted order, not in label order.
            keyTipCharacter = GetUniqueKeyTip(usedLetterPool, keyTipRegister, preferSingleCharacter);

            if (keyTipCharacter != string.Empty)
            {
                return keyTipCharacter;
            }


            TraceLibrary.WriteLine(HmTraceLevel.Release, "RibbonKeyTipManager::GenerateUniqueTopLevelKeyTip(). Unable to find unique letter based key tip for: " + cleanLabel + ". All out of ideas so giving up.");
            return string.Empty;
        }

        private string GetUniqueKeyTip(string cleanLabel, IDictionary<string, FrameworkElement> keyTipRegister, bool preferSingleCharacter)
        {
            string keyTipCharacter = string.Empty;

            if (preferSingleCharacter)
            {
                keyTipCharacter = GenerateSingleLetterControlAndLabelPair(cleanLabel, keyTipRegister);

                if (keyTipCharacter != string.Empty)
                {
                    return keyTipCharacter;
                }
            }

            keyTipCharacter = GenerateDoubleCharacterControlAndLabelPair(cleanLabel, keyTipRegister);
            if (keyTipCharacter != string.Empty)
            {
                return keyTipCharacter;
            }

            return string.Empty;
        }

        /// <summary>
        /// A single letter is only given if neither "X" nor "X1" is registered. That way it never
        /// blocks a pair that starts with the same letter.
        /// </summary>
        private string GenerateSingleLetterControlAndLabelPair(string cleanLabel, IDictionary<string, FrameworkElement> keyTipRegister)
        {
            string orderedCharactersPerPreference = ReorderLabelForKeyTipCharacterPreference(cleanLabel);

            for (int index = 0; index < orderedCharactersPerPreference.Length; ++index)
            {
                //Uppercase letters appear more eye catching and readable in the key tip views.
                string keyCharacter = orderedCharactersPerPreference.Substring(index, 1).ToUpper();

                //Small size readable/searchable.
                if (char.IsLetter(keyCharacter, 0))
                {
                    //Not taken: either in the QAB or as a propsective first character in a two character combo in the drop downs.
                    if (!keyTipRegister.ContainsKey(keyCharacter))
                    {
                        // Only "X1" is checked, because pairs for a letter are handed out from 1
                        // upward, so "X1" is always taken first.
                        string candidateFirstCharacterSecondNumberFor2CharacterCombo = keyCharacter + 1.ToString(CultureInfo.InvariantCulture);

                        if (!keyTipRegister.ContainsKey(candidateFirstCharacterSecondNumberFor2CharacterCombo))
                        {
                            return keyCharacter;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// For the first free letter it tries X1 to X9 and returns the lowest number not
        /// registered. A letter already used as a single hint is skipped entirely.
        /// </summary>
        private string GenerateDoubleCharacterControlAndLabelPair(string cleanLabel, IDictionary<string, FrameworkElement> keyTipRegister)
        {
            string orderedCharactersPerPreference = ReorderLabelForKeyTipCharacterPreference(cleanLabel);

            for (int index = 0; index < orderedCharactersPerPreference.Length; ++index)
            {
                //Uppercase letters appear more eye catching and readable in the key tip views.
                string keyCharacter = orderedCharactersPerPreference.Substring(index, 1).ToUpper();

                //Not taken: either in the QAB or as a prospective first character in a two character combo in the drop downs.
                if (!keyTipRegister.ContainsKey(keyCharacter))
                {
                    for (int number = 1; number <= 9; ++number)
                    {
                        string candidateFirstCharacterSecondNumberFor2CharacterCombo = keyCharacter + number.ToString(CultureInfo.InvariantCulture);

                        // This checks only the first character, the label letter. It filters out
                        // digits, punctuation and other non-letters, which the single-letter path
                        // also rejects.
                        if (char.IsLetter(candidateFirstCharacterSecondNumberFor2CharacterCombo, 0))
                        {
                            if (!keyTipRegister.ContainsKey(candidateFirstCharacterSecondNumberFor2CharacterCombo))
                            {
                                return candidateFirstCharacterSecondNumberFor2CharacterCombo;
                            }
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Characters are interleaved by position across words. All first letters come first, then
        /// all second letters, and so on. For example, "Save As" becomes "SAasve".
        /// </summary>
        private string ReorderLabelForKeyTipCharacterPreference(string cleanLabel)
        {
            System.Text.RegularExpressions.Regex spaceRegex = new System.Text.RegularExpressions.Regex(@"\s");

            //Split off the localized label by spaces:
            string[] wordList = spaceRegex.Split(cleanLabel);

            int longestWordLength = 0;

            for (int index = 0; index < wordList.Length; ++index)
            {
                longestWordLength = Math.Max(longestWordLength, wordList[index].Length);
            }

            string orderedCharacterList = string.Empty;

            for (int letterIndex = 0; letterIndex < longestWordLength; ++letterIndex)
            {
                for (int wordIndex = 0; wordIndex < wordList.Length; ++wordIndex)
                {
                    if (letterIndex < wordList[wordIndex].Length)
                    {
                        orderedCharacterList += wordList[wordIndex].Substring(letterIndex, 1);
                    }
                }
            }

            return orderedCharacterList;
        }
        #endregion //UniqueKeyTipGeneration

        #region UpdateLetterPool
        /// <summary>
        /// UsedLetterPool is a SortedDictionary, so the keys come back in ordinal order. For
        /// example, labels "Save" and "Open" give "AENOPSV".
        /// </summary>
        private string GetUsedLetterPoolString()
        {
            string usedLetterPool = string.Empty;
            IEnumerator<KeyValuePair<string, object>> enumerator = this.UsedLetterPool.GetEnumerator();

            while (enumerator.MoveNext())
            {
                usedLetterPool += enumerator.Current.Key;
            }

            return usedLetterPool;
        }

        /// <summary>
        /// Every character is added, including spaces and digits, upper-cased. The generators later
        /// skip any that are not letters.
        /// </summary>
        private void AddLettersFromLocalizedLabelToLetterPool(string localizedLabel)
        {
            for (int index = 0; index < localizedLabel.Length; ++index)
            {
                //Uppercase letters appear more eye catching and readable in the key tip views.
                string character = localizedLabel.Substring(index, 1).ToUpper();

                //Not taken: either in the QAB or as a propsective first character in a two character combo in the drop downs.
                if (!this.UsedLetterPool.ContainsKey(character))
                {
                    //Just the key is needed.
                    this.UsedLetterPool.Add(character, null);
                }
            }
        }
        #endregion //UpdateLetterPool
        #endregion //Private Functions
        #endregion //Methods

        #region Properties
        private IDictionary<string, FrameworkElement> TopLevelKeyTipRegister
        {
            get
            {
                if (m_topLevelKeyTipRegister == null)
                {
                    m_topLevelKeyTipRegister = new Dictionary<string, FrameworkElement>(DEFAULT_CONTAINER_SIZE);
                }

                return m_topLevelKeyTipRegister;
            }
        }

        private IDictionary<string, FrameworkElement> BackstageKeyTipRegister
        {
            get
            {
                if (m_backstageKeyTipRegister == null)
                {
                    m_backstageKeyTipRegister = new Dictionary<string, FrameworkElement>(DEFAULT_CONTAINER_SIZE);
                }

                return m_backstageKeyTipRegister;
            }
        }

        private IDictionary<RadRibbonTab, IDictionary<string, FrameworkElement>> TabLevelKeyTipRegister
        {
            get
            {
                if (m_tabLevelKeyTipRegister == null)
                {
                    m_tabLevelKeyTipRegister = new Dictionary<RadRibbonTab, IDictionary<string, FrameworkElement>>(DEFAULT_CONTAINER_SIZE);
                }

                return m_tabLevelKeyTipRegister;
            }
        }

        private IList<ControlAndLabelPair> SingleCharacterPreferentialList
        {
            get
            {
                if (m_singleCharacterPreferentialList == null)
                {
                    m_singleCharacterPreferentialList = new List<ControlAndLabelPair>(DEFAULT_CONTAINER_SIZE);
                }

                return m_singleCharacterPreferentialList;
            }
        }

        private IList<ControlAndLabelPair> OtherTabBasedControlsList
        {
            get
            {
                if (m_otherTabBasedControlsList == null)
                {
                    m_otherTabBasedControlsList = new List<ControlAndLabelPair>(DEFAULT_CONTAINER_SIZE);
                }

                return m_otherTabBasedControlsList;
            }
        }

        private IList<RibbonGroupToControlAndLabelPairs> OtherGroupBasedControlsList
        {
            get
            {
                if (m_otherGroupBasedControlsList == null)
                {
                    m_otherGroupBasedControlsList = new List<RibbonGroupToControlAndLabelPairs>(DEFAULT_CONTAINER_SIZE);
                }

                return m_otherGroupBasedControlsList;
            }
        }

        private IList<ControlAndLabelPair> BackstageControlsList
        {
            get
            {
                if (m_backstageControlsList == null)
                {
                    m_backstageControlsList = new List<ControlAndLabelPair>(DEFAULT_CONTAINER_SIZE);
                }

                return m_backstageControlsList;
            }
        }

        private IDictionary<string, object> UsedLetterPool
        {
            get
            {
                if (m_usedLetterPool == null)
                {
                    // A SortedDictionary keeps GetUsedLetterPoolString in a stable order, whatever
                    // order labels were registered in.
                    m_usedLetterPool = new SortedDictionary<string, object>();
                }

                return m_usedLetterPool;
            }
        }
        #endregion //Properties
    }

    internal class ControlAndLabelPair
    {
        public ControlAndLabelPair(Control control, string cleanLabel)
        {
            this.Control = control;
            this.CleanLabel = cleanLabel;
        }
        
        public Control Control { get; private set; }
        public string CleanLabel { get; private set; }
    }
}
