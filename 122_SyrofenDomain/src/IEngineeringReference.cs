using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Represents an item from an Engineering library that represents a Syrofen element.
   /// </summary>
   public interface IEngineeringReference : ITreeElement, IModelingElement, IEditLabeled
   {
      /// <summary>
      /// Get the unique identifier for the engineering library item being represented.
      /// </summary>
      System.Guid Guid { get; }
      /// <summary>
      /// Get the last known time that this object was modified.
      /// </summary>
      System.DateTime DateModified { get; }
      /// <summary>
      /// Get the field on this engineering reference object. This function is used internally by the
      /// software; use the GetField method for non-internal cases.
      /// </summary>
      /// <param name="fieldName">Field name</param>
      /// <returns>Field object representing a field.</returns>
      IField EngineeringReferenceField(string fieldName);
      /// <summary>
      /// Get the engineering library object that created this engineering library.
      /// </summary>
      IEngineeringLibrary EngineeringLibrary { get; }
      /// <summary>
      /// Synchronize this object to an object in an engineering library.
      /// </summary>
      /// <param name="supportElement">The element in the engineering library to synchronize to.</param>
      void SynchronizeFrom(ISupportElement supportElement);
   }
}
