/*
 * Gathers items from subscribed feeds into one list kept newest first, and can also group them by
 * category and region. ProcessRSSFeeds reads the subscriptions and sends each feed URL through
 * LoadRSSUrlDirectly. That method skips items by link path, makes relative links in descriptions
 * absolute, and routes each item by its categories. All routes end in AddDisplayItem, which fills
 * the optional grouping dictionaries and does a date-ordered insert into the one shared list. The
 * event is raised after each feed with that same growing list.
 */
namespace Syrofen.RSS
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    #endregion

    public class RssFeedReader : IRssFeedReader
    {
        /// <summary>
        /// Backing field for Instance; it is created on first access and then reused.
        /// </summary>
        private static RssFeedReader s_reader;

        public static RssFeedReader Instance
        {
            get
            {
                if (s_reader == null)
                {
                    s_reader = new RssFeedReader();
                }

                return s_reader;
            }
        }

        /// <summary>
        /// Raised by ProcessRSSFeeds after each subscribed feed is handled, not once at the end.
        /// </summary>
        public event EventHandler<RSSEventArgs> OnRSSFeedProcessEventHandler;

        public void InitializeRSS()
        {
        }

        /// <summary>
        /// Get RSS items according to the subscribed RSS feeds.
        /// </summary>
        public void ProcessRSSFeeds()
        {
            // One list is shared by all feeds, so each event carries the items of every feed
            // handled so far.
            List<RSSItem> itemList = new List<RSSItem>();
            // A null result, or a result with no outlines, ends the run without raising the event.
            SubscribedRSSFeeds feeds = Syrofen.RSS.Utilities.DeserializeSubscribedFeeds();
            if (null != feeds && null != feeds.Outlines && 0 < feeds.Outlines.Count)
            {
                foreach (Outline outline in feeds.Outlines)
                {
                    string url = Utilities.GetOutlineUrl(outline);
                    this.LoadRSSUrlDirectly(url, outline.Category, outline.Region, itemList);

                    this.OnRSSFeedProcessing(new RSSEventArgs(itemList));
                }
            }
        }

        internal virtual void OnRSSFeedProcessing(RSSEventArgs e)
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave a null to invoke.
            EventHandler<RSSEventArgs> handler = this.OnRSSFeedProcessEventHandler;
            if (null != handler)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Get the items from feed url.
        /// </summary>
        private void LoadRSSUrlDirectly(string url, string categories, string regions, List<RSSItem> itemList)
        {
            // Passing null for all three dictionaries means only itemList is filled. With no
            // categories string, this takes the plain per-category branch.
            this.LoadRSSUrlDirectly(url, categories, regions, null, null, null, itemList);
        }

        internal void LoadRSSUrlDirectly(string url, string categories, string regions, Dictionary<string, List<RSSItem>> regionRssItems, Dictionary<string, List<RSSItem>> categoryRssItems, Dictionary<string, string> itemsCategory, List<RSSItem> itemList)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            
            RSSXML rxml = Utilities.DeserializeFromUrl(url);
            if (null == rxml || null == rxml.Channel)
            {
                return;
            }

            foreach (RSSItem item in rxml.Channel.Items)
            {
                // The feed URL up to "/rss" is taken as a prefix. An item whose link is longer and
                // starts with that prefix is kept only if the rest of the link begins with /f/,
                // /b/, /w/, /m/, /i/, /c/ or /tags/. Links on other hosts are never filtered.
                int keywordIndex = url.IndexOf("/rss", StringComparison.InvariantCultureIgnoreCase);
                string domain;
                if (-1 < keywordIndex)
                {
                    string first = url.Substring(0, keywordIndex);
                    if (first.Length < item.link.Length && item.link.StartsWith(first, StringComparison.InvariantCultureIgnoreCase))
                    {
                        string second = item.link.Substring(first.Length);
                        string direcProgramRegex = @"^(/([fbwmic]|(tags))/)";
                        Regex regexProgram = new Regex(direcProgramRegex, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
                        if (!regexProgram.IsMatch(second))
                        {
                            continue;
                        }
                    }
                }

                keywordIndex = item.link.IndexOf('/', 8);
                domain = "";
                if (-1 < keywordIndex)
                {
                    domain = item.link.Substring(0, keywordIndex);
                }

                item.description = null == item.description ? null : RssFeedReader.ProcessLinkTag(item.description, domain);
                // Items with no categories go straight into itemList and are left out of category
                // grouping.
                if (0 >= item.Categories.Count)
                {
                    this.AddDisplayItem(item, itemsCategory, itemList);
                }
                else if (RssFeedTool.IsDislayItem(item))
                {
                    // With a categories filter, only categories found in it by substring test are
                    // used. Old-style items are first translated through the display lists.
                    if (!string.IsNullOrEmpty(categories))
                    {
                        if (RssFeedTool.IsOldCategory(item))
                        {
                            var displayRegionList = new List<string>();
                            var displayCategoryList = new List<string>();
                            RssFeedTool.GetDisplayRegionAndCategory(item.Categories[0], displayRegionList, displayCategoryList);
                            AddOldCategoryRegionItem(displayRegionList, categories, item, categoryRssItems, itemsCategory, itemList, displayCategoryList, regions, regionRssItems);
                        }
                        else
                        {
                            foreach (string s in item.Categories)
                            {
                                if (categories.Contains(s))
                                {
                                    this.AddDisplayItem(s, item, categoryRssItems, itemsCategory, itemList);
                                }
                            }
                        }
                    }
                    else if (null != regionRssItems && null != categoryRssItems && RssFeedTool.IsOldCategory(item))
                    {
                        var displayRegionList = new List<string>();
                        var displayCategoryList = new List<string>();
                        RssFeedTool.GetDisplayRegionAndCategory(item.Categories[0], displayRegionList, displayCategoryList);
                        AddOldRegionItem(ref displayCategoryList, ref regions, ref regionRssItems, item);
                        AddOldCategoryItem(displayRegionList, item, categoryRssItems, itemsCategory, itemList, displayCategoryList, regions, regionRssItems);
                    }
                    else
                    {
                        // This branch runs without a filter for new-style items, or when a
                        // grouping dictionary is missing. Each category becomes a group.
                        foreach (string s in item.Categories)
                        {
                            this.AddDisplayItem(s, item, categoryRssItems, itemsCategory, itemList);
                        }
                    }
                }
            }
        }

        private void AddOldCategoryItem(List<string> categoryList, RSSItem item, Dictionary<string, List<RSSItem>> categoryRssItems, Dictionary<string, string> itemsCategory, List<RSSItem> itemList, List<string> regionList, string regions, Dictionary<string, List<RSSItem>> regionRssItems)
        {
            AddOldCategoryRegionItem(categoryList, null, item, categoryRssItems, itemsCategory, itemList, regionList, regions, regionRssItems);
        }

        /// <summary>
        /// Each entry is mapped to a CategoryCode, then to its replacement code through
        /// Old2NewCategoryMap if one exists, then to a display name through CategoryCodeMap.
        /// Invalid or unknown codes are skipped.
        /// </summary>
        private void AddOldCategoryRegionItem(List<string> categoryList, string categories, RSSItem item, Dictionary<string, List<RSSItem>> categoryRssItems, Dictionary<string, string> itemsCategory, List<RSSItem> itemList, List<string> regionList, string regions, Dictionary<string, List<RSSItem>> regionRssItems)
        {
            if (categoryList.Count < 1)
            {
                return;
            }

            foreach (string categoryDisplay in categoryList)
            {
                CategoryCode code = RssFeedTool.GetCategoryCode(categoryDisplay);
                if (CategoryCode.Invalid != code && RssFeedTool.CategoryCodeMap.ContainsKey(code.ToString()))
                {
                    string newCaregory = RssFeedTool.Old2NewCategoryMap.ContainsKey(code.ToString()) ? RssFeedTool.Old2NewCategoryMap[code.ToString()] : code.ToString();
                    string newCategoryDis = RssFeedTool.CategoryCodeMap[newCaregory];
                    if (!string.IsNullOrEmpty(categories))
                    {
                        // The filter matches either the display name or the code. An empty region
                        // list passes. Otherwise at least one region must pass the region filter,
                        // and passing also records the item under those regions.
                        if ((categories.Contains(newCategoryDis) || categories.Contains(newCaregory)) && (regionList.Count < 1 || AddOldRegionItem(ref regionList, ref regions, ref regionRssItems, item)))
                        {
                            AddDisplayItem(newCategoryDis, item, categoryRssItems, itemsCategory, itemList);
                        }
                    }
                    else
                    {
                        AddDisplayItem(newCategoryDis, item, categoryRssItems, itemsCategory, itemList);
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when any region passes the filter, even if AddRegionItem stores nothing
        /// because the dictionary is null or the code is Invalid. The regions test is a substring
        /// match on the code name.
        /// </summary>
        private bool AddOldRegionItem(ref List<string> regionList, ref string regions, ref Dictionary<string, List<RSSItem>> regionRssItems, RSSItem item)
        {
            if (regionList.Count < 1)
            {
                return false;
            }

            bool isAdded = false;
            foreach (string regionDisplay in regionList)
            {
                RegionCode code = RssFeedTool.GetRegionCode(regionDisplay);
                if (!string.IsNullOrEmpty(regions))
                {
                    if (regions.Contains(code.ToString()))
                    {
                        AddRegionItem(ref regionRssItems, code, item);
                        isAdded = true;
                    }
                }
                else
                {
                    AddRegionItem(ref regionRssItems, code, item);
                    isAdded = true;
                }
            }

            return isAdded;
        }

        /// <summary>
        /// Creates the region's list on first use and never adds the same item twice to it. Keys
        /// are display names from RegionCodeMap.
        /// </summary>
        private void AddRegionItem(ref Dictionary<string, List<RSSItem>> regionRssItems, RegionCode rcode, RSSItem item)
        {
            if (null != regionRssItems && RegionCode.Invalid != rcode)
            {
                string newRDis = RssFeedTool.RegionCodeMap[rcode];
                if (!regionRssItems.ContainsKey(newRDis))
                {
                    regionRssItems.Add(newRDis, new List<RSSItem>());
                }

                if (!regionRssItems[newRDis].Contains(item))
                {
                    regionRssItems[newRDis].Add(item);
                }
            }
        }

        /// <summary>
        /// Records the item under its category if one is given, maps its title to the first
        /// category seen for it, and inserts it once into itemList by date. A null title makes the
        /// dictionary throw ArgumentNullException, which derives from ArgumentException and is
        /// caught here, so such an item never reaches itemList.
        /// </summary>
        private void AddDisplayItem(string categoryDisplayStr, RSSItem item, Dictionary<string, List<RSSItem>> categoryRssItems, Dictionary<string, string> itemsCategory, List<RSSItem> itemList)
        {
            try
            {
                if (!string.IsNullOrEmpty(categoryDisplayStr) && null != categoryRssItems)
                {
                    if (!categoryRssItems.ContainsKey(categoryDisplayStr))
                    {
                        categoryRssItems.Add(categoryDisplayStr, new List<RSSItem>());
                    }
                    if (!categoryRssItems[categoryDisplayStr].Contains(item))
                    {
                        categoryRssItems[categoryDisplayStr].Add(item);
                    }
                }

                if (null != itemsCategory && !itemsCategory.ContainsKey(item.title))
                {
                    itemsCategory.Add(item.title, categoryDisplayStr);
                }

                if (!itemList.Contains(item))
                {
                    this.AddItemByDateDescending(itemList, item);
                }
            }
            catch (ArgumentException)
            {
            }
        }

        private void AddDisplayItem(RSSItem item, Dictionary<string, string> itemsCategory, List<RSSItem> itemList)
        {
            this.AddDisplayItem(null, item, null, itemsCategory, itemList);
        }

        /// <summary>
        /// Keeps itemList newest first. An item no newer than the last entry is appended. One at
        /// least as new as the first entry goes to the front. Anything else is placed by binary
        /// search.
        /// </summary>
        private void AddItemByDateDescending(List<RSSItem> itemList, RSSItem item)
        {
            if (0 >= itemList.Count || 0 <= itemList[itemList.Count - 1].pubDate.CompareTo(item.pubDate))
            {
                itemList.Add(item);
            }
            else if (0 >= itemList[0].pubDate.CompareTo(item.pubDate))
            {
                itemList.Insert(0, item);
            }
            else
            {
                BinaryInsert(itemList, item);
            }
        }

        /// <summary>
        /// The search starts at 1 because index 0 is already known to be newer. An equal date
        /// inserts before the matching entry. For example, with dates [10,7,3] and a new item dated
        /// 5: half=1 (7 is newer) gives left=2, half=2 (3 is older) gives right=1, and the item is
        /// inserted at 2, giving [10,7,5,3].
        /// </summary>
        private void BinaryInsert(List<RSSItem> itemList, RSSItem item)
        {
            int left = 1;
            int right = itemList.Count - 1;
            while (left <= right)
            {
                int half = (left + right) / 2;
                if (itemList[half].pubDate == item.pubDate)
                {
                    itemList.Insert(half, item);
                    return;
                }
                else if (0 > itemList[half].pubDate.CompareTo(item.pubDate))
                {
                    right = half - 1;
                }
                else
                {
                    left = half + 1;
                }
            }

            itemList.Insert(left, item);
        }

        /// <summary>
        /// Prefixes the domain to img src and a href values that start with "/". It then adds
        /// target="_blank" to any "&lt;a href" whose value does not start with "#". Anchors that
        /// already have target before href are not matched again. For example, &lt;a href="/x"&gt;
        /// becomes &lt;a target="_blank" href="DOMAIN/x"&gt;.
        /// </summary>
        internal static string ProcessLinkTag(string rawString, string domain)
        {
            string imgRegex = @"(<img src="")(/)";
            string imgRegReplace = @"$1" + domain + "$2";
            string str = Regex.Replace(rawString, imgRegex, imgRegReplace, RegexOptions.IgnoreCase);

            string aRegex = @"(<a )(target=""_blank"" )?(href="")(/)";
            string aRegReplace = @"$1$2$3" + domain + @"$4";
            str = Regex.Replace(str, aRegex, aRegReplace, RegexOptions.IgnoreCase);

            aRegex = @"(<a )(href=""[^#])";
            aRegReplace = @"$1target=""_blank"" $2";
            str = Regex.Replace(str, aRegex, aRegReplace, RegexOptions.IgnoreCase);
            return str.Trim();
        }

        /// <summary>
        /// Replaces tags with spaces and collapses whitespace. If the text is still longer than the
        /// limit, it cuts at the first space or punctuation at or after the limit, or at the limit
        /// if none follows, and appends "...". For example, "Hello world again" with limit 8 cuts
        /// at index 11, giving "Hello world...".
        /// </summary>
        public static string GetRestrictedString(string rawString, int restrictedLength)
        {
            string rmTagRegex = @"(<[^>]+>)";
            Regex regex = new Regex(rmTagRegex);
            string str = regex.Replace(rawString, " ");
            str = Regex.Replace(str, @"\s+", " ", RegexOptions.Multiline);

            if (str.Length > restrictedLength)
            {
                int index = str.IndexOfAny(new char[] { ' ', ',', '.', ':', ';', '\r', '\n' }, restrictedLength);
                index = -1 == index ? restrictedLength : index;
                str = str.Substring(0, str.Length < index ? str.Length : index) + "...";
            }

            return str.Trim();
        }
    }
}
