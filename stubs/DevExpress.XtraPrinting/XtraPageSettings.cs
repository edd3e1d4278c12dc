// Stand-in for DevExpress.XtraPrinting.XtraPageSettings: the paper, orientation, margins and
// printer of a printing system, kept in step with a System.Drawing.Printing.PageSettings (which
// shares the margins object). Sizes are in hundredths of an inch. Where no printer is installed,
// the System.Drawing page settings cannot be read, so this object answers from its own copy.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraPrinting.Native;

namespace DevExpress.XtraPrinting
{
    /// <summary>
    /// Keeps its own paper kind, name, size, orientation and printer name, and builds the
    /// System.Drawing PageSettings from them on first read. That PageSettings is given this
    /// object's Margins instance, so a margin edit shows in both. Setters write through to that
    /// object once it exists. The paper and orientation getters read back from it only while its
    /// printer settings are valid; an InvalidPrinterException counts as not valid. Bounds swaps
    /// width and height in landscape, and UsablePageSize subtracts the margins, floored at zero.
    /// After ShowPageSetup returns OK, PageSettingsChanged is raised and then the owning printing
    /// system's event.
    /// </summary>
    public class XtraPageSettings
    {
        PageSettings m_pageSettings;
        Margins m_margins = new Margins(100, 100, 100, 100);
        PaperKind m_paperKind = PaperKind.Letter;
        string m_paperName = "Letter";
        Size m_paperSize = new Size(850, 1100);
        bool m_landscape;
        string m_printerName = string.Empty;
        PrintingSystem m_printingSystem;

        public event EventHandler PageSettingsChanged;

        public XtraPageSettings()
        {
        }

        public XtraPageSettings(PrintingSystem printingSystem)
        {
            m_printingSystem = printingSystem;
        }

        /// <summary>
        /// The System.Drawing page settings; its margins are this object's margins.
        /// </summary>
        public PageSettings PageSettings
        {
            get
            {
                if (m_pageSettings == null)
                {
                    m_pageSettings = new PageSettings();
                    m_pageSettings.Margins = m_margins;
                    m_pageSettings.Landscape = m_landscape;
                    m_pageSettings.PaperSize = NewPaperSize();
                    if (!string.IsNullOrEmpty(m_printerName))
                    {
                        SetPrinterName(m_pageSettings, m_printerName);
                    }
                }
                return m_pageSettings;
            }
        }

        public Margins Margins
        {
            get { return m_margins; }
        }

        public bool Landscape
        {
            get
            {
                if (HasValidPrinter)
                {
                    m_landscape = m_pageSettings.Landscape;
                }
                return m_landscape;
            }
            set
            {
                m_landscape = value;
                if (m_pageSettings != null)
                {
                    m_pageSettings.Landscape = value;
                }
            }
        }

        public PaperKind PaperKind
        {
            get
            {
                ReadPaperSize();
                return m_paperKind;
            }
            set
            {
                m_paperKind = value;
                m_paperSize = PaperSizes.GetSize(value, m_paperSize);
                if (value != PaperKind.Custom)
                {
                    m_paperName = value.ToString();
                }
                WritePaperSize();
            }
        }

        public string PaperName
        {
            get
            {
                ReadPaperSize();
                return m_paperName;
            }
            set
            {
                m_paperName = value ?? string.Empty;
                WritePaperSize();
            }
        }

        public string PrinterName
        {
            get { return m_printerName; }
            set
            {
                m_printerName = value ?? string.Empty;
                if (m_pageSettings != null && !string.IsNullOrEmpty(m_printerName))
                {
                    SetPrinterName(m_pageSettings, m_printerName);
                }
            }
        }

        /// <summary>
        /// The page in the current orientation, in hundredths of an inch.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                ReadPaperSize();
                return Landscape
                    ? new Rectangle(0, 0, m_paperSize.Height, m_paperSize.Width)
                    : new Rectangle(0, 0, m_paperSize.Width, m_paperSize.Height);
            }
        }

        /// <summary>
        /// The page less its margins, in hundredths of an inch.
        /// </summary>
        public SizeF UsablePageSize
        {
            get
            {
                Rectangle bounds = Bounds;
                return new SizeF(
                    Math.Max(0, bounds.Width - m_margins.Left - m_margins.Right),
                    Math.Max(0, bounds.Height - m_margins.Top - m_margins.Bottom));
            }
        }

        /// <summary>
        /// Attaches this page setup to a printing system; the last margins, paper and orientation
        /// set here are kept.
        /// </summary>
        public void InitializePageSettings(PrintingSystem printingSystem)
        {
            m_printingSystem = printingSystem;
        }

        /// <summary>
        /// Shows the page setup dialog for these settings; on OK the dialog's choices become these
        /// settings and PageSettingsChanged is raised.
        /// </summary>
        public DialogResult ShowPageSetup()
        {
            using (PageSetupDialog dialog = new PageSetupDialog())
            {
                dialog.PageSettings = PageSettings;
                dialog.EnableMetric = true;
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    Landscape = Landscape;
                    ReadPaperSize();
                    OnPageSettingsChanged(this);
                }
                return result;
            }
        }

        /// <summary>
        /// Takes the page setup of a report.
        /// </summary>
        public void Assign(Margins margins, PaperKind paperKind, string paperName, Size paperSize, bool landscape, string printerName)
        {
            m_margins.Left = margins.Left;
            m_margins.Right = margins.Right;
            m_margins.Top = margins.Top;
            m_margins.Bottom = margins.Bottom;
            m_paperKind = paperKind;
            m_paperSize = paperSize;
            m_paperName = string.IsNullOrEmpty(paperName) ? paperKind.ToString() : paperName;
            WritePaperSize();
            Landscape = landscape;
            PrinterName = printerName;
        }

        internal void OnPageSettingsChanged(object sender)
        {
            EventHandler handler = PageSettingsChanged;
            if (handler != null)
            {
                handler(sender, EventArgs.Empty);
            }
            if (m_printingSystem != null)
            {
                m_printingSystem.OnPageSettingsChanged();
            }
        }

        bool HasValidPrinter
        {
            get
            {
                try
                {
                    return m_pageSettings != null && m_pageSettings.PrinterSettings.IsValid;
                }
                catch (InvalidPrinterException)
                {
                    return false;
                }
            }
        }

        static void SetPrinterName(PageSettings pageSettings, string printerName)
        {
            try
            {
                pageSettings.PrinterSettings.PrinterName = printerName;
            }
            catch (NullReferenceException)
            {
                // Mono's printer settings fail here when no printing service is installed.
            }
            catch (InvalidPrinterException)
            {
            }
        }

        PaperSize NewPaperSize()
        {
            PaperSize paperSize = new PaperSize(m_paperName, m_paperSize.Width, m_paperSize.Height);
            if (m_paperKind != PaperKind.Custom)
            {
                paperSize.RawKind = (int)m_paperKind;
            }
            return paperSize;
        }

        void WritePaperSize()
        {
            if (m_pageSettings != null)
            {
                m_pageSettings.PaperSize = NewPaperSize();
            }
        }

        void ReadPaperSize()
        {
            if (!HasValidPrinter)
            {
                return;
            }
            PaperSize paperSize = m_pageSettings.PaperSize;
            m_paperKind = paperSize.Kind;
            m_paperName = paperSize.PaperName;
            m_paperSize = new Size(paperSize.Width, paperSize.Height);
        }
    }
}
