/*
 * Declares prototype elements: each element type has one active prototype ID, and prototypes can
 * also be found by a Guid within an element type.
 */
using System;

namespace Syrofen.Domain.DataObjects
{
    public interface IPrototypeManagerDataBroker : IModelingElementManagerDataBroker
    {
        int GetActivePrototypeID(int typeID);
        void SetActivePrototypeID(int typeID, int activePrototypeID);

        bool IsPrototype(int elementID);

        /// <summary>
        /// Exists and ElementID both take the type ID with the Guid, so a prototype Guid is looked
        /// up within one element type.
        /// </summary>
        bool Exists(int typeID, Guid prototypeGuid);
        int ElementID(int typeID, Guid prototypeGuid);

        Guid GetPrototypeGuid(int elementID);
        void SetPrototypeGuid(int elementID, Guid prototypeGuid);
    }
}
