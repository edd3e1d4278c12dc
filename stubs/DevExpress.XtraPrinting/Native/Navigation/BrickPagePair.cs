// Part of the DevExpress.XtraPrinting stand-in: a brick with the page it is on, lists of them in
// page order, and the selector that picks the bookmarked bricks.
using System.Collections.Generic;

namespace DevExpress.XtraPrinting.Native.Navigation
{
    public class BrickPagePair
    {
        readonly Brick m_brick;
        readonly Page m_page;

        BrickPagePair(Brick brick, Page page)
        {
            m_brick = brick;
            m_page = page;
        }

        public static BrickPagePair Create(Brick brick, Page page)
        {
            return new BrickPagePair(brick, page);
        }

        public Brick Brick { get { return m_brick; } }
        public Page Page { get { return m_page; } }
        public int PageIndex { get { return m_page.Index; } }
    }

    public class BrickPagePairCollection : List<BrickPagePair>
    {
        /// <summary>
        /// Orders pairs by page, then top to bottom, then left to right.
        /// </summary>
        public static readonly IComparer<BrickPagePair> BrickComparer = new PagePositionComparer();

        class PagePositionComparer : IComparer<BrickPagePair>
        {
            public int Compare(BrickPagePair x, BrickPagePair y)
            {
                int result = x.PageIndex.CompareTo(y.PageIndex);
                if (result == 0)
                {
                    result = x.Brick.Rect.Top.CompareTo(y.Brick.Rect.Top);
                }
                if (result == 0)
                {
                    result = x.Brick.Rect.Left.CompareTo(y.Brick.Rect.Left);
                }
                return result;
            }
        }
    }

    public class BookmarkBrickSelector
    {
        public bool SelectFrom(VisualBrick brick)
        {
            return brick != null && brick.BookmarkInfo.HasBookmark;
        }
    }
}
