using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Map.Mobile.Publisher
    {
    /// <summary>
    /// This generic class allows you to manage your steps by giving different actions when a step index reaches a minimum or a maximum values.
    /// </summary>
    internal sealed class GenericWizard<TWizardPage> where TWizardPage : IWizardPage
        {
        #region Private members

        private List<TWizardPage> m_rootPages;
        private int m_currentRootPageIndex;

        private List<TWizardPage> m_openedPages;
        private Stack<TWizardPage> m_history;

        #endregion // Private members

        #region Public interface

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="mainPages">The pages that form the root of this wizard.</param>
        public GenericWizard(IEnumerable<TWizardPage> mainPages)
            {
            // Null entries in the input are dropped, so root indices and step descriptions count
            // only real pages.
            m_rootPages = new List<TWizardPage>();
            foreach (TWizardPage page in mainPages)
                {
                if (null != page) m_rootPages.Add(page);
                }

            // -1 means no page has been shown yet; the first GetNextPage call moves it to 0.
            m_currentRootPageIndex = -1;

            m_openedPages = new List<TWizardPage>();
            m_history = new Stack<TWizardPage>();
            }


        /// <summary>
        /// Gets the next wizard page. 
        /// </summary>
        public TWizardPage GetNextPage()
            {
            // Return null when there are no root pages.
            if (m_rootPages.Count == 0) return default(TWizardPage);

            // Handle cases when we're not on any root page or there are no pages in the history.
            if (m_currentRootPageIndex == -1)
                {
                // First call: enter root page 0 and make it the only history entry.
                m_currentRootPageIndex++;
                m_history.Push(m_rootPages[0]);
                return m_rootPages[0];
                }
                
            if (m_history.Count == 0) return default(TWizardPage);

            // Pages popped while searching for the next page; they are pushed back afterwards so
            // Back can still reach them, except those marked SkipOnBack, which are dropped from
            // history.
            List<TWizardPage> skippedPages = new List<TWizardPage>();

            TWizardPage pageInHistory = m_history.Pop();
            if (!pageInHistory.SkipOnBack) skippedPages.Add(pageInHistory);

            // foundMorePages is read from each page as the history unwinds; if no page has further
            // pages, the loop unwinds the history down to the root page that owns it.
            bool foundMorePages = pageInHistory.HasMorePages;
            while (!foundMorePages && !m_rootPages.Contains(pageInHistory))
                {
                pageInHistory = m_history.Pop();
                // Insert at the front keeps the popped pages in their original bottom-to-top order
                // for re-pushing.
                if (!pageInHistory.SkipOnBack) skippedPages.Insert(0, pageInHistory);
                foundMorePages = pageInHistory.HasMorePages;
                }

            // Determine the page to be returned.
            TWizardPage nextPage = default(TWizardPage);
            if (foundMorePages)
                {
                nextPage = (TWizardPage)pageInHistory.NextPage;
                }
            else if (m_rootPages.Contains(pageInHistory))
                {
                // No page in the branch offers more, so advance to the next root page. Callers are
                // expected to check IsLastPage first, because on the last root this index runs
                // past the list.
                m_currentRootPageIndex++;
                nextPage = m_rootPages[m_currentRootPageIndex];
                }

            // Push any skipped pages on the history again.
            foreach (TWizardPage skippedPage in skippedPages)
                {
                // Re-pushed oldest first, so the stack order matches the order the pages were
                // shown.
                m_history.Push(skippedPage);
                }

            // Push the next page on the history.
            m_history.Push(nextPage);

            // Return the page.
            return nextPage;
            }

        /// <summary>
        /// Gets the previous wizard page.
        /// </summary>
        public TWizardPage GetPreviousPage()
            {
            // First determine if the currentpage was a root page. In that case move one step back.
            if (m_rootPages.Contains(m_history.Peek()))
                    {
                    // Leaving a root page going back means the current step drops by one, e.g.
                    // from 2 to 1.
                    m_currentRootPageIndex--;
                    }

            // The bottom page is never popped, so at the first page Back returns that same page
            // again.
            if (m_history.Count > 1)
                {
                m_history.Pop();
                }
            else if (m_history.Count == 0)
                {
                return default(TWizardPage);
                }

            TWizardPage returnPage = m_history.Peek();

            return returnPage;
            }

        /// <summary>
        /// Gets an array of step descriptions from all root pages.
        /// </summary>
        public string[] StepDescriptions
            {
            get
                {
                String[] sdArray = new String[m_rootPages.Count];

                for (int i = 0; i < m_rootPages.Count; i++)
                    {
                    sdArray[i] = m_rootPages[i].StepDescription;
                    }
                return sdArray;
                }
            }

        /// <summary>
        /// Gets the index of the current root page. -1 if there is no
        /// current root page.
        /// </summary>
        public Int32 CurrentStepIndex
            {
            get { return m_currentRootPageIndex; }
            }

        /// <summary>
        /// Gets a value indicating whether we are on the last page of the wizard.
        /// </summary>
        public Boolean IsLastPage
            {
            get
                {
                // Not last while any root page remains after the current one; on the last root,
                // the top page's HasMorePages decides.
                if (m_currentRootPageIndex + 1 < m_rootPages.Count) return false;
                return !m_history.Peek().HasMorePages;
                }
            }

        /// <summary>
        /// Gets a value indicating whether we are on the first page of the wizard.
        /// </summary>
        public Boolean IsFirstPage
            {
            // A single history entry means only the first root page has been shown.
            get { return m_history.Count == 1; }
            }

        #endregion // Public interface
        }
    }
