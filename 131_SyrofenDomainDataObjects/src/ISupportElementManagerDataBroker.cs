/*
 * Declares the manager for one support element type, exposed as SupportElementTypeID, with
 * per-element engineering reference and library Guids and a modification date.
 */
using System;

namespace Syrofen.Domain.DataObjects
{
    public interface ISupportElementManagerDataBroker : IModelingElementManagerDataBroker
    {
        int SupportElementTypeID { get; }

        Guid GetEngineeringReferenceGuid(int elementID);
        void SetEngineeringReferenceGuid(int elementID, Guid guid);

        Guid GetEngineeringLibraryGuid(int elementID);
        void SetEngineeringLibraryGuid(int elementID, Guid guid);

        DateTime GetDateModified(int elementID);
        void SetDateModified(int elementID, DateTime dateTime);
    }
}
