/*
 * Field backed by calculated results, with per scenario active and has-results checks, its engine
 * and result record types.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interface for accessing result fields.
   /// </summary>
   public interface IResultField : IField
   {
      bool IsActive(int scenarioId);
      bool HasResults(int scenarioId);
      INumericalEngineType NumericalEngineType { get; }
      IResultRecordType ResultRecordType { get; }
      /// <summary>
      /// Values for only the chosen element ids in one scenario.
      /// </summary>
      IDictionary GetValuesForElementIDs (HmIDCollection ids, int scenarioID);
   }
}
