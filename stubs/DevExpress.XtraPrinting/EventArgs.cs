// Stand-in for the event arguments and handlers of DevExpress.XtraPrinting: a margin changed in the
// preview, and the start of printing.
using System;
using System.Drawing.Printing;

namespace DevExpress.XtraPrinting
{
    public class MarginsChangeEventArgs : EventArgs
    {
        readonly MarginSide m_side;
        readonly float m_value;

        public MarginsChangeEventArgs(MarginSide side, float value)
        {
            m_side = side;
            m_value = value;
        }

        public MarginSide Side { get { return m_side; } }

        /// <summary>
        /// The new margin, in hundredths of an inch.
        /// </summary>
        public float Value { get { return m_value; } }
    }

    public delegate void MarginsChangeEventHandler(object sender, MarginsChangeEventArgs e);

    public class PrintDocumentEventArgs : EventArgs
    {
        readonly PrintDocument m_printDocument;

        public PrintDocumentEventArgs(PrintDocument printDocument)
        {
            m_printDocument = printDocument;
        }

        public PrintDocument PrintDocument { get { return m_printDocument; } }
    }

    public delegate void PrintDocumentEventHandler(object sender, PrintDocumentEventArgs e);
}
