/*
 * Registers the schema updaters for this path in a fixed sequence of six. The extra data set given
 * to the constructor goes only to the manhole, conduit and irregular conduit updaters.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
    public class ZendadexToIxsalioSchemaUpdatePath : SchemaUpdatePath
    {
        #region Fields (1) 

        private IDomainDataSet _SS2DataSet;
        #endregion Fields 

        #region Constructors (1) 

        public ZendadexToIxsalioSchemaUpdatePath( SchemaVersion currentVersion, IDomainDataSet ss2DataSet )
            : base( currentVersion )
        {
            _SS2DataSet = ss2DataSet;
        }

        #endregion Constructors 

        #region Methods (1) 

        // Public Methods (1) 

        public override void InitializeSchemaUpdaters()
        {
            // The pump updater is added last; its post-update reads the converted controls and
            // writes operational on/off elevations for pumps.
            AddSchemaUpdater( new ZendadexManholeUpdater( DataSetType, ProgressIndicator, _SS2DataSet ) );
            AddSchemaUpdater( new ZendadexSwmmControlsUpdater( DataSetType, ProgressIndicator ) );
            AddSchemaUpdater( new ZendadexEngineUpdater( DataSetType, ProgressIndicator ) );
            AddSchemaUpdater( new ZendadexConduitUpdater( DataSetType, ProgressIndicator, _SS2DataSet ) );
            AddSchemaUpdater( new StmcAndSwrIrregularConduitUpdater( new SchemaVersion( 8, 10, 0, 0 ), DataSetType, ProgressIndicator, _SS2DataSet ) );
            AddSchemaUpdater( new ZendadexPumpUpdater( DataSetType, ProgressIndicator ) );
        }

        #endregion Methods 
    }
}
