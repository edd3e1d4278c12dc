/*
 * Supplies placeholder results: single-value reads always return NaN, and over-time reads return a
 * NaN-filled array with one entry per time step of the scenario. For gravity/pressure connections
 * the array length comes from the uber time steps; for any other connection it comes from the
 * plain time steps.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer.Domain
{
   public class NullResultRecordDataBroker : ResultRecordDataBrokerBase
   {
      public NullResultRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName) : base(resultDataConnection, resultBrokerName) {}

      protected double[] NaNDoubleArray(int scenarioID)
      {
         double[] returnedArray = NewEmptyDoubleArray(scenarioID);
         // New double arrays start as zeros, so this loop is needed; without it callers would read
         // 0 as a real result.
         for (int i = 0; i < returnedArray.Length; i++)
         {
            returnedArray[i] = double.NaN;
         }

         return returnedArray;
      }
      
      protected double[] NewEmptyDoubleArray(int scenarioID)
      {
         double[] returnedArray = null;
         // If the connection reports 5 uber time steps, the array has length 5. The cast is safe
         // only because of this type test.
         if (ResultDataConnection is GravityPressureResultDataConnectionBase )
         {
            returnedArray = new double[((GravityPressureResultDataConnectionBase)ResultDataConnection).UberTimeStepsInSeconds(scenarioID).Length];
         }
         else
         {
            returnedArray = new double[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
         }

         return returnedArray;
      }

      public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep) 
      {
         // Element, field and time step are ignored; NaN is returned boxed.
         return Double.NaN;
      }

      public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
      {
         return NaNDoubleArray(scenarioID);
      }

   }
}
