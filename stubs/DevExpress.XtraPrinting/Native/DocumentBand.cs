// Part of the DevExpress.XtraPrinting stand-in: a band of a built document (one printed instance of
// a report band), parent of the bricks it produced, with its height and where it started on its
// first page.
using System.Collections.Generic;

namespace DevExpress.XtraPrinting.Native
{
    public class DocumentBand
    {
        float m_totalHeight;
        float m_pageOffset;

        /// <summary>
        /// The band's printed height in hundredths of an inch.
        /// </summary>
        public float TotalHeight
        {
            get { return m_totalHeight; }
            set { m_totalHeight = value; }
        }

        /// <summary>
        /// Where the band starts from the top of the printable area of its first page.
        /// </summary>
        public float PageOffset
        {
            get { return m_pageOffset; }
            set { m_pageOffset = value; }
        }

        public class PageOffsetComparer : IComparer<DocumentBand>
        {
            public static readonly PageOffsetComparer Default = new PageOffsetComparer();

            public int Compare(DocumentBand x, DocumentBand y)
            {
                return x.PageOffset.CompareTo(y.PageOffset);
            }
        }
    }
}
