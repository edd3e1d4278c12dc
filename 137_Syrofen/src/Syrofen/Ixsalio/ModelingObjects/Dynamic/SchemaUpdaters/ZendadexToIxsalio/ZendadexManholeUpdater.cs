using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
    public class ZendadexManholeUpdater : SchemaUpdaterBase
    {
        #region Fields (5) 

        private ZendadexJunctionChamberMap _JcMap;
        private ZendadexManholeMap _ManholeMap;
        private ZendadexInflowNodeMap _PressureJunctionMap;
        private ZendadexWetWellMap _WetWellMap;
        private ZendadexOutfallMap _OutfallMap;
        /// <summary>
        /// Extra data set passed on to the manhole, wet well and pressure junction maps; the
        /// junction chamber and outfall maps are built without it.
        /// </summary>
        private IDomainDataSet _SS2DomainDataSet;

        #endregion Fields 

        #region Constructors (1) 

        public ZendadexManholeUpdater( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet ss2DataSet )
            : base( new SchemaVersion( 8, 10, 0, 0 ), dataSetType, progressIndicator )
        {
            _SS2DomainDataSet = ss2DataSet;
        }

        #endregion Constructors 

        #region Methods (3) 

        // Public Methods (1) 

        public override void RunPostUpdate( IDomainDataSet dataSet )
        {
            _JcMap.RunPostUpdate( dataSet );
            _ManholeMap.RunPostUpdate( dataSet );
            _WetWellMap.RunPostUpdate( dataSet );
            _PressureJunctionMap.RunPostUpdate( dataSet );
            _OutfallMap.RunPostUpdate( dataSet );
        }

        // Public Methods (1) 

        public override void RunPreUpdate( IDomainDataSet dataSet )
        {
            _JcMap = new ZendadexJunctionChamberMap( DataSetType, ProgressIndicator );
            _JcMap.RunPreUpdate( dataSet );

            _ManholeMap = new ZendadexManholeMap( DataSetType, ProgressIndicator, _SS2DomainDataSet );
            _ManholeMap.RunPreUpdate( dataSet );

            _WetWellMap = new ZendadexWetWellMap( DataSetType, ProgressIndicator, _SS2DomainDataSet );
            _WetWellMap.RunPreUpdate( dataSet );

            // Pressure junctions use the generic inflow node map with their own element type.
            _PressureJunctionMap = new ZendadexInflowNodeMap( DataSetType, DomainElementType.PressureJunctionElementManager, ProgressIndicator, _SS2DomainDataSet );
            _PressureJunctionMap.RunPreUpdate( dataSet );

            _OutfallMap = new ZendadexOutfallMap( DataSetType, ProgressIndicator );
            _OutfallMap.RunPreUpdate( dataSet );

            // These deletions come only after every map's pre-update has run. InflowList is the
            // field InflowFieldMap maps, and the three boundary condition fields are the ones
            // ZendadexOutfallMap lists first in its field maps.
            DeleteFieldType( AlternativeType.DryLoadAlternative, "InflowList" );
            DeleteFieldType( AlternativeType.DryLoadAlternative, "InflowListCount" );
            DeleteFieldType( AlternativeType.PhysicalAlternative, "Physical_TopElevation" );
            DeleteFieldType( AlternativeType.BoundaryConditionAlternative, "UserDefinedTailwaterType_UserDefinedTailwaterElevation" );
            DeleteFieldType( AlternativeType.BoundaryConditionAlternative, "BoundaryElevationFlowCurve" );
            DeleteFieldType( AlternativeType.BoundaryConditionAlternative, "BoundaryConditionType" );

            // Update necessary types
            IDomainElementType manType = DataSetType.DomainElementType( (int) DomainElementType.ManholeElementManager );
            ( (IElementTypeUpdatable) manType ).SetName( "Manhole" );
        }

        #endregion Methods 
    }
}
