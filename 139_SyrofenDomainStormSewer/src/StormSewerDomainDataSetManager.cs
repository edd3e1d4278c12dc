/*
 * Abstract storm sewer data set manager whose one override creates storm sewer data sets for a
 * given id.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer
{
	public abstract class StormSewerDomainDataSetManager : DomainDataSetManagerBase
	{
		#region Constructors

		public StormSewerDomainDataSetManager( IDomainDataSetDataBroker dataBroker, IDataSource dataSource )
			: base( dataBroker, dataSource )
		{ }

		#endregion

		#region DomainDataSetManagerBase methods

		protected override IDomainDataSet NewDomainDataSet( int id )
		{
			// Hands the new data set this manager's inherited data broker and the manager itself.
			return new StormSewerDomainDataSet( id, DomainDataSetDataBroker, this );
		}

		#endregion
	}
}
