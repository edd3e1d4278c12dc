/*
 * Two converter subclasses bind the generic hydrograph import to specific data set fields. One
 * writes sanitary load hydrographs under the sanitary loading alternative, and the other writes
 * wet weather inflow hydrographs under the infiltration and inflow alternative. Each supplies the
 * load list and hydrograph collection field names, the load type value stamped on new load rows,
 * and the element types that may receive a hydrograph. The strings must match fields known to the
 * field manager, because the base class looks fields up by name and uses the index, time and flow
 * names as DataTable column names.
 */
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.StormSewer.Support.HydrographImporter
{
    public class SanitaryLoadHydrographConverter : HydrographConverter
    {
        public SanitaryLoadHydrographConverter(IDomainDataSet dataSet) : base(dataSet) { }

        protected override string HydrographFlowFieldName
        {
            // The flow, index and time names are column names in the hydrograph collection's
            // DataTable.
            get { return "SanitaryInflowHydrographCurve_SanitaryHydFlow"; }
        }

        protected override string HydrographIndexFieldName
        {
            get { return "SanitaryInflowHydrographCurve_SanitaryHydIndex"; }
        }

        protected override string HydrographListFieldName
        {
            get { return "SanitaryInflowHydrographCurve"; }
        }

        protected override int HydrographLoadTypeIndex
        {
            // Written as is into LoadDefinition on each new sanitary load row.
            get { return 0; }
        }

        protected override string HydrographTimeFieldName
        {
            get { return "SanitaryInflowHydrographCurve_SanitaryHydTime"; }
        }

        protected override AlternativeType LoadAlternativeType
        {
            get { return AlternativeType.SanitaryLoadingAlternative; }
        }

        protected override string LoadListFieldName
        {
            get { return "SanitaryLoads"; }
        }

        protected override string LoadTypeFieldName
        {
            get { return "LoadDefinition"; }
        }

        protected override string LoadListHydrographIndexFieldName
        {
            // Read from the new load row to get the index that tags the appended hydrograph rows.
            get { return "SanitaryHydrographType_HydrographIndex"; }
        }

        /// <summary>
        /// Only these three types are accepted. A label that resolves to any other type is reported
        /// as missing.
        /// </summary>
        protected override bool IsSupportedDomainElementType(DomainElementType domType)
        {
            switch (domType)
            {
                case DomainElementType.ManholeElementManager:
                case DomainElementType.StructureWeir:
                case DomainElementType.SanitaryOutletStructureWeir:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Uses the same base flow as the sanitary converter, but with inflow lists and a wider set of
    /// element types.
    /// </summary>
    public class WetWeatherInflowHydrographConverter : HydrographConverter
    {
        public WetWeatherInflowHydrographConverter(IDomainDataSet dataSet) : base(dataSet) { }

        protected override string HydrographFlowFieldName
        {
            get { return "InflowHydrographList_HydrographFlow"; }
        }

        protected override string HydrographIndexFieldName
        {
            get { return "InflowHydrographList_HydrographIndex"; }
        }

        protected override string HydrographListFieldName
        {
            get { return "InflowHydrographList"; }
        }

        protected override int HydrographLoadTypeIndex
        {
            // Written as is into InflowType on each new inflow row.
            get { return 1; }
        }

        protected override string HydrographTimeFieldName
        {
            get { return "InflowHydrographList_HydrographTime"; }
        }

        protected override AlternativeType LoadAlternativeType
        {
            get { return AlternativeType.InfiltrationAndInflowAlternative; }
        }

        protected override string LoadListFieldName
        {
            get { return "InflowList"; }
        }

        protected override string LoadTypeFieldName
        {
            get { return "InflowType"; }
        }

        protected override string LoadListHydrographIndexFieldName
        {
            get { return "HydrographLoadType_HydrographIndex"; }
        }

        /// <summary>
        /// Eight element types are accepted here, including pipes, catch basins, gutters and
        /// storage nodes.
        /// </summary>
        protected override bool IsSupportedDomainElementType(DomainElementType domType)
        {
            switch (domType)
            {
                case DomainElementType.ManholeElementManager:
                case DomainElementType.IdahoPipeElementManager:
                case DomainElementType.CatchBasinElementManager:
                case DomainElementType.GutterLinkElementManager:
                case DomainElementType.StructureWeir:
                case DomainElementType.StorageNode:
                case DomainElementType.PondOutletStructureElementManager:
                case DomainElementType.SanitaryOutletStructureWeir:
                    return true;
                default:
                    return false;
            }
        }
    }
}
