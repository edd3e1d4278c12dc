// Stand-in for the document of DevExpress.XtraPrinting: the pages a printing system has built,
// each holding its bricks; a page draws its bricks on any graphics in hundredths of an inch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using DevExpress.XtraPrinting.Native;

namespace DevExpress.XtraPrinting
{
    public class Document
    {
        readonly PageList m_pages = new PageList();
        string m_name = "Document";
        bool m_isCreating;

        public PageList Pages
        {
            get { return m_pages; }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// True while pages are being built.
        /// </summary>
        public bool IsCreating
        {
            get { return m_isCreating; }
            set { m_isCreating = value; }
        }

        /// <summary>
        /// Every bookmarked brick, in page order, once each (repeats on later pages are skipped).
        /// </summary>
        public IList<BrickPagePairInfo> GetBookmarks()
        {
            List<BrickPagePairInfo> bookmarks = new List<BrickPagePairInfo>();
            List<BookmarkInfo> seen = new List<BookmarkInfo>();
            for (int i = 0; i < m_pages.Count; i++)
            {
                PSPage page = m_pages[i] as PSPage;
                if (page == null)
                {
                    continue;
                }
                foreach (Brick brick in page.Bricks)
                {
                    VisualBrick visualBrick = brick as VisualBrick;
                    if (visualBrick != null && visualBrick.BookmarkInfo.HasBookmark && !seen.Contains(visualBrick.BookmarkInfo))
                    {
                        seen.Add(visualBrick.BookmarkInfo);
                        bookmarks.Add(new BrickPagePairInfo(visualBrick, i));
                    }
                }
            }
            return bookmarks;
        }
    }

    /// <summary>
    /// A bookmarked brick and the index of its page.
    /// </summary>
    public class BrickPagePairInfo
    {
        readonly VisualBrick m_brick;
        readonly int m_pageIndex;

        public BrickPagePairInfo(VisualBrick brick, int pageIndex)
        {
            m_brick = brick;
            m_pageIndex = pageIndex;
        }

        public VisualBrick Brick { get { return m_brick; } }
        public int PageIndex { get { return m_pageIndex; } }
    }

    public class PageList : IEnumerable<Page>
    {
        readonly List<Page> m_pages = new List<Page>();

        public int Count
        {
            get { return m_pages.Count; }
        }

        public Page this[int index]
        {
            get { return m_pages[index]; }
        }

        public void Add(Page page)
        {
            page.Index = m_pages.Count;
            m_pages.Add(page);
        }

        public void Clear()
        {
            m_pages.Clear();
        }

        public int IndexOf(Page page)
        {
            return m_pages.IndexOf(page);
        }

        public IEnumerator<Page> GetEnumerator()
        {
            return m_pages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_pages.GetEnumerator();
        }
    }

    public abstract class Page
    {
        int m_index;
        Size m_pageSize;
        Margins m_margins;

        protected Page(Size pageSize, Margins margins)
        {
            m_pageSize = pageSize;
            m_margins = margins;
        }

        public int Index
        {
            get { return m_index; }
            internal set { m_index = value; }
        }

        /// <summary>
        /// The sheet in hundredths of an inch, in its orientation.
        /// </summary>
        public Size PageSize
        {
            get { return m_pageSize; }
        }

        public Margins Margins
        {
            get { return m_margins; }
        }

        /// <summary>
        /// Draws the page's bricks; the graphics must measure in hundredths of an inch with the
        /// origin at the sheet's top-left corner.
        /// </summary>
        public abstract void Draw(Graphics graphics);
    }

    public class PSPage : Page
    {
        readonly List<Brick> m_bricks = new List<Brick>();

        public PSPage(Size pageSize, Margins margins)
            : base(pageSize, margins)
        {
        }

        public List<Brick> Bricks
        {
            get { return m_bricks; }
        }

        public BrickEnumerator GetEnumerator()
        {
            return new PageBrickEnumerator(this);
        }

        public override void Draw(Graphics graphics)
        {
            GraphicsState state = graphics.Save();
            try
            {
                graphics.TranslateTransform(Margins.Left, Margins.Top);
                foreach (Brick brick in m_bricks)
                {
                    brick.Draw(graphics, brick.Rect);
                }
            }
            finally
            {
                graphics.Restore(state);
            }
        }
    }
}
