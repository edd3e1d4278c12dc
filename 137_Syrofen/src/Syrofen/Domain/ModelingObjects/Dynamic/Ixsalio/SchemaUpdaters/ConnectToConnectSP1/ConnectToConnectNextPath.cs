/*
 * Builds an update path from the current schema version. Its InitializeSchemaUpdaters adds four
 * updaters, in this order: CatchmentDryingTimeUpdater, StorageUpdater (ponds and wet wells),
 * PondMakerUpdater, then ConduitControlStructureUpdater. Each is built with the path's data set
 * type and progress indicator.
 */
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.ConnectToConnectSP1
{
    public class ConnectToConnectNextPath : SchemaUpdatePath
    {
        #region Construction
        public ConnectToConnectNextPath( SchemaVersion currentVersion )
            : base( currentVersion ) { }
        #endregion

        #region Methods
        public override void InitializeSchemaUpdaters()
        {
            AddSchemaUpdater( new CatchmentDryingTimeUpdater( DataSetType, ProgressIndicator ) );
            AddSchemaUpdater( new StorageUpdater( DataSetType, ProgressIndicator ) );
            AddSchemaUpdater( new PondMakerUpdater( DataSetType, ProgressIndicator ) );
            AddSchemaUpdater( new ConduitControlStructureUpdater( DataSetType, ProgressIndicator ) );
        }
        #endregion
    }
}
