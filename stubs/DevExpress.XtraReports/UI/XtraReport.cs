// Stand-in for DevExpress.XtraReports.UI.XtraReport: a report of bands with its page setup (paper,
// orientation, margins in hundredths of an inch) and data source. CreateDocument lays the bands out
// onto the pages of its printing system, which previews, prints and exports them.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraReports.Native;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : Band
    {
        readonly BandCollection m_bands;
        readonly XRControlStyleSheet m_styleSheet = new XRControlStyleSheet();
        Margins m_margins = new Margins(100, 100, 100, 100);
        PaperKind m_paperKind = PaperKind.Letter;
        string m_paperName = "Letter";
        int m_pageWidth = 850;
        int m_pageHeight = 1100;
        bool m_landscape;
        string m_printerName = string.Empty;
        ReportUnit m_reportUnit = ReportUnit.HundredthsOfAnInch;
        string m_version = string.Empty;
        object m_dataSource;
        string m_dataMember = string.Empty;
        int m_previewRowCount = 10;
        int m_currentRowIndex;
        PrintingSystem m_printingSystem;
        DocumentBuilder m_builder;

        public XtraReport()
        {
            m_bands = new BandCollection(this);
        }

        public override BandKind BandKind
        {
            get { return BandKind.Detail; }
        }

        public BandCollection Bands
        {
            get { return m_bands; }
        }

        public XRControlStyleSheet StyleSheet
        {
            get { return m_styleSheet; }
        }

        public Margins Margins
        {
            get { return m_margins; }
            set { m_margins = value ?? new Margins(0, 0, 0, 0); }
        }

        public PaperKind PaperKind
        {
            get { return m_paperKind; }
            set
            {
                m_paperKind = value;
                if (value != PaperKind.Custom)
                {
                    Size size = PaperSizes.GetSize(value, new Size(m_pageWidth, m_pageHeight));
                    m_pageWidth = size.Width;
                    m_pageHeight = size.Height;
                    m_paperName = value.ToString();
                }
            }
        }

        public string PaperName
        {
            get { return m_paperName; }
            set { m_paperName = value ?? string.Empty; }
        }

        /// <summary>
        /// The paper width in portrait, in hundredths of an inch.
        /// </summary>
        public int PageWidth
        {
            get { return m_pageWidth; }
            set { m_pageWidth = value; }
        }

        /// <summary>
        /// The paper height in portrait, in hundredths of an inch.
        /// </summary>
        public int PageHeight
        {
            get { return m_pageHeight; }
            set { m_pageHeight = value; }
        }

        public bool Landscape
        {
            get { return m_landscape; }
            set { m_landscape = value; }
        }

        public string PrinterName
        {
            get { return m_printerName; }
            set { m_printerName = value ?? string.Empty; }
        }

        public ReportUnit ReportUnit
        {
            get { return m_reportUnit; }
            set { m_reportUnit = value; }
        }

        public string Version
        {
            get { return m_version; }
            set { m_version = value ?? string.Empty; }
        }

        /// <summary>
        /// The rows the detail band prints: a DataSet (its DataMember table, else its first
        /// table), a DataTable or DataView, or any list.
        /// </summary>
        public object DataSource
        {
            get { return m_dataSource; }
            set { m_dataSource = value; }
        }

        public string DataMember
        {
            get { return m_dataMember; }
            set { m_dataMember = value ?? string.Empty; }
        }

        public int PreviewRowCount
        {
            get { return m_previewRowCount; }
            set { m_previewRowCount = value; }
        }

        /// <summary>
        /// The index of the data row being printed.
        /// </summary>
        public int CurrentRowIndex
        {
            get { return m_currentRowIndex; }
            internal set { m_currentRowIndex = value; }
        }

        /// <summary>
        /// The printing system that holds this report's pages; its page settings follow the
        /// report's.
        /// </summary>
        public PrintingSystem PrintingSystem
        {
            get
            {
                if (m_printingSystem == null)
                {
                    m_printingSystem = new PrintingSystem();
                }
                m_printingSystem.PageSettings.Assign(m_margins, m_paperKind, m_paperName, new Size(m_pageWidth, m_pageHeight), m_landscape, m_printerName);
                return m_printingSystem;
            }
        }

        /// <summary>
        /// Builds the pages of the document from the bands and the data.
        /// </summary>
        public void CreateDocument()
        {
            CreateDocument(false);
        }

        /// <summary>
        /// Builds the pages; they are built at once whether or not the background is asked for.
        /// </summary>
        public void CreateDocument(bool buildPagesInBackground)
        {
            DocumentBuilder builder = new DocumentBuilder(this);
            m_builder = builder;
            try
            {
                builder.Build();
            }
            finally
            {
                m_builder = null;
            }
        }

        /// <summary>
        /// Stops a document that is being built; the pages built so far stay.
        /// </summary>
        public void StopPageBuilding()
        {
            if (m_builder != null)
            {
                m_builder.Stop();
            }
        }

        void CreateIfEmpty()
        {
            if (PrintingSystem.Document.Pages.Count == 0)
            {
                CreateDocument();
            }
        }

        public void ShowPreview()
        {
            ShowPreview(null);
        }

        public void ShowPreview(UserLookAndFeel lookAndFeel)
        {
            CreateIfEmpty();
            PrintingSystem.PreviewFormEx.Show();
        }

        public DialogResult ShowPreviewDialog()
        {
            return ShowPreviewDialog(null, null, true);
        }

        public DialogResult ShowPreviewDialog(UserLookAndFeel lookAndFeel)
        {
            return ShowPreviewDialog(null, lookAndFeel, true);
        }

        /// <summary>
        /// Shows the preview as a dialog of owner, centred on it when centerOnOwner.
        /// </summary>
        public DialogResult ShowPreviewDialog(IWin32Window owner, UserLookAndFeel lookAndFeel, bool centerOnOwner)
        {
            CreateIfEmpty();
            Form form = PrintingSystem.PreviewFormEx;
            form.StartPosition = owner != null && centerOnOwner ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            return owner != null ? form.ShowDialog(owner) : form.ShowDialog();
        }

        public void Print()
        {
            CreateIfEmpty();
            PrintingSystem.Print(m_printerName);
        }

        public void Print(string printerName)
        {
            CreateIfEmpty();
            PrintingSystem.Print(printerName);
        }

        public DialogResult PrintDialog()
        {
            CreateIfEmpty();
            return PrintingSystem.PrintDialog();
        }

        public void ExportToPdf(string path)
        {
            CreateIfEmpty();
            PrintingSystem.ExportToPdf(path);
        }

        public void ExportToHtml(string path)
        {
            CreateIfEmpty();
            PrintingSystem.ExportToHtml(path);
        }

        public void ExportToRtf(string path)
        {
            CreateIfEmpty();
            PrintingSystem.ExportToRtf(path);
        }

        public void ExportToXls(string path)
        {
            CreateIfEmpty();
            PrintingSystem.ExportToXls(path);
        }

        public void ExportToCsv(string path)
        {
            CreateIfEmpty();
            PrintingSystem.ExportToCsv(path);
        }

        public void ExportToText(string path)
        {
            CreateIfEmpty();
            PrintingSystem.ExportToText(path);
        }

        public void ExportToImage(string path)
        {
            CreateIfEmpty();
            PrintingSystem.ExportToImage(path);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_printingSystem != null)
            {
                m_printingSystem.Dispose();
                m_printingSystem = null;
            }
            base.Dispose(disposing);
        }
    }
}
