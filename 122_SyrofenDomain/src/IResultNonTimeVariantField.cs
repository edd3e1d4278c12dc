/*
 * Result field with one value per element per scenario: single lookups, values for element types,
 * and distinct values, optionally limited to element types.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   public interface IResultNonTimeVariantField : IResultField
   {
      object GetValue(int elementID, int scenarioID);
      IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID);
      Array GetUniqueValues(int scenarioID);
      Array GetUniqueValues(int scenarioID, HmIDCollection domainElementTypeIDs);
   }
}
