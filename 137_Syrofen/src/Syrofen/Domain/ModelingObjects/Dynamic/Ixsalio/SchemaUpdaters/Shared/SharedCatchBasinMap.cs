/*
 * Element map whose only work is one alternator that carries catch basin physical data. The ditch
 * side slope is copied into both the left and the right gutter side slopes, and the gutter shape
 * comes from GutterShapeFieldMap. SetInletTypeField only forwards to that map, so it works only
 * after InitializeAlternators has created it.
 */
using System.Data;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared
{
    public class SharedCatchBasinMap : DomainElementMap
    {
        /// <summary>
        /// Kept so that SetInletTypeField can reach the map after it has been added to the
        /// alternator.
        /// </summary>
        private GutterShapeFieldMap _GutterShapeFieldMap;

        public SharedCatchBasinMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(2, 2, dataSetType, progressIndicator) { }

        protected override void InitializeFieldRenamers()
        {
            
        }

        protected override void InitializeAlternators()
        {
            DynamicAlternator catchBasinPhysicalAlternator =
                new DynamicAlternator(DataSet, 4,
                                      4, ProgressIndicator, "Catch Basin Physical");
            // One source field feeds two targets, so the gutter gets the ditch slope on both
            // sides.
            catchBasinPhysicalAlternator.AddFieldMap("Physical_DitchSideSlope", "GutterShapeType_LeftSideSlope");
            catchBasinPhysicalAlternator.AddFieldMap("Physical_DitchSideSlope", "GutterShapeType_RightSideSlope");
            _GutterShapeFieldMap = new GutterShapeFieldMap();
            catchBasinPhysicalAlternator.AddFieldMap(_GutterShapeFieldMap);
            Alternators.Add(catchBasinPhysicalAlternator);
        }

        public void SetInletTypeField(IField inletTypeField)
        {
            _GutterShapeFieldMap.SetInletTypeField(inletTypeField);
        }

        protected override void InitializeFieldMaps()
        {

        }
    }
}
