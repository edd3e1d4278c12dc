using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// The report generators that make up one report, in the order they are printed. Label names
    /// the whole report when it combines more than one generator.
    /// </summary>
    public class ReportGeneratorCollection : Collection<IReportGenerator>
    {
        private string m_stringLabel = string.Empty;

        public ReportGeneratorCollection()
        {
        }

        public ReportGeneratorCollection(int capacity)
            : base(new List<IReportGenerator>(capacity))
        {
        }

        public ReportGeneratorCollection(IEnumerable<IReportGenerator> generators)
            : base(new List<IReportGenerator>(generators))
        {
        }

        public string Label
        {
            get { return m_stringLabel; }
            set { m_stringLabel = value; }
        }

        /// <summary>
        /// Disposes every generator; they stay in the collection until it is cleared.
        /// </summary>
        public void Dispose()
        {
            foreach (IReportGenerator generator in this)
            {
                generator.Dispose();
            }
        }
    }
}
