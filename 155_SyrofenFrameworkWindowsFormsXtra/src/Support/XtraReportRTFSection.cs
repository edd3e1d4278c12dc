/*
 * Loads a plain-text or RTF file into an XtraRTFSubreport sized to the master report's page width
 * less 5. When rewriting is requested for plain text, the file is first copied to the same name
 * with ".new" added, without form feeds, and that copy is loaded. RegenerateSection only resets
 * the width and uses the master report stored by GenerateSection. GenerateSection must therefore
 * run first.
 */
using System.IO;
using System.Text;

using DevExpress.XtraReports.UI;

using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    public class XtraReportRTFSection : ReportSectionBase
    {
        #region Fields (4) 

        private XtraRTFSubreport m_subreport;
        private XtraReport m_masterReport;
        private string m_stringFilename;
        private bool m_boolIsTextFile;
        /// <summary>
        /// Requests the form-feed stripping copy; it has effect only for plain text files.
        /// </summary>
        private bool m_boolReWrite;

        #endregion Fields 

        #region Constructors (1) 

        public XtraReportRTFSection(string name, string label, IReportGenerator generator, string filename, bool isTextFile, bool reWrite)
            : base(name, label, generator)
        {
            Filename = filename;
            m_boolIsTextFile = isTextFile;
            m_boolReWrite = reWrite;

            SupportsRegeneration = true;
        }

        #endregion Constructors 

        #region Properties (6) 

        public override bool IsValid
        {
            get
            {
                // Valid only when a file name is set and the file exists at the time of the check.
                return Filename != null && File.Exists(Filename);
            }
        }

        public override object Section
        {
            get
            {
                return Subreport;
            }
        }

        private XtraRTFSubreport Subreport
        {
            get
            {
                if (m_subreport == null)
                {
                    m_subreport = new XtraRTFSubreport();
                }

                return m_subreport;
            }
        }

        private XtraReport MasterReport
        {
            get
            {
                return m_masterReport;
            }
        }

        private string Filename
        {
            get
            {
                return m_stringFilename;
            }
            set
            {
                m_stringFilename = value;
            }
        }

        private bool IsTextFile
        {
            get
            {
                return m_boolIsTextFile;
            }
        }

        private bool ReWrite
        {
            get
            {
                return m_boolReWrite;
            }
        }

        #endregion Properties 

        #region Methods (2) 

        public override bool GenerateSection(params object[] args)
        {
            // args[1] must be the master report; it is stored for RegenerateSection to use.
            m_masterReport = (XtraReport)args[1];
            
            // Set before loading and again afterwards, so the text is laid out at the page width.
            Subreport.xrRichText.Width = (XtraReportLibrary.GetPageWidth(MasterReport) - 5);
            XRRichTextStreamType loadType = IsTextFile ? XRRichTextStreamType.PlainText : XRRichTextStreamType.RtfText;

            //---------------------------------------------------
            // We want to remove form feed characters since they are
            // not actually rendered directly onto the text and will
            // cause extraneous space in reports that are too long for
            // one page but can actually fit into one page by removing
            // the space.
            //---------------------------------------------------
            if (ReWrite && loadType == XRRichTextStreamType.PlainText)
            {

                // Reads the source as ASCII and writes the copy with StreamWriter's default
                // encoding. It overwrites any earlier ".new" file rather than appending.
                StreamReader stream = new StreamReader(Filename, Encoding.ASCII);
                StreamWriter newStream = new StreamWriter(Filename + ".new", false);
                try
                {
                    string s = null;
                    s = stream.ReadLine();
                    while (s != null)
                    {
                        string newString = s;
                        bool writeString = true;
                        // A line that contains a form feed has the form feed removed; a line
                        // left empty by that is dropped.
                        if (s.IndexOf("\f") > -1)
                        {
                            newString = s.Replace("\f", "");
                            // For example "abc\fdef" is written as "abcdef", while a line holding
                            // only form feeds is dropped.
                            writeString = newString.Length > 0;
                        }

                        if (writeString) { newStream.WriteLine(newString); }
                        s = stream.ReadLine();
                    }
                }
                finally
                {
                    // Both streams are closed even if reading fails, so the ".new" file can be
                    // opened by LoadFile.
                    stream.Close();
                    newStream.Close();
                }

                Subreport.xrRichText.LoadFile(Filename + ".new", loadType);
            }
            else
            {
                Subreport.xrRichText.LoadFile(Filename, loadType);
            }
            
            // Width is set again after loading.
            Subreport.xrRichText.Width = (XtraReportLibrary.GetPageWidth(MasterReport) - 5);

            return true;
        }


        public override bool RegenerateSection(params object[] args)
        {
            // The args are not read; the width comes from the master report stored by
            // GenerateSection.
            Subreport.xrRichText.Width = (XtraReportLibrary.GetPageWidth(MasterReport) - 5);

            return true;
        }

        #endregion Methods 
    }
}
