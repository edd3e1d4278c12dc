using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Manager of prototypes for one domain element type.
   /// </summary>
   public interface IPrototypeDomainElementManager : IPrototypeManager
   {
      /// <summary>
      /// A field that the prototypes share, looked up by name.
      /// </summary>
      IField PrototypeDomainElementField(string fieldName);

      /// <summary>
      /// The same lookup, narrowed to one alternative type.
      /// </summary>
      IField PrototypeDomainElementField(string fieldName, string alternativeTypeName);

      /// <summary>
      /// The domain element type whose prototypes this manager holds.
      /// </summary>
      int DomainElementTypeID { get; }

      /// <summary>
      /// Gets a value indicating whether a prototype with the specifed unique identifier already exists.
      /// </summary>
      /// <param name="prototypeGuid">The prototype unique identifier.</param>
      bool Exists(Guid prototypeGuid);

      /// <summary>
      /// Get the element unique identifier for a prototype.
      /// </summary>
      /// <param name="prototypeGuid">The prototype unique identifier.</param>
      int ElementID(Guid prototypeGuid);
   }
}
