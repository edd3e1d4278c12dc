/*
 * Builds an ordered list of five schema update paths for a data source and runs them over a data
 * set in two phases. RunPreUpdates is where each path is set up: every path gets the data set
 * type, creates its updaters, and then runs its pre-update step. RunPostUpdates only calls each
 * path's post-update step, in the same order. Call RunPreUpdates before RunPostUpdates on the same
 * manager, because each path creates its updaters only during the pre phase.
 */
using System.Collections.Generic;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SUDA;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.UKToSuda;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SS5ToSS6;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.ConnectToConnectSP1;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.ConnectSP1ToConnectSP2;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters
{
    public class IxsalioUpdatePathManager
    {
        #region Vars
        private List<SchemaUpdatePath> _UpdatePaths = new List<SchemaUpdatePath>();
        private IDomainDataSetType _DataSetType;
        #endregion

        public IxsalioUpdatePathManager(IxsalioDataSource dateSource, IDomainDataSetType dataSetType, SchemaVersion currentVersion, IProgressIndicator indicator)
        {
            _DataSetType = dataSetType;
			// Registration order is the run order for both phases, because List<T>.ForEach visits
			// items in insertion order. Only the SUDA path also receives the data source.
			AddUpdatePath(new SUDAUpdatePath(currentVersion, dateSource));
			AddUpdatePath(new UKToSudaUpdatePath(currentVersion));
			AddUpdatePath(new SS5ToSS6UpdatePath(currentVersion));
			AddUpdatePath(new ConnectToConnectNextPath(currentVersion));
            AddUpdatePath(new ConnectSP1ToConnectSP2Path(currentVersion));
        }

        #region Private
        private void AddUpdatePath(SchemaUpdatePath path)
        {
            _UpdatePaths.Add(path);
        }
        #endregion

        #region Public
        public void RunPreUpdates(IDomainDataSet dataSet)
        {
            _UpdatePaths.ForEach(path => RunPreUpdate(path, dataSet));
        }

        private void RunPreUpdate(SchemaUpdatePath path, IDomainDataSet dataSet)
        {
            // The type is set, and the updaters are created, on every pre-update call, just before
            // that path's pre-update runs.
            path.SetIDomainDataSetType(_DataSetType);
            path.InitializeSchemaUpdaters();

            path.RunPreUpdate(dataSet);
        }

        public void RunPostUpdates(IDomainDataSet dataSet)
        {
            _UpdatePaths.ForEach(path => path.RunPostUpdate(dataSet));
        }
        #endregion
    }
}
