/*
 * Adds no behavior of its own to the enumerated type member data broker: it only passes the
 * metadata cache to the DAO base class, which does the lookups.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.SQLite;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.Domain.LibraryObjects
{
	//----------------------------------------------------------------------
	// class GenericEngineeringLibraryEnumeratedTypeMemberDataBroker
	internal sealed class GenericEngineeringLibraryEnumeratedTypeMemberDataBroker : DaoEnumeratedTypeMemberDataBrokerBase
    {
		public GenericEngineeringLibraryEnumeratedTypeMemberDataBroker( MetaDataCache metaDataCache )
			:
			base( metaDataCache )
		{} // gec
	} // end GenericEngineeringLibraryEnumeratedTypeMemberDataBroker
}
