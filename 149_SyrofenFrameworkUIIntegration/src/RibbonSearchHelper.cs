using System;
using System.Windows;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Class contains methods useful for ordering ribbon command search results.
    /// </summary>
    class RibbonSearchHelper
    {
        #region Methods
        /// <summary>
        /// Sorts in ascending order by CommandRank, then RibbonLocation, then RibbonTabIndex. It
        /// has the Comparison&lt;T&gt; shape used by List.Sort.
        /// </summary>
        internal static int RibbonSearchResultItemComparison(RibbonSearchResultItem item1, RibbonSearchResultItem item2)
        {
            // A lower rank sorts first. Location and tab index only break ties.
            if (item1.CommandRank < item2.CommandRank)
            {
                return -1;
            }
            else if (item1.CommandRank > item2.CommandRank)
            {
                return 1;
            }
            else
            {
                if (item1.RibbonLocation < item2.RibbonLocation)
                {
                    return -1;
                }
                else if (item1.RibbonLocation > item2.RibbonLocation)
                {
                    return 1;
                }
                else
                {
                    //command rank and ribbon location are the same, so now sort on RibbonTab Index
                    if (item1.RibbonTabIndex < item2.RibbonTabIndex)
                    {
                        return -1;
                    }
                    else if (item1.RibbonTabIndex > item2.RibbonTabIndex)
                    {
                        return 1;
                    }
                    else
                    {
                        //All searchable metrics are the same, just evaluate these two as equivalent.
                        return 0;
                    }
                }
            }
        }
        #endregion //Methods
    }
}
