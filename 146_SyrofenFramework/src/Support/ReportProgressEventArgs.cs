using System;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Progress of a report being generated: what it is doing and how far it has got.
    /// </summary>
    public class ReportProgressEventArgs : EventArgs
    {
        public ReportProgressEventArgs(string progressDescription, int percentComplete)
        {
            m_progressDescription = progressDescription;
            m_percentComplete = percentComplete;
        }

        public string ProgressDescription
        {
            get { return m_progressDescription; }
        }

        public int PercentComplete
        {
            get { return m_percentComplete; }
        }

        private string m_progressDescription;
        private int m_percentComplete;
    }
}
