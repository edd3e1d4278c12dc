using System.Collections.Generic;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain 
{
  /// <summary>
  /// Interface for TimeDependent Header Data
  /// </summary>
  public interface ITimeVariantHeader
  {
    /// <summary>
    /// Gets the number of elements.
    /// </summary>
    /// <value>The number of elements.</value>
    int NumberOfElements { get; }

    /// <summary>
    /// Gets the element type IDs.
    /// </summary>
    /// <value>The element type IDs.</value>
    IList<int> ElementTypeIDs { get; }

    /// <summary>
    /// Gets the ordered element type IDs.
    /// </summary>
    /// <value>The ordered element type IDs.</value>
    int[] OrderedElementTypeIDs { get; }

    /// <summary>
    /// Gets the number of time steps.
    /// </summary>
    /// <value>The number of time steps.</value>
    long NumberOfTimeSteps { get; }

    /// <summary>
    /// Gets the time steps in seconds.
    /// </summary>
    /// <value>The time steps in seconds.</value>
    double[] TimeStepsInSeconds { get; }

    /// <summary>
    /// Gets the start time.
    /// </summary>
    /// <value>The start time.</value>
    long StartTime { get; }

    /// <summary>
    /// Gets the increment.
    /// </summary>
    /// <value>The increment.</value>
    long Increment { get; }

    /// <summary>
    /// Gets the end time.
    /// </summary>
    /// <value>The end time.</value>
    long EndTime { get; }

    /// <summary>
    /// Gets the junctionIDs.
    /// </summary>
    /// <value>The junctionIDs.</value>
    IList<int> JunctionIDs { get; }

    /// <summary>
    /// Gets the outfallIDs.
    /// </summary>
    /// <value>The outfallIDs.</value>
    IList<int> OutfallIDs { get; }

    /// <summary>
    /// Gets the pond route IDs.
    /// </summary>
    /// <value>The pond route IDs.</value>
    IList<int> PondRouteIDs { get; }

    /// <summary>
    /// Gets the conduit IDs.
    /// </summary>
    /// <value>The conduit IDs.</value>
    IList<int> ConduitIDs { get; }

    /// <summary>
    /// Gets the catchment IDs.
    /// </summary>
    /// <value>The catchment IDs.</value>
    IList<int> CatchmentIDs { get; }

    /// <summary>
    /// Gets the pond IDs.
    /// </summary>
    /// <value>The pond IDs.</value>
    IList<int> PondIDs { get; }

    /// <summary>
    /// Gets the lid IDs.
    /// </summary>
    /// <value>The lid IDs.</value>
    IList<int> LIDIDs { get; }

        /// <summary>
        /// Gets the mapped element type ID.
        /// </summary>
        /// <param name="elementTypeID">The raw element type ID.</param>
        /// <returns>The parsed element type ID from the raw element type ID.</returns>
        int GetMappedElementTypeID(int elementTypeID);

    /// <summary>
    /// Adds the element id.
    /// </summary>
    /// <param name="elementTypeID">The element type ID.</param>
    /// <param name="elementID">The element ID.</param>
    void AddElementId(int elementTypeID, int elementID);

    /// <summary>
    /// Adds the statistic.
    /// </summary>
    /// <param name="elementTypeID">The element type ID.</param>
    /// <param name="fieldType">The field type.</param>
    /// <param name="statistics">The statistics.</param>
    void AddStatistic(int elementTypeID, TimeVariantFieldType fieldType, double[] statistics);
    /// <summary>
    /// IDs for specified element type
    /// </summary>
    /// <param name="elementTypeID">The element type ID.</param>
    /// <returns></returns>
    IList<int> ElementIDsFor(int elementTypeID);

    /// <summary>
    /// Fieldtype count for specified element type
    /// </summary>
    /// <param name="elementTypeID">The element type ID.</param>
    /// <returns></returns>
    int FieldCountFor(int elementTypeID);

    /// <summary>
    /// Gets the available field types for a particular element type.
    /// </summary>
    /// <param name="elementTypeID">The element type ID.</param>
    /// <returns>list of TimeVariantFieldTypes</returns>
    IList<TimeVariantFieldType> GetFieldTypesFor(int elementTypeID);

    /// <summary>
    /// StatisticFor specified element type
    /// </summary>
    /// <param name="elementTypeID">The element type ID.</param>
    /// <param name="statisticType">Type of the statistic.</param>
    /// <param name="fieldType">Type of the field.</param>
    /// <returns></returns>
    double StatisticFor(int elementTypeID, StatisticType statisticType, TimeVariantFieldType fieldType);

    /// <summary>
    /// Returns the element type ID under which the given element ID is stored in this header.
    /// Per-element readers use it to locate an element's data. Element IDs are looked up here
    /// independently of their type, so the same ID appearing under two element types would be
    /// ambiguous.
    /// </summary>
    int DomainElementTypeID(int elementId);

    /// <summary>
    /// Gets the get values over time offset.
    /// </summary>
    /// <value>The get values over time offset.</value>
    long GetValuesOverTimeOffset { get; }
  }
}
