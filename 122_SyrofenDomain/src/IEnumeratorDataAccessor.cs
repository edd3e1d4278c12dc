using System;

namespace Syrofen.Domain
{
   /// <summary>
   /// This interface is used to facilitate Enumeration caching of data.
   /// </summary>
   public interface IEnumeratorDataAccessor
   {
      /// <summary>
      /// Get the unique identifier associated with this enumerator read item.
      /// </summary>
      int GetElementID();

      /// <summary>
      /// Get a nullable integer.
      /// </summary>
      /// <param name="fieldIndex">The integer index of the field type to get.</param>
      /// <returns>The nullable integer.</returns>
      Nullable<int> GetNullableInt32(int fieldIndex);

      /// <summary>
      /// Get a non-nullable integer.
      /// </summary>
      /// <param name="fieldIndex">The integer index of the field type to get.</param>
      /// <returns>The non-nullable integer.</returns>
      int GetInt32(int fieldIndex);

      /// <summary>
      /// Get a double.
      /// </summary>
      /// <param name="fieldIndex">The integer index of the field type to get.</param>
      /// <returns>The double.</returns>
      double GetDouble(int fieldIndex, Syrofen.Support.Units.UnitConversionManager.UnitIndex unitIndex);

      /// <summary>
      /// Get a boolean.
      /// </summary>
      /// <param name="fieldIndex">The integer index of the field type to get.</param>
      /// <returns>The boolean.</returns>
      bool GetBoolean(int fieldIndex);

      /// <summary>
      /// Get a DateTime.
      /// </summary>
      /// <param name="fieldIndex">The integer index of the field type to get.</param>
      /// <returns>The DateTime.</returns>
      DateTime GetDateTime(int fieldIndex);

      /// <summary>
      /// Get a string.
      /// </summary>
      /// <param name="fieldIndex">The integer index of the field type to get.</param>
      /// <returns>The string.</returns>
      string GetString(int fieldIndex);

      /// <summary>
      /// Get a blob.
      /// </summary>
      /// <param name="fieldIndex">The integer index of the field type to get.</param>
      /// <returns>The blob.</returns>
      byte[] GetBlob(int fieldIndex);

      /// <summary>
      /// Get the field types associated with this enumerator data accessor.
      /// </summary>
      IFieldType[] FieldTypes { get; }
   }
}
