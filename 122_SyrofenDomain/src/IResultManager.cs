using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain
{
   /// <summary>
   /// Manager for result data.
   /// </summary>
   public interface IResultManager
   {
      /// <summary>
      /// Opens the Result manager.
      /// Inform the result data connection for the underlying scenario that the result manager is being opened.
      /// </summary>
      void Open();

      /// <summary>
      /// Closes the Result manager.
      /// </summary>
      /// <exception cref="DomainDataAccessException">
      ///		<para>Thrown when an exception occurs closing the Result manager.</para>
      ///		<para>Inner exception will contain the cause of the exception.</para>
      /// </exception>
      void Close();

      /// <summary>
      /// Deactivates the Result manager.
      /// </summary>
      void Deactivate();

      /// <summary>
      /// Indicates if the Result manager is active.
      /// </summary>
      /// <returns>True if the scenario is active.</returns>
      bool IsActive { get; }

      /// <summary>
      /// Indicates if the manager has results.
      /// </summary>
      bool HasResults { get; }

      /// <summary>
      /// Gets the time steps.
      /// </summary>
      double[] TimeSteps(TimeUnit unit);

      /// <summary>
      /// Gets the numerical engine type name.
      /// </summary>
      string NumericalEngineTypeName { get; }

      /// <summary>
      /// Gets a result record.
      /// </summary>
      /// <param name="resultRecordTypeID">The result record type to be retrieved.</param>
      /// <returns>An IResultRecord object</returns>
      IResultRecord ResultRecord(int resultRecordTypeID);

      /// <summary>
      /// Gets a result record.
      /// </summary>
      /// <param name="resultRecordTypeName">The result record type name to be retrieved.</param>
      /// <returns>An IResultRecord object</returns>
      IResultRecord ResultRecord(string resultRecordTypeName);

      /// <summary>
      /// Gets result records.
      /// </summary>
      /// <param name="domainElementTypeID">The domain element unique identifier.</param>
      /// <returns>An IResultRecord object</returns>
      ResultRecordCollection ResultRecords(int domainElementTypeID);

      /// <summary>
      /// Gets the scenario.
      /// </summary>
      IScenario Scenario { get; }
   }
}
