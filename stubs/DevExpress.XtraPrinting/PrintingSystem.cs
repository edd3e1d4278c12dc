// Stand-in for DevExpress.XtraPrinting.PrintingSystem: holds the document of pages that a report
// builds, its page settings, the print preview window and the visibility of its commands; prints
// the pages through System.Drawing.Printing and exports them to files.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraPrinting.Export;
using DevExpress.XtraPrinting.Preview;

namespace DevExpress.XtraPrinting
{
    /// <summary>
    /// Page settings, the progress reflector and the preview form are created on first read, and a
    /// new preview form replaces one that has been disposed. Command visibility is kept in a
    /// dictionary that answers CommandVisibility.All for commands never set, and each change
    /// refreshes an open preview form. Printing raises StartPrint, then walks the pages through the
    /// PrintDocument events, turning wide pages to landscape. When some pages are picked, it walks
    /// only that range. EndPrint is raised in a finally block even if printing throws. Each export
    /// hands the document to a new exporter.
    /// </summary>
    public class PrintingSystem : Component
    {
        static PrinterSettings s_currentPrinterSettings;

        readonly Document m_document = new Document();
        readonly Dictionary<PrintingSystemCommand, CommandVisibility> m_commandVisibility = new Dictionary<PrintingSystemCommand, CommandVisibility>();
        XtraPageSettings m_pageSettings;
        ProgressReflector m_progressReflector;
        PrintPreviewFormEx m_previewForm;

        public event MarginsChangeEventHandler AfterMarginsChange;
        public event EventHandler PageSettingsChanged;
        public event PrintDocumentEventHandler StartPrint;
        public event EventHandler EndPrint;

        /// <summary>
        /// Raised when the pages of the document have been built again.
        /// </summary>
        public event EventHandler DocumentChanged;

        public Document Document
        {
            get { return m_document; }
        }

        public XtraPageSettings PageSettings
        {
            get
            {
                if (m_pageSettings == null)
                {
                    m_pageSettings = new XtraPageSettings(this);
                }
                return m_pageSettings;
            }
        }

        public Margins PageMargins
        {
            get { return PageSettings.Margins; }
        }

        public Rectangle PageBounds
        {
            get { return PageSettings.Bounds; }
        }

        /// <summary>
        /// The printer settings shared by every printing system.
        /// </summary>
        public static PrinterSettings CurrentPrinterSettings
        {
            get
            {
                if (s_currentPrinterSettings == null)
                {
                    s_currentPrinterSettings = new PrinterSettings();
                }
                return s_currentPrinterSettings;
            }
        }

        public ProgressReflector ProgressReflector
        {
            get
            {
                if (m_progressReflector == null)
                {
                    m_progressReflector = new ProgressReflector();
                }
                return m_progressReflector;
            }
            set { m_progressReflector = value; }
        }

        public void ResetProgressReflector()
        {
            m_progressReflector = null;
        }

        public PrintPreviewFormEx PreviewFormEx
        {
            get
            {
                if (m_previewForm == null || m_previewForm.IsDisposed)
                {
                    m_previewForm = new PrintPreviewFormEx(this);
                }
                return m_previewForm;
            }
        }

        public void SetCommandVisibility(PrintingSystemCommand command, CommandVisibility visibility)
        {
            m_commandVisibility[command] = visibility;
            if (m_previewForm != null && !m_previewForm.IsDisposed)
            {
                m_previewForm.UpdateCommands();
            }
        }

        public void SetCommandVisibility(PrintingSystemCommand[] commands, CommandVisibility visibility)
        {
            foreach (PrintingSystemCommand command in commands)
            {
                SetCommandVisibility(command, visibility);
            }
        }

        public CommandVisibility GetCommandVisibility(PrintingSystemCommand command)
        {
            CommandVisibility visibility;
            return m_commandVisibility.TryGetValue(command, out visibility) ? visibility : CommandVisibility.All;
        }

        public void OnDocumentChanged()
        {
            EventHandler handler = DocumentChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        internal void OnPageSettingsChanged()
        {
            EventHandler handler = PageSettingsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets one margin (hundredths of an inch) and tells the listeners.
        /// </summary>
        public void ChangeMargin(MarginSide side, float value)
        {
            int margin = (int)Math.Round(value);
            if ((side & MarginSide.Left) != 0) PageSettings.Margins.Left = margin;
            if ((side & MarginSide.Right) != 0) PageSettings.Margins.Right = margin;
            if ((side & MarginSide.Top) != 0) PageSettings.Margins.Top = margin;
            if ((side & MarginSide.Bottom) != 0) PageSettings.Margins.Bottom = margin;
            MarginsChangeEventHandler handler = AfterMarginsChange;
            if (handler != null)
            {
                handler(this, new MarginsChangeEventArgs(side, value));
            }
        }

        /// <summary>
        /// Prints every page on the named printer (the default printer when empty).
        /// </summary>
        public void Print(string printerName)
        {
            using (PrintDocument printDocument = NewPrintDocument())
            {
                if (!string.IsNullOrEmpty(printerName))
                {
                    printDocument.PrinterSettings.PrinterName = printerName;
                }
                Print(printDocument);
            }
        }

        public void Print()
        {
            Print(PageSettings.PrinterName);
        }

        /// <summary>
        /// Lets the user choose a printer, then prints on it.
        /// </summary>
        public DialogResult PrintDialog()
        {
            using (PrintDocument printDocument = NewPrintDocument())
            using (System.Windows.Forms.PrintDialog dialog = new System.Windows.Forms.PrintDialog())
            {
                dialog.Document = printDocument;
                dialog.AllowSomePages = true;
                dialog.PrinterSettings.MinimumPage = 1;
                dialog.PrinterSettings.MaximumPage = Math.Max(1, m_document.Pages.Count);
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    Print(printDocument);
                }
                return result;
            }
        }

        PrintDocument NewPrintDocument()
        {
            PrintDocument printDocument = new PrintDocument();
            printDocument.DocumentName = m_document.Name;
            return printDocument;
        }

        void Print(PrintDocument printDocument)
        {
            PrintDocumentEventHandler startHandler = StartPrint;
            if (startHandler != null)
            {
                startHandler(this, new PrintDocumentEventArgs(printDocument));
            }
            try
            {
                int pageIndex = 0;
                int lastPage = m_document.Pages.Count - 1;
                printDocument.BeginPrint += delegate
                {
                    pageIndex = 0;
                    lastPage = m_document.Pages.Count - 1;
                    if (printDocument.PrinterSettings.PrintRange == PrintRange.SomePages)
                    {
                        pageIndex = Math.Max(0, printDocument.PrinterSettings.FromPage - 1);
                        lastPage = Math.Min(lastPage, printDocument.PrinterSettings.ToPage - 1);
                    }
                };
                printDocument.QueryPageSettings += delegate(object sender, QueryPageSettingsEventArgs e)
                {
                    if (pageIndex <= lastPage)
                    {
                        Page page = m_document.Pages[pageIndex];
                        e.PageSettings.Landscape = page.PageSize.Width > page.PageSize.Height;
                    }
                };
                printDocument.PrintPage += delegate(object sender, PrintPageEventArgs e)
                {
                    if (pageIndex > lastPage)
                    {
                        e.HasMorePages = false;
                        return;
                    }
                    e.Graphics.PageUnit = GraphicsUnit.Display;
                    e.Graphics.TranslateTransform(-e.PageSettings.HardMarginX, -e.PageSettings.HardMarginY);
                    m_document.Pages[pageIndex].Draw(e.Graphics);
                    pageIndex++;
                    e.HasMorePages = pageIndex <= lastPage;
                };
                printDocument.Print();
            }
            finally
            {
                EventHandler endHandler = EndPrint;
                if (endHandler != null)
                {
                    endHandler(this, EventArgs.Empty);
                }
            }
        }

        public void ExportToPdf(string filePath)
        {
            new PdfExporter(m_document).Export(filePath);
        }

        public void ExportToHtml(string filePath)
        {
            new HtmlExporter(m_document).Export(filePath);
        }

        public void ExportToRtf(string filePath)
        {
            new RtfExporter(m_document).Export(filePath);
        }

        public void ExportToXls(string filePath)
        {
            new XlsExporter(m_document).Export(filePath);
        }

        public void ExportToCsv(string filePath)
        {
            new TextExporter(m_document, ",", true).Export(filePath);
        }

        public void ExportToText(string filePath)
        {
            new TextExporter(m_document, "\t", false).Export(filePath);
        }

        public void ExportToImage(string filePath)
        {
            ExportToImage(filePath, ImageExporter.FormatFromExtension(filePath));
        }

        public void ExportToImage(string filePath, ImageFormat format)
        {
            new ImageExporter(m_document).Export(filePath, format);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_previewForm != null && !m_previewForm.IsDisposed)
            {
                m_previewForm.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
