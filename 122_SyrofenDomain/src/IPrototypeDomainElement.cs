using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Prototype that holds default values for one domain element type.
   /// </summary>
   public interface IPrototypeDomainElement : IModelingElement
   {
      /// <summary>
      /// The domain element type whose defaults this prototype holds.
      /// </summary>
      int DomainElementTypeID { get; }

      /// <summary>
      /// A field of the prototype, looked up by name.
      /// </summary>
      IField PrototypeDomainElementField(string fieldName);

      /// <summary>
      /// The same lookup, narrowed to one alternative type.
      /// </summary>
      IField PrototypeDomainElementField(string fieldName, string alternativeTypeName);

      /// <summary>
      /// Gets the prototype unique identifier.
      /// </summary>
      /// <value>The prototype unique identifier.</value>
      Guid PrototypeGuid { get; }

      /// <summary>
      /// Replaces the prototype identifier that the manager's Exists and ElementID look up.
      /// </summary>
      void SetPrototypeGuid(Guid prototypeGuid);
   }
}
