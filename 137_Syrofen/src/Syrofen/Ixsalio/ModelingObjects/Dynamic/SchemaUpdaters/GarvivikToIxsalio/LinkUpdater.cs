/*
 * Updates links through a single NanjingIIConduitMap domain element map. The map is added in the
 * constructor, so both update steps only hand the data set to the base class runners for the
 * registered domain maps.
 */
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.GarvivikToIxsalio
{
    public class LinkUpdater : SchemaUpdaterBase
    {
        public LinkUpdater(IDomainDataSetType dataSetType, Syrofen.Support.User.IProgressIndicator progressIndicator)
            : base(new SchemaVersion(8, 10, 0, 0), dataSetType, progressIndicator)
        {
            InitializeMaps();
        }
        private void InitializeMaps()
        {
            AddDomainElementMap(new NanjingII.NanjingIIConduitMap(DataSetType, ProgressIndicator));
        }
        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            RunDomainMapsPostUpdates(dataSet);
        }
        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            RunDomainMapsPreUpdates(dataSet);
        }
    }
}
