/*
 * Declares storage for domain element types in a type tree, each with a shape type, an order
 * index, and the alternative and result record types it supports. Lookups run by ID or name, and
 * the two GetBaseParentID methods return the parent type ID that supports a given alternative type
 * or field type.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
	public interface IDomainElementTypeDataBroker : ITreeElementTypeDataBroker
	{
        int GetId(string name);
        int GetBaseParentIDSupportingAlternativeTypeID(int domainElementTypeID, int alternativeTypeID);
        int GetBaseParentIDSupportingFieldTypeID(int domainElementTypeID, int fieldTypeID);

        bool Exists(int domainElementTypeID);
        bool Exists(string domainElementTypeName);

        /// <summary>
        /// DomainElementShapeType is overloaded as getter (one argument) and setter (two arguments)
        /// because it is keyed by element type ID and cannot be a plain property.
        /// </summary>
        DomainElementShapeType DomainElementShapeType(int domainElementTypeID);
        void DomainElementShapeType(int domainElementTypeID, DomainElementShapeType domainElementShapeType);

        int Add(string name, DomainElementShapeType shapeType);
		int Add(string name, DomainElementShapeType shapeType, int parentDomainElementTypeID);

		HmIDCollection DomainElementTypeIDs();
        HmIDCollection DomainElementTypeIDs(bool includeBaseTypes);

        /// <summary>
        /// excludeInherited limits the check, and the matching SupportedAlternativeTypeIDs
        /// overload, to support declared on this element type itself.
        /// </summary>
        bool SupportsAlternativeType(int domainElementTypeID, int alternativeTypeID, bool excludeInherited);

        HmIDCollection SupportedAlternativeTypeIDs(int domainElementTypeID);
        HmIDCollection SupportedAlternativeTypeIDs(int domainElementTypeID, bool excludeInherited);

        HmIDCollection SupportedResultRecordTypeIDs(int domainElementTypeID);

        int GetOrderIndex(int domainElementTypeID);
        void SetOrderIndex(int domainElementTypeID, int orderIndex);
    }
}
