using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Support
{
    public class PropertyGridSearchHistoryHandler
    {
        private List<String>  m_originalSearchHistory;
        private List<String>  m_updatedSearchHistory;
        private string        m_searchFieldString;

        public PropertyGridSearchHistoryHandler()
        {
            // Both lists start empty rather than null, so the count checks below never see null.
            m_originalSearchHistory = new List<String>();
            m_updatedSearchHistory = new List<String>();
            m_searchFieldString = "";
        }

        #region Properties

        public List<String> OriginalSearchHistory
        {
            get
            {
                return m_originalSearchHistory;
            }
            set
            {
                m_originalSearchHistory = value;
            }
        }

        public List<String> UpdatedSearchHistory
        {
            get
            {
                return m_updatedSearchHistory;
            }
            set
            {
                m_updatedSearchHistory = value;
            }
        }

        public string SearchFieldString
        {
            get
            {
                return m_searchFieldString;
            }
            set
            {
                m_searchFieldString = value;
            }
        }

        /// <summary>
        /// Picks the newest entry, which is always at position 0, or -1 when there is nothing to
        /// select.
        /// </summary>
        public int UpdateSelectedIndex
        {
            get
            {
                if (UpdatedSearchHistory.Count == 0)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This method adds the item to the updated list if it has length of at 
        /// least 3, then it modifies the updated list to have only 12 items. 
        /// </summary>
        /// 
        public void ModifyOriginalList(int numberOfMatches)
        {
            // Rebuilt from scratch on every call; the new search goes first, followed by older
            // entries.
            UpdatedSearchHistory = new List<String>(); ;
            
            // The placeholder hint text is not a real search and must never enter the history.
            if (m_searchFieldString != TextManager.Current["propertySearchHint"])
            {

                // Only searches of at least three characters that found something are recorded.
                // Passing 0 skips recording and just trims the list.
                if (SearchFieldString.Length >= 3  && numberOfMatches != 0) 
                {
                    // When the new search is within one letter of the newest entry, for example
                    // "warn" after "war", it replaces that entry instead of adding a
                    // near-duplicate.
                    if ((OriginalSearchHistory.Count != 0) && (CompareString() == true))
                    {
                        OriginalSearchHistory.RemoveAt(0);
                    }

                    UpdatedSearchHistory.Add(SearchFieldString);
                }
                CreateUpdatedSearchHistory();
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        ///  Reads the original list and adds them to the updated list until there are 
        ///  12 items in the list or all the items of the original list are read.
        ///  
        ///  Only items that does not equal the search string are added to the list because 
        ///  the search string is stored in the first position of the list.
        /// </summary>
        /// 
        private void CreateUpdatedSearchHistory()
        {
            // Starts at 1 when the current search was added, so the list is capped at 12 including
            // that search.
            int i = UpdatedSearchHistory.Count;
            foreach (String strings in OriginalSearchHistory)
            {
                // The comparison ignores case, so "Warn" and "warn" count as one entry and the one
                // at the front wins.
                if ((strings.Equals(SearchFieldString, StringComparison.OrdinalIgnoreCase) == false) && (i < 12))
                {
                    UpdatedSearchHistory.Add(strings);
                    i++;
                }
            }

            /*
            * Reassigning the contents of the updated list to the original list reduces coding error
            * incase we need the updated list later.
            */
            OriginalSearchHistory.Clear();
            foreach (string strings in UpdatedSearchHistory)
            {
                OriginalSearchHistory.Add(strings);
            }  
        }

        /*
         *The comparison counts the differences between the first item in the list     
         *and the search field string.
         * 
         * Example: searchFieldString = warn, firstItem = war
         * 
         * warn != war (differ by letter n)
         * 
         * searchFieldString = warn, firstItem = wrn
         * 
         * warn != wrn (differ by letter a)
         * 
         * searchFieldString = warn, firstItem = warn
         * 
         * warn == warn (differ by 0 letter)
         * 
         * Returns true only when the strings differ by 0 or 1 letters. 
         */
        
        private bool CompareString()
        {
            // Assumes OriginalSearchHistory has at least one entry; the only caller checks this
            // first.
            string aString = "";
            string bString = "";

            /*
             * The longer string is walked through, the shorter one is matched against it
             */
            if (SearchFieldString.Length >= OriginalSearchHistory[0].Length)
            {
                aString = SearchFieldString;
                bString = OriginalSearchHistory[0];
            }
            else
            {
                aString = OriginalSearchHistory[0];
                bString = SearchFieldString;
            }
            /*
             * To know if they are of the same length
             */
            bool sameLengthStrings = (SearchFieldString.Length == OriginalSearchHistory[0].Length);

            int j = 0;
            int differences = 0;
            // When the lengths differ, a mismatch advances only the longer string, which counts an
            // insertion. When they are equal, both advance, which counts a substitution.
            for (int i = 0; i < aString.Length; i++)
            {
                /*
                 * The shorter string is used up, every remaining character is a difference
                 */
                if (j >= bString.Length)
                {
                    differences++;
                }
                /*
                 * Different character and different length, skip the character in the longer string
                 */
                else if (!(aString[i].ToString().Equals(bString[j].ToString(), StringComparison.OrdinalIgnoreCase)) && sameLengthStrings == false)
                {
                    differences++;
                }
                /*
                 * Different character and same length
                 */
                else if (!(aString[i].ToString().Equals(bString[j].ToString(), StringComparison.OrdinalIgnoreCase)) && sameLengthStrings == true)
                {
                    differences++;
                    j++;
                }
                /*
                 * Same character
                 */
                else
                {
                    j++;
                }
            }
            return differences <= 1;
        }
        #endregion
    }
}
