using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// This interface provides the ability to get a statistic off of a result field. The GetStatistics method
   /// is considered the exact value. The GetStatisticsEstimate is faster but only represents an estimate based
   /// on what's in the result itself (usually precalculated based on a different implementation)
   /// </summary>
   public interface IResultTimeVariantFieldStatistics : IResultFieldStatistics
   {
      /// <summary>
      /// Gets an double array of values based on an array of statistic types created for field statistics.
      /// </summary>
      /// <param name="elementID">The element unique identifier.</param>
      /// <param name="scenarioID">The scenario unique identifier.</param>
      /// <param name="statTypes">An array of statistic types.</param>
      /// <returns>An double array of statistical values.</returns>
      double[] GetStatistics(int elementID, int scenarioID, StatisticType[] statTypes);

      /// <summary>
      /// Gets a statistics based on the Result filtered by the arguments passed in.
      /// </summary>
      /// <param name="scenarioID">The scenario ID to filter on.-1 For all scenarios.</param>
      /// <param name="domainElementTypeIDs">The domain element type IDs to filter on. null For all domain element types.</param>
      /// <param name="statTypes">An array of statistic types.</param>
      /// <param name="timeStepIndex">The time step index to compute statistics on. -1 for all time steps.</param>
      /// <param name="filterContexts">The field type filters to apply, null for no filter.</param>
      double[] GetStatistics(int scenarioID, HmIDCollection domainElementTypeIDs, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts);
   }
}
