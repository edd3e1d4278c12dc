using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// IReportFilterSectionManager interface.
  /// </summary>  
  public interface IReportFilterSectionManager : ITreeElementManager
  {
    /// <summary>
    /// Gets or sets a value indicating whether [include table of contents].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [include table of contents]; otherwise, <c>false</c>.
    /// </value>
    bool IncludeTableOfContents { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether [include index].
    /// </summary>
    /// <value><c>true</c> if [include index]; otherwise, <c>false</c>.</value>
    bool IncludeIndex { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether [supress page breaks].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [supress page breaks]; otherwise, <c>false</c>.
    /// </value>
    bool SupressPageBreaks { get; set; }
    /// <summary>
    /// Determines whether [is section on] [the specified section].
    /// </summary>
    /// <param name="section">The section.</param>
    /// <returns>true if [is section on] [the specified section]; otherwise, false</returns>
    bool IsSectionOn(SectionNumberType section);
    /// <summary>
    /// Determines whether [is subsection on] [the specified section].
    /// </summary>
    /// <param name="section">The section.</param>
    /// <param name="subsection">The subsection.</param>
    /// <returns>true if [is subsection on] [the specified section]; otherwise, false</returns>
    bool IsSubsectionOn(SectionNumberType section, string subsection);
    /// <summary>
    /// Gets a value indicating whether this instance is factory defined.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is factory defined; otherwise, <c>false</c>.
    /// </value>
    bool IsFactoryDefined { get; }
    /// <summary>
    /// Sets the Id.
    /// </summary>
    /// <param name="id">The id.</param>
    void SetId(int id);
  }
}
