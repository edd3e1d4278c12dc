using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interface to retrieve result field statistics.
   /// </summary>
   public interface IResultFieldStatistics : ISelectableFieldStatistics, IFieldStatistics
   {
      #region ISelectableFieldStatistics overloads
      /// <summary>
      /// Exact statistics, filtered by element types and filter contexts. Results come in the same
      /// order as statTypes. This can be slow; GetStatisticsEstimate is the faster option.
      /// </summary>
      double[] GetStatistics(int scenarioID, HmIDCollection domainElementTypeIDs, StatisticType[] statTypes, FilterContextCollection filterContexts);
      #endregion

      #region IFieldStatistics overloads

      /// <summary>
      /// Get a statistics estimate based on the result table.  The GetStatistics method can be quite slow as it trawls through
      /// result records.
      /// </summary>
      /// <returns>An array of doubles.</returns>
      double[] GetStatisticsEstimate(int scenarioID, HmIDCollection domainElementTypeIDs, StatisticType[] statTypes, FilterContextCollection filterContexts);

      #endregion
   }
}
