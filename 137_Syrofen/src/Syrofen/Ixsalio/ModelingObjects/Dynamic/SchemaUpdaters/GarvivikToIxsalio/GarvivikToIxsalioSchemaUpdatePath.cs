/*
 * Builds the update path from Garvivik data to the Ixsalio schema by registering eight updaters in
 * a fixed order. First come the shared catch basin, cross section, gutter link and irregular
 * channel updaters, with the schema versions given here. Then come this namespace's support
 * element and engine updaters, a shared catchment updater and the link updater. Each gets this
 * path's DataSetType and ProgressIndicator.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.GarvivikToIxsalio
{
    public class GarvivikToIxsalioSchemaUpdatePath : SchemaUpdatePath
    {
        public GarvivikToIxsalioSchemaUpdatePath(SchemaVersion currentVersion)
            : base(currentVersion)
        {
        }

        public override void InitializeSchemaUpdaters()
        {

            AddSchemaUpdater(new SharedCatchBasinUpdater(new SchemaVersion(0,0,0,0), new SchemaVersion(2,4,0,98), DataSetType, ProgressIndicator));
            
            AddSchemaUpdater(new SharedCrossSectionUpdater(new SchemaVersion(2, 4, 0, 98), DataSetType, ProgressIndicator));
            AddSchemaUpdater(new SharedGutterLinkUpdater(new SchemaVersion(2,4, 0, 98), DataSetType, ProgressIndicator));

            AddSchemaUpdater(new SharedIrregularChannelUpdater(new SchemaVersion(2, 4, 0, 78), new SchemaVersion(8,10,0,0), DataSetType, ProgressIndicator));
            AddSchemaUpdater(new GarvivikMissingSupportElementUpdater(DataSetType, ProgressIndicator));
            AddSchemaUpdater(new GarvivikEngineUpdater(DataSetType, ProgressIndicator));
            AddSchemaUpdater(new SharedCatchmentUpdater(new SchemaVersion(0,0,0,0), new SchemaVersion(8, 11, 3, 37), DataSetType, ProgressIndicator));
            AddSchemaUpdater(new LinkUpdater(DataSetType, ProgressIndicator));
        }
    }
}
