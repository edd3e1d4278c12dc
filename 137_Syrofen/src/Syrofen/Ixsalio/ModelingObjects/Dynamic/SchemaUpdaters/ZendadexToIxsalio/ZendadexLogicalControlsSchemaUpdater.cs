/*
 * Removes four support element types by numeric id during pre-update and does nothing at
 * post-update.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
    public class ZendadexLogicalControlsSchemaUpdater : SchemaUpdaterBase
    {
        private IDomainDataSetType _DataSetType;

        public ZendadexLogicalControlsSchemaUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) :
            base(new SchemaVersion(8, 10, 0, 0), dataSetType, progressIndicator)
        {
            _DataSetType = dataSetType;
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            // The ids are deleted in the order 59, 54, 55, 56, each through the data set type
            // stored by the constructor rather than the base class's DataSetType property.
            _DataSetType.DeleteSupportElementType(59);
            _DataSetType.DeleteSupportElementType(54);
            _DataSetType.DeleteSupportElementType(55);
            _DataSetType.DeleteSupportElementType(56);
        }
    }
}
