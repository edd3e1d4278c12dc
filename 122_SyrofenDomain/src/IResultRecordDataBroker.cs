using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interface to access result field types not in your own time variant data contained
   /// Stored in the Result Records associated with every Result.
   /// </summary>
   public interface IResultRecordDataBroker
   {
      /// <summary>
      /// Gets a value.
      /// </summary>
      /// <param name="elementID">The element unique identifier.</param>
      /// <param name="fieldTypeName">The result field type name.</param>
      /// <param name="timeStep">The time step.</param>
      /// <returns>An object.</returns>
      object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep);

      /// <summary>
      /// Gets values.
      /// </summary>
      /// <param name="domainElementTypeIDs">The domain element type unique identifiers.</param>
      /// <param name="fieldTypeName">The result field type name.</param>
      /// <param name="timeStep">The time step.</param>
      /// <returns>An IDictionary with values(). In general this will be double arrays.</returns>
      IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string fieldTypeName, int timeStep);

      /// <summary>
      /// Gets values filtered by element ids.
      /// </summary>
      /// <param name="elementIDs">The element unique identifiers.</param>
      /// <param name="fieldTypeName">The result field type name.</param>
      /// <param name="timeStep">The time step.</param>
      /// <returns>An IDictionary with values();. In general this will be double arrays.</returns>
      IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep);

      /// <summary>
      /// Gets the values over time.
      /// </summary>
      /// <param name="elementID">The element unique identifier.</param>
      /// <param name="fieldTypeName">The result field type name.</param>
      /// <returns>An array of values over time.</returns>
      Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName);

      /// <summary>
      /// The result retrieval table to get values through.
      /// </summary>
      IResultDataConnection ResultDataConnection { get; }

      /// <summary>
      /// The Result Type for the associated Result Record.
      /// </summary>
      string ResultRecordTypeName { get; }

      /// <summary>
      /// Gets the statistics.
      /// </summary>
      /// <param name="domainElementTypeIDs">The domain element type ids.</param>
      /// <param name="fieldTypeName">Name of the field type.</param>
      /// <param name="statTypes">The stat types.</param>
      /// <param name="timeStepIndex">Index of the time step.</param>
      double[] GetStatisticValues(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts);

      /// <summary>
      /// Gets the statistics based on an estimate. This method is to be faster than the GetStatistics method.
      /// </summary>
      /// <param name="domainElementTypeIDs">The domain element type ids.</param>
      /// <param name="fieldTypeName">Name of the field type.</param>
      /// <param name="statTypes">The stat types.</param>
      /// <param name="timeStepIndex">Index of the time step.</param>
      double[] GetStatisticEstimateValues(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts);

      /// <summary>
      /// Gets the statistics over time.
      /// </summary>
      /// <param name="elementID">The element ID.</param>
      /// <param name="scenarioID">The scenario ID.</param>
      /// <param name="fieldTypeName">Name of the field type.</param>
      /// <param name="statTypes">The stat types.</param>
      double[] GetStatisticValuesOverTime(int elementID, int scenarioID, string fieldTypeName, StatisticType[] statTypes);
   }
}
