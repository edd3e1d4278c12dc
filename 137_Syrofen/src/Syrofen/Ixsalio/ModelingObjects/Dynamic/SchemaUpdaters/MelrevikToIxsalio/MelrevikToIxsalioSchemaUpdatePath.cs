/*
 * Extends the inherited schema update path by registering one more updater, a catchment updater
 * built from the base class's data set type and progress indicator.
 */
using Syrofen.Domain ;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio
{
    public class MelrevikToIxsalioSchemaUpdatePath : MelrevikToIxsalioSchemaUpdatePathBase
    {

        #region Constructors

        public MelrevikToIxsalioSchemaUpdatePath(Syrofen.Domain.DataObjects.SchemaVersion currentVersion, Syrofen.Domain.IDomainDataSet oldDataSet)
            : base(currentVersion, oldDataSet)
        {
        }

        #endregion

        #region Member functions

        /// <inheritdoc />
        public override void InitializeSchemaUpdaters()
        {
            // The base call comes first, so the inherited updaters are registered ahead of the
            // catchment updater.
            base.InitializeSchemaUpdaters();
            AddSchemaUpdater(new MelrevikCatchmentUpdater(DataSetType, ProgressIndicator));
        }

        #endregion
    }
}
