/*
 * Update path that registers the four SUDA schema updaters, giving each this path's DataSetType
 * and ProgressIndicator and passing the stored data source only to the catchment updater.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SUDA
{
    public class SUDAUpdatePath : SchemaUpdatePath
	{

		#region Fields

        private IxsalioDataSource _IxsalioDataSource;

		#endregion

		#region Constructors

		public SUDAUpdatePath(SchemaVersion currentVersion, IxsalioDataSource dataSource)
			: base(currentVersion)
		{
            _IxsalioDataSource = dataSource;
		}

		#endregion

		#region Public Methods

		public override void InitializeSchemaUpdaters()
		{
            // Added in the order catchment, conduit, calculation option, Tc input fixer.
            AddSchemaUpdater(new SUDACatchmentUpdater(DataSetType, ProgressIndicator, _IxsalioDataSource));
            AddSchemaUpdater(new SUDAConduitUpdater(DataSetType, ProgressIndicator));
            AddSchemaUpdater(new SUDACalcOptionSchemaUpdater(DataSetType, ProgressIndicator));
            AddSchemaUpdater(new SUDATcInputFixer(DataSetType, ProgressIndicator));
		}


		#endregion
	}
}
