using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// IReportFilterElementManager interface.
  /// </summary>  
  public interface IReportFilterElementManager : IModelingElementManager, IListManager, IStorageElement
  {
    /// <summary>
    /// Gets the factory default filter.
    /// </summary>
    /// <value>The factory default filter.</value>
    IReportFilterSectionManager FactoryDefaultFilter  { get; }
    /// <summary>
    /// Gets the factory summary filter.
    /// </summary>
    /// <value>The factory summary filter.</value>
    IReportFilterSectionManager FactorySummaryFilter  { get; }
    /// <summary>
    /// Resets to factory settings.
    /// </summary>
    /// <param name="reportFilter">The report filter.</param>
    void ResetToFactorySettings(IReportFilterSectionManager reportFilter);
    /// <summary>
    /// Gets or sets the default report filter ID.
    /// </summary>
    /// <value>The default report filter ID.</value>
    int DefaultReportFilterID  { get; set; }
    /// <summary>
    /// Reports the filter for a particular Id.
    /// </summary>
    /// <param name="id">The ID.</param>
    /// <returns>the desired report filter.</returns>
    IReportFilterSectionManager ReportFilterFor(int id);
    /// <summary>
    /// Clears this instance.
    /// </summary>
    new void Clear();
    /// <summary>
    /// Imports the specified filename.
    /// </summary>
    /// <param name="filename">The filename.</param>
    /// <param name="messageHandler">The message handler.</param>
    new  void Import(string filename, IMessageHandler messageHandler);
    /// <summary>
    /// Exports the specified filename.
    /// </summary>
    /// <param name="filename">The filename.</param>
    new  void Export(string filename);

  }
}
