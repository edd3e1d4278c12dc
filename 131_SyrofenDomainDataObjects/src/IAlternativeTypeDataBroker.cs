/*
 * Contract for alternative type metadata. It covers lookup by name or ID, adding under a domain
 * data set type, listing types and their supported element types, order indices, a UI hiding flag,
 * and dropping obsolete objects.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    public interface IAlternativeTypeDataBroker : ITypeDataBroker, IMetaDataBroker
	{
		//---------
		// GetID()
		//---------
		int GetId( string name );

		bool Exists( string alternativeTypeName );
		bool Exists(int alternativeTypeID);
		int Add(string name, int domainDataSetTypeID);
		HmIDCollection AlternativeTypeIDs( int domainDataSetTypeID );
		HmIDCollection SupportedDomainElementTypeIDs(int alternativeTypeID);
		int GetOrderIndex( int domainElementTypeID );
		void SetOrderIndex( int domainElementTypeID, int orderIndex );
		void DropObsoleteObjects(int alternativeTypeID);
		bool GetHideInUI( int alternativeTypeID );
		void SetHideInUI( int alternativeTypeID, bool value );
	}
}
