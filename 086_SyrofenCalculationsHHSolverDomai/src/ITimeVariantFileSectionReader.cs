/*
 * Reads time-variant results from a file section: one value, one element's full series, or one
 * time step across many elements returned as an ID-to-value dictionary.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// Interface for FileSectionReader implementations that can return time-variant data.
  /// </summary>
  public interface ITimeVariantFileSectionReader : IFileSectionReader
  {
    double GetValueAt(int elementId, int elementTypeId, int timeStepIndex, TimeVariantFieldType fieldType);
    double[] GetValuesOverTime(int elementId, int elementTypeId, TimeVariantFieldType fieldType);
    /// <summary>
    /// Selects elements by domain element type IDs, while the next method selects by element IDs.
    /// </summary>
    IHmIDToDoubleDictionary GetValuesAt(HmIDCollection domainElementTypeIds, int timeStepIndex, TimeVariantFieldType fieldType);
    IHmIDToDoubleDictionary GetValuesForElementIds(HmIDCollection elementIds, int timeStepIndex, TimeVariantFieldType fieldType);
  }
}
