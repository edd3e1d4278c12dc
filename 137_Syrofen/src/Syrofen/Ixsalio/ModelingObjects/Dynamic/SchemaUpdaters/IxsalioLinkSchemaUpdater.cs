using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class IxsalioLinkSchemaUpdater : ConduitSchemaUpdate2404
    {
        public IxsalioLinkSchemaUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet preNanjingDataSet) : base(dataSetType, progressIndicator, preNanjingDataSet) { }

        /// <summary>
        /// The base maps are added first, then the pressure pipe and Ixsalio conduit maps. Only
        /// the pressure pipe map also receives the pre-upgrade data set.
        /// </summary>
        protected override void InitializeMaps()
        {
            base.InitializeMaps();

            AddDomainElementMap(new PressurePipeMap(DataSetType, ProgressIndicator, PreNanjingDataSet));
            AddDomainElementMap(new IxsalioConduitMap(DataSetType, ProgressIndicator));
        }

        protected override void DeleteFields()
        {
            base.DeleteFields();
        }
    }
}
