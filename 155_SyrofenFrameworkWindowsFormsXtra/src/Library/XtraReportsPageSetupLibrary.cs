/*
 * Holds one shared, lazily created set of page settings and default margins that report code reads
 * through Current. While UseDefaults is true, ResetDefaultMargins copies the four default margins
 * into the XtraPageSettings, its PageSettings and that printer's default page settings.
 * ShowPageSetup applies those defaults, initializes the settings from a new report's printing
 * system and shows the dialog. Once the user confirms the dialog, UseDefaults turns false, so
 * later resets leave the chosen margins in place.
 */
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Library {
    /// <summary>
    /// Thin wrapper for XtraReports purposes.
    /// </summary>
    public class XtraReportsPageSetupLibrary {
        #region Data
        /// <summary>
        /// Stays null until the XtraPageSettings getter first runs or SetXtraPageSettings supplies
        /// an object.
        /// </summary>
        DevExpress.XtraPrinting.XtraPageSettings m_xtraPageSettings = null;
        static XtraReportsPageSetupLibrary m_instance = null;
        /// <summary>
        /// Decides whether ResetDefaultMargins may overwrite the margins; only ShowPageSetup sets
        /// it false here.
        /// </summary>
        bool m_boolUseDefaults = true;
        /// <summary>
        /// These values go into System.Drawing.Printing margins, which count hundredths of an inch,
        /// so 100 means one inch.
        /// </summary>
        int m_intDefaultLeftMargin = 100;
        int m_intDefaultRightMargin = 100;
        int m_intDefaultTopMargin = 100;
        int m_intDefaultBottomMargin = 100;
        #endregion

        #region Singleton
        /// <summary>
        /// Private, so the only instance comes from the Current property.
        /// </summary>
        XtraReportsPageSetupLibrary( ) { }
        #endregion

        #region Public Interface
        public DialogResult ShowPageSetup() {
            // Runs first so the dialog opens with the default margins; it does nothing once a
            // setup has been confirmed.
            ResetDefaultMargins();
            XtraPageSettings.InitializePageSettings( new XtraReport().PrintingSystem );
            DialogResult dialogResult = XtraPageSettings.ShowPageSetup();
            if( dialogResult == DialogResult.OK ) {
                // The user's choices now take precedence, and ResetDefaultMargins becomes a no-op
                // from here on.
                UseDefaults = false;
            }
            return dialogResult;
        }


        /// <summary>
        /// Writes the same four values to three places, so whichever margins a caller later reads
        /// agree with each other.
        /// </summary>
        public void ResetDefaultMargins() {
            if( !UseDefaults ) {
                return;
            }
            XtraPageSettings.Margins.Left = DefaultLeftMargin;
            XtraPageSettings.Margins.Right = DefaultRightMargin;
            XtraPageSettings.Margins.Top = DefaultTopMargin;
            XtraPageSettings.Margins.Bottom = DefaultBottomMargin;

            this.PageSettings.PrinterSettings.DefaultPageSettings.Margins.Left = DefaultLeftMargin;
            this.PageSettings.PrinterSettings.DefaultPageSettings.Margins.Right = DefaultRightMargin;
            this.PageSettings.PrinterSettings.DefaultPageSettings.Margins.Top = DefaultTopMargin; ;
            this.PageSettings.PrinterSettings.DefaultPageSettings.Margins.Bottom = DefaultBottomMargin;

            this.PageSettings.Margins.Left = DefaultLeftMargin;
            this.PageSettings.Margins.Right = DefaultRightMargin;
            this.PageSettings.Margins.Top = DefaultTopMargin; ;
            this.PageSettings.Margins.Bottom = DefaultBottomMargin;

        }

        /// <summary>
        /// Replaces the shared settings object; if null is passed, the next XtraPageSettings read
        /// creates a new one.
        /// </summary>
        public void SetXtraPageSettings( XtraPageSettings pageSettings ) {
            this.m_xtraPageSettings = pageSettings;
        }

        #endregion

        #region Properties
        public static XtraReportsPageSetupLibrary Current {
            get {
                // Created on first access and kept for the rest of the process.
                if( m_instance == null ) {
                    m_instance =  new XtraReportsPageSetupLibrary();
                }
                return m_instance;
            }
        }


        public XtraPageSettings XtraPageSettings { 
            get   {
                if( m_xtraPageSettings == null ) {
                    m_xtraPageSettings = new XtraPageSettings();
                }
                return m_xtraPageSettings;
            }
        }

        public PageSettings PageSettings { 
            get {
                return XtraPageSettings.PageSettings;
            }
        }
        public bool UseDefaults { 
            get  {
                return m_boolUseDefaults;
            }
            set {
                m_boolUseDefaults = value;
            }
        }

        public int DefaultLeftMargin {
            get  {
                return m_intDefaultLeftMargin;
            }
            set {
                m_intDefaultLeftMargin = value;
            }
        }

        public int DefaultRightMargin {
            get  {
                return m_intDefaultRightMargin;
            }
            set {
                m_intDefaultRightMargin = value;
            }
        }
        public int DefaultTopMargin {
            get  {
                return m_intDefaultTopMargin;
            }
            set {
                m_intDefaultTopMargin = value;
            }
        }
        public int DefaultBottomMargin {
            get  {
                return m_intDefaultBottomMargin;
            }
            set {
                m_intDefaultBottomMargin = value;
            }
        }

        #endregion

    }
}
