// Stand-in for the controls of DevExpress.XtraReports.UI: labels, lines, pictures, rich text, page
// numbers, panels, hosted WinForms controls, subreports and page breaks.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Native;

namespace DevExpress.XtraReports.UI
{
    public class XRLabel : XRControl
    {
    }

    /// <summary>
    /// Shows page numbers: Format gets the page number as {0} and the page count as {1}.
    /// </summary>
    public class XRPageInfo : XRLabel
    {
        string m_format = "{0}";

        public string Format
        {
            get { return m_format; }
            set { m_format = string.IsNullOrEmpty(value) ? "{0}" : value; }
        }
    }

    public class XRLine : XRControl
    {
        int m_lineWidth = 1;

        /// <summary>
        /// Line width in pixels.
        /// </summary>
        public int LineWidth
        {
            get { return m_lineWidth; }
            set { m_lineWidth = value; }
        }
    }

    public class XRPictureBox : XRControl
    {
        Image m_image;
        ImageSizeMode m_sizing = ImageSizeMode.Normal;
        bool m_cloneImage = true;

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; }
        }

        public ImageSizeMode Sizing
        {
            get { return m_sizing; }
            set { m_sizing = value; }
        }

        /// <summary>
        /// Whether the printed page keeps its own copy of the image (so that the image may
        /// change or be disposed afterwards).
        /// </summary>
        public bool CloneImage
        {
            get { return m_cloneImage; }
            set { m_cloneImage = value; }
        }
    }

    /// <summary>
    /// Shows rich text as its plain text, loaded from an RTF or text file or set directly.
    /// </summary>
    public class XRRichText : XRLabel
    {
        public XRRichText()
        {
            Multiline = true;
        }

        public void LoadFile(string path, XRRichTextStreamType streamType)
        {
            string content = File.ReadAllText(path);
            Text = streamType == XRRichTextStreamType.RtfText ? RtfText.ToPlainText(content) : content;
        }

        public string Rtf
        {
            get { return RtfText.FromPlainText(Text); }
            set { Text = RtfText.ToPlainText(value ?? string.Empty); }
        }
    }

    public class XRPanel : XRControl
    {
    }

    /// <summary>
    /// Prints a WinForms control by drawing it to a bitmap at the container's size.
    /// </summary>
    public class WinControlContainer : XRControl
    {
        Control m_winControl;
        WinControlDrawMethod m_drawMethod = WinControlDrawMethod.DrawToBitmap;

        public Control WinControl
        {
            get { return m_winControl; }
            set { m_winControl = value; }
        }

        public WinControlDrawMethod DrawMethod
        {
            get { return m_drawMethod; }
            set { m_drawMethod = value; }
        }
    }

    /// <summary>
    /// Prints another report in place: its bands flow down from where the subreport stands.
    /// </summary>
    public class XRSubreport : XRControl
    {
        XtraReport m_reportSource;

        public XtraReport ReportSource
        {
            get { return m_reportSource; }
            set { m_reportSource = value; }
        }
    }

    /// <summary>
    /// Starts a new page where it stands.
    /// </summary>
    public class XRPageBreak : XRControl
    {
    }

    public class XRControlStyle
    {
        string m_name = string.Empty;

        public string Name
        {
            get { return m_name; }
            set { m_name = value ?? string.Empty; }
        }
    }

    public class XRControlStyleSheet : System.Collections.Generic.List<XRControlStyle>
    {
        public XRControlStyle this[string name]
        {
            get { return Find(delegate(XRControlStyle style) { return style.Name == name; }); }
        }
    }
}
