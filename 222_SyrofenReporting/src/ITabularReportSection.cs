/*
 * Declares a report section laid out as a table: column labels, column widths and rows of string
 * cells.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.Reporting
{
    public interface ITabularReportSection : IReportDefinitionSection
    {
        IList<String> ColumnLabels {get;}
        IList<int> ColumnWidths {get;}
        IList<IList<string>> SectionTable {get;}
    }
}
