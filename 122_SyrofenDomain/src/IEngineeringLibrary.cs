using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Provides access to engineering objects from within an engineering library. Also acts as an
   /// ILabeled object with Label properties, and labels for elements returned from GetEngineeringObject()
   /// within.
   /// </summary>
   public interface IEngineeringLibrary : IEditLabeled, ITreeElementManager, IModelingElementManager, IListManager, IDisposable
   {
      /// <summary>
      /// Get the unique identifier for this engineering library.
      /// </summary>
      System.Guid Guid { get; }
      /// <summary>
      /// Get/Set the source that this engineering library came from (e.g. an AutoPLAN file).
      /// </summary>
      string Source { get; set; }
      /// <summary>
      /// Get/Set the notes for this engineering library.
      /// </summary>
      string Notes { get; set; }
      /// <summary>
      /// Get the EngineeringLibraryTypeName for this engineering library.
      /// </summary>
      string EngineeringLibraryTypeName { get; }
      /// <summary>
      /// Does the engineering object with the GUID argument exist in this engineering library.
      /// </summary>
      bool Exists(System.Guid guid);
      /// <summary>
      /// Get the date/time that this engineering library was last modified.
      /// </summary>
      System.DateTime DateModified { get; }
      /// <summary>
      /// Check to see if the engineering library source destination is currently available.
      /// </summary>
      bool IsSourceAvailable();
      /// <summary>
      /// Is this engineering library editable.
      /// </summary>
      bool IsEditable { get; }
      /// <summary>
      /// Get an engineering library field object.
      /// </summary>
      /// <param name="fieldName">Field name</param>
      /// <returns>Field Object</returns>
      IField EngineeringLibraryField(string fieldName);
      /// <summary>
      /// Is this engineering library enumerable where each visible engineering object will be
      /// cached when reading the data source.
      /// </summary>
      bool IsEnumerable { get; }
      /// <summary>
      /// Get an IEngineeringReference from the engineering library given an arbitrary element's GUID.  Properties
      /// on the resulting IEngineeringReference object are lazily loaded on use.
      /// </summary>
      /// <param name="aguid">GUID representing an engineering library element.</param>
      /// <returns>A new IEngineeringReference representing the engineering library element.</returns>
      IEngineeringReference GetEngineeringObject(System.Guid aguid);

      /// <summary>
      /// This indicates whether or not this engineering library instance is in an engineering library stored in ProjectWise.
      /// </summary>
      bool IsInProjectWise { get; }

      /// <summary>
      /// Add a folder to the engineering library.
      /// </summary>
      /// <returns>Returns an integer unique identifier representing the new folder.</returns>
      int AddFolder();

      /// <summary>
      /// Commit all changes made to the engineering library to the source.
      /// </summary>
      void Commit();

      /// <summary>
      /// Close this engineering library instance. The resulting engineering library can no longer be used.
      /// </summary>
      /// <param name="allowPrompts">Should prompts be allowed.</param>
      void Close(bool allowPrompts);

      /// <summary>
      /// Force the connection to be checked if it is available.
      /// </summary>
      bool ForceCheckIfAvailable();

      /// <summary>
      /// Gets the EngineeringLibraryTypeName of the source of this library.
      /// </summary>
      string GetSourceEngineeringLibraryTypeName();
   }
}
