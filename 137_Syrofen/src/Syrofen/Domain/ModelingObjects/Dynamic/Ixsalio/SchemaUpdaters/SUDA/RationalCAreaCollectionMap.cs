/*
 * Copies a catchment's C-coefficient area collection (description, runoff coefficient and area)
 * into the subarea collection. It applies only to catchments whose runoff method is 5 or 4,
 * exactly the cases the curve-number map excludes.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.UKToSuda;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SUDA
{
    public class RationalCAreaCollectionMap : SubareaCollectionMapBase
    {
        private const int RATIONAL_METHOD = 5;
        private const int RATIONAL_MODIFIED_METHOD = 4;

        public RationalCAreaCollectionMap() : base("CAreaCollection")
        { }

        protected override void InitializeFieldMaps()
        {
            AddFieldMap("CAreaCollection_Description", "SubareaCollection_CoverDescription");
            AddFieldMap("CAreaCollection_CCoefficient", "SubareaCollection_RunoffCoefficient");  
            AddFieldMap("CAreaCollection_Area", "SubareaCollection_Area");
        }

        protected override bool MeetsCondition(int elementID)
        {
            int catchmentType = (int)RunoffMethodField.GetValue(elementID);
            return catchmentType == RATIONAL_METHOD ||
                   catchmentType == RATIONAL_MODIFIED_METHOD;
        }
        /// <summary>
        /// Always reports the element as not complex, whatever its field values.
        /// </summary>
        protected override bool IsCurrentlyComplex(int elementID)
        {
            return false;
        }
    }
}
