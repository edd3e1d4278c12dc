// Stand-in for the maker's PDF document wrapper: opens a PDF file with PdfPig and gives the plain
// text of a page, page by page.
using System;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace Bentley.Connect.Advisor.PDFWrapper
{
    public class PDFLDoc : IDisposable
    {
        private PdfDocument m_document;

        public PDFLDoc(string fileName)
        {
            m_document = PdfDocument.Open(fileName);
        }

        public int GetPageCount()
        {
            return m_document.NumberOfPages;
        }

        /// <summary>The text of a page, pages counted from zero; words are separated by spaces and lines by new lines.</summary>
        public string GetPageText(int pageIndex)
        {
            return ContentOrderTextExtractor.GetText(m_document.GetPage(pageIndex + 1));
        }

        public void Dispose()
        {
            if (m_document != null)
            {
                m_document.Dispose();
                m_document = null;
            }
        }
    }
}
