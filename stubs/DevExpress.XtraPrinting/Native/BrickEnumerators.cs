// Part of the DevExpress.XtraPrinting stand-in: walks the bricks of one page, or of every page of
// a document in order.
using System.Collections.Generic;

namespace DevExpress.XtraPrinting.Native
{
    public class PageBrickEnumerator : BrickEnumerator
    {
        readonly PSPage m_page;
        int m_index = -1;

        public PageBrickEnumerator(PSPage page)
        {
            m_page = page;
        }

        public override bool MoveNext()
        {
            m_index++;
            return m_index < m_page.Bricks.Count;
        }

        public override void Reset()
        {
            m_index = -1;
        }

        public override Brick Current
        {
            get { return m_page.Bricks[m_index]; }
        }

        public Brick CurrentBrick
        {
            get { return Current; }
        }
    }

    public class DocumentBrickEnumerator
    {
        readonly Document m_document;
        int m_pageIndex;
        int m_brickIndex = -1;

        public DocumentBrickEnumerator(Document document)
        {
            m_document = document;
        }

        public bool MoveNext()
        {
            m_brickIndex++;
            while (m_pageIndex < m_document.Pages.Count)
            {
                PSPage page = m_document.Pages[m_pageIndex] as PSPage;
                if (page != null && m_brickIndex < page.Bricks.Count)
                {
                    return true;
                }
                m_pageIndex++;
                m_brickIndex = 0;
            }
            return false;
        }

        public void Reset()
        {
            m_pageIndex = 0;
            m_brickIndex = -1;
        }

        public Brick Brick
        {
            get { return ((PSPage)m_document.Pages[m_pageIndex]).Bricks[m_brickIndex]; }
        }

        public Page Page
        {
            get { return m_document.Pages[m_pageIndex]; }
        }
    }
}
