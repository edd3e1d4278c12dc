// Stand-in for the maker's PDF library wrapper (Bentley.Connect.Advisor.PDFWrapper): the library
// is started and stopped here, and PDFLDoc hands text extraction on to the PdfPig package.
namespace Bentley.Connect.Advisor.PDFWrapper
{
    public static class PDFLUtility
    {
        private static bool s_initialized;

        /// <summary>PdfPig needs no set-up; this only marks the library as started.</summary>
        public static bool InitializePDFL()
        {
            s_initialized = true;
            return s_initialized;
        }

        public static void TerminatePDFL()
        {
            s_initialized = false;
        }
    }
}
