using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain 
{
  /// <summary>
  /// The interface for a report builder section.
  /// </summary>  
  public interface IReportBuilderSection : IComparable<IReportBuilderSection>, IReadable, IWriteable
  {
    /// <summary>
    /// Gets the scenario ID.
    /// </summary>
    /// <value>The scenario ID.</value>
    int ScenarioId { get; }
    /// <summary>
    /// Gets or sets the section.
    /// </summary>
    /// <value>The section.</value>
    SectionNumberType Section { get; set; }
    /// <summary>
    /// Gets or sets the subsection.
    /// </summary>
    /// <value>The subsection.</value>
    int Subsection { get; set; }
    /// <summary>
    /// Gets the header.
    /// </summary>
    /// <value>The header.</value>
    IDataHeader Header { get; }
    /// <summary>
    /// Gets the storm frequency.
    /// </summary>
    /// <value>The storm frequency.</value>
    string StormFrequency { get; }
    /// <summary>
    /// Gets the node direction.
    /// </summary>
    /// <value>The node direction.</value>
    NodeDirection NodeDirection { get; }
    /// <summary>
    /// Gets a value indicating whether this instance is pond.
    /// </summary>
    /// <value><c>true</c> if this instance is pond; otherwise, <c>false</c>.</value>
    bool IsPond { get; }
    /// <summary>
    /// Outputs this instance.
    /// </summary>
    void Output();
    /// <summary>
    /// Gets or sets a value indicating whether [include graph].
    /// </summary>
    /// <value><c>true</c> if [include graph]; otherwise, <c>false</c>.</value>
    bool IncludeGraph { get; set; }
  }
}
