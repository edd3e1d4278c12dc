/*
 * Gives node maps a shared base that adds no field renamers or field maps of its own.
 * InitializeAlternators creates one non-cached alternator over the physical alternative, with the
 * same type as source and target, and passes it the pre-Nanjing data set. That alternator carries
 * ground elevation, and subclasses reach it through PhysAlter to add more field maps.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public abstract class BaseNodeMap : DomainElementMap
    {
        private IDomainDataSet _PreNanjingDataSet;
        private DynamicAlternator _PhysAlter;

        public BaseNodeMap(int sourceElementType, int elementType, IDomainDataSetType dataSetType, 
            IProgressIndicator progressIndicator, IDomainDataSet preNanjingDataSet)
            : base(sourceElementType, elementType, dataSetType, progressIndicator)
        {
            _PreNanjingDataSet = preNanjingDataSet;
        }

        protected override void InitializeFieldRenamers()
        {
        }

        protected override void InitializeAlternators()
        {
            _PhysAlter = new DynamicAlternatorNonCached(DataSet,
                (int)AlternativeType.PhysicalAlternative, 
                (int)AlternativeType.PhysicalAlternative,
                ProgressIndicator, "Node Physical", _PreNanjingDataSet);

            // The alternator is registered with the base Alternators list before its field map is
            // added, so it is the same instance that PhysAlter later exposes.
            Alternators.Add(_PhysAlter);
            _PhysAlter.AddFieldMap("Physical_GroundElevation");
        }

        protected override void InitializeFieldMaps()
        {

        }

        protected DynamicAlternator PhysAlter
        {
            get
            {
                return _PhysAlter;
            }
        }
    }
}
