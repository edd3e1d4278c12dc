/*
 * Copies a catchment's curve-number area list into the subarea collection for catchments whose
 * runoff method is neither 5 nor 4. It maps the description, CN, connected and unconnected
 * impervious percentages, and area. SetHydAltID keeps the hydrologic alternative and applies it to
 * the loss-method field. IsCurrentlyComplex pairs that alternative with a CN type map supplied
 * through SetCnTypeMap, so the loss-method field and the map must both be set before a complexity
 * check.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.UKToSuda;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SUDA
{
    public class CNAreaCollectionMap : SubareaCollectionMapBase
    {
        private const int RATIONAL_METHOD = 5;
        private const int RATIONAL_MODIFIED_METHOD = 4;
        private const int SCS_CURVE_NUMBER_LOSS_METHOD = 2;
        private const int AREA_COLLECTION_CN_METHOD = 1;

        private SUDACatchmentMap.CnTypeMap _CnTypeMap;
        private IAlternativeField _LossMethodField;
        /// <summary>
        /// Starts at -1 and holds the last alternative given to SetHydAltID; it is the alternative
        /// key for CN type lookups in IsCurrentlyComplex.
        /// </summary>
        private int _CurrentHydAltID = -1;

        public CNAreaCollectionMap()
            : base("CnAreaList")
        { }

        protected override void InitializePostDevelopedFields()
        {
            base.InitializePostDevelopedFields();

            _LossMethodField = GetAlternativeField("LossMethodType");
        }

        internal void SetCnTypeMap(SUDACatchmentMap.CnTypeMap map)
        {
            _CnTypeMap = map;
        }

        protected override void SetHydAltID(int hydID)
        {
            base.SetHydAltID(hydID);
            _CurrentHydAltID = hydID;
            // Without this, loss-method reads in IsCurrentlyComplex would use whatever alternative
            // the field was last pointed at, not the one being mapped.
            _LossMethodField.ActiveAlternativeID = hydID;
        }

        protected override void InitializeFieldMaps()
        {
            AddFieldMap("CnAreaList_CnDescription", "SubareaCollection_CoverDescription");
            AddFieldMap("CnAreaList_CN", "SubareaCollection_ScsCN");            
            AddFieldMap("CnAreaList_PercentConnectedImperviousArea", "SubareaCollection_PercentConnectedImperviousArea");
            AddFieldMap("CnAreaList_PercentUnconnectedImperviousArea", "SubareaCollection_PercentUnconnectedImperviousArea");
            AddFieldMap("CnAreaList_Area", "SubareaCollection_Area");
        }

        protected override bool MeetsCondition(int elementID)
        {
            int catchmentType = (int)RunoffMethodField.GetValue(elementID);
            return catchmentType != RATIONAL_METHOD &&
                   catchmentType != RATIONAL_MODIFIED_METHOD;
        }

        /// <summary>
        /// Complex only when the loss method is 2 and the cached CN method for this element and
        /// alternative is 1. For example, loss method 2 with CN method 1 gives true, while any
        /// other loss method returns false without consulting the CN type map.
        /// </summary>
        protected override bool IsCurrentlyComplex(int elementID)
        {
            int lossMethod = (int)_LossMethodField.GetValue(elementID);
            if (SCS_CURVE_NUMBER_LOSS_METHOD == lossMethod)
            {
                int cnMethod = GetCachedCnMethodType(elementID, _CurrentHydAltID);
                return cnMethod == AREA_COLLECTION_CN_METHOD;
            }
            return false;
        }

        private int GetCachedCnMethodType(int elementID, int altID)
        {
            return _CnTypeMap.GetData(elementID, altID);
        }
    }
}
