using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain
{
   /// <summary>
   /// It is strongly recommended you follow the DataSource currently in one specific Result.
   /// Several Result records will throw and thow an exception when trying to access information to an
   /// element which does not belong to it. 
   /// </summary>
   public interface IResultRecord
   {
      /// <summary>
      /// Gets a value.
      /// </summary>
      /// <param name="elementID">The element unique identifier.</param>
      /// <param name="resultFieldTypeName">The result field type name.</param>
      /// <param name="timeStep">The time step.</param>
      /// <param name="unit">The unit the value should be retrieved in.</param>
      /// <returns>An object.</returns>
      object GetValue(int elementID, string resultFieldTypeName, int timeStep, UnitConversionManager.UnitIndex unit);

      /// <summary>
      /// Gets values.
      /// </summary>
      /// <param name="domainElementTypeIDs">The domain element type unique identifiers.</param>
      /// <param name="resultFieldTypeName">The result field type name.</param>
      /// <param name="timeStep">The time step.</param>
      /// <param name="unit">The unit the value should be retrieved in.</param>
      /// <returns>An IDictionary with values());. In general this will be double arrays.</returns>
      /// <exception cref="DomainDataAccessException">
      ///		<para>Thrown when an exception occurs on data retrieval.</para>
      ///		<para>Inner exception will contain the cause of the exception.</para>
      /// </exception>
      IDictionary GetValues(HmIDCollection domainElementTypeIDs, string resultFieldTypeName, int timeStep, UnitConversionManager.UnitIndex unit);

      /// <summary>
      /// Gets the values over time.
      /// </summary>
      /// <param name="elementID">The element unique identifier.</param>
      /// <param name="resultFieldTypeName">The result field type name.</param>
      /// <param name="unit">The unit the value should be retrieved in.</param>
      /// <returns>An array of values over time.</returns>
      Array GetValuesOverTime(int elementID, string resultFieldTypeName, UnitConversionManager.UnitIndex unit);
   }
}
