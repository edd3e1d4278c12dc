using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.ConnectToConnectSP1
{
    public class CatchmentDryingTimeUpdater : SchemaUpdaterBase
    {
        public CatchmentDryingTimeUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(new SchemaVersion(10, 0, 1, 10), dataSetType, progressIndicator)
        {
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            _CatchmentMap = new CatchmentMap(DataSetType, ProgressIndicator);
            _CatchmentMap.RunPreUpdate(dataSet);
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _CatchmentMap.RunPostUpdate(dataSet);
        }

        /// <summary>
        /// Set only in RunPreUpdate, so RunPostUpdate must follow it on the same instance.
        /// </summary>
        private CatchmentMap _CatchmentMap;
    }
}
