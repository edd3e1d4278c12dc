/*
 * Schema update step that delegates catchment migration to a SUDACatchmentMap. The map is created
 * in RunPreUpdate and held in a field, so RunPostUpdate works on the same instance and reuses the
 * CN types it captured. RunPostUpdate therefore has to follow RunPreUpdate.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SUDA
{
	public class SUDACatchmentUpdater : SchemaUpdaterBase
	{
        #region Fields

        private IxsalioDataSource _DataSource;

        #endregion

        #region Constructor

        public SUDACatchmentUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IxsalioDataSource dataSource)
			: base(new SchemaVersion(8, 11, 3, 235), new SchemaVersion(8, 11, 4, 67), dataSetType, progressIndicator)
		{
		    // Uses a new IxsalioDataSource instead of the dataSource argument.
		    _DataSource = new IxsalioDataSource();
		}

        #endregion

        #region SchemaUpdaterBase Overrides

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            // A new map for each pre-update run; the CN snapshot it takes here is what
            // RunPostUpdate later applies.
            _CatchmentMap = new SUDACatchmentMap(DataSetType, ProgressIndicator, _DataSource);
            _CatchmentMap.RunPreUpdate(dataSet);
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _CatchmentMap.RunPostUpdate(dataSet);
        }

        #endregion

        #region Fields

        private SUDACatchmentMap _CatchmentMap;

        #endregion
    }
}
