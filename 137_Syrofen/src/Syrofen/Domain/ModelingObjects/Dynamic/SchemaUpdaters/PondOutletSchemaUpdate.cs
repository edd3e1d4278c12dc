using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class PondOutletSchemaUpdate : SchemaUpdaterBase
    {
        public PondOutletSchemaUpdate(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(new SchemaVersion(2, 4, 0, 25), dataSetType, progressIndicator)
        {
        }

        #region Privates and Protected

        private CompositeOutletStructureMap _CompositeOutletStructureMap;
        private PondOutletStructureMap _PondOutletMap;

        #endregion
        #region SchemaUpdaterBase Members

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            _CompositeOutletStructureMap = new CompositeOutletStructureMap();
            _PondOutletMap = new PondOutletStructureMap(DataSetType, ProgressIndicator);
            _PondOutletMap.RunPreUpdate(dataSet);
            _CompositeOutletStructureMap.RunPreUpdate(dataSet);
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _PondOutletMap.RunPostUpdate(dataSet);
            // Placed after the pond outlet post step, where this ID map is read from, and before
            // the composite map's post step.
            _CompositeOutletStructureMap.CompositeIDToPondOutletID = _PondOutletMap.CompositeIDToPondOutletIDMap;
            _CompositeOutletStructureMap.RunPostUpdate(dataSet);
            
        }
        #endregion
    }
}
