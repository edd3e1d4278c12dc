using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// IReportFilterSubsection interface.
  /// </summary>  
  public interface IReportFilterSubsection : ITreeElement, IModelingElement, IEditLabeled
  {
    /// <summary>
    /// Gets or sets a value indicating whether [checked].
    /// </summary>
    /// <value><c>true</c> if [checked]; otherwise, <c>false</c>.</value>
    bool Checked { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="IReportFilterSubsection"/> is expanded.
    /// </summary>
    /// <value><c>true</c> if expanded; otherwise, <c>false</c>.</value>
    bool Expanded { get; set; }
    /// <summary>
    /// Gets the subsection id.
    /// </summary>
    /// <value>The subsection id.</value>
    int SubsectionID { get; }
    /// <summary>
    /// Gets the subsection.
    /// </summary>
    /// <value>The subsection.</value>
    string Subsection { get; }
    /// <summary>
    /// Gets a value indicating whether this instance has graph section.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance has graph section; otherwise, <c>false</c>.
    /// </value>
    bool HasGraphSection { get; }
    /// <summary>
    /// Gets the graph section.
    /// </summary>
    /// <value>The graph section.</value>
    IReportFilterSubsection GraphSection { get; }
    /// <summary>
    /// Gets a value indicating whether this instance is graph section.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is graph section; otherwise, <c>false</c>.
    /// </value>
    bool IsGraphSection { get; }
    /// <summary>
    /// Sets the id.
    /// </summary>
    /// <param name="id">The id.</param>
    void SetId(int id);
  }
}
