// Part of the DevExpress.XtraReports stand-in: the document band printed from a report band; it
// knows its report band only internally.
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.Native
{
    public class SelfGeneratedDocumentBand : DocumentBand
    {
        readonly Band m_band;

        public SelfGeneratedDocumentBand(Band band)
        {
            m_band = band;
        }

        internal Band Band
        {
            get { return m_band; }
        }
    }
}
