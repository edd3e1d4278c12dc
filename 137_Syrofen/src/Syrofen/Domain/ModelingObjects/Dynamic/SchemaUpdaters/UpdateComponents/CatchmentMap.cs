/*
 * Updates type 6 elements through a single "Catchment Hydrologic" alternator. That alternator
 * carries time of concentration, the tc list, the CN area list count, the CN input type, the
 * rational C coefficient and the C area collection. The CN input type map takes the count map as
 * its condition, so the two share one instance. No renamers or plain field maps are defined.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class CatchmentMap : DomainElementMap
    {
        public CatchmentMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(6, 6, dataSetType, progressIndicator) { }

        protected override void InitializeAlternators()
        {
            // Catchment Hydrologic
            var catchHydAlt = new DynamicAlternator(DataSet, 7, 7, ProgressIndicator, "Catchment Hydrologic");
            // Only the time of concentration is renamed, from the SCS unit hydrograph name to the
            // hydrologic one.
            catchHydAlt.AddFieldMap( @"ScsUnitHydrographType_Tc", @"Hydrologic_TimeOfConcentration");
            catchHydAlt.AddFieldMap( new TcListMap());

            // Kept in a local because the same instance is both registered and passed as the
            // condition of the CN input type map below.
            var cnAreaCountFieldMap = new DynamicAlternatorFieldMap( @"CnAreaListCount", @"CnAreaListCount");
            catchHydAlt.AddFieldMap(cnAreaCountFieldMap);
            // CNInputType is written from the CnAreaListCount source with 0 as the threshold.
            // CnInputTypeFieldMap decides whether the value becomes 1 or 0.
            catchHydAlt.AddFieldMap(new CnInputTypeFieldMap( @"CnAreaListCount", @"CNInputType", @"CnAreaListCount", 0, cnAreaCountFieldMap, DataSet));
            catchHydAlt.AddFieldMap( @"RationalMethodType_RationalCCoefficient");
            catchHydAlt.AddFieldMap(GetCAreaCollectionMap());

            Alternators.Add(catchHydAlt);
        }

        /// <summary>
        /// Builds the collection map for the C area list, copying the description, coefficient and
        /// area columns under unchanged names.
        /// </summary>
        private DynamicAlternatorCollectionFieldMap GetCAreaCollectionMap()
        {
            var cAreaColMap = new DynamicAlternatorCollectionFieldMap("CAreaCollection", "CAreaCollection");
            cAreaColMap.AddFieldMap("CAreaCollection_Description", "CAreaCollection_Description");
            cAreaColMap.AddFieldMap("CAreaCollection_CCoefficient", "CAreaCollection_CCoefficient");
            cAreaColMap.AddFieldMap("CAreaCollection_Area", "CAreaCollection_Area");
            return cAreaColMap;
        }

        protected override void InitializeFieldRenamers() { }

        protected override void InitializeFieldMaps() { }
    }
}
