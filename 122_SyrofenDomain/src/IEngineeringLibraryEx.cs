/*
 * Exposes a single GUID that an implementer reports as persisted.
 */
using System;

namespace Syrofen.Domain
{
   public interface IEngineeringLibraryEx
   {
      Guid GetPersistedGuid();
   }
}
