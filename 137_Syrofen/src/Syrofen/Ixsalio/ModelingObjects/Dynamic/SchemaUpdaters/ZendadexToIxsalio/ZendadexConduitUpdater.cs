using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
    /// <summary>
    /// Like the Melrevik conduit updater, but it also carries the old data set into the map and
    /// drops some inflow fields.
    /// </summary>
    public class ZendadexConduitUpdater : SchemaUpdaterBase
    {
        private ZendadexConduitMap _ConduitMap;
        private IDomainDataSet _OldDataSet;

        public ZendadexConduitUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet olddataSet) :
            base(new SchemaVersion(8, 10, 0, 0), dataSetType, progressIndicator)
        {
            _OldDataSet = olddataSet;
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _ConduitMap.RunPostUpdate(dataSet);
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            _ConduitMap = new ZendadexConduitMap(DataSetType, ProgressIndicator, _OldDataSet);
            _ConduitMap.RunPreUpdate(dataSet);

            DeleteFieldType(AlternativeType.PhysicalAlternative, "CatalogPipeType_CatalogPipeID");
            DeleteFieldType(AlternativeType.PhysicalAlternative, "Physical_IsDivertedLink");

            // Workaround that holds until the secondary alternatives can be moved
            DeleteFieldType(AlternativeType.InfiltrationAndInflowAlternative, "InfPatternLoadType_infBaseFlow");
            DeleteFieldType(AlternativeType.InfiltrationAndInflowAlternative, "InfPatternLoadType_infPattern");
            DeleteFieldType(AlternativeType.InfiltrationAndInflowAlternative, "InfCountBasedType_InfiltrationUnitNumber");
        }
    }
}
