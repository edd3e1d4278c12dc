/*
 * Field type data broker for domain data sets that only passes the connection to its base class.
 */
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
	internal sealed class DaoGenericDomainDataSetFieldTypeDataBroker : DaoDomainDataSetFieldTypeDataBrokerBase
	{
		#region Constructors (1) 

		public DaoGenericDomainDataSetFieldTypeDataBroker(IDaoDataConnection dataConnection)
            : base(dataConnection)
        {
		}

		#endregion Constructors 
	}
}
