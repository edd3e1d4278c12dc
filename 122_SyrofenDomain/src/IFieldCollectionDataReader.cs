using System;
using System.Collections;
using Syrofen.Support.Units;

namespace Syrofen.Domain
{
   /// <summary>
   /// This interface describes the functions needed to access collection retrieved from SQL or from memory.
   /// </summary>
   public interface IFieldCollectionDataReader : IDisposable
   {
      /// <summary>
      /// Gets the values for a field type name.
      /// </summary>
      /// <param name="fieldTypeName">The name of the field type, as defined in the FieldTypeDefinition.txt</param>
      /// <returns>An IDictionary of the true parsed versions (like double for floats or integers)</returns>
      IDictionary GetValues(string fieldTypeName);

      /// <summary>
      /// Gets the values for a field type name.
      /// </summary>
      /// <param name="fieldTypeName">The name of the field type, as defined in the FieldTypeDefinition.txt.</param>
      /// <param name="unit">The unit the field type's values will be in.</param>
      /// <returns>An IDictionary of the true parsed versions (like double for floats or integers).</returns>
      IDictionary GetValues(string fieldTypeName, UnitConversionManager.UnitIndex unit);

      /// <summary>
      /// Releases only the data cached for one field type, so the reader stays open for the others.
      /// Use Close or the parameterless Dispose to release everything.
      /// </summary>
      void Dispose(string fieldTypeName);

      /// <summary>
      /// Refreshes the data from the SelectCommand already associated with this and reloads all its field types.
      /// </summary>
      void Refresh();

      /// <summary>
      /// Closes the field collection reader.
      /// </summary>
      void Close();
   }
}
