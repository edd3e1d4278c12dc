/*
 * A Windows Forms control that downloads subscribed feeds on a background worker, keeps the items
 * in lists and lookup dictionaries, and renders them as HTML in an embedded web browser with sort,
 * filter and search views. A persistent background thread wakes every INTERVAL_TIME, or sooner
 * when a network change handler or Dispose sets the shared AutoResetEvent, and marshals
 * BackgroundWorker.RunWorkerAsync onto the UI thread; ReadRssFeedsAsync does the same once, on
 * demand. After each feed is read, the worker publishes copies of its collections to the fields on
 * the UI thread, and the progress handler drops the cached sorted HTML and redraws the date view
 * and filter lists. Sorted HTML for each key and direction is built lazily into StringBuilder
 * caches that stay valid until the next reset. Initialize must be called after construction and
 * before any feed is shown, since it creates every collection and starts the threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using System.Net.NetworkInformation;
using System.ComponentModel;
using Syrofen.RSS.Controls;
using Syrofen.RSS.Support;


namespace Syrofen.RSS
{
    /// <summary>
    /// Feed state lives in fields read by the UI thread; the worker writes them through Invoke, and
    /// writes them directly only while no window handle exists yet.
    /// </summary>
    public class RssReader : UserControl
    {
        #region Fields
        //Data store, use either Dictionary<> or List<>
        private List<RSSItem> m_rssItems;
        /// <summary>
        /// Items grouped by category display string and by region; the filter combo boxes list
        /// these keys with their counts, and the filter handlers render the list stored under the
        /// chosen key.
        /// </summary>
        private Dictionary<String, List<RSSItem>> m_categoryRssItems;
        private Dictionary<String, List<RSSItem>> m_regionRssItems;

        /// <summary>
        /// Maps an item title to its category display string; every HTML writer picks the thumbnail
        /// image through this lookup, so items are matched to categories by title alone.
        /// </summary>
        private Dictionary<String, String> m_itemsCategory; //record the corresponding items and categories
        /// <summary>
        /// Title-keyed and author-keyed copies of m_rssItems used only for ordering; a repeated key
        /// gets a numbered suffix so every item fits. They are filled only while empty and emptied
        /// by ResetSortItems.
        /// </summary>
        private SortedDictionary<String, RSSItem> m_titleSortedItems;
        private SortedDictionary<String, RSSItem> m_authorSortedItems;
        
        //record the html data after sorting
        private StringBuilder m_sortedByTitleAsc;
        /// <summary>
        /// Each builder caches the rendered HTML for one sort key and direction; a length under 2
        /// means it has not been built since the last ResetSortItems, which swaps in fresh empty
        /// builders.
        /// </summary>
        private StringBuilder m_sortedByTitleDes;
        private StringBuilder m_sortedByAuthorAsc;
        private StringBuilder m_sortedByAuthorDes;
        private StringBuilder m_sortedByDateAsc;
        private StringBuilder m_sortedByDateDes;
        /// <summary>
        /// When true, items show their full description; when false, their simpleDescription.
        /// Search highlighting follows the same choice.
        /// </summary>
        private bool m_displayEntire;
        /// <summary>
        /// Direction the next click on each sort item will use; each click flips its own flag and
        /// resets the other two, so switching keys starts title and author ascending and date
        /// descending.
        /// </summary>
        private bool m_sortByTitleAscending = true;
        private bool m_sortByAuthorAscending = true;
        /// <summary>
        /// Drives the filter button's icon through SetFilterButtonImage and nothing else.
        /// </summary>
        private bool m_isFilterActive;
        private bool m_sortByDateAscending;
        /// <summary>
        /// Element id of the Show All button written by GetFooter; WebBrowser_DocumentCompleted
        /// finds the button by this id to attach its click handler.
        /// </summary>
        private readonly String m_showAllBtnID = "btnShowAll";

        //images
        private Dictionary<CategoryCode, String> m_categoryImages;
        /// <summary>
        /// Timeout in milliseconds for the periodic thread's WaitOne; the wait ends early whenever
        /// m_autoResetEvent is set.
        /// </summary>
        private readonly int INTERVAL_TIME = 600000; //check the network and update rss feeds every 10 minutes
        /// <summary>
        /// Pause in milliseconds before rechecking the network after a change event, between polls
        /// in UpdateFeedsOnce, and before showing the offline message.
        /// </summary>
        private readonly int DELAY_TIME = 3000;                  //delay before checking again
        //wait for signaled so as
        // achieve the periodic update
        private AutoResetEvent m_autoResetEvent = new AutoResetEvent(false);

        //cache
        private String m_cssStyle;
        /// <summary>
        /// m_cssStyle and m_footer are filled on first use by the CssStyle and Footer properties;
        /// an empty value triggers a rebuild.
        /// </summary>
        private String m_footer;
       
        //sort pic
        private Image m_upImage;
        private Image m_downImage;
        /// <summary>
        /// Composite icons made by DrawOverlayImage at Initialize and swapped onto the filter
        /// button; either may be null if an icon failed to load.
        /// </summary>
        private Image m_activeFilterImg;
        private Image m_inactiveFilterImg;

        //network
        private bool m_isOnline = true;
        
        /// <summary>
        /// m_threadPersistent runs UpdateFeedsPeriodically for the control's lifetime; m_threadOnce
        /// runs UpdateFeedsOnce for each ReadRssFeedsAsync call. Dispose joins both.
        /// </summary>
        private Thread m_threadPersistent;
        private Thread m_threadOnce;
        /// <summary>
        /// Set only by Dispose; every loop and the worker check it to stop. Volatile because it is
        /// written and read on different threads.
        /// </summary>
        private volatile bool m_endAllThreads;
        /// <summary>
        /// Set by ReadRssFeedsAsync so a worker run in progress abandons its remaining feeds;
        /// UpdateFeedsOnce clears it just before queuing the next run.
        /// </summary>
        private volatile bool m_endUpdateThread;
        /// <summary>
        /// Wraps m_backgroundWorker.RunWorkerAsync so background threads can start the worker on
        /// the UI thread through BeginInvoke; m_asyncResult is the last such BeginInvoke and is
        /// checked so a second start isn't queued while one is pending.
        /// </summary>
        private UpdateDelegate m_updator;
        private IAsyncResult m_asyncResult;
        private BackgroundWorker m_backgroundWorker; 
        private delegate void UpdateDelegate();

        //controls
        private IContainer components = null;
        private Panel panel1;
        /// <summary>
        /// Shows the generated HTML; every view replaces DocumentText as a whole document.
        /// </summary>
        private WebBrowser webBrowser1;
        private ToolStripButton settingsBtn;
        /// <summary>
        /// Its button face toggles the filter icon; its drop-down holds the displaying count, the
        /// three sort items and the region and category combos.
        /// </summary>
        private ToolStripSplitButton filterSplitBtn;
        private ToolStripButton searchBtn;
        private ToolStripEx toolStrip1;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBoxEx searchBox;
        private SplitContainer splitContainer1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripTextBox sortBy;
        private ToolStripMenuItem sortByDate;
        private ToolStripMenuItem sortByTitle;
        private ToolStripMenuItem sortByAuthor;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripTextBox filterByCategory;
        private ToolStripComboBox categoryFilterCombo;
        private ToolStripTextBox displaying;
        private ToolStripTextBox filterByRegion;
        private ToolStripComboBox regionFilterCombo;
        #endregion


        #region Construction and Destruction

        /// <summary>
        /// Only builds the child controls; Initialize does all data and thread setup and must be
        /// called separately.
        /// </summary>
        public RssReader()
        {
          InitializeComponent();


        }

        /// <summary>
        /// Order matters here: the collections and category image paths must exist before the first
        /// render, and m_updator must be assigned before the periodic thread starts, since that
        /// thread invokes it.
        /// </summary>
        public void Initialize()
        {
            RssFeedTool.Initialize();           

            webBrowser1.DocumentText = "";
            // The filter labels and combos stay hidden until InitializeRegionFilter or
            // InitializeCategoryFilter finds keys to list.
            filterByRegion.Visible = false;
            regionFilterCombo.Visible = false;
            filterByCategory.Visible = false;
            categoryFilterCombo.Visible = false;
            filterSplitBtn.DefaultItem = sortByDate;

            // handle Paint event to clip the toolstrip mask border
            toolStrip1.Paint += new PaintEventHandler(ToolStrip_Paint);
            searchBtn.Click += new EventHandler(SearchButton_Click);

            // set the margin of the toolstrib buttons
            toolStrip1.Margin = new Padding(1, 15, 0, 15);
            searchBox.Margin = new Padding(15, 15, 1, 15);
            Padding p = new Padding(1);
            searchBtn.Margin = searchBtn.Padding = filterSplitBtn.Margin = filterSplitBtn.Padding =
                settingsBtn.Margin = settingsBtn.Padding = p;

            m_itemsCategory = new Dictionary<String, String>();
            m_titleSortedItems = new SortedDictionary<String, RSSItem>();
            m_authorSortedItems = new SortedDictionary<String,RSSItem>();
            m_rssItems = new List<RSSItem>();
            m_categoryRssItems = new Dictionary<String, List<RSSItem>>();
            m_regionRssItems = new Dictionary<string, List<RSSItem>>();
            m_sortedByDateAsc = new StringBuilder();
            m_sortedByDateDes = new StringBuilder();
            m_sortedByTitleAsc = new StringBuilder();
            m_sortedByTitleDes = new StringBuilder();
            m_sortedByAuthorAsc = new StringBuilder();
            m_sortedByAuthorDes = new StringBuilder();
            m_displayEntire = false;
            m_categoryImages = new Dictionary<CategoryCode, string>();
            // Writes the category bitmaps to temp files and fills m_categoryImages; the HTML
            // writers index that dictionary for every item, so it must be filled before any
            // render.
            GetCategoryImages();
           
            //button images
            Image filterImage = BentleyRSSResourceManager.GetIconBitmapByName("RssFilter", new Size(16, 16));
            Image greenFilterImage = BentleyRSSResourceManager.GetIconBitmapByName("StatusGood_Subicon", new Size(16, 16));
            Image grayFilterImage = BentleyRSSResourceManager.GetIconBitmapByName("StatusInactive_Subicon", new Size(16, 16));
            // Overlays the status sub-icon on the filter icon; the result is null if either icon
            // is missing, which leaves the filter button without an image.
            m_activeFilterImg = DrawOverlayImage(greenFilterImage, filterImage);
            m_inactiveFilterImg = DrawOverlayImage(grayFilterImage, filterImage);
            m_downImage = BentleyRSSResourceManager.GetIconBitmapByName("DownItem", new Size(16, 16)); ;
            m_upImage = BentleyRSSResourceManager.GetIconBitmapByName("UpItem", new Size(16, 16)); ;

            this.settingsBtn.Image = BentleyRSSResourceManager.GetIconBitmapByName("RssSettings", new Size(16, 16)); ;
            this.searchBtn.Image = BentleyRSSResourceManager.GetIconBitmapByName("RssSearch", new Size(16, 16)); ;
            SetFilterButtonImage(m_isFilterActive);

            // check network status
            m_isOnline = Utilities.IsNetworkAvailable();

            // monitor the network status
            NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);
            // Both handlers only refresh m_isOnline and, when the network is up, wake the periodic
            // thread.
            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);

            InitializeWebBrowser();
            // The worker must exist before the RunWorkerAsync call below.
            InitializeBackgroundWorker();
            
            // read the feeds first time
            m_backgroundWorker.RunWorkerAsync();
            // read the feeds periodically
            m_updator = new UpdateDelegate(m_backgroundWorker.RunWorkerAsync);
            // The first read starts at once from the calling thread; later reads come from this
            // thread, which first waits a full interval or a network signal.
            m_threadPersistent = new Thread(new ThreadStart(this.UpdateFeedsPeriodically));
            m_threadPersistent.IsBackground = true;
            m_threadPersistent.Start();

            // Validated applies the remaining browser settings; HandleCreated renders whatever
            // feeds were published before the handle existed.
            this.Validated += new EventHandler(RssReader_Validated);
            this.HandleCreated += new EventHandler(RssReader_HandleCreated);
        }


        /// <summary>
        /// Before a handle exists the worker can't marshal updates, so the first render of already
        /// loaded data happens here.
        /// </summary>
        void RssReader_HandleCreated(object sender, EventArgs e)
        {
            ShowRssFeeds();
        }

        /// <summary>
        /// End of every event triggered initialization procedure
        /// </summary>
        void RssReader_Validated(object sender, EventArgs e)
        {
            SetWebBrowserProperties();
        }

        /// <summary>
        /// ProgressChanged is what pushes each finished feed to the screen; cancellation is
        /// requested by Dispose.
        /// </summary>
        private void InitializeBackgroundWorker()
        {
            Trace.WriteLine("RssReader.InitializeBackgroundWorker");
            m_backgroundWorker = new BackgroundWorker();
            m_backgroundWorker.WorkerReportsProgress = true;
            m_backgroundWorker.WorkerSupportsCancellation = true;
            m_backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
            m_backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorker_ProgressChanged);
        }
           
        /// <summary>
        /// Replaces the browser's own context menu with Copy and Copy All items and hooks the
        /// browser events used for the Show All button and for opening links outside the control.
        /// </summary>
        private void InitializeWebBrowser()
        {
            Trace.WriteLine("RssReader.InitializeWebBrowser");
            webBrowser1.IsWebBrowserContextMenuEnabled = false;
            ToolStripMenuItem itemCopy = new ToolStripMenuItem(BentleyRSSResourceManager.GetLocalizedString("Copy"));
            ToolStripMenuItem itemCopyAll = new ToolStripMenuItem(BentleyRSSResourceManager.GetLocalizedString("CopyAll"));
            itemCopy.Click += new EventHandler(CopyItem_Click);
            itemCopyAll.Click += new EventHandler(CopyAllItem_Click);
            //Use 2 line to avoid compile error in VS 2005
            webBrowser1.ContextMenuStrip = new ContextMenuStrip();
            webBrowser1.ContextMenuStrip.Items.Add(itemCopy);
            webBrowser1.ContextMenuStrip.Items.Add(itemCopyAll);

            //tracking the web browser DocCompleted event
            webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(WebBrowser_DocumentCompleted);
            webBrowser1.NewWindow += new CancelEventHandler(WebBrowser_NewWindow);
        }

        /// <summary>
        /// Resolve problem C0FileMan-18709
        /// All event handlers should be bind after completing initialization and configuration ! 
        /// Otherwise we may get unexpected Exceptions in debug mode. Exception code [0xC0000005] in web browser for example
        /// </summary>
        private void SetWebBrowserProperties()
        {
            webBrowser1.AllowWebBrowserDrop = false;
            webBrowser1.WebBrowserShortcutsEnabled = true;
            // Keeps script errors in the generated or feed HTML from raising dialogs.
            webBrowser1.ScriptErrorsSuppressed = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Waits DELAY_TIME so the network can settle before rechecking; when it is up, setting the
        /// event ends the periodic thread's wait early and so triggers a refresh. Going offline
        /// only clears m_isOnline.
        /// </summary>
        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            Thread.Sleep(DELAY_TIME);
            m_isOnline = Utilities.IsNetworkAvailable();
            if (m_isOnline)
            {
                m_autoResetEvent.Set();
            }
        }

        /// <summary>
        /// Same recheck as the availability handler, for address changes.
        /// </summary>
        private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            Thread.Sleep(DELAY_TIME);
            m_isOnline = Utilities.IsNetworkAvailable();
            if (m_isOnline)
            {
                m_autoResetEvent.Set();
            }
        }

        /// <summary>
        /// A periodical ReadRssFeedAsync performer
        /// </summary>
        private void UpdateFeedsPeriodically()
        {
            // Each round waits, then starts a refresh only if the worker is idle, no earlier
            // BeginInvoke is still pending, and the control has a visible handle; otherwise that
            // round is skipped until the next wake.
            while (!Disposing)
            {
                // Returns after INTERVAL_TIME or as soon as a network handler or Dispose sets the
                // event.
                m_autoResetEvent.WaitOne(INTERVAL_TIME);
                // Discards a signal that arrived after a timeout, so it doesn't end the next wait
                // at once and cause a second refresh right away.
                m_autoResetEvent.Reset();
                if (m_endAllThreads || Disposing || IsDisposed)
                {
                    break;
                }

                if (!m_backgroundWorker.IsBusy)
                {
                    if (null == m_asyncResult || m_asyncResult.IsCompleted)
                    {
                        if (IsHandleCreated && Visible)
                        {
                            // RunWorkerAsync then runs on the UI thread, so the worker's
                            // ProgressChanged handler is raised there as well.
                            m_asyncResult = BeginInvoke(m_updator);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Basically this function will be called by outside caller. So for once method, there'e no need to watch the network status
        /// </summary>
        private void UpdateFeedsOnce()
        {
            // Polls every DELAY_TIME until the worker is idle and no start is pending, then queues
            // one start and exits; it also exits after that single attempt if the control is
            // hidden or has no handle.
            while (!Disposing && !m_endAllThreads)
            {   
                if (!m_backgroundWorker.IsBusy)
                {
                    if (null == m_asyncResult || m_asyncResult.IsCompleted)
                    {
                        // Cleared only now, after the old run has ended, so the new run isn't
                        // stopped by the flag ReadRssFeedsAsync set.
                        m_endUpdateThread = false;
                        if (IsHandleCreated && Visible)
                        {
                            m_asyncResult = BeginInvoke(m_updator);
                        }
                        break;
                    }
                }
                Thread.Sleep(DELAY_TIME);
            }
        }

        /// <summary>
        /// Requests an immediate re-read: sets m_endUpdateThread so a run in progress stops before
        /// its next feed, then starts a fresh UpdateFeedsOnce thread, replacing one that may still
        /// be polling.
        /// </summary>
        public void ReadRssFeedsAsync()
        {
            m_endUpdateThread = true;
            if (null == m_threadOnce || System.Threading.ThreadState.Stopped == m_threadOnce.ThreadState)
            {
                m_threadOnce = new Thread(new ThreadStart(this.UpdateFeedsOnce));
                m_threadOnce.IsBackground = true;
                m_threadOnce.Start();
            }
            else
            {
                m_threadOnce.Abort();
                m_threadOnce = new Thread(new ThreadStart(this.UpdateFeedsOnce));
                m_threadOnce.IsBackground = true;
                m_threadOnce.Start();
            }
        }

     
        private void SetFilterButtonImage(bool isActive)
        {
            if (isActive)
            {
                filterSplitBtn.Image = m_activeFilterImg;
            }
            else
            {
                filterSplitBtn.Image = m_inactiveFilterImg;
            }
        }

        /// <summary>
        /// Returns a new bitmap the size of backgroundImg with both images drawn at the origin,
        /// overlay last so it sits on top.
        /// </summary>
        private Image DrawOverlayImage(Image overlayImg, Image backgroundImg)
        {
            if (null == overlayImg || null == backgroundImg)
            {
                return null;
            }

            Image actualImg = new Bitmap(backgroundImg.Width, backgroundImg.Height);

            using (Graphics c = Graphics.FromImage(actualImg))
            {
                c.DrawImage(backgroundImg, new Point(0, 0));
                c.DrawImage(overlayImg, new Point(0, 0));
            }
            return actualImg;
        }

        //Always called behind UI thread
        private void ShowRssFeeds()
        {
            // Rebuilds both filter lists from the current dictionaries, resets the count and
            // filter icon, then shows the newest-first date view.
            InitializeRegionFilter();
            InitializeCategoryFilter();

            SetDisplayingText(m_rssItems.Count);
            m_isFilterActive = false;
            SetFilterButtonImage(m_isFilterActive);

            // Set to false so SortByDate_Click renders the descending view and leaves the flag
            // true, making the next click ascending.
            m_sortByDateAscending = false;
            SortByDate_Click(null, null);
        }

        /// <summary>
        /// Queues ShowRssFeeds on the UI thread; without a handle nothing is shown here, and
        /// RssReader_HandleCreated renders later.
        /// </summary>
        private void ShowRssFeedsCrossThread()
        {
            if (IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() => ShowRssFeeds()));
            }
        }

        private void InitializeRegionFilter()
        {
            // If an entry was selected, clearing it raises RegionFilterCombo_SelectedIndexChanged
            // with no selection, which returns before rendering.
            regionFilterCombo.Items.Clear();
            regionFilterCombo.SelectedIndex = -1;
            regionFilterCombo.Text = "";
            // No keys means no filter of this kind, so its label and combo are hidden.
            if (0 < m_regionRssItems.Keys.Count)
            {
                foreach (String key in m_regionRssItems.Keys)
                {
                    // Entries read "key  (count)" with two spaces; the filter handler cuts at the
                    // last '(' to get the key back. The combo is Sorted, so entries appear in
                    // alphabetical order.
                    regionFilterCombo.Items.Add(String.Format("{0}  ({1})", key, m_regionRssItems[key].Count));
                }
                filterByRegion.Visible = true;
                regionFilterCombo.Visible = true;
            }
            else
            {
                filterByRegion.Visible = false;
                regionFilterCombo.Visible = false;
            }
        }

        /// <summary>
        /// Same as InitializeRegionFilter, for categories.
        /// </summary>
        private void InitializeCategoryFilter()
        {
            categoryFilterCombo.Items.Clear();
            categoryFilterCombo.SelectedIndex = -1;
            categoryFilterCombo.Text = "";
            if (0 < m_categoryRssItems.Keys.Count)
            {
                foreach (String key in m_categoryRssItems.Keys)
                {
                    categoryFilterCombo.Items.Add(String.Format("{0}  ({1})", key, m_categoryRssItems[key].Count));
                }
                filterByCategory.Visible = true;
                categoryFilterCombo.Visible = true;
            }
            else
            {
                filterByCategory.Visible = false;
                categoryFilterCombo.Visible = false;
            }
        }

        private void SetDisplayingText(int displayItemsCount)
        {
            // Shows shown/total after the localized label, e.g. a search hitting 4 of 10 items
            // gives "(4/10)".
            displaying.Text = String.Format("{0}  ({1}/{2})",
                BentleyRSSResourceManager.GetLocalizedString("Displaying"),
                 displayItemsCount, m_rssItems.Count);
        }

        #region Wirte html string
        /// <summary>
        /// Each call writes one 32x32 icon to a temp file; the img tags in the generated HTML point
        /// at these file paths.
        /// </summary>
        private void GetCategoryImages()
        { 
            GetImage(CategoryCode.C0, "RssGeneral");
            GetImage(CategoryCode.C1, "RssReleases");
            GetImage(CategoryCode.C2, "RssNews");
            GetImage(CategoryCode.C3, "RssEducation");
            GetImage(CategoryCode.C4, "RssImportant");
        }

        private string GetImage(CategoryCode code, string searchName)
        {
            // The old file is deleted first, so if the icon can't be loaded the path points at no
            // file rather than an earlier image; File.Delete does nothing when the file is absent.
            string filePath = Path.GetTempPath() + "rss_category_" + code.ToString() + ".bmp";
            File.Delete(filePath);
            Bitmap bmp = (Bitmap)BentleyRSSResourceManager.GetIconBitmapByName(searchName, new Size(32, 32));
            if (null != bmp)
            {
                bmp.Save(filePath, ImageFormat.Bmp);
            }

            // Keeps the first path registered for a code on repeated calls; the path is the same
            // each time.
            if (!m_categoryImages.ContainsKey(code))
            {
                m_categoryImages.Add(code, filePath);
            }
            return filePath;
        }
        #endregion Wirte html string

        /// <summary>
        /// Empties all feed data and sorted caches; the worker runs it at the start of each read,
        /// on the UI thread when a handle exists.
        /// </summary>
        public void Reset()
        {
            
            m_rssItems.Clear();
            m_categoryRssItems.Clear();
            m_regionRssItems.Clear();
            m_itemsCategory.Clear();
            ResetSortItems();
        }

        /// <summary>
        /// Emptying the sorted dictionaries makes SortByTitle and SortByAuthor refill them from
        /// m_rssItems, and the new empty builders make every sorted view rebuild on next use.
        /// </summary>
        private void ResetSortItems()
        {
            m_titleSortedItems.Clear();
            m_authorSortedItems.Clear();
            m_sortedByDateAsc = new StringBuilder();
            m_sortedByDateDes = new StringBuilder();
            m_sortedByTitleAsc = new StringBuilder();
            m_sortedByTitleDes = new StringBuilder();
            m_sortedByAuthorAsc = new StringBuilder();
            m_sortedByAuthorDes = new StringBuilder();
        }

        private void ResetFilterIndex()
        {
            // When a selection existed, each reset raises that combo's SelectedIndexChanged with
            // no selection, which returns without rendering.
            categoryFilterCombo.SelectedIndex = -1;
            regionFilterCombo.SelectedIndex = -1;
        }

        private void CleanSortIcons()
        {
            sortByDate.Image = null;
            sortByTitle.Image = null;
            sortByAuthor.Image = null;
        }

        private void SortByDate(Boolean isAscending)
        {
            // With no items both caches stay empty and the caller renders an empty body.
            if (1 > m_rssItems.Count)                   
            {
                return;
            }

            if (isAscending)
            {
                // Builds only when empty; ascending walks m_rssItems from last to first and
                // descending from first to last, so the two views are exact reverses of the list
                // order.
                if (2 > m_sortedByDateAsc.Length)
                {
                    for (int i = m_rssItems.Count - 1; i >= 0; i--)
                    {
                        WriteFeedAsHtml(ref m_sortedByDateAsc, m_rssItems[i], m_itemsCategory[m_rssItems[i].title],m_displayEntire);
                    }
                }
            }
            else
            {
                if (2 > m_sortedByDateDes.Length)
                {
                    for (int i = 0; i < m_rssItems.Count; i++)
                    {
                        WriteFeedAsHtml(ref m_sortedByDateDes, m_rssItems[i], m_itemsCategory[m_rssItems[i].title],m_displayEntire);
                    }
                }
            }
        }

        /// <summary>
        /// Fills m_titleSortedItems once per reset, then lets Sort render and cache the requested
        /// direction.
        /// </summary>
        private void SortByTitle(Boolean isAscending)
        {
            if (1 > m_rssItems.Count)                   
            {
                return;
            }

            if (1 > m_titleSortedItems.Count)
            {
                int addedItemCount = 0;
                foreach (RSSItem item in m_rssItems)
                {
                    string strTitle = item.title;
                    // A null title is keyed as the empty string so the SortedDictionary accepts
                    // it.
                    strTitle = !string.IsNullOrEmpty(strTitle) ? strTitle : string.Empty;

                    if (!m_titleSortedItems.ContainsKey(strTitle))
                    {
                        m_titleSortedItems.Add(strTitle, item);
                    }
                    else
                    {
                        //only problem left, if we have more than 2 items with the same title
                        //   so we need to find a better way to add a unique string
                        strTitle = String.Format("{0}+title+{1}", strTitle, ++addedItemCount);
                        // One counter serves every duplicate: titles A, A, B, A give keys A,
                        // A+title+1, B, A+title+2, so every item is kept.
                        m_titleSortedItems.Add(strTitle, item);
                    }
                }
            }
            Sort(isAscending, m_sortedByTitleAsc,
                m_sortedByTitleDes, m_titleSortedItems,m_displayEntire);
        }

        private void SortByAuthor(Boolean isAscending)
        {
            if (1 > m_rssItems.Count)                   
            {
                return;
            }

            if (1 > m_authorSortedItems.Count)
            {
                int addedItemCount = 0;
                foreach (RSSItem item in m_rssItems)
                {
                    // Author falls back to creator, then to the empty string.
                    string strAuthor = !string.IsNullOrEmpty(item.author) ?
                        item.author : item.creator;
                    strAuthor = !string.IsNullOrEmpty(strAuthor) ?
                        strAuthor : string.Empty;
                    if (!m_authorSortedItems.ContainsKey(strAuthor))
                    {
                        m_authorSortedItems.Add(strAuthor, item);
                    }
                    else
                    {
                        //only problem left, if we have more than 2 items with the same title
                        //   so we need to find a better way to add a unique string
                        strAuthor = String.Format("{0}+author+{1}", strAuthor, ++addedItemCount);
                        // Same suffix scheme as titles, with "+author+" as the separator.
                        m_authorSortedItems.Add(strAuthor, item);
                    }
                }
            }
            Sort(isAscending, m_sortedByAuthorAsc,
                m_sortedByAuthorDes, m_authorSortedItems,m_displayEntire);
        }

        /// <summary>
        /// ascendingContent and descendingContent are the cached field builders themselves;
        /// appending through them fills the caller's cache, since the ref only rebinds the local
        /// parameter.
        /// </summary>
        private void Sort(Boolean isAscending, StringBuilder ascendingContent,
            StringBuilder descendingContent, SortedDictionary<String, RSSItem> sortedItems, bool displayEntire)
        {
            if (isAscending)
            {
                if (2 > ascendingContent.Length)
                {
                    // SortedDictionary enumerates keys in its comparer's order, giving ascending
                    // output.
                    foreach (string sortKey in sortedItems.Keys)
                    {
                        RSSItem item = sortedItems[sortKey];
                        // Every item reached here must have an entry in m_itemsCategory under its
                        // title.
                        WriteFeedAsHtml(ref ascendingContent, item, m_itemsCategory[item.title], displayEntire);
                    }
                }
            }
            else
            {
                if (2 > descendingContent.Length)
                {
                    // A Stack built from the ascending keys pops them in reverse, giving
                    // descending order without a second sort.
                    Stack<String> sortedKeys = new Stack<String>(sortedItems.Keys);
                    while (0 < sortedKeys.Count)
                    {
                        RSSItem item = sortedItems[sortedKeys.Pop()];
                        WriteFeedAsHtml(ref descendingContent, item, m_itemsCategory[item.title], displayEntire);
                    }
                }
            }
        }

        
        /// <summary>
        /// Plain form with no pre-highlighted title or description.
        /// </summary>
        private void WriteFeedAsHtml(ref StringBuilder htmlBody, RSSItem item, string categoryDisplayStr, bool displayEntire)
        {
            WriteFeedAsHtmlWithTitleDescr(ref htmlBody, item, categoryDisplayStr, null, null, displayEntire);
        }

        private void WriteFeedAsHtmlWithTitleDescr(ref StringBuilder htmlBody, RSSItem item, string categoryDisplayStr,
            string itemTitle, string itemDescription, bool displayEntire)
        {
            // The C2 image is the default for a missing or unmatched category.
            string imgPath = m_categoryImages[CategoryCode.C2];

            if (!String.IsNullOrEmpty(categoryDisplayStr))
            { 
                
                // Compares case-insensitively against the display string RssFeedTool returns for
                // each code, choosing that code's temp bitmap.
                if (categoryDisplayStr.Equals(
                    RssFeedTool.GetCategoryDisplayString(CategoryCode.C0.ToString()),
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    imgPath = m_categoryImages[CategoryCode.C0];
                }
                else if (categoryDisplayStr.Equals(
                    RssFeedTool.GetCategoryDisplayString(CategoryCode.C1.ToString()), 
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    imgPath = m_categoryImages[CategoryCode.C1];
                }
                else if (categoryDisplayStr.Equals(
                    RssFeedTool.GetCategoryDisplayString(CategoryCode.C3.ToString()),
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    imgPath = m_categoryImages[CategoryCode.C3];
                }
                else if (categoryDisplayStr.Equals(
                    RssFeedTool.GetCategoryDisplayString( CategoryCode.C4.ToString()),
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    imgPath = m_categoryImages[CategoryCode.C4];
                }
                else
                {
                    imgPath = m_categoryImages[CategoryCode.C2];
                }
            }

            // Each item becomes one container div holding a thumbnail, a linked title, a date line
            // with an optional author, and a description paragraph; GetCssStyle's classes lay them
            // out.
            htmlBody.Append("<div class=\"article-container\">");
            htmlBody.AppendFormat("<div class=\"article-thumb\"><img src=\"{0}\" /></div>", imgPath);
            // The link is encoded for the attribute; target="_blank" routes a click through
            // WebBrowser_NewWindow.
            htmlBody.AppendFormat("<div class=\"article-content\"><p class=\"article-title\"><a target=\"_blank\" href=\"{0}\">", EncodeHtml(item.link));
            if (!string.IsNullOrEmpty(itemTitle))
            {
                // Written as is: the search path encoded the title before adding highlight span
                // markup.
                htmlBody.AppendFormat("{0}</a></p>", itemTitle);
            }
            else
            {
                htmlBody.AppendFormat("{0}</a></p>", EncodeHtml(item.title));
            }

            if (!String.IsNullOrEmpty(item.author))
            {
                htmlBody.AppendFormat("<p class=\"article-date\">{0} | {1}</p>",
                    EncodeHtml(item.pubDateString), EncodeHtml(item.author));
            }
            else
            {
                htmlBody.AppendFormat("<p class=\"article-date\">{0}</p>", EncodeHtml(item.pubDateString));
            }

            if (!string.IsNullOrEmpty(itemDescription))
            {
                // Descriptions, highlighted or not, are inserted as HTML rather than encoded, so
                // their markup renders.
                htmlBody.AppendFormat("<p>{0}</p>", itemDescription);
            }
            else
            {
                if (displayEntire)
                {
                    htmlBody.AppendFormat("<p>{0}</p>", item.description);
                }
                else
                {
                    htmlBody.AppendFormat("<p>{0}</p>", item.simpleDescription);
                }
            }

            htmlBody.Append("</div></div>");
        }

        /// <summary>
        /// Escapes the five HTML-special characters; '&amp;' must go first, or the "&amp;lt;"
        /// produced for '&lt;' would become "&amp;amp;lt;". E.g. "a&lt;b" gives "a&amp;lt;b"; null
        /// or empty input is returned unchanged.
        /// </summary>
        private static string EncodeHtml(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return text;
            }
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                .Replace("\"", "&quot;").Replace("'", "&#39;");
        }

        /// <summary>
        /// New dictionary with a new list per key, so the worker can keep adding to its own lists
        /// after publishing while the UI reads the copies.
        /// </summary>
        private static Dictionary<String, List<RSSItem>> CopyFeedItems(Dictionary<String, List<RSSItem>> source)
        {
            Dictionary<String, List<RSSItem>> copy = new Dictionary<String, List<RSSItem>>();
            foreach (KeyValuePair<String, List<RSSItem>> pair in source)
            {
                copy.Add(pair.Key, new List<RSSItem>(pair.Value));
            }
            return copy;
        }

        // dirty Regex, but works. :)
        internal string ProcessLinkTag(string rawString, string domain)
        {
            // Prefixes domain to root-relative image sources: with domain D, <img src="/a.png"
            // becomes <img src="D/a.png".
            string findPatternPro = "(<img src=\")(/)";
            string place = "${1}" + domain + "${2}";
            string tempString = Regex.Replace(rawString, findPatternPro, place, RegexOptions.IgnoreCase);

            // Does the same for root-relative anchor hrefs, keeping an optional target="_blank"
            // between "<a " and href.
            findPatternPro = "(<a )(target=\"_blank\" )?(href=\")(/)";
            place = "${1}${2}${3}" + domain + "${4}";
            tempString = Regex.Replace(tempString, findPatternPro, place, RegexOptions.IgnoreCase);

            // Adds target="_blank" to anchors whose href follows "<a " directly and doesn't start
            // with '#'; anchors that already carry target before href don't match, so the
            // attribute isn't doubled.
            findPatternPro = "(<a )(href=\"[^#])";
            place = "${1}target=\"_blank\" ${2}";
            tempString = Regex.Replace(tempString, findPatternPro, place, RegexOptions.IgnoreCase);

            return tempString.Trim();
        }

        private void CopyAllItem_Click(object sender, EventArgs e)
        {
            // Selects the whole document, copies it, then clears the selection so the view looks
            // unchanged.
            webBrowser1.Document.ExecCommand("SelectAll", false, null);
            webBrowser1.Document.ExecCommand("Copy", false, null);
            webBrowser1.Document.ExecCommand("Unselect", false, null);
        }

        private void CopyItem_Click(object sender, EventArgs e)
        {
            webBrowser1.Document.ExecCommand("Copy", false, null);
        }

        private string WriteDynamicHtmlDoc(String body)
        {
            return WriteDynamicHtmlDoc(body, String.Empty);
        }

        /// <summary>
        /// The cached CSS goes in the head, and the footer is placed before the body; ondragstart
        /// returning false stops content from being dragged out.
        /// </summary>
        private string WriteDynamicHtmlDoc(String body, String footer)
        {
            StringBuilder htmlDoc = new StringBuilder();
            htmlDoc.AppendFormat("<html><head>{0}</head>"
                + "<body ondragstart=\"return false\">{1}{2}</body></html>",
                CssStyle, footer, body);
            return htmlDoc.ToString();
        }

        private void WebBrowser_NewWindow(object sender, CancelEventArgs e)
        {
            // Instead of a new browser window, reads the http open command from HKEY_CLASSES_ROOT,
            // takes its first quoted string as the executable path and starts it with the
            // browser's StatusText. If no quoted path is found, Cancel stays false and the new
            // window opens as usual.
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("http\\shell\\open\\command\\");
            string URLAssociation = registryKey.GetValue("").ToString();
            Regex getbrowserLocation = new Regex("\"([^\"]+)\"");
            MatchCollection browserPath = getbrowserLocation.Matches(URLAssociation);
            string browsePath = "";
            if (browserPath.Count > 0)
            {
                browsePath = browserPath[0].Groups[1].Value;
                Utilities.StartUrl(browsePath, ((WebBrowser)sender).StatusText);
                e.Cancel = true;
            }
        }

        private void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Each DocumentText assignment loads a new document, so the Show All click handler
            // must be attached again after every load; views without the footer have no such
            // element.
            HtmlElement he = webBrowser1.Document.All[m_showAllBtnID];

            if (null != he)
            {
                he.Click += new HtmlElementEventHandler(ShowAllButton_Click);
            }
        }

        /// <summary>
        /// event function for showall button in wbrowser
        /// </summary>
        private void ShowAllButton_Click(object sender, HtmlElementEventArgs e)
        {
            //sender is an HtmlElement
            ResetFilterIndex();
            // Restores the full newest-first view, total count and inactive icon after a filter or
            // search.
            CleanSortIcons();
            SortByDate(false);
            webBrowser1.DocumentText = WriteDynamicHtmlDoc(m_sortedByDateDes.ToString());
            SetDisplayingText(m_rssItems.Count);
            SetFilterButtonImage(false);
        }

        private string GetCssStyle()
        {
            // Inline style block embedded in every generated document; the highlight class styles
            // search matches and the showall class the footer button.
            string css = "<style>"
                + "body {font-family: Segoe UI, Segoe, Arial; font-size: 13px;}"
                + ".article-container {margin: 18px 12px 0 0; overflow: auto}"
                + ".article-thumb {float: left;"
                + "m argin-left: 10px;}"
                + ".article-thumb img {padding-top: 2px;display: block}"
                + ".article-title {font-size: 14px;font-weight: bold;color:#008be1;margin: 0px;padding: 0px;}"
                + ".article-date {font-size: 11px; color:#3B4349;padding: 0px;margin: 0px;}"
                + ".article-content {margin-left: 50px}"
                + "a {text-decoration:none;color:#008be1;}"
                + "span.highlight {background:yellow; color:#00006b;}"
                + "div#footer {height:30px; width:100%; text-align:center;}"
                + "input.showall {background-color: #ffffff; border:0; " 
                + "color: #1155cc;cursor: pointer !important;}"
                + "</style>";
            return css;
        }

        private void SearchBox_Click(object sender, EventArgs e)
        {
            searchBox.Text = "";
        }

        private void SearchButton_Click(object sender, EventArgs e)
        {
            // Searches titles and descriptions case-insensitively, renders only items with a hit
            // with each hit highlighted, and adds the Show All footer when the result is partial.
            if (string.IsNullOrEmpty(searchBox.Text))
            {
                return;
            }

            string lowtxt = searchBox.Text.ToLower();
            int count = 0;
            StringBuilder searchItem = new StringBuilder();
            foreach (RSSItem item in m_rssItems)
            {
                string title = "";
                string description = "";
                if (!String.IsNullOrEmpty(item.title)
                    && RssFeedReader.GetRestrictedString(item.title, int.MaxValue).ToLower().Contains(lowtxt))
                {
                    // Highlighting runs on the encoded title; the capacity is the length plus room
                    // for span tags.
                    title = SetHighlightFoundText(searchBox.Text, EncodeHtml(item.title), item.title.Length + 100);
                }
                if (!String.IsNullOrEmpty(item.description)
                    && RssFeedReader.GetRestrictedString(item.description, int.MaxValue).ToLower().Contains(lowtxt))
                {
                    // The match test uses the full description, but highlighting runs on whichever
                    // description the view shows.
                    if (m_displayEntire)
                    {
                        description = SetHighlightFoundText(searchBox.Text, item.description, 
                            item.description.Length + 100);
                    }
                    else
                    {
                        description = SetHighlightFoundText(searchBox.Text, item.simpleDescription, 
                            item.simpleDescription.Length + 100);
                    }
                }
                
                if (!String.IsNullOrEmpty(title) || !String.IsNullOrEmpty(description))
                {
                    WriteFeedAsHtmlWithTitleDescr(ref searchItem, item, 
                        m_itemsCategory.ContainsKey(item.title) ? 
                        m_itemsCategory[item.title] : null, title, description,m_displayEntire);
                    count++;
                }
            }
            if (0 == searchItem.Length)
            {
                // An empty result shows the localized no-result message instead of a blank page.
                searchItem.Append(BentleyRSSResourceManager.GetLocalizedString("NoResultInfo"));
            }
            // The footer appears only when some items were left out, since Show All would add
            // nothing otherwise.
            if (count < m_rssItems.Count)
            {
                webBrowser1.DocumentText = WriteDynamicHtmlDoc(searchItem.ToString(), Footer);
            }
            else
            {
                webBrowser1.DocumentText = WriteDynamicHtmlDoc(searchItem.ToString());
            }
            SetDisplayingText(count);
            ResetFilterIndex();
            CleanSortIcons();
            SetFilterButtonImage(false);
            // Clears the query after each search.
            searchBox.Text = "";
        }

        private string GetFooter()
        {
            // The button's id is what WebBrowser_DocumentCompleted looks up to attach
            // ShowAllButton_Click.
            return string.Format("<div id= \"footer\">" + 
                "<input class =\"showall\" type=\"button\" id=\"{0}\" value =\"{1} >>\"/></div>"
            , m_showAllBtnID, BentleyRSSResourceManager.GetLocalizedString("ShowAllText"));
        }

        private string SetHighlightFoundText(string foundText, string original, int resultLength)
        {
            #region Init data
            // Matches are found in a lowercased copy and the same indices are used on original, so
            // both must be the same length. E.g. original "Big cat" with foundText "CAT" gives
            // "Big <span class="highlight">cat</span>", keeping the original casing.
            string searchText = original.ToLower();
            string lowText = foundText.ToLower();
            int searchLength = foundText.Length;

            int start = 0;
            const char LTSymbol = '<';
            const char RTSymbol = '>';
            int innerIndex;
            int stageRight;

            // resultLength only sets the builder's starting capacity.
            int index = searchText.IndexOf(lowText);
            StringBuilder finalResult = new StringBuilder(resultLength);
            #endregion

            #region Append Result
            while (index >= 0)
            {
                // If the next '>' comes before the next '<', the match is taken to be inside a
                // tag's attributes; the text up to that '<' is copied unchanged and the search
                // resumes there.
                innerIndex = searchText.IndexOf(LTSymbol, index);
                stageRight = searchText.IndexOf(RTSymbol, index);
                //avoid the matched searching string is the args in the tag such as src=\"http://xx" 
                if (stageRight < innerIndex)
                {
                    finalResult.Append(original, start, innerIndex - start);
                    start = innerIndex;

                    //search the next
                    index = searchText.IndexOf(lowText, start);
                }
                else
                {
                    // Otherwise the text before the match is copied, then the match itself wrapped
                    // in the highlight span, and the search continues after it.
                    finalResult.Append(original, start, index - start);
                    finalResult.Append("<span class=\"highlight\">");
                    finalResult.Append(original, index, searchLength);
                    finalResult.Append("</span>");
                    start = index + searchLength;

                    //search the next
                    index = searchText.IndexOf(lowText, start);
                }
            }
            // Appends whatever follows the last match, or the whole string when there was none.
            finalResult.Append(original, start, original.Length - start);
            #endregion

            return finalResult.ToString();
        }

        private void SearchBox_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyValue 13 is Enter; the search button is shown checked while the search runs.
            if (13 == e.KeyValue)
            {
                searchBtn.Checked = true;
                SearchButton_Click(sender, e);
                searchBtn.Checked = false;
            }
        }

        /// <summary>
        /// toggle the filter state
        /// </summary>
        private void FilterSplitButton_Click(object sender, EventArgs e)
        {
            // Toggles only the flag and the icon; the displayed items don't change.
            if (m_isFilterActive)
            {
                m_isFilterActive = false;
            }
            else
            {
                m_isFilterActive = true;
            }
            
            SetFilterButtonImage(m_isFilterActive);
        }

        private void FilterSplitBtn_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            //Set filter to be active
            if (!Object.ReferenceEquals(sortByDate, e.ClickedItem))
            {
                // Any drop-down item other than the date sort marks the filter active.
                m_isFilterActive = true;
            }

            SetFilterButtonImage(true);

            ResetFilterIndex();
        }

        /// <summary>
        /// event function for sort by date button
        /// </summary>
        private void SortByDate_Click(object sender, EventArgs e)
        {
            // Clears the other sort icons and resets their directions, so switching to title or
            // author starts ascending.
            sortByTitle.Image = null;
            sortByAuthor.Image = null;
            m_sortByAuthorAscending = true;
            m_sortByTitleAscending = true;
            // Builds the cache for the current direction if needed; the flag is flipped only after
            // rendering, so consecutive clicks alternate.
            SortByDate(m_sortByDateAscending);
            
            if (m_sortByDateAscending)
            {
                webBrowser1.DocumentText = WriteDynamicHtmlDoc(m_sortedByDateAsc.ToString());
                sortByDate.Image = m_upImage;
                m_sortByDateAscending = false;
            }
            else
            {
                webBrowser1.DocumentText = WriteDynamicHtmlDoc(m_sortedByDateDes.ToString());
                sortByDate.Image = m_downImage;
                m_sortByDateAscending = true;
            }

            SetDisplayingText(m_rssItems.Count);
        }

        /// <summary>
        /// event function for sort by title button
        /// </summary>
        private void SortByTitle_Click(object sender, EventArgs e)
        {
            // Same pattern as the date sort; date is reset to false so the next date click shows
            // newest first.
            sortByDate.Image = null;
            sortByAuthor.Image = null;
            m_sortByAuthorAscending = true;
            m_sortByDateAscending = false;
            SortByTitle(m_sortByTitleAscending);
            
            if (m_sortByTitleAscending)
            {
                webBrowser1.DocumentText = WriteDynamicHtmlDoc(m_sortedByTitleAsc.ToString());
                sortByTitle.Image = m_upImage;
                m_sortByTitleAscending = false;
            }
            else
            {
                webBrowser1.DocumentText = WriteDynamicHtmlDoc(m_sortedByTitleDes.ToString());
                sortByTitle.Image = m_downImage;
                m_sortByTitleAscending = true;
            }
            SetDisplayingText(m_rssItems.Count);
        }

        /// <summary>
        /// event function for sort by author button
        /// </summary>
        private void SortByAuthor_Click(object sender, EventArgs e)
        {
            // Same pattern as the title sort, for the author key.
            sortByDate.Image = null;
            sortByTitle.Image = null;
            m_sortByDateAscending = false;
            m_sortByTitleAscending = true;
            SortByAuthor(m_sortByAuthorAscending);
            if (m_sortByAuthorAscending)
            {
                webBrowser1.DocumentText = WriteDynamicHtmlDoc(m_sortedByAuthorAsc.ToString());
                sortByAuthor.Image = m_upImage;
                m_sortByAuthorAscending = false;
            }
            else
            {
                webBrowser1.DocumentText = WriteDynamicHtmlDoc(m_sortedByAuthorDes.ToString());
                sortByAuthor.Image = m_downImage;
                m_sortByAuthorAscending = true;
            }

            SetDisplayingText(m_rssItems.Count);
        }
        /// <summary>
        /// event function for regionFilterCombo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RegionFilterCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            CleanSortIcons();
            // Null when the selection was cleared, e.g. by the other combo's handler or by
            // ResetFilterIndex.
            object selItem = (sender as ToolStripComboBox).SelectedItem;
            if (null == selItem)
            {
                return;
            }
            string region = selItem.ToString();
            // Strips the count suffix: "Name  (3)" becomes "Name". Cutting at the last '(' keeps
            // any parentheses inside the key.
            region = region.Substring(0, region.LastIndexOf('(')).TrimEnd(' ');
            if (m_regionRssItems.ContainsKey(region))
            {
                StringBuilder sb = new StringBuilder();
                foreach (RSSItem item in m_regionRssItems[region])
                {
                    // ContainsKey guards items with no recorded category; the writer then uses the
                    // default image.
                    WriteFeedAsHtml(ref sb, item, m_itemsCategory.ContainsKey(item.title) ? m_itemsCategory[item.title] : null, m_displayEntire);
                }
                webBrowser1.DocumentText = WriteDynamicHtmlDoc(sb.ToString(), Footer);
                SetDisplayingText(m_regionRssItems[region].Count);
                SetFilterButtonImage(true);
            }

            // Only one filter applies at a time, so the other combo's selection is cleared; that
            // raises its handler with no selection, which returns early.
            categoryFilterCombo.SelectedIndex = -1;
        }

        /// <summary>
        /// event function for categoryFilterCombo
        /// </summary>
        private void CategoryFilterCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            CleanSortIcons();
            object selItem = (sender as ToolStripComboBox).SelectedItem;
            if (null == selItem)
            {
                return;
            }
 
            string category = selItem.ToString();
            category = category.Substring(0, category.LastIndexOf('(')).TrimEnd(' ');
            if (m_categoryRssItems.ContainsKey(category))
            {
                StringBuilder sb = new StringBuilder();
                foreach (RSSItem item in m_categoryRssItems[category])
                {
                    // Same rendering as the region filter, for the chosen category.
                    WriteFeedAsHtml(ref sb, item, m_itemsCategory.ContainsKey(item.title) ? m_itemsCategory[item.title] : null, m_displayEntire);
                }
                webBrowser1.DocumentText = WriteDynamicHtmlDoc(sb.ToString(), Footer);
                SetDisplayingText(m_categoryRssItems[category].Count);
                SetFilterButtonImage(true);
            }

            regionFilterCombo.SelectedIndex = -1;
        }


        #endregion

        #region Properties
        private String CssStyle
        {
            get
            {
                // Built on first access and kept for the control's lifetime.
                if (String.IsNullOrEmpty(m_cssStyle))
                {
                    m_cssStyle = GetCssStyle();
                }
                return m_cssStyle;
            }
        }

        /// <summary>
        /// div above all contents of the webbrowser
        /// </summary>
        private String Footer
        {
            get
            {
                // The localized Show All text is read once, on first access.
                if (String.IsNullOrEmpty(m_footer))
                {
                    m_footer = GetFooter();
                }
                return m_footer;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Shutdown order: cancel the worker, raise m_endAllThreads, set the event so the
            // periodic thread stops waiting at once instead of after up to INTERVAL_TIME, then
            // join both threads before disposing child components.
            if (null != m_backgroundWorker)
            {
                m_backgroundWorker.CancelAsync();
            }
            m_endAllThreads = true;
            if (null != m_autoResetEvent)
            {
                m_autoResetEvent.Set();
            }
            if (null != m_threadPersistent)
            {
                m_threadPersistent.Join();
            }
            if (null != m_threadOnce)
            {
                m_threadOnce.Join();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The base control has no settings window, so the settings button throws unless a subclass
        /// overrides this method.
        /// </summary>
        protected virtual void SettingsButton_Click(object sender, EventArgs e)
        {
            // The single-file version doesn't contain the settings window
            throw new InvalidOperationException("You should use either RssReaderUserControl or the " +
                                                "MicroStation-implemented subclass of this control.");
        }

        private void BackgroundWorker_DoWork(Object sender, DoWorkEventArgs e)
        {
            // Runs off the UI thread. Clears existing data, checks the network, then reads each
            // subscribed outline in turn into local collections that grow across outlines; after
            // every outline a copy is published to the fields and progress is reported, so the
            // view fills feed by feed.
            if (m_endUpdateThread || m_endAllThreads || Disposing || IsDisposed)
            {
                return;
            }
            BackgroundWorker worker = sender as BackgroundWorker;
            if (!worker.CancellationPending && !e.Cancel)
            {
                if (IsHandleCreated)
                {
                    // Reset touches collections the UI reads, so it runs on the UI thread when a
                    // handle exists.
                    Invoke(new MethodInvoker(Reset));
                }
                else
                {
                    Reset();
                }
                
                if (!m_isOnline)
                {
                    //check and wait at the begin - reduce thread operation produce less log
                    if (!(m_isOnline = Utilities.IsNetworkAvailable()))
                    {
                        // Offline: wait, then show the localized no-connection message and end the
                        // run; m_isOnline stays false until a network event or a later run finds
                        // the network.
                        Thread.Sleep(DELAY_TIME);
                        var noConnectInfo = BentleyRSSResourceManager.GetLocalizedString("NoConnectInfo");
                        if (IsHandleCreated)
                        {
                            BeginInvoke(new MethodInvoker(() => webBrowser1.DocumentText = WriteDynamicHtmlDoc(noConnectInfo)));
                        }
                        return;
                    }
                }

                SubscribedRSSFeeds subscribedFeeds = Utilities.DeserializeSubscribedFeeds();
                // No subscription data or no outlines ends the run with the data already cleared.
                if (null == subscribedFeeds || null == subscribedFeeds.Outlines || 
                    1 > subscribedFeeds.Outlines.Count)
                {
                    return;
                }

                int feedsReadCount = 0;
                List<RSSItem> rssItems = new List<RSSItem>();
                Dictionary<String, List<RSSItem>> categoryRssItems = new Dictionary<String, List<RSSItem>>();
                Dictionary<String, List<RSSItem>> regionRssItems = new Dictionary<String, List<RSSItem>>();
                Dictionary<String, String> itemsCategory = new Dictionary<String, String>();
                foreach (Outline outline in subscribedFeeds.Outlines)
                {
                    // Checked before each outline, so a stop request or loss of network abandons
                    // the rest; feeds already published stay visible.
                    if (!m_isOnline || m_endUpdateThread || m_endAllThreads ||
                        Disposing || IsDisposed)
                    {
                        return;
                    }
                    string oUrl = Utilities.GetOutlineUrl(outline);
                    //Always receive older to recent in order. no sorting then
                    RssFeedReader.Instance.LoadRSSUrlDirectly(oUrl,
                        outline.Category, outline.Region, 
                        regionRssItems, categoryRssItems, itemsCategory, rssItems);
                    // Copies rather than shares the lists, since LoadRSSUrlDirectly keeps
                    // appending to the worker's collections for the next outline.
                    MethodInvoker publish = delegate
                    {
                        m_rssItems = new List<RSSItem>(rssItems);
                        m_categoryRssItems = CopyFeedItems(categoryRssItems);
                        m_regionRssItems = CopyFeedItems(regionRssItems);
                        m_itemsCategory = new Dictionary<String, String>(itemsCategory);
                    };
                    if (IsHandleCreated)
                    {
                        Invoke(publish);
                    }
                    else
                    {
                        publish();
                    }

                    // Percent of outlines read: with 3 outlines the values are 1*100/3 = 33, then
                    // 66, then 100.
                    worker.ReportProgress(++feedsReadCount * 100 / subscribedFeeds.Outlines.Count);
                }
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Each report discards the cached sorted HTML and re-renders from the newly published
            // data; skipped while offline, stopping or disposed.
            if (!m_isOnline || m_endUpdateThread || m_endAllThreads || Disposing || IsDisposed)
            {
                return;
            }
            ResetSortItems();
            ShowRssFeedsCrossThread();
        }

        private void ToolStrip_Paint(object sender, PaintEventArgs e)
        {
            // Clips this paint pass one pixel short on each axis: a 200x30 strip is clipped to a
            // 199x29 rectangle at the origin, leaving out the last pixel column and row.
            Rectangle r = new Rectangle(0, 0, toolStrip1.Width - 1, toolStrip1.Height - 1);
            e.Graphics.SetClip(r);
        }

        #region Component Designer generated code
        /// <summary>
        /// Creates and lays out the child controls, applies localized resources, and wires the
        /// toolbar, sort, filter and search event handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RssReader));
            this.panel1 = new Panel();
            this.splitContainer1 = new SplitContainer();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.toolStrip1 = new ToolStripEx();
            this.searchBtn = new ToolStripButton();
            this.filterSplitBtn = new ToolStripSplitButton();
            this.displaying = new ToolStripTextBox();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.sortBy = new ToolStripTextBox();
            this.sortByDate = new ToolStripMenuItem();
            this.sortByTitle = new ToolStripMenuItem();
            this.sortByAuthor = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.filterByRegion = new ToolStripTextBox();
            this.regionFilterCombo = new ToolStripComboBox();
            this.filterByCategory = new ToolStripTextBox();
            this.categoryFilterCombo = new ToolStripComboBox();
            this.settingsBtn = new ToolStripButton();
            this.searchBox = new TextBoxEx();
            this.webBrowser1 = new WebBrowser();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.TabStop = true;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            this.splitContainer1.Panel2.Controls.Add(this.webBrowser1);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.toolStrip1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.searchBox, 0, 0);
            this.tableLayoutPanel1.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.TabStop = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = SystemColors.Window;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripMargin = new Padding(0);
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.searchBtn,
                this.filterSplitBtn,
                this.settingsBtn});
            this.toolStrip1.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabStop = true;
            // 
            // searchBtn
            // 
            resources.ApplyResources(this.searchBtn, "searchBtn");
            this.searchBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.searchBtn.Margin = new Padding(1);
            this.searchBtn.Name = "searchBtn";
            this.searchBtn.Padding = new Padding(1);
            this.searchBtn.Tag = "";
            // 
            // filterSplitBtn
            // 
            resources.ApplyResources(this.filterSplitBtn, "filterSplitBtn");
            this.filterSplitBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.filterSplitBtn.DropDownButtonWidth = 10;
            this.filterSplitBtn.DropDownItems.AddRange(new ToolStripItem[] {
                this.displaying,
                this.toolStripSeparator1,
                this.sortBy,
                this.sortByDate,
                this.sortByTitle,
                this.sortByAuthor,
                this.toolStripSeparator2,
                this.filterByRegion,
                this.regionFilterCombo,
                this.filterByCategory,
                this.categoryFilterCombo});
            this.filterSplitBtn.Margin = new Padding(1);
            this.filterSplitBtn.Name = "filterSplitBtn";
            this.filterSplitBtn.Padding = new Padding(1);
            this.filterSplitBtn.Tag = "";
            this.filterSplitBtn.ButtonClick += new EventHandler(this.FilterSplitButton_Click);
            this.filterSplitBtn.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.FilterSplitBtn_DropDownItemClicked);
            // 
            // displaying
            // 
            this.displaying.BackColor = SystemColors.Window;
            this.displaying.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.displaying, "displaying");
            this.displaying.Name = "displaying";
            this.displaying.ReadOnly = true;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // sortBy
            // 
            this.sortBy.BackColor = SystemColors.Window;
            this.sortBy.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.sortBy, "sortBy");
            this.sortBy.Name = "sortBy";
            this.sortBy.ReadOnly = true;
            // 
            // sortByDate
            // 
            this.sortByDate.Name = "sortByDate";
            resources.ApplyResources(this.sortByDate, "sortByDate");
            this.sortByDate.Click += new EventHandler(this.SortByDate_Click);
            // 
            // sortByTitle
            // 
            this.sortByTitle.Name = "sortByTitle";
            resources.ApplyResources(this.sortByTitle, "sortByTitle");
            this.sortByTitle.Click += new EventHandler(this.SortByTitle_Click);
            // 
            // sortByAuthor
            // 
            this.sortByAuthor.Name = "sortByAuthor";
            resources.ApplyResources(this.sortByAuthor, "sortByAuthor");
            this.sortByAuthor.Click += new EventHandler(this.SortByAuthor_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // filterByRegion
            // 
            this.filterByRegion.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.filterByRegion, "filterByRegion");
            this.filterByRegion.Name = "filterByRegion";
            // 
            // regionFilterCombo
            // 
            this.regionFilterCombo.AutoToolTip = true;
            this.regionFilterCombo.DropDownHeight = 60;
            this.regionFilterCombo.DropDownStyle = ComboBoxStyle.Simple;
            resources.ApplyResources(this.regionFilterCombo, "regionFilterCombo");
            this.regionFilterCombo.Name = "regionFilterCombo";
            this.regionFilterCombo.Sorted = true;
            this.regionFilterCombo.SelectedIndexChanged += new EventHandler(this.RegionFilterCombo_SelectedIndexChanged);
            // 
            // filterByCategory
            // 
            this.filterByCategory.BackColor = SystemColors.Window;
            this.filterByCategory.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.filterByCategory, "filterByCategory");
            this.filterByCategory.Name = "filterByCategory";
            this.filterByCategory.ReadOnly = true;
            // 
            // categoryFilterCombo
            // 
            this.categoryFilterCombo.AutoToolTip = true;
            this.categoryFilterCombo.DropDownHeight = 60;
            this.categoryFilterCombo.DropDownStyle = ComboBoxStyle.Simple;
            resources.ApplyResources(this.categoryFilterCombo, "categoryFilterCombo");
            this.categoryFilterCombo.Name = "categoryFilterCombo";
            this.categoryFilterCombo.Sorted = true;
            this.categoryFilterCombo.SelectedIndexChanged += new EventHandler(this.CategoryFilterCombo_SelectedIndexChanged);
            // 
            // settingsBtn
            // 
            resources.ApplyResources(this.settingsBtn, "settingsBtn");
            this.settingsBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.settingsBtn.Margin = new Padding(1);
            this.settingsBtn.Name = "settingsBtn";
            this.settingsBtn.Padding = new Padding(1);
            this.settingsBtn.Tag = "";
            this.settingsBtn.Click += new EventHandler(this.SettingsButton_Click);
            // 
            // searchBox
            // 
            this.searchBox.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.searchBox.BorderColor = Color.LightGray;
            this.searchBox.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.searchBox, "searchBox");
            this.searchBox.ForeColor = SystemColors.GrayText;
            this.searchBox.HotColor = SystemColors.Highlight;
            this.searchBox.HotTrack = true;
            this.searchBox.Name = "searchBox";
            this.searchBox.Tag = "";
            this.searchBox.Click += new EventHandler(this.SearchBox_Click);
            this.searchBox.KeyDown += new KeyEventHandler(this.SearchBox_KeyDown);
            // 
            // webBrowser1
            // 
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.TabStop = false;
            // 
            // RssReader
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.panel1);
            this.Name = "RssReader";
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
