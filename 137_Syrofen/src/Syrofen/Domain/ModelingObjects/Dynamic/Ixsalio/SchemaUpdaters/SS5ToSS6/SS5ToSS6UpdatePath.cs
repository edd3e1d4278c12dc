/*
 * Update path that registers a single step, the culvert inlet coefficient updater, when its schema
 * updaters are initialized.
 */
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SS5ToSS6;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SS5ToSS6
{
    public class SS5ToSS6UpdatePath : SchemaUpdatePath
    {
        public SS5ToSS6UpdatePath(SchemaVersion currentVersion)
            : base(currentVersion)
        { }

        public override void InitializeSchemaUpdaters()
        {
            // The updater gets this path's data set type and progress indicator.
            AddSchemaUpdater(new CulvertInletCoefficientUpdater(DataSetType, ProgressIndicator));
        }
    }
}
