/*
 * Abstract map for gravity structures with a surface. It adds caller-supplied alternators and
 * extends the physical alternator with rim elevation, surface storage type, constant area and a
 * depth-area storage curve.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;
 
 
namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public abstract class GravitySurfaceStructureMap : GravityStructureMap
    {
        #region Constructor
 
        public GravitySurfaceStructureMap(int sourceElementType, int elementType, IDomainDataSetType dataSetType, List<DynamicAlternator> alternators, IProgressIndicator progressIndicator, IDomainDataSet preNanjingDataSet)
            : base(sourceElementType, elementType, dataSetType, progressIndicator, preNanjingDataSet)
        {
            // The supplied alternators are added to the list after the base constructor has run.
            Alternators.AddRange(alternators);
        }
        #endregion
 
        #region Overrides
 
        protected override void InitializeAlternators()
        {
            // The base setup adds the structure shape fields and creates the headloss alternator
            // before the surface fields are added.
            base.InitializeAlternators();

            PhysAlter.AddFieldMap("Physical_SetRimToGroundElevation");
            PhysAlter.AddFieldMap("Physical_RimElevation");
            PhysAlter.AddFieldMap("SurfaceStorageType");
            PhysAlter.AddFieldMap("SurfaceConstantAreaType_SurfaceConstantArea");
 
            PhysAlter.AddFieldMap(SurfaceStorageCurve());
        }
 
        #endregion
 
        #region Private Helpers
 
        public DynamicAlternatorCollectionFieldMap SurfaceStorageCurve()
        {
            // Depth and area of each storage curve row are copied under identical names.
            DynamicAlternatorCollectionFieldMap alternatorCollectionMap = new DynamicAlternatorCollectionFieldMap("SurfaceDepthAreaList", "SurfaceDepthAreaList");
            alternatorCollectionMap.AddFieldMap("SurfaceDepthAreaList_Depth","SurfaceDepthAreaList_Depth");
            alternatorCollectionMap.AddFieldMap("SurfaceDepthAreaList_Area", "SurfaceDepthAreaList_Area");
 
            return alternatorCollectionMap;
        }
 
        #endregion
    }
}
