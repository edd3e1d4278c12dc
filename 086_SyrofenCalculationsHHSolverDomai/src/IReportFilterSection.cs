using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// IReportFilterSection interface.
  /// </summary>  
  public interface IReportFilterSection : ITreeElement, IModelingElement, IEditLabeled
  {
    /// <summary>
    /// Gets the section.
    /// </summary>
    /// <value>The section.</value>
    SectionNumberType Section { get; }
    /// <summary>
    /// Gets or sets a value indicating whether [checked].
    /// </summary>
    /// <value><c>true</c> if [checked]; otherwise, <c>false</c>.</value>
    bool Checked { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="IReportFilterSection"/> is expanded.
    /// </summary>
    /// <value><c>true</c> if expanded; otherwise, <c>false</c>.</value>
    bool Expanded { get; set; }
    /// <summary>
    /// Adds the subsection.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="subsectionId">The subsection id.</param>
    /// <param name="subsectionType">Type of the subsection.</param>
    /// <param name="hasGraph">if set to <c>true</c> [has graph].</param>
    void AddSubsection(int id, int subsectionId, string subsectionType, bool hasGraph);
    /// <summary>
    /// Determines whether this instance has subsection.
    /// </summary>
    /// <param name="subsectionType">Type of the subsection.</param>
    /// <returns>
    /// 	<c>true</c> if this instance has subsection; otherwise, <c>false</c>.
    /// </returns>
    bool HasSubsection(string subsectionType);
    /// <summary>
    /// Gets the subsection.
    /// </summary>
    /// <param name="subsectionType">Type of the subsection.</param>
    /// <returns></returns>
    IReportFilterSubsection Subsection(string subsectionType);
    /// <summary>
    /// Sets the id.
    /// </summary>
    /// <param name="id">The id.</param>
    void SetId(int id);
  }
}
