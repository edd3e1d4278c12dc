using System;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain
{
   /// <summary>
   /// Result Connection object interface.
   /// </summary>
   public interface IResultDataConnection : IDisposable
   {
      /// <summary>
      /// Opens the Result connection.
      /// </summary>
      /// <param name="scenarioID">The scenario unique identifier.</param>
      void Open(int scenarioID);

      /// <summary>
      /// Closes the Result connection.
      /// </summary>
      /// <param name="scenarioID">The scenario unique identifier.</param>
      void Close(int scenarioID);

      /// <summary>
      /// Deactivates the Result connection.
      /// </summary>
      /// <param name="scenarioID">The scenario unique identifier.</param>
      void Deactivate(int scenarioID);

      /// <summary>
      /// Indicates if the specified scenario is active.
      /// </summary>
      /// <param name="scenarioID">The associated scenario unique identifier.</param>
      /// <returns>True if the specified scenario is active, false otherwise.</returns>
      bool IsActive(int scenarioID);

      /// <summary>
      /// Indicates if the specified scenario has results.
      /// </summary>
      /// <param name="scenarioID">The associated scenario unique identifier.</param>
      /// <returns>True if the specified scenario has results, false otherwise.</returns>
      bool HasResults(int scenarioID);

      /// <summary>
      /// Gets the time steps.
      /// </summary>
      /// <param name="scenarioID">Scenario unique identifier.</param>
      /// <returns>An array of doubles in seconds for each time interval.</returns>
      double[] TimeStepsInSeconds(int scenarioID);

      /// <summary>
      /// Broker for one result record type. It reads values across scenarios by scenario ID.
      /// </summary>
      IResultRecordDataBroker ResultRecordDataBroker(string resultRecordTypeName);

      /// <summary>
      /// Data set whose results this connection reads.
      /// </summary>
      IDomainDataSet DomainDataSet { get; }

      /// <summary>
      /// Engine that owns this connection.
      /// </summary>
      INumericalEngine NumericalEngine { get; }

      /// <summary>
      /// Start date and time of the scenario, from which time steps are measured.
      /// </summary>
      DateTime GetScenarioStartDateTime(int scenarioID);

      /// <summary>
      /// Notifications for the whole run of a scenario.
      /// </summary>
      IUserNotification[] GetRunUserNotificationsSummary(int scenarioID);

      /// <summary>
      /// Notifications for one time step; the step is an index into TimeStepsInSeconds.
      /// </summary>
      IUserNotification[] GetTimeStepUserNotificationsSummary(int scenarioID, int timeStepIndex);

      /// <summary>
      /// Notifications for one element at one time step.
      /// </summary>
      IUserNotification[] GetUserNotifications(int scenarioID, int elementID, int timeStepIndex);

      /// <summary>
      /// IDs of the result connections.
      /// </summary>
      HmIDCollection ResultConnectionIDs();
      /// <summary>
      /// Result files that belong to the given database file.
      /// </summary>
      string[] ResultPathAndFileNamesFor(string databasePathAndFileName);
      /// <summary>
      /// New result file path when the database moves, given the current result file.
      /// </summary>
      string NewResultPathAndFileNameFor(string currentResultFileAndPathName, string databasePathAndFileName);
   }
}
