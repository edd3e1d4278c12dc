/*
 * Groups the link maps into one schema updater. The constructor registers a pressure-pipe map and
 * the conduit map, and the pre- and post-update overrides just delegate to the base class's
 * runners for all registered domain maps.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.NanjingII
{
	public class NanjingIILinkUpdater : SchemaUpdaterBase
    {
        public NanjingIILinkUpdater( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IxsalioDataSource dataSource )
			: base( new SchemaVersion( 8, 10, 0, 0 ), dataSetType, progressIndicator )
		{
            _IxsalioDataSource = dataSource;
			// The maps are registered at construction, so the data source must be stored first
			// because the pressure-pipe map receives it.
			InitializeMaps();
		}

		private void InitializeMaps()
        {
            AddDomainElementMap( new NanjingIIPressurePipeMap( DataSetType, ProgressIndicator, _IxsalioDataSource ) );
            AddDomainElementMap( new NanjingIIConduitMap( DataSetType, ProgressIndicator ) );
		}

		public override void RunPostUpdate( IDomainDataSet dataSet )
		{
			RunDomainMapsPostUpdates( dataSet );
		}

		public override void RunPreUpdate( IDomainDataSet dataSet )
		{
			RunDomainMapsPreUpdates( dataSet );
		}

		private IxsalioDataSource _IxsalioDataSource;
    }
}
