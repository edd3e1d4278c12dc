/*
 * Lazily builds the string grid, column labels and column widths of a tabular report section,
 * using counts and fill methods that derived classes supply. Each collection is created once on
 * first read and then filled. The grid starts as RowCount by ColumnCount empty strings and is
 * filled with the section's scenario active; the previous scenario is restored afterwards, even on
 * failure.
 */
using System.Collections.Generic;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Framework.Adapting;

namespace Syrofen.Reporting
{
    public abstract class TabularReportSectionBase : ReportSectionBase, ITabularReportSection
    {
        public TabularReportSectionBase(IDomainProject domainProject, int scenarioID, SectionType sectionType)
            : base(domainProject, scenarioID, sectionType)
        {
        }

        public IList<IList<string>> SectionTable
        {
            get
            {
                // The field is set before InitializeSectionTable runs, so fill code can index
                // SectionTable without re-entering this branch, and cells the fill skips keep
                // their empty string. For example, 3 rows by 2 columns give three lists of two
                // empty strings before the fill.
                if (m_sectionTable == null)
                {
                    m_sectionTable = new List<IList<string>>(RowCount);

                    for (int i = 0; i < RowCount; i++)
                    {
                        IList<string> row = new List<string>(ColumnCount);
                        for (int j = 0; j < ColumnCount; j++)
                        {
                            row.Add(string.Empty);
                        }
                        m_sectionTable.Add(row);
                    }

                    InitializeSectionTable();
                }
                return m_sectionTable;
            }
        }

        public IList<int> ColumnWidths
        {
            get
            {
                if (m_columnWidths == null)
                {
                    // As with the grid, the list is stored before the fill method runs, so
                    // overrides add to it through ColumnWidths.
                    m_columnWidths = new List<int>(ColumnCount);

                    InitializeColumnWidths();
                }
                return m_columnWidths;
            }
        }

        public IList<string> ColumnLabels
        {
            get
            {
                if (m_columnLabels == null)
                {
                    m_columnLabels = new List<string>(ColumnCount);

                    InitializeColumnLabels();
                }
                return m_columnLabels;
            }
        }

        /// <summary>
        /// Initialize the Column Width Percentage for the columns.
        /// </summary>
        protected virtual void InitializeColumnWidths()
        {
            // Default fill: one width of 15 per column, so four columns give 15, 15, 15, 15.
            for (int i = 0; i < ColumnCount; i++)
            {
                ColumnWidths.Add(DEFAULT_COLUMN_WIDTH);
            }
        }

        protected void InitializeSectionTable()
        {
            try
            {
                BeforeReadData();

                InitializeSectionTableImpl();
            }
            finally
            {
                AfterReadData();
            }
        }

        protected abstract void InitializeSectionTableImpl();

        protected abstract void InitializeColumnLabels();

        protected abstract int RowCount { get; }

        protected abstract int ColumnCount { get; }

        private IList<IList<string>> m_sectionTable;
        private IList<string> m_columnLabels;
        private IList<int> m_columnWidths;
        private const int DEFAULT_COLUMN_WIDTH = 15;
    }
}
