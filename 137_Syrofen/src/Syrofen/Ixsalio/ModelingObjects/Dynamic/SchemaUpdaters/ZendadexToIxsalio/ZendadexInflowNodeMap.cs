/*
 * Maps one node element type onto itself by moving its dry-load alternative data through a single
 * non-cached alternator. The InflowList field goes through InflowFieldMap, InflowHydrographList is
 * copied by name, and no field renamers or plain field maps are added. The extra data set passed
 * to the constructor goes to the alternator and is exposed to subclasses through SS2DataSet.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
    public class ZendadexInflowNodeMap : DomainElementMap
    {
        #region Fields (1) 

        private IDomainDataSet _SS2DataSet;
        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Source and target element type are both domType, so this one class serves pressure
        /// junctions and, through ZendadexWetWellMap, wet wells.
        /// </summary>
        public ZendadexInflowNodeMap( IDomainDataSetType dataSetType, DomainElementType domType, IProgressIndicator progressIndicator, IDomainDataSet ss2DataSet )
            : base( (int) domType, (int) domType, dataSetType, progressIndicator )
        {
            _SS2DataSet = ss2DataSet;
        }

        #endregion Constructors 


        #region Methods (3) 

        // Protected Methods (3) 


        protected override void InitializeAlternators()
        {
            DynamicAlternatorNonCached alternator = new DynamicAlternatorNonCached( DataSet, (int) AlternativeType.DryLoadAlternative, (int) AlternativeType.DryLoadAlternative,
                ProgressIndicator, "Inflow Node", _SS2DataSet );
            alternator.AddFieldMap( new InflowFieldMap() );
            alternator.AddFieldMap( "InflowHydrographList" );

            Alternators.Add( alternator );
        }

        protected override void InitializeFieldRenamers()
        { }

        protected override void InitializeFieldMaps()
        { }

        #endregion Methods 

        #region Properties (1) 

        protected IDomainDataSet SS2DataSet
        {
            get
            {
                return _SS2DataSet;
            }
        }

        #endregion Properties 
    }
}
