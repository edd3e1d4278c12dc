/*
 * Result field whose values change by time step: single values, per step dictionaries or distinct
 * values for element types or ids, and whole series per element.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interfac for accessing result time variant fields.
   /// </summary>
   public interface IResultTimeVariantField : IResultField
   {
      object GetValue(int elementID, int scenarioID, int timeStep);
      /// <summary>
      /// Returns one element's series of values over time for the scenario.
      /// </summary>
      Array GetValuesOverTime(int elementID, int scenarioID);
      IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, int timeStep);
      /// <summary>
      /// Distinct values found at a single time step, optionally limited to element types.
      /// </summary>
      Array GetUniqueValues(int scenarioID, int timeStep);
      Array GetUniqueValues(int scenarioID, int timeStep, HmIDCollection domainElementTypeIDs);
      IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID, int timeStep);
   }
}
