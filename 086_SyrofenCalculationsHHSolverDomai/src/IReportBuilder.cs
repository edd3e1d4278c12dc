using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain 
{
  /// <summary>
  /// The interface for a report builder.
  /// </summary>  
  public interface IReportBuilder : IReadable, IWriteable
  {
    /// <summary>
    /// Prepares the report sections for the headers at output time.
    /// </summary>
    void PrepareForWrite();
    /// <summary>
    /// Adds a report section.
    /// </summary>
    /// <param name="section">The section.</param>
    /// <param name="subsection">The subsection.</param>
    /// <param name="printHeader">The print header.</param>
    /// <param name="stormFrequency">The storm frequency.</param>
    /// <param name="nodeDirection">The node direction.</param>
    void AddReportSection(SectionNumberType section, int subsection, IDataHeader printHeader, string stormFrequency, NodeDirection nodeDirection);
    /// <summary>
    /// Gets a sorted list of report sections.
    /// </summary>
    /// <value>The sorted sections.</value>
    IList<IReportBuilderSection> SortedSections { get; }
  }
}
