/*
 * Loads conduit link data for the LandXML export into keyed dictionaries, on top of the base link
 * loader. Physical properties come from the physical alternative of the conduit element type, and
 * the catalog conduit shape comes from a support element field. When results are requested, flow
 * and hydraulic grade results are added for four engine names, and the RatConduitResults fields
 * are added for GVFEngine only. Each pair of GetField and ApplyDictionary overloads differs only
 * in where the field comes from; both pairs set a working unit unless it is None.
 * GetCatalogConduit builds CatalogConduitData per catalog ID on demand and keeps it for reuse.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    /// <summary>
    /// Data Loader for StormSewerProduct Links.
    /// </summary>
    public class StormSewerProductConduitDataLoader : StormSewerProductLandXMLLinkDataLoader
    {
        /// <summary>
        /// Cache keyed by catalog ID, filled by GetCatalogConduit and never cleared, so each ID is
        /// built at most once per loader.
        /// </summary>
        private Dictionary<int, CatalogConduitData> _IdToCatalogConduitData = new Dictionary<int, CatalogConduitData>();

        public StormSewerProductConduitDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine)
            : base(dataSet, units, hasResults, DomainElementType.ConduitElementManager, calcEngine)
        {

        }

        /// <summary>
        /// Order matters: base entries come first, then the conduit physical fields, then results
        /// only when HasResults is set.
        /// </summary>
        protected override void InitializeFieldsAndReaders()
        {
            base.InitializeFieldsAndReaders();

            AddConduitFields();

            if (HasResults)
            {
                AddFlowResultsHyrdrualicGradeFields();
                AddRatConduitResultsFields();
            }
        }

        private void AddConduitFields()
        {
            // Key of the physical alternative's table, shared by every alternative field read
            // below.
            int tableKey = GetAlternativeID(AlternativeType.PhysicalAlternative);
            // All the conduit design fields below come from the physical alternative of the
            // conduit element type.
            const int conduitAltType = (int) AlternativeType.PhysicalAlternative;
            const int conduitType = (int) DomainElementType.ConduitElementManager;
            // A unit of None skips the IUnitizedField cast, which is why shapes, types, IDs,
            // counts and flags pass None.
            ApplyDictionary("ConduitShape", conduitAltType, conduitType, tableKey, UnitConversionManager.UnitIndex.None);
            ApplyDictionary("ConduitType", conduitAltType, conduitType, tableKey, UnitConversionManager.UnitIndex.None);
            ApplyDictionary("CatalogPipeType_CatalogPipeID", conduitAltType, conduitType, tableKey, UnitConversionManager.UnitIndex.None);
            ApplyDictionary("CatalogPipeType_CatalogPipeSize", conduitAltType, conduitType, tableKey, UnitConversionManager.UnitIndex.None);
            // Rise is read in height units, span and base width in width units, diameter in
            // diameter units, and side slopes in horizontal-per-vertical.
            ApplyDictionary("ConduitRise", conduitAltType, conduitType, tableKey, Units.HeightUnit);
            ApplyDictionary("ConduitSpan", conduitAltType, conduitType, tableKey, Units.WidthUnit);
            ApplyDictionary("ConduitDiameter", conduitAltType, conduitType, tableKey, Units.DiameterUnit);
            ApplyDictionary("TrapezoidalChannelType_BaseWidth", conduitAltType, conduitType, tableKey, Units.WidthUnit);
            ApplyDictionary("TrapezoidalChannelType_RightSideSlope", conduitAltType, conduitType, tableKey, UnitConversionManager.UnitIndex.HorizontalPerVertical);
            ApplyDictionary("TrapezoidalChannelType_LeftSideSlope", conduitAltType, conduitType, tableKey, UnitConversionManager.UnitIndex.HorizontalPerVertical);
            ApplyDictionary("Physical_NumberOfBarrels", conduitAltType, conduitType, tableKey, UnitConversionManager.UnitIndex.None);
            ApplyDictionary("isCulvert", conduitAltType, conduitType, tableKey, UnitConversionManager.UnitIndex.None);

            // The catalog shape is a support element field, so it uses the overload without
            // alternative or table key.
            ApplyDictionary("CatalogConduitShape", SupportElementType.CatalogConduitElementManager, UnitConversionManager.UnitIndex.None);
        }

        /// <summary>
        /// Reads a support element field and stores its values under the same name.
        /// </summary>
        private void ApplyDictionary(string fieldName, SupportElementType supportType, UnitConversionManager.UnitIndex unit)
        {
            IField field = GetField(fieldName, supportType, unit);
            AddDictionary(fieldName, field.GetValues());
        }

        /// <summary>
        /// Reads an alternative field and stores its values under the same name.
        /// </summary>
        private void ApplyDictionary(string fieldName, int alternativeType, int domType, int altID, UnitConversionManager.UnitIndex unit)
        {
            IField field = GetField(fieldName, alternativeType, domType, altID, unit);
            AddDictionary(fieldName, field.GetValues());
        }
        /// <summary>
        /// The cast runs only for a non-None unit; passing a unit for a field that is not unitized
        /// would throw InvalidCastException there.
        /// </summary>
        private IField GetField(string fieldName, int alternatvieType, int domType, int altID, UnitConversionManager.UnitIndex unit)
        {
            IField field = DomainDataSet.FieldManager.AlternativeField(fieldName, alternatvieType, domType, altID);
            if (unit != UnitConversionManager.UnitIndex.None)
            {
                ((IUnitizedField)field).WorkingUnitIndex = unit;
            }
            return field;
        }

        /// <summary>
        /// Same unit handling as the alternative overload, applied to a support element field
        /// looked up by its type.
        /// </summary>
        private IField GetField(string fieldName, SupportElementType supportType, UnitConversionManager.UnitIndex unit)
        {
            IField field = DomainDataSet.FieldManager.SupportElementField(fieldName, (int)supportType);
            if (unit != UnitConversionManager.UnitIndex.None)
            {
                ((IUnitizedField)field).WorkingUnitIndex = unit;
            }
            return field;
        }

        /// <summary>
        /// Example: the first call with ID 12 builds the data and stores it, and a later call with
        /// 12 returns that same instance; the TryGetValue check keeps Add from ever meeting a
        /// duplicate key.
        /// </summary>
        public CatalogConduitData GetCatalogConduit(int catID)
        {
            CatalogConduitData conduitCatData = null;
            if (!_IdToCatalogConduitData.TryGetValue(catID, out conduitCatData))
            {
                conduitCatData = new CatalogConduitData(catID, DomainDataSet, Units);
                _IdToCatalogConduitData.Add(catID, conduitCatData);
            }
            return conduitCatData;
        }

        /// <summary>
        /// These entries are added only for GVFEngine; other engines leave them absent.
        /// </summary>
        private void AddRatConduitResultsFields()
        {
            string type = NumericalEngineTypeName;
            if (type == "GVFEngine")
            {
                IUnitizedField clnetInstUpStreamInletDrainageArea = (IUnitizedField)DomainDataSet.FieldManager.ResultField("RatConduitResults_UpstreamInletDrainageArea",
                                                                                                                "IxsalioProductEngine", "RatConduitResults");
                IField clnetInstUpStreamInletC = DomainDataSet.FieldManager.ResultField("RatConduitResults_UpstreamInletC",
                                                                                                                "IxsalioProductEngine", "RatConduitResults");
                IUnitizedField clnetInstInletTime = (IUnitizedField)DomainDataSet.FieldManager.ResultField("RatConduitResults_InletTime",
                                                                                                                "IxsalioProductEngine", "RatConduitResults");

                clnetInstUpStreamInletDrainageArea.WorkingUnitIndex = Units.AreaUnit;
                // Inlet time is fixed to minutes whatever the unit system, and drainage area
                // follows the export area unit; the C value is not unitized, so it gets no unit.
                clnetInstInletTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

                AddDictionary("RatConduitResults_UpstreamInletDrainageArea", clnetInstUpStreamInletDrainageArea.GetValues());
                AddDictionary("RatConduitResults_UpstreamInletC", clnetInstUpStreamInletC.GetValues());
                AddDictionary("RatConduitResults_InletTime", clnetInstInletTime.GetValues());
            }
        }

        /// <summary>
        /// Adds flow and inlet and outlet hydraulic grade for the same four engine names the
        /// channel loader accepts, reading result fields by field name and result group.
        /// </summary>
        private void AddFlowResultsHyrdrualicGradeFields()
        {
            string type = NumericalEngineTypeName;
            if (type == "CivilStormDynamicEngine" ||
                type == "GVFPressureEngine" ||
                type == "GVFEngine" ||
                type == "SwmmEngine")
            {
                IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
                IUnitizedField basicFlowResults_Flow = (IUnitizedField)manager.ResultField("BasicFlowResults_Flow", "BasicFlowResults");
                IUnitizedField boundingHydraulicGradeResultsHydraulicGradeLineIn = (IUnitizedField)manager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults");
                IUnitizedField boundingHydraulicGradeResultsHydraulicGradeLineOut = (IUnitizedField)manager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults");

                // Units are set before GetValues, so the stored values are already in export
                // units.
                basicFlowResults_Flow.WorkingUnitIndex = Units.FlowUnit;
                boundingHydraulicGradeResultsHydraulicGradeLineIn.WorkingUnitIndex = Units.ElevationUnit;
                boundingHydraulicGradeResultsHydraulicGradeLineOut.WorkingUnitIndex = Units.ElevationUnit;

                AddDictionary("BasicFlowResults_Flow", basicFlowResults_Flow.GetValues());
                AddDictionary("BoundingHydraulicGradeResults_HydraulicGradeLineIn", boundingHydraulicGradeResultsHydraulicGradeLineIn.GetValues());
                AddDictionary("BoundingHydraulicGradeResults_HydraulicGradeLineOut", boundingHydraulicGradeResultsHydraulicGradeLineOut.GetValues());
            }
        }


    }
}
