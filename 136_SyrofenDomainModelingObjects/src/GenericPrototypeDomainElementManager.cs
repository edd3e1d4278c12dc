/*
 * Provides a prototype manager for domain elements of one type, relying entirely on
 * PrototypeDomainElementManagerBase with the data set, type id and broker passed through
 * unchanged.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Summary description for GenericPrototypeDomainElementManager.
	/// </summary>
	/// <exclude />
	internal sealed class GenericPrototypeDomainElementManager : PrototypeDomainElementManagerBase
	{
		#region Constructors

		public GenericPrototypeDomainElementManager( IDomainDataSet domainDataSet, int domainElementTypeID,
			IPrototypeManagerDataBroker prototypeManagerDataBroker )
			: base( domainDataSet, domainElementTypeID, prototypeManagerDataBroker )
		{
		}

		#endregion
	}
}
