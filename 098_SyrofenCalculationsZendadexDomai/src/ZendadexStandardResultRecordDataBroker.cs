using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Zendadex.Domain
{
   /// <summary>
   /// Only time and flow-direction values are served; every other field request throws.
   /// </summary>
   public class ZendadexStandardResultRecordDataBroker : StandardResultRecordDataBrokerBase
   {
      #region Construction

      public ZendadexStandardResultRecordDataBroker(IResultDataConnection resultDataConnection) : base(resultDataConnection) { }


      #endregion

      #region Broker Overrides

      public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
      {
         switch (fieldTypeName)
         {
            case "Time":
               // The timeStep is used directly as an index into the step-time array, so an
               // out-of-range step throws IndexOutOfRangeException.
               return ResultDataConnection.TimeStepsInSeconds(scenarioID)[timeStep];
            case "LandaVioion":
               return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
         }

         // Any field other than "Time" or "LandaVioion" is rejected here instead of being passed
         // to the base broker.
         throw new IndexOutOfRangeException();
      }

      #endregion

      #region Overridden Methods

      /// <summary>
      /// This method returns the time values over time for all the results.
      /// </summary>
      /// <param name="elementID">ID of the element.</param>
      /// <param name="scenarioID">The scenario ID.</param>
      /// <param name="fieldTypeName">'Time' is the only allowed parameter.</param>
      /// <returns>An array of the time values over time for the results.</returns>
      public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
      {
         if (fieldTypeName == "Time")
         {
            //For an element result (not the scenario itself), return the UberTime steps in seconds.
            if (elementID > 0 && elementID != scenarioID
               && ResultDataConnection is ZendadexResultDataConnection)
            {
               // Only element results on an ZendadexResultDataConnection get the UberTime steps;
               // every other connection type falls back to the ordinary step times below.
               Array uberTimeSept = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
               return uberTimeSept;
            }
            return ResultDataConnection.TimeStepsInSeconds(scenarioID);
         }

         // Every field other than "Time" is rejected, matching GetValue.
         throw new IndexOutOfRangeException();
      }

      #endregion
   }
}
