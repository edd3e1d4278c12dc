/*
 * Serves results for a composite numerical engine by passing each per-scenario call to the result
 * connection of the child engine that is active for that scenario. GetActiveResultDataConnection
 * asks the composite engine for that child on every call, so nothing is cached and a change of
 * active child takes effect at once. ResultPathAndFileNamesFor and Close instead walk every child
 * listed in the HmiActiveSubNumericalEngine calculation option, tracing and skipping any child
 * that cannot be reached.
 */
#region Using Directives

using System;

using Syrofen.Support.Support;

using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

#endregion

namespace Syrofen.Domain.ModelingObjects
{
   #region Class CompositeResultDataConnectionBase

   /// <summary>
   /// This class represents CompositeResultDataConnectionBase
   /// </summary>
   public abstract class CompositeResultDataConnectionBase : ResultDataConnectionBase, ICompositeResultDataConnection
   {
      #region Constructors
      public CompositeResultDataConnectionBase(IDomainDataSet domainDataSet, CompositeNumericalEngineBase numericalEngine)
         : base(domainDataSet, numericalEngine)
      {
      }
      #endregion
   
      #region Public Methods

      public override double[] TimeStepsInSeconds(int scenarioID)
      {
         // Time steps come from the active child's results, so scenarios with different active
         // children can report different step arrays.
         return GetActiveResultDataConnection(scenarioID).TimeStepsInSeconds(scenarioID);
      }

      /// <summary>
      /// This method opens a result database and is called in a Result Manager (Syrofen.Domain.UI). The
      /// specific operation is left up to the integrated application with Syrofen.Domain.
      /// </summary>
      public override void Open(int scenarioID)
      {
         GetActiveResultDataConnection(scenarioID).Open(scenarioID);
      }

      public override void Deactivate(int scenarioID)
      {
         GetActiveResultDataConnection(scenarioID).Deactivate(scenarioID);
      }

      /// <summary>
      /// This method is called in a Result Manager (Syrofen.Domain.UI), the
      /// specific operation is left up to the integrated application with Syrofen.Domain.
      /// </summary>
      public override bool HasResults(int scenarioID)
      {
         return GetActiveResultDataConnection(scenarioID).HasResults(scenarioID);
      }

      public override bool IsActive(int scenarioID)
      {
         return GetActiveResultDataConnection(scenarioID).IsActive(scenarioID);
      }

      /// <summary>
      /// This method returns the result path and file names for the given database including all child 
      /// numerical engines
      /// </summary>
      public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
      {
         // Names are gathered from every child, not only the active one, in the order the option
         // lists its members; duplicates are kept, and an option with no members gives an empty
         // array.
         System.Collections.Generic.List<string> resultDatabaseNames = new System.Collections.Generic.List<string>();

         // The composite's own engine type is resolved first, because its
         // HmiActiveSubNumericalEngine option field holds one enumerated member per child engine.
         INumericalEngineType numericalEngineType = DomainDataSet.DomainDataSetType().NumericalEngineType(this.NumericalEngine.NumericalEngineTypeName);
         IFieldType fieldType = numericalEngineType.CalculationOptionsFieldType("HmiActiveSubNumericalEngine");
         foreach (IEnumeratedTypeMember enumeratedTypeMember in fieldType.GetEnumeratedTypeMembers())
         {
            // Each member's enumeration value is an engine type ID; the variable is reused to hold
            // the child type.
            numericalEngineType = CompositeNumericalEngineBase.GetNumericalEngineTypeById(DomainDataSet.DomainDataSetType(), enumeratedTypeMember.EnumerationValue);

            //  If the active sub engine is not available, trace it and continue the loop.
            try
            {
               INumericalEngine numericalEngine = DomainDataSet.NumericalEngine(numericalEngineType.Name);
               resultDatabaseNames.AddRange(numericalEngine.ResultDataConnection.ResultPathAndFileNamesFor(databasePathAndFileName));
            }
            catch (Exception e)
            {
               // Only the message is traced and the exception is swallowed, so with three members
               // and one failing lookup the array holds the names of the other two.
               TraceLibrary.WriteLine(HmTraceLevel.Release, e.Message);
            }
            
         }

         return resultDatabaseNames.ToArray();
      }


      public override void Close(int scenarioID)
      {
         // Every child is visited rather than only the active one, so a child still open for this
         // scenario is closed even when the option now selects another.
         INumericalEngineType numericalEngineType = DomainDataSet.DomainDataSetType().NumericalEngineType(this.NumericalEngine.NumericalEngineTypeName);
         IFieldType fieldType = numericalEngineType.CalculationOptionsFieldType("HmiActiveSubNumericalEngine");
         foreach (IEnumeratedTypeMember enumeratedTypeMember in fieldType.GetEnumeratedTypeMembers())
         {
            numericalEngineType = CompositeNumericalEngineBase.GetNumericalEngineTypeById(DomainDataSet.DomainDataSetType(), enumeratedTypeMember.EnumerationValue);

            //  If the active sub engine is not available, trace it and continue the loop.
            try
            {
               INumericalEngine numericalEngine = DomainDataSet.NumericalEngine(numericalEngineType.Name);
               // Only children whose connection reports IsActive for the scenario are closed.
               if (numericalEngine.ResultDataConnection.IsActive(scenarioID))
                  numericalEngine.ResultDataConnection.Close(scenarioID);
            }
            catch (Exception e)
            {
               TraceLibrary.WriteLine(HmTraceLevel.Release, e.Message);
            }
         }
      }

      public override IUserNotification[] GetRunUserNotificationsSummary(int scenarioID)
      {
         return GetActiveResultDataConnection(scenarioID).GetRunUserNotificationsSummary(scenarioID);
      }

      public override IUserNotification[] GetTimeStepUserNotificationsSummary(int scenarioID, int timeStepIndex)
      {
         return GetActiveResultDataConnection(scenarioID).GetTimeStepUserNotificationsSummary(scenarioID, timeStepIndex);
      }

      public override IUserNotification[] GetUserNotifications(int scenarioID, int elementID, int timeStepIndex)
      {
         return GetActiveResultDataConnection(scenarioID).GetUserNotifications(scenarioID, elementID, timeStepIndex);
      }

      public override LandaVioion GetLandaVioion(int elementID, int scenarioID, int timeStep)
      {
         // The call goes through ResultDataConnectionBase rather than the interface, so the active
         // child's connection must derive from that class or the cast throws InvalidCastException.
         return ((ResultDataConnectionBase)GetActiveResultDataConnection(scenarioID)).GetLandaVioion(elementID, scenarioID, timeStep);
      }
      #endregion

      public IResultDataConnection GetActiveResultDataConnection(int scenarioID)
      {
         // NumericalEngine must be a CompositeNumericalEngineBase; for any other type the as cast
         // gives null and this line throws NullReferenceException.
         INumericalEngine numericalEngine = (NumericalEngine as CompositeNumericalEngineBase).GetActiveNumericalEngine(scenarioID);
         return numericalEngine.ResultDataConnection;
      }
   }

   #endregion
}
