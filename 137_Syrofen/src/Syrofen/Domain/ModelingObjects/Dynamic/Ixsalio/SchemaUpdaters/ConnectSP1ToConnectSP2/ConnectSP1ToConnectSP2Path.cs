/*
 * Builds an update path from the current schema version. Its InitializeSchemaUpdaters registers
 * one updater, SystemRainfallUpdater, built with the path's data set type and progress indicator.
 */
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.ConnectSP1ToConnectSP2
{
    public class ConnectSP1ToConnectSP2Path : SchemaUpdatePath
    {
        public ConnectSP1ToConnectSP2Path( SchemaVersion currentVersion )
            : base( currentVersion ) { }

        public override void InitializeSchemaUpdaters()
        {
            AddSchemaUpdater( new SystemRainfallUpdater( DataSetType, ProgressIndicator ) );
        }
    }
}
