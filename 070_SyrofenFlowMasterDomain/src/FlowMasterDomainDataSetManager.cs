/*
 * Creates FlowMaster data sets: the base manager asks NewDomainDataSet for a data set by ID, and
 * this override supplies a FlowMasterDomainDataSet.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.FlowMaster.Domain
{
	public class FlowMasterDomainDataSetManager : DomainDataSetManagerBase
	{
		#region Constructors

		public FlowMasterDomainDataSetManager(IDomainDataSetDataBroker dataBroker, IDataSource dataSource)
			: base(dataBroker, dataSource)
		{
		}

		#endregion

		#region Protected Methods

        protected override IDomainDataSet NewDomainDataSet(int id)
        {
            // Passes this manager and its broker so that the new data set can reach both.
            return new FlowMasterDomainDataSet(id, DomainDataSetDataBroker, this);
        }

		#endregion
	}
}
