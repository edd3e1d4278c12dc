/*
 * Generic alternative-record broker that adds nothing to its base class and passes the connection
 * and alternative type ID straight through.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	#region Support Classes

	internal class DaoGenericSystemAlternativeRecordDataBroker : DaoSystemAlternativeRecordDataBrokerBase
	{
		public DaoGenericSystemAlternativeRecordDataBroker(IDaoDataConnection dataConnection, int alternativeTypeID)
			: base(dataConnection, alternativeTypeID)
		{
		}
	}
	#endregion
}
